namespace AudioSpace
{
    /// <summary>
    /// Explicit values keep each play type's number fixed even if members are reordered.
    /// </summary>
    public enum TAudioPlayType
    {
        Globle = 0,//全局播放
        ByObject = 1,//根据物体播放
        Point = 2,//指定位置播放
    }
}
