// Stand-in for NGUI (Tasharen Entertainment's UI library for Unity): the widgets (UIWidget,
// UILabel, UISprite, UITexture), the atlas and font assets, panels and the root. Written from
// the game's callers: they keep the state set on them; nothing is drawn (NGUI's geometry,
// fonts and atlases' sprite data are not rebuilt). The game's own additions: UILabel.TextID,
// UISprite.IsGray.
// Fields of a component type that NGUI fills in the editor and that may stay empty are kept
// [SerializeField, HideInInspector] behind properties: copied by Instantiate as in Unity, but the
// engine stand-in does not make placeholder children for them.
using UnityEngine;

/// <summary>Base of every drawn element: colour, alpha, size, depth, pivot.</summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value < 2 ? 2 : value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value < 2 ? 2 : value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    /// <summary>Width and height in the widget's local space.</summary>
    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }
}

/// <summary>Bitmap font asset (its glyph data is not rebuilt).</summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>Sprite atlas asset: the material that holds the atlas texture.</summary>
public class UIAtlas : MonoBehaviour
{
    // an atlas comes from its prefab with its material (missing art: a blank one), as GUIConsole's clean-up expects
    [SerializeField] Material material = new Material((Shader)null);

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField, HideInInspector] UIFont mFont;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// The game's own addition: id of the label's text in the game's UI text table, set in the
    /// editor (0 = none). At start a label with an id sends "OnLabelIntial" (itself as argument)
    /// to its root, where the game's UIText fills the text in the current language; the screens
    /// refill such labels when the language changes.
    /// </summary>
    public int TextID = 0;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }

    /// <summary>
    /// Size of the printed text. No font is loaded, so it is measured with fixed glyphs: a
    /// full-width (CJK) character is fontSize wide, any other half of it; a line is fontSize high.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            string plain = NGUIText.StripSymbols(mText);
            if (plain.Length == 0) return Vector2.zero;
            string[] lines = plain.Split('\n');
            float widest = 0f;
            for (int i = 0; i < lines.Length; ++i)
            {
                float w = 0f;
                foreach (char ch in lines[i]) w += ch >= 0x2E80 ? mFontSize : mFontSize * 0.5f;
                if (w > widest) widest = w;
            }
            return new Vector2(widest, lines.Length * mFontSize);
        }
    }

    void Start()
    {
        if (TextID > 0)
        {
            GameObject root = NGUITools.GetRoot(gameObject);
            root.SendMessage("OnLabelIntial", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UISprite : UIWidget
{
    [SerializeField, HideInInspector] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mIsGray = false;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// <summary>Filled part of the sprite, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>The game's own addition: the sprite is drawn in grey (locked or unavailable).</summary>
    public bool IsGray
    {
        get { return mIsGray; }
        set { mIsGray = value; }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;

    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { mTexture = value; }
    }

    public Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }
}

/// <summary>Frame animation of the sprite on its object (the atlas' sprite list is not rebuilt: it keeps its rate).</summary>
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }
}

/// <summary>Holds widgets: depth and render order, alpha and the clipping region of scroll views.</summary>
public class UIPanel : MonoBehaviour
{
    public enum RenderQueue
    {
        Automatic,
    }

    public delegate void OnClippingMoved(UIPanel panel);

    /// <summary>Called when the clipping region moves (the scroll view is dragged or sprung).</summary>
    public OnClippingMoved onClipMove;

    public RenderQueue renderQueue = RenderQueue.Automatic;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Clipping region: centre (x, y) and size (z, w), before the clip offset.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    /// <summary>Clipping region with the offset applied.</summary>
    internal Vector4 finalClipRegion
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
    }
}

/// <summary>
/// Root of the UI: scales itself so that the virtual screen (activeHeight UI units high) spans the
/// UI camera's view of 2 world units (orthographic size 1); the UI's positions are in those units.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
    }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth = false;
    public bool fitHeight = true;

    const int minimumHeight = 320;
    const int maximumHeight = 1536;

    /// <summary>Height of the virtual screen in UI units.</summary>
    int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
                return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            float aspect = (float)Screen.width / Mathf.Max(1, Screen.height);
            float initialAspect = (float)manualWidth / Mathf.Max(1, manualHeight);
            if (fitWidth && fitHeight)          // fit the whole virtual screen inside the real one
                return aspect > initialAspect ? manualHeight : Mathf.RoundToInt(manualWidth / aspect);
            if (fitWidth)                       // the width fits
                return Mathf.RoundToInt(manualWidth / aspect);
            if (fitHeight)                      // the height fits
                return manualHeight;
            // fill the real screen
            return aspect > initialAspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
        }
    }

    void Start() { UpdateScale(); }

    void Update() { UpdateScale(); }

    void UpdateScale()
    {
        int height = activeHeight;
        if (height <= 0) return;
        float size = 2f / height;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
            transform.localScale = new Vector3(size, size, size);
    }
}

/// <summary>Puts its object at a side of the screen seen by uiCamera (once, unless runOnlyOnce is off).</summary>
public class UIAnchor : MonoBehaviour
{
    // Stored as numbers in the guide data (GUIGuiderData casts the table's ints): NGUI's order.
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    [SerializeField, HideInInspector] Camera mCamera;

    public Camera uiCamera
    {
        get { return mCamera; }
        set { mCamera = value; }
    }

    public Side side = Side.Center;
    public bool runOnlyOnce = true;

    void Update()
    {
        if (mCamera == null) return;
        float x = 0.5f, y = 0.5f;
        if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
        else if (side == Side.TopRight || side == Side.Right || side == Side.BottomRight) x = 1f;
        if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
        else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;
        Vector3 pos = mCamera.ViewportToWorldPoint(new Vector3(x, y, 0f));
        pos.z = transform.position.z;
        transform.position = pos;
        if (runOnlyOnce) enabled = false;
    }
}

/// <summary>Stretches its object over the screen seen by uiCamera.</summary>
public class UIStretch : MonoBehaviour
{
    [SerializeField, HideInInspector] Camera mCamera;

    public Camera uiCamera
    {
        get { return mCamera; }
        set { mCamera = value; }
    }
}
