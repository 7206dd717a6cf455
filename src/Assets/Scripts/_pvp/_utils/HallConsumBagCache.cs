/*
 * Mirrors the player's bag from the server's PlayerInfo.BagItems into a list of HallItem entries,
 * copying catalog data from HallItemsCache into each one. It also keeps running totals for Class
 * 99 Type 1 items, Class 99 Type 2 items, and the Class 12, ID 3000 item. Server callbacks rebuild
 * the list, append an entry, shrink or remove one, or overwrite a count, and each raises change
 * events for the UI. List positions double as the bag indexes that the decrease and update
 * callbacks receive. Use and sell requests go straight to the network by MakeID, and
 * HaveBagCapacity enforces a 64-entry limit.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;
using UICache;

namespace UICache 
{
	/// <summary>
	/// 大厅商店背包
	/// </summary>
	public static class HallConsumBagCache 
	{
        /// <summary>
        /// Receives the affected entry. For gain and loss events, its Count is the amount added or
        /// removed, not the stack's remaining size.
        /// </summary>
        public delegate void BagConsumHandler(HallItem consum);
        private static List<HallItem> hallBagConsumes = new List<HallItem>();

        /// <summary>
        ///  得到喇叭、名片
        /// </summary>
        private static int mHornCount = 0;
        /// <summary>
        /// Running sum of counts of Class 99 Type 1 entries. It is reset only by
        /// HandleServerBagConsums and is otherwise adjusted by the add, decrease and update
        /// callbacks.
        /// </summary>
        private static int mNameCardCount = 0;
        /// <summary>
        /// Same bookkeeping as the other totals, for entries whose consumable has Class 12 and ID
        /// 3000.
        /// </summary>
        private static int mGiftKeyCount = 0;
        /// <summary>
        /// While true, NotifyGetConsum raises no OnGetConsum events; all other notifications still
        /// fire. A full bag refresh sets it back to false.
        /// </summary>
        public static bool IsLottery = false;

        public static List<HallItem> HallBagConsums
        {
            get { return hallBagConsumes; }
        } 

        public static int HornCount
        {
            get { return mHornCount; }
        }

        public static int NameCardCount
        {
            get { return mNameCardCount; }
        }
        public static int GetGiftKeyCount
        {
            get { return mGiftKeyCount; }
        }

        public static NormalEventHandler OnBagConsumesChanged; 
        public static BagConsumHandler OnGetConsum;
        public static BagConsumHandler OnLoseConsum;
        public static NormalEventHandler OnLackBagCapacity;

        static HallConsumBagCache()
        {
            // Subscribing in the static constructor means bag views are told about reloaded
            // descriptions only from the first access to this class onward.
            HallItemsCache.OnConsumDescribeLoadFinish += new NormalEventHandler(OnHallItemChanged);
        }

        private static void NotifySetHorn()
        {
            if (GUIGlobal.UIChatGlobal.hall_Chat != null)
            {
                GUIGlobal.UIChatGlobal.hall_Chat.OnClickSendChat();
            }
        }


        private static void NotifyBagConsumsChanged()
        {
            // If any subscriber throws, the whole delegate is set to null, so every listener on
            // this event stops receiving it until it subscribes again. The other Notify methods
            // follow the same rule.
            if (OnBagConsumesChanged != null) {
                try {
                    OnBagConsumesChanged();
                }
                catch {
                    OnBagConsumesChanged = null;
                }
            }
        }

        private static void NotifyGetConsum(HallItem consum)
        {
            if (OnGetConsum != null && IsLottery == false) {
                try {
                    OnGetConsum(consum);
                }
                catch {
                    OnGetConsum = null;
                }
            }
        }

        private static void NotifyLoseConsum(HallItem consum)
        {
            if (OnLoseConsum != null) {
                try {
                    OnLoseConsum(consum);
                }
                catch {
                    OnLoseConsum = null;
                }
            }
        }

        private static void NotifyLackBagCapacity()
        {
            if (OnLackBagCapacity != null) {
                try {
                    OnLackBagCapacity();
                }
                catch {
                    OnLackBagCapacity = null;
                }
            }
        }

        private static void OnHallItemChanged()
        {
            if (hallBagConsumes.Count > 0) {
                NotifyBagConsumsChanged();
            }
        }

        #region 服务器通信回调

        public static void HandleServerBagConsums()
        {
            // Full rebuild: the list and all three totals start from zero and lottery mode is
            // cleared, so the result reflects only the current BagItems array.
            hallBagConsumes.Clear();
            mHornCount = 0;
            mNameCardCount = 0;
            mGiftKeyCount = 0;
            IsLottery = false;

            if (Game.GameGloble.PlayerInfo.BagItemCount > 0) {
                HallItem cachedItem = null;
                HallItem newItem = null;
                HallConsum consum = null;

                for (int i = 0; i < Game.GameGloble.PlayerInfo.BagItemCount; i++) {
                    // The catalog HallItem supplies limits, UIType, recycling price and the item
                    // object. The bag entry shares that object instead of resolving its own, and
                    // reading cachedItem.Item may itself trigger the catalog entry's lazy lookup.
                    cachedItem = HallItemsCache.FindHallItem(Game.GameGloble.PlayerInfo.BagItems[i].ItemID);
                    newItem = new HallItem();
                    newItem.MakeID = Game.GameGloble.PlayerInfo.BagItems[i].MakeID;
                    newItem.ID = Game.GameGloble.PlayerInfo.BagItems[i].ItemID;
                    newItem.Count = Game.GameGloble.PlayerInfo.BagItems[i].Count;

                    if (cachedItem != null) {
                        newItem.limitType = cachedItem.limitType;
                        newItem.LimitCount = cachedItem.LimitCount;
                        newItem.Item = cachedItem.Item;
                        newItem.UIType = cachedItem.UIType;
                        newItem.RecyclingPrice = cachedItem.RecyclingPrice;
                        newItem.GiftKey = cachedItem.GiftKey;
                        newItem.InShop = cachedItem.InShop;

                        consum = newItem.Item as HallConsum;
                        if (consum != null) {
                            if (consum.Class == 99 && consum.Type == 1) {
                                mNameCardCount += newItem.Count;
                            }
                            if (consum.Class == 99 && consum.Type == 2) {
                                mHornCount += newItem.Count;
                            }
                            if (consum.Class == 12 && consum.ID == 3000) {
                                mGiftKeyCount += newItem.Count;
                            }
                        }
                    }
                    else {
                        // An ID absent from the catalog still gets a bag entry, marked Unkown with
                        // no item, so every BagItems record has a list position.
                        newItem.Item = null;
                        newItem.UIType = HallItemUIType.Unkown;
                    }

                    hallBagConsumes.Add(newItem);
                }
            }

            // Raised even when the bag is empty, so views showing an old bag are told it changed.
            NotifyBagConsumsChanged();
        }

        public static void HandleServerAddConsum(int bagIndex)
        {
            if (Game.GameGloble.PlayerInfo.BagItems != null
                && bagIndex < Game.GameGloble.PlayerInfo.BagItems.Length) {
                // bagIndex only selects which server record to copy. The new entry is always
                // appended to the end of the list.
                UInt16 ItemID = Game.GameGloble.PlayerInfo.BagItems[bagIndex].ItemID;
                HallItem cachedItem = HallItemsCache.FindHallItem(Game.GameGloble.PlayerInfo.BagItems[bagIndex].ItemID);
                HallItem newItem = new HallItem();
                newItem.MakeID = Game.GameGloble.PlayerInfo.BagItems[bagIndex].MakeID;
				newItem.ID = Game.GameGloble.PlayerInfo.BagItems[bagIndex].ItemID;
				newItem.Count = Game.GameGloble.PlayerInfo.BagItems[bagIndex].Count;

                if (cachedItem != null) {
                    newItem.LimitCount = cachedItem.LimitCount;
                    newItem.limitType = cachedItem.limitType;
                    newItem.Item = cachedItem.Item;
					newItem.UIType = cachedItem.UIType;
					newItem.RecyclingPrice = cachedItem.RecyclingPrice;
                    newItem.GiftKey = cachedItem.GiftKey;
                    newItem.InShop = cachedItem.InShop;

                    HallConsum consum = newItem.Item as HallConsum;
                    if (consum != null) {
                        if (consum.Class == 99 && consum.Type == 1) {
                            mNameCardCount += newItem.Count;
                        }
                        if (consum.Class == 99 && consum.Type == 2) {
                            mHornCount += newItem.Count;
                        }
                        if (consum.Class == 12 && consum.ID == 3000) {
                            mGiftKeyCount += newItem.Count;
                        }
                    }
                }
                else {
                    newItem.Item = null;
                    newItem.UIType = HallItemUIType.Unkown;
				}

                hallBagConsumes.Add(newItem);
                // Listeners see the list change first, then the single-item gain event for the new
                // entry.
                NotifyBagConsumsChanged();
                NotifyGetConsum(newItem);

                // Item ID 9911 additionally calls OnClickSendChat on the hall chat panel when that
                // panel exists.
                if (ItemID == 9911)
                {
                    NotifySetHorn();
                }
            }
        }

        public static void HandleServerDecConsum(int bagIndex, int count)
        {
            // bagIndex addresses this list, not BagItems. The loss event receives a separate
            // HallItem carrying the decreased amount, not the list entry.
            if (bagIndex < hallBagConsumes.Count){
				HallItem decItem = new HallItem();
                decItem.Count = count;
                decItem.ID = hallBagConsumes[bagIndex].ID;
				decItem.MakeID = hallBagConsumes[bagIndex].MakeID;
				decItem.UIType = hallBagConsumes[bagIndex].UIType;
				decItem.Item = hallBagConsumes[bagIndex].Item;

                HallConsum consum = decItem.Item as HallConsum;
                if (consum != null) {
                    if (consum.Class == 99 && consum.Type == 1) {
                        mNameCardCount -= count;
                    }
                    if (consum.Class == 99 && consum.Type == 2) {
                        mHornCount -= count;
                    }
                    if (consum.Class == 12 && consum.ID == 3000) {
                        mGiftKeyCount -= count;
                    }
                }

                // Example: a stack of 5 decreased by 3 keeps 2. A decrease of 5 or more removes
                // the entry and shifts every later entry down one index.
                if (count < hallBagConsumes[bagIndex].Count) {
                    hallBagConsumes[bagIndex].Count -= count;
                }
                else {
                    hallBagConsumes.RemoveAt(bagIndex);
				}
				
                NotifyBagConsumsChanged();
                NotifyLoseConsum(decItem);
            }
        }

        public static void HandleServerUpdateConsumCount(int bagIndex, int count)
        {
            if (bagIndex < hallBagConsumes.Count) {
				HallItem updateItem = new HallItem();
                updateItem.ID = hallBagConsumes[bagIndex].ID;
				updateItem.MakeID = hallBagConsumes[bagIndex].MakeID;
				updateItem.UIType = hallBagConsumes[bagIndex].UIType;
				updateItem.Item = hallBagConsumes[bagIndex].Item;

                // subtract is old count minus new count. Going from 5 to 8 gives -3, which raises
                // a gain event with Count 3 and adds 3 to any matching total. Going from 8 to 5
                // raises a loss event with Count 3. Equal counts raise neither event.
                int subtract = hallBagConsumes[bagIndex].Count - count;
                if (subtract > 0) {
                    updateItem.Count = subtract;
                    NotifyLoseConsum(updateItem);
                }
                else if(subtract < 0) {
                    updateItem.Count = -subtract;
                    NotifyGetConsum(updateItem);
                }

                HallConsum consum = updateItem.Item as HallConsum;
                if (consum != null) {
                    if (consum.Class == 99 && consum.Type == 1) {  
                        if(subtract>0){
                            mNameCardCount -= subtract;
                        }else{
                            mNameCardCount += -subtract;
                        }
                    }
                    if (consum.Class == 99 && consum.Type == 2) {
                        if (subtract > 0)
                        {
                            mHornCount -= subtract; 
                        }
                        else
                        {
                            mHornCount += -subtract;
                        }
                    }

                    if (consum.Class == 12 && consum.ID == 3000)
                    {
                        if (subtract > 0) 
                        {
                            mGiftKeyCount -= subtract;
                        }
                        else
                        {
                            mGiftKeyCount += -subtract;
                        }
                    } 
                }

                // The stored count is written after the gain or loss event fires, so those
                // handlers still see the old count on the list entry.
                hallBagConsumes[bagIndex].Count = count;
                NotifyBagConsumsChanged();

            }
        }

        #endregion

        #region 业务逻辑

        public static void UseConsum(uint makeID)
        {
            // Only sends the request; the bag changes when the server answers through the
            // callbacks above.
            Game.GameGloble.myNetwork.SendPlayerUseItem(makeID);
        }

        public static void UseConsum(HallItem consum)
        {
            if (consum != null) {
				UseConsum(consum.MakeID);
            }
        }

        public static void SellConsum(uint makeID, byte count)
        {
            // count is a byte, so a single sell request covers at most 255.
            Game.GameGloble.myNetwork.SendPlayerSellItem(makeID, count);
        }

        public static void SellConsum(HallItem consum, byte count)
        {
            if (consum != null) {
                SellConsum(consum.MakeID, count);
            }
        }

        public static bool HaveBagCapacity(int needCapacity)
        {
            // The check passes when current entries plus needCapacity stay within 64. For example,
            // 63 entries with a need of 2 fails and raises OnLackBagCapacity. A need of zero or
            // less returns false without raising any event.
            if (needCapacity > 0) {
                if (hallBagConsumes.Count + needCapacity <= 64) {
                    return true;
                }
                NotifyLackBagCapacity();
                return false;
            }
            return false;
        }

        #endregion

	}
}
