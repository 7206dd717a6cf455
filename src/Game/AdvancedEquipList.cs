/*
 * Holds per-hero equipment sets read from CSV, where each hero ID maps to one TyAdvanceEquip with
 * three six-item arrays. LoadFromString reads rows of hero ID, field ID and six item IDs. The
 * first row for a hero creates its entry, and each row fills the array its field ID selects, so
 * one hero can span several rows.
 */
using System.Collections.Generic;
namespace Game
{
    public class TyAdvanceEquip
    {
        public byte HeroID;
        public ushort[] BaseItems;
        public ushort[] ChargeItems;
        public ushort[] RevoltItems;


        public TyAdvanceEquip()
        {
            // Length 6 matches the six item columns per row; unfilled items stay 0.
            BaseItems = new ushort[6];
            ChargeItems = new ushort[6];
            RevoltItems = new ushort[6];
        }
    }
    public static class AdvancedEquipList
    {
        /// <summary>
        /// Keyed by byte hero ID; the capacity of 255 only preallocates.
        /// </summary>
        static Dictionary<byte, TyAdvanceEquip> advancedEquipList = new Dictionary<byte, TyAdvanceEquip>(255);

        /// <summary>
        /// Rejects an existing hero ID with a warning and returns false.
        /// </summary>
        public static bool AddAdvancedEquip(TyAdvanceEquip item)
        {
            if (advancedEquipList.ContainsKey(item.HeroID) == false)
            {
                advancedEquipList.Add(item.HeroID, item);
                return true;
            }
            UnityEngine.Debug.LogWarning("AdvanceEquip is exists. ID:" + item.HeroID);
            return false;
        }
        public static TyAdvanceEquip FindAdvancedEquip(byte heroID)
        {
            TyAdvanceEquip result = null;
            advancedEquipList.TryGetValue(heroID, out result);
            return result;
        }


        #region Load From File

        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] result = CSVUtil.SplitCSV(Src);
            TyAdvanceEquip cfg = null;
            int index;
            byte heroID, fieldID;
            ushort[] fieldArr;
            for (int i = 1; i < result.Length; i++)
            {
                index = 0;
                #region try
                try
                {
                    // byte.Parse accepts 0 to 255; any other value throws and the row is skipped
                    // with a warning.
                    heroID = byte.Parse(result[i][index++]);
                    if (!advancedEquipList.TryGetValue(heroID, out cfg))
                    {
                        cfg = new TyAdvanceEquip();
                        cfg.HeroID = heroID;
                        AddAdvancedEquip(cfg);
                    }
                    fieldID = byte.Parse(result[i][index++]);
                    // Field ID 1, 2 or 3 selects base, charge or revolt items; any other value
                    // skips the row, though the hero entry created above remains.
                    switch (fieldID)
                    {
                        case 1: fieldArr = cfg.BaseItems; break;
                        case 2: fieldArr = cfg.ChargeItems; break;
                        case 3: fieldArr = cfg.RevoltItems; break;
                        default: fieldArr = null; break;
                    }

                    if (fieldArr == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        // Writes into the stored array in place, so a bad third item leaves the
                        // first two already written and the later ones unchanged.
                        fieldArr[j] = ushort.Parse(result[i][index++]);
                    }
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogWarning("AdvanceEquip row " + i + " parse failed: " + e.Message);
                }
                #endregion
            }
        }
        #endregion
    }
}
