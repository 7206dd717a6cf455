/*
 * Names a hall sub-scene slot by its HallStart.SceneObject value.
 */
namespace GUIGlobal
{
    /// <summary>
    /// 大厅子界面序号(HallStart.SceneObject)
    /// </summary>
    public enum EtheHallSceneTwoPosType
    {
        SeeHeroInfo = HallStart.SceneObject.sSeeHeroInfo,   //英雄信息(预览英雄模型)
    }
}
