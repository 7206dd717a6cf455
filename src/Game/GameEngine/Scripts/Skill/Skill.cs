/*
 * Holds the skill data tables read from CSV text: per-skill parameters, summoner skills, numeric
 * skill descriptions and language-pack skill text, each in a private static dictionary behind a
 * static class. Each table is filled by its LoadFromString, which PrepareLoadFromFile hands to
 * FileLoader as the callback. The loader clears the table, skips the header row and parses each
 * later row cell by cell with a running index k. It logs a row that fails and drops it. Lookups
 * for an absent ID return null or a default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace Game
{
    /// <summary>技能信息 (tb_skills.csv 的一行)</summary>
    public class TySkill
    {
        /// <summary>释放方式 DoType 的取值 (0为被动技能)</summary>
        public static class DoSkillType
        {
            public const byte ReDo = 6;         //重回技能: 再次释放上一个技能
        }

        /// <summary>技能位移方式 MoveType 的取值</summary>
        public static class SkillMoveType
        {
            public const byte CantMove = 0;     //不能移动
            public const byte Block = 1;        //受阻挡修正
            public const byte LeapTo = 10;      //瞬移到目标点
        }

        public ushort SkillID;          //技能ID
        public byte SkillIndex;         //技能序号 (角色的第几个技能)
        public ushort IocnID;           //图标ID
        public byte DoType;             //释放方式 0:被动
        public byte RangeType;          //范围类型
        public ushort TargetType;       //目标类型 位: 1友方 2敌方 4中立 8英雄 16小兵 32建筑
        public float DoRange;           //施法距离
        public float Radius;            //作用半径
        public byte MoveType;           //位移方式
        public float MoveDelay;         //位移延迟
        public float MoveTime;          //位移时间
        public bool LookatTarget;       //是否面向目标
        public float ReadyTime;         //吟唱时间
        public float KeepTime;          //持续时间
        public float ActionLength;      //动作时间
        public string Action1;          //吟唱动作
        public string Action2;          //释放动作
        public int AudioIndex;          //释放音效索引
        public int ReadyAudioIndex;     //吟唱音效索引
        public byte SpecialType;        //特殊类型
        public float SpecialValue;      //特殊值
        public int ReadyEffect;         //吟唱特效组
        public int SkillEffect;         //释放特效组
        public int BuffEffect;          //作用(buff)特效组
    }

    /// <summary>技能表</summary>
    public static class SkillList
    {
        /// <summary>
        /// Keyed by SkillID, with one TySkill per ID: the first row read for that ID, unless
        /// ModifySkill replaces it later.
        /// </summary>
        private static Dictionary<ushort, TySkill> Skills = new Dictionary<ushort, TySkill>();

        /// <summary>
        /// Returns the table's own object, or null when no row with this ID was loaded. Callers
        /// share that object, so a change to it shows up in every later lookup.
        /// </summary>
        public static TySkill FindSkill(ushort SkillID)
        {
            TySkill Skill = null;
            Skills.TryGetValue(SkillID, out Skill);
            return Skill;
        }

        /// <summary>用修改后的技能信息替换表中的同ID技能</summary>
        public static void ModifySkill(TySkill Skill)
        {
            // The indexer inserts a new ID and overwrites an existing one, so unlike loading this
            // never warns on a duplicate. The entry lasts until the next LoadFromString clears the
            // table.
            Skills[Skill.SkillID] = Skill;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            // Hands LoadFromString to FileLoader as the callback for the named file. The table
            // stays as it was until that callback runs with the text.
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            // Row 0 of the split result is the header, which the loop skips by starting at 1.
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            // Clearing first makes a reload replace the whole table instead of merging into it.
            // Entries set through ModifySkill are lost as well.
            Skills.Clear();
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    // k is the running column index and each field takes the next cell. The 24
                    // columns must therefore appear in exactly this order.
                    int k = 0;
                    TySkill Skill = new TySkill();
                    Skill.SkillID = ushort.Parse(Line[k++]);
                    Skill.SkillIndex = byte.Parse(Line[k++]);
                    Skill.IocnID = ushort.Parse(Line[k++]);
                    Skill.DoType = byte.Parse(Line[k++]);
                    Skill.RangeType = byte.Parse(Line[k++]);
                    Skill.TargetType = ushort.Parse(Line[k++]);
                    Skill.DoRange = float.Parse(Line[k++]);
                    Skill.Radius = float.Parse(Line[k++]);
                    Skill.MoveType = byte.Parse(Line[k++]);
                    Skill.MoveDelay = float.Parse(Line[k++]);
                    Skill.MoveTime = float.Parse(Line[k++]);
                    // Any nonzero integer counts as true, e.g. "1" or "2". Text such as "true"
                    // fails int.Parse and drops the whole row.
                    Skill.LookatTarget = int.Parse(Line[k++]) != 0;
                    Skill.ReadyTime = float.Parse(Line[k++]);
                    Skill.KeepTime = float.Parse(Line[k++]);
                    Skill.ActionLength = float.Parse(Line[k++]);
                    // The two action names are raw cell text with no parsing, so an empty cell
                    // gives an empty string.
                    Skill.Action1 = Line[k++];
                    Skill.Action2 = Line[k++];
                    Skill.AudioIndex = int.Parse(Line[k++]);
                    Skill.ReadyAudioIndex = int.Parse(Line[k++]);
                    Skill.SpecialType = byte.Parse(Line[k++]);
                    Skill.SpecialValue = float.Parse(Line[k++]);
                    Skill.ReadyEffect = int.Parse(Line[k++]);
                    Skill.SkillEffect = int.Parse(Line[k++]);
                    Skill.BuffEffect = int.Parse(Line[k++]);
                    // On a repeated SkillID the first row wins, and the later row only produces a
                    // warning.
                    if (!Skills.ContainsKey(Skill.SkillID))
                    {
                        Skills.Add(Skill.SkillID, Skill);
                    }
                    else
                    {
                        Debug.LogWarning("Skill is exists. ID:" + Skill.SkillID);
                    }
                }
                catch
                {
                    Debug.LogError("Load Skill Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    /// <summary>召唤师技能 (tb_SummonSkill.csv 的一行)</summary>
    public class TySummonSkill
    {
        public int Index;               //序号 (房间中选择时发送)
        public ushort SkillID;          //技能ID
        public byte LevelLimit;         //需要的玩家等级
    }

    /// <summary>召唤师技能表</summary>
    public static class SummonSkills
    {
        /// <summary>
        /// Keyed by Index, not by SkillID, so two rows may name the same SkillID.
        /// </summary>
        private static Dictionary<int, TySummonSkill> Items = new Dictionary<int, TySummonSkill>();

        public static ICollection<TySummonSkill> GetSummonSkills()
        {
            // Returns the dictionary's live value view, not a copy, so it reflects a later reload.
            // Its order is not guaranteed to follow the file.
            return Items.Values;
        }

        /// <summary>按序号取得召唤师技能的图标 (图标ID即技能ID)</summary>
        public static ushort GetSummonSkillIconID(int Index)
        {
            TySummonSkill Item = null;
            if (Items.TryGetValue(Index, out Item))
            {
                return Item.SkillID;
            }
            // Returns 0 when no summoner skill has this Index.
            return 0;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            // Cleared before parsing, so a reload replaces the table.
            Items.Clear();
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    int k = 0;
                    TySummonSkill Item = new TySummonSkill();
                    Item.Index = int.Parse(TextArray[i][k++]);
                    Item.SkillID = ushort.Parse(TextArray[i][k++]);
                    Item.LevelLimit = byte.Parse(TextArray[i][k++]);
                    // A repeated Index keeps the first row and drops the later one without a
                    // warning.
                    if (!Items.ContainsKey(Item.Index))
                    {
                        Items.Add(Item.Index, Item);
                    }
                }
                catch
                {
                    Debug.LogError("Load SummonSkill Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    /// <summary>技能数值描述 (tb_skill_describe.csv 的一行)</summary>
    public class SkillDecribe
    {
        public ushort SkillID;                  //技能ID (1级)
        public byte SkillLevel;                 //最高等级
        public SkillExpendInfo ExpendInfo;      //消耗
        public int DoRange;                     //施法距离 (1/100)
        public int CDTime;                      //冷却时间 (1/10秒)
        /// <summary>
        /// Its length equals the count read from the row, padded with empty strings when the row is
        /// short.
        /// </summary>
        public string[] SkillDataName;          //数值名与数值 成对
        public string[] NumString;              //描述中的数值与加成类型 成对
    }

    /// <summary>技能数值描述表</summary>
    public static class SkillDescribeList
    {
        /// <summary>
        /// Keyed by SkillID, and the first row for each ID is kept.
        /// </summary>
        private static Dictionary<ushort, SkillDecribe> Items = new Dictionary<ushort, SkillDecribe>();

        public static SkillDecribe FindDescribe(ushort SkillID)
        {
            SkillDecribe Item = null;
            Items.TryGetValue(SkillID, out Item);
            return Item;
        }

        public static SkillExpendInfo GetExpend(ushort SkillID)
        {
            SkillDecribe Item = FindDescribe(SkillID);
            if (Item != null)
            {
                return Item.ExpendInfo;
            }
            // An unknown ID yields a freshly constructed SkillExpendInfo instead of an error.
            return new SkillExpendInfo();
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        // 从第k列起读取Count个字符串(行不够时为空串)
        internal static string[] ReadColumns(string[] Line, ref int k, int Count)
        {
            // Always returns exactly Count strings, and cells past the end of the row become empty
            // strings. E.g. a Line of 12 cells with k = 10 and Count = 4 gives Line[10], Line[11],
            // "", "" and leaves k at 12. A negative Count throws, and the loaders' catch then
            // drops the row.
            string[] Columns = new string[Count];
            for (int j = 0; j < Count; j++)
            {
                // k advances only for cells actually read, so after a short row it stops at
                // Line.Length.
                Columns[j] = k < Line.Length ? Line[k++] : string.Empty;
            }
            return Columns;
        }

        // 行: ID,最高等级,消耗类型1,消耗值1,消耗类型2,消耗值2,施法距离,冷却,数值名/值个数,描述数值个数,数值名/值...,描述数值...
        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            Items.Clear();
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    int k = 0;
                    SkillDecribe Item = new SkillDecribe();
                    Item.SkillID = ushort.Parse(Line[k++]);
                    Item.SkillLevel = byte.Parse(Line[k++]);
                    // The integer is cast to SkillExpendType with no range check, so a number
                    // without a named member still loads.
                    Item.ExpendInfo.ExpendType1 = (SkillExpendType)int.Parse(Line[k++]);
                    Item.ExpendInfo.ExpendValue1 = float.Parse(Line[k++]);
                    Item.ExpendInfo.ExpendType2 = (SkillExpendType)int.Parse(Line[k++]);
                    Item.ExpendInfo.ExpendValue2 = float.Parse(Line[k++]);
                    Item.DoRange = int.Parse(Line[k++]);
                    Item.CDTime = int.Parse(Line[k++]);
                    // Both counts come before either block, so the blocks are read back to back.
                    // With DataCount 4 and NumCount 2, the names and values take columns 10-13 and
                    // the description numbers take columns 14-15.
                    int DataCount = int.Parse(Line[k++]);
                    int NumCount = int.Parse(Line[k++]);
                    Item.SkillDataName = ReadColumns(Line, ref k, DataCount);
                    Item.NumString = ReadColumns(Line, ref k, NumCount);
                    // A repeated SkillID keeps the first row, with no warning.
                    if (!Items.ContainsKey(Item.SkillID))
                    {
                        Items.Add(Item.SkillID, Item);
                    }
                }
                catch
                {
                    Debug.LogError("Load SkillDescribe Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    /// <summary>技能文字描述 (语言包 tb_des_skill.csv 的一行)</summary>
    public class SkillDesInfo
    {
        public ushort SkillID;
        public string SkillName;            //技能名
        public string Describe;             //描述
        public string FormatDescribe;       //带{0}数值位的描述
        public string[] SkillDataName;      //数值名与数值 成对
        public string[] NumString;          //描述数值与加成类型 成对
    }

    /// <summary>技能文字描述表</summary>
    public static class SkillDesList
    {
        private static Dictionary<ushort, SkillDesInfo> Items = new Dictionary<ushort, SkillDesInfo>();

        public static SkillDesInfo FindDescribe(ushort SkillID)
        {
            SkillDesInfo Item = null;
            Items.TryGetValue(SkillID, out Item);
            return Item;
        }

        /// <summary>
        /// Gives an empty string, not null, for an unknown ID. GetDescribe and GetFormatDescribe
        /// behave the same way.
        /// </summary>
        public static string GetSkillName(ushort SkillID)
        {
            SkillDesInfo Item = FindDescribe(SkillID);
            return Item != null ? Item.SkillName : string.Empty;
        }

        public static string GetDescribe(ushort SkillID)
        {
            SkillDesInfo Item = FindDescribe(SkillID);
            return Item != null ? Item.Describe : string.Empty;
        }

        public static string GetFormatDescribe(ushort SkillID)
        {
            SkillDesInfo Item = FindDescribe(SkillID);
            return Item != null ? Item.FormatDescribe : string.Empty;
        }

        public static void PrepareLoadFromFile(string FilePath)
        {
            // Goes through PrepareLoadFileByPath, so the argument is a path rather than a file
            // name.
            FileLoader.PrepareLoadFileByPath(FilePath, LoadFromString);
        }

        // 行: ID,名称,描述,格式描述,数值名/值个数,描述数值个数,数值名/值...,描述数值...
        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            Items.Clear();
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    int k = 0;
                    SkillDesInfo Item = new SkillDesInfo();
                    Item.SkillID = ushort.Parse(Line[k++]);
                    Item.SkillName = Line[k++];
                    Item.Describe = Line[k++];
                    Item.FormatDescribe = Line[k++];
                    // After the four text columns the layout matches SkillDescribeList: both
                    // counts first, then the two blocks. The blocks are read with the shared
                    // ReadColumns, so short rows are padded with empty strings.
                    int DataCount = int.Parse(Line[k++]);
                    int NumCount = int.Parse(Line[k++]);
                    Item.SkillDataName = SkillDescribeList.ReadColumns(Line, ref k, DataCount);
                    Item.NumString = SkillDescribeList.ReadColumns(Line, ref k, NumCount);
                    if (!Items.ContainsKey(Item.SkillID))
                    {
                        Items.Add(Item.SkillID, Item);
                    }
                }
                catch
                {
                    Debug.LogError("Load SkillDes Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }
}
