namespace GUIGlobal
{
    /// <summary>
    /// 货币支付类型
    /// </summary>
    public enum PayType
    {
        Pay_Common = 0,     // 普通商品
        Pay_Activity = 1,  // 活动商品
        Pay_Recommend = 2,   // 推荐商品
        Pay_Sole = 3,        // 独家道具
        Pay_MonthCard = 10, // 月卡
        /// <summary>
        /// This is an alias of Pay_Common (0), so Hot and Common cannot be told apart.
        /// </summary>
        Pay_Hot = Pay_Common,  // 热卖(普通商品)
    }
}
