/*
 * Static registry of GuideInfo records keyed by InfoID, filled from a CSV table. LoadFromFile
 * passes LoadFromString to FileLoader as a callback, so the registry is only populated when that
 * callback runs. LoadFromString clears the registry, skips the header row, and parses each row in
 * a fixed column order, including a variable number of sprite entries. It sets Loaded after the
 * last row. FindInfo returns null for unknown IDs, and AddGuideInfo refuses duplicates with a
 * warning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal
{
    public static class GuideInfoList
    {
        private static Dictionary<System.Int32, GuideInfo> guideList = new Dictionary<System.Int32, GuideInfo>();
        public static Boolean Loaded = false;
        /// <summary>
        /// On a duplicate ID the existing entry is kept and false is returned.
        /// </summary>
        public static Boolean AddGuideInfo(GuideInfo info)
        {
            if (!guideList.ContainsKey(info.InfoID))
            {
                guideList.Add(info.InfoID, info);
                return true;
            }
            Debug.LogWarning("GameInfo is exists. ID:" + info.InfoID.ToString());
            return false;
        }
        public static GuideInfo FindInfo(Int32 infoID)
        {
            GuideInfo ret = null; ;
            // On a miss TryGetValue leaves ret null, which callers receive.
            guideList.TryGetValue(infoID, out ret);
            return ret;
        }

        public static void LoadFromFile(String FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(String Src)
        {
            String[][] row = CSVUtil.SplitCSV(Src);
            // A reload discards every entry, including those added through AddGuideInfo.
            guideList.Clear();
            // Row 0 is the header and is skipped.
            for (int i = 1; i < row.Length; i++)
            {
                // The finally block catches nothing, so a bad row throws out of the load; earlier
                // rows stay added and Loaded stays false.
                try
                {
                    // 字段的顺序必须和导出的顺序一致。这里我们用一个序列链式处理。
                    int index = 0;
                    GuideInfo info = new GuideInfo();
                    info.InfoID = Int32.Parse(row[i][index++]);
                    info.GuideText = row[i][index++];
                    // Integer casts to enums are not range-checked, so any number is accepted.
                    info.Side = (UIAnchor.Side)Int32.Parse(row[i][index++]);
                    info.MessageLocalPos.x = Single.Parse(row[i][index++]);
                    info.MessageLocalPos.y = Single.Parse(row[i][index++]);
                    info.FmScale.x = Single.Parse(row[i][index++]);
                    info.FmScale.y = Single.Parse(row[i][index++]);
                    info.ArrowActive = Boolean.Parse(row[i][index++]);
                    info.ArrowPos.x = Single.Parse(row[i][index++]);
                    info.ArrowPos.y = Single.Parse(row[i][index++]);
                    info.ArrowRotZ = Single.Parse(row[i][index++]);
                    info.HintActive = Boolean.Parse(row[i][index++]);
                    info.HintType = (GuiderHintType)Int32.Parse(row[i][index++]);
                    info.TriggerSide = (UIAnchor.Side)Int32.Parse(row[i][index++]);
                    info.TriggerActive = Boolean.Parse(row[i][index++]);
                    info.TriggerPos.x = Single.Parse(row[i][index++]);
                    info.TriggerPos.y = Single.Parse(row[i][index++]);
                    info.TriggerScale.x = Single.Parse(row[i][index++]);
                    info.TriggerScale.y = Single.Parse(row[i][index++]);
                    // Sprite entries start at column 20, seven per sprite; a row with SpritesCount
                    // 2 uses columns 20 to 33 and needs 34 columns.
                    info.SpritesCount = Int32.Parse(row[i][index++]);
                    for (Int32 j = 0; j < info.SpritesCount; j++)
                    {
                        GuiderSpriteInfo gmsInfo;
                        gmsInfo = new GuiderSpriteInfo();
                        gmsInfo.SpriteName = row[i][index++];
                        gmsInfo.AtlasName = row[i][index++];
                        gmsInfo.Pos.x = Single.Parse(row[i][index++]);
                        gmsInfo.Pos.y = Single.Parse(row[i][index++]);
                        gmsInfo.Scale.x = Single.Parse(row[i][index++]);
                        gmsInfo.Scale.y = Single.Parse(row[i][index++]);
                        gmsInfo.Delay = Single.Parse(row[i][index++]);
                        info.SpritesInfo.Add(gmsInfo);
                    }
                    // Unlike AddGuideInfo, Dictionary.Add throws on a repeated InfoID, which
                    // aborts the rest of the load.
                    guideList.Add(info.InfoID, info);
                }
                finally
                {
                }

            }
            // This is only reached when every row parsed without an exception.
            Loaded = true;
        }
    }
}
