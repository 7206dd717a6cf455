namespace GUIGlobal
{
    /// <summary>
    /// 匹配类型
    /// </summary>
    public enum MatchingType
    {
        None,          //无匹配
        PVE_3V3_Single,  // PVE 3V3单人
        PVE_5V5_Single,  // PVE 5V5单人
        PVP_3V3_Single,  // PVP 3V3单人
        PVP_5V5_Single,  // PVP 5v5单人
        PVP_3V3_Cash,    // PVP 3V3排位
        PVP_5V5_Cash,    // PVP 5v5排位
        /// <summary>
        /// None to PVP_5V5_Cash take 0 to 6. The later values are explicit and out of order (11, 7,
        /// 10), and the last three follow 200 as 201 to 203.
        /// </summary>
        League_Single=11,   //个人联赛
        League_Guild=7,     //公会联赛
        Create_Room=10,   //创建房间
        Activity_Single=200,  //一战成名
        Activity_Slaughter,  //屠龙记
        Activity_CloneFight,  //克隆战争
        Activity_UnLimiteFire,  //无限火力
    }
}
