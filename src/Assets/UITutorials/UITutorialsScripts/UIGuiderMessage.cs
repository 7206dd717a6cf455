/*
 * Shows one tutorial message panel, filled from a GUIGlobal guide record looked up by ID.
 * ShowGuideInfo rebuilds the panel on every call: it clears previously spawned sprites, positions
 * the background, arrow, hint and trigger, sets the text and restarts a typewriter effect.
 * FadeoutInfo schedules a fade that Update then runs frame by frame. The fade lowers the alpha of
 * the text, background and spawned sprites until the text is nearly transparent, then hides the
 * trigger.
 */
using UnityEngine;

/// <summary>
/// Because of this attribute, Awake and Update also run in the editor.
/// </summary>
[ExecuteInEditMode]
public class UIGuiderMessage : MonoBehaviour
{
    public UILabel GuideText;
    public UILabel GuideHint;
    public UISprite Fm;
    public UISprite Arrow;
    public GameObject SpriteRoot;
    public GameObject Trigger;
    public UIAnchor PosAnchor;

    /// <summary>
    /// Anchor on the Trigger's parent. Awake finds it and gives it the GUI console's UI camera, so
    /// setting its side in ShowGuideInfo has a camera to anchor against.
    /// </summary>
    private UIAnchor TriggerAnchor;

    private bool Fadeout = false;
    private int MaxCount = 0;

    private void Awake()
    {
        if (TriggerAnchor == null)
        {
            TriggerAnchor = Trigger.transform.parent.gameObject.GetComponent<UIAnchor>();
            TriggerAnchor.uiCamera = GUIBase.GUIConsole.uicamera.camera;
        }
    }

    private void Update()
    {
        if (Fadeout)
        {
            // Alpha falls by 1 per second. The text starts at 1 and takes about a second; the
            // background starts at 0.8 and empties sooner.
            GuideText.alpha -= 1.0f * Time.deltaTime;
            Fm.alpha -= 1.0f * Time.deltaTime;

            MaxCount = SpriteRoot.transform.childCount;
            for (int t = 0; t < MaxCount; t++)
            {
                SpriteRoot.transform.GetChild(t).GetComponent<UISprite>().alpha -= 1.0f * Time.deltaTime;
            }

            // Only the text's alpha ends the fade. The panel object stays active and only the
            // Trigger is deactivated.
            if (GuideText.alpha <= 0.01)
            {
                Fadeout = false;
                Trigger.SetActive(false);
            }
        }
    }


    public void ShowGuideInfo(int ID)
    {
        // Drops a pending FadeoutInfo call, so a fade scheduled for the previous message does not
        // hit this one.
        CancelInvoke();

        Fadeout = false;

        GuideText.alpha = 1.0f;
        Fm.alpha = 0.8f;
        MaxCount = SpriteRoot.transform.childCount;
        // Index 0 is destroyed on each pass because DestroyImmediate removes the child at once and
        // the rest shift down. The loop count is taken beforehand.
        for (int t = 0; t < MaxCount; t++)
        {
            DestroyImmediate(SpriteRoot.transform.GetChild(0).gameObject);
        }

        GUIGlobal.GuideInfo GuideInfo = GUIGlobal.GuideInfoList.FindInfo(ID);
        if (GuideInfo == null)
        {
            HideGuideInfo();
            return;
        }

        GuideText.text = null;
        // The old TypewriterEffect is removed here and a new one is added once the text is set, so
        // the typing animation restarts for the new message.
        TypewriterEffect TypewriterEffect = GuideText.gameObject.GetComponent<TypewriterEffect>();
        if (TypewriterEffect != null)
            DestroyImmediate(TypewriterEffect, true);


        PosAnchor.side = GuideInfo.Side;
        transform.localPosition = Vector2ToVector3(GuideInfo.MessageLocalPos, 0.0f);
        Fm.transform.localScale = Vector2ToVector3(GuideInfo.FmScale, 1.0f);
        Arrow.transform.localPosition = Vector2ToVector3(GuideInfo.ArrowPos, 0.0f);
        Arrow.transform.localRotation = GetArrowRotation(GuideInfo.ArrowRotZ);
        Arrow.gameObject.SetActive(GuideInfo.ArrowActive);

        // Depends on the Fm scale set just above. For a scale of (400, 200), the hint lands at
        // (200, -180).
        ChangeHintPosition(Fm.gameObject);
        ChangeHintText(GuideInfo.HintType);
        GuideHint.gameObject.SetActive(GuideInfo.HintActive);

        GuideText.text = GuideInfo.GuideText;
        // The text width is the background's x scale less 60; for example, 400 gives 340.
        GuideText.width = (int)(Fm.transform.localScale.x - 60.0f);

        TriggerAnchor.side = GuideInfo.TriggerSide;
        Trigger.GetComponent<TweenColor>().enabled = true;
        Trigger.GetComponent<UISprite>().alpha = 1.0f;
        // The trigger is placed at z -10, while spawned sprites use z -50.
        Trigger.transform.localPosition = Vector2ToVector3(GuideInfo.TriggerPos, -10.0f);
        Trigger.transform.localScale = Vector2ToVector3(GuideInfo.TriggerScale, 1.0f);
        Trigger.SetActive(GuideInfo.TriggerActive);

        for (int t = 0; t < GuideInfo.SpritesInfo.Count; t++)
        {
            // Each sprite is created on layer 9 under SpriteRoot. Its atlas is looked up by name,
            // and DelayEnableSprite delays its display.
            GameObject Temp = new GameObject("GuiderSprite");
            Temp.layer = 9;
            Temp.transform.parent = SpriteRoot.transform;
            Temp.transform.localPosition = Vector2ToVector3(GuideInfo.SpritesInfo[t].Pos, -50.0f);
            Temp.transform.localScale = Vector2ToVector3(GuideInfo.SpritesInfo[t].Scale, 1.0f);
            UISprite Sprite = Temp.AddComponent<UISprite>();
            Sprite.spriteName = GuideInfo.SpritesInfo[t].SpriteName;
            Sprite.atlas = GUIBase.GUIConsole.GetAtlas(GuideInfo.SpritesInfo[t].AtlasName);
            Temp.AddComponent<DelayEnableSprite>().DelayEnable(GuideInfo.SpritesInfo[t].Delay);
        }

        GuideText.gameObject.AddComponent<TypewriterEffect>();

        gameObject.SetActive(true);
    }

    public void HideGuideInfo()
    {
        // Alphas are restored so the next ShowGuideInfo starts fully visible, even if a fade was
        // under way.
        CancelInvoke();

        Fadeout = false;
        GuideText.alpha = 1.0f;
        Fm.alpha = 0.8f;

        gameObject.SetActive(false);
    }

    public void FadeoutInfo(float DelayTime)
    {
        // Calls the parameterless private overload, by name, after DelayTime seconds.
        // ShowGuideInfo and HideGuideInfo cancel it through CancelInvoke.
        Invoke("FadeoutInfo", DelayTime);
    }

    private void FadeoutInfo()
    {
        GuideText.alpha = 1.0f;
        Fm.alpha = 0.8f;

        Fadeout = true;
    }

    private void ChangeHintPosition(GameObject DependentObject)
    {
        Vector3 Position;

        Position.x = DependentObject.transform.localScale.x / 2.0f;
        Position.y = 20.0f - DependentObject.transform.localScale.y;
        Position.z = GuideHint.transform.localPosition.z;

        GuideHint.transform.localPosition = Position;
    }

    private void ChangeHintText(GUIGlobal.GuiderHintType HintType)
    {
        // A hint type not matched below leaves the previous hint text in place.
        switch (HintType)
        {
            case GUIGlobal.GuiderHintType.None:
                GuideHint.text = string.Empty;
                break;

            case GUIGlobal.GuiderHintType.ClickFm:
                GuideHint.text = GUIGlobal.UIGlobal.GetMessageStr(4001);
                break;

            case GUIGlobal.GuiderHintType.ClickScreen:
                GuideHint.text = GUIGlobal.UIGlobal.GetMessageStr(4002);
                break;
        }
    }

    public void HideTrigger()
    {
        // The trigger stays active; its color tween is stopped and it is made fully transparent.
        Trigger.GetComponent<TweenColor>().enabled = false;
        Trigger.GetComponent<UISprite>().alpha = 0.0f;
    }

    private Quaternion GetArrowRotation(float EularZ)
    {
        // EularZ is a rotation in degrees about the Z axis.
        return Quaternion.Euler(new Vector3(0.0f, 0.0f, EularZ));
    }

    private Vector3 Vector2ToVector3(Vector2 Value, float Z)
    {
        return new Vector3(Value.x, Value.y, Z);
    }
}
