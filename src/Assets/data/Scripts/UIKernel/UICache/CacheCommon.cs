namespace UICache
{
    public static class CacheCommon
    {
        /// <summary>The hall item (tb_Things.csv) that stands for each buff the server reports.</summary>
        public enum GoodBuffGuid : ushort
        {
            MultiExpTime = 65001,       // double experience, for a time (PersonnalInfoControl hides 65001, 65002 at the top level)
            MultiExpCount = 65002,      // double experience, for a number of fights
            MultiGoldTime = 65003,      // double gold, for a time
            MultiGoldCount = 65004,     // double gold, for a number of fights
            FirstWin = 65005,           // first win of the day (PersonnalInfoControl.FirstWinID)
            MonthCardTenMoney = 65006,  // month card, days left (UIPlayerGlobal.UIBuffs, 65006 the VIP card)
        }
    }
}
