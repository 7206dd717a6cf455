/*
 * Item categories with explicit values 0 to 3, from gem to gift.
 */
namespace GUIGlobal
{
    public enum ThingsType
    {
        TOOL_GEM = 0,                //宝石
        TOOL_CONSUME = 1,            //消耗品
        TOOL_TICKET = 2,             //点卷
        TOOL_GIFT=3,                //礼包

    }
}
