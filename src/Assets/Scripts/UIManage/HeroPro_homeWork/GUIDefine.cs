/// <summary>
/// 大厅界面的定义
/// </summary>
public static class GUIDefine
{
    /// <summary>
    /// 英雄分类按钮(按钮名称前三位): 0 全部, 1~7 英雄类型位, 8 未拥有的英雄(同商店的 8)
    /// </summary>
    public enum HeroSort
    {
        MyHero = 8,
    }
}
