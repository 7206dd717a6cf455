// Stands in for the game's server (not part of this project, not rebuilt): achievements (tb_achievements: each Type
// a row a Level, reached when the count of its FactorType comes to FactorValue2), their score, gold reward
// (AwardType 1) and titles (tb_title), and the title the player puts on.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public Dictionary<byte, byte> AchievementLevels = new Dictionary<byte, byte>();   // achievement Type -> levels reached
        public Dictionary<byte, ushort> AchievementCounts = new Dictionary<byte, ushort>(); // achievement Type -> count so far
        public ushort AchievementScore;
        public List<ushort> Titles = new List<ushort>();
        public byte UsedTitle;                                                            // 0: none
    }

    partial class Session
    {
        /// <summary>FactorType of tb_achievements (DBAchievements.AddItem): heroes owned.</summary>
        const int FactorHeroCount = 41;

        /// <summary>The player's heroes changed (bought, or a hero thing used): counts for the heroes-owned achievements.</summary>
        void HeroesChanged(Player player)
        {
            int heroes;
            lock (Store.Locker)
            {
                heroes = player.Heroes.Keys.Count(id => id < 256);
            }
            Counted(player, FactorHeroCount, heroes);
        }

        /// <summary>
        /// A count of a FactorType is now that much: each achievement Type of that factor gets it (15353 [byte Type]
        /// [ushort count]), and each of its levels that the count reaches is reached: 15352 [ushort achievement ID]
        /// [ushort score], its gold (15051) and its title (15354).
        /// </summary>
        void Counted(Player player, int factorType, int count)
        {
            List<Dictionary<string, string>> rows = Tables.Rows("tb_achievements").Where(row => Tables.Int(row, "FactorType") == factorType)
                .OrderBy(row => Tables.Int(row, "Level")).ToList();
            foreach (byte type in rows.Select(row => (byte)Tables.Int(row, "Type")).Distinct())
            {
                lock (Store.Locker)
                {
                    player.AchievementCounts[type] = (ushort)count;
                }
                PacketBuffer value = Begin(MsgType.MSG_HALL_NOTIFY_ACHIEVEMENT_VALUE);
                value.AddByte(type);
                value.AddBytes(BitConverter.GetBytes((ushort)count));
                Send(value);
                foreach (Dictionary<string, string> row in rows.Where(row => Tables.Int(row, "Type") == type))
                {
                    byte level = (byte)Tables.Int(row, "Level");
                    ushort title = (ushort)Tables.Int(row, "Title");
                    lock (Store.Locker)
                    {
                        byte reached;
                        player.AchievementLevels.TryGetValue(type, out reached);
                        if (level != reached + 1 || count < Tables.Int(row, "FactorValue2"))
                            continue;
                        player.AchievementLevels[type] = level;
                        player.AchievementScore += (ushort)Tables.Int(row, "Score");
                        if (title != 0 && !player.Titles.Contains(title))
                            player.Titles.Add(title);
                    }
                    Say("achievement " + row["ID"] + " reached (type " + type + " level " + level + ")");
                    PacketBuffer got = Begin(MsgType.MSG_HALL_NOTIFY_GET_ACHIEVEMENT);
                    got.AddBytes(BitConverter.GetBytes((ushort)Tables.Int(row, "ID")));
                    got.AddBytes(BitConverter.GetBytes(player.AchievementScore));
                    Send(got);
                    if (Tables.Int(row, "AwardType") == 1)
                        Earn(player, Money.Gold, Tables.Int(row, "AwardValue"));
                    if (title != 0)
                        SendTitles(player);
                }
            }
        }

        /// <summary>
        /// The achievements on reaching the hall: 15351 [ushort score][byte n] n x [byte Type][byte levels reached]
        /// [ushort count]; the titles (15354) and the one put on (15355).
        /// </summary>
        [AtLogin(11)]
        void SendAchievements(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_ACHIEVEMENTS);
            lock (Store.Locker)
            {
                reply.AddBytes(BitConverter.GetBytes(player.AchievementScore));
                List<byte> types = player.AchievementCounts.Keys.Union(player.AchievementLevels.Keys).ToList();
                reply.AddByte((byte)types.Count);
                foreach (byte type in types)
                {
                    byte level;
                    ushort count;
                    player.AchievementLevels.TryGetValue(type, out level);
                    player.AchievementCounts.TryGetValue(type, out count);
                    reply.AddByte(type);
                    reply.AddByte(level);
                    reply.AddBytes(BitConverter.GetBytes(count));
                }
            }
            Send(reply);
            SendTitles(player);
            SendUsedTitle(player);
        }

        /// <summary>15354 the titles the player owns: [byte n] n x [ushort title ID of tb_title].</summary>
        void SendTitles(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_GET_TITLE);
            lock (Store.Locker)
            {
                reply.AddByte((byte)player.Titles.Count);
                foreach (ushort title in player.Titles)
                    reply.AddBytes(BitConverter.GetBytes(title));
            }
            Send(reply);
        }

        /// <summary>15355 the title put on: [byte title ID, 0 none].</summary>
        void SendUsedTitle(Player player)
        {
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_USED_TITLE);
            reply.AddByte(player.UsedTitle);
            Send(reply);
        }

        /// <summary>10355 SendUseTitle [byte title ID]: a title the player owns put on (15355); another refused.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_USE_TITLE)]
        void HandleUseTitle(PacketBuffer msg)
        {
            byte title = msg.GetInt8(4);
            Player player = Player;
            bool owned;
            lock (Store.Locker)
            {
                owned = player != null && player.Titles.Contains(title);
                if (owned)
                    player.UsedTitle = title;
            }
            Say("use title " + title + ": " + (owned ? "put on" : "not owned"));
            if (owned)
                SendUsedTitle(player);
        }
    }
}
