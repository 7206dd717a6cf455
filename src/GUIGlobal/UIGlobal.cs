/*
 * Static hub that connects the UI widgets to the game logic in both directions. Game code calls
 * the Game*, Set* and Update* forwarders. Each one passes its call to a widget reference stored in
 * a public static field, and only when that reference is non-null, so calls made before a panel is
 * registered are dropped. Widgets call the GUIOn* and Hall* raisers, which fire static events or
 * plain delegate fields that game code subscribes to, and do nothing when no handler is attached.
 * Many static fields also keep state between screens: battle settlement values, fighting-shop item
 * slots, skill cooldown timers, and panel-open requests that are stored while the target panel is
 * not yet registered. The static constructor builds the cooldown table and hooks the bag cache
 * callbacks, Start fills the shop item arrays, and ClearUIOldData resets the per-match state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeTo;
using Game;
using GameUI;
using GUIBase;
using ICSharpCode.SharpZipLib.Zip;

namespace GUIGlobal
{
    /// <summary>
    /// Static class, so every member is shared by all scenes for as long as the app runs. Loading a
    /// scene does not reset these fields; only the clear methods near the end of the class do.
    /// </summary>
    public static class UIGlobal
    {
        #region 常量
        /// <summary>
        /// The battle values sit between 20 and 41, and the hall values start at 300001, so the two
        /// groups never collide.
        /// </summary>
        public const int SEID_BuyEquipment = 40;
        public const int SEID_SellEquipment = 41;
        public const int SEID_FirstBlood = 20;
        public const int SEID_DoubleKill = 21;
        public const int SEID_TripleKill = 22;
        public const int SEID_QuadrupleKill = 23;
        public const int SEID_FiveKill = 24;
        public const int SEID_KillThreePlayer = 25;
        public const int SEID_KillFourPlayer = 26;
        public const int SEID_KillFivePlayer = 27;
        public const int SEID_KillSixPlayer = 28;
        public const int SEID_KillSevenPlayer = 29;
        /// <summary>
        /// SEID_KillEightPlayer, SEID_KillNightPlayer and SEID_KillMoreTenPlayer all hold 30. A
        /// comparison against any one of them also matches the other two.
        /// </summary>
        public const int SEID_KillEightPlayer = 30;
        public const int SEID_KillNightPlayer = 30;
        public const int SEID_KillMoreTenPlayer = 30;
        public const int SEID_AllDie = 31;
        /// <summary>
        /// These constants have no SEID_ prefix but continue the same numbering, 32 to 36.
        /// </summary>
        public const int ShutDown = 32;
        public const int MyTeamSuperSolider = 33;
        public const int OtherTeamSuperSolider = 34;
        public const int MyTeamHeroDie = 35;
        public const int OtherTeamHeroDie = 36;
        public const int SEID_Deployed = 37;
        public const int SEID_Win = 38;
        public const int SEID_Lose = 39;

        /// <summary>
        /// The hall values count up from 300001 and skip 300017, so SEID_Notice (300016) is
        /// followed directly by SEID_Ask (300018).
        /// </summary>
        public const int SEID_Click = 300001;
        public const int SEID_Sport = 300002;
        public const int SEID_Shop = 300003;
        public const int SEID_Guild = 300004;
        public const int SEID_Ability = 300005;
        public const int SEID_Rank = 300006;
        public const int SEID_Option = 300007;
        public const int SEID_3V3 = 300008;
        public const int SEID_5V5 = 300009;
        public const int SEID_Match = 300010;
        public const int SEID_SelfGame = 300011;
        public const int SEID_Guider = 300012;
        public const int SEID_TeamGame = 300013;
        public const int SEID_Active = 300014;
        public const int SEID_Lottery = 300015;
        public const int SEID_Notice = 300016;
        public const int SEID_Ask = 300018;
        public const int SEID_HeroBG = 300019;
        public const int SEID_TalentBGM = 300020;
        public const int SEID_GemBGM = 300021;
        public const int SEID_LearnTalent = 300022;
        public const int SEID_GemInlay = 300023;
        public const int SEID_Stove = 300024;
        public const int SEID_GemInStove = 300025;
        public const int SEID_GemCompose = 300026;
        public const int SEID_ClickTitle = 300027;
        public const int SEID_EnterRoom = 300028;
        public const int SEID_FightCountDown = 300029;
        public const int SEID_EnterLoadScene = 300030;
        public const int SEID_HeroBuySucceed = 300031;
        public const int SEID_TakeOffGem = 300032;
        public const int SEID_LoginGame = 300033;
        public const int SEID_Back = 300034;
        public const int SEID_GetReward = 300035;
        public const int SEID_MapGather = 300036;
        public const int SEID_MapWarn = 300037;
        public const int SEID_BattleGets = 300038;
        public const int SEID_LvUp = 300039;

        /// <summary>
        /// 询问框的结果(IsUpdate 的值)
        /// </summary>
        public enum EMsgResult
        {
            /// <summary>
            /// Numbered from 1, so a byte holding 0 matches neither member.
            /// </summary>
            EMR_CLICKYES = 1,
            EMR_CLICKNO = 2,
        }

        /// <summary>
        /// 消息文字ID(GetMessageStr), 见 UITxtInfo
        /// </summary>
        public static class GAME_MESSAGE_INDEX
        {
            /// <summary>
            /// Being const ushort, each alias is fixed at compile time and must fit 0 to 65535;
            /// changing a UITxtInfo value means rebuilding whatever reads these.
            /// </summary>
            public const ushort ADD_AI_1 = UITxtInfo.RoomSimpleAI;
            public const ushort ADD_AI_2 = UITxtInfo.RoomNormalAI;
            public const ushort ADD_AI_3 = UITxtInfo.RoomHardAI;
            public const ushort ROOM_PASSWORD_ERROR = UITxtInfo.RoomPWDWrong;
        }

        /// <summary>
        /// 击杀者的阵营名称文字ID(UIService.GetUITxt), 见 UITxtInfo
        /// </summary>
        public enum UITxt : ushort
        {
            /// <summary>
            /// The enum's underlying type is ushort, so casting a member back to ushort gives the
            /// UITxtInfo ID itself with no lookup in between. Use the member names as they stand.
            /// </summary>
            Txt_Tower = UITxtInfo.NeutralCreature,
            Txt_GodRed = UITxtInfo.Army,
            Txt_HumanBlue = UITxtInfo.GodArmy,
            Txt_Default = UITxtInfo.OccultCreature,
        }

        #endregion

        #region 静态统一接口

        #region 更新界面接口

        /// <summary>
        /// Declared as an event, so outside classes can only add or remove handlers. Only this
        /// class can raise it, here through GUIOnClickAnimation.
        /// </summary>
        public static event OnNormalEvent OnClickAnimation;    //点击动画

        public static UIFm uiFm = null;                               //菜单控制器                     

        public static void GUIOnClickAnimation()
        {
            // Does nothing when no handler is attached. Every GUIOn* and Hall* raiser in this
            // class uses the same check-then-invoke shape.
            if (OnClickAnimation != null)
            {
                OnClickAnimation();
            }
        }

        public static LogoAnima logoAnima = null;
        /// <summary>
        /// Target of the update-progress and update-prompt methods below. While it is null, those
        /// calls are silently ignored.
        /// </summary>
        public static LogoControl logoControl = null; //标志控制器

        #region 获取编辑器文本信息
        /// <summary>
        /// A plain public delegate field, not an event, so any caller can replace it with = and the
        /// last assignment wins.
        /// </summary>
        public static OnGetStringList QueryHelpText;

        /// <summary>
        /// 获取帮助文本
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> GUIOnQueryHelpText(byte type)
        {
            // Returns null, not an empty list, when no provider is assigned, so callers must test
            // for null before iterating.
            if (QueryHelpText != null)
            {
                return QueryHelpText(type);
            }
            return null;
        }

        public static OnGetStr OnGetTxt;
        /// <summary>
        /// Falls back to String.Empty when no text provider is assigned, so text requested before
        /// setup comes back blank instead of throwing.
        /// </summary>
        public static string GetMessageStr(ushort strID)
        {
            if (OnGetTxt != null)
            {
                return OnGetTxt(strID);
            }
            return String.Empty;
        }

        public static OnGetStr OnGetUIText;
        /// <summary>
        /// Same fallback as GetMessageStr but through its own provider, OnGetUIText, so label IDs
        /// and message IDs are resolved by two separate delegates.
        /// </summary>
        public static string GetUIText(ushort labelID)
        {
            if (OnGetUIText != null)
            {
                return OnGetUIText(labelID);
            }
            return String.Empty;
        }
        #endregion

        #region 显示更新进度
        /// <summary>
        /// 显示更新进度
        /// </summary>
        /// <param name="CurPro">更新当前进度</param>
        /// <param name="Size">要更新的资源总大小</param>
        /// <param name="Speed">当前的下载速度</param>
        public static void ShowUpdateInfo( float CurPro , float Size , string Speed )
        {
            if ( logoControl != null)
            {
                // The three values are forwarded unchanged; any formatting of progress, size or
                // speed happens inside logoControl.
                logoControl.ShowUpdateProgress( CurPro , Size ,Speed );
            }
        }
        /// <summary>
        /// Forwards to logoControl.UpdateOverWaitScene; the call is dropped when logoControl is
        /// unset.
        /// </summary>
        public static void GameUpdateOverWaitScene()
        {
            if (logoControl != null)
            {
                logoControl.UpdateOverWaitScene();
            }
        }
        /// <summary>
        /// ConfirmEvent is handed to logoControl, which decides when to call it. When logoControl
        /// is null, the callback is never invoked.
        /// </summary>
        public static void PublicUpdateMessage(String message, NormalEvent ConfirmEvent)
        {
            if (logoControl != null)
            {
                logoControl.PublickNoticeScene(message, ConfirmEvent);
            }
        }
        /// <summary>
        /// Raised only from GUIOnConfirmUpdateAPP below.
        /// </summary>
        public static event OnNormalEvent OnUpdateAPP;
        /// <summary>
        /// Only passes both version strings to logoControl. Nothing here waits for an answer or
        /// returns one.
        /// </summary>
        public static void ShowAskUpdateAppScene(String OldAPP, String NewAPP)
        {
            if (logoControl != null)
            {
                logoControl.SetAskUpdateAPP(OldAPP, NewAPP);
            }
        }

        public static void GUIOnConfirmUpdateAPP()
        {
            if (OnUpdateAPP != null)
            {
                OnUpdateAPP();
            }
        }

        /// <summary>
        /// All three arguments are already strings, and this method neither parses nor compares
        /// versions.
        /// </summary>
        public static void ShowAskUpdateScene(String size, String thisVersion, String newVersion)
        {
            if (logoControl != null)
            {
                logoControl.AskUpdate(size, thisVersion, newVersion);
            }
        }
        #endregion

        #endregion

        public static ChangeScnen changeScene = null;

        public static UICommonMessage commonMessage = null;   //中部消息提示器引用
        public static UILvMessage lvMessage = null;

        /// <summary>
        /// Starts true, and this class never writes it again, so it changes only when other code
        /// does.
        /// </summary>
        public static bool IsFirstLoginGame = true;
        public static UIHintNumberManager HintManager = null;

        #region 界面控制器引用
        /// <summary>
        /// Nothing in this class assigns these references; they are set from outside and read by
        /// the forwarders below. A null slot turns every forwarder that uses it into a no-op.
        /// </summary>
        public static FightingSkill fightingSkill = null;
        public static FightingHeroHead fightingHero = null;
        public static ChatList chatlist = null;
        public static FightingShop fightingShop = null;
        public static FightingScene.FightingScene fightingscene = null;
        public static FightingMainMenu fightingMainMenu = null;
        public static FightingChat fightingChat = null;
        public static HallStart theHallControl = null;
        public static MessageBarControl theMessageBarControl = null;
        public static ShopInfoControl theShopInfoControl = null;
        public static HeroInfoViewControl theHeroInfoViewControl = null;
        public static Hall_Option HallOption = null;
        public static Hall_Video HallVideo = null;
        public static Hall_Bag HallBag = null;
        public static FightEnd fightend = null;
        public static OnLoadControl TheLoadControl = null;
        public static UISurrender surrender = null;
        public static UIChangeHead changeHead = null;
        public static FightingArmyList fightingArmyList = null;
        public static HallSports theHallSports = null;
        #endregion

        /// <summary>
        /// Hall button events, each raised by the Hall* method whose name matches. Subscribers can
        /// attach from anywhere, but only this class can fire them.
        /// </summary>
        public static event OnNormalEvent OnClickNewsButton;  //点击新闻按扭
        public static event OnNormalEvent OnClickSportsButton;  //点击体育按钮
        public static event OnNormalEvent OnClickLeagueMatchesButton;  //点击联赛存扭按钮
        public static event OnNormalEvent OnClickShopButton;  //点击商店按扭
        public static event OnNormalEvent OnClickGemButton;  //点击宝石按扭
        public static event OnNormalEvent OnClickAbilityButton;  //点击天赋按扭
        public static event OnNormalEvent OnClickFactionButton;  //点击帮派按扭
        public static event OnNormalEvent OnClickVideoTapeButton;  //点击录像按钮
        public static event OnNormalEvent OnClickDateButton;  //点击签到按钮
        public static event OnNormalEvent OnClickOptionButton;  //点击设置按钮
        public static event OnNormalEvent OnClickInformationButton;  //点击排行榜界面
        public static event OnNormalEvent OnClickAchieve;    //点击成就界面
        public static event OnNormalEvent OnClickBag;     //点击背包界面
        public static event OnIntEvent OnClickPreviewHeroModel; //点击罗列英雄
        public static event OnNormalEvent OnClickDayTaskButton; //点击日常任务
        public static event OnNormalEvent OnClickNewThingsBuy;  //点击新品购买
        public static event OnNormalEvent OnClickHallHero;      // 点击进入英雄界面按钮

        /// <summary>
        /// Raised by UIReportPlayer, which passes its fifteen arguments straight through.
        /// </summary>
        public static event OnReportPlayerbehavior OnReportPlayer; //举报玩家行为

        #region 开始界面

        /// <summary>
        /// Raised by GUIOnChangePlayerHead with the chosen head ID.
        /// </summary>
        public static event OnIntEvent OnChangeHead;  //更换头像
        #endregion

        #region 大厅缓存
        public static string MessageInfo;
        /// <summary>
        /// Created once and shared. Nothing in this class adds to it or clears it.
        /// </summary>
        public static List<ChannelTxt> RollMessageList = new List<ChannelTxt>();
        public static OnushortEvent GetLvUpdata;
        /// <summary>
        /// Starts at 0, a value that neither EMsgResult member uses.
        /// </summary>
        public static byte IsUpdate = 0;
        public static byte HallActiveIndex = 0;
        public static bool IsCanLottery = false;
        #endregion

        #region 战斗结算
        /// <summary>
        /// Battle settlement values kept between the end of a battle and the result screens.
        /// ClearUIOldData resets none of them, so each keeps its last value until it is
        /// overwritten.
        /// </summary>
        public static PlayerLeague BeforeBattleLeague = new PlayerLeague();
        public static bool IsPlayerLv = false;
        public static bool IsShowBattleGets = false;
        public static LvUpMessage LvUpData = new LvUpMessage();
        public static int PreExp = 0;
        public static byte PreLv = 0;
        public static byte NowLv = 0;
        public static int RewardMoney = 0;
        public static int RewardEXp = 0;
        public static short StrengthScore = 0;
        public static int BaseMoney = 0;
        public static int ActivityMoney = 0;
        public static int FirstWin = 0;
        public static int VipMoney = 0;
        public static int DoubleMoneyCard = 0;
        public static int MonthCardMoney = 0;
        #endregion

        #region 新游戏界面
        /// <summary>
        /// Raised by GUIOnCreateRoom with room name, password, number and flag, in that order.
        /// </summary>
        public static event OnFourValueEvent OnCreateRoom;         //创建房间
        public static event OnIntEvent OnMatching;     //请求匹配
        public static event OnIntEvent OnMoreMatching; //请求更多匹配
        public static event OnNormalEvent OnOutMoreMatching; //请求出更多匹配
        public static event OnNormalEvent OnCancelMatching;        //取消匹配事件
        public static event OnushortEvent OnEnterRoomList;  //点击进入房间

        public static uint batlleID = 0;
        public static byte GameMvpSeat = 0;

        /// <summary>
        /// Fixed-length arrays allocated once, with 2, 7 and 2 slots. Writers must stay within
        /// those lengths.
        /// </summary>
        public static byte[] LeagueLvLimite = new byte[2];
        public static bool[] LeagueWeekLimite = new bool[7];
        public static int[] LeagueTimeLimite = new int[2];
        public static List<RoomListNode> roomList = new List<RoomListNode>();
        /// <summary>
        /// Reset to 0 by ClearUIOldData.
        /// </summary>
        public static ushort ChosenRoomID = 0;
        /// <summary>
        /// True for every guider progress value other than GUIDER_NONE, so every tutorial stage
        /// counts, not only the first.
        /// </summary>
        public static bool IsGuider() { return (UIGuiderGlobal.Progress != GuiderProgress.GUIDER_NONE); }

        public static MatchingType LastGameModel = MatchingType.None;
        public static bool IsNeedMatchWait;

        public static bool IsGetMatchMessage;

        public static string MatchTypeString = String.Empty;
        #endregion

        #region 活动界面
        /// <summary>
        /// Raised by GUIOnClickActive with the type byte unchanged.
        /// </summary>
        public static event OnByteEvent OnClickActive;       //点击活动响应事件
        public static byte ActivityType;
        /// <summary>
        /// The range defaults to 0 through 30 until other code overwrites it.
        /// </summary>
        public static byte ActivityLevelMin = 0;
        public static byte ActivityLevelMax = 30;
        #endregion

        #region 个人资料界面
        public static bool IsTeamMatch = false;   //请求匹配的是团队匹配还是单人匹配
        #endregion

        #region 聊天界面
        public static event OnStringEvent OnHorn;    //喇叭发言
        #endregion

        #region 商店界面
        /// <summary>
        /// Keyed by hero ID. GUIOnViewHeroInfo returns early, and GetUsableHeroSkins returns an
        /// empty list, for any ID missing here, so this must be filled before either runs.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, HeroInfo> AllTYHeroInfo = new System.Collections.Generic.Dictionary<int, HeroInfo>();
        /// <summary>
        /// Keyed by skin ID. GetUsableHeroSkins reads IsOwn from these entries to decide which
        /// skins to list.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, HeroSkinInfo> AllTYHeroSkins = new System.Collections.Generic.Dictionary<int, HeroSkinInfo>();
        public static System.Collections.Generic.List<int> PromoHeroSkinIDList = new System.Collections.Generic.List<int>();
        public static bool NoticeBuff = false;
        #endregion

        #region 打开状态
        /// <summary>
        /// When a goto helper below finds its target panel not registered, it records the wanted
        /// index in these fields and sets the matching Is* flag. No method in this class clears the
        /// flags again.
        /// </summary>
        public static bool IsExternalOpen = false;
        public static int RequestOpenIndex = 0;
        public static int RequestOpenSubIndex = 0;
        public static bool IsExternalOpenActivity = false;
        public static int ActivityIndex = 0;
        public static bool IsExOpenAbility = false;
        public static int AbilityIndex = 0;
        public static int AbilitySubIndex = 0;
        public static bool IsExOpenPromo = false;
        public static int PromoIndex = 0;
        public static bool IsStartGameExOpen = false;
        /// <summary>
        /// Defaults to 1, while the other index fields default to 0.
        /// </summary>
        public static int StartGameOpenIndex = 1;
        public static bool IsExOpenBag = false;
        public static bool IsExOpenChat = false;
        #endregion

        #region 奖励来源
        /// <summary>
        /// Stays REWARD_UNKNOWN until other code sets a source.
        /// </summary>
        public static RewardSource GetRewardSource = RewardSource.REWARD_UNKNOWN;
        #endregion

        #region 界面跳转
        public static void GameUpdateThingsGem()
        {
            // Shop refresh forwarders: both are dropped while theShopInfoControl is unset.
            if (theShopInfoControl != null)
            {
                theShopInfoControl.UpdateThingsGem();
            }
        }

        public static void GameUpdateConsume()
        {
            if (theShopInfoControl != null)
            {
                theShopInfoControl.UpdateThingsConsume();
            }
        }

        public static void GameUpdateLeagueTime(string week, string time)
        {
            // Both strings are passed unchanged to UpdateRankTimeMessage.
            if (theHallSports != null)
            {
                theHallSports.UpdateRankTimeMessage(week, time);
            }
        }

        /// <summary>
        /// If the activity panel already exists, the index is applied to it at once. Otherwise the
        /// index is parked in ActivityIndex with IsExternalOpenActivity set. Either way the hall
        /// then moves to scene 6.
        /// </summary>
        public static void GUIGotoActivity(int index)
        {
            if (UIActivityGlobal.hall_Activity != null)
            {
                UIActivityGlobal.hall_Activity.SetAllActivityActive(index);
            }
            else
            {
                IsExternalOpenActivity = true;
                ActivityIndex = index;
            }
            // MoveInScene indices used in this class: 0, 1, 2, 3, 6, 8, 11 and 12, each used by
            // one navigation helper.
            theHallControl.MoveInScene(6);
        }

        public static void GUIGotoShop(ShopType type)
        {
            // Casts the ShopType to its integer value and opens sub-panel 0 of that panel.
            GUIGotoShop((int)type, 0);
        }

        public static void GUIGotoShop(int PanelIndex, int subindex)
        {
            // Set before the branch, so it becomes true even when the shop control exists and
            // switches panels immediately. Only the index pair is deferred.
            IsExternalOpen = true;
            if (theShopInfoControl != null)
            {
                theShopInfoControl.GotoPanel(PanelIndex, subindex);
            }
            else
            {
                RequestOpenIndex = PanelIndex;
                RequestOpenSubIndex = subindex;
            }
            theHallControl.MoveInScene(1);
        }

        /// <summary>
        /// Chat has no index to defer, so only IsExOpenChat is set when hall_Chat is missing. The
        /// hall then moves to scene 8.
        /// </summary>
        public static void GUIGotoChatHorn()
        {
            if (UIChatGlobal.hall_Chat != null)
            {
                UIChatGlobal.hall_Chat.GotoHorn();
            }
            else
            {
                IsExOpenChat = true;
            }
            theHallControl.MoveInScene(8);
        }

        public static void GUIOnOpenURL(string url)
        {
            // Unity's Application.OpenURL hands the string to the platform's default handler.
            Application.OpenURL(url);
        }

        /// <summary>
        /// Only records the request. Unlike the other goto helpers, it does not call MoveInScene.
        /// </summary>
        public static void GUIOnGotoStartGame(int Panelindex)
        {
            IsStartGameExOpen = true;
            StartGameOpenIndex = Panelindex;
        }

        /// <summary>
        /// Unlike GUIGotoShop, this stores AbilityIndex and AbilitySubIndex even when the ability
        /// panel exists and was updated directly, and it always sets IsExOpenAbility. After moving
        /// to scene 3, it sets the hall's SetTopRightActive to false.
        /// </summary>
        public static void GuiGotoAbility(int index, int subindex)
        {
            IsExOpenAbility = true;
            if (AbilityGlobal.Hallability != null)
            {
                AbilityGlobal.Hallability.SetTabSelectStat(index, subindex);
            }
            AbilityIndex = index;
            AbilitySubIndex = subindex;
            theHallControl.MoveInScene(3);
            theHallControl.SetTopRightActive = false;
        }

        /// <summary>
        /// A plain switch to scene 0 with no deferred state; GuiGotoGuild does the same for scene
        /// 2.
        /// </summary>
        public static void GuiGotoSport()
        {
            theHallControl.MoveInScene(0);
        }

        public static void GuiGotoGuild()
        {
            theHallControl.MoveInScene(2);
        }
        #endregion

        #region 激活循环界面loading
        /// <summary>
        /// Cleared by CloseHallMatchingScene and ClearUIOldData. Nothing in this class sets it to
        /// true.
        /// </summary>
        public static bool IsMatching = false;
        public static float MatchingTime = 0;
        public static bool IsGetEnterMatchRoomMessage = false;
        #endregion

        /// <summary>
        /// Written by GUIGotoShowHero and read by GUIOnViewHeroInfo and GoViewTheHero. It can hold
        /// a plain hero ID or a value above 10000, which GUIOnViewHeroInfo reduces.
        /// </summary>
        public static int HallChooseHeroID = 0;

        /// <summary>
        /// 是否显示网速界面
        /// </summary>
        public static bool IsShowNetOption = false;

        #region 游戏统计转跳界面
        /// <summary>
        /// 是否提示玩家点击界面
        /// </summary>
        public static bool IsHookWarning = false;
        /// <summary>
        /// 玩家领取英雄天赋成功了，需要提示玩家界面
        /// </summary>
        public static bool IsFormHeroViewGotAbility = false;
        #endregion

        #region 分享
        /// <summary>
        /// Plain delegate fields, so assigning one replaces any earlier handler.
        /// </summary>
        public static OnNormalEvent ShareFbFriendAdd;
        public static OnByteEvent GetFbShareAward;

        /// <summary>
        /// Each share-completion method reports a fixed byte code to GetFbShareAward: 1 for
        /// OnShareLvUpDone, 2 here, 3 for OnShareWinGameDone and 4 for OnGradeGame.
        /// </summary>
        public static void OnShareGetItemDone()
        {
            if (GetFbShareAward != null)
            {
                GetFbShareAward(2);
            }
        }

        public static void OnShareWinGameDone()
        {
            if (GetFbShareAward != null)
            {
                GetFbShareAward(3);
            }
        }

        public static void OnShareLvUpDone()
        {
            if (GetFbShareAward != null)
            {
                GetFbShareAward(1);
            }
        }

        public static void OnGradeGame()
        {
            if (GetFbShareAward != null)
            {
                GetFbShareAward(4);
            }
        }

        public static void OnFbInviteFriendAdd()
        {
            if (ShareFbFriendAdd != null)
            {
                ShareFbFriendAdd();
            }
        }

        /// <summary>
        /// Passes the caller's index unchanged to the same delegate the fixed-code methods use, so
        /// an index from 1 to 4 reaches the handler looking exactly like those reports.
        /// </summary>
        public static void GetInviteFbFriendAward(byte index)
        {
            if (GetFbShareAward != null)
            {
                GetFbShareAward(index);
            }
        }
        #endregion

        #region 显示一般款消息
        public static OnNormalEvent ShowMessage;               //点击消息按钮弹出消息窗
        /// <summary>
        /// Assigned from outside. GameShowmessageBarInfo, GameShowGetItemsInfo and
        /// GameShowCommonInputWindow are the null-checked ways to call them.
        /// </summary>
        public static ShowMessageEvent ShowMessageBarInfo;
        public static ShowGetItemEvent ShowGetItemsInfo;
        public static ShowInputEvent ShowInputWindow;
        public static bool ShowingMessageBar = false; //是否再显示消息栏 

        public static bool IsLineUp = false;
        /// <summary>
        /// HallLoaded sets this to true, then back to false when it shows the continue-game
        /// question.
        /// </summary>
        public static bool ShowCacheMsg = true;  //外部是否可以弹出消息
        /// <summary>
        /// Invoked at the end of GameLoadEnd, after TheLoadControl.LoadEnd.
        /// </summary>
        public static OnNormalEvent OnUILoadFinish;

        /// <summary>
        /// Name-to-timer lookup. The static constructor fills it with Skill0 to Skill9 plus
        /// GuildList, GuildInfo, GuildMember and Horn. Afterwards CDTimeList holds the same
        /// fourteen objects in insertion order for iteration.
        /// </summary>
        public static Dictionary<string, CDTime> CDTimes = new Dictionary<string, CDTime>();
        public static List<CDTime> CDTimeList = new List<CDTime>();

        #region 请求通行证数据
        /// <summary>
        /// The static constructor gives each of these a CDTime built with 0.1f; what unit that
        /// value uses is up to CDTime.
        /// </summary>
        public static CDTime GuildListNetCD;
        public static CDTime GuildInfoNetCD;
        public static CDTime GuildMemberNetCD;
        public static CDTime HornNetCD;
        #endregion

        #endregion

        /// <summary>
        /// Runs once, before UIGlobal is first used. Static field initializers run first in textual
        /// order, which is why UISkills, declared much further down, is already a ten-slot array
        /// here. Dictionary.Add throws on a repeated key, so registering another timer under an
        /// existing name would make the type initializer fail and leave UIGlobal unusable.
        /// </summary>
        static UIGlobal()
        {
            for (int i = 0; i < UISkills.Length; ++i)
            {
                UISkills[i] = new UISkill();
                // The keys come out as Skill0 through Skill9, matching the array index.
                string key = "Skill" + i.ToString();
                // The dictionary, the list and UISkills[i].CD all hold the same CDTime reference,
                // so a change made through any of them is visible through the others.
                CDTimes.Add(key, UISkills[i].CD);
                CDTimeList.Add(UISkills[i].CD);
            }
            GuildListNetCD = new CDTime(0.1f);
            CDTimes.Add("GuildList", GuildListNetCD);
            CDTimeList.Add(GuildListNetCD);
            GuildInfoNetCD = new CDTime(0.1f);
            CDTimes.Add("GuildInfo", GuildInfoNetCD);
            CDTimeList.Add(GuildInfoNetCD);
            GuildMemberNetCD = new CDTime(0.1f);
            CDTimes.Add("GuildMember", GuildMemberNetCD);
            CDTimeList.Add(GuildMemberNetCD);
            HornNetCD = new CDTime(0.1f);
            CDTimes.Add("Horn", HornNetCD);
            CDTimeList.Add(HornNetCD);

            // These plain assignments replace any handlers the cache already had. From then on,
            // bag and buff changes are routed to the private handlers at the end of this class.
            UICache.HallConsumBagCache.OnGetConsum = OnGetConsum;
            UICache.HallConsumBagCache.OnLoseConsum = OnLoseConsum;
            UICache.HallConsumBagCache.OnLackBagCapacity = OnLackBagCapacity;
            UICache.HallBuffCache.OnGetBuff = OnGetHallBuff;
            UICache.HallBuffCache.OnLoseBuff = OnLoseHallBuff;
        }

        public static bool UIEnable = true;  //是否启用核心UI
        #region 显示消息栏
        public static void ShowMessageBar()
        {
            if (ShowMessage != null)
            {
                // Raises ShowMessage when assigned. HallLoaded calls this when there is no
                // continue-game question.
                ShowMessage();
            }
        } 

        public static void GameShowmessageBarInfo(theMessageType messageType, string messageInfo, OnBoolEvent ReceiveEvent)
        {
            if (ShowMessageBarInfo != null)
            {
                // ReceiveEvent is handed to the message-bar handler. If no handler is assigned,
                // the call is dropped and ReceiveEvent never fires.
                ShowMessageBarInfo(messageType, messageInfo, ReceiveEvent);
            }
        }
        public static void GameShowGetItemsInfo(List<GetItemType> items, List<GetItemBtnType> btns)
        {
            if (ShowGetItemsInfo != null)
            {
                ShowGetItemsInfo(items, btns);
            }
        }

        public static void GameShowCommonInputWindow(string InputTitle, string InputNotice, OnStringEvent ReceiveEvent)
        {
            if (ShowInputWindow != null)
            {
                // ReceiveEvent is passed through; whether and when it receives the typed text is
                // decided by the ShowInputWindow handler.
                ShowInputWindow(InputTitle, InputNotice, ReceiveEvent);
            }
        }

        public static void OnLoginCloseLineUp()
        {
            // Forwards to theMessageBarControl.CloseLineUpView when that control is registered.
            if (theMessageBarControl != null)
            {
                theMessageBarControl.CloseLineUpView();
            }
        }
        #endregion

        #endregion

        #region 通行证
        /// <summary>
        /// Two parallel stores: the dictionary gives lookup by key and rejects duplicates, and the
        /// list keeps keys in arrival order, because Dictionary enumeration order is not
        /// guaranteed.
        /// </summary>
        public static Dictionary<string, string> PlayerRequestList = new Dictionary<string, string>();
        public static List<string> theIDKeyList = new List<string>();

        public static void GameNewPlayerRequestIn(string TheIDKey, string TheName)
        {
            // A key already present is ignored entirely, including the CheckNewRequest notice.
            // Calling twice with the same key and different names keeps the first name. A new key
            // goes into both stores before the message bar is told.
            if (!PlayerRequestList.ContainsKey(TheIDKey))
            {
                PlayerRequestList.Add(TheIDKey, TheName);
                theIDKeyList.Add(TheIDKey);
                if (theMessageBarControl != null)
                {
                    theMessageBarControl.CheckNewRequest();
                }
            }
        }
        public static void GUIRequestReturn(string TheIDKey, bool YesOrNo)
        {

        }

        #endregion

        #region 联赛
        public static void TestLeague()
        {
            UIService.LeagueLevelUpSCC(6, 5);
        }

        public static void GUIOnStringAnima(string str)
        {
            // The bag callbacks below send their colored change text through here. The text is
            // dropped while theMessageBarControl is unset.
            if (theMessageBarControl != null)
            {
                theMessageBarControl.StringNoticeShow(str);
            }
        }
        #endregion

        #region Hall

        #region Hall事件

        /// <summary>
        /// 点击新闻按钮
        /// </summary>
        public static void HallGUIOnClickNewsButton()
        {
            // Hall button raisers: each fires only its own event and does nothing when no handler
            // is attached.
            if (OnClickNewsButton != null)
            {
                OnClickNewsButton();
            }
        }
        /// <summary>
        /// 点击体育按钮
        /// </summary>
        public static void HallGUIOnClickSportstButton()
        {
            if (OnClickSportsButton != null)
            {
                OnClickSportsButton();
            }
        }

        /// <summary>
        /// 点击联赛按钮
        /// </summary>
        public static void HallGUIOnClickLeagueMatchesButton()
        {
            if (OnClickLeagueMatchesButton != null)
            {
                OnClickLeagueMatchesButton();
            }
        }

        /// <summary>
        /// 点击商店按钮
        /// </summary>
        public static void HallGUIOnClickShopButton()
        {
            if (OnClickShopButton != null)
            {
                OnClickShopButton();
            }
        }

        /// <summary>
        /// 点击宝石按钮
        /// </summary>
        public static void HallGUIOnClickGemButton()
        {
            if (OnClickGemButton != null)
            {
                OnClickGemButton();
            }
        }

        /// <summary>
        /// 点击天赋按钮
        /// </summary>
        public static void HallGUIOnClickAbilityButton()
        {
            if (OnClickAbilityButton != null)
            {
                OnClickAbilityButton();
            }
        }
        
        /// <summary>
        /// 点击帮派按钮
        /// </summary>
        public static void HallGUIOnClickFactionButton()
        {
            if (OnClickFactionButton != null)
            {
                OnClickFactionButton();
            }
        }

        /// <summary>
        /// 点击录像按钮
        /// </summary>
        public static void HallGUIOnClickVideoTapeButton()
        {
            if (OnClickVideoTapeButton != null)
            {
                OnClickVideoTapeButton();
            }
        }

        /// <summary>
        /// 点击签到按钮
        /// </summary>
        public static void HallGUIOnClickDateButton()
        {
            if (OnClickDateButton != null)
            {
                OnClickDateButton();
            }   
        }
        
        /// <summary>
        /// 点击设置界面
        /// </summary>
        public static void HallGUIOnClickOptionButton()
        {
            if (OnClickOptionButton != null)
            {
                OnClickOptionButton();
            }
        }

        /// <summary>
        /// 点击打开排行榜界面
        /// </summary>
        public static void HallGUIOnClickInformationButton()
        {
            if (OnClickInformationButton != null)
            {
                OnClickInformationButton();
            }
        }

        /// <summary>
        /// 点击打开成就界面
        /// </summary>
        public static void HallGUIOnClickAchieve()
        {
            if (OnClickAchieve != null)
            {
                OnClickAchieve();
            }
        }

        public static void HallGUIOnClickBag()
        {
            if (OnClickBag != null)
            {
                OnClickBag();
            }
        }
        public static void GUIGotoBag()
        {
            // Moves to scene 11. IsGotoBag reaches this too when the player accepts the bag-full
            // prompt.
            theHallControl.MoveInScene(11);
        }

        /// <summary>
        /// 点击录像按钮跳转
        /// </summary>
        public static void HallOnClickVideoTapButton()
        {
            // Raises the same OnClickVideoTapeButton event as HallGUIOnClickVideoTapeButton, so
            // subscribers cannot tell the two entry points apart.
            if (OnClickVideoTapeButton != null)
            {
                OnClickVideoTapeButton();
            }
        }

        /// <summary>
        /// 点击打开每日任务界面
        /// </summary>
        public static void HallGUIOnClickDayTaskButton()
        {
            if (OnClickDayTaskButton != null)
            {
                OnClickDayTaskButton();
            }
        }

        /// <summary>
        /// 点击新品购买
        /// </summary>
        public static void HallGUIOnClickNewThingsBuyButton()
        {
            if (OnClickNewThingsBuy != null)
            {
                OnClickNewThingsBuy();
            }
        }

        /// <summary>
        /// 点击了英雄按钮
        /// </summary>
        public static void HallGUIOnClickHero()
        {
            if (OnClickHallHero != null)
            {
                OnClickHallHero();
            }
        }

        public static string GetHeroNameByHeroID(ushort ID)
        {
            // ID 0 returns String.Empty without calling UIEvent.OnQueryHeroNameByID.
            if (ID > 0)
            {
                return UIEvent.OnQueryHeroNameByID(ID);
            }
            return string.Empty;
        }

        /// <summary>
        /// 点击英雄头像转跳英雄界面，并且自动切换英雄
        /// </summary>
        /// <param name="ShowHeroID"></param>
        public static void GUIGotoShowHero(int ShowHeroID)
        {
            // Must be written first, because GUIOnViewHeroInfo takes the hero from
            // HallChooseHeroID rather than from a parameter.
            HallChooseHeroID = ShowHeroID;
            GUIOnViewHeroInfo();
        }

        public static void HallGUIOnClickPreviewHeroModel(int HeroID)
        {
            if (OnClickPreviewHeroModel != null)
            {
                OnClickPreviewHeroModel(HeroID);
            }
        }

        public static void GameSetHallRachPanelActive(int Index, bool Active)
        {

        }
        public static string GetChooseFriendName()
        {
            // Delegates entirely to UIFriendGlobal; no friend state is kept here.
            return UIFriendGlobal.GetChooseFriendName();
        }
        
        public static void UIReportPlayer(byte type, string myName, string targetName, byte level, int gold, byte killNum, byte deadNum, byte assistNum, ushort killMonster,
            ushort equip1, ushort equip2, ushort equip3, ushort equip4, ushort equip5, ushort equip6)
        {
            // All fifteen values are forwarded in the same order. The six equipment IDs travel as
            // separate ushort arguments, not as an array.
            if (OnReportPlayer != null)
            {
                OnReportPlayer(type, myName, targetName, level, gold, killNum, deadNum, assistNum, killMonster, equip1, equip2, equip3, equip4, equip5, equip6);
            }
        }
        #endregion

        /// <summary>
        /// When true at HallLoaded time, the continue-game question replaces the normal message
        /// bar.
        /// </summary>
        public static bool ContinueGameMsg = false;
        public static OnBoolEvent OnQueryContinue;
        public static bool IsHallLoaded = false;
        /// <summary>
        /// Marks the hall loaded, sends the initial friend, mail, map-history and video-list
        /// requests in that order, and only then decides which popup to show first.
        /// </summary>
        public static void HallLoaded()
        {
            IsHallLoaded = true;
            if (UIFriendGlobal.NeedFriends)
            {
            }
            UIFriendGlobal.GUIOnClickFriendRecordList();
            UIMailGlobal.GUICheckNewMail();
            UIMailGlobal.GUIOnRequestUpdateMailInfo(false);
            GUIQueryMapHistory();
            GameRecorder.RefreshVideoList();
            // Reset to true before branching, so the normal path leaves cached messages allowed.
            // Only the continue-game path turns it off again.
            ShowCacheMsg = true;
            if (ContinueGameMsg)
            {
                ShowCacheMsg = false;
                // Message 110 is shown as an Ask prompt, and the answer goes to OnQueryContinue as
                // it stands at this moment.
                GameShowmessageBarInfo(theMessageType.Ask, GetMessageStr(110), OnQueryContinue);
            }
            else
            {
                ShowMessageBar();
            }
        }
        public static event OnOneIntOneStringEvent OnEnterRoom;

        public static void GUIOnEnterRoom(int RoomID,string PWD)
        {
            if (OnEnterRoom != null)
            {
                // RoomID and PWD are forwarded as given; any password check happens in the
                // subscriber.
                OnEnterRoom(RoomID, PWD);
            }
        }

        public static void GUIOnCreateRoom(string RoomName,string PassWord,int RoomNum, byte RoomFlag)
        {
            if (OnCreateRoom != null)
            {
                OnCreateRoom(RoomName,PassWord,RoomNum,RoomFlag);
            }
        }
        public static void GUIOnMatching(MatchingType match)
        {
            // The MatchingType is cast to int to fit the OnIntEvent signature.
            if (OnMatching != null)
            {
                OnMatching((int)match);
            }
        }
        public static void GUIOnClickMoreMatching(MatchingType match)
        {
            if (OnMoreMatching != null)
            {
                OnMoreMatching((int)match);
            }
        }
        public static void GUIOnClickOutMoreMatching()
        {
            if (OnOutMoreMatching != null)
            {
                OnOutMoreMatching();
            }
        }

        /// <summary>
        /// isActive is passed unchanged to theHallSports.SetTeamSceneActive.
        /// </summary>
        public static void MoreMatching_InAndOutMoreMatchingScene(bool isActive)
        {
            if (theHallSports != null)
            {
                theHallSports.SetTeamSceneActive(isActive);
            }
        }

        public static void ShowMatchingMessage(string matchingType)
        {
            if (theHallSports != null)
            {
                theHallSports.UpdateMatchInfo(matchingType);
            }
        }
        public static void GameUpdateMatchingCount(string count)
        {
            if (theHallSports != null)
            {
                theHallSports.UpdateMatchCount(count);
            }
        }
        public static void CloseHallMatchingScene()
        {
            // Cleared first, and whether or not theHallSports exists, so the flag is reset even
            // when there is no scene to close.
            IsMatching = false;
            if (theHallSports != null)
            {
                theHallSports.CloseMatchScene();
            }
        }
        public static void GUIOnClickMatchingBack()
        {
            if (OnCancelMatching != null)
            {
                OnCancelMatching();
            }
        }
        public static void GUIOnEnterRoomList(ushort index)
        {
            if (OnEnterRoomList != null)
            {
                OnEnterRoomList(index);
            }
        }
        public static void GUIOnUpdateRoomList(ushort index)
        {
            // Fires the same OnEnterRoomList event as GUIOnEnterRoomList, so subscribers receive
            // both kinds of call identically.
            if (OnEnterRoomList != null)
            {
                OnEnterRoomList(index);
            }
        }
        public static void GUIOnClickActive(byte type)
        {
            if (OnClickActive != null)
            {
                OnClickActive(type);
            }
        }

        public static void GameRefreshRoomListInfo()
        {
            // Only the room list held by UIMatchGlobal.theSelfGame is refreshed; the method does
            // nothing when that panel is unset.
            if (UIMatchGlobal.theSelfGame != null)
            {
                UIMatchGlobal.theSelfGame.UpdateHallRoomListInfo();
            }
        }

        public static void GameRefreshSocietyEvent(int count)
        {
            // count is passed to SetFriendMessageActive unchanged.
            if (theHallControl != null)
            {
                theHallControl.SetFriendMessageActive(count);
            }
        }

        public static void GUIOnHornInfo(string str)
        {
            if (OnHorn != null)
            {
                OnHorn(str);
            }
        }
        #region 希望页面缓存
        public static void GUIQueryMapHistory()
        {
            // Reads the hook from UIPlayerGlobal rather than from a field here. HallLoaded calls
            // this during hall setup.
            if (UIPlayerGlobal.OnQueryMapHistory != null)
            {
                UIPlayerGlobal.OnQueryMapHistory();
            }
        }
        #endregion

        #endregion


        #region 设置声音
        public static event OnBoolEvent IsMuteSound;
        public static void GUIOnClickMuteSoundButton(bool IsMute)
        {
            // IsMute is forwarded as is; muting itself is done by the subscriber.
            if (IsMuteSound != null)
            {
                IsMuteSound(IsMute);
            }
        }

        public static void GUIOnSetAllSoundToHalf(bool IsHalf)
        {
            // Scales the stored PlayerConfig levels without writing back to them, so halving does
            // not compound. A stored GroundSound of 0.8 is sent as 0.4 on every call with true,
            // and as 0.8 again with false. The main sound is not touched.
            float theSetValue = IsHalf ? 0.5f : 1f;

            GUIOnSetGroundSound(PlayerConfig.GroundSound * theSetValue);
            GUIOnSoundEffect(PlayerConfig.SoundEffect * theSetValue);
        }

        public static event OnFloatEvent MainSound;
        public static void GUIOnSetMainSound(float value)
        {
            if (MainSound != null)
            {
                MainSound(value);
            }
        }

        public static event OnFloatEvent GroundSound;
        public static void GUIOnSetGroundSound(float value)
        {
            if (GroundSound != null)
            {
                GroundSound(value);
            }
        }

        public static event OnFloatEvent SoundEffect;
        public static void GUIOnSoundEffect(float value)
        {
            if (SoundEffect != null)
            {
                SoundEffect(value);
            }
        }
        #endregion

        #region 网速设置
        public static event OnIntEvent OnSetNetBusiness;

        public static void GUIOnSetNetBusiness(int business)
        {
            // The int is forwarded unchanged, and so is netType in GUIOnSetNetType below.
            if (OnSetNetBusiness != null)
            {
                OnSetNetBusiness(business);
            }
        }

        public static event OnIntEvent OnSetNetType;
        public static void GUIOnSetNetType(int netType)
        {
            if (OnSetNetType != null)
            {
                OnSetNetType(netType);
            }
        }
        #endregion

        #region 画面设置
        public static event OnFloatEvent CameraMoveSpeed;

        public static void GUIOnCameraMoveSpeed(float Speed)
        {
            // Camera and scene settings below follow one pattern: the value is forwarded untouched
            // to the matching event.
            if (CameraMoveSpeed != null)
            {
                CameraMoveSpeed(Speed);
            }
        }

        public static event OnFloatEvent CameraSensitivity;
        public static void GUIOnCameraSensitivity(float Sensitivity)
        {
            if (CameraSensitivity != null)
            {
                CameraSensitivity(Sensitivity);
            }
        }

        public static event OnFloatEvent SceneFogLight;
        public static void GUIOnSceneFogLight(float Fog)
        {
            if (SceneFogLight != null)
            {
                SceneFogLight(Fog);
            }
        }

        public static event OnBoolEvent FixedViewCameraMove;
        public static void GUIOnFixedViewCameraMove(bool move)
        {
            if (FixedViewCameraMove != null)
            {
                FixedViewCameraMove(move);
            }
        }
        #endregion

        #region 练级栏
        public static void GameUpdatePlayerBaseInstall()
        {
            // Forwards to fightingMainMenu.GetPlayerInstall when the menu is registered.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.GetPlayerInstall();
            }
        }
        #endregion

        /// <summary>
        /// 用来复制文本而不删除其它剪切版信息的
        /// </summary>
        public static TextEditor te = new TextEditor();

        /// <summary>
        /// 复制英雄文本到剪切板
        /// </summary>
        /// <param name="Lab"></param>
        public static void CopyText(UILabel Lab)
        {
            // TextEditor.Copy copies the selected part of content to the system clipboard, so
            // SelectAll has to run first. The single shared te is overwritten on every call, by
            // all three overloads.
            te.content = new GUIContent(Lab.text);
            te.SelectAll();
            te.Copy();
        }

        public static void CopyText(UIInput input)
        {
            // Copies UIInput.value, the input's current text.
            te.content = new GUIContent(input.value);
            te.SelectAll();
            te.Copy();
        }
        public static void CopyText(string str)
        {
            te.content = new GUIContent(str);
            te.SelectAll();
            te.Copy();
        }

        /// <summary>
        /// The hero whose voice load is in progress. PrepareLoadHeroVoice skips repeated requests
        /// while this matches, and HeroVoiceLoadFinish resets it to 0 after playing.
        /// </summary>
        private static int NowSelectHeroID = 0;

        #region 英雄信息界面
        public static event OnIntEvent OnRequestHeroInfo;
        public static event OnIntEvent OnBuyHeroByMoney;
        public static event OnIntEvent OnBuyHeroByTicket;

        /// <summary>
        /// 查看英雄的信息
        /// </summary>
        public static void GUIOnViewHeroInfo()
        {
            // Requests the round load indicator before any lookup or loading starts.
            GameShowRoundLoad();

            int HeroID = HallChooseHeroID;
            // IDs above 10000 are reduced: 10305 becomes (10305 - 10000) / 100 = 3, and 10399 also
            // gives 3 because integer division drops the remainder. HallChooseHeroID itself keeps
            // the original value.
            if (HeroID > 10000)
            {
                HeroID = (HeroID - 10000) / 100;
            }
            HeroInfo theHeroInfo;
            // A hero with no entry in AllTYHeroInfo returns here, before any voice or atlas work
            // and without reaching GoViewTheHero.
            if (!AllTYHeroInfo.TryGetValue(HeroID, out theHeroInfo))
            {
                return;
            }
            UIAtlas theAtlas;
            List<string> needLoad = new List<string>();

            // Called with the reduced ID. Its ReleaseAll on the shared resource manager happens
            // before the atlas loads below are queued.
            PrepareLoadHeroVoice((ushort)HeroID);

            // Starts at index 0 and skips entries equal to 0. Every other skin ID has both its
            // Hero and CutHero atlases checked; skins {5, 0, 12} with nothing loaded add Hero5,
            // CutHero5, Hero12 and CutHero12.
            for (int i = 0; i < theHeroInfo.HeroSkin.Count; ++i)
            {
                if ( theHeroInfo.HeroSkin[i] == 0)
                {
                    continue;
                }
                theAtlas = PublicUI.GetAtlas("Hero" + theHeroInfo.HeroSkin[i].ToString());
                if (theAtlas == null)
                {
                    needLoad.Add("Hero" + theHeroInfo.HeroSkin[i].ToString());
                }
                theAtlas = PublicUI.GetAtlas("CutHero" + theHeroInfo.HeroSkin[i].ToString());
                if (theAtlas == null)
                {
                    needLoad.Add("CutHero" + theHeroInfo.HeroSkin[i].ToString());
                }
            }

            // Head and Skill_Hero atlases are keyed by the reduced hero ID, not by skin.
            theAtlas = PublicUI.GetAtlas("Head" + HeroID.ToString());
            if (theAtlas == null)
            {
                needLoad.Add("Head" + HeroID.ToString());
            }

            theAtlas = PublicUI.GetAtlas("Skill_Hero" + HeroID.ToString());
            if (theAtlas == null)
            {
                needLoad.Add("Skill_Hero" + HeroID.ToString());
            }

            // If anything is missing, GoViewTheHero runs as the completion callback of
            // LoadMoreResources. Otherwise it runs at once, so the view opens after the listed
            // atlases are available.
            if (needLoad.Count != 0)
            {
                PublicUI.LoadMoreResources(needLoad, GoViewTheHero);
            }
            else
            {
                GoViewTheHero();
            }

            // Starts the shared resource manager only when it is idle, so what was queued above
            // gets processed without restarting a load that is already running.
            if (!GameEngine.ResourceManager.sharedManager.IsLoading)
            {
                GameEngine.ResourceManager.sharedManager.StartLoadRescource();
            }
            
        }

        /// <summary>
        /// A repeat request for the hero already held in NowSelectHeroID returns immediately.
        /// Otherwise the ID is recorded, ReleaseAll is called on the shared resource manager, and
        /// the select voice is queued with HeroVoiceLoadFinish as the callback.
        /// </summary>
        static void PrepareLoadHeroVoice( ushort HeroID)
        {
            if ( HeroID == NowSelectHeroID )
            {
                return;
            }
            NowSelectHeroID = HeroID;
            GameEngine.ResourceManager.sharedManager.ReleaseAll();
            HeroVoiceManager.PrepareLoadSelectVoice(HeroID, HeroVoiceLoadFinish);
        }

        /// <summary>
        /// Plays the voice for whatever NowSelectHeroID holds when the callback fires, then clears
        /// it to 0. Viewing the same hero later therefore loads and plays the voice again.
        /// </summary>
        static void HeroVoiceLoadFinish()
        {
            HeroVoiceManager.PlayHeroSelectVoice(NowSelectHeroID);
            NowSelectHeroID = 0;
        }

        /// <summary>
        /// Passes HallChooseHeroID as stored, so a value above 10000 reaches ViewTheHeroOfID
        /// unreduced, then moves the hall to scene 12.
        /// </summary>
        static void GoViewTheHero() //处理异步
        {
            if (theHeroInfoViewControl != null)
            {
                theHeroInfoViewControl.ViewTheHeroOfID(HallChooseHeroID);
            }
            theHallControl.MoveInScene(12);
        }

        /// <summary>
        /// 请求获取英雄信息
        /// </summary>
        /// <param name="TheHeroID"></param>
        public static void GUIOnRequestHeroInfo(int TheHeroID)
        {
            // Forwards the ID to OnRequestHeroInfo; nothing here waits for or stores the reply.
            if (OnRequestHeroInfo != null)
            {
                OnRequestHeroInfo(TheHeroID);
            }
        }

        public static void GameUpdateHeroInfo(ushort HeroID)
        {
            // The hero-view control is always told about the purchase result, but the shop control
            // is told only for IDs below 256.
            if (theHeroInfoViewControl != null)
            {
                theHeroInfoViewControl.BuyHeroResult();
            }
            if (HeroID < 256 && theShopInfoControl != null)
            {
                theShopInfoControl.GetHeroResult(HeroID);
            }
        }

        /// <summary>
        /// 铜钱购买英雄
        /// </summary>
        /// <param name="TheHeroID"></param>
        public static void GUIOnBuyHeroByMoney(int TheHeroID)
        {
            // The two purchase raisers differ only in which event they fire; the ID passes through
            // unchanged.
            if (OnBuyHeroByMoney != null)
            {
                OnBuyHeroByMoney(TheHeroID);
            }
        }

        /// <summary>
        /// 点券购买英雄
        /// </summary>
        /// <param name="TheHeroID"></param>
        public static void GUIOnBuyHeroByTicket(int TheHeroID)
        {
            if (OnBuyHeroByTicket != null)
            {
                OnBuyHeroByTicket(TheHeroID);
            }
        }
        #endregion

        #region 新手指引
        public static bool IsNeedNewPlayerGuide = false;
        /// <summary>
        /// Defaults to 999999 until other code sets it.
        /// </summary>
        public static int FreshmanGuid = 999999;
        public static bool IsSimpleUI = true;
        public static bool IsFightSimple = false;

        /// <summary>
        /// 点击了新手指引
        /// </summary>
        public static void GUIOnClickNewPlayerGuide()
        {
            // Asks with message 4026, and the answer goes to
            // UIGuiderGlobal.AdvancedTutorialAskFeedBack.
            GameShowmessageBarInfo(theMessageType.Ask, GetMessageStr(4026), UIGuiderGlobal.AdvancedTutorialAskFeedBack);
        }

        /// <summary>
        /// 中级指引
        /// </summary>
        public static void GUIOnClickMiddleGuider()
        {
            // When IsNeedMiddleGuiderEnd is set, the feedback handler is called with true directly
            // and prompt 4004 is never shown.
            if (UIGuiderGlobal.IsNeedMiddleGuiderEnd)
            {
                UIGuiderGlobal.AdvancedTutorialAskFeedBack(true);
            }
            else
            {
                GameShowmessageBarInfo(theMessageType.Ask, GetMessageStr(4004), UIGuiderGlobal.AdvancedTutorialAskFeedBack);
            }
        }

        /// <summary>
        /// 点击过多新手指引
        /// </summary>
        public static void GUIOnClickMorePlayerGuide()
        {
            // Same prompt flow as GUIOnClickNewPlayerGuide but with message 4005.
            GameShowmessageBarInfo(theMessageType.Ask, GetMessageStr(4005), UIGuiderGlobal.AdvancedTutorialAskFeedBack);
        }
        #endregion

        #region 头像
        public static void GameUpdateHallPlayerHead()
        {
            // Forwards to changeHead.UpdatePlayerHead when that panel is registered.
            if (changeHead != null)
            {
                changeHead.UpdatePlayerHead();
            }
        }

        public static void GUIOnChangePlayerHead(int PlayerHeadID)
        {
            // The new head ID is forwarded to OnChangeHead; GameUpdateHallPlayerHead is the path
            // back to the panel.
            if (OnChangeHead != null)
            {
                OnChangeHead(PlayerHeadID);
            }
        }

        public static void GUIOnClickOwnedHeroHead(int HeroID)
        {

        }
        #endregion

        #region 宝石

        public static UIGemControl hallGem = null;
        public static void GUIUpdateGemtDescribe(string GemName, string GemDescribes)
        {
            if (hallGem != null)
            {
            }
        }


        public static void GUIUpdateGemList()
        {
            if (hallGem != null)
            {
            }
        }


        public static void GUIUpdateAddattrList()
        {
            if (hallGem != null)
            {
            }
        }

        public static void GUIUpdateUsedGemList()
        {
            if (hallGem != null)
            {
            }
        }
        #endregion

        #region 个人信息
        public static event OnStringEvent OnAmendName;

        public static void GameUpdatePersonalInfoPanel()
        {
            // Refreshes up to three panels independently; a missing one is skipped without
            // affecting the others.
            if (UIPlayerGlobal.thePersonnalInfoControl != null)
            {
                UIPlayerGlobal.thePersonnalInfoControl.UpdatePersonalInfoPanel();
            }
            if (theShopInfoControl != null)
            {
                theShopInfoControl.UpdateCoinCount();
            }
            if (theHallControl != null)
            {
                theHallControl.UpdatePlayerMoney();
            }
         }

        public static void GameUpdatePlayerInfo()
        {
            if (UIPlayerGlobal.thePersonnalInfoControl != null)
            {
                UIPlayerGlobal.thePersonnalInfoControl.UpdatePlayerInfo();
            }
        }
        public static void GameUpdatePersonalHeroList()
        {
            // Both panels receive UpdatePersonalInfoPanel, the same call
            // GameUpdatePersonalInfoPanel uses, but without the money refreshes.
            if (UIPlayerGlobal.thePersonnalInfoControl != null)
            {
                UIPlayerGlobal.thePersonnalInfoControl.UpdatePersonalInfoPanel();
            }
            if (theShopInfoControl != null)
            {
                theShopInfoControl.UpdatePersonalInfoPanel();
            }
        }
        public static void GUIOnClickSendNewName(string name)
        {
            // The name is forwarded to OnAmendName as typed.
            if (OnAmendName != null)
            {
                OnAmendName(name);
            }
        }
        #endregion



        public static void GameRefreshSummonSkillDescribe()
        {
            // Forwards to the room panel's UpdateSecondSkillDes when UIRoomGlobal.theGameRoom is
            // set.
            if (UIRoomGlobal.theGameRoom != null)
            {
                UIRoomGlobal.theGameRoom.UpdateSecondSkillDes();
            }
        }

        /// <summary>
        /// 获取可用皮肤
        /// </summary>
        /// <param name="heroID"></param>
        /// <returns></returns>
        public static List<int> GetUsableHeroSkins(int heroID)
        {
            // The hero's own ID always comes first. Skin entries from index 1 on are then added
            // when AllTYHeroSkins has them and IsOwn is true; index 0 of HeroSkin is never
            // examined. For HeroID 3 with skins {x, 31, 32} and only 32 owned, the result is [3,
            // 32]. An unknown hero gives an empty list, never null.
            List<int> result = new List<int>();

            HeroInfo theHero;
            if (AllTYHeroInfo.TryGetValue(heroID, out theHero))
            {
                result.Add(theHero.HeroID);
                HeroSkinInfo theSkin;
                for (int i = 1; i < theHero.HeroSkin.Count; ++i)
                {
                    if (AllTYHeroSkins.TryGetValue(theHero.HeroSkin[i], out theSkin) && theSkin.IsOwn)
                    {
                        result.Add(theSkin.SkinID);
                    }
                }
            }
            return result;
        }

        #region 输入
        public static event OnIntEvent MessageOnPress;
        public static event OnIntEvent MessageOnRelease;

        /// <summary>
        /// Read-only pass-through to Game.GameGloble.JudgMode; nothing is cached here.
        /// </summary>
        public static bool IsJudge
        {
            get
            {
                return Game.GameGloble.JudgMode;
            }
        }

        public static void OnPress(int FingerID)
        {
            // The finger ID is passed through so subscribers can pair each press with its release.
            if (MessageOnPress != null)
            {
                MessageOnPress(FingerID);
            }
        }

        public static void OnRelease(int FingerID)
        {
            if (MessageOnRelease != null)
            {
                MessageOnRelease(FingerID);
            }
        }

        public static void ShowCancelSkillArea()
        {
            // Forwards to fightingscene.ShowCancelSkillArea when the battle scene is registered.
            if (fightingscene != null)
            {
                fightingscene.ShowCancelSkillArea();
            }
        }

        public static int GetLvMaxExp(byte level)
        {
            // Indexes LevelExps directly by level, so level 0 reads the first entry. Any level at
            // or past the table length returns 0 instead of throwing.
            if (level < Game.DataConst.LevelExps.Length)
            {
                return Game.DataConst.LevelExps[level];
            }
            return 0;
        }

        public static bool CanDoSkill(Vector3 Positon)
        {
            // Returns true when no fighting scene is registered; only a registered scene can
            // refuse a position.
            if (fightingscene != null)
            {
                return fightingscene.CanDoSkill(Positon);
            }
            return true;
        }
        #endregion

        #region 战场HeadUI
        #region 缓存

        /// <summary>
        /// Starts at -1, while ClearUIOldData resets it to 0, so -1 is seen only before the first
        /// clear.
        /// </summary>
        public static int GameTime = -1;
        public static int MyScore = 0;
        public static int OtherScore = 0;

        #endregion

        public static event OnNormalEvent OnClickSelfHead;
        public static event OnNormalEvent OnShortCutOne;
        public static event OnNormalEvent OnShortCutTwo;
        public static event OnNormalEvent OnFightingShop;

        public static void GUIOnClickSelfHead()
        {
            if (OnClickSelfHead != null)
            {
                OnClickSelfHead();
            }
        }

        public static void GUIAttackTarget()
        {
            // GUIAttackTarget raises OnShortCutOne and GUIAutoFindTarget raises OnShortCutTwo; the
            // method and event names do not match, so wire handlers by event.
            if (OnShortCutOne != null)
            {
                OnShortCutOne();
            }
        }

        public static void GUIAutoFindTarget()
        {
            if (OnShortCutTwo != null)
            {
                OnShortCutTwo();
            }
        }

        public static void GUIOnFightingShop()
        {
            if (OnFightingShop != null)
            {
                OnFightingShop();
            }
        }
        #endregion

        #region 战场技能界面
        #region 缓存

        public static bool CanBuyEquipment = true;
        /// <summary>
        /// The unable color is grey with alpha 200 of 255, about 78%; the able color is opaque
        /// white.
        /// </summary>
        public static Color32 UnableBuyEquipColor = new Color32(100, 100, 100, 200);
        public static Color32 AbleBuyEquipColor = new Color32(255, 255, 255, 255);
        /// <summary>
        /// Ten slots. The static constructor fills each one and ties its CD to the Skill key with
        /// the same index, and GetSkillIndex scans them in order.
        /// </summary>
        public static UISkill[] UISkills = new UISkill[10];
        public static SKillType skill = new SKillType();

        #endregion

        public static event OnDoubleIntEvent OnDoSkillPress;
        public static event OnDoubleIntEvent OnDoSkillRelease;
        public static event OnIntEvent OnShowSkillRange;
        public static event OnIntEvent OnLearnSkill;
        public static event OnIntEvent OnLookSkillDescribe;

        /// <summary>
        /// 显示该技能的技能范围
        /// </summary>
        /// <param name="skillIndex"></param>
        public static void GUIOnShowSkillRange(int skillIndex)
        {
            // Skill raisers below forward the index, plus the finger ID for press and release,
            // without checking its range.
            if ( OnShowSkillRange != null  )
            {
                OnShowSkillRange(skillIndex);
            }
        }
        /// <summary>
        /// 按下技能键
        /// </summary>
        /// <param name="skillIndex">技能ID</param>
        public static void GUIOnDoSkillPress(int skillIndex, int FingerID)
        {
            if (OnDoSkillPress != null)
            {
                OnDoSkillPress(skillIndex, FingerID);
            }
        }

        /// <summary>
        /// 释放技能键
        /// </summary>
        /// <param name="skillIndex"></param>
        public static void GUIOnDoSkillRelease(int skillIndex,int FingerID)
        {
            if (OnDoSkillRelease != null)
            {
                OnDoSkillRelease(skillIndex, FingerID);
            }
        }
        /// <summary>
        /// 长按显示技能描述
        /// </summary>
        /// <param name="skillID"></param>
        public static void GUIOnLookSkillDescribe(int skillID)
        {
            if (OnLookSkillDescribe != null)
            {
                OnLookSkillDescribe(skillID);
            }
        }

        public static void GameShowSkillDescribe()
        {
            // Forwarders into fightingSkill: each does nothing while the skill panel is unset.
            if (fightingSkill != null)
            {
                fightingSkill.ShowSkillDescribe();
            }
        }

        /// <summary>
        /// 学习技能
        /// </summary>
        /// <param name="skillIndex"></param>
        public static void GUIOnLearnSkill(int skillIndex)
        {
            if (OnLearnSkill != null)
            {
                OnLearnSkill(skillIndex);
            } 
        }

        public static void GameRefurbishSkillInfo() //刷新技能信息
        {
            if (fightingSkill != null)
            {
                fightingSkill.UpdateSkillInfo();
            }
        }

        public static void SetSkillSprite(int Index, int IconID)
        {
            if (fightingSkill != null)
            {
                fightingSkill.SetSkillSprite(Index, IconID);
            }
        }

        public static void GameUpdateSkillLv()
        {
            if (fightingSkill != null)
            {
                fightingSkill.UpdateSkillLv();
            }
        }

        #endregion

        #region 主英雄状态
        #region 缓存
        /// <summary>
        /// These instances are kept and reused; ClearUIOldData resets fields on them instead of
        /// replacing them.
        /// </summary>
        public static HeroProperty heroProperty = new HeroProperty();

        public static HeroProperty targetProperty = new HeroProperty();
        #endregion


        public static void GameUpdateMyFightInfo()
        {
            if (fightingHero != null)
            {
                // Hero-panel refreshes read the cached properties above; this class only triggers
                // them.
                fightingHero.UpdateHeroInfo();
            }
        }

        public static void GameRefreshTargetInfo()
        {
            if ( fightingHero != null)
            {
                fightingHero.UpdateTargetInfo();
            }
        }

        public static void GameRefreshScoreInfo()
        {
            if (fightingHero != null)
            {
                fightingHero.UpdateGameScore();
            }
        }

        #endregion

        #region 血槽管理器
        public static UIHealthBarManager healthBarManager = null;  //血槽管理器

        public static UIHealthBar GameAddHealthBar(int ObjID, bool IsMainActor)
        {
            // Returns null when no health bar manager is registered, so callers must handle having
            // no bar.
            if (healthBarManager != null)
            {
                return healthBarManager.AddHealthBar(ObjID, IsMainActor);
            }
            return null;
        }
        #endregion


        #region 小地图管理
        public static MapUI mapUI = null;
        public static void GameAddMinMap(int ObjID, byte Type, byte Camp, Transform TargetTrans, ushort HeroID)
        {
            // All five values go to mapUI.AddObj unchanged; removal is keyed by the same ObjID.
            if (mapUI != null)
            {
                mapUI.AddObj(ObjID, Type, Camp, TargetTrans, HeroID);
            }
        }
        public static void GameRemoveMinMap(int objID)
        {
            if (mapUI != null)
            {
                mapUI.RemoveObj(objID, true);
            }
        }

        public static event OnDoubleFloatEvent OnPressMiniMap;
        public static void GUIOnPressMiniMap(float MapX, float MapY)
        {
            // Press and release carry map coordinates in two separate events, so subscribers can
            // match each pair.
            if (OnPressMiniMap != null)
            {
                OnPressMiniMap(MapX, MapY);
            }
        }

        public static event OnDoubleFloatEvent OnReleaseMiniMap;
        public static void GUIOnReleaseMiniMap(float MapX, float MapY)
        {
            if (OnReleaseMiniMap != null)
            {
                OnReleaseMiniMap(MapX, MapY);
            }
        }


        public static event OnIntVectorEvento OnMapLab;
        public static event OnIntVectorEvento OnGetMapLab;
        /// <summary>
        /// The MapLab is cast to int to fit the shared event signature. GetMapLab raises a
        /// different event, OnGetMapLab, with the same shape, while GameUpdateMapLab calls mapUI
        /// directly with the enum.
        /// </summary>
        public static void GUIOnClickMapLabButton(MapLab type, Vector3 pos)
        {
            if (OnMapLab != null)
            {
                OnMapLab((int)type, pos);
            }
        }

        public static void GetMapLab(MapLab type,Vector3 pos)
        {
            if (OnGetMapLab != null)
            {
                OnGetMapLab((int)type,pos);
            }
        }

        public static void GameUpdateMapLab(MapLab type,Vector3 pos)
        {
            if ( mapUI != null)
            {
                mapUI.UpdateMapLab(type , pos);
            }
        }
        #endregion
        

        #region 战场SceneUI公共缓存管理
        public static void SetSkillProgressbar(float CDTime, int type)
        {
            // Battle scene forwarders in this region each check only the one panel they call.
            if (fightingscene != null)
            {
                fightingscene.SetProgressbar(CDTime, type);
            }
        }

        public static void GameRefreshKillMessage()
        {
            if (fightingscene != null)
            {
                fightingscene.UpdateKillMessage();
            }
        }

        public static void SkillCanDo(int SkillIndex ,bool enable)
        {
            if ( fightingSkill != null) 
            {
                fightingSkill.SkillCanDo( SkillIndex , enable);
            }
        }

        public static void GameUpdateMapTargetEffect(Vector3 TargetPos, bool IsShow)
        {
            if ( mapUI != null)
            {
                mapUI.TargetPointEffect(TargetPos, IsShow);
            }
        }

        public static void ActiveSkillRotateEffect(int SkillIndex, bool isShow, bool isActive)
        {
            if (fightingSkill != null)
            {
                fightingSkill.ActiveSkillShow(SkillIndex, isShow, isActive);
            }
        }

        public static void GameSkillMove()
        {
            if (fightingSkill != null)
            {
                fightingSkill.PassivitySkillOut();
            }
        }
        #endregion

        #region 玩家自己
        public static SocialType sendTargetType;
        public static bool PlayerIsDie = false;
        public static bool IsOpenMatch = true;
        public static bool IsOpenPause = true;
        public static Vector3 MiniMapTarget = Vector3.zero;
        /// <summary>
        /// The map size defaults to 1000 by 1000 until other code overwrites it.
        /// </summary>
        public static int MapWidth = 1000;
        public static int MapHeight = 1000;
        public static float HpCoolingTime = 0;
        public static float MpCoolingTime = 0;
        public static float HpCoolingMaxTime;
        public static float MpCoolingMaxTime;
        /// <summary>
        /// ClearUIOldData clears FightingKillInfoList, but not FightingKillInfoTempList.
        /// </summary>
        public static List<KillInfo> FightingKillInfoList = new List<KillInfo>();
        public static List<KillInfo> FightingKillInfoTempList = new List<KillInfo>();
        public static float LastSuperSoldierTime = 0;
        public static float LastOtherSuperSoldierTime = 0;
        /// <summary>
        /// Not created in this class. ClearUIOldData zeroes its times only once it has been
        /// assigned.
        /// </summary>
        public static CDTime MainActorReviveTime;

        public static void GameRefreshPlayerReviveTime(bool isDie)
        {
            // PlayerIsDie is updated only when fightingscene exists, after the countdown call.
            // With no scene registered, the flag keeps its previous value.
            if (fightingscene != null)
            {
                fightingscene.PlayerReviveCountDown(isDie);
                PlayerIsDie = isDie;
            }
        }

        public static int GetSkillIndex(ushort skillID)
        {
            // Integer division drops the last digit before comparing, so skill 1023 matches an
            // icon of 1027, since both give 102. Returns the first matching slot, or -1 when none
            // matches.
            for (int i = 0; i < UISkills.Length; ++i)
            {
                if (skillID / 10 == UISkills[i].IconID / 10)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region 更换视角界面
        public static event OnNormalEvent OnChangePlayerView;      //点击更换视角
        public static void OnClickChangePlayerView()
        {
            // Raises OnChangePlayerView; the view switch itself is left to the subscriber.
            if (OnChangePlayerView != null)
            {
                OnChangePlayerView();
            }
        }
        #endregion


        #region 读条
        #region 缓存
        /// <summary>
        /// Vector3 is a struct, so readers get copies, but the static fields themselves can be
        /// reassigned by any code.
        /// </summary>
        public static Vector3 VectorZero = new Vector3(0, 0, 0);
        public static Vector3 VectorOne = new Vector3(1, 1, 1);
        public static Vector3 uirotOffSet = new Vector3(0, 0, -30);
        public static Vector3 ipadOffSet = new Vector3(1, 1, 1);
        public static string Version = "1.3.1";
        public static string LastVersion = "1.3.1";
        #endregion


        public static void GameShowLoadRate(float theRate)
        {
            // Loading-screen forwarders: each call is dropped while TheLoadControl is unset.
            if (TheLoadControl != null)
            {
                TheLoadControl.ShowLoadRate(theRate);
            }
        }

        public static void GameShowRoundLoad()
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.ShowRoundLoad();
            }
        }

        /// <summary>
        /// Overload that lets the caller place and scale the indicator, unlike the parameterless
        /// version.
        /// </summary>
        public static void GameShowRoundLoad(Vector2 thePosition, float theScale)
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.ShowRoundLoad(thePosition, theScale);
            }
        }

        public static void GameUpdateLoadNoticeInfo(string notice)
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.UpdateNoticeInfo(notice);
            }
        }

        public static void GameUpdateHornActive(bool active)
        {
        }

        public static void GameRefreshLoadResourceInfo(string name)
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.UpdateLoadResourceInfo(name);
            }
        }

        public static void GameUpdateRollMessage()
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.ShowRollMessage();
            }
        }
        public static void GameCloseRollMessage()
        {
            if (TheLoadControl != null)
            {
                TheLoadControl.CloseRollMessage();
            }
        }
        #endregion

        #region 启动loading子UI
        public static event OnNormalEvent OnLoadWaitPanelFinish;   //读条wait节目结束加载事件
        public static void LoadWaitPanelFinish()
        {
            // Both loading events here are plain raisers with no arguments.
            if (OnLoadWaitPanelFinish != null)
            {
                OnLoadWaitPanelFinish();
            }
        }

        public static event OnNormalEvent OnLoadProgress;
        public static void LoadProgress()
        {
            if (OnLoadProgress != null)
            {
                OnLoadProgress();
            }
        }

        public static void GameUpdateLoadMyBattleArrayInfo()
        {
            // onLoadBattleArray is declared near the end of the class and set from outside. Each
            // side has a plain rate update and an Immediately variant, and each maps to its own
            // LoadWait method.
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateMyBattleArray();
            }
        }

        public static void GameUpdateLoadOtherBattleArrayInfo()
        {
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateOtherBattleArray();
            }
        }

        public static void GameUpdateMySideLoadRate(int ID, byte rate)
        {
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateMyBattleArrayLoadRate(ID, rate);
            }
        }

        public static void GameUpdateMySideLoadRateImmediately(int ID, byte rate)
        {
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateMyLoadRateImmediately(ID, rate);
            }
        }

        public static void GameUpdateOtherSideLoadRate(int ID, byte rate)
        {
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateOtherBattleArrayLoadRate(ID, rate);
            }
        }

        public static void GameUpdateOtherSideLoadRateImmediately(int ID, byte rate)
        {
            if (onLoadBattleArray != null)
            {
                onLoadBattleArray.UpdateOtherLoadRateImmediately(ID, rate);
            }
        }
        #endregion

        #region 聊天管理推送
        public static void GameRefreshFightingChatInfo()
        {
            // Forwards to fightingChat.UpdateFightingChatInfo when the battle chat panel is
            // registered.
            if (fightingChat != null)
            {
                fightingChat.UpdateFightingChatInfo();
            }
        }

        public static void GameRefreshSingleMessageShow(bool isshow, float keeptime, string infovalue)
        {
            // The three values go to the battle scene unchanged; keeptime is not checked here.
            if (fightingscene != null)
            {
                fightingscene.UpdateSingleMessageShow(isshow, keeptime, infovalue);
            }
        }
        #endregion

        #region 智能装备推荐
        #region 缓存
        /// <summary>
        /// Setting true only stores the value. Setting false also resets RecomIndex to -1 and
        /// requests an Update_Shop_NewPlayerEquip refresh, a kind whose case in
        /// GameRefreshFightingShop only breaks.
        /// </summary>
        public static bool IsRecommended
        {
            get
            {
                return isRecommended;
            }
            set
            {
                isRecommended = value;
                if (!isRecommended)
                {
                    RecomIndex = -1;
                    GameRefreshFightingShop(UpdateShopType.Update_Shop_NewPlayerEquip);
                }
            }
        }

        public static ushort RecommendEquipIcon = 0;
        public static ushort RecommendEquipType = 0;

        #endregion


        public static void GameRefreshRecommendEquip(int equipID)
        {
            // Opening, updating and closing the recommend box are three separate calls to
            // fightingscene, each dropped when no scene is registered.
            if (fightingscene != null)
            {
                fightingscene.UpdateRecommendEquip(equipID);
            }
        }
        public static void GUIOnClickBuyRecommendEquip(int EquipID)
        {
            // Order: the buy request goes out first, then CanRecommNext is cleared and the
            // recommend box closed, and BuyRecommend is told last. Unlike GameBuyEquip with its
            // flag set, this leaves IsRecommended and RecomIndex alone.
            if (OnBuyEquip != null)
            {
                OnBuyEquip(EquipID);
            }
            CanRecommNext = false;
            GameRefreshCloseRecommendEquip();
            if ( BuyRecommend != null)
            {
                BuyRecommend(EquipID);
            }
        }

        /// <summary>
        /// Plain delegate field, so assigning it replaces any earlier handler.
        /// </summary>
        public static BeldeTo.IntEvent BuyRecommend;
        public static void GameRefreshOpenRecommendEquip()
        {
            if (fightingscene != null)
            {
                fightingscene.UpdateOpenRecommend();
            }
        }
        public static void GameRefreshCloseRecommendEquip()
        {
            if (fightingscene != null)
            {
                fightingscene.UpdateCloseRecommend();
            }
        }
        #endregion

        #region 统计界面

        #region 缓存
        public static FightKillNum fightKillNum = FightKillNum.Fight_Kill;

        #endregion

        #region 点击菜单栏统计按钮
        public static void GameRefreshGameTime()
        {
            // The hero panel is refreshed only when present, but UIWatchGlobal.OnUpdateGameTime is
            // called every time.
            if (fightingHero != null)
            {
                fightingHero.GetGameTime();
            }
            UIWatchGlobal.OnUpdateGameTime();
        }
        #endregion
        #region 投降界面
        public static SurrenderInfo surrenderInfo;

        public static event OnNormalEvent OnClickSurrender;
        public static void GUIOnClickSurrenderButton()
        {
            // Surrender raisers fire only their own event; vote counts come back through
            // GameUpdateVoteInfo.
            if (OnClickSurrender != null)
            {
                OnClickSurrender();
            }
        }

        public static event OnNormalEvent OnAgree;
        public static void GUIOnAgreeSurrender()
        {
            if (OnAgree != null)
            {
                OnAgree();
            }
        }

        public static event OnNormalEvent OnRefuse;
        public static void GUIOnRefuseSurrender()
        {
            if (OnRefuse != null)
            {
                OnRefuse();
            }
        }

        public static void GameUpdateVoteInfo()
        {
            // Forwards to surrender.UpdateVoteCount when the surrender panel is registered.
            if (surrender != null)
            {
                surrender.UpdateVoteCount();
            }
        }
        #endregion

        #region 自动寻路按钮
        /// <summary>
        /// Raised by GUIOnSetFreeView further down.
        /// </summary>
        public static event OnBoolEvent OnClickSetFreeView;

        #endregion
        public static void SetSurrenderActive(bool active)
        {
            // These two calls go to the surrender panel, while SetSurrenderButtonIsClick below
            // goes to fightingMainMenu instead.
            if (surrender != null)
            {
                surrender.SetSurrenderActive(active);
            }
        }
        public static void SetAgreeRefuseActive(bool active)
        {
            if (surrender != null)
            {
                surrender.SetAgreeRefuseButtonActive(active);
            }
        }
        public static void SetSurrenderButtonIsClick(bool isActive)
        {
            if (fightingMainMenu != null)
            {
                fightingMainMenu.SetSurrenderActive(isActive);
            }
        }


        public static void GameRefreshConsumebles()
        {
            // Forwards to fightingSkill.UpdatePlayerConsumebles when the skill panel is
            // registered.
            if (fightingSkill != null)
            {
                fightingSkill.UpdatePlayerConsumebles();
            }
        }

        public static void GameRefreshCallHeroSkill()
        {
            if (fightingSkill != null)
            {
                fightingSkill.UpdateCallHeroSkill();
            }
        }
        
        public static void ForbiddenInput()
        {
            // Forwards to fightingMainMenu.ForbiddenInput when the menu is registered.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.ForbiddenInput();
            }

        }

        public static void CloseFightingAllUI()
        {
            // Always passes false to the scene's CloseFightingAllUI.
            if (fightingscene != null)
            {
                fightingscene.CloseFightingAllUI(false);
            }
        }
        public static void SetJoyStickActive(bool active)
        {
            // Joystick forwarders use the stick field declared near the end of the class.
            if (stick != null)
            {
                stick.SetJoyStickActive(active);
            }
        }

        public static void ReleaseStick()
        {
            if (stick != null)
            {
                stick.ReleaseStick();
            }
        }

        public static void SetStickShowWay(int way)
        {
            if ( stick != null)
            {
                stick.SetStickShowWay(way);
            }
        }

        public static void SuspendGame(bool active, byte side)
        {
            // active and side are forwarded unchanged to the battle scene.
            if ( fightingscene != null)
            {
                fightingscene.SetSuspendGameActive(active, side);
            }
        }

        public static void GameSetSuspendNotice(bool active, string time)
        {
            if (fightingscene != null)
            {
                fightingscene.SetSuspendGameNoticeActive(active, time);
            }
        }
        #endregion

        #region 购物界面
        /// <summary>
        /// Numbered from 1, so default(UpdateShopType), which is 0, matches no case in
        /// GameRefreshFightingShop and does nothing.
        /// </summary>
        public enum UpdateShopType
        {
            Update_Shop_PlayerInfo = 1,
            Update_Shop_Money,
            Update_Shop_PlayerBagItem,
            Update_Shop_ShopEquip,
            Update_Shop_CurrentEquipInfo,
            Update_Shop_ShopRecommendEquip,
            Update_Shop_RecommendComposeEquip,
            Update_Shop_NewPlayerEquip,
        };

        public static void GameRefreshFightingShop(UpdateShopType kind)
        {
            // Each refresh kind maps to one fightingMainMenu update. ShopEquip and
            // CurrentEquipInfo also update the UIDefineEquipGlobal panel, with each target checked
            // on its own. NewPlayerEquip and any unlisted value do nothing.
            switch (kind)
            {
                case UpdateShopType.Update_Shop_PlayerInfo:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdatePlayerBaseInfo();
                    }
                    break;
                case UpdateShopType.Update_Shop_Money:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdatePlayerMoney();
                    }
                    break;
                case UpdateShopType.Update_Shop_PlayerBagItem:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdateLightPlayerPack();
                    }
                    break;
                case UpdateShopType.Update_Shop_ShopEquip:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdateEquipInfo();
                    }
                    if (UIDefineEquipGlobal.defineEquip != null)
                    {
                        UIDefineEquipGlobal.defineEquip.UpdateEquipInfo();
                    }
                    break;
                case UpdateShopType.Update_Shop_CurrentEquipInfo:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdatePackEquipIntroduce();
                    }
                    if (UIDefineEquipGlobal.defineEquip != null)
                    {
                        UIDefineEquipGlobal.defineEquip.UpdatePackEquipIntroduce();
                    }
                    break;
                case UpdateShopType.Update_Shop_ShopRecommendEquip:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdateReEquipPrice();
                    }
                    break;
                case UpdateShopType.Update_Shop_RecommendComposeEquip:
                    if (fightingMainMenu != null)
                    {
                        fightingMainMenu.UpdateRecommendCompose();
                    }
                    break;
                case UpdateShopType.Update_Shop_NewPlayerEquip:
                    break;
            }
        }

        #region 购物界面非推荐装备
        public static FightingPlayerInfo shopPlayerInfo;
        /// <summary>
        /// Six slots; the clearing loops use playerBagItem.Length, not a fixed count.
        /// </summary>
        public static PlayerbBagItem[] playerBagItem = new PlayerbBagItem[6];

        public static TyItem playerEquipInfo = new TyItem();
        /// <summary>
        /// Arrays of 10, 7 and 7 slots. Start fills them with TyItem objects, and the clear methods
        /// reset their IDs.
        /// </summary>
        public static TyItem[] shopEquipOneInfo = new TyItem[10];
        public static TyItem[] shopEquipTwoInfo = new TyItem[7];
        public static TyItem[] shopEquipThreeInfo = new TyItem[7];
        #endregion

        #region 推荐装备信息
        /// <summary>
        /// Three six-slot recommendation groups, filled by Start.
        /// </summary>
        public static TyItem[] shopRecommendOneInfo = new TyItem[6];
        public static TyItem[] shopRecommendTwoInfo = new TyItem[6];
        public static TyItem[] shopRecommendThreeInfo = new TyItem[6];
        #endregion

        #region 消耗品信息
        /// <summary>
        /// Three slots, filled by Start through a loop over the array's Length.
        /// </summary>
        public static TyItem[] shopConsumsInfo = new TyItem[3];
        #endregion

        #region 推荐后继装备信息
        /// <summary>
        /// The 3 sets capacity, not size: the list starts empty, grows past 3 if more items are
        /// added, and is emptied by the clear methods.
        /// </summary>
        public static List<TyItem> shopRecommendComposeInfo = new List<TyItem>(3);
        #endregion

        #region 新手推荐用品信息
        /// <summary>
        /// Capacity 18 only; the list starts empty.
        /// </summary>
        public static List<TyItem> shopNewPlayerEquipInfo = new List<TyItem>(18);
        #endregion

        #region 购物界面状态控制
        /// <summary>
        /// Starts at 0 and is set to -1 whenever recommendations are switched off.
        /// </summary>
        public static int RecomIndex = 0;
        /// <summary>
        /// Backing field for IsRecommended; starts true.
        /// </summary>
        private static bool isRecommended = true;
        /// <summary>
        /// Cleared by GUIOnClickBuyRecommendEquip. Nothing in this class sets it back to true.
        /// </summary>
        public static bool CanRecommNext = true;
        #endregion

        #region 点击查询装备信息
        public static event OnQueryEquipInfo OnQueryItemInfo;
        public static void GameRefreshEquipInfo(int KindID, bool isBuy, bool isDown)
        {
            if (OnQueryItemInfo != null)
            {
                // The ushort cast keeps only the low 16 bits: KindID 70000 arrives as 4464.
                OnQueryItemInfo((ushort)KindID, isBuy, isDown);
            }
        }
        #endregion

        #region 查询推荐装备后继物品
        public static event OnIntEvent OnGetItemParent;
        public static void GameRefreshRecommendComposeInfo(int EquipID)
        {
            if (OnGetItemParent != null)
            {
                // Forwards the equipment ID to OnGetItemParent; the compose list comes back into
                // shopRecommendComposeInfo through other code.
                OnGetItemParent(EquipID);
            }
        }
        #endregion

        #region 购物界面装备类型转换
        public static event OnIntEvent OnChoseEquipType;
        public static void GameRefreshEquipType(int EquipID)
        {
            // Type, down and up refreshes each raise their own event with the same ID.
            if (OnChoseEquipType != null)
            {
                OnChoseEquipType(EquipID);
            }
        }

        public static event OnIntEvent OnRefreshDown;
        public static void GameRefreshEquipDown(int EquipID)
        {
            if (OnRefreshDown != null)
            {
                OnRefreshDown(EquipID);
            }
        }

        public static event OnIntEvent OnRefreshUp;
        public static void GameRefreshEquipUp(int EquipID)
        {
            if (OnRefreshUp != null)
            {
                OnRefreshUp(EquipID);
            } 
        }
        #endregion

        #region 点击事件
        public static event OnIntEvent OnBuyEquip;
        public static void GameBuyEquip(int EquipID,bool Recommendflg)
        {
            // The buy request is raised first. With Recommendflg set, assigning IsRecommended =
            // false already sets RecomIndex to -1 through the setter; the recommend box is then
            // closed and the skill-bar recommend state switched off.
            if (OnBuyEquip != null)
            {
                OnBuyEquip(EquipID);
            }
            if (Recommendflg)
            {
                IsRecommended = false;
                GameRefreshCloseRecommendEquip();
                GameRefreshUIRecommendState(false);
                RecomIndex = -1;
            }
        }

        public static void GUIOnClickBuyConsume(int id)
        {
            // Uses the same OnBuyEquip event as equipment, so subscribers receive consumable and
            // equipment IDs through one channel.
            if (OnBuyEquip != null)
            {
                OnBuyEquip(id);
            }
        }

        public static event OnIntEvent OnSellEquip;
        public static void GameSellEquip(int EquipID)
        {
            // Selling has its own event, separate from buying.
            if (OnSellEquip != null)
            {
                OnSellEquip(EquipID);
            }
        }
        #endregion
        #endregion

        #region 合成符号
        public static void GameRefreshEquipComposeLine(int equipOneIndex, int equipTwoIndex)
        {
            // Both panels draw the same compose line for the two bag indices, each checked
            // separately.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.ShowPlayerBagEquipComposeLine(equipOneIndex, equipTwoIndex);
            }
            if ( UIDefineEquipGlobal.defineEquip != null)
            {
                UIDefineEquipGlobal.defineEquip.ShowPlayerBagEquipComposeLine(equipOneIndex, equipTwoIndex);
            }
        }
        #endregion

        #region 控制技能栏推荐装备凸出界面
        public static void GameRefreshUIRecommendState(bool onOff)
        {
            // Forwards the on/off flag to fightingShop.OnOffRecommend.
            if (fightingShop != null)
            {
                fightingShop.OnOffRecommend(onOff);
            }
        }
        #endregion

        #region 菜单栏界面切换事件
        public static event OnNormalEvent OnClickSkillScene;
        public static void GUIOnClickSKillScene()
        {
            // Each menu tab has its own event; the methods only raise them.
            if (OnClickSkillScene != null)
            {
                OnClickSkillScene();
            }
        }

        public static event OnNormalEvent OnClickOptionScene;
        public static void GUIOnClickOptionScene()
        {
            if (OnClickOptionScene != null)
            {
                OnClickOptionScene();
            }
        }

        public static event OnNormalEvent OnClickStatisticsScene;
        public static void GUIOnClickStatisticsSceen()
        {
            if (OnClickStatisticsScene != null)
            {
                OnClickStatisticsScene();
            }
        }
        #endregion

        public static void GameRefreshFightingSkillDescribe()
        {
            // Forwards to fightingMainMenu.UpdateFightingSkillDescribe when the menu is
            // registered.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.UpdateFightingSkillDescribe();
            }
        }

        #region 战场统计界面

        #region 战场统计缓存
        /// <summary>
        /// Ten seats. GetAllPlayersInfo maps seats 1 to 10 onto indices 0 to 9, and ClearUIOldData
        /// sets every slot to null.
        /// </summary>
        public static AllPlayersInfo[] allPlayerInfo = new AllPlayersInfo[10];
        public static AllPlayersInfo[] allPlayerInfoUI = new AllPlayersInfo[10];
        #endregion

        public static OnNormalEvent OnClickDownRefresh;
        public static OnNormalEvent OnClickUpRefresh;

        public static void GameRefreshFightingStatistics()
        {
            // The menu refresh is skipped when the menu is missing, but
            // UIWatchGlobal.OnUpdateAllPlayerInfo runs every time.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.UpdateStatisticsSceneInfo();
            }
            UIWatchGlobal.OnUpdateAllPlayerInfo();
        }
        public static AllPlayersInfo GetAllPlayersInfo(int seatID)
        {
            // Seat 3 reads allPlayerInfo[2]. Seat 0, a negative seat or seat 11 returns null, as
            // does an empty slot.
            if (seatID > 0 && seatID <= 10)
            {
                return allPlayerInfo[seatID - 1];
            }
            return null;
        }

        public static void UpdateActorLevel(int actorID, byte level)
        {
            // Stops at the first non-null slot whose ObjID matches; null slots are skipped. The
            // statistics refresh below runs even when nothing matched.
            for (int i = 0; i < 10; ++i)
            {
                if (allPlayerInfo[i] != null && allPlayerInfo[i].ObjID == actorID)
                {
                    allPlayerInfo[i].HeroLv = level;                    
                    break;
                }
            }
            GameRefreshFightingStatistics();
        }

        public static void GameDownRefreshStatisticsInfo()
        {
            if (OnClickDownRefresh != null)
            {
                OnClickDownRefresh();
            }
        }

        public static void GameUpRefreshStatisticsInfo()
        {
            if (OnClickUpRefresh != null)
            {
                OnClickUpRefresh();
            }
        }

        /// <summary>
        /// Defaults to 2 until other code sets the map.
        /// </summary>
        public static byte MapID = 2;
        public static string MiniMapName = String.Empty;

        /// <summary>
        /// Read by GameUpdateEndStatistics, so it must be set before that call.
        /// </summary>
        public static bool IfOurWin = false;
        public static event OnNormalEvent OnLeaveFightEndStatistics;
        public static void GUIOnLeaveFightEndStatistics()
        {
            if (OnLeaveFightEndStatistics != null)
            {
                OnLeaveFightEndStatistics();
            }
        }

        public static void GameUpdateEndStatistics()
        {
            if (fightend != null)
            {
                fightend.UpdateEndStatistics(IfOurWin);
            }
        }
        #endregion

        #region 显示网络状态
        public static void GameUpdateNetState(NetState state)
        {
            // Forwards the state to fightingscene.UpdateNetState when the battle scene is
            // registered.
            if (fightingscene != null)
            {
                fightingscene.UpdateNetState(state);
            }

        }

        #endregion

        public static void GUIOnSetFreeView(bool open)
        {
            // Raises OnClickSetFreeView, declared in the auto path-finding region above.
            if (OnClickSetFreeView != null)
            {
                OnClickSetFreeView(open);
            }
        }

        /// <summary>
        /// Separate from OnClickSelfHead: each raiser fires only its own event.
        /// </summary>
        public static event OnNormalEvent OnClickMySelfHead;
        public static void GUIOnClickMySelfHead()
        {
            if (OnClickMySelfHead != null)
            {
                OnClickMySelfHead();
            }
        }

        public static void GameBloodFlash()
        {
            // Forwards to fightingscene.SetBloodFlash when the battle scene is registered.
            if (fightingscene != null)
            {
                fightingscene.SetBloodFlash();
            }
        }

        public static void GameUpdateJudgeInfo(byte OneBuild, int OneMoney, byte TwoBuild, int TwoMoney)
        {
        }

        public static void GameUpdatePauseGameLabel(bool IsPause)
        {
            // Forwards the pause flag to fightingMainMenu.UpdatePauseGameLabel.
            if (fightingMainMenu != null)
            {
                fightingMainMenu.UpdatePauseGameLabel(IsPause);
            }
        }

        #region 布阵界面
        public static event OnNormalEvent OnClickOpenArmyList;

        public static void GUIOnClickOpenArmyListButton()
        {
            // Raises OnClickOpenArmyList; the static and dynamic data refreshes below go to
            // fightingArmyList directly.
            if (OnClickOpenArmyList != null)
            {
                OnClickOpenArmyList();
            }
        }

        public static void GameRefreshArmyStaticDate()
        {
            if (fightingArmyList != null)
            {
                fightingArmyList.UpdateArmyHeroStaticDate();
            }
        }

        public static void GameRefreshDynamicDate()
        {
            if (fightingArmyList != null)
            {
                fightingArmyList.UpdateArmyHeroDynamicDate();
            }
        }

        public static event OnIntEvent OnClickArmyHero;
        public static void GUIOnClickArmyHero(int ObjectID)
        {
            // The object ID is forwarded unchanged.
            if (OnClickArmyHero != null)
            {
                OnClickArmyHero(ObjectID);
            }
        }

        #endregion
        public static List<UISkill> CallHeroSkill = new List<UISkill>();
        public static List<UISkill> Consumebles = new List<UISkill>();

        /// <summary>
        /// Hero lists for the two sides, created once and shared.
        /// </summary>
        public static List<HeroProperty> MyArmyList = new List<HeroProperty>();
        public static List<HeroProperty> OtherArmyList = new List<HeroProperty>();

        /// <summary>
        /// Both lists are cleared by ClearUIOldData.
        /// </summary>
        public static List<LoadStateInfo> MyBattleArray = new List<LoadStateInfo>();
        public static List<LoadStateInfo> OtherBattleArray = new List<LoadStateInfo>();


        public static event OnVector2Event OnClickJoyStick;
        public static event OnNormalEvent OnReleaseStick;
        public static event OnVector3Event OnPressSkillStick;

        public static void GUIOnOutJoyStickVector(Vector2 pos)
        {
            // Stick input raisers: the position, and for the skill stick also the length, are
            // forwarded as is.
            if (OnClickJoyStick != null)
            {
                OnClickJoyStick(pos);
            }
        }
        public static void GUIOnGetStickReleaseEvent()
        {
            if (OnReleaseStick != null)
            {
                OnReleaseStick();
            }
        }
        public static void GUIOnGetSkillStickEvent(Vector3 pos, float length)
        {
            if (OnPressSkillStick != null)
            {
                OnPressSkillStick(pos, length);
            }
        }

        #region 共有工具和信息以及资源管理引用
        /// <summary>
        /// Set from outside. The joystick and load-screen forwarders above read these fields and do
        /// nothing while they are null.
        /// </summary>
        public static JoyStick stick = null;   //摇杆
        public static LoadWait onLoadBattleArray = null;
        public static SkillStick skillStick = null;


        /// <summary>
        /// Fills each shop array slot with a fresh TyItem, so the slots hold objects before
        /// ClearUIOldData and ClearEquipInfo reset their IDs. Calling it again replaces every slot
        /// with a new object.
        /// </summary>
        public static void Start()
        {
            for (int i = 0; i < 10; ++i)
            {
                shopEquipOneInfo[i] = new TyItem();
            }
            for (int i = 0; i < 7; ++i)
            {
                shopEquipTwoInfo[i] = new TyItem();
                shopEquipThreeInfo[i] = new TyItem();
            }
            for (int i = 0; i < 6; ++i)
            {
                shopRecommendOneInfo[i] = new TyItem();
                shopRecommendTwoInfo[i] = new TyItem();
                shopRecommendThreeInfo[i] = new TyItem();
            }
            for (int i = 0; i < shopConsumsInfo.Length; ++i)
            {
                shopConsumsInfo[i] = new TyItem();
            }
        }

        public static string GetGameObjName(string name, int startIndex, int nameCount)
        {
            // Returns on the first pass, so only startIndex matters. startIndex 7 with name "Btn"
            // gives "007Btn", 42 gives "042Btn" and 123 gives "123Btn". When startIndex is not
            // below nameCount, the loop never runs and String.Empty comes back.
            for (int i = startIndex; i < nameCount; ++i)
            {
                if (i < 10)
                {
                    return "00" + i + name;
                }
                else if (i >= 10 && i < 100)
                {
                    return "0" + i + name;
                }
                else if (i >= 100)
                {
                    return i + name;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// 获得Hash值
        /// </summary>
        /// <param name="SystemFlag">被Hash的字符串</param>
        /// <returns>Hash值</returns>
        public static uint GetAutoIDHash(String SystemFlag)
        {
            // The bytes come from Encoding.Default, which depends on the platform. ASCII text
            // gives the same bytes everywhere, but other characters may not.
            byte[] FlagBytes = System.Text.Encoding.Default.GetBytes(SystemFlag);

            uint Hash = 0;
            uint Ret;
            for (int i = 0; i < FlagBytes.Length; ++i)
            {
                // Follows the ELF/PJW pattern: shift the hash left by four bits, then add the
                // byte. For "ab", 97 becomes 97 * 16 + 98 = 1650.
                Hash = (Hash << 4) + FlagBytes[i];
                Ret = Hash & 0xf0000000;
                if (Ret != 0)
                {
                    // Since >> binds tighter than ^, this is Hash ^ (Ret >> 24) ^ Ret. It folds
                    // the top nibble down into bits 4 to 7, and the final ^ Ret clears that
                    // nibble.
                    Hash = Hash ^ Ret >> 0x18 ^ Ret;
                }
            }
            return Hash;
        }

        public static string GetStringByHash(uint IntHash)
        {
            // Splits the hash into seven 5-bit groups, least significant last. The first slot gets
            // only bits 30 and 31, so it ranges 0 to 3.
            byte[] StringBytes = new byte[7];
            StringBytes[6] = (byte)(IntHash & 0x1f);
            StringBytes[5] = (byte)((IntHash >> 5) & 0x1f);
            StringBytes[4] = (byte)((IntHash >> 10) & 0x1f);
            StringBytes[3] = (byte)((IntHash >> 15) & 0x1f);
            StringBytes[2] = (byte)((IntHash >> 20) & 0x1f);
            StringBytes[1] = (byte)((IntHash >> 25) & 0x1f);
            StringBytes[0] = (byte)((IntHash >> 30) & 0x1f);
            for (int i = 0; i < 7; ++i)
            {
                // Each group becomes one base-32 digit: 0 to 9 map to the characters 0 to 9, and
                // 10 to 31 map to a to v. IntHash 33 gives the digits 0000011.
                if (StringBytes[i] < 10)
                {
                    StringBytes[i] += 48;
                }
                else
                {
                    StringBytes[i] += 87;
                }
            }
            String ReturnString = System.Text.Encoding.Default.GetString(StringBytes);
            // The seven digits are appended to a fixed prefix, so every result has the same
            // length.
            return ("SOLNOZA" + ReturnString);
        }

        /// <summary>
        /// 让UIGrid和UITable 刷新
        /// </summary>
        /// <param name="send"></param>
        public static void ToGride(GameObject send)
        {
            // Works on the sender's parent, so pass a child of the grid. The grid is enabled
            // before Reposition is called.
            UIGrid mLayout = send.transform.parent.GetComponent<UIGrid>();
            if (mLayout != null)
            {
                mLayout.enabled = true;
                mLayout.Reposition();
            }
        }

        public static void ToTable(GameObject send)
        {
            // Same as ToGride, but for a parent UITable.
            UITable mLayout = send.transform.parent.GetComponent<UITable>();
            if (mLayout != null)
            {
                mLayout.enabled = true;
                mLayout.Reposition();
            }
        }

        public static event OnAudioEvent UIPlaySE;
        public static event OnAudioEvent UIPlayBGM;

        public static void PlaySE(int AudioID)
        {
            // GetUIAudio is called only when a subscriber exists, and the clip goes out together
            // with its ID.
            if (UIPlaySE != null)
            {
                UIGlobal.UIPlaySE(AudioID, GUIConsole.GetUIAudio(AudioID));
            }
        }

        public static void PlayUniqueSE(int AudioID)
        {
            // Skips the UIPlaySE event and calls AudioManager.PlayUniqueSE directly, so it does
            // not depend on a subscriber.
            AudioManager.PlayUniqueSE(AudioID, GUIConsole.GetUIAudio(AudioID));
        }

        public static void PlayBGM(int AudioID)
        {
            // Background music follows the same path as PlaySE, through UIPlayBGM.
            if (UIPlayBGM != null)
            {
                UIGlobal.UIPlayBGM(AudioID, GUIConsole.GetUIAudio(AudioID));
            }
        }

        public static void GameLoadEnd()
        {
            // The load screen is ended before OnUILoadFinish fires, so subscribers run after
            // LoadEnd.
            if (TheLoadControl != null)
            {
                TheLoadControl.LoadEnd();
            }
            if (OnUILoadFinish != null)
            {
                OnUILoadFinish();
            }
        }

        public static void CloseRoundLoad()
        {
            // Hides the indicator that GameShowRoundLoad shows, when TheLoadControl is registered.
            if (TheLoadControl != null)
            {
                TheLoadControl.HideRoundLoad();
            }
        }

        /// <summary>
        /// Resets per-match state before the next game: room choice, scores, the shop and bag
        /// slots, statistics, the revive and cooling timers, battle arrays and hero properties. The
        /// shop arrays must already hold objects from Start.
        /// </summary>
        public static void ClearUIOldData()
        {
            ChosenRoomID = 0;
            // Only SkinID and HeroID of each room seat are reset; other seat fields keep their
            // values.
            for (int i = 0; i < UIRoomGlobal.roomPlayers.Length; ++i)
            {
                UIRoomGlobal.roomPlayers[i].SkinID = 0;
                UIRoomGlobal.roomPlayers[i].HeroID = 0;
            }
            UIRoomGlobal.MyHeroPosition = 0;
            IsMatching = false;
            GameTime = 0;
            MyScore = 0;
            OtherScore = 0;
            // Assigning true through the property skips the false branch, so no shop refresh is
            // triggered.
            IsRecommended = true;

            for (int i = 0; i < playerBagItem.Length; ++i)
            {
                playerBagItem[i].ID = 0;
                playerBagItem[i].IconID = 0;
                playerBagItem[i].ShoeSort = 0;
            }

            for (int i = 0; i < shopEquipOneInfo.Length; ++i)
            {
                shopEquipOneInfo[i].ID = 0;
            }
            for (int i = 0; i < shopEquipTwoInfo.Length; ++i)
            {
                shopEquipTwoInfo[i].ID = 0;
            }
            for (int i = 0; i < shopEquipThreeInfo.Length; ++i)
            {
                shopEquipThreeInfo[i].ID = 0;
            }
            shopRecommendComposeInfo.Clear();

            playerEquipInfo.ID = 0;
            playerEquipInfo.PerPrice = 0;
            playerEquipInfo.Name = String.Empty;
            playerEquipInfo.Describe = null;

            // The slots are set to null rather than reset, so GetAllPlayersInfo returns null for
            // every seat until new entries are stored.
            for (int i = 0; i < allPlayerInfo.Length; ++i)
            {
                allPlayerInfo[i] = null;
            }            
            FightingKillInfoList.Clear();
            // The revive timer object is kept; only its max and current times are zeroed.
            if (MainActorReviveTime != null)
            {
                MainActorReviveTime.MaxCDTime = 0;
                MainActorReviveTime.CurrCDTime = 0;
            }
            
            HpCoolingTime = 0;
            HpCoolingMaxTime = 0;
            MpCoolingTime = 0;
            MpCoolingMaxTime = 0;
            PlayerIsDie = false;

            MyBattleArray.Clear();
            OtherBattleArray.Clear();

            // Only these fields of heroProperty are reset, and targetProperty gets just its ID,
            // face and name cleared.
            heroProperty.Exp = 0;
            heroProperty.HeroFaceID = 0;
            heroProperty.HeroID = 0;
            heroProperty.HeroName = string.Empty;
            heroProperty.HP = 0;
            heroProperty.Exp = 0;
            heroProperty.Level = 0;

            targetProperty.HeroID = 0;
            targetProperty.HeroFaceID = 0;
            targetProperty.HeroName = String.Empty;

            UIRoomGlobal.IsCompetition = false;
		}

        public static void OnClearSence()
        {
        }

        public static void ClearEquipInfo()
        {
            // The same equipment reset that ClearUIOldData performs, without touching rooms,
            // scores, timers or player data.
            for (int i = 0; i < playerBagItem.Length; ++i)
            {
                playerBagItem[i].ID = 0;
                playerBagItem[i].IconID = 0;
                playerBagItem[i].ShoeSort = 0;
            }

            for (int i = 0; i < shopEquipOneInfo.Length; ++i)
            {
                shopEquipOneInfo[i].ID = 0;
            }
            for (int i = 0; i < shopEquipTwoInfo.Length; ++i)
            {
                shopEquipTwoInfo[i].ID = 0;
            }
            for (int i = 0; i < shopEquipThreeInfo.Length; ++i)
            {
                shopEquipThreeInfo[i].ID = 0;
            }
            shopRecommendComposeInfo.Clear();

            playerEquipInfo.ID = 0;
            playerEquipInfo.PerPrice = 0;
            playerEquipInfo.Name = String.Empty;
            playerEquipInfo.Describe = null;
        }

        #region 聊天管理

        public static void ShowDebugMessage(string Text)
        {
            // Debug text goes to the battle chat panel and is dropped when that panel is unset.
            if (fightingChat != null)
            {
                fightingChat.ShowMessage(Text);
            }
        }

        #endregion
        #endregion

        #region 背包控制

        private static void OnGetConsum(UICache.HallItem consum)
        {
            // Items whose UIType is Unkown show nothing. Otherwise the name and count are shown in
            // green: a Potion gain of 3 becomes "[00FF00]Potion[-] [00FF00]+3[-]".
            if( consum.UIType != UICache.HallItemUIType.Unkown )
            {
                string text = string.Format("[00FF00]{0}[-] [00FF00]+{1}[-]", consum.Item.Name, consum.Count);
                GUIOnStringAnima(text);
            }
        }

        private static void OnLoseConsum(UICache.HallItem consum)
        {
            // Same format as OnGetConsum, but the count is shown in red with a minus sign, as in
            // "-3".
            if (consum.UIType != UICache.HallItemUIType.Unkown)
            {
                string text = string.Format("[00FF00]{0}[-] [FF0000]-{1}[-]", consum.Item.Name, consum.Count);
                GUIOnStringAnima(text);
            }
        }

        private static void OnGetHallBuff(UICache.HallBuff buff)
        {
        }

        private static void OnLoseHallBuff(UICache.HallBuff buff)
        {
        }

        private static void OnLackBagCapacity()
        {
            // Asks with message 540 through the ShowMessageBarInfo delegate, and the answer goes
            // to IsGotoBag.
            ShowMessageBarInfo(theMessageType.Ask, GetMessageStr(540), IsGotoBag);
        }

        private static void IsGotoBag(bool isGo)
        {
            // Only a yes answer moves the hall to the bag scene; a no answer does nothing.
            if (isGo)
            {
                GUIGotoBag();
            }
        }
        #endregion

        #region 一般款消息事件代理
        /// <summary>
        /// Signatures for the ShowGetItemsInfo, ShowInputWindow and ShowMessageBarInfo fields.
        /// Because they are nested, outside code names them as UIGlobal.ShowMessageEvent and so on.
        /// </summary>
        public delegate void ShowGetItemEvent(List<GetItemType> items, List<GetItemBtnType> btns);
        public delegate void ShowInputEvent(string Title,string Notice,OnStringEvent operation);
        public delegate void ShowMessageEvent(theMessageType msgType, string info, OnBoolEvent operation);
        #endregion
    }
}
