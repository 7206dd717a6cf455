// Stands in for the game's server (not part of this project, not rebuilt): the activities' awards. The seven-day
// login gifts, the monthly sign-in and the level awards are the rows of tb_awards (Class 1, 2, 4; Position the day
// or the level; LinkID the thing, 1 gold); gift codes are the stand-in's own plain data file Data/gift_codes.csv
// (Code, ItemID, Count), the holidays' gifts and exchanges Data/holiday_gifts.csv (Date MM-dd, ItemID, Count) and
// Data/holiday_exchanges.csv (ID, HolidayID of tb_holidayaward, the thing and count given, the thing and count got,
// times a day and in all); the vitality missions and boxes are tb_ui_vitalitymissions and tb_ui_vitalityboxes.
// Awards of paying (first and total pay, the repair sign-in of VIP players) are never due: nothing is ever paid.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public byte SevenDayGot;                 // seven-day gifts taken, the last one on that day
        public DateTime SevenDayLast;
        public byte SignGot;                     // sign-ins of the month SignMonth, the last one on that day
        public DateTime SignMonth;
        public DateTime SignLast;
        public ushort LevelAwardsGot;            // bit i: the (i+1)th level award taken
        public HashSet<string> GiftCodesUsed = new HashSet<string>();
        public ushort HolidayGiftsGot;           // bit i: the holiday gift of row i taken
        public Dictionary<int, int[]> Exchanges = new Dictionary<int, int[]>();   // exchange ID -> {day (yyyyMMdd), that day, in all}
        public int Vitality;
        public byte VitalityBoxesGot;            // bit i: the box of tb_ui_vitalityboxes row i taken
        public byte[] Missions = new byte[20];   // vitality mission ID - 1 -> times done, 255 when its award is taken
    }

    partial class Session
    {
        /// <summary>tb_awards Class of the seven-day gifts, the monthly sign-in and the level awards (DayAwardCache).</summary>
        const int SevenDayAwards = 1;
        const int SignAwards = 2;
        const int LevelAwards = 4;

        /// <summary>GotoID of a vitality mission done in the shop (Hall_Vitality.GotoFinish 5 gold shop, 6 cash shop).</summary>
        const int GoldShopMission = 5;
        const int CashShopMission = 6;

        static List<Dictionary<string, string>> Awards(int awardClass)
        {
            return Tables.Rows("tb_awards").Where(row => Tables.Int(row, "Class") == awardClass).ToList();
        }

        /// <summary>The award of that class at that Position, or null.</summary>
        static Dictionary<string, string> AwardAt(int awardClass, int position)
        {
            return Awards(awardClass).Find(row => Tables.Int(row, "Position") == position);
        }

        void GiveAward(Player player, Dictionary<string, string> award)
        {
            Give(player, new[] { new KeyValuePair<ushort, int>((ushort)Tables.Int(award, "LinkID"), Tables.Int(award, "Count")) });
        }

        bool CanTakeSevenDay(Player player)
        {
            return player.SevenDayLast.Date != DateTime.Today && AwardAt(SevenDayAwards, player.SevenDayGot + 1) != null;
        }

        bool CanSign(Player player)
        {
            if (player.SignMonth.Year != DateTime.Today.Year || player.SignMonth.Month != DateTime.Today.Month)
            {
                player.SignMonth = DateTime.Today;
                player.SignGot = 0;
            }
            return player.SignLast.Date != DateTime.Today && AwardAt(SignAwards, player.SignGot + 1) != null;
        }

        /// <summary>
        /// 15002 ACTIVITY_INFO, the award fields of the player info in its order (DPlayerInfo): [byte AwardPayValue, 0:
        /// nothing paid][byte Award7DayValue: 0x10 can take | gifts taken][byte AwardMonthsDay: 0x40 can sign | days of
        /// the month][byte AwardMonthsValue: sign-ins][byte AwardMonthsRepairNum 0][ushort AwardLevelFlag].
        /// </summary>
        [AtLogin(12)]
        void SendAwardFlags(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ACTIVITY_INFO);
            lock (Store.Locker)
            {
                reply.AddByte(0);
                reply.AddByte((byte)((CanTakeSevenDay(player) ? 0x10 : 0) | player.SevenDayGot));
                reply.AddByte((byte)((CanSign(player) ? 0x40 : 0) | DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month)));
                reply.AddByte(player.SignGot);
                reply.AddByte(0);
                reply.AddBytes(BitConverter.GetBytes(player.LevelAwardsGot));
            }
            Send(reply);
        }

        /// <summary>10197: the next seven-day gift, once a day; then the flags (15002).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_7DAY)]
        void HandleSevenDayAward(PacketBuffer msg)
        {
            Player player = Player;
            Dictionary<string, string> award = null;
            lock (Store.Locker)
            {
                if (player != null && CanTakeSevenDay(player))
                {
                    award = AwardAt(SevenDayAwards, ++player.SevenDayGot);
                    player.SevenDayLast = DateTime.Now;
                }
            }
            Say("seven-day gift: " + (award != null ? "day " + player.SevenDayGot + " taken" : "none due"));
            if (player == null)
                return;
            if (award != null)
                GiveAward(player, award);
            SendAwardFlags(player);
        }

        /// <summary>
        /// 10198: the month's sign-in of the day and its award; then 15098 AWARD_MONTHS_VALUE [byte AwardMonthsDay]
        /// [byte AwardMonthsValue][byte AwardMonthsRepairNum], as in 15002.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_MONTHS)]
        void HandleSignIn(PacketBuffer msg)
        {
            Player player = Player;
            Dictionary<string, string> award = null;
            lock (Store.Locker)
            {
                if (player != null && CanSign(player))
                {
                    award = AwardAt(SignAwards, ++player.SignGot);
                    player.SignLast = DateTime.Now;
                }
            }
            Say("sign-in: " + (award != null ? "sign-in " + player.SignGot + " of the month" : "none due"));
            if (player == null)
                return;
            if (award != null)
                GiveAward(player, award);
            SendSignFlags(player);
        }

        void SendSignFlags(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_AWARD_MONTHS_VALUE);
            lock (Store.Locker)
            {
                reply.AddByte((byte)((CanSign(player) ? 0x40 : 0) | DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month)));
                reply.AddByte(player.SignGot);
                reply.AddByte(0);
            }
            Send(reply);
        }

        /// <summary>10193: a missed sign-in made up, for VIP players (DayAwardCache.CanRepairSign): none is VIP, as none has paid.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_MONTHS_EX)]
        void HandleRepairSignIn(PacketBuffer msg)
        {
            Say("repair sign-in: refused, not a VIP player (nothing paid)");
            if (Player != null)
                SendSignFlags(Player);
        }

        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_FIRST_PAY)]
        void HandleFirstPayAward(PacketBuffer msg)
        {
            PayAwardRefused("first pay");
        }

        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_TOTAL_PAY)]
        void HandleTotalPayAward(PacketBuffer msg)
        {
            PayAwardRefused("total pay");
        }

        /// <summary>A pay award is due after paying, which never happens: 15100 PAY_AWARD_VALUE [byte AwardPayValue 0].</summary>
        void PayAwardRefused(string award)
        {
            Say(award + " award: refused, nothing paid");
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_PAY_AWARD_VALUE);
            reply.AddByte(0);
            Send(reply);
        }

        /// <summary>
        /// 10191 [byte n]: the nth level award (Class 4 rows in their order), when the player's level is its Position
        /// or more, once; then 15096 AWARD_LEVEL_FLAG [ushort AwardLevelFlag].
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_AWARD_LEVEL)]
        void HandleLevelAward(PacketBuffer msg)
        {
            int n = msg.GetInt8(4);
            Player player = Player;
            List<Dictionary<string, string>> awards = Awards(LevelAwards);
            Dictionary<string, string> award = n >= 1 && n <= awards.Count && n <= 16 ? awards[n - 1] : null;
            bool due;
            lock (Store.Locker)
            {
                due = player != null && award != null && player.Level >= Tables.Int(award, "Position") && (player.LevelAwardsGot & (1 << (n - 1))) == 0;
                if (due)
                    player.LevelAwardsGot |= (ushort)(1 << (n - 1));
            }
            Say("level award " + n + ": " + (due ? "taken" : "not due"));
            if (player == null)
                return;
            if (due)
                GiveAward(player, award);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_AWARD_LEVEL_FLAG);
            reply.AddBytes(BitConverter.GetBytes(player.LevelAwardsGot));
            Send(reply);
        }

        /// <summary>
        /// 10199 [Delphi string 20] a gift code: 15099 [byte 0 no such code / 1 used already / 2 good]; a good code's
        /// things given (gold 15051, things 15205), once a player.
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_USE_GIFT_CODE)]
        void HandleGiftCode(PacketBuffer msg)
        {
            string code = msg.GetDelphiString(4).Trim();
            Player player = Player;
            List<KeyValuePair<ushort, int>> things = Tables.Rows("gift_codes").Where(row => string.Equals(row["Code"], code, StringComparison.OrdinalIgnoreCase))
                .Select(row => new KeyValuePair<ushort, int>((ushort)Tables.Int(row, "ItemID"), Tables.Int(row, "Count"))).ToList();
            byte result;
            lock (Store.Locker)
            {
                result = (byte)(things.Count == 0 || player == null ? 0 : player.GiftCodesUsed.Add(code.ToUpperInvariant()) ? 2 : 1);
            }
            Say("gift code '" + code + "': " + (result == 0 ? "no such code" : result == 1 ? "used already" : "good"));
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_USE_GIFT_CODE);
            reply.AddByte(result);
            Send(reply);
            if (result == 2)
                Give(player, things);
        }

        #region holidays

        /// <summary>
        /// The holidays on reaching the hall: 15003 HOLIDAY_GIFTS [byte n] n x [byte month][byte day][ushort ItemID]
        /// [ushort count]; 15097 the gifts taken; 15251 HOLIDAY_EXCHANGES [byte n] n x [byte ID][byte HolidayID]
        /// [ushort thing given][ushort count][ushort 0][ushort 0][ushort thing got][ushort count][ushort 0][ushort 0]
        /// [byte done today][byte a day][byte done in all][byte in all].
        /// </summary>
        [AtLogin(14)]
        void SendHolidays(Player player)
        {
            List<Dictionary<string, string>> gifts = Tables.Rows("holiday_gifts");
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_HOLIDAY_GIFTS);
            reply.AddByte((byte)gifts.Count);
            foreach (Dictionary<string, string> gift in gifts)
            {
                DateTime date = DateTime.ParseExact(gift["Date"], "MM-dd", null);
                reply.AddByte((byte)date.Month);
                reply.AddByte((byte)date.Day);
                reply.AddBytes(BitConverter.GetBytes((ushort)Tables.Int(gift, "ItemID")));
                reply.AddBytes(BitConverter.GetBytes((ushort)Tables.Int(gift, "Count")));
            }
            Send(reply);
            SendHolidayGiftsGot(player);
            List<Dictionary<string, string>> exchanges = Tables.Rows("holiday_exchanges");
            reply = Begin(MsgType.MSG_HALL_NOTIFY_HOLIDAY_EXCHANGES);
            reply.AddByte((byte)exchanges.Count);
            foreach (Dictionary<string, string> exchange in exchanges)
            {
                int[] done = ExchangesDone(player, Tables.Int(exchange, "ID"));
                reply.AddByte((byte)Tables.Int(exchange, "ID"));
                reply.AddByte((byte)Tables.Int(exchange, "HolidayID"));
                foreach (string column in new[] { "GiveItem", "GiveCount", "", "", "GetItem", "GetCount", "", "" })
                    reply.AddBytes(BitConverter.GetBytes((ushort)(column.Length > 0 ? Tables.Int(exchange, column) : 0)));
                reply.AddByte((byte)done[1]);
                reply.AddByte((byte)Tables.Int(exchange, "ADay"));
                reply.AddByte((byte)done[2]);
                reply.AddByte((byte)Tables.Int(exchange, "InAll"));
            }
            Send(reply);
        }

        /// <summary>15097 HOLIDAY_GIFT_DATE [ushort gifts taken, bit i the gift of row i].</summary>
        void SendHolidayGiftsGot(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_HOLIDAY_GIFT_DATE);
            reply.AddBytes(BitConverter.GetBytes(player.HolidayGiftsGot));
            Send(reply);
        }

        /// <summary>10192: the holiday gift of today, once; then 15097.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_GET_HOLIDAY_GIFT)]
        void HandleHolidayGift(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            List<Dictionary<string, string>> gifts = Tables.Rows("holiday_gifts");
            int today = gifts.FindIndex(gift => gift["Date"] == DateTime.Today.ToString("MM-dd"));
            bool due;
            lock (Store.Locker)
            {
                due = today >= 0 && today < 16 && (player.HolidayGiftsGot & (1 << today)) == 0;
                if (due)
                    player.HolidayGiftsGot |= (ushort)(1 << today);
            }
            Say("holiday gift: " + (due ? "taken" : "none due today"));
            if (due)
                Give(player, new[] { new KeyValuePair<ushort, int>((ushort)Tables.Int(gifts[today], "ItemID"), Tables.Int(gifts[today], "Count")) });
            SendHolidayGiftsGot(player);
        }

        /// <summary>The times an exchange was done: {day, that day, in all}, the day's count gone on a new day.</summary>
        static int[] ExchangesDone(Player player, int id)
        {
            lock (Store.Locker)
            {
                int[] done;
                if (!player.Exchanges.TryGetValue(id, out done))
                    player.Exchanges[id] = done = new int[3];
                int today = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
                if (done[0] != today)
                {
                    done[0] = today;
                    done[1] = 0;
                }
                return done;
            }
        }

        /// <summary>
        /// 10190 [byte exchange ID]: the things given taken from the bag (15203/15204), the things got given, within
        /// the times a day and in all; then 15252 HOLIDAY_EXCHANGE_NUM [byte ID][byte done today][byte done in all].
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_HOLIDAY_EXCHANGE)]
        void HandleHolidayExchange(PacketBuffer msg)
        {
            byte id = msg.GetInt8(4);
            Player player = Player;
            Dictionary<string, string> exchange = Tables.Row("holiday_exchanges", id);
            if (player == null || exchange == null)
                return;
            int[] done = ExchangesDone(player, id);
            BagItem stack;
            lock (Store.Locker)
            {
                stack = player.Bag.Find(item => item.ItemID == Tables.Int(exchange, "GiveItem") && item.Count >= Tables.Int(exchange, "GiveCount"));
            }
            string refused = done[1] >= Tables.Int(exchange, "ADay") || done[2] >= Tables.Int(exchange, "InAll") ? "no more times"
                : stack == null || TakeItem(player, stack.MakeID, (byte)Tables.Int(exchange, "GiveCount")) == null ? "the things to give are not in the bag" : null;
            Say("holiday exchange " + id + ": " + (refused ?? "done"));
            if (refused != null)
                return;
            lock (Store.Locker)
            {
                done[1]++;
                done[2]++;
            }
            Give(player, new[] { new KeyValuePair<ushort, int>((ushort)Tables.Int(exchange, "GetItem"), Tables.Int(exchange, "GetCount")) });
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_HOLIDAY_EXCHANGE_NUM);
            reply.AddByte(id);
            reply.AddByte((byte)done[1]);
            reply.AddByte((byte)done[2]);
            Send(reply);
        }

        #endregion

        #region vitality

        /// <summary>
        /// The vitality on reaching the hall: 15261 ACTIVELY_FLAG [ushort vitality][byte boxes taken, bit i the box of
        /// row i]; 15262 ACTIVELY_INFO [byte n] n x [byte times done of mission ID n+1, 255 award taken].
        /// </summary>
        [AtLogin(13)]
        void SendVitality(Player player)
        {
            PacketBuffer flags = Begin(MsgType.MSG_HALL_NOTIFY_ACTIVELY_FLAG);
            PacketBuffer missions = Begin(MsgType.MSG_HALL_NOTIFY_ACTIVELY_INFO);
            lock (Store.Locker)
            {
                flags.AddBytes(BitConverter.GetBytes((ushort)player.Vitality));
                flags.AddByte(player.VitalityBoxesGot);
                missions.AddByte((byte)player.Missions.Length);
                missions.AddBytes(player.Missions);
            }
            Send(flags);
            Send(missions);
        }

        /// <summary>Something bought in the shop: a time more of the vitality missions done in the shop (15262).</summary>
        void Bought(Player player)
        {
            foreach (Dictionary<string, string> mission in Tables.Rows("tb_ui_vitalitymissions"))
            {
                int goTo = Tables.Int(mission, "GotoID");
                int at = Tables.Int(mission, "ID") - 1;
                if (goTo != GoldShopMission && goTo != CashShopMission || at < 0 || at >= player.Missions.Length)
                    continue;
                lock (Store.Locker)
                {
                    if (player.Missions[at] < Tables.Int(mission, "Times"))
                        player.Missions[at]++;
                }
            }
            SendVitality(player);
        }

        /// <summary>
        /// 10189 [byte id]: a done mission's award (id the mission ID: its gold 15051 and vitality) or a vitality box
        /// (id 101 + row: the thing of its IconID into the bag), once; then 15263 ACTIVELY_TAKE_AWARD [byte id] and
        /// the vitality (15261, 15262).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_ACTIVELY_TAKE_AWARD)]
        void HandleVitalityAward(PacketBuffer msg)
        {
            byte id = msg.GetInt8(4);
            Player player = Player;
            List<Dictionary<string, string>> boxes = Tables.Rows("tb_ui_vitalityboxes");
            Dictionary<string, string> mission = id <= 100 ? Tables.Row("tb_ui_vitalitymissions", id) : null;
            Dictionary<string, string> box = id > 100 && id - 101 < boxes.Count && id - 101 < 8 ? boxes[id - 101] : null;
            bool due = false;
            lock (Store.Locker)
            {
                if (player != null && mission != null && id - 1 < player.Missions.Length)
                {
                    due = player.Missions[id - 1] != 255 && player.Missions[id - 1] >= Tables.Int(mission, "Times");
                    if (due)
                    {
                        player.Missions[id - 1] = 255;
                        player.Vitality += Tables.Int(mission, "GetVitality");
                    }
                }
                else if (player != null && box != null)
                {
                    due = player.Vitality >= Tables.Int(box, "Need") && (player.VitalityBoxesGot & (1 << (id - 101))) == 0;
                    if (due)
                        player.VitalityBoxesGot |= (byte)(1 << (id - 101));
                }
            }
            Say("vitality award " + id + ": " + (due ? "taken" : "not due"));
            if (!due)
                return;
            if (mission != null)
                Earn(player, Money.Gold, Tables.Int(mission, "GetGold"));
            else
                AddItem(player, (ushort)Tables.Int(box, "IconID"), 1);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ACTIVELY_TAKE_AWARD);
            reply.AddByte(id);
            Send(reply);
            SendVitality(player);
        }

        #endregion
    }
}
