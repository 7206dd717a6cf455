// Stands in for the game's server (not part of this project, not rebuilt): using and selling the things of the
// bag. What a thing does when used follows its Class in tb_Things; what a pack holds is the stand-in's own plain
// data file Data/gift_packs.csv (PackID, ItemID, Count; the thing 1 is gold).
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        /// <summary>Classes of tb_Things (HallItemsCache.LoadHallItemsFromString): a hero or skin, a vitality box, a gift pack.</summary>
        const int HeroClass = 253;
        const int VitalityBoxClass = 254;
        const int GiftPackClass = 255;

        /// <summary>
        /// 10203 [uint MakeID]: one thing of that stack used (15203/15204), with what it does: a buff thing its buff
        /// (15101-15104), a hero thing (ID 10000 + hero) or skin thing (ID = skin) that hero or skin (15053), a gift
        /// pack or vitality box what it holds (gold 15051, things 15205). Other things are not used so (the name
        /// card and the horn are used by renaming and by the horn chat): refused, the thing kept.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_ITEM_USE)]
        void HandleUseItem(PacketBuffer msg)
        {
            uint makeID = (uint)msg.GetInt32(4);
            Player player = Player;
            BagItem stack = null;
            if (player != null)
            {
                lock (Store.Locker)
                {
                    stack = player.Bag.Find(item => item.MakeID == makeID);
                }
            }
            Dictionary<string, string> row = stack == null ? null : Tables.Row("tb_Things", stack.ItemID);
            int thingClass = row == null ? 0 : Tables.Int(row, "Class");
            ushort hero = (ushort)(row == null ? 0 : Tables.Int(row, "Type") == 1 ? stack.ItemID - 10000 : stack.ItemID);
            List<KeyValuePair<ushort, int>> held = row == null ? null : Tables.Rows("gift_packs")
                .Where(pack => Tables.Int(pack, "PackID") == stack.ItemID)
                .Select(pack => new KeyValuePair<ushort, int>((ushort)Tables.Int(pack, "ItemID"), Tables.Int(pack, "Count"))).ToList();
            string refused = player == null ? "not logged in" : row == null ? "no such thing in the bag"
                : thingClass == HeroClass && player.Heroes.ContainsKey(hero) ? "hero or skin owned already"
                : thingClass == GiftPackClass || thingClass == VitalityBoxClass ? (held.Count == 0 ? "an empty pack" : null)
                : thingClass != BuffClass && thingClass != HeroClass ? "not used from the bag" : null;
            Say("use " + makeID + (stack != null ? " (" + stack.ItemID + ")" : "") + ": " + (refused ?? "used"));
            if (refused != null || TakeItem(player, makeID, 1) == null)
                return;
            if (thingClass == BuffClass)
                GiveBuff(player, row, 1);
            else if (thingClass == HeroClass)
                GiveHero(player, hero);
            else
                Give(player, held);
        }

        /// <summary>
        /// 10204 PktDWordByte [uint MakeID][byte Count]: that many things of the stack sold (15203/15204) for their
        /// RecyclingPrice of tb_Things each, in gold (15051).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_ITEM_SELL)]
        void HandleSellItem(PacketBuffer msg)
        {
            uint makeID = (uint)msg.GetInt32(4);
            byte count = msg.GetInt8(8);
            Player player = Player;
            BagItem sold = player == null ? null : TakeItem(player, makeID, count);
            Dictionary<string, string> row = sold == null ? null : Tables.Row("tb_Things", sold.ItemID);
            int price = row == null ? 0 : Tables.Int(row, "RecyclingPrice") * count;
            Say("sell " + count + " of " + makeID + ": " + (sold == null ? "not in the bag" : "sold for " + price + " gold"));
            if (price > 0)
                Earn(player, Money.Gold, price);
        }
    }
}
