namespace GUIGlobal
{
    /// <summary>
    /// 地图标签Enum
    /// </summary>
    public enum MapLab
    {
        /// <summary>
        /// None and Unknow are both 0, so they cannot be told apart.
        /// </summary>
        MapLab_None     = 0X00,  //空
        MapLab_Unknow   = 0X00,  //未知       类型    无颜色
        MapLab_Gather   = 0X01,  //适合武僧   类型    绿色  182  220   180  1
        MapLab_Go       = 0x02,  //适合法师   类型    蓝色  178  214   232  1
        MapLab_Dangerous = 0x03, //危险区域   类型    紫色  211  182   210  1
    }
}
