using UnityEngine;

public class BuySuccessPanelController : MonoBehaviour {

    public UILabel desscriptLabel;
    public UILabel diamondLabel;
    public GameObject container;
    TweenScale ts1;
    TweenScale ts2;

    public void ShowTip(int diamondsCount) {
        gameObject.SetActive(true);

        diamondLabel.text = UserDataManager.Instance.GetDiamonds() + "";
        desscriptLabel.text = "获得" + diamondsCount + "宝石";

        TweenScale[] scales = container.GetComponents<TweenScale>();
        // Expects at least two TweenScale components: first to appear, second to disappear.
        ts1 = scales[0];
        ts2 = scales[1];
        ts1.ResetToBeginning();
        ts1.PlayForward();
    }

    /// <summary>
    /// Holds the popup for 0.8 s before playing the disappear tween.
    /// </summary>
    public void OnAppearAnimationFinish() {
        TaskUtil.Instance.Execute(() =>
        {
            ts2.ResetToBeginning();
            ts2.PlayForward();
        }, 0.8f);
    }

    public void OnDisappearAnimationFinish() {
        gameObject.SetActive(false);
    }
}
