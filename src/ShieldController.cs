using UnityEngine;

/// <summary>
/// The player's shield. PropEffectController shows and hides its object and calls
/// StartShowWillDisappearTip when the shield has 2 seconds left.
/// </summary>
public class ShieldController : MonoBehaviour {
	public void StartShowWillDisappearTip() {
		// The same blink as the props'; it stops when PropEffectController hides the shield.
		NGUITools.AddMissingComponent<WillDisappearAnimation>(gameObject).Play();
	}
}
