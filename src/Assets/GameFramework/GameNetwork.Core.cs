/*
 * Keeps one TCP connection to the game server, turns its status changes into handshake, login and
 * reconnect steps, and passes each received or locally queued packet through a message switch to
 * its handler. Update runs every frame in this order: react to the client's new status, drain its
 * packets, process local packets before received ones, then send a gateway ping every five seconds
 * and one time-sync request per fight. Handlers read the current packet from the shared netMessage
 * at fixed offsets past the 4-byte header. Connection flags are reset together whenever the
 * connection opens, drops or is closed.
 */
namespace Game{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Runtime.InteropServices;
	using UnityEngine;
	using BeldeTo;
	using GUIGlobal;
	using GameUI;
	using MyNetwork;
	using MessagePacket;
	
	/// <summary>
	/// 网络核心: 连接、接收、消息分发 (其余的部分类文件放各消息的处理和大部分发送).
	/// 包格式: [ushort 长度][ushort 消息ID][内容], 小端, 长度含整个包. 服务器发来的包不加密. 发给服务器的: 登录相关的包
	/// (21, 24, 26, 28, 86) 用 DoMyEncrypt(EncryptKey) 加密, 设备信息(20) 用 XORMessage, 其余不加密.
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>房间/战斗的最大人数(座位数)</summary>
		public const int maxConnectCount = 10;
		
		/// <summary>离开房间(游戏结束)</summary>
		public static NormalEvent OnGameEnd;
		/// <summary>获得金钱(物件ID)</summary>
		public static IntEvent OnGetMoney;
		/// <summary>物件出现(角色表ID)</summary>
		public static IntEvent OnObjectShow;
		/// <summary>角色回城(物件ID)</summary>
		public IntEvent OnActorBackHome;
		
		/// <summary>
		/// Replaced by a fresh client on each OpenConnection. Update compares its Status with
		/// tcpStatus to detect transitions.
		/// </summary>
		TCPClient tcpClient = new TCPClient();
		NetworkStatus tcpStatus = NetworkStatus.IsConnIdle;
		/// <summary>
		/// The client fills receivedPackets, AddMessage fills localPackets, and Update walks
		/// nowPackets. Packets queued by a handler therefore land in a list that was already
		/// emptied, and they wait for the next Update.
		/// </summary>
		List<byte[]> receivedPackets = new List<byte[]>();
		List<byte[]> localPackets = new List<byte[]>();
		List<byte[]> nowPackets = new List<byte[]>();
		/// <summary>
		/// Kept so that ReconnectServer can reopen the same server. Logout empties it, which makes
		/// ReconnectServer return at once.
		/// </summary>
		string serverHost = string.Empty;
		int serverPort = 0;
		
		/// <summary>连接密钥(握手时服务器给出)</summary>
		public uint EncryptKey;
		/// <summary>网关延时(毫秒)</summary>
		public int pingValue = 0;
		/// <summary>游戏服务器延时(毫秒,时间同步往返)</summary>
		public int pingGameValue = 0;
		/// <summary>设备信息中的操作系统</summary>
		public string operatingSystem = System.Environment.OSVersion.VersionString;
		/// <summary>观战数据已开始</summary>
		public bool viewStarted = false;
		/// <summary>最后断线时间(Environment.TickCount)</summary>
		public int LastDisconnectTick = 0;
		
		/// <summary>创建角色时的名字(SendCreateActor)</summary>
		public string CreateRoleName = string.Empty;
		
		/// <summary>
		/// connectAgain marks a reconnect in progress. receivedActorData and receivedStartGame pair
		/// the actor data and start-game messages around a reconnect.
		/// </summary>
		bool connectAgain = false;
		bool receivedActorData = false;
		bool receivedStartGame = false;
		
		/// <summary>
		/// Guards AlreadySync and the three last-sync values, which HandleSyncTime writes as one
		/// group.
		/// </summary>
		readonly object SyncTimeLocker = new object();
		bool AlreadySync = false;
		uint lastSyncBeginTick = 0;
		uint lastSyncBeginTime = 0;
		uint lastSyncKey = 0;
		/// <summary>
		/// syncRequested stops Update from sending another sync request until the reply arrives or
		/// the connection resets. syncRequestTime is when the request left, which is used for
		/// pingGameValue.
		/// </summary>
		bool syncRequested = false;
		float syncRequestTime = 0;
		float lastPingTime = 0;
		
		bool remoteOk = false;
		bool loginPassed = false;
		bool playingRecord = false;
		
		/// <summary>握手完成,可以发送登录包</summary>
		public bool RemoteOk{
			get{ return remoteOk; }
		}
		
		/// <summary>已通过登录(播放录像时为false)</summary>
		public bool LoginPassed{
			// False during record playback even if an earlier login passed, so Update sends no
			// time-sync request while a recording plays.
			get{ return loginPassed && !playingRecord; }
		}
		
		public bool Connected(){
			return tcpClient != null && tcpClient.Connected;
		}
		
		/// <summary>
		/// 连接服务器(后台连接,连上后发设备信息和握手)
		/// </summary>
		public void ConnectServer(string Host, int Port){
			// Host and port are stored before connecting so that ReconnectServer can reuse them.
			serverHost = Host;
			serverPort = Port;
			OpenConnection();
		}
		
		void OpenConnection(){
			if(tcpClient != null){
				tcpClient.Close();
			}
			// Every per-connection flag returns to its start value, so the new connection must
			// handshake and log in again before pings, sync requests or login-only sends happen.
			remoteOk = false;
			loginPassed = false;
			UILoginGlobal.CryptIsOk = false;
			lock(SyncTimeLocker){
				AlreadySync = false;
			}
			syncRequested = false;
			tcpClient = new TCPClient();
			// tcpStatus restarts at IsConnIdle so that Update sees the new client's change to
			// IsConnected or IsConnFailed.
			tcpStatus = NetworkStatus.IsConnIdle;
			tcpClient.Connect(serverHost, serverPort);
		}
		
		/// <summary>
		/// 断线重连(同一服务器,连上后重新登录)
		/// </summary>
		public void ReconnectServer(){
			// Without a stored host (never connected, or after logout) there is nothing to
			// reconnect to.
			if(string.IsNullOrEmpty(serverHost)){
				return;
			}
			// connectAgain makes HandleHandsShake log in with the saved credentials and makes
			// later login messages skip the first-login screens.
			connectAgain = true;
			UIGlobal.GameShowRoundLoad();
			OpenConnection();
		}
		
		/// <summary>
		/// 重连结束(重连后收到角色数据)
		/// </summary>
		void EndConnectAgain(){
			// Called from HandleLoginPlayerInfo when a reconnect ends outside a fight.
			connectAgain = false;
			UIGlobal.CloseRoundLoad();
		}
		
		/// <summary>
		/// 断开连接
		/// </summary>
		/// <param name="showAround">断线后显示转圈(等待重连)</param>
		/// <param name="logout">注销: 不再重连</param>
		public void Disconnect(bool showAround, bool logout = false){
			if(tcpClient != null){
				tcpClient.Close();
			}
			// tcpStatus is set to IsDisconnected here. If the closed client then reports
			// IsDisconnected, Update sees no change, so it neither calls OnConnectionLost nor
			// reconnects.
			tcpStatus = NetworkStatus.IsDisconnected;
			remoteOk = false;
			loginPassed = false;
			UILoginGlobal.CryptIsOk = false;
			lock(SyncTimeLocker){
				AlreadySync = false;
			}
			syncRequested = false;
			LastDisconnectTick = System.Environment.TickCount;
			// Logout also forgets the server and any reconnect in progress; a plain disconnect
			// keeps both.
			if(logout){
				connectAgain = false;
				serverHost = string.Empty;
			}
		}
		
		/// <summary>
		/// 每帧(GameMain.FixedUpdate): 连接状态变化, 然后逐个处理收到的包
		/// </summary>
		public void Update(){
			if(tcpClient != null){
				// Only a change of status acts. IsConnected sends device info and the handshake,
				// and IsConnFailed reports failure. IsDisconnected counts as a lost connection
				// only when the previous status was IsConnected.
				NetworkStatus nowStatus = tcpClient.Status;
				if(nowStatus != tcpStatus){
					NetworkStatus oldStatus = tcpStatus;
					tcpStatus = nowStatus;
					if(nowStatus == NetworkStatus.IsConnected){
						OnConnected();
					}else if(nowStatus == NetworkStatus.IsConnFailed){
						OnConnectFailed();
					}else if(nowStatus == NetworkStatus.IsDisconnected && oldStatus == NetworkStatus.IsConnected){
						OnConnectionLost();
					}
				}
				tcpClient.TakePackets(receivedPackets);
			}
			
			// Local packets from AddMessage are processed before network packets of the same
			// frame. Both source lists are emptied before the loop starts.
			nowPackets.Clear();
			nowPackets.AddRange(localPackets);
			localPackets.Clear();
			nowPackets.AddRange(receivedPackets);
			receivedPackets.Clear();
			for(int i = 0; i < nowPackets.Count; i++){
				ProcessPacket(nowPackets[i]);
			}
			nowPackets.Clear();
			
			// Pings start once the handshake reply has set remoteOk, then repeat every 5 seconds
			// of Time.time.
			if(remoteOk && Time.time - lastPingTime >= 5f){
				lastPingTime = Time.time;
				SendPingPacket();
			}
			
			// One sync request per fight connection: it is sent only after login while fighting,
			// and not again until a reply sets AlreadySync or a reset clears syncRequested.
			if(LoginPassed && GameGloble.gameState == GameState.GAME_FIGHTING && !AlreadySync && !syncRequested){
				syncRequested = true;
				syncRequestTime = Time.time;
				SendBasePacket(MsgType.MSG_GAME_CLIENT_SYNC_TIME);
			}
		}
		
		void ProcessPacket(byte[] Packet){
			// Anything shorter than the 4-byte header (length and message ID) is dropped.
			if(Packet == null || Packet.Length < 4){
				return;
			}
			// netMessage is the buffer every handler reads, so it must be set before HandleMessage
			// runs.
			netMessage = new PacketBuffer(Packet);
			// While recording, every processed packet is kept, local ones included.
			if(GameRecorder.Recording){
				GameRecorder.Add(Packet);
			}
			// A failing handler is logged, and the loop goes on with the next packet of the frame.
			try{
				HandleMessage(netMessage.msgType());
			}catch(Exception e){
				Debug.LogError("Handle message " + netMessage.msgType() + " failed: " + e);
			}
		}
		
		void OnConnected(){
			// Resetting lastPingTime delays the first ping until 5 seconds after the connection.
			lastPingTime = Time.time;
			// Device info goes out before the handshake request. Login packets wait for the
			// handshake reply.
			SendDeviceInfo();
			SendHandsShake();
		}
		
		void OnConnectFailed(){
			// A failed connect ends any reconnect and drops the pending login, register and
			// password requests, so a later handshake will not send them. The UI is then unlocked
			// and the same notice as for a lost connection is shown.
			connectAgain = false;
			LastDisconnectTick = System.Environment.TickCount;
			UILoginGlobal.RequestedLogin = false;
			UILoginGlobal.RequestedRegist = false;
			UILoginGlobal.RequestedChangePassword = false;
			UIGlobal.CloseRoundLoad();
			UIGlobal.UIEnable = true;
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(94), null);
		}
		
		void OnConnectionLost(){
			remoteOk = false;
			loginPassed = false;
			UILoginGlobal.CryptIsOk = false;
			lock(SyncTimeLocker){
				AlreadySync = false;
			}
			syncRequested = false;
			LastDisconnectTick = System.Environment.TickCount;
			// A drop during a live fight (not during playback) reconnects at once. Anywhere else,
			// the user only sees the notice.
			if(GameGloble.gameState == GameState.GAME_FIGHTING && !GameRecorder.Playing){
				ReconnectServer();
			}else{
				UIGlobal.CloseRoundLoad();
				UIGlobal.UIEnable = true;
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(94), null);
			}
		}
		
		/// <summary>
		/// 加入一个本地包(录像播放、观战),下一次Update处理
		/// </summary>
		public void AddMessage(byte[] Buffer){
			if(Buffer == null || Buffer.Length < 4){
				return;
			}
			// The packet length is the first ushort. A length below 4 or past the buffer is
			// replaced by the whole buffer: a 10-byte buffer whose field says 6 gives a 6-byte
			// packet, while one saying 0 or 300 gives all 10 bytes.
			int size = BitConverter.ToUInt16(Buffer, 0);
			if(size < 4 || size > Buffer.Length){
				size = Buffer.Length;
			}
			byte[] packet = new byte[size];
			// Only the first size bytes are copied, so trailing bytes are dropped and the caller
			// may reuse its buffer.
			System.Buffer.BlockCopy(Buffer, 0, packet, 0, size);
			localPackets.Add(packet);
		}
		
		/// <summary>
		/// 清除未处理的包
		/// </summary>
		public void ResetMessage(){
			localPackets.Clear();
			receivedPackets.Clear();
			nowPackets.Clear();
		}
		
		/// <summary>播放录像前自己的物件ID: 录像里的 51 换成录像者的, 播放结束后换回</summary>
		int ownActorID;
		
		/// <summary>
		/// 开始播放录像: 消息来自录像(AddMessage),不发给服务器
		/// </summary>
		public void PlayRecord(){
			playingRecord = true;
			// The player's own actor ID is saved here and put back by EndPlayRecord, because
			// playback can replace GameGloble.MainActorID.
			ownActorID = GameGloble.MainActorID;
			// Queued packets are cleared so that live packets are not mixed into the recording's
			// stream.
			ResetMessage();
		}
		
		/// <summary>
		/// 录像播放结束
		/// </summary>
		public void EndPlayRecord(){
			playingRecord = false;
			GameGloble.MainActorID = ownActorID;
		}
		
		/// <summary>
		/// 读条界面结束后加载战斗场景
		/// </summary>
		public void LateLoadFightUI(){
			GameGloble.EnterGameScene(UIGlobal.MapID);
		}
		
		/// <summary>
		/// 消息分发: 消息ID -> 处理函数
		/// </summary>
		void HandleMessage(ushort MsgID){
			// Each message ID maps to one handler, but several IDs can share the same handler.
			switch(MsgID){
			// 网关/账户
			case MsgType.MSG_CLIENT_PING_GATE: HandlePingGate(); break;
			case MsgType.MSG_USER_HANDS_SHAKE: HandleHandsShake(); break;
			case MsgType.MSG_USER_LOGIN_VERIFY: HandleLoginVerify(); break;
			case MsgType.MSG_LOGIN_PLAYER_INFO: HandleLoginPlayerInfo(); break;
			case MsgType.MSG_USER_REGIST_RESULT: HandleRegistResult(); break;
			case MsgType.MSG_USER_CHANGE_PASSWORD_RESULT: HandleChangePasswordResult(); break;
			case MsgType.MSG_CREATE_ACTOR_RESULT: HandleCreateActorResult(); break;
			case MsgType.MSG_HALL_NOTIFY_LEAGUE_INFOS: HandleLeagueInfos(); break;
			case MsgType.MSG_USER_BIND_TEL_RESULT: HandleBindPhoneResult(); break;
			case MsgType.MSG_USER_BIND_TEL_CHANGE_PSW_RESULT: HandleBindPhoneChangePasswordResult(); break;
			case MsgType.MSG_USER_DELETE_BIND_TEL_RESULT: HandleDeleteBindPhoneResult(); break;
			case MsgType.MSG_USER_CHECK_VERIFY_CODE_COUNT_RESULT: HandleVerifyCodeCountResult(); break;
			case MsgType.MSG_NOTIFY_PLAYER_ID: HandlePlayerID(); break;
			
			// 大厅: 房间
			case MsgType.MSG_HALL_NOTIFY_ROOM_LIST: HandleRoomList(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_ENTER: HandlePlayerEnterRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_CREATE_ROOM: HandleCreateRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_ROOM_DATA: HandleRoomData(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_LEAVE: HandlePlayerLeaveRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_LEAVE_ROOM: HandleLeaveRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_ROOM_OWNER_CHANGE: HandleRoomOwnerChange(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_TALK: HandleRoomPlayerTalk(); break;
			case MsgType.MSG_HALL_NOTIFY_ROOM_PW_WRONG: HandleRoomPasswordWrong(); break;
			case MsgType.MSG_HALL_NOTIFY_ADD_AI: HandleAddAI(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_HERO: HandlePlayerSelectHero(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_SEAT: HandlePlayerChangeSeat(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_READY: HandlePlayerReady(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_CANCEL_READY: HandlePlayerCancelReady(); break;
			case MsgType.MSG_HALL_NOTIFY_REQUEST_MATCHING: HandleRequestMatching(); break;
			case MsgType.MSG_HALL_NOTIFY_CANCEL_MATCHING: HandleCancelMatching(); break;
			case MsgType.MSG_HALL_NOTIFY_ENTER_MATCHING_ROOM: HandleEnterMatchingRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_START_GAME: HandleStartGame(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_VALUES: HandleCopyEndPlayerValues(); break;
			case MsgType.MSG_HALL_NOTIFY_PLAYER_VALUES_EX: HandleCopyEndPlayerValuesEx(); break;
			case MsgType.MSG_HALL_NOTIFY_MATCHING_COUNT: HandleMatchingCount(); break;
			case MsgType.MSG_HALL_NOTIFY_INVITE_FRIEND: HandleInviteRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_APPLY_FRIEND: HandleApplyEnterRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_ENTER_FRIEND_ROOM: HandleEnterFriendRoom(); break;
			case MsgType.MSG_HALL_NOTIFY_SELECT_SKILLS: HandleHallSelectSkill(); break;
			case MsgType.MSG_HALL_NOTIFY_TASK_LIST: HandleTaskList(); break;
			case MsgType.MSG_HALL_NOTIFY_TASK_REWARD: HandleTaskReward(); break;
			case MsgType.MSG_HALL_NOTIFY_TASK_LOCK: HandleTaskLock(); break;
			case MsgType.MSG_HALL_NOTIFY_CANCEL_TASK_LOCK: HandleCancelTaskLock(); break;
			
			// 大厅扩展
			case MsgType.MSG_HALL_NOTIFY_ADD_GOLD: HandlePlayerAddGold(); break;
			case MsgType.MSG_HALL_NOTIFY_DEC_GOLD: HandlePlayerDecGold(); break;
			case MsgType.MSG_HALL_NOTIFY_ADD_HERO: HandlePlayerAddHero(); break;
			case MsgType.MSG_HALL_NOTIFY_HEROS: HandleFreeHeros(); break;
			case MsgType.MSG_HALL_NOTIFY_HEROS_LIFE: HandleOwnHerosLife(); break;
			case MsgType.MSG_HALL_NOTIFY_SHARE_INFO: HandleShareInfo(); break;
			case MsgType.MSG_HALL_NOTIFY_WEAPONS: HandleOwnWeapons(); break;
			case MsgType.MSG_HALL_NOTIFY_ADD_WEAPON: HandleAddWeapon(); break;
			case MsgType.MSG_HALL_NOTIFY_CHANGE_ICON: HandleChangeIcon(); break;
			case MsgType.MSG_HALL_NOTIFY_CHANGE_NAME: HandleChangeName(); break;
			case MsgType.MSG_HALL_NOTIFY_MAP_HISTORY: HandleMapHistory(); break;
			case MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_TIME: HandlePlayerDoubleGoldTime(); break;
			case MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_COUNT: HandlePlayerDoubleGoldCount(); break;
			case MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_TIME: HandlePlayerDoubleExpTime(); break;
			case MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_COUNT: HandlePlayerDoubleExpCount(); break;
			case MsgType.MSG_HALL_NOTIFY_PURCHASE_REQUEST: HandlePurchaseRequestResult(); break;
			case MsgType.MSG_HALL_NOTIFY_PURCHASE_INFO: HandlePurchaseResult(); break;
			case MsgType.MSG_HALL_NOTIFY_AWARD_FIRSTWIN_MINUTE: HandlePlayerFirstWinMinute(); break;
			case MsgType.MSG_HALL_NOTIFY_MONTH_CARD_VALUE: HandlePlayerMonthCardValue(); break;
			case MsgType.MSG_HALL_NOTIFY_VIP_LEVEL: HandlePlayerVIPLevel(); break;
			case MsgType.MSG_HALL_NOTIFY_PUNISH_INFO: HandlePlayerPunishInfo(); break;
			case MsgType.MSG_HALL_NOTIFY_LEVEL_AND_EXP: HandlePlayerLevelAndExp(); break;
			case MsgType.MSG_HALL_NOTIFY_RANDOM_HERO_FEE: HandleRandomHeroFee(); break;
			case MsgType.MSG_HALL_NOTIFY_READY_TIME: HandleReadyTime(); break;
			case MsgType.MSG_HALL_NOTIFY_ROOM_HEROS: HandleRoomHeros(); break;
			case MsgType.MSG_HALL_NOTIFY_BAGITEMS: HandleBagItems(); break;
			case MsgType.MSG_HALL_NOTIFY_ITEM_ADD: HandleBagItemAdd(); break;
			case MsgType.MSG_HALL_NOTIFY_ITEM_DEC: HandleBagItemDec(); break;
			case MsgType.MSG_HALL_NOTIFY_ITEM_UPDATE: HandleBagItemUpdate(); break;
			case MsgType.MSG_HALL_NOTIFY_ITEM_ADD_MULTI: HandleBagItemAddMulti(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_STONE_BAG: HandleMagicStoneBag(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_SlATES: HandleMagicSlates(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_STONE_COMPOSE: HandleMagicStoneCompose(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_STONE_ADD: HandleMagicStoneAdd(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_SET: HandleMagicSlateSet(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_SELECTED: HandleMagicSlateSelected(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_ADD: HandleMagicSlateAdd(); break;
			case MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_LABEL: HandleMagicSlateLabel(); break;
			case MsgType.MSG_HALL_NOTIFY_LOTTERY_AWARD: HandleLotteryAward(); break;
			case MsgType.MSG_HALL_NOTIFY_LOTTERY_AWARDS: HandleLotteryAwards(); break;
			case MsgType.MSG_HALL_NOTIFY_LOTTERY_COUNT: HandleLotteryCount(); break;
			case MsgType.MSG_HALL_NOTIFY_USE_GIFT_CODE: HandleUseGiftCode(); break;
			case MsgType.MSG_HALL_NOTIFY_ACTIVITY_INFO: HandleActivityInfo(); break;
			case MsgType.MSG_HALL_NOTIFY_AWARD_MONTHS_VALUE: HandleAwardMonthsValue(); break;
			case MsgType.MSG_HALL_NOTIFY_PAY_AWARD_VALUE: HandlePayAwardValue(); break;
			case MsgType.MSG_HALL_NOTIFY_AWARD_LEVEL_FLAG: HandleAwardLevelFlag(); break;
			case MsgType.MSG_HALL_NOTIFY_HOLIDAY_GIFTS: HandleHolidayGifts(); break;
			case MsgType.MSG_HALL_NOTIFY_HOLIDAY_GIFT_DATE: HandleHolidayGiftDate(); break;
			case MsgType.MSG_HALL_NOTIFY_HOLIDAY_EXCHANGES: HandleHolidayExchanges(); break;
			case MsgType.MSG_HALL_NOTIFY_HOLIDAY_EXCHANGE_NUM: HandleHolidayExchangeNum(); break;
			case MsgType.MSG_HALL_NOTIFY_ACTIVELY_FLAG: HandleVitalityFlag(); break;
			case MsgType.MSG_HALL_NOTIFY_ACTIVELY_INFO: HandleVitalityInfo(); break;
			case MsgType.MSG_HALL_NOTIFY_ACTIVELY_TAKE_AWARD: HandleVitalityTakeAward(); break;
			case MsgType.MSG_HALL_NOTIFY_ACHIEVEMENTS: HandleAchievements(); break;
			case MsgType.MSG_HALL_NOTIFY_GET_ACHIEVEMENT: HandleGetAchievement(); break;
			case MsgType.MSG_HALL_NOTIFY_ACHIEVEMENT_VALUE: HandleAchievementValue(); break;
			case MsgType.MSG_HALL_NOTIFY_GET_TITLE: HandleOwnTitles(); break;
			case MsgType.MSG_HALL_NOTIFY_USED_TITLE: HandleUsedTitle(); break;
			case MsgType.MSG_HALL_NOTIFY_TALENTS: HandlePlayerTalents(); break;
			case MsgType.MSG_HALL_NOTIFY_TALENT_UPDATE: HandlePlayerTalentUpdate(); break;
			case MsgType.MSG_HALL_NOTIFY_TALENT_SELECTED: HandlePlayerTalentSelected(); break;
			case MsgType.MSG_HALL_NOTIFY_TALENT_PAGE_COUNT: HandlePlayerTalentPageCount(); break;
			
			// 社交
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_NOTE: HandleGuildNews(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_FRIEND_NAME: HandleFriendName(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_PLAYER_GUILD_INFO: HandlePlayerGuildInfo(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_UNLOCK_REMAIN: HandleUnLockRemain(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_UNLOCK_TIME: HandleUnLockTime(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_LIST: HandleGuildShopItem(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_EXC: HandleExcGuildShopItem(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_ACT: HandleActGuildItem(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_DUTY: HandleChangeExcDuty(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_PLAYER_TALKING: HandlePlayerTalking(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_PUNISH_CANNOT_JOIN_TEAM: HandlePlayerCannotJoinTeam(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_INVITE_TEAM: HandleTeamInvite(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_TEAM_INFO: HandleTeamInfo(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_REFUSE_TEAM: HandleTeamRefuse(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_DISMISS_TEAM: HandleTeamDismiss(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_TEAM_APPLY_NOTIFY: HandleTeamApplyNotify(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_FRIENDS_LIST: HandleFriendsList(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_LEISURE_FRIENDS: HandleLeisureFriends(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_UNFAMILIAR_LIST: HandleUnfamiliarList(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_MAKE_FRIEND: HandleMakeFriend(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_ACCEPT_FRIEND: HandleAcceptFriend(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_REFUSE_FRIEND: HandleRefuseFriend(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_DELETE_FRIEND: HandleDeleteFriend(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_MAKE_FRIEND_FAIL: HandleMakeFriendFail(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_CHAT: HandleSocietyChat(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_FRIEND_STATE: HandleFriendState(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_FRIEND_FACE: HandleFriendFace(); break;
			case MsgType.MSG_HALL_NOTIFY_CREATE_GUILD_RESULT: HandleCreateGuildResult(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_LIST: HandleGuildList(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_SEARCH_GUILD: HandleSearchGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_APPLY_GUILD: HandleApplyGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_REPLY_APPLY_GUILD: HandleReplyApplyGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_JOIN_GUILD: HandleJoinGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_INVITE_GUILD: HandleInviteGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_INFO: HandleGuildInfo(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_MEMBERS: HandleGuildMembers(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_APPLY_LIST: HandleGuildApplyList(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_KICK_FROM_GUILD: HandleKickFromGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_LEAVE_GUILD: HandleLeaveGuild(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_KICK_GUILD_MEMBER_RESULT: HandleKickGuildMemberResult(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_EMPLOY: HandleGuildEmploy(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_EMPLOY_RESULT: HandleGuildEmployResult(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_CONTRIBUTION: HandleGuildContribution(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_EXP: HandleGuildExp(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_LEVEL: HandleGuildLevel(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GUILD_CHAT: HandleGuildChat(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_DISMISS_GUILD: HandleDismissGuild(); break;
			// The guild lock and unlock notices reuse the unlock-time handler.
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_LOCK: HandleUnLockTime(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_GUILD_UNLOCK: HandleUnLockTime(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_MAIL_LIST: HandleMailList(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_RECEIVE_MAIL: HandleReceiveMail(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_NEW_MAIL: HandleNewMail(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_GET_MAIL_REWARD: HandleGetMailReward(); break;
			case MsgType.MSG_SOCIAL_NOTIFY_DELETE_MAIL: HandleDeleteMail(); break;
			case MsgType.MSG_SOCIETY_NOTIFY_TOP_RANK: HandleTopRank(); break;
			
			// 游戏
			case MsgType.MSG_GAME_ACTOR_DATA: HandleActorData(); break;
			case MsgType.MSG_GAME_SERVER_CHAT: HandleActorMapChat(); break;
			case MsgType.MSG_GAME_SERVER_SHORTCAT_CHAT: HandleActorShortcatChat(); break;
			case MsgType.MSG_GAME_SERVER_SYNC_TIME: HandleSyncTime(); break;
			// The start-game message goes to StartGameOnReconnect first and reaches
			// HandleCopyStartGame only when that returns false.
			case MsgType.MSG_GAME_COPY_START_GAME: if(!StartGameOnReconnect()) HandleCopyStartGame(); break;
			case MsgType.MSG_GAME_SERVER_PROGRESS: HandleServerProgress(); break;
			case MsgType.MSG_GAME_SERVER_IS_JUDGE: HandlePlayerIsJudge(); break;
			
			// 物件广播
			case MsgType.MSG_GAME_SERVER_OBJ_SHOW: HandleObjectShow(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_SHOW: HandleActorShow(); break;
			case MsgType.MSG_GAME_SERVER_MAGIC_SHOW: HandleMagicShow(); break;
			case MsgType.MSG_GAME_SERVER_VIEWER_SHOW: HandleViewerShow(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_EFFECT: HandleCreateEffect(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_HIDE: HandleObjectHide(); break;
			case MsgType.MSG_GAME_SERVER_MAGIC_BOUNCE: HandleActorEffect(); break;
			case MsgType.MSG_GAME_SERVER_VIEWER_HIDE: HandleViewerHide(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CHANGE_EFFECT: HandleChangeEffect(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CHANGE_POS: HandleObjectChangePos(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_BACK_HOME: HandleActorBackHome(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_POS: HandleObjectPos(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_MOVE_NEW: HandleObjectMoveNew(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_MOVE: HandleObjectMove(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CATCH_TARGET: HandleObjectCatchTarget(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CHASE_TARGET: HandleObjectChaseTarget(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CANCEL_TARGET: HandleObjectCancelTarget(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CANCEL_ACTION: HandleObjectCancelAction(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_TARGET: HandleObjectPrepareAttack(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_ATTACK: HandleObjectAttack(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_DAMAGED: HandleObjectDamage(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_DEAD: HandleObjectDead(); break;
			case ProtocolType.ProtocolType_ObjRevival_SC: HandleObjectRevival(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_DO_SKILL: HandleObjectDoSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CHANGE_TARGET: HandleObjectChangeTarget(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_HEAL: HandleObjectHeal(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_SPEED: HandleObjectSpeed(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_HEALTH: HandleObjectHealth(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_ATT_SPEED: HandleObjectAttackSpeed(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_LEVEL_UP: HandleObjectLevelUp(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_MAX_HEALTH: HandleObjectMaxHealth(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_ATT_RANGE: HandleObjectAttackRange(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_ACTIVE_SKILL: HandleObjectActiveSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_DEACTIVE_SKILL: HandleObjectDeactiveSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_READY_SKILL: HandleObjectReadySkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CANCEL_READY_SKILL: HandleObjectCancelReadySkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_REMOVE_EFFECT: HandleObjectRemoveEffect(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_EFFECTS: HandleObjectEffects(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_KEEPING_SKILL: HandleObjectKeepingSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CHANNEL_SKILL: HandleObjectChannelSkill(); break;
			case MsgType.MSG_GAME_SERVER_DO_SKILL_FAILED: HandleDoSkillFailed(); break;
			case MsgType.MSG_GAME_SERVER_ATTACK_FAILED: HandleAttackFailed(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_HIT_FLY: HandleObjectHitFly(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_BEAT_BACK: HandleObjectBeatBack(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_SHIELD_VALUE: HandleObjectShieldValue(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_REMOVE_SHIELD: handleObjectRemoveShield(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_TRANSFOM: HandleObjectTransform(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CANCEL_TRANSFOM: HandleObjectCancelTransform(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CAN_DO_SKILL: HandleObjectCanDoSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_CANT_DO_SKILL: HandleObjectCantDoSkill(); break;
			case MsgType.MSG_GAME_SERVER_OBJ_MOVE_ATTACK: HandleObjectMoveAttack(); break;
			
			// 角色
			case MsgType.MSG_GAME_SERVER_ADD_ITEM: HandleAddItem(); break;
			case MsgType.MSG_GAME_SERVER_TAKE_ITEM: HandleTakeItem(); break;
			case MsgType.MSG_GAME_SERVER_HIT_GOLD: HandleHitGold(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_GOLD: HandleActorGold(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_EXP: HandleActorExp(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_LEVEL_UP: HandleActorLevelUp(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_MP: HandleActorMP(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_REVIVAL: HandleActorRevival(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_REVIVAL_TIME: HandleActorRevivalTime(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_DEADED: HandleActorDeaded(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_SKILLS: HandleActorSkills(); break;
			case MsgType.MSG_GAME_SERVER_SKILL_CD_TIME: HandleSkillCDTime(); break;
			case MsgType.MSG_GAME_SERVER_SKILL_LEVELUP: HandleSkillLevelUp(); break;
			case MsgType.MSG_GAME_SERVER_MAGIC_EFFECT: HandleMagicEffect(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_SELECT_SKILLS: HandleSelectedSkills(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_ABILITY: HandleActorAbility(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_BAG: HandleActorBag(); break;
			case MsgType.MSG_GAME_SERVER_ACTOR_BUY_FLAG: HandleActorBuyFlag(); break;
			case MsgType.MSG_GAME_SERVER_SKILL_CHANGE: HandleActorSkillChange(); break;
			
			// 副本
			case MsgType.MSG_GAME_COPY_CAMP_SCORE: HandleCopyCampScore(); break;
			case MsgType.MSG_GAME_COPY_WIN_CAMP: HandleWinCamp(); break;
			case MsgType.MSG_GAME_COPY_END_VALUES: HandleCopyEndValues(); break;
			case MsgType.MSG_GAME_COPY_NOTIFY_MESSAGE: HandleCopyNotifyMessage(); break;
			case MsgType.MSG_GAME_COPY_CAMP_ACE: HandleCopyCampAce(); break;
			case MsgType.MSG_GAME_COPY_FIGHT_INFO: HandleFightInfo(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_EQUIPMENTS: HandleActorEquipments(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_KILLER_LINK: HandleActorKillerLinkNum(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_ID: HandleCopyActorsID(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_SCORE: HandleCopyActorsScore(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_REVIVAL_TIME: HandleOtherActorRevivalTime(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_LEAVE: HandleActorLeave(); break;
			case MsgType.MSG_GAME_COPY_ACTOR_RELOGON: HandleActorReLogon(); break;
			case MsgType.MSG_GAME_COPY_SURRENDER_START: HandleCopySurrenderStart(); break;
			case MsgType.MSG_GAME_COPY_SURRENDER_YES: HandleCopySurrenderYes(); break;
			case MsgType.MSG_GAME_COPY_SURRENDER_NO: HandleCopySurrenderNo(); break;
			case MsgType.MSG_GAME_COPY_SURRENDER_RESULT: HandleCopySurrenderResult(); break;
			case MsgType.MSG_GAME_COPY_MAP_HINT: HandleCopyMapHint(); break;
			case MsgType.MSG_GAME_COPY_TIME_CORRECT: HandleCopyTimeCorrect(); break;
			case MsgType.MSG_GAME_COPY_HOOK_WARNING: HandleCopyHookWarning(); break;
			case MsgType.MSG_GAME_COPY_PAUSE: HandleCopyPause(); break;
			case MsgType.MSG_GAME_COPY_CANCEL_PAUSE: HandleCopyCancelPause(); break;
			case MsgType.MSG_GAME_COPY_PREPARE_PAUSE: HandleCopyPreparePause(); break;
			case MsgType.MSG_GAME_COPY_PREPARE_CANCEL_PAUSE: HandleCopyPrepareCancelPause(); break;
			case MsgType.MSG_GAME_COPY_IS_COMPETITION: HandleCopyIsCompetition(); break;
			
			// 竞赛
			case MsgType.MSG_LEAGUE_NOTIFY_LEAGUE_TIME: HandleLeagueTime(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_CLOSE: HandleLeagueClose(); break;
			case MsgType.MSG_LEAGUE_MATCH_EXPAND_QUEST: HandleLeagueMatchExpand(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_VERIFY_RET: HandleLeagueVerifyRet(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_LEVEL_DOWN: HandleLeagueLevelDown(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_LEVELUP_START: HandleLeagueLevelUpStart(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_LEVELUP_SUCC: HandleLeagueLevelUpSucc(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_LEVELUP_FAIL: HandleLeagueLevelUpFail(); break;
			case MsgType.MSG_LEAGUE_NOTIFY_LEVEL_LIMIT: HandleLeagueLevelLimit(); break;
			
			// 观战
			case MsgType.MSG_SERVER_VIEW_END: HandleViewEnd(); break;
			case MsgType.MSG_VIEW_BEGIN_DELAY: HandleViewBeginDelay(); break;
			case MsgType.MSG_SERVER_VIEW_SHOW_SEG: HandleViewSegment(); break;
			// Both view segment kinds share one handler.
			case MsgType.MSG_SERVER_VIEW_ACT_SEG: HandleViewSegment(); break;
			
			default:
				// Unknown IDs are only logged with their size; the packet is otherwise ignored.
				Debug.LogWarning("Unhandled message: " + MsgID + " size:" + netMessage.msgSize());
				break;
			}
		}
		
		#region 核心消息
		/// <summary>
		/// 网关延时: [float 发送时的Time.time](服务器原样返回客户端发的值)
		/// </summary>
		void HandlePingGate(){
			// The float at offset 4 is the Time.time the client sent, echoed back. A send at 10.00
			// and a reply at 10.12 give 120 ms.
			float sendTime = BitConverter.ToSingle(netMessage.mBuffer, 4);
			pingValue = (int)((Time.time - sendTime) * 1000);
		}
		
		/// <summary>
		/// 握手回应: [uint EncryptKey][ushort DynamicKey]. 之后可以发登录包; 发送连接前请求的登录/注册/改密码/验证码次数/用绑定手机改密码。
		/// </summary>
		void HandleHandsShake(){
			// This key is what DoMyEncrypt uses for later login-related sends, so none of those
			// can go out before this reply.
			EncryptKey = (uint)netMessage.GetInt32(4);
			DynamicKey = (ushort)netMessage.GetInt16(8);
			remoteOk = true;
			UILoginGlobal.CryptIsOk = true;
			
			// On reconnect, the player logs in again with stored credentials: tokens for a
			// third-party platform, otherwise the saved account. None of the pending first-login
			// requests are sent.
			if(connectAgain){
				if(!SDKManager.NotThirdPlatform()){
					SendLoginThirdReconnect(GameGloble.PlayerInfo.ClientToken, GameGloble.PlayerInfo.ServerToken);
				}else{
					SendCryptLoginAccount(UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIID), UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIPWD));
				}
				return;
			}
			
			// Each request flag is cleared before its send, so a later handshake does not repeat
			// it. More than one pending request can go out from a single handshake.
			string user = UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIID);
			if(UILoginGlobal.RequestedLogin){
				UILoginGlobal.RequestedLogin = false;
				SendCryptLoginAccount(user, UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIPWD));
				GameMain.shared.SaveAccount();
			}
			if(UILoginGlobal.RequestedRegist){
				UILoginGlobal.RequestedRegist = false;
				// The Korea area build registers with a real name and ID card number; other builds
				// send the channel key.
				if(GameMain.gamemain.AreaVersion == GameMain.AreaVersionType.Area_Korea){
					SendRegistAccountByReal(user, UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIPWD),
						UILoginGlobal.GetDecryptTxt(UILoginGlobal.RealName), UILoginGlobal.GetDecryptTxt(UILoginGlobal.IDCardNum));
				}else{
					SendRegistAccount(user, UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIPWD), UILoginGlobal.GUIChanKey);
				}
			}
			if(UILoginGlobal.RequestedChangePassword){
				UILoginGlobal.RequestedChangePassword = false;
				SendChangePassword(user, UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIOldPWD), UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUINewPWD));
			}
			if(UICache.BindPhoneCache.RequsetVerifyCodeCount){
				UICache.BindPhoneCache.DoRequestVerifyCodeCount();
			}
			if(UICache.BindPhoneCache.RequestChangePassword){
				UICache.BindPhoneCache.DoRequestChangePassword();
			}
		}
		
		/// <summary>
		/// 登录验证结果: [byte 结果(0成功)][byte 有角色(1有,0需创建)][byte 已绑定手机(1是,0否)].
		/// 未绑定手机时先显示绑定界面(BindPhoneCache.HandleServerBindFlag), 绑定或不绑定(DoNotBind)后再继续
		/// </summary>
		void HandleLoginVerify(){
			// Result 0 means success. Any other value is used as the number of the message shown
			// to the user.
			byte result = netMessage.GetInt8(4);
			if(result != 0){
				Debug.LogWarning("Login failed. Result:" + result);
				loginPassed = false;
				UIGlobal.CloseRoundLoad();
				UIGlobal.UIEnable = true;
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
				return;
			}
			loginPassed = true;
			UIGlobal.UIEnable = true;
			// During a reconnect only the login state is updated; the bind-phone and create-role
			// steps are skipped.
			if(connectAgain){
				return;
			}
			// The bind flag at offset 6 is given to BindPhoneCache before AskingToBindPhone is
			// read below, so that check sees this login's flag.
			UICache.BindPhoneCache.HandleServerBindFlag(netMessage.GetInt8(6) == 1);
			byte havePlayer = netMessage.GetInt8(5);
			// The loading spinner closes only when the user must act next: to create a role, or to
			// answer the bind screen.
			if(havePlayer == 0 || AskingToBindPhone){
				UIGlobal.CloseRoundLoad();
			}
			// Without a role, creation is flagged. If the bind screen is not up, DoNotBind moves
			// on now; otherwise moving on waits for the user's bind answer.
			if(havePlayer == 0){
				UICache.LoginCache.NeedCreatePlayer = true;
				if(!AskingToBindPhone){
					UICache.BindPhoneCache.DoNotBind();
				}
			}
		}
		
		/// <summary>绑定界面显示中(未绑定手机): 绑定或不绑定(DoNotBind)后才进入创建角色/大厅</summary>
		bool AskingToBindPhone{
			// True while the phone is not bound and binding is in progress. Login steps that would
			// leave the login screen wait while it holds.
			get { return !UICache.BindPhoneCache.IsBind && UICache.BindPhoneCache.IsDoingBind; }
		}
		
		/// <summary>
		/// 注册结果: [byte 结果(0成功, 否则UITxtInfo消息号)]. 成功即已登录该账号(还没有角色): 去创建角色
		/// </summary>
		void HandleRegistResult(){
			// Any result closes the spinner and unlocks the UI before success or failure is
			// handled.
			byte result = netMessage.GetInt8(4);
			UIGlobal.CloseRoundLoad();
			UIGlobal.UIEnable = true;
			if(result != 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
				return;
			}
			// A successful registration counts as logged in. It saves the account and goes
			// straight to role creation without showing the bind screen.
			loginPassed = true;
			GameMain.shared.SaveAccount();
			UICache.LoginCache.NeedCreatePlayer = true;
			UICache.BindPhoneCache.DoNotBind();
		}
		
		/// <summary>
		/// 改密码结果: [byte 结果(0成功, 否则UITxtInfo消息号)]
		/// </summary>
		void HandleChangePasswordResult(){
			byte result = netMessage.GetInt8(4);
			UIGlobal.CloseRoundLoad();
			if(result != 0){
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
				return;
			}
			UILoginGlobal.GameClearAmendPWDInfo();
		}
		
		/// <summary>
		/// 创建角色结果: [byte 结果(0成功, 否则UITxtInfo消息号)]. 成功后服务器接着发玩家资料(36)
		/// </summary>
		void HandleCreateActorResult(){
			byte result = netMessage.GetInt8(4);
			UIGlobal.UIEnable = true;
			// Only failure is handled here; on success the spinner stays up.
			if(result != 0){
				UIGlobal.CloseRoundLoad();
				UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(result), null);
			}
		}
		
		/// <summary>
		/// 登录后的玩家资料: DPlayerInfo.InitWithBuffer 的格式; 然后进入大厅
		/// </summary>
		void HandleLoginPlayerInfo(){
			// Player info is read from offset 4 in every case, reconnects included.
			GameGloble.PlayerInfo.InitWithBuffer(netMessage, 4);
			// On a reconnect in the hall, room or login screen, the reconnect ends here. In a
			// fight, connectAgain stays set until the actor data arrives.
			if(connectAgain){
				// 大厅/房间中重连: 登录完成即结束; 战斗中等角色数据(HandleActorData)
				if(GameGloble.gameState == GameState.GAME_HALL || GameGloble.gameState == GameState.GAME_ROOM
					|| GameGloble.gameState == GameState.GAME_LOGIN){
					EndConnectAgain();
				}
				return;
			}
			UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = GameGloble.PlayerInfo.NickName;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID = GameGloble.PlayerInfo.FaceID;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel = GameGloble.PlayerInfo.Level;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerExp = GameGloble.PlayerInfo.Exp;
			// LevelExps is indexed from 0 by level, so level 1 reads index 0 and the level must be
			// at least 1.
			UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp = DataConst.LevelExps[GameGloble.PlayerInfo.Level - 1];
			UIPlayerGlobal.TheHallPersonalInfo.TotalKill = GameGloble.PlayerInfo.AllKiller;
			UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill = GameGloble.PlayerInfo.AllAssist;
			UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier = GameGloble.PlayerInfo.AllKillMonster;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity5v5 = GameGloble.PlayerInfo.FightingScore5v5;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity3v3 = GameGloble.PlayerInfo.FightingScore3v3;
			UIPlayerGlobal.TheHallPersonalInfo.MVPScore5v5 = GameGloble.PlayerInfo.MVPScore5v5;
			UIPlayerGlobal.TheHallPersonalInfo.MVPScore3v3 = GameGloble.PlayerInfo.MVPScore3v3;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerAchievementScore = GameGloble.PlayerInfo.AchivementScore;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerGold = GameGloble.PlayerInfo.Gold;
			UIPlayerGlobal.TheHallPersonalInfo.PlayerCash = GameGloble.PlayerInfo.Cash;
			// The four lottery prices are taken in order: wooden box, silver box for game coin,
			// silver box for virtual coin, gold box.
			UICache.LotteryCache.WoodenBoxPrice = GameGloble.PlayerInfo.LotteryNeedMoneys[0];
			UICache.LotteryCache.SilverBoxGameCoinPrice = GameGloble.PlayerInfo.LotteryNeedMoneys[1];
			UICache.LotteryCache.SilverBoxVirtualCoinPrice = GameGloble.PlayerInfo.LotteryNeedMoneys[2];
			UICache.LotteryCache.GoldBoxPrice = GameGloble.PlayerInfo.LotteryNeedMoneys[3];
			UICache.LotteryCache.HandleServerBoxOpen();
			UICache.LotteryCache.HandleServerBoxFreeCount();
			UICache.LotteryCache.HandleServerMonthCard();
			UIPlayerGlobal.MainPlayerState = PlayerState.Leisure;
			UICache.LoginCache.NeedCreatePlayer = false;
			UICache.LoginCache.HavePlayer = true;
			// As in HandleLoginVerify, moving on from the login screen waits while the bind screen
			// is showing.
			if(!AskingToBindPhone){
				UICache.BindPhoneCache.DoNotBind();
			}
		}
		
		/// <summary>
		/// 竞赛(联赛)资料, 登录后随玩家资料发: [int 总场][int 总胜][ushort 近50场][ushort 近50胜][byte 段位][byte 小段][sbyte 荣誉]
		/// [byte 验证中][byte 验证场][byte 验证胜][byte 晋级中][byte 晋级场][byte 晋级胜][10 x byte 晋级赛结果], DPlayerInfo 的字段顺序
		/// </summary>
		void HandleLeagueInfos(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			// Offsets follow the layout above: two ints, two ushorts, one byte each from 16 to 24,
			// then one byte per promotion result from 25.
			info.LeagueTotalCount = netMessage.GetInt32(4);
			info.LeagueTotalWin = netMessage.GetInt32(8);
			info.LeagueLastCount = (ushort)netMessage.GetInt16(12);
			info.LeagueLastWin = (ushort)netMessage.GetInt16(14);
			info.LeagueLevel = netMessage.GetInt8(16);
			info.LeagueSubLevel = netMessage.GetInt8(17);
			// Honor is signed, so the byte is cast to sbyte: 255 reads as -1.
			info.LeagueHonor = (sbyte)netMessage.GetInt8(18);
			info.VerifyFlag = netMessage.GetInt8(19) != 0;
			info.VerifyTotal = netMessage.GetInt8(20);
			info.VerifyWin = netMessage.GetInt8(21);
			info.LevelUpFlag = netMessage.GetInt8(22) != 0;
			info.LevelUpTotal = netMessage.GetInt8(23);
			info.LevelUpWin = netMessage.GetInt8(24);
			for(int i = 0; i < DataConst.MaxPromotedGames; i++){
				info.PromotedGames[i] = netMessage.GetInt8(25 + i);
			}
			UIService.LeagueInfos();
		}
		
		/// <summary>
		/// 游戏时间同步: [uint 服务器游戏时间(毫秒)][uint 同步密钥]
		/// </summary>
		void HandleSyncTime(){
			uint serverTick = (uint)netMessage.GetInt32(4);
			uint syncKey = (uint)netMessage.GetInt32(8);
			// The server tick, local time and key are stored together under the lock, each
			// combined with the key by XOR.
			lock(SyncTimeLocker){
				lastSyncKey = syncKey;
				lastSyncBeginTick = serverTick ^ (syncKey ^ 0x2f);
				lastSyncBeginTime = (uint)(Time.time * 1000) ^ syncKey;
				AlreadySync = true;
			}
			// GameTime only moves forward; an older server time does not set it back.
			if(GameGloble.GameTime < serverTick){
				GameGloble.GameTime = serverTick;
			}
			// Round-trip time is measured only for a reply to this client's own request. An
			// unrequested sync leaves pingGameValue unchanged.
			if(syncRequested){
				pingGameValue = (int)((Time.time - syncRequestTime) * 1000);
				syncRequested = false;
			}
		}
		
		/// <summary>
		/// 开始游戏消息在断线重连中: 与角色数据(HandleActorData的receivedActorData/receivedStartGame)配对后重新开始。
		/// 返回true表示已处理(不再走HandleCopyStartGame)。
		/// </summary>
		bool StartGameOnReconnect(){
			// There are three cases. During a reconnect the message is only noted. If actor data
			// has already arrived, the game restarts and resource-ready is sent. Otherwise false
			// lets the normal start run.
			if(connectAgain){
				receivedStartGame = true;
				return true;
			}
			if(receivedActorData){
				receivedActorData = false;
				GameGloble.StartGameAgain();
				SendBasePacket(MessageID.RetLoadResourceOK);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 房间资料(进入房间): [byte 地图][byte 人数][byte 规则(7观战)][byte 我的座位(1起,0裁判)]
		/// 然后每个座位: [byte 标志(1激活,2电脑,高4位状态)][Delphi UTF8名字18][byte 英雄][byte 皮肤][byte 技能1][byte 技能2]
		/// </summary>
		void HandleRoomData(){
			int offset = 4;
			// The first four bytes are map, player count, rule and own seat. Rule 7 or seat 0 sets
			// JudgMode, rule 7 also sets IsCompetition, and seat 0 gives MyHeroPosition -1.
			UIGlobal.MapID = netMessage.GetInt8(offset++);
			UIRoomGlobal.roomPlayerNum = netMessage.GetInt8(offset++);
			byte ruleType = netMessage.GetInt8(offset++);
			int mySeat = netMessage.GetInt8(offset++);
			GameGloble.JudgMode = ruleType == 7 || mySeat == 0;
			UIRoomGlobal.MyHeroPosition = mySeat - 1;
			GameGloble.RoomSeatID = mySeat;
			UIRoomGlobal.IsCompetition = ruleType == 7;
			
			// Each seat is 24 bytes: flags, a 19-byte name field (a length byte plus 18), hero,
			// skin and two skills. Ten seats therefore span offsets 8 to 247.
			for(int i = 0; i < maxConnectCount; ++i){
				byte flags = netMessage.GetInt8(offset++);
				UIRoomGlobal.roomPlayers[i].Active = (flags & 1) > 0;
				UIRoomGlobal.roomPlayers[i].IsAI = (flags & 2) > 0;
				// The high four bits of the flag byte hold the seat state: flags 0x21 mean active,
				// not AI, state 2.
				UIRoomGlobal.roomPlayers[i].State = (byte)(flags >> 4);
				UIRoomGlobal.roomPlayers[i].Name = netMessage.GetDelphiStringByUTF8(offset);
				offset += 19;
				UIRoomGlobal.roomPlayers[i].HeroID = netMessage.GetInt8(offset++);
				UIRoomGlobal.roomPlayers[i].SkinID = netMessage.GetInt8(offset++);
				UIRoomGlobal.roomPlayers[i].Skill1 = netMessage.GetInt8(offset++);
				UIRoomGlobal.roomPlayers[i].Skill2 = netMessage.GetInt8(offset++);
			}
			
			// 房主(或裁判)开始游戏; 其他玩家准备/取消准备 (同 HandlePlayerReady / HandlePlayerCancelReady)
			if(mySeat == 0 || UIRoomGlobal.roomPlayers[mySeat - 1].State == 2){
				UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(105);
				UIRoomGlobal.RoomButtonType = 0;
			}else if(UIRoomGlobal.roomPlayers[mySeat - 1].State == 1){
				UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(UIService.GAME_STRING_INDEX.ROOM_READY_GAME);
				UIRoomGlobal.RoomButtonType = 2;
			}else{
				UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(UIService.GAME_STRING_INDEX.ROOM_UNREADY_GAME);
				UIRoomGlobal.RoomButtonType = 1;
			}
			UIRoomGlobal.roomMapinfo.mapName = MapList.GetMapName(UIGlobal.MapID);
			UIRoomGlobal.roomMapinfo.mapType = UIService.GetGameModeTxt(0, UIGlobal.MapID);
			// A judge has no seat, so summoner skills are set only for a seated player.
			if(UIRoomGlobal.MyHeroPosition >= 0){
				UIService.SelectRoomSummonSkills(UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].Skill1,
					UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].Skill2);
			}
			// The player state becomes Room and the UI is unlocked before the room screen opens or
			// refreshes.
			UIPlayerGlobal.MainPlayerState = PlayerState.Room;
			UIGlobal.UIEnable = true;
			// An already open room screen is refreshed; otherwise the room screen is loaded.
			if(GameGloble.gameState == GameState.GAME_ROOM){
				UIRoomGlobal.GameRefreshRoomPlayersInfo();
			}else{
				UIService.LoadRoom();
			}
		}
		
		/// <summary>
		/// 观战开始延时: [ushort 延时秒数]
		/// </summary>
		void HandleViewBeginDelay(){
			if(GameGloble.myView != null){
				GameGloble.myView.BeginDelay = (ushort)netMessage.GetInt16(4);
			}
		}
		
		/// <summary>
		/// 观战数据段: [uint 段的游戏时间(毫秒)] 然后是若干完整的游戏包
		/// </summary>
		void HandleViewSegment(){
			// viewStarted is set on the first segment even when no view object exists to take it.
			viewStarted = true;
			if(GameGloble.myView != null){
				uint segmentTime = (uint)netMessage.GetInt32(4);
				// Everything after the 4-byte segment time is passed on: a 108-byte message gives
				// 100 bytes of packets.
				GameGloble.myView.AddSegment(segmentTime, netMessage.GetBytes(8, netMessage.msgSize() - 8));
			}
		}
		
		/// <summary>
		/// 观战的战斗结束
		/// </summary>
		void HandleViewEnd(){
			if(GameGloble.myView != null){
				GameGloble.myView.ModeSet(ClientViewClasses.ViewControlMode.End);
			}
		}
		#endregion
		
		#region 大厅背包 (GameGloble.PlayerInfo.BagItems -> UICache.HallConsumBagCache)
		/// <summary>读一个背包物品: [uint MakeID][ushort ItemID][byte Count]</summary>
		DBagItem ReadBagItem(ref int Offset){
			// Each item is 7 bytes. Offset is advanced past it so that calls can be chained.
			DBagItem item = new DBagItem();
			item.MakeID = (uint)netMessage.GetInt32(Offset);
			item.ItemID = (ushort)netMessage.GetInt16(Offset + 4);
			item.Count = netMessage.GetInt8(Offset + 6);
			Offset += 7;
			return item;
		}
		
		/// <summary>
		/// Reads element Index at Offset and must advance Offset past what it read.
		/// </summary>
		delegate void ItemReader(int Index, ref int Offset);
		
		/// <summary>读列表: [byte 数量] 然后每个元素(最多Max个), 返回读到的个数</summary>
		byte ReadList(int Max, ItemReader Read){
			// Lists start with a count byte at 4 and items at 5. At most Max items are read and
			// the number read is returned, so a count of 40 with Max 30 returns 30 and the rest
			// are skipped.
			int count = netMessage.GetInt8(4);
			int offset = 5;
			byte i = 0;
			for(; i < count && i < Max; i++){
				Read(i, ref offset);
			}
			return i;
		}
		
		DPlayerInfo PrepareBag(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			// The bag array is created on first use with DataConst.BagItemSpace slots;
			// BagItemCount tracks how many of them are filled.
			if(info.BagItems == null){
				info.BagItems = new DBagItem[DataConst.BagItemSpace];
			}
			return info;
		}
		
		/// <summary>
		/// 背包物品列表: [byte 数量] 然后每个 [uint MakeID][ushort ItemID][byte Count]
		/// </summary>
		void HandleBagItems(){
			DPlayerInfo info = PrepareBag();
			// BagItemCount becomes the number read, so entries past it from an earlier list are
			// ignored.
			info.BagItemCount = ReadList(info.BagItems.Length, (int i, ref int offset) => info.BagItems[i] = ReadBagItem(ref offset));
			UICache.HallConsumBagCache.HandleServerBagConsums();
		}
		
		/// <summary>
		/// New items always go into the slot at BagItemCount, and the cache is told that index.
		/// </summary>
		void AddBagItem(DBagItem Item){
			DPlayerInfo info = PrepareBag();
			// When the bag is full, the new item is dropped and the cache is not told.
			if(info.BagItemCount >= info.BagItems.Length){
				return;
			}
			int index = info.BagItemCount;
			info.BagItems[index] = Item;
			info.BagItemCount++;
			UICache.HallConsumBagCache.HandleServerAddConsum(index);
		}
		
		/// <summary>
		/// 背包增加物品: [uint MakeID][ushort ItemID][byte Count]
		/// </summary>
		void HandleBagItemAdd(){
			int offset = 4;
			AddBagItem(ReadBagItem(ref offset));
		}
		
		/// <summary>
		/// 背包增加多个物品: [byte 数量] 然后每个 [uint MakeID][ushort ItemID][byte Count]
		/// </summary>
		void HandleBagItemAddMulti(){
			// Items are appended one at a time, so the cache hears of each index. Items beyond the
			// bag's room are still read but are dropped.
			ReadList(byte.MaxValue, (int i, ref int offset) => AddBagItem(ReadBagItem(ref offset)));
		}
		
		/// <summary>
		/// 背包减少物品: [byte 背包位置][byte 减少数量] (减到0时物品移出, 后面的前移)
		/// </summary>
		void HandleBagItemDec(){
			int index = netMessage.GetInt8(4);
			int count = netMessage.GetInt8(5);
			DPlayerInfo info = GameGloble.PlayerInfo;
			// An index at or past BagItemCount is ignored here but is still passed to the cache.
			if(info.BagItems != null && index < info.BagItemCount){
				// A decrease below the held count subtracts. An equal or larger one removes the
				// item and shifts later items down: A(5), B(2), C(1) with index 0 and count 5
				// leaves B, C and a count of 2.
				if(count < info.BagItems[index].Count){
					info.BagItems[index].Count = (byte)(info.BagItems[index].Count - count);
				}else{
					for(int i = index; i < info.BagItemCount - 1; i++){
						info.BagItems[i] = info.BagItems[i + 1];
					}
					info.BagItemCount--;
				}
			}
			UICache.HallConsumBagCache.HandleServerDecConsum(index, count);
		}
		
		/// <summary>
		/// 背包物品数量: [byte 背包位置][byte 新数量]
		/// </summary>
		void HandleBagItemUpdate(){
			int index = netMessage.GetInt8(4);
			int count = netMessage.GetInt8(5);
			DPlayerInfo info = GameGloble.PlayerInfo;
			if(info.BagItems != null && index < info.BagItemCount){
				info.BagItems[index].Count = (byte)count;
			}
			UICache.HallConsumBagCache.HandleServerUpdateConsumCount(index, count);
		}
		#endregion
		
		#region 大厅魔法石 (GameGloble.PlayerInfo -> UICache.MagicStoneCache)
		/// <summary>
		/// 魔法石背包: [byte 数量] 然后每个 [byte StoneID][byte Count]
		/// </summary>
		void HandleMagicStoneBag(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			if(info.MagicStoneBag == null){
				// The stone bag array is created on first use. Each entry is 2 bytes: stone ID,
				// then count.
				info.MagicStoneBag = new DMagicStoneItem[DataConst.MaxMagicStoneCount];
			}
			info.MagicStoneCount = ReadList(info.MagicStoneBag.Length, (int i, ref int offset) => {
				info.MagicStoneBag[i].StoneID = netMessage.GetInt8(offset++);
				info.MagicStoneBag[i].Count = netMessage.GetInt8(offset++);
			});
			UICache.MagicStoneCache.HandleServerBagStones();
		}
		
		void PrepareMagicSlate(int Index){
			DPlayerInfo info = GameGloble.PlayerInfo;
			if(info.MagicSlates == null){
				info.MagicSlates = new DMagicSlate[DataConst.MaxMagicSlateCount];
			}
			// Both the slate array and each page's 18-byte stone array are created on first use,
			// so code that writes a page calls this first.
			if(info.MagicSlates[Index].Stone == null){
				info.MagicSlates[Index].Stone = new byte[MagicSlateStoneCount];
			}
		}
		
		/// <summary>公式页的镶嵌位数</summary>
		const int MagicSlateStoneCount = 18;
		
		/// <summary>
		/// 魔法石公式页: [byte 页数][byte 选中页] 然后每页 [Delphi UTF8 名字18][18 x byte StoneID]
		/// </summary>
		void HandleMagicSlates(){
			DPlayerInfo info = GameGloble.PlayerInfo;
			int count = netMessage.GetInt8(4);
			info.MagicSlateSeleted = netMessage.GetInt8(5);
			// Pages start at offset 6 and take 37 bytes each (19 for the name field, 18 for
			// stones), so page 1 begins at 43. MagicSlateCount counts only the pages stored.
			int offset = 6;
			info.MagicSlateCount = 0;
			for(int i = 0; i < count && i < DataConst.MaxMagicSlateCount; i++){
				PrepareMagicSlate(i);
				info.MagicSlates[i].Label = netMessage.GetDelphiStringByUTF8(offset);
				offset += 19;
				for(int j = 0; j < MagicSlateStoneCount; j++){
					info.MagicSlates[i].Stone[j] = netMessage.GetInt8(offset++);
				}
				info.MagicSlateCount++;
			}
			UICache.MagicStoneCache.HandleServerMagicStonesPage();
		}
		
		/// <summary>
		/// 合成结果: [byte 新魔法石ID]
		/// </summary>
		void HandleMagicStoneCompose(){
			UICache.MagicStoneCache.HandleServerSmeltStones(netMessage.GetInt8(4));
		}
		
		/// <summary>
		/// 获得魔法石: [byte StoneID][byte Count]
		/// </summary>
		void HandleMagicStoneAdd(){
			UICache.MagicStoneCache.HandleServerGetStones(netMessage.GetInt8(4), netMessage.GetInt8(5));
		}
		
		/// <summary>
		/// 公式页保存: [byte 页][18 x byte StoneID]
		/// </summary>
		void HandleMagicSlateSet(){
			byte page = netMessage.GetInt8(4);
			if(page < DataConst.MaxMagicSlateCount){
				PrepareMagicSlate(page);
				// The loop also stops at the end of the message, so a short message fills only the
				// stones it carries and leaves the rest as they were.
				for(int j = 0; j < MagicSlateStoneCount && 5 + j < netMessage.msgSize(); j++){
					GameGloble.PlayerInfo.MagicSlates[page].Stone[j] = netMessage.GetInt8(5 + j);
				}
			}
			UICache.MagicStoneCache.HandleServerSavePage(page);
		}
		
		/// <summary>
		/// 选中公式页: [byte 页]
		/// </summary>
		void HandleMagicSlateSelected(){
			byte page = netMessage.GetInt8(4);
			GameGloble.PlayerInfo.MagicSlateSeleted = page;
			UICache.MagicStoneCache.HandleServerSelectedPage(page);
		}
		
		/// <summary>
		/// 新公式页: [byte 页数]
		/// </summary>
		void HandleMagicSlateAdd(){
			byte pageCount = netMessage.GetInt8(4);
			// The count is 1-based: a count of 3 prepares page index 2. An out-of-range count
			// stores nothing but is still passed to the cache.
			if(pageCount > 0 && pageCount <= DataConst.MaxMagicSlateCount){
				PrepareMagicSlate(pageCount - 1);
				GameGloble.PlayerInfo.MagicSlateCount = pageCount;
			}
			UICache.MagicStoneCache.HandleServerCreateNewPage(pageCount);
		}
		
		/// <summary>
		/// 公式页名字: [byte 页][Delphi UTF8 名字18]
		/// </summary>
		void HandleMagicSlateLabel(){
			byte page = netMessage.GetInt8(4);
			string caption = netMessage.GetDelphiStringByUTF8(5);
			// Pages at or past DataConst.MaxMagicSlateCount are not stored, but the cache still
			// receives them.
			if(page < DataConst.MaxMagicSlateCount){
				PrepareMagicSlate(page);
				GameGloble.PlayerInfo.MagicSlates[page].Label = caption;
			}
			UICache.MagicStoneCache.HandleServerSetPageCaption(page, caption);
		}
		#endregion
		
		#region 大厅抽奖/礼包/手机绑定
		/// <summary>
		/// 抽奖得到一个物品: [ushort ItemID]
		/// </summary>
		void HandleLotteryAward(){
			UICache.LotteryCache.HandleServerPrizes((ushort)netMessage.GetInt16(4));
			// The single prize is wrapped in a one-item array for the lottery event.
			UILotteryEvent.OnPrizes(new ushort[] { (ushort)netMessage.GetInt16(4) });
		}
		
		/// <summary>
		/// 抽奖得到多个物品: [byte 数量][n x ushort ItemID]
		/// </summary>
		void HandleLotteryAwards(){
			int count = netMessage.GetInt8(4);
			// Prize IDs are 2 bytes each from offset 5.
			ushort[] ids = new ushort[count];
			for(int i = 0; i < count; i++){
				ids[i] = (ushort)netMessage.GetInt16(5 + i * 2);
			}
			UICache.LotteryCache.HandleServerPrizes(ids);
			UILotteryEvent.OnPrizes(ids);
		}
		
		/// <summary>
		/// 木箱免费次数: [byte 次数][ushort 下次免费的秒数]
		/// </summary>
		void HandleLotteryCount(){
			// Both the free count and the seconds until the next free box are stored in PlayerInfo
			// before the cache redraws.
			GameGloble.PlayerInfo.LotteryWoodCount = netMessage.GetInt8(4);
			GameGloble.PlayerInfo.LotteryWoodSecond = (ushort)netMessage.GetInt16(5);
			UICache.LotteryCache.HandleServerBoxFreeCount();
		}
		
		/// <summary>
		/// 礼包序列号结果: [byte 0不存在/1已使用/2存在]
		/// </summary>
		void HandleUseGiftCode(){
			byte flag = netMessage.GetInt8(4);
			// Flag 2 means the code exists and causes no error; only other flags reach the error
			// handler.
			if(flag != 2){
				UICache.DayAwardCache.HandleServerGiftSerialNumberError(flag);
			}
		}
		
		/// <summary>绑定手机结果: [byte flag 10..14]</summary>
		void HandleBindPhoneResult(){
			UICache.BindPhoneCache.HandleServerBindPhone(netMessage.GetInt8(4));
		}
		
		/// <summary>用绑定手机改密码结果: [byte flag 0x13..0x18][Delphi 手机号TelLen][Delphi 账号20]</summary>
		void HandleBindPhoneChangePasswordResult(){
			byte flag = netMessage.GetInt8(4);
			string phone = netMessage.GetDelphiString(5);
			// The account field starts after the phone field and its length byte, at 5 + TelLen +
			// 1.
			string user = netMessage.GetDelphiString(5 + DataConst.TelLen + 1);
			UICache.BindPhoneCache.HandleServerChangePasswordUseBindPhone(flag, phone, user);
		}
		
		/// <summary>解除绑定结果: [byte flag 15..18]</summary>
		void HandleDeleteBindPhoneResult(){
			UICache.BindPhoneCache.HandleServerDeletePhone(netMessage.GetInt8(4));
		}
		
		/// <summary>验证码剩余次数: [byte 次数]</summary>
		void HandleVerifyCodeCountResult(){
			UICache.BindPhoneCache.HandleServerVerifyCodeCount(netMessage.GetInt8(4));
		}
		#endregion
		
		#region 发送
		public void SendPlayerBuyItem(ushort ItemID, byte Count, bool IsCash){
			PktBuyItem pkt = new PktBuyItem();
			// The size is the marshalled struct size, and the message type chooses cash or gold
			// payment.
			pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
			pkt.pktType = IsCash ? MsgType.MSG_HALL_CLIENT_ITEM_CASH_BUY : MsgType.MSG_HALL_CLIENT_ITEM_GOLD_BUY;
			pkt.ItemID = ItemID;
			pkt.Count = Count;
			tcpClient.Send(MyCommon.StructToBytesArray(pkt));
		}
		
		public void SendPlayerUseItem(uint MakeID){
			SendUIntPacket(MsgType.MSG_HALL_CLIENT_ITEM_USE, MakeID);
		}
		
		public void SendPlayerSellItem(uint MakeID, byte Count){
			PktDWordByte pkt = new PktDWordByte();
			pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
			pkt.pktType = MsgType.MSG_HALL_CLIENT_ITEM_SELL;
			pkt.DWord = MakeID;
			pkt.Byte = Count;
			tcpClient.Send(MyCommon.StructToBytesArray(pkt));
		}
		
		public void SendPlayerUseGiftCode(string SerialNumber){
			SendStringPacket(MsgType.MSG_HALL_CLIENT_USE_GIFT_CODE, SerialNumber, 20);
		}
		
		public void SendDoLottery(byte LotteryType){
			SendBytePacket(MsgType.MSG_HALL_CLIENT_DO_LOTTERY, LotteryType);
		}
		
		public void SendEnterWatching(string PlayerName){
			SendPlayerNameMessage(PlayerName, MsgType.MSG_HALL_CLIENT_ENTER_WATCHING);
		}
		
		public void SendUseTitle(byte TitleID){
			SendBytePacket(MsgType.MSG_HALL_CLIENT_USE_TITLE, TitleID);
		}
		
		public void SendPlayerComposeMagicStone(byte[] StoneIDs){
			// The length is the stone count plus 5 (4 header bytes and the count byte), so 3
			// stones give an 8-byte packet.
			PacketBuffer pb = new PacketBuffer(StoneIDs.Length + 5);
			pb.AddBytes(BitConverter.GetBytes((ushort)(StoneIDs.Length + 5)));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_HALL_CLIENT_MAGIC_STONE_COMPOSE));
			pb.AddByte((byte)StoneIDs.Length);
			pb.AddBytes(StoneIDs);
			tcpClient.Send(pb);
		}
		
		public void SendPlayerSetMagicSlate(byte PageIndex, byte[] Stones){
			// The length is the stone count plus 5: 4 header bytes and the page byte.
			PacketBuffer pb = new PacketBuffer(Stones.Length + 5);
			pb.AddBytes(BitConverter.GetBytes((ushort)(Stones.Length + 5)));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_SET));
			pb.AddByte(PageIndex);
			pb.AddBytes(Stones);
			tcpClient.Send(pb);
		}
		
		public void SendPlayerSelectMagicSlate(byte PageIndex){
			SendBytePacket(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_SELECT, PageIndex);
		}
		
		public void SendPlayerAddMagicSlate(){
			SendBasePacket(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_ADD);
		}
		
		public void SendPlayerMagicSlateLabel(byte PageIndex, string Caption){
			// 24 bytes: 4 header bytes, the page byte and the 19-byte name field.
			PacketBuffer pb = new PacketBuffer(24);
			pb.AddBytes(BitConverter.GetBytes((ushort)24));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_LABEL));
			pb.AddByte(PageIndex);
			pb.AddDelphiStringByUTF8(Caption, 18);
			tcpClient.Send(pb);
		}
		
		/// <summary>
		/// 举报: [类型][UTF8我的名字18][UTF8对方名字18][等级][int金钱][杀][死][助攻][ushort杀怪][6 x ushort装备]
		/// </summary>
		public void SendReportInfo(byte Type, string MyName, string TargetName, byte Level, int Gold,
			byte KillNum, byte DeadNum, byte AssistNum, ushort KillMonster,
			ushort Equip1, ushort Equip2, ushort Equip3, ushort Equip4, ushort Equip5, ushort Equip6){
			// The length field is 65: 4 header bytes, type, two 19-byte name fields, level, 4-byte
			// gold, three count bytes, 2-byte monster kills and six 2-byte items. The buffer
			// itself is sized 72.
			PacketBuffer pb = new PacketBuffer(72);
			pb.AddBytes(BitConverter.GetBytes((ushort)65));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_HALL_CLIENT_REPORT_INFO));
			pb.AddByte(Type);
			pb.AddDelphiStringByUTF8(MyName, 18);
			pb.AddDelphiStringByUTF8(TargetName, 18);
			pb.AddByte(Level);
			pb.AddBytes(BitConverter.GetBytes(Gold));
			pb.AddByte(KillNum);
			pb.AddByte(DeadNum);
			pb.AddByte(AssistNum);
			pb.AddBytes(BitConverter.GetBytes(KillMonster));
			pb.AddBytes(BitConverter.GetBytes(Equip1));
			pb.AddBytes(BitConverter.GetBytes(Equip2));
			pb.AddBytes(BitConverter.GetBytes(Equip3));
			pb.AddBytes(BitConverter.GetBytes(Equip4));
			pb.AddBytes(BitConverter.GetBytes(Equip5));
			pb.AddBytes(BitConverter.GetBytes(Equip6));
			tcpClient.Send(pb);
		}
		
		/// <summary>
		/// 第三方注册(package = HD + Platform + Channel + ClientToken + At), 与SendLoginThird相同格式
		/// </summary>
		public void SendRegistThird(string At, string ClientToken){
			PacketBuffer packet = new PacketBuffer(600);
			// The length is first written as 0, then patched into bytes 0 and 1 once the token and
			// the variable-length At have been added.
			packet.AddBytes(BitConverter.GetBytes((ushort)0));
			packet.AddBytes(BitConverter.GetBytes((ushort)GateServerProtocol.RegistThird));
			packet.AddByte(SDKManager.GetPlatform());
			packet.AddByte(SDKManager.GetChannel());
			packet.AddDelphiStringByUTF8(ClientToken, DataConst.ClientTokenLen);
			byte[] bytearr = Encoding.UTF8.GetBytes(At ?? string.Empty);
			// At is sent as a ushort byte length followed by its UTF-8 bytes; null is sent as an
			// empty string.
			packet.AddBytes(BitConverter.GetBytes((ushort)bytearr.Length));
			packet.AddBytes(bytearr, bytearr.Length);
			byte[] len = BitConverter.GetBytes((ushort)packet.Length);
			packet.mBuffer[0] = len[0];
			packet.mBuffer[1] = len[1];
			tcpClient.Send(packet);
		}
		
		/// <summary>
		/// 手机绑定类消息: [Delphi账号20][Delphi手机号TelLen][Delphi国家码TelCountryCodeLen][Delphi验证码TelVerifyCodeLen][平台]
		/// </summary>
		void SendPhonePacket(ushort MsgID, string Phone, string CountryCode, string VerifyCode, string User, byte Platform){
			PacketBuffer pb = new PacketBuffer(64);
			// The length is written as 0 first and replaced by the real length in the first two
			// bytes after all fields are added.
			pb.AddBytes(BitConverter.GetBytes((ushort)0));
			pb.AddBytes(BitConverter.GetBytes(MsgID));
			pb.AddDelphiString(User, 20);
			pb.AddDelphiString(Phone, DataConst.TelLen);
			pb.AddDelphiString(CountryCode, DataConst.TelCountryCodeLen);
			pb.AddDelphiString(VerifyCode, DataConst.TelVerifyCodeLen);
			pb.AddByte(Platform);
			byte[] len = BitConverter.GetBytes((ushort)pb.Length);
			pb.mBuffer[0] = len[0];
			pb.mBuffer[1] = len[1];
			tcpClient.Send(pb);
		}
		
		public void SendBindPhone(string Phone, string CountryCode, string VerifyCode, string User, byte Platform){
			SendPhonePacket(MsgType.MSG_USER_BIND_TEL, Phone, CountryCode, VerifyCode, User, Platform);
		}
		
		public void SendDeleteBindPhone(string Phone, string CountryCode, string VerifyCode, string User, byte Platform){
			SendPhonePacket(MsgType.MSG_USER_DELETE_BIND_TEL, Phone, CountryCode, VerifyCode, User, Platform);
		}
		
		/// <summary>
		/// 用绑定手机改密码: [Delphi手机号TelLen][Delphi国家码][Delphi验证码][MD5新密码16][平台], 包体DoMyEncrypt
		/// </summary>
		public void SendBindPhoneChagePassword(string Phone, string CountryCode, string VerifyCode, string NewPassword, byte Platform){
			// Until a handshake has set CryptIsOk, the request is dropped without any notice.
			if(UILoginGlobal.CryptIsOk == false) return;
			PacketBuffer pb = new PacketBuffer(64);
			pb.AddBytes(BitConverter.GetBytes((ushort)0));
			pb.AddBytes(BitConverter.GetBytes(MsgType.MSG_USER_BIND_TEL_CHANGE_PSW));
			pb.AddDelphiString(Phone, DataConst.TelLen);
			pb.AddDelphiString(CountryCode, DataConst.TelCountryCodeLen);
			pb.AddDelphiString(VerifyCode, DataConst.TelVerifyCodeLen);
			pb.AddMD5String(NewPassword);
			pb.AddByte(Platform);
			// The length is filled in before DoMyEncrypt runs with the key from the handshake.
			byte[] len = BitConverter.GetBytes((ushort)pb.Length);
			pb.mBuffer[0] = len[0];
			pb.mBuffer[1] = len[1];
			pb.DoMyEncrypt(EncryptKey);
			tcpClient.Send(pb);
		}
		
		/// <summary>
		/// 验证码次数类消息: [Delphi账号20][Delphi手机号TelLen]
		/// </summary>
		void SendVerifyCodeCountPacket(ushort MsgID, string User, string Phone){
			PacketBuffer pb = new PacketBuffer(64);
			// The fixed length is 4 header bytes, 21 for the 20-character account field and TelLen
			// + 1 for the phone field.
			pb.AddBytes(BitConverter.GetBytes((ushort)(4 + 21 + DataConst.TelLen + 1)));
			pb.AddBytes(BitConverter.GetBytes(MsgID));
			pb.AddDelphiString(User, 20);
			pb.AddDelphiString(Phone, DataConst.TelLen);
			tcpClient.Send(pb);
		}
		
		public void SendCheckVerifyCodeCount(string User, string Phone){
			SendVerifyCodeCountPacket(MsgType.MSG_USER_CHECK_VERIFY_CODE_COUNT, User, Phone);
		}
		
		public void SendUpdateVerifyCodeCount(string User, string Phone){
			SendVerifyCodeCountPacket(MsgType.MSG_UPDATE_CHECK_VERIFY_CODE_COUNT, User, Phone);
		}
		#endregion
	}
}
