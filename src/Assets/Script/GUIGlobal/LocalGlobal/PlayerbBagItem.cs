/*
 * A bag item holding ID, IconID and ShoeSort as plain value fields.
 */
namespace GUIGlobal
{
    /// <summary>
    /// 玩家背包物品
    /// </summary>
    public struct PlayerbBagItem
    {
        public int ID;
        public int IconID;
        public ushort ShoeSort;
    }
}
