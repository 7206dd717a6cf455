// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): layout of children
// (UIGrid, UITable) and the text list (UITextList). Written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What UIGrid and UITable share: they lay their children out at their first frame, and again at the frame
/// after repositionNow is set.
/// </summary>
public abstract class UILayoutGroup : MonoBehaviour
{
    public bool hideInactive = true;

    bool mReposition = false;

    /// <summary>Repositions at the next frame.</summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        if (mReposition)
        {
            mReposition = false;
            Reposition();
        }
        enabled = false;
    }

    public abstract void Reposition();

    /// <summary>The children to lay out, in their order under this object.</summary>
    protected List<Transform> GetChildren()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }
}

/// <summary>
/// Lays its children out on a grid of fixed cells (cellWidth x cellHeight), maxPerLine to a line
/// (0 = one line), left to right then down (Horizontal) or top to bottom then right (Vertical).
/// </summary>
public class UIGrid : UILayoutGroup
{
    public enum Arrangement
    {
        Horizontal,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;


    /// <summary>The children to lay out, in order.</summary>
    List<Transform> GetChildList()
    {
        List<Transform> list = GetChildren();
        if (sorting == Sorting.Alphabetic) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        else if (sorting == Sorting.Horizontal) list.Sort(delegate(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); });
        else if (sorting == Sorting.Vertical) list.Sort(delegate(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); });
        return list;
    }

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) :
                new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>
/// Lays its children out in a table whose cells take the size of their widgets: `columns` to a
/// row (0 = one row), rows going down (or up), padding around each cell.
/// </summary>
public class UITable : UILayoutGroup
{
    public enum Direction
    {
        Down,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public Vector2 padding = Vector2.zero;


    List<Transform> GetChildList()
    {
        List<Transform> list = GetChildren();
        if (sorting == Sorting.Alphabetic) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        return list;
    }

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        int count = list.Count;
        if (count == 0) return;
        int cols = columns > 0 ? Mathf.Min(columns, count) : count;
        int rows = (count + cols - 1) / cols;

        // each child's bounds (in its own space, scaled), then the width of each column and height of each row
        Vector3[] mins = new Vector3[count];
        Vector3[] maxs = new Vector3[count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < count; ++i)
        {
            Transform t = list[i];
            Vector3 min, max;
            if (!NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive, out min, out max)) { min = Vector3.zero; max = Vector3.zero; }
            mins[i] = Vector3.Scale(min, t.localScale);
            maxs[i] = Vector3.Scale(max, t.localScale);
            int c = i % cols, r = i / cols;
            colWidth[c] = Mathf.Max(colWidth[c], maxs[i].x - mins[i].x);
            rowHeight[r] = Mathf.Max(rowHeight[r], maxs[i].y - mins[i].y);
        }

        for (int i = 0; i < count; ++i)
        {
            Transform t = list[i];
            int c = i % cols, r = i / cols;
            float left = padding.x;
            for (int k = 0; k < c; ++k) left += colWidth[k] + padding.x * 2f;
            float top = padding.y;
            for (int k = 0; k < r; ++k) top += rowHeight[k] + padding.y * 2f;

            Vector3 pos = t.localPosition;
            pos.x = left - mins[i].x;
            if (direction == Direction.Down) pos.y = -top - maxs[i].y;
            else pos.y = top - mins[i].y;
            t.localPosition = pos;
        }
    }
}

/// <summary>
/// Keeps the last paragraphs added (paragraphHistory of them) and shows them on its textLabel,
/// one per line, the newest last.
/// </summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;

    List<string> mParagraphs = new List<string>();

    public void Add(string text)
    {
        mParagraphs.Add(text ?? "");
        while (paragraphHistory > 0 && mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
        UpdateVisibleText();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    void UpdateVisibleText()
    {
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
    }
}
