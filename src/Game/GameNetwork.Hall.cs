/*
 * Parses incoming hall messages (guild shop, guild info and news, matching, rooms, tasks, talents,
 * buffs, punishments and currency) and copies their fields into shared static UI state, such as
 * UIGuildGlobal, UIRoomGlobal, UIPlayerGlobal and GameGloble, before calling the matching UI
 * refresh. Handlers that read data start at byte offset 4 of netMessage, and records with several
 * fields move a running offset forward by each field's width. SendSetTalent is the only method
 * here that writes to tcpClient: it opens the round-load indicator, and HandlePlayerTalentUpdate
 * closes it with CloseRoundLoad when the result comes back.
 */
using System;
using System.Text;
using UnityEngine;
using GUIGlobal;
using GameUI;
using MyNetwork;
using UIGlobal = GUIGlobal;

namespace Game
{
	public partial class GameNetwork
	{		
		/// <summary>
		/// Reads a signed seconds value and picks one of three notices: -1 and -2 each have their
		/// own message, and a positive value is formatted through TimeSpan inside a red colour tag,
		/// so 3725 shows as 01:02:05. Zero and any other negative value show nothing.
		/// </summary>
		void HandleUnLockRemain()
		{
			int offset = 4;
			int remain = netMessage.GetInt32(offset);
			if(remain == -1)
			{
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(364),null);
			}
			else if(remain == -2)
			{
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(365),null);
			}
			else if(remain > 0)
			{
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(366) + "[FF0000]" + TimeSpan.FromSeconds((double)remain) + "[-]",null);
			}
		}
		/// <summary>
		/// Stores the raw integer as the faction's lock type, then asks the guild UI to redraw it.
		/// </summary>
		void HandleUnLockTime()
		{
			int offset = 4;
			int remain = netMessage.GetInt32(offset);
			UIGlobal.UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType = remain;
			UIGlobal.UIGuildGlobal.GameUpdateGuildLockType();
		}
		/// <summary>
		/// Rebuilds the guild shop list from scratch, so entries from an earlier message never
		/// remain after this one is parsed.
		/// </summary>
		void HandleGuildShopItem()
		{
			UIGlobal.UIGuildGlobal.GuildShopItemList.Clear();
			int offset = 4;
			// The type byte and item id are read only to move the offset past the header; the item
			// count follows them.
			byte type = netMessage.GetInt8(offset++);
			ushort itemId = (ushort)netMessage.GetInt16(offset);
			offset += 2;
			byte count = netMessage.GetInt8(offset++);
			// Each entry takes five bytes: a two-byte id, a two-byte limit and a one-byte post.
			for(int i = 0; i < (int)count;++i)
			{
				GuildActivateTeamType type2 = new GuildActivateTeamType();
				type2.ID = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				// The limit takes two bytes on the wire, but only the byte cast of the value is
				// kept.
				type2.NumLimite = (byte)netMessage.GetInt16(offset);
				offset += 2;
				type2.Post = netMessage.GetInt8(offset++);
				// An id with no guild item definition is still added to the list, but only with
				// the id, limit and post set.
				TyGuildItem item = GameGuildItem.FindItem(type2.ID);
				if(item != null)
				{
					UICache.HallItem item2 = UICache.HallItemsCache.FindHallItem(type2.ID);
					if(item2 != null)
					{
						UICache.HallConsum item3 = item2.Item as UICache.HallConsum;
						if(item3 != null)
						{
							type2.ItemDes = item3.Describe;
							type2.ItemName = item3.Name;
							type2.Type = item3.Type;
						}
						type2.UseCount = item2.LimitCount;
						type2.UseString = item2.limitUnit;
					}
					else 
					{
						type2.ItemName = string.Empty;
						type2.ItemDes = string.Empty;
					}
					type2.ExcValue = item.ExcValue[0];
					// The item is active when the player's faction post, compared as a byte, is at
					// least the post the entry requires.
					type2.IsActivate = (byte)UIPlayerGlobal.TheHallPersonalInfo.FactionPost >= type2.Post ? true : false;
					type2.ItemType = item.ItemType;
					type2.ItemIconID = item.ItemIconID;
				}
				else 
				{
					Debug.LogWarning("Item is null in SVN");
				}
				UIGlobal.UIGuildGlobal.GuildShopItemList.Add(type2);
            }
			UIGlobal.UIGuildGlobal.GameUpdateGuildShopItem();
		}
		/// <summary>
		/// Handles the reply to a shop exchange. A remain of 0 or more is a success and gives the
		/// item's new stock, and a negative value is a GuildHandleBack error code.
		/// </summary>
		void HandleExcGuildShopItem()
		{
			int offset = 4;
			byte type = netMessage.GetInt8(offset++);
			ushort itemId = (ushort)netMessage.GetInt16(offset);
			offset += 2;
			int remain = netMessage.GetInt32(offset);
			if(remain >= 0)
			{
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(477),null);
				for(int i = 0;i < UIGlobal.UIGuildGlobal.GuildShopItemList.Count;++i)
				{
					// A remaining count of 0 drops the item from the list. Any other count
					// overwrites its limit, so 3 sets NumLimite to 3.
					if(remain == 0)
					{
						if(itemId == UIGlobal.UIGuildGlobal.GuildShopItemList[i].ID)
						{
							UIGlobal.UIGuildGlobal.GuildShopItemList.RemoveAt(i);
						}
					}
					else 
					{
						if(itemId == UIGlobal.UIGuildGlobal.GuildShopItemList[i].ID)
						{
							UIGlobal.UIGuildGlobal.GuildShopItemList[i].NumLimite = (byte)remain;
						}
					}
				}
				UIGlobal.UIGuildGlobal.GameUpdateGuildShopItem();
			}
			else 
			{
				// The negative remain is cast straight to the enum, so the server's error codes
				// must share their values with GuildHandleBack.
				GetGuildHandleBackString((GuildHandleBack)remain);
			}
		}
		/// <summary>
		/// Uses the same layout as HandleExcGuildShopItem, but on success it only shows a notice
		/// and leaves the shop list unchanged.
		/// </summary>
		void HandleActGuildItem()
		{
			int offset = 4;
			byte type = netMessage.GetInt8(offset++);
			ushort itemId = (ushort)netMessage.GetInt16(offset);
			offset += 2;
			int remain = netMessage.GetInt32(offset);
			if(remain >= 0)
            {
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(476),null);
			}
			else 
			{
				GetGuildHandleBackString((GuildHandleBack)remain);
			}
		}
		void HandleChangeExcDuty()
		{
		}
		
		/// <summary>
		/// Maps each guild shop error code to its own notice. A code that is not listed shows
		/// nothing.
		/// </summary>
		void GetGuildHandleBackString(GuildHandleBack handle)
		{
			switch(handle)
			{
			case GuildHandleBack.ERR_GUILD_SHOP_BUSY:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(474),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_CONT_LOW:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(470),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_DUTY:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(471),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_EXCEPT:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(469),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_INVALID:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(475),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_ITEMBAG_FULL:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(473),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_NO_ITEM:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(472),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_NOT_ENOUGH:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(467),null);
				break;
			case GuildHandleBack.ERR_GUILD_SHOP_OVERFLOW:
				UIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,UIGlobal.UIGlobal.GetMessageStr(468),null);
				break;
			}
		}
		void HandleFriendName()
		{
			int offset = 4;
			// The name is read as a fixed-width field, so the description always starts 19 bytes
			// later, whatever the length of the name.
			string friendName = netMessage.GetDelphiStringByUTF8(offset);
			offset += 19;
			string friendDesc = netMessage.GetDelphiStringByUTF8(offset);
			UIService.FriendName(friendName,friendDesc);
		}
		
		void HandlePlayerGuildInfo()
		{
			// The post byte sits at offset 4 and a two-byte involvement value at offset 5. Any
			// involvement above zero marks the player as a faction member.
			byte post = netMessage.GetInt8(4);
			ushort involve = (ushort)netMessage.GetInt16(5);
			UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = involve > 0 ? true : false;
			UIPlayerGlobal.TheHallPersonalInfo.FactionPost = (FactionMemberPost)post;
			UIGuildGlobal.GameUpdateFactionUIScene();
		}
		void HandleGuildNews()
		{
			ushort factionid = (ushort)netMessage.GetInt16(4);
			byte iconID = (byte)netMessage.GetInt8(6);
			string news = netMessage.GetDelphiStringByUTF8(7);
			// Updates every faction whose id matches, not only the first. An id that matches no
			// faction changes nothing, but the news UI is still refreshed.
			for(int i = 0;i < UIGuildGlobal.TheFactionInfo.FactionList.Count;++i)
			{
				if(factionid  == UIGuildGlobal.TheFactionInfo.FactionList[i].FactionID)
				{
					UIGuildGlobal.TheFactionInfo.FactionList[i].IconID = iconID;
					UIGuildGlobal.TheFactionInfo.FactionList[i].News = news;
				}
			}
			UIGuildGlobal.GameUpdateGuildNews();
		}
		
		/// <summary>
		/// Handles the server's answer to a matching request. Any reason above zero means the
		/// request failed, and the number is formatted into the notice; zero starts the matching
		/// state.
		/// </summary>
		void HandleRequestMatching()
		{
			byte matchingtype = netMessage.GetInt8(4);
			ushort failreason = (ushort)netMessage.GetInt16(5);			
			UIGlobal.UIGlobal.LastGameModel = (MatchingType)matchingtype;
			UIGlobal.UIGlobal.IsNeedMatchWait = false;
			UIGlobal.UIGlobal.IsGetMatchMessage = true;
			// The game mode and the flags above are set before this check, so they change even
			// when matching fails.
			if(failreason > 0)
			{
				UIService.ShowLocalMessage(theMessageType.Notice,string.Format(UIService.GetUITxt(115),failreason),null);
			}
			else 
			{
				UIPlayerGlobal.MainPlayerState = (PlayerState)PlayerState.Matching;
				UIGlobal.UIGlobal.IsMatching = true;
				// The team panel and league scene switch happen only once per forced-panel cycle;
				// a second matching reply leaves them alone.
				if(!UIService.ForceTeamPanel)
				{
					UIService.ForceTeamPanel = true;					
					UIMatchGlobal.IsGetMatchSucceed = true;
					UIGlobal.UIGlobal.MoreMatching_InAndOutMoreMatchingScene(true);
					UIMatchGlobal.BackLeagueMatchScene();
				}
				string matchtypestring = UIService.GetGameModeTxt((byte)UIGlobal.UIGlobal.LastGameModel,0);
				// When the sports hall UI does not exist yet, IsNeedMatchWait is set instead, so
				// the matching message is not shown by this handler.
				if(UIGlobal.UIGlobal.theHallSports != null)
				{
					UIGlobal.UIGlobal.ShowMatchingMessage(matchtypestring);
				}
				else 
				{
					UIGlobal.UIGlobal.IsNeedMatchWait = true;
				}
				UIGlobal.UIGlobal.MatchTypeString = matchtypestring;	
				Debug.Log(matchtypestring);
				matchtypestring = string.Format(UIService.GetUITxt(460),'?','?');
				// The count display starts at "0/0" until HandleMatchingCount sends real numbers.
				UIGlobal.UIGlobal.GameUpdateMatchingCount("0/0");
			}
		}
		
		
		void HandleCancelMatching()
		{
			// A cancel that arrives after the player is already in a room is ignored, so it cannot
			// knock them out of that room.
			if(UIPlayerGlobal.MainPlayerState == PlayerState.Room)
			{
				return;
			}
			UIMatchGlobal.IsGetMatchSucceed = false;
			UIPlayerGlobal.MainPlayerState = PlayerState.Leisure;
			UIGlobal.UIGlobal.IsGetMatchMessage = false;
			// A single-player league mode is kept as the last game mode after cancelling; every
			// other mode is reset to None.
			if(UIGlobal.UIGlobal.LastGameModel != MatchingType.League_Single)
			{
				UIGlobal.UIGlobal.LastGameModel = MatchingType.None;
			}
			UIGlobal.UIGlobal.CloseHallMatchingScene();
		}
		/// <summary>
		/// Marks matching as active if it was not already, then parses the room through
		/// HandleRoomData before the player state moves to Game.
		/// </summary>
		void HandleEnterMatchingRoom()
		{
			if(!UIGlobal.UIGlobal.IsMatching)
			{
				UIGlobal.UIGlobal.IsMatching = true;
				UIGlobal.UIGlobal.IsGetEnterMatchRoomMessage = true;
			}
			HandleRoomData();
			UIPlayerGlobal.MainPlayerState = PlayerState.Game;
			if(!UIService.ForceTeamPanel)
			{
				UIService.ForceTeamPanel = true;
			}
			UIRoomGlobal.IsCompetition = false;
		}
		void HandleMatchingCount()
		{
			// One byte holds both numbers: the low four bits are the players found and the high
			// four bits the players needed. For example, 0x52 becomes "2/5", and each part is
			// limited to 0–15.
			byte type = netMessage.GetInt8(4);
			int countPeople = type & 15;
			int needPeople = type >> 4;
			string result= countPeople + "/" + needPeople;
			UIGlobal.UIGlobal.GameUpdateMatchingCount(result);
		}
		
        /// <summary>
        /// Byte layout: map at 4, player count at 5, two summon skills at 6 and 7, rule type at 8.
        /// </summary>
        void HandleCreateRoom()
		{
			UIGlobal.UIGlobal.MapID = netMessage.GetInt8(4); //当前地图
			UIRoomGlobal.roomPlayerNum = netMessage.GetInt8(5);//房间人数
			byte skill1 = netMessage.GetInt8(6);
			byte skill2 = netMessage.GetInt8(7);
			byte ruleType = netMessage.GetInt8(8);
			UIPlayerGlobal.MainPlayerState = PlayerState.Room;
			// Any rule type other than 7 seats the local player in slot 0 with their nickname and
			// clears every other slot. Rule type 7 is judge mode: the player gets no slot
			// (MyHeroPosition -1), every slot is cleared and the room is marked as a competition.
			if(ruleType != 7)
			{
				GameGloble.JudgMode = false;
				UIRoomGlobal.MyHeroPosition = 0;
				UIRoomGlobal.roomPlayers[0].Active = true;
				UIRoomGlobal.roomPlayers[0].Name = GameGloble.PlayerInfo.NickName;
				UIRoomGlobal.roomPlayers[0].HeroID = 0;
				UIRoomGlobal.roomPlayers[0].SkinID = 0;
				UIRoomGlobal.roomPlayers[0].State = 2;
				UIRoomGlobal.roomPlayers[0].Skill1 = skill1;
				UIRoomGlobal.roomPlayers[0].Skill2 = skill2;
				
				UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(105);
				UIRoomGlobal.RoomButtonType = 0;
				for(int i = 1; i < maxConnectCount; ++i)
				{
					UIRoomGlobal.roomPlayers[i].Active = false;
				}
				UIRoomGlobal.IsCompetition = false;
			}
			else 
			{
				GameGloble.JudgMode = true;
				UIRoomGlobal.MyHeroPosition = -1;
				UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(105);
				UIRoomGlobal.RoomButtonType = 0;
				for(int i = 0; i < maxConnectCount; ++i)
				{
					UIRoomGlobal.roomPlayers[i].Active = false;
				}
				UIRoomGlobal.IsCompetition = true;
			}
			UIRoomGlobal.roomMapinfo.mapName = MapList.GetMapName(UIGlobal.UIGlobal.MapID);//由地图编号获取地图名字
			UIRoomGlobal.roomMapinfo.mapType = UIService.GetGameModeTxt(0,UIGlobal.UIGlobal.MapID);
			UIService.SelectRoomSummonSkills(skill1,skill2);
			UIGlobal.UIGlobal.UIEnable = true;
			UIService.LoadRoom();
		}
        //邀请好友加入房间
		void HandleInviteRoom()
		{
			string fromName = netMessage.GetDelphiStringByUTF8(4);
			UIService.InviteEnterRoom(fromName);
		}
        //向房主询问是否可以加入房间申请
		void HandleApplyEnterRoom()
		{
			string fromName = netMessage.GetDelphiStringByUTF8(4);
			UIService.ApplyEnterRoom(fromName);
		}
		/// <summary>
		/// The sender name is a 19-byte fixed field, so the accept byte is at offset 23.
		/// </summary>
		void HandleEnterFriendRoom()
		{
			int offset = 4;
			string sender = netMessage.GetDelphiStringByUTF8(offset);
			offset += 19;
			byte isaccept = netMessage.GetInt8(offset);
			UIService.EnterFriendRoomResult(sender,isaccept);
		}
		void HandleHallSelectSkill()
		{
			int offset = 4;
			// Slots arrive 1-based and are shifted to 0-based, so 1 becomes slot 0. A 0 or any
			// value above maxConnectCount falls outside the range and the message is ignored.
			int index = netMessage.GetInt8(offset++) - 1;
			byte skill1 = netMessage.GetInt8(offset++);
			byte skill2 = netMessage.GetInt8(offset++);
			if(index >= 0 && index < maxConnectCount)
			{	
				UIRoomGlobal.roomPlayers[index].Skill1 = skill1;
				UIRoomGlobal.roomPlayers[index].Skill2 = skill2;
				// Only a change to the local player's own slot updates the summon skill selection;
				// other slots only refresh the room view.
				if(index == UIRoomGlobal.MyHeroPosition)
				{
					UIService.SelectRoomSummonSkills(skill1,skill2);
				}
				UIRoomGlobal.GameRefreshRoomPlayersInfo();
			}
		}
		
		/// <summary>
		/// Each task record takes 13 bytes: id, three progress values, hero id (two bytes each),
		/// then type, a reward-claimed flag and a completed flag (one byte each).
		/// </summary>
		void HandleTaskList()
		{
			int allReward = 0;
			int offset = 4;
			ushort id,heroID;
            ushort[] curProgressS = new ushort[3];
			byte type;
			bool isCompSucceed,isRewardSucceed;
			byte taskCount = netMessage.GetInt8(offset++);
			// A count of zero returns before the clear, so the existing task list stays as it was.
			if(taskCount > 0)
				UIGuildGlobal.GuildTaskList.Clear();
			else 
				return;
			int addIndex = 0;
			for(int i = 0;i < (int)taskCount;++i)
			{
				id = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				curProgressS[0] = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				curProgressS[1] = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				curProgressS[2] = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				heroID = (ushort)netMessage.GetInt16(offset);
				offset += 2;
				type = netMessage.GetInt8(offset++);
				isRewardSucceed = (int)netMessage.GetInt8(offset++) > 0;
				isCompSucceed = (int)netMessage.GetInt8(offset++) > 0;
				GUIGlobal.GuildTask addTask = new GUIGlobal.GuildTask();
				TyTask task = TaskDesList.FindTask(id);
				// An unknown task is skipped only after its bytes have been read, so the offset
				// still points at the next record.
				if(task == null)
				{
					Debug.LogWarning(id + "  is no exist in taskCSV");
					continue;
				}
				addTask.ID = id;
				addTask.Type = type;
				string heroName = HeroList.GetHeroName(heroID);
				// The task text is a format string, and the hero's name fills its first
				// placeholder.
				addTask.Des = System.String.Format(task.TaskDes,heroName);
				// Only the first progress value is shown and compared. For example, progress 3
				// with a total of 5 shows "3/5" with state 0, and 5/5 gives state 1.
				addTask.Progress = curProgressS[0] + "/" + task.TotalValue;
				addTask.Reward = task.TaskReward;
				if(isRewardSucceed)//已经领取过奖励
				{
					// Tasks whose reward is already claimed get state 2 but are not added to the
					// list, so the UI only lists unclaimed tasks.
					addTask.State = 2;
					allReward += task.TaskReward;
				}
				else 
				{
					if(curProgressS[0] < task.TotalValue)
					{
						addTask.State = 0;
					}
					else 
					{
						addTask.State = 1;
					}
					UIGuildGlobal.GuildTaskList.Add(addTask);
				}
			}
			UIGuildGlobal.GameUpdateGuildTask();
		}
		/// <summary>
		/// A success byte at 4 and a task id at 5. On success the task is removed from the list; if
		/// the id is unknown locally, or the success byte is zero, a notice is shown instead.
		/// </summary>
		void HandleTaskReward()
		{
			bool isSuccess = (int)netMessage.GetInt8(4) > 0;
			ushort taskId = (ushort)netMessage.GetInt16(5);
			int checkIndex = -1;
			if(isSuccess)
			{
				TyTask task = TaskDesList.FindTask(taskId);
				if(task != null)
				{
					// The loop keeps going after a match, so if an id appears more than once, only
					// its last entry is removed.
					for(int i = 0;i < UIGuildGlobal.GuildTaskList.Count;++i)
					{
						if(UIGuildGlobal.GuildTaskList[i].ID == taskId)
						{
							checkIndex = i;
						}
					}
					if(checkIndex > -1)
						UIGuildGlobal.GuildTaskList.RemoveAt(checkIndex);
					UIGuildGlobal.GameUpdateGuildTask();
				}
				else 
				{
					UIService.ShowLocalMessage(theMessageType.Notice,UIService.GetUITxt(759),null);
				}
			}
			else 
			{
				UIService.ShowLocalMessage(theMessageType.Notice,UIService.GetUITxt(758),null);
			}
		}
		void HandleTaskLock()
		{
		}
		
		void HandleCancelTaskLock()
		{
		}
		/// <summary>
		/// Page data starts at offset 5. Each page has 3 trees of 13 one-byte talent levels, which
		/// is 39 bytes per page, so page 2 starts at offset 44.
		/// </summary>
		void HandlePlayerTalents()
		{
			byte pageCount = netMessage.GetInt8(4);
			UIGlobal.AbilityGlobal.PlayerTalentPageCount = pageCount;
			byte talentSkill;
			int offset = 5;
			for(int i = 0;i < (int)pageCount;++i)
			{
				if(UIGlobal.AbilityGlobal.PlayerTalents[i] == null)
				{
					UIGlobal.AbilityGlobal.PlayerTalents[i] = new TalentPage();
				}
				// The point totals are reset before they are summed again, so each tree's total is
				// the sum of its 13 levels and the page total is the sum of its three trees.
				UIGlobal.AbilityGlobal.PlayerTalents[i].UsePoint = 0;
				for(int j = 0;j < 3;++j)
				{
					UIGlobal.AbilityGlobal.PlayerTalents[i].Trees[j].UsePoint = 0;
					for(int k = 0;k < 13;++k)
					{
						talentSkill = netMessage.GetInt8(offset++);
						UIGlobal.AbilityGlobal.PlayerTalents[i].Trees[j].Talents[k] = talentSkill;
						UIGlobal.AbilityGlobal.PlayerTalents[i].Trees[j].UsePoint += talentSkill;
					}
					UIGlobal.AbilityGlobal.PlayerTalents[i].UsePoint += UIGlobal.AbilityGlobal.PlayerTalents[i].Trees[j].UsePoint;
				}
			}
                       
			UIGlobal.AbilityGlobal.GetAllTalentUsablePoint();
		}
		/// <summary>
		/// Any non-zero byte counts as success. The round-load indicator that SendSetTalent opened
		/// is closed in either case.
		/// </summary>
		void HandlePlayerTalentUpdate()
		{
			byte index = netMessage.GetInt8(4);
			if(index > 0)
			{
				UIService.SetTalentResult(true);
			}
			else 
			{
				UIService.SetTalentResult(false);
			}
			UIGlobal.UIGlobal.CloseRoundLoad();
		}
		/// <summary>
		/// Sends one tree of one talent page. A talents array that is not exactly 13 bytes is
		/// dropped without sending anything.
		/// </summary>
		public void SendSetTalent(byte pageIndex,byte treeIndex,byte[] talents)
		{
			if(talents.Length != 13)
			{
				return;
			}
			PacketBuffer buff = new PacketBuffer(20);
			// 18 is the total number of bytes written: two two-byte fields, one index byte and 13
			// talent bytes.
			buff.AddBytes(BitConverter.GetBytes((ushort)18));
			buff.AddBytes(BitConverter.GetBytes((ushort)147));
			// Packs the page into the high four bits and the tree into the low four bits, so page
			// 2, tree 1 becomes 0x21 (33).
			treeIndex = (byte)(treeIndex + (pageIndex << 4));
			buff.AddByte(treeIndex);
			buff.AddBytes(talents);
			tcpClient.Send(buff);
			UIGlobal.UIGlobal.GameShowRoundLoad();
		}
		void HandlePlayerTalentSelected()
		{
			byte selectedIndex = netMessage.GetInt8(4);
			UIGlobal.AbilityGlobal.CurUseTalentPage = selectedIndex;
		}
		/// <summary>
		/// Only counts from 1 to 6 are accepted. The newest page (count - 1) is created if it is
		/// missing, or otherwise has all its talents and point totals set to zero.
		/// </summary>
		void HandlePlayerTalentPageCount()
		{
			byte talentCount = netMessage.GetInt8(4);
			if(talentCount > 0 && talentCount <= 6)
			{
				UIGlobal.AbilityGlobal.PlayerTalentPageCount = talentCount;
				int index = talentCount - 1;
				if(UIGlobal.AbilityGlobal.PlayerTalents[index] == null)
				{
					UIGlobal.AbilityGlobal.PlayerTalents[index] = new TalentPage();
				}
				else 
				{
					UIGlobal.AbilityGlobal.PlayerTalents[index].UsePoint = 0;
					for(int i = 0;i < UIGlobal.AbilityGlobal.PlayerTalents[index].Trees.Length;++i)
					{
						UIGlobal.AbilityGlobal.PlayerTalents[index].Trees[i].UsePoint = 0;
						System.Array.Clear(UIGlobal.AbilityGlobal.PlayerTalents[index].Trees[i].Talents,0,UIGlobal.AbilityGlobal.PlayerTalents[index].Trees[i].Talents.Length);
					}
				}
				UIGlobal.AbilityGlobal.RefreshTalentPage();
				UIGlobal.AbilityGlobal.GetAllTalentUsablePoint();
			}
		}
		void HandlePlayerDoubleGoldTime()
		{
			// The double at offset 4 is passed unchanged to the buff cache, which interprets it.
			double time = netMessage.GetDouble(4);
			UICache.HallBuffCache.HandleServerMultiGoldTime(time);
		}
		void HandlePlayerDoubleGoldCount()
		{
			ushort count = (ushort)netMessage.GetInt16(4);
			UICache.HallBuffCache.HandleServerMultiGoldCount(count);
		}
		void HandlePlayerDoubleExpTime()
		{
			double time = netMessage.GetDouble(4);
            UICache.HallBuffCache.HandleServerMultiExpTime(time);
		}
		void HandlePlayerDoubleExpCount()
		{
			ushort count = (ushort)netMessage.GetInt16(4);
			UICache.HallBuffCache.HandleServerMultiExpCount(count);
		}
		void HandlePlayerFirstWinMinute()
		{
			GameGloble.PlayerInfo.AwardFirstWinMinute = (ushort)netMessage.GetInt16(4);
			UICache.HallBuffCache.HandleServerFirstWin();
		}
		void HandlePlayerMonthCardValue()
		{
			// Any non-zero flag byte turns the month card on, and the day count is the two-byte
			// value at offset 5.
			GameGloble.PlayerInfo.MonthCardEnabled = (int)netMessage.GetInt8(4) > 0;
			GameGloble.PlayerInfo.MonthCardDay = (ushort)netMessage.GetInt16(5);
			UICache.LotteryCache.HandleServerMonthCard();
		}
		void HandlePlayerVIPLevel()
		{
			GameGloble.PlayerInfo.VIPLevel = netMessage.GetInt8(4);
			Debug.Log("VIP Level:" + GameGloble.PlayerInfo.VIPLevel);
		}
		void HandlePlayerPunishInfo()
		{
			GameGloble.PlayerInfo.PunishType = netMessage.GetInt8(4);
			GameGloble.PlayerInfo.PunishPoint = netMessage.GetInt8(5);
			GameGloble.PlayerInfo.PunishSecond = (uint)netMessage.GetInt32(6);
			UIPlayerGlobal.PunishType = GameGloble.PlayerInfo.PunishType;
			UIPlayerGlobal.PunishPoint = GameGloble.PlayerInfo.PunishPoint;
			UIPlayerGlobal.PunishSecond = GameGloble.PlayerInfo.PunishSecond;
			// For punishment type 2 only, the local Time.time is recorded when the remaining
			// seconds arrive.
			if(UIPlayerGlobal.PunishType == 2)
			{
				UIPlayerGlobal.GetPunishTime = Time.time;
			}
		}
		void HandlePlayerLevelAndExp()
		{
			GameGloble.PlayerInfo.Exp = netMessage.GetInt32(4);
			GameGloble.PlayerInfo.Level = netMessage.GetInt8(8);
			UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel = GameGloble.PlayerInfo.Level;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerExp = GameGloble.PlayerInfo.Exp;
			// Levels are 1-based in this table, so level 1 reads LevelExps[0].
			UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp = DataConst.LevelExps[GameGloble.PlayerInfo.Level - 1];
			UIGlobal.UIGlobal.GameUpdatePlayerInfo();
		}
		void HandleRandomHeroFee()
		{
			UIRoomGlobal.RandomHeroMoney = netMessage.GetInt8(4);
		}
		void HandleReadyTime()
		{
			byte startTime = netMessage.GetInt8(4);
			// If no room UI exists, the countdown value is dropped rather than stored.
			if(UIRoomGlobal.theGameRoom != null)
			{
				UIRoomGlobal.theGameRoom.SetBeginCountDown = startTime;
			}
		}
		/// <summary>
		/// Two bytes per slot (hero id, skin id) for all maxConnectCount slots, and every slot's
		/// state is set to 1.
		/// </summary>
		void HandleRoomHeros()
		{
			byte heroID,heroSkin;
			byte offset = 4;
			for(int i = 0;i < maxConnectCount;++i)
			{
				heroID = netMessage.GetInt8(offset++);
				heroSkin = netMessage.GetInt8(offset++);
				UIRoomGlobal.roomPlayers[i].HeroID = heroID;
				UIRoomGlobal.roomPlayers[i].SkinID = heroSkin;
				UIRoomGlobal.roomPlayers[i].State = 1;
			}
			UIRoomGlobal.GameRefreshRoomPlayersInfo();
		}
		void HandlePlayerCannotJoinTeam()
		{
			string TargetName = netMessage.GetDelphiStringByUTF8(4);
			UIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice,string.Format(UIGlobal.UIGlobal.GetMessageStr(1054),TargetName),null);
		}
		void HandlePlayerAddGold()
		{
			int value = netMessage.GetInt32(4);
			byte type = netMessage.GetInt8(8);
			// Type 1 adds to gold and type 2 to cash; any other type changes nothing, but the
			// panel is still refreshed.
			switch(type)
			{
			case 1:
				GameGloble.PlayerInfo.Gold += value;
				UIPlayerGlobal.TheHallPersonalInfo.PlayerGold = GameGloble.PlayerInfo.Gold;
                // The floating gain text is left out when the reward came from a purchase or the
                // lottery.
                if(UIGlobal.UIGlobal.GetRewardSource != RewardSource.REWARD_BUY && UIGlobal.UIGlobal.GetRewardSource != RewardSource.REWARD_LOTTERY)
				    UIGlobal.UIGlobal.GUIOnStringAnima(System.String.Format(UIGlobal.UIGlobal.GetMessageStr(595),value));
				break;
			case 2:
				GameGloble.PlayerInfo.Cash += value;
				UIPlayerGlobal.TheHallPersonalInfo.PlayerCash = GameGloble.PlayerInfo.Cash;
				if(UIGlobal.UIGlobal.GetRewardSource != RewardSource.REWARD_BUY && UIGlobal.UIGlobal.GetRewardSource != RewardSource.REWARD_LOTTERY)
				{
					UIGlobal.UIGlobal.GUIOnStringAnima(System.String.Format(UIGlobal.UIGlobal.GetMessageStr(596),value));
				}
				break;
			}
			UIGlobal.UIGlobal.GameUpdatePersonalInfoPanel();
		}
		/// <summary>
		/// The same type codes as HandlePlayerAddGold, but the balance is clamped at zero and the
		/// floating text is always shown.
		/// </summary>
		void HandlePlayerDecGold()
		{
			int value = netMessage.GetInt32(4);
			byte type = netMessage.GetInt8(8);
			switch (type) {
			case 1:
				GameGloble.PlayerInfo.Gold -= value;
				if(GameGloble.PlayerInfo.Gold < 0)
				{
					GameGloble.PlayerInfo.Gold = 0;
				}
				UIPlayerGlobal.TheHallPersonalInfo.PlayerGold = GameGloble.PlayerInfo.Gold;
				UIGlobal.UIGlobal.GUIOnStringAnima(System.String.Format(UIGlobal.UIGlobal.GetMessageStr(593),value));
				break;
			case 2:
				GameGloble.PlayerInfo.Cash -= value;
				if(GameGloble.PlayerInfo.Cash < 0)
				{
					GameGloble.PlayerInfo.Cash = 0;
				}
				UIPlayerGlobal.TheHallPersonalInfo.PlayerCash = GameGloble.PlayerInfo.Cash;
				UIGlobal.UIGlobal.GUIOnStringAnima(System.String.Format(UIGlobal.UIGlobal.GetMessageStr(594),value));
				break;
			}
			UIGlobal.UIGlobal.GameUpdatePersonalInfoPanel();
		}
		
		void HandlePlayerAddHero()
		{
			byte life = netMessage.GetInt8(4);
			ushort HeroID = (ushort)netMessage.GetInt16(5);
			// Ids below 256 are heroes, stored in BuyHeros by their own id together with their
			// life value. Larger ids are looked up as skins, and an id missing from AllTYHeroSkins
			// changes nothing.
			if(HeroID < 256)
			{
				UIRoomGlobal.BuyHeros[HeroID] = (byte)HeroID;
				UIRoomGlobal.BuyHerosLife[HeroID] = life; 
				UpdatePlayerCanChooseHero();
			}
			else 
			{
				UIGlobal.HeroSkinInfo skinData;
				if(UIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(HeroID,out skinData))
				{
					skinData.IsOwn = true;
					skinData.UsefulDay = life;
					UIPlayerGlobal.TheOwnHeroSkin += 1;
				}
			}
			UIGlobal.UIGlobal.GameUpdatePersonalHeroList();
			// The announcement is left out only for lottery rewards; the hero list and hero info
			// are refreshed either way.
			if(UIGlobal.UIGlobal.GetRewardSource != RewardSource.REWARD_LOTTERY)
			{
				string HeroName = UIEvent.OnQueryHeroNameByID(HeroID);
				string StringAnima = string.Format(UIGlobal.UIGlobal.GetMessageStr(591),HeroName);
				UIGlobal.UIGlobal.GUIOnStringAnima(StringAnima);
			}
			UIGlobal.UIGlobal.GameUpdateHeroInfo(HeroID);
		}
	}
}
