// Stands in for the game's server (not part of this project, not rebuilt): the rankings. The players the server
// holds sorted by the score of the tab (their fight scores and MVP score, which the fights' ends give them,
// KeepFightEnd; honour and league level, which no fight here gives), the guilds by exp. Layout: HandleTopRank in src/Assets/GameFramework/GameNetwork.Social.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        // the scores the fights give (0 for a player who has not fought)
        public int Score5v5;
        public int Score3v3;
        public int Honour;
        public int LeagueLevel;   // league * 5 + sub level, as the personal ranking shows it
        public int MVPScore3v3;
        public int MVPScore5v5;
    }

    partial class Session
    {
        const int RankShown = 20;   // the rows of each list of RankingControl

        /// <summary>520 [byte RankType 1-6]: 579 [byte type][byte n] n x [name 18][int score][guild name 18], best first.</summary>
        [Request(MsgType.MSG_SOCIETY_TOP_RANK)]
        void HandleTopRank(PacketBuffer msg)
        {
            byte type = msg.GetInt8(4);
            List<Tuple<string, int, string>> rows;
            lock (Store.Locker)
            {
                if (type == 5)
                {
                    rows = Guilds.All.Select(g => Tuple.Create(g.Leader != null ? g.Leader.NickName : string.Empty, (int)g.Exp, g.Name)).ToList();
                }
                else
                {
                    Func<Player, int> score = type == 1 ? p => p.Score5v5 : type == 2 ? p => p.Score3v3 : type == 3 ? p => p.Honour
                        : type == 4 ? p => p.LeagueLevel : (Func<Player, int>)(p => p.MVPScore5v5);
                    rows = Store.Players.Values.Select(p => Tuple.Create(p.NickName, score(p), p.Guild != null ? p.Guild.Name : string.Empty)).ToList();
                }
            }
            rows = rows.OrderByDescending(r => r.Item2).ThenBy(r => r.Item1, StringComparer.OrdinalIgnoreCase).Take(RankShown).ToList();
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_TOP_RANK);
            reply.AddByte(type);
            reply.AddByte((byte)rows.Count);
            foreach (Tuple<string, int, string> row in rows)
            {
                reply.AddDelphiStringByUTF8(row.Item1, 18);
                reply.AddBytes(BitConverter.GetBytes(row.Item2));
                reply.AddDelphiStringByUTF8(row.Item3, 18);
            }
            Send(reply);
            Say("ranking " + type + ": " + string.Join(", ", rows.Select(r => r.Item1 + " " + r.Item2)));
        }
    }
}
