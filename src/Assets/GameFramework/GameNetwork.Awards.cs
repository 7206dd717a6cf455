namespace Game{
	using GUIGlobal;
	using UICache;
	
	/// <summary>
	/// 活动奖励 (七日登录, 月签到, 等级奖励, 充值奖励, 节日礼物与兑换) 与活跃度: 服务器发来的领取状态 -> GameGloble.PlayerInfo -> DayAwardCache / UIPlayerGlobal
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 15002 活动奖励状态, 玩家资料中奖励字段的顺序与含义 (DPlayerInfo.InitWithBuffer):
		/// [byte AwardPayValue][byte Award7DayValue][byte AwardMonthsDay][byte AwardMonthsValue][byte AwardMonthsRepairNum][ushort AwardLevelFlag]
		/// </summary>
		void HandleActivityInfo(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			info.AwardPayValue = netMessage.GetInt8(4);
			info.Award7DayValue = netMessage.GetInt8(5);
			ReadMonthsAward(6);
			info.AwardLevelFlag = (ushort)netMessage.GetInt16(9);
			ReadPayAward();
			info.Award7DayEnable = info.Award7DayValue >> 4 > 0;
			info.Award7DayValue = (byte)(info.Award7DayValue & 0xf);
			ReadLevelAward();
			DayAwardCache.HandleServerAwardsFlag();
		}
		
		/// <summary>[byte AwardMonthsDay: 0x40 可签到 | 本月天数][byte AwardMonthsValue 已签次数][byte AwardMonthsRepairNum]</summary>
		void ReadMonthsAward(int Offset){
			DPlayerInfo info = GameGloble.PlayerInfo;
			byte monthsDay = netMessage.GetInt8(Offset);
			info.AwardMonthsEnable = monthsDay >> 6 > 0;
			info.AwardMonthsDay = (byte)(monthsDay & 0x3f);
			info.AwardMonthsValue = netMessage.GetInt8(Offset + 1);
			info.AwardMonthsRepairNum = netMessage.GetInt8(Offset + 2);
		}
		
		/// <summary>AwardPayValue -> 首次/累积充值状态 (0 不可领, 1 已领, 2 可领)</summary>
		void ReadPayAward(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			info.AwardFirstPayFlag = (byte)((info.AwardPayValue & 0x01) > 0 ? 1 : (info.AwardPayValue & 0x10) > 0 ? 2 : 0);
			info.AwardTotalPayFlag = (byte)((info.AwardPayValue & 0x02) > 0 ? 1 : (info.AwardPayValue & 0x20) > 0 ? 2 : 0);
		}
		
		/// <summary>AwardLevelFlag 的第 i 位: 第 i+1 个等级奖励已领</summary>
		void ReadLevelAward(){
			for(int i = 0; i < UIActivityGlobal.LVRewardGotArray.Length; i++){
				UIActivityGlobal.LVRewardGotArray[i] = (GameGloble.PlayerInfo.AwardLevelFlag & (1 << i)) != 0;
			}
		}
		
		/// <summary>
		/// 15098 月签到状态: [byte AwardMonthsDay][byte AwardMonthsValue][byte AwardMonthsRepairNum], 同 15002
		/// </summary>
		void HandleAwardMonthsValue(){
			ReadMonthsAward(4);
			DayAwardCache.HandleServerSignFlag();
		}
		
		/// <summary>
		/// 15100 充值奖励状态: [byte AwardPayValue]
		/// </summary>
		void HandlePayAwardValue(){
			GameGloble.PlayerInfo.AwardPayValue = netMessage.GetInt8(4);
			ReadPayAward();
			DayAwardCache.HandleServerPayAwardFlag();
		}
		
		/// <summary>
		/// 15096 等级奖励状态: [ushort AwardLevelFlag]
		/// </summary>
		void HandleAwardLevelFlag(){
			GameGloble.PlayerInfo.AwardLevelFlag = (ushort)netMessage.GetInt16(4);
			ReadLevelAward();
			if(UIActivityGlobal.hall_Activity != null){
				UIActivityGlobal.hall_Activity.UpdateLevelReward();
			}
		}
		
		/// <summary>
		/// 15003 节日登录礼物: [byte 数量] 然后每个 [byte 月][byte 日][ushort ItemID][ushort 数量]
		/// </summary>
		void HandleHolidayGifts(){
			UIActivityGlobal.LoginRewardList.Clear();
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				int at = 5 + i * 6;
				LoginItem gift = new LoginItem();
				gift.Date = (ushort)(netMessage.GetInt8(at) * 100 + netMessage.GetInt8(at + 1));
				gift.DateStr = netMessage.GetInt8(at).ToString("00") + "-" + netMessage.GetInt8(at + 1).ToString("00");
				gift.ItemID = (ushort)netMessage.GetInt16(at + 2);
				gift.count = (ushort)netMessage.GetInt16(at + 4);
				HallItem thing = HallItemsCache.FindHallItem((ushort)gift.ItemID);
				gift.ItemName = thing != null && thing.Item != null ? thing.Item.Name : string.Empty;
				UIActivityGlobal.LoginRewardList.Add(gift);
			}
			UIActivityGlobal.UpdateLoginReward();
		}
		
		/// <summary>
		/// 15097 节日登录礼物已领: [ushort 第 i 位为第 i 个礼物]
		/// </summary>
		void HandleHolidayGiftDate(){
			ushort got = (ushort)netMessage.GetInt16(4);
			for(int i = 0; i < UIActivityGlobal.LoginRewardGotArray.Length; i++){
				UIActivityGlobal.LoginRewardGotArray[i] = (got & (1 << i)) != 0;
			}
			UIActivityGlobal.UpdateLoginReward();
		}
		
		/// <summary>
		/// 15251 节日兑换: [byte 数量] 然后每个 [byte ID][byte 节日ID (tb_holidayaward)][ushort 需要物品1][ushort 数量]
		/// [ushort 需要物品2][ushort 数量][ushort 得到物品1][ushort 数量][ushort 得到物品2][ushort 数量]
		/// [byte 今日已换][byte 每日可换][byte 共已换][byte 共可换]; 有兑换的节日开启
		/// </summary>
		void HandleHolidayExchanges(){
			UIActivityGlobal.HolyExchangeList.Clear();
			System.Array.Clear(UIActivityGlobal.OPenArray, 0, UIActivityGlobal.OPenArray.Length);
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				int at = 5 + i * 22;
				HolyExchangeItem exchange = new HolyExchangeItem();
				exchange.ID = netMessage.GetInt8(at);
				exchange.HAID = netMessage.GetInt8(at + 1);
				exchange.needItem1 = HallItemsCache.FindHallItem((ushort)netMessage.GetInt16(at + 2));
				exchange.needItem1Count = (ushort)netMessage.GetInt16(at + 4);
				exchange.needItem2 = HallItemsCache.FindHallItem((ushort)netMessage.GetInt16(at + 6));
				exchange.needItem2Count = (ushort)netMessage.GetInt16(at + 8);
				exchange.giftItem1 = HallItemsCache.FindHallItem((ushort)netMessage.GetInt16(at + 10));
				exchange.giftItem1Count = (ushort)netMessage.GetInt16(at + 12);
				exchange.giftItem2 = HallItemsCache.FindHallItem((ushort)netMessage.GetInt16(at + 14));
				exchange.giftItem2Count = (ushort)netMessage.GetInt16(at + 16);
				exchange.NumOfDay = netMessage.GetInt8(at + 18);
				exchange.MaxNumOfDay = netMessage.GetInt8(at + 19);
				exchange.NumOfTotal = netMessage.GetInt8(at + 20);
				exchange.MaxNumOfTotal = netMessage.GetInt8(at + 21);
				UIActivityGlobal.HolyExchangeList.Add(exchange);
				if(exchange.HAID >= 1 && exchange.HAID <= UIActivityGlobal.OPenArray.Length){
					UIActivityGlobal.OPenArray[exchange.HAID - 1] = true;
				}
			}
			UIActivityGlobal.UpdateHolyExchangeTitle();
		}
		
		/// <summary>
		/// 15252 节日兑换次数: [byte ID][byte 今日已换][byte 共已换]
		/// </summary>
		void HandleHolidayExchangeNum(){
			UIActivityGlobal.UpdateDayTotalCount(netMessage.GetInt8(4), netMessage.GetInt8(5), netMessage.GetInt8(6));
		}
		
		/// <summary>
		/// 15261 活跃度: [ushort 活跃度][byte 宝箱已领, 第 i 位为第 i 个宝箱]
		/// </summary>
		void HandleVitalityFlag(){
			UIPlayerGlobal.PlayerVitality = (ushort)netMessage.GetInt16(4);
			byte got = netMessage.GetInt8(6);
			for(int i = 0; i < UIPlayerGlobal.IsVitalityGot.Length; i++){
				UIPlayerGlobal.IsVitalityGot[i] = (got & (1 << i)) != 0;
			}
			UIPlayerGlobal.UpdateUIVitalityInfo();
		}
		
		/// <summary>
		/// 15262 活跃度任务进度: [byte 数量] 然后每个任务 (任务ID-1 为序) [byte 完成次数, 255 已领]
		/// </summary>
		void HandleVitalityInfo(){
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count && i < UIPlayerGlobal.VitalityProgress.Length; i++){
				UIPlayerGlobal.VitalityProgress[i] = netMessage.GetInt8(5 + i);
			}
			UIPlayerGlobal.UpdateUIVitalityInfo();
		}
		
		/// <summary>
		/// 15263 活跃度奖励已领: [byte id, 任务ID 或 101 + 宝箱序号]
		/// </summary>
		void HandleVitalityTakeAward(){
			byte id = netMessage.GetInt8(4);
			if(id > 100 && id - 101 < UIPlayerGlobal.IsVitalityGot.Length){
				UIPlayerGlobal.IsVitalityGot[id - 101] = true;
			}else if(id >= 1 && id <= UIPlayerGlobal.VitalityProgress.Length){
				UIPlayerGlobal.VitalityProgress[id - 1] = 255;
			}
			UIPlayerGlobal.UpdateUIVitalityInfo();
		}
	}
}
