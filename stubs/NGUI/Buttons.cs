// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): buttons and toggles
// (UIButton, UIImageButton, UIButtonMessage, UIToggle, UIPlayTween). Written from the game's
// callers. They react to the messages that NGUI's camera sends to the touched object by
// SendMessage (OnClick). The game's own addition: UIButtonMessage.FingerID.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Button: runs its onClick list when clicked, and shows the normal / hover / pressed /
/// disabled colour and sprite on its target widget.
/// </summary>
public class UIButton : MonoBehaviour
{
    static public UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    [SerializeField] string mNormalSprite;
    [SerializeField, HideInInspector] GameObject mTweenTarget;
    Color mDefaultColor = Color.white;
    bool mInitDone = false;
    bool mIsEnabled = true;
    bool mHovered = false;
    bool mPressed = false;

    /// <summary>The object whose widget shows the button's state (the button itself if not set).</summary>
    public GameObject tweenTarget
    {
        get { return mTweenTarget != null ? mTweenTarget : gameObject; }
        set { mTweenTarget = value; }
    }

    /// <summary>Sprite of the normal state (shown at once when the button is in that state).</summary>
    public string normalSprite
    {
        get { Init(); return mNormalSprite; }
        set
        {
            Init();
            mNormalSprite = value;
            UpdateState();
        }
    }

    /// <summary>Colour of the target widget in the normal state.</summary>
    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; UpdateState(); }
    }

    /// <summary>Whether the button answers clicks (its collider is switched with it).</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled || !mIsEnabled) return false;
            Collider col = NGUITools.GetOptional<Collider>(gameObject);
            return col == null || col.enabled;
        }
        set
        {
            mIsEnabled = value;
            Collider col = NGUITools.GetOptional<Collider>(gameObject);
            if (col != null) col.enabled = value;
            UpdateState();
        }
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = NGUITools.GetOptional<UIWidget>(tweenTarget);
        if (w != null) mDefaultColor = w.color;
        UISprite sp = NGUITools.GetOptional<UISprite>(tweenTarget);
        if (sp != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sp.spriteName;
    }

    void Awake() { Init(); }

    // a disabled button component (not the same as isEnabled = false) shows the normal state
    void OnDisable()
    {
        mHovered = false;
        mPressed = false;
        ShowState(mDefaultColor, mNormalSprite);
    }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    /// <summary>Shows the current state on the target widget.</summary>
    void UpdateState()
    {
        Init();
        if (!isEnabled) ShowState(disabledColor, disabledSprite);
        else if (mPressed) ShowState(pressed, pressedSprite);
        else if (mHovered) ShowState(hover, hoverSprite);
        else ShowState(mDefaultColor, mNormalSprite);
    }

    void ShowState(Color c, string sprite)
    {
        if (!mInitDone) return;
        UIWidget w = NGUITools.GetOptional<UIWidget>(tweenTarget);
        if (w != null) w.color = c;
        UISprite sp = NGUITools.GetOptional<UISprite>(tweenTarget);
        if (sp != null)
        {
            if (string.IsNullOrEmpty(sprite)) sprite = mNormalSprite;
            if (!string.IsNullOrEmpty(sprite)) sp.spriteName = sprite;
        }
    }
}

/// <summary>Button that swaps the sprite of its target for hover and press.</summary>
public class UIImageButton : MonoBehaviour
{
    [SerializeField, HideInInspector] UISprite mTarget;

    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    /// <summary>The sprite that shows the state (the button's own sprite if not set).</summary>
    public UISprite target
    {
        get
        {
            if (mTarget == null) mTarget = NGUITools.GetOptional<UISprite>(gameObject);
            return mTarget;
        }
        set { mTarget = value; }
    }

    void OnEnable() { SetSprite(normalSprite); }

    void SetSprite(string sprite)
    {
        UISprite sp = target;
        if (sp != null && !string.IsNullOrEmpty(sprite)) sp.spriteName = sprite;
    }
}

/// <summary>
/// Sends functionName to its target (itself if not set) with the button's object as argument,
/// on the trigger chosen (a click by default).
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
    }

    [SerializeField, HideInInspector] GameObject mTarget;

    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    /// <summary>
    /// The game's own addition: the touch (finger) that sent the last message, so that the
    /// receiver can follow that finger (TouchManager.TouchPos(FingerID)).
    /// </summary>
    public int FingerID = 0;

    public GameObject target
    {
        get { return mTarget; }
        set { mTarget = value; }
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        FingerID = UICamera.currentTouchID;
        GameObject to = (mTarget != null) ? mTarget : gameObject;
        if (includeChildren)
        {
            Transform[] transforms = to.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; ++i)
                transforms[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// Check box / radio button: a click flips its value; toggles of the same group (not 0) are
/// exclusive. A change runs onChange and shows or hides the active sprite.
/// </summary>
public class UIToggle : MonoBehaviour
{
    static public List<UIToggle> list = new List<UIToggle>();
    static public UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    /// <summary>The state; before Start it sets the state that Start applies.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;

        if (group != 0 && state)
        {
            for (int i = 0; i < list.Count; )
            {
                UIToggle cb = list[i];
                if (cb != this && cb.group == group) cb.Set(false);
                if (list.Count != 0 && (i >= list.Count || list[i] == cb)) ++i;
            }
        }

        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

        if (current == null)
        {
            UIToggle tog = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = tog;
        }
    }
}

/// <summary>Plays the tweens of its target (of the same tween group) forward or backward.</summary>
public class UIPlayTween : MonoBehaviour
{
    [SerializeField, HideInInspector] GameObject mTweenTarget;

    public int tweenGroup = 0;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = (mTweenTarget == null) ? gameObject : mTweenTarget;

        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        Direction dir = forward ? playDirection : (Direction)(-(int)playDirection);
        bool activated = false;
        mActive = 0;

        for (int i = 0; i < tweens.Length; ++i)
        {
            UITweener tw = tweens[i];
            if (tw.tweenGroup != tweenGroup) continue;
            if (!activated && !go.activeInHierarchy)
            {
                activated = true;
                NGUITools.SetActive(go, true);
            }
            if (dir == Direction.Toggle)
            {
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled)) tw.ResetToBeginning();
                tw.Play(dir == Direction.Forward);
            }
            ++mActive;
            EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
        }
    }

    int mActive = 0;

    void OnTweenFinished()
    {
        UITweener tw = UITweener.current;
        if (tw != null && disableWhenFinished != DisableCondition.DoNotDisable)
        {
            bool forward = tw.direction == Direction.Forward;
            if ((forward && disableWhenFinished == DisableCondition.DisableAfterForward) ||
                (!forward && disableWhenFinished == DisableCondition.DisableAfterReverse))
                NGUITools.SetActive(tw.gameObject, false);
        }
        // onFinished runs once, when the last of the tweens played has finished
        if (--mActive == 0) EventDelegate.Execute(onFinished);
    }
}
