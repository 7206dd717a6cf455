namespace GUIGlobal
{
    /// <summary>
    /// 进入能力界面的页签(GuiGotoAbility 的第一参数)
    /// </summary>
    public enum theAbilityEnterType
    {
        /// <summary>
        /// An explicit value, because the number itself is passed as the page argument.
        /// </summary>
        FromHeroView = 0,   //从英雄界面进入: 自定义装备页, 子页为英雄ID
    }
}
