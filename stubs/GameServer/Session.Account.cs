// Stands in for the game's server (not part of this project, not rebuilt): the account jobs (hand-shake, ping,
// device info, register, log in, change password, create the actor) and what a player gets on reaching the hall.
using System;
using System.Security.Cryptography;
using System.Text;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        #region requests

        /// <summary>SendPingPacket: [float Time.time][ushort last ping]. Answer: the same float (HandlePingGate).</summary>
        [Request(MsgType.MSG_CLIENT_PING_GATE)]
        void HandlePing(PacketBuffer msg)
        {
            float time = BitConverter.ToSingle(msg.mBuffer, 4);
            Send(MsgType.MSG_CLIENT_PING_GATE, BitConverter.GetBytes(time));
        }

        /// <summary>
        /// SendHandsShake: [ushort client version]. Answer (HandleHandsShake): [uint EncryptKey][ushort DynamicKey],
        /// new random keys for this connection; the login packets that follow are encrypted with EncryptKey.
        /// </summary>
        [Request(MsgType.MSG_USER_HANDS_SHAKE)]
        void HandleHandsShake(PacketBuffer msg)
        {
            ushort version = (ushort)msg.GetInt16(4);
            byte[] random = new byte[6];
            do
            {
                RandomNumberGenerator.Fill(random);
                encryptKey = BitConverter.ToUInt32(random, 0);
            } while (encryptKey == 0);
            dynamicKey = BitConverter.ToUInt16(random, 4);
            Say("hand-shake, client version " + version + " -> key " + encryptKey.ToString("X8"));
            PacketBuffer reply = Begin(MsgType.MSG_USER_HANDS_SHAKE);
            reply.AddBytes(BitConverter.GetBytes(encryptKey));
            reply.AddBytes(BitConverter.GetBytes(dynamicKey));
            Send(reply);
        }

        /// <summary>
        /// SendDeviceInfo (XORMessage'd): length-prefixed UTF-8 texts and ints describing the device. Kept in the log.
        /// </summary>
        [Request(MsgType.MSG_USER_DEVICE_INFO)]
        void HandleDeviceInfo(PacketBuffer msg)
        {
            msg.XORMessage();
            int at = 4;
            string deviceType = ReadShortUTF8(msg, ref at);
            string deviceModel = ReadShortUTF8(msg, ref at);
            ReadShortUTF8(msg, ref at);   // device id
            string graphics = ReadShortUTF8(msg, ref at);
            at += 4;                      // graphics memory
            string system = ReadShortUTF8(msg, ref at);
            at += 4;                      // system memory
            ReadShortUTF8(msg, ref at);   // processor
            at += 4;                      // processor count
            int width = msg.GetInt32(at);
            int height = msg.GetInt32(at + 4);
            at += 8;
            string version = ReadShortUTF8(msg, ref at);
            string network = ReadShortUTF8(msg, ref at);
            Say("device: " + deviceType + ", " + deviceModel + ", " + system + ", " + graphics + ", " + width + "x" + height
                + ", version " + version + ", " + network);
        }

        /// <summary>
        /// SendCryptLoginAccount (DoMyEncrypt'd): [Delphi account 20][MD5 password 16].
        /// Answer: 22 [byte result][byte havePlayer][byte phone bound] (HandleLoginVerify), then 36 the player
        /// (HandleLoginPlayerInfo).
        /// </summary>
        [Request(MsgType.MSG_USER_LOGIN)]
        void HandleLogin(PacketBuffer msg)
        {
            msg.DoMyEncrypt(encryptKey);
            string name = msg.GetDelphiString(4);
            byte[] password = msg.GetBytes(25, 16);
            byte result;
            Player player = null;
            lock (Store.Locker)
            {
                Account found;
                if (!Store.Accounts.TryGetValue(name, out found))
                {
                    result = ResultText.IDWrong;
                }
                else if (!SameBytes(found.PasswordMD5, password))
                {
                    result = ResultText.PWDEmpty;
                }
                else
                {
                    result = ResultText.Ok;
                    account = found;
                    player = found.Player;
                }
            }
            Say("login '" + name + "': " + (result == ResultText.Ok ? "ok" + (player == null ? ", no actor yet" : ", actor " + player.NickName)
                : result == ResultText.IDWrong ? "no such account" : "wrong password"));
            PacketBuffer reply = Begin(MsgType.MSG_USER_LOGIN_VERIFY);
            reply.AddByte(result);
            reply.AddByte((byte)(player != null ? 1 : 0));
            reply.AddByte((byte)(result == ResultText.Ok && Phones.IsBound(name) ? 1 : 0));
            Send(reply);
            if (player != null)
                EnterHall(player);
        }

        /// <summary>
        /// SendRegistAccount (DoMyEncrypt'd): [Delphi account 20][MD5 password 16][MD5 super password 16];
        /// SendRegistAccountByReal: [Delphi account 20][MD5 password 16][Delphi UTF-8 real name 18][Delphi id 18].
        /// Answer: 25 [byte result]; when 0 the connection is logged in to the new account (no actor yet).
        /// </summary>
        [Request(MsgType.MSG_USER_REGIST)]
        void HandleRegist(PacketBuffer msg)
        {
            HandleRegist(msg, false);
        }

        [Request(MsgType.MSG_USER_REAL_REGIST)]
        void HandleRealRegist(PacketBuffer msg)
        {
            HandleRegist(msg, true);
        }

        void HandleRegist(PacketBuffer msg, bool byReal)
        {
            msg.DoMyEncrypt(encryptKey);
            string name = msg.GetDelphiString(4);
            Account made = new Account();
            made.Name = name;
            made.PasswordMD5 = msg.GetBytes(25, 16);
            if (byReal)
                made.RealName = msg.GetDelphiStringByUTF8(41);
            byte result;
            lock (Store.Locker)
            {
                if (name.Trim().Length == 0)
                {
                    result = ResultText.IDLengthWrong;
                }
                else if (Store.Accounts.ContainsKey(name))
                {
                    result = ResultText.IDUsed;
                }
                else
                {
                    Store.Accounts.Add(name, made);
                    account = made;
                    result = ResultText.Ok;
                }
            }
            Say("register '" + name + "'" + (byReal ? " (real name " + made.RealName + ")" : string.Empty) + ": "
                + (result == ResultText.Ok ? "made, logged in" : result == ResultText.IDUsed ? "name taken" : "empty name"));
            PacketBuffer reply = Begin(MsgType.MSG_USER_REGIST_RESULT);
            reply.AddByte(result);
            Send(reply);
        }

        /// <summary>
        /// SendChangePassword (DoMyEncrypt'd): [Delphi account 20][MD5 old password 16][MD5 new password 16].
        /// Answer: 29 [byte result].
        /// </summary>
        [Request(MsgType.MSG_USER_CHANGE_PASSWORD)]
        void HandleChangePassword(PacketBuffer msg)
        {
            msg.DoMyEncrypt(encryptKey);
            string name = msg.GetDelphiString(4);
            byte[] oldPassword = msg.GetBytes(25, 16);
            byte[] newPassword = msg.GetBytes(41, 16);
            byte result;
            lock (Store.Locker)
            {
                Account found;
                if (!Store.Accounts.TryGetValue(name, out found))
                {
                    result = ResultText.IDWrong;
                }
                else if (!SameBytes(found.PasswordMD5, oldPassword))
                {
                    result = ResultText.PWDEmpty;
                }
                else
                {
                    found.PasswordMD5 = newPassword;
                    result = ResultText.Ok;
                }
            }
            Say("change password of '" + name + "': " + (result == ResultText.Ok ? "changed"
                : result == ResultText.IDWrong ? "no such account" : "wrong old password"));
            PacketBuffer reply = Begin(MsgType.MSG_USER_CHANGE_PASSWORD_RESULT);
            reply.AddByte(result);
            Send(reply);
        }

        /// <summary>
        /// SendCreateActor: [Delphi UTF-8 name 18][byte head id], from the logged-in connection.
        /// Answer: 34 [byte result]; when 0, 36 the new player (HandleLoginPlayerInfo).
        /// </summary>
        [Request(MsgType.MSG_USER_CREATE_ACTOR)]
        void HandleCreateActor(PacketBuffer msg)
        {
            string nickName = msg.GetDelphiStringByUTF8(4);
            byte faceID = msg.GetInt8(23);
            if (account == null)
            {
                Say("create actor '" + nickName + "' before logging in: not answered");
                return;
            }
            byte result;
            Player player;
            lock (Store.Locker)
            {
                player = account.Player;
                if (player != null)
                {
                    result = ResultText.Ok;     // the account has its actor already: it is sent again
                }
                else if (nickName.Trim().Length == 0)
                {
                    result = ResultText.NameEmpty;
                }
                else if (Encoding.UTF8.GetByteCount(nickName) > 18)
                {
                    result = ResultText.NameLengthWrong;
                }
                else if (Store.Players.ContainsKey(nickName))
                {
                    result = ResultText.NiceNameUsed;
                }
                else
                {
                    player = new Player();
                    player.NickName = nickName;
                    player.FaceID = faceID;
                    account.Player = player;
                    Store.Players.Add(nickName, player);
                    result = ResultText.Ok;
                }
            }
            Say("create actor '" + nickName + "' head " + faceID + " for '" + account.Name + "': "
                + (result == ResultText.Ok ? "made " + player.NickName : result == ResultText.NiceNameUsed ? "name taken" : "bad name"));
            PacketBuffer reply = Begin(MsgType.MSG_CREATE_ACTOR_RESULT);
            reply.AddByte(result);
            Send(reply);
            if (result == ResultText.Ok)
                EnterHall(player);
        }

        #endregion

        #region what a player gets on reaching the hall

        /// <summary>
        /// 36 MSG_LOGIN_PLAYER_INFO in the layout DPlayerInfo.InitWithBuffer(netMessage, 4) reads:
        /// the player's name, level, exp, head, gold and cash; the fight scores that the fights' ends kept (KeepFightEnd);
        /// the other records, awards and VIP fields, which the stand-in does not keep: zero; then the lottery boxes.
        /// </summary>
        [AtLogin(0)]
        void SendPlayerInfo(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_LOGIN_PLAYER_INFO);
            lock (Store.Locker)
            {
                reply.AddDelphiStringByUTF8(player.NickName, 18);       // NickName
                reply.AddByte(player.Level);                           // Level
                reply.AddBytes(BitConverter.GetBytes(player.Exp));     // Exp
                reply.AddByte(player.FaceID);                          // FaceID
                reply.AddBytes(BitConverter.GetBytes(player.Gold));    // Gold
                reply.AddBytes(BitConverter.GetBytes(player.Cash));    // Cash
            }
            for (int i = 0; i < 4; i++)
                reply.AddBytes(BitConverter.GetBytes(0));              // Score, AllKiller, AllAssist, AllKillMonster
            foreach (int score in new[] { player.Score5v5, player.Score3v3, player.MVPScore3v3, player.MVPScore5v5 })
                reply.AddBytes(BitConverter.GetBytes((short)score));   // FightingScore5v5/3v3, MVPScore3v3/5v5 (KeepFightEnd)
            reply.AddByte(0);                                          // SummonSkill1 (0: none)
            reply.AddByte(0);                                          // SummonSkill2
            reply.AddByte(0);                                          // SelectedTalent
            for (int i = 0; i < 5; i++)
                reply.AddByte(0);                                      // AwardPayValue, Award7DayValue, AwardMonthsDay, AwardMonthsValue, AwardMonthsRepairNum
            for (int i = 0; i < 3; i++)
                reply.AddBytes(BitConverter.GetBytes((ushort)0));      // AwardLevelFlag, AwardFirstWinMinute, MonthCardDay
            reply.AddByte(0);                                          // VIPLevel
            AddLotteryFields(reply, player);                           // LotteryWoodCount .. LotteryNeedMoneys[4] (Session.Lottery.cs)
            Send(reply);
            Say("player info: " + player.NickName + " level " + player.Level + " head " + player.FaceID
                + " gold " + player.Gold + " cash " + player.Cash);
        }

        /// <summary>
        /// 15401 MSG_HALL_NOTIFY_LEAGUE_INFOS (HandleLeagueInfos), the league record in DPlayerInfo's field order:
        /// [int total][int won][ushort last 50][ushort won of them][byte league][byte sub level][sbyte honour]
        /// [byte verifying][byte verify games][byte verify wins][byte promoting][byte promotion games][byte promotion wins]
        /// [10 x byte promotion results]. This server runs no league games: the record of a player who has played none.
        /// </summary>
        [AtLogin(1)]
        void SendLeagueInfos(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_LEAGUE_INFOS);
            reply.AddBytes(BitConverter.GetBytes(0));                  // LeagueTotalCount
            reply.AddBytes(BitConverter.GetBytes(0));                  // LeagueTotalWin
            reply.AddBytes(BitConverter.GetBytes((ushort)0));          // LeagueLastCount
            reply.AddBytes(BitConverter.GetBytes((ushort)0));          // LeagueLastWin
            for (int i = 0; i < 9 + 10; i++)
                reply.AddByte(0);                                      // level, sub level, honour, verify x3, level-up x3, PromotedGames[10]
            Send(reply);
            Say("league: no league games");
        }

        /// <summary>15201 MSG_HALL_NOTIFY_BAGITEMS (HandleBagItems): [byte n] n x [uint MakeID][ushort ItemID][byte Count].</summary>
        [AtLogin(2)]
        void SendBagItems(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_BAGITEMS);
            int count;
            lock (Store.Locker)
            {
                count = player.Bag.Count;
                reply.AddByte((byte)count);
                foreach (BagItem item in player.Bag)
                {
                    reply.AddBytes(BitConverter.GetBytes(item.MakeID));
                    reply.AddBytes(BitConverter.GetBytes(item.ItemID));
                    reply.AddByte(item.Count);
                }
            }
            Send(reply);
            Say("bag: " + count + " stacks");
        }

        #endregion
    }
}
