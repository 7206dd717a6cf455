/*
 * Keeps the hall's lottery-box state and prize results, and checks lottery requests on the client
 * before sending them. DoLottery tests currency and bag space, sends the request and sets
 * HallConsumBagCache.IsLottery. HandleServerPrizes later turns item ids into a prize list, raises
 * OnGetPrizes and clears that flag. The other HandleServer methods copy box-open flags, the wooden
 * box free count and countdown, and month-card data from GameGloble.PlayerInfo into static fields
 * and raise events. Item and magic stone description loads re-announce a nonempty prize list
 * through OnPrizeChanged.
 */
namespace UICache
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class LotteryCache
    {
        /// <summary>
        /// These three form one snapshot taken in HandleServerBoxFreeCount: the free count, the
        /// remaining seconds as received, and the Time.time of receipt. WoodenBoxTimeSpan counts
        /// down from them.
        /// </summary>
        private static ushort mWoodenBoxCount = 0;
        private static int mWoodenBoxTimeSpan = 0;
        private static float mBoxCountChangeTime = 0f;
        private static bool mWoodenBoxIsOpen = false;
        private static bool mGameCoinSilverBoxIsOpen = false;
        private static bool mVirtualCoinSilverBoxIsOpen = false;
        private static bool mGoldBoxIsOpen = false;
        private static ushort mMonthCardDay = 0;
        private static bool mMonthCardEnable = false;
        /// <summary>
        /// Prices compared in DoLottery. Wood and game-coin silver are checked against Gold;
        /// virtual-coin silver and gold are checked against Cash.
        /// </summary>
        public static int WoodenBoxPrice = 0;
        public static int SilverBoxGameCoinPrice = 0;
        public static int SilverBoxVirtualCoinPrice = 0;
        public static int GoldBoxPrice = 0;
        public static byte LotteryLevelLimit = 3;
        public static BoxFreeCountEventHandler OnWoodenBoxFreeCountChanged = null;
        public static PrizesHandler OnGetPrizes = null;
        public static NormalEventHandler OnLackGameCoin = null;
        public static NormalEventHandler OnLackVirtualCoin = null;
        public static NormalEventHandler OnErrorLotteryType = null;
        public static NormalEventHandler OnLevelLimitError = null;
        public static PrizesHandler OnPrizeChanged = null;
        public static NormalEventHandler OnLotteryError = null;
        public static BoxOpenHandler OnWoodenBoxOpen = null;
        public static BoxOpenHandler OnGameCoinSilverBoxOpen = null;
        public static BoxOpenHandler OnVirtualCoinSilverBoxOpen = null;
        public static BoxOpenHandler OnGoldBoxOpen = null;
        public static MonthCardHandler OnMonthCardFlagChange = null;
        /// <summary>
        /// One shared list instance: listeners receive this same object, and later calls clear and
        /// refill it.
        /// </summary>
        private static List<HallItem> prizes = new List<HallItem>();

        /// <summary>
        /// Runs on first use of the class and subscribes to both description-load events, so prizes
        /// shown before their descriptions loaded can be redrawn.
        /// </summary>
        static LotteryCache()
        {
            HallItemsCache.OnConsumDescribeLoadFinish += new NormalEventHandler(LotteryCache.OnHallItemChanged);
            MagicStoneCache.OnMagicStoneDescribeLoadFinish += new NormalEventHandler(LotteryCache.OnHallItemChanged);
        }

        public static void DoLottery(LotteryType lotteryType)
        {
            switch (lotteryType)
            {
                case LotteryType.Lottery_Wood:
                    // Gold is only checked while the free countdown is still above zero. Example:
                    // with gold 50, price 100 and 30 s left, it reports lack of coin; with 0 s or
                    // less left, it goes straight to the bag check.
                    if ((Game.GameGloble.PlayerInfo.Gold < WoodenBoxPrice) && (WoodenBoxTimeSpan.TotalSeconds > 0.0))
                    {
                        NotifyLackGameCoin();
                        return;
                    }
                    // Wood and gold boxes need one free bag slot; both silver boxes need ten.
                    if (!HallConsumBagCache.HaveBagCapacity(1))
                    {
                        NotifyLotteryError();
                        return;
                    }
                    break;

                case LotteryType.Lottery_Silver_Game_Coin:
                    if (Game.GameGloble.PlayerInfo.Gold < SilverBoxGameCoinPrice)
                    {
                        NotifyLackGameCoin();
                        return;
                    }
                    if (!HallConsumBagCache.HaveBagCapacity(10))
                    {
                        NotifyLotteryError();
                        return;
                    }
                    break;

                case LotteryType.Lottery_Silver_Virtual_Coin:
                    if (Game.GameGloble.PlayerInfo.Cash < SilverBoxVirtualCoinPrice)
                    {
                        NotifyLackVirtualCoin();
                        return;
                    }
                    if (!HallConsumBagCache.HaveBagCapacity(10))
                    {
                        NotifyLotteryError();
                        return;
                    }
                    break;

                case LotteryType.Lottery_Gold:
                    // The gold box is paid in Cash, not Gold, so a shortfall raises
                    // OnLackVirtualCoin.
                    if (Game.GameGloble.PlayerInfo.Cash < GoldBoxPrice)
                    {
                        NotifyLackVirtualCoin();
                        return;
                    }
                    if (!HallConsumBagCache.HaveBagCapacity(1))
                    {
                        NotifyLotteryError();
                        return;
                    }
                    break;

                default:
                    NotifyErrorLotteryType();
                    return;
            }
            // Reached only when every check passes. The enum value is sent as a byte, and
            // IsLottery stays true until HandleServerPrizes clears it.
            Game.GameGloble.myNetwork.SendDoLottery((byte) lotteryType);
            HallConsumBagCache.IsLottery = true;
        }

        public static void GetMonthCardAward()
        {
            // Sends a bare packet with a fixed id and no arguments.
            Game.GameGloble.myNetwork.SendBasePacket(0x27D2);
        }

        public static void GetPrizes()
        {
            // Only empties the prize list and returns nothing. An empty list also stops
            // OnHallItemChanged from re-announcing old prizes.
            prizes.Clear();
        }

        public static void HandleServerBoxFreeCount()
        {
            // The remaining seconds are paired with the current Time.time so WoodenBoxTimeSpan can
            // subtract the time elapsed since this reply.
            mWoodenBoxCount = Game.GameGloble.PlayerInfo.LotteryWoodCount;
            mWoodenBoxTimeSpan = Game.GameGloble.PlayerInfo.LotteryWoodSecond;
            mBoxCountChangeTime = Time.time;
            // The free count is stored in any case, but listeners hear of it only while the wooden
            // box is open.
            if (mWoodenBoxIsOpen)
            {
                NotifyWoodenBoxFreeCountChanged();
            }
        }

        public static void HandleServerBoxOpen()
        {
            // All four flags are copied and all four events fire on every call, whether or not
            // anything changed.
            mWoodenBoxIsOpen = Game.GameGloble.PlayerInfo.LotteryWoodOpen;
            mGameCoinSilverBoxIsOpen = Game.GameGloble.PlayerInfo.LotterySilverGoldOpen;
            mVirtualCoinSilverBoxIsOpen = Game.GameGloble.PlayerInfo.LotterySilverCashOpen;
            mGoldBoxIsOpen = Game.GameGloble.PlayerInfo.LotteryGoldOpen;
            NotifyWoodenBoxOpen();
            NotifyGameCoinSilverBoxOpen();
            NotifyVirtualCoinSilverBoxOpen();
            NotifyGoldBoxOpen();
        }

        public static void HandleServerMonthCard()
        {
            // Besides raising its own event, the day count is forwarded to HallBuffCache.
            mMonthCardDay = Game.GameGloble.PlayerInfo.MonthCardDay;
            mMonthCardEnable = Game.GameGloble.PlayerInfo.MonthCardEnabled;
            NotifyMonthCardChange();
            HallBuffCache.HandleServerMonthCardDay(mMonthCardDay);
        }

        public static void HandleServerPrizes(ushort[] ids)
        {
            // Cleared first, so a result replaces the previous prizes instead of adding to them.
            prizes.Clear();
            foreach (ushort num in ids)
            {
                HallItem item = HallItemsCache.FindHallItem(num);
                if (item != null)
                {
                    // A fresh HallItem with Count 1 is built per id, so duplicate ids give
                    // separate entries and the cached item stays unchanged.
                    HallItem item2 = new HallItem {
                        Count = 1,
                        ID = item.ID,
                        UIType = item.UIType,
                        Item = item.Item
                    };
                    prizes.Add(item2);
                }
                else
                {
                    // Ids not found in HallItemsCache are logged and left out of the list.
                    Debug.LogWarning("Can't Find Item :" + num);
                }
            }
            // Raised even if no id resolved, in which case the list is empty; IsLottery is reset
            // afterwards in every case.
            NotifyGetPrizes(prizes);
            HallConsumBagCache.IsLottery = false;
        }

        public static void HandleServerPrizes(ushort id)
        {
            // Wraps a single prize id in an array so both overloads share one path.
            HandleServerPrizes(new ushort[] { id });
        }

        private static void NotifyErrorLotteryType()
        {
            // As in every Notify helper here, a throwing handler is dropped by nulling the field,
            // which also removes any other subscribers.
            if (OnErrorLotteryType != null)
            {
                try
                {
                    OnErrorLotteryType();
                }
                catch
                {
                    OnErrorLotteryType = null;
                }
            }
        }

        private static void NotifyGameCoinSilverBoxOpen()
        {
            if (OnGameCoinSilverBoxOpen != null)
            {
                try
                {
                    OnGameCoinSilverBoxOpen(mGameCoinSilverBoxIsOpen);
                }
                catch
                {
                    OnGameCoinSilverBoxOpen = null;
                }
            }
        }

        private static void NotifyGetPrizes(List<HallItem> prizeList)
        {
            if (OnGetPrizes != null)
            {
                try
                {
                    OnGetPrizes(prizeList);
                }
                catch
                {
                    OnGetPrizes = null;
                }
            }
        }

        private static void NotifyGoldBoxOpen()
        {
            if (OnGoldBoxOpen != null)
            {
                try
                {
                    OnGoldBoxOpen(mGoldBoxIsOpen);
                }
                catch
                {
                    OnGoldBoxOpen = null;
                }
            }
        }

        private static void NotifyLackGameCoin()
        {
            if (OnLackGameCoin != null)
            {
                try
                {
                    OnLackGameCoin();
                }
                catch
                {
                    OnLackGameCoin = null;
                }
            }
        }

        private static void NotifyLackVirtualCoin()
        {
            if (OnLackVirtualCoin != null)
            {
                try
                {
                    OnLackVirtualCoin();
                }
                catch
                {
                    OnLackVirtualCoin = null;
                }
            }
        }

        private static void NotifyLevelLimitError()
        {
            if (OnLevelLimitError != null)
            {
                try
                {
                    OnLevelLimitError();
                }
                catch
                {
                    OnLevelLimitError = null;
                }
            }
        }

        private static void NotifyLotteryError()
        {
            if (OnLotteryError != null)
            {
                try
                {
                    OnLotteryError();
                }
                catch
                {
                    OnLotteryError = null;
                }
            }
        }

        private static void NotifyMonthCardChange()
        {
            if (OnMonthCardFlagChange != null)
            {
                try
                {
                    OnMonthCardFlagChange(mMonthCardDay, mMonthCardEnable);
                }
                catch
                {
                    OnMonthCardFlagChange = null;
                }
            }
        }

        private static void NotifyPrizeChanged(List<HallItem> prizeList)
        {
            if (OnPrizeChanged != null)
            {
                try
                {
                    OnPrizeChanged(prizeList);
                }
                catch
                {
                    OnPrizeChanged = null;
                }
            }
        }

        private static void NotifyVirtualCoinSilverBoxOpen()
        {
            if (OnVirtualCoinSilverBoxOpen != null)
            {
                try
                {
                    OnVirtualCoinSilverBoxOpen(mVirtualCoinSilverBoxIsOpen);
                }
                catch
                {
                    OnVirtualCoinSilverBoxOpen = null;
                }
            }
        }

        private static void NotifyWoodenBoxFreeCountChanged()
        {
            if (OnWoodenBoxFreeCountChanged != null)
            {
                try
                {
                    // Passes the countdown as computed at this moment, not the raw seconds from
                    // the server.
                    OnWoodenBoxFreeCountChanged(mWoodenBoxCount, WoodenBoxTimeSpan);
                }
                catch
                {
                    OnWoodenBoxFreeCountChanged = null;
                }
            }
        }

        private static void NotifyWoodenBoxOpen()
        {
            if (OnWoodenBoxOpen != null)
            {
                try
                {
                    OnWoodenBoxOpen(mWoodenBoxIsOpen);
                }
                catch
                {
                    OnWoodenBoxOpen = null;
                }
            }
        }

        private static void OnHallItemChanged()
        {
            // Re-sends the current prize list only when it holds something, so listeners can
            // refresh names or icons.
            if (prizes.Count > 0)
            {
                NotifyPrizeChanged(prizes);
            }
        }

        public static ushort WoodenBoxCount
        {
            get
            {
                return mWoodenBoxCount;
            }
        }

        public static TimeSpan WoodenBoxTimeSpan
        {
            get
            {
                // Remaining time is the server seconds minus whole seconds elapsed since the
                // snapshot. Example: 120 s received at Time.time 10.0 gives 120 − 37 = 83 s at
                // Time.time 47.8. It is not clamped, so after 150 s it reads −30 s.
                return (TimeSpan.FromSeconds((double) mWoodenBoxTimeSpan) - TimeSpan.FromSeconds(Math.Truncate((double) (Time.time - mBoxCountChangeTime))));
            }
        }

        public static bool WoodenBoxIsOpen
        {
            get
            {
                return mWoodenBoxIsOpen;
            }
        }

        public static bool GameCoinSilverBoxIsOpen
        {
            get
            {
                return mGameCoinSilverBoxIsOpen;
            }
        }

        public static bool VirtualCoinSilverBoxIsOpen
        {
            get
            {
                return mVirtualCoinSilverBoxIsOpen;
            }
        }

        public static bool GoldBoxIsOpen
        {
            get
            {
                return mGoldBoxIsOpen;
            }
        }

        public static ushort MonthCardDay
        {
            get
            {
                return mMonthCardDay;
            }
        }

        public static bool MonthCardEnable
        {
            get
            {
                return mMonthCardEnable;
            }
        }

        public static bool NeedBuyMonthCard
        {
            get
            {
                // MonthCardDay is a ushort, so this is true only when the day count is 0 and the
                // card is not enabled.
                return ((MonthCardDay <= 0) && !MonthCardEnable);
            }
        }

        /// <summary>
        /// Count is the free wooden box count; timeSpan is the remaining countdown at the time of
        /// the call.
        /// </summary>
        public delegate void BoxFreeCountEventHandler(ushort count, TimeSpan timeSpan);

        public delegate void BoxOpenHandler(bool open);

        public delegate void MonthCardHandler(ushort days, bool enable);

        public delegate void PrizesHandler(List<HallItem> prizeList);
    }
}
