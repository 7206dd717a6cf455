namespace GUIGlobal
{
    public enum VersionsID
    {
        Versions_China,
        Versions_Malaysia,
        Versions_HKMacao,
        Versions_fancy,
        /// <summary>
        /// Normal is an alias with the same value as Versions_China, 0.
        /// </summary>
        Normal = Versions_China,
    }

    //消息类型.
    public enum theMessageType
    {
        Notice,			//提示窗口
        Ask,//询问框
        LineUp,			//排队界面
        SingleBackValue,//单一输入框
        /// <summary>
        /// BattleGets equals SingleBackValue's implicit 3; members after TitleGet count on from 4.
        /// </summary>
        BattleGets = 3,
        TitleGet=4,     //新称号获得
        LeaguePromoted, 	//晋级成功
        LeaguePromotedFail, 	//晋级失败
        LeagueCanPromote,			//可以进行晋级
        LeagueSetLv,				//晋级标志设置
        LeagueDemotion, 		//降级
    }

   
}
