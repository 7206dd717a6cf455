// Stands in for the game's server (not part of this project, not rebuilt): hall chat and the horn. World chat goes to
// every player in the hall, the sender too; guild chat to the guild's members in the hall; the horn, a horn taken
// from the bag, to every player in the hall as the rolling message.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        const byte GuildChannel = 2;   // ChatChannelType
        const byte WorldChannel = 4;
        const byte HornChannel = 9;    // UIService.GuildChat's horn channel

        /// <summary>The connections of the players in the hall.</summary>
        static List<Session> InHall()
        {
            lock (Open)
            {
                return Open.Where(s => s.Player != null).ToList();
            }
        }

        /// <summary>
        /// 20201 [byte channel][utf8 text]: 25201 [byte channel][sender name 18][utf8 text] to the world (4) or to the
        /// sender's guild (2).
        /// </summary>
        [Request(MsgType.MSG_SOCIAL_CLIENT_PLAYER_TALKING)]
        void HandlePlayerTalking(PacketBuffer msg)
        {
            Player player = Player;
            byte channel = msg.GetInt8(4);
            if (player == null || (channel != WorldChannel && channel != GuildChannel))
            {
                Say("chat on channel " + channel + ": not answered (the world and the guild are answered)");
                return;
            }
            List<Session> hearing = InHall();
            if (channel == GuildChannel)
            {
                Guild guild = player.Guild;
                hearing = hearing.Where(s => guild != null && s.Player.Guild == guild).ToList();
            }
            PacketBuffer reply = Begin(MsgType.MSG_SOCIAL_NOTIFY_PLAYER_TALKING);
            reply.AddByte(channel);
            reply.AddDelphiStringByUTF8(player.NickName, 18);
            reply.AddBytes(msg.GetBytes(5, msg.Length - 5));
            foreach (Session to in hearing)
                to.Send(reply);
            Say((channel == WorldChannel ? "world" : "guild") + " chat of " + player.NickName + " to " + hearing.Count + " players");
        }

        /// <summary>
        /// 136 [byte 9][name 18][utf8 text]: a horn (tb_Things Class 99 Type 2, as HallConsumBagCache counts it) taken
        /// from the bag, then 601 [byte 9][name 18][utf8 text] to every player in the hall.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_HORN_CHAT)]
        void HandleHornChat(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            HashSet<string> horns = new HashSet<string>(Tables.Rows("tb_Things")
                .Where(row => Tables.Int(row, "Class") == 99 && Tables.Int(row, "Type") == 2).Select(row => row["ID"]));
            BagItem stack;
            lock (Store.Locker)
            {
                stack = player.Bag.Find(item => horns.Contains(item.ItemID.ToString()));
            }
            if (stack == null || TakeItem(player, stack.MakeID, 1) == null)
            {
                Say("horn of " + player.NickName + ": no horn in the bag");
                return;
            }
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_CHAT);
            reply.AddByte(HornChannel);
            reply.AddDelphiStringByUTF8(player.NickName, 18);
            reply.AddBytes(msg.GetBytes(24, msg.Length - 24));
            List<Session> hearing = InHall();
            foreach (Session to in hearing)
                to.Send(reply);
            Say("horn of " + player.NickName + " to " + hearing.Count + " players");
        }
    }
}
