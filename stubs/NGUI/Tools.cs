// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): its static helpers
// (NGUITools, NGUIMath, NGUIText, NGUIDebug). Written from the game's callers; NGUI's own
// internals (geometry, drawing, fonts, atlases' sprite data) are not rebuilt.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static public class NGUITools
{
    /// <summary>Activates or deactivates the object (OnEnable/OnDisable run through the engine).</summary>
    static public void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>The topmost object of the hierarchy that holds go.</summary>
    static public GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    /// <summary>The first component of type T on go or on one of its parents.</summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        return FindInParents<T>(go.transform);
    }

    static public T FindInParents<T>(Transform trans) where T : Component
    {
        while (trans != null)
        {
            T comp = GetOptional<T>(trans.gameObject);
            if (comp != null) return comp;
            trans = trans.parent;
        }
        return null;
    }

    /// <summary>Fits the object's BoxCollider to the bounds of its widgets.</summary>
    static public void UpdateWidgetCollider(GameObject go)
    {
        if (go == null) return;
        BoxCollider box = GetOptional<BoxCollider>(go);
        if (box == null) return;
        Vector3 min, max;
        if (!NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, false, out min, out max))
        {
            box.center = Vector3.zero;
            box.size = Vector3.zero;
            return;
        }
        Vector3 center = (min + max) * 0.5f;
        Vector3 size = max - min;
        box.center = new Vector3(center.x, center.y, box.center.z);
        box.size = new Vector3(size.x, size.y, box.size.z);
    }

    /// <summary>
    /// Component lookup that never creates the component (a plain GetComponent on a blank
    /// placeholder of the engine stand-in adds a missing component).
    /// </summary>
    static internal T GetOptional<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] comps = go.GetComponents<T>();
        return (comps != null && comps.Length > 0) ? comps[0] : null;
    }
}

static public class NGUIMath
{
    /// <summary>
    /// NGUI shifted positions by half a pixel for Direct3D 9; no such device here, so the
    /// position comes back as it is.
    /// </summary>
    static public Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
    {
        return pos;
    }

    /// <summary>Frame-rate independent spring: how far (0-1) to move toward the target this frame.</summary>
    static internal float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }

    static internal Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    /// <summary>Offset of a pivot inside its rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
    static internal Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    /// <summary>Position of a point of child expressed in relativeTo's local space (walks the parents).</summary>
    static internal Vector3 ToRelative(Transform relativeTo, Transform child, Vector3 point)
    {
        Transform t = child;
        Vector3 p = point;
        while (t != null && t != relativeTo)
        {
            p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
            t = t.parent;
        }
        return p;
    }

    /// <summary>
    /// Bounds (min, max) of the widgets under content, in relativeTo's local space. Only active
    /// widgets unless considerInactive. False when there is no widget.
    /// </summary>
    static internal bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, out Vector3 min, out Vector3 max)
    {
        min = Vector3.zero;
        max = Vector3.zero;
        if (content == null) return false;
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool found = false;
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!considerInactive && !w.enabled) continue;
            Vector2 po = GetPivotOffset(w.pivot);
            float x0 = -po.x * w.width, x1 = x0 + w.width;
            float y0 = -po.y * w.height, y1 = y0 + w.height;
            Vector3[] corners = { new Vector3(x0, y0, 0f), new Vector3(x1, y1, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y0, 0f) };
            for (int c = 0; c < corners.Length; ++c)
            {
                Vector3 p = ToRelative(relativeTo, w.transform, corners[c]);
                if (!found) { min = p; max = p; found = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        return found;
    }
}

static public class NGUIText
{
    /// <summary>The colour as six upper-case hex digits (RRGGBB), as NGUI writes it in [RRGGBB] tags.</summary>
    static public string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }

    /// <summary>Reads six hex digits (RRGGBB) at offset; a character that is not hex reads as F.</summary>
    static public Color ParseColor(string text, int offset)
    {
        int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
        int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
        int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
        float f = 1f / 255f;
        return new Color(f * r, f * g, f * b);
    }

    static int HexToDecimal(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 0xF;
    }

    /// <summary>The text without NGUI's colour tags ([RRGGBB], [-]) and other [..] symbols.</summary>
    static internal string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; ++i)
        {
            int skip = SymbolLength(text, i);
            if (skip > 0) { i += skip - 1; continue; }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    /// <summary>Length of the NGUI symbol ([-], [b], [RRGGBB], [RRGGBBAA], ...) starting at index, or 0.</summary>
    static internal int SymbolLength(string text, int index)
    {
        if (text[index] != '[') return 0;
        int end = text.IndexOf(']', index);
        if (end < 0) return 0;
        string inner = text.Substring(index + 1, end - index - 1);
        if (inner == "-" || inner == "b" || inner == "/b" || inner == "i" || inner == "/i" || inner == "u" || inner == "/u" ||
            inner == "s" || inner == "/s" || inner == "sub" || inner == "/sub" || inner == "sup" || inner == "/sup" || inner == "c" || inner == "/c")
            return end - index + 1;
        if (inner.Length == 6 || inner.Length == 8)
        {
            for (int i = 0; i < inner.Length; ++i)
            {
                char ch = inner[i];
                bool hex = (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
                if (!hex) return 0;
            }
            return end - index + 1;
        }
        return 0;
    }
}

/// <summary>NGUI's on-screen debug log: keeps the lines and writes them to the engine's log.</summary>
static public class NGUIDebug
{
    static List<string> mLines = new List<string>();

    static public void Log(params object[] objs)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < objs.Length; ++i)
        {
            if (i > 0) sb.Append(", ");
            sb.Append(objs[i] == null ? "null" : objs[i].ToString());
        }
        string text = sb.ToString();
        if (mLines.Count > 20) mLines.RemoveAt(0);
        mLines.Add(text);
        Debug.Log(text);
    }

    static public void Clear()
    {
        mLines.Clear();
    }
}
