namespace Game{
	using GUIGlobal;
	using GameUI;
	
	/// <summary>
	/// 个人信息 (大厅): 改头像、改名字(用改名卡)、各种战斗的战绩
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 186 改头像结果 (OnChangeIcon 发 138): [byte 新头像FaceID]
		/// </summary>
		void HandleChangeIcon(){
			byte faceID = netMessage.GetInt8(4);
			GameGloble.PlayerInfo.FaceID = faceID;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID = faceID;
			UIGlobal.GameUpdateHallPlayerHead();
			if(UIGlobal.theHallControl != null){
				UIGlobal.theHallControl.UpdatePlayerHead();
			}
			UIGlobal.GameUpdatePlayerInfo();
		}
		
		/// <summary>
		/// 185 改名字结果 (OnChangeName 发 137): [byte 结果(0成功, 否则UITxtInfo消息号)][Delphi UTF8 名字18 (成功时的新名字)]
		/// </summary>
		void HandleChangeName(){
			byte result = netMessage.GetInt8(4);
			if(result != 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
				UIGlobal.GameUpdatePlayerInfo();
				return;
			}
			GameGloble.PlayerInfo.NickName = netMessage.GetDelphiStringByUTF8(5);
			UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = GameGloble.PlayerInfo.NickName;
			UIGlobal.GameUpdatePlayerInfo();
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(UITxtInfo.ChangeNameSuccess), null);
		}
		
		/// <summary>
		/// 198 各种战斗的战绩 (OnQueryMapHistory 发 117): [byte 数量] 然后每个 [byte 匹配类型][byte MapID][uint 场数][uint 胜场]
		/// </summary>
		void HandleMapHistory(){
			UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Clear();
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				int offset = 5 + i * 10;
				MapFightInfo info = new MapFightInfo();
				info.MapName = UIService.GetGameModeTxt(netMessage.GetInt8(offset), netMessage.GetInt8(offset + 1));
				info.FightNum = (uint)netMessage.GetInt32(offset + 2);
				info.WinNum = (uint)netMessage.GetInt32(offset + 6);
				UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Add(info);
			}
			UIGlobal.GameUpdatePlayerInfo();
		}
	}
}
