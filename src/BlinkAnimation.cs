using UnityEngine;
using System.Collections;

/// <summary>
/// A blink: the renderer turns off and on every Interval seconds from Play until Stop.
/// </summary>
public abstract class BlinkAnimation : MonoBehaviour {
	// Play and Stop change this, which ends the blink started before.
	private int blinkId = 0;

	protected abstract float Interval { get; }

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
			yield return new WaitForSeconds(Interval);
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
