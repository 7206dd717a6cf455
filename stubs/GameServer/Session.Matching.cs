// Stands in for the game's server (not part of this project, not rebuilt): matching and teams. Players wait in a
// queue by matching type; a match is a room of the type's map (Session.Rooms.cs) with the players who wait, made
// when they fill it or a few seconds after a request, the other seats then taken by bots (in a PVE match the
// players have one camp and bots the other). A team (a captain and the players who accepted the captain's
// invitation) matches together.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Game;
using MyNetwork;

namespace GameServer
{
    class Team
    {
        public byte Type;                                     // the matching type the captain chose
        public readonly List<Player> Members = new List<Player>();   // the captain first
    }

    partial class Player
    {
        public byte Queued;    // the matching type the player waits for, 0 none
        public Team Team;
    }

    static class Matching
    {
        public const int WaitSeconds = 3;      // how long a request waits for other players before bots fill the match
        public const int TeamSize = 5;         // MatchTeam shows five members
        public static readonly Dictionary<byte, List<Player>> Queues = new Dictionary<byte, List<Player>>();
    }

    partial class Session
    {
        /// <summary>The map of a matching type, as the client has it (UIService.GetMapIDByMatchingType), the league's
        /// single game (11) on the 5 v 5 map; 0 for the types this stand-in does not match.</summary>
        static byte MatchMap(byte type)
        {
            return (byte)(type == 1 || type == 3 || type == 5 ? 2 : type == 2 || type == 4 || type == 6 || type == 11 ? 1 : 0);
        }

        /// <summary>The players a match takes: every seat, but one camp in PVE (types 1, 2).</summary>
        static int MatchPlayers(byte type)
        {
            return NewSeats(MatchMap(type)).Length / (type <= 2 ? 2 : 1);
        }

        static List<Player> Group(Player player)
        {
            return player.Team != null ? player.Team.Members.ToList() : new List<Player> { player };
        }

        static void SendTo(Player player, PacketBuffer pb)
        {
            Session session = Of(player);
            if (session != null)
                session.Send(pb);
        }

        /// <summary>
        /// SendMatchingGame: [byte matching type], from a player or a team's captain, for the team. Answer to each:
        /// 175 [byte type][ushort fail reason, 0 none, 1 a type this stand-in does not match] (HandleRequestMatching),
        /// then 188 while waiting and 177 with the match (MatchQueue).
        /// </summary>
        [Request(MsgType.MSG_SOCIETY_REQUEST_MATCHING)]
        void HandleRequestMatching(PacketBuffer msg)
        {
            byte type = msg.GetInt8(4);
            Player player = Player;
            lock (Store.Locker)
            {
                List<Player> players = player != null ? Group(player) : null;
                string refused = player == null ? "not logged in" : players[0] != player ? "not the captain"
                    : players.Any(p => p.Room != null || p.Queued != 0) ? "in a room or matching" : MatchMap(type) == 0 ? "no such type"
                    : players.Count > MatchPlayers(type) ? "team too big" : null;
                Say("matching type " + type + " for " + (players != null ? players.Count : 0) + ": " + (refused ?? "waiting"));
                if (refused != null && refused != "no such type")
                    return;
                List<Player> queue;
                if (!Matching.Queues.TryGetValue(type, out queue))
                    Matching.Queues[type] = queue = new List<Player>();
                foreach (Player p in players)
                {
                    PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_REQUEST_MATCHING);
                    reply.AddByte(type);
                    reply.AddBytes(BitConverter.GetBytes((ushort)(refused != null ? 1 : 0)));
                    SendTo(p, reply);
                    if (refused != null)
                        continue;
                    p.Queued = type;
                    queue.Add(p);
                }
                if (refused != null)
                    return;
                MatchQueue(type, false);
            }
            Task.Delay(Matching.WaitSeconds * 1000).ContinueWith(_ =>
            {
                lock (Store.Locker)
                {
                    if (player.Queued == type)
                        MatchQueue(type, true);
                }
            });
        }

        /// <summary>
        /// Makes a match of the players waiting for that type when they fill it, or (late) with those there are:
        /// 177 to each (the room, HandleEnterMatchingRoom); to those still waiting 188 [byte waiting + needed << 4]
        /// (HandleMatchingCount).
        /// </summary>
        static void MatchQueue(byte type, bool late)
        {
            List<Player> queue = Matching.Queues[type];
            int need = MatchPlayers(type);
            if (queue.Count > 0 && (late || queue.Count >= need))
            {
                List<Player> players = new List<Player>();
                foreach (Player p in queue.ToList())
                {
                    List<Player> group = Group(p);
                    if (!players.Contains(p) && players.Count + group.Count <= need)
                        players.AddRange(group);
                }
                Room room = new Room { ID = ++Rooms.LastID, Map = MatchMap(type), MatchType = type, Seats = NewSeats(MatchMap(type)) };
                for (int i = 0; i < players.Count; i++)
                {
                    queue.Remove(players[i]);
                    players[i].Queued = 0;
                    players[i].Room = room;
                    Sit(room.Seats[type <= 2 ? i * 2 : i], players[i]);
                }
                for (int i = 0; i < room.Seats.Length; i++)
                {
                    if (!room.Seats[i].Taken)
                        room.Seats[i] = new Seat { BotLevel = 1, Hero = BotHero(room, i), Ready = true };
                }
                Rooms.All.Add(room);
                Log.Write("match of type " + type + " in room " + room.ID + ": " + string.Join(", ", players.Select(p => p.NickName))
                    + " and " + (room.Seats.Length - players.Count) + " bots");
                foreach (Player p in players)
                    SendTo(p, RoomData(MsgType.MSG_HALL_NOTIFY_ENTER_MATCHING_ROOM, room, p));
            }
            PacketBuffer count = Begin(MsgType.MSG_HALL_NOTIFY_MATCHING_COUNT);
            count.AddByte((byte)(queue.Count | need << 4));
            foreach (Player p in queue)
                SendTo(p, count);
        }

        /// <summary>SendCancelMatching: no values, from a player or a team's captain, for the team. Answer to each: 176
        /// (HandleCancelMatching).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_CANCEL_MATCHING)]
        void HandleCancelMatching(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Say("cancel matching: " + (Player != null && Player.Queued != 0 ? "done" : "not matching"));
                if (Player != null && Player.Queued != 0)
                    CancelMatching(Player);
            }
        }

        static void CancelMatching(Player player)
        {
            byte type = player.Queued;
            foreach (Player p in Group(player).Where(p => p.Queued == type))
            {
                Matching.Queues[type].Remove(p);
                p.Queued = 0;
                SendTo(p, Begin(MsgType.MSG_HALL_NOTIFY_CANCEL_MATCHING));
            }
            MatchQueue(type, false);
        }

        /// <summary>564 MSG_SOCIETY_NOTIFY_TEAM_INFO (HandleTeamInfo) to each member: [byte n] n x [Delphi UTF-8 name 18]
        /// [ushort head][byte level][ushort wins][byte matching type], the captain first.</summary>
        static void SendTeam(Team team)
        {
            PacketBuffer pb = Begin(MsgType.MSG_SOCIETY_NOTIFY_TEAM_INFO);
            pb.AddByte((byte)team.Members.Count);
            foreach (Player member in team.Members)
            {
                pb.AddDelphiStringByUTF8(member.NickName, 18);
                pb.AddBytes(BitConverter.GetBytes((ushort)member.FaceID));
                pb.AddByte(member.Level);
                pb.AddBytes(BitConverter.GetBytes((ushort)0));   // wins: this stand-in keeps no fights' results
                pb.AddByte(team.Type);
            }
            foreach (Player member in team.Members)
                SendTo(member, pb);
        }

        /// <summary>SendCreateTeam: [Delphi UTF-8 name 18][byte matching type]. The player captains a new team of that
        /// type (a captain changes the type). Answer: 564.</summary>
        [Request(MsgType.MSG_SOCIETY_CREATE_TEAM)]
        void HandleCreateTeam(PacketBuffer msg)
        {
            byte type = msg.GetInt8(23);
            Player player = Player;
            lock (Store.Locker)
            {
                string refused = player == null ? "not logged in" : player.Team != null && player.Team.Members[0] != player ? "in a team"
                    : player.Queued != 0 || player.Room != null ? "in a room or matching" : null;
                Say("create team of type " + type + ": " + (refused ?? "made"));
                if (refused != null)
                    return;
                if (player.Team == null)
                {
                    player.Team = new Team();
                    player.Team.Members.Add(player);
                }
                player.Team.Type = type;
                SendTeam(player.Team);
            }
        }

        /// <summary>The online player of that name, or null.</summary>
        static Player Online(string name)
        {
            Player player;
            return Store.Players.TryGetValue(name, out player) && Of(player) != null ? player : null;
        }

        /// <summary>
        /// SendPlayerNameByteMessage 508: [Delphi UTF-8 name 18][byte matching type], the captain inviting an online player
        /// who has no team: 563 [Delphi UTF-8 captain 18][byte type] to them (HandleTeamInvite), 573 [Delphi UTF-8 name
        /// 18][byte 0, invited] to the captain (HandleTeamApplyNotify).
        /// </summary>
        [Request(MsgType.MSG_SOCIETY_INVITE_TEAM)]
        void HandleInviteTeam(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            Player player = Player;
            lock (Store.Locker)
            {
                Player target = Online(name);
                Team team = player != null ? player.Team : null;
                string refused = team == null || team.Members[0] != player ? "no team of theirs" : team.Members.Count >= Matching.TeamSize ? "team full"
                    : target == null ? "not online" : target.Team != null ? "in a team" : null;
                Say("invite " + name + " to the team: " + (refused ?? "asked"));
                if (refused != null)
                    return;
                PacketBuffer invite = Begin(MsgType.MSG_SOCIETY_NOTIFY_INVITE_TEAM);
                invite.AddDelphiStringByUTF8(player.NickName, 18);
                invite.AddByte(team.Type);
                SendTo(target, invite);
                PacketBuffer notice = Begin(MsgType.MSG_SOCIAL_NOTIFY_TEAM_APPLY_NOTIFY);
                notice.AddDelphiStringByUTF8(target.NickName, 18);
                notice.AddByte(0);
                Send(notice);
            }
        }

        /// <summary>SendPlayerNameMessage 509: [Delphi UTF-8 captain 18]: the player joins that captain's team. Answer: 564.</summary>
        [Request(MsgType.MSG_SOCIETY_ACCEPT_TEAM)]
        void HandleAcceptTeam(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            Player player = Player;
            lock (Store.Locker)
            {
                Player captain = Online(name);
                Team team = captain != null ? captain.Team : null;
                string refused = player == null ? "not logged in" : player.Team != null ? "in a team" : team == null || team.Members[0] != captain ? "no such team"
                    : team.Members.Count >= Matching.TeamSize ? "team full" : team.Members.Any(m => m.Queued != 0) ? "team matching" : null;
                Say("join the team of " + name + ": " + (refused ?? "joined"));
                if (refused != null)
                    return;
                team.Members.Add(player);
                player.Team = team;
                SendTeam(team);
            }
        }

        /// <summary>SendPlayerNameMessage 510: [Delphi UTF-8 captain 18]: the invitation refused, 565 [Delphi UTF-8 name 18]
        /// to the captain (HandleTeamRefuse).</summary>
        [Request(MsgType.MSG_SOCIETY_REFUSE_TEAM)]
        void HandleRefuseTeam(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            lock (Store.Locker)
            {
                Player captain = Online(name);
                if (Player == null || captain == null)
                    return;
                PacketBuffer refused = Begin(MsgType.MSG_SOCIETY_NOTIFY_REFUSE_TEAM);
                refused.AddDelphiStringByUTF8(Player.NickName, 18);
                SendTo(captain, refused);
            }
        }

        /// <summary>SendPlayerNameMessage 511: [Delphi UTF-8 own name 18]: the player leaves their team (TeamLeave).</summary>
        [Request(MsgType.MSG_SOCIETY_LEAVE_TEAM)]
        void HandleLeaveTeam(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                if (Player != null && Player.Team != null)
                    TeamLeave(Player);
            }
        }

        /// <summary>SendPlayerNameMessage 513: [Delphi UTF-8 name 18]: the captain puts a member out (TeamLeave), 568 to them.</summary>
        [Request(MsgType.MSG_SOCIETY_KICK_TEAM_MEMBER)]
        void HandleKickTeamMember(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            lock (Store.Locker)
            {
                Team team = Player != null ? Player.Team : null;
                Player member = team != null && team.Members[0] == Player ? team.Members.Find(m => m.NickName == name && m != Player) : null;
                Say("put " + name + " out of the team: " + (member == null ? "refused" : "done"));
                if (member == null)
                    return;
                TeamLeave(member);
                SendTo(member, Begin(MsgType.MSG_SOCIETY_NOTIFY_DISMISS_TEAM));
            }
        }

        /// <summary>
        /// A member leaves the team (and its matching: 176 to each of it): the others get 564; when the captain leaves, the
        /// team is no more: 568 to the others (HandleTeamDismiss).
        /// </summary>
        static void TeamLeave(Player player)
        {
            Team team = player.Team;
            if (player.Queued != 0)
                CancelMatching(player);
            bool captain = team.Members[0] == player;
            team.Members.Remove(player);
            player.Team = null;
            if (!captain)
            {
                if (team.Members.Count > 0)
                    SendTeam(team);
                return;
            }
            foreach (Player member in team.Members)
            {
                member.Team = null;
                SendTo(member, Begin(MsgType.MSG_SOCIETY_NOTIFY_DISMISS_TEAM));
            }
            team.Members.Clear();
        }

        [AtClose]
        void LeaveMatchingAtClose(Player player)
        {
            lock (Store.Locker)
            {
                if (player.Queued != 0)
                    CancelMatching(player);
                if (player.Team != null)
                    TeamLeave(player);
            }
        }
    }
}
