/*
 * Holds notice entries read from CSV, each with an ID, an edition number, an open flag and a URL,
 * in a static map keyed by ID. LoadFromString clears the map and refills it row by row, skipping
 * the header. FindItem returns null for unknown IDs.
 */
#region Import NameSpace
using System;
using System.Collections.Generic;
using BeldeTo;
#endregion

namespace Game
{
    #region DataBase AD Class
    /// <summary>
    /// 公告通知数据
    /// </summary>
    public class TyAd
    {
        /// <summary>
        /// Map key; a second row with the same ID is dropped by AddItem.
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 数据版本
        /// </summary>
        public UInt16 Edition;
        /// <summary>
        /// 是否打开
        /// </summary>
        public byte IsOpen;
        /// <summary>
        /// 网址
        /// </summary>
        public string URL;
    }
    /// <summary>
    /// 公告通知数据管理
    /// </summary>
    public static class DBAAd
    {
        private static Dictionary<UInt16, TyAd> Items = new Dictionary<ushort, TyAd>();
        public static bool AddItem(TyAd item)
        {
            // A duplicate ID returns false and keeps the first entry.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static TyAd FindItem(UInt16 id)
        {
            TyAd ret = null;
            // Returns null when the ID is absent.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared before parsing, so each load fully replaces the previous set.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // A row with fewer than four columns or a non-numeric ID, Edition or IsOpen throws
                // here and is skipped silently.
                try
                {
                    int k = 0;
                    AddItem(
                        new TyAd()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Edition = UInt16.Parse(SplitResult[i][k++]),
                            IsOpen = byte.Parse(SplitResult[i][k++]),
                            URL = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
    #endregion
}
