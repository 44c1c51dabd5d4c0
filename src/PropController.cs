/*
 * A dropped prop pickup that holds the PropItem PropGenerateManager assigned to it. It times its
 * life from Start, starts its blink warning once when the time left drops under the animation's
 * liveTime, and destroys itself after lifeTime (2 s by default) unless Player picks it up first.
 */
using UnityEngine;

public class PropController : MonoBehaviour {

	public float lifeTime = 2;
	private float startTime;

	public PropItem CurrentPropItem {
		get;
		set;
	}

	private bool isShowingWillDisappearTip = false;
	private WillDisappearAnimation disappearAnimation;
	public AudioClip pickAudioClip;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		disappearAnimation = GetComponent<WillDisappearAnimation> ();
	}

	// Update is called once per frame
	void Update () {
		float now = Time.time - startTime;
		float left = lifeTime - now;
		if (!isShowingWillDisappearTip && left < disappearAnimation.liveTime)
		{
			disappearAnimation.Play();
			isShowingWillDisappearTip = true;
		}

		if (Time.time - startTime >= lifeTime) {
			Object.Destroy(gameObject);
		}
	}
}
