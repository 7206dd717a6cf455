// Stands in for the game's server (not part of this project, not rebuilt): the weapons a player owns, buying one
// with cash at the price of tb_weapons, and the weapon the player chose to use.
using System;
using System.Collections.Generic;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public List<ushort> Weapons = new List<ushort>();   // tb_weapons ids
        public byte WeaponIndex;                            // the weapon number chosen (0: the hero's own)
    }

    partial class Session
    {
        /// <summary>15035 the owned weapons [byte n] n x [ushort id] (HandleOwnWeapons).</summary>
        [AtLogin(11)]
        void SendWeapons(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_WEAPONS);
            lock (Store.Locker)
            {
                reply.AddByte((byte)player.Weapons.Count);
                foreach (ushort weapon in player.Weapons)
                    reply.AddBytes(BitConverter.GetBytes(weapon));
            }
            Send(reply);
        }

        /// <summary>SendBuyWeapon: 10053 [ushort id]. Answer: 15052 the cash price, 15054 ADD_WEAPON [ushort id].</summary>
        [Request(MsgType.MSG_HALL_CLIENT_CASH_BUY_WEAPON)]
        void HandleBuyWeapon(PacketBuffer msg)
        {
            ushort weaponID = (ushort)msg.GetInt16(4);
            Player player = Player;
            Dictionary<string, string> row = Tables.Row("tb_weapons", weaponID);
            string refused = player == null ? "not logged in" : row == null ? "no such weapon" : player.Weapons.Contains(weaponID) ? "owned already" : null;
            refused = refused ?? Spend(player, Money.Cash, Tables.Int(row, "CashPrice"));
            Say("buy weapon " + weaponID + ": " + (refused ?? "bought"));
            if (refused != null)
                return;
            lock (Store.Locker)
            {
                player.Weapons.Add(weaponID);
            }
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ADD_WEAPON);
            reply.AddBytes(BitConverter.GetBytes(weaponID));
            Send(reply);
        }

        /// <summary>SendSelectWeapon: 10012 [byte weapon number]; kept, no answer (the fight's actor data carries it:
        /// WeaponOf).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_SELECT_WEAPON)]
        void HandleSelectWeapon(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            lock (Store.Locker)
            {
                player.WeaponIndex = msg.GetInt8(4);
            }
            Say("weapon of " + player.NickName + ": number " + player.WeaponIndex);
        }

        /// <summary>The weapon number a seat's hero fights with (165, 1001): the one its player chose, when they own that
        /// weapon of the hero and skin (tb_weapons ID: hero x 100 + skin x 10 + number, GameWeapon.FindWeaponItem), else 0.</summary>
        static byte WeaponOf(Seat seat)
        {
            Player player = seat.Player;
            return player != null && player.WeaponIndex != 0 && player.Weapons.Contains((ushort)(seat.Hero * 100 + seat.Skin * 10 + player.WeaponIndex))
                ? player.WeaponIndex : (byte)0;
        }
    }
}
