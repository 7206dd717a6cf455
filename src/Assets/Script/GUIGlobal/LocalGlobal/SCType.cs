namespace GUIGlobal
{
    public enum SCType
    {
        //聊天类型（全局）
        SC_System = 0,//系统类型

        //聊天类型（私聊）
        SC_Private = 1,//私聊
        /// <summary>
        /// From 1 to 12, each system channel is its user channel plus one (Private 1/2 through Map
        /// 11/12). Values 13 and 14 do not follow this pairing.
        /// </summary>
        SC_SystemPrivate = 2,//私聊系统

        //聊天类型（法人友好）
        SC_Friends = 3,//友好
        SC_SystemFriends = 4,//系统友好

        //聊天类型（法人生陌）
        SC_Unfamiliar = 5,//陌生
        SC_SystemUnfamiliar = 6,//陌生系统

        //聊天类型（公会）
        SC_Faction = 7,//公会
        SC_SystemFaction = 8,//公会系统

        //聊天类型（世界）
        SC_World = 9,//世界
        SC_SystemWord = 10,//世界系统

        //聊天类型（地图）
        SC_Map = 11,//地图
        SC_SystemMap = 12,//地图系统

        //聊天类型（队伍）
        SC_MapTeam = 13,//队伍 地图
        SC_MapWord = 14,//世界 地图

        //聊天类型（号筒）
        SC_Horn = 15,//号筒

        //聊天类型（一种特殊的类型，用于处理小地图玩家头顶聊天气泡）
        SC_View = 20,//聊天框
    }
}
