/*
 * Reads the language table from CSV into a list of TyLanguage, one per data row in file order,
 * holding the ID, display name, a path and a package string. Unlike the other loaders here, a bad
 * row is caught and logged with its row index, and loading continues with the next row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeldeTo;


namespace Game
{
    public class TyLanguage
    {
        public byte L_ID;
        public string LanguageName;
        public string PcSourcePath;
        public string Packet;
    }

    public static class GameLanguage
    {
        static List<TyLanguage> LanguageList = new List<TyLanguage>();

        static void AddLanguage(TyLanguage LanItem)
        {
            // Contains compares references, because TyLanguage does not override Equals. Each row
            // builds a new object, so rows with the same L_ID are all kept, and only null or the
            // same instance is refused.
            if (LanItem != null && !LanguageList.Contains(LanItem))
            {
                LanguageList.Add(LanItem);
            }
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        /// <summary>
        /// Returns the live list, so callers see later loads and can modify it.
        /// </summary>
        public static List<TyLanguage> GetLanguages()
        {
            return LanguageList;
        }

        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyLanguage m_TyLanguage = null;
            int i;

            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    m_TyLanguage = new TyLanguage();
                    i = 0;
                    m_TyLanguage.L_ID = byte.Parse(grid[j][i++]);
                    m_TyLanguage.LanguageName = grid[j][i++];
                    m_TyLanguage.PcSourcePath = grid[j][i++];
                    m_TyLanguage.Packet = grid[j][i++];
                    AddLanguage(m_TyLanguage);
                }
                catch (Exception recvMessage)
                {
                    // j is the grid index with the header at 0, so the first data row is reported
                    // as Line:1.
                    Debug.LogError("Load Language error. Line:" + j);
                    Debug.LogError(recvMessage.ToString());
                }
            }
        }

    }
}
