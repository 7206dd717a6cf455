/*
 * Holds the game's shared numeric codes: achievement factor and value kinds, equipment, item
 * class, ability and value kinds, client states and guild shop results, plus plain structs for bag
 * items and magic stones. GameConst packs magic effects and target kinds as bit flags in a ushort,
 * so several can sit in one word, and its composite masks are ORs of those bits. ItemAbility
 * brackets its members with start and end markers that reuse the first and last real values. Only
 * constants and field layouts are defined here, with no methods.
 */
namespace Game
{
	/// <summary>
	/// 成就系统 因子类型
	/// 这些值，会在协议内使用
	/// 此处只能添加，不能修改和删除
	/// 修改，会影响到存储的值
	/// 删除，会导致无引用的存储字段，浪费空间
	/// </summary>
static class AchievementFactorType
{
	//获取人物等级
	public const byte FACTOR_TYPE_MATCHING_PVE = 0x02;

	//获取玩家最高赛点
	public const byte FACTOR_TYPE_MATCHING_PVP = 0x03;

	
	//好友数
	public const byte FACTOR_TYPE_FRIEND_COUNT = 0x0B;

		//角符使用次数
	public const byte FACTOR_TYPE_HORN_COUNT = 0x0C;


		//玩家等级
	public const byte FACTOR_TYPE_PLAYER_LEVEL = 0x1F;
		//战力值
	public const byte FACTOR_TYPE_FIGHTING_SCORE = 0x20;
		//总战杀敌数
	public const byte FACTOR_TYPE_ALL_KILLER = 0x21;
		//助攻总数
	public const byte FACTOR_TYPE_ALL_ASSIST = 0x22;
		//剿匪总数
	public const byte FACTOR_TYPE_ALL_KILL_MONSTER = 0x23;
		
		//武将数
	public const byte FACTOR_TYPE_HERO_COUNT = 0x29;
	public const byte FACTOR_TYPE_SKIN_COUNT = 0x2A;
		//充值
	public const byte FACTOR_TYPE_ONCE_PAY = 0x2B;
	/// <summary>
	/// The byte type caps factor codes at 0xFF; the highest used is 0x2C, and gaps such as
	/// 0x04–0x0A are free for additions.
	/// </summary>
	public const byte FACTOR_TYPE_TOTAL_PAY = 0x2C;
}

	/// <summary>
	/// Values are int-backed and run 0x01–0x07 without gaps, separate from the byte codes in
	/// AchievementFactorType.
	/// </summary>
	public enum AchievementValueType
{
	ACHIEVEMENT_MATCHING_PVE_3v3 = 0x01,
	ACHIEVEMENT_MATCHING_PVE_5v5 = 0x02,
	ACHIEVEMENT_MATCHING_PVP_3v3 = 0x03,	
	ACHIEVEMENT_MATCHING_PVP_5v5 = 0x04,

	ACHIEVEMENT_USE_HORN_COUNT = 0x05,
		/// <summary>
		/// 战力
		/// </summary>
	ACHIEVEMENT_FIGHTING_SCORE=0x06,
		/// <summary>
		/// 充值
		/// </summary>
	ACHIEVEMENT_PAYMENT_TOTAL=0x07
}
    //背包物品
	/// <summary>
	/// 接受的数据结构体
	/// </summary>
	public struct DBagItem
	{
		/// <summary>
		/// Count is a byte, so one entry holds 0–255.
		/// </summary>
		public uint MakeID;
		public ushort ItemID;
		public byte Count;
	}

    public struct DMagicSlate
    {
        /// <summary>
        /// Stone is an array, so default(DMagicSlate) leaves it and Label null, and copying the
        /// struct copies the array reference, not the bytes.
        /// </summary>
        public byte[] Stone;
        public string Label;
    }

    public struct DMagicStoneItem
    {
        public byte StoneID;
        public byte Count;
    }

	/// <summary>
	/// 装备类型
	/// </summary>
	public enum EquipmentType
	{
		/// <summary>
		/// no
		/// </summary>
		EQUIPMENT_TYPE_NONE		= 0,
		
		/// <summary>
		/// 物攻武器
		/// </summary>
		EQUIPMENT_TYPE_WEAPONA  =1,
		
		/// <summary>
		/// 法攻武器
		/// </summary>
		EQUIPMENT_TYPE_WEAPONM = 2,
		
		/// <summary>
		/// 铠甲
		/// </summary>
		EQUIPMENT_TYPE_ARMOUR  = 3,
		
		/// <summary>
		/// 头盔
		/// </summary>
		EQUIPMENT_TYPE_HELMET  = 4,
		
		/// <summary>
		/// 手套
		/// </summary>
		EQUIPMENT_TYPE_GLOVE   = 5,
		
		/// <summary>
		///首饰
		/// </summary>
		EQUIPMENT_TYPE_JEWELRY = 6,
		
		/// <summary>
		/// 靴子
		/// </summary>
		EQUIPMENT_TYPE_BOOT    = 7,
		
		/// <summary>
		/// other
		/// </summary>
		EQUIPMENT_TYPE_OTHER   = 8
	}

/// <summary>
/// Effect flags take bits 0–11 of a ushort, and each CANNOT mask is an OR of them, so ANDing an
/// effect word with a mask gives nonzero when any listed effect is set. The masks differ: moving
/// leaves out SILENT and DONT_ATTACK, control also leaves out BIND, being targeted adds DONT_ATTACK
/// but leaves out BIND and SILENT, and spelling adds SILENT but leaves out BIND and DONT_ATTACK.
/// Target flags use bits 0–5, for example FRIEND_ALL 57 = 1+8+16+32, ENEMY_ALL 62 = 2+4+8+16+32
/// (which includes NEUTRAL), ENEMYHEROANDNEUTRAL 14 = 2+4+8.
/// </summary>
public static class GameConst
{
    //////////////////////魔法效果状态////////////////////////

    //无效果
    public const ushort MAGIC_EFFECT_NONE = 0;

    //眩晕
    public const ushort MAGIC_EFFECT_STUN = 1 << 0;

    //定身
    public const ushort MAGIC_EFFECT_BIND = 1 << 1;

    //沉默
    public const ushort MAGIC_EFFECT_SILENT = 1 << 2;

    //睡眠
    public const ushort MAGIC_EFFECT_SLEEP = 1 << 3;

    //混乱
    public const ushort MAGIC_EFFECT_CHAOS = 1 << 4;

    //击飞
    public const ushort MAGIC_EFFECT_HIT_FLY = 1 << 5;

    //击退
    public const ushort MAGIC_EFFECT_BEAT_BACK = 1 << 6;

    //抓取
    public const ushort MAGIC_EFFECT_GRAB = 1 << 7;

    //嘲讽
    public const ushort MAGIC_EFFECT_TAUNT = 1 << 8;

    //引诱
    public const ushort MAGIC_EFFECT_LURE = 1 << 9;

    //恐惧
    public const ushort MAGIC_EFFECT_FEAR = 1 << 10;

    //不可攻击
    public const ushort MAGIC_EFFECT_DONT_ATTACK = 1 << 11;

    //移动不能:11111111011
    public const ushort MAGICS_CANNOT_MOVED = MAGIC_EFFECT_STUN | MAGIC_EFFECT_BIND | 
        MAGIC_EFFECT_SLEEP | MAGIC_EFFECT_CHAOS | MAGIC_EFFECT_HIT_FLY | 
        MAGIC_EFFECT_BEAT_BACK | MAGIC_EFFECT_GRAB | MAGIC_EFFECT_TAUNT | MAGIC_EFFECT_LURE | MAGIC_EFFECT_FEAR;

    //操控不能:11111111001
    public const ushort MAGICS_CANNOT_CONTROLL = MAGIC_EFFECT_STUN | MAGIC_EFFECT_SLEEP | MAGIC_EFFECT_CHAOS
        | MAGIC_EFFECT_HIT_FLY | MAGIC_EFFECT_BEAT_BACK | MAGIC_EFFECT_GRAB | MAGIC_EFFECT_TAUNT | MAGIC_EFFECT_LURE | MAGIC_EFFECT_FEAR;

    //不能被索敌:111111111001
    public const ushort MAGICS_CANNOT_ATTACKED = (ushort)(MAGIC_EFFECT_STUN | MAGIC_EFFECT_SLEEP
        | MAGIC_EFFECT_CHAOS | MAGIC_EFFECT_HIT_FLY | MAGIC_EFFECT_BEAT_BACK | MAGIC_EFFECT_DONT_ATTACK
        | MAGIC_EFFECT_GRAB | MAGIC_EFFECT_TAUNT | MAGIC_EFFECT_LURE | MAGIC_EFFECT_FEAR);

    //施法不能:11111111101
    public const ushort MAGICS_CANNOT_SPELL = MAGIC_EFFECT_STUN | MAGIC_EFFECT_SILENT | MAGIC_EFFECT_SLEEP 
        | MAGIC_EFFECT_CHAOS | MAGIC_EFFECT_HIT_FLY | MAGIC_EFFECT_BEAT_BACK | MAGIC_EFFECT_GRAB
        | MAGIC_EFFECT_TAUNT | MAGIC_EFFECT_LURE | MAGIC_EFFECT_FEAR;

    //////////////////////魔法目标/////////////////////////////

    //无目标
    public const ushort TARGET_NONE = 0;

    //我方
    public const ushort TARGET_FRIEND = 1;

    //敌方
    public const ushort TARGET_ENEMY = 2;

    //中立
    public const ushort TARGET_NEUTRAL = 4;

    //英雄
    public const ushort TARGET_HERO = 8;

    //小兵
    public const ushort TARGET_SOLDIER = 16;

    //建筑
    public const ushort TARGET_BUILDING = 32;

    //目标全部
    public const ushort TARGET_ALL = 63;

    //我方所有
    public const ushort TARGET_FRIEND_ALL = 57;

    //我方无建筑
    public const ushort TARGET_FRIEND_NOBUILDING = 25;

    //我方英雄
    public const ushort TARGET_FRIEND_HERO = 9;

    //敌方所有
    public const ushort TARGET_ENEMY_ALL = 62;

    //敌方不含建筑
    public const ushort TARGET_ENEMY_NOBUILDING = 30;

    //敌方英雄及中立
    public const ushort TARGET_ENEMYHEROANDNEUTRAL = 14;

    //敌方英雄
    public const ushort TARGET_ENEMY_HERO = TARGET_ENEMY | TARGET_HERO;

}

	//客户端状态
	public enum GameState
	{
		GAME_NONE	= 0,
		GAME_UPDATE = 1,
		GAME_LOADING = 2,
		GAME_LOGIN   = 3,
		GAME_HALL    = 4,
		GAME_ROOM    = 5,
		GAME_WAIT    = 6,
		GAME_FIGHTING= 7,
		GAME_ENDGAME= 8,
		/// <summary>
		/// Shares value 7 with GAME_FIGHTING, so the two compare equal and a switch cannot hold
		/// separate case labels for both.
		/// </summary>
		GAME_LOADEND = GAME_FIGHTING
	}
	
	
	/// <summary>
	/// 公会商店的购买返回.
	/// </summary>
	public enum GuildHandleBack {
	
		/// <summary>
		/// Codes run contiguously from -9 to -1, and every member is negative.
		/// </summary>
		ERR_GUILD_SHOP_INVALID 		= -9,	//物品项无效.
		ERR_GUILD_SHOP_BUSY			= -8,	//正忙.
		ERR_GUILD_SHOP_ITEMBAG_FULL	= -7,	//背包满.
		ERR_GUILD_SHOP_NO_ITEM		= -6,	//商店无此物品.
		ERR_GUILD_SHOP_DUTY			= -5,	//职务不够.
		ERR_GUILD_SHOP_CONT_LOW		= -4,	//贡献度不够.
		ERR_GUILD_SHOP_EXCEPT		= -3,	//操作未成功.
		ERR_GUILD_SHOP_OVERFLOW		= -2,	//到达玩家购买上限.
		ERR_GUILD_SHOP_NOT_ENOUGH	= -1	//金钱不够.
	}
	
	
	//道具能力属性定义
	public enum ItemAbility
	{
		/// <summary>
		/// START equals MAX_HP and END equals DAMAGE_RATE, so a loop from START to END inclusive
		/// visits all 20 abilities; a new ability needs END moved onto it.
		/// </summary>
		ABILITY_START	= 1,

		ABILITY_MAX_HP	= 1,				//最大生命值
		ABILITY_MAX_MP	= 2,				//最大真气值
		ABILITY_ATTACK	= 3,				//物理攻击	
		ABILITY_MAGIC 	= 4,				//法力(魔法)攻击
		ABILITY_ATT_SPEED =5,				//攻击速度
		ABILITY_SKILL_CD= 6,				//技能冷却
		ABILITY_ATT_RANGE= 7,				//攻击范围
		ABILITY_SPEED 	 = 8,				//移动速度
		ABILITY_CRITICAL_RATE=9,			//暴击几率
		ABILITY_CRITICAL_POWER=10,			//暴击伤害
		ABILITY_DODGE_RATE	= 11,			//闪避几率
		ABILITY_ATTACK_TAKE_HP=12,			//物理吸血
		ABILITY_MAGIC_TAKE_HP=13,			//魔法吸血
		ABILITY_DEFENSE 	= 14,			//物理防御
		ABILITY_MAGIC_DEFENSE = 15,			//魔法防御
		ABILITY_INC_HP = 16,				//生命回复
		ABILITY_INC_MP = 17,				//真气回复
		ABILITY_VISION = 18,				//视野范围
		ABILITY_ADD_GOLD = 19,				//战时增加金币
		ABILITY_DAMAGE_RATE	= 20,			//伤害减免
		ABILITY_END		= 20
	}
	
	/// <summary>
	/// Values run 0–5, and NONE is 0, so default(ItemClass) is NONE.
	/// </summary>
	public enum ItemClass
	{
		ITEM_CLASS_NONE			= 0,

		ITEM_CLASS_EQUIPMENT	= 1,

		ITEM_CLASS_RECOVER		= 2,

		ITEM_CLASS_SPECIAL		= 3,

		ITEM_CLASS_MATERIAL		= 4,

		ITEM_CLASS_OTHER		= 5
	}

    /// <summary>
    /// 道具属性值类型
    /// </summary>
    public enum ItemValueType
	{
        /// <summary>
        /// No explicit values are set: NUMERICAL is 0 and the default, PERCENT is 1, and inserting
        /// a member before either would shift them.
        /// </summary>
        ITEM_VALUE_NUMERICAL,

        ITEM_VALUE_PERCENT
    }

}
