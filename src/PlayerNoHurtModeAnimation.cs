using UnityEngine;
using System.Collections;

/// <summary>
/// The blink of the player's invincibility: the renderer is off for half of each duration and on
/// for the other half, from Play until Stop.
/// </summary>
public class PlayerNoHurtModeAnimation : MonoBehaviour {
	public float duration = 0.5f;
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
			yield return new WaitForSeconds(duration / 2);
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
