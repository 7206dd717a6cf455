/*
 * Holds one player's profile, currencies, battle stats, reward and lottery state, magic stone data
 * and league results. InitWithBuffer decodes a fixed-layout binary record from a PacketBuffer,
 * starting at a given offset and reading fields one after another while advancing the cursor by
 * each field's width. After reading, it splits several packed bytes into separate flags and
 * values. It allocates the collection arrays only when they are null and resets their counts, so
 * calling it again on the same instance refills the scalars and reuses the arrays.
 */
using MyNetwork;
 
 namespace Game
 {
 	public class DPlayerInfo
 	{
 		//玩家账号.		
 		public string UserID;
 		//字符串,名字.
 		public string NickName;
 		//等级
 		public byte Level;
 		//经验
 		public int Exp;
 		//图标ID
 		public byte FaceID;
 		//金币
 		public int Gold;
 		//点卷
 		public int Cash;
 		//积分
 		public int Score;
 		//总击杀
 		public int AllKiller;
 		//总助攻
 		public int AllAssist;
 		//总击杀怪物
 		public int AllKillMonster;
 		//5v5战斗力
 		public short FightingScore5v5;
 		//3v3战斗力
 		public short FightingScore3v3;
 		//3v3 MVP积分
 		public ushort MVPScore3v3;
 		//5v5 MVP积分
 		public ushort MVPScore5v5;
 
 		//技能1,-1表示禁止设置,0为不启用,1-255为技能库标识
 		public byte SummonSkill1;
 		//技能2,-1表示禁止设置,0为不启用,1-255为技能库标识		
 		public byte SummonSkill2;
 		//被选中的天赋
 		public byte SelectedTalent;
 
 		//以下是福利相关信息
 		//付费值,0为无奖励,1为可领,255为已领.
 		public byte AwardPayValue;
 		//7日值,0为无奖励,1为可领,255为已领.
 		public byte Award7DayValue;
 		//月卡天数,如0为可领月卡,1-30为天数,31为结束.
 		public byte AwardMonthsDay;
 		//月卡值,0为无月卡,1为可领,255为已领.
 		public byte AwardMonthsValue;
 		//要补充领取的天数
 		public byte AwardMonthsRepairNum;
 
 		//64项物品信息,物品Ind:物品数量.
 		public DBagItem[] BagItems;
 		//本字段为获得物品数量.
 		public byte BagItemCount;
 
 		//首次付费活动状态.
 		public byte AwardFirstPayFlag;
 		//累积付费活动状态.
 		public byte AwardTotalPayFlag;
 		//7日活动是否开启,false则玩家不能点击领取.
 		public bool Award7DayEnable;
 		//月卡活动是否开启,false则玩家不能点击领取.
 		public bool AwardMonthsEnable;
 		//等级奖励掩码.
 		public ushort AwardLevelFlag;
 
 		//首胜活动已经进行的时间,单位分钟.
 		public ushort AwardFirstWinMinute;
 		//月卡已经进行的天数,注意非购买时间,单位天数.
 		public ushort MonthCardDay;
 		//月卡是否已经结束.
 		public bool MonthCardEnabled;
 
 		//VIP级别,0~5.
 		public byte VIPLevel;
 
 		//剩余领取木制宝箱数量
 		public byte LotteryWoodCount;
 		//获得木制宝箱剩余秒数
 		public ushort LotteryWoodSecond;
 		//木制宝箱是否允许免费领取
 		public bool LotteryWoodOpen;
 		//白金开启权限,需要特殊渠道获得
 		public bool LotterySilverGoldOpen;
 		//白金点卷开启 
 		public bool LotterySilverCashOpen;
 		//黄金开启权限,需要特殊渠道获得
 		public bool LotteryGoldOpen;
 		//抽奖所需货币数
 		public ushort[] LotteryNeedMoneys;
 
 
 		//成就总分
 		public ushort AchivementScore;
 		//成就达成数量
 		public ushort WinCount3v3PVE;//3v3PVE获胜
 		public ushort WinCount5v5PVE;//5v5PVE获胜
 		public ushort WinCount3v3PVP;//3v3PVP获胜
 		public ushort WinCount5v5PVP;//5v5PVP获胜
 		//使用传音次数.通过G7GetPVEWinCount获得.
 		public ushort UseHornCount;
 		//----------------------------------------
 		//成就需要的新增字段
 		public ushort FightingScoreNum;
 		public int PaymentTotal;//累计付费钻石兑换成的R币数		
 		//----------------------------------------
 
 		//通过玩家数据获得的成就掩码
 		public byte[] AchivementFlags;
 		//魔法宝物
 		public DMagicStoneItem[] MagicStoneBag;
 		public byte MagicStoneCount;
 
 		//魔法石板
 		public DMagicSlate[] MagicSlates;
 		public byte MagicSlateCount;
 		public byte MagicSlateSeleted;
 		//一次性物品标记
 		public bool[] OnceItemFlags;
 
 		//总据
 		public int LeagueTotalCount;
 		public int LeagueTotalWin;
 		//近50场
 		public ushort LeagueLastCount;
 		public ushort LeagueLastWin;
 		public byte LeagueLevel;
 		public byte LeagueSubLevel;
 		public sbyte LeagueHonor;
 
 		//验证.
 		public bool VerifyFlag;
 		public byte VerifyTotal;
 		public byte VerifyWin;
 		//晋级赛.
 		public bool LevelUpFlag;
 		public byte LevelUpTotal;
 		public byte LevelUpWin;
 		//惩罚信息.
 		public byte PunishType;
 		public byte PunishPoint;
 		public uint PunishSecond;
 
 		//[0]为最近一场未知,不操作.
 		//[1]为胜,其它操作.
 		public byte[] PromotedGames = new byte[10];
 
 		//客户发送的上报有意义的数据
 		public string ClientToken;
 
 		//服务器记录的上报有意义的数据
 		public string ServerToken;
 
 
 
 		public DPlayerInfo()
 		{
 		}
 
 		/// <summary>
 		/// Fields are read in a fixed order with hard-coded widths, so inserting, removing or
 		/// resizing any read shifts every later offset and corrupts all fields after it.
 		/// </summary>
 		public void InitWithBuffer(PacketBuffer buffer, int start)
 		{
 			// The nickname occupies a fixed 19-byte slot, whatever the length of the decoded
 			// string.
 			NickName = buffer.GetDelphiStringByUTF8(start);
 			start += 19;
 			Level = buffer.GetInt8(start);
 			start += 1;
 			Exp = buffer.GetInt32(start);
 			start += 4;
 			FaceID = buffer.GetInt8(start);
 			start += 1;
 			Gold = buffer.GetInt32(start);
 			start += 4;
 			Cash = buffer.GetInt32(start);
 			start += 4;
 			Score = buffer.GetInt32(start);
 			start += 4;
 			AllKiller = buffer.GetInt32(start);
 			start += 4;
 			AllAssist = buffer.GetInt32(start);
 			start += 4;
 			AllKillMonster = buffer.GetInt32(start);
 			start += 4;
 
 			FightingScore5v5 = buffer.GetInt16(start);
 			start += 2;
 			FightingScore3v3 = buffer.GetInt16(start);
 			start += 2;
 
 			// Reading through GetInt16 and casting to ushort keeps the same 16 bits, so a raw
 			// value of -1 becomes 65535.
 			MVPScore3v3 = (ushort)buffer.GetInt16(start);
 			start += 2;
 			MVPScore5v5 = (ushort)buffer.GetInt16(start);
 			start += 2;
 			SummonSkill1 = buffer.GetInt8(start);
 			start += 1;
 			SummonSkill2 = buffer.GetInt8(start);
 			start += 1;
 			SelectedTalent = buffer.GetInt8(start);
 			start += 1;
 
 			AwardPayValue = buffer.GetInt8(start);
 			start += 1;
 			Award7DayValue = buffer.GetInt8(start);
 			start += 1;
 			AwardMonthsDay = buffer.GetInt8(start);
 			start += 1;
 			AwardMonthsValue = buffer.GetInt8(start);
 			start += 1;
 			AwardMonthsRepairNum = buffer.GetInt8(start);
 			start += 1;
 
 			AwardLevelFlag = (ushort)buffer.GetInt16(start);
 			start += 2;
 			
 			AwardFirstWinMinute = (ushort)buffer.GetInt16(start);
 			start += 2;
 			MonthCardDay = (ushort)buffer.GetInt16(start);
 			start += 2;
 			// Bit 15 carries the month card flag and the low 12 bits the day count, so bits 12 to
 			// 14 are discarded. For example, raw 0x8005 gives enabled with day 5.
 			MonthCardEnabled = MonthCardDay >> 15 > 0;
 			MonthCardDay = (ushort)(MonthCardDay & 0xfff);
 
 			VIPLevel = buffer.GetInt8(start);
 			start += 1;
 
 			//宝箱相关
 			LotteryWoodCount = buffer.GetInt8(start++);
 			LotteryWoodSecond = (ushort)buffer.GetInt16(start);
 			start += 2;
 
 			// LotteryWoodCount above used start++ and so already moved the cursor one byte. This
 			// byte packs four permissions in bits 0 to 3. For example, 0x05 opens wood and silver
 			// cash only.
 			byte lotteryFlags = buffer.GetInt8(start++);
 			LotteryWoodOpen = (lotteryFlags & 1) > 0;
 			LotterySilverGoldOpen = (lotteryFlags & 2) > 0;
 			LotterySilverCashOpen = (lotteryFlags & 4) > 0;
 			LotteryGoldOpen = (lotteryFlags & 8) > 0;
 
 			// The four costs are written into slots 0 to 3 in wire order, and the array is created
 			// only on the first call.
 			if (LotteryNeedMoneys == null) {
 				LotteryNeedMoneys = new ushort[4];
 			}
 			LotteryNeedMoneys[0] = (ushort)buffer.GetInt16(start);
 			start += 2;
 			LotteryNeedMoneys[1] = (ushort)buffer.GetInt16(start);
 			start += 2;
 			LotteryNeedMoneys[2] = (ushort)buffer.GetInt16(start);
 			start += 2;
 			LotteryNeedMoneys[3] = (ushort)buffer.GetInt16(start);
 			start += 2;
 
 			//BagItems初始化
 			if (BagItems == null)
 				BagItems = new DBagItem[64];
 
 			// Counts are reset to zero while the arrays are only allocated, so a reused instance
 			// keeps its old array elements but reports none in use.
 			BagItemCount = 0;
 
 			//首次付费活动状态.
 			if ((AwardPayValue & 0x01) > 0) {
 				AwardFirstPayFlag = 1;
 			} else if ((AwardPayValue & 0x10) > 0) {
 				AwardFirstPayFlag = 2;
 			} else {
 				AwardFirstPayFlag = 0;
 			}
 
 			//累积付费活动状态.
 			if ((AwardPayValue & 0x02) > 0) {
 				AwardTotalPayFlag = 1;
 			} else if ((AwardPayValue & 0x20) > 0) {
 				AwardTotalPayFlag = 2;
 			} else {
 				AwardTotalPayFlag = 0;
 			}
 
 			//七天活动是否开启
 			Award7DayEnable = Award7DayValue >> 4 > 0;
 			Award7DayValue = (byte)(Award7DayValue & 0xf);
 
 			// Bits 6 and 7 enable the month card activity and the low six bits give the day. For
 			// example, 0x45 gives enabled with day 5.
 			AwardMonthsEnable = AwardMonthsDay >> 6 > 0;
 			AwardMonthsDay = (byte)(AwardMonthsDay & 0x3f);
 
 			// The 36 flag bytes are allocated but not read from the buffer here.
 			if (AchivementFlags == null)
 				AchivementFlags = new byte[36];
 
 			if (MagicStoneBag == null)
 				MagicStoneBag = new DMagicStoneItem[40];
 			MagicStoneCount = 0;
 
 			if (MagicSlates == null)
 				MagicSlates = new DMagicSlate[10];
 
 			// Each of the ten slates gets a new 18-byte Stone array on every call, even when the
 			// MagicSlates array is reused.
 			for (int i=0; i<10; i++)
 				MagicSlates [i].Stone = new byte[18];
 			MagicSlateCount = 0;
 			MagicSlateSeleted = 0;
 			
 			// The 100 one-time item flags start as false and are not read from the buffer here.
 			if (OnceItemFlags == null)
 				OnceItemFlags = new bool[100];
 		}
 
 	}
 }
