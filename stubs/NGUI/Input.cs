// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): input fields, sliders and
// the UI camera (UIInput, UISlider, UIScrollBar, UICamera). Written from the game's callers.
// The game's own additions: UIInput.HasBadWord / isFliterWords / UsePunctuation (the word filter
// is the game's Fliter) and UICamera.GetExistTouchCurrent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Text input: keeps its value (shown on its label, or the default text when empty), runs
/// onChange when the value changes and onSubmit when it is submitted.
/// </summary>
public class UIInput : MonoBehaviour
{
    /// <summary>The input whose onSubmit / onChange list is running.</summary>
    static public UIInput current;
    /// <summary>The input that has the focus.</summary>
    static public UIInput selection;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The game's own addition: words of the game's filter list are masked with '*' (off for accounts and passwords).</summary>
    public bool isFliterWords = true;

    /// <summary>The game's own addition: punctuation and symbols may be typed (off for player names in some versions).</summary>
    public bool UsePunctuation = true;

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";
    bool mHasBadWord = false;
    bool mStarted = false;

    /// <summary>The game's own addition: the last text given held a filtered word (it was masked).</summary>
    public bool HasBadWord
    {
        get { return mHasBadWord; }
    }

    /// <summary>Text shown while the input is empty.</summary>
    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = Validate(value ?? "");
            if (mValue != v)
            {
                mValue = v;
                UpdateLabel();
                if (current == null)
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value)
            {
                if (isSelected) UICamera.selectedObject = null;
            }
            else UICamera.selectedObject = gameObject;
        }
    }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
        UpdateLabel();
    }

    /// <summary>Focus gained or lost (the message that NGUI's camera sends).</summary>
    public void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
        UpdateLabel();
    }

    /// <summary>Shows the value on the label, or the default text when the value is empty.</summary>
    public void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = isSelected ? "" : mDefaultText;
        else label.text = mValue;
    }

    /// <summary>Applies the punctuation rule and the word filter.</summary>
    string Validate(string text)
    {
        if (!UsePunctuation)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char ch in text)
                if (!char.IsPunctuation(ch) && !char.IsSymbol(ch)) sb.Append(ch);
            text = sb.ToString();
        }
        mHasBadWord = false;
        if (isFliterWords && text.Length > 0)
        {
            string clean = Fliter.CleanFourWord(text);
            mHasBadWord = clean != text;
            text = clean;
        }
        return text;
    }
}

/// <summary>Slider: a value from 0 to 1; a change runs onChange.</summary>
public class UISlider : MonoBehaviour
{
    static public UISlider current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float before = mValue;
            mValue = Mathf.Clamp01(value);
            if (before != mValue && current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

/// <summary>Scroll bar: a slider (its value is the scroll position, 0 to 1).</summary>
public class UIScrollBar : UISlider
{
}

/// <summary>
/// The camera that NGUI's events come from: it follows the touches, the object under each touch
/// and the selected (focused) object. The clicked object receives OnClick by SendMessage.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>Id of the touch being handled: -1 is the left mouse button.</summary>
    static public int currentTouchID = -1;
    /// <summary>The object under the mouse (or the last touch).</summary>
    static public GameObject hoveredObject;
    /// <summary>Stand-in only: the object that the held finger went down on (the start's click); with no physics here
    /// nothing else is found under a touch, so the finger stays over it.</summary>
    static public GameObject pressedObject;

    static GameObject mSelected;
    static Dictionary<int, GameObject> mTouches = new Dictionary<int, GameObject>();

    /// <summary>The focused object; a change sends OnSelect(false) to the old one and OnSelect(true) to the new.</summary>
    static public GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The game's own addition: the object under the touch of that finger (or mouse button, -1 to
    /// -3), or null when that finger is not touching.
    /// </summary>
    static public GameObject GetExistTouchCurrent(int fingerID)
    {
        GameObject go;
        return mTouches.TryGetValue(fingerID, out go) ? go : null;
    }

    void Update()
    {
        mTouches.Clear();
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; ++i)
        {
            Touch touch = touches[i];
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
            GameObject go = Raycast(touch.position) ?? pressedObject;
            mTouches[touch.fingerId] = go;
            hoveredObject = go;
        }
        if (touches.Length == 0)
        {
            hoveredObject = Raycast(Input.mousePosition);
        }
    }

    /// <summary>The object whose collider is under that screen position.</summary>
    GameObject Raycast(Vector3 screenPos)
    {
        Camera cam = NGUITools.GetOptional<Camera>(gameObject);
        if (cam == null) return null;
        Ray ray = cam.ScreenPointToRay(screenPos);
        float dist = cam.farClipPlane - cam.nearClipPlane;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, dist, cam.cullingMask)) return hit.collider.gameObject;
        return null;
    }
}
