/*
 * Holds the award table for recharge, seven-day login, monthly sign, level and invite rewards,
 * along with the player's claim state for each kind. Rows come from a CSV file through
 * LoadAwardFromString into a dictionary keyed by ID. The public list getters split that dictionary
 * by Class into per-kind lists when a list is found empty. The server handler methods copy claim
 * flags from the global player info and then raise their static notification delegate. The claim
 * methods send request packets, most of them after checking free bag slots; only GetLoginAward
 * also changes local state straight away.
 */
using System;
using System.Collections.Generic;

namespace UICache
{
    /// <summary>
    /// One award row. CompareTo orders by Class and then by Position, so sorting a list of one
    /// class gives the display order.
    /// </summary>
    public class DayAward : IComparable<DayAward>
    {
        private HallItem mConsum;

        public int ID;
        public byte Position;//顺序
        public byte Class;//档次
        public byte Type;//类型
        public int LinkID;//引用ID
        public int Count;//数量
        /// <summary>
        /// 发放该道具时必须乘以VIP加成系数
        /// </summary>
        public bool IsVIPMulti;

        /// <summary>
        /// The item is looked up by LinkID and kept once found. A null result is not stored, so the
        /// lookup repeats on each read until the item exists. The ushort cast keeps only the low 16
        /// bits, so LinkID must lie in 0–65535; for example, 65537 becomes 1.
        /// </summary>
        public HallItem Consum
        {
            get
            {
                if (mConsum == null)
                {
                    mConsum = HallItemsCache.FindHallItem((ushort)this.LinkID);
                }
                return mConsum;
            }
        }

        /// <summary>
        /// Null counts as smaller than any award. Example: Class 1 Position 5 against Class 2
        /// Position 0 returns -1 because Class is compared first. Equal Class and Position return
        /// 0.
        /// </summary>
        public int CompareTo(DayAward other)
        {
            if (other == null)
            {
                return 1;
            }

            if (this.Class < other.Class)
            {
                return -1;
            }
            else if (this.Class > other.Class)
            {
                return 1;
            }

            if (this.Position < other.Position)
            {
                return -1;
            }
            else if (this.Position > other.Position)
            {
                return 1;
            }

            return 0;
        }
    }


    public static class DayAwardCache
    {
        /// <summary>
        /// 最长显示7天
        /// </summary>
        private const byte mMaxLoginAwardDays = 7;

        private static List<DayAward> mRechargeAwards;
        private static List<DayAward> mLoginAwards;
        private static List<DayAward> mSignAwards;
        private static List<DayAward> mLvAwards;
        /// <summary>
        /// Master table keyed by award ID. Every loaded row goes here, and the per-kind lists are
        /// rebuilt from it.
        /// </summary>
        private static Dictionary<int, DayAward> mDayAwards;

        /// <summary>
        /// The lists start empty and every flag starts as CanNotGet until a server handler runs.
        /// The item-description load event is hooked so that award listeners are told when
        /// HallItemsCache finishes loading.
        /// </summary>
        static DayAwardCache()
        {
            mRechargeAwards = new List<DayAward>();
            mLoginAwards = new List<DayAward>();
            mSignAwards = new List<DayAward>();
            mLvAwards = new List<DayAward>();
            mDayAwards = new Dictionary<int, DayAward>();
            mFBInviteAwards = new List<DayAward>();

            mFirstPayAwardFlag = AwardFlag.CanNotGet;
            mAccumulationPayAwardFlag = AwardFlag.CanNotGet;

            mNewPlayerAwardFlag = AwardFlag.CanNotGet;
            mSignAwardFlag = AwardFlag.CanNotGet;

            HallItemsCache.OnConsumDescribeLoadFinish += OnHallItemChanged;
        }

        /// <summary>
        /// 需要显示的完整数据
        /// </summary>
        public static List<DayAward> RechargeAwards
        {
            // An empty list triggers a rebuild of every per-kind list, not only this one. If the
            // table has no Class 0 rows, each read rebuilds again.
            get
            {
                if (mRechargeAwards.Count < 1)
                {
                    DayAwardCache.InitializeAwards();
                }
                return mRechargeAwards;
            }
        }
        public static List<DayAward> NewPlayerAwards
        {
            get
            {
                if (mLoginAwards.Count < 1)
                {
                    DayAwardCache.InitializeAwards();
                }
                return mLoginAwards;
            }
        }

        public static List<DayAward> SignAwards
        {
            get
            {
                if (mSignAwards.Count < 1)
                {
                    DayAwardCache.InitializeAwards();
                }
                return mSignAwards;
            }
        }
        public static List<DayAward> LvAwards
        {
            get
            {
                if (mLvAwards.Count < 1)
                {
                    DayAwardCache.InitializeAwards();
                }
                return mLvAwards;
            }
        }
        private static List<DayAward> mFBInviteAwards;
        /// <summary>
        /// Same lazy pattern as the other lists, filled from Class 6 rows.
        /// </summary>
        public static List<DayAward> FBInviteAwards
        {
            get
            {
                if (mFBInviteAwards.Count < 1)
                {
                    InitializeAwards();
                }
                return mFBInviteAwards;
            }
        }

        /// <summary>
        /// 首次充值奖励标记
        /// </summary>
        private static AwardFlag mFirstPayAwardFlag;
        /// <summary>
        /// 累积充值奖励标记
        /// </summary>
        private static AwardFlag mAccumulationPayAwardFlag;
        /// <summary>
        /// 首次充值奖励标记
        /// </summary>
        public static AwardFlag FirstPayAwardFlag
        {
            get { return mFirstPayAwardFlag; }
        }
        /// <summary>
        /// 累积充值奖励标记
        /// </summary>
        public static AwardFlag AccumulationPayAwardFlag
        {
            get { return mAccumulationPayAwardFlag; }
        }

        /// <summary>
        /// 新手奖励标记
        /// </summary>
        private static AwardFlag mNewPlayerAwardFlag;
        public static AwardFlag NewPlayerAwardFlag
        {
            get { return mNewPlayerAwardFlag; }
        }

        /// <summary>
        /// 签到奖励标记
        /// </summary>
        private static AwardFlag mSignAwardFlag;
        public static AwardFlag SignAwardFlag
        {
            get { return mSignAwardFlag; }
        }

        public static bool IsShowActivtyTip
        {
            // True when any pay or new-player reward is claimable, or when the activity UI's login
            // or level tip flag is set.
            get { return NewPlayerAwardFlag == AwardFlag.CanGet || GUIGlobal.UIActivityGlobal.isShowLoginRewardTip || FirstPayAwardFlag == AwardFlag.CanGet || AccumulationPayAwardFlag == AwardFlag.CanGet || GUIGlobal.UIActivityGlobal.isLvTip; }
        }

        public static bool IsShowAwardScene
        {
            get { return SignAwardFlag == AwardFlag.CanGet || NewPlayerAwardFlag == AwardFlag.CanGet; }
        }
        #region 新手七日签到

        /// <summary>
        /// 新手奖励的天数
        /// </summary>
        private static byte mNewPlayerAwardDays;
        public static byte NewPlayerAwardDays
        {
            get { return mNewPlayerAwardDays; }
        }

        private static byte mSignAwardDay;
        /// <summary>
        /// 本月要签到的天数
        /// </summary>
        public static byte SignAwardDay { get { return mSignAwardDay; } }
        private static byte mSignAwardGotDays;
        /// <summary>
        /// 已经签到几次了
        /// </summary>
        public static byte SignAwardGotDays { get { return mSignAwardGotDays; } }
        /// <summary>
        /// 可以补签到了
        /// </summary>
        public static bool CanRepairSign
        {
            get
            {
                // Requires VIP level 2 or higher, fewer signed days than the month's target, and a
                // sign flag already at Got. Example: VIP 3 with 10 of 12 days and flag Got gives
                // true.
                return mVIPLevel >= 2 && mSignAwardGotDays < mSignAwardDay && mSignAwardFlag == AwardFlag.Got;
            }
        }
        private static byte mSignAwardRepairCount;
        private static byte mVIPLevel;
        /// <summary>
        /// 补签一次所需要的钻石
        /// </summary>
        public static int RepairSignPrice
        {
            get
            {
                // The repair count indexes the cost table. Counts past the end reuse the last
                // entry; for example, with a three-entry table a count of 5 reads index 2.
                if (mSignAwardRepairCount >= 0 && mSignAwardRepairCount < Game.DataConst.AwardMonthsRepairCost.Length)
                {
                    return Game.DataConst.AwardMonthsRepairCost[mSignAwardRepairCount];
                }
                return Game.DataConst.AwardMonthsRepairCost[Game.DataConst.AwardMonthsRepairCost.Length - 1];
            }
        }
        /// <summary>
        /// 下一次补签的次数
        /// </summary>
        public static int NextRepairSignCount
        {
            get
            {
                // One-based number of the next repair, derived from the server's count of repairs
                // already done.
                return mSignAwardRepairCount + 1;
            }
        }
        #endregion

        public delegate void SerialNumberErrorHandler(GiftSerialNumberError error);

        /// <summary>
        /// These are plain static delegates, not events, so any code can assign or clear them. Each
        /// Notify helper below sets its delegate to null when a subscriber throws, which drops
        /// every subscriber.
        /// </summary>
        public static NormalEventHandler OnDayAwardsChanged;
        public static NormalEventHandler OnPayAwardFlagChanged;
        public static NormalEventHandler OnDayAwardFlagChanged;
        public static NormalEventHandler OnLoginAwardFlagChanged;
        public static NormalEventHandler OnSignAwardFlagChanged;

        public static SerialNumberErrorHandler OnGiftSerialNumberError;

        /// <summary>
        /// Class selects the list: 0 recharge, 1 login, 2 sign, 4 level, 6 invite. Rows of any
        /// other class stay only in the dictionary.
        /// </summary>
        private static void InitializeAwards()
        {
            // Clearing first keeps a rebuild from adding the same award twice.
            mRechargeAwards.Clear();
            mLoginAwards.Clear();
            mSignAwards.Clear();
            mLvAwards.Clear();
            mFBInviteAwards.Clear();

            foreach (DayAward award in mDayAwards.Values)
            {
                if (award != null)
                {
                    if (award.Class == 0)
                    {
                        mRechargeAwards.Add(award);
                    }
                    else if (award.Class == 1)
                    {
                        mLoginAwards.Add(award);
                    }
                    else if (award.Class == 2)
                    {
                        mSignAwards.Add(award);
                    }
                    else if (award.Class == 4)
                    {
                        mLvAwards.Add(award);
                    } else if(award.Class == 6) {
                        mFBInviteAwards.Add(award);
                    }
                }
            }

            // Only these three lists are sorted. The level and invite lists keep the order in
            // which the dictionary yields their rows.
            mRechargeAwards.Sort();
            mLoginAwards.Sort();
            mSignAwards.Sort();
        }

        private static void NotifyDayAwardsChanged()
        {
            if (OnDayAwardsChanged != null)
            {
                try
                {
                    OnDayAwardsChanged();
                }
                catch
                {
                    // The exception is swallowed and all listeners are detached, so later changes
                    // reach no one until a listener assigns the delegate again.
                    OnDayAwardsChanged = null;
                }
            }
        }

        private static void OnHallItemChanged()
        {
            NotifyDayAwardsChanged();
        }

        #region 处理数据
        /// <summary>
        /// 添加新奖励
        /// </summary>
        /// <param name="award"></param>
        public static bool AddAward(DayAward award)
        {
            if (award == null)
            {
                return false;
            }

            try
            {
                // Dictionary.Add throws on a duplicate key. The catch turns that into a warning
                // and a false return, so the first row with a given ID wins.
                mDayAwards.Add(award.ID, award);
            }
            catch
            {
                UnityEngine.Debug.LogWarning("Award is exists. ID: " + award.ID);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 查找奖项
        /// </summary>
        public static DayAward FindAward(int awardID)
        {
            {
                DayAward award = null;
                mDayAwards.TryGetValue(awardID, out award);
                return award;
            }
        }
        /// <summary>
        /// 奖项文件准备加载
        /// </summary>
        public static void PrepareLoadAwardFromFile(string fileName)
        {
            // Hands LoadAwardFromString to the file loader as the handler for this file's text.
            BeldeTo.FileLoader.PrepareLoadFile(fileName, LoadAwardFromString);
        }
        /// <summary>
        /// 奖项文件加载
        /// </summary>
        public static void LoadAwardFromString(string str)
        {
            // Row 0 is a header and is skipped. Columns are read in the order ID, Position, Type,
            // Class, LinkID, Count, VIP flag, so the file's third column is Type and its fourth is
            // Class. The finally block is empty, so a parse error in any row propagates and stops
            // the rest of the load.
            string[][] csvMatrix = CSVUtil.SplitCSV(str);
            DayAward award = null;
            int i = 0;
            for (int j = 1; j < csvMatrix.Length; j++)
            {
                i = 0;
                try
                {
                    {
                        award = new DayAward();
                        award.ID = int.Parse(csvMatrix[j][i++]);
                        award.Position = byte.Parse(csvMatrix[j][i++]);
                        award.Type = byte.Parse(csvMatrix[j][i++]);
                        award.Class = byte.Parse(csvMatrix[j][i++]);
                        award.LinkID = int.Parse(csvMatrix[j][i++]);
                        award.Count = int.Parse(csvMatrix[j][i++]);
                        // Any value above zero marks the count to be multiplied by the VIP bonus.
                        award.IsVIPMulti = byte.Parse(csvMatrix[j][i]) > 0;
                        // Rows added after the per-kind lists already hold entries do not appear
                        // in them, because the getters rebuild only when a list is empty.
                        AddAward(award);
                    }
                }
                finally
                {
                }
            }
        }
        #endregion

        private static void NotifyPayAwardChanged()
        {
            if (OnPayAwardFlagChanged != null)
            {
                try
                {
                    OnPayAwardFlagChanged();
                }
                catch
                {
                    OnPayAwardFlagChanged = null;
                }
            }
        }

        private static void NotifyDayAwardFlagChanged()
        {
            if (OnDayAwardFlagChanged != null)
            {
                try
                {
                    OnDayAwardFlagChanged();
                }
                catch
                {
                    OnDayAwardFlagChanged = null;
                }
            }
        }

        private static void NotifyLoginAwardFlagChanged()
        {
            if (OnLoginAwardFlagChanged != null)
            {
                try
                {
                    OnLoginAwardFlagChanged();
                }
                catch
                {
                    OnLoginAwardFlagChanged = null;
                }
            }
        }

        private static void NotifySignAwardFlagChanged()
        {
            if (OnSignAwardFlagChanged != null)
            {
                try
                {
                    OnSignAwardFlagChanged();
                }
                catch
                {
                    OnSignAwardFlagChanged = null;
                }
            }
        }

        private static void NotifySerialNumberError(GiftSerialNumberError error)
        {
            if (OnGiftSerialNumberError != null)
            {
                try
                {
                    OnGiftSerialNumberError(error);
                }
                catch
                {
                    OnGiftSerialNumberError = null;
                }
            }
        }

        /// <summary>
        /// 服务器通知充值活动奖励更改
        /// </summary>
        public static void HandleServerPayAwardFlag()
        {
            // Server codes map 0 to CanNotGet, 1 to Got and 2 to CanGet. Any other value leaves
            // the previous flag unchanged; the total-pay flag below follows the same rule.
            if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 0)
            {
                mFirstPayAwardFlag = AwardFlag.CanNotGet;
            }
            else if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 1)
            {
                mFirstPayAwardFlag = AwardFlag.Got;
            }
            else if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 2)
            {
                mFirstPayAwardFlag = AwardFlag.CanGet;
            }

            if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 0)
            {
                mAccumulationPayAwardFlag = AwardFlag.CanNotGet;
            }
            else if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 1)
            {
                mAccumulationPayAwardFlag = AwardFlag.Got;
            }
            else if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 2)
            {
                mAccumulationPayAwardFlag = AwardFlag.CanGet;
            }
            NotifyPayAwardChanged();
        }

        /// <summary>
        /// 服务器通知赠品活动奖励更改
        /// </summary>
        public static void HandleServerAwardsFlag()
        {
            // Repeats the pay-flag mapping of HandleServerPayAwardFlag, then also refreshes the
            // seven-day state, the monthly sign state and the VIP level used by CanRepairSign. It
            // raises only OnDayAwardFlagChanged, not OnPayAwardFlagChanged.
            if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 0)
            {
                mFirstPayAwardFlag = AwardFlag.CanNotGet;
            }
            else if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 1)
            {
                mFirstPayAwardFlag = AwardFlag.Got;
            }
            else if (Game.GameGloble.PlayerInfo.AwardFirstPayFlag == 2)
            {
                mFirstPayAwardFlag = AwardFlag.CanGet;
            }

            if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 0)
            {
                mAccumulationPayAwardFlag = AwardFlag.CanNotGet;
            }
            else if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 1)
            {
                mAccumulationPayAwardFlag = AwardFlag.Got;
            }
            else if (Game.GameGloble.PlayerInfo.AwardTotalPayFlag == 2)
            {
                mAccumulationPayAwardFlag = AwardFlag.CanGet;
            }

            mNewPlayerAwardDays = Game.GameGloble.PlayerInfo.Award7DayValue;
            // An enabled claim wins. Otherwise seven or more days gives CanNotGet and fewer gives
            // Got. Example: day value 3 with the claim disabled gives Got; value 7 disabled gives
            // CanNotGet.
            if (Game.GameGloble.PlayerInfo.Award7DayEnable)
            {
                mNewPlayerAwardFlag = AwardFlag.CanGet;
            }
            else if (mNewPlayerAwardDays >= 7)
            {
                mNewPlayerAwardFlag = AwardFlag.CanNotGet;
            }
            else
            {
                mNewPlayerAwardFlag = AwardFlag.Got;
            }

            // A disabled monthly claim is recorded as already claimed.
            if (Game.GameGloble.PlayerInfo.AwardMonthsEnable)
            {
                mSignAwardFlag = AwardFlag.CanGet;
            }
            else
            {
                mSignAwardFlag = AwardFlag.Got;
            }
            mSignAwardDay = Game.GameGloble.PlayerInfo.AwardMonthsDay;
            mSignAwardGotDays = Game.GameGloble.PlayerInfo.AwardMonthsValue;
            mSignAwardRepairCount = Game.GameGloble.PlayerInfo.AwardMonthsRepairNum;

            // Only this handler updates the VIP level, so CanRepairSign uses the level from its
            // most recent call.
            mVIPLevel = Game.GameGloble.PlayerInfo.VIPLevel;
            NotifyDayAwardFlagChanged();
        }
        /// <summary>
        /// Narrower refresh than HandleServerAwardsFlag. It updates the sign flag, the signed-day
        /// count and the repair count, but not the month's target day count or the VIP level.
        /// </summary>
        public static void HandleServerSignFlag()
        {
            if (Game.GameGloble.PlayerInfo.AwardMonthsEnable)
            {
                mSignAwardFlag = AwardFlag.CanGet;
            }
            else
            {
                mSignAwardFlag = AwardFlag.Got;
            }
            mSignAwardGotDays = Game.GameGloble.PlayerInfo.AwardMonthsValue;
            mSignAwardRepairCount = Game.GameGloble.PlayerInfo.AwardMonthsRepairNum;
            NotifySignAwardFlagChanged();
        }

        /// <summary>
        /// Flag：0-表示序列号不存在;1-表示礼包序列号已使用;2-表示礼包序列存在。
        /// </summary>
        public static void HandleServerGiftSerialNumberError(byte flag)
        {
            // Only flag 1 maps to Used. Flags 0, 2 and any other value report SerialNumberError.
            GiftSerialNumberError error = GiftSerialNumberError.SerialNumberError;
            if (flag == 1)
            {
                error = GiftSerialNumberError.Used;
            }
            NotifySerialNumberError(error);
        }

        /// <summary>
        /// 领取首次充值
        /// </summary>
        public static void GetFirtPayAward()
        {
            // Five free bag slots are required, or the call does nothing. The local flag stays
            // unchanged here and moves only when HandleServerPayAwardFlag or
            // HandleServerAwardsFlag next runs.
            if (HallConsumBagCache.HaveBagCapacity(5))
            {
                Game.GameGloble.myNetwork.SendBasePacket((ushort)ClientToGame.HERE_AWARD_TOTAL_PAY_FIRST);
            }
        }
        /// <summary>
        /// 累积充值
        /// </summary>
        public static void GetAccumulationAward()
        {
            if (HallConsumBagCache.HaveBagCapacity(5))
            {
                Game.GameGloble.myNetwork.SendBasePacket((ushort)ClientToGame.HERE_AWARD_TOTAL_PAY);
            }

        }
        /// <summary>
        /// 领取7日签到
        /// </summary>
        public static void GetLoginAward()
        {
            if (HallConsumBagCache.HaveBagCapacity(1))
            {
                // The flag and day count change locally as soon as the request is sent, before any
                // server answer, and listeners are told at once. The next HandleServerAwardsFlag
                // overwrites both with the server's values.
                Game.GameGloble.myNetwork.SendBasePacket((ushort)ClientToGame.HERE_AWARD_7DAY);
                mNewPlayerAwardFlag = AwardFlag.Got;
                mNewPlayerAwardDays++;
                NotifyLoginAwardFlagChanged();
            }
        }
        /// <summary>
        /// 领取月签到
        /// </summary>
        public static void GetSignAward()
        {
            if (HallConsumBagCache.HaveBagCapacity(1))
            {
                Game.GameGloble.myNetwork.SendBasePacket((ushort)ClientToGame.HERE_AWARD_SIGN);
            }
        }

        /// <summary>
        /// 补签
        /// </summary>
        public static void RepairSign()
        {
            // Sent with no bag-capacity or CanRepairSign check in this method.
            Game.GameGloble.myNetwork.SendBasePacket((ushort)ClientToGame.HERE_AWARD_REPAIR);
        }

        public static void GetGiftBySerialNumber(string serialNumber)
        {
            Game.GameGloble.myNetwork.SendPlayerUseGiftCode(serialNumber);
        }
    }
}
