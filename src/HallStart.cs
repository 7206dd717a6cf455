/*
 * Runs the hall menu. Start looks up sixteen menu toggles by their three-digit name prefixes,
 * finds their notice badges and top bars, and points every toggle's click at OnClickHallMenu. It
 * then calls InsHallStart, which sets up badges, guide steps, the ad panel and the first-win
 * countdown. A click turns the sender's name prefix into ClickID and restyles the toggles.
 * HallNemuFunction then slides the previous sub-screen out and either tweens the registered screen
 * in or calls a global loader when its slot is still null. ClickID, LastActiveID and the
 * OpenSceneAgoId history are shared by every navigation path, and Start must run before any other
 * member because it fills the object fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

public class HallStart : MonoBehaviour
{

    /// <summary>
    /// History of earlier ClickIDs. OnClickHallMenu clears it and pushes the previous ClickID,
    /// leaving one entry. MoveInScene pushes without clearing, and MoveOutScene pops the last
    /// entry, so MoveOutScene needs at least one entry.
    /// </summary>
    public List<int> OpenSceneAgoId = new List<int>();

    /// <summary>
    /// Hides the money bar by scaling it to zero rather than deactivating it, so the object and its
    /// children stay active while invisible.
    /// </summary>
    public void SetMoneyActive(bool active)
    {
        if (active == true)
        {
            Money.transform.localScale = UIGlobal.VectorOne;
        }
        else
        {
            Money.transform.localScale = UIGlobal.VectorZero;
        }
    }

    /// <summary>
    /// Write-only switch for the notice badge on the head button, the toggle at index 9.
    /// </summary>
    public bool SetPlayerInfoNoticeActive
    {
        set
        {
            PlayerInfoMessage.SetActive(value);
        }
    }

    public bool SetTopRightActive
    {
        set
        {
            TopRight.SetActive(value);
        }
    }

    /// <summary>
    /// TopLeftFm is the "Top" child under HallTopLeft/TopLeftPanel. Several menu cases hide it, and
    /// HallNemuFunction turns it back on before each switch.
    /// </summary>
    public bool SetTopFmActive
    {
        set
        {
            TopLeftFm.SetActive(value);
        }
    }

    private GameObject BackButton;
    /// <summary>
    /// Index i holds the toggle named with prefix i (for example "012Toggle" for 12), so an index
    /// is also the ClickID that button produces.
    /// </summary>
    private UIToggle[] AllToggle = new UIToggle[16];
    private UILabel[] AllToggleLabel = new UILabel[16];
    /// <summary>
    /// ClickID of the screen shown last. HallNemuFunction slides AllHallScene[LastActiveID] out
    /// first and sets this to the new ClickID at its very end.
    /// </summary>
    private int LastActiveID = 0;
    /// <summary>
    /// Seventeen slots, so ClickID 16 has a screen slot even though there are only sixteen toggles.
    /// Slots stay null until SetAllSceneObjValue registers a screen, and a null slot makes
    /// HallNemuFunction call the loader instead of tweening.
    /// </summary>
    private GameObject[] AllHallScene = new GameObject[17];
    private GameObject Money;

    //Message
    private GameObject MailMessage;
    private GameObject FriendMessag;
    private GameObject ShopMessage;
    private GameObject AbilityMessage;
    private GameObject PlayerInfoMessage;
    private UISprite PlayerHead;
    private GameObject RewardMessage;
    private GameObject BagMessage;
    private GameObject GuildChatMessage;
    private GameObject GuildApplyNotice;
    private GameObject LeftMenuFm;


    private GameObject AdPanel;
    /// <summary>
    /// Set only by IsOpenAd when the ad panel is shown, and read by OnClickAd.
    /// </summary>
    private string AdURL = string.Empty;

    private GameObject FreeHeroPanel;
    private UISprite FreeHeroTitle;


    private UILabel ShortCutChatInfo;
    private UILabel FirstWinCountDown;
    private UILabel ShopString;

    private GameObject TopLeft;
    private GameObject TopRight;
    private GameObject TopLeftFm;

    /// <summary>
    /// Current menu selection. 0 is the home/sports view. 8 skips HallToggleEnable in every
    /// navigation path and makes SetHallSceneActive do nothing.
    /// </summary>
    public int ClickID = 0;

    /// <summary>
    /// 大厅子界面序号(AllHallScene 的索引, 即菜单按钮名称前三位)
    /// </summary>
    public enum SceneObject
    {
        sPersonalInfo = 9,  //个人信息
        sSeeHeroInfo = 12,  //英雄信息(预览英雄模型)
        sHallHeroMenu = 15, //英雄
    }

    /// <summary>
    /// Remembered by SetMailActiveByCount so that returning to ClickID 0, or calling
    /// SetBackButtonActive(false), can restore the mail button's visibility.
    /// </summary>
    private bool IsShowMail = false;

    /// <summary>
    /// Finds all UI objects by name; any missing object throws here. The object fields must be
    /// filled before InsHallStart runs.
    /// </summary>
    private void Start()
    {
        if (UIGlobal.logoControl != null)
        {
            UIGlobal.logoControl.DestroyLogoScene();
        }

        // The mail badge lives under the 007 toggle and starts hidden. Later only
        // Mail_UpdateMailEvent shows it, and only during the mail guide step.
        MailMessage = GameObject.Find("007Toggle").transform.FindChild("MailNotice").gameObject;

        LeftMenuFm = GameObject.Find("LeftButtonFm");

        MailMessage.SetActive(false);

        AdPanel= GameObject.Find("AdPanel");

        // Builds the names from the index: i = 3 gives "003Toggle", i = 12 gives "012Toggle". A
        // toggle without a "Label" child stores null, which SetToggleLabelActive skips.
        for (int i = 0; i < AllToggle.Length; i++)
        {
            if (i < 10)
            {
                AllToggle[i] = GameObject.Find("00" + i + "Toggle").GetComponent<UIToggle>();
            }
            else
            {
                AllToggle[i] = GameObject.Find("0" + i + "Toggle").GetComponent<UIToggle>();
            }

            Transform t = AllToggle[i].gameObject.transform.FindChild("Label");
            UILabel tempLabel = null;
            if (t != null) 
            {
                tempLabel = t.GetComponent<UILabel>();
            }

            AllToggleLabel[i] = tempLabel;
            // All toggles share one handler, which tells them apart only by the first three
            // characters of the object name.
            UIEventListener.Get(AllToggle[i].gameObject).onClick = OnClickHallMenu;
        }

        // Badge children are looked up under fixed toggle indices: 1 shop, 10 friend, 3 ability, 9
        // head, 6 reward, 11 bag, 8 chat, 2 guild. Moving a button in the hierarchy requires
        // changing these indices.
        ShopString = ((UILabel)AllToggle[1].transform.FindChild("ShopString").GetComponent<UILabel>());
        FriendMessag = AllToggle[10].transform.FindChild("FriendNotice").gameObject;
        ShopMessage = AllToggle[1].transform.FindChild("ShopNotice").gameObject;
        AbilityMessage = AllToggle[3].transform.FindChild("AbilityNotice").gameObject;
        PlayerInfoMessage = AllToggle[9].transform.FindChild("PlayerInfoNotice").gameObject;//头像按钮的信息提示
        PlayerHead = ((UISprite)AllToggle[9].transform.FindChild("Head").GetComponent<UISprite>());
        RewardMessage = AllToggle[6].transform.FindChild("RewardNotice").gameObject;
        BagMessage = AllToggle[11].transform.FindChild("BagNotice").gameObject;
        GuildChatMessage = AllToggle[8].transform.FindChild("ChatNotice").gameObject;
        GuildApplyNotice = AllToggle[2].transform.FindChild("GuildNotice").gameObject;

        BackButton = GameObject.Find("Button_Back");
        ShortCutChatInfo = AllToggle[8].transform.FindChild("ChatInfo").GetComponent<UILabel>();

        FreeHeroPanel = GameObject.Find("FreeHeroPanel");
        FreeHeroTitle = GameObject.Find("FreeHeroTitle").GetComponent<UISprite>();

        FirstWinCountDown = GameObject.Find("FirstWinDownCount").GetComponent<UILabel>();
        TopLeft = GameObject.Find("HallTopLeft");
        TopLeftFm = TopLeft.transform.FindChild("TopLeftPanel").transform.FindChild("Top").gameObject;
        TopRight = GameObject.Find("HallTopRight");

        Money = GameObject.Find("Money");

        UIEventListener.Get(BackButton).onClick = OnClickHallBackButton;

        // Must follow the lookups above, because InsHallStart dereferences BackButton, LeftMenuFm,
        // the badges, FreeHeroTitle and Money.
        InsHallStart();

        if (UIGlobal.IsShowBattleGets == true)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.SingleBackValue, string.Empty, null);
        }

        // The title message is shown only when the flag is set and the title list is non-empty.
        if (UIPlayerGlobal.isGetTitle == true && UIPlayerGlobal.GetTitle.Count > 0)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.TitleGet, string.Empty, null);
        }
    }


    /// <summary>
    /// Polls every frame until the wooden box timer has run out while boxes remain. It then sets
    /// the global flag, so the check stops, shows the shop badge, and asks the shop screen for its
    /// red point if that screen exists.
    /// </summary>
    private void Update()
    {
        if (UIGlobal.IsCanLottery == false)
        {
            if (UICache.LotteryCache.WoodenBoxTimeSpan.TotalSeconds <= 0 && UICache.LotteryCache.WoodenBoxCount != 0)
            {
                UIGlobal.IsCanLottery = true;
                ShopMessage.SetActive(true);
                if (UIGlobal.theShopInfoControl != null) 
                {
                    UIGlobal.theShopInfoControl.ShowLotRedPoint();
                }
            }
        }
    }

    /// <summary>
    /// Registers this instance as UIGlobal.theHallControl and sets the initial hall state from
    /// global caches. Badges are set from flags, the countdown is started, guide steps are handled
    /// and the ad is checked.
    /// </summary>
    private void InsHallStart()
    {
        UIGlobal.theHallControl = this;
        UIGlobal.changeScene.SetUIRootFit(true, true);

        UIPlayerGlobal.GetPlayerVitalityInfo();


        //Turn the related information switch
        BackButton.SetActive(false);
        LeftMenuFm.SetActive(false);
        FriendMessag.SetActive(false);
        ShopMessage.SetActive(false);
        // SetPlayerInfoMessageActive switches the bag badge (BagMessage). The head badge is set on
        // the next line through SetPlayerInfoNoticeActive.
        SetPlayerInfoMessageActive(UIPlayerGlobal.IsHaveNewItem);
        SetAbilityMessageActive(AbilityGlobal.IsAbilityTip);
        SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);
        SetChatMessageActive(UIChatGlobal.ChatGuildList.Count > 0);
        SetGuildApplyMessageActive(false);
        SetPlayerInfoNoticeActive = UIPlayerGlobal.IsTipVitality;
        ///Load player headline sptie/////
        UpdatePlayerHead();

        UIGlobal.HallLoaded();

        SetMailActiveByCount(UIMailGlobal.MailsCount);

        UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);

        // Starts at the home selection, so the first menu click records 0 in OpenSceneAgoId.
        ClickID = 0;

        // Starts the once-per-second countdown chain in RefreshFirstWinTime and InvokeWinTime.
        RefreshFirstWinTime(UICache.HallBuffCache.FirstWinSpan);

        if (AudioManager.BGMisPlaying() == false)
        {
            UIGlobal.PlayBGM(1);
        }
        SetFirstPayActive();

        // While the forced hall guide step is active, the guide runs and one reward message may
        // follow 0.4 s later. Invoke uses method names as strings, so renaming
        // ShowMiddleGuiderReward or ShowNewGuiderReward breaks these calls silently.
        if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_FORCE_HALL)
        {
            UIGuiderGlobal.guiderControl.GuiderControl();
            UIGuiderGlobal.guiderHall.OnClickGuiderHall();

            if (UIGuiderGlobal.MiddleGuiderFightEnd == true)
            {
                Invoke("ShowMiddleGuiderReward", 0.4f);
            }
            else if (UIGuiderGlobal.IsEndNewGuiderFight == true)
            {
                Invoke("ShowNewGuiderReward", 0.4f);
            }
        }

        if (UIGlobal.IsPlayerLv && UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel > 1)
        {
            Invoke("ShowLvMessage", 2f);
        }
        /////Query the club ability
        UIGuildGlobal.GUIOnQueryGuildInfo();

        IsOpenAd();
        // The free-hero panel starts hidden; only SetFreeHeroSceneActive(true) fills and shows it.
        SetFreeHeroSceneActive(false);

        GameUI.UIService.LoadHallSportsScene();

        // Picks the title sprite by language: "FreeHeroTitle" for Chinese, "EnFreeHeroTitle" for
        // any other language.
        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
        {
            FreeHeroTitle.spriteName = "FreeHeroTitle";
        }
        else
        {
            FreeHeroTitle.spriteName = "EnFreeHeroTitle";
        }

        // Toggle 0 is hidden from the menu, but OnClickSportsButton and EnterTeam still pass its
        // GameObject so that its "000" prefix yields ClickID 0.
        AllToggle[0].gameObject.SetActive(false);

        UpdatePlayerMoney();
    }

    /// <summary>
    /// Shows the ad panel and stores its URL only when an ad exists, its Edition is 47 and IsOpen
    /// is 1. Otherwise the panel is hidden.
    /// </summary>
    private void IsOpenAd()
    {
        Game.TyAd adInfo = GameUI.UIService.GetAd();
        if (adInfo != null && adInfo.Edition == 47 && adInfo.IsOpen == 1)
        {
            AdPanel.SetActive(true);
            AdURL = adInfo.URL;
        }
        else
        {
            AdPanel.SetActive(false);
        }

    }
    private void ShowNewGuiderReward()
    {
        // The message's callback re-enters the hall guide, so the guide continues after the player
        // closes the reward box.
        UIGlobal.commonMessage.ShowCommonMessage(UIGlobal.GetMessageStr(4153), "Things400", "2000", UIGuiderGlobal.guiderHall.OnClickGuiderHall);
        UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider2);
    }

    private void ShowMiddleGuiderReward()
    {
        UIGlobal.commonMessage.ShowCommonMessage(UIGlobal.GetMessageStr(4154), "Things400", "3000", UIGuiderGlobal.guiderHall.OnClickGuiderHall);
        UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider5);
    }

    private void ShowLvMessage()
    {
    }

    /// <summary>
    /// Index must be 0 to 15, since it indexes AllToggle directly and reaches the same name parsing
    /// as a real click.
    /// </summary>
    public void RewardShow(int Index)
    {
        OnClickHallMenu(AllToggle[Index].gameObject);
    }

    /// <summary>
    /// Registers a loaded sub-screen so later visits tween it instead of reloading. Index may be 0
    /// to 16.
    /// </summary>
    public void SetAllSceneObjValue(int Index, GameObject SceneObj)
    {
        AllHallScene[Index] = SceneObj;
    }

    /// <summary>
    /// Sender "003Toggle" gives Substring(0, 3) = "003", so ClickID becomes 3. The history is reset
    /// to one entry holding the previous ClickID. When leaving the shop (LastActiveID 1) while it
    /// reports loading, the method returns after ClickID and toggle styling have changed but before
    /// HallNemuFunction runs. In that case LastActiveID stays 1 and the history entry holds the new
    /// ClickID.
    /// </summary>
    private void OnClickHallMenu(GameObject Sender)
    {
        OpenSceneAgoId.Clear();
        OpenSceneAgoId.Add(ClickID);

        ClickID = int.Parse(Sender.name.Substring(0, 3));

        if (ClickID != 8)
        {
            HallToggleEnable();
        }
        if (LastActiveID == 1)
        {  //If you are in the store will give a prompt box
            UIGlobal.IsExternalOpen = false;
            // When LastActiveID is 1, UIGlobal.theShopInfoControl must be non-null.
            bool isLoading = UIGlobal.theShopInfoControl.OnCloseifLoading();
            if (isLoading == true)
            {
                OpenSceneAgoId[0] = ClickID;
                return;
            }
            else
            {
                HallNemuFunction();
            }
        }
        else
        {
            HallNemuFunction();
        }
    }

    /// <summary>
    /// These shortcuts reuse the click path with a fixed toggle, so history, shop guard and styling
    /// apply as for a real click. Info and Personal both open index 9.
    /// </summary>
    public void OnClickSportsButton()
    {
        OnClickHallMenu(AllToggle[0].gameObject);
    }
    public void OnClickShopButton()
    {
        OnClickHallMenu(AllToggle[1].gameObject);
    }
    public void OnClickInfoButton()
    {
        OnClickHallMenu(AllToggle[9].gameObject);
    }
    public void OnClickAbility()
    {
        OnClickHallMenu(AllToggle[3].gameObject);
    }
    public void OnClickReward()
    {
        OnClickHallMenu(AllToggle[6].gameObject);
    }
    public void OnClickBag()
    {
        OnClickHallMenu(AllToggle[11].gameObject);
    }
    public void OnClickPersonal()
    {
        OnClickHallMenu(AllToggle[9].gameObject);
    }
    public void CloseShopNotice()
    {   //close the store hint
        ShopMessage.SetActive(false);
    }
    /// <summary>
    /// Restyles every toggle for the current ClickID. The selected toggle becomes white with its
    /// Checkmark shown and its Background hidden. Others show Background and hide Checkmark; they
    /// stay white when ClickID is 0 and turn gray otherwise. With ClickID 16 no toggle matches, so
    /// all sixteen are unselected and gray.
    /// </summary>
    private void HallToggleEnable()
    {
        for (int i = 0; i < AllToggle.Length; i++)
        {
            Transform t = AllToggle[i].gameObject.transform.FindChild("Label");
            UILabel tempLabel = null;
            UISprite tempBackSprite = null;
            UISprite tempAppabilitySprite = null;

            Transform t1 = AllToggle[i].gameObject.transform.FindChild("Background");
            if (t1 != null)
            {
                tempBackSprite = t1.GetComponent<UISprite>();
            }

            Transform t2 = AllToggle[i].gameObject.transform.FindChild("Checkmark");
            if (t2 != null)
            {
                tempAppabilitySprite = t2.GetComponent<UISprite>();
            }
            if (t != null)
            {
                tempLabel = t.GetComponent<UILabel>();
            }

            // For the selected toggle, Background is disabled only when a Checkmark exists, but
            // its color is set to white either way.
            if (i == ClickID)
            {
                AllToggle[i].value = true;
                if (tempLabel != null)
                {
                    tempLabel.color = UIColorGlobal.WhiteColor;
                }

                if (tempAppabilitySprite != null)
                {
                    tempAppabilitySprite.color = UIColorGlobal.WhiteColor;
                    tempAppabilitySprite.enabled = true;
                    tempBackSprite.enabled = false;
                }
                if (tempBackSprite != null)
                {
                    tempBackSprite.color = UIColorGlobal.WhiteColor;
                }
            }
            else
            {
                AllToggle[i].value = false;
                if (tempAppabilitySprite != null)
                {
                    tempAppabilitySprite.enabled = false;
                }
                if (tempBackSprite != null)
                {
                    tempBackSprite.enabled = true;
                }
                if (ClickID == 0)
                {
                    if (tempLabel != null)
                    {
                        tempLabel.color = UIColorGlobal.WhiteColor;
                    }
                    if (tempAppabilitySprite != null)
                    {
                        tempAppabilitySprite.color = UIColorGlobal.WhiteColor;
                    }
                }
                else
                {
                    if (tempLabel != null)
                    {
                        tempLabel.color = UIColorGlobal.GrayColor;
                    }
                    if (tempAppabilitySprite != null)
                    {
                        tempAppabilitySprite.color = UIColorGlobal.GrayColor;
                    }
                    if (tempBackSprite != null)
                    {
                        tempBackSprite.color = UIColorGlobal.GrayColor;
                    }
                }
            }
        }
    }


    /// <summary>
    /// ClickID is set to 0 before the click, so the history entry pushed by OnClickHallMenu is 0.
    /// UIGlobal.theHallSports must exist for ClickTeam.
    /// </summary>
    public void EnterTeam()
    {
        ClickID = 0;
        OnClickHallMenu(AllToggle[0].gameObject);
        UIGlobal.theHallSports.ClickTeam();
    }

    /// <summary>
    /// Order matters. The old screen (LastActiveID) is tweened out first, side buttons and top bars
    /// are set for home or other views, and the switch loads or tweens in the new screen.
    /// LastActiveID is updated last, so the slide-out callbacks see the new screen as the one to
    /// keep.
    /// </summary>
    private void HallNemuFunction()
    {
        if (ClickID != 0)
        {
            BackButton.SetActive(true);
            LeftMenuFm.SetActive(true);
        }

        // When LastActiveID equals ClickID, the same screen is tweened out here and back in by the
        // switch below.
        SetHallSceneMove(AllHallScene[LastActiveID], false);
        ///The prompt information does not have no appear///////
        if (ClickID == 0)
        {
            // Home view: restores the first-win countdown, chat shortcut (8), options (5),
            // first-pay (13) and mail (7, only if IsShowMail). Head (9) is shown unless the sports
            // info ground is open.
            FirstWinCountDown.enabled = true;
            AllToggle[8].gameObject.SetActive(true);
            if (UIGlobal.theHallSports.GetInfoGroundActive)
            {
                AllToggle[9].gameObject.SetActive(false);
            }
            else
            {
                AllToggle[9].gameObject.SetActive(true);
            }
            AllToggle[5].gameObject.SetActive(true);
            SetFirstPayActive();
            AllToggle[7].gameObject.SetActive(IsShowMail);
        }
        else
        {
            // Any other view hides the countdown and toggles 8, 9, 5, 7 and 13. ClickID 0 or
            // SetBackButtonActive(false) brings them back.
            AllToggle[8].gameObject.SetActive(false);
            FirstWinCountDown.enabled = false;
            AllToggle[9].gameObject.SetActive(false);
            AllToggle[5].gameObject.SetActive(false);
            AllToggle[7].gameObject.SetActive(false);
            AllToggle[13].gameObject.SetActive(false);
        }

        if (ClickID == 0)
        {
            // The message bar is moved for any non-home view and moved back for ClickID 0.
            UIGlobal.TheLoadControl.SetMessageMove(false);
        }
        else
        {
            UIGlobal.TheLoadControl.SetMessageMove(true);
        }
        // Guard needed because ClickID can be 16 while AllToggle only has indices 0 to 15.
        if (ClickID < AllToggle.Length)
        {
            Transform EffectTransform = AllToggle[ClickID].transform.FindChild("ClickEffect");
            if (EffectTransform != null)
            {
                ClickButtonEffect(EffectTransform.gameObject);
            }
        }

        // The top-left bar, its Top child and the money bar are switched on before the switch.
        // Each case that needs them hidden turns them off again, so a new case must do the same.
        TopLeft.SetActive(true);

        UIGlobal.ToGride(AllToggle[7].gameObject);
        SetTopFmActive = true;

        SetMoneyActive(true);

        // For each screen, a null slot calls the matching global loader; otherwise the registered
        // object is tweened in. Case 13 has no screen slot and only calls
        // UIGlobal.GUIGotoActivity(0). A ClickID with no case shows nothing, but LastActiveID is
        // still set to it.
        switch (ClickID)
        {
            case 0:
                {
                    BackButton.SetActive(false);
                    SetHeadActive(true);
                    LeftMenuFm.SetActive(true);
                    if (AllHallScene[0] == null)
                    {
                        UIGlobal.HallGUIOnClickSportstButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[0], true);
                    }
                    break;
                }
            case 1:
                {
                    if (AllHallScene[1] == null)
                    {
                        UIGlobal.HallGUIOnClickShopButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[1], true);
                        // Re-showing a registered shop resumes its loading, which OnCloseifLoading
                        // reported when the shop was left.
                        UIGlobal.theShopInfoControl.OnOpenGoonLoading();
                    }
                    SetTopFmActive = false;
                    SetMoneyActive(false);
                    break;
                }
            case 2:
                {
                    if (AllHallScene[2] == null)
                    {
                        UIGlobal.HallGUIOnClickFactionButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[2], true);
                    }
                    // Guild info is requested on every visit, whether the screen was just loaded
                    // or already registered.
                    UIGuildGlobal.GUIOnQueryGuildInfo();
                    SetMoneyActive(false);
                    break;
                }
            case 3:
                {
                    if (AllHallScene[3] == null)
                    {
                        UIGlobal.HallGUIOnClickAbilityButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[3], true);
                    }
                    SetAbilityMessageActive(false);
                    SetTopFmActive = false;
                    break;
                }
            case 4:
                {
                    if (AllHallScene[4] == null)
                    {
                        UIRankGlobal.GUIOnClickLoadTopPanel();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[4], true);
                    }
                    SetTopFmActive = false;
                    SetMoneyActive(false);
                    break;
                }
            case 5:
                {
                    if (AllHallScene[5] == null)
                    {
                        UIGlobal.HallGUIOnClickOptionButton();
                        // The video list is refreshed only when the option screen is first loaded,
                        // not on later visits.
                        GameRecorder.RefreshVideoList();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[5], true);
                    }
                    break;
                }
            case 6:
                {
                    if (AllHallScene[6] == null)
                    {
                        UIActivityGlobal.GUIOnRewardButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[6], true);
                    }
                    SetTopFmActive = false;
                    break;
                }
            case 13:
                {
                    UIGlobal.GUIGotoActivity(0);
                    break;
                }
            case 7:
                {
                    if (AllHallScene[7] == null)
                    {
                        // The first visit loads the mail screen and requests mail info. Later
                        // visits ask UIMailGlobal to update the mails of the existing screen.
                        UIMailGlobal.GUIOnClickLoadMailScene();
                        UIMailGlobal.GUIOnRequestUpdateMailInfo(false);
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[7], true);
                        UIMailGlobal.GameUpdateMails();
                    }
                    UIGlobal.PlaySE(300001);
                    SetTopFmActive = false;
                    break;
                }
            case 8:
                {
                    if (AllHallScene[8] == null)
                    {
                        UIChatGlobal.GUIOnLoadChatScene();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[8], true);
                    }
                    UIGlobal.PlaySE(300001);
                    break;
                }
            case 9:
                {
                    if (AllHallScene[9] == null)
                    {
                        UIGlobal.HallGUIOnClickInformationButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[9], true);
                        // A reused info screen is restarted so it shows current data instead of
                        // the state left from the last visit.
                        UIPlayerGlobal.thePersonnalInfoControl.RestartInformation();
                    }
                    SetTopFmActive = false;
                    break;
                }
            case 10:
                {
                    // This friend call runs on every visit, before the screen is either loaded or
                    // tweened in.
                    UIFriendGlobal.GUIOnClickHallFriendButton();
                    if (AllHallScene[10] == null)
                    {
                        UIFriendGlobal.GUIOnClickLoadFriendScreen();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[10], true);
                    }
                    UIGlobal.PlaySE(300001);
                    SetTopFmActive = false;
                    break;
                }
            case 12:
                {
                    if (AllHallScene[12] == null)
                    {
                        UIGlobal.HallGUIOnClickPreviewHeroModel(UIGlobal.HallChooseHeroID);
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[12], true);
                    }
                    break;
                }
            case 11:
                {
                    // Opening the bag clears the bag badge before loading or showing the screen.
                    SetPlayerInfoMessageActive(false);
                    if (AllHallScene[11] == null)
                    {
                        UIGlobal.HallGUIOnClickBag();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[11], true);
                    }
                    SetTopFmActive = false;
                    break;
                }
            case 14:
                {
                    if (AllHallScene[14] == null)
                    {
                        UIGlobal.HallGUIOnClickAchieve();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[14], true);
                    }
                    SetTopFmActive = false;
                    break;
                }
            case 15:
                {
                    if (AllHallScene[15] == null)
                    {
                        UIGlobal.HallGUIOnClickHero();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[15], true);
                    }
                    break;
                }
            case 16:
                {
                    if (AllHallScene[16] == null)
                    {
                        UIGlobal.HallGUIOnClickNewsButton();
                    }
                    else
                    {
                        SetHallSceneMove(AllHallScene[16], true);
                    }
                    UIGlobal.PlaySE(300001);
                    SetTopFmActive = false;
                    break;
                }
        }

        // Records the new screen; the next HallNemuFunction slides it out and SetHallSceneActive
        // keeps it active.
        LastActiveID = ClickID;

    }

    /// <summary>
    /// Null objects are ignored, so an empty slot can be passed safely. Moving in activates the
    /// object, tweens it to the origin and full alpha in 0.2 s, then calls InvokHallMove when the
    /// tween finishes. Moving out tweens it to x = 400 and zero alpha, then calls
    /// SetHallSceneActive.
    /// </summary>
    public void SetHallSceneMove(GameObject SceneObj, bool MoveIn)
    {

        if (SceneObj == null) { return; }
        if (MoveIn == true)
        {
            SceneObj.SetActive(true);
            TweenPosition.Begin(SceneObj, 0.2f, UIGlobal.VectorZero);
            TweenAlpha.Begin(SceneObj, 0.2f, 1f);
            TweenPosition t = SceneObj.GetComponent<TweenPosition>();

            if (t != null)
            {
                EventDelegate.Add(t.onFinished, InvokHallMove);
            }
        }
        else
        {
            TweenPosition.Begin(SceneObj, 0.2f, new Vector3(400, 0, 0));
            TweenAlpha.Begin(SceneObj, 0.2f, 0f);
            TweenPosition t = SceneObj.GetComponent<TweenPosition>();
            if (t != null)
            {
                EventDelegate.Add(t.onFinished, SetHallSceneActive);
            }
        }
    }

    /// <summary>
    /// Runs after a slide-out and deactivates every registered screen except
    /// AllHallScene[LastActiveID]. By that time LastActiveID already names the new screen, so only
    /// the screen just shown stays active. While chat (8) is selected nothing is deactivated, so
    /// the screen behind chat stays in place.
    /// </summary>
    private void SetHallSceneActive()
    {
        if (ClickID == 8)
        {
            return;
        }
        for (int i = 0; i < AllHallScene.Length; i++)
        {
            if (i == (LastActiveID) && AllHallScene[i] != null)
            {
                AllHallScene[i].SetActive(true);
            }
            else
            {
                if (AllHallScene[i] != null)
                {
                    AllHallScene[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Waits a further 0.2 s after the move-in tween before touching scroll views.
    /// </summary>
    private void InvokHallMove()
    {
        Invoke("HallSceneMoveInFinished", 0.2f);
    }

    /// <summary>
    /// Turns each active scroll view inside the current screen off and on again. Inactive scroll
    /// views are left alone, and ClickIDs without a registered screen return early.
    /// </summary>
    private void HallSceneMoveInFinished()
    {
        if (ClickID < AllHallScene.Length)
        {
            if (AllHallScene[ClickID] == null) { return; }
            UIScrollView[] tempUIScrollView = AllHallScene[ClickID].GetComponentsInChildren<UIScrollView>();
            if (tempUIScrollView == null) return;
            for (int i = 0; i < tempUIScrollView.Length; i++)
            {
                if (tempUIScrollView[i].gameObject.activeSelf)
                {
                    tempUIScrollView[i].gameObject.SetActive(false);
                    tempUIScrollView[i].gameObject.SetActive(true);
                }

            }
        }
    }

    /// <summary>
    /// Label entries may be null (toggles without a "Label" child) and are skipped. The shop's
    /// extra ShopString label follows the same flag.
    /// </summary>
    public void SetToggleLabelActive(bool active)
    {
        for (int i = 0; i < AllToggleLabel.Length; i++)
        {
            if (AllToggleLabel[i] != null)
            {
                AllToggleLabel[i].enabled = active;
            }
        }
        ShopString.enabled = active;
    }
    /// <summary>
    /// Toggle 0 must have "Background", "Checkmark" and "Label" children. change = true shows
    /// "EmptyCircle" with message 506 followed by five dots; false restores the "Sports" sprites
    /// and message 505.
    /// </summary>
    public void ChangeSportsSprite(bool change)
    {
        UISprite BackGroundSprite = ((UISprite)AllToggle[0].transform.FindChild("Background").GetComponent<UISprite>());
        UISprite CheckMarkSprite = ((UISprite)AllToggle[0].transform.FindChild("Checkmark").GetComponent<UISprite>());
        UILabel tempLabel = ((UILabel)AllToggle[0].transform.FindChild("Label").GetComponent<UILabel>());
        if (change)
        {
            BackGroundSprite.spriteName = "EmptyCircle";
            CheckMarkSprite.spriteName = "EmptyCircle";
            tempLabel.text = UIGlobal.GetMessageStr(506) + ".....";
        }
        else
        {
            BackGroundSprite.spriteName = "Sports";
            CheckMarkSprite.spriteName = "Sports";
            tempLabel.text = UIGlobal.GetMessageStr(505);
        }
    }

    //Back to Clubs Return
    public void OnClickHallBackButton(GameObject Sender)
    {
        // Always returns to ClickID 0 and restyles the toggles. It uses the same shop-loading
        // guard as OnClickHallMenu, which needs OpenSceneAgoId to have at least one entry. It then
        // closes any open team, self-game, guider or rank panels before switching views.
        UIGlobal.PlaySE(300034);
        UIGlobal.theHallControl.SetTopRightActive = true;
        ClickID = 0;
        HallToggleEnable();
        if (LastActiveID == 1)
        {
            UIGlobal.IsExternalOpen = false;
            bool isLoading = UIGlobal.theShopInfoControl.OnCloseifLoading();
            if (isLoading == true)
            {
                OpenSceneAgoId[0] = ClickID;
                return;
            }
        }

        if (UIMatchGlobal.theMatchTeam != null)
        {
            if (UIMatchGlobal.theMatchTeam.GetTeamButtonActive == true)
            {
                UIMatchGlobal.theMatchTeam.OnClickCancelTeam();
            }
        }

        if (UIMatchGlobal.theSelfGame != null)
        {
            if (UIMatchGlobal.theSelfGame.GetSelfGameActive == true)
            {
                UIMatchGlobal.theSelfGame.OnClickBackButton();
            }
        }
        if (UIGlobal.theHallSports != null)
        {
            if (UIGlobal.theHallSports.GetGuiderActive == true)
            {
                UIGlobal.theHallSports.CloseGuiderScene();
            }
        }
        if (UIGlobal.theHallSports != null)
        {
            if (UIGlobal.theHallSports.GetRankSceneActive == true)
            {
                UIGlobal.theHallSports.OnClickRankMatchBack();
            }
        }

        // When the hero-view flag is set the target becomes 12, although the toggles were already
        // styled for 0. MoveOutScene is where this flag is cleared.
        if (UIGlobal.IsFormHeroViewGotAbility == true)
        {
            ClickID = 12;
        }
        HallNemuFunction();
    }

    /// <summary>
    /// Outside the mail guide step the count is ignored and the badge keeps its state.
    /// </summary>
    public void Mail_UpdateMailEvent(int count)
    {
        if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_FUNCTION_MAIL)
        {
            MailMessage.SetActive(count > 0);
        }
    }

    /// <summary>
    /// A count of 0 hides the mail toggle. Any positive count shows it and stores IsShowMail for
    /// later restores.
    /// </summary>
    public void SetMailActiveByCount(int count)
    {
        AllToggle[7].gameObject.SetActive(count > 0);
        UIGlobal.ToGride(AllToggle[7].gameObject);
        IsShowMail = count > 0;
    }


    /// <summary>
    /// The first-pay toggle (13) stays visible until the award flag reads Got.
    /// </summary>
    public void SetFirstPayActive()
    {
        if (UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.Got)
        {
            AllToggle[13].gameObject.SetActive(false);
        }
        else
        {
            AllToggle[13].gameObject.SetActive(true);
        }
    }

    public void SetFriendMessageActive(int count)
    {
        FriendMessag.SetActive(count > 0);
    }

    public void SetAbilityMessageActive(bool active)
    {
        AbilityMessage.SetActive(active);
    }

    /// <summary>
    /// Despite the name, this switches the bag badge, not the head badge; SetPlayerInfoNoticeActive
    /// handles the head badge.
    /// </summary>
    public void SetPlayerInfoMessageActive(bool active)
    {
        BagMessage.SetActive(active);
    }

    public void UpdatePlayerHead()
    {
        // The face ID is appended to the sprite name: face 3 gives "PlayerHead_3".
        PlayerHead.spriteName = "PlayerHead_" + UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID;
    }

    public void SetRewardMessageActive(bool active)
    {
        RewardMessage.SetActive(active);
    }

    public void SetChatMessageActive(bool active)
    {
        GuildChatMessage.SetActive(active);
    }

    /// <summary>
    /// Open the player's props are new to prompt
    /// </summary>
    /// <param name="active"></param>
    public void SetNewThingsBuyActive(bool active)
    {
        // Shows or hides the whole bag toggle (11), not its badge.
        AllToggle[11].gameObject.SetActive(active);
    }

    public void SetGuildApplyMessageActive(bool active)
    {
        GuildApplyNotice.SetActive(active);
    }

    /// <summary>
    /// Pushes without clearing, so nested calls stack. From ClickID 0, MoveInScene(12) leaves [...,
    /// 0] with ClickID 12, and MoveOutScene then restores 0 and pops.
    /// </summary>
    public void MoveInScene(int SceneID)
    {
        OpenSceneAgoId.Add(ClickID);
        ClickID = SceneID;
        if (ClickID != 8)
        {
            HallToggleEnable();
        }
        HallNemuFunction();
    }

    public void MoveOutScene()
    {
        // Throws if the history is empty; callers must pair this with an earlier push.
        ClickID = OpenSceneAgoId[OpenSceneAgoId.Count - 1];

        // The hero-view flag overrides the popped value with the shop (1) and is cleared here, so
        // it applies to one return only.
        if (UIGlobal.IsFormHeroViewGotAbility == true)
        {
            UIGlobal.IsFormHeroViewGotAbility = false;
            ClickID = 1;
        }

        if (ClickID != 8)
        {
            HallToggleEnable();
        }
        OpenSceneAgoId.RemoveAt(OpenSceneAgoId.Count - 1);
        HallNemuFunction();
    }

    private void SetAdActive(bool active)
    {
        AdPanel.SetActive(active);
    }

    public void OnClickCloseAd()
    {
        SetAdActive(false);
    }

    public void OnClickAd()
    {
        SetAdActive(false);
        UIGlobal.GUIOnOpenURL(AdURL);
    }

    /// <summary>
    /// IDs chosen for the free-hero slots; it stays null until SetFreeHeroSceneActive(true) runs.
    /// </summary>
    List<int> ShowFreeHeroList = null;

    /// <summary>
    /// Copies at most the first five free-hero IDs, collects the "CutHero" + ID atlases that are
    /// not yet loaded, and loads them with UpdateFreeHero as the callback. When atlases were
    /// missing, UpdateFreeHero also runs from a 3-second Invoke, so it can run twice.
    /// </summary>
    private void SetFreeHeroSceneActive(bool active)
    {
        if (active == true)
        {
            ShowFreeHeroList = new List<int>();
            FreeHeroPanel.SetActive(true);
            List<string> GoToResList = new List<string>();
            for (int i = 0; i < UINewsGlobal.NewsFreeHeroList.Count; i++)
            {
                if (i < 5)
                {
                    ShowFreeHeroList.Add(UINewsGlobal.NewsFreeHeroList[i]);
                }
            }
            for (int i = 0; i < ShowFreeHeroList.Count; i++)
            {
                UIAtlas TryAtlas = PublicUI.GetAtlas("CutHero" + ShowFreeHeroList[i]);
                if (TryAtlas == null)
                {
                    GoToResList.Add("CutHero" + ShowFreeHeroList[i]);
                }
            }
            if (GoToResList.Count > 0)
            {
                PublicUI.LoadMoreResources(GoToResList, UpdateFreeHero);
                Invoke("UpdateFreeHero", 3);
            }
            else
            {
                UpdateFreeHero();
            }
        }
        else
        {
            FreeHeroPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless this is the first login. It fills slots "000FreeHero" to "004FreeHero"
    /// from ShowFreeHeroList[0..4], so the list must hold five IDs. Each slot gets the hero's cut
    /// atlas, sprite "Hero" + ID and name.
    /// </summary>
    private void UpdateFreeHero()
    {
        if (!UIGlobal.IsFirstLoginGame)
        { return; }

        GameObject[] FreeHeroList = new GameObject[5];
        for (int i = 0; i < FreeHeroList.Length; i++)
        {
            FreeHeroList[i] = FreeHeroPanel.transform.FindChild("00" + i + "FreeHero").gameObject;
            UISprite sp = FreeHeroList[i].transform.FindChild("HeroIcon").GetComponent<UISprite>();
            sp.atlas = PublicUI.GetAtlas("CutHero" + ShowFreeHeroList[i]);
            sp.spriteName = "Hero" + ShowFreeHeroList[i];

            UILabel lb = FreeHeroList[i].transform.FindChild("Name").GetComponent<UILabel>();
            lb.text = Game.HeroList.GetHeroName((ushort)ShowFreeHeroList[i]);
        }
        // Reloads the hall sports scene after the free heroes are filled in.
        GameUI.UIService.LoadHallSportsScene();
    }

    /// <summary>
    /// Sender "002FreeHero" selects index 2 of the news free-hero list, the same order used to fill
    /// the slots.
    /// </summary>
    public void OnClickFreeHero(GameObject Sender)
    {
        FreeHeroPanel.SetActive(false);
        int SlectIndex = int.Parse(Sender.name.Substring(0, 3));
        int HeroID = UINewsGlobal.NewsFreeHeroList[SlectIndex];
        UIGlobal.GUIGotoShowHero(HeroID);
    }

    public void OnClickCloseFreeHero()
    {
        FreeHeroPanel.SetActive(false);
    }
    /// <summary>
    /// Builds one line of NGUI color markup. Channel 4 gets a blue tag from message 507, channel 2
    /// an amber tag from 495, and any other channel no tag. For channel 2, name N and text T the
    /// result is "[CE9A00]" + msg495 + "[-][EBCB92]N:[-]T".
    /// </summary>
    public void UpdateHallShortCutChatInfo(byte channel, TalkInfo info)
    {
        string tempStr = string.Empty;
        string channelV = string.Empty;

        if (channel == 4)
        {
            channelV = "[4D9DFE]" + UIGlobal.GetMessageStr(507) + "[-]";
        }
        else if (channel == 2)
        {
            channelV = "[CE9A00]" + UIGlobal.GetMessageStr(495) + "[-]";
        }

        tempStr = channelV + string.Format("[EBCB92]{0}[-]", info.name + ":") + info.chattext;

        ShortCutChatInfo.text = tempStr;
    }
    /// <summary>
    /// Removes the global registration made in InsHallStart, so code checking
    /// UIGlobal.theHallControl sees null once the hall is gone.
    /// </summary>
    void OnDestroy()
    {
        UIGlobal.IsGetMatchMessage = false;
        UIGlobal.theHallControl = null;
    }

    /// <summary>
    /// Resets the effect to full alpha at scale 1, then grows it to 3x over 0.5 s while fading it
    /// out over 0.3 s. It has faded out before it reaches full size.
    /// </summary>
    private void ClickButtonEffect(GameObject sprite)
    {
        if (sprite != null)
        {
            TweenAlpha.Begin(sprite, 0f, 1f);
            sprite.transform.localScale = UIGlobal.VectorOne;
            TweenScale.Begin(sprite, 0.5f, new Vector3(3f, 3f, 3f));
            TweenAlpha.Begin(sprite, 0.3f, 0f);
        }
    }

    /// <summary>
    /// Remaining first-win time, carried from one InvokeWinTime tick to the next.
    /// </summary>
    TimeSpan TempTime;
    /// <summary>
    /// A positive span is shown in TimeSpan format, and the next tick is scheduled in 1 s after
    /// cancelling any pending one, so only one chain runs. Zero or less shows message 778 and stops
    /// the chain. From 00:00:02 the display runs 00:00:02, 00:00:01, then message 778.
    /// </summary>
    private void RefreshFirstWinTime(TimeSpan WinTime)
    {
        TempTime = WinTime;
        string ShowTime;
        if (WinTime.TotalSeconds > 0)
        {
            ShowTime = WinTime.ToString();
            if (IsInvoking("InvokeWinTime"))
            {
                CancelInvoke("InvokeWinTime");
            }
            Invoke("InvokeWinTime", 1);
        }
        else
        {
            ShowTime = UIGlobal.GetMessageStr(778);
        }

        if (ShowTime != null)
        {
            FirstWinCountDown.text = "[E86500]" + UIGlobal.GetMessageStr(777) + "\n" + ShowTime;
        }
    }

    public void SetHeadActive(bool active)
    {
        AllToggle[9].gameObject.SetActive(active);
    }

    /// <summary>
    /// Showing the back button hides first-pay (13), mail (7) and options (5). Hiding it restores
    /// first-pay from the award flag, mail from IsShowMail, and options.
    /// </summary>
    public void SetBackButtonActive(bool active)
    {
        bool f = false;
        bool g = false;
        BackButton.SetActive(active);
        f = AllToggle[13].gameObject.activeSelf;
        g = AllToggle[7].gameObject.activeSelf;

        if (active)
        {
            if (AllToggle[13].gameObject.activeSelf)
            {
                AllToggle[13].gameObject.SetActive(false);
            }
            if (AllToggle[7].gameObject.activeSelf)
            {
                AllToggle[7].gameObject.SetActive(false);
            }
            if (AllToggle[5].gameObject.activeSelf)
            {
                AllToggle[5].gameObject.SetActive(false);
            }
        }
        else
        {
            SetFirstPayActive();
            AllToggle[7].gameObject.SetActive(IsShowMail);
            AllToggle[5].gameObject.SetActive(true);
        }
        UIGlobal.ToGride(AllToggle[7].gameObject);
    }

    public void SetTopLeftActive(bool active)
    {
        TopLeft.SetActive(active);
    }

    /// <summary>
    /// The "Gold" and "VC" children are optional and skipped when absent; each present one needs a
    /// "Label" child.
    /// </summary>
    public void UpdatePlayerMoney()
    {
        Transform GoldObj = Money.transform.FindChild("Gold");
        Transform VCObj = Money.transform.FindChild("VC");

        if (GoldObj != null)
        {
            UILabel lb = GoldObj.transform.FindChild("Label").GetComponent<UILabel>();
            lb.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold.ToString();
        }

        if (VCObj != null)
        {
            UILabel lb = VCObj.transform.FindChild("Label").GetComponent<UILabel>();
            lb.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerCash.ToString();
        }
    }

    /// <summary>
    /// Does nothing when the shop is already active with its recharge panel open. Otherwise it
    /// opens the shop at the VC50 section and keeps the money bar visible, even though case 1 of
    /// HallNemuFunction hides it.
    /// </summary>
    public void OnClickVCGoToPayScene()
    {
        if (UIGlobal.theShopInfoControl != null)
            if (UIGlobal.theShopInfoControl.gameObject.activeSelf == true &&
                 UIGlobal.theShopInfoControl.GetRechargePanelActive == true)
            {
                return;

            }
        UIGlobal.GUIGotoShop(ShopType.ShopType_GetVC50);

        SetMoneyActive(true);

    }

    private void InvokeWinTime()
    {
        // Subtracts one second through TotalSeconds, so fractional seconds carry through. The next
        // RefreshFirstWinTime call ends the chain once the value reaches zero.
        TempTime = TimeSpan.FromSeconds(TempTime.TotalSeconds - 1);
        RefreshFirstWinTime(TempTime);
    }

}
