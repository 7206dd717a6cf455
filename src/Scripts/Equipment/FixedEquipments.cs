/*
 * Maps hero IDs to arrays of fixed equipment IDs loaded from CSV text. PrepareLoadFromFile
 * registers LoadFromString as the FileLoader callback. GetFixedEquipments returns the stored array
 * itself, or null for an unknown hero.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    public class TyFixedEquipments
    {
        public ushort HeroID;
        public ushort[] Equipments;
        public TyFixedEquipments()
        {
            Equipments = new ushort[6];
        }

        public TyFixedEquipments(int volume)
        {
            Equipments = new ushort[volume];
        }
    }

    public static class FixedEquipments
    {
        static Dictionary<ushort, TyFixedEquipments> equipmentsList = new Dictionary<ushort, TyFixedEquipments>();

        public static ushort[] GetFixedEquipments(ushort heroID)
        {
            TyFixedEquipments temp = null;
            if (equipmentsList.TryGetValue(heroID, out temp))
            {
                return temp.Equipments;
            }

            return null;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, new LoadFinishEvent(LoadFromString));
        }

        public static void LoadFromString(string Src)
        {
            string[][] mData = CSVUtil.SplitCSV(Src);
            TyFixedEquipments info;
            int index;
            // Row 0 is skipped as a header. Each row holds a hero ID followed by equipment IDs,
            // and the array length is the column count minus two, so the last column is never
            // read; for example, 8 columns give an ID and 6 equipment IDs.
            for (int i = 1; i < mData.Length; i++)
            {
                try
                {
                    info = new TyFixedEquipments(mData[i].Length - 2);

                    info.HeroID = ushort.Parse(mData[i][0]);
                    index = 1;

                    for (int j = 0; j < info.Equipments.Length; j++)
                    {
                        info.Equipments[j] = ushort.Parse(mData[i][index++]);
                    }

                    // A duplicate hero ID makes Dictionary.Add throw, as does a parse failure.
                    // With only a finally block, the exception escapes and the remaining rows are
                    // not loaded.
                    equipmentsList.Add(info.HeroID, info);
                }
                finally
                {

                }
            }
        }
    }
}
