namespace GUIGlobal
{
    /// <summary>
    /// 大厅子界面序号(HallStart.AllHallScene 的索引)
    /// </summary>
    public enum HallOptMotion
    {
        OptSubScene_HallHeroMenu = 15,  //英雄
    }
}
