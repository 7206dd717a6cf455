// Stands in for the game's server (not part of this project, not rebuilt): the Facebook invite missions of the friends
// screen, what the player has of them on reaching the hall (15271).
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public int InvitedFriends;                                       // friends who came by the player's Facebook invite
        public HashSet<int> InviteAwardsTaken = new HashSet<int>();      // tb_awards ids (Class 6) taken
    }

    partial class Session
    {
        /// <summary>15271 SHARE_INFO [ushort friends invited][byte n] n x [byte taken 1/0], one per invite award of
        /// tb_awards (Class 6), in the table's order. Invites go through the sign-in stand-in, which never completes
        /// one, so the count stays as it is kept.</summary>
        [AtLogin(10)]
        void SendShareInfo(Player player)
        {
            List<int> awards = Tables.Rows("tb_awards").Where(row => Tables.Int(row, "Class") == 6).Select(row => Tables.Int(row, "ID")).ToList();
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_SHARE_INFO);
            lock (Store.Locker)
            {
                reply.AddBytes(BitConverter.GetBytes((ushort)player.InvitedFriends));
                reply.AddByte((byte)awards.Count);
                foreach (int award in awards)
                    reply.AddByte(player.InviteAwardsTaken.Contains(award) ? (byte)1 : (byte)0);
            }
            Send(reply);
            Say("share info: " + player.InvitedFriends + " friends invited, " + player.InviteAwardsTaken.Count + " of " + awards.Count + " invite awards taken");
        }
    }
}
