// Stands in for the game's server (not part of this project, not rebuilt): the player's talent pages (3 trees of 13
// talents each), setting a tree's points and choosing the page used in fights.
using System;
using System.Collections.Generic;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public byte TalentPages = 2;                        // pages owned (the client's AbilityGlobal starts with 2)
        public byte[,,] Talents = new byte[6, 3, 13];       // page, tree, talent -> level
        public byte TalentPage;                             // the page used in fights
    }

    partial class Session
    {
        /// <summary>15341 the pages [byte n] n x 3 trees x 13 levels; 15343 the page used [byte]. (15344, the page count,
        /// is for a page bought: HandlePlayerTalentPageCount clears the last page, and throws on pages 15341 has not made.)</summary>
        [AtLogin(12)]
        void SendTalents(Player player)
        {
            PacketBuffer pages = Begin(MsgType.MSG_HALL_NOTIFY_TALENTS);
            PacketBuffer selected = Begin(MsgType.MSG_HALL_NOTIFY_TALENT_SELECTED);
            lock (Store.Locker)
            {
                pages.AddByte(player.TalentPages);
                for (int page = 0; page < player.TalentPages; page++)
                    for (int tree = 0; tree < 3; tree++)
                        for (int i = 0; i < 13; i++)
                            pages.AddByte(player.Talents[page, tree, i]);
                selected.AddByte(player.TalentPage);
            }
            Send(pages);
            Send(selected);
        }

        /// <summary>
        /// SendSetTalent: 147 [byte page &lt;&lt; 4 | tree][13 x byte level]. Each level at most the talent's MaxLevel of tb_talent,
        /// the page's points (the three trees) at most the player's level (Talent's TotalTalentCount). Answer: 15342 [byte 1 ok / 0].
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_TALENT_SET)]
        void HandleSetTalent(PacketBuffer msg)
        {
            int page = msg.GetInt8(4) >> 4, tree = msg.GetInt8(4) & 0x0F;
            byte[] levels = msg.GetBytes(5, 13);
            Player player = Player;
            if (player == null)
                return;
            bool ok;
            lock (Store.Locker)
            {
                ok = page < player.TalentPages && tree < 3;
                int points = 0;
                for (int i = 0; ok && i < 13; i++)
                {
                    Dictionary<string, string> row = Tables.Rows("tb_talent").Find(r => Tables.Int(r, "TalentClass") == tree && Tables.Int(r, "TalentIndex") == i);
                    ok = levels[i] == 0 || (row != null && levels[i] <= Tables.Int(row, "MaxLevel"));
                    points += levels[i];
                    for (int other = 0; other < 3; other++)
                        points += other != tree ? player.Talents[page, other, i] : 0;
                }
                ok = ok && points <= player.Level;
                for (int i = 0; ok && i < 13; i++)
                    player.Talents[page, tree, i] = levels[i];
            }
            Say("talents of page " + page + " tree " + tree + ": " + string.Join(",", levels) + (ok ? " set" : " refused"));
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_TALENT_UPDATE);
            reply.AddByte((byte)(ok ? 1 : 0));
            Send(reply);
        }

        /// <summary>OnSelectTalent: 148 [byte page]. Answer: 15343 [byte page used] (HandlePlayerTalentSelected).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_TALENT_SELECT)]
        void HandleSelectTalent(PacketBuffer msg)
        {
            byte page = msg.GetInt8(4);
            Player player = Player;
            if (player == null)
                return;
            lock (Store.Locker)
            {
                if (page < player.TalentPages)
                    player.TalentPage = page;
                page = player.TalentPage;
            }
            Say("talent page used: " + page);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_TALENT_SELECTED);
            reply.AddByte(page);
            Send(reply);
        }
    }
}
