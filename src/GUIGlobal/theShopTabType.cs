namespace GUIGlobal
{
    /// <summary>
    /// 商店界面页签(ShopInfoControl.GotoPanel 的页号)
    /// </summary>
    public enum theShopTabType
    {
        /// <summary>
        /// 5 is the page number handed to GotoPanel. Renumbering it changes the page that opens.
        /// </summary>
        DIAMOND = 5,    //钻石(充值)
    }
}
