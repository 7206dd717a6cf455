/*
 * Loads news entries from CSV into a static map keyed by ID. Each entry carries an atlas and
 * sprite name, a type, a hero ID and a URL. Lookups go by ID, or all entries come back through a
 * live collection. A repeated ID logs a warning and keeps the first entry.
 */
#region Import NameSpace
using System;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;

#endregion

namespace Game
{
    #region DataBase News Class
    /// <summary>
    /// 新闻数据
    /// </summary>
    public class TyNews
    {
        /// <summary>
        /// 新闻ID
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 图集名称
        /// </summary>
        public string AtlasName;
        /// <summary>
        /// 精灵名称
        /// </summary>
        public string SpriteName;
        /// <summary>
        /// 类型
        /// </summary>
        public byte Type;
        /// <summary>
        /// 英雄ID
        /// </summary>
        public Int32 HeroID;
        /// <summary>
        /// 网址
        /// </summary>
        public string URL;
    }
    /// <summary>
    /// 新闻管理
    /// </summary>
    public static class DBANews
    {
        /// <summary>
        /// Shared store for all news entries; LoadFromString only adds to it and never clears it.
        /// </summary>
        private static Dictionary<UInt16, TyNews> Items = new Dictionary<ushort, TyNews>();
        public static bool AddItem(TyNews item)
        {
            // A duplicate ID returns false and logs a warning.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            else
                Debug.LogWarning("Items is exists. ID:" + item.ID.ToString());
            return false;
        }
        public static ICollection<TyNews> GetAllNews()
        {
            // Live dictionary view: it reflects later loads, and enumerating it while a load is
            // adding throws.
            return Items.Values;
        }
        public static TyNews FindItem(UInt16 id)
        {
            TyNews ret = null;
            Items.TryGetValue(id, out ret);
            // Returns null for an unknown ID.
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            // The map is not cleared here, so loading twice keeps earlier rows and warns on each
            // repeated ID.
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // Six columns in initializer order: ID, AtlasName, SpriteName, Type, HeroID, URL.
                // A short or malformed row is skipped silently.
                try
                {
                    int k = 0;
                    AddItem(
                        new TyNews()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            AtlasName = SplitResult[i][k++],
                            SpriteName = SplitResult[i][k++],
                            Type = byte.Parse(SplitResult[i][k++]),
                            HeroID = Int32.Parse(SplitResult[i][k++]),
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
