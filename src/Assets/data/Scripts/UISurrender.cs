/*
 * Runs the in-match surrender vote panel. Start looks up the widgets by name, registers the
 * component in GUIGlobal and hides the panel. While the panel is shown, Update runs a 40 second
 * countdown on the slider and label and sends a refusal when it runs out. Map 2 shows the
 * three-slot panel and every other map the five-slot one, and UpdateVoteCount fills the slots from
 * the global agree and refuse counts.
 */
using UnityEngine;

/// <summary>
/// 投降面板 
/// </summary>
public class UISurrender : MonoBehaviour
{
    /// <summary>
    /// 3v3投降面板
    /// </summary>
    GameObject Sur3V3;
    /// <summary>
    /// 5v5投降面板
    /// </summary>
    GameObject Sur5V5;
    /// <summary>
    /// 投降定时器
    /// </summary>
    UISlider SurSlider;
    /// <summary>
    /// 同意按钮
    /// </summary>
    GameObject SurAgreeButton;
    /// <summary>
    /// 拒绝按钮
    /// </summary>
    GameObject SurRefuseButton;
    /// <summary>
    /// 投降时间倒计时
    /// </summary>
    UILabel CountDown;
    /// <summary>
    /// 3v3图标
    /// </summary>
    UISprite[] Sur3V3Icon = new UISprite[3];
    /// <summary>
    /// 5v5图标
    /// </summary>
    UISprite[] Sur5V5Icon = new UISprite[5];

    /// <summary>
    /// 投降计时
    /// </summary>
    float SurCountTime = 40.0F;

    void Start()
    {
        CountDown = GameObject.Find("Label_SuCountDown").GetComponent<UILabel>();
        Sur3V3 = GameObject.Find("Sur3V3");
        Sur5V5 = GameObject.Find("Sur5V5");
        SurSlider = GameObject.Find("SurSlider").GetComponent<UISlider>();
        // The label is found twice; this lookup under the slider replaces the scene-wide one
        // above.
        CountDown = SurSlider.transform.FindChild("Label_SuCountDown").GetComponent<UILabel>();
        SurAgreeButton = GameObject.Find("Button_Agree");
        SurRefuseButton = GameObject.Find("Button_Refuse");
        // Icons are named 0SurIcon to 4SurIcon under each grid; only the first three are read for
        // the 3v3 grid.
        for (int i = 0; i < 5; i++)
        {
            if (i < 3)
            {
                Sur3V3Icon[i] = Sur3V3.transform.FindChild("Sur3V3Grid").gameObject.transform.FindChild(i + "SurIcon").GetComponent<UISprite>();
            }
            Sur5V5Icon[i] = Sur5V5.transform.FindChild("Sur5V5Grid").gameObject.transform.FindChild(i + "SurIcon").GetComponent<UISprite>();
        }
        GUIGlobal.UIGlobal.surrender = this;
        // Hiding here also resets the timer and picks the panel for the current map.
        SetSurrenderActive(false);
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (SurCountTime > 0)
            {
                SurCountTime -= Time.deltaTime;
                // The slider shows the remaining fraction, so 30 s left reads 0.75. The label
                // rounds to whole seconds, so 29.6 shows 30.
                SurSlider.value = SurCountTime / 40.0F;
                CountDown.text = SurCountTime.ToString("F0");
            }
            else
            {
                // On timeout a refusal is sent, just as if the refuse button had been pressed.
                OnClickRefuse();
            }
        }
    }

    /// <summary>
    /// 显示投降面板
    /// </summary>
    /// <param name="active">是否显示</param>
    public void SetSurrenderActive(bool active)
    {
        gameObject.SetActive(active);
        // Map 2 uses the three-player panel; every other map uses the five-player one.
        if (GUIGlobal.UIGlobal.MapID == 2)
        {
            Sur3V3.SetActive(true);
            Sur5V5.SetActive(false);
        }
        else
        {
            Sur3V3.SetActive(false);
            Sur5V5.SetActive(true);
        }
        // Every show or hide restarts the 40 second countdown.
        SurCountTime = 40.0F;
    }

    #region -- 投降操作 --

    /// <summary>
    /// 同意投降
    /// </summary>
    void OnClickAgree()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGlobal.GUIOnAgreeSurrender();
        // Both buttons are hidden after a choice, so the vote cannot be cast again from this
        // panel.
        SetAgreeRefuseButtonActive(false);
    }

    /// <summary>
    /// 拒绝投降
    /// </summary>
    public void OnClickRefuse()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGlobal.GUIOnRefuseSurrender();
        SetAgreeRefuseButtonActive(false);
    }

    /// <summary>
    /// 设置同意和拒绝按钮是否激活
    /// </summary>
    /// <param name="active"></param>
    public void SetAgreeRefuseButtonActive(bool active)
    {
        SurAgreeButton.SetActive(active);
        SurRefuseButton.SetActive(active);
    }

    /// <summary>
    /// 更新同意或拒绝人数
    /// </summary>
    public void UpdateVoteCount()
    {
        int agreeNumber = 0;
        int refuseNumber = 0;
        agreeNumber = GUIGlobal.UIGlobal.surrenderInfo.AgreeCount;
        refuseNumber = GUIGlobal.UIGlobal.surrenderInfo.RefuseCount;
        // Icons are cleared first, then agree icons fill from slot 0 and refuse icons follow.
        // Example in 3v3 with 2 agree and 1 refuse: slots 0 and 1 show SurrYes and slot 2 shows
        // SurrNo. Agree plus refuse must not exceed the slot count, or the index runs past the
        // array.
        if (Sur3V3.activeSelf)
        {
            for (int i = 0; i < Sur3V3Icon.Length; i++)
            {
                Sur3V3Icon[i].enabled = false;
            }
            if (agreeNumber > 0)
            {
                for (int i = 0; i < agreeNumber; i++)
                {
                    Sur3V3Icon[i].enabled = true;
                    Sur3V3Icon[i].spriteName = "SurrYes";
                }
            }
            if (refuseNumber > 0)
            {
                for (int i = agreeNumber; i < agreeNumber + refuseNumber; i++)
                {
                    Sur3V3Icon[i].enabled = true;
                    Sur3V3Icon[i].spriteName = "SurrNo";
                }
            }
        }
        if (Sur5V5.activeSelf)
        {
            for (int i = 0; i < Sur5V5Icon.Length; i++)
            {
                Sur5V5Icon[i].enabled = false;
            }
            if (agreeNumber > 0)
            {
                for (int i = 0; i < agreeNumber; i++)
                {
                    Sur5V5Icon[i].enabled = true;
                    Sur5V5Icon[i].spriteName = "SurrYes";
                }
            }
            if (refuseNumber > 0)
            {
                for (int i = agreeNumber; i < agreeNumber + refuseNumber; i++)
                {
                    Sur5V5Icon[i].enabled = true;
                    Sur5V5Icon[i].spriteName = "SurrNo";
                }
            }
        }
    }
    #endregion
    void Destory()
    {
        GUIGlobal.UIGlobal.surrender = null;
    }
}
