/*
 * Holds the hall's player-side state in static fields (punishment timing, invite rewards, vitality
 * boxes and missions, titles, heroes and skins) and relays between UI and game logic. Requests
 * leave through static delegates wrapped by methods that invoke them only when assigned, so an
 * unassigned request is dropped. Updates arrive through methods that forward to view objects held
 * in static references, and these are skipped while those references are null. The hall notice is
 * recomputed from the vitality and invite fields at call time, so those fields must be set before
 * UpdateUIVitalityInfo runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GUIGlobal {
    public class UIPlayerGlobal : MonoBehaviour {

        public static OnNormalEvent OnQueryMapHistory;
        public static OnNormalEvent OnQueryAllTitleInfo;
        public static OnNormalEvent OnQueryAllVitalityInfo;
        public static OnNormalEvent OnGetCode;
        public static OnNormalEvent OnGetGold;
        public static OnNormalEvent OnGetCash;
        public static OnStringEvent OnActiveInviter;
        public static OnByteEvent OnGetVitlatyOrMission;

        public static byte PunishType;
        public static byte PunishPoint;
        public static uint PunishSecond;
        /// <summary>
        /// RestTime subtracts this from Unity's Time.time, so it must be a Time.time reading taken
        /// when PunishSecond was received.
        /// </summary>
        public static float GetPunishTime;
        /// <summary>
        /// A positive InviteGold or InviteCash makes IsCanGetInvite true, which lights the hall
        /// notice through UpdateUIVitalityInfo.
        /// </summary>
        public static int InviteGold;
        public static int InviteCash;
        public static string InviterName;
        public static string InviteCode;

        public static PlayerState MainPlayerState = PlayerState.Leisure;

        /// <summary>
        /// These view references stay null until a view assigns itself. Every forwarding method
        /// below checks them, so updates that arrive before then are lost rather than queued.
        /// </summary>
        public static PersonnalInfoControl thePersonnalInfoControl = null;
        public static SpreadGameControl spreadgame = null;
        public static Hall_Vitality hallVitality = null;

        #region PlayerBuffInfo

        public static BuffType[] UIBuffs = new BuffType[]
         {
                new BuffType(65005, false, ""), 
                new BuffType(65006, false, ""),
                new BuffType(65001, false, ""),
                new BuffType(65002, false, ""),
                new BuffType(65003, false, ""), 
                new BuffType(65004, false, ""),
         };

        #endregion PlayerBuffInfo

        #region 宝箱任务
        //所有的宝箱信息
        public static List<PlayerVitalityBox> AllPlayerBox = new List<PlayerVitalityBox>();
        //所有的任务信息
        public static List<PlayerVitalityMission> AllPlayerMission = new List<PlayerVitalityMission>();
        #endregion

        #region 称号的信息
        public static List<TitleInfo> AllTitleList = new List<TitleInfo>();
        public static List<int> OwnTitleIDList = new List<int>();
        /// <summary>
        /// GuiOnShowGetTitle sets this when no hall control exists to show the title notice at that
        /// moment.
        /// </summary>
        public static bool isGetTitle = false;
        public static List<TitleInfo> GetTitle = new List<TitleInfo>();
        #endregion

        #region HallMessage
        //主角的基本信息
        public static HallPersonalInfo TheHallPersonalInfo = new HallPersonalInfo();
        //主角自有的英雄
        public static Dictionary<int, HeroBriefInfo> TheOwnHeroList = new Dictionary<int, HeroBriefInfo>();
        //游戏里面所有的英雄
        public static Dictionary<int, HeroBriefInfo> AllTYHeroList = new Dictionary<int, HeroBriefInfo>();
        //游戏里面所有英雄的皮肤
        public static Dictionary<int, HeroSkinInfo> AllTYHeroSkins = new Dictionary<int, HeroSkinInfo>();
        //当前使用的皮肤
        public static int TheOwnHeroSkin = 0;
        #endregion HallMessage   

        #region 天际各种活动
        public static void UpdateSpreadInfo()
        {
            if (spreadgame != null)
            {
                spreadgame.UpdateSpreadInfo();               
            }
        }
        #endregion

        #region 帮助玩家进入信息界面
        public static void UpdateHeadTip()
        {
            if( thePersonnalInfoControl != null )
            {
                thePersonnalInfoControl.UpdateTip();
            }
        }
        #endregion 帮助玩家进入信息界面

        #region 邀请信息
        public static void GetCode() {
            if(OnGetCode != null) {
                OnGetCode();
            }
        }

        /// <summary>
        /// True when either reward amount is above zero; zero or negative amounts count as nothing
        /// to claim.
        /// </summary>
        public static bool IsCanGetInvite {
            get {
                return InviteCash > 0 || InviteGold > 0;
            }
        }

        public static void GetInviteGold() {
            if(OnGetGold != null) {
                OnGetGold();
            }
        }

        public static void GetInviteCash() {
            if(OnGetCash != null) {
                OnGetCash();
            }
        }

        public static void ActiveInviter(string name) {
            if(OnActiveInviter != null) {
                OnActiveInviter(name);
            }
        }
        #endregion

        #region 宝箱信息

        /// <summary>
        /// Scans boxes first, then missions, and each loop stops at the first claimable entry. A
        /// box qualifies when PlayerVitality reaches its Need and IsVitalityGot at the same index
        /// is false, so the box list must keep that array's order. A mission reads VitalityProgress
        /// at ID - 1, so IDs start at 1. For example, ID 3 with Times 5 checks slot 2 and qualifies
        /// at 5 or more, but never at 255.
        /// </summary>
        public static bool IsTipVitality {
            get {
                bool tip = false;
                for (int i = 0; i < AllPlayerBox.Count; ++i) {
                    if (PlayerVitality >= AllPlayerBox[i].Need && !IsVitalityGot[i]) {
                        tip = true;
                        break;
                    }
                }

                bool tipm = false;
                //加入可以领取的任务信息
                for (int i = 0; i < AllPlayerMission.Count; i++) {
                    if (VitalityProgress[AllPlayerMission[i].ID - 1] >= AllPlayerMission[i].Times && VitalityProgress[AllPlayerMission[i].ID - 1] != 255) {
                        tipm = true;
                        break;
                    }
                }

                return tip || tipm;
            }
        }

        //所有活跃度的信息
    
        public static int PlayerVitality = 0; //玩家当前的活跃度

        public static bool[] IsVitalityGot = new bool[8];    //玩家宝箱的领取情况
        public static byte[] VitalityProgress = new byte[20];    //玩家任务的进度情况

        public static void UIOnGetBoxOrMissonAward(byte id) {
            if(OnGetVitlatyOrMission != null) {
                OnGetVitlatyOrMission(id);
            }
        }

        /// <summary>
        /// Redraws the vitality panel first, then recomputes the hall notice from the current
        /// vitality and invite state. The notice update runs even when the panel is not registered.
        /// </summary>
        public static void UpdateUIVitalityInfo() {
            if(hallVitality != null) {
                hallVitality.UpdateBoxes();
                hallVitality.UpdateMissions();
            }

            if(UIGlobal.theHallControl != null) {
                UIGlobal.theHallControl.SetPlayerInfoNoticeActive = IsTipVitality || IsCanGetInvite;
            }
        }

        public static void GetPlayerVitalityInfo() {
            if(OnQueryAllVitalityInfo != null) {
                OnQueryAllVitalityInfo();
            }
        }
        #endregion

        #region 玩家处于状态
        public static TimeSpan RestTime {
            get {
                // Subtracts the whole seconds elapsed since GetPunishTime from the punishment
                // length, dropping the fraction. With PunishSecond 60, GetPunishTime 10.0 and
                // Time.time 25.7, elapsed is 15 and 45 seconds remain. Once PunishSecond seconds
                // have passed, the span is negative.
                return TimeSpan.FromSeconds(PunishSecond) - TimeSpan.FromSeconds(System.Math.Truncate(Time.time - GetPunishTime));
            }
        }
        #endregion 玩家处于状态

        #region 使用背包信息

        private static bool mIsHaveNewItem = false;
        public static bool IsHaveNewItem {
            get { return mIsHaveNewItem; }
            // Every assignment, even of an unchanged value, pushes the flag to the hall control's
            // message indicator again.
            set { 
                mIsHaveNewItem = value; 

                GameRefreshBagTip();

                if (UIGlobal.theHallControl != null) {
                    UIGlobal.theHallControl.SetPlayerInfoMessageActive( mIsHaveNewItem );
                }
            }
        }

        public static void GameRefreshBagTip() {
        }

        public static void GameUpdatePersonalInfoOwnThings() {
        }
        #endregion

        #region 称号信息
        public static void GUIOnGetAllTitleInfo() {
            if(OnQueryAllTitleInfo != null) {
                OnQueryAllTitleInfo();
            }
        }

        public static void UpdateUseTitle() {
            if(thePersonnalInfoControl != null) {
                thePersonnalInfoControl.UpdateUseTitle();
            }
        }

        /// <summary>
        /// Shows the title message bar only while the hall control exists. Otherwise it sets
        /// isGetTitle, so the notice is kept instead of being shown.
        /// </summary>
        public static void GuiOnShowGetTitle() {
            if(UIGlobal.theHallControl != null) {
                UIGlobal.GameShowmessageBarInfo(theMessageType.TitleGet, string.Empty, null);
            }else {
                isGetTitle = true;
            }
        }

        public static void UpdateAllTitle() {
            if(thePersonnalInfoControl != null) {
                thePersonnalInfoControl.UpdateTitle();
            }
        }
        #endregion
    }
}
