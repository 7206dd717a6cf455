namespace GameCtrl
{
    /// <summary>
    /// 组队匹配的房间大小(队伍信息里 TeamMember.MatchingType 的值, UIMatchGlobal.GetMatchTypeString 读它):
    /// 不是 MatchingType 的值; 数值由本项目与服务器替身约定(原服务器的数值未知)
    /// </summary>
    public enum RoomType : byte
    {
        Room1v1 = 1,
        Room2v2 = 2,
        Room3v3 = 3,
        Room5v5 = 4,
    }
}
