// Stand-in for the Unity engine: particles. Nothing is emitted here; a system keeps its playing state for its
// duration or, looping, until stopped.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float m_fStartedAt = -1f;

        public float duration { get; set; }
        public bool loop = true;     // a field, as a prefab sets it

        public bool isPlaying { get { return m_fStartedAt >= 0f && (loop || Time.time - m_fStartedAt < duration); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_fStartedAt = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_fStartedAt = -1f; }
        public void Clear() { }
    }
}
