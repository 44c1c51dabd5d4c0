using UnityEngine;

public class SettingPanelController : MonoBehaviour {
	/// <summary>
	/// The kept music object's source, set by BgMusicController, so the settings can reach it.
	/// </summary>
	public static AudioSource boundleAudioSource;
}
