/*
 * Loads tip strings from CSV into a static map keyed by ID, with lookup by ID and a count of
 * loaded tips. A reload clears the map, and malformed rows are skipped.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    #region DataBase Class
    /// <summary>
    /// 小贴士列表
    /// </summary>
    public class TyTips
    {
        /// <summary>
        /// 小贴士ID
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 小贴士信息
        /// </summary>
        public string Info;
    }
    /// <summary>
    /// 小贴士表
    /// </summary>
    public static class DBATips
    {
        /// <summary>
        /// Shared store keyed by tip ID.
        /// </summary>
        private static Dictionary<UInt16, TyTips> Items = new Dictionary<ushort, TyTips>();
        public static bool AddItem(TyTips item)
        {
            // A duplicate ID returns false and the first tip stays.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static TyTips FindItem(UInt16 id)
        {
            TyTips ret = null;
            // Returns null for an unknown ID.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        public static int GetTipsLength()
        {
            // Counts distinct IDs loaded. IDs need not run from 0 up to this count, so FindItem
            // may miss inside that range.
            return Items.Count;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared first, so each load replaces the table.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // Needs ID and Info columns; anything shorter or a bad ID drops the row.
                try
                {
                    int k = 0;
                    AddItem(
                        new TyTips()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Info = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
    #endregion
}
