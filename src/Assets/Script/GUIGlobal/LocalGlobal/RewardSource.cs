namespace GUIGlobal
{
    /// <summary>
    /// 属性来源
    /// </summary>
    public enum RewardSource
    {
        /// <summary>
        /// REWARD_UNKNOWN is 0, so an unset field reads as unknown.
        /// </summary>
        REWARD_UNKNOWN = 0,      //未知
        REWARD_BUY = 1, //购买
        REWARD_DAYREWARD=2,  //日奖励
        REWARD_MONTHSEWAARD=3, //月奖励
        REWARD_GIFT=4,       //礼包
        REWARD_LOTTERY=5,    //抽奖
        REWARD_COMPENSATION=6, //补偿
    }
}
