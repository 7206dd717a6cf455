/*
 * Runs a team-matching lobby panel: Awake finds its widgets by object name and publishes the
 * instance as UIMatchGlobal.theMatchTeam, and the public update methods then redraw the panel from
 * shared global lists. The mode buttons store TeamMatchType and ask UIGlobal to open matching for
 * that mode. UpdateCurTeam fills five member slots from UIMatchGlobal.TeamMembers, treats the
 * first member as team owner, syncs the apply log and slides the info panel into view. The friend
 * list and the apply log both use their first row as a template and hide rows they don't need.
 * Chat lines are coloured by sender and appended to a text list whose label grows with each line.
 */
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;

public class MatchTeam : MonoBehaviour
{
    /// <summary>
    /// Five member slots, found in Awake as "000Team" to "004Team"; UpdateCurTeam fills slot i from
    /// TeamMembers[i].
    /// </summary>
    private GameObject[] MatchingArmy = new GameObject[5] ;            //组队对象游戏
    private GameObject Ground2;
    private GameObject CurTeamOffSet;                                   //当前队伍对象
    private MatchingType TeamMatchType;
    /// <summary>
    /// Index 0 is the FriendModel template added in InsMatchTeam; row i shows LeisureFriends[i].
    /// </summary>
    private List<GameObject> OnLineFriendList = new List<GameObject>();   //游戏好友列表对象
    /// <summary>
    /// Kick buttons collected by UpdateCurTeam, so SetOutTeamActive can toggle them all; null
    /// entries are skipped there.
    /// </summary>
    private List<GameObject> OutTeamList = new List<GameObject>();      //队伍和踢人列表
    /// <summary>
    /// Index 0 is the ApplyLogMdoel template; row i shows UIMatchGlobal.ApplyFriendLog[i].
    /// </summary>
    private List<GameObject> ApplyObjList = new List<GameObject>();      //申请日志框

    private GameObject FriendModel;  //好友模型 
    private GameObject TeamInfooffSet;      //右下角可操作面板
    private GameObject TeamButtonScene;     //开始匹配，放弃匹配按钮所在的面板
    private GameObject BackButton;          //放弃匹配或退出按钮
    private GameObject StartMatchButton;    //开始匹配按钮
    private UILabel BackLabel;
    private UILabel ButtonActiveName;
    private GameObject ButtonObj; //右侧按钮，创建队伍和放弃队伍
    private UIScrollView FriendDrag;        //频道列表的滚动窗口  
    private UIScrollView ApplyLogDrag;
    private UIInput TeamChatInput;     //队伍聊天框
    private UITextList TeamChatHistory; //队伍聊天历史对话框
    private UIWidget ChatHisLabelWidge;
    private GameObject ApplyLogMdoel;    //申请好友日志模型

    private UILabel MatchType;

    #region//数据
    private List<string> TeamName;

    /// <summary>
    /// Number of chat lines added so far; UpdateTeamChat sets the history label height to 30 per
    /// line.
    /// </summary>
    int count = 0;
    #endregion

    #region 初始化
    /// <summary>
    /// Every lookup is by object name through GameObject.Find, which finds only active objects, so
    /// these objects must be active when Awake runs. InsMatchTeam is called last because it uses
    /// the references set here.
    /// </summary>
    void Awake()
    {
        Ground2 = GameObject.Find("Sprite_1");
        CurTeamOffSet = GameObject.Find("CurTeamOffSet");
        FriendModel = GameObject.Find("000Friend");
        for (int i = 0; i < MatchingArmy.Length; i++)
        {
            MatchingArmy[i] = GameObject.Find("00" + i + "Team");
        }
        TeamInfooffSet = GameObject.Find("TeamInfoOffSet");
        TeamButtonScene = GameObject.Find("TeamButton");
        BackButton = TeamInfooffSet.transform.FindChild("BackTeam").gameObject;
        BackLabel = BackButton.transform.FindChild("Label").GetComponent<UILabel>();
        StartMatchButton = TeamInfooffSet.transform.FindChild("StartMatch").gameObject;
        ButtonObj = transform.FindChild("TeamButton").gameObject;
        ButtonActiveName = GameObject.Find("Active").transform.FindChild("Label").GetComponent<UILabel>();
        FriendDrag = GameObject.Find("FriendDrag").GetComponent<UIScrollView>();
        ApplyLogDrag = GameObject.Find("ApplyFriendDrag").GetComponent<UIScrollView>();
        TeamChatInput = GameObject.Find("Input_Team").GetComponent<UIInput>();
        TeamChatHistory = GameObject.Find("ChatHistory").GetComponent<UITextList>();
        ChatHisLabelWidge = TeamChatHistory.transform.FindChild("Label").GetComponent<UIWidget>();
        ApplyLogMdoel = GameObject.Find("000ApplyFriend");
        MatchType = TeamInfooffSet.transform.FindChild("MatchType").GetComponent<UILabel>();
        InsMatchTeam();
    }

    /// <summary>
    /// Puts each template row at index 0 of its list and parks the info panel at y=900.
    /// SelfClickTeam and CloseTeamMatch use the same y=900 position, and MoveTeamInfo tweens from
    /// it to zero. The activity button is shown only when UIGlobal.ActivityType is nonzero, and
    /// then it is labelled with the name GameActive.FindItem returns.
    /// </summary>
    private void InsMatchTeam()
    {
        OnLineFriendList.Add(FriendModel);
        UIMatchGlobal.theMatchTeam = this;
        TeamInfooffSet.transform.localPosition = new Vector3(0, 900, 0);
        if (UIGlobal.ActivityType == 0)
        {
            ButtonActiveName.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ButtonActiveName.transform.parent.gameObject.SetActive(true);
            TyActive Active = GameActive.FindItem(UIGlobal.ActivityType);
            if (Active!=null)
            {
                ButtonActiveName.text = Active.Name;
            }
            else
            {
                NGUIDebug.Log("ActiveDes is null");
            }
        }
        ApplyObjList.Add(ApplyLogMdoel);
        Ground2.SetActive(false);
        // Submitting the team chat input calls OnSendChatInfo.
        EventDelegate.Add(TeamChatInput.onSubmit, OnSendChatInfo); 
    }
    #endregion
    /// <summary>
    /// Uses activeSelf, so it reports the object's own flag even if a parent is hidden.
    /// </summary>
    public bool GetTeamActive
    {
        get
        {
            return CurTeamOffSet.activeSelf;
        }
    }

    public bool GetTeamButtonActive
    {
        get
        {
            return TeamButtonScene.activeSelf;
        }
    }

    public void SetTeam(bool active)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Shows the panel in its pre-team state: mode buttons and ButtonObj are visible, the start
    /// button is hidden, the info panel is parked at y=900 and the back label shows message 1044.
    /// </summary>
    public void SelfClickTeam()
    {
        SetTeam(true);
        TeamButtonScene.SetActive(true);
        StartMatchButton.SetActive(false);
        TeamInfooffSet.transform.localPosition = new Vector3(0, 900, 0);
        ButtonObj.SetActive(true);
        BackLabel.text = UIGlobal.GetMessageStr(1044);              
    }

    #region//手动值准备好的ui移动动画
    /// <summary>
    /// Tweens the info panel to zero over 0.2 seconds. When the tween finishes, SetFriendDragActive
    /// refreshes the friend scroll view.
    /// </summary>
    public void MoveTeamInfo()
    {
        TweenPosition.Begin(TeamInfooffSet, 0.2f, UIGlobal.VectorZero);
        TweenPosition t = TeamInfooffSet.GetComponent<TweenPosition>();
        if (t != null)
            EventDelegate.Add(t.onFinished, SetFriendDragActive);
        TeamButtonScene.SetActive(true);
        SetTeam(true);
        ButtonObj.SetActive(false);
    }
    #endregion

    #region//组队匹配按钮
    /// <summary>
    /// Each mode button plays the click sound and asks UIGlobal to open matching for its mode. It
    /// stores that mode for OnClickStartTeam and sets theHallSports.CurChooseMenu to 4.
    /// </summary>
    public void OnClickTeam3V3PVP()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnClickMoreMatching(MatchingType.PVP_3V3_Single);
        TeamMatchType = MatchingType.PVP_3V3_Single;
        UIGlobal.theHallSports.CurChooseMenu = 4;
    }

    public void OnClickTeam3V3PVE()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnClickMoreMatching(MatchingType.PVE_3V3_Single);
        TeamMatchType = MatchingType.PVE_3V3_Single;
        UIGlobal.theHallSports.CurChooseMenu = 4;
    }

    public void OnClickTeam5V5PVP()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnClickMoreMatching(MatchingType.PVP_5V5_Single);
        TeamMatchType = MatchingType.PVP_5V5_Single;
        UIGlobal.theHallSports.CurChooseMenu = 4;
    }

    public void OnClickActive()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnClickMoreMatching(MatchingType.Activity_Single);
        TeamMatchType = MatchingType.Activity_Single;
        UIGlobal.theHallSports.CurChooseMenu = 4;
    }

    public void OnClickTeam5V5PVE()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnClickMoreMatching(MatchingType.PVE_5V5_Single);
        TeamMatchType = MatchingType.PVE_5V5_Single;
        UIGlobal.theHallSports.CurChooseMenu = 4;
    }
    #endregion

    #region//队伍开始匹配和取消队伍
    /// <summary>
    /// Leaves the team. It hides the mode buttons, notifies UIGlobal, closes the match scene and
    /// this panel, clears the shared member list and restores the hall's head and top-right areas.
    /// </summary>
    public void OnClickCancelTeam()
    {
        UIGlobal.PlaySE(300001);
        TeamButtonScene.SetActive(false);
        UIGlobal.GUIOnClickOutMoreMatching();
        UIGlobal.theHallSports.CloseMatchScene();
        CloseTeamMatch();
        UIMatchGlobal.TeamMembers.Clear();
        UIGlobal.theHallControl.SetBackButtonActive(false);
        UIGlobal.theHallControl.SetHeadActive(true);
        UIGlobal.theHallControl.SetTopRightActive = true;
    }

    /// <summary>
    /// Uses the mode stored by the last mode button or by UpdateCurTeam; after CloseTeamMatch that
    /// mode is None.
    /// </summary>
    public void OnClickStartTeam(GameObject Sender)
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GUIOnMatching(TeamMatchType);
    }

    /// <summary>
    /// 将玩家踢出匹配队伍
    /// </summary>
    /// <param name="Sender">植出对象</param>
    private void OnClickOutTeamPlayer(GameObject Sender)
    {
        // The member index comes from the first three characters of the slot's name. For example,
        // a kick button under "002Team" kicks TeamMembers[2].
        UIMatchGlobal.OwnerOutTeamPlayer(UIMatchGlobal.TeamMembers[int.Parse(Sender.transform.parent.name.Substring(0, 3))].PlayerName);
    }
    #endregion

    #region//邀请好友组队
    private void OnClickInviteFriend(GameObject sender)
    {
        UIGlobal.PlaySE(300001);
        // Relies on each row's name starting with its three-digit index, as the template
        // "000Friend" does; int.Parse throws if the prefix is not numeric.
        int ListID = int.Parse(sender.transform.parent.gameObject.name.Substring(0, 3));
        if (UIFriendGlobal.LeisureFriends.Count > 0)
        {
            string Name = UIFriendGlobal.LeisureFriends[ListID].PlayerName;
            UIFriendGlobal.GUIOnClickInviteFriend(Name);
        }
    }
    #endregion

    #region//更新好友
    /// <summary>
    /// Rebuilds the invite list from UIFriendGlobal.LeisureFriends. With no friends, only the
    /// template row is hidden. With more friends than rows, PublicUI.InitializeObj is asked for
    /// rows from the current count up to the friend count, and the rows it returns are appended.
    /// With fewer friends, the surplus rows are hidden. For example, with 5 rows and 2 friends,
    /// rows 2 to 4 are hidden. Each shown row then gets the friend's name and the invite handler.
    /// </summary>
    public void UpdateTeamFriend()
    {
        if (UIFriendGlobal.LeisureFriends.Count < 1)
        {
            OnLineFriendList[0].SetActive(false);
            return;
        }
        OnLineFriendList[0].SetActive(true);
        if (OnLineFriendList.Count < UIFriendGlobal.LeisureFriends.Count)
        {
            List<GameObject> _ReadObje = new List<GameObject>();
            _ReadObje = PublicUI.InitializeObj(OnLineFriendList.Count, UIFriendGlobal.LeisureFriends.Count, OnLineFriendList[0]);
            if (_ReadObje != null)
            {
                for (int i = 0; i < _ReadObje.Count; i++)
                {
                    OnLineFriendList.Add(_ReadObje[i]);
                }
            }
        }
        else
        {
            for (int i = UIFriendGlobal.LeisureFriends.Count; i < OnLineFriendList.Count; i++)
            {
                OnLineFriendList[i].SetActive(false);
            }
        }

        for (int i = 0; i < UIFriendGlobal.LeisureFriends.Count; i++)
        {
            if (!OnLineFriendList[i].activeSelf)
            {
                OnLineFriendList[i].SetActive(true);
            }
            UILabel FriendName;
            UISprite FriendHead;
            GameObject Invite;
            Transform P = OnLineFriendList[i].transform;
            if (P == null)
            {
                Debug.Log("MatchFriend Parent Is Null");
                return;
            }
            FriendName = P.FindChild("name").GetComponent<UILabel>();
            Invite = OnLineFriendList[i].transform.FindChild("Button_AddFriend").gameObject;
            FriendName.text = UIFriendGlobal.LeisureFriends[i].PlayerName;

            UIEventListener.Get(Invite).onClick = OnClickInviteFriend;
        }
        // Hides the invite button for any friend who is already a team member and shows it for the
        // others. If TeamMembers is empty, the inner loop never runs and the buttons keep their
        // previous state.
        for (int i = 0; i < UIFriendGlobal.LeisureFriends.Count; i++)
        {
            for (int j = 0; j < UIMatchGlobal.TeamMembers.Count; j++)
            {
                if (UIFriendGlobal.LeisureFriends[i].PlayerName == UIMatchGlobal.TeamMembers[j].PlayerName)
                {
                    OnLineFriendList[i].transform.FindChild("Button_AddFriend").gameObject.SetActive(false);
                    break;
                }
                else
                {
                    OnLineFriendList[i].transform.FindChild("Button_AddFriend").gameObject.SetActive(true);
                }
            }
        }
        UIGlobal.ToGride(OnLineFriendList[0]);
        FriendDrag.ResetPosition();
    }

    /// <summary>
    /// Called when the MoveTeamInfo tween ends; switching the scroll view off and on reruns its
    /// disable and enable handling before its position is reset.
    /// </summary>
    public void SetFriendDragActive()
    {
        FriendDrag.gameObject.SetActive(false);
        FriendDrag.gameObject.SetActive(true);
        FriendDrag.ResetPosition();
    }


    #endregion

    #region//更新当前队伍
    /// <summary>
    /// Expects at least one member, because TeamMembers[0] is read before any check and its
    /// MatchingType sets both the type label and TeamMatchType. Slots past the member count show
    /// message 1060 in gray with the "CoverFm" head. In 3v3 modes, slots 3 and 4 are then
    /// overwritten with message 1061. For example, a 3v3 team of two fills slots 0 and 1, slot 2
    /// shows 1060, and slots 3 and 4 show 1061.
    /// </summary>
    public void UpdateCurTeam()
    {
        //背景遮蔽框
        Ground2.SetActive(true);
        bool OverBool = false;
        MatchType.text = UIMatchGlobal.GetMatchTypeString(UIMatchGlobal.TeamMembers[0].MatchingType);

        TeamName = new List<string>();
        for (int i = 0; i < MatchingArmy.Length; i++)
        {
            UISprite HeadSprite;
            UILabel FriendName;
            UISprite FriendHead;
            GameObject OutPlayer;
            HeadSprite = MatchingArmy[i].transform.FindChild("Sprite").GetComponent<UISprite>();
            FriendName = MatchingArmy[i].transform.FindChild("name").GetComponent<UILabel>();
            FriendHead = MatchingArmy[i].transform.FindChild("Head").GetComponent<UISprite>();
            OutPlayer = MatchingArmy[i].transform.FindChild("Button_Out").gameObject;
            OutTeamList.Add(OutPlayer);
            TeamMatchType = (MatchingType)UIMatchGlobal.TeamMembers[0].MatchingType;
            if (i < UIMatchGlobal.TeamMembers.Count)
            {
                FriendName.color = UIColorGlobal.WhiteColor;
                FriendName.text = UIMatchGlobal.TeamMembers[i].PlayerName;
                TeamName.Add(UIMatchGlobal.TeamMembers[i].PlayerName);
                FriendHead.spriteName = "PlayerHead_" + UIMatchGlobal.TeamMembers[i].FaceID;
                // The first member counts as owner. Only the owner's view shows the head sprite
                // and the kick buttons, and only on slots 1 to 4 so the owner can't kick themself.
                if (UIMatchGlobal.TeamMembers[0].PlayerName == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName)
                {
                    HeadSprite.enabled = true;
                    if (i > 0)
                    {
                        OutPlayer.SetActive(true);
                    }
                    else
                    {
                        OutPlayer.SetActive(false);
                    }
                    UIEventListener.Get(OutPlayer).onClick = OnClickOutTeamPlayer;
                }
                else
                {
                    HeadSprite.enabled = false;
                    OutPlayer.SetActive(false);
                }
            }
            else
            {
                FriendName.text = UIGlobal.GetMessageStr(1060);
                FriendHead.spriteName = "CoverFm";
                FriendName.color = UIColorGlobal.GrayColor;
                OutPlayer.SetActive(false);
            }

            if (TeamMatchType == MatchingType.PVP_3V3_Single || TeamMatchType == MatchingType.PVE_3V3_Single)
            {

                if (i > 2)
                {
                    FriendName.color = UIColorGlobal.GrayColor;
                    FriendName.text = UIGlobal.GetMessageStr(1061);
                    OutPlayer.SetActive(false);
                }
            }

            // Marks log entries for team members as Type 1 and moves entries that were Type 1 but
            // are no longer in the team to Type 4. This runs and redraws once per slot, while
            // TeamName is still filling, so only the last pass sees every member.
            for (int j = 0; j < UIMatchGlobal.ApplyFriendLog.Count; j++)
            {
                if (TeamName.Contains(UIMatchGlobal.ApplyFriendLog[j].Name))
                {
                    UIMatchGlobal.ApplyFriendLog[j].Type = 1;
                }
                else if (UIMatchGlobal.ApplyFriendLog[j].Type == 1)
                {
                    UIMatchGlobal.ApplyFriendLog[j].Type = 4;
                }
            }
            UpdateApplyLog();
        }

        // The owner gets the start button, back label 1059 and a visible back button; other
        // members get back label 1062 and no start button.
        if (UIMatchGlobal.TeamMembers.Count > 0)
        {
            if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIMatchGlobal.TeamMembers[0].PlayerName)
            {
                SetStartButtonActive(true);
                BackLabel.text = UIGlobal.GetMessageStr(1059);
                BackButton.SetActive(true);
            }
            else
            {
                SetStartButtonActive(false);
                BackLabel.text = UIGlobal.GetMessageStr(1062);
            }
        }

        MoveTeamInfo();
        // Set after the panel starts moving into view.
        UIGlobal.IsTeamMatch = true;
    }
    #endregion

    #region//队伍的关闭和打开

    /// <summary>
    /// Hides this panel, resets TeamMatchType to None and parks the info panel back at y=900.
    /// </summary>
    public void CloseTeamMatch()
    {
        gameObject.SetActive(false);
        TeamMatchType = MatchingType.None;
        TeamInfooffSet.transform.localPosition = new Vector3(0, 900, 0);
        UIGlobal.theHallControl.SetTopLeftActive(true);
        UIGlobal.theHallControl.SetTopRightActive = true;
        Ground2.SetActive(false);
    }

    /// <summary>
    /// Only toggles buttons already collected by UpdateCurTeam; before its first run the list is
    /// empty.
    /// </summary>
    public void SetOutTeamActive(bool active)
    {
        for (int i = 0; i < OutTeamList.Count; i++)
        {
            if (OutTeamList[i] != null)
            {
                OutTeamList[i].SetActive(active);
            }
        }
    }

    public void SetTeamButtonActive(bool active)
    {
        BackButton.SetActive(active);
        ButtonObj.SetActive(active);
    }

    public void SetStartButtonActive(bool active)
    {
        StartMatchButton.SetActive(active);
    }

    /// <summary>
    /// Lays out the friend rows again each time the panel is activated; the list always holds the
    /// template after InsMatchTeam.
    /// </summary>
    void OnEnable()
    {
        if (OnLineFriendList != null && OnLineFriendList.Count > 0)
        {
            UIGlobal.ToGride(OnLineFriendList[0]);
        }
    }
    #endregion

    #region//队伍聊天

    /// <summary>
    /// 发送队伍聊天信息
    /// </summary>
    private void OnSendChatInfo()
    {
        // Empty input shows notice message 1001 and keeps the field unchanged. Otherwise the text
        // is sent with first argument 1 and the field is cleared.
        if (string.IsNullOrEmpty(TeamChatInput.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1001), null);

            return;
        }
        else
        {
            UIChatGlobal.GUIOnSendChatString(1, TeamChatInput.value);
        }
        TeamChatInput.value = string.Empty;
    }

    /// <summary>
    /// 更新队伍聊天
    /// </summary>
    /// <param name="name">对方发送消息</param>
    /// <param name="chat">对方发送聊天信息</param>
    public void UpdateTeamChat(string name, string chat)
    {
        // Own messages use one NGUI colour tag on the name and other senders use another; "[-]"
        // ends the colour before the message text. The label is pinned at its bottom-left and its
        // height is count times 30, so after four messages it is 120.
        count++;
        string Chat;
        if (name == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName)
        {
            Chat = "[F4db9f]" + name + ":[-]" + chat;
        }
        else
        {
            Chat = "[429abd]" + name + ":[-]" + chat;
        }
        TeamChatHistory.Add(Chat);
        ChatHisLabelWidge.pivot = UIWidget.Pivot.BottomLeft;
        ChatHisLabelWidge.height = count * 30;
    }
    #endregion

    #region//处理加好友
    /// <summary>
    /// Hides rows beyond the log length; otherwise it asks PublicUI.InitializeObj for enough rows
    /// for the log. Each entry shows its name and a status from Type 0 to 4, mapped to messages 329
    /// to 333; any other Type leaves the row's previous status text. For example, with 3 rows and 1
    /// entry, rows 1 and 2 are hidden.
    /// </summary>
    public void UpdateApplyLog()
    {
        if (ApplyObjList.Count > UIMatchGlobal.ApplyFriendLog.Count)
        {
            for (int i = UIMatchGlobal.ApplyFriendLog.Count; i < ApplyObjList.Count; i++)
            {
                ApplyObjList[i].SetActive(false);
            }
        }
        else
        {
            PublicUI.InitializeObj(ApplyObjList, UIMatchGlobal.ApplyFriendLog.Count);
        }

        for (int i = 0; i < UIMatchGlobal.ApplyFriendLog.Count; i++)
        {
            ApplyObjList[i].SetActive(true);
            UILabel ApplyName = ApplyObjList[i].transform.FindChild("Name").GetComponent<UILabel>();
            UILabel ApplayType = ApplyObjList[i].transform.FindChild("Type").GetComponent<UILabel>();
            ApplyName.text = UIMatchGlobal.ApplyFriendLog[i].Name;
            switch (UIMatchGlobal.ApplyFriendLog[i].Type)
            {
                case 0: ApplayType.text = UIGlobal.GetMessageStr(329); break;
                case 1: ApplayType.text = UIGlobal.GetMessageStr(330); break;
                case 2: ApplayType.text = UIGlobal.GetMessageStr(331); break;
                case 3: ApplayType.text = UIGlobal.GetMessageStr(332); break;
                case 4: ApplayType.text = UIGlobal.GetMessageStr(333); break;
            }
        }
        // Index 0 is the template added in InsMatchTeam, so it exists even when the log is empty.
        UIGlobal.ToGride(ApplyObjList[0]);
    }

    /// <summary>
    /// Unlike SetFriendDragActive, this resets the position before switching the view off and on.
    /// </summary>
    public void SetApplyLogActive()
    {
        ApplyLogDrag.ResetPosition();
        ApplyLogDrag.gameObject.SetActive(false);
        ApplyLogDrag.gameObject.SetActive(true);
    }
    #endregion


    /// <summary>
    /// Clears the shared apply log and the chat history; count is left as it is.
    /// </summary>
    public void ClearTeamChatInfo()
    {
        UIMatchGlobal.ApplyFriendLog.Clear();
        TeamChatHistory.Clear();
    }

    /// <summary>
    /// Clears the shared apply log and removes the global reference set in InsMatchTeam.
    /// </summary>
    void OnDestroy()
    {
        UIMatchGlobal.ApplyFriendLog.Clear();
        UIMatchGlobal.theMatchTeam = null;
    }
}
