/*
 * TyRole holds one row of the role table along with the asset paths derived from it. RoleList
 * fills a dictionary keyed by ID from CSV text, which PrepareLoadFromFile hands to FileLoader, and
 * answers lookups. For an unknown ID, or before any load, the lookups return 0, null or an empty
 * string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace Game
{
    /// <summary>角色信息 (tb_roles.csv 的一行): 英雄皮肤 小兵 建筑 中立生物的模型与属性</summary>
    public class TyRole
    {
        public ushort ID;               //角色ID
        public ushort HeroID;           //所属英雄 (非英雄为0)
        public ushort SkinID;           //皮肤序号 (特效索引)
        public ushort FaceID;           //头像ID
        public byte Type;               //对象类型 3 4 7 8为塔
        public byte ActorType;          //角色类型 3:中立生物
        public byte ShowType;           //小地图显示类型
        public string Model;            //模型预制件名
        public string ModelAsset;       //模型资源名
        public string EffectAsset;      //特效资源名
        public string SkillAtlas;       //技能图标预制件名
        public float Radius;            //体型半径
        public float Height;            //高度
        public int VisibleRange;        //视野 (格)
        public ushort AttackEffect1;    //攻击1特效组
        public ushort AttackEffect2;    //攻击2特效组
        public int SelectedVoice;       //选中语音ID
        public int AudioPackedID;       //音频分组
        /// <summary>
        /// There are always four slots. GetRoleSkills returns this same array, so a caller that
        /// writes into it changes the table entry.
        /// </summary>
        public ushort[] Skills = new ushort[4];   //技能

        public string ModelAssetPath
        {
            get
            {
                // The "ActorResource/" prefix is added, so "hero01" gives "ActorResource/hero01",
                // and an empty ModelAsset gives an empty path.
                if (!string.IsNullOrEmpty(ModelAsset))
                {
                    return "ActorResource/" + ModelAsset;
                }
                return string.Empty;
            }
        }

        public string SkillAtlasAsset
        {
            get
            {
                if (!string.IsNullOrEmpty(SkillAtlas))
                {
                    return "ActorResource/" + SkillAtlas;
                }
                return string.Empty;
            }
        }

        public string SelectedVoiceAsset
        {
            get { return AudioManager.GetAudioPath(SelectedVoice); }
        }

        /// <summary>模型与特效的全部资源路径</summary>
        public List<string> AllAssetPath
        {
            get
            {
                // A new list is built on every get, with the model path first and the effect path
                // second, each added only if it is set.
                List<string> PathList = new List<string>();
                if (!string.IsNullOrEmpty(ModelAsset))
                {
                    PathList.Add(ModelAssetPath);
                }
                if (!string.IsNullOrEmpty(EffectAsset))
                {
                    PathList.Add("ActorResource/" + EffectAsset);
                }
                return PathList;
            }
        }

        /// <summary>全部音频资源路径</summary>
        public List<string> AllAudio
        {
            get
            {
                // A packed ID of 0 or less gives a new, empty list.
                if (AudioPackedID > 0)
                {
                    return AudioManager.GetPackedPathList(AudioPackedID);
                }
                return new List<string>();
            }
        }
    }

    /// <summary>角色表</summary>
    public static class RoleList
    {
        private static Dictionary<ushort, TyRole> Roles = new Dictionary<ushort, TyRole>();

        public static TyRole FindRole(ushort RoleID)
        {
            TyRole Role = null;
            Roles.TryGetValue(RoleID, out Role);
            return Role;
        }

        public static ushort GetFaceID(ushort RoleID)
        {
            TyRole Role = FindRole(RoleID);
            return Role != null ? Role.FaceID : (ushort)0;
        }

        public static ushort[] GetRoleSkills(ushort RoleID)
        {
            TyRole Role = FindRole(RoleID);
            return Role != null ? Role.Skills : null;
        }

        /// <summary>
        /// This returns the raw SkillAtlas name, not the prefixed path from SkillAtlasAsset.
        /// </summary>
        public static string GetSkillPrefabName(ushort RoleID)
        {
            TyRole Role = FindRole(RoleID);
            return Role != null ? Role.SkillAtlas : string.Empty;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        // 行: ID,HeroID,SkinID,FaceID,Type,ActorType,ShowType,Model,ModelAsset,EffectAsset,SkillAtlas,Radius,Height,VisibleRange,
        //     AttackEffect1,AttackEffect2,SelectedVoice,AudioPackedID,Skill1,Skill2,Skill3,Skill4
        public static void LoadFromString(string Src)
        {
            string[][] TextArray = CSVUtil.SplitCSV(Src);
            // Clearing first makes each load replace the whole table; rows that fail to parse are
            // simply missing afterwards.
            Roles.Clear();
            // The loop starts at 1 to skip the header row.
            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    string[] Line = TextArray[i];
                    // k walks the 22 columns in the order listed above; a shorter row throws and
                    // is skipped.
                    int k = 0;
                    TyRole Role = new TyRole();
                    Role.ID = ushort.Parse(Line[k++]);
                    Role.HeroID = ushort.Parse(Line[k++]);
                    Role.SkinID = ushort.Parse(Line[k++]);
                    Role.FaceID = ushort.Parse(Line[k++]);
                    Role.Type = byte.Parse(Line[k++]);
                    Role.ActorType = byte.Parse(Line[k++]);
                    Role.ShowType = byte.Parse(Line[k++]);
                    Role.Model = Line[k++];
                    Role.ModelAsset = Line[k++];
                    Role.EffectAsset = Line[k++];
                    Role.SkillAtlas = Line[k++];
                    Role.Radius = float.Parse(Line[k++]);
                    Role.Height = float.Parse(Line[k++]);
                    Role.VisibleRange = int.Parse(Line[k++]);
                    Role.AttackEffect1 = ushort.Parse(Line[k++]);
                    Role.AttackEffect2 = ushort.Parse(Line[k++]);
                    Role.SelectedVoice = int.Parse(Line[k++]);
                    Role.AudioPackedID = int.Parse(Line[k++]);
                    // The four skill columns follow AudioPackedID as columns 19 to 22.
                    for (int j = 0; j < 4; j++)
                    {
                        Role.Skills[j] = ushort.Parse(Line[k++]);
                    }
                    // The first row with a given ID wins, and later duplicates only log a warning.
                    if (!Roles.ContainsKey(Role.ID))
                    {
                        Roles.Add(Role.ID, Role);
                    }
                    else
                    {
                        Debug.LogWarning("Role is exists. ID:" + Role.ID);
                    }
                }
                catch
                {
                    // The logged number is i + 1 over the split rows, so i = 1 logs 2; because
                    // blank lines are dropped, it can differ from the line number in the file.
                    Debug.LogError("Load Role Error! At Line:" + (i + 1).ToString());
                }
            }
        }
    }
}
