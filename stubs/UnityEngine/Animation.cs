// Stand-in for Unity's legacy animation (UnityEngine: Animation, AnimationState, AnimationClip, AnimationCurve,
// Keyframe), not the engine itself: nothing moves; a state "plays" for its clip's length. The clips that the
// missing prefabs held are stood in for by blank zero-length states made on first use by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public Bounds localBounds { get; set; }
        public void AddEvent(AnimationEvent evt) { }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { if (curve != null && curve.length > 0) length = Math.Max(length, curve[curve.length - 1].time); }
        public void ClearCurves() { }
        public void EnsureQuaternionContinuity() { }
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
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time
        {
            get { return m_Playing ? (Time.time - m_Start) * speed : 0f; }
            set { m_Start = Time.time - (speed != 0 ? value / speed : 0f); }
        }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 1f; }
            set { time = value * length; }
        }
        public float normalizedSpeed { get { return length > 0 ? speed / length : 0f; } set { speed = value * length; } }
        public void AddMixingTransform(Transform mix) { }
        public void AddMixingTransform(Transform mix, bool recursive) { }
        public void RemoveMixingTransform(Transform mix) { }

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

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public bool animateOnlyIfVisible { get; set; } = true;
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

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

        public bool Play() { return clip != null ? Play(clip.name) : false; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation);
            if (s == null) return false;
            foreach (var o in m_States.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_Playing = false; o.enabled = false; }
            s.m_Playing = true; s.enabled = true; s.m_Start = Time.time;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public void Blend(string animation) { Play(animation); }
        public void Blend(string animation, float targetWeight) { Play(animation); }
        public void Blend(string animation, float targetWeight, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return State(animation); }
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { Play(animation, mode); return State(animation); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

        public void Stop() { foreach (var s in m_States.Values) { s.m_Playing = false; s.enabled = false; } }
        public void Stop(string name) { AnimationState s; if (m_States.TryGetValue(name, out s)) { s.m_Playing = false; s.enabled = false; } }
        public void Rewind() { foreach (var s in m_States.Values) s.m_Start = Time.time; }
        public void Rewind(string name) { AnimationState s; if (m_States.TryGetValue(name, out s)) s.m_Start = Time.time; }
        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            var s = State(newName);
            s.clip = clip;
        }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }
        public void RemoveClip(string clipName) { m_States.Remove(clipName); }
        public void RemoveClip(AnimationClip clip) { foreach (var k in new List<string>(m_States.Keys)) if (m_States[k].clip == clip) m_States.Remove(k); }
        public AnimationClip GetClip(string name) { AnimationState s; return m_States.TryGetValue(name, out s) ? s.clip : null; }
        public int GetClipCount() { return m_States.Count; }
        public void SyncLayer(int layer) { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; tangentMode = 0; }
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

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys { get { return m_Keys.ToArray(); } set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }

        void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            foreach (var k in m_Keys) if (k.time == key.time) return -1;
            m_Keys.Add(key); Sort();
            return m_Keys.IndexOf(key);
        }

        public int MoveKey(int index, Keyframe key) { m_Keys[index] = key; Sort(); return m_Keys.IndexOf(key); }
        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
        public void SmoothTangents(int index, float weight) { }

        // Hermite interpolation between the keys, as Unity evaluates a curve
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float t0 = m_Keys[0].time, t1 = m_Keys[n - 1].time, span = t1 - t0;
            if (time > t1 && span > 0)
            {
                if (postWrapMode == WrapMode.Loop) time = t0 + Mathf.Repeat(time - t0, span);
                else if (postWrapMode == WrapMode.PingPong) time = t0 + Mathf.PingPong(time - t0, span);
            }
            else if (time < t0 && span > 0)
            {
                if (preWrapMode == WrapMode.Loop) time = t0 + Mathf.Repeat(time - t0, span);
                else if (preWrapMode == WrapMode.PingPong) time = t0 + Mathf.PingPong(time - t0, span);
            }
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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tg = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tg), new Keyframe(timeEnd, valueEnd, tg, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
