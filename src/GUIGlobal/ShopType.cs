namespace GUIGlobal
{
    /// <summary>
    /// 打开商店的去处(UIGlobal.GUIGotoShop 的页号)
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// GUIGotoShop(ShopType) casts it to int and uses it as the shop page, with sub-page 0.
        /// </summary>
        ShopType_GetVC50 = theShopTabType.DIAMOND,   //充值获取钻石
    }
}
