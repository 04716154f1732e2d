// Stand-in for the Unity engine: animation. Nothing moves here; an Animation keeps its clips and states, and a
// state plays for its clip's length (blank clips have none) or, looping, until stopped. An event added to a clip
// (AddEvent) is sent to the animation's object (SendMessage of its functionName) in the frame a playing state
// passes its time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
        public WrapMode wrapMode { get; set; }

        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public int intParameter { get; set; }
    }

    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal float m_fStartedAt = -1f;
        internal float m_fSampled = -1f;     // how far its events have fired since it started (-1: none yet)

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        /// <summary>
        /// The state's time stays where it was set in this stub; Unity advances it while the state
        /// plays. Playing and events here go by m_fStartedAt, so setting time does not move
        /// playback.
        /// </summary>
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        /// <summary>
        /// The enabled value here is never changed by Play or Stop, unlike Unity, where enabled
        /// tracks whether the state is playing.
        /// </summary>
        public bool enabled { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }

        internal AnimationState CopyFor(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.m_Owner = owner;
            return s;
        }

        bool looping
        {
            get
            {
                WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode;
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
            }
        }

        // Sends the events whose time the state passed since the last frame; false once it has ended.
        internal bool FireEvents()
        {
            if (m_fStartedAt < 0f || clip == null) return false;
            bool bLoop = looping && length > 0f;
            float from = m_fSampled;
            float to = (Time.time - m_fStartedAt) * System.Math.Abs(speed);
            if (!bLoop) to = System.Math.Min(to, length);
            m_fSampled = to;
            foreach (AnimationEvent e in clip.m_Events.ToArray())
            {
                int n = bLoop ? (int)(System.Math.Floor((to - e.time) / length) - System.Math.Floor((from - e.time) / length))
                    : (from < e.time && e.time <= to ? 1 : 0);
                for (int i = 0; i < n && m_fStartedAt >= 0f; i++)
                    m_Owner.gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
            }
            return bLoop || to < length;
        }

        internal bool playing
        {
            get
            {
                if (m_fStartedAt < 0f) return false;
                WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode;
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever
                    || (Time.time - m_fStartedAt) * System.Math.Abs(speed) < length;
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationClip m_Clip;

        public WrapMode wrapMode { get; set; }

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; if (value != null && State(value.name) == null) AddClip(value, value.name); }
        }

        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s;
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState s = State(newName);
            if (s == null) m_States.Add(s = new AnimationState { m_Owner = this, name = newName });
            s.clip = clip;
            s.wrapMode = clip.wrapMode;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name);
            return s != null ? s.clip : null;
        }

        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode) { return m_Clip != null && Play(m_Clip.name, mode); }

        /// <summary>
        /// The mode is ignored in this stub: every state stops, whatever its layer, whereas Unity's
        /// StopSameLayer stops only states on the played state's layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_States) o.m_fStartedAt = -1f;
            s.m_fStartedAt = Time.time;
            s.m_fSampled = -1f;
            s.time = 0f;
            Sampled(s);
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        // Plays after what plays now; nothing plays for long here, so it starts at once.
        public AnimationState CrossFadeQueued(string animation)
        {
            Play(animation);
            return State(animation);
        }
        /// <summary>
        /// The fadeLength is ignored in this stub and the state plays at once, while Unity fades
        /// over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Stop()
        {
            foreach (AnimationState s in m_States) s.m_fStartedAt = -1f;
        }

        public void Stop(string name)
        {
            AnimationState s = State(name);
            if (s != null) s.m_fStartedAt = -1f;
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_States) Rewind(s);
        }

        public void Rewind(string name)
        {
            AnimationState s = State(name);
            if (s != null) Rewind(s);
        }

        /// <summary>
        /// This stub restarts only a started state and leaves its time field alone, unlike Unity,
        /// which rewinds every state to time 0.
        /// </summary>
        static void Rewind(AnimationState s)
        {
            if (s.m_fStartedAt < 0f) return;
            s.m_fStartedAt = Time.time;
            s.m_fSampled = -1f;
            Sampled(s);
        }

        // Blending weighs a state in without stopping the others.
        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

        /// <summary>
        /// The weight is set at once and fadeLength is ignored in this stub, while Unity fades the
        /// weight in over fadeLength.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = State(animation);
            if (s == null) return;
            s.weight = targetWeight;
            if (s.m_fStartedAt < 0f)
            {
                s.m_fStartedAt = Time.time;
                s.m_fSampled = -1f;
                Sampled(s);
            }
        }

        public bool isPlaying { get { return m_States.Exists(s => s.playing); } }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name);
            return s != null && s.playing;
        }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        // The started states whose clips have events, sampled each frame after the scripts' Update.
        static readonly List<AnimationState> s_Sampled = new List<AnimationState>();

        static void Sampled(AnimationState s)
        {
            if (s.clip != null && s.clip.m_Events.Count > 0 && !s_Sampled.Contains(s)) s_Sampled.Add(s);
        }

        internal static void FireEvents()
        {
            foreach (AnimationState s in s_Sampled.ToArray())
            {
                Animation a = s.m_Owner;
                if (a == null) { s_Sampled.Remove(s); continue; }
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                if (!s.FireEvents()) s_Sampled.Remove(s);
            }
        }
    }
}
