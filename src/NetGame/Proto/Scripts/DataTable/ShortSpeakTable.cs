/*
 * Loads short-phrase entries from CSV into a static map keyed by ID, each holding a title string
 * and a language string. A reload clears the map, and rows that fail to parse are skipped.
 */
#region Import NameSpace
using System;
using System.Collections.Generic;
using BeldeTo;
#endregion


namespace Game
{
    public class TyShortSpeak
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public UInt16 ID;
        /// <summary>
        /// 消息
        /// </summary>
        public string Title;
        /// <summary>
        /// 消息话语库
        /// </summary>
        public string Language;
    }
    /// <summary>
    /// 短语模块表
    /// </summary>
    public static class DBAShortSpeak
    {
        #region DataBase
        /// <summary>
        /// Shared store keyed by message ID.
        /// </summary>
        private static Dictionary<UInt16, TyShortSpeak> Items = new Dictionary<UInt16, TyShortSpeak>();
        public static bool AddItem(TyShortSpeak item)
        {
            // A duplicate ID returns false and keeps the first entry.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static TyShortSpeak FindItem(UInt16 id)
        {
            TyShortSpeak ret = null;
            // Returns null when the ID is missing.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        #endregion
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared first, so each load fully replaces the phrase set.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // Needs three columns: ID, Title, Language. A shorter row or a bad ID throws and
                // is dropped.
                try
                {
                    int k = 0;
                    AddItem(
                        new TyShortSpeak()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Title = SplitResult[i][k++],
                            Language = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
}
