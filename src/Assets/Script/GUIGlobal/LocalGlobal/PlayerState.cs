namespace GUIGlobal
{
    /// <summary>
    /// (玩家状态)
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        /// Values are implicit from 0 with Unline as the default, so reordering renumbers every
        /// state.
        /// </summary>
        Unline,      //不在线(离线)
        Leisure,     //在线(闲置)
        Game,        //游戏(游戏中)
        Team,        //组队
        Matching,    //在线(匹配中）
        Room,        //房间中
    }
}
