/*
 * Shows the held prop's icon and its remaining seconds. PropEffectController turns it on with
 * ShowItem, refreshes it with UpdateTime every frame and hides it with Disappear.
 */
using UnityEngine;

public class CurrentItemDisplayer : MonoBehaviour {
	public UILabel timeLeftLabel;
	public UISprite icon;

	public void ShowItem(PropItem item) {
		icon.spriteName = item.Icon;
		gameObject.SetActive (true);
	}

	public void UpdateTime(float leftTime) {
		// Rounds to the nearest whole second, so 2.6 seconds left shows as "3s".
		timeLeftLabel.text = Mathf.RoundToInt (leftTime) + "s";
	}

	public void Disappear() {
		gameObject.SetActive (false);
	}
}
