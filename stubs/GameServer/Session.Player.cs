// Stands in for the game's server (not part of this project, not rebuilt): the player's info page, the head and
// the name that the player changes there (a name card taken from the bag), the fights of each kind that their ends
// kept, and the level that their exp reaches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Player
    {
        public bool GotNameCard;    // the first name card is given once
        public SortedDictionary<int, uint[]> Fights = new SortedDictionary<int, uint[]>();   // matching type << 8 | map: fights, wins
    }

    partial class Session
    {
        const byte ChangeNameFail = 208;    // UITxtInfo.ChangeNameFail 修改名字失败: no name card

        /// <summary>The name card of tb_Things (HallConsumBagCache counts Class 99 Type 1 as name cards), or 0.</summary>
        static ushort NameCard()
        {
            Dictionary<string, string> row = Tables.Rows("tb_Things").Find(r => r["Class"] == "99" && r["Type"] == "1");
            return row == null ? (ushort)0 : (ushort)Tables.Int(row, "ID");
        }

        /// <summary>The stand-in's plain rule: a new player finds one name card in the bag, to change the name chosen at
        /// the start once (the card is sold for cash only, which no player of the stand-in has).</summary>
        [AtLogin(10)]
        void GiveNameCard(Player player)
        {
            ushort card = NameCard();
            lock (Store.Locker)
            {
                if (player.GotNameCard || card == 0)
                    return;
                player.GotNameCard = true;
            }
            AddItem(player, card, 1);
            Say("a name card (" + card + ") for the new player");
        }

        /// <summary>OnChangeIcon: 138 [byte head]. Answer: 186 [byte head] (HandleChangeIcon).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_CHANGE_ICON)]
        void HandleChangeIcon(PacketBuffer msg)
        {
            byte face = msg.GetInt8(4);
            Player player = Player;
            if (player == null)
                return;
            lock (Store.Locker)
            {
                player.FaceID = face;
            }
            Say("head of " + player.NickName + ": " + face);
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_CHANGE_ICON);
            reply.AddByte(face);
            Send(reply);
        }

        /// <summary>
        /// OnChangeName: 137 [Delphi UTF-8 name 18]. The name must be free and of 1-18 bytes, and a name card is taken
        /// from the bag (15203). Answer: 185 [byte result: 0, else a UITxtInfo id][Delphi UTF-8 name 18] (HandleChangeName).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_CHANGE_NAME)]
        void HandleChangeName(PacketBuffer msg)
        {
            string name = msg.GetDelphiStringByUTF8(4);
            Player player = Player;
            if (player == null)
                return;
            ushort card = NameCard();
            byte result;
            lock (Store.Locker)
            {
                BagItem stack = player.Bag.Find(item => item.ItemID == card);
                if (name.Trim().Length == 0)
                    result = ResultText.NameEmpty;
                else if (Encoding.UTF8.GetByteCount(name) > 18)
                    result = ResultText.NameLengthWrong;
                else if (Store.Players.ContainsKey(name))
                    result = ResultText.NiceNameUsed;
                else if (stack == null || TakeItem(player, stack.MakeID, 1) == null)
                    result = ChangeNameFail;
                else
                {
                    Store.Players.Remove(player.NickName);
                    player.NickName = name;
                    Store.Players.Add(name, player);
                    result = ResultText.Ok;
                }
            }
            Say("change name to '" + name + "': " + (result == ResultText.Ok ? "changed" : result == ResultText.NiceNameUsed
                ? "name taken" : result == ChangeNameFail ? "no name card" : "bad name"));
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_CHANGE_NAME);
            reply.AddByte(result);
            reply.AddDelphiStringByUTF8(result == ResultText.Ok ? name : player.NickName, 18);
            Send(reply);
        }

        /// <summary>OnQueryMapHistory: 117. Answer: 198 [byte n] n x [byte matching type][byte map id][uint fights][uint wins]
        /// (HandleMapHistory): a room on each map of tb_maps but the tutorial's (matching type 0), then the other kinds the
        /// player has fought (KeepFightEnd).</summary>
        [Request(MsgType.MSG_HALL_CLIENT_MAP_HISTORY)]
        void HandleMapHistory(PacketBuffer msg)
        {
            List<int> kinds = Tables.Rows("tb_maps").Select(map => Tables.Int(map, "ID")).Where(map => !Fight.Guided((byte)map)).ToList();
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_MAP_HISTORY);
            SortedDictionary<int, uint[]> fights = Player != null ? Player.Fights : new SortedDictionary<int, uint[]>();
            lock (Store.Locker)
            {
                kinds.AddRange(fights.Keys.Where(kind => !kinds.Contains(kind)));
                reply.AddByte((byte)kinds.Count);
                foreach (int kind in kinds)
                {
                    uint[] fought;
                    fights.TryGetValue(kind, out fought);
                    reply.AddByte((byte)(kind >> 8));
                    reply.AddByte((byte)kind);
                    reply.AddBytes(BitConverter.GetBytes(fought != null ? fought[0] : 0u));
                    reply.AddBytes(BitConverter.GetBytes(fought != null ? fought[1] : 0u));
                }
            }
            Send(reply);
        }

        /// <summary>Exp into the player's level as the game counts it (DataConst.LevelExps, each level's exp, 0 at the
        /// last level): what passes a level's exp goes on into the next level.</summary>
        static void AddExp(Player player, int exp)
        {
            player.Exp += exp;
            for (int need; (need = DataConst.LevelExps[player.Level - 1]) > 0 && player.Exp >= need; player.Level++)
                player.Exp -= need;
        }

        /// <summary>A fight's end kept for a player of it (EndFight): a fight, and a win, of its kind (198); after a single
        /// PVP match, as the game keeps it (HandleCopyEndPlayerValuesEx), the fight score that the end sends (182
        /// addFightingScore - 100, the end screen's) added to that match's 3 v 3 or 5 v 5 score, and its MVP to that MVP
        /// score. A tutorial's fight is not kept.</summary>
        static void KeepFightEnd(Player player, Room room, bool won, int score, bool mvp)
        {
            if (Fight.Guided(room.Map))
                return;
            uint[] fought;
            int kind = room.MatchType << 8 | room.Map;
            if (!player.Fights.TryGetValue(kind, out fought))
                player.Fights.Add(kind, fought = new uint[2]);
            fought[0]++;
            fought[1] += won ? 1u : 0u;
            if (room.MatchType == (byte)GUIGlobal.MatchingType.PVP_3V3_Single)
            {
                player.Score3v3 += score;
                player.MVPScore3v3 += mvp ? 1 : 0;
            }
            else if (room.MatchType == (byte)GUIGlobal.MatchingType.PVP_5V5_Single)
            {
                player.Score5v5 += score;
                player.MVPScore5v5 += mvp ? 1 : 0;
            }
        }
    }
}
