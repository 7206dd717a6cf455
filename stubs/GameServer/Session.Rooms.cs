// Stands in for the game's server (not part of this project, not rebuilt): the rooms players create and enter
// (list, create, enter with or without a password, leave, kick, change seat), what is chosen in them (heroes and
// skins, summon skills, bots, ready flags, the owner) and their chat. A room keeps what a fight starts from: its
// map, its seats (a player or a bot, hero, skin, summon skills) and its owner; a seat's camp is its index's parity,
// as the client's rooms have it (PublicUI.GetCountEven).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>A seat of a room: a player, a bot (BotLevel 1-3) or empty.</summary>
    class Seat
    {
        public Player Player;
        public byte BotLevel;
        public byte Hero;
        public byte Skin;      // index of the hero's skins, 0 the hero's own look
        public byte Skill1;    // summon skills, indexes of tb_SummonSkill, 0 none
        public byte Skill2;
        public bool Ready;

        public bool Taken
        {
            get { return Player != null || BotLevel > 0; }
        }
    }

    class Room
    {
        public ushort ID;
        public string Name = string.Empty;
        public string Password = string.Empty;
        public byte Map;
        public byte Rule;          // 7: a competition room, whose owner referees from no seat
        public byte MatchType;     // the matching type of a matched room, 0 for a room a player created
        public Player Owner;       // none in a matched room
        public Seat[] Seats;

        /// <summary>The players in the room: the seated ones, and an owner who referees.</summary>
        public List<Player> Players()
        {
            List<Player> players = Seats.Where(s => s.Player != null).Select(s => s.Player).ToList();
            if (Owner != null && !players.Contains(Owner))
                players.Add(Owner);
            return players;
        }

        public int SeatOf(Player player)
        {
            return Array.FindIndex(Seats, s => s.Player == player);
        }

        /// <summary>Every seat taken, and everyone but the owner ready: what the owner's start (113) waits for.</summary>
        public bool FullAndReady()
        {
            return Seats.All(s => s.Taken && (s.Ready || s.Player == Owner));
        }
    }

    partial class Player
    {
        public Room Room;
        public int ActorID;    // the player's object id (51), given on reaching the hall
        public byte Skill1;    // the summon skills chosen (142)
        public byte Skill2;
    }

    static class Rooms
    {
        public const int PageSize = 10;   // SelfGame lists ten rooms a page
        public const int SeatsSent = 10;  // 154 carries ten seats (GameNetwork.maxConnectCount)
        public static readonly List<Room> All = new List<Room>();
        public static ushort LastID;
        public static int LastActorID;
    }

    partial class Session
    {
        /// <summary>The seats of a map, as the client counts them (UIService.GetMapMaxPlayers): map 2 is 3 v 3.</summary>
        static Seat[] NewSeats(byte map)
        {
            Seat[] seats = new Seat[map == 2 ? 6 : 10];
            for (int i = 0; i < seats.Length; i++)
                seats[i] = new Seat();
            return seats;
        }

        static void Sit(Seat seat, Player player)
        {
            seat.Player = player;
            seat.Skill1 = player.Skill1;
            seat.Skill2 = player.Skill2;
        }

        /// <summary>A bot's name: the client's own text for its level (UITxtInfo.RoomSimpleAI, RoomNormalAI, RoomHardAI).</summary>
        static string BotName(byte level)
        {
            Dictionary<string, string> row = Tables.Row("tb_ui_string", 115 + level);
            return row != null ? row["Chinese"] : string.Empty;
        }

        /// <summary>A bot's hero: the last of tb_heros that no one of its camp has (the first ones, the free heroes, left to
        /// the players), while as many stay free as its camp has players without a hero; else (a camp of more seats than
        /// heroes) the hero that the fewest of its camp have, the last first.</summary>
        static byte BotHero(Room room, int index)
        {
            List<Seat> camp = room.Seats.Where((s, i) => i % 2 == index % 2 && i != index).ToList();
            List<int> heroes = Tables.Rows("tb_heros").Select(row => Tables.Int(row, "ID")).Where(hero => hero < 256).ToList();
            List<int> free = heroes.Where(hero => !camp.Any(s => s.Hero == hero)).ToList();
            if (free.Count > camp.Count(s => s.Player != null && s.Hero == 0) || free.Count == heroes.Count)
                return (byte)free.LastOrDefault();
            return (byte)heroes.Except(free).OrderBy(hero => camp.Count(s => s.Hero == hero)).ThenByDescending(hero => hero).First();
        }

        /// <summary>The skin (a hero id of 256 and above) of that index of the hero: tb_heros's columns after IsNew.</summary>
        static int SkinID(byte hero, byte skin)
        {
            string[] row = CSVUtil.SplitCSV(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tables", "tb_heros.csv")))
                .FirstOrDefault(r => r.Length > 0 && r[0].Trim() == hero.ToString());
            int column = 16 + skin;
            int id;
            return row != null && column < row.Length && int.TryParse(row[column], out id) ? id : 0;
        }

        /// <summary>One seat as 154 and 153 carry it: [byte flags: 1 taken, 2 bot, state << 4 (1 ready, 2 owner)]
        /// [Delphi UTF-8 name 18][byte hero][byte skin][byte summon skill 1][byte summon skill 2].</summary>
        static void AddSeat(PacketBuffer pb, Room room, int index)
        {
            Seat seat = index < room.Seats.Length ? room.Seats[index] : new Seat();
            int state = seat.Player != null && seat.Player == room.Owner ? 2 : seat.Ready ? 1 : 0;
            pb.AddByte((byte)((seat.Taken ? 1 : 0) | (seat.BotLevel > 0 ? 2 : 0) | state << 4));
            pb.AddDelphiStringByUTF8(seat.Player != null ? seat.Player.NickName : seat.BotLevel > 0 ? BotName(seat.BotLevel) : string.Empty, 18);
            pb.AddByte(seat.Hero);
            pb.AddByte(seat.Skin);
            pb.AddByte(seat.Skill1);
            pb.AddByte(seat.Skill2);
        }

        /// <summary>154 (HandleRoomData) and 177 (HandleEnterMatchingRoom): [byte map][byte seats][byte rule]
        /// [byte the player's seat from 1, 0 none] then 10 seats (AddSeat).</summary>
        static PacketBuffer RoomData(ushort msgID, Room room, Player to)
        {
            PacketBuffer pb = Begin(msgID);
            pb.AddByte(room.Map);
            pb.AddByte((byte)room.Seats.Length);
            pb.AddByte(room.Rule);
            pb.AddByte((byte)(room.SeatOf(to) + 1));
            for (int i = 0; i < Rooms.SeatsSent; i++)
                AddSeat(pb, room, i);
            return pb;
        }

        static PacketBuffer SeatMessage(ushort msgID, int index, params byte[] values)
        {
            PacketBuffer pb = Begin(msgID);
            pb.AddByte((byte)(index + 1));
            pb.AddBytes(values);
            return pb;
        }

        /// <summary>Sends to every player in the room but one.</summary>
        static void ToRoom(Room room, PacketBuffer pb, Player except = null)
        {
            foreach (Player player in room.Players().Where(p => p != except))
            {
                Session session = Of(player);
                if (session != null)
                    session.Send(pb);
            }
        }

        /// <summary>51 MSG_NOTIFY_PLAYER_ID (HandlePlayerID): [int the player's object id], which their hero has in a fight.</summary>
        [AtLogin(10)]
        void SendPlayerID(Player player)
        {
            lock (Store.Locker)
            {
                if (player.ActorID == 0)
                    player.ActorID = ++Rooms.LastActorID;
                Send(MsgType.MSG_NOTIFY_PLAYER_ID, BitConverter.GetBytes(player.ActorID));
            }
        }

        /// <summary>
        /// SendQueryRoomList: [ushort first]. Answer 151 (HandleRoomList): the rooms players created (not a tutorial's
        /// room, which its player plays alone), ten from that
        /// one (from the first when there are no more): [ushort rooms][ushort first][byte n] n x [ushort id][byte map]
        /// [Delphi UTF-8 name 24][Delphi UTF-8 owner 18][byte players][byte seats][byte flags: 1 password, 2 competition].
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_QUERY_ROOM_LIST)]
        void HandleQueryRoomList(PacketBuffer msg)
        {
            ushort first = (ushort)msg.GetInt16(4);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ROOM_LIST);
            lock (Store.Locker)
            {
                List<Room> created = Rooms.All.Where(r => r.MatchType == 0 && !Fight.Guided(r.Map)).ToList();
                if (first >= created.Count)
                    first = 0;
                List<Room> page = created.Skip(first).Take(Rooms.PageSize).ToList();
                reply.AddBytes(BitConverter.GetBytes((ushort)created.Count));
                reply.AddBytes(BitConverter.GetBytes(first));
                reply.AddByte((byte)page.Count);
                foreach (Room room in page)
                {
                    reply.AddBytes(BitConverter.GetBytes(room.ID));
                    reply.AddByte(room.Map);
                    reply.AddDelphiStringByUTF8(room.Name, 24);
                    reply.AddDelphiStringByUTF8(room.Owner != null ? room.Owner.NickName : string.Empty, 18);
                    reply.AddByte((byte)room.Players().Count);
                    reply.AddByte((byte)room.Seats.Length);
                    reply.AddByte((byte)((room.Password.Length > 0 ? 1 : 0) | (room.Rule == 7 ? 2 : 0)));
                }
            }
            Send(reply);
        }

        /// <summary>
        /// SendCreateRoom: [Delphi UTF-8 name 24][Delphi password 16][byte map][byte flag, 1 competition].
        /// Answer 152 (HandleCreateRoom): [byte map][byte seats][byte summon skill 1][byte summon skill 2][byte rule,
        /// 7 competition]. The player owns the room from its first seat, or referees a competition room from none.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_CREATE_ROOM)]
        void HandleCreateRoom(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            string password = msg.GetDelphiString(29);
            byte map = msg.GetInt8(46);
            byte flag = msg.GetInt8(47);
            Player player = Player;
            lock (Store.Locker)
            {
                string refused = player == null ? "not logged in" : player.Room != null ? "in a room" : player.Queued != 0 ? "matching"
                    : name.Trim().Length == 0 ? "no name" : null;
                Say("create room '" + name + "' map " + map + (password.Length > 0 ? " with a password" : "") + ": " + (refused ?? "made"));
                if (refused != null)
                    return;
                Room room = new Room { ID = ++Rooms.LastID, Name = name, Password = password, Map = map, Rule = (byte)(flag == 1 ? 7 : 0), Owner = player, Seats = NewSeats(map) };
                if (room.Rule != 7)
                    Sit(room.Seats[0], player);
                player.Room = room;
                Rooms.All.Add(room);
                TellState(player);
                PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_CREATE_ROOM);
                reply.AddBytes(new byte[] { map, (byte)room.Seats.Length, player.Skill1, player.Skill2, room.Rule });
                Send(reply);
            }
        }

        /// <summary>SendEnterRoom: [ushort room id], for a room without a password.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_ENTER_ROOM)]
        void HandleEnterRoom(PacketBuffer msg)
        {
            EnterRoom((ushort)msg.GetInt16(4), string.Empty);
        }

        /// <summary>SendEnterRoomEx: [ushort room id][Delphi password 16].</summary>
        [Request(MsgType.MSG_HALL_CLIENT_ENTER_ROOM_EX)]
        void HandleEnterRoomEx(PacketBuffer msg)
        {
            EnterRoom((ushort)msg.GetInt16(4), msg.GetDelphiString(6));
        }

        /// <summary>
        /// Answer: 159 (HandleRoomPasswordWrong) when the password is not the room's; else the first free seat:
        /// 154 to the player, 153 [byte seat] + the seat (AddSeat) to the others (HandlePlayerEnterRoom).
        /// </summary>
        void EnterRoom(ushort id, string password)
        {
            Player player = Player;
            lock (Store.Locker)
            {
                Room room = Rooms.All.Find(r => r.ID == id && r.MatchType == 0);
                int index = room != null ? Array.FindIndex(room.Seats, s => !s.Taken) : -1;
                string refused = player == null ? "not logged in" : player.Room != null ? "in a room" : player.Queued != 0 ? "matching"
                    : room == null ? "no such room" : password != room.Password ? "wrong password" : index < 0 ? "full" : null;
                Say("enter room " + id + ": " + (refused ?? "seat " + (index + 1)));
                if (refused == "wrong password")
                    Send(Begin(MsgType.MSG_HALL_NOTIFY_ROOM_PW_WRONG));
                if (refused != null)
                    return;
                Sit(room.Seats[index], player);
                player.Room = room;
                Send(RoomData(MsgType.MSG_HALL_NOTIFY_ROOM_DATA, room, player));
                TellState(player);
                PacketBuffer entered = SeatMessage(MsgType.MSG_HALL_NOTIFY_PLAYER_ENTER, index);
                AddSeat(entered, room, index);
                ToRoom(room, entered, player);
            }
        }

        /// <summary>SendLeaveRoom: no values. Answer: 156 (HandleLeaveRoom), and LeaveRoom's to the others.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_LEAVE_ROOM)]
        void HandleLeaveRoom(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                if (Player != null && Player.Room != null)
                    LeaveRoom(Player, true);
            }
        }

        [AtClose]
        void LeaveRoomAtClose(Player player)
        {
            lock (Store.Locker)
            {
                if (player.Room != null)
                    LeaveRoom(player, false);
            }
        }

        /// <summary>
        /// The player leaves their room (156 to them when told): 155 [byte seat] to the others (HandlePlayerLeaveRoom);
        /// when the owner leaves, the first seated player owns the room: 157 [byte seat] (HandleRoomOwnerChange). A
        /// room without players is gone, with its bots.
        /// </summary>
        void LeaveRoom(Player player, bool tell)
        {
            Room room = player.Room;
            int index = room.SeatOf(player);
            if (index >= 0)
                room.Seats[index] = new Seat();
            player.Room = null;
            Say(player.NickName + " leaves room " + room.ID);
            TellState(player);
            if (tell && Of(player) != null)
                Of(player).Send(Begin(MsgType.MSG_HALL_NOTIFY_LEAVE_ROOM));
            if (room.Owner == player)
                room.Owner = null;
            if (room.Players().Count == 0)
            {
                Rooms.All.Remove(room);
                return;
            }
            if (index >= 0)
                ToRoom(room, SeatMessage(MsgType.MSG_HALL_NOTIFY_PLAYER_LEAVE, index));
            if (room.Owner == null && room.MatchType == 0)
            {
                int owner = Array.FindIndex(room.Seats, s => s.Player != null);
                room.Owner = room.Seats[owner].Player;
                room.Seats[owner].Ready = false;
                ToRoom(room, SeatMessage(MsgType.MSG_HALL_NOTIFY_ROOM_OWNER_CHANGE, owner));
            }
        }

        /// <summary>SendKickPlayer: [byte seat from 1], by the owner: a bot leaves (155 to all), a player is put out (LeaveRoom).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_ROOMOWNER_KICK)]
        void HandleKickPlayer(PacketBuffer msg)
        {
            int index = msg.GetInt8(4) - 1;
            lock (Store.Locker)
            {
                Room room = Player != null ? Player.Room : null;
                Seat seat = room != null && room.Owner == Player && index >= 0 && index < room.Seats.Length ? room.Seats[index] : null;
                Say("kick seat " + (index + 1) + ": " + (seat == null || !seat.Taken || seat.Player == Player ? "refused" : "done"));
                if (seat == null || !seat.Taken || seat.Player == Player)
                    return;
                if (seat.Player != null)
                {
                    LeaveRoom(seat.Player, true);
                    return;
                }
                room.Seats[index] = new Seat();
                ToRoom(room, SeatMessage(MsgType.MSG_HALL_NOTIFY_PLAYER_LEAVE, index));
            }
        }

        /// <summary>SendChangeSeat: [byte seat from 1], a free one. Answer to all: 162 [byte from][byte to]
        /// (HandlePlayerChangeSeat); a player who changes camp has no hero any more.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_CHANGE_SEAT)]
        void HandleChangeSeat(PacketBuffer msg)
        {
            int to = msg.GetInt8(4) - 1;
            lock (Store.Locker)
            {
                Room room = Player != null ? Player.Room : null;
                int from = room != null ? room.SeatOf(Player) : -1;
                bool refused = from < 0 || room.MatchType != 0 || to < 0 || to >= room.Seats.Length || room.Seats[to].Taken;
                Say("change seat to " + (to + 1) + ": " + (refused ? "refused" : "done"));
                if (refused)
                    return;
                room.Seats[to] = room.Seats[from];
                room.Seats[from] = new Seat();
                if (from % 2 != to % 2)
                {
                    room.Seats[to].Hero = 0;
                    room.Seats[to].Skin = 0;
                }
                ToRoom(room, SeatMessage(MsgType.MSG_HALL_NOTIFY_PLAYER_SEAT, from, (byte)(to + 1)));
            }
        }

        /// <summary>
        /// SendSelectHero: [byte hero][byte skin index]. A hero the player owns or has free, that no one of their camp
        /// has, in a skin they own. Answer to all: 161 [byte seat][byte hero][byte skin] (HandlePlayerSelectHero).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_SELECT_HERO)]
        void HandleSelectHero(PacketBuffer msg)
        {
            byte hero = msg.GetInt8(4);
            byte skin = msg.GetInt8(5);
            Player player = Player;
            lock (Store.Locker)
            {
                Room room = player != null ? player.Room : null;
                int index = room != null ? room.SeatOf(player) : -1;
                string refused = index < 0 ? "not seated" : !FreeHeroes().Contains(hero) && !player.Heroes.ContainsKey(hero) ? "neither owned nor free"
                    : room.Seats.Where((s, i) => i != index && i % 2 == index % 2).Any(s => s.Hero == hero) ? "taken in the camp"
                    : skin != 0 && !player.Heroes.ContainsKey((ushort)SkinID(hero, skin)) ? "skin not owned" : null;
                Say("select hero " + hero + " skin " + skin + ": " + (refused ?? "seat " + (index + 1)));
                if (refused != null)
                    return;
                room.Seats[index].Hero = hero;
                room.Seats[index].Skin = skin;
                ToRoom(room, SeatMessage(MsgType.MSG_HALL_NOTIFY_PLAYER_HERO, index, hero, skin));
            }
        }

        /// <summary>SendAddAI: [byte seat from 1 + level (1-3) << 4], by the owner, on a free seat, for a bot playing
        /// BotHero. Answer to all: 160 [byte seat + level << 4][byte hero] (HandleAddAI).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_ADD_AI)]
        void HandleAddAI(PacketBuffer msg)
        {
            byte value = msg.GetInt8(4);
            int index = (value & 0x0f) - 1;
            byte level = (byte)(value >> 4);
            lock (Store.Locker)
            {
                Room room = Player != null ? Player.Room : null;
                bool refused = room == null || room.Owner != Player || index < 0 || index >= room.Seats.Length || room.Seats[index].Taken || level < 1 || level > 3;
                Say("add bot level " + level + " on seat " + (index + 1) + ": " + (refused ? "refused" : "done"));
                if (refused)
                    return;
                room.Seats[index] = new Seat { BotLevel = level, Hero = BotHero(room, index), Ready = true };
                PacketBuffer added = Begin(MsgType.MSG_HALL_NOTIFY_ADD_AI);
                added.AddByte(value);
                added.AddByte(room.Seats[index].Hero);
                ToRoom(room, added);
            }
        }

        /// <summary>
        /// SendStartGame: no values. From a player who is not the owner it is their ready flag: 163 [byte seat] to all
        /// (HandlePlayerReady), again 164 [byte seat] (HandlePlayerCancelReady); in a matched room it stays ready. The
        /// owner's start of a full and ready room (Room.FullAndReady) or of a tutorial room (Fight.Guided), or the last ready
        /// of a full matched room, starts the fight (StartFight, Session.Fight.cs).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_START_GAME)]
        void HandleStartGame(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Room room = Player != null ? Player.Room : null;
                if (room == null)
                    return;
                if (room.Owner == Player)
                {
                    if ((room.FullAndReady() || Fight.Guided(room.Map)) && Player.Fight == null)
                        StartFight(room);
                    else
                        Say("start room " + room.ID + ": not full and ready");
                    return;
                }
                int index = room.SeatOf(Player);
                Seat seat = room.Seats[index];
                seat.Ready = room.MatchType != 0 || !seat.Ready;
                Say("ready " + seat.Ready + " on seat " + (index + 1) + " of room " + room.ID + (room.FullAndReady() ? ": full and ready" : ""));
                ToRoom(room, SeatMessage(seat.Ready ? MsgType.MSG_HALL_NOTIFY_PLAYER_READY : MsgType.MSG_HALL_NOTIFY_PLAYER_CANCEL_READY, index));
                if (room.MatchType != 0 && room.FullAndReady() && Player.Fight == null)
                    StartFight(room);
            }
        }

        /// <summary>SendRoomTalk: [UTF-8 text to the end]. Answer to all: 158 [Delphi UTF-8 name 18][UTF-8 text] (HandleRoomPlayerTalk).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_SEND_TALK)]
        void HandleRoomTalk(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Room room = Player != null ? Player.Room : null;
                if (room == null)
                    return;
                PacketBuffer talk = Begin(MsgType.MSG_HALL_NOTIFY_PLAYER_TALK);
                talk.AddDelphiStringByUTF8(Player.NickName, 18);
                talk.AddBytes(msg.GetBytes(4, msg.Length - 4));
                ToRoom(room, talk);
            }
        }

        /// <summary>
        /// SendSelectSkills: [byte summon skill 1][byte summon skill 2], two Index values of tb_SummonSkill whose
        /// LevelLimit the player has reached. Kept for the player's rooms; in a room, to all: 193 [byte seat][byte skill
        /// 1][byte skill 2] (HandleHallSelectSkill).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_SELECT_SKILLS)]
        void HandleSelectSkills(PacketBuffer msg)
        {
            byte skill1 = msg.GetInt8(4);
            byte skill2 = msg.GetInt8(5);
            Player player = Player;
            lock (Store.Locker)
            {
                Func<byte, bool> allowed = skill => Tables.Rows("tb_SummonSkill").Any(row => Tables.Int(row, "Index") == skill && Tables.Int(row, "LevelLimit") <= player.Level);
                bool refused = player == null || skill1 == skill2 || !allowed(skill1) || !allowed(skill2);
                Say("summon skills " + skill1 + ", " + skill2 + ": " + (refused ? "refused" : "chosen"));
                if (refused)
                    return;
                player.Skill1 = skill1;
                player.Skill2 = skill2;
                int index = player.Room != null ? player.Room.SeatOf(player) : -1;
                if (index < 0)
                    return;
                player.Room.Seats[index].Skill1 = skill1;
                player.Room.Seats[index].Skill2 = skill2;
                ToRoom(player.Room, SeatMessage(MsgType.MSG_HALL_NOTIFY_SELECT_SKILLS, index, skill1, skill2));
            }
        }
    }
}
