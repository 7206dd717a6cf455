// Stand-in for Unity's immediate-mode GUI (UnityEngine: GUILayout, GUIContent, GUIUtility, TextEditor),
// not the engine itself: there is no screen, so nothing is drawn; the copy buffer is kept.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text; }

        public string text { get; set; }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        public GUIContent content { get; set; } = new GUIContent();
        public int pos { get; set; }
        public int selectPos { get; set; }

        public void SelectAll() { pos = 0; selectPos = content.text != null ? content.text.Length : 0; }

        public string SelectedText
        {
            get
            {
                var t = content.text ?? "";
                int a = Math.Max(0, Math.Min(pos, selectPos)), b = Math.Min(t.Length, Math.Max(pos, selectPos));
                return b > a ? t.Substring(a, b - a) : "";
            }
        }

        public void Copy() { if (SelectedText.Length > 0) GUIUtility.systemCopyBuffer = SelectedText; }
    }
}
