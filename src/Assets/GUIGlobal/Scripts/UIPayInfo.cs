/*
 * Purchase data and a static relay for the shop and payment flow. PayInfo and MonthCardInfo
 * describe purchase options and month cards held in PayList and MonthCardList, while
 * HallPersonalInfo and PlayerLeague hold the player's profile and league record. UIPayGlobal
 * raises events when the GUI starts a purchase or sends a bill. It forwards purchase results and
 * setup to UIGlobal.theShopInfoControl, skipping each forward while that control is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeTo;
using GameCtrl;

namespace GUIGlobal
{
    /// <summary>
    /// One purchase option with price, channel, type and text fields; payment identifiers and URLs
    /// are kept with it as plain strings.
    /// </summary>
    public class PayInfo
    {
        public ushort ID;
        public int Channel;
        public string Flag;
        public PayType Type;
        public int Price;
        public int VC;
        public int Rebate;
        public string wareId;
        public string notifyUrl;
        public string appId;
        public string priKey;
        public string Describe;
        public int OriginalCostorCardID;
        public string SubText;
    }
    public class MonthCardInfo
    {
        public int CardID;
        public int Price;
        public int DayCount;
        public int GetAtOnce;
        public int GetOneDay;
        public int AllGet;
        public ushort Bonus;
        public ushort LotCount;
        public bool IsOpen;
    }
    public static class UIPayGlobal
    {
        public static string RandomKey;
        public static string PublickKey;
        public static Hall_Pay hall_Pay = null;
        public static List<PayInfo> PayList = new List<PayInfo>();
        public static List<MonthCardInfo> MonthCardList = new List<MonthCardInfo>();
        public static int MonthCardOpenCount;
        public static event OnNormalEvent OnHallPurchase;
        public static event OnStringEvent OnPurchaseRequest;
        public static event OnStringEvent OnSendBill;

        public static void UpdatePayScene()
        {
            if (UIGlobal.theShopInfoControl != null)
            {
                UIGlobal.theShopInfoControl.UpdatePayScene();
            }
        }
        /// <summary>
        /// Result, purchase info and error text are passed through unchanged; what Result means is
        /// up to the shop control.
        /// </summary>
        public static void OnPurchaseDone(int Result, string PurchaseInfo, string ErrorInfo)
        {
            if (UIGlobal.theShopInfoControl != null)
            {
                UIGlobal.theShopInfoControl.OnPurchaseDone(Result, PurchaseInfo, ErrorInfo);
            }
        }
        /// <summary>
        /// Declared as a plain delegate field, not an event, so outside code can assign or invoke
        /// it directly.
        /// </summary>
        public static OnStringEvent OnPayRequest;

        public static void OnPurchaseInittilDone(int result, string error)
        {
            if (UIGlobal.theShopInfoControl != null)
            {
                UIGlobal.theShopInfoControl.OnPurchaseInittilDone(result, error);
            }
        }

        public static void GetRandomKeyAndPublicResoult()
        {
            if (UIGlobal.theShopInfoControl != null)
            {
                UIGlobal.theShopInfoControl.InitPurchase();
            }
        }

        public static void GUIOnSendPurchaseBill(string bill)
        {
            if (OnSendBill != null)
            {
                OnSendBill(bill);
            }
        }

        /// <summary>
        /// The item ID goes out as a string, without parsing.
        /// </summary>
        public static void GUIOnSendPurchaseRequest(string ItemID)
        {
            if (OnPurchaseRequest != null)
            {
                OnPurchaseRequest(ItemID);
            }
        }
        public static void GUIOnGetMonthCardDailyWage()
        {
        }
        /// <summary>
        /// Raised when the hall purchase button is clicked; with no subscriber, the click does
        /// nothing.
        /// </summary>
        public static void HallGUIOnClickPurchaseButton()
        {
            if (OnHallPurchase != null)
            {
                OnHallPurchase();
            }
        }
    }
    /// <summary>
    /// League record for one player. RankMatch starts empty, and the player's win rate is stored as
    /// text while the guild win rate is an int.
    /// </summary>
    public class PlayerLeague
    {
        public string Type;
        public string Stage;
        public List<byte> RankMatch = new List<byte>();
        public byte League;
        public byte LeagueLv;
        public string WinRate;
        public int GloryCount;
        public int WinCount;
        public int LoseCount;
        public int Rank;
        public string GuildName;
        public string GuildLeaderName;
        public int GuildScore;
        public int GuildRank;
        public int GuildWinCount;
        public int GuildWinRate;

        public byte LeagueType;
    }

    /// <summary>
    /// Profile shown in the hall; PlayerNickName is what UIMatchGlobal.IsCaptain compares against
    /// the first team member. Its two lists and League start as new empty objects, so a fresh
    /// instance has no null collection.
    /// </summary>
    public class HallPersonalInfo
    {

        public int PlayerID;//玩家ID
        public string UserID;//玩家账号
        public string PlayerNickName;//玩家游戏名称
        public byte PlayerLevel;//玩家等级
        public byte PlayerFaceID;//玩家头像
        public int PlayerExp;//玩家当前经验
        public int PlayerMaxExp;//玩家升级的最大经验
        public int PlayerGold;//玩家游戏币数量
        public int PlayerCash;//玩家点卷数量
        public int PlayerHorn;//喇叭数量
        public int PlayerChangeName;//改名字卡 
        public int TotalKill;//击杀总次数
        public int TotalHelpKill;//总助攻次数
        public int TotalKillSoldier;//总击杀小兵
        public string PlayerSaySay;//签名信息
        public int PlayerFinghtingCapacity5v5;//5v5战力
        public int PlayerFinghtingCapacity3v3;//3v3战力
       
        public UInt16 MVPScore3v3;
        public UInt16 MVPScore5v5;
        //战绩统计
        public List<MapFightInfo> TheMapFightInfo = new List<MapFightInfo>();

        public List<int> TheSkillfulHeroHeadID = new List<int>();//最擅长英雄的头像ID

        public int PlayerAchievementScore;//玩家成就分
            
        public bool IsFactionMember;
        public FactionMemberPost FactionPost;
        //桃园联盟信息
        public PlayerLeague League = new PlayerLeague();
	}
}
