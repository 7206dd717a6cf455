namespace GUIGlobal
{
    /// <summary>
    /// 灌伤伤害目标类型
    /// </summary>
    public enum Fighting_SendTargetType
    {
        /// <summary>
        /// Same numbers as SocialType.Fight_OurSide and Fight_AllSide, 7 and 8.
        /// </summary>
        Fight_OurSide = 7,  //战场 本方
        Fight_AllSide = 8,  //战场全部
    }
}
