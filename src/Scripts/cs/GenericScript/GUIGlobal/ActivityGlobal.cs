/*
 * Stores activity data for the hall screen: holiday exchange offers, holiday entries, daily login
 * rewards and level rewards. It also computes the tip flags shown for them. GUI actions go out
 * through delegate fields such as OnGetHolyAward, and incoming data is written into the lists
 * before hall_Activity is asked to refresh. GetOwnItemCount decides how many of an item the player
 * owns by checking, in order, the coin fields, the magic-stone cache and the consumable bag.
 */
namespace GUIGlobal
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LoginItem
    {
        public int ItemID;
        public string ItemName;
        public string DateStr;
        public ushort Date;
        public int count;
        public LoginItem()
        {
        }
    }

    public class HolyDayItem
    {
        public byte ID;
        public string Time;
        public string Des;
        public string Title;
        public string GetStr;
        public string GetNoticeStr;
        public HolyDayItem()
        {
        }
    }

    public class HolyExchangeItem
    {
        public byte ID;
        public byte HAID;
        public UICache.HallItem needItem1;
        public ushort needItem1Count;
        public UICache.HallItem needItem2;
        public ushort needItem2Count;
        public UICache.HallItem giftItem1;
        public ushort giftItem1Count;
        public UICache.HallItem giftItem2;
        public ushort giftItem2Count;
        public byte NumOfDay;
        public byte MaxNumOfDay;
        public byte NumOfTotal;
        public byte MaxNumOfTotal;
        public HolyExchangeItem()
        {
        }
    }

    public static class UIActivityGlobal
    {
        public static List<HolyExchangeItem> HolyExchangeList = new List<HolyExchangeItem>();
        /// <summary>
        /// Five flags, not read by any code here.
        /// </summary>
        public static bool[] OPenArray = new bool[5];
        public static OnNormalEvent OnClickReward;
        public static List<LoginItem> LoginRewardList = new List<LoginItem>();
        /// <summary>
        /// Parallel to LoginRewardList by index, with room for 16 entries.
        /// </summary>
        public static bool[] LoginRewardGotArray = new bool[0x10];
        /// <summary>
        /// Parallel to UICache.DayAwardCache.LvAwards by index, with room for 16 entries.
        /// </summary>
        public static bool[] LVRewardGotArray = new bool[0x10];
        public static OnNormalEvent OnUIGetLoginReward;
        public static OnByteEvent OnGetLevelAward;
        public static Hall_Activity hall_Activity = null;
        public static List<HolyDayItem> HolyDayList = new List<HolyDayItem>();
        public static OnNormalEvent OnGetHolyDayData;
        public static OnByteEvent OnGetHolyAward;
        /// <summary>
        /// Computed once, when the class is first used, in month-day form, so it keeps that day's
        /// value for as long as the process runs.
        /// </summary>
        private static string TodayStr = DateTime.Today.ToString("MM-dd");
        /// <summary>
        /// Updates only the first offer whose ID matches, then refreshes the view even if no offer
        /// matched.
        /// </summary>
        public static void UpdateDayTotalCount(byte ID, byte DayNum, byte TotalNum)
        {
            for (int i = 0; i < HolyExchangeList.Count; i++)
            {
                if (HolyExchangeList[i].ID == ID)
                {
                    HolyExchangeList[i].NumOfDay = DayNum;
                    HolyExchangeList[i].NumOfTotal = TotalNum;
                    break;
                }
            }
            UpdateHolyInfo();
        }

        public static void UpdateHolyInfo()
        {
            if (UIActivityGlobal.hall_Activity != null)
            {
                UIActivityGlobal.hall_Activity.UpdateOneHolyExchange();
            }
        }

        public static void UIGetHolyAward(byte ID)
        {
            if (OnGetHolyAward != null)
            {
                OnGetHolyAward(ID);
            }
        }

        /// <summary>
        /// Returns 0 for an unknown ID. A coin item reads a player field: ID 400 reads PlayerGold,
        /// ID 401 reads PlayerCash, and any other coin ID gives 0.
        /// </summary>
        public static int GetOwnItemCount(int ID)
        {
            int Count = 0;
            UICache.HallItem item = UICache.HallItemsCache.FindHallItem((ushort)ID);
            if (item == null)
            {
                return 0;
            }
            if (item.UIType == UICache.HallItemUIType.HallCoin)
            {
                if (item.ID == 400)
                {
                    Count = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold;
                }
                else
                {
                    if (item.ID == 401)
                    {
                        Count = UIPlayerGlobal.TheHallPersonalInfo.PlayerCash;
                    }
                }
            }
            else
            {
                if (item.UIType == UICache.HallItemUIType.MagicStone)
                {
                    // Magic stones are counted by the item's LinkID, not by its own ID.
                    Count = UICache.MagicStoneCache.GetStonesCountByID((ushort)item.LinkID);
                }
                else
                {
                    // Any other item sums every bag entry with this ID, so split stacks add up,
                    // e.g. stacks of 3 and 5 give 8.
                    for (int i = 0; i < UICache.HallConsumBagCache.HallBagConsums.Count; i++)
                    {
                        if (UICache.HallConsumBagCache.HallBagConsums[i].ID == ID)
                        {
                            Count += UICache.HallConsumBagCache.HallBagConsums[i].Count;
                        }
                    }
                }
            }
            return Count;
        }

        /// <summary>
        /// Returns a new list each time, possibly empty, holding the offers that belong to the
        /// given activity.
        /// </summary>
        public static List<HolyExchangeItem> GetItemsByActivityID(byte ID)
        {
            List<HolyExchangeItem> List = new List<HolyExchangeItem>();
            for (int i = 0; i < HolyExchangeList.Count; i++)
            {
                if (HolyExchangeList[i].HAID == ID)
                {
                    List.Add(HolyExchangeList[i]);
                }
            }
            return List;
        }

        /// <summary>
        /// Returns null when no holiday entry has the ID.
        /// </summary>
        public static HolyDayItem GetDayItem(byte ID)
        {
            for (int i = 0; i < HolyDayList.Count; i++)
            {
                if (HolyDayList[i].ID == ID)
                {
                    return HolyDayList[i];
                }
            }
            return null;
        }

        public static void UIGetHolyDayData()
        {
            if (OnGetHolyDayData != null)
            {
                OnGetHolyDayData();
            }
        }

        public static void UpdateHolyExchangeTitle()
        {
            if (UIActivityGlobal.hall_Activity != null)
            {
                UIActivityGlobal.hall_Activity.UpdateHolyItem();
            }
        }

        public static bool isShowLoginRewardTip
        {
            get
            {
                for (int i = 0; i < LoginRewardList.Count; i++)
                {
                    // True only for an entry dated today whose reward has not been collected;
                    // rewards from other days never raise the tip.
                    if (LoginRewardList[i].DateStr == TodayStr && LoginRewardGotArray[i] == false)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool isLvTip
        {
            get
            {
                for (int i = 0; i < UICache.DayAwardCache.LvAwards.Count; i++)
                {
                    // Any award whose Position is at or below the player level and is not yet
                    // collected raises the tip, e.g. level 12 with an unclaimed award at position
                    // 10.
                    if (UICache.DayAwardCache.LvAwards[i].Position <= UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel && !LVRewardGotArray[i])
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The view refreshes only when a handler is set, and the refresh happens after that
        /// handler returns.
        /// </summary>
        public static void UIOnGetLvAward(byte index)
        {
            if (OnGetLevelAward != null)
            {
                OnGetLevelAward(index);
                if (UIActivityGlobal.hall_Activity != null)
                {
                    UIActivityGlobal.hall_Activity.UpdateLevelReward();
                }
            }
        }

        public static void UIOnGetLoginReward()
        {
            if (OnUIGetLoginReward != null)
            {
                OnUIGetLoginReward();
            }
        }

        public static void UpdateLoginReward()
        {
            if (UIActivityGlobal.hall_Activity != null)
            {
                UIActivityGlobal.hall_Activity.UpdateLoginReward();
            }
        }

        public static void GUIOnRewardButton()
        {
            if (OnClickReward != null)
            {
                OnClickReward();
            }
        }
    }
}
