namespace UDPTest
{
    /// <summary>
    /// UDP状态查询服务（游戏只创建它并在退出时关闭它）
    /// </summary>
    public class UDPTestServer
    {
        /// <summary>
        /// 关闭
        /// </summary>
        public void Broken()
        {
        }
    }
}
