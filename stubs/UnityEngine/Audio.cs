// Stand-in for UnityEngine's audio types (Unity engine, not available here): AudioClip and
// AudioSource keep their values and record what was played; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;

        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] public int playCount;
        [System.NonSerialized] public AudioClip lastPlayedClip;

        public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }

        public void Play()
        {
            playing = clip != null;
            playCount++;
            lastPlayedClip = clip;
        }

        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }
}
