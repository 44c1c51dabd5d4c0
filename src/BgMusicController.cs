/*
 * Creates one persistent background-music object from bgMusicPrefab and starts it playing. The
 * object is kept in a static field and marked DontDestroyOnLoad, so controllers in later scenes
 * reuse it instead of creating another. Each Awake applies the current NGUI sound volume, hands
 * the source to SettingPanelController and calls Play.
 */
using UnityEngine;

public class BgMusicController : MonoBehaviour {

    public GameObject bgMusicPrefab;

    private static GameObject bgMusicObj;
    private AudioSource source;

	void Awake () {
        if (bgMusicObj == null) {
            bgMusicObj = Instantiate(bgMusicPrefab) as GameObject;
            DontDestroyOnLoad(bgMusicObj);    
        }

        source = bgMusicObj.GetComponent<AudioSource>();
        source.volume = NGUITools.soundVolume;
        SettingPanelController.boundleAudioSource = source;

        StartPlay();
            
	}

    public void StartPlay() {
        source.Play();
    }

    public void StopPlay() {
        source.Stop();
    }

}
