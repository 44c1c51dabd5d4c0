/*
 * Shows a numbered countdown panel and then starts or resumes the game. ShowCountDown sets the
 * mode and the count and runs CountDown, which lowers the count once per second and shows one
 * sprite and plays one clip for each number.
 */
using UnityEngine;
using System.Collections;

public class PrepareCountdownPanelController : MonoBehaviour {
	public int countDown = 3;
	public AudioClip[] countDownAudioClips;
	public UISprite[] countDownSprites;
	private bool isForContinue = false;

	IEnumerator CountDown() {
		// The clip index is the count minus one, so countDownAudioClips needs at least as many
		// entries as countDownSprites. With three sprites: clip 2 plays now, then clips 1 and 0
		// follow after each one-second wait, and a last wait comes before the panel hides.
		NGUITools.PlaySound(countDownAudioClips[countDown - 1]);
		while(countDown > 1) {
			yield return new WaitForRealtimeSeconds(1);
			countDown--;
			ShowNumber(countDown);
			NGUITools.PlaySound(countDownAudioClips[countDown - 1]);
		}
		yield return new WaitForRealtimeSeconds(1);

		gameObject.SetActive(false);
		
		// True resumes the paused game; false starts a new one.
		if(isForContinue) {
			GameManager.Instance.ResumeGame();
		}else{
			GameManager.Instance.StartGame();
		}
	}

	public void ShowCountDown(bool forContinue = false) {
		isForContinue = forContinue;
		gameObject.SetActive(true);
		Reset();
		// The count comes from the number of sprites, replacing the 3 that Reset showed.
		countDown = countDownSprites.Length;
		StartCoroutine (RadicalRoutine.Run (CountDown ()));
	}

	private void Reset() {
		countDown = 3;
		ShowNumber(countDown);
	}

	void ShowNumber(int n) {
		for (int i = 0; i < countDownSprites.Length; i++) {
			UISprite sprite = countDownSprites[i];
			// Only sprite n-1 is shown, with its TweenScale restarted, so every sprite that can be
			// shown needs that component.
			if (i == n - 1) {
				sprite.gameObject.SetActive(true);
				TweenScale tween = sprite.gameObject.GetComponent<TweenScale>();
				tween.ResetToBeginning();
				tween.PlayForward();
			}else{
				sprite.gameObject.SetActive(false);
			}
		}
	}
}
