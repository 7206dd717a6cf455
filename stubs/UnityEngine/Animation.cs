// Stand-in for Unity's legacy animation (UnityEngine: Animation, AnimationState, AnimationClip, AnimationCurve,
// Keyframe), not the engine itself: nothing moves; a state "plays" for its clip's length. The clips that the
// missing prefabs held are stood in for by blank zero-length states made on first use by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return (object)exists != null; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float m_Start;
        internal bool m_Playing;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        internal bool Playing(WrapMode fallback)
        {
            if (!m_Playing) return false;
            var w = wrapMode == WrapMode.Default ? fallback : wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
            return speed == 0 || (Time.time - m_Start) * Math.Abs(speed) < length;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            if (name == null) return null;
            AnimationState s;
            if (!m_States.TryGetValue(name, out s))
                m_States[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
            return s;
        }

        public bool isPlaying { get { foreach (var s in m_States.Values) if (s.Playing(wrapMode)) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && s.Playing(wrapMode); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation);
            // Play returns false here only for a null name, because State makes a blank state for
            // any other name, while Unity's Play also returns false when no animation of that name
            // exists.
            if (s == null) return false;
            foreach (var o in m_States.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_Playing = false; o.enabled = false; }
            s.m_Playing = true; s.enabled = true; s.m_Start = Time.time;
            return true;
        }

        /// <summary>
        /// The state starts at once with no blending in this stub, while Unity's CrossFade fades
        /// the other animations out over a default of 0.3 seconds.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }

        public void Stop() { foreach (var s in m_States.Values) { s.m_Playing = false; s.enabled = false; } }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }
        public AnimationCurve() { }

        void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

        // Hermite interpolation between the keys, as Unity evaluates a curve
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float t0 = m_Keys[0].time, t1 = m_Keys[n - 1].time;
            if (time <= t0) return m_Keys[0].value;
            if (time >= t1) return m_Keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time > m_Keys[i + 1].time) i++;
            var a = m_Keys[i]; var b = m_Keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
        }
    }
}
