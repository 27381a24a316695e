// Stand-in for UnityEngine's audio: sources keep their settings, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioListener : AudioBehaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : AudioBehaviour
    {
        bool m_Playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        // A looping clip plays until stopped; a single pass of a clip without data is over at once.
        public bool isPlaying { get { return m_Playing && loop && clip != null; } }

        public void Play() { m_Playing = true; }

        public void Stop() { m_Playing = false; }

        public void PlayOneShot(AudioClip clip) { }
    }
}
