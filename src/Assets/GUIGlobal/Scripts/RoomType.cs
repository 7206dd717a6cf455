namespace GameCtrl
{
    /// <summary>
    /// 组队匹配的房间类型(TeamMember.MatchingType 的值, 与 MatchingType 的前四项相同)
    /// </summary>
    public enum RoomType : byte
    {
        Room1v1 = 1,
        Room2v2 = 2,
        Room3v3 = 3,
        Room5v5 = 4,
    }
}
