// The other message id sets the files name beside MsgType (same ids, the names the callers use).
namespace Game
{
    /// <summary>
    /// 战斗(副本)协议: 客户端发送的(_CS)与MsgType中没有名字的服务器消息(_SC)
    /// </summary>
    public static class ProtocolType
    {
        public const ushort ProtocolType_CopyLevelUpSkill_CS = MsgType.MSG_GAME_CLIENT_LEARN_SKILL;        // 1221
        public const ushort ProtocolType_CopyBuyItem_CS = MsgType.MSG_GAME_CLIENT_BUY_ITEM;                // 1231
        public const ushort ProtocolType_CopySellItem_CS = MsgType.MSG_GAME_CLIENT_SELL_ITEM;              // 1232
        public const ushort ProtocolType_CopyQueryAbility_CS = MsgType.MSG_GAME_CLIENT_ACTOR_ABILITY;      // 1251
        public const ushort ProtocolType_DEBUG_TestObjAI = MsgType.MSG_DEBUG_BEGIN_TEST_OBJ_AI;            // 60001
        /// <summary>物件复活 (MsgType跳过的1135: OBJ_DEAD 1134 与 OBJ_DO_SKILL 1136 之间)</summary>
        public const ushort ProtocolType_ObjRevival_SC = 1135;
    }

    /// <summary>
    /// 大厅服务器协议(客户端发送)
    /// </summary>
    public enum HallServerProtocol : ushort
    {
        H2G_PurchaseRequest = MsgType.MSG_HALL_CLIENT_PURCHASE_REQUEST,         // 10206
        H2G_PurchaseComplete = MsgType.MSG_HALL_CLIENT_PURCHASE_INFO,           // 10207
        H2G_PurchaseRequest_CH = MsgType.MSG_HALL_CLIENT_PURCHASE_REQUEST_EX,   // 10501
    }

    /// <summary>
    /// 网关服务器协议(客户端发送)
    /// </summary>
    public enum GateServerProtocol : ushort
    {
        LoginThird = MsgType.MESSAGE_USER_LOGIN_EX,               // 30
        RegistThird = MsgType.MESSAGE_USER_REGIST_EX,             // 31
        LoginThird_ReConnect = MsgType.MESSAGE_USER_RECONNECT_EX, // 32
    }

    /// <summary>
    /// 世界(社交)服务器协议(客户端发送)
    /// </summary>
    public enum WorldServerProtocol : ushort
    {
        C2W_PlayerTalking_Extend = MsgType.MSG_SOCIAL_CLIENT_PLAYER_TALKING,    // 20201
    }

    /// <summary>
    /// 录像中的消息类型
    /// </summary>
    public enum MsgTypeClient : ushort
    {
        /// <summary>游戏开始 (录像中的开始游戏消息)</summary>
        ioMsgClientGameStart = MsgType.MSG_GAME_COPY_START_GAME,        // 1041
        /// <summary>帧同步(游戏时间同步), 播放录像时丢弃</summary>
        ioMsgClientHero_FrameSync = MsgType.MSG_GAME_SERVER_SYNC_TIME,  // 1032
        /// <summary>录像暂停(只在录像文件中, 服务器不用)</summary>
        ioMsgTypeVideo_Pause = 64000,
    }

    /// <summary>
    /// 副本系统消息(MSG_GAME_COPY_NOTIFY_MESSAGE 的消息号)
    /// </summary>
    public enum SC_CopyNotifyMessageID : byte
    {
        CNMID_FirstBlood = 1,       // 第一滴血
        CNMID_MultiKill = 2,        // 连杀
        CNMID_SuperSoldier = 3,     // 超级兵
        CNMID_Juggernaut = 4,       // 主宰
        CNMID_MagicalSoldier = 5,   // 魔法兵
        CNMID_Intercept = 6,        // 拦截
        CNMID_AllDead = 7,          // 团灭
    }

    /// <summary>
    /// 客户端发给服务器的消息号(按用途命名)
    /// </summary>
    public static class MessageID
    {
        /// <summary>资源加载完成(重连后通知服务器开始)</summary>
        public const ushort RetLoadResourceOK = MsgType.MSG_GAME_COPY_START_GAME;    // 1041
    }

    /// <summary>
    /// 本地消息(LocalMessageLoop)的消息码: 见 LocalMessageType
    /// </summary>
    public static class MessageCode
    {
        /// <summary>加载中收到离开房间: 加载完再回大厅</summary>
        public const ushort JudgeFai = LocalMessageType.NetLeaveRoom;
    }
}

namespace Game.MessagePacket
{
    /// <summary>
    /// 数据包类型
    /// </summary>
    public enum PKT_TYPE : byte
    {
        PKT_CS_DEVICE_TEST = (byte)Game.MsgType.MSG_USER_DEVICE_TEST,     // 27
    }
}

namespace UICache
{
    /// <summary>
    /// 领奖消息(客户端发给游戏服务器)
    /// </summary>
    public enum ClientToGame : ushort
    {
        HERE_AWARD_REPAIR = Game.MsgType.MSG_HALL_CLIENT_GET_AWARD_MONTHS_EX,          // 10193 补签
        HERE_AWARD_TOTAL_PAY_FIRST = Game.MsgType.MSG_HALL_CLIENT_GET_AWARD_FIRST_PAY, // 10195 首次充值
        HERE_AWARD_TOTAL_PAY = Game.MsgType.MSG_HALL_CLIENT_GET_AWARD_TOTAL_PAY,       // 10196 累积充值
        HERE_AWARD_7DAY = Game.MsgType.MSG_HALL_CLIENT_GET_AWARD_7DAY,                 // 10197 7日签到
        HERE_AWARD_SIGN = Game.MsgType.MSG_HALL_CLIENT_GET_AWARD_MONTHS,               // 10198 月签到
    }
}
