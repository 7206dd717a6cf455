/*
 * Keeps month card definitions in a static dictionary keyed by CardID. LoadFromString reads seven
 * columns per data row, computes AllGet from them, and passes each card to AddMonthCard, which
 * keeps the first card for each ID. FindMonthCard looks up a card by ID. FindMonthCardInfo copies
 * all cards into a new list, or returns null when there are none.
 */
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    public class TyMonthCard
    {
        public int CardID;      //月卡ID
        public int DayCount;    //持续天数
        public int GetAtOnce;   //立刻获得点券
        public int GetOneDay;   //每天获得点券
        /// <summary>
        /// Not read from the CSV; LoadFromString computes it.
        /// </summary>
        public int AllGet;      //总共获得
        public ushort Bonus;     //可获得奖牌数量
        public ushort LotCount;  //可获得抽奖次数
        public bool IsOpen;    //是否开放

    }

    public static class MonthCardList
    {
        //不用排序字典，否则在编辑器模式下按编号查找无法实现
        private static Dictionary<int, TyMonthCard> MonthCards = new Dictionary<int, TyMonthCard>();

        public static bool AddMonthCard(TyMonthCard MonthCard)
        {
            if (!MonthCards.ContainsKey(MonthCard.CardID))
            {
                MonthCards.Add(MonthCard.CardID, MonthCard);
                return true;
            }
            UnityEngine.Debug.LogWarning("MonthCard is exists. ID:" + MonthCard.CardID);
            return false;
        }

        //通过月卡ID获取月卡信息
        public static TyMonthCard FindMonthCard(int MonthCardID)
        {
            TyMonthCard MonthCard = null;
            MonthCards.TryGetValue(MonthCardID, out MonthCard);
            return MonthCard;
        }

        /// <summary>
        /// 加载相关信息
        /// </summary>
        /// <param name="FileName">文件名</param>
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        //显示所有月卡信息
        public static List<TyMonthCard> FindMonthCardInfo()
        {
            List<TyMonthCard> MonthCard = new List<TyMonthCard>();

            foreach (TyMonthCard iMonthCard in MonthCards.Values)
            {
                if (iMonthCard != null)
                {
                    MonthCard.Add(iMonthCard);
                }
            }

            // Returns null rather than an empty list, so callers must check for it.
            if (MonthCard.Count > 0)
                return MonthCard;
            return null;
        }

        /// <summary>
        /// LoadFromString
        /// </summary>
        /// <param name="Src">csv读取的数组字符串</param>
        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyMonthCard LoadMonthCard = null;

            // Row 0 is the header. The dictionary is not cleared, so reloading logs each existing
            // ID as a duplicate and keeps the old card.
            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    int i = 0;
                    LoadMonthCard = new TyMonthCard();
                    LoadMonthCard.CardID = int.Parse(grid[j][i++]);
                    LoadMonthCard.DayCount = int.Parse(grid[j][i++]);
                    LoadMonthCard.GetAtOnce = int.Parse(grid[j][i++]);
                    LoadMonthCard.GetOneDay = int.Parse(grid[j][i++]);
                    LoadMonthCard.Bonus = ushort.Parse(grid[j][i++]);
                    LoadMonthCard.LotCount = ushort.Parse(grid[j][i++]);
                    // Any nonzero number marks the card as open.
                    LoadMonthCard.IsOpen = ushort.Parse(grid[j][i++]) == 0 ? false : true;
                    // For example, GetAtOnce 300, GetOneDay 100 and DayCount 30 give AllGet = 300
                    // + 100 × 30 = 3300.
                    LoadMonthCard.AllGet = LoadMonthCard.GetAtOnce + LoadMonthCard.GetOneDay * LoadMonthCard.DayCount;
                    AddMonthCard(LoadMonthCard);
                }
                finally
                {
                }
            }
        }
    }
}
