/*
 * Keeps hero definitions read from CSV in a static dictionary keyed by hero ID. Lookups by ID fall
 * back to null, 0 or an empty string when the ID is unknown. LoadFromString parses each row after
 * the header in a fixed column order, then reads a variable-length tail of skin IDs. AddHero keeps
 * the first row for each ID and logs later duplicates. Skin positions are 1-based for callers:
 * position 0 means the hero's RoleID, position n means Skins[n-1], and GetSkinIndexByHeroID
 * returns that same numbering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace Game
{
    /// <summary>
    /// One hero definition row. The Property_ constants are distinct single bits (1, 2, 4 and so on
    /// up to 64), and Property_All is 0.
    /// </summary>
    public class TyHero
    {
        /// <summary>
        /// 英雄属性 所有
        /// </summary>
        public const byte Property_All = 0;
        /// <summary>
        /// 属性主升
        /// </summary>
        public const byte Property_Promot = 64;
        /// <summary>
        /// 坦克
        /// </summary>
        public const byte Property_Tank = 32;
        /// <summary>
        /// 战士
        /// </summary>
        public const byte Property_Fight = 8;
        /// <summary>
        /// 法师
        /// </summary>
        public const byte Property_Magic = 2;
        /// <summary>
        /// 射手
        /// </summary>
        public const byte Property_Anchor = 4;
        /// <summary>
        /// 刺客
        /// </summary>
        public const byte Property_Assassin = 1;
        /// <summary>
        /// 辅助
        /// </summary>
        public const byte Property_Suport = 16;
        /// <summary>
        /// ID
        /// </summary>
        public ushort ID;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 角色ID
        /// </summary>
        public ushort RoleID;
        /// <summary>
        /// 原始金币价格
        /// </summary>
        public int OriginalGold;
        /// <summary>
        /// 金币价格
        /// </summary>
        public int Gold;
        /// <summary>
        /// 原始点卷价格
        /// </summary>
        public int OriginalCash;
        /// <summary>
        /// 点卷价格
        /// </summary>
        public int Cash;
        /// <summary>
        /// 属性主升
        /// </summary>
        public byte Property;
        /// <summary>
        /// 获取途径
        /// </summary>
        public byte GetPath;
        /// <summary>
        /// 皮肤ID
        /// </summary>
        public List<ushort> Skins = new List<ushort>();
        /// <summary>
        /// 预览位置
        /// </summary>
        public Vector3 PreviewPosition;
        /// <summary>
        /// 预览角度
        /// </summary>
        public Vector3 PreviewRotation;
        /// <summary>
        /// 武器数量
        /// </summary>
        public byte HandleNum;
        /// <summary>
        /// 是否新英雄
        /// </summary>
        public bool isNew;
        /// <summary>
        /// 英雄故事
        /// </summary>
        public string Story;
        /// <summary>
        /// 英雄技巧
        /// </summary>
        public string Trick;
        /// <summary>
        /// 应对战术
        /// </summary>
        public string Cope;
    }

    public static class HeroList
    {
        //不用排序字典，否则在编辑器模式下按名称查找无法实现
        private static Dictionary<ushort, TyHero> Heros = new Dictionary<ushort, TyHero>();

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="hero">角色</param>
        /// <returns>是否成功</returns>
        public static bool AddHero(TyHero hero)
        {
            // The first hero with a given ID wins; later ones are logged as warnings and return
            // false.
            if (!Heros.ContainsKey(hero.ID))
            {
                Heros.Add(hero.ID, hero);
                return true;
            }
            Debug.LogWarning("Hero is exists. ID:" + hero.ID);
            return false;
        }
        /// <summary>
        /// 获得英雄
        /// </summary>
        /// <param name="id">角色ID</param>
        /// <returns>英雄</returns>
        public static TyHero FindHero(ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            return Hero;
        }

        /// <summary>
        /// Returns 0 for an unknown ID, which a caller cannot tell apart from a hero whose RoleID
        /// is 0.
        /// </summary>
        public static ushort GetRoleID(ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            if (Hero != null)
                return Hero.RoleID;
            return 0;
        }

        public static string GetHeroName(ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            if (Hero != null)
                return Hero.Name;
            return string.Empty;
        }

        public static byte GetHeroHandleNum(ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            if (Hero != null)
                return Hero.HandleNum;
            return 0;
        }

        /// <summary>
        /// 角色皮肤Id
        /// </summary>
        /// <param name="index">角色索引（0-n）0坐骑，role 》0所以皮肤</param>
        /// <returns></returns>
        public static ushort GetHeroSkins(byte index, ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            if (Hero != null)
            {
                // Position 0 returns the RoleID and position n reads Skins[n-1]. For example, with
                // Skins {301, 302}, position 2 gives 302, and position 3 throws
                // ArgumentOutOfRangeException from the list.
                if (index == 0)
                {
                    return Hero.RoleID;
                }
                return Hero.Skins[index - 1];
            }
            return 0;
        }

        /// <summary>
        /// The count leaves out the RoleID slot, so the valid positions for GetHeroSkins run from 0
        /// to this count.
        /// </summary>
        public static int GetHeroSkinLength(ushort id)
        {
            TyHero Hero = null;
            Heros.TryGetValue(id, out Hero);
            if (Hero != null)
                return Hero.Skins.Count;
            return 0;
        }


        /// <summary>
        /// 查找角色皮肤所在Index
        /// </summary>
        /// <param name="HeroID">角色ID</param>
        /// <param name="SkinID">皮肤ID</param>
        /// <returns>index为0皮肤不存在</returns>
        public static int GetSkinIndexByHeroID(ushort HeroID,ushort SkinID)
        {
            TyHero Hero=null;
            Heros.TryGetValue(HeroID,out Hero);
            if(Hero != null)
            {
                for(int i = 0; i < Hero.Skins.Count;i++)
                {
                    // Returns i + 1 to match the numbering in GetHeroSkins. For example, with
                    // Skins {301, 302} and SkinID 302 the result is 2. The first match wins, and 0
                    // means not found or unknown hero.
                    if(SkinID == Hero.Skins[i])
                        return (i + 1);
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// 得到所有英雄
        /// </summary>
        /// <returns>英雄集合</returns>
        public static Dictionary<UInt16, TyHero>.ValueCollection AllHero()
        {
            // Returns the dictionary's live value view: later AddHero calls show up in it, and
            // adding during enumeration throws InvalidOperationException.
            return Heros.Values;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyHero LoadHero = null;
            byte i;

            // Starts at 1 to skip the header row. Nothing is cleared first, so loading again logs
            // every existing ID as a duplicate and keeps the old data.
            for (int j = 1; j < grid.Length; j++)
            {
                // The finally block catches nothing, so a parse error leaves the method and stops
                // the remaining rows; heroes added before it stay.
                try
                {
                    LoadHero = new TyHero();
                    i = 0;
                    LoadHero.ID = UInt16.Parse(grid[j][i++]);
                    // Skips the second column, so this loader never sets Name.
                    i++;

                    LoadHero.RoleID = UInt16.Parse(grid[j][i++]);
                    LoadHero.OriginalGold = Int32.Parse(grid[j][i++]);
                    LoadHero.Gold = Int32.Parse(grid[j][i++]);
                    LoadHero.OriginalCash = Int32.Parse(grid[j][i++]);
                    LoadHero.Cash = Int32.Parse(grid[j][i++]);
                    LoadHero.Property = Byte.Parse(grid[j][i++]);
                    LoadHero.GetPath = Byte.Parse(grid[j][i++]);

                    LoadHero.PreviewPosition.x = float.Parse(grid[j][i++]);
                    LoadHero.PreviewPosition.y = float.Parse(grid[j][i++]);
                    LoadHero.PreviewPosition.z = float.Parse(grid[j][i++]);

                    LoadHero.PreviewRotation.x = float.Parse(grid[j][i++]);
                    LoadHero.PreviewRotation.y = float.Parse(grid[j][i++]);
                    LoadHero.PreviewRotation.z = float.Parse(grid[j][i++]);

                    LoadHero.HandleNum = byte.Parse(grid[j][i++]);
                    // Any nonzero number marks the hero as new.
                    LoadHero.isNew = UInt16.Parse(grid[j][i++]) == 0 ? false : true;

                    // Skin IDs start at column 17 (zero-based) and run until the first empty cell
                    // or the end of the row.
                    for (int k = i; k < grid[j].Length; k++)
                    {
                        if (string.IsNullOrEmpty(grid[j][k]))
                        {
                            break;
                        }
                        LoadHero.Skins.Add(UInt16.Parse(grid[j][k]));
                    }

                    AddHero(LoadHero);
                }
                finally
                {
                }

            }
        }
    }
}
