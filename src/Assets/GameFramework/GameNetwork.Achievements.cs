/*
 * Applies the server's achievement and title messages to the player record and to the achievement
 * and player screens. Each handler reads fixed offsets from the shared netMessage. The full-list
 * handler clears every level flag before refilling them, while the single-achievement handler
 * updates one type and queues a title popup. SetAchievementLevel keeps AchivementFlags and the
 * achievement list entry in step, and each handler ends by asking its screen to redraw.
 */
namespace Game{
	using System.Collections.Generic;
	using GUIGlobal;
	
	/// <summary>
	/// 成就与称号: 服务器发来的成就进度、积分、达成, 拥有的称号与使用中的称号
	/// -> GameGloble.PlayerInfo.AchivementFlags / UIAchievementGlobal / UIPlayerGlobal
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 一个成就类型的进度: 已达成阶数 (AchivementFlags[类型-1]), 已得积分, 全部阶数达成即完成
		/// </summary>
		void SetAchievementLevel(byte Type, byte Level){
			// Type is 1-based and indexes AchivementFlags at Type - 1; a type of 0, or one past
			// the array, is dropped without touching the list.
			if(Type < 1 || Type > GameGloble.PlayerInfo.AchivementFlags.Length){
				return;
			}
			GameGloble.PlayerInfo.AchivementFlags[Type - 1] = Level;
			AchievementType achievement;
			if(UIAchievementGlobal.AchievementList.TryGetValue(Type, out achievement)){
				List<AchievementInfo> levels = DBAchievements.FindSameAchievementByType(Type);
				achievement.Progress = Level;
				achievement.IsFinished = Level >= levels.Count;
				achievement.SingleScore = 0;
				// SingleScore sums the scores of every stage at or below the reached level: with
				// stages scoring 10, 20 and 30 and Level 2, it is 30.
				foreach(AchievementInfo one in levels){
					if(one.Level <= Level){
						achievement.SingleScore += one.Score;
					}
				}
			}
		}
		
		void SetAchievementScore(ushort Score){
			GameGloble.PlayerInfo.AchivementScore = Score;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerAchievementScore = Score;
		}
		
		/// <summary>
		/// 15351 成就 (登录后): [ushort 成就总分][byte 数量] 然后每个 [byte 成就类型][byte 已达成阶数][ushort 当前计数]
		/// </summary>
		void HandleAchievements(){
			// Types absent from this message end at level 0, because the flags are cleared before
			// the entries are applied.
			System.Array.Clear(GameGloble.PlayerInfo.AchivementFlags, 0, GameGloble.PlayerInfo.AchivementFlags.Length);
			SetAchievementScore((ushort)netMessage.GetInt16(4));
			int count = netMessage.GetInt8(6);
			// Entries are 4 bytes each from offset 7: type, level, then a ushort count. Entry 1
			// reads its type at 11, its level at 12 and its count at 13.
			for(int i = 0; i < count; i++){
				byte type = netMessage.GetInt8(7 + i * 4);
				SetAchievementLevel(type, netMessage.GetInt8(8 + i * 4));
				UIAchievementGlobal.SetAchievementListPregressCount(type, (ushort)netMessage.GetInt16(9 + i * 4));
			}
			UIAchievementGlobal.UpdateAchievement();
		}
		
		/// <summary>
		/// 15352 达成一个成就: [ushort 成就ID][ushort 成就总分]; 显示达成 (成就名, 称号, 积分, 奖励金币)
		/// </summary>
		void HandleGetAchievement(){
			AchievementInfo info = DBAchievements.FindItem((ushort)netMessage.GetInt16(4));
			// The total score is applied even when the achievement ID is not found in the table.
			SetAchievementScore((ushort)netMessage.GetInt16(6));
			if(info == null){
				return;
			}
			SetAchievementLevel(info.Type, info.Level);
			AchievementType achievement;
			if(UIAchievementGlobal.AchievementList.TryGetValue(info.Type, out achievement)){
				achievement.FinishedTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
			}
			TitleInfo got = new TitleInfo();
			got.ID = info.IconID;
			got.AchievementName = DesAchievement.FindAchieveNameByID(info.ID);
			got.TitleName = info.Title != 0 && DBATitle.FindItem(info.Title) != null ? DBATitle.FindItem(info.Title).Title : string.Empty;
			got.LastStepScore = info.Score;
			got.LastStepReward = info.AwardValue;
			UIPlayerGlobal.GetTitle.Add(got);
			UIPlayerGlobal.GuiOnShowGetTitle();
			UIAchievementGlobal.UpdateAchievement();
		}
		
		/// <summary>
		/// 15353 成就计数: [byte 成就类型][ushort 当前计数]
		/// </summary>
		void HandleAchievementValue(){
			UIAchievementGlobal.SetAchievementListPregressCount(netMessage.GetInt8(4), (ushort)netMessage.GetInt16(5));
			UIAchievementGlobal.UpdateAchievement();
		}
		
		/// <summary>
		/// 15354 拥有的称号: [byte 数量] 然后每个 [ushort 称号ID] (tb_title)
		/// </summary>
		void HandleOwnTitles(){
			UIPlayerGlobal.OwnTitleIDList.Clear();
			UIAchievementGlobal.PlayerOwnTitle.Clear();
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				// IDs are 2 bytes each from offset 5. Every ID goes into OwnTitleIDList, but only
				// IDs found in the title table get a TitleInfo for the achievement screen.
				ushort id = (ushort)netMessage.GetInt16(5 + i * 2);
				UIPlayerGlobal.OwnTitleIDList.Add(id);
				TyTitle title = DBATitle.FindItem(id);
				if(title != null){
					TitleInfo own = new TitleInfo();
					own.ID = id;
					own.TitleName = title.Title;
					own.AchievementName = title.SourceName;
					own.AchievementMinute = title.GetCondition;
					UIAchievementGlobal.PlayerOwnTitle.Add(own);
				}
			}
			UIPlayerGlobal.UpdateAllTitle();
		}
		
		/// <summary>
		/// 15355 使用中的称号: [byte 称号ID, 0 无]
		/// </summary>
		void HandleUsedTitle(){
			UIAchievementGlobal.CurUseTitle = netMessage.GetInt8(4);
			UIPlayerGlobal.UpdateUseTitle();
		}
	}
}
