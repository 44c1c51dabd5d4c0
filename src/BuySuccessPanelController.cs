/*
 * Shows a purchase confirmation with the current diamond total and the amount gained, and animates
 * it in and out. ShowTip plays the first TweenScale on container. OnAppearAnimationFinish waits
 * 0.8 s through TaskUtil and plays the second, and OnDisappearAnimationFinish hides the panel.
 */
using UnityEngine;

public class BuySuccessPanelController : MonoBehaviour {

    public UILabel desscriptLabel;
    public UILabel diamondLabel;
    public GameObject container;
    TweenScale appearTween;
    TweenScale disappearTween;

    public void ShowTip(int diamondsCount) {
        gameObject.SetActive(true);

        diamondLabel.text = UserDataManager.Instance.GetDiamonds() + "";
        desscriptLabel.text = "获得" + diamondsCount + "宝石";

        // Relies on container having at least two TweenScale components, with appear first and
        // disappear second in component order.
        TweenScale[] scales = container.GetComponents<TweenScale>();
        appearTween = scales[0];
        disappearTween = scales[1];
        appearTween.ResetToBeginning();
        appearTween.PlayForward();
    }

    public void OnAppearAnimationFinish() {
        TaskUtil.Instance.Execute(() =>
        {
            disappearTween.ResetToBeginning();
            disappearTween.PlayForward();
        }, 0.8f);
    }

    public void OnDisappearAnimationFinish() {
        gameObject.SetActive(false);
    }
}
