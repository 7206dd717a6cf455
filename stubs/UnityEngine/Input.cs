// Stand-in for Unity's input (UnityEngine: Input, Touch, KeyCode), not the engine itself: there is no touch
// screen, keyboard or mouse here, so no key is ever down, and the only touch is the finger that the start holds
// for a typed click (HeldFinger, which exists only in the stand-in).
using System;

namespace UnityEngine
{
    public enum TouchPhase { Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Return = 13, Escape = 27
    }

    public static class Input
    {
        /// <summary>Stand-in only: the finger on the screen, null when none.</summary>
        public static int? HeldFinger;

        public static Touch[] touches { get { return HeldFinger != null ? new[] { new Touch { fingerId = HeldFinger.Value } } : new Touch[0]; } }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
