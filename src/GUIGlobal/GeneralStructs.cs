namespace GUIGlobal
{
    //装备类型
    public enum EquipmentType
    {
        EQUIPMENT_TYPE_NONE = 0,
        EQUIPMENT_TYPE_WEAPONA = 1,//物法武器
        EQUIPMENT_TYPE_WEAPONM = 2,//近战武器
        EQUIPMENT_TYPE_ARMOUR = 3,//铠甲
        EQUIPMENT_TYPE_HELMET = 4,//头盔
        EQUIPMENT_TYPE_GLOVE = 5,//戒指
        EQUIPMENT_TYPE_JEWELRY = 6,//项链
        EQUIPMENT_TYPE_BOOT = 7,//鞋
        EQUIPMENT_TYPE_OTHER = 8//其他
    }
    //宝石颜色
    public enum GemTypes
    {
        /// <summary>
        /// No zero member, so a default GemTypes value matches none of the names.
        /// </summary>
        TPPhysics = 1,//物理
        TPMagic = 2,//魔法
        TPDefance = 3,//防御
    }

    /// <summary>
    /// Values run downward in declaration order, from CM at 4 to Member at 0.
    /// </summary>
    public enum FactionMemberPost
    {
        CM = 4,
        VCM = 3,
        Official = 2,
        Elite = 1,
        Member = 0,
    }
}
