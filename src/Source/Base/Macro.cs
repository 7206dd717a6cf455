/*
 * Declares recovery value kinds, packed actor records in a current and an older layout with their
 * embedded fight stats, a UI resource list with a finish callback, UI scene load codes and chat
 * channel IDs. The three packed structs use Pack = 1, so their marshalled bytes follow field order
 * with no padding. The older actor record lacks only WeaponID, and that shifts every later field
 * one byte earlier.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Game
{
    public enum RecoverType{//补偿数值类型
        RECOVER_TYPE_NONE = 0,
        RECOVER_TYPE_HP = 1,
        RECOVER_TYPE_MP = 2,
        RECOVER_TYPE_EP = 3,
        RECOVER_TYPE_OTHER = 4,
    }

    /// <summary>
    /// The packed size is 53 bytes, 37 for the fields before FightAbility plus 16 for
    /// SFightAbility, with Gold at offset 9 and FightAbility at offset 37.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SActorData
    {
        public byte Level;

        public ushort Exp;

        public ushort MaxExp;

        public byte Camp;

        public byte HeroID;

        public byte SkinID;

        public byte WeaponID;

        public int Gold;

        public ushort Speed;

        public byte MapID;

        public short X;

        public short Y;

        public byte Direction;

        public ushort HP;

        public ushort MaxHP;

        public ushort MP;

        public ushort MaxMP;

        public ushort IncHP;

        public ushort IncMP;

        public ushort AttackSpeed;

        public ushort AttackRange;

        public SFightAbility FightAbility;
    }

    /// <summary>
    /// The packed size is 52 bytes. Without WeaponID, Gold sits at offset 8 and FightAbility at 36,
    /// so bytes in this layout fall out of line with SActorData after SkinID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SOldActorData			// 老数据结构
    {
        public byte Level;

        public ushort Exp;

        public ushort MaxExp;

        public byte Camp;

        public byte HeroID;

        public byte SkinID;

        public int Gold;

        public ushort Speed;

        public byte MapID;

        public short X;

        public short Y;

        public byte Direction;

        public ushort HP;

        public ushort MaxHP;

        public ushort MP;

        public ushort MaxMP;

        public ushort IncHP;

        public ushort IncMP;

        public ushort AttackSpeed;

        public ushort AttackRange;

        public SFightAbility FightAbility;
    }

    /// <summary>
    /// Packed into 16 bytes: four ushort stats, the two byte heal rates at offsets 8 and 9, then
    /// three ushorts. As bytes the heal rates top out at 255, which is 2.55% in the
    /// per-ten-thousand unit their summaries give.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SFightAbility
    {
        /// <summary>
        /// 普通攻击 
        /// </summary>
        public ushort Attack;

        /// <summary>
        /// 普通防御
        /// </summary>
        public ushort Defence;

        /// <summary>
        /// 技能攻击
        /// </summary>
        public ushort MagicAttack;

        /// <summary>
        /// 技能防御
        /// </summary>
        public ushort MagicDefence;

        /// <summary>
        /// 普通攻击回血万分比
        /// </summary>
        public byte AttackAddHP;

        /// <summary>
        /// 技能造成伤害回血万分比
        /// </summary>
        public byte MagicAddHP;

        /// <summary>
        /// 命中
        /// </summary>
        public ushort HitRate;

        /// <summary>
        /// 暴击
        /// </summary>
        public ushort CriticalRate;

        /// <summary>
        /// 暴击伤害
        /// </summary>
        public ushort CriticalPower;
    }

    public struct UIResourcesLoadInfo
    {
        public List<string> ResourceNames;
        public BeldeTo.NormalEvent OnFinished;
    }
	
    /// <summary>
    /// Values run from 1 to 24 and no member is 0, so an unset UISceneLoadType field holds 0, which
    /// matches no name.
    /// </summary>
    public enum UISceneLoadType
    {
        LoadHall = 1,
        LoadTopSort = 2,
        LoadFightEnd = 3,
        LoadRoom = 4,
        LoadHallFriendScreen = 5,
        LoadHallMailScreen = 6,
        LoadHallNewsScreen = 7,
        LoadHallStartScreen = 8,
        LoadHallShopScreen = 9,
        LoadLotteryScreen = 10,
        LoadHallOption = 11,
        LoadHallInformation = 12,
        LoadHallHeroModel = 13,
        LoadHallFactionScreen = 14,
        LoadHallVideoScreen = 15,
        LoadHallDayTask = 16,
        LoadHallAbility = 17,
        LoadHallGem = 18,
        LoadRewardScene = 19,
        LoadRankScene = 20,
        LoadHallChatScene = 21,
        LoadHallAchieve = 22,
        LoadHallBag = 23,
        LoadHallHero = 24,
    };

    /// <summary>
    /// 聊天渠道标识
    /// </summary>
    public static class TalkingChannel
    {
        /// <summary>
        /// These byte constants are copied into callers at compile time, so callers must be rebuilt
        /// after a change.
        /// </summary>
        public const byte Guild = 2;
        public const byte World = 4;
        
    }
}
