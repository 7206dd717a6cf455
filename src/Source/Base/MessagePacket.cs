/*
 * Defines the fixed binary layouts of network messages. Every struct begins with two ushort
 * fields, pktSize then pktType, which fill the first 4 bytes, and its payload follows. Sequential
 * layout with Pack = 1 makes the marshalled form follow declaration order with no padding, so a
 * struct's size is the plain sum of its fields and multi-byte fields can sit at odd offsets.
 * Several structs are pairs that differ by one field or only by field order, so each pair has
 * different offsets and the bytes must be read with the exact matching struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Game.MessagePacket
{
    /// <summary>
    /// A header plus 23 ushort stats, 50 bytes in all; every field is a ushort, so each one sits at
    /// an even offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktActorAbility
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort HP;
        public ushort MaxHP;
        public ushort MP;
        public ushort MaxMP;
        public ushort Attack;
        public ushort MagicAttack;
        public ushort Defense;
        public ushort MagicDefense;
        public ushort AttackSpeed;
        public ushort MoveSpeed;
        public ushort AttackAddHP;
        public ushort MagicAddHP;
        public ushort IncHP;
        public ushort IncMP;
        public ushort Critical;
        public ushort Dodge;
        public ushort AttackRange;
        public ushort SkillCool;
        public ushort SkillCoolP;
        public ushort IgnoreDef;
        public ushort IgnoreDefP;
        public ushort IgnoreMagDef;
        public ushort IgnoreMagDefP;
    }

    /// <summary>
    /// 17 bytes: the level byte at offset 4 puts exp at offset 5 and leaves the remaining ushorts
    /// at odd offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktActorLevelUp
    {
        public ushort pktSize;
        public ushort pktType;
        public byte level;
        public ushort exp;
        public ushort maxExp;
        public ushort hp;
        public ushort maxHP;
        public ushort mp;
        public ushort maxMP;
    }

    /// <summary>
    /// 60 bytes: objID at 4, the temp fields from 8 to 26, RoleID at 27, WeaponIndex at 29, Camp at
    /// 30, and targetID last at 56.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktActorShow
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int temp1;
        public int temp2;
        public int temp3;
        public int temp4;
        public byte temp5;
        public byte temp6;
        public byte temp7;
        public ushort RoleID;
        public byte WeaponIndex;
        public byte Camp;
        public short X;
        public short Y;
        public byte Direction;
        public ushort HP;
        public ushort maxHP;
        public ushort MP;
        public ushort maxMP;
        public ushort Speed;
        public ushort AttackSpeed;
        public ushort AttackRange;
        public byte Level;
        public byte Action;
        public short targetX;
        public short targetY;
        public int targetID;
    }

    /// <summary>
    /// 8 bytes: the 4-byte header, then targetID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktAttack
    {
        public ushort pktSize;
        public ushort pktType;
        public int targetID;
    }

    /// <summary>
    /// 7 bytes; Count is a byte, so one message carries at most 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktBuyItem
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort ItemID;
        public byte Count;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktByte
    {
        public ushort pktSize;
        public ushort pktType;
        public byte Byte;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktByte2
    {
        public ushort pktSize;
        public ushort pktType;
        public byte Byte1;
        public byte Byte2;
    }

    /// <summary>
    /// 7 bytes, with Word at offset 5; with default alignment it would be padded to offset 6 and
    /// the size would be 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktByteWord
    {
        public ushort pktSize;
        public ushort pktType;
        public byte Byte;
        public ushort Word;
    }

    /// <summary>
    /// 16 bytes: short X and Y at 4 and 6, targetID at 8 and GameTime at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktChaseTarget
    {
        public ushort pktSize;
        public ushort pktType;
        public short X;
        public short Y;
        public int targetID;
        public uint GameTime;
    }

    /// <summary>
    /// 17 bytes, with the trailing pktEffectCount byte at offset 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktCreateEffect
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort EffectID;
        public int ObjAID;
        public int ObjBID;
        public ushort WeaponID;
        public byte pktEffectCount;
    }

    /// <summary>
    /// 8 bytes: the header plus a uint at offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktDWord
    {
        public ushort pktSize;
        public ushort pktType;
        public uint DWord;
    }

    /// <summary>
    /// 9 bytes; the byte follows the uint at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktDWordByte
    {
        public ushort pktSize;
        public ushort pktType;
        public uint DWord;
        public byte Byte;
    }

    /// <summary>
    /// 57 bytes: the MapType byte at 4 puts the ten floats at 5 through 44 and the three ints at 45
    /// through 56.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktDeviceTest
    {
        public ushort pktSize;
        public ushort pktType;
        public byte MapType;
        public float LoginTime;
        public float HallTime;
        public float RoomTime;
        public float FightTime;
        public float MapTime;
        public float EndTime;
        public float RankTime;
        public float MinFPS;
        public float AverageFPS;
        public float MaxFPS;
        public int MinPing;
        public int AveragePing;
        public int MaxPing;
    }

    /// <summary>
    /// 21 bytes: the target position as shorts at 4 and 6, targetID at 8, the own position as
    /// floats at 12 and 16, and skillIndex at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktDoSkill
    {
        public ushort pktSize;
        public ushort pktType;
        public short targetX;
        public short targetY;
        public int targetID;
        public float X;
        public float Y;
        public byte skillIndex;
    }

    /// <summary>
    /// 17 bytes: ActorSeatID at 4, then six ushort equipment slots from 5 to 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktEquipments
    {
        public ushort pktSize;
        public ushort pktType;
        public byte ActorSeatID;
        public ushort Equipment1;
        public ushort Equipment2;
        public ushort Equipment3;
        public ushort Equipment4;
        public ushort Equipment5;
        public ushort Equipment6;
    }

    /// <summary>
    /// 13 bytes; ExtraValue sits at offset 7, between the three order and count bytes and the four
    /// assist bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktFightInfo
    {
        public ushort pktSize;
        public ushort pktType;
        public byte KillerOrder;
        public byte DeadOrder;
        public byte MultiKillCount;
        public ushort ExtraValue;
        public byte Assist1;
        public byte Assist2;
        public byte Assist3;
        public byte Assist4;
    }

    /// <summary>
    /// 11 bytes; SkinID at 6 leaves ObjID at offset 7.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktHitEffect
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort EffectID;
        public byte SkinID;
        public int ObjID;
    }

    /// <summary>
    /// 14 bytes: EffectID, then the start and end object IDs at 6 and 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktMagicBounce
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort EffectID;
        public int beginObjID;
        public int endObjID;
    }

    /// <summary>
    /// 28 bytes; Speed here is a signed short at offset 17, while the show packets use unsigned
    /// speed fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktMagicShow
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public ushort EffectID;
        public ushort WeaponID;
        public short X;
        public short Y;
        public byte Camp;
        public short Speed;
        public byte Action;
        public short targetX;
        public short targetY;
        public int targetID;
    }

    /// <summary>
    /// 7 bytes; mapX and mapY are bytes, so each coordinate ranges from 0 to 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktMapHint
    {
        public ushort pktSize;
        public ushort pktType;
        public byte hintType;
        public byte mapX;
        public byte mapY;
    }

    /// <summary>
    /// 16 bytes with positions as shorts, while PktObjectMove carries its coordinates as floats in
    /// 28 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktMove
    {
        public ushort pktSize;
        public ushort pktType;
        public short X;
        public short Y;
        public short targetX;
        public short targetY;
        public uint GameTime;
    }

    /// <summary>
    /// 20 bytes, with the same field types and order as PktObjectMoveAttack, so the two layouts
    /// match byte for byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjDoAttack
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int targetID;
        public float X;
        public float Y;
    }

    /// <summary>
    /// 10 bytes: the object ID at 4, then two byte values at 8 and 9.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObject2Byte
    {
        public ushort pktSize;
        public ushort pktType;
        public int ObjID;
        public byte Value1;
        public byte Value2;
    }

    /// <summary>
    /// 12 bytes: the object ID, then two ushorts at 8 and 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObject2Word
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public ushort word1;
        public ushort word2;
    }

    /// <summary>
    /// 12 bytes made of two ints; PktObjectChangeTarget has the same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectAttack
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int targetID;
    }

    /// <summary>
    /// 9 bytes: the object ID and one byte at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectByte
    {
        public ushort pktSize;
        public ushort pktType;
        public int ObjID;
        public byte Value;
    }

    /// <summary>
    /// 20 bytes: the object ID, a float position at 8 and 12, and targetID at 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectCatchTarget
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public float X;
        public float Y;
        public int targetID;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectChangeTarget
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int targetID;
    }

    /// <summary>
    /// 24 bytes: the PktObjectCatchTarget layout plus a trailing uint GameTime at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectChaseTarget
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public float X;
        public float Y;
        public int targetID;
        public uint GameTime;
    }

    /// <summary>
    /// 11 bytes; the single damageTypeAndHitState byte at 8 leaves damage at offset 9.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectDamage
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public byte damageTypeAndHitState;
        public ushort damage;
    }

    /// <summary>
    /// 18 bytes with skillID at offset 8, before the target fields. PktObjectDoSkill has the same
    /// fields and size but puts skillID last at 16, so reading one as the other scrambles every
    /// field after objID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectDoReadySkill
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public ushort skillID;
        public short targetX;
        public short targetY;
        public int targetID;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectDoSkill
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public short targetX;
        public short targetY;
        public int targetID;
        public ushort skillID;
    }

    /// <summary>
    /// 12 bytes: the object ID and a signed int value at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectInt
    {
        public ushort pktSize;
        public ushort pktType;
        public int ObjID;
        public int Value;
    }

    /// <summary>
    /// 13 bytes; the Level byte at 8 puts MaxHP at 9 and MaxMP at 11.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectLevelUp
    {
        public ushort pktSize;
        public ushort pktType;
        public int ObjID;
        public byte Level;
        public ushort MaxHP;
        public ushort MaxMP;
    }

    /// <summary>
    /// 16 bytes ordered MaxHP, HP, MaxMP, MP, so each maximum comes before its current value, the
    /// reverse of PktActorLevelUp.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectMaxHealth
    {
        public ushort pktSize;
        public ushort pktType;
        public int ObjID;
        public ushort MaxHP;
        public ushort HP;
        public ushort MaxMP;
        public ushort MP;
    }

    /// <summary>
    /// 28 bytes: the object ID, four float coordinates from 8 to 23, and GameTime at 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectMove
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public float X;
        public float Y;
        public float targetX;
        public float targetY;
        public uint GameTime;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectMoveAttack
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int targetID;
        public float X;
        public float Y;
    }

    /// <summary>
    /// 8 bytes: only the header and the object ID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectNotify
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
    }

    /// <summary>
    /// 16 bytes: the object ID, then float X and Y.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectPos
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public float X;
        public float Y;
    }

    /// <summary>
    /// 40 bytes; unlike PktActorShow, Speed, AttackSpeed and AttackRange are single bytes here, at
    /// offsets 26 to 28, so each tops out at 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectShow
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public byte objType;
        public ushort ID;
        public byte WeaponIndex;
        public byte Camp;
        public short X;
        public short Y;
        public byte Direction;
        public ushort HP;
        public ushort maxHP;
        public ushort MP;
        public ushort maxMP;
        public byte Speed;
        public byte AttackSpeed;
        public byte AttackRange;
        public byte Action;
        public short targetX;
        public short targetY;
        public int targetID;
        public ushort DefaultRotationY;
    }

    /// <summary>
    /// 10 bytes: the object ID and a ushort at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktObjectWord
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public ushort word;
    }

    /// <summary>
    /// 59 bytes: the PktActorShow layout without WeaponIndex, so Camp moves to offset 29 and every
    /// later field sits one byte earlier.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktOldActorShow
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public int temp1;
        public int temp2;
        public int temp3;
        public int temp4;
        public byte temp5;
        public byte temp6;
        public byte temp7;
        public ushort RoleID;
        public byte Camp;
        public short X;
        public short Y;
        public byte Direction;
        public ushort HP;
        public ushort maxHP;
        public ushort MP;
        public ushort maxMP;
        public ushort Speed;
        public ushort AttackSpeed;
        public ushort AttackRange;
        public byte Level;
        public byte Action;
        public short targetX;
        public short targetY;
        public int targetID;
    }

    /// <summary>
    /// 39 bytes: the PktObjectShow layout without WeaponIndex, so each field from Camp at 11 onward
    /// sits one byte earlier.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktOldObjectShow
    {
        public ushort pktSize;
        public ushort pktType;
        public int objID;
        public byte objType;
        public ushort ID;
        public byte Camp;
        public short X;
        public short Y;
        public byte Direction;
        public ushort HP;
        public ushort maxHP;
        public ushort MP;
        public ushort maxMP;
        public byte Speed;
        public byte AttackSpeed;
        public byte AttackRange;
        public byte Action;
        public short targetX;
        public short targetY;
        public int targetID;
        public ushort DefaultRotationY;
    }

    /// <summary>
    /// 30 bytes; the six ushort gold parts run from 14 to 25 and copyGUID follows at offset 26.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktPlayerValues
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort addGold;
        public ushort addExp;
        public byte addKiller;
        public byte addAssist;
        public ushort addKillMonster;
        public byte addFightingScore;
        public byte mvpSeatID;
        public ushort goldBase;
        public ushort goldSystem;
        public ushort goldFirstWin;
        public ushort goldVIP;
        public ushort goldItemBuff;
        public ushort goldMonthCard;
        public uint copyGUID;
    }

    /// <summary>
    /// 33 bytes: the PktPlayerValues layout with level at 4 and exp at 5 put first, which shifts
    /// every later field by 3, so addGold starts at 7 and copyGUID at 29.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktPlayerValuesEx
    {
        public ushort pktSize;
        public ushort pktType;
        public byte level;
        public ushort exp;
        public ushort addGold;
        public ushort addExp;
        public byte addKiller;
        public byte addAssist;
        public ushort addKillMonster;
        public byte addFightingScore;
        public byte mvpSeatID;
        public ushort goldBase;
        public ushort goldSystem;
        public ushort goldFirstWin;
        public ushort goldVIP;
        public ushort goldItemBuff;
        public ushort goldMonthCard;
        public uint copyGUID;
    }

    /// <summary>
    /// 8 bytes: the header, then short X and Y.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktPos
    {
        public ushort pktSize;
        public ushort pktType;
        public short X;
        public short Y;
    }

    /// <summary>
    /// 5 bytes; the bag slot is a single byte index.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktSellItem
    {
        public ushort pktSize;
        public ushort pktType;
        public byte bagIndex;
    }

    /// <summary>
    /// 9 bytes: the Index byte at 4, SkillID at 5 and MaxCDTime at 7.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktSkillLevelUp
    {
        public ushort pktSize;
        public ushort pktType;
        public byte Index;
        public ushort SkillID;
        public ushort MaxCDTime;
    }

    /// <summary>
    /// 6 bytes: the header plus one ushort.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktWord
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort Word;
    }

    /// <summary>
    /// 8 bytes: the header plus two ushorts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PktWord2
    {
        public ushort pktSize;
        public ushort pktType;
        public ushort value1;
        public ushort value2;
    }
}
