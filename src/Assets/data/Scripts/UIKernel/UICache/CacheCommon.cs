namespace UICache
{
    public static class CacheCommon
    {
        /// <summary>The hall item (tb_Things.csv) that stands for each buff the server reports.</summary>
        public enum GoodBuffGuid : ushort
        {
            MultiGoldTime = 60001,      // double gold, for a time
            MultiGoldCount = 60002,     // double gold, for a number of fights
            MultiExpTime = 60003,       // double experience, for a time
            MultiExpCount = 60004,      // double experience, for a number of fights
            FirstWin = 60005,           // first win of the day
            MonthCardTenMoney = 60006,  // month card, days left
        }
    }
}
