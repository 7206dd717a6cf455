// Stands in for the game's server (not part of this project, not rebuilt): the shop's lottery boxes. The prizes are
// drawn from the stand-in's own plain data file Data/lottery_pool.csv (Box 1-4, ItemID, Weight: a thing of tb_Things
// drawn with that weight); the prices and the free wooden boxes are this server's rules below.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public byte FreeWoodenBoxes = Session.FreeWoodenBoxCount;   // free wooden boxes left
        public DateTime NextFreeWoodenBox;                           // the next one is free from then on
    }

    partial class Session
    {
        /// <summary>The free wooden boxes a player gets (LotteryCache counts 3 without a month card), and the wait between two.</summary>
        public const byte FreeWoodenBoxCount = 3;
        static readonly TimeSpan FreeWoodenBoxWait = TimeSpan.FromMinutes(10);

        /// <summary>The boxes (LotteryType 1-4: wooden, silver for gold, silver for cash, gold): price, money, prizes.</summary>
        static readonly ushort[] BoxPrices = { 100, 900, 90, 30 };
        static readonly byte[] BoxMoney = { Money.Gold, Money.Gold, Money.Cash, Money.Cash };
        static readonly int[] BoxPrizes = { 1, 10, 10, 1 };

        static readonly Random Draws = new Random();

        /// <summary>
        /// The lottery fields of 36 MSG_LOGIN_PLAYER_INFO (DPlayerInfo): [byte free wooden boxes][ushort seconds to
        /// the next free one][byte open boxes: 1 wooden, 2 silver for gold, 4 silver for cash, 8 gold][4 x ushort price].
        /// </summary>
        void AddLotteryFields(PacketBuffer reply, Player player)
        {
            lock (Store.Locker)
            {
                reply.AddByte(player.FreeWoodenBoxes);
                reply.AddBytes(BitConverter.GetBytes(SecondsToFreeBox(player)));
            }
            reply.AddByte(1 | 2 | 4 | 8);
            foreach (ushort price in BoxPrices)
                reply.AddBytes(BitConverter.GetBytes(price));
        }

        static ushort SecondsToFreeBox(Player player)
        {
            return (ushort)Math.Max(0, Math.Ceiling((player.NextFreeWoodenBox - DateTime.Now).TotalSeconds));
        }

        /// <summary>
        /// 10205 DO_LOTTERY [byte LotteryType]: the box paid for (15052), or a free wooden box taken (then 15303
        /// LOTTERY_COUNT [byte free boxes left][ushort seconds to the next]); its prizes drawn into the bag
        /// (15202/15204), then named: 15301 [ushort ItemID] for one, 15302 [byte n][n x ushort] for more.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_DO_LOTTERY)]
        void HandleDoLottery(PacketBuffer msg)
        {
            int box = msg.GetInt8(4);
            Player player = Player;
            List<Dictionary<string, string>> pool = Tables.Rows("lottery_pool").Where(row => Tables.Int(row, "Box") == box).ToList();
            bool free = false;
            string refused = player == null ? "not logged in" : box < 1 || box > 4 || pool.Count == 0 ? "no such box" : null;
            if (refused == null && box == 1)
            {
                lock (Store.Locker)
                {
                    free = player.FreeWoodenBoxes > 0 && DateTime.Now >= player.NextFreeWoodenBox;
                    if (free)
                    {
                        player.FreeWoodenBoxes--;
                        player.NextFreeWoodenBox = DateTime.Now + FreeWoodenBoxWait;
                    }
                }
            }
            if (refused == null && !free)
                refused = Spend(player, BoxMoney[box - 1], BoxPrices[box - 1]);
            if (refused != null)
            {
                Say("lottery box " + box + ": " + refused);
                return;
            }
            List<ushort> prizes = new List<ushort>();
            for (int i = 0; i < BoxPrizes[box - 1]; i++)
                prizes.Add(Draw(pool));
            foreach (ushort prize in prizes)
                AddItem(player, prize, 1);
            Say("lottery box " + box + (free ? " (free)" : "") + ": " + string.Join(",", prizes));
            if (free)
            {
                PacketBuffer count = Begin(MsgType.MSG_HALL_NOTIFY_LOTTERY_COUNT);
                lock (Store.Locker)
                {
                    count.AddByte(player.FreeWoodenBoxes);
                    count.AddBytes(BitConverter.GetBytes(SecondsToFreeBox(player)));
                }
                Send(count);
            }
            PacketBuffer reply = Begin(prizes.Count == 1 ? MsgType.MSG_HALL_NOTIFY_LOTTERY_AWARD : MsgType.MSG_HALL_NOTIFY_LOTTERY_AWARDS);
            if (prizes.Count > 1)
                reply.AddByte((byte)prizes.Count);
            foreach (ushort prize in prizes)
                reply.AddBytes(BitConverter.GetBytes(prize));
            Send(reply);
        }

        /// <summary>A thing of the pool, each as likely as its Weight.</summary>
        static ushort Draw(List<Dictionary<string, string>> pool)
        {
            int total = pool.Sum(row => Tables.Int(row, "Weight"));
            int at;
            lock (Draws)
            {
                at = Draws.Next(total);
            }
            foreach (Dictionary<string, string> row in pool)
            {
                at -= Tables.Int(row, "Weight");
                if (at < 0)
                    return (ushort)Tables.Int(row, "ItemID");
            }
            return (ushort)Tables.Int(pool[pool.Count - 1], "ItemID");
        }
    }
}
