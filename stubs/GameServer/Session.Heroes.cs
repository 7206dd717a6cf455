// Stands in for the game's server (not part of this project, not rebuilt): the heroes and skins a player owns,
// the heroes free for everyone, and buying a hero or skin with gold or cash at the price of tb_heros.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public Dictionary<ushort, byte> Heroes = new Dictionary<ushort, byte>();   // hero or skin id (>= 256) -> days left, 255 for ever
    }

    partial class Session
    {
        /// <summary>Heroes of tb_heros (ids below 256) that everyone may play: the stand-in's plain choice, the first two.</summary>
        static List<ushort> FreeHeroes()
        {
            return Tables.Rows("tb_heros").Select(row => (ushort)Tables.Int(row, "ID")).Where(hero => hero < 256).Take(2).ToList();
        }

        /// <summary>15031 the free heroes [byte n] n x [ushort id]; 15033 the owned heroes and skins [byte n] n x [ushort id][byte days].</summary>
        [AtLogin(3)]
        void SendHeroes(Player player)
        {
            List<ushort> free = FreeHeroes();
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_HEROS);
            reply.AddByte((byte)free.Count);
            foreach (ushort hero in free)
                reply.AddBytes(BitConverter.GetBytes(hero));
            Send(reply);

            reply = Begin(MsgType.MSG_HALL_NOTIFY_HEROS_LIFE);
            lock (Store.Locker)
            {
                reply.AddByte((byte)player.Heroes.Count);
                foreach (KeyValuePair<ushort, byte> owned in player.Heroes)
                {
                    reply.AddBytes(BitConverter.GetBytes(owned.Key));
                    reply.AddByte(owned.Value);
                }
            }
            Send(reply);
            Say("heroes: free " + string.Join(",", free) + ", owned " + player.Heroes.Count);
        }

        /// <summary>SendBuyHero: [ushort hero or skin id]. Answer: 15052 the price, then the hero (GiveHero).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_GOLD_BUY_HERO)]
        [Request(MsgType.MSG_HALL_CLIENT_CASH_BUY_HERO)]
        void BuyHero(PacketBuffer msg)
        {
            byte kind = Money.Of(msg, MsgType.MSG_HALL_CLIENT_GOLD_BUY_HERO);
            ushort heroID = (ushort)msg.GetInt16(4);
            Player player = Player;
            Dictionary<string, string> row = Tables.Row("tb_heros", heroID);
            string refused = player == null ? "not logged in" : row == null ? "no such hero" : player.Heroes.ContainsKey(heroID) ? "owned already" : null;
            refused = refused ?? Spend(player, kind, Tables.Int(row, kind == Money.Gold ? "Gold" : "Cash"));
            Say("buy hero " + heroID + ": " + (refused ?? "bought"));
            if (refused != null)
                return;
            GiveHero(player, heroID);
        }

        /// <summary>A hero or skin for ever (15053 ADD_HERO [byte 255][ushort id]), bought or from a hero thing of the bag.</summary>
        void GiveHero(Player player, ushort heroID)
        {
            lock (Store.Locker)
            {
                player.Heroes[heroID] = 255;
            }
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ADD_HERO);
            reply.AddByte(255);
            reply.AddBytes(BitConverter.GetBytes(heroID));
            Send(reply);
            HeroesChanged(player);
        }
    }
}
