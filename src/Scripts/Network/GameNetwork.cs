/*
 * Turns incoming server messages into updates of the shared UI and game state, and builds some
 * outgoing packets for chat, purchases and third-party login. Each Handle method reads its fields
 * from `netMessage` at fixed byte offsets. Most start at offset 4, past the 2-byte length and
 * 2-byte protocol id that the Send methods here write first. Results land in static holders such
 * as `UIGlobal`, `UIRoomGlobal` and `GameGloble`, and each handler then calls a refresh method so
 * the UI redraws. Battle handlers use the seat-indexed `UIGlobal.allPlayerInfo` table, which
 * `HandleCopyActorsID` fills and the later score, death, chat and surrender messages read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using GUIGlobal;
using GameUI;
using ArmyAnt;
using System;
using MyNetwork;
using Game.MessagePacket;

namespace Game
{
	public partial class GameNetwork
	{
		/// <summary>
		/// Fills the per-seat player table from a server roster: game time, elapsed seconds, then a
		/// count-prefixed list of 6-byte records (seat, hero level, object id).
		/// </summary>
		private void HandleCopyActorsID()
		{
			int startIdx = 4;

			uint gametime = (uint)netMessage.GetInt32(startIdx);
			startIdx += 4;
			// Game time only moves forward; a server value older than the local one is ignored.
			if (GameGloble.GameTime < gametime)
			{
				GameGloble.GameTime = gametime;
			}

			ushort elapseTime = (ushort)netMessage.GetInt16(startIdx);
			startIdx += 2;
			UIGlobal.GameTime = elapseTime;
			if (GameGloble.JudgMode)
			{
				UIGlobal.GameRefreshGameTime();
			}

			int num = netMessage.GetInt8(startIdx++);
			for (int i = 0; i < num; ++i)
			{
				byte seatID = netMessage.GetInt8(startIdx++);
				byte heroLevel = netMessage.GetInt8(startIdx++);
				int objectID = netMessage.GetInt32(startIdx);
				startIdx += 4;

				// Seats arrive 1-based and valid ones run 1..maxConnectCount. The record's bytes
				// were already read, so skipping a bad seat keeps later records aligned.
				if (seatID <= 0 || seatID > maxConnectCount)
				{
					continue;
				}
				// Converts to the 0-based index into allPlayerInfo, so wire seat 1 becomes slot 0.
				--seatID;

				AllPlayersInfo playerInfo = UIGlobal.allPlayerInfo[seatID];
				if (playerInfo == null)
				{
					playerInfo = new AllPlayersInfo();
					UIGlobal.allPlayerInfo[seatID] = playerInfo;
				}
				CDTime ct;
				// Revive timers are keyed by the 0-based slot, so a seat keeps one CDTime across
				// repeated roster messages instead of adding a new entry to CDTimeList each time.
				string s = "Player" + seatID.ToString();
				if (!UIGlobal.CDTimes.TryGetValue(s, out ct))
				{
					ct = new CDTime();
					playerInfo.DieTime = ct;
					UIGlobal.CDTimes.Add(s, ct);
					UIGlobal.CDTimeList.Add(ct);
				}
				else
				{
 					playerInfo.DieTime = ct;
				}
				playerInfo.ObjID = objectID;
				playerInfo.HeroLv = heroLevel;
			}
			UIService.ReadyStateColumn();
			UIGlobal.GameRefreshArmyStaticDate();
		}

		/// <summary>
		/// Applies a score snapshot: both teams' scores, then per-seat level, death, kill and
		/// assist counters, remaining revive seconds and six equipment slots.
		/// </summary>
		private void HandleCopyActorsScore()
		{
			int startIdx = 4;

			uint serverGameTime = (uint)netMessage.GetInt32(startIdx);
			startIdx += 4;
			// delt is how many ticks the local clock is ahead of the server's time. It stays 0
			// when local time is behind.
			int delt = 0;
			if (GameGloble.GameTime > serverGameTime)
			{
				delt = (int)(GameGloble.GameTime - serverGameTime);
			}

			ushort elapseTime = (ushort)netMessage.GetInt16(startIdx);
			startIdx += 2;
			UIGlobal.GameTime = elapseTime;

			int myScore = netMessage.GetInt8(startIdx++);
			int otherScore = netMessage.GetInt8(startIdx++);
			// The server sends scores from the odd-seat side's view. Even seats swap them so
			// MyScore is always the viewer's team.
			if (GameGloble.RoomSeatID % 2 == 1)	// 攻方
			{
				UIGlobal.MyScore = myScore;
				UIGlobal.OtherScore = otherScore;
			}
			else
			{
				UIGlobal.MyScore = otherScore;
				UIGlobal.OtherScore = myScore;
			}
			UIGlobal.GameRefreshScoreInfo();
			UIWatchGlobal.OnUpdateKill();

			int num = netMessage.GetInt8(startIdx++);
			for (int i = 0; i < num; ++i)
			{
				byte seatID = netMessage.GetInt8(startIdx++);
				byte lv = netMessage.GetInt8(startIdx++);
				int deadNum = netMessage.GetInt8(startIdx++);
				int killNum = netMessage.GetInt8(startIdx++);
				int helpAttackNum = netMessage.GetInt8(startIdx++);
				int reLiveSecs = (ushort)netMessage.GetInt16(startIdx);
				startIdx += 2;

				AllPlayersInfo actorInfo = UIGlobal.GetAllPlayersInfo(seatID);
				if (actorInfo != null)
				{
					actorInfo.HeroLv = lv;
					actorInfo.DieNum = deadNum;
					actorInfo.KillNum = killNum;
					actorInfo.HelpAttack = helpAttackNum;

					if (reLiveSecs > 0)
					{
						// Revive time is shortened by the local lead. Example: local 1005, server
						// 1000, 12 seconds sent gives 12 - 5 = 7.
						actorInfo.DieTime.MaxCDTime = reLiveSecs - delt;
					}
					else
					{
						actorInfo.DieTime.MaxCDTime = 0;
						// A zero revive time for the viewer's own seat also tells the UI that the
						// viewer's revive countdown is not running.
						if (seatID == GameGloble.RoomSeatID)
							UIGlobal.GameRefreshPlayerReviveTime(false);
					}
					// Restarts the countdown from the new maximum.
					actorInfo.DieTime.CurrCDTime = actorInfo.DieTime.MaxCDTime; 

					// Six 2-byte item ids follow the counters. Each one is turned into an icon and
					// a sort value for its equipment slot.
					for (int j = 0; j < 6; ++j)
					{
						ushort itemID = (ushort)(netMessage.GetInt16(startIdx));
						startIdx += 2;
						actorInfo.Equips[j] = ItemList.GetItemIcon(itemID);
						actorInfo.EquipSort[j] = ItemList.GetItemSort(itemID);
					}
				}
			}
			UIGlobal.GameRefreshFightingStatistics();
		}

		/// <summary>
		/// Builds a kill-streak announcement and queues it in FightingKillInfoTempList; nothing is
		/// shown from this method.
		/// </summary>
		private void HandleActorKillerLinkNum()
		{
			PktByte2 pktByte2 = new PktByte2();
			pktByte2 = (PktByte2)MyCommon.BytesToStruct(netMessage.mBuffer, pktByte2.GetType());
			// Byte1 packs the seat in its low nibble and the killer's camp in its high nibble. For
			// example, 0x21 means seat 1, camp 2.
			int seatID = pktByte2.Byte1 & 0x0F;
			int heroSide = pktByte2.Byte1 >> 4;
			AllPlayersInfo actorInfo = UIGlobal.GetAllPlayersInfo(seatID);
			if (actorInfo != null)
			{
				KillInfo info = new KillInfo();
				info.KillID = actorInfo.HeroID;
				// 判断左右方
				// 裁判模式下，需要依据自己所在阵营显示，杀人者及被杀者名称颜色
				if (UIGlobal.IsJudge)
				{
					// In judge mode the reference camp comes from MainActor, otherwise from
					// ActorData. HeroSide is 0 when the killer shares that camp and 1 otherwise.
					if (heroSide == GameGloble.MainActor.Camp)
					{
						info.HeroSide = 0;
					}
					else
					{
						info.HeroSide = 1;
					}
				}
				else
				{
					if (heroSide == GameGloble.ActorData.Camp)
					{
						info.HeroSide = 0;
					}
					else
					{
						info.HeroSide = 1;
					}
				}

				info.KillInfoType = FightKillInfoType.Fight_SingleHeroKillInfo;
				if (pktByte2.Byte2 <= maxConnectCount)
				{
					// Streak counts up to maxConnectCount map onto FightKillNum by an offset of 7,
					// so the enum order must match. A count of 3 gives value 10, and anything
					// higher uses the largest bucket.
					info.killNumType = (FightKillNum)(pktByte2.Byte2 + 7); // 注意顺序
				}
				else
				{
					info.killNumType = FightKillNum.Fight_KillMoreTenPlayer;
				}
				string headName = actorInfo.HeroName + "(" + actorInfo.FaceName + ")";
				if (actorInfo.IsAI)
				{
					// For AI players the name and face name trade places in the heading.
					headName = actorInfo.FaceName + "(" + actorInfo.HeroName + ")";
				}
				info.InfoDescribe = UIService.TxtAddChannel(UIService.GetTitleText(headName, pktByte2.Byte2, heroSide), SCType.SC_Map);
				UIGlobal.FightingKillInfoTempList.Add(info);
			}
		}

		/// <summary>
		/// Sets a player's revive countdown. This packet is the reverse of the kill packet: Byte1
		/// holds the seconds and Byte2's low nibble holds the seat.
		/// </summary>
		private void HandleOtherActorRevivalTime()
		{
			PktByte2 pkt = new PktByte2();
			pkt = (PktByte2)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			int seatID = pkt.Byte2 & 0x0F;
			AllPlayersInfo actorInfo = UIGlobal.GetAllPlayersInfo(seatID);
			if (actorInfo != null)
			{
				actorInfo.DieTime.MaxCDTime = pkt.Byte1;
				// Current time is reset to the new maximum, and then the statistics panel and the
				// seat's state column are refreshed.
				actorInfo.DieTime.CurrCDTime = actorInfo.DieTime.MaxCDTime; 
				UIGlobal.GameRefreshFightingStatistics();
				UIService.UpdateStateColumnDie(actorInfo.ObjID);
			}
		}

		// 角色离开
		private void HandleActorLeave()
		{
			// A single seat byte follows the header; zero or anything above maxConnectCount drops
			// the message.
			int seatID = netMessage.GetInt8(4);
			if (seatID <= 0 || seatID > maxConnectCount)
				return;
				
			AllPlayersInfo playerInfo = UIGlobal.GetAllPlayersInfo(seatID);
			if (playerInfo != null)
			{
				// The announcement shows hero name and face name, colored by whether the leaver
				// shares the viewer's camp.
				string heroName = playerInfo.HeroName + "(" + playerInfo.FaceName + ")";
				string colorStr;
				AllPlayersInfo iplayerInfo = UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
				if (iplayerInfo != null)	// 普通模式下，左右阵营区分颜色
				{
					if (iplayerInfo.Camp == playerInfo.Camp)
					{
						colorStr = "[08E103]";	// 绿色
					}
					else
					{
						colorStr = "[F23530]";	// 洋红色
					}
				}
				else	// 裁判模式下
				{
					colorStr = "[FFFF00]";		// 黄色，只显示系统消息，不区分阵营
				}

				// The message template gets the color tag as argument 0 and the name as argument
				// 1, and the result goes into the room chat feed on the map channel.
				string str = string.Format(UIGlobal.GetMessageStr(2411), colorStr, heroName);
				UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(str, SCType.SC_Map));
				UIGlobal.GameRefreshFightingChatInfo();

				// Marks the seat offline in the state column using the object id stored by
				// HandleCopyActorsID.
				UIService.UpdateStateColumnOnline(playerInfo.ObjID, false);
			}
		}

		// 角色重连
		private void HandleActorReLogon()
		{
			// Same layout and checks as HandleActorLeave, but it marks the player back online and
			// uses its own template and judge-mode color.
			int seatID = netMessage.GetInt8(4);
			if (seatID <= 0 || seatID > maxConnectCount)
				return;
			
			AllPlayersInfo playerInfo = UIGlobal.GetAllPlayersInfo(seatID);
			if (playerInfo != null)
			{
				string heroName = playerInfo.HeroName + "(" + playerInfo.FaceName + ")";
				string colorStr;
				AllPlayersInfo iplayerInfo = UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
				if (iplayerInfo != null)	// 普通模式下，左右阵营区分颜色
				{
					if (iplayerInfo.Camp == playerInfo.Camp)
					{
						colorStr = "[08E103]";	// 绿色
					}
					else
					{
						colorStr = "[F23530]";	// 洋红色
					}
				}
				else	// 裁判模式下
				{
					colorStr = "[F8A301]";		// 橙色，只显示系统消息，不区分阵营
				}

				string str = string.Format(UIGlobal.GetMessageStr(2412), colorStr, heroName);
				UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(str, SCType.SC_Map));
				UIGlobal.GameRefreshFightingChatInfo();

				UIService.UpdateStateColumnOnline(playerInfo.ObjID, true);
			}
		}

		/// <summary>
		/// Announces a surrender vote. Only a vote started by the viewer's own camp resets the
		/// tally and opens the surrender panel.
		/// </summary>
		private void HandleCopySurrenderStart()
		{
			// The wire seat is 1-based, so subtracting 1 gives the allPlayerInfo index; 0 becomes
			// -1 and fails the range test.
			int seatID = netMessage.GetInt8(4) - 1;
			if (seatID >= 0 && seatID < maxConnectCount )
			{
                if(UIGlobal.allPlayerInfo[seatID]!=null)
                {
                    string heroName = UIGlobal.allPlayerInfo[seatID].HeroName + "(" + UIGlobal.allPlayerInfo[seatID].FaceName + ")";
                    string colorStr;
                    if (GameGloble.ActorData.Camp == UIGlobal.allPlayerInfo[seatID].Camp)
                    {
                        colorStr = "[08E103]";	// 绿色
                        // 我方发起投降
                        UIGlobal.surrenderInfo.AgreeCount = 1;
                        UIGlobal.surrenderInfo.RefuseCount = 0;
                        // The initiator has already voted, so only other teammates get the agree
                        // and refuse buttons.
                        if (GameGloble.MainActor.ObjectID == UIGlobal.allPlayerInfo[seatID].ObjID)	// 发起者隐藏赞同和反对按钮
                        {
                            UIGlobal.SetAgreeRefuseActive(false);
                        }
                        else
                        {
                            UIGlobal.GameUpdateVoteInfo();
                            UIGlobal.SetAgreeRefuseActive(true);
                        }
                        UIGlobal.SetSurrenderActive(true);
                    }
                    else
                    {
                        colorStr = "[F23530]";	// 洋红色
                    }

                    string str = string.Format(UIGlobal.GetMessageStr(2413), colorStr, heroName);
                    UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(str, SCType.SC_Map));
                    UIGlobal.GameRefreshFightingChatInfo();
                }
			}

			// The vote display refreshes even when the seat was invalid or empty.
			UIGlobal.GameUpdateVoteInfo();
		}

		/// <summary>
		/// Each yes packet adds one vote; the packet carries no voter data.
		/// </summary>
		private void HandleCopySurrenderYes()
		{
			UIGlobal.surrenderInfo.AgreeCount++;
			UIGlobal.GameUpdateVoteInfo();
		}

		private void HandleCopySurrenderNo()
		{
			UIGlobal.surrenderInfo.RefuseCount++;
			UIGlobal.GameUpdateVoteInfo();
		}

		/// <summary>
		/// One byte holds the camp in its high nibble and the outcome in its low nibble. For
		/// example, 0x21 means camp 2 with a nonzero result, which picks template 2414.
		/// </summary>
		private void HandleCopySurrenderResult()
		{
			int info = netMessage.GetInt8(4);
			int result = info & 0x0F;
			info >>= 4;
			string campName, colorStr;
			if (GameGloble.ActorData.Camp == info)
			{
				campName = UIGlobal.GetMessageStr(2403);
				colorStr = "[08E103]";	// 绿色
			}
			else
			{
				campName = UIGlobal.GetMessageStr(2404);
				colorStr = "[F23530]";	// 洋红色
			}

			string str;
			if (result > 0)
			{
				str = string.Format(UIGlobal.GetMessageStr(2414), colorStr, campName);
			}
			else
			{
				str = string.Format(UIGlobal.GetMessageStr(2415), colorStr, campName);
			}
			UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(str, SCType.SC_Map));
			UIGlobal.GameRefreshFightingChatInfo();

			// Any result closes the surrender panel, whichever camp voted.
			UIGlobal.SetSurrenderActive(false);	// 投降界面取消
		}

		/// <summary>
		/// Shows a map ping: a byte with the 1-based seat in its high nibble and the hint type in
		/// its low nibble, then grid X and grid Z bytes.
		/// </summary>
		private void HandleCopyMapHint()
		{
			int info = netMessage.GetInt8(4);
			// For example, 0x35 gives seat index 2 and hint type 5.
			int seatID = (info >> 4) - 1;
			info &= 0x0F;
			byte GridX = netMessage.GetInt8(5);
			byte GridZ = netMessage.GetInt8(6);

            if (seatID >= 0 && seatID < maxConnectCount)
            {
                if (UIGlobal.allPlayerInfo[seatID] != null)
                {
                    UIService.MapHint(UIGlobal.allPlayerInfo[seatID].HeroName + "(" + UIGlobal.allPlayerInfo[seatID].FaceName + ")", (byte)info, GridX, GridZ);
                }
            }

			// The map label is updated even when the seat is invalid. Grid X goes into x, grid Z
			// into y, and z is fixed at -10.
			Vector3 heroPoit;
			heroPoit.x = GridX;
			heroPoit.y = GridZ;
			heroPoit.z = -10;
			UIGlobal.GameUpdateMapLab((MapLab)info, heroPoit);
		}

		private void HandleCopyTimeCorrect()
		{
			// Unlike the other handlers, elapsed seconds are read at offset 8, so the four bytes
			// after the header are skipped.
			ushort elapseTime = (ushort)netMessage.GetInt16(8);
			UIGlobal.GameTime = elapseTime;
			UIGlobal.GameRefreshGameTime();
		}

		private void HandleCopyHookWarning()
		{
            // 新手引导期间，屏蔽挂机提醒消息
            if ((int)UIGuiderGlobal.Progress == 0)
            {
                UIGlobal.IsHookWarning = true;
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,
                    UIGlobal.GetMessageStr(1057), OnHookWarnReturn);
                if (UIGlobal.mapUI != null)
                    UIGlobal.mapUI.MoveMap(true);
            }
		}

		// 暂停
		private void HandleCopyPause()
		{
			GameGloble.IsPause = true;
			
			// Any action in progress on the main actor is cancelled when the pause starts.
			if (GameGloble.MainActor != null)
				GameGloble.MainActor.CancelAction();
				
            byte type = 0;
            byte camp = 0;
            // The type and camp bytes are optional. A bare header leaves both at 0 in the notice
            // text.
            if (netMessage.msgSize() > 4)
            {
                type = netMessage.GetInt8(4);
                camp = netMessage.GetInt8(5);
            }

            UIGlobal.GameSetSuspendNotice(GameGloble.IsPause, UIGlobal.GetMessageStr(2044) + "[00FF00]" + type + "[-]:[FF0000]" + camp + "[-]");
			UIWatchGlobal.UpdatePauseOrStartIcon(GameGloble.IsPause);
			UIGlobal.GameUpdatePauseGameLabel(GameGloble.IsPause);
		}
		
		// 取消暂停
		private void HandleCopyCancelPause()
		{
			GameGloble.IsPause = false;
			
            // Clears the pause notice and sets the same icon and label back to the running state.
            UIGlobal.GameSetSuspendNotice(GameGloble.IsPause, string.Empty);
			UIWatchGlobal.UpdatePauseOrStartIcon(GameGloble.IsPause);
			UIGlobal.GameUpdatePauseGameLabel(GameGloble.IsPause);
		}

        // 准备暂停
        private void HandleCopyPreparePause()
        {
            // The second argument tells the two prepare messages apart: 0 for a pending pause, 1
            // for a pending resume.
            UIGlobal.SuspendGame(true, 0);
        }

        // 准备取消暂停
        private void HandleCopyPrepareCancelPause()
        {
            UIGlobal.SuspendGame(true, 1);
        }

		private void HandleCopyIsCompetition()
		{
			UIRoomGlobal.IsCompetition = true;
		}

		/// <summary>
		/// Callback for the hook warning notice. It clears the warning flag, reconnects if the
		/// socket dropped, and moves the map back.
		/// </summary>
		private void OnHookWarnReturn(bool notice)
		{
			UIGlobal.IsHookWarning = false;

			if (!Connected())
			{
				ReconnectServer();
			}

			if (UIGlobal.mapUI != null)
            {
                // 兼容BVT表情互动，如果主界面已经打开，点击确认，摄像机就不回去
                if (UIGlobal.fightingMainMenu != null && UIGlobal.fightingMainMenu.gameObject.activeSelf)
                {
                    return;
                }

				UIGlobal.mapUI.MoveMap(false);
            }
		}

		/// <summary>
		/// Layout: chat type at offset 4, a fixed 19-byte speaker name field at 5, then the chat
		/// text up to the end of the message.
		/// </summary>
		private void HandleActorMapChat()
		{
			byte color = 0;
			int idx = 4;
			byte chatType = netMessage.GetInt8(idx++);
			string headName = netMessage.GetDelphiStringByUTF8(idx);
			idx += 19;
			string chat = netMessage.GetString(idx, netMessage.msgSize() - idx);

			if (chatType == (byte)ChatType.CT_Team)
			{
                UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(string.Format("[08E103]{0}[-]:", headName)
				                             + string.Format("[FFFFFF]{0}[-]", chat),SCType.SC_MapTeam));
			}
			else if (chatType == (byte)ChatType.CT_NormalCampEx)
			{
				// 不同阵营聊天，需要根据聊天者阵营显示聊天者名称颜色
				color = 0;
				// The speaker's camp is found by matching hero names, and the first match wins.
				// With no match, color stays 0 and is compared against the viewer's camp as-is.
				for (int i = 0; i < UIGlobal.allPlayerInfo.Length; ++i)
				{
					if (UIGlobal.allPlayerInfo[i] != null && headName == UIGlobal.allPlayerInfo[i].HeroName)
					{
						color = UIGlobal.allPlayerInfo[i].Camp;
						break;
					}
				}
                UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(string.Format("{0}{1}:[-]",
				                             color == GameGloble.ActorData.Camp ? "[08E103]" : "[F23530]", headName)
				                             + string.Format("[FFFFFF]{0}[-]", chat),SCType.SC_MapWord));
			}
			else if (chatType == (byte)ChatType.CT_View)
			{
				// 裁判模式下选角后的聊天信息
                UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(string.Format("[FFFFFF]{0}[-]:", headName)
                                             + string.Format("[FFFFFF]{0}[-]", chat), SCType.SC_View));
			}

			// The chat view refreshes even for chat types that matched no branch and added
			// nothing.
			UIGlobal.GameRefreshFightingChatInfo();
		}

		private void HandleActorShortcatChat()
		{
			// Shortcut chat uses the same 19-byte name field at offset 4, so the shortcut type
			// sits at 23. The text comes from a local table, not from the packet.
			string headName = netMessage.GetDelphiStringByUTF8(4);
			byte shortcatType = netMessage.GetInt8(23);
			string chat =  UIService.GetShortchatString(shortcatType);

            UIRoomGlobal.ChatInfo.Add(UIService.TxtAddChannel(string.Format("[08E103]{0}[-]:", headName)
				                            + string.Format("[FFFFFF]{0}[-]", chat), SCType.SC_MapTeam));

			UIGlobal.GameRefreshFightingChatInfo();
		}
	
		/// <summary>
		/// Rebuilds the hero selection lists from scratch. Clearing them first means repeated calls
		/// do not stack duplicates.
		/// </summary>
		public  void UpdatePlayerCanChooseHero ()
		{
			UIRoomGlobal.TotalAllHeroList.Clear ();
			UIRoomGlobal.AllHeroList.Clear ();
			UIRoomGlobal.AllPHYHeroList.Clear();
			UIRoomGlobal.AllMAGHeroList.Clear ();
			UIRoomGlobal.AllDEFHeroList.Clear ();			
			
			// Hero ids 1 through 255 are scanned, and this bound limits which ids FreeHeros,
			// BuyHeros and ShutHeros can describe.
			for (ushort i = 1; i < 256; ++i) // 注意此处上限值
			{
				TyHero lp_Hero = HeroList.FindHero(i);

				if (lp_Hero == null)
					continue;
				UIRoomGlobal.TotalAllHeroList.Add(i); //添加所有英雄
				// A hero must be free or bought and must not be shut to be selectable.
				if (UIRoomGlobal.FreeHeros[i] == 0 && UIRoomGlobal.BuyHeros[i] == 0)
					continue;
				if (UIRoomGlobal.ShutHeros[i])
					continue;

				HeroBriefInfo lp_PlayerHero;
				HeroInfo hInfo;
				
				// Free and owned flags are set only when the hero is in both dictionaries, but the
				// hero is still added to AllHeroList when either lookup fails.
				if (UIPlayerGlobal.AllTYHeroList.TryGetValue(lp_Hero.ID, out lp_PlayerHero)
				    && UIGlobal.AllTYHeroInfo.TryGetValue(lp_Hero.ID, out hInfo))
				{
					if (UIRoomGlobal.FreeHeros [i] != 0)
					{
						lp_PlayerHero.ISFree = true;
					}
					if (UIRoomGlobal.BuyHeros [i] != 0)
					{
						lp_PlayerHero.IsOwn = true;
						hInfo.IfHave = true;
						if (!UIPlayerGlobal.TheOwnHeroList.ContainsKey (lp_Hero.ID))
						{
							UIPlayerGlobal.TheOwnHeroList.Add (lp_PlayerHero.HeroID, lp_PlayerHero);
						}
					}
				}
                UIRoomGlobal.AllHeroList.Add(lp_Hero.ID);
			}

		}

		/// <summary>
		/// Sends a chat line: a length word, the protocol id, the channel byte, then the UTF-8 text
		/// capped at 200 bytes.
		/// </summary>
		public void SendPlayerTalking(byte Channel, string Chat)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(Chat);
			int len = bytes.Length;
			if (len > 200)
				len = 200;

			PacketBuffer packet = new PacketBuffer((ushort)(len + 10));
			// The length word counts every byte written. For example, "hi" is 2 bytes, so the word
			// is 2 + 5 = 7 (length, protocol, channel and text).
			packet.AddBytes(BitConverter.GetBytes((ushort)(len + 5)));
			packet.AddBytes(BitConverter.GetBytes((ushort)WorldServerProtocol.C2W_PlayerTalking_Extend));
			packet.AddByte(Channel);
			packet.AddBytes(bytes, len);
			tcpClient.Send(packet);
		}

		/// <summary>
		/// Layout: channel at 4, a 19-byte sender name at 5, then the text from offset 24 to the
		/// end of the message.
		/// </summary>
		private void HandlePlayerTalking()
		{
			byte channel = netMessage.GetInt8(4);
			string playerName = netMessage.GetDelphiStringByUTF8(5);
			int idx = 24;
			string chat = netMessage.GetString(idx, netMessage.msgSize() - idx);
			TalkInfo info = new TalkInfo();
			info.name = playerName;
			info.chattext = chat;
			if (channel == (byte)ChatChannelType.Guild)
			{
				// Guild and world histories are capped at 100 entries by dropping the oldest
				// before adding a new one.
				if (UIChatGlobal.ChatGuildList.Count >= 100)
				{
					UIChatGlobal.ChatGuildList.RemoveAt(0);
				}
                UIChatGlobal.ChatGuildList.Add(info);
				UIChatGlobal.UPdateChatInfo (SocialType.Hall_Guild);
				// The red-point tip is recomputed only while the matching chat is flagged open,
				// and the hall's chat marker is only switched on, never off, here.
				if (UIChatGlobal.GuildChatIsOpen)
				{
					UIChatGlobal.isShowGuildChatTip=UIChatGlobal.IfShowRedPoint (SocialType.Hall_Guild);
					if(UIChatGlobal.isShowGuildChatTip&&UIGlobal.theHallControl!=null)
					{
						UIGlobal.theHallControl.SetChatMessageActive(true);
					}
				}
				if (UIGlobal.theHallControl != null)
				{
					UIGlobal.theHallControl.UpdateHallShortCutChatInfo(channel, info);
				}
			}
			else if (channel == (byte)ChatChannelType.World)
			{
				if (UIChatGlobal.ChatWorldList.Count >= 100)
				{
                    UIChatGlobal.ChatWorldList.RemoveAt(0);
				}
                UIChatGlobal.ChatWorldList.Add(info);
				UIChatGlobal.UPdateChatInfo (SocialType.Hall_World);
				if(UIChatGlobal.WorldChatIsOpen)
				{
					UIChatGlobal.isShowWorldChatTip=UIChatGlobal.IfShowRedPoint (SocialType.Hall_World);
					if(UIChatGlobal.isShowWorldChatTip&&UIGlobal.theHallControl!=null)
					{
						UIGlobal.theHallControl.SetChatMessageActive(true);
					}
				}
				if (UIGlobal.theHallControl != null)
				{
					UIGlobal.theHallControl.UpdateHallShortCutChatInfo(channel, info);
				}
			}
			else if (channel == (byte)ChatChannelType.Team)
			{
				UIMatchGlobal.GameUpdateTeamChat(playerName, chat);
			}
			else
			{
				// Messages on unknown channels are only logged.
				Debug.Log("[Unknow] " + playerName + ":" + chat);
			}
		}

		private void HandleLeagueClose()
		{
			UIService.LeagueClose();
		}

		/// <summary>
		/// Reads league limits: one byte per level entry, one weekday bitmask byte, then one 2-byte
		/// value per time entry. The array lengths decide how many bytes are read.
		/// </summary>
		private void HandleLeagueTime()
		{
			int idx = 4;
			for (int i=0; i<UIGlobal.LeagueLvLimite.Length; ++i)
			{
				UIGlobal.LeagueLvLimite[i] = netMessage.GetInt8(idx);
				++idx;
			}
			byte b_week = netMessage.GetInt8(idx);
			++idx;

			for (int i=0; i<UIGlobal.LeagueTimeLimite.Length; ++i)
			{
				UIGlobal.LeagueTimeLimite[i] = netMessage.GetInt16(idx);
				idx += 2;
			}

			for (int i=0; i<UIGlobal.LeagueWeekLimite.Length; ++i)
			{
				// Weekdays are read from the most significant bit down. For b_week 0xC0, i=0 and
				// i=1 are true and i=2 is false.
				UIGlobal.LeagueWeekLimite[i] = ((b_week << i) & (int)128) > 0;
			}
		}

		private void HandleLeagueMatchExpand()
		{
			UIService.LeagueMatchExpand();
		}

		private void HandleLeagueVerifyRet()
		{
			// Level and sub-level are stored on PlayerInfo and then passed to the UI; the four
			// level handlers below follow the same pattern.
			byte b_Level = netMessage.GetInt8(4);
			byte b_SubLevel = netMessage.GetInt8(5);
			GameGloble.PlayerInfo.LeagueLevel = b_Level;
			GameGloble.PlayerInfo.LeagueSubLevel = b_SubLevel;
			UIService.LeagueVerifyRet(b_Level, b_SubLevel);
		}

		private void HandleLeagueLevelDown()
		{
			byte b_Level = netMessage.GetInt8(4);
			byte b_SubLevel = netMessage.GetInt8(5);
			GameGloble.PlayerInfo.LeagueLevel = b_Level;
			GameGloble.PlayerInfo.LeagueSubLevel = b_SubLevel;
			UIService.LeagueLevelDown(b_Level, b_SubLevel);
		}

		private void HandleLeagueLevelUpStart()
		{
			byte b_Level = netMessage.GetInt8(4);
			byte b_SubLevel = netMessage.GetInt8(5);
			// A third byte at offset 6 is passed only to the level-up start UI and is not stored.
			byte b_Level2 = netMessage.GetInt8(6);
			GameGloble.PlayerInfo.LeagueLevel = b_Level;
			GameGloble.PlayerInfo.LeagueSubLevel = b_SubLevel;
			UIService.LeagueLevelUpStart(b_Level, b_SubLevel, b_Level2);
		}

		private void HandleLeagueLevelUpSucc()
		{
			byte b_Level = netMessage.GetInt8(4);
			byte b_SubLevel = netMessage.GetInt8(5);
			GameGloble.PlayerInfo.LeagueLevel = b_Level;
			GameGloble.PlayerInfo.LeagueSubLevel = b_SubLevel;
			UIService.LeagueLevelUpSCC(b_Level, b_SubLevel);
		}

		private void HandleLeagueLevelUpFail()
		{
			byte b_Level = netMessage.GetInt8(4);
			byte b_SubLevel = netMessage.GetInt8(5);
			GameGloble.PlayerInfo.LeagueLevel = b_Level;
			GameGloble.PlayerInfo.LeagueSubLevel = b_SubLevel;
			UIService.LeagueLevelUpFail(b_Level, b_SubLevel);
		}

		private void HandleLeagueLevelLimit()
		{
			ushort w_Level = (ushort)netMessage.GetInt16(4);
			UIService.LeagueLevelLimit(w_Level);
		}

		/// <summary>
		/// Writes the length word, the protocol id, the SDK platform and channel bytes, then the
		/// item id as a 20-byte string field.
		/// </summary>
		public void SendPurchaseRequest(string ItemID)	// 请求购买
		{
            PacketBuffer packet = new PacketBuffer(32);
			packet.AddBytes(BitConverter.GetBytes((ushort)27));
			packet.AddBytes(BitConverter.GetBytes((ushort)HallServerProtocol.H2G_PurchaseRequest));
			packet.AddByte(SDKManager.GetPlatform());
			packet.AddByte(SDKManager.GetChannel());
			packet.AddDelphiString(ItemID,20);
			tcpClient.Send (packet);
		}

		/// <summary>
		/// A variant that also carries the channel user id in a 32-byte field, under its own
		/// protocol id and fixed length word.
		/// </summary>
		public void SendPurchaseRequest(string ItemID, string ChannelUserID)	// 请求购买
		{
			PacketBuffer packet = new PacketBuffer (64);
			packet.AddBytes (BitConverter.GetBytes ((ushort)60));
			packet.AddBytes (BitConverter.GetBytes ((ushort)HallServerProtocol.H2G_PurchaseRequest_CH));
			packet.AddByte (SDKManager.GetPlatform ());
			packet.AddByte (SDKManager.GetChannel ());
			packet.AddDelphiString (ItemID, 20);
			packet.AddDelphiString (ChannelUserID, 32);
			tcpClient.Send (packet);
		}

		/// <summary>
		/// A positive result code also serves as the byte length of the public key that follows the
		/// random key. Zero leaves both keys empty.
		/// </summary>
		public void HandlePurchaseRequestResult()
		{
			int idx = 4;
			ushort b_ResultCode = (ushort)netMessage.GetInt16(idx);
			idx += 2;
			string RandomKey = string.Empty;
			string PublicKey = string.Empty;
			if(b_ResultCode > 0)
			{
				RandomKey = netMessage.GetDelphiString(idx);
				// The random key field is treated as 6 bytes wide.
				idx += 6;
				PublicKey = netMessage.GetString(idx, b_ResultCode);
			}
			UIPayGlobal.RandomKey = RandomKey;
			UIPayGlobal.PublickKey = PublicKey;
			UIPayGlobal.GetRandomKeyAndPublicResoult();
		}

		/// <summary>
		/// Splits the bill into chunks of up to 256 characters. Each packet carries a 7-byte header
		/// (length, protocol, chunk index, last flag, tail length) before its chunk.
		/// </summary>
		public void SendPurchaseBill(string Bill)
		{
			ushort billLen = (ushort)Bill.Length;
			int packageCount = billLen / 256;

			int restLen;
			byte temp = 0;
			bool isLast;
			// 263 is 7 header bytes plus 256 characters. It is adjusted only for the short tail
			// chunk.
			ushort packageSize = 263;
			bool isFull = false;
			if(billLen%256 == 0)
				isFull = true;

			// Example with 600 characters: chunks 0 and 1 are 256 characters with temp 0. Chunk 2
			// has temp 88, is marked last and has size 263 - 256 + 88 = 95.
			for( int i = 0; i <= packageCount; ++i)
			{
				if( i == packageCount)
				{
					temp = (byte)(billLen % 256);
					isLast = true;
					// When the length divides evenly, the extra iteration stops here, and the
					// previous full chunk was already marked last. With 512 characters, chunk 1 is
					// last. An empty bill sends nothing.
					if(isFull)
					{
						break;
					}
				}
				else
				{
					isLast = false;
				}
				if(isFull && (i == (packageCount - 1)))
				{
					isLast = true;
				}

				if(temp > 0)
				{
					restLen = temp;
					packageSize -= 256;
					packageSize += (ushort)restLen;
				}
				else
				{
					restLen = 256;
				}
				PacketBuffer packet = new PacketBuffer(264);
				
				packet.AddBytes(BitConverter.GetBytes(packageSize));
				packet.AddBytes(BitConverter.GetBytes((ushort)HallServerProtocol.H2G_PurchaseComplete));
				packet.AddByte((byte)i);
				// BitConverter writes the bool as one byte.
				packet.AddBytes(BitConverter.GetBytes(isLast));
				// temp is 0 on full chunks and holds the tail length only on the short final
				// chunk.
				packet.AddByte(temp);
				
				char[] chars = new char[restLen];
				Bill.CopyTo(i*256, chars, 0, restLen);
				byte[] bytes = Encoding.Default.GetBytes(chars);
				packet.AddBytes(bytes);
				tcpClient.Send(packet);
			}
			Debug.Log(" send bill successfully");
		}

		public void HandlePurchaseResult()
		{
			int idx = 4;
			uint b_FeeID = (uint)netMessage.GetInt32(idx);
			UIGlobal.CloseRoundLoad();
			// Closes the loading indicator and shows the fee id from the result, formatted into a
			// notice template.
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,string.Format(UIGlobal.GetMessageStr(538), b_FeeID), null);
		}

		// 网络登录--第三方认证(package = HD + At + ClientToken)
		public void SendLoginThird(string At, string ClientToken)
		{
			// The length word is first written as a placeholder and then overwritten once the
			// variable-length token is appended.
			PacketBuffer packet = new PacketBuffer(600);
			packet.AddBytes(BitConverter.GetBytes((ushort)552));
			packet.AddBytes(BitConverter.GetBytes((ushort)GateServerProtocol.LoginThird));
			packet.AddByte(SDKManager.GetPlatform());
			packet.AddByte(SDKManager.GetChannel());
			packet.AddDelphiStringByUTF8(ClientToken, 32);
			byte[] bytearr = System.Text.Encoding.UTF8.GetBytes(At);
			// The At token is UTF-8 encoded and prefixed by its own 2-byte byte count.
			packet.AddBytes(BitConverter.GetBytes((ushort)bytearr.Length));
			packet.AddBytes(bytearr, bytearr.Length);
			UInt16 AddLength = (UInt16)packet.Length;
			byte[] AddLength0byte = System.BitConverter.GetBytes(AddLength);
			
			// BitConverter turns a UInt16 into two bytes in machine byte order, the same order as
			// the other header words. Those two bytes replace the placeholder at the start of the
			// buffer.
			if(AddLength0byte.Length == 2)
			{
				packet.mBuffer[0] = AddLength0byte[0];
				packet.mBuffer[1] = AddLength0byte[1];
			}
			
			tcpClient.Send(packet);
		}

		// 网络登录--第三方认证--重连(package = HD + ClientToken + ServerToken)
		public void SendLoginThirdReconnect(string ClientToken, string ServerToken)
		{
			// Both tokens use fixed 32-byte UTF-8 fields, so the length word is a constant and
			// needs no patching.
			PacketBuffer packet = new PacketBuffer(80);
			packet.AddBytes(BitConverter.GetBytes((ushort)70));
			packet.AddBytes(BitConverter.GetBytes((ushort)GateServerProtocol.LoginThird_ReConnect));
			packet.AddDelphiStringByUTF8(ClientToken, 32);
			packet.AddDelphiStringByUTF8(ServerToken, 32);
			tcpClient.Send(packet);
		}
	}
}
