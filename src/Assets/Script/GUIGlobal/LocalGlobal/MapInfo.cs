using Game;
using UnityEngine;

namespace GUIGlobal
{
    /// <summary>
    /// 主预览地图信息，比如主机地图显示
    /// </summary>
    public struct MapInfo
    {
        //地图名称
        public string mapName;
        //地图类型
        public string mapType;
    }
}
