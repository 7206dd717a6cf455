namespace GUIGlobal
{
    /// <summary>
    /// 大厅子界面序号(HallStart.SceneObject)
    /// </summary>
    public enum HallOptMotion
    {
        OptSubScene_HallHeroMenu = HallStart.SceneObject.sHallHeroMenu,  //英雄
    }
}
