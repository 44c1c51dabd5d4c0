using UnityEngine;

/// <summary>
/// Shown while a round is paused; Continue hides it and counts down before play resumes.
/// </summary>
public class PausePanelController : MonoBehaviour {
	public void Show() {
		gameObject.SetActive(true);
	}

	public void ClickContinue() {
		gameObject.SetActive(false);
		GameManager.Instance.Continue();
	}
}
