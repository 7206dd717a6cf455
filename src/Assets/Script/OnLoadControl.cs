/*
 * Drives a load overlay that can show a progress panel, a spinning loading indicator and a
 * scrolling message ticker, and registers itself in UIGlobal.TheLoadControl so other code can
 * reach it. The spinner and the ticker share this overlay's own GameObject. Showing either one
 * cancels any pending CloseAllLoadView and activates the object. Hiding either one deactivates it
 * only when the other is no longer active. Delayed steps (HideRoundLoad, LoadTimeOut,
 * CloseAllLoadView) run through Unity's string-based Invoke, so they are cancelled by name before
 * a step that would conflict with them.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

public class OnLoadControl : MonoBehaviour
{
    /// <summary>
    /// Spin speed in degrees per second; Update scales it by frame time, so the spinner makes one
    /// full turn per second.
    /// </summary>
    const int RoundRate = 360;
    GameObject LoadRatePanel;
    GameObject RoundLoadPanel;
    GameObject Round;
    /// <summary>
    /// Scale and rotation captured in Start, so each ShowRoundLoad can restore the spinner after an
    /// earlier scaled or rotated showing.
    /// </summary>
    Vector3 RoundLocalScale;
    Vector3 RoundLocalRotation;
    /// <summary>
    /// Set while the spinner is shown; Update rotates it only while this is true.
    /// </summary>
    bool ViewRoundLoad = false;
    UILabel ResourceTitle;
    UILabel ResourceInfo;

    //**********反复提示管理***************************
    public GameObject RollMessagePanel;
    public GameObject HornContain;
    public UILabel MessageLabel;
    /// <summary>
    /// Position in LocalMessageList of the ticker message now scrolling.
    /// </summary>
    int MessageIndex = 0;
    List<ChannelTxt> LocalMessageList = new List<ChannelTxt>();
    int MessageLabelLength;

    //***********Notice*******
    UILabel Notice;

    /// <summary>
    /// Edge detector for ShowLoadRate: partial progress clears it, so reaching 1 fires the ready
    /// steps once rather than on every later call.
    /// </summary>
    bool ifready = true;

    //Maximum waiting time
    float TimeOutTime = 30;
    void Start()
    {
        UIGlobal.TheLoadControl = this;
        LoadRatePanel = GameObject.Find("LoadRatePanel");
        RoundLoadPanel = GameObject.Find("RoundLoadPanel");
        Round = RoundLoadPanel.transform.FindChild("Round").gameObject;
        RoundLocalScale = Round.transform.localScale;
        RoundLocalRotation = Round.transform.localEulerAngles;
        // Fades the spinner to alpha 0 at once, so the first ShowRoundLoad fades it in from
        // invisible.
        TweenAlpha.Begin(Round, 0, 0);
        Round.GetComponent<TweenAlpha>().method = UITweener.Method.EaseInOut;

        ResourceTitle = GameObject.Find("Label_SurResource").GetComponent<UILabel>();
        ResourceInfo = GameObject.Find("Label_SourceInfo").GetComponent<UILabel>();

        Notice = GameObject.Find("Label_Notice").GetComponent<UILabel>();
        RollMessagePanel.SetActive(false);
        Reset();
        ResourceTitle.enabled = false;
        ResourceInfo.enabled = false;

        LoadRatePanel.SetActive(false);
        RoundLoadPanel.SetActive(false);

        // Hides the whole overlay, so Update does not run until a Show method reactivates it.
        CloseAllLoadView();
    }
    void CloseAllLoadView()
    {
        this.gameObject.SetActive(false);
    }
    void Reset()
    {
    }

    public void ShowLoadRate(float theRate)
    {
        // The first call after the panel was hidden resets it and shows it with the resource
        // labels off.
        if (!LoadRatePanel.activeSelf)
        {
            Reset();
            LoadRatePanel.SetActive(true);
            ResourceTitle.enabled = false;
            ResourceInfo.enabled = false;
        }
        if (theRate > 0 && theRate < 1)
        {
            ifready = false;
        }
        // Example: 0.3 clears ifready, then 1.0 sets it, schedules LoadReady and closes the
        // fighting UI; a second 1.0 does nothing. A first call with 1.0 and no partial progress
        // before it also does nothing, because ifready starts true.
        if (theRate >= 1 && !ifready)
        {
            ifready = true;
            Invoke("LoadReady", 0.5f);
            if (UIGlobal.fightingscene != null)
            {
                UIGlobal.fightingscene.CloseFightingAllUI(false);
            }
        }
    }
    void LoadReady()
    {
    }
    public void LoadEnd()
    {

        if (LoadRatePanel.activeSelf)
        {
            LoadRatePanel.SetActive(false);
        }
        if (RoundLoadPanel.activeSelf)
        {
            // The fade-out takes 0.5 s and HideRoundLoad is scheduled with the same delay, so the
            // panel is deactivated just as it turns invisible.
            TweenAlpha.Begin(Round, 0.5f, 0);
            Invoke("HideRoundLoad", 0.5f);
        }
    }

    public void HideRoundLoad()
    {
        // Stops the pending timeout so it cannot later hide a spinner that was shown again.
        CloseLoadTimeOut();
        RoundLoadPanel.SetActive(false);
        ViewRoundLoad = false;
        // The overlay object stays active while the ticker is still running.
        if (!RollMessagePanel.activeSelf)
        {
            CloseAllLoadView();
        }
    }

    void Update()
    {
        if (ViewRoundLoad)
        {
            // Negative z rotation at RoundRate, scaled by frame time.
            Round.transform.Rotate(new Vector3(0, 0, RoundRate) * Time.deltaTime * -1);
        }
    }
    public void ShowRoundLoad()
    {
        // Cancels a hide scheduled by LoadEnd, so the fade-out of an earlier load cannot close
        // this newly shown spinner.
        if (IsInvoking("HideRoundLoad"))
        {
            CancelInvoke("HideRoundLoad");
        }
        Round.transform.localPosition = Vector3.zero;
        Round.transform.localScale = RoundLocalScale;
        Round.transform.localEulerAngles = RoundLocalRotation;
        if (IsInvoking("CloseAllLoadView"))
        {
            CancelInvoke("CloseAllLoadView");
        }
        this.gameObject.SetActive(true);
        RoundLoadPanel.SetActive(true);
        // If nothing hides the spinner within TimeOutTime seconds, LoadTimeOut hides it and posts
        // a notice.
        Invoke("LoadTimeOut", TimeOutTime);
        TweenAlpha.Begin(Round, 0.1f, 1);
        ViewRoundLoad = true;
    }
    /// <summary>
    /// Works like ShowRoundLoad, but places the spinner at the given x and y with z forced to 0,
    /// and multiplies its original scale by theScale; for example, 0.5 halves it.
    /// </summary>
    public void ShowRoundLoad(Vector3 thePosition, float theScale)
    {
        if (IsInvoking("HideRoundLoad"))
        {
            CancelInvoke("HideRoundLoad");
        }
        Round.transform.localPosition = new Vector3(thePosition.x, thePosition.y, 0);
        Round.transform.localScale = RoundLocalScale * theScale;
        Round.transform.localEulerAngles = RoundLocalRotation;
        if (IsInvoking("CloseAllLoadView"))
        {
            CancelInvoke("CloseAllLoadView");
        }
        this.gameObject.SetActive(true);
        RoundLoadPanel.SetActive(true);
        Invoke("LoadTimeOut", TimeOutTime);
        TweenAlpha.Begin(Round, 0.1f, 1);
        ViewRoundLoad = true;
    }
    /// <summary>
    /// Called through Invoke when the wait exceeds TimeOutTime.
    /// </summary>
    void LoadTimeOut()
    {
        HideRoundLoad();
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(95), null);
    }
    void CloseLoadTimeOut()
    {
        if (IsInvoking("LoadTimeOut"))
        {
            CancelInvoke("LoadTimeOut");
        }
    }

    public void UpdateLoadResourceInfo(string name)
    {
        ResourceInfo.text = name;
    }

    //*******************ShowRollMessage**************
    public void ShowRollMessage()
    {
        if (IsInvoking("CloseAllLoadView"))
        {
            CancelInvoke("CloseAllLoadView");
        }
        this.gameObject.SetActive(true);
        // Copies pending messages from the global queue and then clears the queue, so each message
        // is taken once. Messages that arrive while the ticker runs are appended after the current
        // ones.
        for (int i = 0; i < UIGlobal.RollMessageList.Count; i++)
        {
            LocalMessageList.Add(UIGlobal.RollMessageList[i]);
        }
        // Scrolling starts only when the ticker was idle; otherwise the running tween chain
        // reaches the new entries by itself.
        if (!RollMessagePanel.activeSelf)
        {
            RollMessagePanel.SetActive(true);
            ShowRollStr();
        }
        UIGlobal.RollMessageList.Clear();
    }
    public void CloseRollMessage()
    {
        LocalMessageList.Clear();

        MessageIndex = 0;
        // Puts the label back at its start x of 290 for the next ticker run.
        MessageLabel.transform.localPosition = new Vector3(290, 0, -10);
        RollMessagePanel.SetActive(false);
        if (IsInvoking("CloseAllLoadView"))
        {
            CancelInvoke("CloseAllLoadView");
        }
        if (!RoundLoadPanel.activeSelf)
        {
            // Closes the overlay one second later unless the spinner still needs it; ShowRoundLoad
            // or ShowRollMessage cancels this if called in between.
            Invoke("CloseAllLoadView", 1);
        }
    }

    /// <summary>
    /// Tween finish callback: moves on to the next message, or closes the ticker after the last
    /// one.
    /// </summary>
    void MessageLabelTweenFinished()
    {
        MessageLabelLength = 0;
        MessageLabel.transform.localPosition = new Vector3(290, 0, -10);
        MessageLabel.text = string.Empty;
        MessageIndex++;
        if (MessageIndex >= LocalMessageList.Count)
        {
            CloseRollMessage();
        }
        else
        {
            ShowRollStr();
        }
    }
    void ShowRollStr()
    {
        MessageLabel.text = LocalMessageList[MessageIndex].Text;
        // The travel distance is the text width plus 600. For example, text 400 wide gives a
        // target x of -1000, reached over 20 seconds from x 290.
        MessageLabelLength = (int)MessageLabel.printedSize.x + 600;
        TweenPosition.Begin(MessageLabel.gameObject, 20, new Vector3(-MessageLabelLength, 0, -10));
        EventDelegate.Add(MessageLabel.GetComponent<UITweener>().onFinished, MessageLabelTweenFinished);
    }
    //************ShowNotice***********************
    public void UpdateNoticeInfo(string notice)
    {
        Notice.text = string.Empty;
        Notice.text = notice;
    }

    //**********************Message Tween***************
    public void SetMessageMove(bool moveOut)
    {
        if (moveOut == true)
        {
            // Moving out slides HornContain to y 300 in 0.2 s; otherwise it slides back to
            // UIGlobal.VectorZero.
            TweenPosition.Begin(HornContain, 0.2f, new Vector3(0, 300, 0));
        }
        else
        {
            TweenPosition.Begin(HornContain, 0.2f, UIGlobal.VectorZero);
        }
    }
    void OnDestroy()
    {
        // Clears the global reference so callers do not reach a destroyed control.
        UIGlobal.TheLoadControl = null;
    }
}
