/*
 * Acts as a static bridge between game data tables, network events and the global UI holders
 * (UIGlobal, UIRoomGlobal, UIFriendGlobal, UIMailGlobal, UIGuildGlobal and others). It fills those
 * holders and then calls their refresh methods. It covers the message-bar queue, the in-fight shop
 * and equipment recommendation, hero, skill, talent, achievement and league text, friend and guild
 * notices with private chat, mail paging, scene loading and logout. Static fields carry state
 * between calls. InitRecommendation must run before RecommendEquipment or MarkRecommendation can
 * use RecommendedEquips. The mail flags tie QueryMailsList, NewMail and ProcessNewMail together
 * across separate server replies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Game;
using GameEngine;
using GUIBase;
using GUIGlobal;
using BeldeTo;
using UnityEngine;

namespace GameUI
{
	/// <summary>
	/// Every member is static, so the lists, dictionaries and flags below keep their contents
	/// across scene loads until something clears them; LogoutClearData is where the mail and friend
	/// data are reset.
	/// </summary>
	public static class UIService
	{
		private const byte chatLength = 30;

		/// <summary>
		/// 界面文字ID(GetUITxt): 房间开始按钮的文字
		/// </summary>
		public static class GAME_STRING_INDEX
		{
			public const ushort ROOM_START_GAME = 105;		//开始游戏
			public const ushort ROOM_READY_GAME = 109;		//取消准备
			public const ushort ROOM_UNREADY_GAME = 131;	//准备
		}

		/// <summary>
		/// Pending message-bar entries that are shown as soon as the bar is free; SingleBackValue
		/// entries jump to the front, all others queue at the back.
		/// </summary>
		private static List<UIService.LocalMsg> msgList = new List<UIService.LocalMsg>();

		/// <summary>
		/// Deferred message-bar entries such as room, team and league prompts; ShowLocalMessage
		/// pops them only in the hall, only when UIGlobal.ShowCacheMsg is set, and only after
		/// msgList is empty.
		/// </summary>
		private static List<UIService.LocalMsg> msgCacheList = new List<UIService.LocalMsg>();

		/// <summary>
		/// Relations keyed by player name. AcceptFriend puts the same SocietyRelation object here
		/// and into the Friends and LeisureFriends lists, so a field change made through one is
		/// seen through the others, and list removals work by reference.
		/// </summary>
		public static Dictionary<string, SocietyRelation> Relations = new Dictionary<string, SocietyRelation>();

		/// <summary>
		/// Flat recommendation table built by InitRecommendation, four slots per chosen item (see
		/// the layout there); zero marks an empty or already owned slot.
		/// </summary>
		private static ushort[] RecommendedEquips;

		/// <summary>
		/// Index into RecommendedEquips of the first slot the player does not yet own, or -1 when
		/// none is left or the table is missing.
		/// </summary>
		private static int RecommendedIndex;

		/// <summary>
		/// Number of bag slots whose item has no upgrade (NextItem is null); when it reaches the
		/// bag length the recommendation feature switches itself off.
		/// </summary>
		private static int EpicItemCount;

		/// <summary>
		/// True while a recommendation popup is open, so the code that turns recommendation off or
		/// runs out of gold knows to close it.
		/// </summary>
		public static bool Recommending = false;

		/// <summary>
		/// Private chat history per player name, capped at 30 lines each by SendSocietyChat and
		/// ReceiveSocietyPrivateChat.
		/// </summary>
		private static Dictionary<string, List<ChatInfo>> societyChats = new Dictionary<string, List<ChatInfo>>();

		/// <summary>
		/// FIFO of inviter names shared by room invites and team invites; each answer consumes the
		/// oldest name, whatever kind of invite it came from.
		/// </summary>
		private static List<string> teams = new List<string>();

		public static bool ForceTeamPanel = true;

		public static Dictionary<uint, MailInfo> Mails = new Dictionary<uint, MailInfo>();

		/// <summary>
		/// Number of mails loaded into the client so far; divided by 7 it gives the next page to
		/// request.
		/// </summary>
		public static int CurrMailCount = 0;

		/// <summary>
		/// Set by NewMail and cleared by ProcessNewMail once the page walk for new mail has ended.
		/// </summary>
		private static bool haveNewMail = false;

		/// <summary>
		/// False until the first QueryMailsList call, which only schedules a delayed message
		/// instead of sending a page request.
		/// </summary>
		public static bool refreshedMail = false;

		/// <summary>
		/// Marks that a page-1 request was sent because of new mail, so ProcessNewMail knows to
		/// keep walking pages.
		/// </summary>
		private static bool startNewMail = false;

		/// <summary>
		/// Mail bodies already received, keyed by mail ID, so ClientOpenMail can show them without
		/// a new request.
		/// </summary>
		private static Dictionary<uint, UIService.StructMail> mailsContent = new Dictionary<uint, UIService.StructMail>();

		private static Dictionary<string, int> fw;

		public static bool isLogout = false;

		public static bool isLoadLogin = false;

		/// <summary>
		/// State-column entries for other players in a fight, keyed by ObjID; filled by
		/// ReadyStateColumn and updated by the UpdateStateColumn methods.
		/// </summary>
		private static Dictionary<int, HeroProperty> heroProperties = new Dictionary<int, HeroProperty>();

		/// <summary>
		/// Loading-screen entries keyed by seat ID, which is the player index plus one; filled by
		/// ReadyAllPlayerLoadDate.
		/// </summary>
		private static Dictionary<int, LoadStateInfo> loadStateInfos = new Dictionary<int, LoadStateInfo>();

		public static void ShowLocalInputWindow(string Title, string Notice, OnStringEvent ReceiveEvent)
		{
			if (UIGlobal.theMessageBarControl != null)
			{
				UIGlobal.theMessageBarControl.OnShowCommonInputWindow(Title, Notice, ReceiveEvent);
			}
		}

		public static void ShowGetItemsWindow(List<GetItemType> items, List<GetItemBtnType> btns)
		{
			if (UIGlobal.theMessageBarControl != null)
			{
				UIGlobal.theMessageBarControl.OnShowGetItems(items, btns);
			}
		}

		/// <summary>
		/// Queues one message-bar entry and tries to show it at once; a null msgList makes the call
		/// a no-op.
		/// </summary>
		public static void ShowLocalMessage(theMessageType msgType, string info, OnBoolEvent operation)
		{
			if (UIService.msgList == null)
			{
				return;
			}
			UIService.LocalMsg item = default(UIService.LocalMsg);
			item.MsgType = msgType;
			item.Info = info;
			item.Operation = operation;
			// SingleBackValue entries are inserted at index 0 so they are shown before anything
			// already waiting.
			if (item.MsgType == theMessageType.SingleBackValue)
			{
				UIService.msgList.Insert(0, item);
			}
			else
			{
				UIService.msgList.Add(item);
			}
			UIService.ShowLocalMessage();
		}

		/// <summary>
		/// Shows the next waiting entry if the bar is idle. Direct messages in msgList always win
		/// over cached ones; an entry is removed from its list as soon as it is handed to the bar.
		/// Nothing happens while a bar is showing or while no bar control exists.
		/// </summary>
		public static void ShowLocalMessage()
		{
			if (UIGlobal.ShowingMessageBar)
			{
				return;
			}
			if (UIGlobal.theMessageBarControl != null)
			{
				if (UIService.msgList == null || UIService.msgList.Count < 1)
				{
					// Cached entries come out only in the hall state and only when ShowCacheMsg is
					// set, which HallUILoadFinished clears during the new-player guide.
					if (GameGloble.gameState == GameState.GAME_HALL && UIGlobal.ShowCacheMsg && UIService.msgCacheList.Count > 0)
					{
						UIGlobal.theMessageBarControl.OnShowMessage(UIService.msgCacheList[0].MsgType, UIService.msgCacheList[0].Info, UIService.msgCacheList[0].Operation);
						UIService.msgCacheList.RemoveAt(0);
					}
				}
				else
				{
					UIGlobal.theMessageBarControl.OnShowMessage(UIService.msgList[0].MsgType, UIService.msgList[0].Info, UIService.msgList[0].Operation);
					UIService.msgList.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// Counts bag slots holding an item with no upgrade (NextItem == null). Empty slots whose
		/// ID has no table entry are not counted. A null bag gives 0.
		/// </summary>
		public static void InitPlayerEpicItemCount()
		{
			UIService.EpicItemCount = 0;
			if (UIGlobal.playerBagItem == null)
			{
				return;
			}
			for (int i = 0; i < UIGlobal.playerBagItem.Length; i++)
			{
				PlayerbBagItem playerbBagItem = UIGlobal.playerBagItem[i];
				Game.TyItem tyItem = ItemList.FindItem((ushort)playerbBagItem.ID);
				if (tyItem != null && tyItem.NextItem == null)
				{
					UIService.EpicItemCount++;
				}
			}
		}

		/// <summary>
		/// Finds the first recommendation slot the player still needs. It works on a copy of
		/// RecommendedEquips, zeroing slots covered by bag items, and leaves the shared table
		/// untouched.
		/// </summary>
		private static void InitRecommendIndex()
		{
			UIService.RecommendedIndex = -1;
			if (UIService.RecommendedEquips == null || UIGlobal.playerBagItem == null)
			{
				return;
			}
			ushort[] remaining = new ushort[UIService.RecommendedEquips.Length];
			// BlockCopy counts bytes, and a ushort is two bytes, hence Length * 2.
			Buffer.BlockCopy(UIService.RecommendedEquips, 0, remaining, 0, remaining.Length * 2);
			for (int i = 0; i < UIGlobal.playerBagItem.Length; i++)
			{
				PlayerbBagItem playerbBagItem = UIGlobal.playerBagItem[i];
				if (playerbBagItem.ID <= 0)
				{
					continue;
				}
				int matchIndex = -1;
				for (int j = 0; j < remaining.Length; j++)
				{
					if (playerbBagItem.ID == (int)remaining[j])
					{
						matchIndex = j;
						break;
					}
				}
				if (matchIndex == -1)
				{
					// An unmatched bag item whose ID divided by 100 is at least 72 (IDs from 7200
					// up) clears every slot whose ID divided by 1000 equals 7, for example 7000 to
					// 7999.
					if (playerbBagItem.ID / 100 >= 72)
					{
						for (int k = 0; k < remaining.Length; k++)
						{
							if (remaining[k] / 1000 == 7)
							{
								remaining[k] = 0;
							}
						}
					}
				}
				else
				{
					// A matched item zeroes its own slot and then walks its Parent chain. Each
					// parent found at or before the current position is zeroed, and the search
					// start moves to that slot, so owning a higher item also marks its lower-level
					// parts as owned.
					Game.TyItem tyItem = ItemList.FindItem(remaining[matchIndex]);
					remaining[matchIndex] = 0;
					if (tyItem != null)
					{
						while (tyItem.Parent > 0)
						{
							for (int l = matchIndex; l >= 0; l--)
							{
								if (remaining[l] == tyItem.Parent)
								{
									remaining[l] = 0;
									matchIndex = l;
									break;
								}
							}
							tyItem = ItemList.FindItem(tyItem.Parent);
							if (tyItem == null)
							{
								break;
							}
						}
					}
				}
			}
			// The first non-zero slot left becomes the recommendation; if every slot was zeroed
			// the index stays -1.
			for (int m = 0; m < remaining.Length; m++)
			{
				if (remaining[m] > 0)
				{
					UIService.RecommendedIndex = m;
					break;
				}
			}
		}

		/// <summary>
		/// Picks the next item to suggest and pushes it to the shop UI. It needs InitRecommendation
		/// to have filled RecommendedEquips, and it returns without changes when recommendation is
		/// off, paused or a replay is running.
		/// </summary>
		public static void RecommendEquipment(int actorGold)
		{
			if (!UIGlobal.IsRecommended || !UIGlobal.CanRecommNext || GameRecorder.Playing)
			{
				return;
			}
			UIService.InitPlayerEpicItemCount();
			// Recommendation is switched off for good once every bag slot holds an item without an
			// upgrade, and any open popup is closed.
			if (UIGlobal.playerBagItem == null || UIService.EpicItemCount >= UIGlobal.playerBagItem.Length)
			{
				UIGlobal.IsRecommended = false;
				UIGlobal.GameRefreshUIRecommendState(false);
				if (UIService.Recommending)
				{
					UIGlobal.GameRefreshCloseRecommendEquip();
					UIService.Recommending = false;
				}
				return;
			}
			UIService.InitRecommendIndex();
			if (UIService.RecommendedIndex == -1)
			{
				return;
			}
			Game.TyItem tyItem = ItemList.FindItem(UIService.RecommendedEquips[UIService.RecommendedIndex]);
			if (tyItem == null)
			{
				return;
			}
			Game.TyItem bestItem = tyItem;
			// If the cheapest next step is too expensive the popup is closed and nothing is
			// suggested; GetItemPrice already includes unowned parent parts.
			if (UIService.GetItemPrice(bestItem) > actorGold)
			{
				if (UIService.Recommending)
				{
					UIGlobal.GameRefreshCloseRecommendEquip();
					UIService.Recommending = false;
				}
				return;
			}
			// Beyond slot 5 the table holds three consecutive levels per item, so the loop climbs
			// to the next slot while its Parent is the current best item and it is still
			// affordable. Example: slot 6 is suggested, slot 7's Parent is slot 6's ID and costs
			// no more than the gold, so slot 7 becomes the suggestion, then slot 8 is checked the
			// same way.
			if (UIService.RecommendedIndex > 5)
			{
				for (int i = UIService.RecommendedIndex + 1; i < UIService.RecommendedEquips.Length; i++)
				{
					tyItem = ItemList.FindItem(UIService.RecommendedEquips[i]);
					if (tyItem == null)
					{
						break;
					}
					if ((int)tyItem.Parent != bestItem.ID)
					{
						break;
					}
					if (UIService.GetItemPrice(tyItem) > actorGold)
					{
						break;
					}
					UIService.RecommendedIndex = i;
					bestItem = tyItem;
				}
			}
			UIService.Recommending = true;
			UIGlobal.RecomIndex = UIService.RecommendedIndex;
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_NewPlayerEquip);
			UIGlobal.RecommendEquipIcon = (ushort)bestItem.IconID;
			UIGlobal.RecommendEquipType = bestItem.Sort;
			UIGlobal.GameRefreshRecommendEquip((int)bestItem.ID);
		}

		/// <summary>
		/// Builds the recommendation table for a hero from the user-defined equipment list, or from
		/// the fixed list when none exists, then runs RecommendEquipment and copies every non-zero
		/// table slot into shopNewPlayerEquipInfo in table order.
		/// </summary>
		public static void InitRecommendation(ushort heroID, int actorGold)
		{
			UIService.RecommendedEquips = null;
			ushort[] heroEquips = GameUserDefinedEquip.GetHeroEquipArray(heroID);
			if (heroEquips == null)
			{
				heroEquips = FixedEquipments.GetFixedEquipments(heroID);
			}
			if (heroEquips != null)
			{
				int count = heroEquips.Length;
				// Only the first six entries are used; zero IDs are dropped, so count is the
				// number of real choices.
				if (count > 6)
				{
					count = 6;
				}
				List<ushort> list = new List<ushort>();
				for (int i = 0; i < count; i++)
				{
					if (heroEquips[i] > 0)
					{
						list.Add(heroEquips[i]);
					}
				}
				count = list.Count;
				// A single choice is widened to two so the interleaved layout for the first two
				// items still has room, giving an 8-slot table.
				if (count == 1)
				{
					count = 2;
				}
				if (count > 0)
				{
					// Layout for count items: the first two items interleave by level at
					// (Level-1)*2 + j (level 1 at 0/1, level 2 at 2/3, level 3 at 4/5). Item j
					// from 2 up uses j*3 + Level-1 (j=2 fills 6 to 8). Type-7 level-3 items go to
					// the tail slot count*3 + j. Example with six choices: 24 slots, tail 18 to
					// 23.
					UIService.RecommendedEquips = new ushort[count * 3 + count];
					Game.TyItem tyItem = null;
					int j = 0;
					while (j < list.Count)
					{
						tyItem = ItemList.FindItem(list[j]);
						if (tyItem == null)
						{
							// An unknown ID is removed without advancing j, so later choices shift
							// down one position, while the table size computed from the earlier
							// count is kept.
							list.RemoveAt(j);
						}
						else
						{
							int depth = 0;
							// Starts from the chosen item and climbs its Parent chain, storing at
							// most three levels; the break below ends the walk at depth 3 or at
							// the root.
							while ((int)tyItem.Parent > 0 || depth < 3)
							{
								if (tyItem.ItemType == 7 && tyItem.Level == 3)
								{
									UIService.RecommendedEquips[count * 3 + j] = tyItem.ID;
								}
								else if (j < 2)
								{
									UIService.RecommendedEquips[(tyItem.Level - 1) * 2 + j] = tyItem.ID;
								}
								else
								{
									UIService.RecommendedEquips[j * 3 + (int)tyItem.Level - 1] = tyItem.ID;
								}
								depth++;
								if (depth > 2 || (int)tyItem.Parent <= 0)
								{
									break;
								}
								tyItem = ItemList.FindItem(tyItem.Parent);
								if (tyItem == null)
								{
									break;
								}
							}
							j++;
						}
					}
				}
			}
			// Resets the recommendation state so RecommendEquipment starts from scratch with the
			// new table.
			UIService.RecommendedIndex = -1;
			UIService.EpicItemCount = 0;
			UIService.Recommending = false;
			UIService.RecommendEquipment(actorGold);
			if (UIGlobal.shopNewPlayerEquipInfo == null)
			{
				// Created lazily with room for 18 entries; the list is then cleared and refilled
				// on every call.
				UIGlobal.shopNewPlayerEquipInfo = new List<GUIGlobal.TyItem>(18);
			}
			UIGlobal.shopNewPlayerEquipInfo.Clear();
			if (UIService.RecommendedEquips != null)
			{
				Game.TyItem sourceItem = null;
				ushort itemID = 0;
				for (int k = 0; k < UIService.RecommendedEquips.Length; k++)
				{
					itemID = UIService.RecommendedEquips[k];
					if (itemID > 0)
					{
						sourceItem = ItemList.FindItem(itemID);
						if (sourceItem != null)
						{
							GUIGlobal.TyItem shopItem = new GUIGlobal.TyItem();
							UIService.CloneItem(sourceItem, shopItem);
							UIGlobal.shopNewPlayerEquipInfo.Add(shopItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets IsBuied on shop recommendation entries that the bag already covers. It needs at
		/// least six bag slots and the list built by InitRecommendation.
		/// </summary>
		public static void MarkRecommendation()
		{
			if (UIGlobal.shopNewPlayerEquipInfo.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < UIGlobal.shopNewPlayerEquipInfo.Count; i++)
			{
				GUIGlobal.TyItem tyItem = UIGlobal.shopNewPlayerEquipInfo[i];
				if (tyItem != null)
				{
					tyItem.IsBuied = false;
				}
			}
			// Copies the first six bag IDs; used[] makes each bag slot satisfy at most one entry,
			// so two copies of an item can mark two entries.
			ushort[] bagItems = new ushort[6];
			for (int j = 0; j < bagItems.Length; j++)
			{
				bagItems[j] = (ushort)UIGlobal.playerBagItem[j].ID;
			}
			bool[] used = new bool[6];
			for (int k = 0; k < used.Length; k++)
			{
				used[k] = false;
			}
			// Levels are processed from 3 down to 1, so an owned high-level item first marks its
			// parent entries as bought. Those entries are then skipped, and a loose lower-level
			// bag item is matched against another unmarked entry.
			for (int l = 3; l > 0; l--)
			{
				for (int m = 0; m < UIGlobal.shopNewPlayerEquipInfo.Count; m++)
				{
					GUIGlobal.TyItem shopItem = UIGlobal.shopNewPlayerEquipInfo[m];
					if (!shopItem.IsBuied)
					{
						if ((int)shopItem.Level == l)
						{
							int bagIndex = -1;
							for (int n = 0; n < bagItems.Length; n++)
							{
								if (!used[n] && shopItem.ID == bagItems[n])
								{
									bagIndex = n;
									break;
								}
							}
							if (bagIndex != -1)
							{
								shopItem.IsBuied = true;
								used[bagIndex] = true;
								Game.TyItem parentItem = ItemList.FindItem(shopItem.ID);
								if (parentItem != null)
								{
									parentItem = ItemList.FindItem(parentItem.Parent);
									while (parentItem != null)
									{
										bool found = false;
										// Parents are searched only before position m, matching
										// the table layout where lower levels come first; the walk
										// stops at the first parent not found or already marked.
										for (int p = m - 1; p >= 0; p--)
										{
											if ((int)UIGlobal.shopNewPlayerEquipInfo[p].ID == parentItem.ID && !UIGlobal.shopNewPlayerEquipInfo[p].IsBuied)
											{
												UIGlobal.shopNewPlayerEquipInfo[p].IsBuied = true;
												parentItem = ItemList.FindItem(parentItem.Parent);
												found = true;
												break;
											}
										}
										if (!found)
										{
											parentItem = null;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the info-table text for an ID, or an empty string when the ID is missing, so
		/// callers formatting it get an empty result instead of an exception.
		/// </summary>
		public static string GetUITxt(ushort strID)
		{
			TyGameInfo tyGameInfo = GameInfoList.FindInfo(strID);
			if (tyGameInfo != null)
			{
				return tyGameInfo.InfoStr;
			}
			return string.Empty;
		}

		public static string GetUILabelText(ushort textID)
		{
			TyGameUIText tyGameUIText = GameUIText.FindText(textID);
			if (tyGameUIText != null)
			{
				return tyGameUIText.Text;
			}
			return string.Empty;
		}

		/// <summary>
		/// Only type 1 has help text; any other type returns null.
		/// </summary>
		public static List<string> GetHelpText(byte type)
		{
			if (type == 1)
			{
				return LeagueHelps.GetHelps();
			}
			return null;
		}

		/// <summary>
		/// Maps hero properties 1 to 6 to text IDs 557 to 562; any other value gives an empty
		/// string.
		/// </summary>
		public static string GetHeroTypeText(byte heroProperty)
		{
			string result = string.Empty;
			switch (heroProperty)
			{
			case 1:
				result = UIService.GetUITxt(557);
				break;
			case 2:
				result = UIService.GetUITxt(558);
				break;
			case 3:
				result = UIService.GetUITxt(559);
				break;
			case 4:
				result = UIService.GetUITxt(560);
				break;
			case 5:
				result = UIService.GetUITxt(561);
				break;
			case 6:
				result = UIService.GetUITxt(562);
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns a streak code: 1 for first blood regardless of count, 0 below two kills, 2 to 4
		/// for those exact counts, and 5 for five or more. Example: killNum 7 without first blood
		/// gives 5.
		/// </summary>
		public static int GetKillLinkText(int killNum, int deadLinkNum, bool firstBlood)
		{
			if (firstBlood)
			{
				return 1;
			}
			if (killNum < 2)
			{
				return 0;
			}
			if (killNum == 2)
			{
				return 2;
			}
			if (killNum == 3)
			{
				return 3;
			}
			if (killNum == 4)
			{
				return 4;
			}
			return 5;
		}

		/// <summary>
		/// Picks a streak title for 3 to 9 kills (texts 2011 to 2017) and 2018 for ten or more;
		/// below three the format string is empty, so the result is empty. {0} receives a color tag
		/// chosen by whether the killer shares the main actor's camp, {1} the killer's name.
		/// </summary>
		public static string GetTitleText(string killer, int killNum, int killerCamp)
		{
			string text = string.Empty;
			if (GameGloble.MainActor == null)
			{
				return text;
			}
			if (killNum == 3)
			{
				text = UIService.GetUITxt(2011);
			}
			else if (killNum == 4)
			{
				text = UIService.GetUITxt(2012);
			}
			else if (killNum == 5)
			{
				text = UIService.GetUITxt(2013);
			}
			else if (killNum == 6)
			{
				text = UIService.GetUITxt(2014);
			}
			else if (killNum == 7)
			{
				text = UIService.GetUITxt(2015);
			}
			else if (killNum == 8)
			{
				text = UIService.GetUITxt(2016);
			}
			else if (killNum == 9)
			{
				text = UIService.GetUITxt(2017);
			}
			else if (killNum >= 10)
			{
				text = UIService.GetUITxt(2018);
			}
			return string.Format(text, (killerCamp == (int)GameGloble.MainActor.Camp) ? "[08E103]" : "[F23530]", killer);
		}

		/// <summary>
		/// Uses text 2039 with the tag order swapped compared with the killer tags: a victim on the
		/// main actor's camp gets the tag that an enemy killer would get.
		/// </summary>
		public static string GetAllDeadText(string dead, int deadCamp)
		{
			string text = string.Empty;
			if (GameGloble.MainActor == null)
			{
				return text;
			}
			text = UIService.GetUITxt(2039);
			return string.Format(text, (deadCamp == (int)GameGloble.MainActor.Camp) ? "[F23530]" : "[08E103]", dead);
		}

		/// <summary>
		/// Chooses a kill line from the victim's streak: 3 to 9 give texts 2031 to 2037, and any
		/// other value, including 0 to 2, gives 2038. Arguments are killer tag, killer, victim tag,
		/// victim.
		/// </summary>
		public static string GetFightText(string killer, int killerCamp, string dead, int deadLink, int deadCamp)
		{
			string text = string.Empty;
			if (GameGloble.MainActor == null)
			{
				return text;
			}
			if (deadLink == 3)
			{
				text = UIService.GetUITxt(2031);
			}
			else if (deadLink == 4)
			{
				text = UIService.GetUITxt(2032);
			}
			else if (deadLink == 5)
			{
				text = UIService.GetUITxt(2033);
			}
			else if (deadLink == 6)
			{
				text = UIService.GetUITxt(2034);
			}
			else if (deadLink == 7)
			{
				text = UIService.GetUITxt(2035);
			}
			else if (deadLink == 8)
			{
				text = UIService.GetUITxt(2036);
			}
			else if (deadLink == 9)
			{
				text = UIService.GetUITxt(2037);
			}
			else
			{
				text = UIService.GetUITxt(2038);
			}
			return string.Format(text, new object[]
			{
				(killerCamp == (int)GameGloble.MainActor.Camp) ? "[08E103]" : "[F23530]",
				killer,
				(deadCamp == (int)GameGloble.MainActor.Camp) ? "[08E103]" : "[F23530]",
				dead
			});
		}

		/// <summary>
		/// Maps the kill kind to a text ID; any kind not listed falls to text 2005.
		/// </summary>
		public static string GetFightText(string killer, FightKillNum killNum, int killerCamp, string dead, int deadCamp)
		{
			string text = string.Empty;
			if (GameGloble.MainActor == null)
			{
				return text;
			}
			if (killNum == FightKillNum.Fight_FirstKill)
			{
				text = UIService.GetUITxt(2001);
			}
			else if (killNum == FightKillNum.Fight_Null)
			{
				text = UIService.GetUITxt(2022);
			}
			else if (killNum == FightKillNum.Fight_TwoKill)
			{
				text = UIService.GetUITxt(2002);
			}
			else if (killNum == FightKillNum.Fight_ThreeKill)
			{
				text = UIService.GetUITxt(2003);
			}
			else if (killNum == FightKillNum.Fight_FourKill)
			{
				text = UIService.GetUITxt(2004);
			}
			else
			{
				text = UIService.GetUITxt(2005);
			}
			return string.Format(text, new object[]
			{
				(killerCamp == (int)GameGloble.MainActor.Camp) ? "[08E103]" : "[F23530]",
				killer,
				(deadCamp == (int)GameGloble.MainActor.Camp) ? "[08E103]" : "[F23530]",
				dead
			});
		}

		/// <summary>
		/// Types 1 to 6 are fixed mode labels, with 5 and 6 adding text 461 on a second line; 201
		/// to 203 take the name of that activity record; anything else falls back to the map ID,
		/// where 1 reads 5 VS 5 and 2 reads 3 VS 3.
		/// </summary>
		public static string GetGameModeTxt(byte matchingType, byte mapID)
		{
			string result;
			switch (matchingType)
			{
			case 1:
				result = "PVE-3 VS 3";
				break;
			case 2:
				result = "PVE-5 VS 5";
				break;
			case 3:
				result = "PVP-3 VS 3";
				break;
			case 4:
				result = "PVP-5 VS 5";
				break;
			case 5:
				result = string.Format("PVP-3 VS 3\r\n{0}", UIService.GetUITxt(461));
				break;
			case 6:
				result = string.Format("PVP-5 VS 5\r\n{0}", UIService.GetUITxt(461));
				break;
			default:
				if (matchingType == 201)
				{
					result = GameActive.FindItem(201).Name;
				}
				else if (matchingType == 202)
				{
					result = GameActive.FindItem(202).Name;
				}
				else if (matchingType == 203)
				{
					result = GameActive.FindItem(203).Name;
				}
				else
				{
					switch (mapID)
					{
					case 1:
						result = "5 VS 5";
						break;
					case 2:
						result = "3 VS 3";
						break;
					default:
						result = string.Empty;
						break;
					}
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Wraps text in an NGUI color tag plus the channel's label text; [-] closes the color, and
		/// unknown channels return the text unchanged.
		/// </summary>
		public static string TxtAddChannel(string sour, SCType channel)
		{
			string format = string.Empty;
			switch (channel)
			{
			case SCType.SC_Horn:
				format = "[FFC800]{0}[-]";
				break;
			case SCType.SC_Map:
				format = "[FF0000]{0}[-]";
				break;
			case SCType.SC_MapTeam:
				format = "[83B03A]" + UIService.GetUITxt(493) + "{0}[-]";
				break;
			case SCType.SC_MapWord:
				format = "[E56965]" + UIService.GetUITxt(494) + "{0}[-]";
				break;
			case SCType.SC_Friends:
				format = "[634635]" + UIService.GetUITxt(492) + "{0}[-]";
				break;
			case SCType.SC_Faction:
				format = "[634635]" + UIService.GetUITxt(495) + "{0}[-]";
				break;
			case SCType.SC_View:
				format = "[FFFFFF]" + UIService.GetUITxt(497) + "{0}[-]";
				break;
			default:
				format = "{0}";
				break;
			}
			return string.Format(format, sour);
		}

		/// <summary>
		/// Returns the quick-chat phrase for an index, logging and returning an empty string when
		/// the index is not in the table.
		/// </summary>
		public static string GetShortchatString(byte index)
		{
			string result = string.Empty;
			TyShortSpeak tyShortSpeak = DBAShortSpeak.FindItem(index);
			if (tyShortSpeak == null)
			{
				Debug.Log("Shortchat is null");
				return result;
			}
			result = tyShortSpeak.Language;
			return result;
		}

		/// <summary>
		/// Rebuilds the hero and skin catalogs from the hero table. It returns early only if the
		/// two main holders are null; the two skin dictionaries are cleared without a check.
		/// </summary>
		public static void UpdateHeroShop()
		{
			if (UIPlayerGlobal.AllTYHeroList == null || UIGlobal.AllTYHeroInfo == null)
			{
				return;
			}
			UIPlayerGlobal.AllTYHeroList.Clear();
			UIGlobal.AllTYHeroInfo.Clear();
			UIGlobal.AllTYHeroSkins.Clear();
			UIPlayerGlobal.AllTYHeroSkins.Clear();
			ICollection<TyHero> collection = HeroList.AllHero();
			foreach (TyHero tyHero in collection)
			{
				// IDs above 10000 are skins; the owning hero is (ID - 10000) / 100, so skin 10305
				// belongs to hero 3.
				if ((int)tyHero.ID > 10000)
				{
					HeroSkinInfo heroSkinInfo = new HeroSkinInfo();
					heroSkinInfo.IsOwn = false;
					heroSkinInfo.IsNew = tyHero.isNew;
					if (tyHero.isNew)
					{
						HeroBriefInfo ownerBriefInfo;
						// The owner's SkinIsNew flag is set only if that hero was already added
						// earlier in this enumeration.
						if (UIPlayerGlobal.AllTYHeroList.TryGetValue((int)((tyHero.ID - 10000) / 100), out ownerBriefInfo))
						{
							ownerBriefInfo.SkinIsNew = true;
						}
					}
					heroSkinInfo.SkinID = (int)tyHero.ID;
					heroSkinInfo.SkinName = tyHero.Name;
					heroSkinInfo.HeroName = HeroList.GetHeroName((ushort)((tyHero.ID - 10000) / 100));
					heroSkinInfo.HeadID = RoleList.GetFaceID(tyHero.RoleID);
					heroSkinInfo.SkinGold = tyHero.Gold;
					heroSkinInfo.SkinCash = tyHero.Cash;
					heroSkinInfo.HeroPriceOfOCash = tyHero.OriginalCash;
					heroSkinInfo.HeroPriceOfOGold = tyHero.OriginalGold;
					heroSkinInfo.type = (byte)tyHero.Property;
					heroSkinInfo.GetPath = tyHero.GetPath;
					// Dictionary.Add throws on a repeated key, so each skin ID must appear once in
					// the hero table.
					UIGlobal.AllTYHeroSkins.Add(heroSkinInfo.SkinID, heroSkinInfo);
					UIPlayerGlobal.AllTYHeroSkins.Add(heroSkinInfo.SkinID, heroSkinInfo);
				}
				else
				{
					HeroBriefInfo briefInfo = new HeroBriefInfo();
					briefInfo.HeroID = (int)tyHero.ID;
					briefInfo.HeroName = tyHero.Name;
					briefInfo.ISFree = false;
					briefInfo.IsNew = tyHero.isNew;
					briefInfo.HeroIco = RoleList.GetFaceID(tyHero.RoleID);
					briefInfo.HeroCard = briefInfo.HeroIco;
					briefInfo.HeroType = (byte)tyHero.Property;
					briefInfo.GetPath = tyHero.GetPath;
					briefInfo.HeroPost = UIService.GetHeroTypeText(tyHero.Property);
					briefInfo.HeroHandleNum = (byte)tyHero.HandleNum;
					UIPlayerGlobal.AllTYHeroList.Add(briefInfo.HeroID, briefInfo);
					HeroInfo heroInfo = new HeroInfo();
					heroInfo.HeroID = (int)tyHero.ID;
					heroInfo.IsNew = tyHero.isNew;
					heroInfo.HeroName = tyHero.Name;
					heroInfo.HeroPost = briefInfo.HeroPost;
					heroInfo.HandleNum = (byte)tyHero.HandleNum;
					heroInfo.HeroPriceOfMoney = tyHero.Gold;
					heroInfo.HeroPriceOfTicket = tyHero.Cash;
					heroInfo.HeroPriceOfOGold = tyHero.OriginalGold;
					heroInfo.HeroPriceOfOCash = tyHero.OriginalCash;
					heroInfo.Story = tyHero.Story;
					heroInfo.Trick = tyHero.Trick;
					heroInfo.Cope = tyHero.Cope;
					// The skin list starts with the hero's own face icon, followed by the skin
					// entries from the table.
					heroInfo.HeroSkin.Add((int)briefInfo.HeroIco);
					for (int i = 0; i < tyHero.Skins.Count; i++)
					{
						heroInfo.HeroSkin.Add((int)tyHero.Skins[i]);
					}
					// BuyHeros is indexed directly by hero ID, so it must be longer than the
					// largest hero ID.
					if (UIRoomGlobal.BuyHeros[(int)tyHero.ID] != 0)
					{
						heroInfo.IfHave = true;
					}
					else
					{
						heroInfo.IfHave = false;
					}
					ushort[] roleSkills = RoleList.GetRoleSkills(tyHero.RoleID);
					if (roleSkills != null)
					{
						// Exactly four skill entries are read, so GetRoleSkills must return at
						// least four IDs.
						for (int j = 0; j < 4; j++)
						{
							HeroSkillInfo heroSkillInfo = new HeroSkillInfo();
							heroSkillInfo.SkillIcoID = (int)roleSkills[j];
							heroSkillInfo.SkillName = SkillDesList.GetSkillName(roleSkills[j]);
							heroSkillInfo.SkillText = SkillDesList.GetDescribe(roleSkills[j]);
							heroInfo.TheSkills[j] = heroSkillInfo;
						}
					}
					UIGlobal.AllTYHeroInfo.Add(heroInfo.HeroID, heroInfo);
				}
			}
		}

		/// <summary>
		/// Multiplies a coefficient from the skill table by the matching shop stat of the player.
		/// Convert.ToUInt16 rounds to the nearest integer and throws on values outside 0 to 65535.
		/// Example: "0.6" with AP 150 gives "90". Unknown stat types give an empty string.
		/// </summary>
		private static string GetNumricalStr(string sour, string type)
		{
			switch (type)
			{
			case "AP":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.MagAp).ToString();
			case "AD":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.PhyAp).ToString();
			case "ARM":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.PhyDefense).ToString();
			case "MR":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.MagDefense).ToString();
			case "HP":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.Hp).ToString();
			case "MP":
				return Convert.ToUInt16(float.Parse(sour) * UIGlobal.shopPlayerInfo.Mp).ToString();
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Builds the skill description and routes it to the panel for the current state. In room,
		/// hall or the fight main menu it shows per-level data; otherwise it shows one description
		/// with numbers scaled by the player's stats.
		/// </summary>
		public static void QuerySkill(ushort skillID, bool isMainMenu)
		{
			SkillDecribe skillDecribe = SkillDescribeList.FindDescribe(skillID);
			if (skillDecribe == null)
			{
				return;
			}
			SKillType skillType = new SKillType();
			byte dataCount = 0;
			skillType.SkillID = skillID;
			skillType.SKillName = SkillDesList.GetSkillName(skillID);
			skillType.SkillLevel = skillDecribe.SkillLevel;
			skillType.ExpendInfo = skillDecribe.ExpendInfo;
			skillType.SkillRange = (float)skillDecribe.DoRange / 100f;
			skillType.SkillCoolTime = (float)skillDecribe.CDTime / 10f;
			if (GameGloble.gameState == GameState.GAME_ROOM || GameGloble.gameState == GameState.GAME_HALL || (isMainMenu && GameGloble.gameState == GameState.GAME_FIGHTING))
			{
				skillType.SkillDescribe = SkillDesList.GetDescribe(skillID);
				SKillType roomSkillType = skillType;
				UIRoomGlobal.skillType = skillType;
				roomSkillType.SkillDescribe = skillType.SkillDescribe;
				roomSkillType.SKillName = skillType.SKillName;
				roomSkillType.SkillDataName = new List<string>();
				roomSkillType.SkillLv1Data = new List<string>();
				roomSkillType.SkillLv2Data = new List<string>();
				roomSkillType.SkillLv3Data = new List<string>();
				roomSkillType.SkillLv4Data = new List<string>();
				roomSkillType.SkillLv5Data = new List<string>();
				// Even positions of SkillDataName hold the data labels; the loop stops at the
				// first empty label, and dataCount records how many were read.
				for (int i = 0; i < skillDecribe.SkillDataName.Length; i += 2)
				{
					SkillDesInfo skillDesInfo = SkillDesList.FindDescribe(skillDecribe.SkillID);
					if (skillDesInfo == null || skillDesInfo.SkillDataName[i] == string.Empty)
					{
						break;
					}
					dataCount += 1;
					string dataName = skillDesInfo.SkillDataName[i];
					roomSkillType.SkillDataName.Add(dataName);
				}
				for (int j = 0; j < 5; j++)
				{
					for (int k = 1; k < skillDecribe.SkillDataName.Length; k += 2)
					{
						// Level j+1 reads its values from the record at SkillID + j, odd positions
						// only. Example: SkillID 1000 takes level-3 values from record 1002.
						SkillDesInfo levelDesInfo = SkillDesList.FindDescribe((ushort)((int)skillDecribe.SkillID + j));
						if (levelDesInfo == null || levelDesInfo.SkillDataName[k] == string.Empty)
						{
							break;
						}
						string levelData = levelDesInfo.SkillDataName[k];
						switch (j)
						{
						case 0:
							roomSkillType.SkillLv1Data.Add(levelData);
							break;
						case 1:
							roomSkillType.SkillLv2Data.Add(levelData);
							break;
						case 2:
							roomSkillType.SkillLv3Data.Add(levelData);
							break;
						case 3:
							roomSkillType.SkillLv4Data.Add(levelData);
							break;
						case 4:
							roomSkillType.SkillLv5Data.Add(levelData);
							break;
						}
					}
				}
				roomSkillType.SkillAllDataCount = dataCount;
				UIRoomGlobal.skillType = roomSkillType;
				if (isMainMenu && UIGlobal.fightingMainMenu != null)
				{
					UIGlobal.GameRefreshFightingSkillDescribe();
				}
				// IDs below 65201 go to the panel of the current state; higher IDs go to the
				// summon-skill refresh.
				if (skillID < 65201)
				{
					if (GameGloble.gameState == GameState.GAME_HALL)
					{
						UIGlobal.theHeroInfoViewControl.UpdateSkillDes();
					}
					if (GameGloble.gameState == GameState.GAME_ROOM)
					{
						UIRoomGlobal.GameRefreshSkillDescribe();
					}
					if (GameGloble.gameState == GameState.GAME_FIGHTING)
					{
						UIGlobal.GameShowSkillDescribe();
					}
				}
				else
				{
					UIGlobal.GameRefreshSummonSkillDescribe();
				}
				UIRoomGlobal.skillType = roomSkillType;
				return;
			}
			// Reached in fight when not from the main menu, or in any state other than room, hall
			// or fighting. isMainMenu can still be true here in those other states.
			string formatDescribe = SkillDesList.GetFormatDescribe(skillID);
			string[] numbers = new string[skillDecribe.NumString.Length];
			int numberIndex = 0;
			int l = 0;
			// NumString holds (value, stat type) pairs; each pair fills one format placeholder,
			// and the first empty value ends the list.
			while (l < skillDecribe.NumString.Length)
			{
				SkillDesInfo numDesInfo = SkillDesList.FindDescribe(skillDecribe.SkillID);
				if (numDesInfo == null || numDesInfo.NumString[l] == string.Empty)
				{
					break;
				}
				numbers[numberIndex++] = UIService.GetNumricalStr(numDesInfo.NumString[l], numDesInfo.NumString[l + 1]);
				l += 2;
			}
			formatDescribe = string.Format(formatDescribe, numbers);
			skillType.SkillDescribe = formatDescribe;
			if (isMainMenu)
			{
				UIRoomGlobal.skillType = skillType;
				UIGlobal.GameRefreshFightingSkillDescribe();
				return;
			}
			// UIRoomGlobal.skillType is swapped only for the GameShowSkillDescribe call and then
			// put back, so the panel that reads it later still sees its own skill.
			SKillType previousSkillType = UIRoomGlobal.skillType;
			UIRoomGlobal.skillType = skillType;
			UIGlobal.GameShowSkillDescribe();
			UIRoomGlobal.skillType = previousSkillType;
		}

		/// <summary>
		/// Returns the cost info of a skill, or the default value when the skill has no describe
		/// record.
		/// </summary>
		public static SkillExpendInfo QuerySkillExpend(ushort skillID)
		{
			SkillDecribe skillDecribe = SkillDescribeList.FindDescribe(skillID);
			if (skillDecribe != null)
			{
				return skillDecribe.ExpendInfo;
			}
			return default(SkillExpendInfo);
		}

		/// <summary>
		/// Checks only the first four skill slots and skips slots whose State is 0; each remaining
		/// slot is enabled or disabled by whether the actor can pay its cost.
		/// </summary>
		public static void CheckSkillExpend()
		{
			for (int i = 0; i < 4; i++)
			{
				if (UIGlobal.UISkills[i].State != 0)
				{
					if (GameGloble.CheckSkillExpend(UIGlobal.UISkills[i].ExpendInfo))
					{
						UIGlobal.SkillCanDo(i, true);
					}
					else
					{
						UIGlobal.SkillCanDo(i, false);
					}
				}
			}
		}

		/// <summary>
		/// Marks each summon skill selectable when its level limit is at or below the player's
		/// level, then re-sorts the list with RoomSummonSkill's default comparison.
		/// </summary>
		public static void UpdateRoomSummonSkills()
		{
			for (int i = 0; i < UIRoomGlobal.RoomSummonSkills.Count; i++)
			{
				RoomSummonSkill roomSummonSkill = UIRoomGlobal.RoomSummonSkills[i];
				if (roomSummonSkill != null)
				{
					if ((int)roomSummonSkill.LevelLimit <= (int)UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel)
					{
						roomSummonSkill.Selectable = true;
					}
					else
					{
						roomSummonSkill.Selectable = false;
					}
				}
			}
			UIRoomGlobal.RoomSummonSkills.Sort();
		}

		/// <summary>
		/// Rebuilds the room summon list from the table with every entry unselectable and
		/// unselected; UpdateRoomSummonSkills sets the selectable flags later.
		/// </summary>
		public static void InitialRoomSummonSkills()
		{
			UIRoomGlobal.RoomSummonSkills.Clear();
			ICollection<TySummonSkill> summonSkills = SummonSkills.GetSummonSkills();
			foreach (TySummonSkill tySummonSkill in summonSkills)
			{
				RoomSummonSkill roomSummonSkill = new RoomSummonSkill();
				roomSummonSkill.Index = tySummonSkill.Index;
				roomSummonSkill.LevelLimit = tySummonSkill.LevelLimit;
				roomSummonSkill.IconID = (ushort)tySummonSkill.SkillID;
				roomSummonSkill.SkillID = (ushort)tySummonSkill.SkillID;
				roomSummonSkill.Selectable = false;
				roomSummonSkill.Selected = false;
				UIRoomGlobal.RoomSummonSkills.Add(roomSummonSkill);
			}
			UIRoomGlobal.RoomSummonSkills.Sort();
		}

		/// <summary>
		/// Selects exactly the entries whose Index equals one of the two arguments and clears all
		/// others.
		/// </summary>
		public static void SelectRoomSummonSkills(int skill1, int skill2)
		{
			for (int i = 0; i < UIRoomGlobal.RoomSummonSkills.Count; i++)
			{
				RoomSummonSkill roomSummonSkill = UIRoomGlobal.RoomSummonSkills[i];
				if (roomSummonSkill != null)
				{
					if (roomSummonSkill.Index == skill1 || roomSummonSkill.Index == skill2)
					{
						roomSummonSkill.Selected = true;
					}
					else
					{
						roomSummonSkill.Selected = false;
					}
				}
			}
		}

		/// <summary>
		/// Looks only at the first six bag slots, so playerBagItem must have at least six entries.
		/// </summary>
		private static bool FindPlayerItem(ushort itemID)
		{
			for (int i = 0; i < 6; i++)
			{
				if ((int)UIGlobal.playerBagItem[i].ID == (int)itemID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Price to reach an item: its own PerPrice plus, when its parent is not in the bag, the
		/// parent's price computed the same way. Example: PerPrice 300, unowned parent 200 whose
		/// own parent is owned, gives 500.
		/// </summary>
		private static int GetItemPrice(Game.TyItem item)
		{
			int price = (int)item.PerPrice;
			if (item.Parent > 0 && !UIService.FindPlayerItem(item.Parent))
			{
				Game.TyItem parentItem = ItemList.FindItem(item.Parent);
				if (parentItem != null)
				{
					price += UIService.GetItemPrice(parentItem);
				}
			}
			return price;
		}

		/// <summary>
		/// Fills the detail panel with the buy price (including missing parts) or the recycle
		/// price. With isDown it also expands the shop columns along the item's link.
		/// </summary>
		public static void QueryItemInfo(Game.TyItem item, bool isBuy, bool isDown)
		{
			UIGlobal.playerEquipInfo.Name = item.Name;
			UIGlobal.playerEquipInfo.IconID = (ushort)item.IconID;
			if (isBuy)
			{
				UIGlobal.playerEquipInfo.Price = UIService.GetItemPrice(item);
			}
			else
			{
				UIGlobal.playerEquipInfo.Price = (int)item.RecyclingPrice;
			}
			UIGlobal.playerEquipInfo.Describe = item.Describe;
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_CurrentEquipInfo);
			if (isDown)
			{
				ushort[] itemLink = new ushort[5];
				// GetItemLink fills up to five IDs. They are walked from index 4 down, so
				// composeLine holds them in reverse order without gaps, and only the first two
				// reach the compose line display.
				if (ItemList.GetItemLink(item, ref itemLink))
				{
					ushort[] composeLine = new ushort[5];
					int count = 0;
					for (int i = 4; i >= 0; i--)
					{
						if (itemLink[i] > 0)
						{
							// Passing false delays the shop refresh until every level has been
							// expanded, so the UI refreshes once.
							UIService.DownRefreshShop(itemLink[i], false);
							composeLine[count++] = itemLink[i];
						}
					}
					UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopEquip);
					UIGlobal.GameRefreshEquipComposeLine((int)composeLine[0], (int)composeLine[1]);
				}
			}
		}

		/// <summary>
		/// Builds the compose chain from the item up through its parents. Inserting at index 0
		/// leaves the root ancestor first and the queried item last, each with its effective price.
		/// </summary>
		public static void GetItemParent(int itemID)
		{
			UIGlobal.shopRecommendComposeInfo.Clear();
			for (Game.TyItem tyItem = ItemList.FindItem((ushort)itemID); tyItem != null; tyItem = ItemList.FindItem(tyItem.Parent))
			{
				GUIGlobal.TyItem shopItem = new GUIGlobal.TyItem();
				UIService.CloneItem(tyItem, shopItem);
				shopItem.Price = UIService.GetItemPrice(tyItem);
				UIGlobal.shopRecommendComposeInfo.Insert(0, shopItem);
			}
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_RecommendComposeEquip);
		}

		/// <summary>
		/// Copies table fields into a UI item; NextItem is an array, so both items share the same
		/// array object.
		/// </summary>
		private static void CloneItem(Game.TyItem sour, GUIGlobal.TyItem dest)
		{
			dest.ID = sour.ID;
			dest.Name = sour.Name;
			dest.IconID = sour.IconID;
			dest.sort = sour.Sort;
			dest.ItemClass = sour.ItemClass;
			dest.ItemType = sour.ItemType;
			dest.Level = sour.Level;
			dest.Price = sour.Price;
			dest.PerPrice = sour.PerPrice;
			dest.RecyclingPrice = sour.RecyclingPrice;
			dest.NType = sour.NType;
			dest.VType = sour.VType;
			dest.V = sour.V;
			dest.NextItem = sour.NextItem;
		}

		/// <summary>
		/// Fills the second shop column with the upgrades of a level-1 item, or the third column
		/// for a level-2 item; other levels are ignored. NextItem must be non-null and the column
		/// must have room for every upgrade.
		/// </summary>
		private static void UIAddItem(Game.TyItem item)
		{
			GUIGlobal.TyItem[] slots;
			if (item.Level == 1)
			{
				slots = UIGlobal.shopEquipTwoInfo;
			}
			else
			{
				if (item.Level != 2)
				{
					return;
				}
				slots = UIGlobal.shopEquipThreeInfo;
			}
			int count = 0;
			for (int i = 0; i < item.NextItem.Length; i++)
			{
				ushort nextID = item.NextItem[i];
				if (nextID > 0)
				{
					Game.TyItem tyItem = ItemList.FindItem(nextID);
					if (tyItem != null)
					{
						UIService.CloneItem(tyItem, slots[count]);
						slots[count].Price = UIService.GetItemPrice(tyItem);
						count++;
					}
				}
			}
			// Unused slots get ID 0, which UpdateEquipPrice treats as the end of the column.
			for (int j = count; j < slots.Length; j++)
			{
				slots[j].ID = 0;
			}
			// When the filled column holds level-2 items, the third column is emptied so it shows
			// no entries from an earlier selection.
			if (slots[0].Level == 2)
			{
				for (int k = 0; k < UIGlobal.shopEquipThreeInfo.Length; k++)
				{
					UIGlobal.shopEquipThreeInfo[k].ID = 0;
				}
			}
		}

		/// <summary>
		/// Expands the shop columns for an item that has upgrades; unknown items and items without
		/// NextItem are ignored.
		/// </summary>
		public static void DownRefreshShop(ushort itemID, bool updateUI)
		{
			Game.TyItem tyItem = ItemList.FindItem(itemID);
			if (tyItem == null)
			{
				return;
			}
			if (tyItem.NextItem == null)
			{
				return;
			}
			UIService.UIAddItem(tyItem);
			if (updateUI)
			{
				UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopEquip);
			}
		}

		/// <summary>
		/// Fills the first shop column from ItemList.firstItems, skipping zero and unknown IDs,
		/// then marks the rest empty with ID 0.
		/// </summary>
		public static void EnterDefineEquip()
		{
			int count = 0;
			Game.TyItem tyItem = null;
			for (int i = 0; i < ItemList.firstItems.Length; i++)
			{
				ushort itemID = ItemList.firstItems[i];
				if (itemID > 0)
				{
					tyItem = ItemList.FindItem(itemID);
					if (tyItem != null)
					{
						UIService.CloneItem(tyItem, UIGlobal.shopEquipOneInfo[count++]);
					}
				}
			}
			for (int j = count; j < UIGlobal.shopEquipOneInfo.Length; j++)
			{
				UIGlobal.shopEquipOneInfo[j].ID = 0;
			}
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopEquip);
		}

		/// <summary>
		/// Prepares the fight shop the first time it opens in a fight; the lazy build runs only
		/// while the first column's first ID is still 0.
		/// </summary>
		public static void EnterFightingShop()
		{
			if (GameGloble.gameState != GameState.GAME_FIGHTING)
			{
				return;
			}
			// Keeps the shop's hero ID in step with the main actor's face ID.
			if ((int)UIGlobal.heroProperty.HeroID != (int)GameGloble.MainActor.role.FaceID)
			{
				UIGlobal.heroProperty.HeroID = GameGloble.MainActor.role.FaceID;
			}
			if (UIGlobal.shopEquipOneInfo[0].ID == 0)
			{
				int count = 0;
				Game.TyItem tyItem = null;
				for (int i = 0; i < ItemList.firstItems.Length; i++)
				{
					ushort itemID = ItemList.firstItems[i];
					if (itemID > 0)
					{
						tyItem = ItemList.FindItem(itemID);
						if (tyItem != null)
						{
							UIService.CloneItem(tyItem, UIGlobal.shopEquipOneInfo[count++]);
						}
					}
				}
				for (int j = count; j < UIGlobal.shopEquipOneInfo.Length; j++)
				{
					UIGlobal.shopEquipOneInfo[j].ID = 0;
				}
				UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopEquip);
				count = 0;
				tyItem = null;
				for (int k = 0; k < ItemList.Consumes.Count; k++)
				{
					tyItem = ItemList.Consumes[k];
					if (tyItem != null)
					{
						UIService.CloneItem(tyItem, UIGlobal.shopConsumsInfo[count++]);
					}
				}
				byte heroID = GameGloble.ActorData.HeroID;
				TyAdvanceEquip tyAdvanceEquip = AdvancedEquipList.FindAdvancedEquip(heroID);
				if (tyAdvanceEquip != null)
				{
					tyItem = null;
					count = 0;
					// Each of the three rows has six slots. Slots are reset before writing and
					// writes happen only for found items, so found entries are packed to the front
					// and trailing slots stay empty.
					for (int l = 0; l < 6; l++)
					{
						UIGlobal.shopRecommendOneInfo[l].ID = 0;
						UIGlobal.shopRecommendOneInfo[l].IconID = 0;
						tyItem = ItemList.FindItem(tyAdvanceEquip.BaseItems[l]);
						if (tyItem != null)
						{
							UIService.CloneItem(tyItem, UIGlobal.shopRecommendOneInfo[count++]);
						}
					}
					count = 0;
					for (int m = 0; m < 6; m++)
					{
						UIGlobal.shopRecommendTwoInfo[m].ID = 0;
						UIGlobal.shopRecommendTwoInfo[m].IconID = 0;
						tyItem = ItemList.FindItem(tyAdvanceEquip.ChargeItems[m]);
						if (tyItem != null)
						{
							UIService.CloneItem(tyItem, UIGlobal.shopRecommendTwoInfo[count++]);
						}
					}
					count = 0;
					for (int n = 0; n < 6; n++)
					{
						UIGlobal.shopRecommendThreeInfo[n].ID = 0;
						UIGlobal.shopRecommendThreeInfo[n].IconID = 0;
						tyItem = ItemList.FindItem(tyAdvanceEquip.RevoltItems[n]);
						if (tyItem != null)
						{
							UIService.CloneItem(tyItem, UIGlobal.shopRecommendThreeInfo[count++]);
						}
					}
				}
				UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopRecommendEquip);
				UIGlobal.shopPlayerInfo.Money = GameGloble.ActorData.Gold;
				UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_Money);
				UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_NewPlayerEquip);
			}
		}

		/// <summary>
		/// Recomputes every shop price, because GetItemPrice depends on what is in the bag, then
		/// refreshes each shop section. In the second and third columns the first ID 0 ends the
		/// loop.
		/// </summary>
		public static void UpdateEquipPrice()
		{
			Game.TyItem tyItem = null;
			for (int i = 0; i < UIGlobal.shopRecommendOneInfo.Length; i++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopRecommendOneInfo[i];
				if (shopItem != null)
				{
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			for (int j = 0; j < UIGlobal.shopRecommendTwoInfo.Length; j++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopRecommendTwoInfo[j];
				if (shopItem != null)
				{
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			for (int k = 0; k < UIGlobal.shopRecommendThreeInfo.Length; k++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopRecommendThreeInfo[k];
				if (shopItem != null)
				{
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			for (int l = 0; l < UIGlobal.shopRecommendComposeInfo.Count; l++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopRecommendComposeInfo[l];
				if (shopItem != null)
				{
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopRecommendEquip);
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_RecommendComposeEquip);
			for (int m = 0; m < UIGlobal.shopEquipTwoInfo.Length; m++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopEquipTwoInfo[m];
				if (shopItem != null)
				{
					if (shopItem.ID == 0)
					{
						break;
					}
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			for (int n = 0; n < UIGlobal.shopEquipThreeInfo.Length; n++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopEquipThreeInfo[n];
				if (shopItem != null)
				{
					if (shopItem.ID == 0)
					{
						break;
					}
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_ShopEquip);
			for (int p = 0; p < UIGlobal.shopNewPlayerEquipInfo.Count; p++)
			{
				GUIGlobal.TyItem shopItem = UIGlobal.shopNewPlayerEquipInfo[p];
				if (shopItem != null)
				{
					tyItem = ItemList.FindItem(shopItem.ID);
					if (tyItem != null)
					{
						shopItem.Price = UIService.GetItemPrice(tyItem);
					}
				}
			}
			// After prices change the bought marks are refreshed as well, but only while
			// recommendation is on.
			if (UIGlobal.IsRecommended)
			{
				UIService.MarkRecommendation();
			}
			UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_NewPlayerEquip);
		}

		/// <summary>
		/// Returns the position of the first relation with the given name, or -1 for a null list,
		/// an empty name, an empty list or no match.
		/// </summary>
		private static int GetSocietyIndex(List<SocietyRelation> sRelation, string pName)
		{
			if (sRelation == null || string.IsNullOrEmpty(pName))
			{
				return -1;
			}
			if (sRelation.Count < 1)
			{
				return -1;
			}
			for (int i = 0; i < sRelation.Count; i++)
			{
				if (sRelation[i].PlayerName == pName)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Lists are kept with online entries first; this returns the index of the first offline
		/// entry, Count when all are online, 0 for an empty list and -1 for null. Example: [on, on,
		/// off] gives 2.
		/// </summary>
		private static int GetUnlineStart(List<SocietyRelation> sRelation)
		{
			if (sRelation == null)
			{
				return -1;
			}
			if (sRelation.Count < 1)
			{
				return 0;
			}
			for (int i = 0; i < sRelation.Count; i++)
			{
				if (!sRelation[i].IsOnLine)
				{
					return i;
				}
			}
			return sRelation.Count;
		}

		/// <summary>
		/// Answers the application at index, which must be valid, then removes it and refreshes the
		/// apply list and the event counter.
		/// </summary>
		public static void InviteFriendOperation(int index, bool acception)
		{
			if (acception)
			{
				UIEvent.OnAcceptFriend(UIFriendGlobal.ApplyfriendList[index].PlayerName);
			}
			else
			{
				UIEvent.OnRefuseFriend(UIFriendGlobal.ApplyfriendList[index].PlayerName);
			}
			UIFriendGlobal.ApplyfriendList.RemoveAt(index);
			UIFriendGlobal.GameRefreshApplyList();
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
		}

		public static void MakeFriend(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				MsgType = SSMType.SocietyAsk,
				Sender = playerName,
				Channel = SCType.SC_SystemFriends,
				Info = string.Format(UIService.GetUITxt(401), playerName)
			};
			// The application entry carries only the name; all other fields are zero, false or
			// empty.
			SocietyRelation applyRelation = new SocietyRelation
			{
				PlayerName = playerName,
				HeadID = 0,
				IsOnLine = false,
				IsTalking = false,
				PlayerSaySay = string.Empty,
				State = 0,
				Relation = 0,
				PlayerID = 0
			};
			UIFriendGlobal.ApplyfriendList.Add(applyRelation);
			UIFriendGlobal.GameRefreshApplyList();
			UIGlobal.GameRefreshSocietyEvent(1);
		}

		/// <summary>
		/// Records an accepted friend: adds a notice, makes sure a relation exists, marks it as an
		/// online friend, and puts it in the friend and free-friend lists.
		/// </summary>
		public static void AcceptFriend(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				MsgType = SSMType.SocietyNotify,
				Sender = playerName,
				Channel = SCType.SC_SystemFriends,
				Operation = null,
				Info = string.Format(UIService.GetUITxt(402), playerName)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
			SocietyRelation societyRelation;
			if (!UIService.Relations.TryGetValue(playerName, out societyRelation))
			{
				societyRelation = new SocietyRelation();
				societyRelation.HeadID = 1;
				societyRelation.PlayerID = 123456;
				societyRelation.PlayerName = playerName;
				societyRelation.PlayerSaySay = string.Empty;
				UIService.Relations.Add(playerName, societyRelation);
			}
			if (societyRelation.HeadID < 1)
			{
				societyRelation.HeadID = 1;
			}
			societyRelation.Relation = 1;
			societyRelation.State = 1;
			societyRelation.IsOnLine = true;
			// Removing before inserting keeps the entry from appearing twice; inserting at the
			// first offline position places it at the end of the online block.
			UIFriendGlobal.Friends.Remove(societyRelation);
			int unlineStart = UIService.GetUnlineStart(UIFriendGlobal.Friends);
			if (unlineStart != -1)
			{
				UIFriendGlobal.Friends.Insert(unlineStart, societyRelation);
				UIFriendGlobal.GameUpdateSociety();
				UIFriendGlobal.GameRefreshFriendNewMessage();
			}
			// A new friend is no longer listed as unfamiliar.
			UIFriendGlobal.UnfamiliarPerson.Remove(societyRelation);
			UIFriendGlobal.GameRefreshFriendRecord();
			int leisureIndex = UIService.GetSocietyIndex(UIFriendGlobal.LeisureFriends, playerName);
			if (leisureIndex == -1)
			{
				unlineStart = UIService.GetUnlineStart(UIFriendGlobal.LeisureFriends);
				if (unlineStart != -1)
				{
					UIFriendGlobal.LeisureFriends.Insert(unlineStart, societyRelation);
					UIMatchGlobal.UpdateTeamFriend();
					UIRoomGlobal.GameUpdateRoomFriendList();
				}
			}
		}

		public static void RefuseFriend(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				MsgType = SSMType.SocietyNotify,
				Sender = playerName,
				Channel = SCType.SC_SystemFriends,
				Operation = null,
				Info = string.Format(UIService.GetUITxt(403), playerName)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
		}

		/// <summary>
		/// Adds a notice and removes the name from the friend list and the free-friend list,
		/// refreshing each list that changed.
		/// </summary>
		public static void DeleteFriend(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				MsgType = SSMType.SocietyNotify,
				Sender = playerName,
				Channel = SCType.SC_SystemFriends,
				Operation = null,
				Info = string.Format(UIService.GetUITxt(404), playerName)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
			int societyIndex = UIService.GetSocietyIndex(UIFriendGlobal.Friends, playerName);
			if (societyIndex != -1)
			{
				UIFriendGlobal.Friends.RemoveAt(societyIndex);
				UIFriendGlobal.GameUpdateSociety();
			}
			societyIndex = UIService.GetSocietyIndex(UIFriendGlobal.LeisureFriends, playerName);
			if (societyIndex != -1)
			{
				UIFriendGlobal.LeisureFriends.RemoveAt(societyIndex);
				UIMatchGlobal.UpdateTeamFriend();
				UIRoomGlobal.GameUpdateRoomFriendList();
			}
		}

		public static void MakeFriendFail(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				MsgType = SSMType.SocietyNotify,
				Sender = playerName,
				Channel = SCType.SC_SystemFriends,
				Operation = null,
				Info = string.Format(UIService.GetUITxt(405), playerName)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
		}

		/// <summary>
		/// Answers the oldest queued invite with 1 or 0 and removes it; an empty queue does
		/// nothing.
		/// </summary>
		public static void InviteEnterRoomOperation(bool accept)
		{
			if (UIService.teams == null || UIService.teams.Count < 1)
			{
				return;
			}
			byte opertype;
			if (accept)
			{
				opertype = 1;
			}
			else
			{
				opertype = 0;
			}
			GameGloble.myNetwork.SendPlayerNameByteMessage(UIService.teams[0], opertype, 140);
			UIService.teams.RemoveAt(0);
		}

		/// <summary>
		/// Queues the inviter's name and a cached question whose answer goes to
		/// UIEvent.OnApplyEnterFriendRoom, so the prompt appears only once cached messages may
		/// show.
		/// </summary>
		public static void InviteEnterRoom(string playerName)
		{
			UIService.teams.Add(playerName);
			UIService.LocalMsg item = new UIService.LocalMsg
			{
				MsgType = theMessageType.Ask,
				Info = string.Format(UIService.GetUITxt(410), playerName),
				Operation = new OnBoolEvent(UIEvent.OnApplyEnterFriendRoom)
			};
			UIService.msgCacheList.Add(item);
			UIService.ShowLocalMessage();
		}

		/// <summary>
		/// Inside a room the text goes straight to the message bar; elsewhere it becomes a society
		/// notice.
		/// </summary>
		public static void ApplyEnterRoom(string playerName)
		{
			string text = string.Format(UIService.GetUITxt(414), playerName);
			if (GameGloble.gameState == GameState.GAME_ROOM)
			{
				UIService.ShowLocalMessage(theMessageType.Notice, text, null);
			}
			else
			{
				SocietyMessage item = new SocietyMessage
				{
					MsgType = SSMType.SocietyNotify,
					Sender = playerName,
					Channel = SCType.SC_SystemFriends,
					Operation = null,
					Info = text
				};
				UIFriendGlobal.SocietyMessages.Add(item);
				UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
				if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
				{
					UIService.ShowSocietyMessage();
				}
			}
		}

		/// <summary>
		/// Result 1 and 2 have their own texts with the name; any other result gives the generic
		/// text 417.
		/// </summary>
		public static void EnterFriendRoomResult(string playerName, byte result)
		{
			string text = string.Empty;
			switch (result)
			{
			case 1:
				text = string.Format(UIService.GetUITxt(415), playerName);
				break;
			case 2:
				text = string.Format(UIService.GetUITxt(416), playerName);
				break;
			default:
				text = UIService.GetUITxt(417);
				break;
			}
			UIService.ShowLocalMessage(theMessageType.Notice, text, null);
		}

		/// <summary>
		/// Shows the head of the society queue. Ask entries stay in the queue because their
		/// callbacks remove index 0 themselves. Notices are removed as soon as they are queued on
		/// the bar.
		/// </summary>
		public static void ShowSocietyMessage()
		{
			if (UIFriendGlobal.SocietyMessages == null || UIFriendGlobal.SocietyMessages.Count < 1)
			{
				return;
			}
			if (UIFriendGlobal.SocietyMessages[0].Operation != null)
			{
				UIService.ShowLocalMessage(theMessageType.Ask, UIFriendGlobal.SocietyMessages[0].Info, UIFriendGlobal.SocietyMessages[0].Operation);
			}
			else
			{
				// A chat entry is not shown on the bar: with other entries waiting it moves to the
				// back and the next head is tried; when it is the only entry it is dropped.
				if (UIFriendGlobal.SocietyMessages[0].MsgType != SSMType.SocietyChat)
				{
					UIService.ShowLocalMessage(theMessageType.Notice, UIFriendGlobal.SocietyMessages[0].Info, null);
				}
				else
				{
					if (UIFriendGlobal.SocietyMessages.Count > 1)
					{
						SocietyMessage item = UIFriendGlobal.SocietyMessages[0];
						UIFriendGlobal.SocietyMessages.RemoveAt(0);
						UIFriendGlobal.SocietyMessages.Add(item);
						UIService.ShowSocietyMessage();
					}
					else
					{
						UIFriendGlobal.SocietyMessages.RemoveAt(0);
						UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
					}
					return;
				}
				UIFriendGlobal.SocietyMessages.RemoveAt(0);
				UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			}
		}

		/// <summary>
		/// Opens the chat with a player: creates the history if needed, clears the unread state and
		/// points the chat panel at that history. ChatFriend becomes null when no relation exists.
		/// </summary>
		public static void InviteChat(string playerName)
		{
			List<ChatInfo> list;
			if (!UIService.societyChats.TryGetValue(playerName, out list))
			{
				list = new List<ChatInfo>();
				UIService.societyChats.Add(playerName, list);
			}
			SocietyRelation societyRelation;
			if (UIService.Relations.TryGetValue(playerName, out societyRelation))
			{
				societyRelation.IsTalking = false;
				societyRelation.NewChatCount = 0;
			}
			UIFriendGlobal.FriendChat = list;
			UIService.Relations.TryGetValue(playerName, out UIFriendGlobal.ChatFriend);
			UIFriendGlobal.GameRefreshFriendChatInfo();
		}

		/// <summary>
		/// Drops the oldest line once 30 are stored, adds the local line, refreshes the panel and
		/// sends the text.
		/// </summary>
		public static void SendSocietyChat(string playerName, string chat)
		{
			List<ChatInfo> list;
			if (!UIService.societyChats.TryGetValue(playerName, out list))
			{
				list = new List<ChatInfo>();
				UIService.societyChats.Add(playerName, list);
			}
			if (list.Count >= 30)
			{
				list.RemoveAt(0);
			}
			ChatInfo item = new ChatInfo
			{
				isMine = true,
				ChatText = string.Format("[429ABD]{0}[-]", chat)
			};
			list.Add(item);
			UIFriendGlobal.FriendChat = list;
			UIFriendGlobal.GameRefreshFriendChatInfo();
			GameGloble.myNetwork.SendSocietyTalk(playerName, chat);
		}

		/// <summary>
		/// Messages from names without a relation are ignored. The history is capped at 30 lines,
		/// dropping the oldest first.
		/// </summary>
		public static void ReceiveSocietyPrivateChat(string playerName, string chatInfo)
		{
			SocietyRelation societyRelation;
			if (!UIService.Relations.TryGetValue(playerName, out societyRelation))
			{
				return;
			}
			List<ChatInfo> list;
			if (!UIService.societyChats.TryGetValue(playerName, out list))
			{
				list = new List<ChatInfo>();
				UIService.societyChats.Add(playerName, list);
			}
			if (list.Count >= 30)
			{
				list.RemoveAt(0);
			}
			ChatInfo item = new ChatInfo
			{
				isMine = false,
				ChatText = string.Format("[EF6510]{0}[-]", chatInfo)
			};
			list.Add(item);
			societyRelation.NewChatCount++;
			UIGlobal.GameRefreshSocietyEvent(1);
			// If this sender's chat is open the unread count goes back to 0; otherwise the friend
			// is marked talking and one chat notice is queued unless a chat notice is already
			// waiting.
			if (UIFriendGlobal.FriendChat == list && UIFriendGlobal.theFriendsControl != null)
			{
				societyRelation.NewChatCount = 0;
				UIFriendGlobal.GameRefreshFriendChatInfo();
			}
			else
			{
				societyRelation.IsTalking = true;
				UIFriendGlobal.GameRefreshFriendNewMessage();
				for (int i = 0; i < UIFriendGlobal.SocietyMessages.Count; i++)
				{
					if (UIFriendGlobal.SocietyMessages[i].MsgType == SSMType.SocietyChat)
					{
						return;
					}
				}
				SocietyMessage chatMessage = new SocietyMessage
				{
					Sender = playerName,
					MsgType = SSMType.SocietyChat,
					Channel = SCType.SC_Friends,
					Operation = null,
					Info = string.Format(UIService.GetUITxt(406), playerName)
				};
				UIFriendGlobal.SocietyMessages.Add(chatMessage);
				UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			}
		}

		/// <summary>
		/// Applies a presence state, where any value above 0 counts as online, and moves the
		/// relation within the list its Relation value selects.
		/// </summary>
		public static void SetFriendState(string playerName, byte state)
		{
			SocietyRelation societyRelation;
			if (!UIService.Relations.TryGetValue(playerName, out societyRelation))
			{
				return;
			}
			societyRelation.State = state;
			societyRelation.IsOnLine = (state > 0);
			// Relation 1 is a friend: it is re-inserted at the end of the online block. It stays
			// in the free-friend list only while state is exactly 1.
			if (societyRelation.Relation == 1)
			{
				UIFriendGlobal.Friends.Remove(societyRelation);
				int unlineStart = UIService.GetUnlineStart(UIFriendGlobal.Friends);
				if (unlineStart != -1)
				{
					UIFriendGlobal.Friends.Insert(unlineStart, societyRelation);
				}
				UIFriendGlobal.GameUpdateSociety();
				if (state != 1)
				{
					UIFriendGlobal.LeisureFriends.Remove(societyRelation);
				}
				else if (!UIFriendGlobal.LeisureFriends.Contains(societyRelation))
				{
					UIFriendGlobal.LeisureFriends.Add(societyRelation);
				}
				UIMatchGlobal.UpdateTeamFriend();
				UIRoomGlobal.GameUpdateRoomFriendList();
			}
			else if (societyRelation.Relation == 2)
			{
				if (state > 0)
				{
					UIFriendGlobal.UnfamiliarPerson.Remove(societyRelation);
					int unfamiliarStart = UIService.GetUnlineStart(UIFriendGlobal.UnfamiliarPerson);
					if (unfamiliarStart != -1)
					{
						UIFriendGlobal.UnfamiliarPerson.Insert(unfamiliarStart, societyRelation);
					}
				}
				else
				{
					UIFriendGlobal.UnfamiliarPerson.Remove(societyRelation);
					UIFriendGlobal.UnfamiliarPerson.Add(societyRelation);
				}
				UIFriendGlobal.GameRefreshFriendRecord();
			}
			else
			{
				Debug.Log("Person has not relation.");
			}
		}

		/// <summary>
		/// Updates the head icon if the relation exists; the list is refreshed either way.
		/// </summary>
		public static void SetFriendFace(string name, ushort faceID)
		{
			SocietyRelation societyRelation;
			if (UIService.Relations.TryGetValue(name, out societyRelation))
			{
				societyRelation.HeadID = faceID;
			}
			UIFriendGlobal.GameUpdateSociety();
		}

		/// <summary>
		/// Answers the oldest queued name with accept or refuse and removes it; an empty queue does
		/// nothing.
		/// </summary>
		public static void InviteTeamOperation(bool accepted)
		{
			if (UIService.teams == null || UIService.teams.Count < 1)
			{
				return;
			}
			if (accepted)
			{
				UIEvent.OnAcceptTeam(UIService.teams[0]);
			}
			else
			{
				UIEvent.OnRefuseTeam(UIService.teams[0]);
			}
			UIService.teams.RemoveAt(0);
		}

		/// <summary>
		/// Queues the inviter and a cached question with a mode line added. The mode text is built
		/// with map ID 0, so types outside 1 to 6 and 201 to 203 give an empty mode name.
		/// </summary>
		public static void InviteTeam(string playerName, byte teamType)
		{
			UIService.teams.Add(playerName);
			UIService.LocalMsg item = new UIService.LocalMsg
			{
				MsgType = theMessageType.Ask,
				Info = string.Format(UIService.GetUITxt(411), playerName)
			};
			item.Info = item.Info + string.Format("\r\n{0}: [FF0000]{1}[-]", UIService.GetUITxt(458), UIService.GetGameModeTxt(teamType, 0));
			item.Operation = new OnBoolEvent(UIEvent.OnInviteTeamOpration);
			UIService.msgCacheList.Add(item);
			UIService.ShowLocalMessage();
		}

		/// <summary>
		/// Marks the first log entry with this name as type 2 and refreshes the log.
		/// </summary>
		public static void RefuseTeam(string playerName)
		{
			for (int i = 0; i < UIMatchGlobal.ApplyFriendLog.Count; i++)
			{
				if (playerName == UIMatchGlobal.ApplyFriendLog[i].Name)
				{
					UIMatchGlobal.ApplyFriendLog[i].Type = 2;
					break;
				}
			}
			UIMatchGlobal.GameUpdateApplyLog();
		}

		/// <summary>
		/// Moves the relation to the new name key and renames the first guild member with the old
		/// name, refreshing the manage panel only when it is open.
		/// </summary>
		public static void FriendName(string oldName, string newName)
		{
			SocietyRelation value;
			if (UIService.Relations.TryGetValue(oldName, out value))
			{
				value.PlayerName = newName;
				UIService.Relations.Remove(oldName);
				UIService.Relations.Add(newName, value);
				UIFriendGlobal.GameUpdateSociety();
			}
			if (UIGuildGlobal.theHallGuild != null && UIGuildGlobal.TheFactionInfo.FactionMemberList != null)
			{
				for (int i = 0; i < UIGuildGlobal.TheFactionInfo.FactionMemberList.Count; i++)
				{
					if (UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberName == oldName)
					{
						UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberName = newName;
						if (UIGuildGlobal.theHallGuild.IsManagePanel)
						{
							UIGuildGlobal.GameRefreshFactionManage(false);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Odd matching types 1, 3 and 5 use map 2, even types 2, 4 and 6 use map 1, and any other
		/// type gives 0.
		/// </summary>
		public static int GetMapIDByMatchingType(byte matchingType)
		{
			switch (matchingType)
			{
			case 1:
			case 3:
			case 5:
				return 2;
			case 2:
			case 4:
			case 6:
				return 1;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Player caps follow the same split: 6 for the odd types and 10 for the even ones. Other
		/// types fall back to the map, where map 1 gives 10, map 2 gives 6 and anything else 0.
		/// </summary>
		public static int GetMapMaxPlayers(byte matchingType, byte mapID)
		{
			switch (matchingType)
			{
			case 1:
			case 3:
			case 5:
				return 6;
			case 2:
			case 4:
			case 6:
				return 10;
			default:
				switch (mapID)
				{
				case 1:
					return 10;
				case 2:
					return 6;
				default:
					return 0;
				}
			}
		}

		public static bool HaveNewMail
		{
			get
			{
				return UIService.haveNewMail;
			}
		}

		/// <summary>
		/// The first call only schedules local message 502 after two seconds and sets
		/// refreshedMail. Later calls request the next page or restart from page 1 for new mail.
		/// Either way the mail button is updated.
		/// </summary>
		public static void QueryMailsList(bool next)
		{
			if (UIService.refreshedMail)
			{
				if (next)
				{
					if (UIService.CurrMailCount < UIMailGlobal.MailsCount)
					{
						// Pages appear to hold seven mails: with 14 loaded this requests page 3;
						// nothing is sent once all mails are loaded.
						GameGloble.myNetwork.SendBytePacket(516, (byte)(UIService.CurrMailCount / 7 + 1));
					}
				}
				else if (UIService.HaveNewMail)
				{
					UIService.startNewMail = true;
					GameGloble.myNetwork.SendBytePacket(516, 1);
				}
			}
			else
			{
				if (GameGloble.localMessageLoop != null)
				{
					GameGloble.localMessageLoop.AddMessage(502, 2f);
				}
				UIService.refreshedMail = true;
			}
			UIMailGlobal.GameSetMailButtonActive(UIMailGlobal.MailsCount);
		}

		/// <summary>
		/// Shows a cached body at once, otherwise asks the server for it with request 517.
		/// </summary>
		public static void ClientOpenMail(uint mailID)
		{
			UIService.StructMail structMail;
			if (UIService.mailsContent.TryGetValue(mailID, out structMail))
			{
				UIMailGlobal.GameRefreshMailContent(structMail.Content);
				return;
			}
			GameGloble.myNetwork.SendUIntPacket(517, mailID);
		}

		/// <summary>
		/// Dictionary.Add throws if the body is already cached; ClientOpenMail requests only
		/// uncached mails. The first opening of a new mail lowers the new-mail count, and the badge
		/// is refreshed only when the count reaches zero or below.
		/// </summary>
		public static void ServerOpenMail(UIService.StructMail structMail)
		{
			UIService.mailsContent.Add(structMail.MailID, structMail);
			MailInfo mailInfo;
			if (UIService.Mails.TryGetValue(structMail.MailID, out mailInfo) && mailInfo.IfNewMail)
			{
				mailInfo.IfNewMail = false;
				UIMailGlobal.NewMailsCount--;
				if (UIMailGlobal.NewMailsCount <= 0)
				{
					UIMailGlobal.GameRefreshMailMessage(UIMailGlobal.NewMailsCount);
				}
			}
			UIMailGlobal.GameRefreshMailContent(structMail.Content);
		}

		/// <summary>
		/// On success the mail is removed from the UI list, the local map and the body cache; on
		/// failure a notice is shown.
		/// </summary>
		public static void DeleteMail(uint mailID, bool result)
		{
			if (result)
			{
				UIService.CurrMailCount--;
				for (int i = 0; i < UIMailGlobal.Mails.Count; i++)
				{
					if (UIMailGlobal.Mails[i].MailID == mailID)
					{
						UIMailGlobal.Mails.RemoveAt(i);
						UIMailGlobal.theMailControl.OldCount--;
						// With fewer than seven left loaded while more than seven exist, page 1 is
						// requested again; otherwise only the total is lowered. theMailControl
						// must exist here.
						if (UIService.CurrMailCount < 7 && UIMailGlobal.MailsCount > 7)
						{
							if (UIService.haveNewMail)
							{
								UIService.startNewMail = true;
							}
							GameGloble.myNetwork.SendBytePacket(516, 1);
						}
						else
						{
							UIMailGlobal.MailsCount--;
						}
						break;
					}
				}
				UIService.Mails.Remove(mailID);
				UIService.mailsContent.Remove(mailID);
				UIMailGlobal.GameUpdateMails();
				UIMailGlobal.GameSetMailButtonActive(UIMailGlobal.MailsCount);
			}
			else
			{
				UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(206), null);
			}
		}

		/// <summary>
		/// Counts the new mail and updates the badge; if the mail panel exists, page 1 is requested
		/// at once with startNewMail set.
		/// </summary>
		public static void NewMail()
		{
			UIService.haveNewMail = true;
			UIMailGlobal.NewMailsCount++;
			UIMailGlobal.GameRefreshMailMessage(UIMailGlobal.NewMailsCount);
			UIMailGlobal.GameSetMailButtonActive(UIMailGlobal.NewMailsCount);
			if (UIMailGlobal.theMailControl != null)
			{
				UIService.startNewMail = true;
				GameGloble.myNetwork.SendBytePacket(516, 1);
			}
		}

		/// <summary>
		/// Continues the new-mail page walk after a page arrives, only while both flags are set. It
		/// stops on sameMail; it asks for aPage + 1 while aPage is above 0 and more than seven
		/// mails are loaded; otherwise it stops. Example: aPage 1 with 14 loaded requests page 2.
		/// </summary>
		public static void ProcessNewMail(byte aPage, bool sameMail)
		{
			if (!UIService.haveNewMail)
			{
				return;
			}
			if (!UIService.startNewMail)
			{
				return;
			}
			if (sameMail)
			{
				UIService.startNewMail = false;
				UIService.haveNewMail = false;
			}
			else if (aPage > 0 && UIService.CurrMailCount > 7)
			{
				GameGloble.myNetwork.SendBytePacket(516, (byte)(aPage + 1));
			}
			else
			{
				UIService.startNewMail = false;
				UIService.haveNewMail = false;
			}
		}

		public static void CheckNewMail()
		{
			if (UIMailGlobal.NewMailsCount > 0)
			{
				UIMailGlobal.GameRefreshMailMessage(UIMailGlobal.NewMailsCount);
			}
		}

		/// <summary>
		/// On success every mail with this ID is marked rewarded, then the player is asked whether
		/// to delete it, with the mail control's IsDeleteMail as the callback.
		/// </summary>
		public static void GetMailReward(uint mailID, bool result)
		{
			if (result)
			{
				for (int i = 0; i < UIMailGlobal.Mails.Count; i++)
				{
					if (UIMailGlobal.Mails[i].MailID == mailID)
					{
						UIMailGlobal.Mails[i].IfGetReward = true;
						UIMailGlobal.GameUpdateMails();
					}
				}
				UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIService.GetUITxt(203), new OnBoolEvent(UIMailGlobal.theMailControl.IsDeleteMail));
			}
			else
			{
				UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(204), null);
			}
		}

		/// <summary>
		/// Each loader shows the round loading indicator, names the GUI scene to prepare and starts
		/// loading it; some also start a timing record first.
		/// </summary>
		public static void LoadHallPanel()
		{
			if (GameGloble.capsTest != null)
			{
				GameGloble.capsTest.StartRecord("Hall");
			}
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("HallStartAnchor");
			GUIConsole.BeginLoadScene(true, null);
		}

		/// <summary>
		/// Loading is chained: this scene's finish callback loads the activity scene, whose
		/// callback runs HallUILoadFinished.
		/// </summary>
		public static void LoadHallSportsScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("HallSportsScene");
			GUIConsole.BeginLoadScene(false, new NormalEvent(UIService.LoadActivityScene));
		}

		public static void LoadActivityScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_ActivityScene");
			GUIConsole.BeginLoadScene(false, new NormalEvent(UIService.HallUILoadFinished));
		}

		/// <summary>
		/// A player at level below 2 with no experience gets the tutorial prompt; cached messages
		/// are held back and IsFirstLoginGame is left untouched. Otherwise the first-login reward
		/// window opens when no match message is pending and no guide is running.
		/// </summary>
		private static void HallUILoadFinished()
		{
			if (UIGlobal.IsNeedNewPlayerGuide && UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel < 2 && UIPlayerGlobal.TheHallPersonalInfo.PlayerExp < 1)
			{
				UIGlobal.ShowCacheMsg = false;
				UIGuiderGlobal.IsForceNewGuider = true;
				UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(4000), new OnBoolEvent(UIGuiderGlobal.AdvancedTutorialAskFeedBack));
				UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider1);
				return;
			}
			if (!UIGlobal.IsGetMatchMessage && UIGuiderGlobal.Progress == GuiderProgress.GUIDER_NONE && UIGlobal.IsFirstLoginGame && UIGlobal.theHallControl != null)
			{
				UIGlobal.theHallControl.RewardShow(6);
			}
			UIGlobal.IsFirstLoginGame = false;
		}

		public static void LoadTopSort()
		{
			if (GameGloble.capsTest != null)
			{
				GameGloble.capsTest.StartRecord("Rank");
			}
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("RankingScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadFightEnd()
		{
			if (GameGloble.capsTest != null)
			{
				GameGloble.capsTest.StartRecord("End");
			}
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("FightEnd_Anchor");
			GUIConsole.BeginLoadScene(false, null);
		}

		/// <summary>
		/// Does nothing during the primary fight guide. While a GUI or resource load is running,
		/// message 51002 is queued after two seconds as a retry. The roll message is closed in both
		/// cases.
		/// </summary>
		public static void LoadRoom()
		{
			if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_FIGHT)
			{
				return;
			}
			if ((!GUIConsole.Loading && !ResourceManager.sharedManager.IsLoading) || GameGloble.localMessageLoop == null)
			{
				if (GameGloble.capsTest != null)
				{
					GameGloble.capsTest.StartRecord("Room");
				}
				UIGlobal.GameShowRoundLoad();
				GUIConsole.PrepareLoadGUIScene("UIGameRoomScene");
				GUIConsole.BeginLoadScene(true, null);
				GameGloble.gameState = GameState.GAME_ROOM;
			}
			else
			{
				GameGloble.localMessageLoop.AddMessage(51002, 2f);
			}
			UIGlobal.GameCloseRollMessage();
		}

		public static void GoBackLogin()
		{
			UIService.GoBackLogin(null);
		}

		/// <summary>
		/// In the login state this only calls CreateRoleChangeID. While loading, a retry message
		/// 51003 is queued, and isLoadLogin stops more than one retry outside fighting.
		/// </summary>
		public static void GoBackLogin(NormalEvent OnFinish)
		{
			if (GameGloble.gameState == GameState.GAME_LOGIN)
			{
				UILoginGlobal.CreateRoleChangeID();
				return;
			}
			if ((!GUIConsole.Loading && !ResourceManager.sharedManager.IsLoading) || GameGloble.localMessageLoop == null)
			{
				UIGlobal.GameShowRoundLoad();
				// In a fight, isLogout is set and the fight is left through the video or
				// statistics exit. The switch to the login scene is not made by this branch.
				if (GameGloble.gameState == GameState.GAME_FIGHTING)
				{
					UIService.isLogout = true;
					if (UIVideoGlobal.IsVidoeType)
					{
						UIVideoGlobal.GUIOnOutPlayVideo();
					}
					else
					{
						UIGlobal.GUIOnLeaveFightEndStatistics();
					}
				}
				else
				{
					// Outside a fight the connection is closed and cached player data cleared
					// before the login scene is loaded, and both logout flags are reset.
					UILoginGlobal.CloseNet(false, true);
					UIService.LogoutClearData();
					GUIConsole.PrepareLoadGUIScene("UILoginScene");
					if (OnFinish != null)
					{
						GUIConsole.BeginLoadScene(true, OnFinish);
					}
					else
					{
						GUIConsole.BeginLoadScene(true, null);
					}
					GameGloble.gameState = GameState.GAME_LOGIN;
					UIService.isLogout = false;
					UIService.isLoadLogin = false;
				}
			}
			else
			{
				if (UIService.isLoadLogin && GameGloble.gameState != GameState.GAME_FIGHTING)
				{
					return;
				}
				UIService.isLoadLogin = true;
				GameGloble.localMessageLoop.AddMessage(51003, 2f);
			}
		}

		/// <summary>
		/// Clears player-specific caches so the next login starts empty: invite data, mail state
		/// and the loaded mail count, friend lists, owned heroes, bought-hero flags, bag and weapon
		/// caches, server list and chat logs.
		/// </summary>
		private static void LogoutClearData()
		{
			UIGlobal.ClearUIOldData();
			UIPlayerGlobal.InviteGold = 0;
			UIPlayerGlobal.InviteCash = 0;
			UIPlayerGlobal.InviterName = string.Empty;
			UIPlayerGlobal.InviteCode = string.Empty;
			UIService.Mails.Clear();
			UIMailGlobal.MailsCount = 0;
			UIMailGlobal.NewMailsCount = 0;
			UIMailGlobal.Mails.Clear();
			UIService.mailsContent.Clear();
			UIService.refreshedMail = false;
			UIService.CurrMailCount = 0;
			UIFriendGlobal.Friends.Clear();
			UIFriendGlobal.LeisureFriends.Clear();
			UIFriendGlobal.UnfamiliarPerson.Clear();
			UIFriendGlobal.ApplyfriendList.Clear();
			UIFriendGlobal.SocietyMessages.Clear();
			UIPlayerGlobal.TheOwnHeroList.Clear();
			for (int i = 0; i < UIRoomGlobal.BuyHeros.Length; i++)
			{
				UIRoomGlobal.BuyHeros[i] = 0;
			}
			UICache.MagicStoneCache.Pages.Clear();
			UICache.HallConsumBagCache.HallBagConsums.Clear();
			UIWeaponGlobal.PlayerHaveAllWeapons.Clear();
			UILoginGlobal.GameServerList.Clear();
			UIChatGlobal.ChatWorldList.Clear();
			UIChatGlobal.ChatGuildList.Clear();
		}

		public static void LoadHallFriendScreen()
		{
			if (GameGloble.capsTest != null)
			{
				GameGloble.capsTest.StartRecord("Friends");
			}
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_FriendScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallMailScreen()
		{
			if (GameGloble.capsTest != null)
			{
				GameGloble.capsTest.StartRecord("Mails");
			}
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_MailsScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallNewsScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_NewsScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallStartScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("HallSportsScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallShopScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_ShopScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadLotteryScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("UILotterySysScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallOption()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_OptionScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallInformation()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_Information");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallHeroModel(int HeroID)
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_PreviewHeroModelScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallFactionScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("HallGuildScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallVideoScreen()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_VideotapScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallDayTask()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_TaskScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallHeroScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("UIHeroScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallAbility()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_Abilities");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallGem()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("UIGemSysScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadRewardScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_ActivityScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadPromotionScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_Promotions");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadRankScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("RankingScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallChatScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_ChatScene");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallAchieveScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_Achievement");
			GUIConsole.BeginLoadScene(false, null);
		}

		public static void LoadHallBagScene()
		{
			UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene("Hall_Bag");
			GUIConsole.BeginLoadScene(false, null);
		}

		/// <summary>
		/// Trims text until its UTF-8 form fits in length bytes. Each pass removes (excess bytes) /
		/// 3 characters, at least one. Example: 20 three-byte characters is 60 bytes; with length
		/// 30 ten characters go and 30 bytes remain. Null or empty input is returned as given.
		/// </summary>
		public static string GetLengthUTFString(string sour, int length)
		{
			if (string.IsNullOrEmpty(sour))
			{
				return sour;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(sour);
			string text = sour;
			while (bytes.Length > length)
			{
				int cutCount = (bytes.Length - length) / 3;
				if (cutCount <= 0)
				{
					cutCount = 1;
				}
				text = Encoding.UTF8.GetString(bytes);
				text = text.Substring(0, text.Length - cutCount);
				bytes = Encoding.UTF8.GetBytes(text);
			}
			return text;
		}

		/// <summary>
		/// Builds the in-fight state columns for every other player, skipping the local player and,
		/// in a replay, the recorded player. HP and MP start at 1 of 1 until
		/// UpdateStateColumnProperty supplies real values.
		/// </summary>
		public static void ReadyStateColumn()
		{
			UIService.heroProperties.Clear();
			UIGlobal.MyArmyList.Clear();
			UIGlobal.OtherArmyList.Clear();
			for (int i = 0; i < UIGlobal.allPlayerInfoUI.Length; i++)
			{
				if (UIGlobal.allPlayerInfoUI[i] != null)
				{
					if (!(UIGlobal.allPlayerInfoUI[i].HeroName == GameGloble.PlayerInfo.NickName))
					{
						if (!GameRecorder.Playing || !(UIGlobal.allPlayerInfoUI[i].HeroName == GameRecorder.VideoPlayerName))
						{
							HeroProperty heroProperty = new HeroProperty();
							if (!UIService.heroProperties.ContainsKey(UIGlobal.allPlayerInfoUI[i].ObjID))
							{
								UIService.heroProperties.Add(UIGlobal.allPlayerInfoUI[i].ObjID, heroProperty);
							}
							heroProperty.ObjID = UIGlobal.allPlayerInfoUI[i].ObjID;
							heroProperty.HP = 1;
							heroProperty.MaxHP = 1;
							heroProperty.MP = 1;
							heroProperty.MaxMP = 1;
							heroProperty.IsSameSide = (UIGlobal.allPlayerInfoUI[i].Camp == GameGloble.ActorData.Camp);
							heroProperty.Level = UIGlobal.allPlayerInfoUI[i].HeroLv;
							heroProperty.HeroID = (int)UIGlobal.allPlayerInfoUI[i].HeroID;
							heroProperty.HeroFaceID = (ushort)UIGlobal.allPlayerInfoUI[i].FaceID;
							heroProperty.Name = UIGlobal.allPlayerInfoUI[i].HeroName;
							heroProperty.DieTime = UIGlobal.allPlayerInfoUI[i].DieTime;
							heroProperty.IsDie = (heroProperty.DieTime.CurrCDTime > 0f);
							heroProperty.IsOnLine = true;
							// The first half of allPlayerInfoUI is the player's side and starts in
							// view; the second half is the other side and starts out of view.
							if (i < UIGlobal.allPlayerInfoUI.Length / 2)
							{
								heroProperty.IsInView = true;
								UIGlobal.MyArmyList.Add(heroProperty);
							}
							else
							{
								heroProperty.IsInView = false;
								UIGlobal.OtherArmyList.Add(heroProperty);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the loading-screen rows. Seat ID is index plus one, and even indexes, which are
		/// odd seats, form the player's side. Example: index 0 is seat 1 on MyBattleArray; index 1
		/// is seat 2 on OtherBattleArray.
		/// </summary>
		public static void ReadyAllPlayerLoadDate()
		{
			UIService.loadStateInfos.Clear();
			UIGlobal.MyBattleArray.Clear();
			UIGlobal.OtherBattleArray.Clear();
			for (int i = 0; i < UIGlobal.allPlayerInfo.Length; i++)
			{
				if (UIGlobal.allPlayerInfo[i] != null)
				{
					LoadStateInfo loadStateInfo = new LoadStateInfo();
					UIService.loadStateInfos.Add(i + 1, loadStateInfo);
					loadStateInfo.HeroID = (int)UIGlobal.allPlayerInfo[i].HeroID;
					loadStateInfo.FaceID = (ushort)UIGlobal.allPlayerInfo[i].FaceID;
					loadStateInfo.PlayerName = UIGlobal.allPlayerInfo[i].HeroName;
					loadStateInfo.LoadState = PlayerLoadState.Load_UnFinished;
					loadStateInfo.TitleID = (byte)UIGlobal.allPlayerInfo[i].TitleID;
					loadStateInfo.HeroName = HeroList.GetHeroName(UIGlobal.allPlayerInfo[i].HeroID);
					loadStateInfo.SecondSkill1 = SummonSkills.GetSummonSkillIconID(UIGlobal.allPlayerInfo[i].SummonSkill1);
					loadStateInfo.SecondSkill2 = SummonSkills.GetSummonSkillIconID(UIGlobal.allPlayerInfo[i].SummonSkill2);
					loadStateInfo.LoadPoint = 0;
					if (i % 2 == 0)
					{
						UIGlobal.MyBattleArray.Add(loadStateInfo);
						loadStateInfo.ArrayIndex = UIGlobal.MyBattleArray.IndexOf(loadStateInfo);
					}
					else
					{
						UIGlobal.OtherBattleArray.Add(loadStateInfo);
						loadStateInfo.ArrayIndex = UIGlobal.OtherBattleArray.IndexOf(loadStateInfo);
					}
				}
			}
		}

		/// <summary>
		/// Null arguments keep the current value, so callers can update any subset; unknown ObjIDs
		/// are ignored.
		/// </summary>
		public static void UpdateStateColumnProperty(int objID, int? hp, int? maxHp, int? mp, int? maxMp, int? level)
		{
			HeroProperty heroProperty;
			if (UIService.heroProperties.TryGetValue(objID, out heroProperty))
			{
				heroProperty.HP = ((hp == null) ? heroProperty.HP : hp.Value);
				heroProperty.MaxHP = ((maxHp == null) ? heroProperty.MaxHP : maxHp.Value);
				heroProperty.MP = ((mp == null) ? heroProperty.MP : mp.Value);
				heroProperty.MaxMP = ((maxMp == null) ? heroProperty.MaxMP : maxMp.Value);
				heroProperty.Level = ((level == null) ? heroProperty.Level : level.Value);
				UIWatchGlobal.UpdateWatchDynamicData();
				UIGlobal.GameRefreshDynamicDate();
			}
		}

		/// <summary>
		/// A dead enemy also leaves view; a dead ally stays visible.
		/// </summary>
		public static void UpdateStateColumnDie(int objID)
		{
			HeroProperty heroProperty;
			if (UIService.heroProperties.TryGetValue(objID, out heroProperty))
			{
				heroProperty.IsDie = true;
				if (!heroProperty.IsSameSide)
				{
					heroProperty.IsInView = false;
				}
				UIWatchGlobal.UpdateWatchDynamicData();
				UIGlobal.GameRefreshDynamicDate();
			}
		}

		public static void UpdateStateColumnOnline(int objID, bool online)
		{
			HeroProperty heroProperty;
			if (UIService.heroProperties.TryGetValue(objID, out heroProperty))
			{
				heroProperty.IsOnLine = online;
				UIWatchGlobal.UpdateWatchDynamicData();
				UIGlobal.GameRefreshDynamicDate();
			}
		}

		public static void UpdateStateColumnView(int objID, bool inView)
		{
			HeroProperty heroProperty;
			if (UIService.heroProperties.TryGetValue(objID, out heroProperty))
			{
				heroProperty.IsInView = inView;
				UIWatchGlobal.UpdateWatchDynamicData();
				UIGlobal.GameRefreshDynamicDate();
			}
		}

		/// <summary>
		/// Resets every skill slot, then sets up slots 7, 8 and 9 as the three consumables with
		/// fixed icons and a one-second CD, so UISkills must hold at least ten entries.
		/// </summary>
		public static void InitializeSkillCD()
		{
			for (int i = 0; i < UIGlobal.UISkills.Length; i++)
			{
				UISkill uiskill = UIGlobal.UISkills[i];
				if (uiskill != null)
				{
					uiskill.CD.CurrCDTime = 0f;
					uiskill.CD.MaxCDTime = 0f;
					uiskill.CanLearn = false;
					uiskill.Count = 0;
					uiskill.State = 0;
					uiskill.Index = byte.MaxValue;
					uiskill.IconID = 0;
					uiskill.ExpendInfo = default(SkillExpendInfo);
					uiskill.SkillLv = 0;
				}
			}
			UIGlobal.Consumebles.Clear();
			UIGlobal.UISkills[7].IconID = 30101;
			UIGlobal.UISkills[7].CD.MaxCDTime = 1f;
			UIGlobal.UISkills[7].State = 1;
			UIGlobal.Consumebles.Add(UIGlobal.UISkills[7]);
			UIGlobal.UISkills[8].IconID = 21101;
			UIGlobal.UISkills[8].CD.MaxCDTime = 1f;
			UIGlobal.UISkills[8].State = 1;
			UIGlobal.Consumebles.Add(UIGlobal.UISkills[8]);
			UIGlobal.UISkills[9].IconID = 22101;
			UIGlobal.UISkills[9].CD.MaxCDTime = 1f;
			UIGlobal.UISkills[9].State = 1;
			UIGlobal.Consumebles.Add(UIGlobal.UISkills[9]);
		}

		/// <summary>
		/// Formats a team map hint with sender, x and y in the team channel style. An unknown hint
		/// type leaves the text empty, and the empty line is still added to the chat.
		/// </summary>
		public static void MapHint(string sender, byte hintType, byte x, byte y)
		{
			MapLab mapLab = (MapLab)hintType;
			string text = string.Empty;
			switch (mapLab)
			{
			case MapLab.MapLab_None:
				text = UIService.TxtAddChannel(string.Format(UIService.GetUITxt(2027), sender, x, y), SCType.SC_MapTeam);
				break;
			case MapLab.MapLab_Go:
				text = UIService.TxtAddChannel(string.Format(UIService.GetUITxt(2028), sender, x, y), SCType.SC_MapTeam);
				break;
			case MapLab.MapLab_Gather:
				text = UIService.TxtAddChannel(string.Format(UIService.GetUITxt(2025), sender, x, y), SCType.SC_MapTeam);
				break;
			case MapLab.MapLab_Dangerous:
				text = UIService.TxtAddChannel(string.Format(UIService.GetUITxt(2026), sender, x, y), SCType.SC_MapTeam);
				break;
			}
			UIRoomGlobal.ChatInfo.Add(text);
			UIGlobal.GameRefreshFightingChatInfo();
		}

		/// <summary>
		/// Odd seats belong to the player's side, matching ReadyAllPlayerLoadDate. The local seat
		/// uses the immediate update and other seats the normal one.
		/// </summary>
		public static void LoadStateInfo(int seatID, byte progress)
		{
			LoadStateInfo loadStateInfo;
			if (UIService.loadStateInfos.TryGetValue(seatID, out loadStateInfo))
			{
				loadStateInfo.LoadPoint = progress;
				if (seatID % 2 == 1)
				{
					if (seatID == GameGloble.RoomSeatID)
					{
						UIGlobal.GameUpdateMySideLoadRateImmediately(loadStateInfo.ArrayIndex, progress);
					}
					else
					{
						UIGlobal.GameUpdateMySideLoadRate(loadStateInfo.ArrayIndex, progress);
					}
				}
				else if (seatID == GameGloble.RoomSeatID)
				{
					UIGlobal.GameUpdateOtherSideLoadRateImmediately(loadStateInfo.ArrayIndex, progress);
				}
				else
				{
					UIGlobal.GameUpdateOtherSideLoadRate(loadStateInfo.ArrayIndex, progress);
				}
			}
		}

		/// <summary>
		/// For a replay every seat except the local one is shown at 100 percent at once.
		/// </summary>
		public static void SetLoadStateInfoForVideo()
		{
			foreach (KeyValuePair<int, LoadStateInfo> keyValuePair in UIService.loadStateInfos)
			{
				if (keyValuePair.Key != GameGloble.RoomSeatID)
				{
					if (keyValuePair.Key % 2 == 1)
					{
						UIGlobal.GameUpdateMySideLoadRateImmediately(keyValuePair.Value.ArrayIndex, 100);
					}
					else
					{
						UIGlobal.GameUpdateOtherSideLoadRateImmediately(keyValuePair.Value.ArrayIndex, 100);
					}
				}
			}
		}

		/// <summary>
		/// Hides the loading scenes when play starts and moves a running tutorial to its fight
		/// step.
		/// </summary>
		public static void EnterGame()
		{
			if (UIGlobal.mapUI != null)
			{
				UIGlobal.mapUI.MoveMap(false);
			}
			if (GUIConsole.GUISceneExist("UIFmScene"))
			{
				GUIConsole.EnforceDestroyScene("UIFmScene", true);
			}
			GameObject fmScene = GameObject.Find("UIFmScene");
			if (fmScene != null)
			{
				fmScene.SetActive(false);
			}
			GameObject waitScene = GameObject.Find("LoadWaitScene");
			if (waitScene != null)
			{
				waitScene.SetActive(false);
			}
			if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_FIGHT)
			{
				UIGuiderGlobal.guiderControl.GuiderControl();
				UIGuiderGlobal.guiderFight.GetFightScene();
			}
			if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_MIDDLE_FIGHT || UIGuiderGlobal.Progress == GuiderProgress.GUIDER_ADVANCED_FIGHT)
			{
				if (UIGuiderGlobal.guiderFight != null)
				{
					UIGuiderGlobal.guiderFight.OnClickPublicMessage();
				}
			}
		}

		/// <summary>
		/// Answers the guild application at the head of the society queue, which is the entry
		/// ShowSocietyMessage left shown. It drops that applicant from the open apply list, then
		/// removes the head entry.
		/// </summary>
		private static void ApplyGuildOperation(bool accept)
		{
			if (accept)
			{
				UIEvent.OnReplyApplyGuild(1, UIFriendGlobal.SocietyMessages[0].Sender);
			}
			else
			{
				UIEvent.OnReplyApplyGuild(0, UIFriendGlobal.SocietyMessages[0].Sender);
			}
			if (UIGuildGlobal.theHallGuild != null && UIGuildGlobal.theHallGuild.IsApplyListPanel && UIGuildGlobal.TheFactionInfo.FactionApplyList != null)
			{
				for (int i = 0; i < UIGuildGlobal.TheFactionInfo.FactionApplyList.Count; i++)
				{
					if (UIGuildGlobal.TheFactionInfo.FactionApplyList[i].Name == UIFriendGlobal.SocietyMessages[0].Sender)
					{
						UIGuildGlobal.TheFactionInfo.FactionApplyList.RemoveAt(i);
						UIGuildGlobal.GameUpdateFactionApplyList();
						break;
					}
				}
			}
			UIFriendGlobal.SocietyMessages.RemoveAt(0);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
		}

		public static void ApplyGuild(string playerName)
		{
			SocietyMessage item = new SocietyMessage
			{
				Sender = playerName,
				Info = string.Format(UIService.GetUITxt(421), playerName),
				MsgType = SSMType.SocietyNotice,
				Channel = SCType.SC_SystemFaction,
				Operation = new OnBoolEvent(UIService.ApplyGuildOperation)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
		}

		/// <summary>
		/// guildID selects the outcome: 1 makes the player a member and refreshes the guild scene,
		/// 2 to 4 pick other texts, and any other value leaves Info unset.
		/// </summary>
		public static void ReplyApplyGuild(string guildName, ushort guildID)
		{
			SocietyMessage societyMessage = new SocietyMessage
			{
				Sender = guildName,
				MsgType = SSMType.SocietyNotify,
				Channel = SCType.SC_SystemFaction,
				Operation = null
			};
			switch (guildID)
			{
			case 1:
				UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = true;
				UIPlayerGlobal.TheHallPersonalInfo.FactionPost = FactionMemberPost.Member;
				UIGuildGlobal.GameUpdateFactionUIScene();
				societyMessage.Info = string.Format(UIService.GetUITxt(429), guildName);
				break;
			case 2:
				societyMessage.Info = string.Format(UIService.GetUITxt(430), guildName);
				break;
			case 3:
				societyMessage.Info = string.Format(UIService.GetUITxt(432), guildName);
				break;
			case 4:
				societyMessage.Info = string.Format(UIService.GetUITxt(431), guildName);
				break;
			}
			UIFriendGlobal.SocietyMessages.Add(societyMessage);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
		}

		/// <summary>
		/// Only a member updates the count and talk log; the log is capped at 30 lines, dropping
		/// the oldest.
		/// </summary>
		public static void PlayerJoinGuild(string playerName)
		{
			if (UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember)
			{
				UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum += 1;
				UIGuildGlobal.TheFactionInfo.MemberTalk.Add(string.Format(UIService.GetUITxt(433), playerName));
				if (UIGuildGlobal.TheFactionInfo.MemberTalk.Count > 30)
				{
					UIGuildGlobal.TheFactionInfo.MemberTalk.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// InviteGuild stores the guild ID as text in Sender, which is parsed back here; the head
		/// queue entry is removed afterwards.
		/// </summary>
		private static void ReplyInviteGuildOperation(bool accept)
		{
			if (accept)
			{
				UIEvent.OnReplyInviteGuild(1, int.Parse(UIFriendGlobal.SocietyMessages[0].Sender));
			}
			else
			{
				UIEvent.OnReplyInviteGuild(0, int.Parse(UIFriendGlobal.SocietyMessages[0].Sender));
			}
			UIFriendGlobal.SocietyMessages.RemoveAt(0);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
		}

		public static void InviteGuild(string PlayerName, ushort guildID, string guildName)
		{
			SocietyMessage item = new SocietyMessage
			{
				Sender = guildID.ToString(),
				MsgType = SSMType.SocietyNotify,
				Channel = SCType.SC_SystemFaction,
				Operation = new OnBoolEvent(UIService.ReplyInviteGuildOperation),
				Info = string.Format(UIService.GetUITxt(422), PlayerName) + "([00FF00]" + guildName + "[-])"
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
		}

		/// <summary>
		/// Empties the guild talk log, every applicant page, every member page and the member list,
		/// keeping the page dictionaries themselves.
		/// </summary>
		private static void ClearGuildRecord()
		{
			UIGuildGlobal.TheFactionInfo.MemberTalk.Clear();
			foreach (List<FactionApplyInfo> list in UIGuildGlobal.TheFactionInfo.FactionApplyPage.Values)
			{
				if (list != null)
				{
					list.Clear();
				}
			}
			foreach (List<FactionMemberInfo> memberList in UIGuildGlobal.TheFactionInfo.FactionMembersPage.Values)
			{
				if (memberList != null)
				{
					memberList.Clear();
				}
			}
			UIGuildGlobal.TheFactionInfo.FactionMemberList.Clear();
		}

		public static void GuildKickMember(string guildName)
		{
			UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = false;
			UIGuildGlobal.GameUpdateFactionUIScene();
			SocietyMessage item = new SocietyMessage
			{
				Sender = guildName,
				MsgType = SSMType.SocietyNotify,
				Channel = SCType.SC_SystemFaction,
				Operation = null,
				Info = string.Format(UIService.GetUITxt(436), guildName)
			};
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
			UIService.ClearGuildRecord();
		}

		/// <summary>
		/// When the leaver is the local player, membership and guild data are cleared; when another
		/// member leaves, the count drops and a talk line is logged, capped at 30.
		/// </summary>
		public static void LeaveGuild(string playerName, byte flag)
		{
			if (playerName == GameGloble.PlayerInfo.NickName)
			{
				UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = false;
				UIService.ClearGuildRecord();
				UIGuildGlobal.GameUpdateFactionUIScene();
				UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(438), null);
			}
			else if (UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember)
			{
				UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum -= 1;
				UIGuildGlobal.TheFactionInfo.MemberTalk.Add(string.Format(UIService.GetUITxt(437), playerName));
				if (UIGuildGlobal.TheFactionInfo.MemberTalk.Count > 30)
				{
					UIGuildGlobal.TheFactionInfo.MemberTalk.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// Updates the local player's post and the open panel, changes the post in the member list,
		/// and logs duty 0, 1 or 2 with its own text, capped at 30 lines. It does nothing unless
		/// the player is a guild member.
		/// </summary>
		public static void GuildEmploy(string playerName, byte duty)
		{
			if (UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember)
			{
				if (playerName == GameGloble.PlayerInfo.NickName)
				{
					UIPlayerGlobal.TheHallPersonalInfo.FactionPost = (FactionMemberPost)duty;
					if (UIGuildGlobal.theHallGuild != null)
					{
						if (UIGuildGlobal.theHallGuild.IsInfoPanel)
						{
							UIGuildGlobal.GameUpdateFactionInfo();
						}
						else if (UIGuildGlobal.theHallGuild.IsApplyListPanel)
						{
							UIGuildGlobal.GameUpdateFactionApplyList();
						}
					}
				}
				if (UIGuildGlobal.theHallGuild != null && UIGuildGlobal.theHallGuild.IsManagePanel && UIGuildGlobal.TheFactionInfo.FactionMemberList != null)
				{
					for (int i = 0; i < UIGuildGlobal.TheFactionInfo.FactionMemberList.Count; i++)
					{
						if (UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberName == playerName)
						{
							UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost = (FactionMemberPost)duty;
						}
					}
					UIGuildGlobal.GameRefreshFactionManage(false);
				}
				switch (duty)
				{
				case 0:
					UIGuildGlobal.TheFactionInfo.MemberTalk.Add(string.Format(UIService.GetUITxt(440), playerName));
					break;
				case 1:
					UIGuildGlobal.TheFactionInfo.MemberTalk.Add(string.Format(UIService.GetUITxt(439), playerName));
					break;
				case 2:
					UIGuildGlobal.TheFactionInfo.MemberTalk.Add(string.Format(UIService.GetUITxt(441), playerName));
					break;
				}
				if (UIGuildGlobal.TheFactionInfo.MemberTalk.Count > 30)
				{
					UIGuildGlobal.TheFactionInfo.MemberTalk.RemoveAt(0);
				}
			}
		}

		public static void GuildChat(byte channel, string playerName, string chat)
		{
			// Color tags are removed from the incoming text before it is wrapped in this method's
			// own tags.
			chat = UIService.RemoveColorChar(chat);
			switch (channel)
			{
			case 2:
				if (UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember)
				{
					UIGuildGlobal.TheFactionInfo.MemberTalk.Add(UIService.TxtAddChannel(string.Format("[A06D50]{0}[-]:{1}", playerName, chat), SCType.SC_Faction));
					if (UIGuildGlobal.TheFactionInfo.MemberTalk.Count > 30)
					{
						UIGuildGlobal.TheFactionInfo.MemberTalk.RemoveAt(0);
					}
				}
				break;
			// Channel 6 is a system roll line inserted at the front, with the first character of
			// the cleaned text removed.
			case 6:
			{
				ChannelTxt item = new ChannelTxt
				{
					Channel = SCType.SC_System,
					Text = string.Format("[FF0000]{0}: {1}[-]", UIService.GetUITxt(400), chat.Remove(0, 1))
				};
				UIGlobal.RollMessageList.Insert(0, item);
				UIGlobal.GameUpdateRollMessage();
				break;
			}
			// Channel 9 is appended to the roll messages only outside a fight.
			case 9:
				if (GameGloble.gameState != GameState.GAME_FIGHTING)
				{
					ChannelTxt hornItem = new ChannelTxt
					{
						Channel = SCType.SC_World,
						Text = UIService.TxtAddChannel(string.Format("[FFC800]{0}[-]: {1}", playerName, chat), SCType.SC_Horn)
					};
					UIGlobal.RollMessageList.Add(hornItem);
					UIGlobal.GameUpdateRollMessage();
				}
				break;
			}
		}

		public static void DismissGuild()
		{
			UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = false;
			SocietyMessage item = new SocietyMessage
			{
				Sender = string.Empty,
				MsgType = SSMType.SocietyNotify,
				Channel = SCType.SC_SystemFaction,
				Operation = null,
				Info = UIService.GetUITxt(453)
			};
			UIService.ClearGuildRecord();
			UIFriendGlobal.SocietyMessages.Add(item);
			UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
			if (UIFriendGlobal.theFriendsControl != null && UIFriendGlobal.theFriendsControl.gameObject.activeSelf)
			{
				UIService.ShowSocietyMessage();
			}
			UIGuildGlobal.GameUpdateFactionUIScene();
		}

		/// <summary>
		/// Sorts talents into the three hall lists by class 0, 1 or 2. PreIndex is -1 unless the
		/// prerequisite talent exists; each list is then sorted with TalentBase's default
		/// comparison.
		/// </summary>
		public static void InitializeTalents()
		{
			AbilityGlobal.HallPHYTalentList.Clear();
			AbilityGlobal.HallMAGTalentList.Clear();
			AbilityGlobal.HallDEFTalentList.Clear();
			ICollection<TyTalent> talents = GameTalents.GetTalents();
			TalentBase talentBase = null;
			List<TalentBase> targetList = null;
			foreach (TyTalent tyTalent in talents)
			{
				switch (tyTalent.TalentClass)
				{
				case 0:
					targetList = AbilityGlobal.HallPHYTalentList;
					break;
				case 1:
					targetList = AbilityGlobal.HallMAGTalentList;
					break;
				case 2:
					targetList = AbilityGlobal.HallDEFTalentList;
					break;
				}
				if (targetList != null)
				{
					talentBase = new TalentBase();
					talentBase.PreIndex = -1;
					if (tyTalent.UpPreTalent > 0)
					{
						TyTalent preTalent = GameTalents.FindTalent(tyTalent.UpPreTalent);
						if (preTalent != null)
						{
							talentBase.PreIndex = preTalent.TalentIndex;
						}
					}
					talentBase.PreLevel = tyTalent.UpPreLevel;
					talentBase.PrePoints = tyTalent.UpPrePoints;
					talentBase.TalentIconID = tyTalent.TalentIcon;
					talentBase.TalentID = tyTalent.TalentID;
					talentBase.TotalNeedTalentCount = tyTalent.MaxLevel;
					talentBase.Type = (TalentType)tyTalent.TalentClass;
					talentBase.TalentIndex = tyTalent.TalentIndex;
					targetList.Add(talentBase);
				}
			}
			AbilityGlobal.HallPHYTalentList.Sort();
			AbilityGlobal.HallMAGTalentList.Sort();
			AbilityGlobal.HallDEFTalentList.Sort();
		}

		/// <summary>
		/// Level 0 shows the level-1 description; an unknown talent clears the three fields.
		/// </summary>
		public static void QueryTalentDescribe(ushort talentID, byte level)
		{
			TyTalent tyTalent = GameTalents.FindTalent(talentID);
			if (tyTalent != null)
			{
				if (level < 1)
				{
					AbilityGlobal.GameUpdateTalentDescribe(tyTalent.TalentName, tyTalent.GetTalentDescribe(1), tyTalent.UnLockDescribe);
				}
				else
				{
					AbilityGlobal.GameUpdateTalentDescribe(tyTalent.TalentName, tyTalent.GetTalentDescribe(level), tyTalent.UnLockDescribe);
				}
			}
			else
			{
				AbilityGlobal.GameUpdateTalentDescribe(string.Empty, string.Empty, string.Empty);
			}
		}

		public static void SetTalentResult(bool result)
		{
			if (result)
			{
				AbilityGlobal.TalentChanged = false;
				UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(901), null);
			}
			else
			{
				UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(902), null);
			}
			AbilityGlobal.GameBackFromTalentClass();
		}

		public static void InitializeLog()
		{
			UILoginGlobal.GameBase.GameCurEdition = UIGlobal.Version;
			UILoginGlobal.GameBase.UpdateLog = UpdateLog.GetLogs();
		}

		/// <summary>
		/// Removes NGUI close tags [-] and [RRGGBB] color tags. A six-character code counts as a
		/// color only if parsing and re-encoding it gives the same upper-case text. The index is
		/// not advanced after a removal, so back-to-back tags are all removed. Example:
		/// "[FF0000]hi[-]" becomes "hi".
		/// </summary>
		public static string RemoveColorChar(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return string.Empty;
			}
			int index = 0;
			while (index < str.Length)
			{
				if (str[index] == '[')
				{
					if (index + 3 <= str.Length && str.Substring(index, 3) == "[-]")
					{
						str = str.Remove(index, 3);
					}
					else if (index + 7 < str.Length && str[index + 7] == ']')
					{
						if (NGUIText.EncodeColor(NGUIText.ParseColor(str, index + 1)) == str.Substring(index + 1, 6).ToUpper())
						{
							str = str.Remove(index, 8);
						}
						else
						{
							index++;
						}
					}
					else
					{
						index++;
					}
				}
				else
				{
					index++;
				}
			}
			return str;
		}

		/// <summary>
		/// Uses the first achievement record of each Type in enumeration order as that type's
		/// entry, then rebuilds the achievement list from those entries.
		/// </summary>
		public static void InitiAchievement()
		{
			ICollection<AchievementInfo> achievements = DBAchievements.GetAchievements();
			Dictionary<byte, AchievementInfo> dictionary = new Dictionary<byte, AchievementInfo>();
			foreach (AchievementInfo achievementInfo in achievements)
			{
				if (achievementInfo != null && !dictionary.ContainsKey(achievementInfo.Type))
				{
					dictionary.Add(achievementInfo.Type, achievementInfo);
				}
			}
			UIAchievementGlobal.AchievementList.Clear();
			foreach (AchievementInfo firstOfType in dictionary.Values)
			{
				if (firstOfType != null)
				{
					AchievementType achievementType = new AchievementType();
					achievementType.ID = firstOfType.ID;
					achievementType.Type = firstOfType.Type;
					achievementType.IconID = firstOfType.IconID;
					achievementType.Name = DesAchievement.FindAchieveNameByID(firstOfType.ID);
					achievementType.FactorCount = firstOfType.FactorCount;
					UIAchievementGlobal.AchievementList.Add(firstOfType.Type, achievementType);
				}
			}
		}

		/// <summary>
		/// Rebuilds the detail lists of one achievement type from all its records. Progress comes
		/// from AchivementFlags[Type - 1], and AwardType and Title come from the last record
		/// processed.
		/// </summary>
		public static void GetAchievementMinute(int ID, byte Type)
		{
			List<AchievementInfo> list = new List<AchievementInfo>();
			list = DBAchievements.FindSameAchievementByType(Type);
			AchievementType achievementType = new AchievementType();
			if (UIAchievementGlobal.AchievementList.TryGetValue(Type, out achievementType) && list != null)
			{
				achievementType.GoodsValue.Clear();
				achievementType.FactorList.Clear();
				achievementType.FactorNumList.Clear();
				for (int i = 0; i < list.Count; i++)
				{
					string item = DesAchievement.FindAchieveDesByID(list[i].ID);
					achievementType.FactorList.Add(item);
					achievementType.Progress = GameGloble.PlayerInfo.AchivementFlags[(int)(Type - 1)];
					achievementType.FactorNumList.Add(list[i].FactorValue2);
					achievementType.AwardType = list[i].AwardType;
					if (list[i].AwardValue != 0)
					{
						achievementType.GoodsValue.Add(list[i].AwardValue);
					}
					if (list[i].Title != 0)
					{
						achievementType.TitleID = list[i].Title;
						achievementType.Title = DBATitle.FindItem(list[i].Title).Title;
					}
					else
					{
						achievementType.Title = string.Empty;
					}
				}
			}
			UIAchievementGlobal.UpdatAchievementMinute();
		}

		/// <summary>
		/// Rebuilds the title list from the title table, skipping null records.
		/// </summary>
		public static void GetAllTitleInfo()
		{
			ICollection<TyTitle> titleList = DBATitle.GetTitleList();
			UIPlayerGlobal.AllTitleList.Clear();
			foreach (TyTitle tyTitle in titleList)
			{
				if (tyTitle != null)
				{
					TitleInfo titleInfo = new TitleInfo();
					titleInfo.ID = tyTitle.ID;
					titleInfo.TitleName = tyTitle.Title;
					titleInfo.AchievementName = tyTitle.SourceName;
					titleInfo.AchievementMinute = tyTitle.GetCondition;
					UIPlayerGlobal.AllTitleList.Add(titleInfo);
				}
			}
		}

		/// <summary>
		/// Each list is rebuilt only when its source has entries, so an empty source keeps the
		/// previous list.
		/// </summary>
		public static void GetAllVitalityInfo()
		{
			List<TyVitalityBox> vitalityBoxes = GameVitalityBox.GetVitalityBoxes();
			List<TyVitalityMission> vitalityMissions = GameVitalityMission.GetVitalityMissions();
			if (vitalityBoxes != null && vitalityBoxes.Count > 0)
			{
				UIPlayerGlobal.AllPlayerBox.Clear();
				for (int i = 0; i < vitalityBoxes.Count; i++)
				{
					PlayerVitalityBox playerVitalityBox = new PlayerVitalityBox();
					playerVitalityBox.ID = vitalityBoxes[i].ID;
					playerVitalityBox.IconID = vitalityBoxes[i].IconID;
					playerVitalityBox.BoxName = vitalityBoxes[i].BoxName;
					playerVitalityBox.Des = vitalityBoxes[i].Des;
					playerVitalityBox.Need = vitalityBoxes[i].Need;
					UIPlayerGlobal.AllPlayerBox.Add(playerVitalityBox);
				}
			}
			if (vitalityMissions != null && vitalityMissions.Count > 0)
			{
				UIPlayerGlobal.AllPlayerMission.Clear();
				for (int j = 0; j < vitalityMissions.Count; j++)
				{
					PlayerVitalityMission playerVitalityMission = new PlayerVitalityMission();
					playerVitalityMission.ID = vitalityMissions[j].ID;
					playerVitalityMission.IconID = vitalityMissions[j].IconID;
					playerVitalityMission.MissionName = vitalityMissions[j].MissionName;
					playerVitalityMission.Des = vitalityMissions[j].Des;
					playerVitalityMission.Times = vitalityMissions[j].Times;
					playerVitalityMission.GetExp = vitalityMissions[j].GetExp;
					playerVitalityMission.GetGold = vitalityMissions[j].GetGold;
					playerVitalityMission.GetVitality = vitalityMissions[j].GetVitality;
					playerVitalityMission.GotoID = vitalityMissions[j].GotoID;
					UIPlayerGlobal.AllPlayerMission.Add(playerVitalityMission);
				}
			}
			UIPlayerGlobal.UpdateUIVitalityInfo();
		}

		/// <summary>
		/// Returns the title of the last record of that type that has one, or 0.
		/// </summary>
		public static ushort GetTitleID(int Type)
		{
			List<AchievementInfo> list = new List<AchievementInfo>();
			list = DBAchievements.FindSameAchievementByType((byte)Type);
			ushort result = 0;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Title != 0)
					{
						result = list[i].Title;
					}
				}
			}
			return result;
		}

		public static void SendUseTitleID(byte ID)
		{
			GameGloble.myNetwork.SendUseTitle(ID);
		}

		public static void InitiNews()
		{
			ICollection<TyNews> allNews = DBANews.GetAllNews();
			UINewsGlobal.theNews.Clear();
			foreach (TyNews tyNews in allNews)
			{
				if (tyNews != null)
				{
					NewsInfo newsInfo = new NewsInfo();
					newsInfo.ID = tyNews.ID;
					newsInfo.AtlasName = tyNews.AtlasName;
					newsInfo.SpriteName = tyNews.SpriteName;
					newsInfo.Type = (NewsType)tyNews.Type;
					newsInfo.HeroID = tyNews.HeroID;
					newsInfo.URL = tyNews.URL;
					UINewsGlobal.theNews.Add(newsInfo);
				}
			}
		}

		/// <summary>
		/// Level 1 to 6 and sub-level 1 to 5 select texts. Level 0 gives an empty string, levels 1
		/// to 5 insert the sub-level text into the level text, and level 6 is returned without it.
		/// Levels above 6 give an empty string.
		/// </summary>
		public static string GetLeagueLevelTxt(byte level, byte subLevel)
		{
			string text = string.Empty;
			string subText = string.Empty;
			switch (level)
			{
			case 1:
				text = UIService.GetUITxt(5011);
				break;
			case 2:
				text = UIService.GetUITxt(5012);
				break;
			case 3:
				text = UIService.GetUITxt(5013);
				break;
			case 4:
				text = UIService.GetUITxt(5014);
				break;
			case 5:
				text = UIService.GetUITxt(5015);
				break;
			case 6:
				text = UIService.GetUITxt(5016);
				break;
			}
			switch (subLevel)
			{
			case 1:
				subText = UIService.GetUITxt(5021);
				break;
			case 2:
				subText = UIService.GetUITxt(5022);
				break;
			case 3:
				subText = UIService.GetUITxt(5023);
				break;
			case 4:
				subText = UIService.GetUITxt(5024);
				break;
			case 5:
				subText = UIService.GetUITxt(5025);
				break;
			}
			if (level == 0)
			{
				text = string.Empty;
			}
			else if (level < 6)
			{
				text = string.Format(text, subText);
			}
			return text;
		}

		private static void LeagueExpandRangeRes(bool isAgree)
		{
			if (isAgree)
			{
				GameGloble.myNetwork.SendBasePacket(2033);
			}
		}

		/// <summary>
		/// Lists the allowed weekdays numbered from 1, separated by two spaces, with dashes when
		/// none are allowed. Minute limits become TimeSpan text: 600 minutes reads 10:00:00.
		/// Example: flags F,T,F,F,F,T,T give "2  6  7".
		/// </summary>
		public static void LeagueClose()
		{
			string weeks = string.Empty;
			string text = string.Empty;
			for (int i = 0; i < UIGlobal.LeagueWeekLimite.Length; i++)
			{
				if (UIGlobal.LeagueWeekLimite[i])
				{
					if (i < UIGlobal.LeagueWeekLimite.Length - 1)
					{
						weeks = weeks + (i + 1).ToString() + "  ";
					}
					else
					{
						weeks += (i + 1).ToString();
					}
				}
			}
			if (weeks == string.Empty)
			{
				weeks = "-------";
			}
			// Two slots are filled, so LeagueTimeLimite must hold at most two values.
			string[] times = new string[2];
			for (int j = 0; j < UIGlobal.LeagueTimeLimite.Length; j++)
			{
				times[j] = TimeSpan.FromMinutes((double)UIGlobal.LeagueTimeLimite[j]).ToString();
			}
			text = times[0] + "~" + times[1];
			UIGlobal.GameUpdateLeagueTime(weeks, text);
		}

		/// <summary>
		/// Queues a cached question; agreeing sends request 2033 through LeagueExpandRangeRes.
		/// </summary>
		public static void LeagueMatchExpand()
		{
			UIService.LocalMsg item = new UIService.LocalMsg
			{
				MsgType = theMessageType.Ask,
				Info = UIService.GetUITxt(5007),
				Operation = new OnBoolEvent(UIService.LeagueExpandRangeRes)
			};
			UIService.msgCacheList.Add(item);
			UIService.ShowLocalMessage();
		}

		/// <summary>
		/// The league result handlers store the current League value in BeforeBattleLeague, write
		/// the new level and its text, refresh the match scene and show a bar message of their own
		/// type.
		/// </summary>
		public static void LeagueVerifyRet(byte level, byte subLevel)
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			string leagueLevelTxt = UIService.GetLeagueLevelTxt(level, subLevel);
			UIPlayerGlobal.TheHallPersonalInfo.League.Stage = leagueLevelTxt;
			UIPlayerGlobal.TheHallPersonalInfo.League.League = level;
			UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = subLevel;
			UIMatchGlobal.UpdateOneMatchScene();
			UIGlobal.ShowMessageBarInfo(theMessageType.LeagueSetLv, string.Format(UIService.GetUITxt(5002), leagueLevelTxt), null);
		}

		public static void LeagueLevelDown(byte level, byte subLevel)
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			string leagueLevelTxt = UIService.GetLeagueLevelTxt(level, subLevel);
			UIPlayerGlobal.TheHallPersonalInfo.League.League = level;
			UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = subLevel;
			UIPlayerGlobal.TheHallPersonalInfo.League.Stage = leagueLevelTxt;
			UIMatchGlobal.UpdateOneMatchScene();
			UIGlobal.ShowMessageBarInfo(theMessageType.LeagueDemotion, string.Format(UIService.GetUITxt(5003), leagueLevelTxt), null);
		}

		public static void LeagueLevelUpStart(byte level, byte subLevel, byte count)
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			string leagueLevelTxt = UIService.GetLeagueLevelTxt(level, subLevel);
			UIPlayerGlobal.TheHallPersonalInfo.League.Stage = leagueLevelTxt;
			UIPlayerGlobal.TheHallPersonalInfo.League.League = level;
			UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = subLevel;
			UIMatchGlobal.UpdateOneMatchScene();
			UIGlobal.ShowMessageBarInfo(theMessageType.LeagueCanPromote, string.Format(UIService.GetUITxt(5004), leagueLevelTxt, count), null);
		}

		public static void LeagueLevelUpSCC(byte level, byte subLevel)
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			string leagueLevelTxt = UIService.GetLeagueLevelTxt(level, subLevel);
			UIPlayerGlobal.TheHallPersonalInfo.League.Stage = leagueLevelTxt;
			UIPlayerGlobal.TheHallPersonalInfo.League.League = level;
			UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = subLevel;
			UIMatchGlobal.UpdateOneMatchScene();
			UIGlobal.ShowMessageBarInfo(theMessageType.LeaguePromoted, string.Format(UIService.GetUITxt(5005), leagueLevelTxt), null);
		}

		public static void LeagueLevelUpFail(byte level, byte subLevel)
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			string leagueLevelTxt = UIService.GetLeagueLevelTxt(level, subLevel);
			UIPlayerGlobal.TheHallPersonalInfo.League.Stage = leagueLevelTxt;
			UIPlayerGlobal.TheHallPersonalInfo.League.League = level;
			UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = subLevel;
			UIMatchGlobal.UpdateOneMatchScene();
			UIGlobal.ShowMessageBarInfo(theMessageType.LeaguePromotedFail, string.Format(UIService.GetUITxt(5006), leagueLevelTxt), null);
		}

		public static void LeagueLevelLimit(ushort level)
		{
			UIService.LocalMsg item = new UIService.LocalMsg
			{
				MsgType = theMessageType.Notice,
				Info = string.Format(UIService.GetUITxt(5009), level),
				Operation = null
			};
			UIService.msgCacheList.Add(item);
			UIService.ShowLocalMessage();
		}

		/// <summary>
		/// Copies league data from the player info. LeagueType is 2 while VerifyFlag is set; during
		/// a promotion run it is 3 below sub-level 5 and 4 at 5; otherwise it is 1. Win rate has
		/// one decimal: 7 wins of 12 gives "58.3%", and no games gives "0%".
		/// </summary>
		public static void LeagueInfos()
		{
			UIGlobal.BeforeBattleLeague = UIPlayerGlobal.TheHallPersonalInfo.League;
			UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount = (int)GameGloble.PlayerInfo.LeagueHonor;
			if (GameGloble.PlayerInfo.VerifyFlag)
			{
				UIPlayerGlobal.TheHallPersonalInfo.League.Stage = UIService.GetLeagueLevelTxt(0, 0);
				UIPlayerGlobal.TheHallPersonalInfo.League.League = 0;
				UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = 0;
				UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType = 2;
			}
			else
			{
				UIPlayerGlobal.TheHallPersonalInfo.League.Stage = UIService.GetLeagueLevelTxt(GameGloble.PlayerInfo.LeagueLevel, GameGloble.PlayerInfo.LeagueSubLevel);
				UIPlayerGlobal.TheHallPersonalInfo.League.League = GameGloble.PlayerInfo.LeagueLevel;
				UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv = GameGloble.PlayerInfo.LeagueSubLevel;
				if (GameGloble.PlayerInfo.LevelUpFlag)
				{
					if (GameGloble.PlayerInfo.LeagueSubLevel < 5)
					{
						UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType = 3;
					}
					else
					{
						UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType = 4;
					}
				}
				else
				{
					UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType = 1;
				}
			}
			if (GameGloble.PlayerInfo.LeagueLastCount > 0)
			{
				UIPlayerGlobal.TheHallPersonalInfo.League.WinRate = ((float)GameGloble.PlayerInfo.LeagueLastWin / (float)GameGloble.PlayerInfo.LeagueLastCount * 100f).ToString("f1") + "%";
			}
			else
			{
				UIPlayerGlobal.TheHallPersonalInfo.League.WinRate = "0%";
			}
			UIPlayerGlobal.TheHallPersonalInfo.League.WinCount = (int)GameGloble.PlayerInfo.LeagueLastWin;
			UIPlayerGlobal.TheHallPersonalInfo.League.LoseCount = (int)GameGloble.PlayerInfo.LeagueLastCount - (int)GameGloble.PlayerInfo.LeagueLastWin;
			UIPlayerGlobal.TheHallPersonalInfo.League.Rank = 0;
			UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Clear();
			// Exactly ten promotion results are copied, so PromotedGames must hold at least ten
			// entries.
			for (int i = 0; i < 10; i++)
			{
				UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Add(GameGloble.PlayerInfo.PromotedGames[i]);
			}
			UIMatchGlobal.UpdateOneMatchScene();
		}

		public static TyAd GetAd()
		{
			return DBAAd.FindItem(1);
		}

		/// <summary>
		/// One message-bar entry: its kind, its text and the callback that receives the player's
		/// answer, which can be null.
		/// </summary>
		private struct LocalMsg
		{
			public theMessageType MsgType;

			public string Info;

			public OnBoolEvent Operation;
		}

		/// <summary>
		/// A mail as the server delivers it; ServerOpenMail caches it by MailID.
		/// </summary>
		public struct StructMail
		{
			public uint MailID;

			public string SendName;

			public string Caption;

			public string Content;

			public string DateTime;
		}
	}
}
