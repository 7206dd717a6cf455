/*
 * Builds the shop list from catalog HallItems whose InShop flag is set, sorted by UIType then ID,
 * and rebuilds it each time the catalog finishes loading. BuyHallConsum checks bag room, item
 * validity and the chosen currency's balance, in that order, raising a specific event on each
 * failure before it sends the purchase request. CanBuyOnceItem reads the player's per-item flags
 * for one-time purchases.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;
using UICache;

namespace UICache
{
	public static class HallConsumShopCache 
	{
        private static List<HallItem> shopConsums = new List<HallItem>();

        public static List<HallItem> ShopConsums
        {
            get { return shopConsums; }
		}

        public static NormalEventHandler OnLackGameCoin;
		public static NormalEventHandler OnLackVirtualCoin;
        public static NormalEventHandler OnShopConsumsChanged;
        public static NormalEventHandler OnInvalidConsum;
        public static NormalEventHandler OnOnceItemFlagChange;

        static HallConsumShopCache()
        {
            // Subscribing and then building at once means the list reflects whatever the catalog
            // holds when this class is first touched, and is rebuilt on every later load.
            HallItemsCache.OnHallItemLoadFinish += new NormalEventHandler(InitializeShop);
            HallItemsCache.OnConsumDescribeLoadFinish += new NormalEventHandler(OnConsumDescribeChanged);

            InitializeShop();

		}

        private static void NotifyConsumsChanged()
        {
            // As in the other caches, a throwing subscriber clears the whole event for every
            // listener.
            if (OnShopConsumsChanged != null) {
                try {
                    OnShopConsumsChanged();
                }
                catch {
                    OnShopConsumsChanged = null;
                }
            }
        }

		private static void NotifyLackGameCoin()
		{
			if (OnLackGameCoin != null) {
				try {
					OnLackGameCoin();
				}
				catch {
					OnLackGameCoin = null;
				}
			}
		}

		private static void NotifyLackVirtualCoin()
		{
			if (OnLackVirtualCoin != null) {
				try {
					OnLackVirtualCoin();
				}
				catch {
					OnLackVirtualCoin = null;
				}
			}
		}

        private static void NotifyInvalidConsum()
        {
            if (OnInvalidConsum != null)
            {
                try
                {
                    OnInvalidConsum();
                }
                catch
                {
                    OnInvalidConsum = null;
                }
            }
        }

        private static void NotifyOnceItemFlagChange()
        {
            if (OnOnceItemFlagChange != null)
            {
                try
                {
                    OnOnceItemFlagChange();
                }
                catch
                {
                    OnOnceItemFlagChange = null;
                }
            }
        }

        private static void InitializeShop()
        {
            shopConsums.Clear();
            // The list holds the catalog's own HallItem instances, so any change to an entry shows
            // in both places.
            foreach (HallItem consum in HallItemsCache.HallItems.Values) {
                if (consum.InShop) {
                    shopConsums.Add(consum);
                }
            }
            // Sorting uses HallItem.CompareTo: UIType ascending, then ID.
            shopConsums.Sort();

            NotifyConsumsChanged();
        }

        private static void OnConsumDescribeChanged()
        {
            if (shopConsums.Count > 0) {
                NotifyConsumsChanged();
            }
        }


        #region 业务逻辑

        public static void BuyHallConsum(int consumID, bool isVirtualCoin)
        {
            // An unknown ID yields null, which the overload below reports through OnInvalidConsum.
            // This overload always buys one unit.
            HallItem consum = HallItemsCache.FindHallItem((ushort)consumID);
            BuyHallConsum(consum, isVirtualCoin, 1);
		}

        public static void BuyHallConsum(HallItem consum, bool isVirtualCoin, byte count)
        {
            // Each bag entry is counted as holding up to 99, so count is rounded up to whole
            // entries. For example, 150 needs 1 + 1 = 2 and 99 needs 1. A count of 0 needs 0,
            // which HaveBagCapacity rejects, so nothing is sent.
            int needBagCapacity = (count / 99) + ((count % 99) > 0 ? 1 : 0);
            // Bag room is checked before the null check, so a lack-of-capacity event can fire even
            // for an invalid item.
            if (HallConsumBagCache.HaveBagCapacity(needBagCapacity)) {
                if (consum == null) {
                    NotifyInvalidConsum();
                    return;
                }

                if (isVirtualCoin) {
                    // The balance is compared with the entry's VirtualCoin or GameCoin value as
                    // stored, whatever count is.
                    if (Game.GameGloble.PlayerInfo.Cash < consum.VirtualCoin) {
                        GUIGlobal.UIGlobal.PlaySE(300016); 
                        NotifyLackVirtualCoin();
                        return;
                    }
                }
                else {
                    if (Game.GameGloble.PlayerInfo.Gold < consum.GameCoin) {
                        GUIGlobal.UIGlobal.PlaySE(300016); 
                        NotifyLackGameCoin();
                        return;
                    }
                }

                Game.GameGloble.myNetwork.SendPlayerBuyItem((UInt16)consum.ID, count, isVirtualCoin);
            }
        }

        public static bool CanBuyOnceItem(int itemID)
        {
            // IDs 60401 through 60500 map to OnceItemFlags indexes 0 through 99; for example,
            // 60401 gives 0. A set flag blocks the purchase, and IDs outside this range are always
            // allowed.
            if (itemID > 60400 && itemID <= 60500)
            {
                int itemIndex = itemID - 60401;
                return !Game.GameGloble.PlayerInfo.OnceItemFlags[itemIndex];
            }
            return true;
        }

        #endregion

        public static void HandleServerOnceItemFlags()
        {
            // Only relays the server update; CanBuyOnceItem reads the flags themselves from
            // PlayerInfo.
            NotifyOnceItemFlagChange();
        }
	}
}
