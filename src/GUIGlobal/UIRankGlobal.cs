/*
 * Holds leaderboard data for the ranking screen: one list of entries for each ranking kind, plus
 * the player's own position in each. Query requests go out through delegate fields that are
 * invoked only when assigned. GameRefreshTopRankingInfo redraws a single ranking type on the
 * registered RankingControl and does nothing while none is registered.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GUIGlobal {
    public class UIRankGlobal : MonoBehaviour {

        public static RankingControl theRankingControl;

        public static List<TopPanelInfo> HonerRanking = new List<TopPanelInfo>();
        public static List<TopPanelInfo> TopRanking3v3 = new List<TopPanelInfo>();
        public static List<TopPanelInfo> TopRanking5v5 = new List<TopPanelInfo>();
        public static List<TopPanelInfo> PersonalFighting = new List<TopPanelInfo>();
        public static List<TopPanelInfo> GuildFighting = new List<TopPanelInfo>();
        public static List<TopPanelInfo> MvpRank = new List<TopPanelInfo>();

        public static int Rank3v3;
        public static int Rank5v5;
        public static int RankHoner;
        public static int RankPersonal;
        public static int RankGuild;
        public static int Rank5Mvp;
        public static OnNormalEvent OnLoadTopPanel;
        public static OnIntEvent OnQueryTopRank;
        public static OnGetLeagueStr OnGetLeagueLevelTxt;

        public static void GUIOnClickLoadTopPanel() {
            if(OnLoadTopPanel != null) {
                OnLoadTopPanel();
            }
        }

        public static void GUIOnQueryTopRank(int rankType) {
            if(OnQueryTopRank != null) {
                OnQueryTopRank(rankType);
            }
        }

        /// <summary>
        /// The text comes from whichever handler is assigned. With none assigned, an empty string
        /// is returned instead of null.
        /// </summary>
        public static string GUIOnGetLeagueLevelTxt(ushort Level, ushort SubLv) {
            if(OnGetLeagueLevelTxt !=null) {
                return OnGetLeagueLevelTxt(Level, SubLv);
            }
            return string.Empty;
        }

        public static void GameRefreshTopRankingInfo(RankType rankType) {
            if(theRankingControl != null) {
                theRankingControl.UpdateRanking(rankType);
            }
        }
    }
}
