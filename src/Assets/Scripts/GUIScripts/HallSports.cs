/*
 * Drives the sports hall panel: it caches its scene objects, offers the match-type buttons, shows
 * the matching-wait screen and the league rank screens. Start finds every object by name and then
 * calls InsHallSports, which registers the instance as GUIGlobal.UIGlobal.theHallSports and hides
 * the sub-panels. Each button handler sets mCurChooseMenu and asks GUIGlobal to start matching.
 * UpdateMatchInfo later recomputes that code from the global match state and lays out the wait
 * screen, and CloseMatchScene undoes it. Update runs every frame and refreshes the countdown from
 * the shared "Match" CDTime and animates dots after the wait title. The rank screens read their
 * data from TheHallPersonalInfo.League.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MMT;

public class HallSports : MonoBehaviour
{
    GameObject HallSportsOffSet;
    /// <summary>
    /// Trailing dots for the wait title. Update adds one dot per tick and clears the string once it
    /// reaches seven dots.
    /// </summary>
    string WaitPoint = string.Empty;
    GameObject InfoGround;
    /// <summary>
    /// Menu code that several methods branch on. The values set here are 0 for 3v3 PVP, 1 for 3v3
    /// PVE, 2 for 5v5 PVP, 3 for 5v5 PVE, 4 for team, 5 for self game, 6 for guide, 7 for activity
    /// and 8 for rank. UpdateMatchInfo, OnClickGroud, CloseMatchScene, OnClickCancelMatch and
    /// UpdateMatchCount all read it.
    /// </summary>
    int mCurChooseMenu;

    GameObject MatchInfoPos;
    UILabel MatchTitle;

    /// <summary>
    /// Time.time of the last dot that Update added. It limits the dot animation to one step every
    /// 0.3 seconds.
    /// </summary>
    float LastAddPointTime = 0f;

    /// <summary>
    /// Base text of the title, captured once in InsHallSports before any dots are added. Update
    /// rebuilds the title from this value, so dots never pile up in the label.
    /// </summary>
    string WaitString;

    /// <summary>
    /// The countdown shared with GUIGlobal.UIGlobal.CDTimes under the key "Match". It stays null
    /// until UpdateMatchInfo first runs, and until then Update shows "00:00".
    /// </summary>
    GUIGlobal.CDTime mMatchTime;

    UILabel MatchType;
    UILabel MatchCount;
    UILabel MatchCountTitle;

    GameObject ActivePanel;

    CommonAlert RankMessage;

    GameObject MatchList;
    GameObject MatchTable;
    GameObject MatchButton;
    UIPlayTween MatchPlayTween;

    GameObject TeamButton;

    GameObject GuideScene;
    GameObject TeamScene;
    GameObject SelfGameScene;

    MobileMovieTexture SportMv;

    GameObject RankGameScene;
    GameObject DingJiScene;
    GameObject PaiWeiScene;
    GameObject JinJiScene;

    UILabel MatchTimeLabel;

    /// <summary>
    /// Tracks which way MatchButton is rotated. OnClickMatch toggles it, and CloseMatchScene and
    /// SetSportTween reset it to false.
    /// </summary>
    bool MatchButtonIsDown = false;

    public bool GetInfoGroundActive
    {
        get { return InfoGround.activeSelf; }
    }

    public int CurChooseMenu
    {
        get { return mCurChooseMenu; }
        set { mCurChooseMenu = value; }
    }

    /// <summary>
    /// Returns null until UpdateMatchInfo has run once. After that it returns the same object that
    /// is stored in the global CDTimes dictionary.
    /// </summary>
    public GUIGlobal.CDTime MatchTime
    {
        get { return mMatchTime; }
    }

    public bool GetGuiderActive
    {
        get { return GuideScene.activeSelf; }
    }

    public bool GetRankSceneActive
    {
        get { return RankGameScene.activeSelf; }
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so every lookup has to happen here, while the
    /// objects are still active. InsHallSports runs after the lookups and is the step that
    /// deactivates them. Sub-panels under RankInfo and MatchInfo are reached through
    /// transform.FindChild instead.
    /// </summary>
    void Start()
    {
        InfoGround = GameObject.Find("SportsOverPanel");
        MatchInfoPos = GameObject.Find("MatchInfo");
        MatchTitle = GameObject.Find("Title_Match").GetComponent<UILabel>();
        MatchType = GameObject.Find("MatchType").GetComponent<UILabel>();
        MatchCount = GameObject.Find("MatchCount").GetComponent<UILabel>();
        MatchCountTitle = GameObject.Find("Title_MatchCount").GetComponent<UILabel>();
        GuideScene = GameObject.Find("GuildInfo");
        TeamScene = GameObject.Find("TeamInfo");
        SelfGameScene = GameObject.Find("SelfGameInfo");
        ActivePanel = GameObject.Find("ActivePanel").gameObject;
        RankMessage = GameObject.Find("RankOpenTime").GetComponent<CommonAlert>();
        
        MatchButton = GameObject.Find("MatchButton");
        MatchPlayTween = MatchButton.GetComponent<UIPlayTween>();

        MatchList = GameObject.Find("MatchList");
        MatchTable = GameObject.Find("MainTable");

        TeamButton = GameObject.Find("TeamMatchButton");

        SportMv = GameObject.Find("SportAnimotion").transform.FindChild("MovieTexture").
            GetComponent<MobileMovieTexture>();

        RankGameScene = GameObject.Find("RankInfo");
        DingJiScene = RankGameScene.transform.FindChild("DingJiMatch").gameObject;
        PaiWeiScene = RankGameScene.transform.FindChild("PaiWeiMatch").gameObject;
        JinJiScene = RankGameScene.transform.FindChild("JinJiMatch").gameObject;

        MatchTimeLabel = MatchInfoPos.transform.FindChild("Label_MatchTime").GetComponent<UILabel>();

        // This must run after all the lookups above, because it uses MatchTitle, MatchInfoPos,
        // GuideScene, ActivePanel, RankMessage and RankGameScene.
        InsHallSports();
    }

    /// <summary>
    /// Places the panel at local x 1200 and registers it with the hall controller and as the global
    /// theHallSports. It captures the title text before hiding the wait info, guide, activity,
    /// rank-time and rank panels.
    /// </summary>
    void InsHallSports()
    {
        gameObject.transform.localPosition = new Vector3(1200, 0, 0);

        GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue(0, gameObject);

        GUIGlobal.UIGlobal.theHallSports = this;

        GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);

        WaitString = MatchTitle.text;

        GroundAnimation(false);

        MatchInfoPos.SetActive(false);
        GuideScene.SetActive(false);
        ActivePanel.SetActive(false);
        RankMessage.gameObject.SetActive(false);
        RankGameScene.SetActive(false);

        // When a match wait is pending, AutoMatch is scheduled for one second later. Invoke finds
        // the method by its string name, so renaming AutoMatch would silently break this call.
        if (GUIGlobal.UIGlobal.IsNeedMatchWait)
            Invoke("AutoMatch", 1f);
    }

    /// <summary>
    /// Rebuilds the wait screen using the match type text that GUIGlobal stored.
    /// </summary>
    void AutoMatch()
    {
        UpdateMatchInfo(GUIGlobal.UIGlobal.MatchTypeString);
    }

    /// <summary>
    /// Per-frame work: it updates the countdown label while matching, keeps the background visible
    /// during matching, and animates the wait-title dots while the match info is shown.
    /// </summary>
    void Update()
    {
        if (GUIGlobal.UIGlobal.IsMatching 
            && GUIGlobal.UIGlobal.theHallSports != null)
        {
            if (GUIGlobal.UIGlobal.theHallSports.MatchTime != null)
            {
                string countDownStr;
                // For values under a day, TimeSpan.ToString gives "hh:mm:ss", and Substring(3, 5)
                // keeps "mm:ss". For example, 125.7 seconds is truncated to 125, formats as
                // "00:02:05" and displays as "02:05".
                countDownStr = TimeSpan.FromSeconds(Math.Truncate(GUIGlobal.UIGlobal.theHallSports.MatchTime.CurrCDTime)).ToString().Substring(3, 5);

                SetMatchTimeValue(countDownStr);
            }
            else
                SetMatchTimeValue("00:00");
        }

        // If matching started while the background was hidden, this re-shows it on the next frame.
        if (GUIGlobal.UIGlobal.IsMatching && !InfoGround.activeSelf)
            GroundAnimation(true);

        if (MatchInfoPos.activeSelf && Time.time - LastAddPointTime > 0.3f)
        {
            LastAddPointTime = Time.time;

            // The dot count cycles from 1 to 6. Adding a seventh dot resets it to empty, so the
            // title shows 1, 2, 3, 4, 5, 6 and then no dots, seven states over 2.1 seconds.
            WaitPoint += ".";
            if (WaitPoint == ".......")
                WaitPoint = string.Empty;

            MatchTitle.text = WaitString + WaitPoint;
        }
    }

    public void SetMatchTimeValue(string str)
    {
        MatchTimeLabel.text = str;
    }

    /// <summary>
    /// Toggles MatchButton between a -180 and a 90 degree z rotation over 0.2 seconds. It then asks
    /// the UITable two levels above MatchList to lay its children out again.
    /// </summary>
    public void OnClickMatch()
    {
        if (MatchButtonIsDown)
        {
            TweenRotation.Begin(MatchButton, 0.2f, Quaternion.Euler(0f, 0f, -180));
            MatchButtonIsDown = false;
        }
        else
        {
            TweenRotation.Begin(MatchButton, 0.2f, Quaternion.Euler(0f, 0f, 90f));
            MatchButtonIsDown = true;
        }

        MatchList.transform.parent.parent.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// Plays the click sound and then checks the punishment state. PunishType 1 opens an Ask dialog
    /// (message 1052, with PunishPoint), and the player's answer goes to isGoPVP_3V3_Single.
    /// PunishType 2 shows a notice with no continuation, so matching does not start. Any other
    /// value starts matching directly.
    /// </summary>
    public void OnClick3V3PVPButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300008);

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Ask,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1052), GUIGlobal.UIPlayerGlobal.PunishPoint),
                isGoPVP_3V3_Single);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }
        
        isGoPVP_3V3_Single(true);
    }

    /// <summary>
    /// Dialog callback that acts only when isgo is true. It sets menu code 0, starts 3v3 PVP
    /// matching and marks the match as not a team match.
    /// </summary>
    void isGoPVP_3V3_Single(bool isgo)
    {
        if (isgo)
        {
            mCurChooseMenu = 0;
            GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.PVP_3V3_Single);
            GUIGlobal.UIGlobal.IsTeamMatch = false;
        }
    }

    /// <summary>
    /// Same flow as the 3v3 PVP button, but it resets guider progress to GUIDER_NONE before the
    /// punishment check. The reset therefore happens even when the click is then refused.
    /// </summary>
    public void OnClick3V3PVEButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300008);
        GUIGlobal.UIGuiderGlobal.Progress = GUIGlobal.GuiderProgress.GUIDER_NONE;

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Ask,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1052), GUIGlobal.UIPlayerGlobal.PunishPoint),
                isGoPVE_3V3_Single);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }
        
        isGoPVE_3V3_Single(true);
    }

    /// <summary>
    /// Dialog callback that acts only on true. It sets menu code 1 and starts 3v3 PVE matching.
    /// </summary>
    void isGoPVE_3V3_Single(bool isgo)
    {
        if (isgo)
        {
            mCurChooseMenu = 1;
            GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.PVE_3V3_Single);
            GUIGlobal.UIGlobal.IsTeamMatch = false;
        }
    }

    /// <summary>
    /// Same punishment flow as the other match buttons, with a different sound. Matching continues
    /// in isGoPVP_5V5_Single.
    /// </summary>
    public void OnClick5V5PVPButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300009);

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Ask,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1052), GUIGlobal.UIPlayerGlobal.PunishPoint),
                isGoPVP_5V5_Single);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }
        
        isGoPVP_5V5_Single(true);
    }

    /// <summary>
    /// Dialog callback that acts only on true. It sets menu code 2 and starts 5v5 PVP matching.
    /// </summary>
    void isGoPVP_5V5_Single(bool isgo)
    {
        if (isgo)
        {
            mCurChooseMenu = 2;
            GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.PVP_5V5_Single);
            GUIGlobal.UIGlobal.IsTeamMatch = false;
        }
    }

    /// <summary>
    /// Same punishment flow as the other match buttons. Matching continues in isGoPVE_5V5_Single.
    /// </summary>
    public void OnClick5V5PVEButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300009);

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Ask,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1052), GUIGlobal.UIPlayerGlobal.PunishPoint),
                isGoPVE_5V5_Single);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }

        isGoPVE_5V5_Single(true);
    }

    /// <summary>
    /// Dialog callback that acts only on true. It sets menu code 3 and starts 5v5 PVE matching.
    /// </summary>
    void isGoPVE_5V5_Single(bool isgo)
    {
        if (isgo)
        {
            mCurChooseMenu = 3;
            GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.PVE_5V5_Single);
            GUIGlobal.UIGlobal.IsTeamMatch = false;
        }
    }

    /// <summary>
    /// Opens the current activity. ActivityType 0 only shows notice 5026 and leaves mCurChooseMenu
    /// unchanged. PunishType is not consulted on this path.
    /// </summary>
    public void OnClickActive()
    {
        GUIGlobal.UIGlobal.PlaySE(300014);

        if (GUIGlobal.UIGlobal.ActivityType == 0)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice,
                GUIGlobal.UIGlobal.GetMessageStr(5026), null);
            return;
        }

        mCurChooseMenu = 7;

        GUIGlobal.UIGlobal.GUIOnClickActive(GUIGlobal.UIGlobal.ActivityType);
        GUIGlobal.UIGlobal.IsTeamMatch = false;
    }

    /// <summary>
    /// Unlike the match buttons, PunishType 1 here is a plain notice (1051) with no callback, so a
    /// punished player cannot go on. Otherwise it sets menu code 8 and shows the rank sub-panel
    /// that matches the player's LeagueType.
    /// </summary>
    public void OnClickRank()
    {
        GUIGlobal.UIGlobal.PlaySE(300010);

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1051), GUIGlobal.UIPlayerGlobal.PunishPoint), null);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }
        
        mCurChooseMenu = 8;
        SetRankScene(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType);
        GUIGlobal.UIGlobal.IsTeamMatch = false;
    }

    /// <summary>
    /// Starts league matching directly, with no punishment check. The check was already done when
    /// the rank panel was opened.
    /// </summary>
    public void OnClickRankStartMatch()
    {
        GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.League_Single);
    }

    /// <summary>
    /// Passing 0 makes SetRankScene hide the whole rank panel.
    /// </summary>
    public void OnClickRankMatchBack()
    {
        SetRankScene(0);
    }

    /// <summary>
    /// Team entry from the button. It uses the same punishment checks as the rank button, with
    /// message 1053. On success it shows the background with only the team sub-panel active, and
    /// sets menu code 4 and IsTeamMatch.
    /// </summary>
    public void OnClickTeam()
    {
        GUIGlobal.UIGlobal.PlaySE(300013);

        if (GUIGlobal.UIPlayerGlobal.PunishType == 1)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1053), GUIGlobal.UIPlayerGlobal.PunishPoint), null);

            return;
        }
        else if (GUIGlobal.UIPlayerGlobal.PunishType == 2)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(1055),
                GUIGlobal.UIPlayerGlobal.RestTime.TotalHours > 1 ? GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f0") : GUIGlobal.UIPlayerGlobal.RestTime.TotalHours.ToString("f2")), null);

            return;
        }
        
        GUIGlobal.UIMatchGlobal.SelfClickTeamMatch();
        GroundAnimation(true);
        mCurChooseMenu = 4;
        GUIGlobal.UIGlobal.IsTeamMatch = true;
        TeamScene.SetActive(true);
        SelfGameScene.SetActive(false);
        GuideScene.SetActive(false);
    }

    /// <summary>
    /// Team entry without sound or punishment checks. It also activates this panel's GameObject and
    /// closes the self-game view if one exists.
    /// </summary>
    public void ClickTeam()
    {
        GUIGlobal.UIMatchGlobal.SetTeamSceneValue(true);
        GroundAnimation(true);
        mCurChooseMenu = 4;
        gameObject.SetActive(true);
        GUIGlobal.UIGlobal.IsTeamMatch = true;

        if (GUIGlobal.UIMatchGlobal.theSelfGame != null)
            GUIGlobal.UIMatchGlobal.theSelfGame.SetSelfGameActive(false);
    }

    /// <summary>
    /// Sets menu code 5 and opens the room list through GUIGlobal with no punishment check.
    /// GroundAnimation is called on this instance and on the global theHallSports, which are the
    /// same object while the registration from InsHallSports holds.
    /// </summary>
    public void OnClickSelfGame()
    {
        GUIGlobal.UIGlobal.PlaySE(300011);

        mCurChooseMenu = 5;
        GroundAnimation(true);
        GUIGlobal.UIGlobal.theHallSports.GroundAnimation(true);
        GUIGlobal.UIGlobal.GUIOnEnterRoomList(0);
        GUIGlobal.UIGlobal.IsTeamMatch = false;

        TeamScene.SetActive(false);
        SelfGameScene.SetActive(true);
        GuideScene.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the SportsOverPanel background. Hiding goes through SetGroundFalse.
    /// </summary>
    public void GroundAnimation(bool show)
    {
        if (show)
        {
            InfoGround.SetActive(true);
        }
        else
        {
            SetGroundFalse();
        }
    }

    void SetGroundFalse()
    {
        InfoGround.SetActive(false);
    }

    /// <summary>
    /// Called when the background is clicked. It closes whatever menu code is current: codes 0–3, 7
    /// and 8 take no action in the switch. Team (4) hides the background only if the team panel is
    /// already inactive. Self game (5) closes its view, and guide (6) hides the guide. The menu
    /// code is always reset to 0, the back button is hidden and the head is shown.
    /// </summary>
    public void OnClickGroud()
    {
        switch (mCurChooseMenu)
        {
            case 0://点击了3v3PVP的情况
                break;
            case 1://点击了3v3PVE的情况
                break;
            case 2://点击了5v5PVP的情况
                break;
            case 3://点击了5v5PVE的情况
                break;
            case 4://点击了组队赛的情况
                if (!GUIGlobal.UIMatchGlobal.theMatchTeam.GetTeamActive)
                {
                    GroundAnimation(false);
                }
                break;
            case 5://点击自建赛的情况
                GUIGlobal.UIMatchGlobal.theSelfGame.SetSelfGameActive(false);
                GUIGlobal.UIGlobal.theHallSports.GroundAnimation(false);
                break;
            case 6://点击赛事Guider的情况
                GuideScene.SetActive(false);
                GroundAnimation(false);
                break;
        }

        mCurChooseMenu = 0;

        GUIGlobal.UIGlobal.theHallControl.SetBackButtonActive(false);
        GUIGlobal.UIGlobal.theHallControl.SetHeadActive(true);
    }

    /// <summary>
    /// Cancels matching through GUIGlobal. For a team match (4) it also leaves team matching.
    /// mCurChooseMenu is not reset here; CloseMatchScene is the method that resets it.
    /// </summary>
    public void OnClickCancelMatch()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGlobal.GUIOnClickMatchingBack();
        if (mCurChooseMenu == 4)
        {
            GUIGlobal.UIGlobal.GUIOnClickOutMoreMatching();
        }
        GroundAnimation(false);
        GUIGlobal.UIGlobal.IsTeamMatch = false;
    }

    /// <summary>
    /// Builds the wait screen. The match countdown is reused and restarted, or created on first
    /// use, and IsMatching is set. The menu code is then recomputed from the global match state,
    /// and the wait info is positioned and its siblings hidden according to that code. `type` is
    /// the text shown as the match type.
    /// </summary>
    public void UpdateMatchInfo(string type)
    {
        SelfGameScene.SetActive(false);
        TeamScene.SetActive(false);
        GuideScene.SetActive(false);

        MatchCount.enabled = true;
        MatchCountTitle.enabled = true;

        // Only one "Match" CDTime ever exists. A repeat call zeroes the existing one instead of
        // adding a second, which would make Add throw on the duplicate key.
        if (GUIGlobal.UIGlobal.CDTimes.ContainsKey("Match"))
        {
            GUIGlobal.CDTime cdTime;
            GUIGlobal.UIGlobal.CDTimes.TryGetValue("Match", out cdTime);
            cdTime.CurrCDTime = 0;

            mMatchTime = cdTime;
        }
        else
        {
            // On first use the timer is created with arguments 1 and 600. It is registered in both
            // the CDTimes dictionary and CDTimeList.
            mMatchTime = new GUIGlobal.CDTime(1, 600f);

            GUIGlobal.UIGlobal.CDTimes.Add("Match", mMatchTime);
            GUIGlobal.UIGlobal.CDTimeList.Add(mMatchTime);
        }

        GUIGlobal.UIGlobal.IsMatching = true;
        // This overrides the code that the clicked button set, using LastGameModel and
        // IsTeamMatch. The switch below therefore follows the actual match type.
        GetMatchMenuByMatchType();

        switch (mCurChooseMenu)
        {
            case 0:
            case 1:
                MatchInfoPos.SetActive(true);
                MatchInfoPos.transform.localPosition = new Vector3(450, -50, 0);
                MatchTable.SetActive(false);
                MatchButton.SetActive(false);
                break;

            case 2:
            case 3:
                MatchInfoPos.SetActive(true);
                MatchInfoPos.transform.localPosition = new Vector3(450, -50, 0);
                MatchTable.SetActive(false);
                MatchButton.SetActive(false);
                break;

            case 4:
                MatchInfoPos.SetActive(true);
                // The wait info is placed relative to the team button's parent: x is fixed at 145
                // and y is 130 lower. A parent at (0, 200) gives (145, 70).
                Vector3 move = TeamButton.transform.parent.localPosition;
                move.y = move.y - 130;
                move.x = 145;
                MatchInfoPos.transform.localPosition = move;

                GUIGlobal.UIMatchGlobal.UpdateTeamFriend();
                GUIGlobal.UIMatchGlobal.theMatchTeam.SetOutTeamActive(false);
                GUIGlobal.UIMatchGlobal.theMatchTeam.SetTeamButtonActive(false);
                GUIGlobal.UIMatchGlobal.theMatchTeam.SetStartButtonActive(false);
                GUIGlobal.UIMatchGlobal.theMatchTeam.CloseTeamMatch();
                TeamButton.SetActive(false);
                break;

            // Self-game matching needs no wait-panel layout here. Code 6 has no case and also
            // changes nothing.
            case 5:
                break;

            case 7:
                MatchInfoPos.SetActive(true);
                MatchInfoPos.transform.localPosition = new Vector3(450, -50, 0);
                ActivePanel.SetActive(false);
                MatchTable.SetActive(false);
                MatchButton.SetActive(false);
                break;

            case 8:
                MatchCount.enabled = false;
                MatchCountTitle.enabled = false;

                MatchInfoPos.SetActive(true);
                MatchInfoPos.transform.localPosition = new Vector3(450, -50, 0);
                // Rank matching replaces the caller's text with message 488 and hides the count
                // labels. UpdateMatchCount ignores code 8 for the same reason.
                type = GUIGlobal.UIGlobal.GetMessageStr(488);

                RankGameScene.SetActive(false);
                MatchTable.SetActive(false);
                MatchButton.SetActive(false);
                break;
        }

        GUIGlobal.UIGlobal.MatchingTime = 0f;
        MatchType.text = type;

        GUIGlobal.UIGlobal.theHallControl.ChangeSportsSprite(true);
        GUIGlobal.UIGlobal.theHallControl.OnClickSportsButton();
        GroundAnimation(true);

        // Cleared so that the next InsHallSports does not schedule AutoMatch again.
        GUIGlobal.UIGlobal.IsNeedMatchWait = false;
    }

    /// <summary>
    /// Maps the last game model to a menu code. A team match always gives 4. A model not listed
    /// leaves mCurChooseMenu unchanged, and codes 5 and 6 are never produced here.
    /// </summary>
    void GetMatchMenuByMatchType()
    {
        if (!GUIGlobal.UIGlobal.IsTeamMatch)
        {
            switch (GUIGlobal.UIGlobal.LastGameModel)
            {
                case GUIGlobal.MatchingType.PVE_3V3_Single:
                    mCurChooseMenu = 1;
                    break;
                case GUIGlobal.MatchingType.PVP_3V3_Single:
                    mCurChooseMenu = 0;
                    break;
                case GUIGlobal.MatchingType.PVE_5V5_Single:
                    mCurChooseMenu = 3;
                    break;
                case GUIGlobal.MatchingType.PVP_5V5_Single:
                    mCurChooseMenu = 2;
                    break;

                case GUIGlobal.MatchingType.Activity_Single:
                case GUIGlobal.MatchingType.Activity_Slaughter:
                case GUIGlobal.MatchingType.Activity_CloneFight:
                case GUIGlobal.MatchingType.Activity_UnLimiteFire:
                    mCurChooseMenu = 7;
                    break;

                case GUIGlobal.MatchingType.League_Single:
                    mCurChooseMenu = 8;
                    break;
            }
        }
        else
        {
            mCurChooseMenu = 4;
        }
    }

    /// <summary>
    /// Ignored in rank mode (8), because UpdateMatchInfo disabled the count labels there.
    /// </summary>
    public void UpdateMatchCount(string count)
    {
        if (mCurChooseMenu != 8)
            MatchCount.text = count;
    }

    /// <summary>
    /// Tears down the wait screen. It hides the background and wait info, clears IsMatching and
    /// restores the sports sprite. For a team match it re-enables the team controls. It then
    /// restores the match table and button, and finally resets the menu code to 0.
    /// </summary>
    public void CloseMatchScene()
    {
        GroundAnimation(false);
        MatchInfoPos.SetActive(false);

        GUIGlobal.UIGlobal.IsMatching = false;

        GUIGlobal.UIGlobal.theHallControl.ChangeSportsSprite(false);

        if (mCurChooseMenu == 4)
        {
            GUIGlobal.UIMatchGlobal.theMatchTeam.SetOutTeamActive(true);
            GUIGlobal.UIMatchGlobal.theMatchTeam.SetTeamButtonActive(true);
            GUIGlobal.UIMatchGlobal.theMatchTeam.SetStartButtonActive(true);
            GUIGlobal.UIMatchGlobal.theMatchTeam.CloseTeamMatch();
            GUIGlobal.UIGlobal.IsTeamMatch = false;
        }

        MatchTable.SetActive(true);
        MatchButton.SetActive(true);
        // Rotates the button back to -180. If the button was down, MatchPlayTween is also played
        // and the flag is cleared.
        TweenRotation.Begin(MatchButton, 0.2f, Quaternion.Euler(0f, 0f, -180));

        if(MatchButtonIsDown)
        {
            MatchPlayTween.Play(true);
            MatchButtonIsDown = false;
        }

        MatchButtonIsDown = false;

        TeamButton.SetActive(true);
        mCurChooseMenu = 0;
    }

    /// <summary>
    /// Plays the match tween and turns the button to 90 degrees, while leaving MatchButtonIsDown
    /// false.
    /// </summary>
    public void SetSportTween()
    {
        MatchPlayTween.Play(true);
        MatchButtonIsDown = false;
        TweenRotation.Begin(MatchButton, 0.2f, Quaternion.Euler(0f, 0f, 90f));
    }

    /// <summary>
    /// Passing false also runs the full CloseMatchScene teardown, which includes clearing
    /// IsMatching.
    /// </summary>
    public void SetTeamSceneActive(bool active)
    {
        GUIGlobal.UIMatchGlobal.SetTeamSceneValue(active);

        if (!active)
        {
            CloseMatchScene();
        }
    }

    /// <summary>
    /// Opens the guide sub-panel under the background and sets menu code 6. It shows the back
    /// button and hides the head. OnClickGroud case 6 and CloseGuiderScene reverse this.
    /// </summary>
    public void OnClickGulder(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300012);

        GroundAnimation(true);

        TeamScene.SetActive(false);
        SelfGameScene.SetActive(false);
        GuideScene.SetActive(true);
        mCurChooseMenu = 6;

        GUIGlobal.UIGlobal.theHallControl.SetBackButtonActive(true);
        GUIGlobal.UIGlobal.theHallControl.SetHeadActive(false);
    }

    /// <summary>
    /// Reverses OnClickGulder, but unlike OnClickGroud it leaves mCurChooseMenu at 6.
    /// </summary>
    public void CloseGuiderScene()
    {
        GuideScene.SetActive(false);
        GroundAnimation(false);

        Debug.Log("CloseGuiderScene");
        GUIGlobal.UIGlobal.theHallControl.SetBackButtonActive(false);
        GUIGlobal.UIGlobal.theHallControl.SetHeadActive(true);
    }

    /// <summary>
    /// Each guide button sets its GuiderProgress value and then asks GUIGlobal to start that guide.
    /// </summary>
    public void OnClickGuiderPrimary()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGuiderGlobal.Progress = GUIGlobal.GuiderProgress.GUIDER_FORCEN_ROOM;

        GUIGlobal.UIGlobal.GUIOnClickNewPlayerGuide();
    }

    public void OnClickMiddle()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGuiderGlobal.Progress = GUIGlobal.GuiderProgress.GUIDER_MIDDLE_FIGHT;

        GUIGlobal.UIGlobal.GUIOnClickMiddleGuider();
    }

    public void OnClickHard()
    {
        GUIGlobal.UIGuiderGlobal.Progress = GUIGlobal.GuiderProgress.GUIDER_ADVANCED_FIGHT;

        GUIGlobal.UIGlobal.PlaySE(300001);

        GUIGlobal.UIGlobal.GUIOnClickMorePlayerGuide();
    }

    /// <summary>
    /// Shows the activity panel in place of the match table and button. It writes the activity name
    /// and rebuilds the description list from scratch, skipping empty strings.
    /// </summary>
    public void UpdateActivePanel(string name, List<string> des)
    {
        ActivePanel.SetActive(true);
        MatchTable.SetActive(false);
        MatchButton.SetActive(false);

        Transform Pos = ActivePanel.transform.FindChild("ActivePos");
        Pos.FindChild("ActiveName").GetComponent<UILabel>().text = name;
        UITextList list = Pos.FindChild("ActiveDes").GetComponent<UITextList>();

        list.Clear();
        for (int i = 0; i < des.Count; i++)
        {
            if (des[i] != string.Empty)
            {
                list.Add(des[i]);
            }
        }
    }

    /// <summary>
    /// Starts Activity_Single matching. UpdateMatchInfo later maps this to menu code 7.
    /// </summary>
    public void OnClickActiveStart()
    {
        GUIGlobal.UIGlobal.GUIOnMatching(GUIGlobal.MatchingType.Activity_Single);
    }

    /// <summary>
    /// Closes the activity panel, restores the match table and button, and resets the menu code to
    /// 0.
    /// </summary>
    public void OnClickCancelActive()
    {
        ActivePanel.SetActive(false);
        mCurChooseMenu = 0;
        MatchTable.SetActive(true);
        MatchButton.SetActive(true);
    }

    /// <summary>
    /// Opens the rank time window first and then fills its Date and Time labels. The local named
    /// Time hides UnityEngine.Time inside this method.
    /// </summary>
    public void UpdateRankTimeMessage(string OpenWeek, string OpenTime)
    {
        RankMessage.OpenMessageWindow();

        UILabel Week = RankMessage.transform.FindChild("Date").GetComponent<UILabel>();
        UILabel Time = RankMessage.transform.FindChild("Time").GetComponent<UILabel>();

        Week.text = OpenWeek;
        Time.text = OpenTime;
    }

    public void OnClickConfirmRankTime()
    {
        RankMessage.CloseMessageWindow();
    }

    /// <summary>
    /// Chooses the rank sub-panel by league type. 0 hides the panel, 1 shows PaiWeiScene, 2 shows
    /// DingJiScene, and 3 or 4 show JinJiScene. Each of these fills its panel after showing it. Any
    /// other value leaves the panel as it was.
    /// </summary>
    void SetRankScene(byte type)
    {
        switch (type)
        {
            case 0:
                RankGameScene.SetActive(false);
                break;
            case 1:
                RankGameScene.SetActive(true);
                PaiWeiScene.SetActive(true);
                DingJiScene.SetActive(false);
                JinJiScene.SetActive(false);
                UpdatePaiWeiInfo();
                break;
            case 2:
                RankGameScene.SetActive(true);
                PaiWeiScene.SetActive(false);
                DingJiScene.SetActive(true);
                JinJiScene.SetActive(false);
                UpdateDinJiInfo();
                break;
            case 3:
            case 4:
                RankGameScene.SetActive(true);
                PaiWeiScene.SetActive(false);
                DingJiScene.SetActive(false);
                JinJiScene.SetActive(true);
                UpdateJinJiInfo();
                break;
        }
    }

    /// <summary>
    /// Fills ten result slots, found as children named "000Toggle" through "009Toggle". A result of
    /// 0 greys the slot and hides its mark, 1 shows "win" and 2 shows "lose". Entries beyond ten
    /// are not drawn but are still counted.
    /// </summary>
    void UpdateDinJiInfo()
    {
        UISprite BackBG = DingJiScene.transform.FindChild("Sprite").GetComponent<UISprite>();
        UISprite Icon = BackBG.transform.FindChild("Sprite").GetComponent<UISprite>();

        GameObject Resulut = DingJiScene.transform.FindChild("Result").gameObject;
        GameObject[] ResualutObj = new GameObject[10];
        UISprite[] ResultBack = new UISprite[10];
        UISprite[] ResultCheck = new UISprite[10];

        GameObject flagObj = DingJiScene.transform.FindChild("FlagEffect").gameObject;
        StainedMoveBehaviour stainedMove = flagObj.GetComponent<StainedMoveBehaviour>();

        for (int i = 0; i < 10; i++)
        {
            ResualutObj[i] = Resulut.transform.FindChild("00" + i.ToString() + "Toggle").gameObject;
            ResultCheck[i] = ResualutObj[i].transform.FindChild("Checkmark").GetComponent<UISprite>();
            ResultBack[i] = ResualutObj[i].transform.FindChild("Background").GetComponent<UISprite>();
        }

        int CurrCount = 0;

        for (int i = 0; i < GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count; i++)
        {
            if (i < ResualutObj.Length)
            {
                switch (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i])
                {
                    case 0:
                        ResultCheck[i].enabled = false;
                        ResultBack[i].IsGray = true;
                        break;
                    case 1:
                        ResultCheck[i].enabled = true;
                        ResultCheck[i].spriteName = "win";
                        ResultBack[i].IsGray = false;
                        break;
                    case 2:
                        ResultCheck[i].enabled = true;
                        ResultCheck[i].spriteName = "lose";
                        ResultBack[i].IsGray = false;
                        break;
                }
            }

            // CurrCount counts every non-zero result regardless of position. The flag therefore
            // lands on slot CurrCount-1, which assumes the played results come first in RankMatch.
            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i] > 0)
            {
                CurrCount++;
            }
        }

        // The flag appears only from two played results. For [1, 2, 0, …], CurrCount is 2, so the
        // flag sits 215 left of and 120 below slot 1 and moves down with "LoseF".
        if (CurrCount > 1)
        {
            flagObj.SetActive(true);
            Vector3 movePos = ResualutObj[CurrCount - 1].transform.localPosition;
            movePos.x -= 215;
            movePos.y -= 120;

            flagObj.transform.localPosition = movePos;

            UISprite Sprite = stainedMove.SpModel.GetComponent<UISprite>();

            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[CurrCount - 1] == 1)
            {
                stainedMove.MoveDirection = StainedMoveBehaviour.Directions.up;
                Sprite.spriteName = "WinF";
            }
            else if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[CurrCount - 1] == 2)
            {
                stainedMove.MoveDirection = StainedMoveBehaviour.Directions.down;
                Sprite.spriteName = "LoseF";
            }
        }
        else
        {
            flagObj.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the league icon, level icon and level text, and shows GloryCount out of 100. The float
    /// cast avoids integer division: 35 gives a slider of 0.35 and the label "35/100", where int
    /// division would give 0.
    /// </summary>
    void UpdatePaiWeiInfo()
    {
        UISprite BackBG = PaiWeiScene.transform.FindChild("Sprite").GetComponent<UISprite>();
        UISprite Icon = BackBG.transform.FindChild("Sprite").GetComponent<UISprite>();

        UILabel Part = PaiWeiScene.transform.FindChild("Part").GetComponent<UILabel>();
        UISlider Process = PaiWeiScene.transform.FindChild("Slider").GetComponent<UISlider>();
        UILabel WinRate = PaiWeiScene.transform.FindChild("WinRate").GetComponent<UILabel>();
        UILabel ProLabel = PaiWeiScene.transform.FindChild("Progress").GetComponent<UILabel>();

        GetRankIcon(BackBG, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League);
        GetRankLv(Icon, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv);
        Part.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv);
        Process.value = ((float)GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount) / 100;
        WinRate.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinRate;
        ProLabel.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount + "/100";
    }

    /// <summary>
    /// Fills the same header as UpdatePaiWeiInfo and then five result slots. Slots beyond
    /// RankMatch.Count are hidden. Only results 1 and 2 in shown slots raise CurrCount.
    /// </summary>
    void UpdateJinJiInfo()
    {
        UISprite BackBG = JinJiScene.transform.FindChild("Sprite").GetComponent<UISprite>();
        UISprite Icon = BackBG.transform.FindChild("Sprite").GetComponent<UISprite>();

        UILabel Part = JinJiScene.transform.FindChild("Part").GetComponent<UILabel>();
        UISlider Process = JinJiScene.transform.FindChild("Slider").GetComponent<UISlider>();
        UILabel WinRate = JinJiScene.transform.FindChild("WinRate").GetComponent<UILabel>();
        UILabel ProLabel = JinJiScene.transform.FindChild("Progress").GetComponent<UILabel>();

        GetRankIcon(BackBG, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League);
        GetRankLv(Icon, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv);
        Part.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv);
        Process.value = ((float)GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount) / 100;
        WinRate.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.WinRate;
        ProLabel.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount + "/100";

        GameObject Resulut = JinJiScene.transform.FindChild("Result").gameObject;
        GameObject[] ResualutObj = new GameObject[5];
        UISprite[] ResultBack = new UISprite[5];
        UISprite[] ResultCheck = new UISprite[5];

        GameObject flagObj = JinJiScene.transform.FindChild("FlagEffect").gameObject;
        StainedMoveBehaviour stainedMove = flagObj.GetComponent<StainedMoveBehaviour>();

        for (int i = 0; i < 5; i++)
        {
            ResualutObj[i] = Resulut.transform.FindChild("00" + i.ToString() + "Toggle").gameObject;
            ResultCheck[i] = ResualutObj[i].transform.FindChild("Checkmark").GetComponent<UISprite>();
            ResultBack[i] = ResualutObj[i].transform.FindChild("Background").GetComponent<UISprite>();
        }

        int CurrCount = 0;
        for (int i = 0; i < ResualutObj.Length; i++)
        {
            if (i >= GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count)
            {
                ResualutObj[i].SetActive(false);
            }
            else
            {
                ResualutObj[i].SetActive(true);
                switch (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i])
                {
                    case 0:
                        ResultCheck[i].enabled = false;
                        ResultBack[i].IsGray = true;
                        break;
                    case 1:
                        ResultCheck[i].enabled = true;
                        ResultCheck[i].spriteName = "win";
                        ResultBack[i].IsGray = false;
                        CurrCount++;
                        break;
                    case 2:
                        ResultCheck[i].enabled = true;
                        ResultCheck[i].spriteName = "lose";
                        ResultBack[i].IsGray = false;
                        CurrCount++;
                        break;
                }
            }
        }

        // Here one played result is enough to show the flag. For [1], it sits 150 below slot 0 and
        // moves up with "WinF".
        if (CurrCount >= 1)
        {
            flagObj.SetActive(true);
            Vector3 movePos = ResualutObj[CurrCount - 1].transform.localPosition;
            movePos.y -= 150;

            flagObj.transform.localPosition = movePos;


            UISprite Sprite = stainedMove.SpModel.GetComponent<UISprite>();

            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[CurrCount - 1] == 1)
            {
                stainedMove.MoveDirection = StainedMoveBehaviour.Directions.up;
                Sprite.spriteName = "WinF";
            }
            else if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[CurrCount - 1] == 2)
            {
                stainedMove.MoveDirection = StainedMoveBehaviour.Directions.down;
                Sprite.spriteName = "LoseF";
            }
        }
        else
        {
            flagObj.SetActive(false);
        }
    }

    /// <summary>
    /// League values 1–6 map to sprites "League1" to "League6". Any other value leaves the sprite
    /// unchanged.
    /// </summary>
    void GetRankIcon(UISprite sprite, byte Part)
    {
        switch (Part)
        {
            case 1:
                sprite.spriteName = "League1";
                break;
            case 2:
                sprite.spriteName = "League2";
                break;
            case 3:
                sprite.spriteName = "League3";
                break;
            case 4:
                sprite.spriteName = "League4";
                break;
            case 5:
                sprite.spriteName = "League5";
                break;
            case 6:
                sprite.spriteName = "League6";
                break;
        }
    }

    /// <summary>
    /// Levels 1–5 map to sprites "Lv1" to "Lv5" and take their colour from LeagueLvColor[lv-1]. Any
    /// other value leaves both the sprite and colour unchanged.
    /// </summary>
    void GetRankLv(UISprite sprite, byte lv)
    {
        switch (lv)
        {
            case 1:
                sprite.spriteName = "Lv1";
                sprite.color = (Color)GUIGlobal.UIColorGlobal.LeagueLvColor[0];
                break;
            case 2:
                sprite.spriteName = "Lv2";
                sprite.color = (Color)GUIGlobal.UIColorGlobal.LeagueLvColor[1];
                break;
            case 3:
                sprite.spriteName = "Lv3";
                sprite.color = (Color)GUIGlobal.UIColorGlobal.LeagueLvColor[2];
                break;
            case 4:
                sprite.spriteName = "Lv4";
                sprite.color = (Color)GUIGlobal.UIColorGlobal.LeagueLvColor[3];
                break;
            case 5:
                sprite.spriteName = "Lv5";
                sprite.color = (Color)GUIGlobal.UIColorGlobal.LeagueLvColor[4];
                break;
        }
    }

    /// <summary>
    /// Runs 0.2 seconds after OnEnable and tweens MatchButton and MatchTable over 0.1 seconds. Each
    /// pair of Begin calls on one object drives that object's single TweenPosition, so the later
    /// target is the one that takes effect: (420, 4) for the button and (65, 55) for the table.
    /// </summary>
    void SetMatchTableActive()
    {
        TweenPosition.Begin(MatchButton, 0.1f, new Vector3(420f, 5f, 0f));
        TweenPosition.Begin(MatchButton, 0.1f, new Vector3(420f, 4f, 0f));
        TweenPosition.Begin(MatchTable, 0.1f, new Vector3(65f, 56f, 0f));
        TweenPosition.Begin(MatchTable, 0.1f, new Vector3(65f, 55f, 0f));
    }

    /// <summary>
    /// Clears the global registration so that code checking theHallSports for null stops using this
    /// instance.
    /// </summary>
    void OnDestroy()
    {
        GUIGlobal.UIGlobal.theHallSports = null;
    }

    /// <summary>
    /// OnEnable runs before Start on the first activation, so SportMv can still be null here, which
    /// is why it is checked. SetMatchTableActive is scheduled by its string name.
    /// </summary>
    void OnEnable()
    {
        GUIGlobal.UIGlobal.PlaySE(300002);
        if (SportMv != null)
            SportMv.Play();
        Invoke("SetMatchTableActive", 0.2f);
    }

    void OnDisable()
    { }
}
