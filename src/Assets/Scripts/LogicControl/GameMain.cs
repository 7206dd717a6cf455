using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GUIGlobal;
using GUIBase;
using BeldeTo;
using System;

/// <summary>
/// The main game control
/// </summary>
public class GameMain : MonoBehaviour
{
    public const string AppVersion = "1.7.1";
    private const string FullPacketVersion = "1.7.1.1";
	static public GameMain gamemain;
	
	private float updateTargetListTime = 0f;
	private int terrainMask;
    static public GameMain shared;

    public VersionsID AreaVersion;
    /// <summary>
    /// 地区版本(AreaVersion 的值)中 VersionsID 未列出的
    /// </summary>
    public static class AreaVersionType
    {
        public const VersionsID Area_Korea = (VersionsID)4;    //韩国版: 注册时要求真实姓名+身份证号
    }
    public bool VietnamThirdPayIsOpen = false;

    public static int TimeError;
    public static int ScreenWidth;
    public static int ScreenHeight;
    static public int PurchaseChannel = 45;

    private int lastLeaveTick;
    private bool FullPacketFirstSetup = false;
    private GameObject VersionUpdaterObject;

    public static int SkillFingerID;
    private bool PrepareEndSkillRange = false;
    public static bool PressSkillAndMoved;
    public static bool TransferSkillFlag;
    private bool UsingStick = false;

    void Start()
    {
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
        gamemain = this;

        if (!PlayerPrefs.HasKey(FullPacketVersion))
        {
            FullPacketFirstSetup = true;
        }
        PlayerPrefs.SetString(FullPacketVersion, "true");

        Application.runInBackground = true;
        shared = this;
        gameObject.AddComponent<WWWLoader>();
        gameObject.AddComponent<GameEngine.ResourceManager>();
        gameObject.AddComponent<GameEngine.SceneManager>();
        Game.GameGloble.mainCamera = gameObject.GetComponent<DOTACamera>();
        Game.GameGloble.mainCamera.onPress += new BeldeTo.IntEvent(onPress);
        Game.GameGloble.mainCamera.ChaneBackGroundColorToWhite();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Game.GameGloble.mainCamera.ViewFPS = false;
 
		//When debugmode on, use debugger console
        GameDebugger.EnableDebug = false;
        if (GameDebugger.DebugMode)
            GameDebugger.GetInput("/debug");

        GameEngine.EffectManager.ShowEffectName = false;
        QualitySettings.SetQualityLevel(2);
        Application.targetFrameRate = 30;

        Game.GameGloble.crypt = new Game.Crypt();
        Game.GameGloble.localMessageLoop = new Game.LocalMessageLoop();
        Game.GameGloble.capsTest = new Game.AbiltiTest();

        GameEngine.ActorManager.Start();
        GameEngine.EffectManager.Start();
        GameEngine.MagicManager.Start();
        
		AudioManager.Start();
        MyConfig.LoadFromFile(VersionUpdater.streamingPath + "/config.txt", Initialize);
        SDKManager.InitSDK();
        PurchaseChannel = SDKManager.GetChannel();
    }

	private void Initialize()
    {
        if(SDKManager.IsVNChannel())
        {
            StartCoroutine(CheckVietnamThirdPay(SDKManager.VNPaymentUrl()));
        }
        transform.position = MyConfig.Info.CameraPos;
        transform.localRotation = Quaternion.Euler(MyConfig.Info.CameraRot);
        Game.GameGloble.mainCamera.viewDistance = PlayerPrefs.GetFloat("ViewDistance", MyConfig.Info.ViewDistance);
        Game.GameGloble.mainCamera.viewDistanceMin = MyConfig.Info.ViewDistanceMin;
        Game.GameGloble.mainCamera.viewDistanceMax = MyConfig.Info.ViewDistanceMax;

        #region get Player
        UILoginGlobal.SystemFlag = SystemInfo.deviceUniqueIdentifier;
        UILoginGlobal.GUIID = PlayerPrefs.GetString("username");
        UILoginGlobal.GUIPWD = PlayerPrefs.GetString("password");
        UILoginGlobal.loginVersion = PlayerPrefs.GetInt("Loginversion");
        UILoginGlobal.MyServerID = PlayerPrefs.GetInt("LastServerID");
        UIGlobal.IsNeedNewPlayerGuide = PlayerPrefs.GetInt("FreshmanGuid") != UIGlobal.FreshmanGuid;
        UIGlobal.LastVersion = PlayerPrefs.GetString("version");
        if (string.IsNullOrEmpty(UILoginGlobal.GUIID) || string.IsNullOrEmpty(UILoginGlobal.GUIPWD))
            UILoginGlobal.IsRememberPWD = false;
        else
            UILoginGlobal.IsRememberPWD = true;
        #endregion

        #region 玩家配置
        PlayerConfig.LoadConfig();
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            PlayerConfig.UseNetAddSpeed = false;
        #endregion

		#region UI
		GUIConsole.Start();
		UIGlobal.Start();		
		UILoginGlobal.LOGOPlayFinsh += new OnNormalEvent(BeginLoadUpdateScene);
		UIGlobal.GetLvUpdata += new OnushortEvent(GameUI.UIEvent.OnGetLvUpMessages);
        UIGlobal.ShowMessage += new OnNormalEvent(GameUI.UIEvent.ShowMessageBar);
        UIGlobal.ShowMessageBarInfo += new UIGlobal.ShowMessageEvent(GameUI.UIEvent.OnShowMessageBar);
        UIGlobal.ShowInputWindow += new UIGlobal.ShowInputEvent(GameUI.UIEvent.OnShowInputWindow);
		UIGlobal.ShowGetItemsInfo += new UIGlobal.ShowGetItemEvent(GameUI.UIEvent.OnGetItemsInfo);
		UIGlobal.OnUILoadFinish += new OnNormalEvent(GameUI.UIEvent.OnUILoadFinish);
        UIGlobal.ShareFbFriendAdd += new OnNormalEvent(GameUI.UIEvent.OnShareFbFriendAdd);
        UIGlobal.GetFbShareAward += new OnByteEvent(GameUI.UIEvent.OnGetShareAward);
		UILoginGlobal.OnChooseServer += new OnIntEvent(GameUI.UIEvent.OnChooseServer);
		UILoginGlobal.OnLogin += new OnThreeStrEvent(GameUI.UIEvent.OnLogin);
		UILoginGlobal.OnRegisterID += new OnSixStrEvent(GameUI.UIEvent.OnRegist);
		UILoginGlobal.OnAmendPWD += new OnThreeStrEvent(GameUI.UIEvent.OnChangePassword);
		UILoginGlobal.OnGetLanguageList += new OnNormalEvent(GameUI.UIEvent.GetLanguageData);
		UILoginGlobal.OnGetUserProtocol += new OnNormalEvent(GameUI.UIEvent.GetUserProtocol);
		UILoginGlobal.OnGetDecryptStr += new OnGetDecryptString(GameUI.UIEvent.OnGetDecryptTxt);
		UILoginGlobal.OnCloseNet += new OnBoolEvent(GameUI.UIEvent.OnCloseNet);
		UILoginGlobal.OnCloseNetEx += new OnCloseNetEx(GameUI.UIEvent.OnCloseNet);
		UILoginGlobal.OnFastLogin += new OnNormalEvent(GameUI.UIEvent.OnFastLogin);
		UILoginGlobal.OnUseNetAddSpeed += new OnBoolEvent(GameUI.UIEvent.OnNetSpeed);
		UILoginGlobal.OnGetPlayerName += new OnOneIntOneStringEvent(GameUI.UIEvent.OnCreateActor);
		UIGlobal.OnQueryContinue += new OnBoolEvent(GameUI.UIEvent.OnQueryContinue);
        UIGlobal.OnClickAnimation += new OnNormalEvent(StartUpdate);
		UIFriendGlobal.OnClickHallFriendBut += new OnNormalEvent(GameUI.UIEvent.OnHandleSocietyMessage);
		UIFriendGlobal.OnQueryFriends += new OnNormalEvent(GameUI.UIEvent.OnFriendsList);
		UIFriendGlobal.OnResponseApply += new OnIntBoolEvent(GameUI.UIService.InviteFriendOperation);
		UIFriendGlobal.OnWatchBattle += new OnStringEvent(GameUI.UIEvent.WatchBattle);
		UIFriendGlobal.OnQueryUnfaniliarPerson += new OnNormalEvent(GameUI.UIEvent.OnUnfaniliarList);
		UIFriendGlobal.OnMakeFriend += new OnStringEvent(GameUI.UIEvent.OnMakeFriend);
		UIFriendGlobal.OnDeleteFriend += new OnStringEvent(GameUI.UIEvent.OnDeleteFriend);
		UIFriendGlobal.OnEnterFriendRoom += new OnStringEvent(GameUI.UIEvent.OnEnterFriendRoom);
		UIFriendGlobal.OnInviteFriendEnterRoom += new OnStringEvent(GameUI.UIEvent.OnInviteFriendEnterRoom);
		UIFriendGlobal.OnChooseFriend += new OnStringEvent(GameUI.UIEvent.OnStarFrientdChat);
		UIFriendGlobal.OnSendTalkMessage += new OnDoubleStringEvent(GameUI.UIEvent.OnFriendChat);
		UIMailGlobal.OnChooseMail += new OnUIntEvent(GameUI.UIEvent.OnGetMailByID);
		UIMailGlobal.OnDeleteMail += new OnUIntEvent(GameUI.UIEvent.OnDeleteMail);
		UIMailGlobal.OnRequestUpdateMailsList += new OnBoolEvent(GameUI.UIEvent.OnQueryMailList);
		UIMailGlobal.OnCheckNewMail += new OnNormalEvent(GameUI.UIEvent.OnCheckNewMail);
		UIMailGlobal.OnGetMailReward += new OnUIntEvent(GameUI.UIEvent.OnGetMailReward);
		UIGlobal.OnChangeHead += new OnIntEvent(GameUI.UIEvent.OnChangeIcon);
		UIGlobal.OnAmendName += new OnStringEvent(GameUI.UIEvent.OnChangeName);
		UIGlobal.OnHorn += new OnStringEvent(GameUI.UIEvent.OnHornChat);
		UIGuildGlobal.OnCreateFaction += new OnOneIntOneStringEvent(GameUI.UIEvent.OnCreateGuild);
		UIGuildGlobal.OnQueryFactionList += new OnIntEvent(GameUI.UIEvent.OnQueryGuildList);
		UIGuildGlobal.OnSearchFaction += new OnOneIntOneStringEvent(GameUI.UIEvent.OnSearchGuild);
		UIGuildGlobal.OnApplyFaction += new OnIntEvent(GameUI.UIEvent.OnApplyGuild);
		UIGuildGlobal.OnUpdateFactionInfo += new OnNormalEvent(GameUI.UIEvent.OnQueryGuildInfo);
		UIGuildGlobal.OnQueryFactionApplyList += new OnIntEvent(GameUI.UIEvent.OnQueryGuildApplyList);
		UIGuildGlobal.OnIgnoreAllApply += new OnNormalEvent(GameUI.UIEvent.OnIgnoreAllFactionApply);
		UIGuildGlobal.OnInviteFaction += new OnStringEvent(GameUI.UIEvent.OnInviteGuild);
		UIGuildGlobal.OnIsAgreeApply += new OnOneIntOneStringEvent(GameUI.UIEvent.OnReplyApplyGuild);
		UIGuildGlobal.OnEditFactionNote += new OnStringEvent(GameUI.UIEvent.OnEditGuildNote);
		UIGuildGlobal.OnUpdateFactionManage += new OnIntEvent(GameUI.UIEvent.OnQueryGuildMembers);
		UIGuildGlobal.OnLeaveFaction += new OnStringEvent(GameUI.UIEvent.OnLeaveGuild);
		UIGuildGlobal.OnFactionEmploy += new OnOneIntOneStringEvent(GameUI.UIEvent.OnGuildEmploy);
		UIGuildGlobal.OnFactionChat += new OnStringEvent(GameUI.UIEvent.OnGuildChat);
		UIGuildGlobal.OnUpdateFactionChat += new OnNormalEvent(GameUI.UIEvent.OnGetGuildChatMembers);
		UIGuildGlobal.OnDisMissFaction += new OnNormalEvent(GameUI.UIEvent.OnDismissGuild);
		UIGuildGlobal.OnQueryGuildInfo += new OnNormalEvent(GameUI.UIEvent.OnQueryPlayerGuildInfo);
		UIGuildGlobal.OnQueryGuildNews += new OnushortEvent(GameUI.UIEvent.OnQueryPlayerGuildNews);
		UIGuildGlobal.OnLockGuild += new OnNormalEvent(GameUI.UIEvent.OnLockGuild);
		UIGuildGlobal.OnUnLockGuild += new OnNormalEvent(GameUI.UIEvent.OnUnlockGuild);
		UIGuildGlobal.OnClickTaskButton += new OnNormalEvent(GameUI.UIEvent.OnGetTaskInfo);
		UIGuildGlobal.OnGetTaskRewardButton += new OnushortEvent(GameUI.UIEvent.OnGetTaskReward);
		UIGuildGlobal.OnRefreshTaskButton += new OnushortEvent(GameUI.UIEvent.OnRefreshTask);
		UIGuildGlobal.OnClickActivateButton += new OnNormalEvent(GameUI.UIEvent.OnQueryGuildActivateItem);
		UIGuildGlobal.OnActivateItem += new OnByteUshortIntEvent(GameUI.UIEvent.OnActivateItem);
		UIGuildGlobal.OnClickGuildShop += new OnByteUshortEvent(GameUI.UIEvent.OnQueryGuildShopItem);
		UIGuildGlobal.OnExcGuildShopItem += new OnushortEvent(GameUI.UIEvent.OnSendExcGuildShopItem);
		UIRankGlobal.OnQueryTopRank += new OnIntEvent(GameUI.UIEvent.OnQueryTopRank);
		UIPlayerGlobal.OnQueryMapHistory += new OnNormalEvent(GameUI.UIEvent.OnQueryMapHistory);
		UIPlayerGlobal.OnQueryAllTitleInfo += new OnNormalEvent(GameUI.UIService.GetAllTitleInfo);
		UIPlayerGlobal.OnQueryAllVitalityInfo += new OnNormalEvent(GameUI.UIService.GetAllVitalityInfo);
		UIPlayerGlobal.OnGetVitlatyOrMission += new OnByteEvent(GameUI.UIEvent.OnGetVitalityBoxOrMission);
		UIPlayerGlobal.OnGetCode += new OnNormalEvent(GameUI.UIEvent.OnGetInviteCode);
		UIPlayerGlobal.OnGetGold += new OnNormalEvent(GameUI.UIEvent.OnGetInviteGold);
		UIPlayerGlobal.OnGetCash += new OnNormalEvent(GameUI.UIEvent.OnGetInviteCash);
		UIPlayerGlobal.OnActiveInviter += new OnStringEvent(GameUI.UIEvent.OnActiveInvite);
		UIGlobal.OnMatching += new OnIntEvent(GameUI.UIEvent.OnMatchingGame);
		UIGlobal.OnMoreMatching += new OnIntEvent(GameUI.UIEvent.OnCreateTeam);
		UIGlobal.OnOutMoreMatching += new OnNormalEvent(GameUI.UIEvent.OnLeaveTeam);
		UIFriendGlobal.OnMoreMatchingInviteFriend += new OnStringEvent(GameUI.UIEvent.OnInviteTeam);
		UIGlobal.OnCancelMatching += new OnNormalEvent(GameUI.UIEvent.OnCancelMatching);
		UIRankGlobal.OnLoadTopPanel += new OnNormalEvent(GameUI.UIEvent.OnLookTopRanking);
		UIRankGlobal.OnGetLeagueLevelTxt += new OnGetLeagueStr(GameUI.UIEvent.OnGetLeagueLevelTxt);
		UIFriendGlobal.OnClickLoadHallFriend += new OnNormalEvent(GameUI.UIEvent.OnLoadHallFriend);
		UILotteryGlobal.OnClickLotteryBtn += new OnNormalEvent(GameUI.UIEvent.OnLoadLottery);
		UILotteryGlobal.OnInitLottery += new OnNormalEvent(GameUI.UILotteryEvent.OnInitLottery);
		UILotteryGlobal.OnDoLottery += new OnIntEvent(GameUI.UILotteryEvent.OnDoLottery);
		UIMatchGlobal.OutTeamPlayer += new OnStringEvent(GameUI.UIEvent.OnKickTeamMember);
		UIWatchGlobal.OnQuitWatch += new OnNormalEvent(GameUI.UIEvent.OnQuitWatchBattle);
		UIWatchGlobal.OnStartPause += new OnNormalEvent(GameUI.UIEvent.PauseOrStartMatch);
		UIMailGlobal.OnLoadMailScene += new OnNormalEvent(GameUI.UIEvent.OnLoadHallMail);
		UIGlobal.OnClickNewsButton += new OnNormalEvent(GameUI.UIEvent.OnLoadNewsScreen);
		UIGlobal.OnClickSportsButton += new OnNormalEvent(GameUI.UIEvent.OnLoadStartScreen);
		UIGlobal.OnClickShopButton += new OnNormalEvent(GameUI.UIEvent.OnLoadHallShopScreen);
		UIGlobal.OnClickInformationButton += new OnNormalEvent(GameUI.UIEvent.OnLoadHallInformationScreen);
		UIGlobal.OnClickAchieve += new OnNormalEvent(GameUI.UIEvent.OnLoadHallAchieve);
		UIGlobal.OnClickBag += new OnNormalEvent(GameUI.UIEvent.OnLoadHallBag);
		UIGlobal.OnClickOptionButton += new OnNormalEvent(GameUI.UIEvent.OnLoadHallOption);
		UIGlobal.OnClickPreviewHeroModel += new OnIntEvent(GameUI.UIEvent.OnLoadHeroModel);
		UIGlobal.OnClickFactionButton += new OnNormalEvent(GameUI.UIEvent.OnLoadFactionScreen);
		UIGlobal.OnClickAbilityButton += new OnNormalEvent(GameUI.UIEvent.OnLoadAbilityScene);
		UIGlobal.OnClickGemButton += new OnNormalEvent(GameUI.UIEvent.OnLoadGemScene);
		UIGlobal.OnClickVideoTapeButton += new OnNormalEvent(GameUI.UIEvent.OnLoadVideotap);
		UIGlobal.OnClickDayTaskButton += new OnNormalEvent(GameUI.UIEvent.OnLoadDayTask);
		UIGlobal.OnClickHallHero += new OnNormalEvent(GameUI.UIEvent.OnLoadHallHero);
		UIGlobal.OnEnterRoomList += new OnushortEvent(GameUI.UIEvent.OnEnterRoomList);
		UIGlobal.OnClickActive += new OnByteEvent(GameUI.UIEvent.OnClickActive);
		UIGlobal.OnEnterRoom += new OnOneIntOneStringEvent(GameUI.UIEvent.OnEnterRoom);
		UIGlobal.OnReportPlayer += new OnReportPlayerbehavior(GameUI.UIEvent.OnReportPalyerFight);
		UIRoomGlobal.OnLeaveRoom += new OnIntEvent(GameUI.UIEvent.OnLeaveRoom);
		UIGlobal.OnCreateRoom += new OnFourValueEvent(GameUI.UIEvent.OnCreateRoom);
		UIRoomGlobal.OnSelectedHero += new OnDoubleIntEvent(GameUI.UIEvent.OnSelectedHero);
		UIRoomGlobal.OnClickHeroHead += new OnIntEvent(GameUI.UIEvent.OnQueryHeroName);
		UIRoomGlobal.OnClickHeroSkin += new OnDoubleIntEvent(GameUI.UIEvent.OnQueryHeroSkinID);
		UIRoomGlobal.OnBanHero += new OnIntEvent(GameUI.UIEvent.OnSendBanHero);
		UIRoomGlobal.OnQueryChangeHero += new OnByteEvent(GameUI.UIEvent.OnQueryChangeHero);
		UIRoomGlobal.OnSendChangeHero += new OnByteEvent(GameUI.UIEvent.OnSendChangeHero);
		UIRoomGlobal.OnSendResultChangeHero += new OnByteEvent(GameUI.UIEvent.OnSendResultChangeHero);
		UIRoomGlobal.OnStartGame += new OnNormalEvent(GameUI.UIEvent.OnStartGame);
        UIRoomGlobal.OnRandomHero += new OnNormalEvent(GameUI.UIEvent.OnRandomHero);
		UIGlobal.OnLoadWaitPanelFinish += new OnNormalEvent(GameUI.UIEvent.OnLoadWaitPanelFinish);
		UIGlobal.OnLoadProgress += new OnNormalEvent(GameUI.UIEvent.OnLoadProgress);
		UIGlobal.OnShortCutOne += new OnNormalEvent(GameUI.UIEvent.OnShortCutOne);
		UIGlobal.OnShortCutTwo += new OnNormalEvent(GameUI.UIEvent.OnShortCutTwo);
		UIGlobal.OnDoSkillPress += new OnDoubleIntEvent(GameUI.UIEvent.OnDoSkillPress);
		UIGlobal.OnDoSkillRelease += new OnDoubleIntEvent(GameUI.UIEvent.OnDoSkillRelease);
		UIGlobal.OnLearnSkill += new OnIntEvent(GameUI.UIEvent.OnLearnSkill);
		UIGlobal.OnQueryItemInfo += new OnQueryEquipInfo(GameUI.UIEvent.OnQueryItemInfo);
		UIGlobal.OnRefreshDown += new OnIntEvent(GameUI.UIEvent.OnDownRefreshShop);
		UIGlobal.OnBuyEquip += new OnIntEvent(GameUI.UIEvent.OnBuyItem);
		UIGlobal.OnSellEquip += new OnIntEvent(GameUI.UIEvent.OnSellItem);
		UIGlobal.OnFightingShop += new OnNormalEvent(GameUI.UIEvent.OnFightingShop);
		UIGlobal.OnGetItemParent += new OnIntEvent(GameUI.UIEvent.OnGetItemParent);
		UIGlobal.OnPressMiniMap += new OnDoubleFloatEvent(MiniMapPress);
		UIGlobal.OnReleaseMiniMap += new OnDoubleFloatEvent(MiniMapRelease);
		UIGlobal.OnMapLab += new OnIntVectorEvento(GameUI.UIEvent.OnMapHint);
		UIDefineEquipGlobal.OnDefineEquip += new OnNormalEvent(GameUI.UIEvent.OnOpenDefineEquip);
		UIRoomGlobal.OnClickRoomSkill += new OnDoubleIntEvent(GameUI.UIEvent.OnGetSkillID);
		UIGlobal.OnChangePlayerView += new OnNormalEvent(GameUI.UIEvent.OnChangePlayerView);
		UIRoomGlobal.OnClickChangePosition += new OnIntEvent(GameUI.UIEvent.OnChangePlayerSeat);
		UIRoomGlobal.OnClickGetOutPlayer += new OnIntEvent(GameUI.UIEvent.OnRoomOwnerKick);
		UIRoomGlobal.OnClickAddAIPlayer += new OnDoubleIntEvent(GameUI.UIEvent.OnAddAI);
		UIRoomGlobal.OnSelectedSkills += new OnDoubleIntEvent(GameUI.UIEvent.OnSelectSkill);
		UIGlobal.OnLeaveFightEndStatistics += new OnNormalEvent(GameUI.UIEvent.OnLeaveFight);
		UIRoomGlobal.OnInputChatInfo += new OnStringEvent(GameUI.UIEvent.OnSendChatInfo);
		UIRoomGlobal.OnSendShortChat += new OnByteEvent(GameUI.UIEvent.OnSendShortChat);
		UIGlobal.OnGetTxt += new OnGetStr(GameUI.UIEvent.OnGetTxt);
		UIGlobal.OnGetUIText += new OnGetStr(GameUI.UIEvent.OnGetUIText);
		UIGlobal.QueryHelpText += new OnGetStringList(GameUI.UIEvent.OnQueryHelText);
		UIGlobal.MessageOnPress += new OnIntEvent(Game.GameGloble.mainCamera.UIPress);
        UIGlobal.MessageOnRelease += new OnIntEvent(Game.GameGloble.mainCamera.UIRelease);
		UIGlobal.OnBuyHeroByMoney += new OnIntEvent(GameUI.UIEvent.OnBuyHeroByMoney);
		UIGlobal.OnBuyHeroByTicket += new OnIntEvent(GameUI.UIEvent.OnBuyHeroByTicket);
		UIWeaponGlobal.OnBuyWeapon += new OnushortEvent(GameUI.UIEvent.OnBuyWeapon);
		UIWeaponGlobal.OnChooseUseWeapon += new OnByteEvent(GameUI.UIEvent.OnChooseWeapon);
		UIGlobal.OnClickSurrender += new OnNormalEvent(GameUI.UIEvent.OnSurrenderStart);
		UIGlobal.OnAgree += new OnNormalEvent(GameUI.UIEvent.OnSurrenderYes);
		UIGlobal.OnRefuse += new OnNormalEvent(GameUI.UIEvent.OnSurrenderNo);
		UIGlobal.UIPlaySE += new OnAudioEvent(GameUI.UIEvent.UIPlaySE);
        UIGlobal.UIPlayBGM += new OnAudioEvent(GameUI.UIEvent.UIPlayBGM);
		UIGlobal.IsMuteSound += new OnBoolEvent(GameUI.UIEvent.IsMuteSound);
		UIGlobal.MainSound += new OnFloatEvent(GameUI.UIEvent.ChangeMainVolume);
		UIGlobal.GroundSound += new OnFloatEvent(GameUI.UIEvent.ChangeBGMVolume);
		UIGlobal.SoundEffect += new OnFloatEvent(GameUI.UIEvent.ChangeSEVolume);
		UIGlobal.OnClickJoyStick += new OnVector2Event(OnClickJoyStick);
		UIGlobal.OnPressSkillStick += new OnVector3Event(ReadySkill);
		UIGlobal.OnReleaseStick += new OnNormalEvent(OnReleaseStick);
		UIGlobal.OnClickSetFreeView += new OnBoolEvent(GameUI.UIEvent.OnClickSetFreeView);
		UIGlobal.OnClickMySelfHead += new OnNormalEvent(GameUI.UIEvent.OnClickMySelfHead);
		UIGlobal.OnClickArmyHero += new OnIntEvent(GameUI.UIEvent.OnClickArmyHero);
		UIGlobal.SceneFogLight += new OnFloatEvent(FogOfWarManager.ChangeFogAlpha);
		UIGlobal.CameraMoveSpeed += new OnFloatEvent(Game.GameGloble.mainCamera.ChangePressMoveSpeed);
		UIGlobal.CameraSensitivity += new OnFloatEvent(Game.GameGloble.mainCamera.ChangeMoveThreshold);
		UIGlobal.OnGetMapLab += new OnIntVectorEvento(GameEngine.EffectManager.ShowMapHint);
	    UIVideoGlobal.OnPlayVideo += new OnByteAndStringEvent(GameUI.UIEvent.OnPlayVideo);
	    UIVideoGlobal.OnSaveVideo += new OnByteTwoString(GameUI.UIEvent.OnSaveVideo);
	    UIVideoGlobal.OnDeleteVideo += new OnByteAndStringEvent(GameUI.UIEvent.OnDeleteVideo);
        UIVideoGlobal.OnUpLoadVideo += new OnByteAndStringEvent(GameUI.UIEvent.OnUpLoadVideo);
        UIVideoGlobal.OnDownLoadVideo += new OnByteAndStringEvent(GameUI.UIEvent.OnDownLoadVideo);
        UIVideoGlobal.OnHandlePlayVideo += new OnNormalEvent(GameRecorder.PlayMode_Continue);
        UIVideoGlobal.OnHandleSuspendPlayVideo += new OnNormalEvent(GameRecorder.PlayMode_Pause);
        UIVideoGlobal.OnQuickPlay += new OnNormalEvent(GameRecorder.PlayMode_AddSpeed);
        UIVideoGlobal.OnSlowPlay += new OnNormalEvent(GameRecorder.PlayMode_ReduceSpeed);
        UIVideoGlobal.OnOutPlayVideo += new OnNormalEvent(GameRecorder.PlayMode_EndPlay);
		UILoginGlobal.OnLoginSceneLoadFinish += new OnNormalEvent(OnLoginSceneLoadFinish);
		AbilityGlobal.RequestTalentDescribe += new OnDoubleIntEvent(GameUI.UIEvent.OnQueryTalentDescribe);
		AbilityGlobal.SaveTalent += new OnSaveTalent(GameUI.UIEvent.OnSaveTalents);
		AbilityGlobal.OnUseTalent += new OnIntEvent(GameUI.UIEvent.OnSelectTalent);
		UIChatGlobal.OnSendChat += new OnByteAndStringEvent(GameUI.UIEvent.OnSendHallChatInfo);
		UIPromotionGlobal.OnRequestPromotionData += new OnNormalEvent(GameUI.UIEvent.OnGetPromotionClassData);
		UIPromotionGlobal.OnBuyPromotionThing += new OnDoubleIntBoolEvent(GameUI.UIEvent.OnHallBuyItem);
		UIActivityGlobal.OnGetHolyAward += new OnByteEvent(GameUI.UIEvent.OnHolyDayExchange);        
		UIActivityGlobal.OnGetHolyDayData += new OnNormalEvent(GameUI.UIEvent.GetHolydayData);
		UIActivityGlobal.OnClickReward += new OnNormalEvent(GameUI.UIEvent.OnLoadActivityReward);
		UIActivityGlobal.OnUIGetLoginReward += new OnNormalEvent(GameUI.UIEvent.OnGetLoginReward);
		UIActivityGlobal.OnGetLevelAward += new OnByteEvent(GameUI.UIEvent.OnGetLvAward);
		UIChatGlobal.OnLoadChatScene += new OnNormalEvent(GameUI.UIEvent.OnLoadHallChatScene);
        UIAchievementGlobal.OnGetAchievementMinute += new OnOneIntOneByteEvent(GameUI.UIService.GetAchievementMinute);
        UIAchievementGlobal.OnUseTitle += new OnByteEvent(GameUI.UIService.SendUseTitleID);
        #endregion

        #region PurchaseEvent

		UIPayGlobal.OnHallPurchase += new OnNormalEvent(GameUI.UIEvent.OnUpdateHallPurchase);
		UIPayGlobal.OnSendBill += new OnStringEvent(GameUI.UIEvent.OnSendBill);
        UIPayGlobal.OnPurchaseRequest += new OnStringEvent(GameUI.UIEvent.OnPurchaseRequest);
        SDKManager.OnPurchaseInitDone += new SDKManager.PurchaseInitResultEvent(UIPayGlobal.OnPurchaseInittilDone);
        SDKManager.OnPurchaseDone += new SDKManager.PurchaseResultEvent(UIPayGlobal.OnPurchaseDone);
        SDKManager.OnRegisterResult += new SDKManager.RegisterResutEvent(GameUI.UIEvent.OnSDKRegisterResoult);
        
        SDKManager.OnLoginResult += new SDKManager.LoginResutEvent(GameUI.UIEvent.OnSDKLoginResoult);
        SDKManager.OnSDKQuit += new SDKManager.SDKQuitEvent(OnExitGame);
        SDKManager.OnLJSDKQuit += new SDKManager.LJSDKQuitEvent(OnUIExitGame);
		SDKManager.OnSDKSetUserId += new SDKManager.SDKSetUserIdEvent(SDKSetUserId);
        SDKManager.OnSDKChangeLogin += new SDKManager.SDKChangeLoginEvent(OnSDKChangeLogin);
        SDKManager.ALVAVEXFacebookInvite += new SDKManager.ALVAVEXFacebookInviteEvent(UIGlobal.OnFbInviteFriendAdd);
        #endregion

        for(int i = 0; i < 4; i++)
		{
			UIGlobal.UISkills[i].State = (byte)SkillState.FREE;
			UIGlobal.UISkills[i].CanLearn = false;
		}


        AudioManager.ChangeMainVolume(PlayerConfig.MainSound);
        AudioManager.ChangeBGMVolume(PlayerConfig.GroundSound);
        AudioManager.ChangeSEVolume(PlayerConfig.SoundEffect);

        Game.GameGloble.myUDPTest = new UDPTest.UDPTestServer();
        Game.GameGloble.myNetwork = new Game.GameNetwork();
        Game.GameGloble.myView = new ClientViewClasses.ClientView();
        terrainMask = LayerMask.NameToLayer("Terrain");

		LoadLOGOAnima(BuildLOGOAnimaScene);
    }
    public void SaveAccount()
    {
        PlayerPrefs.SetString("username", UILoginGlobal.GUIID);
        if (UILoginGlobal.IsRememberPWD)
        {
            PlayerPrefs.SetString("password", UILoginGlobal.GUIPWD);
        }
        else
        {
            PlayerPrefs.SetString("password", string.Empty);
        }
        PlayerPrefs.SetInt("LastServerID", UILoginGlobal.MyServerID);
        if (UILoginGlobal.loginVersion != UILoginGlobal.CurrLoginVersion)
            PlayerPrefs.SetInt("Loginversion", UILoginGlobal.CurrLoginVersion);
        UILoginGlobal.loginVersion = UILoginGlobal.CurrLoginVersion;
        PlayerPrefs.SetInt("FreshmanGuid", UIGlobal.FreshmanGuid);
        PlayerPrefs.Save();
    }
    public static void SaveGuid()
    {
        PlayerPrefs.SetInt("FreshmanGuid", UIGlobal.FreshmanGuid);
        PlayerPrefs.Save();
    }
    private void SaveVersion()
    {
        PlayerPrefs.SetString("version", UIGlobal.Version);
        PlayerPrefs.Save();
    }
	private static bool mUseUpdate = false;
	public static bool UseUpdate
	{
		get
		{
			return mUseUpdate;
		}
	}
    private void StartToUpdate()
    {
		if(UIGlobal.logoAnima != null)
			UIGlobal.logoAnima.CloseAnimaScene();
		mUseUpdate = true;

        string siteId = MyConfig.Info.UpdateHost;
        string siteReserveId = MyConfig.Info.ReserveUpdateHost;
        string folderRel;
        string resolutionFolderName = "/Common";
		bool bFullPacket = false;
		if(PlayerPrefs.HasKey(FullPacketVersion))
		{
			bFullPacket = true;
		}
#if UNITY_IPHONE
		folderRel = "/iOS";
#elif UNITY_ANDROID
		folderRel = "/Android_GLES2";
#elif UNITY_WP8
		folderRel = "/WP8";
#elif UNITY_BLACKBERRY
		folderRel = "/BlackBerry";
#elif UNITY_WEBPLAYER
		folderRel = "/webplayer";
#else
		folderRel = "/OTHER";
#endif
        VersionUpdaterObject = new GameObject("VersionUpdater");
        VersionUpdaterObject.AddComponent<VersionUpdater>().CheckUpdate(siteId, siteReserveId, folderRel, resolutionFolderName, UpdateFinish, bFullPacket, FullPacketFirstSetup);
    }
    private void UpdateFinish(bool Finish)
    {
        if (Finish)
        {
            UIGlobal.Version = VersionUpdater.LocalVersion;
            UIGlobal.GameUpdateOverWaitScene();
            Debug.Log("Update Finish!");
            PingServer.PrepareLoadFromFile("ServerList.txt");
            LoadAllData();
        }
        else
        {
			UIGlobal.Version = GameMain.AppVersion;
            NGUIDebug.Log("Update Failed!");
            Debug.LogError("Update Failed!");
        }
    }

	private void LoadLOGOAnima(NormalEvent FinishedEvent)
	{
		GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Scene/LOGOAnimaScene", GameEngine.ResourceType.RT_Prefab, false);
		GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Resources/LOGOAnima", GameEngine.ResourceType.RT_Prefab, false);
		GameEngine.ResourceManager.sharedManager.StartLoadRescource(FinishedEvent);
	}

    public void LoadLOGO(NormalEvent FinishedEvent)
    {
		GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Scene/LoginLogo", GameEngine.ResourceType.RT_Prefab, false);
		GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Resources/Logo", GameEngine.ResourceType.RT_Prefab, false);
		GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Resources/UpdateFont", GameEngine.ResourceType.RT_Prefab, false);
		GameEngine.ResourceManager.sharedManager.StartLoadRescource(FinishedEvent);
    }
	private void BuildLOGOAnimaScene()
	{
		List<string> Resources = new List<string>();
		Resources.Add("LOGOAnima");
		GUIConsole.BuildSingleScene("LOGOAnimaScene", Resources, null);
	}
	private void BeginLoadUpdateScene()
	{
		LoadLOGO(BuildLOGOScene);
	}
    private void BuildLOGOScene()
    {
        List<string> Resources = new List<string>();
        Resources.Add("Logo");
        Resources.Add("UpdateFont");
        GUIConsole.BuildSingleScene("LoginLogo", Resources, null);
    }

	private void StartUpdate()
	{
		StartToUpdate();
	}

    private void LoadAllData()
    {        
        if (Game.GameUserDefinedEquip.IsDefineTableExist) Game.GameUserDefinedEquip.PrepareLoadFromFile();
        Game.UpdateLog.PrepareLoadFromFile("Notice.txt");
        
        if (AreaVersion == VersionsID.Normal)
        {
            Game.UpdateProtocol.PrepareLoadFromFile("userprotocol.txt");
        }        
        Game.DataTextLoader.PrepareLoadAllData("Data.melsavo");
		FileLoader.StartLoad(OnUISceneLoadFinish);
    }


    private void LoadDesFullData()
    {
        if ((UILoginGlobal.LanguageList.Count < (int)PlayerConfig.NowLanguage) || (string.IsNullOrEmpty(UILoginGlobal.LanguageList[(int)PlayerConfig.NowLanguage - 1].Packet)))
        {
            Game.DataTextLoader.PrepareLoadDesData(UILoginGlobal.LanguageList[0].Packet);
        }
        else
        {
            Game.DataTextLoader.PrepareLoadDesData(UILoginGlobal.LanguageList[(int)(PlayerConfig.NowLanguage) - 1].Packet);
        }
    }

    /// <summary>
    /// 准备加载本地音频信息。
    /// </summary>
    private void LoadAudioinfo()
    {
        Game.GameAudioPath.PrepareLoadFromFile("tb_audioPath.csv");
        AudioManager.PrepareLoadFromFile("tb_audios.csv");
        AudioManager.PrepareLoadIndexList("tb_audioIndex.csv");
        AudioManager.PrepareLoadPackedList("tb_audioPackedList.csv");
        HeroVoiceManager.PrepareLoadInfoListFromFile("tb_heroVoiceInfo.csv");
        HeroVoiceManager.PrepareLoadGroupListFromFile("tb_heroVoiceGroup.csv");
        SceneSEManager.PrepareLoadFromFile("tb_SceneSE.csv");
        FileLoader.StartLoad(LoadCommonData);
    }

    private void LoadCommonData()
    {

        Fliter.LoadFromFile(VersionUpdater.streamingPath + "/tb_filter_name.csv");
        if (Game.GameUserDefinedEquip.IsDefineTableExist) Game.GameUserDefinedEquip.PrepareLoadFromFile();
        ShieldTraditional.LoadFromFile("tb_Traditional.csv");
        UISceneList.PrepareLoadFromFile("tb_ui_Scene.csv");
        Game.HeroList.PrepareLoadFromFile("tb_heros.csv");
        GameEngine.EffectManager.PrepareLoadFromFile("tb_effects.csv");
        GameEngine.EffectManager.PrepareLoadGroupList("tb_effectGroup.csv");
        GameEngine.EffectManager.PrepareLoadIndexList("tb_effectIndex.csv");
        Game.SkillList.PrepareLoadFromFile("tb_skills.csv");
        Game.SummonSkills.PrepareLoadFromFile("tb_SummonSkill.csv");
        Game.MapList.PrepareLoadFromFile("tb_maps.csv");
        Game.ItemList.PrepareLoadFromFile("tb_items.csv");
        Game.SkillDescribeList.PrepareLoadFromFile("tb_skill_describe.csv");
        Game.FixedEquipments.PrepareLoadFromFile("tb_equipment_recommended.csv");
        Game.RoleList.PrepareLoadFromFile("tb_roles.csv");
        UICache.HallItemsCache.PrepareLoadHallItemsFromFile("tb_Things.csv");
        Game.GameTalents.PrepareLoadFromFile("tb_talent.csv");
        Game.UpdateLog.PrepareLoadFromFile("Notice.txt");

        if (AreaVersion == VersionsID.Normal)
        {
            Game.UpdateProtocol.PrepareLoadFromFile("userprotocol.txt");
		}
        Game.AdvancedEquipList.PrepareLoadFromFile("tb_equip_advanced.csv");
        Game.RechargeList.PrepareLoadFromFile("tb_recharges.csv");        
        Game.MonthCardList.PrepareLoadFromFile("tb_MonthCard.csv");
        UICache.DayAwardCache.PrepareLoadAwardFromFile("tb_awards.csv");
        Game.DBAchievements.PrepareLoadFromFile("tb_achievements.csv");
        Game.DBANews.PrepareLoadFromFile("tb_News.csv");
        Game.GameUIText.PrepareLoadFromFile("tb_text_label.csv");
        Game.GameInfoList.PrepareLoadFromFile("tb_ui_string.csv");
        UICache.MagicStoneCache.PrepareLoadStonesFromFile("tb_magic_stone.csv");
        UICache.MagicStoneCache.PrepareLoadSlotFromFile("tb_magic_stone_slot.csv");
        Game.GameWeapon.PrepareLoadFromFile("tb_weapons.csv");
        Game.GameGuildItem.PrepareLoadFromFile("tb_guild_item.csv");
        Game.DBAAd.PrepareLoadFromFile("tb_ad.csv");
        Game.GameLanguage.PrepareLoadFromFile("tb_ui_language.csv");
        Game.DBADesHero.PrepareLoadFromFile("tb_des_heros.csv");

        FileLoader.StartLoad(OnUISceneLoadFinish);
    }    
    public void LoadDesPacket()
    {
        LoadDesFullData();

    }

    private void OnLoginLoadDesData()
    {
        string path;
        if (string.IsNullOrEmpty(UILoginGlobal.LanguageList[(int)(PlayerConfig.NowLanguage) - 1].PcSourcePath))
        {
            path = UILoginGlobal.LanguageList[0].Packet;
        }
        else
        {
            path = UILoginGlobal.LanguageList[(int)(PlayerConfig.NowLanguage) - 1].PcSourcePath;
        }
        string pack = VersionUpdater.streamingPath;
        Game.DataTextLoader.PrepareLoadItemText(pack + path + "/tb_des_item.csv");
        Game.DataTextLoader.PrepareLoadTalentDescribe(pack + path + "/tb_des_talent.csv");
        Game.DataTextLoader.PrepareLoadHeroName(pack + path + "/tb_name_hero.csv");
        Game.SkillDesList.PrepareLoadFromFile(pack + path + "/tb_des_skill.csv");
        Game.DesAchievement.PrepareLoadFromFile(pack + path + "/tb_des_achievements.csv");
        Game.TaskDesList.PrepareLoadFromFile(pack + path + "/tb_des_task.csv");
        UICache.HallItemsCache.PrepareLoadHallItemsDescribeFromFile(pack + path + "/tb_des_things.csv");
        Game.DBATitle.PrepareLoadFromFile(pack + path + "/tb_title.csv");
        UICache.MagicStoneCache.PrepareLoadStonesDescribeFromFile(pack + path + "/tb_magic_stone_describe.csv");
        Game.HelpTextList.PrepareLoadFromFile(pack + path + "/tb_help.csv");
        Game.DBATips.PrepareLoadFromFile(pack + path + "/tb_notice.csv");        
        UICache.RandomNameCache.PrepareLoadNameFromFile(pack + path + "/tb_random_name.csv");        
        Game.GamePromotions.PrepareLoadFromFile(pack + path + "/tb_GiftPacks.csv");
        Game.DBALvMessage.PrepareLoadFromFile(pack + path + "/tb_lvMessage.csv");
        Game.GameWeaponDes.PrepareLoadFromFile(pack + path + "/tb_des_weapons.csv");
        GameActive.PrepareLoadFromFile(pack + path + "/tb_des_active.csv");
        Game.DBAShortSpeak.PrepareLoadFromFile(pack + path + "/tb_shortspeak.csv");
        Game.GameHolidayAward.PrepareLoadFromFile(pack + path + "/tb_holidayaward.csv");
        Game.GameVitalityBox.PrepareLoadFromFile(pack + path + "/tb_ui_vitalityboxes.csv");
        Game.GameVitalityMission.PrepareLoadFromFile(pack + path + "/tb_ui_vitalitymissions.csv");
    }

    private void OnUISceneLoadFinish()
    {
        Game.GameGloble.NowTextureQuality = (int)PlayerConfig.TextureQuality;

        if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.High)
            QualitySettings.masterTextureLimit = 0;
        else if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.Middle)
            QualitySettings.masterTextureLimit = 1;
        else if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.Low)
            QualitySettings.masterTextureLimit = 1;

        if (Game.GameGloble.capsTest != null)
            Game.GameGloble.capsTest.StartRecord("Login");

        GUIConsole.PrepareLoadGUIScene("UIFmScene");
        GUIConsole.PrepareLoadGUIScene("MessageBar_Anchor");
        GUIConsole.PrepareLoadGUIScene("OnLoadControl_Anchor");
        GUIConsole.PrepareLoadGUIScene("UILoginScene");
		GUIConsole.BeginLoadScene(false,OnEnterLoginScene);
        Game.GameGloble.gameState = Game.GameState.GAME_LOGIN;
    }

    private void OnEnterLoginScene()
    {
        GameUI.UIService.InitializeLog();
        SaveVersion();
        GameObject.Destroy(this.VersionUpdaterObject);
    }


    private void OnLoginSceneLoadFinish()
    {
        if (!PlayerConfig.UseNetAddSpeed)
        {
            foreach (KeyValuePair<int, ServerGroup> pGroup in PingServer.ServerGroups)
            {
                UIServer Server = new UIServer();
                Server.ServerID = pGroup.Value.ID;
                Server.ServerName = pGroup.Value.Name;
                Server.ServerType = 0;
                UILoginGlobal.GameServerList.Add(Server);
            }
			if (UILoginGlobal.MyServerID > 0 && UILoginGlobal.MyServerID <= PingServer.ServerGroups.Count)
			{
				GameUI.UIEvent.OnChooseServer(UILoginGlobal.MyServerID);
			}
			else
			{
				GameUI.UIEvent.OnChooseServer(1);
			}
            UILoginGlobal.GameUpdateServerList();            
        }
    }

    private void OnExitGame(bool isExit)
    {
        if (isExit)
        {
            if (SDKManager.NotThirdPlatform() || (!SDKManager.NotThirdPlatform() && !SDKManager.UseSDKQuitUI()))
            {
                SDKManager.SDKExit();
            }
            SDKManager.SDKRelease();
            Application.Quit();
        }
    }
    private void OnUIExitGame(bool isUIExit)
    {
        if (isUIExit)
        {
            SDKManager.SDKRelease();
            Application.Quit();
        }
        else
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(1002), new OnBoolEvent(OnExitGame));
        }
    }


    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SDKManager.NotThirdPlatform() && SDKManager.UseSDKQuitUI())
            {
                SDKManager.SDKExit();
            }
            else
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(1002), new OnBoolEvent(OnExitGame));
            }
            return;
        }
        // 冷却计时: Direction 0 倒数到0, 否则正数到最大值
        foreach (CDTime cd in UIGlobal.CDTimeList)
        {
            cd.CurrCDTime = cd.Direction > 0 ? Mathf.Min(cd.CurrCDTime + Time.deltaTime, cd.MaxCDTime) : Mathf.Max(cd.CurrCDTime - Time.deltaTime, 0f);
        }
        switch (Game.GameGloble.gameState)
        {
            case Game.GameState.GAME_UPDATE:
                {
                    break;
                }
            case Game.GameState.GAME_LOADING:
                {
                    GameUI.UIGloble.nowLoadAsset = GameEngine.ResourceManager.sharedManager.nowLoadAssetName;
                    GameUI.UIGloble.nowLoadProgress = (Mathf.CeilToInt(GameEngine.ResourceManager.sharedManager.nowLoadProgress * 100));
                    UIGlobal.GameRefreshLoadResourceInfo(GameEngine.ResourceManager.sharedManager.nowLoadAssetName + " : " + (GameEngine.ResourceManager.sharedManager.nowLoadProgress * 100) + "%");
                    Game.GameGloble.LoadCount = GameEngine.ResourceManager.sharedManager.LoadListCount + GameEngine.SceneManager.sharedManager.LoadListCount;
                    break;
                }
            case Game.GameState.GAME_LOGIN:
                {
                    break;
                }
            case Game.GameState.GAME_HALL:
                {
                    break;
                }
            case Game.GameState.GAME_ROOM:
                {
                    break;
                }
            case Game.GameState.GAME_FIGHTING:
                {
                    if (Game.GameGloble.inReadySkill && (!PlayerConfig.IsUseSimpleAttackHandle || TransferSkillFlag))
                    {
                        ReadySkill();
                    }

                    if (Time.time - updateTargetListTime >= 1f && !Game.GameGloble.JudgMode)
                    {
                        if (null == Game.GameGloble.MainActor) break;
                        GameEngine.ActorManager.UpdateTargetList(Game.GameGloble.MainActor.transform.position, 60, Game.GameGloble.MainActor.Camp);

                        updateTargetListTime = 0f;

                        if (Game.GameGloble.SelectedActor != null && Game.GameGloble.SelectedActor.Type == GameEngine.ActorController.ActorType.Building
                            && !Game.GameGloble.MainActor.CheckNearToActor(Game.GameGloble.SelectedActor, 80f))
                        {
                            Game.GameGloble.SelectedActor = null;
                        }
                        updateTargetListTime = Time.time;
                    }

                    Game.ActionCacheManager.Update();
                    Game.TowerAttackHintManager.Update(Time.deltaTime);

                    break;
                }
        }

    }

    private void OnReloadFinish()
    {
        UIGlobal.GameLoadEnd();
    }
    private void FixedUpdate()
    {
        if (Game.GameGloble.gameState == Game.GameState.GAME_FIGHTING)
        {
            Game.GameGloble.GameTime += (uint)(Time.deltaTime * 1000);
        }
        if (Game.GameGloble.myNetwork != null)
        {
            Game.GameGloble.myNetwork.Update();

            Game.GameGloble.mainCamera.pingValue = Game.GameGloble.myNetwork.pingValue;
            Game.GameGloble.mainCamera.pingGameValue = Game.GameGloble.myNetwork.pingGameValue;
			
            if (Game.GameGloble.myView != null)
            {
                Game.GameGloble.myView.ProcessView();
            }
        }
        if (Game.GameGloble.localMessageLoop != null)
            Game.GameGloble.localMessageLoop.Update();

        if (Game.GameGloble.capsTest != null)
            Game.GameGloble.capsTest.Update();
    }

    private void LateUpdate()
    {
        if (PrepareEndSkillRange)
        {
            Game.GameGloble.EndSkillRange();
            PrepareEndSkillRange = false;
        }
    }
    /// <summary>
    /// 手指从技能上移开，则释放技能
    /// </summary>
    private void ReadySkill()
    {
        if (TouchManager.Pressed(SkillFingerID))
        {
            Game.GameGloble.readySkillScreenPos = TouchManager.TouchPos(SkillFingerID);
            GetRay((Vector2)(Game.GameGloble.readySkillScreenPos), out ray);
            if (UIGlobal.CanDoSkill(Game.GameGloble.readySkillScreenPos))
            {
                if (Physics.Raycast(ray, out hit, 500, 1 << terrainMask))
                {                        
                    Game.GameGloble.readySkillPos = hit.point;                    
                    PressSkillAndMoved = true;
                }
                Game.GameGloble.UpdateSkillRange(Game.GameGloble.readySkillPos);    //无论readySkillPos如何，都要更新范围指示器的位置
            }
        }
        else
        {
            if (UIGlobal.CanDoSkill(Game.GameGloble.readySkillScreenPos))
                Game.GameGloble.PlayerDoReadySkill(Game.GameGloble.readySkillPos);
            PrepareEndSkillRange = true;
            PressSkillAndMoved = false;
        }
    }

    /// <summary>
    /// 手指滑动准备释放技能
    /// </summary>
    /// <param name="Dir">滑动方向</param>
    /// <param name="RangeLenthRatio">滑动距离</param>
    public void ReadySkill(Vector3 Dir, float RangeLenthRatio)
    {
        if (RangeLenthRatio < 0)
            return;         //不响应小于0的情况（某些时候会有这种问题，导致技能无法滑动释放）

        if (Game.GameGloble.ReadySkill == null) return;
        RangeLenthRatio = Mathf.Clamp01(RangeLenthRatio);
        if (TouchManager.Pressed(SkillFingerID))
        {
            Game.GameGloble.readySkillScreenPos = Game.GameGloble.MainActor.Position + RangeLenthRatio * Dir * (Game.GameGloble.ReadySkill.DoRange - 1);
            Game.GameGloble.readySkillPos = Game.GameGloble.readySkillScreenPos;
            PressSkillAndMoved = true;
            Game.GameGloble.UpdateSkillRange(Game.GameGloble.readySkillPos);    //无论readySkillPos如何，都要更新范围指示器的位置
        }
        else
        {
            if (UIGlobal.fightingSkill.IsDoSkill)
                Game.GameGloble.PlayerDoReadySkill(Game.GameGloble.readySkillPos);
            PrepareEndSkillRange = true;
            PressSkillAndMoved = false;
        }
    }

    private void OnApplicationFocus()
    {
        if (applicationState == 1)
        {
            applicationState = 2;
        }
    }
    private short applicationState = 0;//0 Runing 1 Disconnect 2 Reloginning
    private void OnApplicationPause()
    {
        if (Game.GameGloble.gameState != Game.GameState.GAME_FIGHTING
            || GameRecorder.Playing)
            return;

        if (applicationState == 0)
        {
            applicationState = 1;
            if (Game.GameGloble.myNetwork != null)
                if (Game.GameGloble.myNetwork.Connected())
                {
                    Game.GameGloble.myNetwork.Disconnect(false);
                }
                
        }
        else
        {
            applicationState = 0;
            if (!Game.GameGloble.myNetwork.Connected())
            {
                if (Game.GameGloble.myNetwork.LastDisconnectTick + 300000 > System.Environment.TickCount)
                {
                    Game.GameGloble.myNetwork.ReconnectServer();
                }
                else
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(94), null);
                }
            }
        }
    }
    private void OnApplicationQuit()
    {
        Game.GameGloble.myNetwork.Disconnect(true);
        Game.GameGloble.myUDPTest.Broken();
        Game.GameGloble.mainCamera = null;
		if (VersionUpdater.sharedLoader != null) VersionUpdater.sharedLoader.OnQuit();
		GUIConsole.ClearAllSence();
        GameEngine.ResourceManager.sharedManager.ReleaseAll();
    }

    private RaycastHit[] HitsArray;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 TerrainHitPosition;

    private void onPress(int FingerID)
    {
        GetRay(TouchManager.TouchPos(FingerID), out ray);
        if (Physics.Raycast(ray, out hit, 500, 1 << terrainMask))
        {
            TerrainHitPosition = hit.point;
        }
        else
        {
            TerrainHitPosition = Vector3.zero;
        }

        bool Handled = false;

        HitsArray = Physics.RaycastAll(ray, 500, 0x1);
		if(HitsArray.Length == 1)
        {
            if (HitsArray[0].transform.parent != null)
            {
                GameEngine.ActorController HitActor = HitsArray[0].transform.parent.GetComponent<GameEngine.ActorController>();
                if (HitActor != null && !HitActor.Deaded)
                {
                    Handled = true;
                    Game.GameGloble.SelectedActor = HitActor;
                }

            }
        }
        else if (HitsArray.Length > 1)
        {
            GameEngine.ActorController HitActor = null;
            float MinDistance = 10000;

            for (int i = 0; i < HitsArray.Length; i++)
            {
                if (HitsArray[i].transform.parent != null)
                {
                    GameEngine.ActorController NowActor = HitsArray[i].transform.parent.GetComponent<GameEngine.ActorController>();
                    if (NowActor != null)
                    {
                        if (NowActor.Deaded) continue;
                        if (NowActor.Type == GameEngine.ActorController.ActorType.Hero && NowActor.Camp != Game.GameGloble.MainActor.Camp)
                        {
                            HitActor = NowActor;
                            break;
                        }

                        float Dist = MyGeometry.PosDistance2XZ(TerrainHitPosition, NowActor.transform.position);
                        if (Dist < MinDistance)
                        {
                            HitActor = NowActor;
                            MinDistance = Dist;
                        }
                    }
                }
            }

            if (HitActor != null)
            {
                Handled = true;
                Game.GameGloble.SelectedActor = HitActor;              
            }
        }

        if (!Handled && !GameRecorder.Playing && TerrainHitPosition != Vector3.zero)
        {
            if (Game.GameGloble.JudgMode)
                return;
            if (UsingStick)
                UsingStick = false;
            MovePlayer(TerrainHitPosition);
        }
    }

    public Vector3 ScreenPosToTerrianPos(Vector2 ScreenPos)
    {
        GetRay(ScreenPos, out ray);
        Vector3 IntersectPoint = Vector3.zero;
        if (Physics.Raycast(ray, out hit, 500, 1 << terrainMask))
        {
            IntersectPoint = hit.point;
        }
        return IntersectPoint;
    }
    #region 小地图相关
    private bool PressingMiniMap = false;          //小地图goto按钮状态
    private Vector2 LastMiniMapPressPos = Vector2.zero;       //上次点击小地图坐标
    private bool MiniMapPressMoved = false;

    public void MiniMapPress(float X, float Z)
    {
        X = Mathf.Clamp(X * BlockManager.WorldWidth, Game.GameGloble.mainCamera.limitArea.xMin, Game.GameGloble.mainCamera.limitArea.xMax);
        Z = Mathf.Clamp(Z * BlockManager.WorldHeight, Game.GameGloble.mainCamera.limitArea.yMin, Game.GameGloble.mainCamera.limitArea.yMax);
        if (!PressingMiniMap)
        {
            PressingMiniMap = true;
            Game.GameGloble.mainCamera.CancelFollow();
            Game.GameGloble.mainCamera.LookAtTarget(new Vector3(X, 0, Z));
            Game.GameGloble.mainCamera.MoveToTargetInTimeAndKeep(new Vector3(X, 0, Z), 1);
            LastMiniMapPressPos.x = X;
            LastMiniMapPressPos.y = Z;
        }
        else if (MyGeometry.PosDistance2XZ(LastMiniMapPressPos.x, LastMiniMapPressPos.y, X, Z) >= 1f)
        {
            MiniMapPressMoved = true;
            Game.GameGloble.mainCamera.MoveToTargetInTimeAndKeep(new Vector3(X, 0, Z), 1);
        }
    }

    public void MiniMapRelease(float X, float Z)
    {
        if (!PlayerConfig.IsFreeView && !MiniMapPressMoved)
        {
            Game.GameGloble.mainCamera.LookAtTarget(Game.GameGloble.MainActor.transform.position);
        }
        Game.GameGloble.mainCamera.CancelMoveTo();
        PressingMiniMap = false;
        MiniMapPressMoved = false;
    }
    #endregion

    private Vector3 MoveDir = Vector3.zero;

    private void OnClickJoyStick(Vector2 Dir)
    {
        if (!GameRecorder.Playing)
        {
            if (!UsingStick)
            {
                Game.GameGloble.mainCamera.CancelFollow();
                UsingStick = true;
            }
            MoveDir.x = Dir.x;
            MoveDir.y = 0;
            MoveDir.z = Dir.y;
            Vector3.Normalize(MoveDir);

            if (!Game.GameGloble.MainActor.Deaded)
            {
                Game.GameGloble.MainActor.PressStick(MoveDir);
            }
        }
    }

    private void OnReleaseStick()
    {
        if (!GameRecorder.Playing)
        {
            Game.GameGloble.mainCamera.CancelMoveTo();
            Game.GameGloble.mainCamera.CancelFollow();
            Game.GameGloble.MainActor.ReleaseStick();
            UsingStick = false;
        }
    }

    private void MovePlayer(Vector3 Pos)
    {
        if (Game.GameGloble.IsPause)
            return;

        if (BlockManager.IsBlock(Pos))
        {
            Pos = BlockManager.FindNeareatEmptyPoint(Game.GameGloble.MainActor.transform.position, Pos);
        }

        ShowMoveEffect(Pos);

        if (Game.GameGloble.MainActor && !Game.GameGloble.MainActor.Deaded
            && BlockManager.FindWay(Game.GameGloble.MainActor.transform.position, Pos))
        {
            Game.GameGloble.MainActor.MoveToTarget(BlockManager.MoveList);
        }
    }

    public void ShowMoveEffect(Vector3 Pos)
    {
        EffectAutoManager.TEffect effect = EffectAutoManager.NcEffectAutoManager.GetInstance().play("target");
        if (effect != null)
        {
            effect.effect.transform.position = Pos + new Vector3(0, 1.5f, 0);
        }
    }

    public static void GetRay(Vector2 Positon, out Ray ray)
    {
        ray = Camera.main.ScreenPointToRay(Positon);
    }

    private NormalEvent DelayEvent;

    public void DelayCall(NormalEvent ThisEvent, float Delay)
    {
        DelayEvent = ThisEvent;
        Invoke("CallEvent", Delay);
    }

    private void CallEvent()
    {
        DelayEvent();
    }

    public static void EndGame()
    {
        Application.Quit();
    }
    private static void SDKSetUserId(string UserID)
    {
        UILoginGlobal.GUIID = Game.GameGloble.crypt.EncryptLocalString(UserID);
    }

    private static void OnSDKChangeLogin()
    {
        GameUI.UIService.GoBackLogin(SDKChangeLoginAgain);
    }
    private static void  SDKChangeLoginAgain()
    {
        SDKManager.ChangeLoginAgain();
    }

    private IEnumerator CheckVietnamThirdPay(string url)
    {
        WWW getData = new WWW(url);
        yield return getData;
        VietnamThirdPayIsOpen = false;
        if(getData.error != null)
        {
            Debug.LogError(getData.error);
        }
        else
        {
            if(getData.text == "1")
            {
                VietnamThirdPayIsOpen = true;
            }
        }
    }
}
