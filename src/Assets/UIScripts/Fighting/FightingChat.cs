/*
 * Runs the in-battle chat overlay, which has a fading feed of recent lines, a history list, a text
 * input and a press-and-hold voice button. Update drives three timers: the feed fades over 15
 * seconds, a hold longer than 0.5 seconds opens the microphone through SDKManager, and a 3 second
 * cooldown gates quick-chat phrases. Typed text goes out through
 * GUIGlobal.UIRoomGlobal.GUIOnClickChatInput. Incoming lines are appended to the shared ChatInfo
 * list before UpdateFightingChatInfo shows the newest one.
 */
using UnityEngine;
public class FightingChat : MonoBehaviour 
{
    /// <summary>
     ///UI element
     /// </summary>
    private GameObject FightingChatObj;                                 //聊天窗口de最外层窗口
    private UITextList ShowChatList;                                    //展示聊天内容的列表组件
    private UISprite ShowChatListFm;                                    //展示聊天内容底图
    private UIInput FightingChatInput;                                  //聊天窗口de输入栏
    private UITextList HistoryRecordList;                               //历史聊天内容记录
    private GameObject ArmyButton;										//我方发言按钮
    private GameObject AllButton;										//全体发言按钮
    /// <summary>
    /// Seconds left before the feed clears. Each new line resets it to 15, and Update derives the
    /// feed alpha from it.
    /// </summary>
    private float InfoKeepTime = 15f;                                   //Info保持时间为15s
    private bool IsPressChat;                                           //按住标示符
    private bool IsLinkSDK;                                             //开启SDK标志
    private UIWidget RecordLabelWidge;                                  //锚式的widge
    /// <summary>
    /// Counts down while the chat button is held and is reset to 0.5 on release, so a release while
    /// it is still positive counts as a tap.
    /// </summary>
    private float VoicePressTime = 0.5f;                                //检测按住的时间差
    private UIToggle VoiceButton;                                       //语音开关
    private int count;                                                  //聊天记录条数

    /// <summary>
    /// 是否开启SDK
    /// </summary>
    public bool mIsLinkSDK
    {
        // True from the moment a long press opens the microphone until the button is released.
        get { return IsLinkSDK; }
    }


    private GameObject ShortChatPanel; //快捷聊天tran
    private bool IsCanShortchat = true; //是否可触发快捷聊天
    /// <summary>
    /// Quick-chat cooldown in seconds; starting at 3 also blocks quick chat for the first 3
    /// seconds.
    /// </summary>
    private float ShortchatTime = 3; //间隔时间

	void Start () 
    {
        //相关物体的初始化
        FightingChatObj = GameObject.Find("Center_FightingChat");
        ShowChatList = GameObject.Find("ShowChatInfoList").GetComponent<UITextList>();
        ShowChatList.Clear();
        ShowChatListFm = GameObject.Find("SlicedSprite_ShowInfoFm").GetComponent<UISprite>();
        FightingChatInput = GameObject.Find("FightChatInput").GetComponent<UIInput>();
        HistoryRecordList = GameObject.Find("HistoryRecordFm").GetComponent<UITextList>();
        RecordLabelWidge = HistoryRecordList.gameObject.transform.FindChild("Label").GetComponent<UIWidget>();
        ShowChatList.textLabel.effectStyle = UILabel.Effect.Shadow;
        ArmyButton = GameObject.Find("Button_Army");
        AllButton = GameObject.Find("Button_All");
        VoiceButton = GameObject.Find("Toggle_Voice").GetComponent<UIToggle>();
        ShortChatPanel=GameObject.Find("ShortChatPanel");
        // Only one of the two target buttons is shown, and starting with ArmyButton matches the
        // Fight_OurSide target set below.
        AllButton.SetActive(false);

        ShowChatListFm.enabled = false;
        // Every lookup above runs before this deactivation, because GameObject.Find does not see
        // inactive objects.
        FightingChatObj.SetActive(false);
        GUIGlobal.UIGlobal.fightingChat = this;
        GUIGlobal.UIGlobal.sendTargetType = SocialType.Fight_OurSide;

        VoiceButton.value = PlayerConfig.TalkIsOpen;
        // Quick-chat buttons are hidden for a judge.
        ShortChatPanel.SetActive(!GUIGlobal.UIGlobal.IsJudge);
	}

	void Update ()
    {
        //Info界面的显示时间
        if (InfoKeepTime > 0)
        {
            InfoKeepTime -= Time.deltaTime;
            // Alpha falls linearly, so 7.5 seconds left gives 0.5.
            ShowChatList.textLabel.alpha = InfoKeepTime / 15f;
            if (InfoKeepTime <= 0)
            {
                ShowChatListFm.enabled = false;
                ShowChatList.Clear();
            }
        }

        //长按录音在0.5秒时开启麦克风,录音
        if (IsPressChat == true && PlayerConfig.TalkIsOpen == true)
        {
            // Counts only while voice talk is enabled. After 0.5 seconds the microphone and voice
            // indicator turn on once, clearing IsPressChat stops a repeat, and IsLinkSDK tells the
            // release handler to close the microphone.
            VoicePressTime -= Time.deltaTime;
            if (VoicePressTime < 0)
            {
                SDKManager.YunvaVideoGetMicrophone(true);
                GUIGlobal.UIVoiceGlobal.theFightVoice.SetVoiceActive(true);
                IsPressChat = false;
                IsLinkSDK = true;
            }
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnClickSendChatInfoButton();
        }

        // IsCanShortchat is refreshed every frame from the cooldown, so it becomes true on the
        // first frame after ShortchatTime reaches zero or below.
        if (ShortchatTime > 0)
        {
            ShortchatTime -= Time.deltaTime;
            IsCanShortchat = false;
        }
        else
        {
            IsCanShortchat = true;
        }
    }

    /// <summary>
    /// 切换发言权限
    /// </summary>
    private void OnClickChatType()
    {
        // A judge always sends to Fight_Judge and the buttons stay as they are. Otherwise the
        // click swaps which button is visible, and the visible button names the current target.
        if (GUIGlobal.UIGlobal.IsJudge)//裁判只可说给裁判
        {
            GUIGlobal.UIGlobal.sendTargetType = SocialType.Fight_Judge;
        }
        else
        {
            if (ArmyButton.activeSelf)
            {
                ArmyButton.SetActive(false);
                AllButton.SetActive(true);
                GUIGlobal.UIGlobal.sendTargetType = SocialType.Fight_AllSide;
            }
            else
            {
                ArmyButton.SetActive(true);
                AllButton.SetActive(false);
                GUIGlobal.UIGlobal.sendTargetType = SocialType.Fight_OurSide;
            }
        }
    }

    /// <summary>
    /// 显示的小窗口聊天记录
    /// </summary>
    public void UpdateFightingChatInfo()
    {
        // Shows only the newest ChatInfo entry, so callers must append the line there first and
        // the list must not be empty. The history label grows by 20 per call, so 6 calls give a
        // height of 120.
        ++count;
        InfoKeepTime = 15f;
        ShowChatList.textLabel.alpha = 1f;
        ShowChatList.Add(GUIGlobal.UIRoomGlobal.ChatInfo[GUIGlobal.UIRoomGlobal.ChatInfo.Count - 1]);
        HistoryRecordList.Add(GUIGlobal.UIRoomGlobal.ChatInfo[GUIGlobal.UIRoomGlobal.ChatInfo.Count - 1]);
        if (ShowChatListFm.enabled == false)
            ShowChatListFm.enabled = true;
        //锚式聊天框多行的大小确定
        RecordLabelWidge.height = count * 20;
    }

    /// <summary>
    /// 按住聊天按钮后计时检测录音开启
    /// </summary>
    public void OnClickChatButton()
    {
        IsPressChat = true;
    }

    /// <summary>
    /// 松开聊天按钮
    /// </summary>
    public void OnReleaseChatButton()
    {
        // A release with time still left on the counter was a tap, so it opens the window instead
        // of recording.
        if (VoicePressTime > 0 && FightingChatObj.activeSelf == false)
        {
            FightingChatObj.SetActive(true);
            if (VoiceButton != null)
                VoiceButton.value = PlayerConfig.TalkIsOpen;
        }
        IsPressChat = false;
        VoicePressTime = 0.5f;
        // Only the long-press path opens the microphone, so it is closed only when IsLinkSDK says
        // so.
        if (IsLinkSDK == true)
        {
            SDKManager.YunvaVideoGetMicrophone(false);
            IsLinkSDK = false;
        }
        GUIGlobal.UIVoiceGlobal.theFightVoice.SetVoiceActive(false);
    }

    /// <summary>
    /// 打开聊天窗口
    /// </summary>
    public void OnOutOpenChat()
    {
        FightingChatObj.SetActive(true);
        if (VoiceButton != null)
            VoiceButton.value = PlayerConfig.TalkIsOpen;
    }

    /// <summary> 
    /// 关闭聊天框
    /// </summary>
    public void OnClickCloseChatButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        FightingChatObj.SetActive(false);
    }

    /// <summary>
    /// 当光标焦点置于input框内时, 按下Enter时
    /// </summary>
    /// <param name="Str"></param>
    private void OnSendChatInfo(string Str)
    {
        OnClickSendChatInfoButton();
    }

    /// <summary>
    /// 确认发送信息.1,内容不为空.2,将自己的聊天记录发送出去.3,清除自己的记录
    /// </summary>
    private void OnClickSendChatInfoButton()
    {
        //为空时
        if (FightingChatInput.value == string.Empty)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(
                GUIGlobal.theMessageType.Notice,
                GUIGlobal.UIGlobal.GetMessageStr(1001), null);
            return;
        }

        //处理GM指令
        if (GameDebugger.GetInput(FightingChatInput.value))
        {
            // Input that GameDebugger.GetInput accepts as a command is consumed here and is not
            // sent as chat.
            FightingChatInput.value = string.Empty;
            return;
        }

        // A space is added inside each bracket, so "[abc]" becomes "[ abc ]" and no longer forms a
        // bracketed tag for the label.
        if (FightingChatInput.value.Contains("[") && FightingChatInput.value.Contains("]"))
        {
            FightingChatInput.value=FightingChatInput.value.Replace("[", "[ ");
            FightingChatInput.value = FightingChatInput.value.Replace("]", " ]");
        }

        // The window closes, the text is handed to GUIOnClickChatInput and the input is cleared;
        // the feed is then made fully visible again.
        FightingChatObj.SetActive(false);
        GUIGlobal.UIRoomGlobal.GUIOnClickChatInput(FightingChatInput.value);
        FightingChatInput.value = string.Empty;
        InfoKeepTime = 15f;
        ShowChatList.textLabel.alpha = 1f;
    }

    /// <summary>
    /// 发送时专用
    /// </summary>
    /// <param name="ThisMessage"></param>
    public void ShowMessage(string ThisMessage)
    {
        ShowChatList.Add(ThisMessage);
        HistoryRecordList.Add(ThisMessage);
        InfoKeepTime = 15f;
        ShowChatList.textLabel.alpha = 1f;
        if (ShowChatListFm.enabled == false)
            ShowChatListFm.enabled = true;
        // This path sizes the history label from ChatInfo's count at 40 per entry and leaves count
        // unchanged.
        RecordLabelWidge.height = GUIGlobal.UIRoomGlobal.ChatInfo.Count * 40;
    }

    /// <summary>
    /// 清除聊天记录
    /// </summary>
    public void ClearText()
    {
        ShowChatList.Clear(); 
    }

    /// <summary>
    /// 点击事件,Toggle,录音的开关
    /// </summary>
    public void OnClickVoliceButton()
    {
        // The setting is flipped first, every step below reads the new value, and the toggle is
        // then resynced to it.
        PlayerConfig.TalkIsOpen = !PlayerConfig.TalkIsOpen;
        GUIGlobal.UIVoiceGlobal.theFightVoice.TakeInVoice();
        if (PlayerConfig.TalkIsOpen == true)
        {
            GUIGlobal.UIVoiceGlobal.theFightVoice.LoadVolume();
            GUIGlobal.UIGlobal.fightingscene.SetCloseVoiceIconActive(false);
        }
        else
        {
            GUIGlobal.UIVoiceGlobal.theFightVoice.OutVoice();
            GUIGlobal.UIGlobal.fightingscene.SetCloseVoiceIconActive(true);
        }
        VoiceButton.value = PlayerConfig.TalkIsOpen;
    }


    /// <summary>
    /// 快捷发送聊天
    /// </summary>
    public void OnClickShortChat(GameObject Sender)
    {
        // During the cooldown, a notice line is appended to ChatInfo and shown locally instead of
        // being sent.
        if (IsCanShortchat == false)
        {
            string CDInfo = GUIGlobal.UIGlobal.GetMessageStr(1030);
            GUIGlobal.UIRoomGlobal.ChatInfo.Add(CDInfo);
            UpdateFightingChatInfo();
        }
        else
        {
            // The cooldown restarts before sending. The phrase index is the first three characters
            // of the parent object's name, parsed and sent as a byte.
            ShortchatTime = 3f;
            int i = int.Parse(Sender.transform.parent.name.Substring(0, 3));
            GUIGlobal.UIRoomGlobal.GUIOnClickSendShortChat((byte)i);
        }
    }

    /// <summary>
    /// Clears the global reference set in Start.
    /// </summary>
    void OnDestroy()
    {
        GUIGlobal.UIGlobal.fightingChat = null;
    }
}
