namespace GUIGlobal
{
    /// <summary>
    /// 技能条进度方向类型
    /// </summary>
    public enum SkillProgressType
    {
        Skill_LeftToRight = 0,  // 从左到右
        Skill_RightToLeft = 1,  // 从右到左
        /// <summary>
        /// Off is a third value rather than a direction, so a two-way direction check does not
        /// cover it.
        /// </summary>
        Skill_Bar_Off = 2,        //  关闭条
    }
}
