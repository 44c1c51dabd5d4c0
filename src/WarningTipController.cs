using UnityEngine;

/// <summary>
/// A tip that shows for showTime real seconds and hides itself.
/// </summary>
public class WarningTipController : MonoBehaviour {
	public float showTime = 2f;

	public void Show() {
		gameObject.SetActive(true);
		// Real time, so the tip also goes while the game is paused.
		TaskUtil.Instance.Execute(() => {
			gameObject.SetActive(false);
		}, showTime, true);
	}
}
