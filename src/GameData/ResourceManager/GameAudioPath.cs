/*
 * Keeps a table of audio entries read from CSV text, where each row gives an integer ID, a
 * language name and a source path. PrepareLoadFromFile passes LoadFromString to FileLoader as the
 * callback that receives the text. Each parsed row goes through AddAudioPath into a dictionary for
 * lookup by ID and into a list kept in load order for path searches. GetAudioPath returns
 * DefaultAudioPath when an ID is unknown or its path is empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;
using BeldeTo;

namespace Game
{
    public class TyAudioPath
    {
        public int ID;
        public string LanguageName;
        public string PcSourcePath;
    }

    public static class GameAudioPath
    {
        public const string DefaultAudioPath = "AudioResource/";

        public static string NowAudioPath = DefaultAudioPath;
        static Dictionary<int, TyAudioPath> AudioPathDict = new Dictionary<int, TyAudioPath>();							//音效id与路径的字典
        static List<TyAudioPath> AudioPathList = new List<TyAudioPath>();												//所有音效路径集合

        /// <summary>
        /// The first row with a given ID wins. Later duplicates are dropped from both collections,
        /// so the list and the dictionary hold the same entries.
        /// </summary>
        static void AddAudioPath(TyAudioPath Item)
        {
            if (!AudioPathDict.ContainsKey(Item.ID))
            {
                AudioPathDict.Add(Item.ID, Item);
                AudioPathList.Add(Item);
            }
        }

        //从文件装载
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static List<TyAudioPath> GetAudioPaths()
        {
            return AudioPathList;
        }

        /// <summary>
        /// Scans the list with exact, case-sensitive string equality and returns the first match's
        /// language name, or an empty string when no entry has that path.
        /// </summary>
        public static string GetlanguageNameByPaths(string Paths)
        {
            for (int i = 0; i < AudioPathList.Count; ++i)
            {
                if (AudioPathList[i].PcSourcePath == Paths)
                {
                    return AudioPathList[i].LanguageName;
                }
            }
            return string.Empty;
        }

        //通过id获取路径
        public static string GetAudioPath(int Id)
        {
            string PcSourcePath = DefaultAudioPath;
            TyAudioPath AudioPath = null;
            AudioPathDict.TryGetValue(Id, out AudioPath);
            if (AudioPath != null && !string.IsNullOrEmpty(AudioPath.PcSourcePath))
            {
                PcSourcePath = AudioPath.PcSourcePath;
            }
            return PcSourcePath;
        }
        //子程序
        public static void LoadFromString(string Src)
        {
            string[][] DataArray = CSVUtil.SplitCSV(Src);
            TyAudioPath AudioPath = null;
            // Row 0 is skipped, so the first line of the text is never loaded.
            for (int i = 1; i < DataArray.Length; ++i)
            {
                // A row with a non-numeric ID or fewer than three columns throws before
                // AddAudioPath runs. It is logged with its row index and skipped, and later rows
                // still load.
                try
                {
                    AudioPath = new TyAudioPath();
                    int Index = 0;
                    AudioPath.ID = int.Parse(DataArray[i][Index++]);
                    AudioPath.LanguageName = DataArray[i][Index++];
                    AudioPath.PcSourcePath = DataArray[i][Index++];
                    AddAudioPath(AudioPath);
                }
                catch (Exception e)
                {
                    Debug.LogError("Load AudioPath error. Line:" + i.ToString());
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}//Game
