/*
 * Keeps weapon records in a static map keyed by ushort ID and filled from a CSV, plus a second
 * static map of weapon names. A weapon is looked up either by its ID or by hero, skin and weapon
 * index. The three indexes are combined into the ID and then checked against the record's own
 * fields. Both loaders clear their map before parsing, so each load replaces the earlier contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>武器信息表</summary>
    public static class GameWeapon
    {
        /// <summary>武器信息表</summary>
        static Dictionary<ushort, TyWeapon> Items = new Dictionary<ushort, TyWeapon>();
        
        /// <summary>从哈希表中添加新物体</summary>
        /// <param name="item">物体对象</param>
        /// <returns>成功添加返回True 不成功返回False</returns>
        static bool AddItem(TyWeapon item)
        {
            // A duplicate ID keeps the first record and returns false.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }

        public static TyWeapon FindWeaponItem(ushort WeaponID)
        {
            TyWeapon item = null;
            Items.TryGetValue(WeaponID,out item);

            return item;
        }

        public static TyWeapon FindWeaponItem(ushort HeroID, ushort SkinIndex, ushort WeaponIndex)
        {
            TyWeapon item = null;
            // Example: hero 12, skin 3, weapon 2 give 1200 + 30 + 2 = 1232. The sum is truncated
            // to 16 bits, so hero 656 gives 65600, which wraps to 64, and skin or weapon indexes
            // of 10 or more overlap other combinations.
            ushort WeaponID = (ushort)(HeroID * 100 + SkinIndex*10 +WeaponIndex);
 
            Items.TryGetValue(WeaponID, out item);            

            if (item == null)
            {                
                return null;
            }

            // The record's own fields must match the request. A wrapped or overlapping ID can
            // point at another weapon, which is logged and rejected here.
            if (item.HeroID != HeroID || item.HeroSkinIndex != SkinIndex || item.WeaponIndex != WeaponIndex)
            {
                Debug.LogWarning("WeaponInfo error, WeaponID:" + item.ID);
                return null;
            }

            return item;
        }

        /// <summary>获得某个英雄的所有武器信息</summary>
        public static List<TyWeapon> GetHeroAllWeapons(ushort HeroID,ushort SkinIndex)
        {
            List<TyWeapon> list = new List<TyWeapon>();

            // Linear scan over all weapons. The result follows dictionary enumeration order, not
            // weapon index.
            foreach (var Item in Items.Values)
            {
                if (Item.HeroID == HeroID && Item.HeroSkinIndex == SkinIndex)
                {
                    list.Add(Item);
                }
            }

            return list;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            Items.Clear();
            TyWeapon tempItem;
            int ErrorIndex;

            // Row 0 holds the column labels used in error messages.
            string[] LabelArray = TextArray[0];

            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    tempItem = new TyWeapon();
                    tempItem.LoadInfoFromString(TextArray[i], out ErrorIndex);
                    if (ErrorIndex >= 0)
                    {
                        // An ErrorIndex of 0 makes the label index -1, which throws. The catch
                        // then logs only the line, and the record is not added.
                        Debug.LogError("Load WeaponInfo Error! At Line:"
                            + (i + 1)
                            + " Index:" + ErrorIndex.ToString()
                            + " Label:" + LabelArray[ErrorIndex - 1]
                            + " Value:" + TextArray[i][ErrorIndex - 1]);
                        NGUIDebug.Log("Load WeaponInfo Error! At Line:"
                            + (i + 1)
                            + " Index:" + ErrorIndex.ToString()
                            + " Label:" + LabelArray[ErrorIndex - 1]
                            + " Value:" + TextArray[i][ErrorIndex - 1]);
                    }
                    AddItem(tempItem);
                }
                catch
                {
                    // Any exception skips just this row; later rows still load.
                    Debug.LogError("Load WeaponInfo Error! At Line:" + (i + 1).ToString());
                    NGUIDebug.Log("Load WeaponInfo Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    public class TyWeaponDes
    {
        public ushort ID;
        public string name;
    }

    public class GameWeaponDes
    {
        public GameWeaponDes() :
            base()
        { }
        /// <summary>武器描述表</summary>
        private static Dictionary<ushort, TyWeaponDes> Items = new Dictionary<ushort, TyWeaponDes>();
                        
        public static bool AddItem(TyWeaponDes item)
        {
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }

        public static TyWeaponDes FindItem(ushort id)
        {
            TyWeaponDes item = null;
            Items.TryGetValue(id, out item);
            return item;
        }

        // 预加载文件内容至缓存
        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            Items.Clear();
            // Each row is weapon ID and name, and a duplicate ID keeps the first. The try has only
            // an empty finally, so a bad ID or a short row throws out of this method and leaves
            // only the earlier rows in the freshly cleared map.
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    int j = 0;
                    AddItem(new TyWeaponDes()
                    {
                        ID = ushort.Parse(TextArray[i][j++]),
                        name = TextArray[i][j++]
                    });
                }
                finally
                { }
            }
        }
    }
}
