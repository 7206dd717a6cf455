/*
 * Load states start at 1, so a default value of 0 names no member.
 */
namespace GUIGlobal
{
    public enum PlayerLoadState
    {
        Load_UnFinished = 1, //地图装载未完成
        Load_Finished = 2, //地图装载完成
        Load_OutLine = 3 //玩家掉线    
    }
}
