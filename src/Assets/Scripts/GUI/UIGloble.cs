namespace GameUI
{
    /// <summary>
    /// 战斗界面与加载/更新进度的全局数据
    /// </summary>
    public static class UIGloble
    {
        /// <summary>
        /// 主角各技能栏的技能ID: 0~3 英雄技能, 4~5 召唤师技能, 6 回城, 7~9 消耗品(同 UIGlobal.UISkills)
        /// </summary>
        public static ushort[] heroSkills = new ushort[10];

        /// <summary>
        /// 版本更新结果: 1 完成, -1 失败
        /// </summary>
        public static int updateProgress = 0;

        /// <summary>
        /// 正在加载的资源名
        /// </summary>
        public static string nowLoadAsset = string.Empty;

        /// <summary>
        /// 资源加载进度(百分比)
        /// </summary>
        public static int nowLoadProgress = 0;

        /// <summary>
        /// 背包格(6~8 为消耗品格)对应的技能栏: 消耗品技能栏为 7~9
        /// </summary>
        public static int GetSkillIndexByBagIndex(int bagIndex)
        {
            return bagIndex + 1;
        }
    }
}
