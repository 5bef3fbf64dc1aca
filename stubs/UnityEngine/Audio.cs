// Stand-in for UnityEngine's audio: AudioClip (a length, no samples) and AudioSource, which plays silently:
// isPlaying stays true until the clip's length has passed (scaled by pitch), or for ever when looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0f : (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [System.NonSerialized] float m_start = -1f;
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (m_start >= 0f && (clip == null || !loop && Time.time - m_start >= clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f)))
                    m_start = -1f;
                return m_start >= 0f;
            }
        }

        public void Play()
        {
            if (isActiveAndEnabled)
                m_start = Time.time;
        }
    }
}
