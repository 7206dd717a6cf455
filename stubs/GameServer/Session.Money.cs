// Stands in for the game's server (not part of this project, not rebuilt): the player's gold, cash and bag, as
// the jobs that spend, earn, add or take them change them (shop, bag, lottery, awards, name card, horn).
using System;
using System.Collections.Generic;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>The kinds of money of 15051 ADD_GOLD / 15052 DEC_GOLD (HandlePlayerAddGold / HandlePlayerDecGold).</summary>
    static class Money
    {
        public const byte Gold = 1;
        public const byte Cash = 2;

        /// <summary>The kind a request of a gold / cash pair pays with: gold when it is the pair's gold id.</summary>
        public static byte Of(PacketBuffer msg, ushort goldMsgID)
        {
            return msg.msgType() == goldMsgID ? Gold : Cash;
        }

        public static string Name(byte kind)
        {
            return kind == Gold ? "gold" : "cash";
        }
    }

    partial class Player
    {
        public uint LastMakeID;   // the bag's stacks are told apart by the id the server made them with
    }

    partial class Session
    {
        /// <summary>Pays as Pay does; null when paid, else why not.</summary>
        string Spend(Player player, byte kind, int value)
        {
            return Pay(player, kind, value) ? null : "not enough " + Money.Name(kind);
        }

        /// <summary>Takes that much gold or cash when the player has it, and says so (15052 [int value][byte kind]).</summary>
        bool Pay(Player player, byte kind, int value)
        {
            lock (Store.Locker)
            {
                int have = kind == Money.Gold ? player.Gold : player.Cash;
                if (value < 0 || have < value)
                    return false;
                if (kind == Money.Gold)
                    player.Gold -= value;
                else
                    player.Cash -= value;
            }
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_DEC_GOLD);
            reply.AddBytes(BitConverter.GetBytes(value));
            reply.AddByte(kind);
            Send(reply);
            return true;
        }

        /// <summary>Gives gold or cash, and says so (15051 [int value][byte kind]).</summary>
        void Earn(Player player, byte kind, int value)
        {
            lock (Store.Locker)
            {
                if (kind == Money.Gold)
                    player.Gold += value;
                else
                    player.Cash += value;
            }
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ADD_GOLD);
            reply.AddBytes(BitConverter.GetBytes(value));
            reply.AddByte(kind);
            Send(reply);
        }

        /// <summary>
        /// Puts things into the bag: onto the stack of that thing when there is one (15204 ITEM_UPDATE [byte index]
        /// [byte count]), else a new stack (15202 ITEM_ADD [uint MakeID][ushort ItemID][byte Count]).
        /// </summary>
        void AddItem(Player player, ushort itemID, byte count)
        {
            PacketBuffer reply;
            lock (Store.Locker)
            {
                int index = player.Bag.FindIndex(item => item.ItemID == itemID);
                if (index >= 0 && player.Bag[index].Count + count <= byte.MaxValue)
                {
                    player.Bag[index].Count += count;
                    reply = Begin(MsgType.MSG_HALL_NOTIFY_ITEM_UPDATE);
                    reply.AddByte((byte)index);
                    reply.AddByte(player.Bag[index].Count);
                }
                else
                {
                    BagItem item = new BagItem { MakeID = ++player.LastMakeID, ItemID = itemID, Count = count };
                    player.Bag.Add(item);
                    reply = Begin(MsgType.MSG_HALL_NOTIFY_ITEM_ADD);
                    reply.AddBytes(BitConverter.GetBytes(item.MakeID));
                    reply.AddBytes(BitConverter.GetBytes(item.ItemID));
                    reply.AddByte(item.Count);
                }
            }
            Send(reply);
        }

        /// <summary>The thing of tb_Things that stands for gold (Class 100, Type 0) where a reward names things.</summary>
        const ushort GoldThing = 1;

        /// <summary>
        /// Gives a reward's things (a gift pack's, a gift code's, an award's): the thing GoldThing as that much gold
        /// (15051), the others into the bag (AddItems).
        /// </summary>
        void Give(Player player, IEnumerable<KeyValuePair<ushort, int>> things)
        {
            List<BagItem> items = new List<BagItem>();
            foreach (KeyValuePair<ushort, int> thing in things)
            {
                if (thing.Key == GoldThing)
                    Earn(player, Money.Gold, thing.Value);
                else
                    items.Add(new BagItem { ItemID = thing.Key, Count = (byte)thing.Value });
            }
            AddItems(player, items);
        }

        /// <summary>
        /// Puts several things into the bag at once (a gift pack's, a gift code's): onto a stack of that thing when
        /// there is one (15204 each), the rest as new stacks in one 15205 ITEM_ADD_MULTI [byte n] n x [uint MakeID]
        /// [ushort ItemID][byte Count].
        /// </summary>
        void AddItems(Player player, List<BagItem> things)
        {
            List<BagItem> added = new List<BagItem>();
            foreach (BagItem thing in things)
            {
                bool stacked;
                lock (Store.Locker)
                {
                    stacked = player.Bag.Exists(item => item.ItemID == thing.ItemID && item.Count + thing.Count <= byte.MaxValue);
                    if (!stacked)
                    {
                        BagItem item = new BagItem { MakeID = ++player.LastMakeID, ItemID = thing.ItemID, Count = thing.Count };
                        player.Bag.Add(item);
                        added.Add(item);
                    }
                }
                if (stacked)
                    AddItem(player, thing.ItemID, thing.Count);
            }
            if (added.Count == 0)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ITEM_ADD_MULTI);
            reply.AddByte((byte)added.Count);
            foreach (BagItem item in added)
            {
                reply.AddBytes(BitConverter.GetBytes(item.MakeID));
                reply.AddBytes(BitConverter.GetBytes(item.ItemID));
                reply.AddByte(item.Count);
            }
            Send(reply);
        }

        /// <summary>
        /// Takes things out of the stack made with that id when it holds that many (15203 ITEM_DEC [byte index]
        /// [byte count]; a stack taken to 0 leaves the bag); the thing taken, or null.
        /// </summary>
        BagItem TakeItem(Player player, uint makeID, byte count)
        {
            BagItem taken;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ITEM_DEC);
            lock (Store.Locker)
            {
                int index = player.Bag.FindIndex(item => item.MakeID == makeID);
                if (index < 0 || count == 0 || player.Bag[index].Count < count)
                    return null;
                taken = new BagItem { MakeID = makeID, ItemID = player.Bag[index].ItemID, Count = count };
                player.Bag[index].Count -= count;
                if (player.Bag[index].Count == 0)
                    player.Bag.RemoveAt(index);
                reply.AddByte((byte)index);
                reply.AddByte(count);
            }
            Send(reply);
            return taken;
        }
    }
}
