/*
 * Keeps each hero's player-chosen equipment list in a static dictionary that mirrors a CSV file
 * under Unity's persistentDataPath. The file is read through FileLoader with LoadFromString as the
 * callback. Save and Del change the dictionary and then rewrite the whole file from it, in the
 * format LoadFromString parses, so the file and the dictionary stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BeldeTo;
using UnityEngine;
namespace Game
{
    /// <summary>玩家为英雄自定义的装备(战斗中的推荐购买)</summary>
    public class TyUserDefEquip
    {
        public UInt16 HeroID;
        public List<UInt16> EquipList = new List<UInt16>();
    }

    /// <summary>
    /// 自定义装备: 玩家自己的装备方案, 保存在本机的
    /// persistentDataPath/tb_UserDefinedEquip.csv (首行为表头, 之后每行 HeroID,Equip1,...,Equip6)。
    /// </summary>
    public static class GameUserDefinedEquip
    {
        private const string DefineTableName = "tb_UserDefinedEquip.csv";
        private static Dictionary<UInt16, TyUserDefEquip> HeroEquips = new Dictionary<ushort, TyUserDefEquip>();

        private static string DefineTablePath
        {
            get { return Application.persistentDataPath + "/" + DefineTableName; }
        }

        public static bool IsDefineTableExist
        {
            get { return File.Exists(DefineTablePath); }
        }

        public static void PrepareLoadFromFile()
        {
            FileLoader.PrepareLoadFileByPath("file://" + DefineTablePath, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Each load replaces the dictionary. A later row with the same HeroID overwrites an
            // earlier one through the indexer.
            HeroEquips.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    TyUserDefEquip item = new TyUserDefEquip();
                    item.HeroID = UInt16.Parse(SplitResult[i][0]);
                    // Takes every cell after the HeroID, however many there are. One unparsable
                    // cell makes the catch drop the whole row, hero included.
                    for (int k = 1; k < SplitResult[i].Length; k++)
                    {
                        item.EquipList.Add(UInt16.Parse(SplitResult[i][k]));
                    }
                    HeroEquips[item.HeroID] = item;
                }
                catch
                { }
            }
        }

        public static TyUserDefEquip FindHeroEquip(UInt16 heroID)
        {
            TyUserDefEquip ret = null;
            HeroEquips.TryGetValue(heroID, out ret);
            return ret;
        }

        /// <summary>英雄的自定义装备, 未设置时为null</summary>
        public static UInt16[] GetHeroEquipArray(UInt16 heroID)
        {
            TyUserDefEquip item = FindHeroEquip(heroID);
            if (item == null)
                return null;
            // Returns a new array, so changing it does not alter the stored list.
            return item.EquipList.ToArray();
        }

        public static void SaveHeroEquipSets(TyUserDefEquip equip)
        {
            // Stores the caller's object itself, replacing any earlier entry for that hero, then
            // saves at once.
            HeroEquips[equip.HeroID] = equip;
            SaveToFile();
        }

        /// <summary>恢复游戏推荐的装备: 删除英雄的自定义装备</summary>
        public static void DelHeroEquipSets(TyUserDefEquip equip)
        {
            if (HeroEquips.Remove(equip.HeroID))
            {
                SaveToFile();
            }
        }

        private static void SaveToFile()
        {
            StringBuilder Text = new StringBuilder();
            // The header always names six equipment columns, while each row holds as many as its
            // list has; for HeroID 12 with [3, 7] the row is "12,3,7".
            Text.Append("HeroID,Equip1,Equip2,Equip3,Equip4,Equip5,Equip6\n");
            foreach (TyUserDefEquip item in HeroEquips.Values)
            {
                Text.Append(item.HeroID);
                for (int k = 0; k < item.EquipList.Count; k++)
                {
                    Text.Append(',').Append(item.EquipList[k]);
                }
                Text.Append('\n');
            }
            File.WriteAllText(DefineTablePath, Text.ToString());
        }
    }
}
