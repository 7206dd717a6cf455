namespace GUIGlobal
{
    public enum NewsType
    {
        /// <summary>
        /// Values are explicit, so entries can be reordered without changing their numbers.
        /// </summary>
        News_Unknow = 0,        //未知
        News_Hero = 1,          //英雄
        News_Skin = 2,          //皮肤
        News_Things = 3,        //道具
        News_PurchasePriceCut = 4, //打折
        News_WebOpened =5,      //网页公告
        News_GameType = 6,      //新模式
        News_Lottery=7,         //抽奖
        News_Promo = 8,         //促销
    }
}
