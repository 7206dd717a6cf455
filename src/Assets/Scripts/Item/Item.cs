/*
 * Loads item definitions from CSV into a static dictionary keyed by ID and builds two side lists
 * during the load. firstItems collects up to ten IDs of items with class 1 and level 1, in file
 * order. Consumes collects every item with a class above 1 and is sorted by ID at the end using
 * TyItem.CompareTo. Rows have a variable layout: a property block whose width depends on a count
 * column, then skill and parent, then a block of next-item IDs. GetItemLink follows Parent IDs
 * upward to fill a caller-supplied array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace Game
{
    public class TyItem : IComparable<TyItem>
    {
        public ushort ID;
        public string Name;
        public ushort IconID;
        /// <summary>
        /// 排序规则：ID集合
        /// </summary>
        public ushort Sort;
        public byte ItemClass;          //道具分类：装备，材料，消耗，随机道具
        public byte ItemType;           //道具类型：武器，衣服，头巾，戒指，帽子
        public byte Level;              //所属等级：0~255
        public int Price;               //价格：购买价格，秘笈起始价格
        public int PerPrice;            //每次涨价价格
        public int RecyclingPrice;      //回收价格
        public byte[] NType;            //属性1：目前为小类型
        public byte[] VType;            //属性2：目前为手、脚、体
        public ushort[] V;              //进阶增加
        public ushort SkillID;          //技能ID
        public ushort Parent;           //合成原料ID
        public ushort[] NextItem;       //下一等级装备
        public string[] Describe;       //属性说明

        /// <summary>
        /// Orders items by ascending ID; Consumes.Sort relies on this.
        /// </summary>
        public int CompareTo(TyItem other)
        {
            if (this.ID < other.ID)
            {
                return -1;
            }
            else if (this.ID == other.ID)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

    public static class ItemList
    {
        private static Dictionary<ushort, TyItem> items = new Dictionary<ushort, TyItem>();

        /// <summary>
        /// Slots not filled by the load stay 0.
        /// </summary>
        public static ushort[] firstItems = new ushort[10];

        public static List<TyItem> Consumes = new List<TyItem>(10);//消耗品链表

        public static bool AddItem(TyItem item)
        {
            if (!items.ContainsKey(item.ID))
            {
                items.Add(item.ID, item);
                return true;
            }
            Debug.LogWarning("Item is exists. ID:" + item.ID);
            return false;
        }
        /// <summary>
        /// 通过编号获得道具
        /// </summary>
        /// <param name="itemID">道具编号</param>
        /// <returns>道具</returns>
        public static TyItem FindItem(ushort itemID)
        {
            TyItem retItem = null;
            items.TryGetValue(itemID, out retItem);
            return retItem;
        }

        public static ushort GetItemIcon(ushort itemID)
        {
            TyItem retItem = null;
            items.TryGetValue(itemID, out retItem);
            if (retItem != null)
                return retItem.IconID;
            return 0;
        }

        public static ushort GetItemSort(ushort itemID)
        {
            TyItem retItem = null;
            items.TryGetValue(itemID, out retItem);
            if (retItem != null)
                return retItem.Sort;
            return 0;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        /// <summary>
        /// 得到道具合成链
        /// </summary>
        /// <param name="item">道具</param>
        /// <param name="itemLink">道具链</param>
        /// <returns></returns>
        public static bool GetItemLink(TyItem item, ref ushort[] itemLink)
        {
            // The whole array is zeroed first so entries past the end of the chain read 0. For
            // example, if item 30 has Parent 20, item 20 has Parent 10, and item 10 has Parent 0,
            // the array becomes {30, 20, 10, 0, ...}. A chain longer than the array throws
            // IndexOutOfRangeException.
            for (int i = 0; i < itemLink.Length; i++)
            {
                itemLink[i] = 0;
            }
            int linkIndex = 0;
            itemLink[linkIndex] = item.ID;
            ushort pid = item.Parent;
            while (pid != 0)
            {
                itemLink[++linkIndex] = pid;
                TyItem tmpItem = FindItem(pid);
                // A parent that is not in items returns false. Its ID has already been written as
                // the last entry of the chain.
                if (tmpItem == null)
                {
                    return false;
                }
                pid = tmpItem.Parent;
            }

            return true;
        }

        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyItem LoadItem;
            int i, tmpi;
            int m_Count = 0;
            int n_Count = 0;
            int isColorLength = 0;
            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    i = 0;
                    LoadItem = new TyItem();
                    LoadItem.ID = ushort.Parse(grid[j][i++]);
                    // The name column is skipped, so Name stays null.
                    ++i;   //名字不加载
                    LoadItem.IconID = ushort.Parse(grid[j][i++]);
                    LoadItem.Sort = ushort.Parse(grid[j][i++]);
                    LoadItem.ItemClass = byte.Parse(grid[j][i++]);
                    LoadItem.ItemType = byte.Parse(grid[j][i++]);
                    LoadItem.Level = byte.Parse(grid[j][i++]);
                    // Only the first ten class 1, level 1 items are recorded; the count check
                    // drops the rest.
                    if (LoadItem.ItemClass == 1 && LoadItem.Level == 1 && m_Count < firstItems.Length)
                    {
                        firstItems[m_Count++] = LoadItem.ID;
                    }
                    LoadItem.Price = int.Parse(grid[j][i++]);
                    LoadItem.PerPrice = int.Parse(grid[j][i++]);
                    LoadItem.RecyclingPrice = int.Parse(grid[j][i++]);

                    n_Count = int.Parse(grid[j][i++]);     //属性数量
                    isColorLength = int.Parse(grid[j][i++]);   //色差

                    // The property block starts at column 12. isColorLength triples are parsed,
                    // but the next field is found by skipping n_Count triples. For example, with
                    // n_Count 4 and isColorLength 2, columns 12–17 are read and SkillID comes from
                    // column 24. When isColorLength is 0, NType, VType and V stay null.
                    tmpi = i;
                    if (isColorLength > 0)
                    {
                        LoadItem.NType = new byte[isColorLength];
                        LoadItem.VType = new byte[isColorLength];
                        LoadItem.V = new ushort[isColorLength];
                        for (int pl = 0; pl < isColorLength; pl++)
                        {
                            LoadItem.NType[pl] = byte.Parse(grid[j][i++]);
                            LoadItem.VType[pl] = byte.Parse(grid[j][i++]);
                            LoadItem.V[pl] = ushort.Parse(grid[j][i++]);
                        }
                    }
                    i = tmpi + n_Count * 3;
                    LoadItem.SkillID = ushort.Parse(grid[j][i++]);
                    LoadItem.Parent = ushort.Parse(grid[j][i++]);
                    // The NextItem count comes from the second of these two columns, and the IDs
                    // follow immediately after it.
                    n_Count = int.Parse(grid[j][i++]);     //属性数量
                    isColorLength = int.Parse(grid[j][i++]);   //色差
                    if (isColorLength > 0)
                    {
                        LoadItem.NextItem = new ushort[isColorLength];
                        for (int pl = 0; pl < isColorLength; pl++)
                        {
                            LoadItem.NextItem[pl] = ushort.Parse(grid[j][i++]);
                        }
                    }

                    // This adds directly rather than through AddItem, so a repeated ID throws
                    // ArgumentException. Because nothing is caught, that ends the load before
                    // Consumes.Sort runs.
                    items.Add(LoadItem.ID, LoadItem);

                    //消耗品
                    if (LoadItem.ItemClass > 1)
                    {
                        // Every class above 1 goes to Consumes, so class 1 items never do.
                        Consumes.Add(LoadItem);
                    }
                }
                finally
                {
                }
            }

            // Sorting after all rows puts Consumes in ID order whatever the file order. Consumes
            // is not cleared, so another load appends to it.
            Consumes.Sort();
        }
    }
}
