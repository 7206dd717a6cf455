// Stand-in for Unity's player loop, Time and coroutines (UnityEngine), not the engine itself.
// EngineLoop exists only in this stand-in: it stands in for the Unity player's frame loop, which the
// start program and the tests drive (Frame, Run, QuitRequested).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal EngineLoop.Routine m_Routine;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        internal static float s_Time, s_DeltaTime, s_Unscaled, s_UnscaledDelta, s_FixedTime;
        internal static bool s_InFixed;
        internal static int s_Frame;
        static float s_TimeScale = 1f;

        // inside FixedUpdate, as in Unity, time is the fixed time and deltaTime the fixed step
        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        /// <summary>
        /// Unlike Unity, where this reads a real clock, it is the sum of the deltas handed to
        /// EngineLoop.Frame, so it only advances when frames run, and timeScale never affects it.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return s_Frame; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
    }

    /// <summary>Exists only in this stand-in (Unity has no such class): it stands in for the Unity player's frame
    /// loop, which the start program and the tests drive.</summary>
    public static class EngineLoop
    {
        internal sealed class Routine
        {
            internal MonoBehaviour Owner;
            internal string Name;
            internal IEnumerator Root;
            internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            internal object Wait;
            internal float WaitUntil;
            internal bool Done;
            internal int StepFrame;
            internal Coroutine Handle;
        }

        sealed class Invocation
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
            internal float Rate;
        }

        sealed class PendingDestroy
        {
            internal Object Target;
            internal float Due;
        }

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();

        /// <summary>Set by Application.Quit: the program driving the loop stops.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Runs one frame: Start (before a behaviour's first Update), FixedUpdate (each fixed step of
        /// Time.fixedDeltaTime that fits), Update, Invoke calls due, coroutines, LateUpdate, then the destroys due.</summary>
        public static void Frame(float deltaTime)
        {
            Time.s_UnscaledDelta = deltaTime;
            Time.s_Unscaled += deltaTime;
            Time.s_DeltaTime = deltaTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_Frame++;

            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_UEStarted || !Live(mb)) continue;
                mb.m_UEStarted = true;
                Messages.Call(mb, "Start");
            }
            // FixedUpdate: as many fixed steps as fit into the time that passed
            float step = Math.Max(1e-4f, Time.fixedDeltaTime);
            while (Time.s_FixedTime + step <= Time.s_Time + 1e-5f)
            {
                Time.s_FixedTime += step;
                Time.s_InFixed = true;
                try
                {
                    foreach (var mb in s_Behaviours.ToArray())
                        if (mb.m_UEStarted && Live(mb)) Messages.Call(mb, "FixedUpdate");
                }
                finally { Time.s_InFixed = false; }
            }

            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_UEStarted && Live(mb)) Messages.Call(mb, "Update");

            RunInvokes();
            RunRoutines(false);

            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_UEStarted && Live(mb)) Messages.Call(mb, "LateUpdate");

            RunRoutines(true);
            RunDestroys();
        }

        /// <summary>When set, Run keeps pace with the wall clock (a frame of dt takes at least dt real seconds), as the
        /// player does, so that answers from outside (network, files) come in while the frames run. Off by default:
        /// frames then run as fast as they can.</summary>
        public static bool RealTime { get; set; }

        /// <summary>Runs frames of dt seconds until the given time has passed or Application.Quit was called.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            float end = Time.s_Unscaled + seconds;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            float start = Time.s_Unscaled;
            while (Time.s_Unscaled < end - 1e-6f && !QuitRequested)
            {
                Frame(Math.Min(dt, Math.Max(1e-6f, end - Time.s_Unscaled)));
                if (RealTime)
                {
                    double ahead = (Time.s_Unscaled - start) - clock.Elapsed.TotalSeconds;
                    if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        static GameObject s_UICamera;

        /// <summary>Stands in for a screen's prefab put under the UI camera: a blank placeholder of that name under a
        /// placeholder UI camera and root, carrying the screen script (its parts filled by the placeholder rules).</summary>
        public static Component OpenPrefab(Type script)
        {
            if (s_UICamera == null || s_UICamera.m_UEDestroyed)
                s_UICamera = GameObject.NewPlaceholder("Camera", GameObject.NewPlaceholder("UI Root", null).transform);
            return GameObject.NewPlaceholder(script.Name, s_UICamera.transform).AddComponent(script);
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_UEDestroyed && mb.m_UEEnabled && mb.m_UEAwoken && mb.m_UEGameObject != null && mb.m_UEGameObject.activeInHierarchy;
        }

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static void Unregister(MonoBehaviour mb)
        {
            s_Behaviours.Remove(mb);
            StopCoroutinesOf(mb);
            s_Invokes.RemoveAll(i => i.Owner == (object)mb);
        }

        internal static void SendToAll(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_UEDestroyed && mb.m_UEAwoken) Messages.Call(mb, message);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            s_Invokes.Add(new Invocation { Owner = mb, Method = method, Due = Time.s_Time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)mb && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (var i in s_Invokes) if (i.Owner == (object)mb && (method == null || i.Method == method)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv) || inv.Due > Time.s_Time) continue;
                if (inv.Owner.m_UEDestroyed) { s_Invokes.Remove(inv); continue; }
                if (inv.Rate > 0f) inv.Due += inv.Rate;
                else s_Invokes.Remove(inv);
                MethodInfo m = null;
                foreach (var x in Messages.Methods(inv.Owner.GetType(), inv.Method)) if (x.GetParameters().Length == 0) { m = x; break; }
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called."); continue; }
                Messages.Invoke(inv.Owner, m, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.m_UEGameObject != null && !mb.m_UEGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var r = new Routine { Owner = mb, Name = name, Root = routine };
            r.Handle = new Coroutine { m_Routine = r };
            r.Stack.Push(routine);
            Step(r);
            if (!r.Done) s_Routines.Add(r);
            return r.Handle;
        }

        internal static void StopCoroutine(MonoBehaviour mb, string name, IEnumerator routine, Coroutine handle)
        {
            foreach (var r in s_Routines.ToArray())
            {
                if (r.Owner != (object)mb) continue;
                if ((name != null && r.Name == name) || (routine != null && r.Root == routine) || (handle != null && r.Handle == handle))
                {
                    r.Done = true;
                    s_Routines.Remove(r);
                }
            }
        }

        internal static void StopCoroutinesOf(MonoBehaviour mb)
        {
            foreach (var r in s_Routines.ToArray())
                if (r.Owner == (object)mb) { r.Done = true; s_Routines.Remove(r); }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in s_Routines.ToArray())
            {
                if (r.Done) { s_Routines.Remove(r); continue; }
                if (r.Owner.m_UEDestroyed) { r.Done = true; s_Routines.Remove(r); continue; }
                if ((r.Wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && r.StepFrame == Time.s_Frame) continue;
                if (!Ready(r)) continue;
                r.Wait = null;
                Step(r);
                if (r.Done) s_Routines.Remove(r);
            }
        }

        static bool Ready(Routine r)
        {
            var w = r.Wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.s_Time >= r.WaitUntil;
            var www = w as WWW;
            if (www != null) return www.isDone;
            var co = w as Coroutine;
            if (co != null) return co.m_Routine == null || co.m_Routine.Done;
            var ao = w as AsyncOperation;
            if (ao != null) return ao.isDone;
            var cy = w as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            return true;
        }

        static void Step(Routine r)
        {
            r.StepFrame = Time.s_Frame;
            while (!r.Done)
            {
                var top = r.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    r.Done = true;
                    return;
                }
                if (r.Done) return;
                if (!moved)
                {
                    r.Stack.Pop();
                    if (r.Stack.Count == 0) { r.Done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction))
                {
                    r.Stack.Push((IEnumerator)cur);
                    continue;
                }
                r.Wait = cur;
                var wfs = cur as WaitForSeconds;
                if (wfs != null) r.WaitUntil = Time.s_Time + wfs.m_Seconds;
                return;
            }
        }

        // ---- destroys ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new PendingDestroy { Target = obj, Due = Time.s_Time + t });
        }

        static void RunDestroys()
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.Due > Time.s_Time) continue;
                s_Destroys.Remove(d);
                Object.DestroyNow(d.Target);
            }
        }
    }
}
