/*
 * Loads per-hero base stats from CSV into a static map keyed by hero ID. Each row carries a name
 * and role ID, then ten stat groups of three columns each, then four byte ratings. The ten groups
 * are `HeroTypeList` objects created with the hero, and the loader fills them in place. Any bad
 * cell drops the whole row.
 */
#region Import NameSpace
using System;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;
#endregion

namespace Game
{
    #region DataBase Class
    /// <summary>
    /// 英雄类型列表
    /// </summary>
    public class HeroTypeList
    {
        /// <summary>
        /// 成长属性名称编号，对外显
        /// </summary>
        public byte TypeNameNum;
        /// <summary>
        /// Second of the three columns read for each stat group, between TypeNameNum and GrowUp.
        /// </summary>
        public float BaseCount;
        /// <summary>
        /// 当前属性数值
        /// </summary>
        public float GrowUp;
    }
    /// <summary>
    /// 英雄四维属性表
    /// </summary>
    public class TyHeroBaseInfo
    {
        /// <summary>
        /// 英雄ID
        /// </summary>
        public ushort ID;
        /// <summary>
        /// 名称
        /// </summary>
        public string HeroName;
        /// <summary>
        /// 角色ID
        /// </summary>
        public ushort RoleID;
        /// <summary>
        /// 生命
        /// </summary>
        public HeroTypeList LifeType = new HeroTypeList();
        /// <summary>
        /// 魔法
        /// </summary>
        public HeroTypeList MagType = new HeroTypeList();
        /// <summary>
        /// 物防
        /// </summary>
        public HeroTypeList PhyDefType = new HeroTypeList();
        /// <summary>
        /// 魔防
        /// </summary>
        public HeroTypeList MagDefType = new HeroTypeList();
        /// <summary>
        /// 物理攻击
        /// </summary>
        public HeroTypeList PhyAttackType = new HeroTypeList();
        /// <summary>
        /// 攻击速度
        /// </summary>
        public HeroTypeList AttackSpeedType = new HeroTypeList();
        /// <summary>
        /// 生命恢复
        /// </summary>
        public HeroTypeList LifeRecoverType = new HeroTypeList();
        /// <summary>
        /// 法力恢复
        /// </summary>
        public HeroTypeList MagRecoverType = new HeroTypeList();
        /// <summary>
        /// 移动速度
        /// </summary>
        public HeroTypeList MoveSpeedType = new HeroTypeList();
        /// <summary>
        /// 攻击范围
        /// </summary>
        public HeroTypeList AttackRangeType = new HeroTypeList();
        /// <summary>
        /// 生命系数
        /// </summary>
        public byte LifeRatio;
        /// <summary>
        /// 魔法系数
        /// </summary>
        public byte MagRatio;
        /// <summary>
        /// 物防系数
        /// </summary>
        public byte PhyRatio;
        /// <summary>
        /// 难度系数
        /// </summary>
        public byte Hard;
    }
    /// <summary>
    /// 英雄四维属性表管理
    /// </summary>
    public static class DBADesHero
    {
        /// <summary>
        /// Shared store keyed by hero ID; LoadFromString clears it first.
        /// </summary>
        private static Dictionary<UInt16, TyHeroBaseInfo> Items = new Dictionary<ushort, TyHeroBaseInfo>();
        public static bool AddItem(TyHeroBaseInfo item)
        {
            // A duplicate ID returns false and keeps the first row.
            if (!Items.ContainsKey(item.ID))
            {
                Items.Add(item.ID, item);
                return true;
            }
            return false;
        }
        public static TyHeroBaseInfo FindItem(UInt16 id)
        {
            TyHeroBaseInfo ret = null;
            // Returns null for an unknown hero ID.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            // Hands LoadFromString to the loader as the callback for the file text.
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared first, so each load fully replaces the hero stats.
            Items.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // A row needs 37 columns: ID, name, role, ten groups of three, then four ratings.
                // Fewer columns or any bad number throws and the row is dropped.
                try
                {
                    // Object initializers run top to bottom, so k follows the order written below.
                    // Moving a line shifts every later column.
                    int k = 0;
                    // The `LifeType = { ... }` form sets members on the HeroTypeList already made
                    // by the field initializer instead of assigning a new one. float.Parse uses
                    // the current culture, so decimal separators in the file must match it.
                    AddItem(
                        new TyHeroBaseInfo()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            HeroName = SplitResult[i][k++],
                            RoleID = UInt16.Parse(SplitResult[i][k++]),
                            LifeType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            MagType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            PhyDefType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            MagDefType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            PhyAttackType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            AttackSpeedType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            LifeRecoverType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            MagRecoverType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            MoveSpeedType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            AttackRangeType =
                            {
                                TypeNameNum = byte.Parse(SplitResult[i][k++]),
                                BaseCount = float.Parse(SplitResult[i][k++]),
                                GrowUp = float.Parse(SplitResult[i][k++]),
                            },
                            LifeRatio = byte.Parse(SplitResult[i][k++]),
                            MagRatio = byte.Parse(SplitResult[i][k++]),
                            PhyRatio = byte.Parse(SplitResult[i][k++]),
                            Hard = byte.Parse(SplitResult[i][k++]),
                        });
                }
                catch
                {
                }
            }
        }
    }
    #endregion
}
