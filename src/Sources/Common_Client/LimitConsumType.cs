namespace UICache
{
    /// <summary>
    /// 物品受限时间类型(HallItem.limitType): 0 为不限时, 其它为 1200 + 类型 的时间单位文字
    /// </summary>
    public static class LimitConsumType
    {
        public const ushort LimitLifeTime = 0;  //永久
    }
}
