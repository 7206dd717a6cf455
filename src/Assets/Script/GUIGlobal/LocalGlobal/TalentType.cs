/*
 * Three talent trees are numbered 0 to 2, and TalentPageCount holds one int per tree.
 */
namespace GUIGlobal
{
    /// <summary>
    /// 天赋树类型枚举
    /// </summary>
    public enum TalentType
    {
        Talent_PHY = 0,    // 物理
        Talent_MAG,        // 法术
        Talent_DEF,        //  辅助
    }

    public struct TalentPageCount
    {
        public int PhyCount;
        public int MagCount;
        public int DefCount;
    }
}
