/*
 * Plays this object's AudioSource at NGUI's sound volume. The first StartPlay picks a random clip
 * from audioClilps and keeps it for every later play.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {
    private AudioSource source;
    public AudioClip[] audioClilps;
    private AudioClip usingAudio;
    void Awake() {
        source = GetComponent<AudioSource>();
		source.volume = NGUITools.soundVolume;
	}

	public void StartPlay () {
		if(usingAudio == null)
        {
			// The upper bound is exclusive, so any index in the array can be picked.
			int i = Random.Range(0, audioClilps.Length);
            usingAudio = audioClilps [i];
			source.clip = usingAudio;
        }
		source.Play ();
	}

	public void StopPlay () {
		source.Stop ();
	}
}
