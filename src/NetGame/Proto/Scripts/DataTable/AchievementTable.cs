/*
 * Loads the achievement table and the achievement text table from CSV text into static lookups.
 * `DBAchievements.LoadFromString` splits the source, skips the header row and builds one
 * `AchievementInfo` per row. Each row goes through `AddItem`, which stores it by ID and places it
 * in a 36×5 grid by Type and Level. `AddItem` also records, for several FactorType codes, which
 * Type they belong to. `DesAchievement` keeps the name and description per achievement ID in the
 * same load-then-look-up way. Both classes share only static state, so a load must finish before
 * lookups give complete results.
 */
using System;
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    #region DataBase Achievement Class
    public static class DBAchievements
    {
        #region 成就任务数据内部索引
        /// <summary>
        /// Each INDEX_ field holds the Type of the last added row whose FactorType (and, for
        /// matching, FactorValue1) selects it. It stays 0 until such a row arrives, and a later row
        /// with the same factor overwrites it.
        /// </summary>
        public static byte INDEX_MATCHING_PVE_3v3;    // 匹配-PVE-3v3
        public static byte INDEX_MATCHING_PVE_5v5;
        public static byte INDEX_MATCHING_PVP_3v3;
        public static byte INDEX_MATCHING_PVP_5v5;
        public static byte INDEX_FRIEND_COUNT;        // 增加好友
        public static byte INDEX_USE_HORN_COUNT;        // 使用喇叭
        public static byte INDEX_PLAYER_LEVEL;        // 个人等级成就
        public static byte INDEX_FIGHTING_SCORE;        // 战斗力成就
        public static byte INDEX_ALL_KILLER;        // 英雄使击杀数量
        public static byte INDEX_ALL_ASSIST;        // 累计助攻
        public static byte INDEX_ALL_KILL_MONSTER;        // 主宰一方
        public static byte INDEX_HERO_COUNT;        // 收集系成就-英雄
        public static byte INDEX_SKIN_COUNT;        // 收集系成就-皮肤
        public static byte INDEX_ONCE_PAY;        // 首冲
        public static byte INDEX_TOTAL_PAY;        // 累计充值
        #endregion
        #region 成就任务列表 key = 成就任务ID
        /// <summary>
        /// Primary store, one entry per achievement ID. The grid below holds the same objects,
        /// placed by Type and Level.
        /// </summary>
        static Dictionary<UInt16, AchievementInfo> Items = new Dictionary<ushort, AchievementInfo>();
        #endregion        
        #region 成就任务二维数组
        /// <summary>
        /// 按成就类型 Type 和 成就阶数 Level 分类 的二维数组表 
        /// </summary>
        public static AchievementInfo[,] Achievements = new AchievementInfo[36, 5];
        #endregion

        #region 外部操作_Add、Find、Load
        /// <summary>
        /// Adds a row to the ID map and the grid and updates the INDEX_ fields. A duplicate ID
        /// returns false and leaves everything unchanged, the INDEX_ fields included.
        /// </summary>
        public static bool AddItem(AchievementInfo item)
        {
            if (!Items.ContainsKey(item.ID))
            {
                #region 设置 成就任务 内部索引
                switch (item.FactorType)
                {
                    case 2://PVE胜利
                        // Any other FactorValue1 leaves both fields for this factor untouched.
                        if (item.FactorValue1 == 2)//3v3
                            INDEX_MATCHING_PVE_3v3 = item.Type;
                        else if (item.FactorValue1 == 1)//5v5
                            INDEX_MATCHING_PVE_5v5 = item.Type;
                        break;
                    case 3://PVP胜利
                        if (item.FactorValue1 == 2)//3v3
                            INDEX_MATCHING_PVP_3v3 = item.Type;
                        else if (item.FactorValue1 == 1)//5v5
                            INDEX_MATCHING_PVP_5v5 = item.Type;
                        break;
                    case 11://添加好友
                        INDEX_FRIEND_COUNT = item.Type;
                        break;
                    case 12://使用喇叭
                        INDEX_USE_HORN_COUNT = item.Type;
                        break;
                    case 31://角色等级 = FactorType 31 的Type 类型一样
                        INDEX_PLAYER_LEVEL = item.Type;
                        break;
                    case 32://战斗力 = FactorType 32 的Type 类型一样
                        INDEX_FIGHTING_SCORE = item.Type;
                        break;
                    case 33://英雄使用击杀系成就 = FactorType 33 的Type 类型一样
                        INDEX_ALL_KILLER = item.Type;
                        break;
                    case 34://累计助攻
                        INDEX_ALL_ASSIST = item.Type;
                        break;
                    case 35://主宰一方
                        INDEX_ALL_KILL_MONSTER = item.Type;
                        break;
                    case 41://拥有英雄
                        INDEX_HERO_COUNT = item.Type;
                        break;
                    case 42://拥有皮肤
                        INDEX_SKIN_COUNT = item.Type;
                        break;
                    case 43://首次充值
                        INDEX_ONCE_PAY = item.Type;
                        break;
                    case 44://累计充值
                        INDEX_TOTAL_PAY = item.Type;
                        break;
                }
                #endregion
                // The ID map is filled before the grid. If the grid store below throws, the item
                // stays findable by ID but is missing from the grid.
                Items.Add(item.ID, item);

                #region 二维数组对表成就成就赋值
                // Type 3 Level 2 goes to [2,1]. Type or Level 0 gives index -1, and Type above 36
                // or Level above 5 is out of range; either way it throws to the caller. Two IDs
                // with the same Type and Level share a slot, and the later one replaces the
                // earlier.
                Achievements[item.Type - 1, item.Level - 1] = item;
                #endregion
                return true;
            }
            return false;
        }
        /// <summary>
        /// 通过 成就任务ID 查找 成就任务对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AchievementInfo FindItem(UInt16 id)
        {
            AchievementInfo ret = null;
            // On a miss TryGetValue leaves ret null, so callers get null for unknown IDs.
            Items.TryGetValue(id, out ret);
            return ret;
        }
        /// <summary>
        /// 通过 称号ID 查找 成就任务对象
        /// </summary>
        /// <param name="TitleID"></param>
        /// <returns></returns>
        public static AchievementInfo FindAchieveInfoByTitleID(UInt16 TitleID)
        {
            // Linear scan that returns the first match in dictionary enumeration order. Title is a
            // byte, so title IDs above 255 never match.
            foreach (AchievementInfo tyAchieve in Items.Values)
            {
                if (null != tyAchieve)
                {
                    if (tyAchieve.Title == TitleID)
                    {
                        return tyAchieve;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 通过成就类型返回成就任务list
        /// </summary>
        /// <param name="Type">成就类型</param>
        /// <returns></returns>
        public static List<AchievementInfo> FindSameAchievementByType(byte Type)
        {
            // Builds a new list on each call, so callers may change it without touching the table.
            // It is empty when no row has this Type.
            List<AchievementInfo> result = new List<AchievementInfo>();
            foreach (AchievementInfo tyAchieve in Items.Values)
            {
                if (null != tyAchieve)
                {
                    if (Type == tyAchieve.Type)
                    {
                        result.Add(tyAchieve);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 返回一个包含成就任务列表的只读集合
        /// </summary>
        /// <returns></returns>
        public static ICollection<AchievementInfo> GetAchievements()
        {
            // Returns the dictionary's live value view. It reflects later loads, and enumerating
            // it while a load adds items throws.
            return Items.Values;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            // Hands LoadFromString to the file loader as the callback that receives the file text.
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        /// <summary>
        /// Items is not cleared here, so a second load keeps earlier rows, and AddItem skips rows
        /// whose ID already exists.
        /// </summary>
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Starts at 1 to skip the header row.
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                // A short row or an unparsable cell throws, and the empty catch silently drops
                // just that row.
                try
                {
                    // k walks the columns in initializer order, which fixes the twelve-column
                    // layout: ID first, FactorCount last.
                    int k = 0;
                    AddItem(
                        new AchievementInfo()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),//ID 成就任务ID ,
                            Type = Byte.Parse(SplitResult[i][k++]),//c2 成就类型 ,
                            Level = Byte.Parse(SplitResult[i][k++]),//c3 成就阶数 ,
                            FactorType = Byte.Parse(SplitResult[i][k++]),//c4 达成因子类型 ,
                            FactorValue1 = UInt16.Parse(SplitResult[i][k++]),//c5 因子值1 ,
                            FactorValue2 = UInt16.Parse(SplitResult[i][k++]),//c6 因子值2 ,
                            AwardType = Byte.Parse(SplitResult[i][k++]),//c7 奖励类型 ,
                            AwardValue = int.Parse(SplitResult[i][k++]),//c8 奖励值 ,
                            Score = UInt16.Parse(SplitResult[i][k++]),//c9 积分值 ,
                            Title = Byte.Parse(SplitResult[i][k++]),//c10 称号ID ,
                            IconID = UInt16.Parse(SplitResult[i][k++]),//c11 图标 ,
                            FactorCount = Byte.Parse(SplitResult[i][k++]),
                        });
                }
                catch
                { }
            }
        }
        #endregion
    }
    #endregion
    #region DataBase Achievement Description Class
    /// <summary>
    /// Achievement name and description text keyed by the same ID, loaded separately from the
    /// achievement table.
    /// </summary>
    public static class DesAchievement
    {
        /// <summary>
        /// 成就描述列表 key = 成就描述ID
        /// </summary>
        static Dictionary<UInt16, AchievementDes> AchieveDesItems = new Dictionary<ushort, AchievementDes>();
        /// <summary>
        /// A duplicate ID returns false and keeps the first entry.
        /// </summary>
        public static bool AddItem(AchievementDes item)
        {
            if (!AchieveDesItems.ContainsKey(item.ID))
            {
                AchieveDesItems.Add(item.ID, item);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 通过 成就描述ID 查找 成就描述对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AchievementDes FindDesItem(UInt16 id)
        {
            AchievementDes ret = null;
            // Returns null for an unknown ID.
            AchieveDesItems.TryGetValue(id, out ret);
            return ret;
        }

        /// <summary>
        /// 通过成就ID返回成就描述描述
        /// </summary>
        /// <param name="AchieveID"></param>
        /// <returns></returns>
        public static string FindAchieveDesByID(UInt16 AchieveID)
        {
            // Scans all values for a matching ID, the same result a keyed lookup gives. An unknown
            // ID yields string.Empty, not null.
            foreach (AchievementDes tyDes in AchieveDesItems.Values)
            {
                if (null != tyDes)
                {
                    if (tyDes.ID == AchieveID)
                    {
                        return tyDes.Text;
                    }
                }
            }
            return System.String.Empty;
        }
        /// <summary>
        /// 通过成就ID返回成就名称
        /// </summary>
        /// <param name="AchieveID"></param>
        /// <returns></returns>
        public static string FindAchieveNameByID(UInt16 AchieveID)
        {
            // Same scan as above but returns Name, with string.Empty on a miss.
            foreach (AchievementDes tyDes in AchieveDesItems.Values)
            {
                if (null != tyDes)
                {
                    if (tyDes.ID == AchieveID)
                    {
                        return tyDes.Name;
                    }
                }
            }
            return System.String.Empty;
        }

        /// <summary>
        /// 返回一个包含成就任务列表的只读集合
        /// </summary>
        /// <returns></returns>
        public static ICollection<AchievementDes> GetAllDesAchievements()
        {
            // Live view of the dictionary values, so it reflects any reload.
            return AchieveDesItems.Values;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            // Unlike DBAchievements, this uses the by-path loader entry.
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Cleared first, so a reload replaces all descriptions rather than merging.
            AchieveDesItems.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    // Columns are ID, Text, Name in that order; a row missing any throws and is
                    // skipped.
                    int k = 0;
                    AddItem(
                        new AchievementDes()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),//成就ID   c1
                            Text = SplitResult[i][k++],//成就描述 c2
                            Name = SplitResult[i][k++],//成就名称 c3
                        });
                }
                catch
                { }
            }
        }
        #endregion
    }
}
