/*
 * Loads per-level message rows from CSV into a static map keyed by level. Each row has a level,
 * five type bytes and any number of trailing message columns. Blank message cells are dropped, and
 * a level that appears twice keeps its first row and logs a warning.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;

namespace Game
{
    #region DataBase Class
    /// <summary>
    /// type always has five slots, filled from the five columns after the level. Messages holds
    /// however many non-empty columns follow.
    /// </summary>
    public class TyLvMessage
    {
        /// <summary>
        /// 等级
        /// </summary>
        public UInt16 Lv;
        /// <summary>
        /// 类型
        /// </summary>
        public byte[] type = new byte[5];
        /// <summary>
        /// 等级任务描述
        /// </summary>
        public List<string> Messages = new List<string>();
    }

    public static class DBALvMessage
    {
        private static Dictionary<UInt16, TyLvMessage> Items = new Dictionary<UInt16, TyLvMessage>();

        public static bool AddItem(TyLvMessage item)
        {
            // Keyed by Lv, not an ID; the second row for the same level is rejected with a
            // warning.
            if (!Items.ContainsKey(item.Lv))
            {
                Items.Add(item.Lv, item);
                return true;
            }
            else
                Debug.LogWarning("Items is exists. ID:" + item.Lv.ToString());
            return false;
        }

        public static TyLvMessage FindItem(UInt16 Lv)
        {
            TyLvMessage ret = null;
            // Returns null for a level with no row.
            Items.TryGetValue(Lv, out ret);
            return ret;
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
                try
                {
                    int k = 0;
                    TyLvMessage temp = new TyLvMessage();
                    temp.Lv = UInt16.Parse(SplitResult[i][k++]);
                    for (int j = 0; j < 5; ++j)
                    {
                        temp.type[j] = Byte.Parse(SplitResult[i][k++]);
                    }
                    // Every remaining column becomes a message unless it is empty. For example,
                    // row "3,1,0,0,0,2,Hi,,Bye" gives Lv 3, type [1,0,0,0,2] and Messages [Hi,
                    // Bye].
                    while (k < SplitResult[i].Length)
                    {
                        if (!string.IsNullOrEmpty(SplitResult[i][k]))
                        {
                            temp.Messages.Add(SplitResult[i][k]);
                        }
                        ++k;
                    }
                    AddItem(temp);
                }
                catch
                { }
            }
        }
        #endregion
    }
}
