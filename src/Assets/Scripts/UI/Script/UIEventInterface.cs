/*
 * Turns UI actions into calls on the network layer, the UI service, audio, the camera and the
 * fight logic, through one static class whose only state of its own is a single timestamp. Most
 * handlers either send one packet built from their arguments, or read a lookup table and copy its
 * rows into a global UI list before telling the UI to refresh. Several handlers share gates.
 * UIGlobal.UIEnable blocks a repeat of login, register, guild creation, actor creation and room
 * creation, and per-feature cooldown timers in UIGlobal drop repeated queries. Hall screens load
 * through the local message loop when one exists and load directly otherwise. The skill press and
 * release handlers work as a pair, because the release reads the flags and aim point that the
 * press sets.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;
using Game;
using System;
using System.Security.Cryptography;
using System.Text;
using GameEngine;

namespace GameUI
{
    public static class UIEvent
    {



        /// <summary>
        /// Time.time of the last progress packet sent by OnLoadProgress. It starts at 0, so the
        /// first call during loading sends once Time.time has reached 1 second.
        /// </summary>
        static float LastSendTime = 0f;

        /// <summary>
        /// Ends the capsTest recording when a test object exists; with none it does nothing.
        /// </summary>
        public static void OnUILoadFinish()
        {
            if (GameGloble.capsTest != null)
            {
                GameGloble.capsTest.EndRecord();
            }
        }



        public static void ShowMessageBar()
        {
            UIService.ShowLocalMessage();
        }
        /// <summary>
        /// Passes the message type, text and callback through unchanged, so the callback receives
        /// whatever bool the message bar reports.
        /// </summary>
        public static void OnShowMessageBar(theMessageType msgType, string info, OnBoolEvent operation)
        {
            UIService.ShowLocalMessage(msgType, info, operation);

        }


        /// <summary>
        /// Forwards the title, notice text and string callback to the local input window.
        /// </summary>
        public static void OnShowInputWindow(string TitleInfo, string Notice, OnStringEvent operation)
        {
            UIService.ShowLocalInputWindow(TitleInfo, Notice, operation);
        }

        /// <summary>
        /// Hands both lists to the get-items window as they are; this method neither copies nor
        /// checks them.
        /// </summary>
        public static void OnGetItemsInfo(List<GetItemType> items, List<GetItemBtnType> btns)
        {
            UIService.ShowGetItemsWindow(items, btns);
        }

        public static void UpdateFinish()
        {
            Debug.Log("UpdateFinish");
        }
        /// <summary>
        /// Reconnect true asks the network to reconnect. False disconnects with a single false
        /// argument and passes no logout flag, unlike the two-argument overload below.
        /// </summary>
        public static void OnCloseNet(bool Reconnect)
        {
            if (Reconnect)
            {
                GameGloble.myNetwork.ReconnectServer();

            }
            else
            {
                GameGloble.myNetwork.Disconnect(false);
            }
        }

        /// <summary>
        /// Same choice as the one-argument overload, but the logout flag reaches Disconnect on the
        /// non-reconnect path; when Reconnect is true, logout has no effect.
        /// </summary>
        public static void OnCloseNet(bool Reconnect,bool logout)
        {
            if (Reconnect == true)
            {
                GameGloble.myNetwork.ReconnectServer();

            }
            else
            {
                GameGloble.myNetwork.Disconnect(false,logout);
            }
        }

        /// <summary>
        /// Reuses the GUIID and GUIPWD values stored by the last OnLogin or OnRegist call, passing
        /// them as user and password.
        /// </summary>
        public static void OnFastLogin()
        {
            OnLogin(UILoginGlobal.GUIID, UILoginGlobal.GUIPWD);
        }

        /// <summary>
        /// Changes nothing when SelectServerGroup returns false. On success it records the group's
        /// ID and name, and takes host, port and MNA URL from the group.
        /// </summary>
        public static void OnChooseServer(int ServerID)
        {
            if (PingServer.SelectServerGroup(ServerID))
            {
                UILoginGlobal.MyServerID = ServerID;
                UILoginGlobal.MyServerName = PingServer.NowServerGroup.Name;
                // Before any speed test, the first server in the group's list becomes the default
                // host and port; the list must have at least one entry.
                MyConfig.Info.ServerHost = PingServer.NowServerGroup.ServerList[0].ServerIP;
                MyConfig.Info.ServerPort = PingServer.NowServerGroup.ServerList[0].ServerPort;
				MyConfig.Info.MnaHost = PingServer.NowServerGroup.MNA_URL;
                // Only a group with two or more servers starts FindFastSever, seeded with the
                // first entry's host and port and shown with the round loading indicator. A
                // single-server group keeps its first entry as is.
                if (PingServer.NowServerGroup.ServerList.Count > 1)
                {
                    UIGlobal.GameShowRoundLoad();
                    PingServer.FindFastSever(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
                }
            }
             
        }

        /// <summary>
        /// Stores the flag first. Turning it on only clears the debug output, while turning it off
        /// shows round loading and runs FindFastSever again against the current configured host and
        /// port.
        /// </summary>
        public static void OnNetSpeed(bool use)
        {
            PlayerConfig.UseNetAddSpeed = use;
            if (use == true)
            { 
                NGUIDebug.Clear();
                
            }
            else
            {
                UIGlobal.GameShowRoundLoad();
                PingServer.FindFastSever(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);

            }
        }

        /// <summary>
        /// Entry point for account login, also called by OnFastLogin and OnSDKLoginResoult. AT
        /// defaults to empty and is only used on the third-party path.
        /// </summary>
        public static void OnLogin(string user, string password, string AT = "")
        {
            NGUIDebug.Clear();
            // UIEnable works as a one-shot gate: the first call clears it and proceeds, and any
            // call while it is false returns at once. This method never sets it back to true.
            if (GUIGlobal.UIGlobal.UIEnable)
            {
                GUIGlobal.UIGlobal.UIEnable = false; 
            }
            else
            {

                return;
            }
            GUIGlobal.UIGlobal.GameShowRoundLoad();
            // Credentials are stored only in locally encrypted form, and they are stored before
            // the connection check, so both branches below leave them in UILoginGlobal.
            UILoginGlobal.GUIID = GameGloble.crypt.EncryptLocalString(user);
            UILoginGlobal.GUIPWD = GameGloble.crypt.EncryptLocalString(password);

            // With no open connection, the method connects and records the request in
            // RequestedLogin instead of sending credentials; the send branch runs only when
            // Connected() already reports true.
            if (GameGloble.myNetwork.Connected() == false)
            {


                GameGloble.myNetwork.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
                UILoginGlobal.RequestedLogin = true;
            }
            else
            {
                // Third-party platforms send AT with the ClientToken, which OnSDKLoginResoult
                // fills before calling here. Other platforms send the plain user and password to
                // SendCryptLoginAccount.
                if (!SDKManager.NotThirdPlatform())
                {

                    GameGloble.myNetwork.SendLoginThird(AT, GameGloble.PlayerInfo.ClientToken);
                }
                else
                {
                    GameGloble.myNetwork.SendCryptLoginAccount(user, password);
                }
                // The account is saved through capsTest only when a test object exists and IsTest
                // is set; otherwise GameMain saves it.
                if (GameGloble.capsTest != null && GameGloble.capsTest.IsTest)
                {
                    GameGloble.capsTest.SaveAccount();
                }
                else
                {
                    GameMain.shared.SaveAccount();
                }
            }
        }



        /// <summary>
        /// Sends a player report only for type 0 to 3, showing message 1063 before sending. Any
        /// other type shows message 1064 and sends nothing.
        /// </summary>
        public static void OnReportPalyerFight(byte type, string myName, string targetName, byte level, int gold, 
                byte killNum, byte deadNum, byte assistNum, ushort killMonster, ushort equip1, ushort equip2, ushort equip3, ushort equip4, ushort equip5, ushort equip6)
        {

            if (type >= 0 && type <= 3)
            {
                UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1063));
                GameGloble.myNetwork.SendReportInfo(type, myName, targetName, level, gold, killNum, deadNum, assistNum, killMonster, 
                    equip1, equip2, equip3, equip4, equip5, equip6);
            }
            else
            {
                UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1064));
            }
        }        

        /// <summary>
        /// Mirrors OnLogin for registration, behind the same UIEnable gate. It additionally stores
        /// the real name and identity number, encrypted, even when they are empty.
        /// </summary>
        public static void OnRegist(string user, string password, string ActivateNum, string AT = "", string RealName = "", string IdentityNum = "")
        {
            NGUIDebug.Clear();
            if (GUIGlobal.UIGlobal.UIEnable)
            {
                GUIGlobal.UIGlobal.UIEnable = false;
            }
            else
            {

                return;
            }
            GUIGlobal.UIGlobal.GameShowRoundLoad();
            UILoginGlobal.GUIID = GameGloble.crypt.EncryptLocalString(user);
            UILoginGlobal.GUIPWD = GameGloble.crypt.EncryptLocalString(password);
            UILoginGlobal.RealName = GameGloble.crypt.EncryptLocalString(RealName);
            UILoginGlobal.IDCardNum = GameGloble.crypt.EncryptLocalString(IdentityNum);

            // The connection check here reads RemoteOk, whereas OnLogin calls Connected().
            if (!GameGloble.myNetwork.RemoteOk)
            {

                GameGloble.myNetwork.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
                // The activation number is kept in GUIChanKey only on the connect path; when
                // already connected it goes straight into SendRegistAccount below.
                UILoginGlobal.GUIChanKey = ActivateNum;
                UILoginGlobal.RequestedRegist = true;
            }
            else
            {
                // Three send routes: third-party platforms send AT and the ClientToken, the Korea
                // area version sends real name and identity number, and all others send the
                // activation number.
                if (!SDKManager.NotThirdPlatform())
                {
                    GameGloble.myNetwork.SendRegistThird(AT, GameGloble.PlayerInfo.ClientToken);
                }
                else if (GameMain.gamemain.AreaVersion == GameMain.AreaVersionType.Area_Korea)
                {
                    GameGloble.myNetwork.SendRegistAccountByReal(user, password, RealName, IdentityNum); 
                }
                else
                {
                    GameGloble.myNetwork.SendRegistAccount(user, password, ActivateNum);  
                }
            }
        }
        /// <summary>
        /// Has no UIEnable gate, so repeated calls each show round loading and send again. Old and
        /// new passwords are stored encrypted before the connection check.
        /// </summary>
        public static void OnChangePassword(string user, string oldPW, string newPW)
        {
            NGUIDebug.Clear();
            
            UIGlobal.GameShowRoundLoad();
            UILoginGlobal.GUIOldPWD = GameGloble.crypt.EncryptLocalString(oldPW);
            UILoginGlobal.GUINewPWD = GameGloble.crypt.EncryptLocalString(newPW);
            if (!GameGloble.myNetwork.RemoteOk)
            {

                GameGloble.myNetwork.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
                // GUIID is refreshed only when a connection has to be opened; the connected path
                // sends the user name directly.
                UILoginGlobal.GUIID = GameGloble.crypt.EncryptLocalString(user);
                UILoginGlobal.RequestedChangePassword = true;
            }
            else
            {
                GameGloble.myNetwork.SendChangePassword(user, oldPW, newPW);
            }
        }

        /// <summary>
        /// Clears the list before reading, so a null result from GetLanguages leaves
        /// UILoginGlobal.LanguageList empty rather than stale. Each row is copied field by field
        /// into a new LanguageType.
        /// </summary>
        public static void GetLanguageData()
        {

            UILoginGlobal.LanguageList.Clear();
            List<TyLanguage> List = GameLanguage.GetLanguages();
            if (List != null)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    LanguageType Type = new LanguageType();
                    Type.L_ID = List[i].L_ID;
                    Type.LanguageName = List[i].LanguageName;
                    Type.PcSourcePath = List[i].PcSourcePath;
                    Type.Packet = List[i].Packet;
                    UILoginGlobal.LanguageList.Add(Type);
                }
            }

        }

        /// <summary>
        /// Replaces UserProtocol with whatever GetProtocol returns, then tells the UI to redraw it.
        /// </summary>
        public static void GetUserProtocol()
        {
            List<string> protocollist = new List<string>();
            protocollist = UpdateProtocol.GetProtocol();
            UILoginGlobal.UserProtocol = protocollist;
            UILoginGlobal.UpdateUserProtocol();
        }
        /// <summary>
        /// Same clear-then-copy pattern as GetLanguageData. UpdateHolyExchangeTitle runs even when
        /// the holiday list is null and HolyDayList stays empty.
        /// </summary>
        public static void GetHolydayData()
        {

            UIActivityGlobal.HolyDayList.Clear();
            List<TyHoliday> List = GameHolidayAward.GetHolidayList();
            if (List != null)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    HolyDayItem Type = new HolyDayItem();
                    Type.ID = List[i].ID; ;
                    Type.Time = List[i].Time;
                    Type.Title = List[i].Title;
                    Type.Des = List[i].Des;
                    Type.GetStr = List[i].GetStr;
                    Type.GetNoticeStr = List[i].GetNoticeStr;
                    UIActivityGlobal.HolyDayList.Add(Type);
                }
            }
            UIActivityGlobal.UpdateHolyExchangeTitle();
        }


        public static void OnHandleSocietyMessage()
        {
            UIService.ShowSocietyMessage();
        }
        /// <summary>
        /// Sends the friend's name as packet 139; OnEnterFriendRoom uses the same sender with
        /// packet 141.
        /// </summary>
        public static void OnInviteFriendEnterRoom(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 139);
        }
        public static void OnApplyEnterFriendRoom(bool accept)
        {
            UIService.InviteEnterRoomOperation(accept);
        }
        public static void OnEnterFriendRoom(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 141);
        }
        /// <summary>
        /// Both skill values are narrowed to byte without a range check. C# keeps the low eight
        /// bits, so 300 is sent as 44.
        /// </summary>
        public static void OnSelectSkill(int skill1, int skill2)
        {
            GameGloble.myNetwork.SendSelectSkills((byte)skill1, (byte)skill2);
        }

        public static void OnStarFrientdChat(string playerName)
        {
            UIService.InviteChat(playerName);
        }
        /// <summary>
        /// 好友聊天
        /// </summary>
        public static void OnFriendChat(string playerName, string Chat)
        {
            UIService.SendSocietyChat(playerName, Chat);
        }
        /// <summary>
        /// When the name is already in Relations and that relation object is in the Friends list,
        /// the method shows text 322 with the name and sends nothing. Any other case sends packet
        /// 501, including a name missing from Relations.
        /// </summary>
        public static void OnMakeFriend(string playerName)
        {
            SocietyRelation Relation = null;
            if (UIService.Relations.TryGetValue(playerName, out Relation))
            {
                if (UIFriendGlobal.Friends.Contains(Relation))
                {
                    // Text 322 is used as a format string, so it is expected to hold a {0}
                    // placeholder for the player name.
                    string msg = string.Format(UIService.GetUITxt(322), playerName);
                    UIService.ShowLocalMessage(theMessageType.Notice, msg, null);
                    return;
                }
            }

            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 501);
        }


        /// <summary>
        /// Sends only the chosen friend's name; the server side decides which battle is joined.
        /// </summary>
        public static void WatchBattle(string ChooseFriendName)
        {
            GameGloble.myNetwork.SendEnterWatching(ChooseFriendName);
        }


        public static void PauseOrStartMatch()
        {
            GameGloble.myNetwork.SendBasePacket(1062);
        }


        public static void OnAcceptFriend(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 502);
        }
        public static void OnRefuseFriend(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 503);
        }
        public static void OnDeleteFriend(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 504);
        }

        /// <summary>
        /// Empties both friend lists before sending query 505, so the UI shows no stale friends
        /// while the reply is pending.
        /// </summary>
        public static void OnFriendsList()
        {
            UIFriendGlobal.Friends.Clear();
            UIFriendGlobal.LeisureFriends.Clear();
            GameGloble.myNetwork.SendBasePacket(505);
            Debug.Log("Query Friends...");
        }
        /// <summary>
        /// Clears only the leisure list, leaving Friends untouched, before sending query 506.
        /// </summary>
        public static void OnLeisureFriends()
        {
            UIFriendGlobal.LeisureFriends.Clear();
            GameGloble.myNetwork.SendBasePacket(506);
        }
        /// <summary>
        /// Does nothing without a local message loop; otherwise it queues message 501 locally
        /// instead of sending anything to the server.
        /// </summary>
        public static void OnUnfaniliarList()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddMessage(501,2f);
        }

        /// <summary>
        /// Matching types 5 and 6 need at least 500 gold. For example, type 4 skips the check,
        /// while type 5 with 499 gold shows text 464 and stops.
        /// </summary>
        public static void OnCreateTeam(int matchingType)
        {
            if (matchingType > 4&&matchingType<7&&UIPlayerGlobal.TheHallPersonalInfo.PlayerGold < 500)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(464), null);
                return;
            }
            // LastGameModel takes the requested type before any substitution, so an activity team
            // keeps Activity_Single here while the packet carries UIGlobal.ActivityType.
            UIGlobal.LastGameModel = (MatchingType)matchingType;
            if (UIGlobal.LastGameModel == MatchingType.Activity_Single)
            {
                matchingType = UIGlobal.ActivityType;
            }
       
            GameGloble.myNetwork.SendCreateTeam(UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName, (byte)matchingType);
        }
        /// <summary>
        /// The invite carries the matching type of the first entry in TeamMembers, so the team list
        /// must already hold at least one member.
        /// </summary>
        public static void OnInviteTeam(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameByteMessage(playerName, UIMatchGlobal.TeamMembers[0].MatchingType, 508);
        }
        public static void OnInviteTeamOpration(bool accepted)
        {
            UIService.InviteTeamOperation(accepted);
        }
        public static void OnAcceptTeam(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 509);
        }
        /// <summary>
        /// Leaving sends the player's own nickname rather than another player's.
        /// </summary>
        public static void OnLeaveTeam()
        {
            GameGloble.myNetwork.SendPlayerNameMessage(UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName, 511);
        }
        public static void OnRefuseTeam(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 510);
        }
        public static void OnKickTeamMember(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 513);
        }

        /// <summary>
        /// Passes the next-page flag on to the UI service, which handles paging of the mail list.
        /// </summary>
        public static void OnQueryMailList(bool next)
        {
            UIService.QueryMailsList(next);
        }
        public static void OnGetMailByID(uint mailID)
        {
            UIService.ClientOpenMail(mailID);
        }
        /// <summary>
        /// Sends packet 519 with the mail ID. OnGetMailReward below sends the same packet ID with
        /// the same argument.
        /// </summary>
        public static void OnDeleteMail(uint mailID)
        {
            GameGloble.myNetwork.SendUIntPacket(519, mailID);
        }
        public static void OnCheckNewMail()
        {
            UIService.CheckNewMail();
        }
        public static void OnGetMailReward(uint mailID)
        {
            GameGloble.myNetwork.SendUIntPacket(519, mailID);
        }
        /// <summary>
        /// The icon ID is narrowed to byte, so values above 255 keep only their low eight bits.
        /// </summary>
        public static void OnChangeIcon(int iconID)
        {
            GameGloble.myNetwork.SendBytePacket(138, (byte)iconID);
        }
        public static void OnChangeName(string name)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(name, 137);
        }
        /// <summary>
        /// Cooldown gate. A send happens only when CurrCDTime has run down to zero or below, and it
        /// restarts the timer at MaxCDTime. A call during the cooldown is dropped silently.
        /// </summary>
        public static void OnHornChat(string chat)
        {
            if (UIGlobal.HornNetCD.CurrCDTime <= 0)
                UIGlobal.HornNetCD.CurrCDTime = UIGlobal.HornNetCD.MaxCDTime;

            else
                return;
            GameGloble.myNetwork.SendHornChat(chat, 136, 9);
        }

        /// <summary>
        /// Behind the UIEnable gate. After sending the create request, it fills the local faction
        /// record with starting values so the UI can show the new guild.
        /// </summary>
        public static void OnCreateGuild(int guildIcon, string guildName)
        {
            if (GUIGlobal.UIGlobal.UIEnable)
            {
                GUIGlobal.UIGlobal.UIEnable = false;
            }
            else
            {

                return;
            }
            GameGloble.myNetwork.SendPlayerNameByteMessage(guildName, (byte)guildIcon, 135);
            // Starting values written locally: level 1, rank 0, 0 of 1000 experience, 1 of 50
            // members, and an empty notice.
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionExp = 0;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionIcoID = (byte)guildIcon;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLevel = 1;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMaxExp = 1000;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMaxMembers = 50;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum = 1;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionName = guildName;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionNotice = string.Empty;
            UIGuildGlobal.TheFactionInfo.TheFactionData.FactionRank = 0;
        }
        public static void OnDismissGuild()
        {
            GameGloble.myNetwork.SendBasePacket(536);
        }
        public static void OnGetVitalityBoxOrMission(byte id)
        {
            GameGloble.myNetwork.SendBytePacket(10189, id);
        }

        /// <summary>
        /// Sends the holiday exchange ID from the HolyDayList rows built by GetHolydayData.
        /// </summary>
        public static void OnHolyDayExchange(byte ID)
        {
            GameGloble.myNetwork.SendBytePacket(10190, ID);
        }
        /// <summary>
        /// The cooldown restarts before the page check, so a call with page 0 or less still uses up
        /// the GuildListNetCD window without sending anything.
        /// </summary>
        public static void OnQueryGuildList(int page)
        {
            if (UIGlobal.GuildListNetCD.CurrCDTime <= 0f)
                UIGlobal.GuildListNetCD.CurrCDTime = UIGlobal.GuildListNetCD.MaxCDTime;
            else
                return;
            if (page > 0)
            {
                // The requested page is recorded only after the packet is queued, and only for
                // page 1 or higher.
                GameGloble.myNetwork.SendWordPacket(522, (ushort)page);
                UIGuildGlobal.TheFactionInfo.CurrFactionListPage = page;
            }
        }
        public static void OnQueryGuildInfo()
        {
            if (UIGlobal.GuildInfoNetCD.CurrCDTime <= 0f)
                UIGlobal.GuildInfoNetCD.CurrCDTime = UIGlobal.GuildInfoNetCD.MaxCDTime;
            else
                return;
            GameGloble.myNetwork.SendBasePacket(527);
        }
        /// <summary>
        /// Same cooldown pattern on GuildMemberNetCD. The page is narrowed to byte, so page 256
        /// would be sent as 0.
        /// </summary>
        public static void OnQueryGuildMembers(int page)
        {
            if (UIGlobal.GuildMemberNetCD.CurrCDTime <= 0f)
                UIGlobal.GuildMemberNetCD.CurrCDTime = UIGlobal.GuildMemberNetCD.MaxCDTime;
            else
                return;
            if (page > 0)
            {
                GameGloble.myNetwork.SendBytePacket(528, (byte)page);
                UIGuildGlobal.TheFactionInfo.CurrFactionMembersPage = page;

            }
        }
        /// <summary>
        /// Shares GuildInfoNetCD with OnQueryGuildInfo, so either query blocks the other until the
        /// shared timer runs out.
        /// </summary>
        public static void OnQueryGuildApplyList(int page)
        {
            if (UIGlobal.GuildInfoNetCD.CurrCDTime <= 0f)
                UIGlobal.GuildInfoNetCD.CurrCDTime = UIGlobal.GuildInfoNetCD.MaxCDTime;
            else
                return;
            GameGloble.myNetwork.SendBytePacket(529,(byte)page);
        }
		
		
        /// <summary>
        /// Does nothing when the apply list is null. Otherwise it sends one reply per applicant,
        /// removes their faction notices, clears the list and refreshes the UI.
        /// </summary>
        public static void OnIgnoreAllFactionApply()
        {
            if(UIGuildGlobal.TheFactionInfo.FactionApplyList!=null)
            {
                for(int i = 0;i < UIGuildGlobal.TheFactionInfo.FactionApplyList.Count;i ++)
                {
                    // Reply byte 0 goes through packet 524, the same packet OnReplyApplyGuild
                    // sends with its accept value.
                    GameGloble.myNetwork.SendPlayerNameByteMessage(UIGuildGlobal.TheFactionInfo.FactionApplyList[i].Name, 0, 524);

                    if (UIFriendGlobal.SocietyMessages != null)
                    {
                        // Removes at most one society message per applicant: the first one from
                        // that sender on the SC_SystemFaction channel. The break right after
                        // RemoveAt keeps the loop from skipping the entry that shifts into index
                        // j.
                        for (int j = 0; j < UIFriendGlobal.SocietyMessages.Count; j ++)
                        {
                            if (UIGuildGlobal.TheFactionInfo.FactionApplyList[i].Name == UIFriendGlobal.SocietyMessages[j].Sender)
                            {
                                if (UIFriendGlobal.SocietyMessages[j].Channel == SCType.SC_SystemFaction)
                                {
                                    UIFriendGlobal.SocietyMessages.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }           
                }

                // The list is cleared only after every applicant has been answered, so the loop
                // above walks the full list.
                UIGuildGlobal.TheFactionInfo.FactionApplyList.Clear();
                UIGuildGlobal.GameUpdateFactionApplyList();

                // The society event count is refreshed from the trimmed message list.
                UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
                // Requests page 1 of the apply list again. This request is dropped if
                // GuildInfoNetCD is still running.
                OnQueryGuildApplyList(1);
            }   
        }
		
		
        public static void OnApplyGuild(int guildID)
        {
            GameGloble.myNetwork.SendWordPacket(523, (ushort)guildID);
        }
        public static void OnReplyApplyGuild(int accept, string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameByteMessage(playerName, (byte)accept, 524);
        }
        public static void OnInviteGuild(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 525);
        }
        /// <summary>
        /// The accept flag goes as a byte and the guild ID as a ushort, so a guild ID above 65535
        /// keeps only its low sixteen bits.
        /// </summary>
        public static void OnReplyInviteGuild(int accept, int guildID)
        {
            GameGloble.myNetwork.SendReplyInviteGuild((byte)accept, (ushort)guildID);
        }
        public static void OnLeaveGuild(string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameMessage(playerName, 530);
        }
        public static void OnEditGuildNote(string note)
        {
            GameGloble.myNetwork.SendGuildNote(note);
        }
        /// <summary>
        /// The job value rides in the byte slot of a name-plus-byte packet 532.
        /// </summary>
        public static void OnGuildEmploy(int job, string playerName)
        {
            GameGloble.myNetwork.SendPlayerNameByteMessage(playerName, (byte)job, 532);
        }
        public static void OnLearnGuildSkill(int skillIndex)
        {
            GameGloble.myNetwork.SendBytePacket(533, (byte)skillIndex);
        }

        /// <summary>
        /// Marks each cached guild member as friend or not for the guild chat list. When no members
        /// are cached, it queries page 1 of the member list instead.
        /// </summary>
        public static void OnGetGuildChatMembers()
        {
            if (UIGuildGlobal.TheFactionInfo.FactionMemberList != null &&
                UIGuildGlobal.TheFactionInfo.FactionMemberList.Count > 0)
            {
                SocietyRelation relation;
                FactionMemberInfo mem = null;
                for (int i = 0; i < UIGuildGlobal.TheFactionInfo.FactionMemberList.Count; i ++ )
                {
                    mem = UIGuildGlobal.TheFactionInfo.FactionMemberList[i];
                    // Null entries in the member list are skipped and keep whatever IsFriend they
                    // had.
                    if (mem == null)
                        continue;

                    // The Relations lookup comes first: a found relation counts as friend only
                    // when Relation is 1. The player's own name counts as friend only if it is
                    // absent from Relations, and everyone else is not a friend.
                    if (UIService.Relations.TryGetValue(mem.MemberName, out relation))
                    {
                        mem.IsFriend = (relation.Relation == 1);
                    }
                    else if (mem.MemberName == GameGloble.PlayerInfo.NickName)
                    {
                        mem.IsFriend = true;
                    }
                    else
                        mem.IsFriend = false;
                }
            }
            else
                OnQueryGuildMembers(1);
        }

        /// <summary>
        /// Uses the same SendHornChat sender as OnHornChat, with its own packet and channel numbers
        /// and with no cooldown gate.
        /// </summary>
        public static void OnGuildChat(string chatInfo)
        {
            GameGloble.myNetwork.SendHornChat(chatInfo, 534, 2);
        }
        /// <summary>
        /// The search key travels in the name field and the search type in the byte slot of packet
        /// 535.
        /// </summary>
        public static void OnSearchGuild(int searchType, string key)
        {
            GameGloble.myNetwork.SendPlayerNameByteMessage(key, (byte)searchType, 535);
        }
        public static void OnQueryTopRank(int topType)
        {
            GameGloble.myNetwork.SendBytePacket(520, (byte)topType);
        }

        public static void OnQueryMapHistory()
        { 
            GameGloble.myNetwork.SendBasePacket(117);
        }

        public static void OnQueryPlayerGuildInfo()
        {
            GameGloble.myNetwork.SendBasePacket(537);
        }

        public static void OnQueryPlayerGuildNews(ushort ID)
        {
            GameGloble.myNetwork.SendWordPacket(538, ID);
        }

		public static void OnLockGuild()
		{
			GameGloble.myNetwork.SendBasePacket(539);
		}
		
		public static void OnUnlockGuild()
		{
			GameGloble.myNetwork.SendBasePacket(540);
		}
		
        public static void OnGetTaskInfo()
        {
            GameGloble.myNetwork.SendBasePacket(143);
        }

        /// <summary>
        /// Passes the post, item ID and count through unchanged.
        /// </summary>
        public static void OnActivateItem(byte post, ushort id, int num)
        {
            GameGloble.myNetwork.SendGuildActivateItem(post, id, num);
        }
        public static void OnQueryGuildShopItem(byte type, ushort page)
        {
            GameGloble.myNetwork.SenderGuildShopItem(type, page);
        }
        public static void OnSendExcGuildShopItem(ushort id)
        {
            GameGloble.myNetwork.SendWordPacket(542, id);
        }




        /// <summary>
        /// Behind the UIEnable gate. Before sending, it marks the new-player guide as needed.
        /// </summary>
        public static void OnCreateActor(int FaceID, string NickName)
        {
            if (GUIGlobal.UIGlobal.UIEnable)
            {
                GUIGlobal.UIGlobal.IsNeedNewPlayerGuide = true;
                GUIGlobal.UIGlobal.UIEnable = false;
                // The FreshmanGuid preference is reset to 0 and saved at once, so the reset
                // persists even if the game closes before the server replies.
                PlayerPrefs.SetInt("FreshmanGuid", 0);
                PlayerPrefs.Save();
            }
            else
            {

                return;
            }
            // The face ID is narrowed to byte for the packet.
            Debug.Log("Create actor. Name:" + NickName + " FaceID:" + FaceID);
            GameGloble.myNetwork.SendCreateActor(NickName, (byte)FaceID);
        }

        /// <summary>
        /// Always clears ContinueGameMsg. ShowCacheMsg becomes the opposite of the choice, so
        /// declining to continue turns cached messages on.
        /// </summary>
        public static void OnQueryContinue(bool Continue)
        {
            UIGlobal.ContinueGameMsg = false;
            UIGlobal.ShowCacheMsg = !Continue;
            GameGloble.myNetwork.SendContinueGame(Continue);
        }
        /// <summary>
        /// The first SendBuyHero argument selects the currency: true here for money, and false in
        /// OnBuyHeroByTicket.
        /// </summary>
        public static void OnBuyHeroByMoney(int heroID)
        {
            GameGloble.myNetwork.SendBuyHero(true, (ushort)heroID);
        }

        public static void OnBuyHeroByTicket(int heroID)
        {
            GameGloble.myNetwork.SendBuyHero(false, (ushort)heroID);
        }

        public static void OnBuyWeapon(ushort weaponID)
        {
            GameGloble.myNetwork.SendBuyWeapon(weaponID);
        }

        public static void OnChooseWeapon(byte index)
        {
            GameGloble.myNetwork.SendSelectWeapon(index);
        }

        /// <summary>
        /// Checks requirements by mode before queuing. Single PVP needs level 3, and cash PVP needs
        /// level 10 and then 500 gold, with level checked first. For example, a level 12 player
        /// with 400 gold is stopped with text 464.
        /// </summary>
        public static void OnMatchingGame(int matchingType)
        {
            MatchingType type = (MatchingType)matchingType;
            if (type == MatchingType.PVP_3V3_Single || type == MatchingType.PVP_5V5_Single)
            {
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel < 3)
                {
                    UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(465), null);
                    return;
                }
            }
            if (type == MatchingType.PVP_3V3_Cash || type == MatchingType.PVP_5V5_Cash)
            {
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel < 10)
                {
                    UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(466), null);
                    return;
                }
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerGold < 500)
                {
                    UIService.ShowLocalMessage(theMessageType.Notice, UIService.GetUITxt(464), null);
                    return;
                }
            }
            else if (type == MatchingType.Activity_Single)
            {
                // An ActivityType of 0 shows message 5026 and stops. Otherwise the level must lie
                // within the inclusive range from ActivityLevelMin to ActivityLevelMax. For
                // example, with a range of 10 to 20, level 21 is refused, and the message ends
                // with the range in green brackets.
                if (UIGlobal.ActivityType == 0)
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(5026), null);
                    return;
                }
                else if (UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel < UIGlobal.ActivityLevelMin || UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel > UIGlobal.ActivityLevelMax)
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(5027) + "[00FF00](" + UIGlobal.ActivityLevelMin + "~" + UIGlobal.ActivityLevelMax + ")", null);
                    return;
                }
                // From here on the activity's own type replaces Activity_Single in the packet, in
                // the map type text and in LastGameModel. This differs from OnCreateTeam, which
                // keeps Activity_Single in LastGameModel.
                matchingType = UIGlobal.ActivityType;
            }
            GameGloble.myNetwork.SendMatchingGame((byte)matchingType);
            UIRoomGlobal.roomMapinfo.mapType = UIService.GetGameModeTxt((byte)matchingType, 0);
            UIGlobal.LastGameModel = (MatchingType)matchingType;
        }
        public static void OnCancelMatching()
        {
            GameGloble.myNetwork.SendCancelMatching();
        }

        /// <summary>
        /// Scene loaders in this class share one pattern: with a local message loop, the load is
        /// queued as a UISceneLoadType request; without one, the UI service loads the screen at
        /// once.
        /// </summary>
        public static void OnLookTopRanking()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadTopSort);
            else
                UIService.LoadTopSort();
        }



        /// <summary>
        /// Both values are narrowed from ushort to byte, so a level above 255 keeps only its low
        /// eight bits.
        /// </summary>
        public static string OnGetLeagueLevelTxt(ushort level, ushort sublv)
        {
            return UIService.GetLeagueLevelTxt((byte)level, (byte)sublv);
        }

        public static void OnLoadHallFriend()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallFriendScreen);
            else
                UIService.LoadHallFriendScreen();
        }

        public static void OnLoadLottery()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadLotteryScreen);
            else
                UIService.LoadLotteryScreen();
        }

        public static void OnLoadHallMail()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallMailScreen);
            else
                UIService.LoadHallMailScreen();
        }

        public static void OnLoadNewsScreen()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallNewsScreen);
            else
                UIService.LoadHallNewsScreen();
        }


        public static void OnLoadStartScreen()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallStartScreen);
            else
                UIService.LoadHallStartScreen();
        }
        public static void OnLoadHallShopScreen()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallShopScreen);
            else
                UIService.LoadHallShopScreen();
        }
        public static void OnLoadHallOption()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallOption);
            else
                UIService.LoadHallOption();
        }
        public static void OnLoadHallInformationScreen()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallInformation);
            else
                UIService.LoadHallInformation();
        }
        public static void OnLoadHallAchieve()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallAchieve);
            else
                UIService.LoadHallAchieveScene();
        }
        public static void OnLoadHallBag()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallBag);
            else
                UIService.LoadHallBagScene();
        }
        /// <summary>
        /// The queued request carries only the load type. HeroID reaches the loader only on the
        /// direct path.
        /// </summary>
        public static void OnLoadHeroModel(int HeroID)
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallHeroModel);
            else
                UIService.LoadHallHeroModel(HeroID);
        }
        public static void OnLoadFactionScreen()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallFactionScreen);
            else
                UIService.LoadHallFactionScreen();
        }
        public static void OnLoadAbilityScene()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallAbility);
            else
                UIService.LoadHallAbility();
        }

        public static void OnLoadGemScene()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallGem);
            else
                UIService.LoadHallGem();
        }

        public static void OnLoadVideotap()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallVideoScreen);
            else
                UIService.LoadHallVideoScreen();
        }

        public static void OnLoadHallChatScene()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallChatScene);
            else
                UIService.LoadHallChatScene();
        }

        public static void OnLoadDayTask()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallDayTask);
            else
                UIService.LoadHallDayTask();
        }

        public static void OnLoadHallHero()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHallHero);
            else
                UIService.LoadHallHeroScene();
        }

        /// <summary>
        /// The only send in this class guarded by a null check on myNetwork; without a network
        /// object nothing happens.
        /// </summary>
        public static void OnGetLoginReward()
        {
            if (GameGloble.myNetwork != null)
            {
                GameGloble.myNetwork.SendBasePacket(10192);
            }
        }

        public static void OnLoadActivityReward()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadRewardScene);
            else
                UIService.LoadRewardScene();
        }

        public static void OnClickRanking()
        {
            if (GameGloble.localMessageLoop != null)
                GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadRankScene);
            else
                UIService.LoadRankScene();
        }

        /// <summary>
        /// Looks up the activity row by type. A missing row logs a message and stops, and the panel
        /// is updated only when theHallSports exists.
        /// </summary>
        public static void OnClickActive(byte type)
        {
            TyActive Item = new TyActive();
            Item = GameActive.FindItem(type);
            if (Item == null)
            {
                Debug.Log("Active is null in CSV");
                return;
            }
            string Name = Item.Name;
            List<string> Des = Item.Des;
            if (GUIGlobal.UIGlobal.theHallSports != null)
                GUIGlobal.UIGlobal.theHallSports.UpdateActivePanel(Name, Des);
        }

        public static void OnEnterRoomList(ushort startIndex)
        {
            Debug.Log("QueryRoomList...");
            GameGloble.myNetwork.SendQueryRoomList(startIndex);
        }

        /// <summary>
        /// Only an exactly empty password uses the plain enter request; any other value, null
        /// included, goes through SendEnterRoomEx. Both paths set LastGameModel to Create_Room.
        /// </summary>
        public static void OnEnterRoom(int RoomID, string PWD)
        {
            Debug.Log("EnterRoom...");
            if (PWD == string.Empty)
                GameGloble.myNetwork.SendEnterRoom((ushort)RoomID);
            else
                GameGloble.myNetwork.SendEnterRoomEx((ushort)RoomID, PWD);
            UIGlobal.LastGameModel = MatchingType.Create_Room;
        }

        public static void OnLeaveRoom(int RoomID)
        {
            Debug.Log("LeaveRoom...");
            GameGloble.myNetwork.SendLeaveRoom();
        }

        /// <summary>
        /// UI slot indices are zero-based and the packet value is one-based. For example, UI index
        /// 0 is sent as 1, and the same +1 applies in OnAddAI and OnChangePlayerSeat.
        /// </summary>
        public static void OnRoomOwnerKick(int RoomIndex)
        {
            GameGloble.myNetwork.SendKickPlayer((byte)(RoomIndex + 1));
        }

        public static void OnAddAI(int RoomIndex, int AILevel)
        {
            GameGloble.myNetwork.SendAddAI((byte)(RoomIndex + 1), (byte)AILevel);
        }

        /// <summary>
        /// Behind the UIEnable gate. The room type is narrowed to byte, and LastGameModel becomes
        /// Create_Room right after sending.
        /// </summary>
        public static void OnCreateRoom(string roomName, string password, int roomType, byte roomFlag)
        {
            if (GUIGlobal.UIGlobal.UIEnable)
            {
                GUIGlobal.UIGlobal.UIEnable = false;
            }
            else
            {

                return;
            }

            Debug.Log("CreateRoom..." + roomType);
            GameGloble.myNetwork.SendCreateRoom(roomName, password, (byte)roomType, roomFlag);
            UIGlobal.LastGameModel = MatchingType.Create_Room;
        }

        public static void OnChangePlayerSeat(int SeatID)
        {
            GameGloble.myNetwork.SendChangeSeat((byte)(SeatID + 1));
        }

        /// <summary>
        /// Routes by game state: in a room it sends room talk, and in a fight it sends fight talk,
        /// or view talk when JudgMode is set. In any other state the text is dropped.
        /// </summary>
        public static void OnSendChatInfo(string Chat)
        {
            if (GameGloble.gameState == GameState.GAME_ROOM)
            {
                GameGloble.myNetwork.SendRoomTalk(Chat);
            }
            else if (GameGloble.gameState == GameState.GAME_FIGHTING)
            {
                if (!GameGloble.JudgMode)
                    GameGloble.myNetwork.SendFightTalk(Chat);
                else
                    GameGloble.myNetwork.SendViewTalk(Chat);
            }
        }

        public static void OnSendShortChat(byte ID)
        {
            GameGloble.myNetwork.SendShortcatChat(ID);
        }

        /// <summary>
        /// Refuses a hero already held by another active player in the seats of the same parity. In
        /// competition rooms it also refuses a hero held by anyone, unless it is the hero this
        /// player already has. A negative MyHeroPosition means no seat, and nothing is sent.
        /// </summary>
        public static void OnSelectedHero(int HeroID, int SkinIndex)
        {
            if (UIRoomGlobal.MyHeroPosition < 0)
            {
                return;
            }
            // Seats of one side are taken as those sharing the player's parity. For example,
            // position 5 gives parity 1, so positions 1, 3 and 7 are checked and 5 is skipped.
            int RoomIndex = UIRoomGlobal.MyHeroPosition % 2;
            for (int i = 0; i < 4; i++)
            {
                int position = i * 2 + RoomIndex;
                if (position == UIRoomGlobal.MyHeroPosition)
                    continue;
                // In Activity_CloneFight the same-side duplicate check is skipped, so players of
                // the same parity may pick the same hero.
                if (UIGlobal.LastGameModel != MatchingType.Activity_CloneFight)
                {
                    if (UIRoomGlobal.roomPlayers[position].Active && UIRoomGlobal.roomPlayers[position].HeroID == HeroID)
                    {
                        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(107), null);
                        return;
                    }
                }
            }
            if (UIRoomGlobal.IsCompetition)
            {
                for (int team = 0; team < UIRoomGlobal.roomPlayers.Length; team++)
                {
                    // This check runs on the first pass, so choosing the hero already held ends
                    // the scan at once and the selection is allowed.
                    if (HeroID == UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].HeroID) //same id can choose
                        break;

                    if (HeroID == UIRoomGlobal.roomPlayers[team].HeroID)
                    {
                        return;
                    }
                }
            }

            // Hero ID and skin index are narrowed to byte for the packet.
            GameGloble.myNetwork.SendSelectHero((byte)HeroID, (byte)SkinIndex);

        }

        public static void OnRandomHero()
        {
            GameGloble.myNetwork.SendBasePacket(10013);
        }

        /// <summary>
        /// Clears the description, fills name, story, trick and cope from the hero table, then asks
        /// the room UI to redraw. FindHero must return a row for the ID, since its fields are read
        /// directly.
        /// </summary>
        public static void OnQueryHeroName(int HeroID)
        {
            UIRoomGlobal.heroType.HeroDes = string.Empty;
            UIRoomGlobal.heroType.HeroName = Game.HeroList.GetHeroName((ushort)HeroID);
            UIRoomGlobal.heroType.HeroDes = HeroList.FindHero((ushort)HeroID).Story;
            UIRoomGlobal.heroType.HeroTrick = HeroList.FindHero((ushort)HeroID).Trick;
            UIRoomGlobal.heroType.HeroCope = HeroList.FindHero((ushort)HeroID).Cope;
            UIRoomGlobal.GameRefreshRoomHeroName();
        }

		
        /// <summary>
        /// ID 0 returns an empty string without a table lookup.
        /// </summary>
        public static string OnQueryHeroNameByID(ushort ID)
        {
            if (ID > 0)
                return Game.HeroList.GetHeroName(ID);
            else
                return string.Empty;
        }
		
        /// <summary>
        /// The skin index goes to byte and the hero ID to ushort before the lookup; the result is
        /// stored in UIRoomGlobal.HeroSkinID.
        /// </summary>
        public static void OnQueryHeroSkinID(int SkinIndex,int ID)
        {
            UIRoomGlobal.HeroSkinID = Game.HeroList.GetHeroSkins((byte)SkinIndex, (ushort)ID);
        }

        public static void OnSendBanHero(int HeroID)
        {
            GameGloble.myNetwork.SendBanHero((byte)HeroID);
        }

        public static void OnQueryChangeHero(byte seatID)
        {
            GameGloble.myNetwork.SendQueryChangeHero(seatID);
        }

        public static void OnSendChangeHero(byte seatID)
        {
            GameGloble.myNetwork.SendRequestChangeHero(seatID);
            Debug.Log("ChangeHeroseatID" + seatID);
        }

        public static void OnSendResultChangeHero(byte IsOk)
        {
            GameGloble.myNetwork.SendReplyChangeHero(IsOk);
        }

        public static void OnStartGame()
        {
            GameGloble.myNetwork.SendStartGame();
        }

        public static void OnLoadWaitPanelFinish()
        {
            GameGloble.myNetwork.LateLoadFightUI();
        }

        /// <summary>
        /// Acts only while the game state is GAME_LOADING. The local seat's progress bar updates on
        /// every call, but the progress packet goes out at most once per second of Time.time.
        /// </summary>
        public static void OnLoadProgress()
        {
            if (GameGloble.gameState == GameState.GAME_LOADING)
            {
                // Progress is floored to a whole percent. For example, an AllLoadProgress of 0.456
                // gives 45.
                byte Progress = (byte)Mathf.FloorToInt(ResourceManager.sharedManager.AllLoadProgress * 100);
                if (Time.time - LastSendTime >= 1f)
                {
                    GameGloble.myNetwork.SendBytePacket(1051, Progress);
                    LastSendTime = Time.time;
                }
                UIService.LoadStateInfo(GameGloble.RoomSeatID, Progress);
                
            }
        }

		
		// 搜索范围属性
        public static float SearchRange
        {
            // Reads and writes the configured search range directly, so every attack handler below
            // uses the new value on its next call.
            get { return MyConfig.Info.TargetSearchRange; }
            set { MyConfig.Info.TargetSearchRange = value; }
        }
		
		// 攻击当前选中目标
        public static void OnAttackNowTarget()
        {
            // The attack handlers share this guard: there must be a living main actor and the game
            // must be in GAME_FIGHTING.
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded
                || GameGloble.gameState != GameState.GAME_FIGHTING)
                return;

            // A selected target is kept only while it is alive and in a different camp from the
            // main actor. Otherwise the nearest target within SearchRange is picked, which may be
            // null.
            if (GameGloble.SelectedActor != null && !GameGloble.SelectedActor.Deaded && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp)
            {
                GameGloble.SelectedActor = GameGloble.SelectedActor;
            }
            else
            {
                // The target list is rebuilt around the actor's current position before the
                // nearest-target query reads it; the other attack handlers follow the same order.
                ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, SearchRange, GameGloble.MainActor.Camp);
                GameGloble.SelectedActor = ActorManager.GetNearestTarget(GameGloble.MainActor.transform.position, SearchRange);
            }
            // When a target exists and PosDistance2XZ between the camera's view target and the
            // main actor exceeds 10000, the camera goes back to following the actor.
            if (GameGloble.SelectedActor != null && MyGeometry.PosDistance2XZ(GameGloble.mainCamera.viewTarget, GameGloble.MainActor.transform.position) > 10000.0f)
                GameGloble.mainCamera.FollowTarget(GameGloble.MainActor.transform);
        }
		// 攻击最近的敌人
        public static void OnAttackNearestEnemy()
        {
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded
                || GameGloble.gameState != GameState.GAME_FIGHTING)
                return;

            // Always replaces the current selection with the nearest target in range, even when
            // the old one is still valid.
            ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, SearchRange, GameGloble.MainActor.Camp);
            GameGloble.SelectedActor = ActorManager.GetNearestTarget(GameGloble.MainActor.transform.position, SearchRange);
            if (GameGloble.SelectedActor != null && MyGeometry.PosDistance2XZ(GameGloble.mainCamera.viewTarget, GameGloble.MainActor.transform.position) > 10000.0f)
                GameGloble.mainCamera.FollowTarget(GameGloble.MainActor.transform);
        }
		// 攻击最近的敌人英雄
        public static void OnAttackNearestEnemyHero()
        {
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded
                || GameGloble.gameState != GameState.GAME_FIGHTING)
                return;

            ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, SearchRange, GameGloble.MainActor.Camp);
            // Same flow as OnAttackNearestEnemy, but only enemy heroes are considered; with none
            // in range SelectedActor becomes null.
            GameGloble.SelectedActor = ActorManager.GetNearestEnemyHero(GameGloble.MainActor.transform.position, SearchRange);
            if (GameGloble.SelectedActor != null && MyGeometry.PosDistance2XZ(GameGloble.mainCamera.viewTarget, GameGloble.MainActor.transform.position) > 10000.0f)
                GameGloble.mainCamera.FollowTarget(GameGloble.MainActor.transform);
        }
		
		// 攻击最弱的敌人英雄
        public static void OnAttackWeakestEnemyHero()
        {
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded
                || GameGloble.gameState != GameState.GAME_FIGHTING)
                return;

            ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, SearchRange, GameGloble.MainActor.Camp);
            // Picks the enemy hero that GetWeakestEnemyHero ranks first among those within
            // SearchRange.
            GameGloble.SelectedActor = ActorManager.GetWeakestEnemyHero(GameGloble.MainActor.transform.position, SearchRange);
            if (GameGloble.SelectedActor != null && MyGeometry.PosDistance2XZ(GameGloble.mainCamera.viewTarget, GameGloble.MainActor.transform.position) > 10000.0f)
                GameGloble.mainCamera.FollowTarget(GameGloble.MainActor.transform);
        }
		
		// 攻击最弱的敌方小兵
        public static void OnAttackWeakestEnemySoldier()
        {
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded
                || GameGloble.gameState != GameState.GAME_FIGHTING)
                return;

            ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, SearchRange, GameGloble.MainActor.Camp);
            // Same flow, restricted to enemy soldiers.
            GameGloble.SelectedActor = ActorManager.GetWeakestEnemySoldier(GameGloble.MainActor.transform.position, SearchRange);
            if (GameGloble.SelectedActor != null && MyGeometry.PosDistance2XZ(GameGloble.mainCamera.viewTarget, GameGloble.MainActor.transform.position) > 10000.0f)
                GameGloble.mainCamera.FollowTarget(GameGloble.MainActor.transform);
        }

        /// <summary>
        /// Checks state and actor like the attack handlers, then hands the choice to
        /// SmartSelectTarget.
        /// </summary>
        public static void OnSmartSelectTarget()
        {
            if (GameGloble.gameState != GameState.GAME_FIGHTING)
                return;
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded)
                return;
            
            SmartSelectTarget.OnSmartSelectTarget();
        }
		
		
        /// <summary>
        /// Shortcut one is bound to one of two stored keys: OneShortcutIndex 0 uses OneShortcutKey,
        /// and any other index uses TwoShortcutKey.
        /// </summary>
        public static void OnShortCutOne()
        {
            PlayerConfig.ShortcuntView Shortcutkey;
            if (PlayerConfig.OneShortcutIndex == 0)
                Shortcutkey = PlayerConfig.OneShortcutKey;
            else
                Shortcutkey = PlayerConfig.TwoShortcutKey;

            // Each key value maps to one attack or switch handler. A value with no case here does
            // nothing.
            switch (Shortcutkey)
            {
                case PlayerConfig.ShortcuntView.Shortcut_CurrentTarget:
                        OnAttackNowTarget();//指定
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_NearTarget:
                        OnAttackNearestEnemy();//最近敌人
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_NearHero:
                        OnAttackNearestEnemyHero();//最近敌方英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_BloodLittleHero:
                        OnAttackWeakestEnemyHero();//血量最少敌方英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_BloodLittleSoldier:
                        OnAttackWeakestEnemySoldier();//血量最少敌方小兵
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeTarget:
                        SmartSelectTarget.OnSmartSelectNearestTarget();//切换目标
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider:
                        SmartSelectTarget.OnSelectWeakestEnemySoldier();//切换敌方血量最少小兵
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero:
                        SmartSelectTarget.OnSelectNearestEnemyHero();//切换敌方最近英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero:
                        SmartSelectTarget.OnSelectWeakestEnemyHero();//切换敌方血量最少英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_IntellChange:
                        OnSmartSelectTarget();//智能切换
                        break;
            }
        }
        /// <summary>
        /// Same dispatch as OnShortCutOne, choosing between ThreeShortcutKey when TwoShortcutIndex
        /// is 0 and FourShortcutKey otherwise.
        /// </summary>
        public static void OnShortCutTwo()
        {
            PlayerConfig.ShortcuntView Shortcutkey;
            if (PlayerConfig.TwoShortcutIndex == 0)
                Shortcutkey = PlayerConfig.ThreeShortcutKey;
            else
                Shortcutkey = PlayerConfig.FourShortcutKey;

            switch (Shortcutkey)
            {
                case PlayerConfig.ShortcuntView.Shortcut_CurrentTarget:
                        OnAttackNowTarget();//指定
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_NearTarget:
                        OnAttackNearestEnemy();//最近敌人
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_NearHero:
                        OnAttackNearestEnemyHero();//最近敌方英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_BloodLittleHero:
                        OnAttackWeakestEnemyHero();//血量最少敌方英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_BloodLittleSoldier:
                        OnAttackWeakestEnemySoldier();//血量最少敌方小兵
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeTarget:
                        SmartSelectTarget.OnSmartSelectNearestTarget();//切换目标
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider:
                        SmartSelectTarget.OnSelectWeakestEnemySoldier();//切换敌方血量最少小兵
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero:
                        SmartSelectTarget.OnSelectNearestEnemyHero();//切换敌方最近英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero:
                        SmartSelectTarget.OnSelectWeakestEnemyHero();//切换敌方血量最少英雄
                        break;
                case PlayerConfig.ShortcuntView.Shortcut_IntellChange:
                        OnSmartSelectTarget();//智能切换
                        break;
            }
        }

        /// <summary>
        /// Press half of a skill button. For skills aimed on release, it starts the skill and
        /// places the range indicator. It also sets the flags that OnDoSkillRelease later reads.
        /// </summary>
        public static void OnDoSkillPress(int skillIndex, int FingerID)
        {
            // An index at or past the end of heroSkills is ignored.
            if (skillIndex >= UIGloble.heroSkills.Length)//技能 Index 错误不处理， 当然前面不存在不会发生的
                return;
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameRecorder.Playing)
                return;

            // TransferSkillFlag is set for indices above 3 before the skill lookup, so it stays
            // set even when the lookup below fails.
            if (skillIndex > 3)
                GameMain.TransferSkillFlag = true;

            // IsDoSkill is set before the lookup. The release handler checks it when
            // IsUseSimpleAttackHandle is on, to tell a real press from a stray release.
            GUIGlobal.UIGlobal.fightingSkill.IsDoSkill = true;
            TySkill skill = SkillList.FindSkill(UIGloble.heroSkills[skillIndex]);

            if (skill == null)
                return;
            
            if (skill.SpecialType == 2)
                GameMain.TransferSkillFlag = true;

            // A DoType 8 skill is replaced by the last skill used, from LastDoSkillID. With no
            // last skill, or none found for that ID, the press does nothing.
            if (skill.DoType == 8)//混合模式当无目标时无法释放。（联动）
            {
                if (GameGloble.LastDoSkillID > 0)
                {
                    skill = SkillList.FindSkill(GameGloble.LastDoSkillID);
					
                    if (skill == null)
                        return;
                }
                else
                    return;
            }

            // For the listed range types the press does nothing, and their cast happens in
            // OnDoSkillRelease.
            switch (skill.RangeType)
            {
                case 0://添加在技能状态脚本
                case 1:
                case 2:
                case 3:
                case 8: //buffer 
                case 11:
                case 12:
                {}break;
                default:
                        // The finger ID is stored before the skill starts so later touch handling
                        // can match this press.
                        GameMain.SkillFingerID = FingerID;

                        GameGloble.PlayerDoSkill(skill, (byte)skillIndex);

                        // The aim point is DoRange minus 1 ahead of the actor. For example, a
                        // DoRange of 6 puts it 5 units forward. The forward point is used for
                        // SpecialType 1, or when auto sprint is off, or when nothing is selected;
                        // otherwise the range follows the selected actor.
                        if (skill.SpecialType == 1 || !PlayerConfig.IsAutoSprintToTaget)
                        {
                            GameGloble.readySkillPos = GameGloble.MainActor.transform.position + (GameGloble.MainActor.transform.forward * (skill.DoRange - 1.0f));
                            GameGloble.UpdateSkillRange(GameGloble.readySkillPos);
                        }
                        else if (GameGloble.SelectedActor != null)
                        {
                            GameGloble.UpdateSkillRange(GameGloble.SelectedActor.transform.position);
                        }
                        else
                        {
                            GameGloble.readySkillPos = GameGloble.MainActor.transform.position + (GameGloble.MainActor.transform.forward * (skill.DoRange - 1.0f));
                            GameGloble.UpdateSkillRange(GameGloble.readySkillPos);
                        }
                    break;
            }
        }

        /// <summary>
        /// Release half of a skill button. Listed range types cast here through PlayerDoSkill, and
        /// all others send the ready skill toward a chosen point.
        /// </summary>
        public static void OnDoSkillRelease(int skillIndex, int FingerID)
        {

            // Cleared first, so every release resets the flag, including releases that return
            // early below.
            GameMain.TransferSkillFlag = false;

            // In simple-attack mode, a release without a matching press, where IsDoSkill is false,
            // is ignored.
            if (PlayerConfig.IsUseSimpleAttackHandle == true)
                if (GUIGlobal.UIGlobal.fightingSkill.IsDoSkill == false)
                    return;

            if (skillIndex >= UIGloble.heroSkills.Length)//技能 Index 错误不处理， 当然前面不存在不会发生的
                return;
            if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameRecorder.Playing)
                return;
            TySkill skill = SkillList.FindSkill(UIGloble.heroSkills[skillIndex]);
            if (skill == null)
                return;

            // The same DoType 8 substitution as on press, so both halves act on the same skill.
            if (skill.DoType == 8)//混合模式当无目标时无法释放。（联动）
            {
                if (GameGloble.LastDoSkillID > 0)
                {
                    skill = SkillList.FindSkill(GameGloble.LastDoSkillID);
                    if (skill == null)
                        return;
                }
                else
                    return;
            }

            // The listed types, plus 101 and 102, leave the switch and are cast at the bottom of
            // the method.
            switch (skill.RangeType)
            {
                case 0://添加在技能状态脚本
                case 1:
                case 2:
                case 3:
                case 8: //buffer 
                case 11:
                case 12:
                case 101:
                case 102:
                { } break;
                default:
                    // With nothing selected, the weakest enemy hero within the skill's DoRange
                    // becomes the target.
                    if (GameGloble.SelectedActor == null)
                    {
                        GameGloble.SelectedActor = ActorManager.GetWeakestEnemyHero(GameGloble.MainActor.transform.position, skill.DoRange);
                    }

                    // SpecialType 1, or auto sprint off, sends the aim point stored during the
                    // press. SpecialType 2 sends no ready skill in this branch; it returns at once
                    // when PressSkillAndMoved is false, and otherwise only clears the flag below.
                    // A selected target with no movement gets the target position, and anything
                    // else gets the stored aim point.
                    if (skill.SpecialType == 1 || !PlayerConfig.IsAutoSprintToTaget)
                    {
                        GameGloble.PlayerDoReadySkill(GameGloble.readySkillPos);
                    }
                    else if (skill.SpecialType == 2)//闪现专属
                    {
                        if (GameMain.PressSkillAndMoved == false)
                            return;
                    }
                    else if (GameGloble.SelectedActor != null && GameMain.PressSkillAndMoved == false)
                    {
                        GameGloble.PlayerDoReadySkill(GameGloble.SelectedActor.transform.position);
                    }
                    else
                        GameGloble.PlayerDoReadySkill(GameGloble.readySkillPos);
                    
                    // Resets the moved flag so the next press starts clean.
                    GameMain.PressSkillAndMoved = false;
                    return;
            }
            // Reached only for the listed range types; the finger ID is stored just before the
            // cast.
            GameMain.SkillFingerID = FingerID;
            GameGloble.PlayerDoSkill(skill, (byte)skillIndex);
        }

        public static void OnLearnSkill(int skillIndex)
        {
            GameGloble.myNetwork.SendLevelUpSkill(skillIndex);
        }
        /// <summary>
        /// An item ID missing from ItemList is ignored.
        /// </summary>
        public static void OnQueryItemInfo(ushort itemID, bool isBuy, bool isDown)
        {
            Game.TyItem Item = ItemList.FindItem(itemID);
            if (Item != null)
                UIService.QueryItemInfo(Item, isBuy,isDown);
        }

        public static void OnDownRefreshShop(int itemID)
        {
            UIService.DownRefreshShop((ushort)itemID, true);
        }

        /// <summary>
        /// IDs of 0 or less are ignored, and each in-fight buy asks for a single item.
        /// </summary>
        public static void OnBuyItem(int itemID)
        {
            if (itemID > 0)
                GameGloble.myNetwork.SendBuyItem((ushort)itemID, 1);
        }

        /// <summary>
        /// The count is narrowed to byte, so 256 would be sent as 0.
        /// </summary>
        public static void OnHallBuyItem(int itemID,int count,bool isCash)
        {
            if (itemID > 0)
                GameGloble.myNetwork.SendPlayerBuyItem((ushort)itemID, (byte)count,isCash);
        }

        public static void OnGetItemParent(int itemID)
        {
            UIService.GetItemParent(itemID);
        }

        /// <summary>
        /// Only bag slots 0 to 5 are sent; anything else is ignored.
        /// </summary>
        public static void OnSellItem(int bagIndex)
        {
            if (bagIndex < 6 && bagIndex >= 0)
                GameGloble.myNetwork.SendSellItem((byte)bagIndex);
        }

        public static void OnFightingShop()
        {
            UIService.EnterFightingShop();
        }

        public static void OnOpenDefineEquip()
        {
            UIService.EnterDefineEquip();
        }

        /// <summary>
        /// Starting a surrender vote and answering it use three separate packets: 1291 to start,
        /// 1292 for yes and 1293 for no.
        /// </summary>
        public static void OnSurrenderStart()
        {
            GameGloble.myNetwork.SendBasePacket(1291);
        }

        public static void OnSurrenderYes()
        {
            GameGloble.myNetwork.SendBasePacket(1292);
        }
        public static void OnSurrenderNo()
        {
            GameGloble.myNetwork.SendBasePacket(1293);
        }

        /// <summary>
        /// Outside rooms and the hall, a skill ID below 65201 with pos 0 is swapped for the hero's
        /// own skill that matches it after integer division by 10. For example, 12345 becomes 12347
        /// when the hero has 12347, since both give 1234.
        /// </summary>
        public static void OnGetSkillID(int skillID, int pos)
        {
            if (GameGloble.gameState != GameState.GAME_ROOM && GameGloble.gameState != GameState.GAME_HALL)
            {
                if (skillID < 65201 && pos == 0)
                {
					ushort ID;
                    for (int i = 0; i < UIGloble.heroSkills.Length; i++)
                    {
                        ID = UIGloble.heroSkills[i];

                        // 分离技能的升级条
                        if (ID / 10 == skillID / 10)
                        {
                            skillID = ID;
                            break;
                        }
                    }
                }
            }
            // A pos above 0 is passed as true.
            UIService.QuerySkill((ushort)skillID, (pos > 0));
        }


        /// <summary>
        /// The map position's x and y are narrowed to byte, dropping fractions. For example, (12.7,
        /// 40.2) is sent as 12 and 40.
        /// </summary>
        public static void OnMapHint(int HintType, Vector3 MapPos)
        {
            GameGloble.myNetwork.SendMapHint((byte)HintType, (byte)MapPos.x, (byte)MapPos.y);
        }

        public static void OnChangePlayerView()
        {
        }

        /// <summary>
        /// Leaves the fight first, then marks the player as Leisure.
        /// </summary>
        public static void OnLeaveFight()
        {
            GameGloble.LeaveFight();
            GUIGlobal.UIPlayerGlobal.MainPlayerState = GUIGlobal.PlayerState.Leisure;
        }

        public static string OnGetTxt(ushort strID)
        {
            return UIService.GetUITxt(strID);
        }


        public static string OnGetUIText(ushort textID)
        {
            return UIService.GetUILabelText(textID);
        }

        public static List<string> OnQueryHelText(byte type)
        {
            return UIService.GetHelpText(type);
        }

        /// <summary>
        /// Creates the Crypt object on first use, so text can be decrypted before any login has
        /// run.
        /// </summary>
        public static string OnGetDecryptTxt(string str)
        {
            if (GameGloble.crypt == null)
                GameGloble.crypt = new Crypt();
            return GameGloble.crypt.DecryptLocalString(str);
        }

        public static void UIPlaySE(int ID, AudioClip Audio)
        { 
            AudioManager.UIPlaySE(ID, Audio);
        }
        public static void UIPlayBGM(int ID, AudioClip Audio)
        {
            AudioManager.UIPlayBGM(ID, Audio);
        }
        public static void IsMuteSound(bool Value)
        {
            AudioManager.SetMute(Value);
        }

        public static void ChangeMainVolume(float Volume)
        {
            AudioManager.ChangeMainVolume(Volume);
        }
        public static void ChangeBGMVolume(float Volume)
        {
            AudioManager.ChangeBGMVolume(Volume);
        }
        public static void ChangeSEVolume(float Volume)
        {
            AudioManager.ChangeSEVolume(Volume);
        }

        /// <summary>
        /// Free view unlocks the camera. Locking needs a main actor and is skipped when there is
        /// none.
        /// </summary>
        public static void OnClickSetFreeView(bool IsFree)
        {
            if (IsFree)
            {
                GameGloble.mainCamera.UnLockView();
            }
            else
            {
                if (GameGloble.MainActor != null)
                    GameGloble.mainCamera.LockView(GameGloble.MainActor.transform);
            }
        }
        /// <summary>
        /// Expects GameGloble.MainActor to be non-null.
        /// </summary>
        public static void OnClickMySelfHead()
        {
            GameGloble.mainCamera.LookAtTarget(GameGloble.MainActor.transform.position);
        }

        /// <summary>
        /// IsSkillAutoSelectTarget is true only during the assignment of the found actor and is
        /// cleared right after.
        /// </summary>
        public static void OnClickArmyHero(int ObjectID)
        {
            GameGloble.IsSkillAutoSelectTarget = true;
            GameGloble.SelectedActor = GameGloble.FindActor(ObjectID);
            GameGloble.IsSkillAutoSelectTarget = false;
        }

        /// <summary>
        /// Writes the flag only when it changes value.
        /// </summary>
        public static void SetCanBuyEquipment(bool Value)
        {
            if (UIGlobal.CanBuyEquipment != Value)
            {
                UIGlobal.CanBuyEquipment = Value;
            }
        }

        /// <summary>
        /// Copies the level message row into UIGlobal.LvUpData, reusing the object or creating it
        /// when null. A missing row sets LvUpData to null, and the message bar refreshes in both
        /// cases when it exists.
        /// </summary>
        public static void OnGetLvUpMessages(ushort LvID)
        {
            TyLvMessage LvUpMes = new TyLvMessage();
            LvUpMes = DBALvMessage.FindItem(LvID);
            if (LvUpMes != null)
            { 
                if (UIGlobal.LvUpData == null) UIGlobal.LvUpData = new LvUpMessage();
                UIGlobal.LvUpData.Lv = LvUpMes.Lv;
                UIGlobal.LvUpData.type = LvUpMes.type;
                UIGlobal.LvUpData.Messages = LvUpMes.Messages;
            }
            else
            {
                UIGlobal.LvUpData = null;

            }
            if (UIGlobal.theMessageBarControl != null)
            {
                UIGlobal.theMessageBarControl.UpdateLvUpUnlockFunc();
            }

        }

        /// <summary>
        /// Rebuilds both promotion lists from scratch. Rows of type 2 only add their ID to
        /// PromoHeroSkinIDList; all others become PromotionsType entries. The finished notice fires
        /// even when the source list is null.
        /// </summary>
        public static void OnGetPromotionClassData()
        {
            UIPromotionGlobal.AllPromotion.Clear();
            UIGlobal.PromoHeroSkinIDList.Clear();
            List<TyPromotion> List = GamePromotions.GetPromotion();
            if (List != null)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    if (List[i].type == 2)
                    {
                        UIGlobal.PromoHeroSkinIDList.Add(List[i].ID);
                        continue;
                    }

                    PromotionsType Type = new PromotionsType();
                    Type.ID = List[i].ID; ;
                    Type.type = List[i].type;
                    Type.IconID = List[i].IconID;
                    Type.name = List[i].name;
                    Type.OriginalPrice = List[i].OriginalPrice;
                    Type.NowPrice = List[i].NowPrice;
                    Type.Items = List[i].Items;
                    UIPromotionGlobal.AllPromotion.Add(Type);
                }
            }
            UIPromotionGlobal.OnGetPromotionDataFinished();
        }

        /// <summary>
        /// Rebuilds the pay list and the month card list for the current purchase channel. Month
        /// card prices come from the pay rows of type Pay_MonthCard.
        /// </summary>
        public static void OnUpdateHallPurchase()
        {
            //构成卡片价格
            Dictionary<int, int> moneyCard = new Dictionary<int, int>();

            UIPayGlobal.PayList.Clear();
            UIPayGlobal.MonthCardList.Clear();

            //返回购买信息
            List<TyRecharge> purchases = RechargeList.FindPurchaseInfoByChannel(GameMain.PurchaseChannel);
            foreach (TyRecharge item in purchases)
            {
                PayInfo info = new PayInfo();
                info.ID = item.ID;
                info.Flag = item.Flag;
                info.Type = (PayType)item.Type;
                info.Price = item.Price;
                info.VC = item.BaseVc;
                // VC shows the base amount and Rebate the extra. For example, a row with VC 120
                // and BaseVc 100 gives VC 100 and Rebate 20.
                info.Rebate = (item.VC - item.BaseVc);
                info.appId = item.appId;
                info.wareId = item.wareId;
                info.notifyUrl = item.notifyUrl;
                info.priKey = item.priKey;
                info.Describe = item.Describe;
                info.OriginalCostorCardID = item.OriginalCostorCardID;
                info.SubText = item.SubText;
                UIPayGlobal.PayList.Add(info);
                if (info.Type == PayType.Pay_MonthCard)
                {
                    // Dictionary.Add throws on a duplicate key, so two month card pay rows with
                    // the same card ID raise an exception.
                    moneyCard.Add(info.OriginalCostorCardID, info.Price);
                }
            }

            //返回月卡信息
            List<TyMonthCard> cards = MonthCardList.FindMonthCardInfo();
            // Counts the cards whose IsOpen is set, for MonthCardOpenCount.
            int Count = 0;
            foreach (TyMonthCard item in cards)
            {
                if (item.IsOpen)
                    Count += 1;
                MonthCardInfo mc = new MonthCardInfo();
                mc.CardID = item.CardID;
                mc.DayCount = item.DayCount;
                mc.GetAtOnce = item.GetAtOnce;
                mc.GetOneDay = item.GetOneDay;
                mc.AllGet = item.AllGet;
                mc.Bonus = item.Bonus;
                mc.LotCount = item.LotCount;
                mc.IsOpen = item.IsOpen;
                int num;
                // A card with no matching pay row gets price 0, since TryGetValue sets num to its
                // default on a miss.
                moneyCard.TryGetValue(mc.CardID, out num);
                mc.Price = num;
                UIPayGlobal.MonthCardList.Add(mc);
            }

            UIPayGlobal.MonthCardOpenCount = Count;
            UIPayGlobal.UpdatePayScene();
        }

        public static void OnGetLvAward(byte index)
        {
            GameGloble.myNetwork.SendBytePacket(10191, index);
        }

        public static void OnSendBill(string bill)
        {
            GameGloble.myNetwork.SendPurchaseBill(bill);
        }
        public static void OnPurchaseRequest(string ItemID)
        {
            GameGloble.myNetwork.SendPurchaseRequest(ItemID);
        }

        public static void ShowDebugMessage(string Text)
        {
            UIGlobal.ShowDebugMessage(Text);
        }

        /// <summary>
        /// Plays, saves or deletes by video ID through GameRecorder.
        /// </summary>
        public static void OnPlayVideo(byte Type, string ID)
        {
            GameRecorder.PlayVideo(ID);
        }

        public static void OnSaveVideo(byte Type, string ID, string name)
        {
            GameRecorder.SaveTempVideoToLocal(ID, name);
        }
        public static void OnDeleteVideo(byte Type, string ID)
        {
            GameRecorder.DeleteVideo(ID);
        }
        public static void OnUpLoadVideo(byte Type, string ID)
        {
        }
        public static void OnDownLoadVideo(byte Type, string ID)
        {
        }

		
        public static void OnGetTaskReward(ushort taskID)
        {
            GameGloble.myNetwork.SendWordPacket(144, taskID);
        }
        /// <summary>
        /// Only logs the task ID; no packet is sent.
        /// </summary>
        public static void OnRefreshTask(ushort taskID)
        {
			
            Debug.Log("Refresh Task:" + taskID);
        }
		
        public static void OnLockTask(int taskID)
        {
        }
		
        public static void OnCancelLockTask(int taskID)
        {

        }

        /// <summary>
        /// Rebuilds the guild activate item list from the guild item table, skipping rows whose
        /// ItemActiveType is 1. Names and descriptions come from the hall item cache.
        /// </summary>
        public static void OnQueryGuildActivateItem()
        {
            List<TyGuildItem> lst = GameGuildItem.GetGuildItemList();
            UIGuildGlobal.GuildActivateItemList.Clear();
            for (int i = 0; i < lst.Count; i ++ )
            {
                GuildActivateTeamType GATtype = new GuildActivateTeamType();
                if (lst[i].ItemActiveType == 1)
                    continue;
                GATtype.ID = lst[i].ID;
                GATtype.ItemIconID = lst[i].ItemIconID;
                GATtype.Type = lst[i].Type;
                GATtype.LvLimite = lst[i].LvLimite;
                GATtype.NumLimite = lst[i].NumLimite;
                GATtype.ItemActiveType = lst[i].ItemActiveType;
                GATtype.AddTime = lst[i].AddTime;
                // Only the first element of each cost and exchange array is used, so those arrays
                // must not be empty.
                GATtype.CostType = lst[i].CostType[0];
                GATtype.CostValue = lst[i].CostValue[0];
                GATtype.ExcType = lst[i].ExcType[0];
                GATtype.ExcValue = lst[i].ExcValue[0];
                GATtype.ItemType = lst[i].ItemType;
                // An item counts as activated once the guild level has reached its level limit.
                // For example, a limit of 3 with guild level 2 gives false.
                if (lst[i].LvLimite <= UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLevel)
                    GATtype.IsActivate = true;
                else
                    GATtype.IsActivate = false;
                // Name and description are filled only when the cached item is a HallConsum. The
                // use count and its unit come from any cached item, and a missing item gets empty
                // name and description.
                UICache.HallItem item = UICache.HallItemsCache.FindHallItem(lst[i].ID);
                if (item != null)
                {
                    UICache.HallConsum consume = item.Item as UICache.HallConsum;
                    if (consume != null)
                    {
                        GATtype.ItemName = consume.Name;
                        GATtype.ItemDes = consume.Describe;
                    }
                    GATtype.UseCount = item.LimitCount;
                    GATtype.UseString = item.limitUnit;
                }
                else
                {
                    GATtype.ItemName = string.Empty;
                    GATtype.ItemDes = string.Empty;
                }

                UIGuildGlobal.GuildActivateItemList.Add(GATtype);
            }
            UIGuildGlobal.GameUpdateGuildActivateItem();
        }


        public static void OnQueryTalentDescribe(int talentID,int currLevel)
        {
            UIService.QueryTalentDescribe((ushort)talentID, (byte)currLevel);
        }



        /// <summary>
        /// Only pages 0 to 5 and talent classes 0 to 2 are sent; anything else is ignored.
        /// </summary>
        public static void OnSaveTalents(int page, int talentClass, byte[] talents)
        {
            if (page < 0 || page > 5)
                return;
            if (talentClass < 0 || talentClass > 2)
                return;
            GameGloble.myNetwork.SendSetTalent((byte)page, (byte)talentClass, talents);
        }

        public static void OnSelectTalent(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex > 5)
                return;

            GameGloble.myNetwork.SendBytePacket(148, (byte)pageIndex);
        }
		
        public static void OnGetInviteCode()
        {
            GameGloble.myNetwork.SendBasePacket(10401);
        }
        /// <summary>
        /// Gold and cash invite rewards share packet 10403 and differ only in the byte, 1 or 2.
        /// </summary>
        public static void OnGetInviteGold()
        {
            GameGloble.myNetwork.SendBytePacket(10403, 1);
        }
        public static void OnGetInviteCash()
        {
            GameGloble.myNetwork.SendBytePacket(10403, 2);
        }
		
        public static void OnActiveInvite(string name)
        {
            GameGloble.myNetwork.SendStringPacket(10402, name, 18);
        }

        /// <summary>
        /// Result 0 builds a client token and logs in with AT. Result 1 and result 2 show a notice.
        /// Every result other than 0 ends by closing round loading.
        /// </summary>
        public static void OnSDKLoginResoult(int resoult,string AT)
        {
            if (resoult == 0)
            {
                UIGlobal.GameShowRoundLoad();
                // The token source joins the platform and channel, AT and the current local time
                // as a string, so each login gets a new value.
                string SDKPName = "" + SDKManager.GetPlatform() + SDKManager.GetChannel();

                string strClientSign = SDKPName + AT + System.DateTime.Now.ToString();
				
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(strClientSign);
				
                MD5 MD5SP = new MD5CryptoServiceProvider();
                buffer = MD5SP.ComputeHash(buffer);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < buffer.Length; i++)
                {
                    sb.Append(buffer[i].ToString("X2"));
                }
                // MD5 yields 16 bytes, which "X2" turns into 32 uppercase hex characters, so
                // Substring(0, 32) keeps the whole hash.
                strClientSign = sb.ToString().Substring(0, 32);

                GameGloble.PlayerInfo.ClientToken = strClientSign;

				
                // Facebook logins pass single spaces as user and password. Other logins decrypt
                // the stored GUIID and GUIPWD back to plain text before OnLogin encrypts them
                // again.
                if(UILoginGlobal.IsFaceBookLogin==true){
					
				
                    OnLogin(" ", " ", AT);
				
				
			}
			else{
				
				OnLogin(GameGloble.crypt.DecryptLocalString(UILoginGlobal.GUIID), GameGloble.crypt.DecryptLocalString(UILoginGlobal.GUIPWD), AT);
				
			}
                // Returns before CloseRoundLoad, so the loading indicator shown by OnLogin stays
                // up.
                return;
            }
            else if (resoult == 2)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, "Login failed", null);
            }
            else if (resoult == 1)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, "Login canceled", null);
            }

            UIGlobal.CloseRoundLoad();
        }

        /// <summary>
        /// Closes round loading first. On non-third-party platforms it then does nothing. Result 0
        /// builds the same kind of client token as login and registers; results 1, 2 and 3 show
        /// their notices.
        /// </summary>
        public static void OnSDKRegisterResoult(int resoult, string AT)
        {

            UIGlobal.CloseRoundLoad();
            if (SDKManager.NotThirdPlatform())
            { }
            else if (resoult == 0)
            {
                string SDKPName = "" + SDKManager.GetPlatform() + SDKManager.GetChannel();

                string strClientSign = SDKPName + AT + System.DateTime.Now.ToString();

                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(strClientSign);

                MD5 MD5SP = new MD5CryptoServiceProvider();
                buffer = MD5SP.ComputeHash(buffer);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < buffer.Length; i++)
                {
                    sb.Append(buffer[i].ToString("X2"));
                }
                strClientSign = sb.ToString().Substring(0, 32);


                GameGloble.PlayerInfo.ClientToken = strClientSign;
                // Registration here passes an empty activation number, and AT goes to the
                // third-party send path.
                OnRegist(GameGloble.crypt.DecryptLocalString(UILoginGlobal.GUIID), GameGloble.crypt.DecryptLocalString(UILoginGlobal.GUIPWD), string.Empty, AT);
            }
            else if (resoult == 2)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, "Register failed", null);
            }
            else if (resoult == 1)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, "Register canceled", null);
            }
            else if (resoult == 3)
            {
                UIService.ShowLocalMessage(theMessageType.Notice, "Register same name", null);
            }
        }

        /// <summary>
        /// Maps the hall channel to the talk type sent: 4 becomes 2, 3 becomes 4 and 1 stays 1. Any
        /// other channel drops the text.
        /// </summary>
        public static void OnSendHallChatInfo(byte Channel, string ChatStr)
        {
            if (Channel == 4)
            {
                GameGloble.myNetwork.SendPlayerTalking(2, ChatStr);
            }
            else if (Channel == 3)
            {
                GameGloble.myNetwork.SendPlayerTalking(4, ChatStr);
            }
            else if (Channel == 1)
            {
                GameGloble.myNetwork.SendPlayerTalking(1, ChatStr);
            }
        }

        public static void OnShareFbFriendAdd()
        {
            GameGloble.myNetwork.SendBasePacket(10412);
        }

        public static void OnGetShareAward(byte Index)
        {
            GameGloble.myNetwork.SendBytePacket(10411, Index);
        }

        /// <summary>
        /// Quitting a watched battle uses the same path as leaving one's own fight.
        /// </summary>
        public static void OnQuitWatchBattle()
        {
            OnLeaveFight();
        }
    }
}
