// Stand-in for UnityEngine's legacy Animation: it keeps clip states only; with no clip data every animation is over at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        public float length { get; set; }
    }

    public enum WrapMode
    {
        Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8,
    }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }

        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; private set; }

        public AnimationClip clip { get; private set; }

        public bool enabled { get; set; }

        public float speed { get; set; } = 1f;

        public float time { get; set; }

        public float weight { get; set; }

        public WrapMode wrapMode { get; set; }

        public float length { get { return clip == null ? 0f : clip.length; } }

        public float normalizedTime
        {
            get { return length == 0f ? 0f : time / length; }
            set { time = value * length; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationClip m_Clip;

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        // A state for every name asked for: the clips themselves are not here.
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.name == name) return s;
                // An unknown name gets a new state with an empty clip of that name, unlike Unity,
                // whose indexer gives null for a state it does not have.
                AnimationState state = new AnimationState(name, m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip { name = name });
                m_States.Add(state);
                return state;
            }
        }

        /// <summary>
        /// Always false here, even right after Play, unlike Unity, which reports true while an
        /// animation plays.
        /// </summary>
        public bool isPlaying { get { return false; } }

        public bool IsPlaying(string name) { return false; }

        public bool Play()
        {
            if (m_Clip == null) return false;
            return Play(m_Clip.name);
        }

        public bool Play(string animation)
        {
            foreach (AnimationState s in m_States) s.enabled = false;
            AnimationState state = this[animation];
            state.time = 0f;
            state.enabled = true;
            state.weight = 1f;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States) Stop(s);
        }

        public void Stop(string name) { Stop(this[name]); }

        static void Stop(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        /// <summary>
        /// Switches at once and ignores fadeLength, unlike Unity, which blends over that many
        /// seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Rewind(string name) { this[name].time = 0f; }

        // Only clips the animation knows of: the default clip and those asked for by name before.
        public AnimationClip GetClip(string name)
        {
            if (m_Clip != null && m_Clip.name == name) return m_Clip;
            foreach (AnimationState s in m_States)
                if (s.name == name) return s.clip;
            return null;
        }

        /// <summary>
        /// Does nothing, unlike Unity, which applies the current animation states to the object.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }
}
