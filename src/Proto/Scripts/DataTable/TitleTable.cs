/*
 * Loads title entries from CSV into a static map keyed by title ID. Each entry holds the title
 * text, a source name and a condition description. The list is available as a live collection or
 * by ID, and a reload replaces it.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    #region DataBase Class
    /// <summary>
    /// 称号列表
    /// </summary>
    public class TyTitle
    {
        /// <summary>
        /// 称号ID
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 称号名称
        /// </summary>
        public string Title;
        /// <summary>
        /// 成就名称
        /// </summary>
        public string SourceName;
        /// <summary>
        /// 条件描述
        /// </summary>
        public string GetCondition;
    }
    /// <summary>
    /// 称号表
    /// </summary>
    public static class DBATitle
    {
        /// <summary>
        /// Shared store keyed by title ID. AchievementInfo.Title is a byte, so DBAchievements can
        /// only link titles with IDs up to 255.
        /// </summary>
        private static Dictionary<UInt16, TyTitle> Items = new Dictionary<ushort, TyTitle>();
        public static bool AddItem(TyTitle item)
        {
            // A duplicate ID returns false and keeps the first entry.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static TyTitle FindItem(UInt16 id)
        {
            TyTitle ret = null;
            // Returns null for an unknown title ID.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        /// <summary>
        /// 返回一个包含称号列表的只读集合
        /// </summary>
        /// <returns></returns>
        public static ICollection<TyTitle> GetTitleList()
        {
            // Live dictionary view that reflects any later load.
            return Items.Values;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared first, so each load replaces all titles.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // Four columns in order: ID, Title, SourceName, GetCondition. A short row or bad
                // ID is skipped silently.
                try
                {
                    int k = 0;
                    AddItem(
                        new TyTitle()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Title = SplitResult[i][k++],
                            SourceName = SplitResult[i][k++],
                            GetCondition = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
    #endregion
}
