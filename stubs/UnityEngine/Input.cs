// Stand-in for Unity's input (UnityEngine: Input, Touch, KeyCode), not the engine itself: there is no touch
// screen, keyboard or mouse here, so no touch, key or button is ever down.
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
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("Index out of bounds."); }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
