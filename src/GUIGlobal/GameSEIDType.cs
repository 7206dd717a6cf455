namespace GUIGlobal
{
    /// <summary>
    /// 英雄界面音效ID(与 UIGlobal.SEID_* 同表)
    /// </summary>
    public enum GameSEIDType
    {
        /// <summary>
        /// Each member equals a UIGlobal sound ID, so an int cast gives the ID to play.
        /// </summary>
        GameSEID2_001 = UIGlobal.SEID_Click,    //按钮点击
        GameSEID2_004 = UIGlobal.SEID_HeroBG,   //打开英雄界面
        GameSEID2_010 = UIGlobal.SEID_Back,     //关闭返回
        GameSEID3_001 = UIGlobal.SEID_Ask,      //购买询问
    }
}
