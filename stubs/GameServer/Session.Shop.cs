// Stands in for the game's server (not part of this project, not rebuilt): the item shop (things of tb_Things
// bought with gold or cash at their price), the buffs that buff things give, and the month card's coupons.
using System;
using System.Collections.Generic;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public DateTime DoubleGoldUntil;   // double gold (buff thing Class 101 Type 1) lasts until then
        public ushort DoubleGoldFights;    // double gold for that many fights (Type 2)
        public DateTime DoubleExpUntil;    // Type 3
        public ushort DoubleExpFights;     // Type 4
    }

    partial class Session
    {
        /// <summary>The Class of tb_Things whose things are buffs (HallItemUIType.HallBuff).</summary>
        const int BuffClass = 101;

        /// <summary>
        /// PktBuyItem [ushort ItemID][byte Count], a thing of the shop (tb_Things, InShop) at its GameCoin or
        /// VirtualCoin price. Answer: 15052 the price of them all; the things into the bag (15202/15204), or, for a
        /// buff thing, its buff (15101-15104). Refused (not answered) when not sold so or not paid for.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_ITEM_GOLD_BUY)]
        [Request(MsgType.MSG_HALL_CLIENT_ITEM_CASH_BUY)]
        void BuyItem(PacketBuffer msg)
        {
            byte kind = Money.Of(msg, MsgType.MSG_HALL_CLIENT_ITEM_GOLD_BUY);
            ushort itemID = (ushort)msg.GetInt16(4);
            byte count = msg.GetInt8(6);
            Player player = Player;
            Dictionary<string, string> row = Tables.Row("tb_Things", itemID);
            int price = row == null ? 0 : Tables.Int(row, kind == Money.Gold ? "GameCoin" : "VirtualCoin");
            string refused = player == null ? "not logged in"
                : row == null || Tables.Int(row, "InShop") == 0 || Tables.Int(row, "IsOpen") == 0 ? "not in the shop"
                : price <= 0 ? "not sold for " + Money.Name(kind)
                : count == 0 ? "none asked for" : null;
            refused = refused ?? Spend(player, kind, price * count);
            Say("buy " + count + " x " + itemID + " for " + Money.Name(kind) + ": " + (refused ?? "bought"));
            if (refused != null)
                return;
            if (Tables.Int(row, "Class") == BuffClass)
                GiveBuff(player, row, count);
            else
                AddItem(player, itemID, count);
            Bought(player);
        }

        /// <summary>
        /// A buff thing's buff, count times over: LimitCount hours more for a time buff (15101 double gold / 15103
        /// double exp [double end, an OLE date]), LimitCount fights more for a fights buff (15102 / 15104 [ushort fights]).
        /// </summary>
        void GiveBuff(Player player, Dictionary<string, string> row, int count)
        {
            int type = Tables.Int(row, "Type");
            int amount = Tables.Int(row, "LimitCount") * count;
            PacketBuffer reply;
            lock (Store.Locker)
            {
                switch (type)
                {
                    case 1:
                        player.DoubleGoldUntil = Later(player.DoubleGoldUntil, amount);
                        reply = BuffTime(MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_TIME, player.DoubleGoldUntil);
                        break;
                    case 2:
                        player.DoubleGoldFights = (ushort)Math.Min(player.DoubleGoldFights + amount, ushort.MaxValue);
                        reply = BuffFights(MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_COUNT, player.DoubleGoldFights);
                        break;
                    case 3:
                        player.DoubleExpUntil = Later(player.DoubleExpUntil, amount);
                        reply = BuffTime(MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_TIME, player.DoubleExpUntil);
                        break;
                    case 4:
                        player.DoubleExpFights = (ushort)Math.Min(player.DoubleExpFights + amount, ushort.MaxValue);
                        reply = BuffFights(MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_COUNT, player.DoubleExpFights);
                        break;
                    default:
                        return;
                }
            }
            Send(reply);
            Say("buff " + row["ID"] + ": " + amount + (type % 2 == 1 ? " hours" : " fights") + " more");
        }

        static DateTime Later(DateTime until, int hours)
        {
            DateTime from = until > DateTime.Now ? until : DateTime.Now;
            return from.AddHours(hours);
        }

        static PacketBuffer BuffTime(ushort msgID, DateTime until)
        {
            PacketBuffer reply = Begin(msgID);
            reply.AddBytes(BitConverter.GetBytes(until > DateTime.Now ? until.ToOADate() : 0.0));
            return reply;
        }

        static PacketBuffer BuffFights(ushort msgID, ushort fights)
        {
            PacketBuffer reply = Begin(msgID);
            reply.AddBytes(BitConverter.GetBytes(fights));
            return reply;
        }

        /// <summary>The buffs the player has, on reaching the hall (15101-15104), those that have not run out.</summary>
        [AtLogin(10)]
        void SendBuffs(Player player)
        {
            List<PacketBuffer> replies = new List<PacketBuffer>();
            lock (Store.Locker)
            {
                if (player.DoubleGoldUntil > DateTime.Now)
                    replies.Add(BuffTime(MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_TIME, player.DoubleGoldUntil));
                if (player.DoubleGoldFights > 0)
                    replies.Add(BuffFights(MsgType.MSG_HALL_NOTIFY_DOUBLE_GOLD_COUNT, player.DoubleGoldFights));
                if (player.DoubleExpUntil > DateTime.Now)
                    replies.Add(BuffTime(MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_TIME, player.DoubleExpUntil));
                if (player.DoubleExpFights > 0)
                    replies.Add(BuffFights(MsgType.MSG_HALL_NOTIFY_DOUBLE_EXP_COUNT, player.DoubleExpFights));
            }
            foreach (PacketBuffer reply in replies)
                Send(reply);
        }

        /// <summary>
        /// 10194 (LotteryCache.GetMonthCardAward): a month card's coupons of the day. A month card is only had by
        /// paying for it, which this server never grants: the answer is the player's month card, none
        /// (15109 [byte enabled 0][ushort days 0]), and no coupons.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_MONTHCARD_MONEY)]
        void HandleGetMonthCardMoney(PacketBuffer msg)
        {
            Say("month card coupons: no month card (it is only paid for), none given");
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MONTH_CARD_VALUE);
            reply.AddByte(0);
            reply.AddBytes(BitConverter.GetBytes((ushort)0));
            Send(reply);
        }
    }
}
