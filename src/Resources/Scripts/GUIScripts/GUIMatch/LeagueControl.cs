/*
 * Runs the league match screens: a home page with single-league and guild-league stats, a
 * single-league waiting page, a team waiting page with member and idle-friend rows, and a help
 * popup. Start finds every widget by object name, registers the instance in UIMatchGlobal and
 * calls InsLeague, which shows the home page and fills its stats. Button handlers are UI messages
 * that forward to GUIGlobal.UIGlobal, UIMatchGlobal and UIFriendGlobal, and the public Update
 * methods rebuild pages from data held there. The team pages reuse one template row per list,
 * adding clones through PublicUI.InitializeObj and hiding surplus rows. Update refreshes the wait
 * timer and the help scroll indicators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeagueControl : MonoBehaviour
{
    const int OverTime = 600;
    /// <summary>
    /// 0为单人赛主页，1为单人联赛等待页，2为团队联赛等待页
    /// </summary>
    GameObject[] LeagueScene = new GameObject[3];
    /// <summary>
    /// 单人赛显示区
    /// </summary>
    UILabel[] SingleMatchLabel = new UILabel[3];
    /// <summary>
    /// Ten result sprites found as "000Rise" to "009Rise"; a rank-match entry at index i is drawn
    /// on RiseLabel[i].
    /// </summary>
    UISprite[] RiseLabel = new UISprite[10];
    UILabel RiseTitle;
    /// <summary>
    /// 团队赛显示区
    /// </summary>
    UILabel[] MoreMatchLabel = new UILabel[4];
    /// <summary>
    /// 等待页玩家信息显示区
    /// </summary>
    UILabel[] SingleWaitMatchLabel = new UILabel[7];
    UILabel WaitTime;
    UILabel MatchType;
    GameObject LeagueModel;
    /// <summary>
    /// Element 0 of each list is the template object found in Start and later entries are clones,
    /// so row i is always element i.
    /// </summary>
    List<GameObject> GuildArmyList = new List<GameObject>();
    List<GameObject> GuildFriendList = new List<GameObject>();
    GameObject GuildFriendModel;
    UILabel GuildLeagueType;
    GameObject StartMatchingButton;
    GameObject FastInviteFriendButton;
    GameObject ChooseFriendLight;
    /// <summary>
    /// Index into UIFriendGlobal.LeisureFriends parsed from a row's name; -1 means no choice has
    /// been made.
    /// </summary>
    int ChooseFriendID = -1;
 


    GameObject MatchHelpScene;
    UITextList HelpTextList;
    UIScrollView HelpDrag;
    UILabel HelpTitle;

    GameObject HelpUpFlash;
    GameObject HelpDownFlash;
	// Use this for initialization
	void Start ()
	{
        LeagueScene[0] = GameObject.Find("LeagueMatchScene");
        LeagueScene[1] = GameObject.Find("PersonalLeagueMatchScene");
        LeagueScene[2] = GameObject.Find("MoreLeagueMatchScene");
        SingleMatchLabel[0] = GameObject.Find("Label_Stage").GetComponent<UILabel>();
        SingleMatchLabel[1] = GameObject.Find("Label_WinRate").GetComponent<UILabel>();
        SingleMatchLabel[2] = GameObject.Find("Label_Glory").GetComponent<UILabel>();
        for (int i = 0; i < RiseLabel.Length; i++)
        {
            // "00" + i gives "000Rise" for i = 0 and "009Rise" for i = 9, so all ten objects need
            // those exact names.
            RiseLabel[i] = GameObject.Find("00" + i + "Rise").GetComponent<UISprite>();
        }
        RiseTitle = GameObject.Find("Label_RiseTitle").GetComponent<UILabel>();

        MoreMatchLabel[0] = GameObject.Find("Label_Score").GetComponent<UILabel>();
        MoreMatchLabel[1] = GameObject.Find("Label_Rank").GetComponent<UILabel>();
        MoreMatchLabel[2] = GameObject.Find("Label_WinCount").GetComponent<UILabel>();
        MoreMatchLabel[3] = GameObject.Find("Label_GuildWinRate").GetComponent<UILabel>();

        SingleWaitMatchLabel[0] = GameObject.Find("Label_PerPlayerName").GetComponent<UILabel>();
        SingleWaitMatchLabel[1] = GameObject.Find("Label_PerGuildName").GetComponent<UILabel>();
        SingleWaitMatchLabel[2] = GameObject.Find("Label_PerStage").GetComponent<UILabel>();
        SingleWaitMatchLabel[3] = GameObject.Find("Label_PerRank").GetComponent<UILabel>();
        SingleWaitMatchLabel[4] = GameObject.Find("Label_PerWin").GetComponent<UILabel>();
        SingleWaitMatchLabel[5] = GameObject.Find("Label_PerLose").GetComponent<UILabel>();
        SingleWaitMatchLabel[6] = GameObject.Find("Label_PerGlory").GetComponent<UILabel>();
        WaitTime = GameObject.Find("Label_WaitTime").GetComponent<UILabel>();
        MatchType = GameObject.Find("Label_Type").GetComponent<UILabel>();
        LeagueModel = GameObject.Find("000League");
        GuildFriendModel = GameObject.Find("000GuildFriend");
        GuildLeagueType = GameObject.Find("Label_LeagueType").GetComponent<UILabel>();
        StartMatchingButton = GameObject.Find("Button_BeginLeagueMatching");
        FastInviteFriendButton = GameObject.Find("Button_Invite");
        ChooseFriendLight = GameObject.Find("ChooseFriendLight");

        
        MatchHelpScene = GameObject.Find("MatchHelpScene");
        HelpTextList = GameObject.Find("MatchHelpTextList").GetComponent<UITextList>();
        HelpDrag = GameObject.Find("MatchHelpDrag").GetComponent<UIScrollView>();
        HelpTitle = GameObject.Find("Label_HelpTitle").GetComponent<UILabel>();
        HelpUpFlash = GameObject.Find("MatchHelpTopDragFlash");
        HelpDownFlash = GameObject.Find("MatchHelpBottomDragFlash");


        // Registration comes after every lookup so outside callers never reach a half-initialized
        // instance.
        GUIGlobal.UIMatchGlobal.leagueControl = this;

        // InsLeague needs the template objects and labels found above, so it must run last.
        InsLeague();

	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (GUIGlobal.UIGlobal.IsMatching)
	    {
            // The "0" format rounds to a whole number, so a MatchingTime of 12.6 shows "13".
            WaitTime.text = GUIGlobal.UIGlobal.MatchingTime.ToString("0");
	    }
        if(MatchHelpScene.activeSelf)
        {
           // The arrow indicators are set from UIFlashManage's TopFlash and BottomFlash right
           // after it is given the help scroll view.
           GUIGlobal.UIFlashManage.GetDragFlash(HelpDrag);
           HelpDownFlash.SetActive(GUIGlobal.UIFlashManage.BottomFlash);
           HelpUpFlash.SetActive(GUIGlobal.UIFlashManage.TopFlash);
           
        }

	}
    /// <summary>
    /// 初始化联赛相关UI
    /// </summary>
    void InsLeague()
    {
       SetLeagueSceneActive(0);
       MatchHelpScene.SetActive(false);
       // The templates become element 0 of their lists, so the clones added later start at index
       // 1.
       GuildArmyList.Add(LeagueModel);
       GuildFriendList.Add(GuildFriendModel);

       UpdateMatchScene();
    }
    
    /// <summary>
    /// 设置联赛场景状态
    /// </summary>
    /// <param name="Index"></param>
    public void SetLeagueSceneActive(int Index)
    {
        // Exactly one page is active for Index 0 to 2; any other value hides all three.
        for (int i = 0; i < LeagueScene.Length; i++)
        {
            if(i==Index)
            {
                LeagueScene[i].SetActive(true);
            }
            else
            {
                LeagueScene[i].SetActive(false);
            }
           
        }
    }
    /// <summary>
    /// 单人赛
    /// </summary>
    void OnClickSingleMatch()
    {
        GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.League_Single);
        GUIGlobal.UIGlobal.LastGameModel = GUIGlobal.MatchingType.League_Single;
    }
    /// <summary>
    /// 团队赛
    /// </summary>
    void OnClickMoreMatch()
    {
        GUIGlobal.UIGlobal.GUIOnClickMoreMatching(GUIGlobal.MatchingType.PVP_5V5_Single);
        GUIGlobal.UIGlobal.LastGameModel = GUIGlobal.MatchingType.League_Guild;
    }
    /// <summary>
    /// 退出匹配
    /// </summary>
    void OnClickExitSingleMatch()
    {
        GUIGlobal.UIGlobal.GUIOnClickMatchingBack();
    }
    void OnClickExitArmyButton()
    {
        GUIGlobal.UIGlobal.GUIOnClickOutMoreMatching();
    }
    /// <summary>
    /// 发起匹配
    /// </summary>
    void OnClickStartGuildMatch()
    {
        GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.PVP_5V5_Single);
    }
    /// <summary>
    /// 发出快速邀请
    /// </summary>
    /// <param name="Sender"></param>
    void OnClickInviteFriend(GameObject Sender)
    {
         // The first three characters of the row's parent name are parsed as the friend index; the
         // template "000GuildFriend" yields 0.
         ChooseFriendID = Int32.Parse(Sender.transform.parent.gameObject.name.Substring(0, 3));
         if (ChooseFriendID < 0)
         {//没有玩家信息
             GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(318), null);
             return;
         }
         // With no idle friends nothing is sent; otherwise the chosen index picks the name passed
         // to the invite call.
         if(GUIGlobal.UIFriendGlobal.LeisureFriends.Count>0)
         {
             GUIGlobal.UIFriendGlobal.GUIOnClickInviteFriend(GUIGlobal.UIFriendGlobal.LeisureFriends[ChooseFriendID].PlayerName);
         }

    }
    void OnClickFastInviteFriend()
    {
        GUIGlobal.UIMatchGlobal.GUIOnFastInviteFriend();
    }
    /// <summary>
    /// 更新赛季显示信息
    /// </summary>
    public void UpdateMatchScene()
    {
        SingleMatchLabel[0].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
        SingleMatchLabel[1].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinRate;
        SingleMatchLabel[2].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount.ToString();
        // LeagueType picks how many result sprites show: 1 hides all and the title, 2 shows all
        // ten, 3 shows the first three, 4 the first five. Other values leave them as they were.
        for (int i = 0; i < RiseLabel.Length; i++)
        {
            switch(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType)
            {
                case 1:
                    RiseLabel[i].enabled = false;
                    RiseTitle.enabled = false;
                    break;
                case 2:
                    RiseLabel[i].enabled = true;
                    RiseTitle.enabled = true;
                    RiseTitle.text = GUIGlobal.UIGlobal.GetMessageStr(486) +  ":";
                    break;
                case 3:
                    if (i < 3)
                    {
                        RiseLabel[i].enabled = true;
                    }
                    else
                    {
                        RiseLabel[i].enabled = false;
                    }
                    RiseTitle.enabled = true;
                    RiseTitle.text = GUIGlobal.UIGlobal.GetMessageStr(487) + ":";
                    break;
                case 4:
                    if (i < 5)
                    {
                        RiseLabel[i].enabled = true;
                    }
                    else
                    {
                        RiseLabel[i].enabled = false;
                    }
                    RiseTitle.enabled = true;
                    RiseTitle.text = GUIGlobal.UIGlobal.GetMessageStr(487) + ":";
                    break;
            }
        }
        // RankMatch values 0, 1 and 2 map to the "Empty", "Yes" and "No" sprites; other values
        // leave a sprite unchanged.
        if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count > 0)
        {
            for (int i = 0; i < GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count; i++)
            {
                switch (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i])
                {
                    case 0:
                        RiseLabel[i].spriteName = "Empty";
                        break;
                    case 1:
                        RiseLabel[i].spriteName = "Yes";
                        break;
                    case 2:
                        RiseLabel[i].spriteName = "No";
                        break;
                }
            }
        }
        // Players outside a faction see "0" in every guild-league field instead of stale values.
        if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember)
        {
            MoreMatchLabel[0].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GuildScore.ToString();
            MoreMatchLabel[1].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GuildRank.ToString();
            MoreMatchLabel[2].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinCount.ToString();
            MoreMatchLabel[3].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinRate;
        }
        else
        {
            MoreMatchLabel[0].text = "0";
            MoreMatchLabel[1].text = "0";
            MoreMatchLabel[2].text = "0";
            MoreMatchLabel[3].text = "0";
        }

    }
    /// <summary>
    /// 更新联赛等待页面信息
    /// </summary>
    public void UpdateSingleWaitScene()
    {
        SingleWaitMatchLabel[0].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
        SingleWaitMatchLabel[1].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GuildName;
        SingleWaitMatchLabel[2].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
        SingleWaitMatchLabel[3].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Rank.ToString();
        SingleWaitMatchLabel[4].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinCount.ToString();
        SingleWaitMatchLabel[5].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LoseCount.ToString();
        SingleWaitMatchLabel[6].text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount.ToString();
        // The timer is zeroed before the waiting page appears, so the label Update writes counts
        // up from 0.
        GUIGlobal.UIGlobal.MatchingTime = 0;
        // Types 3 and 4 share message 487; an unknown type keeps the previous label text.
        switch (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType)
        {
            case 1:
                MatchType.text = GUIGlobal.UIGlobal.GetMessageStr(488);
                break;
            case 2:

                MatchType.text = GUIGlobal.UIGlobal.GetMessageStr(486);
                break;
            case 3:
                MatchType.text = GUIGlobal.UIGlobal.GetMessageStr(487);
                break;
            case 4:
                MatchType.text = GUIGlobal.UIGlobal.GetMessageStr(487);
                break;
        }
        SetLeagueSceneActive(1);
    }
    /// <summary>
    /// 初始化团队等待页面
    /// </summary>
    public void UpdateGuildArmy()
    {
        SetLeagueSceneActive(2);
        // Grows the row pool when there are more members than rows, else hides extra rows.
        // Example: 1 row and 4 members gives InitializeObj(1, 4, template), whose results are
        // appended; 5 rows and 3 members hides rows 3 and 4.
        if (GuildArmyList.Count < GUIGlobal.UIMatchGlobal.TeamMembers.Count)
        {
            List<GameObject> temp = new List<GameObject>();
            temp = GUIGlobal.PublicUI.InitializeObj(GuildArmyList.Count, GUIGlobal.UIMatchGlobal.TeamMembers.Count, LeagueModel);
            for (int i = 0; i < temp.Count; i++)
            {
                GuildArmyList.Add(temp[i]);
            }
        }
        else
        {
            for (int i = GUIGlobal.UIMatchGlobal.TeamMembers.Count; i < GuildArmyList.Count; i++)
            {
                if (GuildArmyList[i].activeSelf)
                {
                    GuildArmyList[i].SetActive(false);
                }
            }
        }

        for (int i = 0; i < GUIGlobal.UIMatchGlobal.TeamMembers.Count; i++)
        {
            if (!GuildArmyList[i].activeSelf)
            {
                GuildArmyList[i].SetActive(true);
            }
            GuildArmyList[i].transform.FindChild("PlayerHead").GetComponent<UISprite>().spriteName = "PlayerHead_" + GUIGlobal.UIMatchGlobal.TeamMembers[i].FaceID;
            GuildArmyList[i].transform.FindChild("Label_MorePlayerName").GetComponent<UILabel>().text =
                GUIGlobal.UIMatchGlobal.TeamMembers[i].PlayerName;
            GuildArmyList[i].transform.FindChild("Label_MorePlayerLV").GetComponent<UILabel>().text =
                GUIGlobal.UIMatchGlobal.TeamMembers[i].Level.ToString();
            // TeamMembers[0] is treated as the leader, so the MasterIcon shows on any row whose
            // name matches that member.
            if (GUIGlobal.UIMatchGlobal.TeamMembers[i].PlayerName == GUIGlobal.UIMatchGlobal.TeamMembers[0].PlayerName)
            {
                GuildArmyList[i].transform.FindChild("MasterIcon").gameObject.SetActive(true);
            }
            else
            {
                GuildArmyList[i].transform.FindChild("MasterIcon").gameObject.SetActive(false);
            }
        }

        // Only the leader gets the start button; with an empty team the button keeps its previous
        // state.
        if (GUIGlobal.UIMatchGlobal.TeamMembers.Count > 0)
        {
            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName ==
                GUIGlobal.UIMatchGlobal.TeamMembers[0].PlayerName)
            {
                StartMatchingButton.SetActive(true);
            }
            else
            {
                StartMatchingButton.SetActive(false);
            }
        }
        GuildLeagueType.text = string.Empty;
        GUIGlobal.UIGlobal.ToGride(GuildArmyList[0]);
    }
    /// <summary>
    /// 初始化联赛好友列表
    /// </summary>
    public void UpdateGuildFriend()
    {
        // The highlight is cleared on every rebuild because row positions may change.
        ChooseFriendLight.SetActive(false);
        // Row 0's visibility follows the UIMatchGlobal.GuildFriend count, and the loop below turns
        // it back on whenever LeisureFriends has entries.
        if (GUIGlobal.UIMatchGlobal.GuildFriend.Count < 1)
        {
            GuildFriendList[0].SetActive(false);
        }
        else
        {
            GuildFriendList[0].SetActive(true);
        }

        // Same pooling as UpdateGuildArmy, sized by the idle-friend count.
        if (GuildFriendList.Count < GUIGlobal.UIFriendGlobal.LeisureFriends.Count)
        {
            List<GameObject> temp = new List<GameObject>();
            temp = GUIGlobal.PublicUI.InitializeObj(GuildFriendList.Count, GUIGlobal.UIFriendGlobal.LeisureFriends.Count, GuildFriendModel);
            for (int i = 0; i < temp.Count; i++)
            {
                GuildFriendList.Add(temp[i]);
            }
        }
        else
        {
            // Rows beyond the friend count are hidden even if they are already inactive.
            for (int i = GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i < GuildFriendList.Count; i++)
            {
                    GuildFriendList[i].SetActive(false);               
            }
        }

        for (int i = 0; i < GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i++)
        {
            if (!GuildFriendList[i].activeSelf)
            {
                GuildFriendList[i].SetActive(true);
            }
            GuildFriendList[i].transform.FindChild("Label_FriendName").GetComponent<UILabel>().text =
                GUIGlobal.UIFriendGlobal.LeisureFriends[i].PlayerName;
            // Every listed row gets the "FriendFree" sprite, since the list only holds idle
            // friends.
            GuildFriendList[i].transform.FindChild("FriendType").GetComponent<UISprite>().spriteName = "FriendFree";
        }

        // Per-row invite buttons and fast invite appear only for the leader; with no team members,
        // both keep their previous state.
        if (GUIGlobal.UIMatchGlobal.TeamMembers.Count > 0)
        {
            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName ==
                GUIGlobal.UIMatchGlobal.TeamMembers[0].PlayerName)
            {
                for (int i = 0; i < GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i++)
                {
                    GuildFriendList[i].transform.FindChild("InviteFriend").gameObject.SetActive(true);
                }
                FastInviteFriendButton.SetActive(true);
            }
            else
            {
                for (int i = 0; i < GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i++)
                {
                    GuildFriendList[i].transform.FindChild("InviteFriend").gameObject.SetActive(false);
                } 
                FastInviteFriendButton.SetActive(false);
            }
        }
        GUIGlobal.UIGlobal.ToGride(GuildFriendList[0]);
    }
    /// <summary>
    /// 关闭匹配页面
    /// </summary>
    public void CloseMatchScene()
    {
        SetLeagueSceneActive(0);
    }
    
    void OnClickLeagueHelp(GameObject Sender)
    {
        // The help text and title are chosen by the sender's object name; any other name opens the
        // popup with its previous content.
        switch(Sender.name)
        {
            case "Button_SingleHelp":
                UpdateMatchHelp(GUIGlobal.UIGlobal.GUIOnQueryHelpText(1));
                HelpTitle.text = GUIGlobal.UIGlobal.GetMessageStr(489);
                break;
            case "Button_MoreHelp":
                UpdateMatchHelp(GUIGlobal.UIGlobal.GUIOnQueryHelpText(2));
                HelpTitle.text = GUIGlobal.UIGlobal.GetMessageStr(490);
                break;
        }

        MatchHelpScene.SetActive(true);
    }
   public void UpdateMatchHelp(List<string> Info)
    {
        // The scroll view is reset before the list is refilled, so new help text starts from the
        // top.
        HelpDrag.ResetPosition();
        HelpTextList.Clear();
        for (int i = 0; i < Info.Count; i++)
        {
             HelpTextList.Add(Info[i]);
        }
      
    }
    void OnClickCloseMatchHelpScene()
    {
      MatchHelpScene.SetActive(false);
    }
    void OnEnable()
    {
        // OnEnable can run before Start, when the lists still lack their template rows and
        // ChooseFriendLight is not yet found, so each use is guarded.
        if (GuildArmyList != null && GuildArmyList.Count > 0)
        {
            GUIGlobal.UIGlobal.ToGride(GuildArmyList[0]);
        }
        if (GuildFriendList != null && GuildFriendList.Count > 0)
        {
            GUIGlobal.UIGlobal.ToGride(GuildFriendList[0]);
        }
        if (ChooseFriendLight != null)
        {
            ChooseFriendLight.SetActive(false);
        }
    }
    void OnDestory()
    {
        GUIGlobal.UIMatchGlobal.leagueControl=null;
    }
}
