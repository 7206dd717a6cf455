/*
 * Loads talent rows from CSV text into a static dictionary keyed by TalentID, and formats a
 * talent's describe text with the value for a chosen level. This LoadFromString does not clear the
 * dictionary first. Repeated loads therefore add only IDs not yet present, and earlier entries
 * stay. TalentName, TalentDescribe and UnLockDescribe start empty and are not filled by this
 * loader.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>
    /// 天赋 (tb_talent.csv): TalentID, TalentClass (0 物理, 1 魔法, 2 防御), TalentIndex (在其类中的位置),
    /// TalentIcon, MaxLevel, UpPreTalent (须先学的天赋, 0 无), UpPreLevel, UpPrePoints,
    /// 然后是 MaxLevel 个数值, 每级一个, 填入描述文字的 {0}.
    /// 名字和描述文字来自语言包 (tb_des_talent.csv, DataTextLoader).
    /// </summary>
    public class TyTalent
    {
        public UInt16 TalentID;
        public byte TalentClass;
        public byte TalentIndex;
        public UInt16 TalentIcon;
        public byte MaxLevel;
        public UInt16 UpPreTalent;
        public byte UpPreLevel;
        public byte UpPrePoints;
        public string[] LevelValues;
        public string TalentName = string.Empty;
        public string TalentDescribe = string.Empty;
        public string UnLockDescribe = string.Empty;

        /// <summary>描述: the describe text with the value of the given level (1..MaxLevel)</summary>
        public string GetTalentDescribe(int Level)
        {
            // With no level values the raw describe text is returned unformatted.
            if (LevelValues == null || LevelValues.Length == 0)
                return TalentDescribe;
            // Level is clamped into 1..LevelValues.Length. E.g. with three values, Level 0 uses
            // the first and Level 5 uses the third.
            if (Level < 1)
                Level = 1;
            if (Level > LevelValues.Length)
                Level = LevelValues.Length;
            try
            {
                // Only {0} is supplied. A placeholder such as {1}, or a stray brace, throws
                // FormatException, and the raw text is returned instead.
                return string.Format(TalentDescribe, LevelValues[Level - 1]);
            }
            catch (FormatException)
            {
                return TalentDescribe;
            }
        }
    }

    public static class GameTalents
    {
        private static Dictionary<UInt16, TyTalent> Talents = new Dictionary<ushort, TyTalent>();
        private static bool AddTalent(TyTalent talent)
        {
            // The first row for an ID wins. The loader ignores the false result for a duplicate.
            if (!Talents.ContainsKey(talent.TalentID))
            {
                Talents.Add(talent.TalentID, talent);
                return true;
            }
            return false;
        }
        public static TyTalent FindTalent(UInt16 id)
        {
            TyTalent ret = null;
            Talents.TryGetValue(id, out ret);
            return ret;
        }
        public static ICollection<TyTalent> GetTalents()
        {
            // A live view of the dictionary's values, not a copy.
            return Talents.Values;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    TyTalent talent = new TyTalent();
                    talent.TalentID = UInt16.Parse(SplitResult[i][k++]);
                    talent.TalentClass = Byte.Parse(SplitResult[i][k++]);
                    talent.TalentIndex = Byte.Parse(SplitResult[i][k++]);
                    talent.TalentIcon = UInt16.Parse(SplitResult[i][k++]);
                    talent.MaxLevel = Byte.Parse(SplitResult[i][k++]);
                    talent.UpPreTalent = UInt16.Parse(SplitResult[i][k++]);
                    talent.UpPreLevel = Byte.Parse(SplitResult[i][k++]);
                    talent.UpPrePoints = Byte.Parse(SplitResult[i][k++]);
                    // One slot per level. MaxLevel 0 leaves an empty array, which
                    // GetTalentDescribe treats as having no values.
                    talent.LevelValues = new string[talent.MaxLevel];
                    for (int l = 0; l < talent.MaxLevel; l++)
                    {
                        // Missing trailing cells become empty strings instead of failing the row.
                        // E.g. MaxLevel 3 with only one value cell gives that value and two empty
                        // strings.
                        talent.LevelValues[l] = k < SplitResult[i].Length ? SplitResult[i][k++] : string.Empty;
                    }
                    AddTalent(talent);
                }
                catch (Exception e)
                {
                    // The logged line is the row index i itself, with the header as row 0,
                    // followed by the exception message.
                    UnityEngine.Debug.LogError("Load Talent error. Line:" + i + " " + e.Message);
                }
            }
        }
    }
}
