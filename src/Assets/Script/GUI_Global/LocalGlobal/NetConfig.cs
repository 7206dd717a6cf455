using UnityEngine;
using Game;

namespace GUIGlobal
{
    /// <summary>
    /// 游戏网络状态
    /// </summary>
    public enum NetState
    {
        /// <summary>
        /// Net_None is 0, the default. The order Normal 1, Good 2, Bad 3 means numeric comparison
        /// does not rank quality.
        /// </summary>
        Net_None,        //未知状态
        Net_Normal,     //网络正常状态
        Net_Good,       //网络良好状态
        Net_Bad,         //网络卡顿状态
    }
}
