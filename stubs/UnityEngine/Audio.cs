// Stand-in for the Unity engine: sound. No sound is played here; a source keeps its clip and settings, and its
// playing state lasts the clip's length (blank clips have none).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public bool isReadyToPlay { get { return true; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_fStartedAt = -1f;
        bool m_bPaused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float time
        {
            get { return isPlaying ? Time.time - m_fStartedAt : 0f; }
            set { if (m_fStartedAt >= 0f) m_fStartedAt = Time.time - value; }
        }

        public bool isPlaying
        {
            get
            {
                if (m_fStartedAt < 0f || m_bPaused || clip == null) return false;
                return loop || Time.time - m_fStartedAt < clip.length;
            }
        }

        public void Play() { m_fStartedAt = Time.time; m_bPaused = false; }
        public void Stop() { m_fStartedAt = -1f; m_bPaused = false; }
        public void Pause() { m_bPaused = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
