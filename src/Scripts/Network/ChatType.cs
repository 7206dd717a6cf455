namespace ArmyAnt
{
    /// <summary>
    /// 战场聊天类型(服务器转发时带回客户端发送的 SocialType 值)
    /// </summary>
    public enum ChatType : byte
    {
        CT_Team = 7,            //本方 SocialType.Fight_OurSide
        CT_NormalCampEx = 8,    //全部(不同阵营) SocialType.Fight_AllSide
        CT_View = 20,           //裁判/观战 SocialType.Fight_Judge
    }
}
