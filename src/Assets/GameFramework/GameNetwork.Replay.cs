/*
 * Writes the opening packets of a fight recording so playback can rebuild the player and room
 * state without a server. It writes a synthetic player-ID packet, then a synthetic room-data
 * packet built from the current room tables, then the start-game packet itself. Each buffer goes
 * to GameRecorder.Add in that order.
 */
namespace Game{
	using System;
	using GUIGlobal;
	using MyNetwork;
	
	/// <summary>
	/// 录像: 战斗从开始游戏(165)起录下收到的包(ProcessPacket -> GameRecorder.Add), 结算界面(FightEnd)保存;
	/// 播放时这些包不经服务器交给 HandleMessage (GameRecorder.Update -> AddMessage)
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 开始游戏时开始录像: 先录下自己的物件ID(51, HandlePlayerID 的格式: 播放时主角是录像者的英雄)和所在房间的资料
		/// (154, HandleRoomData 的格式), 播放时由它得到地图和自己的座位(进入战斗场景与 GameGloble.StartGame 要用的地图),
		/// 然后录下这个开始游戏的包。
		/// 只录结算界面会保存的战斗(FightEnd.Start: 地图1、2, 不是裁判/观战, 有座位); 播放录像时不录。
		/// </summary>
		void StartRecordFight(){
			if(GameRecorder.Playing || UIGlobal.MapID > 2 || UIGlobal.IsJudge || UIRoomGlobal.MyHeroPosition < 0){
				return;
			}
			GameRecorder.StartRecord();
			PacketBuffer id = new PacketBuffer(8);
			// The size field is the constant 8, the same as the buffer capacity.
			id.AddBytes(BitConverter.GetBytes((ushort)8));
			id.AddBytes(BitConverter.GetBytes(MsgType.MSG_NOTIFY_PLAYER_ID));
			id.AddBytes(BitConverter.GetBytes(GameGloble.MainActorID));
			GameRecorder.Add(id.mBuffer);
			PacketBuffer pb = new PacketBuffer(8 + maxConnectCount * 24);
			// The total length is not known until every seat is written, so a zero placeholder is
			// written now and patched below.
			pb.AddBytes(BitConverter.GetBytes((ushort)0));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_HALL_NOTIFY_ROOM_DATA));
			pb.AddByte((byte)UIGlobal.MapID);
			pb.AddByte((byte)UIRoomGlobal.roomPlayerNum);
			pb.AddByte((byte)(UIRoomGlobal.IsCompetition ? 7 : 0));
			pb.AddByte((byte)(UIRoomGlobal.MyHeroPosition + 1));
			for(int i = 0; i < maxConnectCount; i++){
				RoomPlayerInfo seat = UIRoomGlobal.roomPlayers[i];
				// Packs the flags into one byte: bit 0 is active, bit 1 is AI, and the state goes
				// from bit 4 up.
				pb.AddByte((byte)((seat.Active ? 1 : 0) | (seat.IsAI ? 2 : 0) | seat.State << 4));
				pb.AddDelphiStringByUTF8(seat.Name, 18);
				pb.AddByte((byte)seat.HeroID);
				pb.AddByte((byte)seat.SkinID);
				pb.AddByte(seat.Skill1);
				pb.AddByte(seat.Skill2);
			}
			// Overwrites the two placeholder bytes with the real length, in the byte order
			// BitConverter used for them.
			byte[] size = BitConverter.GetBytes((ushort)pb.Length);
			pb.mBuffer[0] = size[0];
			pb.mBuffer[1] = size[1];
			GameRecorder.Add(pb.mBuffer);
			GameRecorder.Add(netMessage.mBuffer);
		}
	}
}
