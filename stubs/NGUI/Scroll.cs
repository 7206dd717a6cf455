// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): scroll views (UIScrollView,
// UIDragScrollView, SpringPanel, UICenterOnChild). Written from the game's callers. A scroll view
// sits on a clipping UIPanel; scrolling moves the panel's object and shifts the clip offset back,
// so the content slides under a fixed window. The game's own additions:
// UIScrollView.onDragTopFinished / onDragBottomFinished and UICenterOnChild.CurIndex.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>Called when a drag ends (the finger is lifted).</summary>
    public OnDragNotification onDragFinished;
    /// <summary>The game's own addition: a drag ended with the content pulled down past its top (refresh the previous page).</summary>
    public OnDragNotification onDragTopFinished;
    /// <summary>The game's own addition: a drag ended with the content pulled up past its bottom (load the next page).</summary>
    public OnDragNotification onDragBottomFinished;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.GetOptional<UIPanel>(gameObject);
            return mPanel;
        }
    }

    // the panel that [RequireComponent] guarantees
    void Awake()
    {
        if (panel == null) mPanel = gameObject.AddComponent<UIPanel>();
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    /// <summary>The content is taller than the panel's window.</summary>
    public bool shouldMoveVertically
    {
        get
        {
            Vector3 min, max;
            if (panel == null || !GetBounds(out min, out max)) return false;
            return (max.y - min.y) > panel.baseClipRegion.w;
        }
    }

    /// <summary>Bounds of the content widgets in the panel's space.</summary>
    bool GetBounds(out Vector3 min, out Vector3 max)
    {
        return NGUIMath.CalculateRelativeWidgetBounds(transform, transform, false, out min, out max);
    }

    /// <summary>Back to the start: the top-left of the content at the top-left of the window.</summary>
    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// Scrolls to a relative position: x from the left (0) to the right (1) end of the content,
    /// y from its top (0) to its bottom (1).
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        Vector3 min, max;
        if (p == null || !GetBounds(out min, out max)) return;
        if (min.x == max.x || min.y == max.y) return;

        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = min.x + hx;
        float right = max.x - hx;
        float bottom = min.y + hy;
        float top = max.y - hy;
        if (right < left) right = left;
        if (bottom > top) bottom = top;

        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);

        Vector3 pos = transform.localPosition;
        Vector2 co = p.clipOffset;
        if (canMoveHorizontally) { pos.x += clip.x - ox; co.x = ox - p.baseClipRegion.x; }
        if (canMoveVertically) { pos.y += clip.y - oy; co.y = oy - p.baseClipRegion.y; }
        transform.localPosition = pos;
        p.clipOffset = co;
    }
}

/// <summary>Put on a child of a scroll view: presses and drags on it drag the scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>
/// Moves a panel's object to target on the frame loop with a spring (keeping the clip offset in
/// step), then disables itself and calls onFinished.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    static public SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    // the panel that [RequireComponent] guarantees
    void Awake()
    {
        if (NGUITools.GetOptional<UIPanel>(gameObject) == null) gameObject.AddComponent<UIPanel>();
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        bool trigger = false;

        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        transform.localPosition = after;

        UIPanel panel = NGUITools.GetOptional<UIPanel>(gameObject);
        if (panel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = panel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipOffset = cr;
        }

        if (trigger && onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }

    /// <summary>Springs go's position to pos; its onFinished is cleared.</summary>
    static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.GetOptional<SpringPanel>(go);
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Put on the parent of a scroll view's items: when a drag ends, springs the scroll view so that
/// the item nearest the window's centre is centred.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;

    UIScrollView mScrollView;
    GameObject mCenteredObject;

    /// <summary>The game's own addition: child index (in the transform's order) of the centred item.</summary>
    public int CurIndex = 0;

    void OnEnable() { Recenter(); }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    public void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null) return;
            mScrollView.onDragFinished += OnDragFinished;
        }
        UIPanel panel = mScrollView.panel;
        if (panel == null) return;

        Transform panelTrans = panel.transform;
        Vector4 clip = panel.finalClipRegion;
        Vector3 center = new Vector3(clip.x, clip.y, 0f);

        float min = float.MaxValue;
        Transform closest = null;
        int index = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector3 pos = NGUIMath.ToRelative(panelTrans, t, Vector3.zero);
            float sqr = (pos - center).sqrMagnitude;
            if (sqr < min)
            {
                min = sqr;
                closest = t;
                index = i;
            }
        }
        if (closest == null) return;

        mCenteredObject = closest.gameObject;
        CurIndex = index;

        Vector3 offset = NGUIMath.ToRelative(panelTrans, closest, Vector3.zero) - center;
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
