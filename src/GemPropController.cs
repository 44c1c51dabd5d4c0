/*
 * A dropped gem pickup that counts its lifetime from Start and starts its blink warning once, when
 * the time left falls under the animation's liveTime. It destroys itself after lifeTime unless
 * Player picks it up first. PropGenerateManager sets gemCount, and Player.PickupGem reads it.
 */
using UnityEngine;

public class GemPropController : MonoBehaviour {
	public float lifeTime = 3;
	public int gemCount {
		get;
		set;
	}
	private float startTime;

	public AudioClip pickAudioClip;

	private bool isShowingWillDisappearTip = false;
	private WillDisappearAnimation disappearAnimation;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		disappearAnimation = GetComponent<WillDisappearAnimation> ();
	}
	
	// Update is called once per frame
	void Update () {
		float elapsed = Time.time - startTime;
		float left = lifeTime - elapsed;
		// The flag keeps the warning from restarting every frame. For example, with lifeTime 3 and
		// a liveTime of 1, the blink starts 2 seconds in.
		if (!isShowingWillDisappearTip && left < disappearAnimation.liveTime) {
			disappearAnimation.Play();
			isShowingWillDisappearTip = true;
		}

		if (elapsed >= lifeTime) {
			Object.Destroy (gameObject);
		}
	}
}
