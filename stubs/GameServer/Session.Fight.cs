// Stands in for the game's server (not part of this project, not rebuilt): a fight from its start to its end, plain
// (Fight.cs holds its state): the owner's start of a full and ready room, the loading, the clock, fight chat, the
// surrender vote and the end. What the heroes do while it runs is Session.FightActions.cs. Every fight packet goes
// to the fight's players through one place, ToFight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Game;
using Game.MessagePacket;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public Fight Fight;
    }

    static class Fights
    {
        public static readonly List<Fight> All = new List<Fight>();
        public static int LastObjectID = 1000000;   // bots and buildings; a player's hero has their id (51), from 1
    }

    partial class Session
    {
        /// <summary>Sends a fight packet to the fight's players (all, or those that `to` picks): each packet of a fight
        /// goes out here, and is kept for its watchers (Session.Watch.cs).</summary>
        static void ToFight(Fight fight, PacketBuffer pb, Func<Player, bool> to = null)
        {
            Keep(fight, pb, to);
            foreach (Unit unit in fight.Units.Where(u => u.Player != null && (to == null || to(u.Player))))
            {
                Session session = Of(unit.Player);
                if (session != null)
                    session.Send(pb);
            }
        }

        /// <summary>A packet of one of the game's packet structs (MessagePacket.cs): its size and id written in front.</summary>
        static PacketBuffer Pkt(ushort msgID, object packet)
        {
            byte[] bytes = new byte[Marshal.SizeOf(packet)];
            IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
            Marshal.StructureToPtr(packet, ptr, false);
            Marshal.Copy(ptr, bytes, 0, bytes.Length);
            Marshal.FreeHGlobal(ptr);
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 0);
            BitConverter.GetBytes(msgID).CopyTo(bytes, 2);
            return new PacketBuffer(bytes);
        }

        static void AddShort(PacketBuffer pb, int value)
        {
            pb.AddBytes(BitConverter.GetBytes((ushort)value));
        }

        /// <summary>
        /// The owner's start of a full and ready room (HandleStartGame): the seats' heroes and the map's buildings take
        /// their places; to every player 165 (HandleStartGame): [byte count] then each seat [byte seat from 1][byte camp]
        /// [byte hero][byte skin][byte weapon][byte summon skill 1][byte summon skill 2][byte flags: 1 bot][Delphi UTF-8
        /// name 18]; then to each player their hero, 1001 (HandleActorData): [3 bytes 0][SActorData].
        /// </summary>
        void StartFight(Room room)
        {
            Fight fight = new Fight { Room = room, SyncKey = (uint)new Random().Next() };
            List<Unit> buildings = Fight.Buildings(room.Map);
            Dictionary<string, string> map = Tables.Row("tb_maps", room.Map);
            float centerX = map != null ? Tables.Int(map, "Width") / 2f : 128, centerY = map != null ? Tables.Int(map, "Height") / 2f : 128;
            for (int i = 0; i < room.Seats.Length; i++)
            {
                Seat seat = room.Seats[i];
                if (!seat.Taken)
                    continue;
                byte camp = Fight.CampOf(i);
                Unit unit = new Unit
                {
                    ID = seat.Player != null ? seat.Player.ActorID : ++Fights.LastObjectID,
                    Seat = i, Player = seat.Player, BotLevel = seat.BotLevel, Hero = seat.Hero, Skin = seat.Skin, Camp = camp, Weapon = WeaponOf(seat),
                    Name = seat.Player != null ? seat.Player.NickName : BotName(seat.BotLevel), Role = Fight.RoleOf(seat.Hero, seat.Skin),
                    HP = Unit.HeroHP, MaxHP = Unit.HeroHP, MP = Unit.HeroMP, MaxMP = Unit.HeroMP, Attack = Unit.HeroAttack,
                    MagicAttack = Unit.HeroAttack, Gold = Fight.StartGold,
                };
                Dictionary<string, string> role = Tables.Row("tb_roles", unit.Role);
                for (int s = 0; s < 4 && role != null; s++)
                    unit.Skills[s] = (ushort)Tables.Int(role, "Skill" + (s + 1));
                // beside the camp's building, toward the middle of the map, each hero of the camp 25 apart
                Unit home = buildings.Find(b => b.Camp == camp);
                float fromX = home != null ? home.X : centerX, fromY = home != null ? home.Y : centerY;
                float dx = centerX - fromX, dy = centerY - fromY, length = Math.Max(1f, (float)Math.Sqrt(dx * dx + dy * dy));
                int order = i / 2 - 1;
                unit.X = unit.ToX = unit.HomeX = fromX + dx / length * 20 - dy / length * 25 * order;
                unit.Y = unit.ToY = unit.HomeY = fromY + dy / length * 20 + dx / length * 25 * order;
                fight.Units.Add(unit);
            }
            foreach (Unit building in buildings)
            {
                building.ID = ++Fights.LastObjectID;
                fight.Units.Add(building);
            }
            Fights.All.Add(fight);
            foreach (Unit unit in fight.Units.Where(u => u.Player != null))
                unit.Player.Fight = fight;
            Say("start room " + room.ID + ": the fight of " + fight.Units.Count(u => u.IsHero) + " heroes and " + buildings.Count + " buildings on map " + room.Map);

            PacketBuffer start = Begin(MsgType.MSG_HALL_NOTIFY_START_GAME);
            List<Unit> heroes = fight.Units.Where(u => u.IsHero).ToList();
            start.AddByte((byte)heroes.Count);
            foreach (Unit hero in heroes)
            {
                Seat seat = room.Seats[hero.Seat];
                start.AddBytes(new byte[] { (byte)(hero.Seat + 1), hero.Camp, hero.Hero, hero.Skin, hero.Weapon, seat.Skill1, seat.Skill2, (byte)(hero.BotLevel > 0 ? 1 : 0) });
                start.AddDelphiStringByUTF8(hero.Name, 18);
            }
            ToFight(fight, start);
            foreach (Unit hero in heroes.Where(u => u.Player != null))
                ToFight(fight, ActorData(hero, room.Map), p => p == hero.Player);
            fight.Clock = new System.Threading.Timer(_ => Tick(fight), null, 250, 250);
        }

        static PacketBuffer ActorData(Unit hero, byte map)
        {
            PacketBuffer pb = Begin(MsgType.MSG_GAME_ACTOR_DATA);
            pb.AddBytes(new byte[3]);
            pb.AddByte(hero.Level);
            AddShort(pb, hero.Exp);
            AddShort(pb, 100 * hero.Level);
            pb.AddBytes(new byte[] { hero.Camp, hero.Hero, hero.Skin, hero.Weapon });
            pb.AddBytes(BitConverter.GetBytes(hero.Gold));
            AddShort(pb, (int)(hero.Speed * 10));                     // x 0.1 (InitMainPlayer)
            pb.AddByte(map);
            AddShort(pb, (int)hero.X);
            AddShort(pb, (int)hero.Y);
            pb.AddByte(0);
            foreach (int value in new[] { hero.HP, hero.MaxHP, hero.MP, hero.MaxMP, 0, 0, (int)(100 / Unit.HeroAttackTime), (int)(hero.Range * 10),
                hero.Attack, hero.Defence, hero.MagicAttack, hero.MagicDefence })
                AddShort(pb, value);
            pb.AddBytes(new byte[8]);
            return pb;
        }

        /// <summary>1051 load progress [byte percent]: to all, 1052 (HandleServerProgress) [byte seat from 1][byte percent].</summary>
        [Request(MsgType.MSG_GAME_CLIENT_PROGRESS)]
        void HandleFightProgress(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Fight fight = Player != null ? Player.Fight : null;
                if (fight == null)
                    return;
                PacketBuffer progress = Begin(MsgType.MSG_GAME_SERVER_PROGRESS);
                progress.AddByte((byte)(fight.Of(Player).Seat + 1));
                progress.AddByte(msg.GetInt8(4));
                ToFight(fight, progress);
            }
        }

        /// <summary>
        /// 1021: the player's scene is loaded and asks for the others. Answer: 1415 (ActorIDs); the clock, 1032; 1041
        /// start; 1102 PktActorShow for each other hero (its name in temp1..7, Delphi UTF-8 18), 1101 PktObjectShow for
        /// each building; 1341 (HandleActorSkills) [4 x ushort skill][4 x ushort cooldown][4 x ushort full cooldown]
        /// [4 x byte can learn], in tenths of a second; the fight bag, 1361 (HandleActorBag) [9 x ushort item][9 x byte
        /// count]; 1362 (HandleActorBuyFlag) [byte 1]: the hero may buy (the stand-in's shop is open everywhere).
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_MAP_MOVED)]
        void HandleFightLoaded(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Fight fight = Player != null ? Player.Fight : null;
                if (fight == null)
                    return;
                Unit me = fight.Of(Player);
                Func<Player, bool> toMe = p => p == Player;
                ToFight(fight, ActorIDs(fight), toMe);
                ToFight(fight, SyncTime(fight), toMe);
                ToFight(fight, Begin(MsgType.MSG_GAME_COPY_START_GAME), toMe);
                foreach (Unit unit in fight.Units.Where(u => u != me && !u.Dead))
                    ToFight(fight, Show(unit), toMe);
                PacketBuffer skills = Begin(MsgType.MSG_GAME_SERVER_ACTOR_SKILLS);
                foreach (ushort skill in me.Skills)
                    AddShort(skills, skill);
                foreach (DateTime ready in me.SkillReady)
                    AddShort(skills, (int)Math.Max(0, (ready - DateTime.UtcNow).TotalSeconds * 10));
                foreach (ushort skill in me.Skills)
                    AddShort(skills, Fight.Skill(skill) != null ? Fight.Skill(skill).Cooldown : 0);
                skills.AddBytes(new byte[4]);
                ToFight(fight, skills, toMe);
                PacketBuffer bag = Begin(MsgType.MSG_GAME_SERVER_ACTOR_BAG);
                foreach (ushort item in me.Bag)
                    AddShort(bag, item);
                foreach (ushort item in me.Bag)
                    bag.AddByte((byte)(item != 0 ? 1 : 0));
                ToFight(fight, bag, toMe);
                PacketBuffer canBuy = Begin(MsgType.MSG_GAME_SERVER_ACTOR_BUY_FLAG);
                canBuy.AddByte(1);
                ToFight(fight, canBuy, toMe);
                Say(Player.NickName + " loaded the fight: hero " + me.ID + " at " + (int)me.X + "," + (int)me.Y);
            }
        }

        /// <summary>1415 (HandleCopyActorsID): [uint game time][ushort seconds][byte count] then each hero [byte seat from
        /// 1][byte level][int object id].</summary>
        static PacketBuffer ActorIDs(Fight fight)
        {
            List<Unit> heroes = fight.Units.Where(u => u.IsHero).ToList();
            PacketBuffer ids = Begin(MsgType.MSG_GAME_COPY_ACTOR_ID);
            ids.AddBytes(BitConverter.GetBytes(fight.GameTime));
            AddShort(ids, (int)(fight.GameTime / 1000));
            ids.AddByte((byte)heroes.Count);
            foreach (Unit hero in heroes)
            {
                ids.AddBytes(new byte[] { (byte)(hero.Seat + 1), hero.Level });
                ids.AddBytes(BitConverter.GetBytes(hero.ID));
            }
            return ids;
        }

        /// <summary>1102 for a hero, 1101 for a building (objType 6) or a soldier (objType 0): where it is and goes, its
        /// health and speeds (1101: speed x 10, range as is), a hero's weapon number.</summary>
        static PacketBuffer Show(Unit unit)
        {
            if (!unit.IsHero)
                return Pkt(MsgType.MSG_GAME_SERVER_OBJ_SHOW, new PktObjectShow
                {
                    objID = unit.ID, objType = (byte)(unit.Building ? 6 : 0), ID = unit.Role, Camp = unit.Camp, X = (short)unit.X, Y = (short)unit.Y,
                    HP = (ushort)unit.HP, maxHP = (ushort)unit.MaxHP, Speed = (byte)(unit.Speed * 10), AttackSpeed = (byte)(10 / Unit.HeroAttackTime),
                    AttackRange = (byte)unit.Range, targetX = (short)unit.X, targetY = (short)unit.Y,
                });
            PacketBuffer pb = Pkt(MsgType.MSG_GAME_SERVER_ACTOR_SHOW, new PktActorShow
            {
                objID = unit.ID, RoleID = unit.Role, WeaponIndex = unit.Weapon, Camp = unit.Camp, X = (short)unit.X, Y = (short)unit.Y,
                HP = (ushort)unit.HP, maxHP = (ushort)unit.MaxHP, MP = (ushort)unit.MP, maxMP = (ushort)unit.MaxMP,
                Speed = (ushort)(unit.Speed * 100), AttackSpeed = (ushort)(100 / Unit.HeroAttackTime), AttackRange = (ushort)(unit.Range * 10),
                Level = unit.Level, Action = (byte)(unit.X != unit.ToX || unit.Y != unit.ToY ? 1 : 0), targetX = (short)unit.ToX, targetY = (short)unit.ToY,
            });
            PacketBuffer name = new PacketBuffer(24);
            name.AddDelphiStringByUTF8(unit.Name, 18);
            Buffer.BlockCopy(name.mBuffer, 0, pb.mBuffer, 8, 19);
            return pb;
        }

        /// <summary>1032 (HandleSyncTime): [uint game time][uint sync key].</summary>
        static PacketBuffer SyncTime(Fight fight)
        {
            PacketBuffer pb = Begin(MsgType.MSG_GAME_SERVER_SYNC_TIME);
            pb.AddBytes(BitConverter.GetBytes(fight.GameTime));
            pb.AddBytes(BitConverter.GetBytes(fight.SyncKey));
            return pb;
        }

        /// <summary>1031: answer 1032.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_SYNC_TIME)]
        void HandleFightSyncTime(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                if (Player != null && Player.Fight != null)
                    ToFight(Player.Fight, SyncTime(Player.Fight), p => p == Player);
            }
        }

        /// <summary>1251: answer 1351 PktActorAbility, the hero's values.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_ACTOR_ABILITY)]
        void HandleFightAbility(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Player != null && Player.Fight != null ? Player.Fight.Of(Player) : null;
                if (me == null)
                    return;
                ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_ACTOR_ABILITY, new PktActorAbility
                {
                    HP = (ushort)me.HP, MaxHP = (ushort)me.MaxHP, MP = (ushort)me.MP, MaxMP = (ushort)me.MaxMP, Attack = (ushort)me.Attack,
                    MagicAttack = (ushort)me.MagicAttack, Defense = (ushort)me.Defence, MagicDefense = (ushort)me.MagicDefence,
                    AttackSpeed = (ushort)(100 / Unit.HeroAttackTime), MoveSpeed = (ushort)me.Speed, AttackRange = (ushort)(me.Range * 10),
                }), p => p == Player);
            }
        }

        /// <summary>1011 fight chat [byte to: 7 the camp, 8 all][UTF-8 text]. Answer to them: 1012 (HandleActorMapChat)
        /// [byte chat type, as sent][Delphi UTF-8 name 18][UTF-8 text].</summary>
        [Request(MsgType.MSG_GAME_CLIENT_CHAT)]
        void HandleFightChat(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Fight fight = Player != null ? Player.Fight : null;
                if (fight == null)
                    return;
                byte type = msg.GetInt8(4);
                byte camp = fight.Of(Player).Camp;
                PacketBuffer chat = Begin(MsgType.MSG_GAME_SERVER_CHAT);
                chat.AddByte(type);
                chat.AddDelphiStringByUTF8(Player.NickName, 18);
                chat.AddBytes(msg.GetBytes(5, msg.Length - 5));
                Say(Player.NickName + " says in the fight: " + Encoding.UTF8.GetString(msg.mBuffer, 5, msg.Length - 5));
                ToFight(fight, chat, p => type != 7 || fight.Of(p)?.Camp == camp);
            }
        }

        /// <summary>1291 starts a surrender vote of the player's camp: to all 1431 (HandleCopySurrenderStart) [byte seat
        /// from 1]; the one who starts it votes yes.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_SURRENDER_START)]
        void HandleSurrenderStart(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Fight fight = Player != null ? Player.Fight : null;
                if (fight == null || fight.Over || fight.SurrenderCamp != 0)
                    return;
                Unit me = fight.Of(Player);
                fight.SurrenderCamp = me.Camp;
                fight.Yes.Clear();
                fight.No.Clear();
                fight.Yes.Add(Player);
                Say(Player.NickName + " asks camp " + me.Camp + " to surrender");
                ToFight(fight, SeatMessage(MsgType.MSG_GAME_COPY_SURRENDER_START, me.Seat));
                CountSurrender(fight);
            }
        }

        /// <summary>1292 yes, 1293 no, from a player of the voting camp: to the camp 1432 / 1433.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_SURRENDER_YES)]
        void HandleSurrenderYes(PacketBuffer msg)
        {
            Vote(true);
        }

        [Request(MsgType.MSG_GAME_CLIENT_SURRENDER_NO)]
        void HandleSurrenderNo(PacketBuffer msg)
        {
            Vote(false);
        }

        void Vote(bool yes)
        {
            lock (Store.Locker)
            {
                Fight fight = Player != null ? Player.Fight : null;
                if (fight == null || fight.Over || fight.SurrenderCamp != fight.Of(Player).Camp || fight.Yes.Contains(Player) || fight.No.Contains(Player))
                    return;
                (yes ? fight.Yes : fight.No).Add(Player);
                ToFight(fight, Begin(yes ? MsgType.MSG_GAME_COPY_SURRENDER_YES : MsgType.MSG_GAME_COPY_SURRENDER_NO), p => fight.Of(p)?.Camp == fight.SurrenderCamp);
                CountSurrender(fight);
            }
        }

        /// <summary>When every player of the voting camp has voted: to all 1434 (HandleCopySurrenderResult) [byte camp &lt;&lt; 4
        /// | 1 surrendered, 0 not]; the camp surrenders when more than half of its players said yes, and the fight ends.</summary>
        static void CountSurrender(Fight fight)
        {
            int players = fight.Units.Count(u => u.Player != null && u.Camp == fight.SurrenderCamp);
            if (fight.Yes.Count + fight.No.Count < players)
                return;
            byte camp = fight.SurrenderCamp;
            bool surrendered = fight.Yes.Count * 2 > players;
            fight.SurrenderCamp = 0;
            PacketBuffer result = Begin(MsgType.MSG_GAME_COPY_SURRENDER_RESULT);
            result.AddByte((byte)(camp << 4 | (surrendered ? 1 : 0)));
            ToFight(fight, result);
            Log.Write("fight of room " + fight.Room.ID + ": camp " + camp + (surrendered ? " surrenders" : " does not surrender"));
            if (surrendered)
                EndFight(fight, (byte)(3 - camp));
        }

        /// <summary>
        /// The end: to all 1403 (HandleCopyEndValues) [byte count] then each hero [byte seat from 1][int gold][short
        /// minions killed]; to all 1442 (HandleCopyTimeCorrect) [uint game time][ushort seconds], the fight's length that
        /// the end screen shows; to each player 182 PktPlayerValuesEx, what the fight earned them (gold and exp into their
        /// account: a kill's worth each kill, a win's worth more; the fight and its score kept, KeepFightEnd) and their
        /// level and exp after it (AddExp); to all 1402
        /// (HandleWinCamp) [byte camp]. The room is gone with the fight.
        /// </summary>
        static void EndFight(Fight fight, byte winner)
        {
            fight.Over = true;
            fight.Clock.Dispose();
            List<Unit> heroes = fight.Units.Where(u => u.IsHero).ToList();
            PacketBuffer values = Begin(MsgType.MSG_GAME_COPY_END_VALUES);
            values.AddByte((byte)heroes.Count);
            foreach (Unit hero in heroes)
            {
                values.AddByte((byte)(hero.Seat + 1));
                values.AddBytes(BitConverter.GetBytes(hero.Gold));
                AddShort(values, hero.Creeps);
            }
            ToFight(fight, values);
            PacketBuffer time = Begin(MsgType.MSG_GAME_COPY_TIME_CORRECT);
            time.AddBytes(BitConverter.GetBytes(fight.GameTime));
            AddShort(time, (int)(fight.GameTime / 1000));
            ToFight(fight, time);
            Unit mvp = heroes.OrderByDescending(h => h.Kills).ThenBy(h => h.Deaths).First();
            foreach (Unit hero in heroes.Where(u => u.Player != null))
            {
                ushort gold = (ushort)((hero.Camp == winner ? 100 : 50) + 10 * hero.Kills);
                ushort exp = (ushort)((hero.Camp == winner ? 60 : 30) + 5 * hero.Kills);
                byte score = (byte)(hero.Camp == winner ? 110 : 90);
                hero.Player.Gold += gold;
                AddExp(hero.Player, exp);
                KeepFightEnd(hero.Player, fight.Room, hero.Camp == winner, score - 100, hero == mvp);
                ToFight(fight, Pkt(MsgType.MSG_HALL_NOTIFY_PLAYER_VALUES_EX, new PktPlayerValuesEx
                {
                    level = hero.Player.Level, exp = (ushort)hero.Player.Exp, addGold = gold, addExp = exp, addKiller = (byte)hero.Kills, addAssist = (byte)hero.Assists, addKillMonster = (ushort)hero.Creeps,
                    addFightingScore = score, mvpSeatID = (byte)(mvp.Seat + 1), goldBase = gold, copyGUID = (uint)fight.Room.ID,
                }), p => p == hero.Player);
            }
            PacketBuffer win = Begin(MsgType.MSG_GAME_COPY_WIN_CAMP);
            win.AddByte(winner);
            ToFight(fight, win);
            Log.Write("fight of room " + fight.Room.ID + " ends after " + fight.GameTime / 1000 + " s: camp " + winner + " wins");
            foreach (Unit hero in heroes.Where(u => u.Player != null))
            {
                hero.Player.Fight = null;
                hero.Player.Room = null;
            }
            Rooms.All.Remove(fight.Room);
            Fights.All.Remove(fight);
        }

        [AtClose]
        void LeaveFightAtClose(Player player)
        {
            lock (Store.Locker)
            {
                if (player.Fight == null)
                    return;
                Fight fight = player.Fight;
                player.Fight = null;
                Unit unit = fight.Of(player);
                unit.Player = null;       // a bot plays on for the one who left
                unit.BotLevel = 1;
                if (fight.Units.All(u => u.Player == null))
                {
                    fight.Over = true;
                    fight.Clock.Dispose();
                    Rooms.All.Remove(fight.Room);
                    Fights.All.Remove(fight);
                }
            }
        }
    }
}
