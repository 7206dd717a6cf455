// Stands in for the game's server (not part of this project, not rebuilt): watching a friend's fight. Each running
// fight is kept from its start as a watcher sees it (ToFight hands every packet here): the start (165), the judge's
// load (its heroes' ids, the clock, the start 1041 and every object shown), then each packet that goes to everyone or
// to anyone who is none of its players, at its game time. A watcher who comes in late gets what happened so far, then
// the rest as it comes. Layouts: the client's handlers in GameNetwork.Core.cs (HandleRoomData, HandleViewBeginDelay,
// HandleViewSegment, HandleViewEnd).
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public Fight Watching;   // the friend's fight this player watches
    }

    /// <summary>A fight as its watchers see it.</summary>
    class FightTape
    {
        public byte[] Start;                                          // 165
        public uint ShownAt;                                          // when the judge's load was made
        public byte[] Shown;                                          // the judge's load, packets one after another
        public List<KeyValuePair<uint, byte[]>> Acts = new List<KeyValuePair<uint, byte[]>>();   // game time, packet
        public List<Player> Watchers = new List<Player>();            // those whose scene is built (40008)
    }

    static class Watches
    {
        /// <summary>Seconds the watchers see the fight late (40003).</summary>
        public const ushort Delay = 2;
        public static readonly Dictionary<Fight, FightTape> Tapes = new Dictionary<Fight, FightTape>();
        /// <summary>Who a watcher is to a fight's packets: none of its players.</summary>
        public static readonly Player Outsider = new Player();
    }

    partial class Session
    {
        static byte[] Bytes(PacketBuffer pb)
        {
            byte[] bytes = new byte[pb.Length];
            Buffer.BlockCopy(pb.mBuffer, 0, bytes, 0, pb.Length);
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>40006 (the objects shown) or 40007 (what they do): [uint game time in ms][whole game packets].</summary>
        static PacketBuffer Segment(ushort msgID, uint time, byte[] packets)
        {
            PacketBuffer pb = Begin(msgID);
            pb.AddBytes(BitConverter.GetBytes(time));
            pb.AddBytes(packets);
            return pb;
        }

        /// <summary>ToFight's packet, kept for the fight's watchers and sent on to those watching. The start (165) begins
        /// the tape; the winner (1402) ends it: then 40002 to the watchers.</summary>
        static void Keep(Fight fight, PacketBuffer pb, Func<Player, bool> to)
        {
            FightTape tape;
            if (pb.msgType() == MsgType.MSG_HALL_NOTIFY_START_GAME)
            {
                List<byte> shown = new List<byte>();
                foreach (PacketBuffer packet in new[] { ActorIDs(fight), SyncTime(fight), Begin(MsgType.MSG_GAME_COPY_START_GAME) }
                    .Concat(fight.Units.Where(u => !u.Dead).Select(Show)))
                    shown.AddRange(Bytes(packet));
                Watches.Tapes[fight] = new FightTape { Start = Bytes(pb), ShownAt = fight.GameTime, Shown = shown.ToArray() };
                foreach (Unit hero in fight.Units.Where(u => u.Player != null))
                    TellState(hero.Player);
                return;
            }
            if (!Watches.Tapes.TryGetValue(fight, out tape) || (to != null && !to(Watches.Outsider)))
                return;
            byte[] bytes = Bytes(pb);
            tape.Acts.Add(new KeyValuePair<uint, byte[]>(fight.GameTime, bytes));
            foreach (Session watcher in tape.Watchers.Select(Of).Where(s => s != null))
                watcher.Send(Segment(MsgType.MSG_SERVER_VIEW_ACT_SEG, fight.GameTime, bytes));
            if (pb.msgType() != MsgType.MSG_GAME_COPY_WIN_CAMP)
                return;
            foreach (Player player in tape.Watchers)
            {
                player.Watching = null;
                Session watcher = Of(player);
                if (watcher != null)
                    watcher.Send(Begin(MsgType.MSG_SERVER_VIEW_END));
            }
            Watches.Tapes.Remove(fight);
            foreach (Unit hero in fight.Units.Where(u => u.Player != null))
                TellState(hero.Player);
        }

        /// <summary>
        /// 10211 (SendEnterWatching) [Delphi UTF-8 name 18]: to watch that friend's running fight. Answer: the fight's
        /// room, 154 (HandleRoomData) with the watcher in no seat (0: the judge), then the fight's start, 165: the client
        /// loads the fight as its judge and, its scene built, asks for the fight (40008). The two in one write, so that
        /// the client takes them in one frame, as a recorded fight's: the room's screen and the fight's screens then
        /// come in one load (GUIConsole.BeginLoadScene loads what was prepared before the load began).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_ENTER_WATCHING)]
        void HandleEnterWatching(PacketBuffer msg)
        {
            Player friend = Named(msg);
            lock (Store.Locker)
            {
                FightTape tape;
                if (Player == null || friend == null || !Player.Friends.Contains(friend) || friend.Fight == null
                    || !Watches.Tapes.TryGetValue(friend.Fight, out tape))
                {
                    Say("watch " + msg.GetDelphiStringByUTF8(4) + ": no friend's fight of that name running, not answered");
                    return;
                }
                Player.Watching = friend.Fight;
                byte[] both = Bytes(RoomData(MsgType.MSG_HALL_NOTIFY_ROOM_DATA, friend.Fight.Room, Player)).Concat(tape.Start).ToArray();
                lock (stream)
                {
                    stream.Write(both, 0, both.Length);
                }
                Say(Player.NickName + " watches the fight of " + friend.NickName + " (room " + friend.Fight.Room.ID + ")");
            }
        }

        /// <summary>40008: the watcher's scene is built. Answer: 40003 [ushort seconds late], the objects shown at the
        /// start (40006), what they did since (40007 each), and from now on each new packet as it comes (Keep).</summary>
        [Request(MsgType.MSG_VIEW_PLAYER_ENTER)]
        void HandleWatchBegin(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                FightTape tape;
                if (Player == null || Player.Watching == null || !Watches.Tapes.TryGetValue(Player.Watching, out tape))
                    return;
                PacketBuffer delay = Begin(MsgType.MSG_VIEW_BEGIN_DELAY);
                delay.AddBytes(BitConverter.GetBytes(Watches.Delay));
                Send(delay);
                Send(Segment(MsgType.MSG_SERVER_VIEW_SHOW_SEG, tape.ShownAt, tape.Shown));
                foreach (KeyValuePair<uint, byte[]> act in tape.Acts)
                    Send(Segment(MsgType.MSG_SERVER_VIEW_ACT_SEG, act.Key, act.Value));
                tape.Watchers.Add(Player);
                Say(Player.NickName + " sees the fight of room " + Player.Watching.Room.ID + " from its start: " + tape.Acts.Count + " packets so far");
            }
        }

        /// <summary>40009: the watcher leaves the fight.</summary>
        [Request(MsgType.MSG_VIEW_PLAYER_LEAVE)]
        void HandleWatchLeave(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                if (Player != null)
                    StopWatching(Player);
            }
        }

        [AtClose]
        void StopWatchingAtClose(Player player)
        {
            lock (Store.Locker)
            {
                StopWatching(player);
            }
        }

        static void StopWatching(Player player)
        {
            FightTape tape;
            if (player.Watching != null && Watches.Tapes.TryGetValue(player.Watching, out tape))
                tape.Watchers.Remove(player);
            player.Watching = null;
        }
    }
}
