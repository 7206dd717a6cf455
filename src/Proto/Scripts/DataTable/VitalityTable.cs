/*
 * Loads the vitality box table and the vitality mission table from CSV into two static lists, kept
 * in file order. Each PrepareLoadFromFile passes its LoadFromString to FileLoader as the callback.
 * Each load clears its list first, and the getters return the list itself, so callers see it
 * change on the next load.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>活力宝箱 (tb_ui_vitalityboxes.csv): ID, IconID, BoxName, Need (vitality needed), Des</summary>
    public class TyVitalityBox
    {
        public UInt16 ID;
        public UInt16 IconID;
        public string BoxName;
        public int Need;
        public string Des;
    }

    /// <summary>
    /// 活力任务 (tb_ui_vitalitymissions.csv): ID, IconID, MissionName, Des, Times, GetVitality, GetGold, GetExp, GotoID
    /// </summary>
    public class TyVitalityMission
    {
        public UInt16 ID;
        public UInt16 IconID;
        public string MissionName;
        public string Des;
        public int Times;
        public int GetVitality;
        public int GetGold;
        public int GetExp;
        public int GotoID;
    }

    public static class GameVitalityBox
    {
        /// <summary>
        /// A list rather than a dictionary, so duplicate IDs are all kept and there is no lookup by
        /// ID.
        /// </summary>
        private static List<TyVitalityBox> VitalityBoxes = new List<TyVitalityBox>();
        public static List<TyVitalityBox> GetVitalityBoxes()
        {
            return VitalityBoxes;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            VitalityBoxes.Clear();
            // Row 0 is the header. A row missing any of the five cells, or holding an unparsable
            // number, is dropped by the catch; extra cells are ignored.
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    // k counts columns in initializer order, so the field order here must match
                    // the column order of the file.
                    int k = 0;
                    VitalityBoxes.Add(
                        new TyVitalityBox()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            IconID = UInt16.Parse(SplitResult[i][k++]),
                            BoxName = SplitResult[i][k++],
                            Need = int.Parse(SplitResult[i][k++]),
                            Des = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }

    public static class GameVitalityMission
    {
        /// <summary>
        /// Holds missions in file order; GetVitalityMissions returns this list, not a copy.
        /// </summary>
        private static List<TyVitalityMission> VitalityMissions = new List<TyVitalityMission>();
        public static List<TyVitalityMission> GetVitalityMissions()
        {
            return VitalityMissions;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            VitalityMissions.Clear();
            // Same rules as the box table: the header is skipped, rows with fewer than nine cells
            // or a bad number are dropped, and extra cells are ignored.
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    VitalityMissions.Add(
                        new TyVitalityMission()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            IconID = UInt16.Parse(SplitResult[i][k++]),
                            MissionName = SplitResult[i][k++],
                            Des = SplitResult[i][k++],
                            Times = int.Parse(SplitResult[i][k++]),
                            GetVitality = int.Parse(SplitResult[i][k++]),
                            GetGold = int.Parse(SplitResult[i][k++]),
                            GetExp = int.Parse(SplitResult[i][k++]),
                            GotoID = int.Parse(SplitResult[i][k++]),
                        });
                }
                catch
                { }
            }
        }
    }
}
