/*
 * Keeps the player's active hall buffs as a sorted list for display, covering multi-gold,
 * multi-exp, first-win and month-card buffs. Each server handler turns an amount into either
 * adding or removing the buff with a fixed item id. Adding first drops any buff with that id,
 * looks the item up in HallItemsCache and stores a HallBuff that counts uses, ends at a time, or
 * is permanent. Listeners get OnGetBuff or OnLoseBuff for single buffs and OnHallBuffsChanged
 * after each change. The static end-text templates must be set before EndDescribe is read.
 */
using System;
using System.Collections.Generic;

namespace UICache
{
    public class HallBuff : IComparable<HallBuff>
    {
        private enum HallBuffType
        {
            UseCount = 1,
            UseTime = 2,
            Permanent = 3
        }

        /// <summary>
        /// Format templates passed to String.Format with one argument (a count or an end time), set
        /// through the static setters below and shared by all buffs.
        /// </summary>
        private static string mCountDescribe;
        private static string mTimeDescribe;
        private static string mDayCountDescribe;//月卡

        private HallBuffType mType;
        private int mCount;
        private DateTime mEndTime;

        public HallConsum BuffInfo;

        /// <summary>
        /// A buff with no count and no end time; EndDescribe returns an empty string for it.
        /// </summary>
        public HallBuff()
        {
            this.mType = HallBuffType.Permanent;
        }

        public HallBuff(int count)
        {
            this.mType = HallBuffType.UseCount;
            this.mCount = count;
        }

        public HallBuff(DateTime time)
        {
            this.mType = HallBuffType.UseTime;
            this.mEndTime = time;
        }

        /// <summary>
        /// The month-card buff shows its count through the day template, other count buffs through
        /// the count template, and timed buffs through the time template with the end time
        /// formatted as MM-dd HH:mm:ss. An unset template makes String.Format throw, and the catch
        /// turns that into an empty string.
        /// </summary>
        public string EndDescribe
        {
            get
            {
                try
                {
                    if (mType == HallBuffType.Permanent)
                    {
                        return String.Empty;
                    }
                    if (BuffInfo != null && BuffInfo.ID == (ushort)CacheCommon.GoodBuffGuid.MonthCardTenMoney)
                    {
                        return String.Format(mDayCountDescribe, mCount);
                    }
                    return mType == HallBuffType.UseCount ? String.Format(mCountDescribe, mCount) : String.Format(mTimeDescribe, mEndTime.ToString("MM-dd HH:mm:ss"));
                }
                catch
                {
                    return String.Empty;
                }
            }
        }

        public static void SetBuffCountDescribe(string describe)
        {
            mCountDescribe = describe;
        }

        public static void SetBuffTimeDescribe(string describe)
        {
            mTimeDescribe = describe;
        }
        public static void SetBuffDayCountDescribe(string describe)
        {
            mDayCountDescribe = describe;
        }

        /// <summary>
        /// A buff without item info sorts first, even against null. Otherwise the order comes from
        /// the item info's own CompareTo.
        /// </summary>
        public int CompareTo(HallBuff other)
        {
            if (this.BuffInfo == null)
            {
                return -1;
            }
            if (other == null)
            {
                return 1;
            }
            return this.BuffInfo.CompareTo(other.BuffInfo);
        }
    }

    public static class HallBuffCache
    {
        private static List<HallBuff> hallBuffs;
        /// <summary>
        /// Duration of the first-win buff in minutes, and the Unity time in seconds when it was
        /// granted. FirstWinSpan derives the remaining time from these two.
        /// </summary>
        private static int mFirstWinBuffMinutes;
        private static float mFirstWinBuffReceive;

        static HallBuffCache()
        {
            hallBuffs = new List<HallBuff>();
            HallItemsCache.OnConsumDescribeLoadFinish += OnHallItemChanged;
        }

        public static List<HallBuff> HallBuffs
        {
            get
            {
                return hallBuffs;
            }
        }

        /// <summary>
        /// Remaining first-win time is the duration minus the whole seconds elapsed since it was
        /// received. Example: 30 minutes granted at time 100.0 and read at 165.7 gives 30:00 minus
        /// 65 s, which is 28:55. The value keeps falling below zero after expiry.
        /// </summary>
        public static TimeSpan FirstWinSpan
        {
            get
            {
                return TimeSpan.FromMinutes(mFirstWinBuffMinutes) - TimeSpan.FromSeconds((Double)(Math.Truncate(UnityEngine.Time.time - mFirstWinBuffReceive)));
            }
        }

        public delegate void HallBuffHandler(HallBuff hallBuff);
        public static NormalEventHandler OnHallBuffsChanged;
        public static HallBuffHandler OnGetBuff;
        public static HallBuffHandler OnLoseBuff;

        /// <summary>
        /// Item descriptions have finished loading. Listeners redraw only when at least one buff is
        /// shown.
        /// </summary>
        private static void OnHallItemChanged()
        {
            if (hallBuffs.Count > 0)
            {
                NotifyHallBuffsChanged();
            }
        }

        private static void NotifyHallBuffsChanged()
        {
            if (OnHallBuffsChanged != null)
            {
                try
                {
                    OnHallBuffsChanged();
                }
                catch
                {
                    OnHallBuffsChanged = null;
                }
            }
        }

        private static void NotifyGetBuff(HallBuff hallBuff)
        {
            if (OnGetBuff != null)
            {
                try
                {
                    OnGetBuff(hallBuff);
                }
                catch
                {
                    OnGetBuff = null;
                }
            }
        }

        private static void NotifyLoseBuff(HallBuff hallBuff)
        {
            if (OnLoseBuff != null)
            {
                try
                {
                    OnLoseBuff(hallBuff);
                }
                catch
                {
                    OnLoseBuff = null;
                }
            }
        }

        #region Buff
        /// <summary>
        /// Any old buff with this id is dropped silently first, so a refresh replaces the row
        /// instead of adding a second one. If the item is unknown nothing is added, yet
        /// OnHallBuffsChanged still fires. OnGetBuff runs before the buff enters the list.
        /// </summary>
        private static void AddBuff(ushort id)
        {
            RemoveBuff(id, false);
            HallItem item = HallItemsCache.FindHallItem(id);
            if (item != null)
            {
                HallBuff newBuff = new HallBuff();
                // BuffInfo ends up null when the item is not a HallConsum.
                newBuff.BuffInfo = item.Item as HallConsum;
                NotifyGetBuff(newBuff);
                hallBuffs.Add(newBuff);
                hallBuffs.Sort();
            }
            NotifyHallBuffsChanged();
        }
        private static void AddBuff(ushort id, int count)
        {
            RemoveBuff(id, false);
            HallItem item = HallItemsCache.FindHallItem(id);
            if (item != null)
            {
                HallBuff newBuff = new HallBuff(count);
                newBuff.BuffInfo = item.Item as HallConsum;
                NotifyGetBuff(newBuff);
                hallBuffs.Add(newBuff);
                hallBuffs.Sort();
            }
            NotifyHallBuffsChanged();
        }
        private static void AddBuff(ushort id, double time)
        {
            RemoveBuff(id, false);
            HallItem item = HallItemsCache.FindHallItem(id);
            if (item != null)
            {
                // The server time arrives as an OLE Automation date value, counted in days and
                // held in a double.
                HallBuff newBuff = new HallBuff(DateTime.FromOADate(time));
                newBuff.BuffInfo = item.Item as HallConsum;
                NotifyGetBuff(newBuff);
                hallBuffs.Add(newBuff);
                hallBuffs.Sort();
            }
            NotifyHallBuffsChanged();
        }
        /// <summary>
        /// The index advances only when nothing is removed, so consecutive matches are all caught.
        /// With isNotify false the caller must send the change notification itself, as each AddBuff
        /// does.
        /// </summary>
        private static void RemoveBuff(ushort id, bool isNotify)
        {
            for (int i = 0; i < hallBuffs.Count; )
            {
                if (hallBuffs[i].BuffInfo.ID == id)
                {
                    if (isNotify)
                    {
                        NotifyLoseBuff(hallBuffs[i]);
                    }
                    hallBuffs.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            if (isNotify)
            {
                NotifyHallBuffsChanged();
            }
        }
        private static void RemoveBuff(ushort id)
        {
            RemoveBuff(id, true);
        }

        public static void HandleServerMultiGoldTime(double time)
        {
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.MultiGoldTime;
            // Times below 0.0001 count as no buff, so zero and tiny leftover values remove it.
            if (time < 0.0001)
            {
                RemoveBuff(guid);
            }
            else
            {
                AddBuff(guid, time);
            }
        }

        public static void HandleServerMultiGoldCount(int count)
        {
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.MultiGoldCount;
            // A zero or negative count removes the buff.
            if (count > 0)
            {
                AddBuff(guid, count);
            }
            else
            {
                RemoveBuff(guid);
            }
        }

        public static void HandleServerMultiExpTime(double time)
        {
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.MultiExpTime;
            if (time < 0.0001)
            {
                RemoveBuff(guid);
            }
            else
            {
                AddBuff(guid, time);
            }
        }

        public static void HandleServerMultiExpCount(int count)
        {
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.MultiExpCount;
            if (count > 0)
            {
                AddBuff(guid, count);
            }
            else
            {
                RemoveBuff(guid);
            }
        }

        /// <summary>
        /// 为这个角色增加第一次胜利buff信息
        /// </summary>
        public static void HandleServerFirstWin()
        {
            // Records the grant moment in Unity time so FirstWinSpan can count down. Calling this
            // again restarts the countdown and replaces the buff.
            mFirstWinBuffMinutes = Game.GameGloble.PlayerInfo.AwardFirstWinMinute;
            mFirstWinBuffReceive = UnityEngine.Time.time;
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.FirstWin;
            AddBuff(guid);
        }
        /// <summary>
        /// 为这个角色增加月卡天数信息
        /// </summary>
        public static void HandleServerMonthCardDay(int days)
        {
            ushort guid = (ushort)CacheCommon.GoodBuffGuid.MonthCardTenMoney;
            if (days > 0)
            {
                // The day count is stored as a count buff, and EndDescribe shows it through the
                // day template.
                AddBuff(guid, days);
            }
            else
            {
                RemoveBuff(guid);
            }
        }
        #endregion
    }
}
