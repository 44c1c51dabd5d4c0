/*
 * Plays the UI touch sound from an object that persists across scene loads.
 */
using UnityEngine;

public class GlobalAudioService : MonoBehaviour 
{
	public AudioClip uiTouchClip;

	void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public void Play()
	{
		NGUITools.PlaySound(uiTouchClip);
	}

}
