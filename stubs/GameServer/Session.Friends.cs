// Stands in for the game's server (not part of this project, not rebuilt): friends. Each player's friends, the
// friend requests waiting for an answer and the players met who are not friends (the strangers list); the lists
// and the online state at login and on change; requests, answers and private chat relayed to the other player.
// Layouts: the client handlers in src/Assets/GameFramework/GameNetwork.Social.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public List<Player> Friends = new List<Player>();
        public List<Player> FriendRequests = new List<Player>();   // players who asked to be friends, not answered yet
        public List<Player> Met = new List<Player>();              // players met through a friend request, the latest last
    }

    partial class Session
    {
        const int MaxMet = 20;

        /// <summary>A player's state in the lists and in 572: 0 offline, 1 in the hall, 2 in a running fight, 5 in a
        /// room (FriendsControl.OnClickLookChatMessage).</summary>
        static byte StateOf(Player player)
        {
            if (Of(player) == null)
                return 0;
            if (player.Fight != null)
                return player.Fight.Over ? (byte)1 : (byte)2;
            return player.Room != null ? (byte)5 : (byte)1;
        }

        /// <summary>The other player's name sent with a request: [name 18] after the header.</summary>
        static Player Named(PacketBuffer msg)
        {
            Player player;
            lock (Store.Locker)
            {
                return Store.Players.TryGetValue(msg.GetDelphiStringByUTF8(4), out player) ? player : null;
            }
        }

        /// <summary>The player that the request [name 18] names, when both players exist and change (made under the
        /// store's lock) holds for them; else null. The request is logged with what came of it.</summary>
        Player Change(PacketBuffer msg, string request, string done, string notDone, Func<Player, Player, bool> change)
        {
            Player player = Player;
            Player other = Named(msg);
            bool changed;
            lock (Store.Locker)
            {
                changed = player != null && other != null && change(player, other);
            }
            Say(request + " '" + msg.GetDelphiStringByUTF8(4) + "': " + (changed ? done : notDone));
            return changed ? other : null;
        }

        /// <summary>Sends a reply made of one name: [name 18].</summary>
        static void SendName(Session to, ushort msgID, string name)
        {
            if (to == null)
                return;
            PacketBuffer reply = Begin(msgID);
            reply.AddDelphiStringByUTF8(name, 18);
            to.Send(reply);
        }

        /// <summary>555/556/557: [byte n] n x [name 18][ushort head][byte state], the online first.</summary>
        void SendRelations(ushort msgID, List<Player> players)
        {
            List<Player> sorted = players.OrderByDescending(StateOf).ToList();
            PacketBuffer reply = Begin(msgID);
            reply.AddByte((byte)sorted.Count);
            foreach (Player other in sorted)
            {
                reply.AddDelphiStringByUTF8(other.NickName, 18);
                reply.AddBytes(BitConverter.GetBytes((ushort)other.FaceID));
                reply.AddByte(StateOf(other));
            }
            Send(reply);
        }

        /// <summary>The friends (555), those idle in the hall (556) and the strangers (557).</summary>
        void SendFriendLists(Player player)
        {
            List<Player> friends, strangers;
            lock (Store.Locker)
            {
                friends = player.Friends.ToList();
                strangers = player.Met.Where(p => !player.Friends.Contains(p) && !player.FriendRequests.Contains(p)).ToList();
            }
            SendRelations(MsgType.MSG_SOCIETY_NOTIFY_FRIENDS_LIST, friends);
            SendRelations(MsgType.MSG_SOCIETY_NOTIFY_LEISURE_FRIENDS, friends.Where(p => StateOf(p) == 1).ToList());
            SendRelations(MsgType.MSG_SOCIETY_NOTIFY_UNFAMILIAR_LIST, strangers);
            Say("friends of " + player.NickName + ": " + friends.Count + ", strangers " + strangers.Count);
        }

        /// <summary>Tells the online players who have this one in their lists its state (572) and head (581).</summary>
        static void TellState(Player player)
        {
            List<Player> knowing;
            lock (Store.Locker)
            {
                knowing = Store.Players.Values.Where(p => p.Friends.Contains(player) || p.Met.Contains(player)).ToList();
            }
            byte state = StateOf(player);
            foreach (Player other in knowing)
            {
                Session to = Of(other);
                if (to == null)
                    continue;
                PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_FRIEND_STATE);
                reply.AddDelphiStringByUTF8(player.NickName, 18);
                reply.AddByte(state);
                to.Send(reply);
                reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_FRIEND_FACE);
                reply.AddDelphiStringByUTF8(player.NickName, 18);
                reply.AddBytes(BitConverter.GetBytes((ushort)player.FaceID));
                to.Send(reply);
            }
        }

        /// <summary>At login: the lists, the requests that came while offline (558 each), and the player's friends told.</summary>
        [AtLogin(10)]
        void SendFriends(Player player)
        {
            SendFriendLists(player);
            List<Player> requests;
            lock (Store.Locker)
            {
                requests = player.FriendRequests.ToList();
            }
            foreach (Player asking in requests)
                SendName(this, MsgType.MSG_SOCIETY_NOTIFY_MAKE_FRIEND, asking.NickName);
            TellState(player);
        }

        /// <summary>On leaving (the connection closed): the player's friends told it is offline.</summary>
        [AtClose]
        void LeaveHall(Player player)
        {
            TellState(player);
        }

        static void Meet(Player player, Player other)
        {
            player.Met.Remove(other);
            player.Met.Add(other);
            if (player.Met.Count > MaxMet)
                player.Met.RemoveAt(0);
        }

        /// <summary>501 [name 18]: the request goes to that player (558, at their login when offline), who is now met; 562 when refused.</summary>
        [Request(MsgType.MSG_SOCIETY_MAKE_FRIEND)]
        void HandleMakeFriend(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Named(msg);
            string refused = null;
            lock (Store.Locker)
            {
                if (player == null || other == null)
                    refused = "no such player";
                else if (other == player)
                    refused = "self";
                else if (player.Friends.Contains(other))
                    refused = "friends already";
                else if (other.FriendRequests.Contains(player))
                    refused = "asked already";
                else
                {
                    other.FriendRequests.Add(player);
                    Meet(player, other);
                    Meet(other, player);
                }
            }
            Say("friend request to '" + msg.GetDelphiStringByUTF8(4) + "': " + (refused ?? "sent"));
            if (refused != null)
            {
                SendName(this, MsgType.MSG_SOCIETY_NOTIFY_MAKE_FRIEND_FAIL, msg.GetDelphiStringByUTF8(4));
                return;
            }
            SendName(Of(other), MsgType.MSG_SOCIETY_NOTIFY_MAKE_FRIEND, player.NickName);
            SendFriendLists(player);
        }

        /// <summary>502 [name 18]: that request accepted: the asking player told (559, 581) and mailed; this one's lists sent.</summary>
        [Request(MsgType.MSG_SOCIETY_ACCEPT_FRIEND)]
        void HandleAcceptFriend(PacketBuffer msg)
        {
            Player player = Player;
            Player asking = Change(msg, "accept friend", "friends", "no such request", (self, other) =>
            {
                if (!self.FriendRequests.Remove(other))
                    return false;
                if (!self.Friends.Contains(other))
                {
                    self.Friends.Add(other);
                    other.Friends.Add(self);
                }
                return true;
            });
            if (asking == null)
                return;
            Session to = Of(asking);
            SendName(to, MsgType.MSG_SOCIETY_NOTIFY_ACCEPT_FRIEND, player.NickName);
            if (to != null)
            {
                PacketBuffer face = Begin(MsgType.MSG_SOCIETY_NOTIFY_FRIEND_FACE);
                face.AddDelphiStringByUTF8(player.NickName, 18);
                face.AddBytes(BitConverter.GetBytes((ushort)player.FaceID));
                to.Send(face);
            }
            SendMail(asking, player.NickName, "New friend: " + player.NickName, player.NickName + " accepted your friend request.");
            SendFriendLists(player);
        }

        /// <summary>503 [name 18]: that request refused: the asking player told (560).</summary>
        [Request(MsgType.MSG_SOCIETY_REFUSE_FRIEND)]
        void HandleRefuseFriend(PacketBuffer msg)
        {
            Player player = Player;
            Player asking = Change(msg, "refuse friend", "refused", "no such request", (self, other) => self.FriendRequests.Remove(other));
            if (asking == null)
                return;
            SendName(Of(asking), MsgType.MSG_SOCIETY_NOTIFY_REFUSE_FRIEND, player.NickName);
            SendFriendLists(player);
        }

        /// <summary>504 [name 18]: no longer friends (strangers now): both told (561 with the other's name, then the lists).</summary>
        [Request(MsgType.MSG_SOCIETY_DELETE_FRIEND)]
        void HandleDeleteFriend(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Change(msg, "delete friend", "deleted", "not a friend", (self, named) =>
            {
                if (!self.Friends.Remove(named))
                    return false;
                named.Friends.Remove(self);
                return true;
            });
            if (other == null)
                return;
            SendName(this, MsgType.MSG_SOCIETY_NOTIFY_DELETE_FRIEND, other.NickName);
            SendFriendLists(player);
            Session to = Of(other);
            if (to == null)
                return;
            SendName(to, MsgType.MSG_SOCIETY_NOTIFY_DELETE_FRIEND, player.NickName);
            to.SendFriendLists(other);
        }

        /// <summary>505: the lists again (555, 556, 557); 506: the idle friends (556).</summary>
        [Request(MsgType.MSG_SOCIETY_FRIENDS_LIST)]
        void HandleFriendsList(PacketBuffer msg)
        {
            if (Player != null)
                SendFriendLists(Player);
        }

        [Request(MsgType.MSG_SOCIETY_LEISURE_FRIENDS)]
        void HandleLeisureFriends(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            List<Player> friends;
            lock (Store.Locker)
            {
                friends = player.Friends.ToList();
            }
            SendRelations(MsgType.MSG_SOCIETY_NOTIFY_LEISURE_FRIENDS, friends.Where(p => StateOf(p) == 1).ToList());
        }

        /// <summary>515 [name 18][utf8 text]: to that friend when online, 571 [sender name 18][utf8 text].</summary>
        [Request(MsgType.MSG_SOCIETY_CHAT)]
        void HandleFriendChat(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Named(msg);
            bool friends;
            lock (Store.Locker)
            {
                friends = player != null && other != null && player.Friends.Contains(other);
            }
            Session to = friends ? Of(other) : null;
            Say("private chat to '" + msg.GetDelphiStringByUTF8(4) + "': " + (to != null ? "sent" : friends ? "offline" : "not a friend"));
            if (to == null)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_CHAT);
            reply.AddDelphiStringByUTF8(player.NickName, 18);
            reply.AddBytes(msg.GetBytes(23, msg.Length - 23));
            to.Send(reply);
        }
    }
}
