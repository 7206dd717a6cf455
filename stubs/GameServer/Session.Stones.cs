// Stands in for the game's server (not part of this project, not rebuilt): the player's magic stones (the bag of
// stones not set in a page), the stone pages (18 slots each), composing five stones into one of the next quality.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    class StonePage
    {
        public string Caption = string.Empty;   // empty: the client shows its default caption
        public byte[] Stones = new byte[18];    // stone id per slot, 0 empty
    }

    partial class Player
    {
        public Dictionary<byte, byte> Stones = new Dictionary<byte, byte>();           // stone id -> count in the bag
        public List<StonePage> StonePages = new List<StonePage> { new StonePage() };   // one page to start
        public byte StonePage;                                                         // the page used in fights
    }

    partial class Session
    {
        const int MaxStonePages = 10;   // MagicStoneCache.maxPageCount

        /// <summary>15221 the bag [byte n] n x [byte id][byte count]; 15222 the pages [byte n][byte used] n x [Delphi UTF-8
        /// caption 18][18 x byte id] (HandleMagicStoneBag, HandleMagicSlates).</summary>
        [AtLogin(13)]
        void SendStones(Player player)
        {
            PacketBuffer bag = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_STONE_BAG);
            PacketBuffer pages = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_SlATES);
            lock (Store.Locker)
            {
                bag.AddByte((byte)player.Stones.Count);
                foreach (KeyValuePair<byte, byte> stone in player.Stones)
                {
                    bag.AddByte(stone.Key);
                    bag.AddByte(stone.Value);
                }
                pages.AddByte((byte)player.StonePages.Count);
                pages.AddByte(player.StonePage);
                foreach (StonePage page in player.StonePages)
                {
                    pages.AddDelphiStringByUTF8(page.Caption, 18);
                    pages.AddBytes(page.Stones);
                }
            }
            Send(bag);
            Send(pages);
        }

        /// <summary>Takes those stones out of the bag when it holds them all.</summary>
        static bool TakeStones(Player player, IEnumerable<byte> ids)
        {
            Dictionary<byte, int> wanted = ids.Where(id => id != 0).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
            byte have;
            if (wanted.Any(w => !player.Stones.TryGetValue(w.Key, out have) || have < w.Value))
                return false;
            foreach (KeyValuePair<byte, int> w in wanted)
                player.Stones[w.Key] -= (byte)w.Value;
            foreach (byte empty in player.Stones.Where(s => s.Value == 0).Select(s => s.Key).ToList())
                player.Stones.Remove(empty);
            return true;
        }

        static void PutStones(Player player, IEnumerable<byte> ids)
        {
            foreach (byte id in ids.Where(id => id != 0))
                player.Stones[id] = (byte)(player.Stones.GetValueOrDefault(id) + 1);
        }

        /// <summary>
        /// SmeltStones: 10221 [byte n][n x byte id], five stones of one quality from the bag, for the gold of that quality
        /// (tb_magic_stone_slot rows 1xx: quality, gold, cash). Answer: 15223 [byte new id], the stone of the same type one
        /// quality up (HandleMagicStoneCompose).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAGIC_STONE_COMPOSE)]
        void HandleComposeStones(PacketBuffer msg)
        {
            byte[] ids = msg.GetBytes(5, msg.GetInt8(4));
            Player player = Player;
            List<Dictionary<string, string>> rows = ids.Select(id => Tables.Row("tb_magic_stone", id)).ToList();
            Dictionary<string, string> made = null, price = null;
            if (ids.Length == 5 && rows.All(r => r != null) && rows.All(r => r["Quality"] == rows[0]["Quality"]))
            {
                made = Tables.Rows("tb_magic_stone").Find(r => r["Type"] == rows[0]["Type"] && Tables.Int(r, "Quality") == Tables.Int(rows[0], "Quality") + 1);
                price = Tables.Rows("tb_magic_stone_slot").Find(r => Tables.Int(r, "ID") / 100 == 1 && r["Value1"] == rows[0]["Quality"]);
            }
            bool ok = player != null && made != null;
            lock (Store.Locker)
            {
                ok = ok && TakeStones(player, ids);
                if (ok && price != null && Tables.Int(price, "Value2") > 0 && !Pay(player, Money.Gold, Tables.Int(price, "Value2")))
                {
                    PutStones(player, ids);
                    ok = false;
                }
                if (ok)
                    PutStones(player, new[] { (byte)Tables.Int(made, "ID") });
            }
            Say("compose stones " + string.Join(",", ids) + ": " + (ok ? "made " + made["ID"] : "refused"));
            if (!ok)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_STONE_COMPOSE);
            reply.AddByte((byte)Tables.Int(made, "ID"));
            Send(reply);
        }

        /// <summary>SavePage: 10222 [byte page][18 x byte id]; the page's stones go back to the bag, the new ones come out
        /// of it. Answer: 15226 [byte page][18 x byte id] (HandleMagicSlateSet).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_SET)]
        void HandleSetStonePage(PacketBuffer msg)
        {
            byte index = msg.GetInt8(4);
            byte[] stones = msg.GetBytes(5, 18);
            Player player = Player;
            bool ok;
            lock (Store.Locker)
            {
                ok = player != null && index < player.StonePages.Count;
                if (ok)
                {
                    StonePage page = player.StonePages[index];
                    PutStones(player, page.Stones);
                    ok = TakeStones(player, stones);
                    if (ok)
                        page.Stones = stones;
                    else
                        TakeStones(player, page.Stones);
                }
            }
            Say("stone page " + index + ": " + string.Join(",", stones) + (ok ? " saved" : " refused"));
            if (!ok)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_SET);
            reply.AddByte(index);
            reply.AddBytes(stones);
            Send(reply);
        }

        /// <summary>SelectPage: 10223 [byte page]. Answer: 15227 [byte page] (HandleMagicSlateSelected).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_SELECT)]
        void HandleSelectStonePage(PacketBuffer msg)
        {
            byte index = msg.GetInt8(4);
            Player player = Player;
            if (player == null)
                return;
            lock (Store.Locker)
            {
                if (index >= player.StonePages.Count)
                    return;
                player.StonePage = index;
            }
            Say("stone page used: " + index);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_SELECTED);
            reply.AddByte(index);
            Send(reply);
        }

        /// <summary>AddPage: 10224, for the cash of tb_magic_stone_slot's row 2xx of that page (Value1 page, Value3 cash).
        /// Answer: 15228 [byte pages] (HandleMagicSlateAdd).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_ADD)]
        void HandleAddStonePage(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            int count = player.StonePages.Count;
            Dictionary<string, string> price = Tables.Rows("tb_magic_stone_slot").Find(r => Tables.Int(r, "ID") / 100 == 2 && Tables.Int(r, "Value1") == count);
            int cash = price == null ? 0 : Tables.Int(price, "Value3");
            bool ok = count < MaxStonePages && (cash == 0 || Pay(player, Money.Cash, cash));
            lock (Store.Locker)
            {
                if (ok)
                    player.StonePages.Add(new StonePage());
                count = player.StonePages.Count;
            }
            Say("add stone page: " + (ok ? count + " pages" : "refused"));
            if (!ok)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_ADD);
            reply.AddByte((byte)count);
            Send(reply);
        }

        /// <summary>SetPageCaption: 10225 [byte page][Delphi UTF-8 caption 18]. Answer: 15229 [byte page][Delphi UTF-8 caption 18].</summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAGIC_SLATE_LABEL)]
        void HandleStonePageCaption(PacketBuffer msg)
        {
            byte index = msg.GetInt8(4);
            string caption = msg.GetDelphiStringByUTF8(5);
            Player player = Player;
            if (player == null)
                return;
            lock (Store.Locker)
            {
                if (index >= player.StonePages.Count)
                    return;
                player.StonePages[index].Caption = caption;
            }
            Say("stone page " + index + " caption: " + caption);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAGIC_SLATE_LABEL);
            reply.AddByte(index);
            reply.AddDelphiStringByUTF8(caption, 18);
            Send(reply);
        }
    }
}
