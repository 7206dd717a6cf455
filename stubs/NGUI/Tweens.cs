// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): the tweens (UITweener and
// TweenAlpha / Position / Scale / Rotation / Color / Width) and TypewriterEffect. Written from
// the game's callers: a tween moves its value from `from` to `to` over `duration` seconds on the
// frame loop (after `delay`), once, looping or ping-ponging, then runs its onFinished list.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>The tween whose onFinished list is running.</summary>
    static public UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>Shapes the progress when set (evaluated from 0 to 1).</summary>
    public AnimationCurve animationCurve;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;
    int mLastFrame = -1;

    /// <summary>Change of the factor per second (its sign is the direction).</summary>
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    public Direction direction
    {
        get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; }
    }

    protected virtual void Start() { Update(); }

    void Update()
    {
        // one step a frame (Start, Play and the frame loop may all call it in the same frame)
        if (mLastFrame == Time.frameCount) return;
        mLastFrame = Time.frameCount;

        float delta = Time.deltaTime;
        float time = Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if ((style == Style.Once) && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;

            if (current == null)
            {
                // the delegates in the list now run once; one-shot ones leave it first, and what a
                // callback changes in the list (a new Begin, SetOnFinished...) is for the next finish
                List<EventDelegate> running = new List<EventDelegate>(onFinished);
                onFinished.RemoveAll(delegate(EventDelegate d) { return d != null && d.oneShot; });
                current = this;
                for (int i = 0; i < running.Count; ++i)
                    if (running[i] != null) running[i].Execute();
                current = null;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Replaces the onFinished list with this callback.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    /// <summary>The game's own addition: empties the onFinished list.</summary>
    public void RemoveAllOnFinished() { onFinished.Clear(); }

    void OnDisable() { mStarted = false; }

    /// <summary>Applies the value at this factor, shaped by the method (or the curve).</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }

        OnUpdate((animationCurve != null) ? animationCurve.Evaluate(val) : val, isFinished);
    }

    float BounceLogic(float val)
    {
        if (val < 0.363636f) val = 7.5685f * val * val;
        else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        return val;
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>Plays toward `to` (forward) or toward `from`.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    /// <summary>Back to the start of the current direction, with its delay.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = (amountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Plays the other way from where it stands.</summary>
    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    abstract protected void OnUpdate(float factor, bool isFinished);

    /// <summary>Starts a tween of type T on go, from its current value, lasting duration.</summary>
    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.GetOptional<T>(go);
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>The widget (or, failing that, the first one below) that colour and alpha tweens act on.</summary>
    static internal UIWidget FindWidget(GameObject go)
    {
        UIWidget w = NGUITools.GetOptional<UIWidget>(go);
        if (w == null) w = go.GetComponentInChildren<UIWidget>();
        return w;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    UIPanel mPanel;
    bool mCached = false;

    void Cache()
    {
        mCached = true;
        mPanel = NGUITools.GetOptional<UIPanel>(gameObject);
        if (mPanel == null) mWidget = FindWidget(gameObject);
    }

    public float value
    {
        get
        {
            if (!mCached) Cache();
            if (mPanel != null) return mPanel.alpha;
            return mWidget != null ? mWidget.alpha : 1f;
        }
        set
        {
            if (!mCached) Cache();
            if (mPanel != null) mPanel.alpha = value;
            else if (mWidget != null) mWidget.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    static public TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    /// <summary>Makes the UITable above reposition its children as the scale changes.</summary>
    public bool updateTable = false;

    UITable mTable;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable)
        {
            if (mTable == null)
            {
                mTable = NGUITools.FindInParents<UITable>(gameObject);
                if (mTable == null) { updateTable = false; return; }
            }
            mTable.repositionNow = true;
        }
    }

    static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles.</summary>
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor),
            Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.z, to.z, factor)));
    }

    static public TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    public Color value
    {
        get
        {
            if (mWidget == null) mWidget = FindWidget(gameObject);
            return mWidget != null ? mWidget.color : Color.black;
        }
        set
        {
            if (mWidget == null) mWidget = FindWidget(gameObject);
            if (mWidget != null) mWidget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    static public TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    UIWidget mWidget;

    public int value
    {
        get
        {
            if (mWidget == null) mWidget = NGUITools.GetOptional<UIWidget>(gameObject);
            return mWidget != null ? mWidget.width : 0;
        }
        set
        {
            if (mWidget == null) mWidget = NGUITools.GetOptional<UIWidget>(gameObject);
            if (mWidget != null) mWidget.width = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(from * (1f - factor) + to * factor); }

    static public TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>
/// Types out the text of the label on its object, charsPerSecond characters a second (colour
/// tags come whole), and removes itself when the whole text shows: a label that still carries
/// one is still typing.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;

    void Update()
    {
        if (mLabel == null)
        {
            mLabel = NGUITools.GetOptional<UILabel>(gameObject);
            if (mLabel == null) { Destroy(this); return; }
            mText = mLabel.text;
            mOffset = 0;
            mNextChar = Time.time;
            mLabel.text = string.Empty;
        }

        while (mOffset < mText.Length && mNextChar <= Time.time)
        {
            int symbol = NGUIText.SymbolLength(mText, mOffset);
            mOffset += symbol > 0 ? symbol : 1;
            mNextChar += 1f / Mathf.Max(1, charsPerSecond);
        }

        mLabel.text = mText.Substring(0, Mathf.Min(mOffset, mText.Length));
        if (mOffset >= mText.Length) Destroy(this);
    }
}
