// Stand-in for NGUI's NGUITools helpers (NGUI kit, not available here): UI sounds (no audio device: a played
// sound is recorded by clip name), the UI sound volume kept in PlayerPrefs under "Sound" as NGUI does,
// AddMissingComponent and an inclusive int RandomRange.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // Names of the clips played, oldest first (the host may Clear it), and the last one.
    public static readonly List<string> PlayedSounds = new List<string>();
    public static string LastPlayedSound;

    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set {
            if (PlayerPrefs.GetFloat("Sound", 1f) != value) PlayerPrefs.SetFloat("Sound", value);
        }
    }

    public static void PlaySound(AudioClip clip)
    {
        PlaySound(clip, 1f);
    }

    // As in NGUI, nothing plays for a null clip or when the sound volume is (about) zero.
    public static void PlaySound(AudioClip clip, float volume)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return;
        lock (PlayedSounds) {
            LastPlayedSound = clip.name;
            PlayedSounds.Add(clip.name);
        }
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }
}
