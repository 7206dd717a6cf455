namespace Game{
	using GUIGlobal;
	using GameUI;
	
	/// <summary>
	/// 房间列表, 别的玩家进入房间, 组队 (大厅), 玩家ID; 房间其余的消息见 GameNET_Receive.cs 与 GameNetwork.Hall.cs
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 51 玩家ID: [int 玩家的物件ID] (战斗中主角的 ObjectID)
		/// </summary>
		void HandlePlayerID(){
			// Payload fields start at offset 4 in every handler here; the bytes before that are
			// not read.
			GameGloble.MainActorID = netMessage.GetInt32(4);
		}
		
		/// <summary>
		/// 151 房间列表: [ushort 房间总数][ushort 起始序号][byte 数量] 然后每个 [ushort 房间ID][byte 地图]
		/// [Delphi UTF8 房间名24][Delphi UTF8 房主18][byte 人数][byte 最大人数][byte 标志: 1有密码, 2竞技场]
		/// </summary>
		void HandleRoomList(){
			// Both counts are read as signed 16-bit and cast, so a value of 40000 stays 40000
			// instead of going negative.
			UIMatchGlobal.RoomTotalCount = (ushort)netMessage.GetInt16(4);
			UIMatchGlobal.RoomListIndex = (ushort)netMessage.GetInt16(6);
			int count = netMessage.GetInt8(8);
			// Each room entry is 50 bytes. The name field with 24 characters occupies 25 bytes
			// (offsets 3 to 27), and the owner field with 18 characters occupies 19 bytes (28 to
			// 46). Room i starts at 9 + 50*i, so the second room starts at 59.
			int offset = 9;
			// The list is replaced on every page rather than appended. A count of 0 leaves it
			// empty and still triggers the refresh.
			UIGlobal.roomList.Clear();
			for(int i = 0; i < count; i++){
				RoomListNode room = new RoomListNode();
				room.RoomID = (ushort)netMessage.GetInt16(offset);
				room.Map = MapList.GetMapName(netMessage.GetInt8(offset + 2));
				room.RoomName = netMessage.GetDelphiStringByUTF8(offset + 3);
				room.Owner = netMessage.GetDelphiStringByUTF8(offset + 28);
				room.PlayerCount = netMessage.GetInt8(offset + 47);
				room.PlayerMaxCount = netMessage.GetInt8(offset + 48);
				byte flags = netMessage.GetInt8(offset + 49);
				// Both flags can be set together; flags 3 gives a locked competition room.
				room.IsLock = (flags & 1) > 0;
				room.IsCompetition = (flags & 2) > 0;
				UIGlobal.roomList.Add(room);
				offset += 50;
			}
			UIGlobal.GameRefreshRoomListInfo();
		}
		
		/// <summary>
		/// 153 别的玩家进入房间: [byte 座位(1起)] 然后这个座位, 与 154 的每个座位相同:
		/// [byte 标志(1激活,2电脑,高4位状态)][Delphi UTF8名字18][byte 英雄][byte 皮肤][byte 技能1][byte 技能2]
		/// </summary>
		void HandlePlayerEnterRoom(){
			// The seat is 1-based on the wire. Seat 0 becomes -1 and is dropped, as is any seat at
			// or beyond maxConnectCount.
			int index = netMessage.GetInt8(4) - 1;
			if(index < 0 || index >= maxConnectCount){
				return;
			}
			byte flags = netMessage.GetInt8(5);
			UIRoomGlobal.roomPlayers[index].Active = (flags & 1) > 0;
			UIRoomGlobal.roomPlayers[index].IsAI = (flags & 2) > 0;
			// The state lives in the high 4 bits, so flags 0x31 gives Active true, IsAI false and
			// State 3.
			UIRoomGlobal.roomPlayers[index].State = (byte)(flags >> 4);
			UIRoomGlobal.roomPlayers[index].Name = netMessage.GetDelphiStringByUTF8(6);
			// The name at offset 6 takes 19 bytes (length plus 18), which puts the hero byte at
			// 25.
			UIRoomGlobal.roomPlayers[index].HeroID = netMessage.GetInt8(25);
			UIRoomGlobal.roomPlayers[index].SkinID = netMessage.GetInt8(26);
			UIRoomGlobal.roomPlayers[index].Skill1 = netMessage.GetInt8(27);
			UIRoomGlobal.roomPlayers[index].Skill2 = netMessage.GetInt8(28);
			UIRoomGlobal.GameRefreshRoomPlayersInfo();
		}
		
		/// <summary>
		/// 563 邀请组队: [Delphi UTF8 队长名字18][byte 匹配类型]
		/// </summary>
		void HandleTeamInvite(){
			// The 19-byte leader name from offset 4 puts the matching type at 23.
			UIService.InviteTeam(netMessage.GetDelphiStringByUTF8(4), netMessage.GetInt8(23));
		}
		
		/// <summary>
		/// 564 队伍资料: [byte 人数] 然后每个 [Delphi UTF8 名字18][ushort 头像][byte 等级][ushort 胜场][byte 匹配类型], 队长在前
		/// </summary>
		void HandleTeamInfo(){
			// Cleared first, so a count of 0 leaves an empty team.
			UIMatchGlobal.TeamMembers.Clear();
			int count = netMessage.GetInt8(4);
			int offset = 5;
			// Each member is 25 bytes: 19 name, 2 face, 1 level, 2 wins, 1 type. Member i starts
			// at 5 + 25*i.
			for(int i = 0; i < count; i++){
				TeamMember member = new TeamMember();
				member.PlayerName = netMessage.GetDelphiStringByUTF8(offset);
				member.FaceID = (ushort)netMessage.GetInt16(offset + 19);
				member.Level = netMessage.GetInt8(offset + 21);
				member.WinCount = (ushort)netMessage.GetInt16(offset + 22);
				member.MatchingType = netMessage.GetInt8(offset + 24);
				UIMatchGlobal.TeamMembers.Add(member);
				offset += 25;
			}
			if(UIGlobal.LastGameModel == MatchingType.League_Guild){
				UIMatchGlobal.UpdateMoreLeagueMatchSceneArmy();
			}else{
				UIMatchGlobal.UpdateTeam();
			}
		}
		
		/// <summary>
		/// 565 拒绝组队: [Delphi UTF8 拒绝者名字18]
		/// </summary>
		void HandleTeamRefuse(){
			UIService.RefuseTeam(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>
		/// 568 离开组队 (队长离开, 或被踢出): 无数据
		/// </summary>
		void HandleTeamDismiss(){
			UIMatchGlobal.TeamMembers.Clear();
			UIGlobal.MoreMatching_InAndOutMoreMatchingScene(false);
			UIMatchGlobal.BackLeagueMatchScene();
		}
		
		/// <summary>
		/// 573 队伍邀请/申请通知: [Delphi UTF8 名字18][byte 类型 (ApplyLogType.Type: 0邀请中, 1加入, 2拒绝, 4离开)]
		/// </summary>
		void HandleTeamApplyNotify(){
			string name = netMessage.GetDelphiStringByUTF8(4);
			// Entries are keyed by name. A repeated notice for the same player only overwrites
			// Type, so the log holds one entry per name.
			ApplyLogType log = UIMatchGlobal.ApplyFriendLog.Find(item => item.Name == name);
			if(log == null){
				log = new ApplyLogType();
				log.Name = name;
				UIMatchGlobal.ApplyFriendLog.Add(log);
			}
			// The type byte follows the 19-byte name field.
			log.Type = netMessage.GetInt8(23);
			UIMatchGlobal.GameUpdateApplyLog();
		}
	}
}
