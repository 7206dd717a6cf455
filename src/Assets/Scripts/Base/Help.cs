/*
 * Loads help entries from CSV text into static tables. HelpList holds each entry under its ID, and
 * KeyList records the IDs in the order they were added, so GetAllHelpText can return the Info
 * strings in file order. LoadFromString clears TypeName, HelpList and KeyList, then reads each row
 * after the first. It fills a TyHelp and passes it to AddHelp, which keeps only the first row for
 * each ID. PrepareLoadFromFile passes LoadFromString to FileLoader.PrepareLoadFileByPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeldeTo;

namespace Game
{
    public class TyHelp
    {
        public UInt16 ID;                    //ID
        public UInt16 Type;                   //显示类型
        public string Title;                   //标题
        public string Info;                    //信息
    }

    public static class HelpTextList
    {
        public static List<string> TypeName = new List<string>();

        public static Dictionary<UInt16, TyHelp> HelpList = new Dictionary<ushort, TyHelp>();
        public static List<UInt16> KeyList = new List<UInt16>();
        /// <summary>
        /// 添加帮助信息
        /// </summary>
        /// <param name="help">帮助信息</param>
        /// <returns>是否增加成功</returns>
        public static bool AddHelp(TyHelp help)
        {
            // A repeated ID is refused and returns false, so HelpList and KeyList grow together
            // and always hold the same IDs.
            if (!HelpList.ContainsKey(help.ID))
            {
                HelpList.Add(help.ID, help);
                KeyList.Add(help.ID);
                return true;
            }
            return false;
        }

        public static List<string> GetAllHelpText()
        {
            List<string> HelpArr = new List<string>();
            // Walks KeyList by position so the result follows insertion order. This relies on
            // KeyList and HelpList having the same count, which holds because AddHelp and
            // LoadFromString change them together.
            for (int i = 0; i < HelpList.Count; i++)
            {
                TyHelp thelp = null;
                HelpList.TryGetValue(KeyList[i], out thelp);
                HelpArr.Add(thelp.Info);
            }
            // Returns null instead of an empty list when no entries are loaded.
            if (HelpArr.Count > 0)
                return HelpArr;
            return null;
        }
        /// <summary>
        /// 获得帮助信息
        /// </summary>
        /// <param name="Type">帮助信息类型</param>
        public static void GetHelpText(byte Type)
        {
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            TypeName.Clear();
            HelpList.Clear();
            KeyList.Clear();
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyHelp LoadHelp = null;
            byte i;

            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    LoadHelp = new TyHelp();
                    i = 0;
                    LoadHelp.ID = ushort.Parse(grid[j][i++]);
                    LoadHelp.Type = ushort.Parse(grid[j][i++]);
                    // A type name is added only when Type is not below the current count. For
                    // example, with TypeName empty, a Type 0 row adds its name, and later Type 0
                    // rows add nothing.
                    if (LoadHelp.Type >= TypeName.Count)
                    {
                        TypeName.Add(grid[j][i]);
                    }
                    // Moves past the type-name column whether or not it was used, so Title is
                    // always read from the fourth column.
                    i++;
                    LoadHelp.Title = grid[j][i++];
                    LoadHelp.Info = grid[j][i++];
                    AddHelp(LoadHelp);
                }
                finally
                {
                }
            }
        }
    }
}
