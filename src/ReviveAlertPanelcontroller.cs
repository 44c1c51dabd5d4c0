using UnityEngine;

/// <summary>
/// Asked after the player died while revives remain. Revive spends the current price; with too
/// few diamonds the charge confirm opens instead, and its Cancel shows game over. Giving up shows
/// game over.
/// </summary>
public class ReviveAlertPanelcontroller : MonoBehaviour {
	public UILabel costLabel;

	public void ShowAlert() {
		if (costLabel != null) {
			costLabel.text = GameManager.Instance.GetReviveCost().ToString();
		}
		gameObject.SetActive(true);
	}

	public void ClickRevive() {
		gameObject.SetActive(false);
		GameManager gameManager = GameManager.Instance;
		if (gameManager.CanAffordRevive()) {
			gameManager.RevivePlayer();
		} else {
			gameManager.chargeConfirmPanelController.Show(true);
		}
	}

	public void ClickCancel() {
		gameObject.SetActive(false);
		GameManager.Instance.ShowGameOver();
	}
}
