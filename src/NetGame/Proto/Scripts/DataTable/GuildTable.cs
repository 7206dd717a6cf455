/*
 * Loads guild skill definitions from CSV into a static map keyed by ID and exposes counts, a
 * copied list and lookup by ID. Each row is parsed field by field into a new `TyGuildItem` and
 * added only after every column has parsed, so a bad row leaves nothing behind. The cost and
 * effect arrays have fixed sizes that the loader fills completely.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The CostType/CostValue arrays hold three slots and the ExcType/ExcValue arrays two. Index i
    /// of a type array pairs with index i of its value array.
    /// </summary>
    public class TyGuildItem
    {
        /// <summary>
        /// 公会主动技能ID
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 公会主动技能类型
        /// </summary>
        public byte Type;
        /// <summary>
        /// 公会主动技能等级限制
        /// </summary>
        public byte LvLimite;
        /// <summary>
        /// 公会主动技能数量
        /// </summary>
        public byte NumLimite;
        /// <summary>
        /// 激活类型
        /// </summary>
        public byte ItemActiveType;
        /// <summary>
        /// 持续时间
        /// </summary>
        public Int32 AddTime;
        /// <summary>
        /// 消耗类型
        /// </summary>
        public byte[] CostType = new byte[3];
        /// <summary>
        /// 消耗数量
        /// </summary>
        public Int32[] CostValue = new Int32[3];
        /// <summary>
        /// 增加效果类型
        /// </summary>
        public byte[] ExcType = new byte[2];
        /// <summary>
        /// 增加效果数值
        /// </summary>
        public Int32[] ExcValue = new Int32[2];
        /// <summary>
        /// 功能图标ID 
        /// </summary>
        public UInt16 ItemIconID;
        /// <summary>
        /// 激活状态
        /// </summary>
        public byte ItemType;
    }
    /// <summary>
    /// Not declared static, but every member is static, so all instances would share one table.
    /// </summary>
    public class GameGuildItem
    {
        #region DataBase Class
        /// <summary>
        /// Shared store keyed by skill ID; LoadFromString replaces it on each load.
        /// </summary>
        private static Dictionary<UInt16, TyGuildItem> Items = new Dictionary<ushort, TyGuildItem>();
        public static bool AddItem(TyGuildItem item)
        {
            // A duplicate ID returns false and the first entry wins.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static int ItemLength
        {
            // Number of distinct IDs currently loaded.
            get { return Items.Count; }
        }
        /// <summary>
        /// 返回一个包含公会主动技能的新列表
        /// </summary>
        /// <returns></returns>
        public static List<TyGuildItem> GetGuildItemList()
        {
            // Copies the values into a new list, skipping nulls, so callers may reorder or edit it
            // freely.
            List<TyGuildItem> achievelist = new List<TyGuildItem>();
            foreach (TyGuildItem tyItem in Items.Values)
            {
                if (null != tyItem)
                {
                    achievelist.Add(tyItem);
                }
            }
            return achievelist;
        }
        /// <summary>
        /// 通过 公会主动技能ID 查找 公会主动技能对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static TyGuildItem FindItem(UInt16 id)
        {
            TyGuildItem ret = null;
            // Returns null when the ID is unknown.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared before parsing, so a reload never mixes old and new rows.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    // Built in a local and added at the end, so a failure partway through the row
                    // adds nothing.
                    TyGuildItem temp = new TyGuildItem();
                    temp.ID = UInt16.Parse(SplitResult[i][k++]);
                    temp.Type = Byte.Parse(SplitResult[i][k++]);
                    temp.LvLimite = Byte.Parse(SplitResult[i][k++]);
                    temp.NumLimite = Byte.Parse(SplitResult[i][k++]);
                    temp.ItemActiveType = Byte.Parse(SplitResult[i][k++]);
                    temp.AddTime = Int32.Parse(SplitResult[i][k++]);
                    // Cost columns come as interleaved type/value pairs, three pairs in all. The
                    // effect columns that follow use two pairs, so a row needs 18 columns.
                    temp.CostType[0] = Byte.Parse(SplitResult[i][k++]);
                    temp.CostValue[0] = Int32.Parse(SplitResult[i][k++]);
                    temp.CostType[1] = Byte.Parse(SplitResult[i][k++]);
                    temp.CostValue[1] = Int32.Parse(SplitResult[i][k++]);
                    temp.CostType[2] = Byte.Parse(SplitResult[i][k++]);
                    temp.CostValue[2] = Int32.Parse(SplitResult[i][k++]);
                    temp.ExcType[0] = Byte.Parse(SplitResult[i][k++]);
                    temp.ExcValue[0] = Int32.Parse(SplitResult[i][k++]);
                    temp.ExcType[1] = Byte.Parse(SplitResult[i][k++]);
                    temp.ExcValue[1] = Int32.Parse(SplitResult[i][k++]);
                    temp.ItemIconID = UInt16.Parse(SplitResult[i][k++]);
                    temp.ItemType = Byte.Parse(SplitResult[i][k++]);
                    // Runs only if every column parsed. A duplicate ID is still rejected here
                    // without any signal.
                    AddItem(temp);
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
