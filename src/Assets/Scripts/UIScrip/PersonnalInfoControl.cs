/*
 * Drives the hall's personal-info screen, a four-tab panel whose second tab shows the player's
 * profile, stats, league, per-map records, hall buffs, titles and avatar picker. Start looks up
 * every widget by scene name, builds clone pools from template rows, registers UpdateBuff with the
 * hall buff cache and picks the first tab. OnChangepanel swaps tabs and, for tab 1,
 * UpdatePlayerInfo refills everything from UIPlayerGlobal, then UpdateBuff and UpdateTitle. Click
 * handlers recover a row's index from the first three characters of its object name, so cloned
 * rows must keep that prefix. A first-win countdown re-arms itself once per second through Invoke
 * until the remaining time reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LogGUIData;
using GUIGlobal;
using HallControl = HallStart;

public class PersonnalInfoControl : MonoBehaviour {


    class CummonSkillDes
    {
        UILabel Name;
        UITextList Describe;
        UILabel Require;
        UILabel CD;
    }

    private const int ExpMaxX = 342;
    /// <summary>
    /// Buff ID given special handling: its row shows a live countdown instead of a static
    /// description.
    /// </summary>
    private const int FirstWinID = 65005;

    private int HerosCount;

    //left    
    private UISprite PlayerInfoHead;
    private GameObject PlayerInfoExp;
    private UILabel PlayerInfoNameLab;
    private UILabel PlayerInfoLevelLab;
    private UILabel PlayerInfoExpLab;
    private UILabel HelpKillLab;
    private UILabel KillHeroLab;
    private UILabel KillSoldierLab;
    public UILabel v3Strength;
    public UILabel v5Strength;
    public UILabel Mvp3v3Label;
    public UILabel Mvp5v5Label;

    public UILabel UIDLab;

    private UILabel LeagueName;
    private UISprite League;
    private UISprite LeagueLv;


    //物品BUFF
    private GameObject ThingsBuffModel;

    /// <summary>
    /// Pool of buff rows; index 0 is the scene template, the rest are clones made by InitBuffObj
    /// and reused across refreshes.
    /// </summary>
    private List<GameObject> ThingsBuffObjList = new List<GameObject>();
    /// <summary>
    /// Label of the first-win buff row, bound in UpdateBuff; stays null until that buff row has
    /// been drawn, which RestartInformation checks.
    /// </summary>
    private UILabel FirstWinTime;


    private CommonAlert BuffInfoPanelAlert;
    private UILabel BuffName;
    private UILabel BuffDes;
    private GameObject BuffMessage;
    /// <summary>
    /// Remaining first-win time; InvokeWinTime counts it down one second per tick.
    /// </summary>
    private TimeSpan TempTime;
    /// <summary>
    /// True while the buff popup shows the first-win buff, so each countdown tick also rewrites the
    /// popup description.
    /// </summary>
    private bool isCheckFirstTime = false;
    private UICache.HallBuff FirstWinBuff;

    //称号
    private GameObject TitleModel;
    /// <summary>
    /// Pool of title rows; index 0 is the template, grown by InitTitleObj to match
    /// UIPlayerGlobal.AllTitleList.
    /// </summary>
    private List<GameObject> TitleList = new List<GameObject>();

    private UILabel Mytitle;
    private int UsedTitleID;

    /// <summary>
    /// ID of the title most recently clicked; -1 before any click.
    /// </summary>
    private int ChooseTitleID = -1;
    public GameObject TitleLine;
    public GameObject TitleFm;
    public UISprite TitleIcon;

    //头像-人气
    private GameObject HeadModel;
    /// <summary>
    /// Exactly 12 avatar buttons once InitHeroHead has run; index i maps to face ID i + 1.
    /// </summary>
    private List<GameObject> HeroHeadList = new List<GameObject>();

    private GameObject HeroHeadPanel;

    /// <summary>
    /// Avatar face ID picked in the picker, 1-based; sent to the server only when the picker closes
    /// with a changed value.
    /// </summary>
    private int ChooseID;
    private GameObject HeadLight;

    //ID-军团
    private UIInput AmendInput;
    /// <summary>
    /// Holds the validated new nickname between the confirmation prompt and its answer in
    /// isComfirmChangeName.
    /// </summary>
    private string TempName;

    //头衔
    private UIScrollBar Titlebar;
    private GameObject AllTitlePanel;
    private GameObject Information;

    public UIPanel TitlePanel;

    //公会内容
    public UILabel GuildLab;
    public UILabel PosLab;

    //军团内容
    public UILabel OwnHeroLab;
    public UILabel OwnSkinLab;
    public UILabel LeagueCountLab;
    public UILabel LeagueWinRateLab;

    //特权情况
    public GameObject GuildLeadObj;
    public GameObject InviteTip;

    /// <summary>
    /// Index of the visible tab; -1 until the first OnChangepanel call in Start.
    /// </summary>
    private int NowChoosePanel = -1;

    /// <summary>
    /// CheckBox and InfoPanel are parallel: tab i's button and its content panel share index i.
    /// </summary>
    private GameObject[] CheckBox = new GameObject[4];
    private GameObject[] InfoPanel = new GameObject[4];
    /// <summary>
    /// Map-record rows with index 0 as template; MapName, MapFightNum, MapWinOdds and MapWinNum
    /// hold each row's labels at the same index.
    /// </summary>
    private List<GameObject> MapFightInfo = new List<GameObject>();

    private List<UILabel> MapName = new List<UILabel>();
    private List<UILabel> MapFightNum = new List<UILabel>();
    private List<UILabel> MapWinOdds = new List<UILabel>();
    private List<UILabel> MapWinNum = new List<UILabel>();

    private GameObject GradeBtn;


    void Start()
    {
        // The rating button is hidden in every area version except Malaysia.
        if (GameMain.shared.AreaVersion != GUIGlobal.VersionsID.Versions_Malaysia)
        {
            GradeBtn = GameObject.Find("GradeBtn");
            if (null != GradeBtn)
            {
                GradeBtn.SetActive(false);
            }
        }

        // Plain assignment, so this screen replaces any handler previously set on the buff cache;
        // OnDestroy clears it again.
        UICache.HallBuffCache.OnHallBuffsChanged = new UICache.NormalEventHandler(UpdateBuff);

        League = GameObject.Find("LeagueIcon").GetComponent<UISprite>();
        LeagueLv = GameObject.Find("LeagueNumIcon").GetComponent<UISprite>();
        LeagueName = GameObject.Find("LeagueName").GetComponent<UILabel>();

        //头像-人气
        HeadModel = GameObject.Find("000herohead");
        HeroHeadPanel = GameObject.Find("HeroHeadPanel");
        HeadLight = GameObject.Find("HeroHeadSele");

        //左侧个人信息
        PlayerInfoHead = GameObject.Find("PlayerInfoHead").GetComponent<UISprite>();
        PlayerInfoExp = GameObject.Find("PlayerInfoExp");
        PlayerInfoNameLab = GameObject.Find("PlayerInfoNameLab").GetComponent<UILabel>();
        PlayerInfoLevelLab = GameObject.Find("PlayerInfoLevelLab").GetComponent<UILabel>();
        PlayerInfoExpLab = GameObject.Find("PlayerInfoExpLab").GetComponent<UILabel>();
        HelpKillLab = GameObject.Find("HelpKillLab").GetComponent<UILabel>();
        KillHeroLab = GameObject.Find("KillHeroLab").GetComponent<UILabel>();
        KillSoldierLab = GameObject.Find("KillSoldierLab").GetComponent<UILabel>();

        //物品BUFF
        ThingsBuffModel = GameObject.Find("000BuffInfo");

        //BUFF介绍
        BuffInfoPanelAlert = GameObject.Find("BuffMessage").GetComponent<CommonAlert>();
        BuffDes = GameObject.Find("BuffDesInfo").GetComponent<UILabel>();
        BuffName = GameObject.Find("BuffName").GetComponent<UILabel>();
        BuffMessage = GameObject.Find("BuffMessage");

        TitleModel = GameObject.Find("000TitleInfo");
        // Template objects are added as element 0 of their pools so the pool loops can reuse them
        // as the first row.
        TitleList.Add(TitleModel);
        Mytitle = GameObject.Find("Mytitle").GetComponent<UILabel>();

        AmendInput = GameObject.Find("PlayerNameInput").GetComponent<UIInput>();

        //战斗力信息
        MapFightInfo.Clear();
        MapFightInfo.Add(GameObject.Find("00MapFightInfo"));

        Information = GameObject.Find("Information");
        AllTitlePanel = GameObject.Find("AllTitlePanel");

        for (int i = 0; i < CheckBox.Length; i++)
        {
            CheckBox[i] = GameObject.Find("PersonalCheckBox" + i);
        }
        InfoPanel[0] = GameObject.Find("VitalityScene");
        InfoPanel[1] = GameObject.Find("PersonalInfo");
        InfoPanel[2] = GameObject.Find("VideoPanel");
        InfoPanel[3] = GameObject.Find("SpreadPanel");


        Titlebar = GameObject.Find("Titlescrollbar").GetComponent<UIScrollBar>();

        // Requests map history and all title data; the UI is filled later when UpdatePlayerInfo
        // and UpdateTitle run.
        UIGlobal.GUIQueryMapHistory();
        UIPlayerGlobal.OnQueryAllTitleInfo();

        HeroHeadList.Add(HeadModel);

        UsedTitleID = UIAchievementGlobal.CurUseTitle;
        ChooseID = UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID;

        MapName.Clear();
        MapFightNum.Clear();
        MapWinOdds.Clear();
        MapWinNum.Clear();
        // Caches row 0's labels so UpdatePlayerInfo can write to them without another FindChild;
        // the template then stays hidden until a record fills it.
        MapName.Add(MapFightInfo[0].transform.FindChild("Fight_Type").GetComponent<UILabel>());
        MapFightNum.Add(MapFightInfo[0].transform.FindChild("Fight_Total").GetComponent<UILabel>());
        MapWinOdds.Add(MapFightInfo[0].transform.FindChild("Fight_WinRate").GetComponent<UILabel>());
        MapWinNum.Add(MapFightInfo[0].transform.FindChild("Fight_WinNum").GetComponent<UILabel>());
        MapFightInfo[0].SetActive(false);

        ThingsBuffObjList.Add(ThingsBuffModel);

        // Must follow HeroHeadList.Add(HeadModel) and the ChooseID read, since InitHeroHead clones
        // from index 1 and positions the highlight from ChooseID.
        InitHeroHead();

        BuffMessage.SetActive(false);

        PublicUI.SelfPanelclipRange(TitlePanel);
        HeroHeadPanel.SetActive(false);

        // Registers this instance globally so other code can reach the screen; OnDestroy resets it
        // to null.
        UIPlayerGlobal.thePersonnalInfoControl = this;
        gameObject.transform.localPosition = new Vector3(400, 0, 0);
        UIGlobal.theHallControl.SetAllSceneObjValue((int)HallControl.SceneObject.sPersonalInfo, gameObject);

        UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);

        AllTitlePanel.SetActive(false);

        UpdateUseTitle();

        UpdateTip();

        // While a tutorial is in progress the screen opens on tab 1 (player info) instead of tab
        // 0.
        if (UIGuiderGlobal.Progress != GuiderProgress.GUIDER_NONE)
        {
            OnChangepanel(1);
        }
        else
        {
            OnChangepanel(0);
        }


        // The invite tab (index 3) is hidden only when the area is not Malaysia,
        // SDKManager.NotThirdPlatform() is false and no invite code exists; otherwise it is shown.
        if (GameMain.gamemain.AreaVersion != GUIGlobal.VersionsID.Versions_Malaysia && !SDKManager.NotThirdPlatform() && string.IsNullOrEmpty(UIPlayerGlobal.InviteCode))
        {
            if (null != CheckBox[3])
            {
                CheckBox[3].SetActive(false);
            }
        }
        else
        {
            if (null != CheckBox[3])
            {
                CheckBox[3].SetActive(true);
            }
        }
    }

    void OnClickMyHead()
    {
        HeroHeadPanel.SetActive(true);

    }



    /// <summary>
    /// Shows the invite badge when an invite reward can be claimed, and lights the hall's notice
    /// marker when either vitality or invite has something pending.
    /// </summary>
    public void UpdateTip()
    {
        InviteTip.SetActive(UIPlayerGlobal.IsCanGetInvite);

        if (null != UIGlobal.theHallControl)
        {
            UIGlobal.theHallControl.SetPlayerInfoNoticeActive = UIPlayerGlobal.IsTipVitality || UIPlayerGlobal.IsCanGetInvite;
        }
    }
    /// <summary>
    /// 回到默认界面，为再次打开做准备
    /// </summary>
    public void RestartInformation()
    {
        // Returns from the title list to the main info view so the screen reopens in its default
        // state.
        if (AllTitlePanel.activeSelf)
        {
            AllTitlePanel.SetActive(false);
            Information.SetActive(true);
        }

        // Restarts the countdown only once UpdateBuff has bound the first-win label.
        if(null != FirstWinTime)
        {
            RefreshFirstWinTime(UICache.HallBuffCache.FirstWinSpan);
        }
         
    }
    /// <summary>
    /// Shows the first-win time and, while it is positive, schedules InvokeWinTime one second
    /// later, which subtracts a second and calls back here. Example: 00:00:02 displays, then
    /// 00:00:01, then 0 shows message 772 and stops scheduling. Cancelling any pending call first
    /// keeps several callers from running parallel countdowns that would tick faster than once per
    /// second.
    /// </summary>
    public void RefreshFirstWinTime(TimeSpan WinTime)
    {
        TempTime = WinTime;
        string TimeStr;
        if (WinTime.TotalSeconds > 0)
        {
            TimeStr = WinTime.ToString();
            if (IsInvoking("InvokeWinTime"))
            {
                // 被调用函数正在被调用，先取消，再重新Invoke
                CancelInvoke("InvokeWinTime");
            }
            Invoke("InvokeWinTime", 1);
        }
        else
        {
            TimeStr = UIGlobal.GetMessageStr(772);
        }

        if (TimeStr != null)
        {
            FirstWinTime.text = TimeStr;
        }

        // Keeps the open popup's description in step with the countdown by appending the time
        // after the buff text.
        if (isCheckFirstTime && null != FirstWinBuff)
        {
            BuffDes.text = FirstWinBuff.BuffInfo.Describe + "\n\n" + TimeStr;
        }
    }
    public void InvokeWinTime()
    {
        TempTime = TimeSpan.FromSeconds(TempTime.TotalSeconds - 1);
        RefreshFirstWinTime(TempTime);
    }


    /// <summary>
    /// Closing the picker commits the selection; an unchanged face ID sends nothing.
    /// </summary>
    void OnClickCloseHead()
    {
        HeroHeadPanel.SetActive(false);
        if (ChooseID == UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID)
        {
            return;
        }
        UIGlobal.GUIOnChangePlayerHead(ChooseID);

    }

    /// <summary>
    /// 点击切换选项卡
    /// </summary>
    /// <param name="theCheckBox"></param>
    void OnClickCheckBox(GameObject theCheckBox)
    {
        UIGlobal.PlaySE(GameSoundIndex.button_tab);
        // The tab index is the last character of the checkbox name, e.g. "PersonalCheckBox2" opens
        // tab 2; this works only for single-digit indices.
        OnChangepanel(int.Parse(theCheckBox.name[theCheckBox.name.Length - 1].ToString()));
    }

    /// <summary>
    /// Resizes the buff pool to count rows: extra rows are hidden, missing rows are cloned from the
    /// template under the same parent and scale. Hidden rows are kept, so a later larger count
    /// skips cloning; UpdateBuff reactivates them.
    /// </summary>
    void InitBuffObj(int count)
    {
        if (count < ThingsBuffObjList.Count)
        {
            for (int i = count; i < ThingsBuffObjList.Count; i++)
            {
                ThingsBuffObjList[i].SetActive(false);
            }
        }
        else if (count > ThingsBuffObjList.Count)
        {
            for (int i = ThingsBuffObjList.Count; i < count; i++)
            {
                GameObject buff  = (GameObject)UnityEngine.Object.Instantiate(ThingsBuffModel, ThingsBuffModel.transform.position, Quaternion.identity);
                buff.transform.parent = ThingsBuffModel.transform.parent;
                buff.transform.localScale = ThingsBuffModel.transform.localScale;
                buff.name = UIGlobal.GetGameObjName("BuffInfo", i, count); ;
                buff.SetActive(true);
                ThingsBuffObjList.Add(buff);
            }
            UIGlobal.ToGride(ThingsBuffModel);
        }
    }

    void InitHeroHead()
    {

        // Tops the avatar pool up to 12 buttons; starting from the current count makes a repeated
        // call add nothing.
        for (int i = HeroHeadList.Count; i < 12; i++)
        {
            GameObject HeroObj = (GameObject)UnityEngine.Object.Instantiate(HeadModel, HeadModel.transform.position, Quaternion.identity);
            HeroObj.transform.parent = HeadModel.transform.parent;
            HeroObj.transform.localScale = HeadModel.transform.localScale;
            HeroObj.name = UIGlobal.GetGameObjName("herohead", i, 12);
            HeroObj.SetActive(true);
            HeroHeadList.Add(HeroObj);
        }
        UpdateHeroHead();
    }

    void UpdateHeroHead()
    {
        for (int i = 0; i < 12; i++)
        {
            // Each button's sprite comes from UILoginGlobal.PlayersHead at the same index.
            HeroHeadList[i].transform.FindChild("Head").GetComponent<UISprite>().spriteName = "PlayerHead_" + UILoginGlobal.PlayersHead[i];
        }
        // The highlight sits on the button for the current face ID; ChooseID 1 means
        // HeroHeadList[0].
        HeadLight.transform.localPosition = HeroHeadList[ChooseID - 1].transform.localPosition;
        UIGlobal.ToGride(HeadModel);
    }

    /// <summary>
    /// Same grow-or-hide resizing as InitBuffObj, sized to the full title list so each title has
    /// one row.
    /// </summary>
    void InitTitleObj()
    {
        if (UIPlayerGlobal.AllTitleList.Count < TitleList.Count)
        {
            for (int i = UIPlayerGlobal.AllTitleList.Count; i < TitleList.Count; i++)
            {
                TitleList[i].SetActive(false);
            }
        }
        else if (UIPlayerGlobal.AllTitleList.Count > TitleList.Count)
        {
            for (int i = TitleList.Count; i < UIPlayerGlobal.AllTitleList.Count; i++)
            {
                GameObject Title = (GameObject)UnityEngine.Object.Instantiate(TitleModel, TitleModel.transform.position, Quaternion.identity);
                Title.transform.parent = TitleModel.transform.parent;
                Title.transform.localScale = TitleModel.transform.localScale;
                Title.name = UIGlobal.GetGameObjName("TitleInfo", i, UIPlayerGlobal.AllTitleList.Count); ;
                Title.SetActive(true);
                TitleList.Add(Title);
            }
            UIGlobal.ToGride(TitleModel);
        }
    }

    void OnClickBuffItem(GameObject obj)
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        int id = 0;
        // Row names start with a three-digit index into UIPlayerGlobal.UIBuffs, e.g. "002..."
        // selects entry 2.
        if (int.TryParse(obj.name.Substring(0, 3), out id))
        {
            UICache.HallItem imageItem = null;
            if(id < UIPlayerGlobal.UIBuffs.Length)
            {
                imageItem = UICache.HallItemsCache.FindHallItem((ushort)UIPlayerGlobal.UIBuffs[id].ID);
            }

            if (imageItem != null)
            {
                // Builds a throwaway HallBuff only to read its name, description and EndDescribe
                // for the popup text.
                UICache.HallBuff hallBuff = new UICache.HallBuff();
                hallBuff.BuffInfo = imageItem.Item as UICache.HallConsum;
                BuffName.text = hallBuff.BuffInfo.Name;
                BuffDes.text = hallBuff.BuffInfo.Describe + hallBuff.EndDescribe;
                BuffInfoPanelAlert.OpenMessageWindow();
            }

            // Marks whether the popup shows the first-win buff so RefreshFirstWinTime keeps
            // rewriting its description each second.
            if (UIPlayerGlobal.UIBuffs[id].ID == FirstWinID)
            {
                isCheckFirstTime = true;
                RefreshFirstWinTime(UICache.HallBuffCache.FirstWinSpan);
            }
            else
            {
                isCheckFirstTime = false;
            }
        }
    }
    void OnClickHeadButton(GameObject send)
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        // Converts the zero-based row prefix into a 1-based face ID: "003..." becomes 4.
        this.ChooseID = (byte)(int.Parse(send.name.Substring(0, 3)) + 1);
        HeadLight.transform.localPosition = HeroHeadList[this.ChooseID - 1].transform.localPosition;
        // Previews the new avatar immediately; the server is told only in OnClickCloseHead.
        PlayerInfoHead.spriteName = "PlayerHead_" + UILoginGlobal.PlayersHead[this.ChooseID - 1];
    }
    void OnClickName()
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        UIGlobal.GameShowCommonInputWindow(string.Empty, UIGlobal.GetMessageStr(1033), OnClickSendNewName);
    }
    /// <summary>
    /// Line breaks are turned into spaces, then checks run in order: a rename card must be owned,
    /// the name must be non-empty and differ from the current one, must not hold both '[' and ']',
    /// and must pass the 3–18 length check. Each failure shows a message and restores the input to
    /// the current nickname. A valid name is stored in TempName and a confirmation prompt is shown.
    /// </summary>
    void OnClickSendNewName(string NameStr)
    {
        NameStr = NameStr.Replace('\n', ' ');
        NameStr = NameStr.Replace('\r', ' ');
        if (UICache.HallConsumBagCache.NameCardCount <= 0)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(537), isGotoBuyChangeName);
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
            return;
        }
        if (NameStr == string.Empty || NameStr == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1033), null);
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
            return;
        }
        if (NameStr.Contains("[") && NameStr.Contains("]"))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(14), null);
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
            return;
        }
        if (!CheckString.CheckStringLength(3, 18, NameStr))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(13), null);
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
            return;
        }
        TempName = NameStr;
        UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, string.Format(UIGlobal.GetMessageStr(211), NameStr), isComfirmChangeName);
    }
    private void isComfirmChangeName(bool change)
    {
        // On confirm the name is sent and tab 1 is reselected to refresh the info panel; on cancel
        // the input reverts.
        if (change)
        {
            AmendInput.value = TempName;
            UIGlobal.GUIOnClickSendNewName(TempName);
            OnChangepanel(1);
        }
        else
        {
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
        }
    }
    void OnClickUseTitle(GameObject obj)
    {
        int id;
        if (int.TryParse(obj.name.Substring(0, 3), out id))
        {
            UIGlobal.PlaySE(GameSoundIndex.button_choose);
            ChooseTitleID = UIPlayerGlobal.AllTitleList[id].ID;
            // Clicking a title not yet owned records the choice but sends nothing.
            if (UIPlayerGlobal.OwnTitleIDList.Contains(ChooseTitleID))
            {
                UIAchievementGlobal.GUIOnUseTitle((byte)ChooseTitleID);
                // Updates the selection marks at once rather than waiting for the server reply.
                showUsedTitleState(ChooseTitleID);
            }
        }
    }

    /// <summary>
    /// Turns on the "Select" mark only on the row whose title ID matches UseTitleID, so at most one
    /// row per matching ID is marked; relies on TitleList having at least AllTitleList.Count rows.
    /// </summary>
    public void showUsedTitleState(int UseTitleID)
    {
        for (int i = 0; i < UIPlayerGlobal.AllTitleList.Count; i++)
        {
            GameObject NameObject = TitleList[i].transform.FindChild("Select").gameObject;
            if (null != NameObject)
            {
                if (UIPlayerGlobal.AllTitleList[i].ID == UseTitleID)
                {
                    NameObject.SetActive(true);
                }
                else
                {
                    NameObject.SetActive(false);
                }
            }
        }
    }

    void OnClickBackInTitle()
    {
        UIGlobal.PlaySE(GameSoundIndex.button_cancel);
        AllTitlePanel.SetActive(false);
        Information.SetActive(true);

        // Resets the title scroll to the top so the list reopens at its start.
        Titlebar.value = 0;
    }
    void OnClickTitle()
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        AllTitlePanel.SetActive(true);
        showUsedTitleState(UIAchievementGlobal.CurUseTitle);
        Information.SetActive(false);
    }
    void OnClickGrade()
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        Application.OpenURL(SDKManager.GetCIBStoreUrl());
        UIGlobal.OnGradeGame();
    }
    void OnConfirmtheBuff()
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        BuffInfoPanelAlert.CloseMessageWindow();

        if (isCheckFirstTime)
        {
            isCheckFirstTime = false;
        }
    }

    /// <summary>
    /// A title ID above zero shows the title text from Game.DBATitle and an icon whose sprite name
    /// is the ID itself; zero or less shows message 1031 with the underline and no icon.
    /// </summary>
    public void UpdateUseTitle()
    {
        UsedTitleID = UIAchievementGlobal.CurUseTitle;
        if (UsedTitleID > 0)
        {
            Mytitle.text = Game.DBATitle.FindItem((ushort)UsedTitleID).Title;
            TitleIcon.enabled = true;
            TitleIcon.spriteName = UsedTitleID.ToString();
            TitleLine.SetActive(false);
            TitleFm.SetActive(true);
        }
        else
        {
            Mytitle.text = UIGlobal.GetMessageStr(1031);
            TitleIcon.enabled = false;
            TitleLine.SetActive(true);
            TitleFm.SetActive(false);
        }
    }

    /// <summary>
    /// Owned titles are drawn white, others gray with a grayed icon; rows are matched to
    /// AllTitleList by index after InitTitleObj sizes the pool.
    /// </summary>
    public void UpdateTitle()
    {
        InitTitleObj();
        bool isGet;
        for (int i = 0; i < UIPlayerGlobal.AllTitleList.Count; i++)
        {

            if (TitleList[i].activeSelf)
            {
                TitleList[i].SetActive(true);
            }

            isGet = UIPlayerGlobal.OwnTitleIDList.Contains(UIPlayerGlobal.AllTitleList[i].ID);

            UISprite BGI = TitleList[i].transform.FindChild("TitleSp").GetComponent<UISprite>();
            UILabel TitleNameLab = TitleList[i].transform.FindChild("TitleName").GetComponent<UILabel>();
            if (BGI != null)
            {
                BGI.spriteName = UIPlayerGlobal.AllTitleList[i].ID.ToString();
                if (isGet)
                {
                    BGI.color = UIColorGlobal.WhiteColor;
                }
                else
                {
                    BGI.color = UIColorGlobal.GrayColor;
                }
            }
            if (TitleNameLab != null)
            {
                TitleNameLab.text = UIPlayerGlobal.AllTitleList[i].TitleName;
                if (isGet)
                {
                    TitleNameLab.color = UIColorGlobal.WhiteColor;
                }
                else
                {
                    TitleNameLab.color = UIColorGlobal.GrayColor;
                }
            }
            TitleList[i].transform.FindChild("TitleCondition").GetComponent<UILabel>().text = UIPlayerGlobal.AllTitleList[i].AchievementMinute;

            TitleList[i].transform.FindChild("TitleIcon").GetComponent<UISprite>().IsGray = (!isGet);
        }
        ToGrid(TitleList[0]);
    }

    /// <summary>
    /// 点击购买Buff物品
    /// </summary>
    /// <param name="send"></param>
    public void OnClickGotoBuyBuff(GameObject send)
    {
        UIGlobal.PlaySE(GameSoundIndex.button_choose);
        int id;
        // The button sits inside a buff row, so the index prefix is read from the parent's name.
        if (int.TryParse(send.transform.parent.name.Substring(0, 3), out id))
        {
            if (UIPlayerGlobal.UIBuffs[id].ID == 65006)//VIP卡
            {
                UIGlobal.GUIGotoShop(5, 1);
            }
            else
            {
                UIGlobal.GUIGotoShop(1, 0);
            }
            
        }
    }

    

    /// <summary>
    /// 更新所有BUFF信息
    /// </summary>
    public void UpdateBuff()
    {
        // First pass: for each UI buff slot, marks it owned when any active hall buff has the same
        // ID, copies that buff's end text, and records the first-win buff along the way.
        List<UICache.HallBuff> hallBuffs = UICache.HallBuffCache.HallBuffs;

        InitBuffObj(UIPlayerGlobal.UIBuffs.Length);

        for (int j = 0; j < UIPlayerGlobal.UIBuffs.Length; j++)
        {
            UIPlayerGlobal.UIBuffs[j].isGet = false;

            for (int i = 0; i < hallBuffs.Count; i++)
            {
                if (hallBuffs[i].BuffInfo.ID == FirstWinID)
                {
                    FirstWinBuff = hallBuffs[i];
                }
                if (hallBuffs[i].BuffInfo.ID == UIPlayerGlobal.UIBuffs[j].ID)
                {
                    UIPlayerGlobal.UIBuffs[j].isGet = true;
                    UIPlayerGlobal.UIBuffs[j].Des = hallBuffs[i].EndDescribe;
                }
            }
        }

        for (int i = 0; i < UIPlayerGlobal.UIBuffs.Length; i++)
        {
            // At player level 30 the rows with IDs 65001 and 65002 are hidden and skipped.
            if(UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel == 30)
            {
                if (UIPlayerGlobal.UIBuffs[i].ID == 65001 || UIPlayerGlobal.UIBuffs[i].ID == 65002)
                {
                    ThingsBuffObjList[i].SetActive(false);
                    continue;
                }
            }
            if (ThingsBuffObjList[i].activeSelf == false)
            {
                ThingsBuffObjList[i].SetActive(true);
            }

            UISprite BGIcon = ThingsBuffObjList[i].transform.FindChild("BuffIcon").GetComponent<UISprite>();
            UILabel BuffInfo = ThingsBuffObjList[i].transform.FindChild("BuffInfo").GetComponent<UILabel>();
            GameObject GetBtn = ThingsBuffObjList[i].transform.FindChild("GetBtn").gameObject;

            // The first-win row gets a live countdown; its label is kept in FirstWinTime for later
            // ticks.
            if (UIPlayerGlobal.UIBuffs[i].ID == FirstWinID)
            {
                FirstWinTime = BuffInfo;
                RefreshFirstWinTime(UICache.HallBuffCache.FirstWinSpan);
            }
            else
            {
                BuffInfo.text = UIPlayerGlobal.UIBuffs[i].Des;
            }

            // The get button appears only for buffs the player does not own.
            if (UIPlayerGlobal.UIBuffs[i].isGet)
            {
                GetBtn.SetActive(false);
            }
            else
            {
                GetBtn.SetActive(true);
            }

            if (BGIcon != null)
            {
                // Buff icons use the buff ID as sprite name.
                BGIcon.spriteName = UIPlayerGlobal.UIBuffs[i].ID.ToString();
            }
        }
        // Repositions the grid after rows were shown or hidden so no gaps remain.
        ToGrid(ThingsBuffModel);
    }

    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="TheNum"></param>
    public void OnChangepanel(int TheNum)
    {
        // Selects tab TheNum with scale tween, white label and visible panel; all other tabs
        // shrink, turn gray and hide. A value outside 0–3 hides every panel.
        for (int i = 0; i < CheckBox.Length; i++)
        {
            if (i == TheNum)
            {
                TweenScale.Begin(CheckBox[i].gameObject, 0.2f, UIColorGlobal.SeleScale);
                CheckBox[i].GetComponent<UILabel>().color = UIColorGlobal.WhiteColor;
                InfoPanel[i].SetActive(true);
            }
            else
            {
                InfoPanel[i].SetActive(false);
                TweenScale.Begin(CheckBox[i].gameObject, 0.2f, UIColorGlobal.UnSeleScale);
                CheckBox[i].GetComponent<UILabel>().color = UIColorGlobal.GrayColor;
            }

            if (CheckBox[i].GetComponent<TweenScale>() != null)
            {
                // Setting updateTable on each tween is part of every tab switch.
                CheckBox[i].GetComponent<TweenScale>().updateTable = true;
            }
        }

        NowChoosePanel = TheNum;
        UpdatePersonalInfoPanel();
    }

    /// <summary>
    /// 更新个人信息面板
    /// </summary>
    public void UpdatePersonalInfoPanel()
    {
        // Only tab 1 (player info) and tab 2 (recorded videos) need a refresh; tabs 0 and 3 do
        // nothing here.
        switch (NowChoosePanel)
        {
            case 1:
                UpdatePlayerInfo();
                break;
            case 2:
                GameRecorder.RefreshVideoList();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 更新玩家信息
    /// </summary>
    public void UpdatePlayerInfo()
    {
        if (UIPlayerGlobal.TheHallPersonalInfo != null)
        {
            // Guild name and post come from the guild and personal data; the guild-leader marker
            // shows only for the CM post.
            GuildLab.text = UIGuildGlobal.TheFactionInfo.TheFactionData.FactionName;
            if (UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM)
            {
                GuildLeadObj.SetActive(true);
            }
            else
            {
                GuildLeadObj.SetActive(false);
            }

            PosLab.text = UIGuildGlobal.GetPostString((byte)UIPlayerGlobal.TheHallPersonalInfo.FactionPost);

            OwnHeroLab.text = UIPlayerGlobal.TheOwnHeroList.Count.ToString();
            OwnSkinLab.text = UIPlayerGlobal.TheOwnHeroSkin.ToString();


            // Total league games are wins plus losses, e.g. 12 wins and 8 losses shows 20.
            LeagueCountLab.text = (UIPlayerGlobal.TheHallPersonalInfo.League.WinCount + UIPlayerGlobal.TheHallPersonalInfo.League.LoseCount).ToString();
            LeagueWinRateLab.text = UIPlayerGlobal.TheHallPersonalInfo.League.WinRate.ToString();

            // All map rows are hidden first so rows beyond the current record count stay hidden.
            for (int i = 0; i < MapFightInfo.Count; i++)
            {
                MapFightInfo[i].SetActive(false);
            }


            PlayerInfoHead.spriteName = "PlayerHead_" + UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID;
            PlayerInfoLevelLab.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel.ToString() + string.Empty;
            PlayerInfoNameLab.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;

            
            
            LeagueName.text = UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
            // Leagues 1–5 show both league and level sprites, league 6 sets the league sprite and
            // hides the level, and any other value hides both.
            if (UIPlayerGlobal.TheHallPersonalInfo.League.League >= 1 && UIPlayerGlobal.TheHallPersonalInfo.League.League < 6)
            {
                League.enabled = true;
                LeagueLv.enabled = true;
                League.spriteName = "League" + UIPlayerGlobal.TheHallPersonalInfo.League.League;
                LeagueLv.spriteName = "Lv" + UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
            }
            else if (UIPlayerGlobal.TheHallPersonalInfo.League.League == 6)
            {
                League.spriteName = "League" + UIPlayerGlobal.TheHallPersonalInfo.League.League;
                LeagueLv.enabled = false;
            }
            else
            {
                League.enabled = false;
                LeagueLv.enabled = false;
            }

            // The bar's x-scale is experience over the level maximum, e.g. 150/600 gives 0.25 and
            // "150/600". Zero experience collapses and hides the bar; a maximum of zero or less
            // means the level cap, drawn as a full bar with "MAX".
            if (UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp > 0)
            {
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerExp == 0)
                {
                    PlayerInfoExp.transform.localScale = new Vector3(0.001f, 1, 1);
                    PlayerInfoExp.SetActive(false);
                }
                else
                {
                    PlayerInfoExp.transform.localScale = new Vector3(UIPlayerGlobal.TheHallPersonalInfo.PlayerExp / (float)UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp, 1, 1);
                    PlayerInfoExp.SetActive(true);
                }
                PlayerInfoExpLab.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerExp + "/" + UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp;
            }
            else
            {
                PlayerInfoExp.transform.localScale = new Vector3(1, 1, 1);
                PlayerInfoExpLab.text = "MAX";
            }
            KillHeroLab.text = UIPlayerGlobal.TheHallPersonalInfo.TotalKill + string.Empty;
            HelpKillLab.text = UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill + string.Empty;
            KillSoldierLab.text = UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier + string.Empty;

            v3Strength.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity3v3 + string.Empty;
            v5Strength.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity5v5 + string.Empty;

            Mvp3v3Label.text = UIPlayerGlobal.TheHallPersonalInfo.MVPScore3v3 + string.Empty;
            Mvp5v5Label.text = UIPlayerGlobal.TheHallPersonalInfo.MVPScore5v5 + string.Empty;

            UIDLab.text = UIPlayerGlobal.TheHallPersonalInfo.UserID;

            // Clones row 0 until there is one row per map record, naming clones with a two-digit
            // prefix ("05MapFightInfo", "12MapFightInfo") and caching their labels in the parallel
            // lists.
            if (MapFightInfo.Count < UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Count)
            {
                for (int i = MapFightInfo.Count; i < UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Count; i++)
                {
                    MapFightInfo.Add((GameObject)UnityEngine.Object.Instantiate(MapFightInfo[0], MapFightInfo[0].transform.position, Quaternion.identity));
                    if (i < 10)
                    {
                        MapFightInfo[i].name = "0" + i + "MapFightInfo";
                    }
                    else
                    {
                        MapFightInfo[i].name = i + "MapFightInfo";
                    }
                    MapFightInfo[i].transform.parent = MapFightInfo[0].transform.parent;
                    MapFightInfo[i].transform.localScale = MapFightInfo[0].transform.localScale;
                    MapName.Add(MapFightInfo[i].transform.FindChild("Fight_Type").GetComponent<UILabel>());
                    MapFightNum.Add(MapFightInfo[i].transform.FindChild("Fight_Total").GetComponent<UILabel>());
                    MapWinOdds.Add(MapFightInfo[i].transform.FindChild("Fight_WinRate").GetComponent<UILabel>());
                    MapWinNum.Add(MapFightInfo[i].transform.FindChild("Fight_WinNum").GetComponent<UILabel>());
                }
            }


            for (int i = 0; i < UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Count; i++)
            {
                MapName[i].text = UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].MapName;
                MapFightNum[i].text = UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].FightNum + string.Empty;
                // Win rate uses integer division and so truncates: 7 wins in 9 fights gives 700 /
                // 9 = 77%. Zero fights shows 0% to avoid dividing by zero.
                if (UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].FightNum == 0)
                {
                    MapWinOdds[i].text = 0 + "%";
                }
                else
                {
                    MapWinOdds[i].text = UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].WinNum * 100 / UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].FightNum + "%";
                }
                MapWinNum[i].text = UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo[i].WinNum + string.Empty;
                MapFightInfo[i].SetActive(true);
            }
            ToGrid(MapFightInfo[0]);

        }

        // Buffs and titles are refreshed even when the personal info is null.
        UpdateBuff();

        UpdateTitle();
    }



    private void isGotoBuyChangeName(bool isbuy)
    {
        // Accepting opens the shop's money page; declining restores the nickname field.
        if (isbuy)
        {
            UIGlobal.GUIGotoShop(1, 0);//跳转金钱
        }
        else
        {
            AmendInput.value = UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
        }
    }


    void Update()
    {
    }

    /// <summary>
    /// 刷新对应gameobject的gride
    /// </summary>
    void ToGrid(GameObject TheGridSon)
    {
        TheGridSon.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    void OnDestroy()
    {
        UIPlayerGlobal.thePersonnalInfoControl = null;
        // Delegates compare by target and method, so this clears the cache's callback only if it
        // still points at this instance's UpdateBuff, leaving a handler set by another screen in
        // place.
        if (UICache.HallBuffCache.OnHallBuffsChanged == new UICache.NormalEventHandler(UpdateBuff))
        {
            UICache.HallBuffCache.OnHallBuffsChanged = null;
        }
    }

    /// <summary>
    /// OnEnable also runs before Start on the first activation, when the template and map rows are
    /// not yet found, hence the null and count checks before repositioning grids.
    /// </summary>
    void OnEnable()
    {
        UIGlobal.PlaySE(GameSoundIndex.cup_open);
        if(null != ThingsBuffModel)
        {
            ToGrid(ThingsBuffModel);
        }
        if(MapFightInfo.Count > 0)
        {
            ToGrid(MapFightInfo[0]);
        }
        
    }

}
