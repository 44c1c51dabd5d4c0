using UnityEngine;
using System.Collections;

/// <summary>
/// The warning blink of something about to disappear: the renderer turns off and on every
/// blinkInterval seconds from Play until Stop. Its owner starts it when liveTime seconds are left.
/// </summary>
public class WillDisappearAnimation : MonoBehaviour {
	public float liveTime = 1f;
	public float blinkInterval = 0.1f;
	// Play and Stop change this, which ends the blink started before.
	private int blinkId = 0;

	public void Play() {
		blinkId++;
		StartCoroutine(Blink(blinkId));
	}

	public void Stop() {
		blinkId++;
		ShowRenderer(true);
	}

	IEnumerator Blink(int id) {
		bool show = false;
		while (id == blinkId) {
			ShowRenderer(show);
			show = !show;
			yield return new WaitForSeconds(blinkInterval);
		}
	}

	// The coroutine stops with the object, so the renderer is turned back on and the blink can be
	// played again.
	void OnDisable() {
		Stop();
	}

	private void ShowRenderer(bool show) {
		if (renderer != null) {
			renderer.enabled = show;
		}
	}
}
