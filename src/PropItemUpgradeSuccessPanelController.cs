/*
 * Shows and hides the panel by switching its own object active.
 */
using UnityEngine;

public class PropItemUpgradeSuccessPanelController : MonoBehaviour {
	public void ShowPanel() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
