/*
 * Decodes the lobby's social packets (friend lists, guild data and events, mail, leaderboards)
 * from netMessage at fixed offsets. It stores them in the shared UI stores and then asks the UI to
 * refresh. Most event packets are passed straight to a single UIService method; the list packets
 * are parsed here. Every name takes 19 bytes, so the field after a name at 4 starts at 23.
 * Relation objects are shared by name through UIService.Relations, so the friend, leisure and
 * stranger lists can hold the same object.
 */
namespace Game{
	using System.Collections.Generic;
	using GUIGlobal;
	using GameUI;
	
	/// <summary>
	/// 大厅社交: 好友、公会、喇叭、邮件、排行. 名字都是 Delphi UTF8 短字符串 [byte 长度][18 字节] (19 字节);
	/// 聊天内容是包尾的 UTF8.
	/// </summary>
	public partial class GameNetwork{
		
		#region 好友 (UIService.Relations, UIFriendGlobal)
		/// <summary>
		/// 读一份关系列表: [byte 数量] 然后每个 [名字18][ushort 头像][byte 状态(0离线,1空闲,2战斗,5房间)], 在线的在前
		/// </summary>
		void ReadRelations(byte Relation, List<SocietyRelation> List){
			// The target list is rebuilt on every packet, but relation objects persist in
			// UIService.Relations and are reused by name.
			List.Clear();
			int count = netMessage.GetInt8(4);
			int offset = 5;
			for(int i = 0; i < count; i++){
				string name = netMessage.GetDelphiStringByUTF8(offset);
				SocietyRelation relation;
				// Because lookup is by name, a player in two lists is one shared object, and its
				// Relation field keeps the value from the list read last.
				if(!UIService.Relations.TryGetValue(name, out relation)){
					relation = new SocietyRelation();
					relation.PlayerName = name;
					relation.PlayerSaySay = string.Empty;
					UIService.Relations.Add(name, relation);
				}
				// Each entry is 22 bytes: 19-byte name, head ID at +19 and state byte at +21.
				relation.HeadID = (ushort)netMessage.GetInt16(offset + 19);
				relation.State = netMessage.GetInt8(offset + 21);
				// Any non-zero state counts as online, so idle, fighting and in-room are all
				// treated as online.
				relation.IsOnLine = relation.State > 0;
				relation.Relation = Relation;
				List.Add(relation);
				offset += 22;
			}
		}
		
		/// <summary>555 好友列表 (登录后, 好友变化后)</summary>
		void HandleFriendsList(){
			// Friends and leisure friends are both tagged 1; strangers are tagged 2.
			ReadRelations(1, UIFriendGlobal.Friends);
			UIFriendGlobal.GameUpdateSociety();
		}
		
		/// <summary>556 空闲的好友 (状态1), 格式同 555</summary>
		void HandleLeisureFriends(){
			ReadRelations(1, UIFriendGlobal.LeisureFriends);
			// The leisure list feeds the team-invite and room friend lists rather than the society
			// screen.
			UIMatchGlobal.UpdateTeamFriend();
			UIRoomGlobal.GameUpdateRoomFriendList();
		}
		
		/// <summary>557 最近的陌生人 (有过往来、不是好友的玩家), 格式同 555</summary>
		void HandleUnfamiliarList(){
			ReadRelations(2, UIFriendGlobal.UnfamiliarPerson);
			UIFriendGlobal.GameRefreshFriendRecord();
		}
		
		/// <summary>558 有人申请加好友: [申请人名字18]</summary>
		void HandleMakeFriend(){
			UIService.MakeFriend(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>559 对方同意了好友申请: [对方名字18]</summary>
		void HandleAcceptFriend(){
			UIService.AcceptFriend(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>560 对方拒绝了好友申请: [对方名字18]</summary>
		void HandleRefuseFriend(){
			UIService.RefuseFriend(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>561 不再是好友 (删除的双方都收到): [对方名字18]</summary>
		void HandleDeleteFriend(){
			UIService.DeleteFriend(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>562 好友申请失败 (没有这个玩家, 自己, 已是好友): [名字18]</summary>
		void HandleMakeFriendFail(){
			UIService.MakeFriendFail(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>571 好友私聊: [发送人名字18][UTF8 内容]</summary>
		void HandleSocietyChat(){
			// The content follows the sender name at 23 and runs to the end of the packet, so its
			// length is the message size minus 23.
			UIService.ReceiveSocietyPrivateChat(netMessage.GetDelphiStringByUTF8(4), netMessage.GetString(23, netMessage.msgSize() - 23));
		}
		
		/// <summary>572 好友状态 (上线、下线): [名字18][byte 状态]</summary>
		void HandleFriendState(){
			// The state byte follows the 19-byte name at 23.
			UIService.SetFriendState(netMessage.GetDelphiStringByUTF8(4), netMessage.GetInt8(23));
		}
		
		/// <summary>581 好友头像: [名字18][ushort 头像]</summary>
		void HandleFriendFace(){
			UIService.SetFriendFace(netMessage.GetDelphiStringByUTF8(4), (ushort)netMessage.GetInt16(23));
		}
		#endregion
		
		#region 公会 (UIGuildGlobal.TheFactionInfo)
		/// <summary>
		/// 183 创建公会结果: [ushort 结果(0成功, 否则UITxtInfo消息号, {0}为公会名)][ushort 公会ID].
		/// 成功的公会资料在发请求时已填好 (UIEvent.OnCreateGuild)
		/// </summary>
		void HandleCreateGuildResult(){
			ushort result = (ushort)netMessage.GetInt16(4);
			// The UI is re-enabled before the result check, so this happens on both success and
			// failure.
			UIGlobal.UIEnable = true;
			TheFactionData data = UIGuildGlobal.TheFactionInfo.TheFactionData;
			if(result != 0){
				// The message is a format string, and the guild name stored when the request was
				// sent fills {0}.
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, string.Format(UIGlobal.GetMessageStr(result), data.FactionName), null);
				return;
			}
			// Only the ID comes from the server; the local player is then recorded as the leader
			// and a member.
			data.FactionID = (ushort)netMessage.GetInt16(6);
			data.FactionCM = GameGloble.PlayerInfo.NickName;
			UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = true;
			UIPlayerGlobal.TheHallPersonalInfo.FactionPost = FactionMemberPost.CM;
			UIGuildGlobal.GameUpdateFactionUIScene();
		}
		
		/// <summary>
		/// 读一个公会: [ushort ID][名字18][ushort 等级][int 排名][会长名字18][ushort 最多人数][ushort 人数][byte 图标]
		/// </summary>
		FactionBaseData ReadFaction(ref int Offset){
			// Each record is 51 bytes: 2 ID, 19 name, 2 level, 4 rank, 19 leader, 2 max, 2 count,
			// 1 icon. Offset is advanced by ref so callers can read records back to back.
			FactionBaseData faction = new FactionBaseData();
			faction.FactionID = (ushort)netMessage.GetInt16(Offset);
			faction.FactionName = netMessage.GetDelphiStringByUTF8(Offset + 2);
			faction.Level = (ushort)netMessage.GetInt16(Offset + 21);
			faction.Rank = netMessage.GetInt32(Offset + 23);
			faction.Leader = netMessage.GetDelphiStringByUTF8(Offset + 27);
			faction.MaxMembers = (ushort)netMessage.GetInt16(Offset + 46);
			faction.CurrMembers = (ushort)netMessage.GetInt16(Offset + 48);
			faction.IconID = netMessage.GetInt8(Offset + 50);
			// The record carries no news, so News starts empty.
			faction.News = string.Empty;
			Offset += 51;
			return faction;
		}
		
		/// <summary>读公会列表到 FactionList: [byte 数量] 然后每个公会 (ReadFaction)</summary>
		void ReadFactionList(int Offset){
			FactionInfo info = UIGuildGlobal.TheFactionInfo;
			info.FactionList.Clear();
			// Reads the count byte and moves Offset past it before the first record.
			int count = netMessage.GetInt8(Offset++);
			for(int i = 0; i < count; i++){
				info.FactionList.Add(ReadFaction(ref Offset));
			}
		}
		
		/// <summary>583 公会列表的一页: [ushort 页][ushort 页数] 然后列表 (ReadFactionList)</summary>
		void HandleGuildList(){
			FactionInfo info = UIGuildGlobal.TheFactionInfo;
			int page = netMessage.GetInt16(4);
			// With a one-byte count at 8, ReadFactionList reads the first record from 9.
			info.FactionListPages = netMessage.GetInt16(6);
			ReadFactionList(8);
			info.CurrFactionListPage = page;
			// Stores a copy of the list under this page number, so the next page, which rebuilds
			// FactionList, does not change this cached one.
			info.FactionListPage[page] = new List<FactionBaseData>(info.FactionList);
			UIGuildGlobal.GameFactionInfoUpdateCompleted();
		}
		
		/// <summary>602 搜索到的公会: 列表 (ReadFactionList); 没有结果时提示, 列表不变</summary>
		void HandleSearchGuild(){
			// The count byte at 4 is checked here and read again by ReadFactionList(4); a zero
			// count returns before FactionList is cleared.
			if(netMessage.GetInt8(4) == 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(UITxtInfo.SearchGuildFail), null);
				return;
			}
			ReadFactionList(4);
			// Copied so that a later guild-list page, which rebuilds FactionList, leaves the
			// search results unchanged.
			UIGuildGlobal.TheFactionInfo.SearchList = new List<FactionBaseData>(UIGuildGlobal.TheFactionInfo.FactionList);
			UIGuildGlobal.GameSetSearchButtonActive();
			UIGuildGlobal.GameFactionInfoUpdateCompleted();
		}
		
		/// <summary>584 有人申请加入公会 (给能批准的在线成员): [申请人名字18]</summary>
		void HandleApplyGuild(){
			UIService.ApplyGuild(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>585 申请或邀请的结果 (给申请人): [公会名字18][ushort 1批准/2拒绝/3不能加入/4已申请]</summary>
		void HandleReplyApplyGuild(){
			UIService.ReplyApplyGuild(netMessage.GetDelphiStringByUTF8(4), (ushort)netMessage.GetInt16(23));
		}
		
		/// <summary>586 有人加入了公会 (给在线成员): [名字18]</summary>
		void HandleJoinGuild(){
			UIService.PlayerJoinGuild(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>587 邀请加入公会: [邀请人名字18][ushort 公会ID][公会名字18]</summary>
		void HandleInviteGuild(){
			UIService.InviteGuild(netMessage.GetDelphiStringByUTF8(4), (ushort)netMessage.GetInt16(23), netMessage.GetDelphiStringByUTF8(25));
		}
		
		/// <summary>
		/// 588 自己公会的资料: [ushort ID][名字18][short 等级][ushort 最多人数][ushort 人数][int 资金][uint 经验][uint 升级经验]
		/// [会长18][副会长18][byte 图标][ushort 排名][公告100][int 锁定(-1锁定,0未锁,>0剩余秒)][uint 自己的贡献]
		/// </summary>
		void HandleGuildInfo(){
			TheFactionData data = UIGuildGlobal.TheFactionInfo.TheFactionData;
			data.FactionID = (ushort)netMessage.GetInt16(4);
			data.FactionName = netMessage.GetDelphiStringByUTF8(6);
			// Fields follow the name at 6: level 25, max members 27, member count 29, money 31,
			// exp 35, next-level exp 39, leader 43, vice 62.
			data.FactionLevel = netMessage.GetInt16(25);
			data.FactionMaxMembers = (ushort)netMessage.GetInt16(27);
			data.FactionMemberNum = (ushort)netMessage.GetInt16(29);
			data.FactionMoney = netMessage.GetInt32(31);
			data.FactionExp = (uint)netMessage.GetInt32(35);
			data.FactionMaxExp = (uint)netMessage.GetInt32(39);
			data.FactionCM = netMessage.GetDelphiStringByUTF8(43);
			data.FactionViceCM = netMessage.GetDelphiStringByUTF8(62);
			data.FactionIcoID = netMessage.GetInt8(81);
			data.FactionRank = (ushort)netMessage.GetInt16(82);
			// The notice is a length byte plus 100 bytes, so the lock value follows at 84 + 101 =
			// 185.
			data.FactionNotice = netMessage.GetDelphiStringByUTF8(84);
			data.FactionLockType = netMessage.GetInt32(185);
			data.FactionContribute = (uint)netMessage.GetInt32(189);
			UIGuildGlobal.GameUpdateFactionInfo();
		}
		
		/// <summary>
		/// 589 成员列表的一页: [byte 页][byte 页数][byte 数量] 然后每个 [名字18][byte 职位][int 贡献][short 等级][byte 在线][ushort 头像]
		/// </summary>
		void HandleGuildMembers(){
			FactionInfo info = UIGuildGlobal.TheFactionInfo;
			int page = netMessage.GetInt8(4);
			info.FactionMembersPages = netMessage.GetInt8(5);
			int count = netMessage.GetInt8(6);
			// Records start after three header bytes and take 29 bytes each: 19 name, 1 post, 4
			// contribution, 2 level, 1 online, 2 head.
			int offset = 7;
			info.FactionMemberList.Clear();
			for(int i = 0; i < count; i++){
				FactionMemberInfo member = new FactionMemberInfo();
				member.MemberName = netMessage.GetDelphiStringByUTF8(offset);
				member.MemberPost = (FactionMemberPost)netMessage.GetInt8(offset + 19);
				member.MemberContribute = netMessage.GetInt32(offset + 20);
				member.MemberLevel = netMessage.GetInt16(offset + 24);
				member.IsOnline = netMessage.GetInt8(offset + 26) != 0;
				// The head ID is stored as its decimal text.
				member.MemberHeadID = netMessage.GetInt16(offset + 27).ToString();
				// The friend flag is checked against the local friend list when the page is
				// parsed, so it reflects friends known at that moment.
				member.IsFriend = UIFriendGlobal.IsFriends(member.MemberName);
				info.FactionMemberList.Add(member);
				offset += 29;
			}
			info.CurrFactionMembersPage = page;
			info.FactionMembersPage[page] = new List<FactionMemberInfo>(info.FactionMemberList);
			UIGuildGlobal.GameRefreshFactionManage(false);
		}
		
		/// <summary>590 申请人列表的一页: [byte 页][byte 页数][byte 数量] 然后每个 [名字18][byte 等级][byte 胜场]</summary>
		void HandleGuildApplyList(){
			FactionInfo info = UIGuildGlobal.TheFactionInfo;
			int page = netMessage.GetInt8(4);
			info.FactionApplyPages = netMessage.GetInt8(5);
			int count = netMessage.GetInt8(6);
			int offset = 7;
			// The apply list is created on first use; records are 21 bytes each (19 name, level
			// byte, win byte).
			if(info.FactionApplyList == null){
				info.FactionApplyList = new List<FactionApplyInfo>();
			}
			info.FactionApplyList.Clear();
			for(int i = 0; i < count; i++){
				FactionApplyInfo apply = new FactionApplyInfo();
				apply.Name = netMessage.GetDelphiStringByUTF8(offset);
				apply.Level = netMessage.GetInt8(offset + 19);
				apply.PVPWin = netMessage.GetInt8(offset + 20);
				info.FactionApplyList.Add(apply);
				offset += 21;
			}
			info.CurrFactionApplyPage = page;
			// Keeps a per-page copy, as with the member pages.
			info.FactionApplyPage[page] = new List<FactionApplyInfo>(info.FactionApplyList);
			UIGuildGlobal.GameUpdateFactionApplyList();
		}
		
		/// <summary>591 被踢出公会: [公会名字18]</summary>
		void HandleKickFromGuild(){
			UIService.GuildKickMember(netMessage.GetDelphiStringByUTF8(4));
		}
		
		/// <summary>592 有人离开了公会 (给在线成员和离开的人): [名字18][byte 0退出/1被踢]</summary>
		void HandleLeaveGuild(){
			UIService.LeaveGuild(netMessage.GetDelphiStringByUTF8(4), netMessage.GetInt8(23));
		}
		
		/// <summary>593 踢人的结果 (给踢人的人): [名字18][ushort 0成功, 否则UITxtInfo消息号]</summary>
		void HandleKickGuildMemberResult(){
			string name = netMessage.GetDelphiStringByUTF8(4);
			ushort result = (ushort)netMessage.GetInt16(23);
			if(result != 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
				return;
			}
			// On success the member is removed by name from the page on screen, without waiting
			// for a new member list.
			UIGuildGlobal.TheFactionInfo.FactionMemberList.RemoveAll(member => member.MemberName == name);
			UIGuildGlobal.GameRefreshFactionManage(false);
		}
		
		/// <summary>595 任命 (给在线成员): [名字18][byte 新职位]</summary>
		void HandleGuildEmploy(){
			UIService.GuildEmploy(netMessage.GetDelphiStringByUTF8(4), netMessage.GetInt8(23));
		}
		
		/// <summary>596 任命的结果 (给任命的人): [名字18][ushort 0成功, 否则UITxtInfo消息号]</summary>
		void HandleGuildEmployResult(){
			// Only a failure shows a message; the name field is not read and success changes
			// nothing here.
			ushort result = (ushort)netMessage.GetInt16(23);
			if(result != 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
			}
		}
		
		/// <summary>597 自己的公会贡献: [uint 贡献]</summary>
		void HandleGuildContribution(){
			UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute = (uint)netMessage.GetInt32(4);
			UIGuildGlobal.GameUpdateFactionInfo();
		}
		
		/// <summary>599 公会经验: [uint 经验][uint 升级经验]</summary>
		void HandleGuildExp(){
			UIGuildGlobal.TheFactionInfo.TheFactionData.FactionExp = (uint)netMessage.GetInt32(4);
			UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMaxExp = (uint)netMessage.GetInt32(8);
			UIGuildGlobal.GameUpdateFactionInfo();
		}
		
		/// <summary>600 公会等级: [short 等级]</summary>
		void HandleGuildLevel(){
			// The level is a signed short, unlike the unsigned experience values above.
			UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLevel = netMessage.GetInt16(4);
			UIGuildGlobal.GameUpdateFactionInfo();
		}
		
		/// <summary>601 公会或喇叭说话 (UIService.GuildChat): [byte 频道(2公会,6系统,9喇叭)][名字18][UTF8 内容]</summary>
		void HandleGuildChat(){
			// The header is a channel byte plus a 19-byte name, so the content starts at 24 and
			// its length is the message size minus 24.
			UIService.GuildChat(netMessage.GetInt8(4), netMessage.GetDelphiStringByUTF8(5), netMessage.GetString(24, netMessage.msgSize() - 24));
		}
		
		/// <summary>603 公会解散了 (给成员)</summary>
		void HandleDismissGuild(){
			UIService.DismissGuild();
		}
		#endregion
		
		#region 邮件 (UIService.Mails, UIMailGlobal)
		/// <summary>
		/// 574 邮件列表的一页 (每页7封, 新的在前; 登录后、请求516后): [byte 页][ushort 邮件数][ushort 未读数][byte 数量]
		/// 然后每封 [uint ID][byte 标志(1未读,2有奖励,4奖励已领)][标题50][日期20][byte 奖励数] 然后每个奖励 [ushort 物品ID(400金币,401点券)][int 数量].
		/// 第1页替换列表, 后面的页接在后面.
		/// </summary>
		void HandleMailList(){
			byte page = netMessage.GetInt8(4);
			UIMailGlobal.MailsCount = netMessage.GetInt16(5);
			UIMailGlobal.NewMailsCount = netMessage.GetInt16(7);
			int count = netMessage.GetInt8(9);
			int offset = 10;
			bool sameMail = false;
			// Page 0 or 1 replaces the list; higher pages append to what is already loaded.
			if(page <= 1){
				UIMailGlobal.Mails.Clear();
			}
			for(int i = 0; i < count; i++){
				MailInfo mail = new MailInfo();
				mail.MailID = (uint)netMessage.GetInt32(offset);
				if(i == 0){
					// Only the page's first mail is checked, and the check runs before the ID map
					// is rebuilt below, so it reflects the mails known before this page.
					sameMail = UIService.Mails.ContainsKey(mail.MailID);
				}
				byte flags = netMessage.GetInt8(offset + 4);
				mail.IfNewMail = (flags & 1) != 0;
				mail.IfHaveReward = (flags & 2) != 0;
				mail.IfGetReward = (flags & 4) != 0;
				mail.MailName = netMessage.GetDelphiStringByUTF8(offset + 5);
				mail.MailTime = netMessage.GetDelphiStringByUTF8(offset + 56);
				int rewards = netMessage.GetInt8(offset + 77);
				// The fixed part is 78 bytes (4 ID, flags, 51 title, 21 date, reward count), and
				// each reward adds 6; offsets depend on earlier rewards, so mails must be read in
				// order.
				offset += 78;
				for(int j = 0; j < rewards; j++){
					MailInfo.Reward reward = new MailInfo.Reward();
					reward.ThingID = (ushort)netMessage.GetInt16(offset);
					reward.Count = netMessage.GetInt32(offset + 2);
					mail.RewardList.Add(reward);
					offset += 6;
				}
				UIMailGlobal.Mails.Add(mail);
			}
			// The ID map is rebuilt from the whole accumulated list, so after an appended page it
			// holds every loaded page; a repeated ID keeps the later mail.
			UIService.Mails.Clear();
			foreach(MailInfo mail in UIMailGlobal.Mails){
				UIService.Mails[mail.MailID] = mail;
			}
			// The current count covers all pages loaded so far, not just this one.
			UIService.CurrMailCount = UIMailGlobal.Mails.Count;
			UIService.ProcessNewMail(page, sameMail);
			UIMailGlobal.GameUpdateMails();
			UIMailGlobal.GameSetMailButtonActive(UIMailGlobal.MailsCount);
			UIMailGlobal.GameRefreshMailMessage(UIMailGlobal.NewMailsCount);
		}
		
		/// <summary>575 邮件内容 (请求517后): [uint ID][发件人18][标题50][日期20][ushort 长度][UTF8 内容]</summary>
		void HandleReceiveMail(){
			UIService.StructMail mail = new UIService.StructMail();
			mail.MailID = (uint)netMessage.GetInt32(4);
			// The sender name is at 8, the 51-byte title at 27, the 21-byte date at 78, and the
			// length at 99.
			mail.SendName = netMessage.GetDelphiStringByUTF8(8);
			mail.Caption = netMessage.GetDelphiStringByUTF8(27);
			mail.DateTime = netMessage.GetDelphiStringByUTF8(78);
			// The content length comes from the ushort at 99, not from the packet size.
			mail.Content = netMessage.GetString(101, netMessage.GetInt16(99));
			UIService.ServerOpenMail(mail);
		}
		
		/// <summary>576 新邮件到了 (没有内容, 列表用516取)</summary>
		void HandleNewMail(){
			UIService.NewMail();
		}
		
		/// <summary>577 领取邮件奖励的结果 (物品、金钱另有背包和金钱的消息): [uint ID][byte 1成功/0失败]</summary>
		void HandleGetMailReward(){
			UIService.GetMailReward((uint)netMessage.GetInt32(4), netMessage.GetInt8(8) != 0);
		}
		
		/// <summary>25301 删除邮件的结果: [uint ID][byte 1成功/0失败]</summary>
		void HandleDeleteMail(){
			UIService.DeleteMail((uint)netMessage.GetInt32(4), netMessage.GetInt8(8) != 0);
		}
		#endregion
		
		#region 排行 (UIRankGlobal)
		/// <summary>
		/// 579 一种排行 (请求520后): [byte RankType][byte 数量] 然后按名次每个 [名字18][int 分数][公会名字18];
		/// 公会排行 (Match_Guild) 的名字是会长
		/// </summary>
		void HandleTopRank(){
			RankType type = (RankType)netMessage.GetInt8(4);
			int count = netMessage.GetInt8(5);
			int offset = 6;
			int myRank = 0;
			List<TopPanelInfo> list = new List<TopPanelInfo>();
			for(int i = 0; i < count; i++){
				TopPanelInfo info = new TopPanelInfo();
				// The rank number is the entry's 0-based position in the packet.
				info.RankingNum = (byte)i;
				info.PlayerName = netMessage.GetDelphiStringByUTF8(offset);
				int score = netMessage.GetInt32(offset + 19);
				info.GuildName = netMessage.GetDelphiStringByUTF8(offset + 23);
				// Each entry is 42 bytes: 19 name, 4 score, 19 guild name.
				offset += 42;
				// One score field is read as power for the two fighting-score ranks and the
				// personal match rank, and as honor points otherwise; the guild rank also copies
				// it as guild score.
				if(type == RankType.FightingScore_5v5 || type == RankType.FightingScore_3v3 || type == RankType.Match_Personal){
					info.Capacity = score;
				}else{
					info.HonerPoint = score;
				}
				if(type == RankType.Match_Guild){
					info.GuildLeaderName = info.PlayerName;
					info.GuildScore = score;
				}
				// The local player's 1-based rank is found by nickname; it stays 0 when the player
				// is not listed, and a later duplicate name wins.
				if(info.PlayerName == GameGloble.PlayerInfo.NickName){
					myRank = i + 1;
				}
				list.Add(info);
			}
			// A type with no case here still gets the refresh call but has no stored list.
			switch(type){
			case RankType.FightingScore_5v5: UIRankGlobal.TopRanking5v5 = list; UIRankGlobal.Rank5v5 = myRank; break;
			case RankType.FightingScore_3v3: UIRankGlobal.TopRanking3v3 = list; UIRankGlobal.Rank3v3 = myRank; break;
			case RankType.HonerRank: UIRankGlobal.HonerRanking = list; UIRankGlobal.RankHoner = myRank; break;
			case RankType.Match_Personal: UIRankGlobal.PersonalFighting = list; UIRankGlobal.RankPersonal = myRank; break;
			case RankType.Match_Guild: UIRankGlobal.GuildFighting = list; UIRankGlobal.RankGuild = myRank; break;
			case RankType.v5MvpRank: UIRankGlobal.MvpRank = list; UIRankGlobal.Rank5Mvp = myRank; break;
			}
			UIRankGlobal.GameRefreshTopRankingInfo(type);
		}
		#endregion
	}
}
