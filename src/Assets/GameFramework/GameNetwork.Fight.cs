/*
 * Handles the two packets that bracket a fight. The start-game packet fills the per-seat player
 * table and sorts it into a friendly-first UI table. It then binds the main actor's revive timer
 * and starts loading the wait and fight scenes. The win-camp packet marks each player's result and
 * loads the settlement screen. Both read netMessage payloads from offset 4 and share
 * UIGlobal.allPlayerInfo, which HandleWinCamp reads as HandleStartGame left it.
 */
namespace Game{
	using GUIGlobal;
	using GameUI;
	using GUIBase;
	
	/// <summary>
	/// 战斗的开始与结束: 开始游戏(房间 -> 读条 -> 战斗场景), 胜利阵营(-> 结算); 战斗中的其余消息见 GameNET_Receive.cs 等
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 165 开始游戏: [byte 人数] 然后每个 [byte 座位(1起)][byte 阵营][byte 英雄][byte 皮肤序号][byte 武器]
		/// [byte 召唤师技能1][byte 召唤师技能2][byte 标志: 1电脑][Delphi UTF8 名字18].
		/// 填 UIGlobal.allPlayerInfo[座位] (与 allPlayerInfoUI: 我方在前五个, 对方在后五个), 然后加载读条界面与战斗界面;
		/// 读条结束(LoadWait -> LateLoadFightUI)后进入战斗场景. 战斗从这里开始录像(StartRecordFight)
		/// </summary>
		void HandleStartGame(){
			// Runs before anything else so the recorder copies the start packet as received; it
			// returns without recording for replays and unsaved fights.
			StartRecordFight();
			// Clears both tables so seats missing from this packet do not keep players from the
			// previous fight.
			for(int i = 0; i < maxConnectCount; i++){
				UIGlobal.allPlayerInfo[i] = null;
				UIGlobal.allPlayerInfoUI[i] = null;
			}
			int count = netMessage.GetInt8(4);
			int offset = 5;
			for(int i = 0; i < count; i++){
				// Wire seats start at 1, so seat 1 lands in index 0; a seat outside
				// 0..maxConnectCount-1 is parsed but not stored.
				int seat = netMessage.GetInt8(offset) - 1;
				AllPlayersInfo info = new AllPlayersInfo();
				info.SeatID = (byte)seat;
				info.Camp = netMessage.GetInt8(offset + 1);
				info.HeroID = netMessage.GetInt8(offset + 2);
				info.SkinID = netMessage.GetInt8(offset + 3);
				info.WeaponID = netMessage.GetInt8(offset + 4);
				info.SummonSkill1 = netMessage.GetInt8(offset + 5);
				info.SummonSkill2 = netMessage.GetInt8(offset + 6);
				info.IsAI = (netMessage.GetInt8(offset + 7) & 1) > 0;
				info.HeroName = netMessage.GetDelphiStringByUTF8(offset + 8);
				info.FaceName = HeroList.GetHeroName(info.HeroID);
				TyRole role = RoleList.FindRole(HeroList.GetHeroSkins((byte)info.SkinID, info.HeroID));
				info.FaceID = role != null ? role.FaceID : info.HeroID;
				info.HeroLv = 1;
				info.MapName = MapList.GetMapName(UIGlobal.MapID);
				// Each record is 27 bytes: eight single bytes plus a 19-byte name (length byte and
				// 18), so record n starts at 5 + 27n.
				offset += 27;
				if(seat >= 0 && seat < maxConnectCount){
					UIGlobal.allPlayerInfo[seat] = info;
				}
			}
			
			// 战斗中的座位(1起): 房主建房(HandleCreateRoom)与换座位只改 MyHeroPosition
			GameGloble.RoomSeatID = UIRoomGlobal.MyHeroPosition + 1;
			AllPlayersInfo me = UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
			int mine = 0;
			// Friends fill UI slots from 0 and everyone else from the midpoint; with
			// maxConnectCount 10 that gives slots 0-4 and 5-9.
			int others = maxConnectCount / 2;
			for(int i = 0; i < maxConnectCount; i++){
				AllPlayersInfo info = UIGlobal.allPlayerInfo[i];
				if(info == null){
					continue;
				}
				info.IsFriend = me != null && info.Camp == me.Camp;
				// Without a local player nobody counts as a friend, and camp 1 is placed in the
				// first half instead.
				if(info.IsFriend || (me == null && info.Camp == 1)){
					UIGlobal.allPlayerInfoUI[mine++] = info;
				}else{
					UIGlobal.allPlayerInfoUI[others++] = info;
				}
			}
			if(me != null){
				// 主角的复活倒计时: 座位的 DieTime (与 HandleCopyActorsID 同一个 "Player"+座位)
				CDTime reviveTime;
				string key = "Player" + me.SeatID;
				// Reuses a timer already registered under this key; a new one goes into both the
				// dictionary and the list.
				if(!UIGlobal.CDTimes.TryGetValue(key, out reviveTime)){
					reviveTime = new CDTime();
					UIGlobal.CDTimes.Add(key, reviveTime);
					UIGlobal.CDTimeList.Add(reviveTime);
				}
				UIGlobal.MainActorReviveTime = reviveTime;
			}
			
			UIService.ReadyAllPlayerLoadDate();
			UIPlayerGlobal.MainPlayerState = PlayerState.Game;
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("LoadWaitScene");
			GUIConsole.PrepareLoadGUIScene("UIFightingScene");
			GUIGlobal.PublicUI.GetHeroHeadResource();
			GUIConsole.BeginLoadScene(true, null);
		}
		
		/// <summary>
		/// 1402 胜利阵营: [byte 阵营]. 战斗结束, 加载结算界面(FightEnd)
		/// </summary>
		void HandleWinCamp(){
			byte camp = netMessage.GetInt8(4);
			// Compares against the main actor's camp, not the seat table, so it does not depend on
			// HandleStartGame finding the local player.
			UIGlobal.IfOurWin = camp == GameGloble.ActorData.Camp;
			for(int i = 0; i < maxConnectCount; i++){
				if(UIGlobal.allPlayerInfo[i] != null){
					UIGlobal.allPlayerInfo[i].IsWin = UIGlobal.allPlayerInfo[i].Camp == camp;
				}
			}
			GameGloble.gameState = GameState.GAME_ENDGAME;
			UIService.LoadFightEnd();
		}
	}
}
