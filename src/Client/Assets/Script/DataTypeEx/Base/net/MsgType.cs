/*
 * Defines the numeric message-type ids as ushort compile-time constants, grouped into numbered
 * blocks: login and gateway ids below 100, hall ids from 100, society ids from 500, game ids from
 * 1000, league ids from 2030, extended hall ids from 10000, extended social ids from 20000,
 * viewing ids from 40000, debug from 60000 and UDP status from 65000. Many blocks split further,
 * with CLIENT-named ids in a lower sub-range and NOTIFY- or SERVER-named ids above them. The class
 * holds no state and no methods, so no call order applies. Ids inside a block are not contiguous,
 * and declaration order sometimes differs from numeric order, so nothing should assume a dense or
 * sorted range.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Static, so it cannot be instantiated and members are read as MsgType.NAME. Every member is
    /// const, so each compiled caller keeps its own copy of the number, and changing a value means
    /// rebuilding every assembly that reads it.
    /// </summary>
    public static class MsgType
    {
	    /// <summary>
	    /// Lowest id in the class, 3, and the only one below the login group that starts at 18.
	    /// </summary>
	    public const ushort MSG_CLIENT_PING_GATE = 3;            //网关
        public const ushort MSG_USER_CHANGE_GATE = 18;
        public const ushort MSG_USER_HANDS_SHAKE = 19;
        public const ushort MSG_USER_DEVICE_INFO = 20;           //设备登入
        /// <summary>
        /// 21 and 22 are adjacent, and the verify id follows the login id directly.
        /// </summary>
        public const ushort MSG_USER_LOGIN = 21;                 //登入前查找账户
        public const ushort MSG_USER_LOGIN_VERIFY = 22;          //登入监证
		/// <summary>
		/// 24 and its result 25 are adjacent; no constant here takes 23, so the register pair does
		/// not directly follow the 21/22 login pair.
		/// </summary>
		public const ushort MSG_USER_REGIST = 24;                //登入前不存在账户需要创建账户
		public const ushort MSG_USER_REGIST_RESULT = 25;	     //返回账户登入信息
        public const ushort MSG_USER_REAL_REGIST = 26;            //客户端注册
		public const ushort MSG_USER_DEVICE_TEST = 27;
        /// <summary>
        /// Request and result pair where the result is the request plus one, 28 then 29, the same
        /// layout used by the phone-binding ids further down.
        /// </summary>
        public const ushort MSG_USER_CHANGE_PASSWORD = 28;
        public const ushort MSG_USER_CHANGE_PASSWORD_RESULT = 29;

		/// <summary>
		/// The three EX ids, 30 to 32, use the longer MESSAGE_ prefix rather than MSG_ and sit
		/// between the password pair and the actor ids.
		/// </summary>
		public const ushort MESSAGE_USER_LOGIN_EX = 30;          //登入账户
		public const ushort MESSAGE_USER_REGIST_EX = 31;         //注册账户
		public const ushort MESSAGE_USER_RECONNECT_EX = 32;      //重连
        /// <summary>
        /// 33 and its result 34 are adjacent; 35 is not defined, and the next login id jumps to 36.
        /// </summary>
        public const ushort MSG_USER_CREATE_ACTOR = 33;          //游戏登入账户服务器
        public const ushort MSG_CREATE_ACTOR_RESULT = 34;        //登入账户服务器成功
        public const ushort MSG_LOGIN_PLAYER_INFO = 36;          //登入账户角色属性 
        /// <summary>
        /// 51 stands alone between the login group ending at 36 and the phone-binding group
        /// starting at 82.
        /// </summary>
        public const ushort MSG_NOTIFY_PLAYER_ID = 51;  


        /// <summary>
        /// Phone-binding ids come in pairs with an even request and an odd RESULT one higher: 82 to
        /// 83, 84 to 85, 86 to 87, 88 to 89, 90 to 91.
        /// </summary>
        public const ushort MSG_USER_BIND_TEL = 82;
        public const ushort MSG_USER_BIND_TEL_RESULT = 83;
        public const ushort MSG_USER_BIND_TEL_CHANGE_PSW_VERIFY = 84;
        public const ushort MSG_USER_BIND_TEL_CHANGE_PSW_VERIFY_RESULT = 85;
        public const ushort MSG_USER_BIND_TEL_CHANGE_PSW = 86;
        public const ushort MSG_USER_BIND_TEL_CHANGE_PSW_RESULT = 87;
        public const ushort MSG_USER_DELETE_BIND_TEL = 88;
        public const ushort MSG_USER_DELETE_BIND_TEL_RESULT = 89;
        public const ushort MSG_USER_CHECK_VERIFY_CODE_COUNT = 90;
        public const ushort MSG_USER_CHECK_VERIFY_CODE_COUNT_RESULT = 91;
        /// <summary>
        /// 92 closes the group and, unlike the five pairs above it, has no RESULT partner at 93.
        /// </summary>
        public const ushort MSG_UPDATE_CHECK_VERIFY_CODE_COUNT = 92;


        //登入平台
        public const ushort MSG_HALL_BASE = 100;
        /// <summary>
        /// Hall CLIENT ids run from 101 to 148 and the hall NOTIFY ids from 151 to 198. Some
        /// matching names are 50 apart (101 to 151, 102 to 152), but others are not (137 to 185,
        /// 141 to 192, 143 to 194), so a notify id cannot be computed from a client id by a fixed
        /// offset.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_QUERY_ROOM_LIST = 101;//查找房间列表
        public const ushort MSG_HALL_CLIENT_CREATE_ROOM = 102;//创建房间
        public const ushort MSG_HALL_CLIENT_ENTER_ROOM = 103;//进入房间
        public const ushort MSG_HALL_CLIENT_LEAVE_ROOM = 104;//退出房间
        public const ushort MSG_HALL_CLIENT_CONTINUE_GAME = 105;//继续游戏
        public const ushort MSG_HALL_CLIENT_ENTER_ROOM_EX = 106;//通过ID进入游戏
        /// <summary>
        /// Jumps from 106 to 111; 107 to 110 are not defined here.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_SELECT_HERO = 111;//角色选择
        public const ushort MSG_HALL_CLIENT_CHANGE_SEAT = 112;//交换座位
        public const ushort MSG_HALL_CLIENT_START_GAME = 113;//开始游戏
        public const ushort MSG_HALL_CLIENT_ROOMOWNER_KICK = 114;
        public const ushort MSG_HALL_CLIENT_ADD_AI = 115;//添加AI
        public const ushort MSG_HALL_CLIENT_SEND_TALK = 116;
        public const ushort MSG_HALL_CLIENT_MAP_HISTORY = 117;//查询战斗number
        /// <summary>
        /// Gold and cash hero purchases are 131 and 132; the NOTIFY ids with the same names are
        /// 15041 and 15042 in the extended block, not in the 151 to 198 range.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_GOLD_BUY_HERO = 131;
        public const ushort MSG_HALL_CLIENT_CASH_BUY_HERO = 132;

        /// <summary>
        /// 133 is skipped; the next client id after the 131/132 purchase pair is 134.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_CANCEL_MATCHING = 134;//取消匹配
        public const ushort MSG_HALL_CLIENT_CREATE_GUILD = 135;
        public const ushort MSG_HALL_CLIENT_HORN_CHAT = 136;//平台聊天
        public const ushort MSG_HALL_CLIENT_CHANGE_NAME = 137;
        public const ushort MSG_HALL_CLIENT_CHANGE_ICON = 138;
        public const ushort MSG_HALL_CLIENT_INVITE_FRIEND = 139;//好友邀请进入游戏
        public const ushort MSG_HALL_CLIENT_APPLY_FRIEND = 140;//添加好友
        public const ushort MSG_HALL_CLIENT_ENTER_FRIEND_ROOM = 141;
        public const ushort MSG_HALL_CLIENT_SELECT_SKILLS = 142;
        public const ushort MSG_HALL_CLIENT_TASK_LIST = 143;//查询任务列表
        public const ushort MSG_HALL_CLIENT_TASK_REWARD = 144;
        public const ushort MSG_HALL_CLIENT_TASK_LOCK = 145;
        public const ushort MSG_HALL_CLIENT_CANCEL_TASK_LOCK = 146;
		/// <summary>
		/// Talent set and select are the last hall client ids, 147 and 148. The talent
		/// notifications sit far away, at 15341 to 15344.
		/// </summary>
		public const ushort MSG_HALL_CLIENT_TALENT_SET = 147;
		public const ushort MSG_HALL_CLIENT_TALENT_SELECT = 148;

        /// <summary>
        /// First hall NOTIFY id, 151, just above the highest hall client id 148.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ROOM_LIST = 151;
        public const ushort MSG_HALL_NOTIFY_CREATE_ROOM = 152;
        public const ushort MSG_HALL_NOTIFY_PLAYER_ENTER = 153;
        public const ushort MSG_HALL_NOTIFY_ROOM_DATA = 154;
        public const ushort MSG_HALL_NOTIFY_PLAYER_LEAVE = 155;
        public const ushort MSG_HALL_NOTIFY_LEAVE_ROOM = 156;
        public const ushort MSG_HALL_NOTIFY_ROOM_OWNER_CHANGE = 157;
        public const ushort MSG_HALL_NOTIFY_PLAYER_TALK = 158;
        public const ushort MSG_HALL_NOTIFY_ROOM_PW_WRONG = 159;
        public const ushort MSG_HALL_NOTIFY_ADD_AI = 160;
        public const ushort MSG_HALL_NOTIFY_PLAYER_HERO = 161;//角色ID
        public const ushort MSG_HALL_NOTIFY_PLAYER_SEAT = 162;//角色位置
        public const ushort MSG_HALL_NOTIFY_PLAYER_READY = 163;
        public const ushort MSG_HALL_NOTIFY_PLAYER_CANCEL_READY = 164;
        public const ushort MSG_HALL_NOTIFY_START_GAME = 165;
        /// <summary>
        /// Notify ids jump from 165 to 175; 166 to 174 are not defined here.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_REQUEST_MATCHING = 175;
        public const ushort MSG_HALL_NOTIFY_CANCEL_MATCHING = 176;//队列重置
        public const ushort MSG_HALL_NOTIFY_ENTER_MATCHING_ROOM = 177;
        public const ushort MSG_HALL_NOTIFY_PLAYER_VALUES = 181;
        public const ushort MSG_HALL_NOTIFY_PLAYER_VALUES_EX = 182;
        public const ushort MSG_HALL_NOTIFY_CREATE_GUILD_RESULT = 183;
        public const ushort MSG_HALL_NOTIFY_CHANGE_NAME = 185;
        public const ushort MSG_HALL_NOTIFY_CHANGE_ICON = 186;
        public const ushort MSG_HALL_NOTIFY_DEC_CASH = 187;
        public const ushort MSG_HALL_NOTIFY_MATCHING_COUNT = 188;
        public const ushort MSG_HALL_NOTIFY_INVITE_FRIEND = 190;
        public const ushort MSG_HALL_NOTIFY_APPLY_FRIEND = 191;
        public const ushort MSG_HALL_NOTIFY_ENTER_FRIEND_ROOM = 192;
        public const ushort MSG_HALL_NOTIFY_SELECT_SKILLS = 193;
        public const ushort MSG_HALL_NOTIFY_TASK_LIST = 194;
        public const ushort MSG_HALL_NOTIFY_TASK_REWARD = 195;
        public const ushort MSG_HALL_NOTIFY_TASK_LOCK = 196;
        public const ushort MSG_HALL_NOTIFY_CANCEL_TASK_LOCK = 197;
        /// <summary>
        /// Highest hall id, 198, well below the society base of 500, so the two blocks do not
        /// overlap.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_MAP_HISTORY = 198;


        // 扩展包 10000
        public const ushort MSG_HALL_EX_BASE = 10000;
        public const ushort MSG_HALL_CLIENT_BASE = 10000; 
        /// <summary>
        /// Extended hall client ids stay below this value, with 14999 the highest. The extended
        /// hall NOTIFY ids run from 15001 to 15467, plus the single id 19998.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_BASE = 15000;
        /// <summary>
        /// 10012 and 10013 are the lowest extended hall client ids after the base.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_SELECT_WEAPON = 10012;//武器选择
        public const ushort MSG_HALL_CLIENT_RANDOM_HERO = 10013;
        public const ushort MSG_HALL_CLIENT_CASH_BUY_WEAPON = 10053;

        /// <summary>
        /// Ban and hero-swap requests run from 10101 to 10104. Their notify ids are 15461 and 15465
        /// to 15467, so query 10102 maps by name to 15465, not to a value 5000 higher.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_BAN_HERO = 10101;//角色禁用            
        public const ushort MSG_HALL_CLIENT_QUERY_CHANGE_HERO = 10102;//交换请求        
        public const ushort MSG_HALL_CLIENT_REQUEST_CHANGE_HERO = 10103;//交换都求        
        public const ushort MSG_HALL_CLIENT_REPLY_CHANGE_HERO = 10104;//交换回复

        /// <summary>
        /// Award and gift requests run from 10189 to 10199. Their notify names mostly sit at 15096
        /// to 15100 and 15263, with no shared offset.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_ACTIVELY_TAKE_AWARD = 10189;//领取主动给奖励
        public const ushort MSG_HALL_CLIENT_HOLIDAY_EXCHANGE = 10190;
        public const ushort MSG_HALL_CLIENT_GET_AWARD_LEVEL = 10191;
        public const ushort MSG_HALL_CLIENT_GET_HOLIDAY_GIFT = 10192;
        public const ushort MSG_HALL_CLIENT_GET_AWARD_MONTHS_EX = 10193;
        public const ushort MSG_HALL_CLIENT_GET_MONTHCARD_MONEY = 10194;
        public const ushort MSG_HALL_CLIENT_GET_AWARD_FIRST_PAY = 10195; 
        public const ushort MSG_HALL_CLIENT_GET_AWARD_TOTAL_PAY = 10196;
        public const ushort MSG_HALL_CLIENT_GET_AWARD_7DAY = 10197;
        public const ushort MSG_HALL_CLIENT_GET_AWARD_MONTHS = 10198;
        public const ushort MSG_HALL_CLIENT_USE_GIFT_CODE = 10199;

        /// <summary>
        /// Item requests run from 10201 to 10207, and the bag notifications at 15201 to 15205 use
        /// the same hundreds digit with 5000 added to the base.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_ITEM_GOLD_BUY = 10201;
        public const ushort MSG_HALL_CLIENT_ITEM_CASH_BUY = 10202;
        public const ushort MSG_HALL_CLIENT_ITEM_USE = 10203;
        public const ushort MSG_HALL_CLIENT_ITEM_SELL = 10204;
        public const ushort MSG_HALL_CLIENT_DO_LOTTERY = 10205;
        public const ushort MSG_HALL_CLIENT_PURCHASE_REQUEST = 10206;
        public const ushort MSG_HALL_CLIENT_PURCHASE_INFO = 10207;
        /// <summary>
        /// 10211 stands alone after the item group, separated from it by a gap of three unused ids.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_ENTER_WATCHING = 10211;

        /// <summary>
        /// Magic stone and slate requests run from 10221 to 10225. The slate notify ids sit 5004
        /// higher (10222 to 15226, 10223 to 15227, 10224 to 15228, 10225 to 15229), while compose
        /// goes from 10221 to 15223, which is 5002 higher.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_MAGIC_STONE_COMPOSE = 10221;
        public const ushort MSG_HALL_CLIENT_MAGIC_SLATE_SET = 10222;
        public const ushort MSG_HALL_CLIENT_MAGIC_SLATE_SELECT = 10223;
        public const ushort MSG_HALL_CLIENT_MAGIC_SLATE_ADD = 10224;
        public const ushort MSG_HALL_CLIENT_MAGIC_SLATE_LABEL = 10225;
        /// <summary>
        /// 10355 and the notify id MSG_HALL_NOTIFY_USED_TITLE at 15355 are exactly 5000 apart, one
        /// of the few pairs where that offset holds.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_USE_TITLE = 10355;

        /// <summary>
        /// Invite requests run from 10401 to 10403; the invite notifications are 15451 to 15454, an
        /// offset of 5050 for the first pair.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_INVITE_GET_CODE = 10401;
        public const ushort MSG_HALL_CLIENT_INVITE_SET_INVITER = 10402;
        public const ushort MSG_HALL_CLIENT_INVITE_TAKE_AWARD = 10403;

        /// <summary>
        /// Share requests are 10411 and 10412, while the only share notification is 15271, with no
        /// fixed relation.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_SHARE_TAKE_AWARD = 10411;
        public const ushort MSG_HALL_CLIENT_SHARE_ADD_FRIEND = 10412;

        /// <summary>
        /// 10501 is the extended purchase request, separate from the plain purchase request at
        /// 10206.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_PURCHASE_REQUEST_EX = 10501;

        /// <summary>
        /// 14998 and 14999 are the top of the client range, one and two below the notify base of
        /// 15000. The ping test pairs with 19998, exactly 5000 higher.
        /// </summary>
        public const ushort MSG_HALL_CLIENT_PING_TEST_INFO = 14998;                 //平台IP测试
	    public const ushort MSG_HALL_CLIENT_REPORT_INFO = 14999;


        /// <summary>
        /// Lowest extended hall notify id, 15001, one above the notify base.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_FEEDBACK = 15001;
        public const ushort MSG_HALL_NOTIFY_ACTIVITY_INFO = 15002;
        public const ushort MSG_HALL_NOTIFY_HOLIDAY_GIFTS = 15003;
        public const ushort MSG_HALL_NOTIFY_CLOSE_FLAG = 15004;
        public const ushort MSG_HALL_NOTIFY_USER_ID = 15014;
        public const ushort MSG_HALL_NOTIFY_QUEUE_ORDER = 15021;
        /// <summary>
        /// Hero, skin and weapon lists run from 15031 to 15035. The lists at 15031, 15032 and 15035
        /// and the life values at 15033 and 15034 alternate rather than forming two runs.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_HEROS = 15031;

        public const ushort MSG_HALL_NOTIFY_SKINS = 15032;
        public const ushort MSG_HALL_NOTIFY_HEROS_LIFE = 15033;
        public const ushort MSG_HALL_NOTIFY_SKINS_LIFE = 15034;
        public const ushort MSG_HALL_NOTIFY_WEAPONS = 15035;

        /// <summary>
        /// 15041 and 15042 carry the same names as the hall client ids 131 and 132.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_GOLD_BUY_HERO = 15041;
	    public const ushort MSG_HALL_NOTIFY_CASH_BUY_HERO = 15042;
        /// <summary>
        /// Gold add and dec, 15051 and 15052, are followed by hero and weapon adds at 15053 and
        /// 15054.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ADD_GOLD = 15051;
        public const ushort MSG_HALL_NOTIFY_DEC_GOLD = 15052;
        public const ushort MSG_HALL_NOTIFY_ADD_HERO = 15053;
        public const ushort MSG_HALL_NOTIFY_ADD_WEAPON = 15054;
        public const ushort MSG_HALL_NOTIFY_ROOM_NEED_PASSWORD = 15061;

        /// <summary>
        /// Award and gift state notifications run from 15096 to 15100, continuing straight into the
        /// 15101 block below.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_AWARD_LEVEL_FLAG = 15096;
        public const ushort MSG_HALL_NOTIFY_HOLIDAY_GIFT_DATE = 15097;
        public const ushort MSG_HALL_NOTIFY_AWARD_MONTHS_VALUE = 15098;
        public const ushort MSG_HALL_NOTIFY_USE_GIFT_CODE = 15099;
        public const ushort MSG_HALL_NOTIFY_PAY_AWARD_VALUE = 15100;

        /// <summary>
        /// Double gold and double exp each have a TIME and a COUNT id, interleaved from 15101 to
        /// 15104: gold time, gold count, exp time, exp count.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_DOUBLE_GOLD_TIME = 15101;
        public const ushort MSG_HALL_NOTIFY_DOUBLE_GOLD_COUNT = 15102;
        public const ushort MSG_HALL_NOTIFY_DOUBLE_EXP_TIME = 15103;
        public const ushort MSG_HALL_NOTIFY_DOUBLE_EXP_COUNT = 15104;

        /// <summary>
        /// Purchase notifications 15105 to 15107 relate by name to the client requests 10206 and
        /// 10207, not by a fixed offset.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_PURCHASE_REQUEST = 15105;
        public const ushort MSG_HALL_NOTIFY_PURCHASE_REQUEST_INFO = 15106;
        public const ushort MSG_HALL_NOTIFY_PURCHASE_INFO = 15107;
        public const ushort MSG_HALL_NOTIFY_AWARD_FIRSTWIN_MINUTE = 15108;
        public const ushort MSG_HALL_NOTIFY_MONTH_CARD_VALUE = 15109;
        public const ushort MSG_HALL_NOTIFY_VIP_LEVEL = 15110;
        public const ushort MSG_HALL_NOTIFY_PUNISH_INFO = 15111;

        /// <summary>
        /// 15112 stands alone after the 15105 to 15111 run.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_LEVEL_AND_EXP = 15112;

        /// <summary>
        /// 15191 to 15193 sit just under the bag-item run that starts at 15201.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_RANDOM_HERO_FEE = 15191;
        public const ushort MSG_HALL_NOTIFY_READY_TIME = 15192;
        public const ushort MSG_HALL_NOTIFY_ROOM_HEROS = 15193;

        /// <summary>
        /// Bag item notifications run from 15201 to 15205, matching the 10201 to 10204 item
        /// requests by hundreds digit.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_BAGITEMS = 15201;
        public const ushort MSG_HALL_NOTIFY_ITEM_ADD = 15202;
        public const ushort MSG_HALL_NOTIFY_ITEM_DEC = 15203;
        public const ushort MSG_HALL_NOTIFY_ITEM_UPDATE = 15204;
        public const ushort MSG_HALL_NOTIFY_ITEM_ADD_MULTI = 15205;

        /// <summary>
        /// Magic stone notifications run from 15221 to 15224 and slate notifications from 15226 to
        /// 15229; 15225 is not defined.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_MAGIC_STONE_BAG = 15221;
        public const ushort MSG_HALL_NOTIFY_MAGIC_SlATES = 15222;
        public const ushort MSG_HALL_NOTIFY_MAGIC_STONE_COMPOSE = 15223;
        public const ushort MSG_HALL_NOTIFY_MAGIC_STONE_ADD = 15224;

        public const ushort MSG_HALL_NOTIFY_MAGIC_SLATE_SET = 15226;
        public const ushort MSG_HALL_NOTIFY_MAGIC_SLATE_SELECTED = 15227;
        public const ushort MSG_HALL_NOTIFY_MAGIC_SLATE_ADD = 15228;
        public const ushort MSG_HALL_NOTIFY_MAGIC_SLATE_LABEL = 15229;
        /// <summary>
        /// Once-item flags are a plural list id at 15241 and a single-flag id at 15242.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ONCE_ITEM_FLAGS = 15241;
        public const ushort MSG_HALL_NOTIFY_ONCE_ITEM_FLAG = 15242;

        /// <summary>
        /// Holiday exchange list and count are 15251 and 15252; the request that triggers an
        /// exchange is 10190.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_HOLIDAY_EXCHANGES = 15251;
        public const ushort MSG_HALL_NOTIFY_HOLIDAY_EXCHANGE_NUM = 15252;

        /// <summary>
        /// Actively-award notifications 15261 to 15263 pair by name with the client request 10189.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ACTIVELY_FLAG = 15261;
        public const ushort MSG_HALL_NOTIFY_ACTIVELY_INFO = 15262;
        public const ushort MSG_HALL_NOTIFY_ACTIVELY_TAKE_AWARD = 15263;

        public const ushort MSG_HALL_NOTIFY_SHARE_INFO = 15271;

        /// <summary>
        /// Lottery notifications run from 15301 to 15303; the draw request is 10205.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_LOTTERY_AWARD = 15301;
        public const ushort MSG_HALL_NOTIFY_LOTTERY_AWARDS = 15302;
        public const ushort MSG_HALL_NOTIFY_LOTTERY_COUNT = 15303;

        /// <summary>
        /// Talent notifications run from 15341 to 15344; the client ids for setting and selecting
        /// talents are in the low hall block at 147 and 148.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_TALENTS = 15341;
        public const ushort MSG_HALL_NOTIFY_TALENT_UPDATE = 15342;
        public const ushort MSG_HALL_NOTIFY_TALENT_SELECTED = 15343;
        public const ushort MSG_HALL_NOTIFY_TALENT_PAGE_COUNT = 15344;

        /// <summary>
        /// Achievement and title notifications run from 15351 to 15355, and the last one pairs with
        /// the client id 10355.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ACHIEVEMENTS = 15351;
        public const ushort MSG_HALL_NOTIFY_GET_ACHIEVEMENT = 15352;
        public const ushort MSG_HALL_NOTIFY_ACHIEVEMENT_VALUE = 15353;
        public const ushort MSG_HALL_NOTIFY_GET_TITLE = 15354;
        public const ushort MSG_HALL_NOTIFY_USED_TITLE = 15355;

        /// <summary>
        /// 15401 stands alone between the achievement ids and the invite ids.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_LEAGUE_INFOS = 15401;
        public const ushort MSG_HALL_NOTIFY_INVITE_INFO = 15451;
        public const ushort MSG_HALL_NOTIFY_SET_INVITER_RESULT = 15452;
        public const ushort MSG_HALL_NOTIFY_TAKE_INVITE_AWARD = 15453;
        public const ushort MSG_HALL_NOTIFY_INVITE_MONEY = 15454;

        /// <summary>
        /// Competition notifications run from 15460 to 15467, with 15464 not defined.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_ENTER_COMPETITION = 15460;
        public const ushort MSG_HALL_NOTIFY_BAN_HERO_INFO = 15461;//禁选角色信息
        public const ushort MSG_HALL_NOTIFY_SELECT_ORDER = 15462;
        public const ushort MSG_HALL_NOTIFY_COMPETITION_READY = 15463;

        public const ushort MSG_HALL_NOTIFY_QUERY_CHANGE_HERO = 15465;
        public const ushort MSG_HALL_NOTIFY_REQUEST_CHANGE_HERO = 15466;
        public const ushort MSG_HALL_NOTIFY_REPLY_CHANGE_HERO = 15467;

        /// <summary>
        /// Highest extended hall id, 19998, the only one above 15467, and 5000 above the client
        /// ping test at 14998.
        /// </summary>
        public const ushort MSG_HALL_NOTIFY_PING_TEST_IP = 19998;

        //社交// 500
        public const ushort MSG_SOCIETY_BASE = 500;
        /// <summary>
        /// Society client ids run from 501 to 543 and society notify ids from 555 to 617, all under
        /// the game base of 1000.
        /// </summary>
        public const ushort MSG_SOCIETY_MAKE_FRIEND = 501;			 //好友申请
        public const ushort MSG_SOCIETY_ACCEPT_FRIEND = 502;		 //同意好友申请
        public const ushort MSG_SOCIETY_REFUSE_FRIEND = 503;		 //拒绝好友申请
        public const ushort MSG_SOCIETY_DELETE_FRIEND = 504;		 //删除好友
        public const ushort MSG_SOCIETY_FRIENDS_LIST = 505;			//好友
        public const ushort MSG_SOCIETY_LEISURE_FRIENDS = 506;		    //空闲好友
        public const ushort MSG_SOCIETY_UNFAMILIAR_LIST = 507;			//陌生人

        public const ushort MSG_SOCIETY_INVITE_TEAM = 508;			 //邀请组队
        public const ushort MSG_SOCIETY_ACCEPT_TEAM = 509;			 //接受组队
        public const ushort MSG_SOCIETY_REFUSE_TEAM = 510;			 //拒绝组队
        public const ushort MSG_SOCIETY_LEAVE_TEAM = 511;			 //离开组队
        public const ushort MSG_SOCIETY_CREATE_TEAM = 512;			 //创建组队
        public const ushort MSG_SOCIETY_KICK_TEAM_MEMBER = 513;		 //踢出组队队员
        public const ushort MSG_SOCIETY_REQUEST_MATCHING = 514;	     //请求匹配队员

        /// <summary>
        /// Chat and mail requests run from 515 onward.
        /// </summary>
        public const ushort MSG_SOCIETY_CHAT = 515;					 //私聊
        public const ushort MSG_SOCIETY_MAIL_LIST = 516;			 //邮件列表
        public const ushort MSG_SOCIETY_RECEIVE_MAIL = 517;			 //接收邮件
        public const ushort MSG_SOCIETY_GET_MAIL_REWARD = 519;		 //领取邮件奖励
        public const ushort MSG_SOCIETY_DELETE_MAIL = 519;			 //删除邮件
        public const ushort MSG_SOCIETY_TOP_RANK = 520;		 //排行后10名
        // 公会521
        public const ushort MSG_SOCIETY_GUILD_LIST = 522;			 //公会列表
        public const ushort MSG_SOCIETY_APPLY_GUILD = 523;			 //申请公会
        public const ushort MSG_SOCIETY_REPLY_APPLY_GUILD = 524;		//拒绝/同意成员申请
        public const ushort MSG_SOCIETY_INVITE_GUILD = 525;			 //搜索/邀请玩家公会
        public const ushort MSG_SOCIETY_REPLY_INVITE_GUILD = 526;		//拒绝/同意公会请求
        public const ushort MSG_SOCIETY_GUILD_INFO = 527;			 //公会信息
        public const ushort MSG_SOCIETY_GUILD_MEMBERS = 528;			 //公会成员列表
        public const ushort MSG_SOCIETY_GUILD_APPLY_LIST = 529;		 //公会请求列表
        public const ushort MSG_SOCIETY_LEAVE_GUILD = 530;			 //退出//踢出公会
        public const ushort MSG_SOCIETY_EDIT_GUILD_NOTE = 531;		 //修改公会广播
        public const ushort MSG_SOCIETY_GUILD_EMPLOY = 532;			 //公会任命 会长/会员
        public const ushort MSG_SOCIETY_LEARN_GUILD_SKILL = 533;		 //学习公会技能
        public const ushort MSG_SOCIETY_GUILD_CHAT = 534;			 //公会私聊
        public const ushort MSG_SOCIETY_SEARCH_GUILD = 535;			 //查找工会
        public const ushort MSG_SOCIETY_DISMISS_GUILD = 536;			 //解散公会
        public const ushort MSG_SOCIETY_PLAYER_GUILD_INFO = 537;			 //玩家公会信息

        /// <summary>
        /// 538 to 543 use the MSG_SOCIAL_ prefix rather than MSG_SOCIETY_ but stay in the same
        /// numeric block as the society client ids.
        /// </summary>
        public const ushort MSG_SOCIAL_CLIENT_GUILD_DETAIL = 538;  //公会物品清单
        public const ushort MSG_SOCIAL_CLIENT_GUILD_LOCK = 539;  //锁定奖品
        public const ushort MSG_SOCIAL_CLIENT_GUILD_UNLOCK = 540;  //立即开启
        public const ushort MSG_SOCIAL_CLIENT_GUILD_ITEM_LIST = 541;  //兑换物品
        public const ushort MSG_SOCIAL_CLIENT_GUILD_ITEM_EXC = 542;  //兑换物品
        public const ushort MSG_SOCIAL_CLIENT_GUILD_ITEM_ACT = 543;	 //激活奖品

        ///--通知消息
        public const ushort MSG_SOCIETY_NOTIFY_MAKE_FRIEND = 558;			 //邀请人
        public const ushort MSG_SOCIETY_NOTIFY_ACCEPT_FRIEND = 559;		 //同意加好友
        public const ushort MSG_SOCIETY_NOTIFY_REFUSE_FRIEND = 560;		 //拒绝好友
        public const ushort MSG_SOCIETY_NOTIFY_DELETE_FRIEND = 561;		 //删除好友
        public const ushort MSG_SOCIETY_NOTIFY_MAKE_FRIEND_FAIL = 562;		 //添加好友失败（不能添加自己）

        /// <summary>
        /// The friend, leisure and unfamiliar list notifications, 555 to 557, sit 50 above their
        /// client requests 505 to 507.
        /// </summary>
        public const ushort MSG_SOCIETY_NOTIFY_FRIENDS_LIST = 555;			//好友
        public const ushort MSG_SOCIETY_NOTIFY_LEISURE_FRIENDS = 556;		    //空闲好友
        public const ushort MSG_SOCIETY_NOTIFY_UNFAMILIAR_LIST = 557;			//陌生人

        /// <summary>
        /// Team notifications use 563 to 565 and 568; 566 and 567 are not defined.
        /// </summary>
        public const ushort MSG_SOCIETY_NOTIFY_INVITE_TEAM = 563;			 //邀请组队
        public const ushort MSG_SOCIETY_NOTIFY_TEAM_INFO = 564;			 //接受组队
        public const ushort MSG_SOCIETY_NOTIFY_REFUSE_TEAM = 565;			 //拒绝组队
        public const ushort MSG_SOCIETY_NOTIFY_DISMISS_TEAM = 568;			 //离开组队

        public const ushort MSG_SOCIETY_NOTIFY_CHAT = 571;					 //私聊

        public const ushort MSG_SOCIETY_NOTIFY_FRIEND_STATE = 572;				 //好友状态
        /// <summary>
        /// 573 uses the MSG_SOCIAL_ prefix but falls inside the society notify range.
        /// </summary>
        public const ushort MSG_SOCIAL_NOTIFY_TEAM_APPLY_NOTIFY = 573;				 //队伍邀请/申请通知

        /// <summary>
        /// Mail notifications are declared in the order 574, 577, 576, 575, so their numeric order
        /// is the reverse of the last three declarations.
        /// </summary>
        public const ushort MSG_SOCIETY_NOTIFY_MAIL_LIST = 574;			 //邮件列表
        public const ushort MSG_SOCIETY_NOTIFY_GET_MAIL_REWARD = 577;		 //领取邮件奖励
        public const ushort MSG_SOCIETY_NOTIFY_NEW_MAIL = 576;					 //新邮件
        public const ushort MSG_SOCIETY_NOTIFY_RECEIVE_MAIL = 575;			 //接收邮件
        public const ushort MSG_SOCIETY_NOTIFY_TOP_RANK = 579;			 //排行后10名
        /// <summary>
        /// 581 stands alone; 578 and 580 are not defined.
        /// </summary>
        public const ushort MSG_SOCIETY_NOTIFY_FRIEND_FACE = 581;          //修改好友头像

        //公会
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_LIST = 583;			 //公会列表
        public const ushort MSG_SOCIETY_NOTIFY_APPLY_GUILD = 584;			 //申请公会
        public const ushort MSG_SOCIETY_NOTIFY_REPLY_APPLY_GUILD = 585;		//拒绝/同意成员申请
        public const ushort MSG_SOCIETY_NOTIFY_JOIN_GUILD = 586;			 //玩家加入公会
        public const ushort MSG_SOCIETY_NOTIFY_INVITE_GUILD = 587;			 //搜索/邀请玩家公会
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_INFO = 588;			 //公会信息
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_MEMBERS = 589;			 //公会成员列表
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_APPLY_LIST = 590;		 //公会请求列表
        public const ushort MSG_SOCIETY_NOTIFY_KICK_FROM_GUILD = 591;			 //玩家被踢出公会
        public const ushort MSG_SOCIETY_NOTIFY_LEAVE_GUILD = 592;			 //玩家退出公会
        public const ushort MSG_SOCIETY_NOTIFY_KICK_GUILD_MEMBER_RESULT = 593; //踢出公会成员
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_NOTE = 594;		 //修改公会广播
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_EMPLOY = 595;			 //公会任命 会长/会员
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_EMPLOY_RESULT = 596;			 //公会任命 会长/会员
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_CONTRIBUTION = 597;			 //公会成员贡献度
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_SKILL = 598;		 //公会等级修改  学习公会技能
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_EXP = 599;		 //公会经验
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_LEVEL = 600;		 //公会等级
        public const ushort MSG_SOCIETY_NOTIFY_GUILD_CHAT = 601;			 //公会私聊
        public const ushort MSG_SOCIETY_NOTIFY_SEARCH_GUILD = 602;			 //搜索/邀请玩家公会
        public const ushort MSG_SOCIETY_NOTIFY_DISMISS_GUILD = 603;			 //解散公会
        public const ushort MSG_SOCIETY_NOTIFY_FRIEND_NAME = 604;              //修改名称
        public const ushort MSG_SOCIETY_NOTIFY_PLAYER_GUILD_INFO = 606;			 //玩家公会信息

        /// <summary>
        /// Guild item notifications run from 608 to 617, with 613 not defined; they pair by name
        /// with the client ids 538 to 543.
        /// </summary>
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_GUILD_DETAIL = 608;  //公会物品清单
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_UNLOCK_REMAIN = 609;  //剩余开启时间
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_LOCK = 610;  //锁定奖品
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_UNLOCK = 611;  //开启公会物品
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_UNLOCK_TIME = 612;  //可开启公会物品倒计时
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_ITEM_LIST = 614;  //兑换物品
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_ITEM_EXC = 615;  //兑换物品
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_ITEM_ACT = 616;  //激活奖品
        public const ushort MSG_SOCIAL_NOTIFY_GUILD_ITEM_DUTY = 617;  //兑换职位

        //社交扩展// 20000
        public const ushort MSG_SOCIAL_EX_BASE = 20000;

        public const ushort MSG_SOCIAL_CLIENT_BASE = 20000;
        public const ushort MSG_SOCIAL_CLIENT_PLAYER_TALKING = 20201;      //玩家说话记录

        public const ushort MSG_SOCIAL_NOTIFY_BASE = 25000;
        /// <summary>
        /// 25201 is exactly 5000 above the client id 20201.
        /// </summary>
        public const ushort MSG_SOCIAL_NOTIFY_PLAYER_TALKING = 25201;      //玩家说话记录通知
        public const ushort MSG_SOCIAL_NOTIFY_DELETE_MAIL = 25301;      //删除邮件通知

        /// <summary>
        /// 25401 stands alone in the 25000 notify block.
        /// </summary>
        public const ushort MSG_SOCIAL_NOTIFY_PUNISH_CANNOT_JOIN_TEAM = 25401;      //游戏惩罚中无法进入多人房间

        //游戏存储// 1000
        public const ushort MSG_GAME_BASE = 1000;
        public const ushort MSG_GAME_ACTOR_DATA = 1001;				 //收到角色属性

        public const ushort MSG_GAME_ACTOR_LOGON = 1002;				 //账户登入游戏服务器列表
        /// <summary>
        /// Chat requests and their server counterparts are adjacent, with the server id one higher:
        /// 1011 to 1012, and 1014 to 1015 for the shortcut pair.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_CHAT = 1011;				 //说话
        public const ushort MSG_GAME_SERVER_CHAT = 1012;				 //收到说话
        public const ushort MSG_GAME_CLIENT_VIEW_CHAT = 1013;			 //说话显示到
        public const ushort MSG_GAME_CLIENT_SHORTCAT_CHAT = 1014;		 //说话快捷键
        public const ushort MSG_GAME_SERVER_SHORTCAT_CHAT = 1015;		 //说话快捷键

        /// <summary>
        /// 1021 and 1022 are both CLIENT ids; neither has a server counterpart one higher.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_MAP_MOVED = 1021;		     //人物移动
        public const ushort MSG_GAME_CLIENT_NOTIFY_EVENT = 1022;		     //拾取事件


        /// <summary>
        /// 1031 and its server reply 1032 follow the same plus-one pairing as chat.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_SYNC_TIME = 1031;			 //获取游戏时间
        public const ushort MSG_GAME_SERVER_SYNC_TIME = 1032;			 //返回游戏时间


        public const ushort MSG_GAME_COPY_START_GAME = 1041;			 //加载完成,通知开始游戏

        /// <summary>
        /// Loading progress follows the same pairing: client 1051, server 1052.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_PROGRESS = 1051;            //模型，特效加载进度
        public const ushort MSG_GAME_SERVER_PROGRESS = 1052;            //服务器广播模型、特效加载进度

        /// <summary>
        /// 1062 and 1063 are adjacent, but the pause notifications the copy block sends are at 1491
        /// to 1495.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_CHANGE_PAUSE = 1062;      //申请暂停
        public const ushort MSG_GAME_SERVER_IS_JUDGE = 1063;      //（竞赛暂停）说明当前未暂停者

		//物件广播
		public const ushort MSG_GAME_OBJ_BASE = 1100;
        public const ushort MSG_GAME_SERVER_OBJ_SHOW = 1101;
        public const ushort MSG_GAME_SERVER_ACTOR_SHOW = 1102;
        public const ushort MSG_GAME_SERVER_MAGIC_SHOW = 1103;
        public const ushort MSG_GAME_SERVER_VIEWER_SHOW = 1104;
        public const ushort MSG_GAME_SERVER_OBJ_EFFECT = 1110;
        public const ushort MSG_GAME_SERVER_OBJ_HIDE = 1111;
        public const ushort MSG_GAME_SERVER_MAGIC_BOUNCE = 1112;
        public const ushort MSG_GAME_SERVER_VIEWER_HIDE = 1113;
        public const ushort MSG_GAME_SERVER_HIT_EFFECT = 1114;
        public const ushort MSG_GAME_SERVER_OBJ_CHANGE_EFFECT = 1115;

        /// <summary>
        /// Position and targeting ids run from 1120 to 1128.
        /// </summary>
        public const ushort MSG_GAME_SERVER_OBJ_CHANGE_POS = 1120;
        public const ushort MSG_GAME_SERVER_OBJ_BACK_HOME = 1121;
        public const ushort MSG_GAME_SERVER_OBJ_POS = 1122;
        public const ushort MSG_GAME_SERVER_OBJ_MOVE_NEW = 1123;
        public const ushort MSG_GAME_SERVER_OBJ_MOVE = 1124;
        public const ushort MSG_GAME_SERVER_OBJ_CATCH_TARGET = 1125;
        public const ushort MSG_GAME_SERVER_OBJ_CHASE_TARGET = 1126;
        public const ushort MSG_GAME_SERVER_OBJ_CANCEL_TARGET = 1127;// 丢弃目标
        public const ushort MSG_GAME_SERVER_OBJ_CANCEL_ACTION = 1128;

        /// <summary>
        /// Combat and stat ids run from 1131 to 1147; 1135 and 1138 to 1140 are not defined.
        /// </summary>
        public const ushort MSG_GAME_SERVER_OBJ_TARGET = 1131;
        public const ushort MSG_GAME_SERVER_OBJ_ATTACK = 1132;
        public const ushort MSG_GAME_SERVER_OBJ_DAMAGED = 1133;
        public const ushort MSG_GAME_SERVER_OBJ_DEAD = 1134;
        public const ushort MSG_GAME_SERVER_OBJ_DO_SKILL = 1136;
        public const ushort MSG_GAME_SERVER_OBJ_CHANGE_TARGET = 1137;
        public const ushort MSG_GAME_SERVER_OBJ_HEAL = 1141;
        public const ushort MSG_GAME_SERVER_OBJ_SPEED = 1142;
        public const ushort MSG_GAME_SERVER_OBJ_HEALTH = 1143;
        public const ushort MSG_GAME_SERVER_OBJ_ATT_SPEED = 1144;
        public const ushort MSG_GAME_SERVER_OBJ_LEVEL_UP = 1145;
        public const ushort MSG_GAME_SERVER_OBJ_MAX_HEALTH = 1146;
        public const ushort MSG_GAME_SERVER_OBJ_ATT_RANGE = 1147;

        /// <summary>
        /// Skill-state ids run from 1151 to 1162.
        /// </summary>
        public const ushort MSG_GAME_SERVER_OBJ_ACTIVE_SKILL = 1151;
        public const ushort MSG_GAME_SERVER_OBJ_DEACTIVE_SKILL = 1152;
        public const ushort MSG_GAME_SERVER_OBJ_READY_SKILL = 1153;
        public const ushort MSG_GAME_SERVER_OBJ_CANCEL_READY_SKILL = 1154;
        public const ushort MSG_GAME_SERVER_OBJ_SKILL_EFFECT = 1155;
        public const ushort MSG_GAME_SERVER_OBJ_REMOVE_EFFECT = 1156;
        public const ushort MSG_GAME_SERVER_OBJ_EFFECTS = 1157;
        public const ushort MSG_GAME_SERVER_OBJ_KEEPING_SKILL = 1158;
        public const ushort MSG_GAME_SERVER_OBJ_CHANNEL_SKILL = 1159;
        public const ushort MSG_GAME_SERVER_OBJ_CANCEL_CHANNEL_SKILL = 1160;
        public const ushort MSG_GAME_SERVER_DO_SKILL_FAILED = 1161;//技能释放返回
        public const ushort MSG_GAME_SERVER_ATTACK_FAILED = 1162;//物理攻击返回

        /// <summary>
        /// Movement-effect and input-lock ids run from 1171 to 1180; 1177 is not defined.
        /// </summary>
        public const ushort MSG_GAME_SERVER_OBJ_HIT_FLY = 1171;
        public const ushort MSG_GAME_SERVER_OBJ_BEAT_BACK = 1172;
        public const ushort MSG_GAME_SERVER_OBJ_SHIELD_VALUE = 1173;
        public const ushort MSG_GAME_SERVER_OBJ_REMOVE_SHIELD = 1174;
        public const ushort MSG_GAME_SERVER_OBJ_TRANSFOM = 1175;
        public const ushort MSG_GAME_SERVER_OBJ_CANCEL_TRANSFOM = 1176;
        public const ushort MSG_GAME_SERVER_OBJ_CAN_DO_SKILL = 1178;//客户端输入解除锁定
        public const ushort MSG_GAME_SERVER_OBJ_CANT_DO_SKILL = 1179;//客户端输入锁定
        public const ushort MSG_GAME_SERVER_OBJ_MOVE_ATTACK = 1180;

        //请求----客户端请求
        public const ushort MSG_GAME_CLIENT_BASE = 1200;
        /// <summary>
        /// 1202 moves and 1124 broadcasts a move in the object block; the two are unrelated
        /// numerically.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_MOVE = 1202;
        public const ushort MSG_GAME_CLIENT_CHASE_TARGET = 1203;
        public const ushort MSG_GAME_CLIENT_CANCEL_ACTION = 1205;

        public const ushort MSG_GAME_CLIENT_ATTACK_NEW = 1208;
        public const ushort MSG_GAME_CLIENT_DO_SKILL = 1212;
        public const ushort MSG_GAME_CLIENT_LEARN_SKILL = 1221;

        public const ushort MSG_GAME_CLIENT_BUY_ITEM = 1231;
        public const ushort MSG_GAME_CLIENT_SELL_ITEM = 1232;
        public const ushort MSG_GAME_CLIENT_USE_ITEM = 1233;

        public const ushort MSG_GAME_CLIENT_ACTOR_ABILITY = 1251;

        /// <summary>
        /// The three client surrender ids are exactly 140 below their copy-block counterparts: 1291
        /// to 1431, 1292 to 1432, 1293 to 1433.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_SURRENDER_START = 1291;  //服务器广播分钟数、其他客户端收到之后投票面板显示(除发起人)
        public const ushort MSG_GAME_CLIENT_SURRENDER_YES = 1292;  //投赞成票
        public const ushort MSG_GAME_CLIENT_SURRENDER_NO = 1293;   //投反对票

        /// <summary>
        /// 1298 and 1299 are the last client request ids, just under the 1300 server block.
        /// </summary>
        public const ushort MSG_GAME_CLIENT_PING = 1298;          //游戏内网络IP的test
        public const ushort MSG_GAME_CLIENT_MAP_HINT = 1299;   //暂停后，发起恢复，再收到这个

        /// <summary>
        /// Server notify ids run from 1300 to 1371 with large gaps.
        /// </summary>
        public const ushort MSG_GAME_SERVER_NOTIFY = 1300;
        public const ushort MSG_GAME_SERVER_ADD_ITEM = 1302;				 //增加物件
        public const ushort MSG_GAME_SERVER_TAKE_ITEM = 1305;				 //取走物件

        public const ushort MSG_GAME_SERVER_HIT_GOLD = 1306;				 //战斗金钱
        public const ushort MSG_GAME_SERVER_ACTOR_GOLD = 1312;				 //角色金钱变化
        public const ushort MSG_GAME_SERVER_ACTOR_EXP = 1313;				 //角色信息
        public const ushort MSG_GAME_SERVER_ACTOR_LEVEL_UP = 1314;				 //升级消息  1315弃用
        public const ushort MSG_GAME_SERVER_ACTOR_MP = 1316;				 //角色魔法

        public const ushort MSG_GAME_SERVER_ACTOR_REVIVAL = 1321;			 //角色信息
        public const ushort MSG_GAME_SERVER_ACTOR_REVIVAL_TIME = 1322;			 //角色信息
        public const ushort MSG_GAME_SERVER_ACTOR_DEADED = 1323;			 //角色信息

        /// <summary>
        /// Skill ids run from 1341 to 1345, the last without a trailing comment.
        /// </summary>
        public const ushort MSG_GAME_SERVER_ACTOR_SKILLS = 1341;			//角色技能
        public const ushort MSG_GAME_SERVER_SKILL_CD_TIME = 1342;			//技能时间
        public const ushort MSG_GAME_SERVER_SKILL_LEVELUP = 1343;			//技能升级
        public const ushort MSG_GAME_SERVER_MAGIC_EFFECT = 1344;			//魔法效果
        public const ushort MSG_GAME_SERVER_ACTOR_SELECT_SKILLS = 1345;			

        public const ushort MSG_GAME_SERVER_ACTOR_ABILITY = 1351;			//角色能力

        public const ushort MSG_GAME_SERVER_ACTOR_BAG = 1361;			//背包物件数量堆栈数量
        public const ushort MSG_GAME_SERVER_ACTOR_BUY_FLAG = 1362;			//购买状态

        public const ushort MSG_GAME_SERVER_SKILL_CHANGE = 1371;           //技能终了后的变化值  buff

        //副本
        public const ushort MSG_GAME_COPY_NOTIFY = 1400;
        public const ushort MSG_GAME_COPY_CAMP_SCORE = 1401;				 //阵营竞分
        public const ushort MSG_GAME_COPY_WIN_CAMP = 1402;				     //胜利阵营
        public const ushort MSG_GAME_COPY_END_VALUES = 1403;				 //结算值
        public const ushort MSG_GAME_COPY_NOTIFY_MESSAGE = 1404;				 //系统消息
        public const ushort MSG_GAME_COPY_CAMP_ACE = 1405;               //阵营王牌角色        

        public const ushort MSG_GAME_COPY_FIGHT_INFO = 1411;				 //战力数据
        public const ushort MSG_GAME_COPY_ACTOR_EQUIPMENTS = 1413;				 //角色装备
        public const ushort MSG_GAME_COPY_ACTOR_KILLER_LINK = 1414;				 //角色连杀
        public const ushort MSG_GAME_COPY_ACTOR_ID = 1415;				 //角色ID
        public const ushort MSG_GAME_COPY_ACTOR_SCORE = 1416;				 //角色积分
        public const ushort MSG_GAME_COPY_ACTOR_REVIVAL_TIME = 1417;				 //重生时间
        public const ushort MSG_GAME_COPY_ACTOR_LEAVE = 1421;			 //角色离开
        public const ushort MSG_GAME_COPY_ACTOR_RELOGON = 1422;			 //角色重连
        public const ushort MSG_GAME_COPY_SURRENDER_START = 1431;     //投降
        public const ushort MSG_GAME_COPY_SURRENDER_YES = 1432;       //投降确定
        public const ushort MSG_GAME_COPY_SURRENDER_NO = 1433;        //投降拒绝
        public const ushort MSG_GAME_COPY_SURRENDER_RESULT = 1434;     //是否投降成功

        public const ushort MSG_GAME_COPY_MAP_HINT = 1441;
        public const ushort MSG_GAME_COPY_TIME_CORRECT = 1442;                  //竞赛时间校正消息


        public const ushort MSG_GAME_COPY_HOOK_WARNING = 1451;

        /// <summary>
        /// The pause ids 1491 to 1495 follow the client pause request at 1062 and the judge id at
        /// 1063.
        /// </summary>
        public const ushort MSG_GAME_COPY_PAUSE = 1491;         //（除发起人外客户端收到）弹出面板
        public const ushort MSG_GAME_COPY_CANCEL_PAUSE = 1492;         //解除暂停成功

        public const ushort MSG_GAME_COPY_PREPARE_PAUSE = 1493;         //准备暂停：仅发起人收到（发起倒计时）
        public const ushort MSG_GAME_COPY_PREPARE_CANCEL_PAUSE = 1494;         //准备解除暂停：仅发起人收到（发起倒计时）
        public const ushort MSG_GAME_COPY_IS_COMPETITION = 1495;                //是否竞赛

        /// <summary>
        /// The league base 2030 equals the first league id, so it is itself a live message value.
        /// MSG_LEAGUE_END at 2100 is the upper bound of the block, and all league ids shown, 2030
        /// to 2039, lie between the two.
        /// </summary>
        public const ushort MSG_LEAGUE_BASE = 2030;
        public const ushort MSG_LEAGUE_END = 2100;
        public const ushort MSG_LEAGUE_NOTIFY_LEAGUE_TIME = 2030; //竞赛时间
        public const ushort MSG_LEAGUE_NOTIFY_CLOSE = 2031;		//竞赛结束
        public const ushort MSG_LEAGUE_MATCH_EXPAND_QUEST = 2032;	//匹配扩大时间请求
        public const ushort MSG_LEAGUE_MATCH_EXPAND_RES = 2033;		//匹配扩大时间回复
        public const ushort MSG_LEAGUE_NOTIFY_VERIFY_RET = 2034;  //竞赛资格验证结果回复
        public const ushort MSG_LEAGUE_NOTIFY_LEVEL_DOWN = 2035;  //竞赛玩家级别降低
        public const ushort MSG_LEAGUE_NOTIFY_LEVELUP_START = 2036;  //竞赛玩家级别提升开始
        public const ushort MSG_LEAGUE_NOTIFY_LEVELUP_SUCC = 2037;  //竞赛玩家级别提升成功
        public const ushort MSG_LEAGUE_NOTIFY_LEVELUP_FAIL = 2038;  //竞赛玩家级别提升失败
        public const ushort MSG_LEAGUE_NOTIFY_LEVEL_LIMIT = 2039;  //竞赛玩家级别达到上限



        //观战 40000
        public const ushort MSG_VIEW_BASE = 40000;
        public const ushort MSG_SERVER_VIEW_END = 40002;				 //战斗结束
        public const ushort MSG_VIEW_BEGIN_DELAY = 40003;				 //观战服务器延时开始播放
        public const ushort MSG_VIEW_INC_TIME = 40004;
        public const ushort MSG_VIEW_COLLECT = 40005;

        public const ushort MSG_SERVER_VIEW_SHOW_SEG = 40006;
        public const ushort MSG_SERVER_VIEW_ACT_SEG = 40007;
        public const ushort MSG_VIEW_PLAYER_ENTER = 40008;
        public const ushort MSG_VIEW_PLAYER_LEAVE = 40009;

        /// <summary>
        /// The UDP status ids, 65001 and 65002, are the highest values here and remain below the
        /// ushort maximum of 65535.
        /// </summary>
        public const ushort MSG_UDP_BASE = 65000;
        public const ushort MSG_CLIENT_GET_STATUS = 65001;		 //状态查询
        public const ushort MSG_SERVER_PUT_STATUS = 65002;		 //状态回应
        /// <summary>
        /// Declared after the 65000 block though numerically lower, so the debug block 60000 to
        /// 60001 sits between the viewing and UDP ranges.
        /// </summary>
        public const ushort MSG_DEBUG_BASE = 60000;

        public const ushort MSG_DEBUG_BEGIN_TEST_OBJ_AI = 60001;		 //开始测试AI
    }
}
