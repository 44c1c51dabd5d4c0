/*
 * A confirmation panel for charging. Show remembers whether cancelling should lead to the
 * game-over screen, cancel hides the panel and shows that screen if so, and charge closes banner
 * ads before loading the charge scene.
 */
using UnityEngine;

public class ChargeConfirmPanelController : MonoBehaviour {

    bool showGameOverOnClose = true;

    public void Show(bool showGameOverOnFinish = true) {
        showGameOverOnClose = showGameOverOnFinish;
        gameObject.SetActive(true);
    }

    public void ClickCancel() {
        gameObject.SetActive(false);
        if (showGameOverOnClose) {
            GameManager.Instance.ShowGameOver();
        }
    }

    public void ClickCharge() {
        AdsManager.CloseBannerAds();
        Application.LoadLevel(ProjectConfig.ChargeSceneName());
    }

}
