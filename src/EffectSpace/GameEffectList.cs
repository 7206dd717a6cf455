/*
 * Holds the effect configuration tables parsed from CSV text. These are effect rows by ID, effect
 * groups as lists of effect IDs, and effect indexes that map a per-skin or per-weapon slot number
 * to a group ID. Each table has a lookup, and LoadFromFile/ReloadFromFile pass LoadFromString to
 * FileLoader; the reload also calls FileLoader.StartLoad. Every LoadFromString clears its table
 * first, skips the header row, logs and skips rows that fail to parse, and keeps the first row for
 * a duplicate ID. The group and index tables parse their rows with the shared ReadIDLists.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace EffectSpace
{
    /// <summary>特效信息 (tb_effects.csv 的一行)</summary>
    public class TEffect
    {
        public int ID;
        public string PrefabName;                   //高质量预制件
        public string LowPrefabName;                //低质量预制件
        public float CreateDelay;                   //创建延迟
        public float ActiveDelay;                   //激活延迟
        public float MoveDelay;                     //移动延迟
        public float RotationDelay;                 //旋转延迟
        public float DestroyDelay;                  //销毁延迟
        public float LifeTime;                      //生命周期 (小于等于0为不限)
        public bool AutoDestroy;                    //目标失效时自动销毁
        public bool CanClip;                        //镜头外不创建
        public EffectMoveType MoveType;
        public float MoveSpeed;
        public EffectRotationType RotationType;
        public EffectRotationUseType RotationUseType;
        public EffectRepeatType RepeatType;
        public EffectTargetInfo AInfo;              //目标A
        public EffectTargetInfo BInfo;              //目标B
        public int PrepareSEIndexID;                //准备音效
        public int StartSEIndexID;                  //开始音效
        public int EndSEIndexID;                    //结束音效
        public EffectSpecialType SpecialType;
        public string SpecialValue;
        public string SpecialValue2;
    }

    /// <summary>特效索引 (tb_effectIndex.csv 的一行): 按皮肤/武器特效序号取特效组</summary>
    public class TEffectIndex
    {
        public int ID;
        public List<int> Groups = new List<int>();

        /// <summary>取得序号对应的特效组 没有时用默认(第0个)</summary>
        public int GetGroupID(int Index)
        {
            // Example with Groups [101, 0, 105]: index 2 gives 105; index 1 falls back to 101
            // because its entry is not positive; index 7 also gives 101. An empty list gives 0,
            // and the fallback entry is returned even when it is 0 or negative itself.
            if (Index >= 0 && Index < Groups.Count && Groups[Index] > 0)
            {
                return Groups[Index];
            }
            if (Groups.Count > 0)
            {
                return Groups[0];
            }
            return 0;
        }
    }

    /// <summary>特效表</summary>
    public static class EffectInfoList
    {
        private static Dictionary<int, TEffect> Effects = new Dictionary<int, TEffect>();

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public static TEffect FindEffect(int ID)
        {
            TEffect Effect = null;
            Effects.TryGetValue(ID, out Effect);
            return Effect;
        }

        public static void LoadFromFile(string FileName)
        {
            // Only passes LoadFromString to FileLoader.PrepareLoadFile; unlike ReloadFromFile it
            // does not call FileLoader.StartLoad.
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void ReloadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
            FileLoader.StartLoad();
        }

        /// <summary>
        /// Reads six consecutive columns from k: target type, bone, offset type and the x, y, z
        /// offset. It leaves k just past them, so the caller goes on with the next column.
        /// </summary>
        private static EffectTargetInfo ReadTargetInfo(string[] Line, ref int k)
        {
            EffectTargetInfo Info = new EffectTargetInfo();
            Info.Type = (EffectTargetType)int.Parse(Line[k++]);
            Info.Bone = (ActorBoneType)int.Parse(Line[k++]);
            Info.OffsetType = (EffectOffsetType)int.Parse(Line[k++]);
            Info.Offset.x = float.Parse(Line[k++]);
            Info.Offset.y = float.Parse(Line[k++]);
            Info.Offset.z = float.Parse(Line[k++]);
            return Info;
        }

        // 行: ID,PrefabName,LowPrefabName,CreateDelay,ActiveDelay,MoveDelay,RotationDelay,DestroyDelay,LifeTime,AutoDestroy,CanClip,
        //     MoveType,MoveSpeed,RotationType,RotationUseType,RepeatType,
        //     A类型,A骨骼,A偏移类型,AX,AY,AZ,B类型,B骨骼,B偏移类型,BX,BY,BZ,
        //     PrepareSE,StartSE,EndSE,SpecialType,SpecialValue,SpecialValue2
        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            // Clearing first means a reload replaces the whole table, and rows that fail below are
            // simply absent afterwards.
            Effects.Clear();
            // Row 0 is the header and is never parsed.
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    int k = 0;
                    TEffect Effect = new TEffect();
                    Effect.ID = int.Parse(Line[k++]);
                    Effect.PrefabName = Line[k++];
                    Effect.LowPrefabName = Line[k++];
                    Effect.CreateDelay = float.Parse(Line[k++]);
                    Effect.ActiveDelay = float.Parse(Line[k++]);
                    Effect.MoveDelay = float.Parse(Line[k++]);
                    Effect.RotationDelay = float.Parse(Line[k++]);
                    Effect.DestroyDelay = float.Parse(Line[k++]);
                    Effect.LifeTime = float.Parse(Line[k++]);
                    // Flag columns are integers, and any nonzero value means true.
                    Effect.AutoDestroy = int.Parse(Line[k++]) != 0;
                    Effect.CanClip = int.Parse(Line[k++]) != 0;
                    Effect.MoveType = (EffectMoveType)int.Parse(Line[k++]);
                    Effect.MoveSpeed = float.Parse(Line[k++]);
                    Effect.RotationType = (EffectRotationType)int.Parse(Line[k++]);
                    Effect.RotationUseType = (EffectRotationUseType)int.Parse(Line[k++]);
                    Effect.RepeatType = (EffectRepeatType)int.Parse(Line[k++]);
                    // Counting from 1, columns 17 to 22 describe target A and columns 23 to 28
                    // describe target B.
                    Effect.AInfo = ReadTargetInfo(Line, ref k);
                    Effect.BInfo = ReadTargetInfo(Line, ref k);
                    Effect.PrepareSEIndexID = int.Parse(Line[k++]);
                    Effect.StartSEIndexID = int.Parse(Line[k++]);
                    Effect.EndSEIndexID = int.Parse(Line[k++]);
                    Effect.SpecialType = (EffectSpecialType)int.Parse(Line[k++]);
                    // The two special values are optional: a row of 32 columns gets empty strings
                    // for both, and a row of 33 columns fills only SpecialValue.
                    Effect.SpecialValue = k < Line.Length ? Line[k++] : string.Empty;
                    Effect.SpecialValue2 = k < Line.Length ? Line[k++] : string.Empty;
                    // A duplicate ID keeps the earlier row and logs a warning.
                    if (!Effects.ContainsKey(Effect.ID))
                    {
                        Effects.Add(Effect.ID, Effect);
                    }
                    else
                    {
                        Debug.LogWarning("Effect is exists. ID:" + Effect.ID);
                    }
                }
                catch
                {
                    Debug.LogError("Load Effect Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    /// <summary>特效组表 (tb_effectGroup.csv 行: ID,特效ID...)</summary>
    public static class EffectGroupList
    {
        private static Dictionary<int, TEffectGroup> Groups = new Dictionary<int, TEffectGroup>();

        /// <summary>
        /// Returns null for an unknown group ID.
        /// </summary>
        public static TEffectGroup Find(int ID)
        {
            TEffectGroup Group = null;
            Groups.TryGetValue(ID, out Group);
            return Group;
        }

        public static void LoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void ReloadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
            FileLoader.StartLoad();
        }

        public static void LoadFromString(string Src)
        {
            Groups.Clear();
            // Unlike the effect table, a duplicate group ID is dropped without a warning.
            ReadIDLists(Src, "EffectGroup", (ID, Values) =>
            {
                if (!Groups.ContainsKey(ID))
                {
                    TEffectGroup Group = new TEffectGroup();
                    Group.ID = ID;
                    Group.Effects.AddRange(Values);
                    Groups.Add(ID, Group);
                }
            });
        }

        // 读取"ID,值..."的行(值到空列为止), 特效索引表共用
        internal static void ReadIDLists(string Src, string TableName, System.Action<int, List<int>> Add)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    int ID = int.Parse(Line[0]);
                    List<int> Values = new List<int>();
                    // Values stop at the first empty column, so the row 12,3,,5 gives ID 12 the
                    // list [3]. A non-numeric value makes int.Parse throw, and the row is skipped.
                    for (int k = 1; k < Line.Length && !string.IsNullOrEmpty(Line[k]); k++)
                    {
                        Values.Add(int.Parse(Line[k]));
                    }
                    // Add runs only after the whole row has parsed, so a failing row never reaches
                    // a table.
                    Add(ID, Values);
                }
                catch
                {
                    Debug.LogError("Load " + TableName + " Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }

    /// <summary>特效索引表 (tb_effectIndex.csv 行: ID,序号0的特效组,序号1的特效组...)</summary>
    public static class EffectIndexList
    {
        private static Dictionary<int, TEffectIndex> Indexs = new Dictionary<int, TEffectIndex>();

        public static TEffectIndex Find(int ID)
        {
            TEffectIndex Index = null;
            Indexs.TryGetValue(ID, out Index);
            return Index;
        }

        public static void LoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void ReloadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
            FileLoader.StartLoad();
        }

        public static void LoadFromString(string Src)
        {
            Indexs.Clear();
            // Uses the group table's row reader; the values are group IDs in slot order, as read
            // by TEffectIndex.GetGroupID.
            EffectGroupList.ReadIDLists(Src, "EffectIndex", (ID, Values) =>
            {
                // A duplicate index ID keeps the first row silently.
                if (!Indexs.ContainsKey(ID))
                {
                    TEffectIndex Index = new TEffectIndex();
                    Index.ID = ID;
                    Index.Groups.AddRange(Values);
                    Indexs.Add(ID, Index);
                }
            });
        }
    }
}
