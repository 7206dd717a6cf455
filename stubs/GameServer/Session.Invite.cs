// Stands in for the game's server (not part of this project, not rebuilt): a friend invited to a room and a
// friend's room asked for. Layouts: the client's handlers HandleInviteRoom (190), HandleApplyEnterRoom (191) and
// HandleEnterFriendRoom (192) in src/Game/GameNetwork.Hall.cs.
using System;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        /// <summary>Why the friend's room cannot be entered, as 192 tells it (1 not in a room, 2 full, 0 gone), or -1.</summary>
        static int RoomRefusal(Player friend)
        {
            if (friend == null || friend.Room == null)
                return 1;
            if (friend.Room.MatchType != 0 || friend.Fight != null || !Rooms.All.Contains(friend.Room))
                return 0;
            return friend.Room.Seats.All(s => s.Taken) ? 2 : -1;
        }

        /// <summary>192 (HandleEnterFriendRoom): [friend's name 18][byte why].</summary>
        void SendRoomRefusal(string friendName, int why)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ENTER_FRIEND_ROOM);
            reply.AddDelphiStringByUTF8(friendName, 18);
            reply.AddByte((byte)why);
            Send(reply);
        }

        /// <summary>139 (UIEvent.OnInviteFriendEnterRoom) [friend's name 18], from a player in a room: 190 [the
        /// inviter's name 18] to that friend, when online in the hall.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_INVITE_FRIEND)]
        void HandleInviteFriend(PacketBuffer msg)
        {
            Player friend = Named(msg);
            lock (Store.Locker)
            {
                bool sent = Player != null && Player.Room != null && friend != null && Player.Friends.Contains(friend) && StateOf(friend) == 1;
                Say("invite '" + msg.GetDelphiStringByUTF8(4) + "' to the room: " + (sent ? "sent" : "no friend of that name in the hall"));
                if (sent)
                    SendName(Of(friend), MsgType.MSG_HALL_NOTIFY_INVITE_FRIEND, Player.NickName);
            }
        }

        /// <summary>140 (UIService.InviteEnterRoomOperation) [inviter's name 18][byte 1 yes, 0 no]: yes enters the
        /// inviter's room (EnterRoom, its password waived), or 192 tells why not.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_APPLY_FRIEND)]
        void HandleAnswerInvitation(PacketBuffer msg)
        {
            Player inviter = Named(msg);
            string name = msg.GetDelphiStringByUTF8(4);
            bool yes = msg.GetInt8(23) == 1;
            lock (Store.Locker)
            {
                int why = RoomRefusal(inviter);
                Say("invitation of '" + name + "': " + (!yes ? "refused" : why < 0 ? "accepted" : "room not open (" + why + ")"));
                if (yes && why >= 0)
                    SendRoomRefusal(name, why);
                else if (yes)
                    EnterRoom(inviter.Room.ID, inviter.Room.Password);
            }
        }

        /// <summary>141 (UIEvent.OnEnterFriendRoom) [friend's name 18]: the friend, in a room, is asked to let the
        /// player in (191 [player's name 18]; the friend may invite, 139), or 192 tells why not.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_ENTER_FRIEND_ROOM)]
        void HandleAskFriendRoom(PacketBuffer msg)
        {
            Player friend = Named(msg);
            string name = msg.GetDelphiStringByUTF8(4);
            lock (Store.Locker)
            {
                int why = Player == null ? 0 : RoomRefusal(friend);
                Say("asks to join the room of '" + name + "': " + (why < 0 ? "asked" : "room not open (" + why + ")"));
                if (why >= 0)
                    SendRoomRefusal(name, why);
                else
                    SendName(Of(friend), MsgType.MSG_HALL_NOTIFY_APPLY_FRIEND, Player.NickName);
            }
        }
    }
}
