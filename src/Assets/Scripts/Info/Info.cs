/*
 * Stores game message strings per language. Each dictionary in AllInfoList is one language, keyed
 * by message ID. In the CSV, column 0 holds the ID and each later column c holds the text for
 * language dictionary AllInfoList[c-1]. FindInfo picks a dictionary by PlayerConfig.NowLanguage,
 * counted from 1, and falls back to the first dictionary when that value is out of range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeTo;

namespace Game
{
    public class TyGameInfo
    {
        public ushort InfoID;                //ID
        public string InfoStr;                   //信息
    }

    public static class GameInfoList
    {
        //不用排序字典，否则在编辑器模式下按编号查找无法实现
        private static List<Dictionary<ushort, TyGameInfo>> AllInfoList = new List<Dictionary<ushort, TyGameInfo>>();

        /// <summary>
        /// 获得提示信息
        /// </summary>
        /// <param name="infoID">提示信息编号</param>
        /// <returns>提示信息</returns>
        public static TyGameInfo FindInfo(ushort infoID)
        {
            // For example, with three languages loaded, NowLanguage 2 reads AllInfoList[1], while
            // 0 or 4 reads AllInfoList[0]. If no languages are loaded, AllInfoList[0] throws.
            TyGameInfo info = null;
            //获取上次选择的语言
            if ((int)PlayerConfig.NowLanguage - 1 < 0 || (int)PlayerConfig.NowLanguage > AllInfoList.Count)
                AllInfoList[0].TryGetValue(infoID, out info);
            else
                AllInfoList[(int)PlayerConfig.NowLanguage-1].TryGetValue(infoID, out info);
            return info;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);
            TyGameInfo LanguageInfo;

            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    // i advances inside the body when the text is read. The first row that reaches
                    // column i creates the dictionary for that language.
                    for (int i = 1; i < grid[j].Length; )
                    {
                        // Ensures AllInfoList[i-1] exists before the text in column i is stored at
                        // index i-2 after the increment.
                        if (i > AllInfoList.Count)
                        {
                            Dictionary<ushort, TyGameInfo> GameInfoList = new Dictionary<ushort, TyGameInfo>();
                            AllInfoList.Add(GameInfoList);
                        }
                        LanguageInfo = new TyGameInfo();
                        // The ID is parsed again for every column, so a bad ID throws on the first
                        // text column of its row.
                        LanguageInfo.InfoID = ushort.Parse(grid[j][0]);
                        LanguageInfo.InfoStr = grid[j][i++];
                        // The first text per ID per language is kept. Nothing is cleared between
                        // loads, so a reload does not replace existing texts.
                        if(!AllInfoList[i-2].ContainsKey(LanguageInfo.InfoID))
                        {
                            AllInfoList[i-2].Add(LanguageInfo.InfoID, LanguageInfo);
                        }
                        
                    }
                }
                finally
                {
                }
            }
        }
    }
}
