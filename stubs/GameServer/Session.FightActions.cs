// Stands in for the game's server (not part of this project, not rebuilt): what the heroes do in a fight (Fight.cs,
// Session.Fight.cs), plain: moves in straight lines, attacks and skills whose damage the game's tables give, gold and
// exp, deaths and revivals, the fight shop, and bots that attack the enemies that come into their range.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.MessagePacket;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        /// <summary>An object's revival (HandleObjectRevival), the id that MsgType skips between 1134 and 1136
        /// (ProtocolType.ProtocolType_ObjRevival_SC).</summary>
        const ushort ObjRevival = 1135;

        /// <summary>The player's hero in a fight, or null.</summary>
        Unit Hero
        {
            get { return Player != null && Player.Fight != null && !Player.Fight.Over ? Player.Fight.Of(Player) : null; }
        }

        /// <summary>
        /// 1202 PktMove (SendMovePacket): where the hero is (x 10) and goes, each XORed with the low word of the
        /// connection's key, and the game time XORed with (sync key ^ 0x2f) and the key. To the others 1124 PktObjectMove.
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_MOVE)]
        void HandleFightMove(PacketBuffer msg)
        {
            short key = (short)(encryptKey & 0xFFFF);
            lock (Store.Locker)
            {
                Unit me = Hero;
                if (me == null || me.Dead)
                    return;
                Fight fight = Player.Fight;
                me.X = (short)(msg.GetInt16(4) ^ key) / 10f;
                me.Y = (short)(msg.GetInt16(6) ^ key) / 10f;
                me.ToX = (short)(msg.GetInt16(8) ^ key);
                me.ToY = (short)(msg.GetInt16(10) ^ key);
                uint time = (uint)msg.GetInt32(12) ^ (fight.SyncKey ^ 0x2f) ^ encryptKey;
                me.TargetID = 0;
                Say(Player.NickName + " moves from " + (int)me.X + "," + (int)me.Y + " to " + (int)me.ToX + "," + (int)me.ToY + " at " + time + " ms");
                ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_MOVE, new PktObjectMove { objID = me.ID, X = me.X, Y = me.Y, targetX = me.ToX, targetY = me.ToY, GameTime = time }),
                    p => p != Player);
            }
        }

        /// <summary>1203 PktChaseTarget (SendChaseTarget): the hero goes after a target. To the others 1126 PktObjectChaseTarget.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_CHASE_TARGET)]
        void HandleFightChase(PacketBuffer msg)
        {
            short key = (short)(encryptKey & 0xFFFF);
            lock (Store.Locker)
            {
                Unit me = Hero;
                Unit target = me != null ? Player.Fight.Find(msg.GetInt32(8)) : null;
                if (me == null || me.Dead || target == null)
                    return;
                me.X = (short)(msg.GetInt16(4) ^ key) / 10f;
                me.Y = (short)(msg.GetInt16(6) ^ key) / 10f;
                me.ToX = target.X;
                me.ToY = target.Y;
                uint time = (uint)msg.GetInt32(12) ^ (Player.Fight.SyncKey ^ 0x2f) ^ encryptKey;
                ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_CHASE_TARGET, new PktObjectChaseTarget { objID = me.ID, X = me.X, Y = me.Y, targetID = target.ID, GameTime = time }),
                    p => p != Player);
            }
        }

        /// <summary>1205: the hero stops what it does.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_CANCEL_ACTION)]
        void HandleFightCancel(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                if (me != null)
                    me.TargetID = 0;
            }
        }

        /// <summary>
        /// 1208 PktAttack: the hero attacks an enemy within its range (and a little more: the client stops at its own
        /// idea of the range): to all 1131 PktObjDoAttack, then a hit each attack time (Tick). Else 1162 (HandleAttackFailed).
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_ATTACK_NEW)]
        void HandleFightAttack(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                if (me == null)
                    return;
                Unit target = Player.Fight.Find(msg.GetInt32(4));
                bool refused = me.Dead || target == null || target.Dead || target.Camp == me.Camp || me.DistanceTo(target.X, target.Y) > me.Range + 10;
                Say(Player.NickName + " attacks " + (target != null ? target.Name + " " + target.ID : "nothing") + (refused ? ": out of reach" : ""));
                if (refused)
                {
                    ToFight(Player.Fight, Begin(MsgType.MSG_GAME_SERVER_ATTACK_FAILED), p => p == Player);
                    return;
                }
                StartAttack(Player.Fight, me, target);
            }
        }

        static void StartAttack(Fight fight, Unit unit, Unit target)
        {
            unit.TargetID = target.ID;
            unit.ToX = unit.X;
            unit.ToY = unit.Y;
            ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_TARGET, new PktObjDoAttack { objID = unit.ID, targetID = target.ID, X = unit.X, Y = unit.Y }));
        }

        /// <summary>
        /// 1212 PktDoSkill: the hero's skill of that index (0-3) on a target or a point within the skill's range, with
        /// the mana and off cooldown: to all 1136 PktObjectDoSkill, the damage on the target (or every enemy within the
        /// skill's radius of the point), to the player 1342 PktByteWord [index][cooldown in tenths]. Else 1161. Index 6 is the
        /// way home (Session.BackHome.cs).
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_DO_SKILL)]
        void HandleFightSkill(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                if (me == null)
                    return;
                Fight fight = Player.Fight;
                short x = msg.GetInt16(4), y = msg.GetInt16(6);
                Unit target = fight.Find(msg.GetInt32(8));
                int index = msg.GetInt8(20);
                if (index == BackHomeIndex)
                {
                    BackHome(fight, me);
                    return;
                }
                ushort id = index < 4 ? me.Skills[index] : (ushort)0;
                SkillValues skill = Fight.Skill(id);
                string refused = me.Dead ? "dead" : skill == null || !skill.Active ? "no such skill" : me.SkillReady[index] > DateTime.UtcNow ? "cooling down"
                    : me.MP < skill.Mana ? "no mana" : target != null && (target.Dead || target.Camp == me.Camp) ? "not an enemy"
                    : target != null && me.DistanceTo(target.X, target.Y) > skill.Range + 10 ? "out of range" : null;
                Say(Player.NickName + " casts skill " + id + (target != null ? " on " + target.Name : " at " + x + "," + y) + ": " + (refused ?? "done"));
                if (refused != null)
                {
                    ToFight(fight, Begin(MsgType.MSG_GAME_SERVER_DO_SKILL_FAILED), p => p == Player);
                    return;
                }
                me.MP -= skill.Mana;
                me.SkillReady[index] = DateTime.UtcNow.AddSeconds(skill.Cooldown / 10f);
                ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_DO_SKILL, new PktObjectDoSkill
                {
                    objID = me.ID, targetX = target != null ? (short)target.X : x, targetY = target != null ? (short)target.Y : y,
                    targetID = target != null ? target.ID : 0, skillID = id,
                }));
                ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_SKILL_CD_TIME, new PktByteWord { Byte = (byte)index, Word = (ushort)skill.Cooldown }), p => p == Player);
                Health(fight, me);
                int raw = skill.Damage + (int)(skill.Ratio * (skill.Magic ? me.MagicAttack : me.Attack));
                List<Unit> hit = target != null ? new List<Unit> { target }
                    : fight.Units.Where(u => !u.Dead && u.Camp != me.Camp && u.DistanceTo(x, y) <= skill.Radius).ToList();
                foreach (Unit unit in hit)
                    Hurt(fight, me, unit, Fight.AfterArmor(raw, skill.Magic ? unit.MagicDefence : unit.Defence), true);
            }
        }

        /// <summary>1143 PktObject2Word: [object][hp][mp] to all.</summary>
        static void Health(Fight fight, Unit unit)
        {
            ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_HEALTH, new PktObject2Word { objID = unit.ID, word1 = (ushort)unit.HP, word2 = (ushort)unit.MP }));
        }

        /// <summary>1133 PktObjectDamage [object][damage type (1 skill, 0 attack) &lt;&lt; 4][damage] and 1143 to all; the
        /// target dies at 0 (Kill).</summary>
        static void Hurt(Fight fight, Unit from, Unit to, int damage, bool bySkill)
        {
            to.HP = Math.Max(0, to.HP - damage);
            if (!from.Building)
                to.Hitters.Add(from.ID);
            ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_DAMAGED, new PktObjectDamage { objID = to.ID, damageTypeAndHitState = (byte)((bySkill ? 1 : 0) << 4), damage = (ushort)damage }));
            Health(fight, to);
            Log.Write("fight of room " + fight.Room.ID + ": " + from.Name + " hits " + to.Name + " for " + damage + ", health " + to.HP + "/" + to.MaxHP);
            if (to.HP == 0)
                Kill(fight, from, to);
        }

        /// <summary>
        /// A death: to all 1134 [object]; a main tower's fall ends the fight (its camp loses). A hero's: the killer's gold
        /// and exp (1312 [int gold], 1313 [ushort exp] to a player), 1411 PktFightInfo (killer, dead, assists: camp &lt;&lt;
        /// 4 | seat from 1; ExtraValue a killer's role that is no hero, else 1 for the fight's first hero killed by a hero,
        /// its first blood) and 1401 the camps' kills to all, 1322 [byte seconds] to the dead player; it revives then (Tick).
        /// </summary>
        static void Kill(Fight fight, Unit killer, Unit dead)
        {
            dead.Dead = true;
            dead.TargetID = 0;
            foreach (Unit unit in fight.Units.Where(u => u.TargetID == dead.ID))
                unit.TargetID = 0;
            ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_DEAD, new PktObjectNotify { objID = dead.ID }));
            Log.Write("fight of room " + fight.Room.ID + ": " + killer.Name + " kills " + dead.Name);
            if (dead.Building)
            {
                Earn(fight, killer, Fight.TowerGold, 0);
                if (Fight.MainTower(dead))
                    EndFight(fight, (byte)(3 - dead.Camp));
                return;
            }
            if (!dead.IsHero)
            {
                killer.Creeps++;
                Earn(fight, killer, Unit.SoldierGold, Unit.SoldierExp);
                GuideSoldierDead(fight, dead);
                return;
            }
            bool firstBlood = killer.IsHero && !fight.FirstBlood;
            fight.FirstBlood |= killer.IsHero;
            killer.Kills++;
            dead.Deaths++;
            Earn(fight, killer, Fight.HeroGold, Fight.HeroExp);
            List<Unit> assists = fight.Units.Where(u => dead.Hitters.Contains(u.ID) && u != killer && u.Camp == killer.Camp).Take(4).ToList();
            foreach (Unit unit in assists)
                unit.Assists++;
            Func<Unit, byte> order = u => u != null ? (byte)(u.Camp << 4 | (u.Seat + 1)) : (byte)0;
            ToFight(fight, Pkt(MsgType.MSG_GAME_COPY_FIGHT_INFO, new PktFightInfo
            {
                KillerOrder = order(killer), DeadOrder = order(dead), MultiKillCount = 1, ExtraValue = (ushort)(!killer.IsHero ? killer.Role : firstBlood ? 1 : 0),
                Assist1 = (byte)(assists.Count > 0 ? assists[0].Seat + 1 : 0), Assist2 = (byte)(assists.Count > 1 ? assists[1].Seat + 1 : 0),
                Assist3 = (byte)(assists.Count > 2 ? assists[2].Seat + 1 : 0), Assist4 = (byte)(assists.Count > 3 ? assists[3].Seat + 1 : 0),
            }));
            ToFight(fight, Pkt(MsgType.MSG_GAME_COPY_CAMP_SCORE, new PktByte2
            {
                Byte1 = (byte)fight.Units.Where(u => u.Camp == 1).Sum(u => u.Kills), Byte2 = (byte)fight.Units.Where(u => u.Camp == 2).Sum(u => u.Kills),
            }));
            dead.ReviveAt = DateTime.UtcNow.AddSeconds(dead.RevivalSeconds);
            if (dead.Player != null)
            {
                PacketBuffer time = Begin(MsgType.MSG_GAME_SERVER_ACTOR_REVIVAL_TIME);
                time.AddByte((byte)dead.RevivalSeconds);
                ToFight(fight, time, p => p == dead.Player);
            }
        }

        /// <summary>Gold (1312 [int gold]) and exp (1313 [ushort exp]) to a hero, told to its player.</summary>
        static void Earn(Fight fight, Unit unit, int gold, int exp)
        {
            unit.Gold += gold;
            unit.Exp += exp;
            if (unit.Player == null)
                return;
            PacketBuffer money = Begin(MsgType.MSG_GAME_SERVER_ACTOR_GOLD);
            money.AddBytes(BitConverter.GetBytes(unit.Gold));
            ToFight(fight, money, p => p == unit.Player);
            if (exp == 0)
                return;
            PacketBuffer pb = Begin(MsgType.MSG_GAME_SERVER_ACTOR_EXP);
            AddShort(pb, unit.Exp);
            ToFight(fight, pb, p => p == unit.Player);
        }

        /// <summary>
        /// The fight's clock, four times a second: heroes walk; attackers hit each attack time while the target stays in
        /// reach (1132 PktObjectAttack, then Hurt); a bot or a soldier that attacks nothing takes the nearest enemy within its range;
        /// the dead heroes revive at home at their time (to the player 1321 PktPos, to the others 1135 PktObjectPos and 1102,
        /// to all 1143); every hero earns a little gold now and then.
        /// </summary>
        static void Tick(Fight fight)
        {
            lock (Store.Locker)
            {
                if (fight.Over)
                    return;
                DateTime now = DateTime.UtcNow;
                foreach (Unit unit in fight.Units.Where(u => !u.Building && !u.Dead))
                    unit.Walk(0.25f);
                foreach (Unit unit in fight.Units.Where(u => !u.Building).ToList())
                {
                    if (fight.Over)
                        return;
                    if (unit.Dead)
                    {
                        if (unit.IsHero && now >= unit.ReviveAt)
                            Revive(fight, unit);
                        continue;
                    }
                    Unit target = unit.TargetID != 0 ? fight.Find(unit.TargetID) : null;
                    if (target == null && unit.Player == null)
                    {
                        target = fight.Units.Where(u => !u.Dead && u.Camp != unit.Camp && !u.Building && unit.DistanceTo(u.X, u.Y) <= unit.Range)
                            .OrderBy(u => unit.DistanceTo(u.X, u.Y)).FirstOrDefault();
                        if (target != null)
                            StartAttack(fight, unit, target);
                    }
                    if (target == null || target.Dead || now < unit.NextAttack)
                        continue;
                    if (unit.DistanceTo(target.X, target.Y) > unit.Range + 10)
                    {
                        unit.TargetID = 0;
                        continue;
                    }
                    unit.NextAttack = now.AddSeconds(Unit.HeroAttackTime);
                    ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_ATTACK, new PktObjectAttack { objID = unit.ID, targetID = target.ID }));
                    Hurt(fight, unit, target, Fight.AfterArmor(unit.Attack, target.Defence), false);
                }
                if (!fight.Over && now >= fight.NextIncome)
                {
                    fight.NextIncome = now.AddSeconds(Fight.IncomeSeconds);
                    foreach (Unit unit in fight.Units.Where(u => u.IsHero))
                        Earn(fight, unit, Fight.IncomeGold, 0);
                }
            }
        }

        static void Revive(Fight fight, Unit unit)
        {
            unit.Dead = false;
            unit.HP = unit.MaxHP;
            unit.MP = unit.MaxMP;
            unit.Hitters.Clear();
            unit.X = unit.ToX = unit.HomeX;
            unit.Y = unit.ToY = unit.HomeY;
            Log.Write("fight of room " + fight.Room.ID + ": " + unit.Name + " revives at " + (int)unit.X + "," + (int)unit.Y);
            if (unit.Player != null)
                ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_ACTOR_REVIVAL, new PktPos { X = (short)unit.X, Y = (short)unit.Y }), p => p == unit.Player);
            ToFight(fight, Pkt(ObjRevival, new PktObjectPos { objID = unit.ID, X = unit.X, Y = unit.Y }), p => p != unit.Player);
            ToFight(fight, Show(unit), p => p != unit.Player);   // in sight again: its minimap point, which its death took (1134)
            Health(fight, unit);
        }

        /// <summary>
        /// 1231 PktBuyItem: an item of tb_items for the price the game shows (PriceOf) in the fight's gold, into a free
        /// place of the fight bag (equipment 0-5, others 6-8), or into its parent's place, which it takes, while the parent
        /// is in the bag (1305 for the parent); its values count (VType 3 attack, 4 magic attack, 5 armor, 6 magic armor,
        /// 1 health). Answer 1302 (HandleAddItem) PktWord2 [item][place &lt;&lt; 8 | count] and 1312 gold.
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_BUY_ITEM)]
        void HandleFightBuy(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                Dictionary<string, string> item = Tables.Row("tb_items", (ushort)msg.GetInt16(4));
                if (me == null)
                    return;
                int first = item != null && Tables.Int(item, "ItemClass") == 1 ? 0 : 6;
                int parent = item != null ? Tables.Int(item, "Parent") : 0;
                int upgraded = parent > 0 ? Array.IndexOf(me.Bag, (ushort)parent, 0, 6) : -1;
                int place = upgraded >= 0 ? upgraded : Array.FindIndex(me.Bag, first, first == 0 ? 6 : 3, b => b == 0);
                int price = item != null ? PriceOf(me, item) : 0;
                string refused = item == null ? "no such item" : me.Gold < price ? "not enough gold" : place < 0 ? "bag full" : null;
                Say(Player.NickName + " buys item " + (ushort)msg.GetInt16(4) + " in the fight: " + (refused ?? "into place " + place + " for " + price + " gold"));
                if (refused != null)
                    return;
                if (upgraded >= 0)
                {
                    ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_TAKE_ITEM, new PktWord2 { value1 = (ushort)parent, value2 = (ushort)(place << 8 | 1) }), p => p == Player);
                    Equip(me, Tables.Row("tb_items", (ushort)parent), -1);
                }
                me.Bag[place] = (ushort)Tables.Int(item, "ID");
                Equip(me, item, 1);
                ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_ADD_ITEM, new PktWord2 { value1 = me.Bag[place], value2 = (ushort)(place << 8 | 1) }), p => p == Player);
                Earn(Player.Fight, me, -price, 0);
            }
        }

        /// <summary>An item's price as the game shows it (UIService.GetItemPrice): its own step (PerPrice), and its
        /// parent's price while the parent is not in the hero's bag.</summary>
        static int PriceOf(Unit unit, Dictionary<string, string> item)
        {
            int parent = Tables.Int(item, "Parent");
            Dictionary<string, string> row = parent > 0 && Array.IndexOf(unit.Bag, (ushort)parent, 0, 6) < 0 ? Tables.Row("tb_items", (ushort)parent) : null;
            return Tables.Int(item, "PerPrice") + (row != null ? PriceOf(unit, row) : 0);
        }

        /// <summary>1232 PktSellItem [place]: the item for its RecyclingPrice. Answer 1305 (HandleTakeItem) [item][place &lt;&lt; 8
        /// | 1] and 1312 gold.</summary>
        [Request(MsgType.MSG_GAME_CLIENT_SELL_ITEM)]
        void HandleFightSell(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                int place = msg.GetInt8(4);
                if (me == null || place >= me.Bag.Length || me.Bag[place] == 0)
                    return;
                Dictionary<string, string> item = Tables.Row("tb_items", me.Bag[place]);
                ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_TAKE_ITEM, new PktWord2 { value1 = me.Bag[place], value2 = (ushort)(place << 8 | 1) }), p => p == Player);
                Say(Player.NickName + " sells item " + me.Bag[place] + " in the fight");
                me.Bag[place] = 0;
                Equip(me, item, -1);
                Earn(Player.Fight, me, Tables.Int(item, "RecyclingPrice"), 0);
            }
        }

        /// <summary>Adds (or takes back) an item's value (tb_items VType1 / V1) to the hero's.</summary>
        static void Equip(Unit unit, Dictionary<string, string> item, int sign)
        {
            int value = sign * Tables.Int(item, "V1");
            switch (Tables.Int(item, "VType1"))
            {
                case 1: unit.MaxHP += value; unit.HP = Math.Max(1, Math.Min(unit.MaxHP, unit.HP + value)); break;
                case 3: unit.Attack += value; break;
                case 4: unit.MagicAttack += value; break;
                case 5: unit.Defence += value; break;
                case 6: unit.MagicDefence += value; break;
            }
        }
    }
}
