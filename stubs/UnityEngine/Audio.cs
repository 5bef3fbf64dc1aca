// Stand-in for UnityEngine's audio: AudioClip (a length, no samples) and AudioSource, which "plays" silently:
// isPlaying stays true until the clip's length has passed (scaled by pitch), or for ever when looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        float m_start = -1f;

        public bool isPlaying
        {
            get
            {
                if (m_start < 0f || clip == null)
                    return false;
                if (!loop && Time.time - m_start >= clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f))
                    m_start = -1f;
                return m_start >= 0f;
            }
        }

        public float time { get { return isPlaying ? Time.time - m_start : 0f; } }

        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
                m_start = Time.time;
        }

        public void Stop() { m_start = -1f; }
        public void Pause() { m_start = -1f; }

        // A one-shot leaves the source's own clip alone; nothing is heard, so nothing is kept.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
