/*
 * Keeps two catalogs keyed by UInt16 ID, both filled by parsing CSV text: HallConsum records for
 * consumables and HallItem records for every listed entry. The item table creates both records for
 * each row. The description table then writes names and descriptions into existing HallConsum
 * records and routes two reserved IDs to HallBuff. Each load ends by raising an internal event,
 * which the shop and bag caches use to rebuild or redraw.
 */
using UnityEngine;
using System;
using BeldeTo;
using System.Collections.Generic;
using UICache;

namespace UICache
{
    /// <summary>
    /// 商展物品缓存
    /// </summary>
    public static class HallItemsCache
    {
        /// <summary>
        /// Values of a category-253 row's subtype column that separate heroes from skins.
        /// </summary>
        private enum HeroSurface
        {
            Hero = 1,
            Skin = 2
        }

        private static Dictionary<UInt16, HallConsum> hallConsums;
        private static Dictionary<UInt16, HallItem> hallItems;

        public static Dictionary<UInt16, HallConsum> HallConsums
        {
            get { return hallConsums; }
        }

        public static Dictionary<UInt16, HallItem> HallItems
        {
            get { return hallItems; }
        }

        static HallItemsCache()
        {
            hallConsums = new Dictionary<UInt16, HallConsum>();
            hallItems = new Dictionary<UInt16, HallItem>();
        }
		
        /// <summary>
        /// Raised after every item-table parse, even when some rows failed.
        /// </summary>
        internal static event NormalEventHandler OnHallItemLoadFinish;

        internal static event NormalEventHandler OnConsumDescribeLoadFinish;

        #region 工具方法

        public static bool AddHallConsum(HallConsum consum)
        {
            if (consum == null) {
                return false;
            }

            try {
                // A duplicate ID makes Dictionary.Add throw. The exception is caught, a warning is
                // logged, false is returned, and the existing entry is kept.
                hallConsums.Add((UInt16)consum.ID, consum);
            }
            catch {
                Debug.LogWarning("Consum is exists. ID: " + consum.ID);
                return false;
            }

            return true;
        }

        public static bool AddHallItem(HallItem item)
        {
            if (item == null) {
                return false;
            }

            try {
                hallItems.Add((UInt16)item.ID, item);
            }
            catch {
                Debug.LogWarning("HallItem is exists. ID: " + item.ID);
                return false;
            }

            return true;
        }

        public static HallConsum FindHallConsum(UInt16 consumID)
        {
            HallConsum result = null;
            hallConsums.TryGetValue(consumID, out result);
            return result;
        }

        public static HallItem FindHallItem(UInt16 itemID)
        {
            HallItem result = null;
            hallItems.TryGetValue(itemID, out result);
            return result;
        }

        public static HallItem FindHallItemByLinkID(int LinkID)
        {
            // Linear scan over all items that returns the first match in dictionary enumeration
            // order, or null if none matches.
            foreach (HallItem item in hallItems.Values) {
                if (item.LinkID == LinkID) {
                    return item;
                }
            }
            return null;
        }

        #endregion

        #region 读取商品

        public static void PrepareLoadHallItemsFromFile(string fileName)
        {
            // The callback runs when FileLoader delivers the text; nothing is parsed here.
            BeldeTo.FileLoader.PrepareLoadFile(fileName, LoadHallItemsFromString);
        }

        public static void LoadHallItemsFromString(string str)
        {
            string[][] datas = CSVUtil.SplitCSV(str);
            HallConsum consum = null;
            HallItem item = null;
            int dataIndex = 0;
            int iconID = 0;
            byte type = 0;

            // Row 0 is skipped as the header. Each row is parsed inside its own try, so a bad row
            // is logged and skipped while the rest still load.
            for (int i = 1; i < datas.Length; i++) {
                try {
                    item = new HallItem();
                    dataIndex = 0;

                    // Columns in order: open flag, ID, name (ignored), icon ID, category, subtype,
                    // GameCoin, VirtualCoin, RecyclingPrice, LinkID, Source, new flag, limitType,
                    // LimitCount, GiftKey, InShop. Skipped columns still advance dataIndex, so
                    // later positions stay fixed.
                    item.IsOpen = byte.Parse(datas[i][dataIndex++]) > 0;
                    item.ID = int.Parse(datas[i][dataIndex++]);
                    // 商品名称
                    dataIndex++;
                    iconID = int.Parse(datas[i][dataIndex++]);
                    type = byte.Parse(datas[i][dataIndex++]);

                    // Category 11 rows become magic stones. Their subtype column is skipped and no
                    // HallConsum is made, so Item later resolves through MagicStoneCache.
                    if (type == 11) {
                        item.UIType = HallItemUIType.MagicStone;
                        dataIndex++;
                    }
                    else {
                        consum = new HallConsum();
                        consum.ID = item.ID;
                        consum.IconID = iconID;
                        consum.Class = type;
                        consum.Type = byte.Parse(datas[i][dataIndex++]);
                        
                        if (type == 100) {
                            item.UIType = HallItemUIType.HallCoin;
                        }
                        else if (type == 255)
                        {
                            item.UIType = HallItemUIType.HallGiftPack;
                        }
                        else if (type == 101) {
                            item.UIType = HallItemUIType.HallBuff;
                        }
                        else if (type == 253) {
                            // A category-253 row with subtype 1 is a hero; any other subtype makes
                            // it a skin.
                            if (consum.Type == (byte)HeroSurface.Hero) {
                                item.UIType = HallItemUIType.HallHero;
                            }
                            else {
                                item.UIType = HallItemUIType.HallSkin;
                            }
                        }
                        else if (type == 252) {
                            item.UIType = HallItemUIType.HallWeapon;
                        }
                        else if (type == 12) {
                            item.UIType = HallItemUIType.TaskItem;
                        }
                        else if (type == 2 || type == 1 || type == 99) {
                            item.UIType = HallItemUIType.HallConsum;
                        }
                        else if (type == 254)
                        {
                            item.UIType = HallItemUIType.VitalityBox;
                        }
                        else {
                            item.UIType = HallItemUIType.Unkown;
                        }
                        
                        // The HallConsum is stored before the remaining columns are read. A row
                        // that fails later therefore keeps its HallConsum but gets no HallItem,
                        // and a repeated ID throws here and drops the row.
                        hallConsums.Add((UInt16)consum.ID, consum);
                    }
                    
                    item.GameCoin = int.Parse(datas[i][dataIndex++]);
                    item.VirtualCoin = int.Parse(datas[i][dataIndex++]);
                    item.RecyclingPrice = int.Parse(datas[i][dataIndex++]);
                    item.LinkID = int.Parse(datas[i][dataIndex++]);
                    // A LinkID of 0 means the entry links to itself, so Item resolves by the
                    // entry's own ID.
                    if (item.LinkID == 0) {
                        item.LinkID = item.ID;
                    }
                    
                    item.Source = byte.Parse(datas[i][dataIndex++]);
                    // The new flag is parsed only for HallConsum entries; for all others the
                    // column is skipped unread.
                    if (item.UIType == HallItemUIType.HallConsum) {
                        item.IsNew = (UInt16.Parse(datas[i][dataIndex++]) == 0 ? false : true);
                    }
                    else {
                        dataIndex++;
                    }
					
                    item.limitType = UInt16.Parse(datas[i][dataIndex++]);
                    item.LimitCount = UInt16.Parse(datas[i][dataIndex++]);
                    item.GiftKey = UInt16.Parse(datas[i][dataIndex++]);
				    item.InShop = int.Parse(datas[i][dataIndex++]) > 0;

                    // A repeated ID throws here and is logged with its row number, like any parse
                    // error.
                    hallItems.Add((UInt16)item.ID, item);

                }
                catch (Exception ex) {
                    Debug.LogError("Load HallItem errir. Line:" + i + " Error:" + ex);
                }
            }

            NotifyLoadHallItemsFinish();
        }

        public static void PrepareLoadHallItemsDescribeFromFile(string fileName)
        {
            BeldeTo.FileLoader.PrepareLoadFileByPath(fileName, LoadHallItemsDescribeFromString);
        }

        public static void LoadHallItemsDescribeFromString(string str)
        {
            string[][] datas = CSVUtil.SplitCSV(str);
            int dataIndex = 0;
            int itemId = 0;
            HallConsum consum = null;
            for (int i = 1; i < datas.Length; i++) {
                try {
                    dataIndex = 0;

                    itemId = int.Parse(datas[i][dataIndex++]);
                    // IDs below 65500 fill Name and Describe of an already loaded HallConsum; IDs
                    // without such a record are ignored. IDs 65501 and 65502 go to HallBuff, and
                    // any other ID is ignored. Loading descriptions before the item table
                    // therefore fills nothing.
                    if (itemId < 65500)
                    {
                        if (hallConsums.TryGetValue((ushort)itemId, out consum))
                        {
                            consum.Name = datas[i][dataIndex++];
                            consum.Describe = datas[i][dataIndex];
                        }
                    }
                    else if (itemId == 65501)
                    {
                        // Row 65501 carries two texts, with the second read without advancing
                        // dataIndex. Row 65502 uses only its first text column.
                        HallBuff.SetBuffCountDescribe(datas[i][dataIndex++]);
                        HallBuff.SetBuffTimeDescribe(datas[i][dataIndex]);
                    }
                    else if (itemId == 65502)
                    {
                        HallBuff.SetBuffDayCountDescribe(datas[i][dataIndex]);
                    }
                }
                catch (Exception ex) {
                    Debug.LogError("Load HallItem describe error. Line:" + i + " Error:" + ex);
                }
            }

            // Fires even if every row failed. The shop and bag listeners only redraw when their
            // lists are non-empty.
            NotifyLoadConsumDescribeFinish();
        }

        private static void NotifyLoadHallItemsFinish()
        {
            // A throwing subscriber clears the whole event, so the shop and bag caches stop being
            // told about later loads.
            if (OnHallItemLoadFinish != null) {
                try {
                    OnHallItemLoadFinish();
                }
                catch {
                    OnHallItemLoadFinish = null;
                }
            }
        }

        private static void NotifyLoadConsumDescribeFinish()
        {
            if (OnConsumDescribeLoadFinish != null) {
                try {
                    OnConsumDescribeLoadFinish();
                }
                catch {
                    OnConsumDescribeLoadFinish = null;
                }
            }
        }

        #endregion

    }
}
