namespace ArmyAnt
{
    /// <summary>
    /// 大厅聊天频道(SendPlayerTalking 的频道字节, 见 UIEvent.OnSendHallChatInfo)
    /// </summary>
    public enum ChatChannelType : byte
    {
        Team = 1,       //组队
        Guild = 2,      //公会
        World = 4,      //世界
    }
}
