namespace GUIGlobal
{
    /// <summary>
    /// 大厅子界面序号(HallStart.AllHallScene 的索引)
    /// </summary>
    public enum EtheHallSceneTwoPosType
    {
        SeeHeroInfo = 12,   //英雄信息(预览英雄模型)
    }
}
