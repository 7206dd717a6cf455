/*
 * Data classes shared by the game's UI code, mostly public fields that are filled and read
 * elsewhere. CDTime holds a cooldown's maximum and current time, and its direction byte chooses
 * the starting current value. UISkill creates a CDTime in its constructor, so its CD is set from
 * the start. Several classes allocate fixed-length arrays or lists in field initializers, so each
 * instance starts with its own storage. ThingsInfo orders items by class and then by ID, and reads
 * its purchase options from bits of Source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GUIGlobal
{
    public class CDTime
    {
        /// <summary>
        /// Zero makes the current time start at the maximum; any nonzero value makes it start at 0,
        /// as the two-argument constructor sets.
        /// </summary>
        public byte Direction = 0;
        public float MaxCDTime = 0;
        public float CurrCDTime = 0;

        /// <summary>
        /// All three fields are zero, so UISkill.CanSkillMoveOut sees MaxCDTime 0 for a skill that
        /// keeps this default.
        /// </summary>
        public CDTime()
        {
            this.Direction = 0;
            this.MaxCDTime = 0;
            this.CurrCDTime = 0;
        }

        /// <summary>
        /// Behaves like CDTime(0, maxCDTime) and starts full, so 5f gives MaxCDTime 5 and
        /// CurrCDTime 5.
        /// </summary>
        public CDTime(float maxCDTime)
        {
            this.Direction = 0;
            this.MaxCDTime = maxCDTime;
            this.CurrCDTime = maxCDTime;
        }

        public CDTime(byte direction,float maxCDTime)
        {
            this.Direction = direction;
            this.MaxCDTime = maxCDTime;
            // For example, CDTime(1, 8f) gives CurrCDTime 0, while CDTime(0, 8f) gives 8.
            if (this.Direction > 0)
            {
                this.CurrCDTime = 0;
            }
            else
            {
                this.CurrCDTime = maxCDTime;
            }
        }
    }
    public class GetItemBtnType
    {
        public string SpName;
        public string LabStr;
        /// <summary>
        /// Handler stored with the sprite name and label text for one button; it stays null until
        /// assigned.
        /// </summary>
        public OnNormalEvent onClick;
    }
    public class GetItemType
    {
        public UICache.HallItem Item;
        public int count;
    }

	public class LoadStateInfo
	{
        public int HeroID;
		public ushort FaceID;
		public string PlayerName;
		public PlayerLoadState LoadState;
		public byte LoadPoint;
		public int ArrayIndex;
        public byte TitleID;
        public string HeroName;
        public ushort SecondSkill1;
        public ushort SecondSkill2;
	}

	public class GameBaseInfo
	{
		public string GameCurEdition;
		public string GameNewEdition;
		public List<string> UpdateLog;
	}

	public class UIServer
	{
		public int ServerID;
		public string ServerName;
		public byte ServerType;   //1.新服,2.火爆,3.流畅
	}

	// 单个英雄属性
	public class HeroProperty
	{
		public int HeroID;
        public ushort HeroFaceID;
		public int ObjID;

        public string Name;   //显示的名称
        public string HeroName;  //真正的英雄名称
        
		public int Money;

		public int Level;
		public int HP;
		public int MaxHP;
		public int MP;
		public int MaxMP;
		public int Exp;
		public int MaxExp;

		public bool IsSameSide;
		public bool IsInView;
		public bool IsOnLine;
		public bool IsDie;
        public CDTime DieTime;

		public PlayerLoadState LoadState;
		public byte LoadPoint;
	}

	public class TyItem
	{
		public ushort ID;
		public string Name;
		public ushort IconID;
        public ushort sort;
		public byte ItemClass;
		public byte ItemType;
		public byte Level;
		public int Price;
        /// <summary>
        /// Every new item starts as not bought.
        /// </summary>
        public bool IsBuied = false;
        public int PerPrice;
        public int RecyclingPrice;

		public byte[] NType;   //Next Item Type
		public byte [] VType;   //Value Type (0.None,1.血量,2.魔量,3.物攻,4.法攻,5.物防,6.法防,7.攻速,
							   //8.移速,9.忽视护甲,10.CD,11.贯穿,12.生命恢复,13.魔量恢复,14.生命吸取,15.伤害效果,16.八方,17.三方
		public ushort [] V;
		public ushort [] NextItem;
		public string [] Describe;
	}

	// 双方玩家的整局战斗数据
	public class AllPlayersInfo
	{
		public int ObjID;
		public byte SeatID;
        public ushort HeroID;
        public ushort SkinID;
		public ushort WeaponID;	//武器ID
        public ushort FaceID;
		public string HeroName;
        public byte HeroLv;
        public byte Camp;
        public bool IsFriend;
        /// <summary>
        /// Each instance gets its own two six-element arrays, all zero at first, so Equips and
        /// EquipSort have the same six slots.
        /// </summary>
        public int[] Equips = new int[6];
		public ushort[] EquipSort = new ushort[6];
        public int Money;
		public int KillNum;
		public int DieNum;
        public int HelpAttack;
        public int KillSoldiers;
        public CDTime DieTime;
        public int RewardEXp;
        public int RewardMoney;
        public int Sword;
        public bool IsWin;
        public string MapName;
        public bool IsAI;
        public string FaceName;
        public byte TitleID;
        public byte SummonSkill1;
        public byte SummonSkill2;
	}

	public class MapFightInfo
	{
		public string MapName;
		public uint FightNum;
		public uint WinNum;
	}

	// 单个英雄的技能属性
	public class HeroSkillInfo
	{
		public int SkillIcoID;
		public string SkillName;
		public string SkillText;
	}

	// 单个英雄皮肤属性
	public class HeroSkinInfo
	{
		public int HeadID;
		public int SkinID;
		public string SkinName;
        public string HeroName;
		public byte type;
		public byte GetPath;
		public int SkinGold;   // 皮肤价格
		public int SkinCash;
		public int HeroPriceOfOGold;   // 英雄价格   0已拥有,-1、没有该单位
		public int HeroPriceOfOCash;   // 英雄价格   0已拥有,-1、没有该单位
        public bool IsOwn = false; //拥有情况
        public byte UsefulDay;//剩余天数
        public bool IsNew; //是否已查看

	}

	// 单个英雄属性
	public class HeroInfo
	{
		public int HeroID;
        public bool IsNew;
		public bool IfHave;  // 是否以前拥有
		public string HeroName;
		public string HeroPost;  // 定位
		public int HeroPriceOfMoney;   // 购买英雄价格、第二个是点卷价格
		public int HeroPriceOfTicket;
		public int HeroPriceOfOGold;   // 购买皮肤价格、单位是金币
		public int HeroPriceOfOCash;   // 单位是点卷
		public byte HandleNum;   //操作难度 1-5
		public string Story;
		public string Trick;
		public string Cope;
		/// <summary>
		/// Starts as an empty list, while TheSkills has four null slots that must be assigned
		/// before any element is read.
		/// </summary>
		public List<int> HeroSkin = new List<int>();  // 皮肤号
		public HeroSkillInfo[] TheSkills = new HeroSkillInfo[4]; // 技能
	}

    public class HeroBriefInfo
    {
        public int HeroID;
        public bool IsNew;		// 是否刚解锁
        public bool SkinIsNew;  //时装是否已查看
        public bool IsOwn;		// 是否拥有
        public bool IsGoodSell;  //是否推荐
        public string HeroName;
        public byte HeroType;   //英雄类型，对英雄图片的路径进行修改
        public byte GetPath;   //获得途径
        public string HeroPost;  //定位
        public bool ISFree; // 是否可以给玩家免费使用
        /// <summary>
        /// UIGemControl turns this into the sprite name "Hero" plus the number, so 12 becomes
        /// "Hero12".
        /// </summary>
        public int HeroIco;    // 头像Ico
		public int HeroCard;		// 属性介绍图片Ico
		public byte HeroHandleNum;   //操作难度 1-5
    }

	// 击杀通知结构
	public class KillInfo
	{
		public FightKillInfoType KillInfoType;
		public byte HeroSide;
		public int KillID;      //击杀者ID
		public int BeKillID;    //被杀者ID
        public ushort KillFaceID;
        public ushort BeKillFaceID;
		public FightKillNum killNumType;
		public string InfoDescribe;
		public bool PlaySound;
		public bool PlayCenter;
	}

	public class UISkill
	{
        public int IconID;
		public byte Index;
		public byte State;
		public byte Count;  //<=128:拥有的间数,
        public bool CanLearn = false;//等级是否足够可以升级
		public Game.SkillExpendInfo ExpendInfo; //技能当前的消耗
        public CDTime CD;
        public byte SkillLv;

        public UISkill()
        {
            // Created here so CanSkillMoveOut can read CD.MaxCDTime without a null check; a
            // default CDTime has MaxCDTime 0.
            this.CD = new CDTime();
        }
        public bool CanSkillMoveOut()
        {
            // True only when the skill cannot be learned, State is neither 1 nor 3, and MaxCDTime
            // is 0 or less. For example, CanLearn false, State 2 and MaxCDTime 0 give true, while
            // MaxCDTime 6 gives false.
            return !(this.CanLearn || this.State == 1 || this.State == 3 || this.CD.MaxCDTime > 0);
        }
        public bool CanSkillMoveUpDown()
        {
            // Exact negation of CanSkillMoveOut, so for any skill exactly one of the two returns
            // true.
            return !(this.CanSkillMoveOut());
        }
	}

    public class LvUpMessage
    {
        public ushort Lv;
        /// <summary>
        /// Each instance gets five zeroed entries and an empty Messages list.
        /// </summary>
        public byte[] type = new byte[5];
        public List<string> Messages = new List<string>();
    }

    /////////////////////////道具
    public class ThingsBuff
    {
        public ushort ID;
        public ushort IconID;
        public double Value;
        public string Name;
        public string Describe;
        public string KeepTime;
    }

    public class ThingsInfo : IComparable<ThingsInfo>
    {
        public int ThingsID;
        public int ThingsIconID;
        public string ThingsName;
        public string ThingsDes;
        public int ThingsMoneyprice;
        public int ThingsVCprice;
        public int ThingsCount;
        public byte SubType;
        public byte Class; //1,金币道具， 2点卷道具， 3头像框， 4道具卡   5宝石兑换卡  6经验道具
        public byte Source;  //1,可用金币购买 2,可用点卷购买
        public uint MakeID;  //配方ID  如果不是制作道具此ID为0

        public int CompareTo(ThingsInfo other)
        {
            // Sorts by Class ascending, then by ThingsID ascending, so Class 1 with ID 50 comes
            // before Class 2 with ID 3. Equal Class and ID compare as 0, and a null other throws
            // when its Class is read.
            if (this.Class > other.Class)
            {
                return 1;
            }
            else if (this.Class < other.Class)
            {
                return -1;
            }
            else
            {
                if (this.ThingsID < other.ThingsID)
                {
                    return -1;
                }
                else if (this.ThingsID > other.ThingsID)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        public bool CanGoldBuy
        {
            get {
                // Source is read as bit flags, with bit 0 for gold and bit 1 for VC. Source 3
                // enables both, 2 enables only VC, and 0 enables neither.
                return (Source & 0x01) > 0;
            }
        }

        public bool CanVCBuy
        {
            get
            {
                return (Source & 0x02) > 0;
            }
        }
    }
}
