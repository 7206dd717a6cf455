//需要延时处理的本地消息
namespace Game
{
    /// <summary>
    /// Holds one delayed message, a LocalMessageType code and the float DeliveryTime at which it is
    /// due.
    /// </summary>
    public struct LocalMessage
    {
        public float DeliveryTime;//投递时间
        public ushort MessageID;//消息类型
    }

    /// <summary>
    /// 本地消息类型
    /// </summary>
    public static class LocalMessageType
    {
        /// <summary>
        /// Codes are grouped by base: load in the 50000s, network in the 51000s, social in the
        /// 500s. All of them fit a ushort's 65535 limit, and new codes go above their group's base
        /// to stay apart.
        /// </summary>
        public const ushort LoadBase = 50000;
        public const ushort LoadLogin = 50001;//主页面加载完毕
        public const ushort LoadHall = 50002;//大厅加载完毕
        public const ushort LoadRoom = 50003;//房间加载完毕

        public const ushort LoadOverFight = 50010;//战斗界面卸载
        public const ushort LoadFight = 50011;//战斗加载完毕

        public const ushort NetMessageBase = 51000;
        public const ushort NetLeaveRoom = 51001;		//离开房间
        public const ushort NetEnterRoom = 51002;//主动请进房间
        public const ushort NetLogout = 51003;	//登出
    
        public const ushort SocialBase = 500;
        public const ushort QueryUnfamiliar = 501;		    //查询陌生人.
        public const ushort FirstQueryMails = 502;			//首次查询邮件.
    }
}
