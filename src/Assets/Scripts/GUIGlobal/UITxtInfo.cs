/*
 * Declares a static class that holds only ushort constants, with no methods, fields or runtime
 * state. Each constant is a numeric key, and most carry a note with the message text paired with
 * that number. The values are grouped into blocks by topic. Each block starts at a round number
 * such as 0, 100, 200, 300, 350, 400, 500, 700, 750, 800, 900, 1000, 2000, 3000, 4000 or 5000, and
 * the gaps between blocks are left empty. Nothing here depends on call order. What matters is that
 * each block stays below the start of the next one, and that only 400 and 4000 are shared by two
 * names.
 */
using UnityEngine;

namespace GUIGlobal
{
    /// <summary>
    /// A static class cannot be instantiated, so its members are reached only as UITxtInfo.Name.
    /// All members are const, so the compiler copies their values into the code that uses them.
    /// Changing a number therefore takes effect in a caller only after that caller is recompiled.
    /// The largest value used is 5070, far below the ushort limit of 65535, so there is room for
    /// new blocks above 5100.
    /// </summary>
    public static class UITxtInfo
    {
        //-----------------------------通行证------------------------
        public const ushort LoginTxt = 0;               //正在登录...
        public const ushort IDEmpty = 1;                //行秘密切换形态
        public const ushort IDWrong = 2;                //输入IS错误
        public const ushort IDReiteration = 3;          //ID已经被创建
        public const ushort PWDEmpty = 4;               //密码错误
        public const ushort ServiceBusy = 5;            //您输入的ID已创建,1沉默时间到 ,允许使用二次密码
        public const ushort IDLengthWrong = 6;          //ID长度不正确
        public const ushort IDTypeWrong = 7;            //ID类型不正确
        public const ushort PWDLengthWrong = 8;         //密码长度不正确
        public const ushort PWDTypeWrong = 9;           //密码类型不正确
        public const ushort IDAndPWDRepeat = 10;        //ID和密码不能一致
        public const ushort TwiceInputPWDWrong = 11;    //两次输入密码不一致
        public const ushort NameEmpty = 12;             //角色名字不能为空
        public const ushort NameLengthWrong = 13;       //角色名字长度不正确
        public const ushort NameTypeWrong = 14;         //角色名字类型不正确
        public const ushort FastLoginMessage = 15;      //快速登陆过程信息提示
        public const ushort IDUsed = 16;                //ID已被创建
        public const ushort LoginOther = 17;            //您的游戏账号在其他地点进行登录,您被强制退出
        public const ushort FastRegistError = 18;       //自动登录失败，请重新注册
        public const ushort NiceNameUsed = 19;          //角色名称已被创建
        public const ushort ActivateNumEmpty = 20;      //激活序列号为空
        public const ushort ActivateNumTypeWrong = 21;  //激活序列号格式不对，推荐用实卡验证获取的原始字符串。
        public const ushort ChanKeyFail = 22;           //序列号录入失败
        public const ushort AccountUnfreeGM = 23;       //账号已经解冻,登陆官网提交GM
        public const ushort AccountUnfree = 24;         //账号已经解冻
        public const ushort VersionNew = 25;            //您当前的客户端版本不是最新，是否现在升级到最新版。
        public const ushort AmendUseOldPWD = 26;        //您的旧密码输入正确,请输入新密码和确认密码
        public const ushort AmendUseSuperPWD = 27;      //您这次修改密码需要输入密码保护问题和答案
        public const ushort AmendPWDSucceed = 28;       //密码保护问题和答案验证成功，请输入新密码和确认密码
        public const ushort AmendPWDFail = 29;          //密码保护问题和答案都可能错误

        /// <summary>
        /// Values 0 through 30 run without a gap. The entries that follow continue straight on from
        /// 31 instead of starting a new round-number block.
        /// </summary>
        public const ushort LoginLineUp = 30;           //已经排队
        //!手机验证消息
        public const ushort CanGetAgain = 31;                       // 请点击[获取验证码]重新获取
        public const ushort InputVerificationCode = 32;             // 请输入验证码，保证账户安全
        public const ushort PhoneNumberIsWrong = 33;                // 手机号码格式错误
        public const ushort PhoneBindingSucceed = 34;               // 手机绑定成功
        public const ushort VerifyTheCodeError = 35;                // 验证失败，验证码错误
        public const ushort FailedToBindThePhone = 36;              // 绑定手机失败
        public const ushort InvalidAccountNumber = 37;              // 无效的帐户号码
        public const ushort PhoneNumberHasBeenBound = 38;           // 该手机号已绑定其他帐户
        public const ushort Accounthasbeenbound = 39;               // 所在的帐户已绑定其他号码
        public const ushort NumberHasBeenUsedUp = 40;               // 次数已经用完
        public const ushort SentVerCode = 41;                       // 已发送验证码到手机号码
        public const ushort ForVerCodeFailure = 42;                 // 获取验证码失败
        public const ushort VerifyFailure = 43;                     // 验证失败
        public const ushort NotboundAccount = 44;                   // 非绑定帐户
        public const ushort PhoneNumberFormatError = 45;            // 手机号码格式错误
        public const ushort NoLimiteGame = 46;                      //不受防沉迷影响
        public const ushort CancelAccount = 47;                     //取消帐户
        public const ushort IdentityEmpty = 48;                     //身份证为空
        public const ushort RealNameEmpty = 49;                     //真实姓名
        public const ushort IdentityError = 50;                     //身份证错误

        //-----------------------------通用错误消息-------------------------
        public const ushort LeaveTimeout = 94;                      //离开超时
        public const ushort AskTimeOut = 95;                        //请求超时
        public const ushort AvailidGate = 96;                       //没有可用网关
        public const ushort NetClosed = 97;                         //取消连接超时
        public const ushort ConnectFailed = 98;                     //网络连接错误
        /// <summary>
        /// 99 is the last free number before the room block. Adding a seventh entry to this group
        /// would need a value below 94.
        /// </summary>
        public const ushort VersionOutdated = 99;                   //客户端版本过时,错误的通信协议版本

        //---------------------------房间错误提示----------------------
        public const ushort RoomTxt = 100; //您已成功进入房间
        public const ushort RoomNameEmpty = 101; //需要输入房间名
        public const ushort RoomPWDWrong = 102; //需要输入房间密码
        public const ushort RoomReady = 103; //作好游戏准备啦，等待其他玩家。。。
        public const ushort RoomESC = 104; //放弃成为法师
        public const ushort RoomStartGame = 105; //此时少于最少开始游戏数或者多于最多开始游戏数不能开始游戏
        public const ushort RoomHeroEmpty = 106; //请先到各选试炼场面板选择英雄

        public const ushort RoomHeroRepeat = 107; //请先到各选试炼场面板选择英雄

        /// <summary>
        /// This entry and the next few have no note, or only a short one. The value jumps from 107
        /// to 110 here.
        /// </summary>
        public const ushort RoomCountinuGame = 110;

        public const ushort RoomMatchingNotify = 111; //匹配游戏请求通知

        public const ushort RoomMatchingTime = 112;	//匹配[{0}]还需等待[{1}]

        public const ushort RoomMatchingTimeValue = 113; // '需要等待的大概时间: {0}

        public const ushort RoommatchingOverTime = 114; // '匹配时间达到了最长时间, 现在强制进入游戏

        public const ushort RoomMatchingPunishment = 115; // '您匹配超时, 受到了惩罚. 现在暂时禁止组队

        /// <summary>
        /// These three levels take the consecutive values 116, 117 and 118. RoomSimpleAI + 2 equals
        /// RoomHardAI, but only while the three stay adjacent.
        /// </summary>
        public const ushort RoomSimpleAI = 116;  //入门AI
        
        public const ushort RoomNormalAI = 117;      //初级AI

        public const ushort RoomHardAI = 118;			//高级AI

        /// <summary>
        /// 119 to 121 are about input checks but sit inside the room range. Any grouping done by
        /// numeric range counts them as room entries.
        /// </summary>
        public const ushort InputFormatError = 119;		//输入格式错误！
        
        public const ushort InputBadWord = 120;	//输入包含不良描述！
        
        public const ushort InputPlayerName = 121;	//不符合玩家名(已经存在或者是没有输入)！

        public const ushort RoomRandomHeroMoney = 122;  //选择随机英雄所需金额与同队英雄联盟等级有关,游戏开始后赔偿该金额给同队玩家!

        public const ushort PlayerCountNoFull = 123;   //玩家人数不满

        public const ushort WaitingChangeHero = 124; // '等待另外玩家更换

        public const ushort RefuseChangeHero = 125; //'{0}拒绝与{1}更换英雄。

        public const ushort PleaseBanHero = 126; //请大家禁用英雄

        public const ushort WaitBanHero = 127;  //等待其他人禁用英雄

        public const ushort PleaseChooseHero = 128; //请大家选择英雄

        public const ushort WaitChooseHero = 129; //等待选择英雄

        /// <summary>
        /// 130 is the highest room value. 131 to 199 are free before the mail block.
        /// </summary>
        public const ushort CompeHeroEnough = 130;  //选择的竞技场英雄已经足够多

//--------------邮件系统------
        public const ushort RoomMail = 200; //收到邮件,请查收

        public const ushort RoomDeldateMail = 201;  //删除时间为 {0} 的邮件

        public const ushort RoomMailEmpty = 202; //邮件为空

        public const ushort GetMailRewardSucceed = 203; // 领取 {0} 奖励成功

        public const ushort GetMailRewardFail = 204; // '领取 {0} 奖励失败

        public const ushort DeleteMailSuccessfully = 205; // '删除 {0} 邮件成功

        public const ushort DeleteMailFail = 206; // '删除 {0} 邮件失败	

        public const ushort ChangeNameSuccess = 207; // 修改名字成功

        public const ushort ChangeNameFail = 208; // 修改名字失败

        public const ushort ChangeIconSuccess = 209; // 修改头像成功

        public const ushort ChangeIconFail = 210; // 修改头像失败

        public const ushort ChangeNameAsk = 211; // 是否要修改这个联盟的名字

//--------------好友系统------
        public const ushort RoomFriend = 300; //好友列表发生变化，请刷新

        public const ushort NoticeFriendUnline = 301; //请求通知该好友之前，该好友已经下线，系统会通话时进行提示。

        public const ushort Room_MySelf = 302;  //不能对自己操作

        public const ushort TalkWhith = 303;  //正在和 %s 私聊

        public const ushort AskMakeFriend = 304; //您确定要加对方为好友吗

        public const ushort PleaseChoosePlayer = 305; //请先选择玩家

        public const ushort HandleSuccessful = 306; //操作成功

        public const ushort MakeFriend = 307; //好友关系已经建立

        public const ushort FindPlayerFail = 308; //找不到队友【%s】

        public const ushort AskDeleteFriend = 309; //您确定要解除和队友【%s】的好友关系吗？

        /// <summary>
        /// 310 to 313 are unused. The blacklist entries start at 314 and take four consecutive
        /// values up to 317.
        /// </summary>
        public const ushort AskPutInBlackList = 314; //确认把[%s]加入黑名单吗?

        public const ushort PutInBlackList = 315; //成功把%s加到黑名单。

        public const ushort  AskPutOutBlackList= 316; //确定把[%s]移出黑名单吗?

        public const ushort PutOutBlack = 317; //已经把%s移除黑名单。

        public const ushort TargetFriendEmpty = 318;  //队友不在好友列表内，或者角色已经不存在。

        public const ushort RoomFriendExist = 319;  //加入了一个已经存在好友ID%d的好友状态指示。

        public const ushort EnterFriendRoom = 320;  //%s 进入了你的房间。

        public const ushort InviteRoomNotice = 321;  //%u 邀请你进入房间%s。

        public const ushort IsFriend = 322;  //您收到一封来自玩家[%u]的随机邮件，来自虚拟的外部世界。

        public const ushort WatchBattle = 323;  //您的好友[%u]正在进行一场酣畅淋漓的论战，你可以加入观战!	!

        public const ushort ApplyBeFriends = 324;  //好友消息.!

        public const ushort FriendAlready = 325;  //已经是好友

        public const ushort FriendSended = 326;  //已经发送过好友请求

        public const ushort InvitedGuild = 327;  //邀请加自己的联盟

        public const ushort InvitedGuildSended = 328;  //已经发送过邀请

        public const ushort StringApplyTeam = 329;  //申请组队

        public const ushort StringEnter = 330;  //进入队伍

        public const ushort StringRefuse = 331;  //拒绝加入队伍

        public const ushort StringApplyFail = 332;  //申请失败

        public const ushort StringOutTeam = 333;  //玩家离开队伍

        /// <summary>
        /// 334 is the last friend value. 335 to 349 are free before the guild block at 350.
        /// </summary>
        public const ushort OnceAgain = 334;  //操作太快，请稍后

//---------------------------联盟-----------------
        //!===================================================================联盟暂时不继续做(精简版本需求)
        public const ushort GuildMessage = 350;               //联盟系统消息
        public const ushort GuildLockSucceed = 351;             // 屏蔽联盟 {0} 成功
        public const ushort GuildLockFail = 352;                    // 屏蔽联盟失败
        public const ushort GuildUnLockSucceed = 353;           //解除填写联盟成功
        public const ushort GuildUnLockFail = 354;              //解除联盟失败
        public const ushort GuildUnLocking = 355;               //正在解除填写联盟 ,剩余时间 {0}
        public const ushort SureLockGuild = 356;                //确认屏蔽联盟[%s]不能加入      
        public const ushort SureUnLockGuild = 357;              //确认解除填写联盟[%s]
        public const ushort SureCancelUnLock = 358;             //撤销解封联盟[%s]申请
        public const ushort InputYesChangeGuild = 359;          //确认更换申请[%s]
        public const ushort InputYesDisGuild = 360;             //确认解散联盟[%s]
        public const ushort InputYes = 361;                     //可选
        public const ushort NoLockGuild = 362;                //无屏蔽联盟
        public const ushort AlreadyLockGuild = 363;             //时间内已经实施了一次屏蔽所要求的操作。无法直接应用于当前指示的屏蔽对象：{0}
        public const ushort GuildChangeFailByLock = 364;        //你所属的联盟被屏蔽无法转入联盟
        public const ushort NoHaveGuild = 365;                  //该玩家没有联盟
        public const ushort UnLockTime = 366;                   //[%s]联盟已经被屏蔽，将于[%s]解封。
        public const ushort SearchGuild = 367;                  //系统搜索到[%s]联盟，显示于联盟列表。
        public const ushort GuildGetString = 368;               //获取了一个定向搜索请求，返回联盟信息。	
        public const ushort UpdateString = 369;               //修改联盟信息返回错误:	公告含有非法指令或词组	
        public const ushort AlreadyGetString = 370;             //但对象未获得的情况已经发生过了
        public const ushort GuildNoticeLength = 371;             //但对象联盟描述过长
        

//-------------------------社会系统
        public const ushort SocietyMessage = 400;               //社会系统
        public const ushort SocietySystem = 400;                //系统消息
        /// <summary>
        /// From 401 to 417 the values are consecutive. 418 to 420 are unused before AskGroup at
        /// 421.
        /// </summary>
        public const ushort InviteFriend = 401;              //邀请加好友
        public const ushort AcceptFriend = 402;              //接受玩家请求
        public const ushort RefuseFriend = 403;             //拒绝好友请求
        public const ushort DeleteFriend = 404;               //解除好友关系
        public const ushort MakeFriendFail = 405;           //发起好友请求已经在线
        public const ushort FriendChat = 406;               //和%s正在聊天无法接受请求
        public const ushort FriendUnline = 407;           //好友ID，已下线(登录过期或者在其它台机器登录)	
        public const ushort FriendLeisure = 408;          //好友GUID，空闲。	
        public const ushort FriendBusy = 409;                 //好友GUID，状态不允许进入房间。	
        public const ushort InviteRoom = 410;                 //请求邀请[%s]加入[%s]房间	
        public const ushort InviteTeam = 411;                 //请求加入[%s]的组队	
        public const ushort RefuseTeam = 412;                 //拒绝或者拒绝组队
        public const ushort DismissTeam = 413;            //解散队伍
        public const ushort ApplyEnterRoom = 414;       //申请进入房间
        public const ushort FriendNoRoom = 415;           //玩家%s不存在
        public const ushort FriendRoomFull = 416;         //玩家%s的房间已经满了	
        public const ushort FriendRoomUnknown = 417;      //玩家%s的房间不存在
        /// <summary>
        /// The numbering resumes at 421 after the unused 418 to 420.
        /// </summary>
        public const ushort AskGroup = 421;               //请求组队
        public const ushort InviteGroup = 422;            //邀请他人组队
        public const ushort OutOFRank = 423;              //已达到榜单名额上限
        /// <summary>
        /// These guild and faction entries occupy 424 to 455 in the 400 range, apart from the guild
        /// block at 350.
        /// </summary>
        public const ushort GuildUnknownFail = 424;     //未知的联盟操作失败。
        public const ushort GuildNeedGold = 425;            //对查找来的联盟复制需要金钱。
        public const ushort GuildNameConflict = 426;        //刚刚有个联盟用了相同的名字。
        public const ushort SearchNameWrong = 427;       	//查找联盟名字({0})不符合规范!
        public const ushort FactionNameTypeWrong = 428;   //创建联盟名称类型不正确
        public const ushort FactionAgreeMeAdd = 429;       //[%s]同意您加入他的联盟。	
        public const ushort FactionRefuseMeAdd = 430;    //[%s]拒绝您加入他的联盟。
        public const ushort AgreeAddFaction = 431;       //请求加入[%s]联盟。
        public const ushort RefuseAddFaction = 432;    //拒绝加入[%s]联盟。
        public const ushort WelcomePlayerAdd = 433;       //欢迎[%s]加入你们联盟。	
        public const ushort KickPlayerSucceed = 434;     //请求开除玩家[%s]离开联盟。!
        public const ushort KickPlayerFail = 435;        //请求开除联盟玩家ID[%s]的信息无法返回。	
        public const ushort ByKickNotice = 436;          //通知玩家[%s]被开除[%s]联盟	
        public const ushort PlayerLeaveFaction = 437;       //玩家[%s]脱离联盟。!
        public const ushort MySelfLeaveFaction = 438;       //你脱离[%s]联盟!	
        public const ushort PlayerPostUp = 439;          //请求提升[%s]至会员职位。
        public const ushort PlayerPostDown = 440;       //请求调降[%s]至预备会员职位。
        public const ushort LeaderAbdicate = 441;       //请求移交联盟！
        public const ushort GuildEmploySuccess = 442;    //录用成功。 
        public const ushort GuildEmployFail = 443;     //录用失败。 
        public const ushort SearchGuildFail = 444;         //查找联盟无结果。	
        public const ushort GuildLeader = 445;             //盟主!
        public const ushort GuildOfficial = 446;           //会员
        public const ushort GuildMember = 447;              //预备会员
        public const ushort GuildKickAffirm = 448;           //管理控制	开除联盟玩家玩家确认。
        public const ushort GuildLeaveAffirm = 449;          //确认退出联盟
        public const ushort GuildFullForApply = 450;        //申请玩家满人
        public const ushort GuildFullForInvite = 451;          //玩家联盟满人
        public const ushort AffirmDismissGuild = 452;   //进行强制盟主回收时解散联盟确认
        public const ushort DismissGuild = 453;            //解散联盟确认
        public const ushort AffirmAbdicate = 454;          //确认移交
        public const ushort ApplyGuildAlready = 455;   //已申请此联盟。
        /// <summary>
        /// The matching and betting entries continue the same run from 456. Most notes from here on
        /// contain placeholders.
        /// </summary>
        public const ushort TeamPunishment = 456;		    //你因为不及时处理匹配確認對話框,被系統懲罰了. 在[{0}]之前不能使用一鍵匹配功能.		
        public const ushort TeamPunishment_other = 457;		    //因为[{0}]不及时处理匹配確認對話框,导致匹配失败.在[{1}]之前不能使用一鍵匹配功能.		
        public const ushort TeamType = 458;		    //队伍匹配中，请大家耐心等候…		
        public const ushort MatchingType = 459;		    //正在匹配中...取消		
        public const ushort MatchingCount = 460; //"已匹配{0}人，等待180秒后加入战场"
        public const ushort RiskNotice = 461;    //<color=red>该投注为高风险投注(扣除{0}赢利投注金额):{1}金币(%)，败的话每个玩家需要支出投注金额。</color>

        public const ushort LackRiskGold = 462;//你的会员等级没有设置风险赌金排名。

        public const ushort TargetLackRiskGold = 463;// [%s]会员等级没有设置风险赌金排名。

        public const ushort LackRiskGold2 = 464;//若自己为金主,则队伍中自己的会员等级没有设置风险赌金排名,则投注游戏不能开始。
        public const ushort PVPMatchingLevelLimit = 465; //由于你等级到达{0}级，单人PVP匹配中，将无法匹配随机英雄房间
        public const ushort CashMatchingLevelLimit = 466; //由于你等级不到{0}级，投注赌金匹配中，将无法匹配{1}房间
        public const ushort TargetCountEnough = 467;  //不能加入，该房间相应席位没有剩余！
        public const ushort TargetCountOverFlow = 468;  //不能加入，该房间相应人数已超出房间人数上限！
        public const ushort DateWrong = 469;     //与服务器时间相差{0}分钟
        public const ushort ConstLow = 470;  //投注金额过低，没有风险风险赌金排名的档次
        public const ushort DutyLow = 471;  //赔偿金额过低，没有风险风险赌金排名的档次
        public const ushort TargetEmpty = 472;  //对方不存在
        public const ushort ItemBagFull = 473;    //背包装备已达上限
        public const ushort Busy = 474;    //对方繁忙

        /// <summary>
        /// The values continue straight through 475 to 478.
        /// </summary>
        public const ushort HandleInvalid = 475;    //[%s]失效无法进行操作
        public const ushort ActivateSucceed = 476;    //激活成功
        public const ushort ExcItemSucceed = 477;    //兑换成功
        public const ushort GuildLow = 478;       //你的会员等级低于{0}级, 不能创建联盟。
        /// <summary>
        /// 479 to 483 are unused. The run resumes at 484 and continues without gaps up to 499.
        /// </summary>
        public const ushort GuildNewsInput = 484;  //录入成功!
        public const ushort GuildNewsAmend = 485;  //录入失败,请检查输入字段后再次录取!
        /// <summary>
        /// These league-related entries at 486 to 490 are separate from the league block at 5000.
        /// Both ranges need to be searched to find every league value.
        /// </summary>
        public const ushort PositionLeague = 486; //确认进入本局后排位积分将保留至[{0}], 本局PVP模式为单人竞技模式, 将消耗[{1}]排位系数.
        public const ushort Riseleague = 487; //CDPX2E 快乐飞舞五战三胜，要求击败[{0}]，若继续等待本局排位积分不再上涨。			
        public const ushort SingleLeagueType = 488; //您可以
        public const ushort SingleLeagueHelp = 489; //您目前自动匹配的是单挑-人族排位，你有{0}次可以继续匹配。			
	    public const ushort GuildleLeagueHelp = 490; //您目前自动匹配的是团队排位11111，你有{0}次可以继续匹配。			
//聊天分组
        public const ushort SocietyTeam = 491; //队伍
        public const ushort SocietyFriend = 492;  //好友
        public const ushort SocietyMapTeam = 493; //小地图队伍
        public const ushort SocietyMapWorld = 494;//小地图世界
        public const ushort SocietyGuild = 495;   //联盟


        /// <summary>
        /// 496 to 499 are the last numbers before 500. The entries here have notes of mixed kinds.
        /// </summary>
        public const ushort DataNull = 496; // '数量: 

        public const ushort JudgeView = 497; // 完成投票得到意见奖励. 

        public const ushort GuiderVCM = 498; // '新手論壇

        public const ushort GuiderElite = 499; //技术论坛

//大厅
        public const ushort HallShop = 500;    //商场
        public const ushort HeroTypeAD = 501;    //物理
        public const ushort HeroTypeAP = 502;    //魔法
        public const ushort HeroTypeDef = 503;    //防御
        public const ushort HeroTypeAid = 504;    //辅助
        public const ushort HallSports = 505;    //竞技市场
        public const ushort HallMatching = 506;    //匹配
        public const ushort WorldString = 507;    //世界
        public const ushort LifeTopString = 508;    //生命上限
        public const ushort MagTopString = 509;    //魔法上限
        public const ushort PhyDefString = 510;    //物理防御
        public const ushort MagDefString = 511;    //魔法防御
        public const ushort PhyAttackString = 512;    //物理攻击
        public const ushort AttackSpeedtring = 513;    //攻击速度
        public const ushort LifeRecoverString = 514;    //生命恢复
        public const ushort MagRecoverString = 515;    //魔法恢复
        public const ushort MoveSpeedString = 516;    //移动速度
        public const ushort AttackRangeString = 517;    //攻击范围
//----hallfor 521---
        public const ushort HallGoldFail = 521;    //金币不足
        public const ushort HallTicketFail = 522;    //赞点不足
        public const ushort BuyHeroVerify = 523;  //是否确认购买[{0}]？购买详情：[{1}]
        public const ushort HallSkinGoldFail = 524;    //金币购买时需英雄已拥有
        public const ushort HallSkinCashFail = 525;    //点券购买时需已经拥有对应种族英雄
        public const ushort BuySkinVerify = 526;  //是否确认购买[{0}]？购买详情：[{1}]
        public const ushort OwnHero = 527;  //已经拥有[%s]英雄
        public const ushort OwnSkin = 528;  //已经拥有[%s]皮肤
        public const ushort NeedBuyHero = 529;  //出售皮肤需要英雄英雄已经拥有
        public const ushort NoItem = 530;  //[%s]数量不足
        public const ushort NoGold = 531;  //[%s]数量不足
        public const ushort NoCash = 532;  //[%s]数量不足
        public const ushort SellThings = 533;  //出售:%s个
        public const ushort GoldBuyThings = 534;  //购买：[%s]
        public const ushort VCBuyThings = 535;  //购买：[%s]
        public const ushort OutHorn = 536;  //喇叭熔炉数量不足
        public const ushort OutChangeName = 537;  //改名卡数量不足
        public const ushort PurchasedSuccess = 538;  //购买成功
        public const ushort PurchaseTimeOut = 539;  //支付超时
        public const ushort LackBagCapacity = 540;  //背包容量不足

        /// <summary>
        /// The four pay categories take 541 to 544 in order, so Pay_Common + 3 equals Pay_Sole.
        /// </summary>
        public const ushort Pay_Common = 541;  //推荐
        public const ushort Pay_Activity = 542;  //活动
        public const ushort Pay_Recommend = 543;  //特惠
        public const ushort Pay_Sole = 544;  //独家

        public const ushort Day = 545;  //天
        public const ushort VirtualCurrency = 546;  //虚拟点
        public const ushort Bonus = 547;  //赠送
        public const ushort AddLotCount = 548;  //每日转轮增加次数
        public const ushort Times = 549;  //次
        public const ushort GetAtOnce = 550;  //立刻获得
        public const ushort GetEveryDay = 551;  //每日获得
        public const ushort AllGet = 552;  //总共获得
        public const ushort RemainingDays = 553;  //剩余天数
        public const ushort NoCashGoPurchase = 554;  //您的虚拟币不足,点击确定前往购买点券
        public const ushort PackBuyLimit = 555;  //购买超出上限次数超出
        public const ushort VCoinBuy = 556;  //用虚拟点支付可以获得双倍的通行证可以体验

        //--HallHeadType
        public const ushort HeroTypeAssassin = 557;  //刺客
        public const ushort HeroTypeMaster = 558;  //法师
        public const ushort HeroTypeShooter = 559;  //射手
        public const ushort HeroTypeSoldier = 560;  //战士
        public const ushort HeroTypeSupport = 561;  //辅助
        public const ushort HeroTypeTank = 562;  //坦克
        public const ushort WeekFreeString = 563;  //本周限免

        public const ushort MonthCard = 564;  //月卡
        public const ushort HalfYearCard = 565;  //半年卡
        public const ushort YearChard = 566;  //年卡

        public const ushort DrawOnly = 567;  //仅供查看, 暂不开放
        public const ushort OutGiftKey = 568;  //礼包码错误
        /// <summary>
        /// 569 closes the run that began at 521. 570 to 585 are unused before GoldReward at 586.
        /// </summary>
        public const ushort MoneySign = 569;  //您的性格值与所需不符，需要点击[ {0} ] 个

        /// <summary>
        /// The reward and currency entries run from 586 to 599 without gaps. HallRank at 600
        /// follows directly.
        /// </summary>
        public const ushort GoldReward = 586;  //金币奖励
        public const ushort HeadReward = 587;  //头像
        public const ushort VCReward = 588;  //虚拟点
        public const ushort ThingsReward = 589;  //道具奖励
        public const ushort NameReward = 590;  //称号
        public const ushort GetString = 591;  //收礼金额
        public const ushort LoseString = 592; //败礼金额

        public const ushort DecGold = 593; //扣除金币 {0}
        public const ushort DecTicket = 594; //扣除点劵 {0}
        public const ushort AddGold = 595; //获得金币 {0}
        public const ushort AddTicket = 596;  //获得点劵 {0}

        public const ushort GiftCodeEmpty = 597;  //礼包码为空
        public const ushort GiftCodeWrong = 598;  //礼包码错误
        public const ushort GiftCodeUsed = 599;  //该礼包码已被使用

        /// <summary>
        /// The hall values continue from 600 to 608. 608 is the highest value in the 500 to 699
        /// range.
        /// </summary>
        public const ushort HallRank = 600; //竞技排名
        public const ushort RankCapacity = 601; //容量不足
        public const ushort Rank3V3Rate = 602; //你的3v3胜率现在为{0}, 有机会打破自己的纪录

        public const ushort Rank5V5Rate = 603; //你的5v5号召现在为{0}, 有机会打破自己的纪录
        public const ushort OwnHeroSell = 604; //该英雄已有不可出售.
        public const ushort OwnSkinSell = 605; //该皮肤已有不可出售.
        public const ushort TalentPageFull = 606; //天赋槽位已满
        public const ushort GemPageFull = 607;//守护石槽位已满
        /// <summary>
        /// This entry has no note. 609 to 699 are free before the video block.
        /// </summary>
        public const ushort NotBuyHero = 608;

//录像页面录像
        public const ushort HallVideo = 700; //播放录像失败: [%s]
        public const ushort HallSaveVdieo = 701; //收藏录像成功。
        public const ushort DeleteVideo = 702; //删除录像成功。
        public const ushort QuitePlayVideo = 703; //退出录像播放。
        public const ushort VideoName = 704; //录像名称(可选)
        public const ushort VideoNameTooLong = 705; // 录像名称长度不能超过[10]个汉字(20个字节)
//每日任务
        public const ushort HallDayTask = 750; //任务
        public const ushort LockTask = 751; //确认标记此任务并完成后优先加入每日集合。
        public const ushort CancleLock = 752;  //确认解除任务优先状态。
        public const ushort TaskLockSuccess = 753;  //标记任务成功。
        public const ushort TaskLockFail = 754;  //标记任务失败，请刷新列表。
        public const ushort TaskUnlockSuccess = 755;  //解除任务优先状态成功。
        public const ushort TaskUnlockFail = 756;  //解除任务优先状态失败，请刷新列表。
        public const ushort TaskRewardSuccess = 757;  //获得任务奖励成功。
        public const ushort TaskRewardFail = 758;  //获得任务奖励失败，请刷新列表。
        public const ushort TaskUnkown = 759; // 需要等待几分钟.
        /// <summary>
        /// These two entries have no note and keep the run unbroken between 759 and 762.
        /// </summary>
        public const ushort TaskCompleted = 760;
        public const ushort TaskReward = 761;
        //发展任务
        public const ushort FixTask = 762; //成长任务
        public const ushort RandomTask = 763; //随机任务
        public const ushort MainTask = 764; //主线任务

        public const ushort Reward = 765; //领取奖励

        public const ushort FinishCondition = 766; //完成条件
        public const ushort GetRewards = 767; //是否确认完成上述任务并领取对应奖励？
        public const ushort GetRewardsDone = 768; //已经领取过对应奖励！
        public const ushort GotoPurchase = 769; //此商品需要点券购入.

        //7天签到
        public const ushort SignRepair = 770; //补签
        public const ushort ComfirmRepair = 771;  //确定消耗[%d]点券补签[%d]号的信息.

        //福利管理器大厅
        public const ushort FirstWinRewardWork = 772; 	//	任一英雄首胜:

        public const ushort AllPeopleString = 773; //#所有玩家

        public const ushort RewardOverTime = 774;	//[%s] 奖励已超时。

        public const ushort RewardWaite = 775;	//[%s] 请稍后领取奖励。

        public const ushort RewardGet = 776;	//已领取[%s] 奖励。

        public const ushort FirstWinString = 777;	//#你拥有的英雄选择该英雄时才可领取奖励

        public const ushort CanUseString = 778;   // 可兑换

        public const ushort ToDayCount = 779;     // 今日排队个数

        public const ushort TotalCount = 780;     // 累计排队个数

        public const ushort OwnItem = 781;     // 拥有的兑换物品

//购买确认
        public const ushort CountBase = 800;
        public const ushort CountGold = 801;	//金币
        public const ushort CountCash = 802; //点券
        public const ushort CountExp = 803;  //经验
        public const ushort CountCapacity = 804;  //容量
        public const ushort CountItem = 805;  //兑换物品
//转轮抽奖的描述

        public const ushort NormalDice = 806; //机械转轮为一般转轮

        public const ushort GoldDice = 807;  //水晶转轮为高级转轮

        public const ushort DiceCount = 808; //次数

        public const ushort LotteryNoCount = 809; 	//您今天剩余抽中奖品的次数为[{0}]次

        public const ushort LaterFree = 810; 		//您可以明天再尝试进入该功能

        public const ushort LotevelLimit = 811; 		//您的等级没有达到[{0}]级无法参与

//--------------36++ talentpage
        public const ushort TalentBase = 900;
        public const ushort TalentSetSuccess = 901;  //【{0}】天赋页设置成功
        public const ushort TalentSetFail = 902; //【{0}】天赋页设置失败
        public const ushort TalentChanged = 903; //您有天赋点未分配，请点天赋界面下方的[确定]按钮保存设置。

        public const ushort TalentText = 904; 	//请输入待编辑的天赋名称:

        public const ushort TalentPage = 905; 	//【%u】天赋页

        public const ushort GemPageName = 906;	//请输入待编辑的守护石组合名称(原名称:{0})
        public const ushort GemChanged = 907;	//已经自动保存当前守护石搭配
        public const ushort GemSaved = 908;		//【{0}】守护石组合保存成功
        public const ushort GemDiff = 909;		//可点亮{0}个守护石
        public const ushort GemHighest = 910;	//您已可以点亮最高[{0}]级守护石
        public const ushort GemFull = 911;		//守护石槽位已满
        public const ushort CombanMoney = 912;   // 您现在修改了守护石组合，请尽快点击界面右下方的[金币修改]按钮保存当前组合和守护石等级。
        public const ushort NewGemBankCost = 913;   //您修改的守护石组合需要支付[{0}]金币

        public const ushort GotoFinish = 914;   //完成上述条件

        /// <summary>
        /// The general block starts at 1000 and uses every value up to 1083.
        /// </summary>
        public const ushort OtherTxt = 1000;            //金币不足
        public const ushort ChatInfoEmpty = 1001;       //聊天内容为空
        public const ushort isExitGame = 1002;          //是否退出游戏
        /// <summary>
        /// These quality-style labels are not adjacent: High is 1003, Low is 1004 and Middle is
        /// 1027. Stepping by one from High to Low never reaches Middle.
        /// </summary>
        public const ushort High = 1003;                //高频
        public const ushort Low = 1004;                 //低频
        public const ushort FreeView = 1005;            //自由视角
        public const ushort FollowView = 1006;          //跟随视角
        public const ushort UseJoyStick = 1007;         //摇杆移动
        public const ushort NoJoyStick = 1008;          //标准移动
        public const ushort CurrentTarget = 1009;       //当前目标
        public const ushort NearTarget = 1010;          //最近目标
        public const ushort NearHero = 1011;            //最近英雄
        public const ushort BloodLittleHero = 1012;     //血量最少英雄
        public const ushort BloodLittleSolider = 1013;  //血量最少士兵
        public const ushort ChangeTarget = 1014;        //切换目标
        public const ushort StickWay_Fixed = 1015;      //重力锁定在原点
        public const ushort StickWay_Press = 1016;      //手指点击时锁定在原点.跟随手指移动摇杆.
        public const ushort MapPosBottomLeft = 1017;    //作战地图原点
        public const ushort MapPosTopRight = 1018;      //作战地图终点

        public const ushort LoadUnFinished = 1019;      //未完成
        public const ushort LoadFinished = 1020;        //完成
        public const ushort LoadOutLine = 1021;        //连接掉线,交换数据超时
        public const ushort CheckUpdate = 1022;	//客户端正在更新,更新完毕后将重新启动,请稍候…
        public const ushort PleaseWait = 1023; // '服务器忙, 请稍候		

        public const ushort UseFreeView = 1024;            //已退出镜头

        public const ushort UseFixedView = 1025;            //锁定镜头

           public const ushort IsSurrender = 1026;            // 确定要投降么?



        /// <summary>
        /// 1027 is placed after IsSurrender at 1026, far from High and Low.
        /// </summary>
        public const ushort Middle = 1027; //中等

        public const ushort CheckFile = 1028; //正在检测配置文件...

        public const ushort OldRecorderVersion = 1029; //录像版本太低

        public const ushort ChatSpeedControl = 1030; //一秒钟连续超过7条聊天信息将被屏蔽10秒，请不要发送相同的聊天信息

        public const ushort NotUse = 1031; //暂时不开放此功能

        //改名
        public const ushort ChangeNameNote = 1032;  //此操作不能撤销，是否继续？
        public const ushort ChangeNameTitle = 1033; //请输入新名称(30天内不能最多修改2次):

        public const ushort Days = 1034;   //(%d/天)

        public const ushort SearchFriendName = 1035;  //[%s]的搜索结果：
           public const ushort InputWord = 1036;  //请输入搜索名称

        public const ushort FriendOffLine = 1037;  //离线
          public const ushort Easy = 1038;  //容易
        /// <summary>
        /// The five difficulty labels are consecutive from 1038 to 1042. Easy + 4 equals VeryHard.
        /// </summary>
        public const ushort Normal = 1039;  //普通
        public const ushort Second = 1040;  //一般
        public const ushort Hard = 1041;  //困难
        public const ushort VeryHard = 1042;  //及其困难

        public const ushort Detail = 1043;  //细节

        public const ushort BackBase = 1044;  //回城
        public const ushort On = 1045;   //开
        public const ushort Off = 1046;  //关
        public const ushort WorldChannel = 1047;  //世界
        public const ushort GuildChannel = 1048; //联盟

        public const ushort Horn = 1049; //喇叭

        public const ushort QuitWatch = 1050; //退出观战

        public const ushort LockRankByCount = 1051; 		//该排行屏蔽召唤量少于{0}的人员上榜

        public const ushort CutDownGet = 1052; 		//您现在暂时隐藏，还可在[{0}]之前重新显示在榜单上。如果继续隐藏相应的召唤量将被重新计算。

        public const ushort CantTeam = 1053;             //竞技户选AI模式不能组队

        public const ushort FriendPunished = 1054;   //由于[{0}]不及时处理匹配確認對話框。导致匹配失败。请重新匹配

        public const ushort CantGameRestTime = 1055;   //防沉迷时间不能游戏，且取消匹配。

        public const ushort ChatLevelLimit = 1056;   //VIP1等级以下指挥官无法在世界频道发言。

        public const ushort HookWarningStr = 1057;   //                   *系统警告*您的账号存在异常操作。管理员已经收到警告请求，请暂时<color=red>停止在世界频道水聊，否则将临时封禁频道聊天</color>直至解封。

        public const ushort TipsString = 1058;   //小提示

        public const ushort DisMissTeamButton = 1059;   //解散

        public const ushort EmptyString = 1060;   //如果你想进入有密码房间,可以找到朋友并询问他们.

        public const ushort BanString = 1061;   //BAN

        public const ushort OutTeam = 1062;   //申请离开

        public const ushort ReportSuccess = 1063;   //举报成功

        public const ushort ReportFailed = 1064;   //举报失败

        /// <summary>
        /// These three targeting labels at 1065 to 1067 are separate keys from the similar ones at
        /// 1011 to 1013. 1065 pairs in its note with 1013, 1066 with 1011 and 1067 with 1012.
        /// </summary>
        public const ushort ChangeBloodLittleSolider = 1065;  //血量最少士兵

        public const ushort ChangeNearHero = 1066;   //最近英雄

        public const ushort ChangeBloodLittleHero = 1067;  //血量最少英雄

        public const ushort IntellChange = 1068;            //智慧切换目标

        /// <summary>
        /// The four mode strings take 1069 to 1072 in a row.
        /// </summary>
        public const ushort String3V3PVE = 1069;            //three_to_three_machine

        public const ushort String3V3PVP = 1070;   //three_to_three_human

        public const ushort String5V5PVE = 1071;   //five_to_five_machine

        public const ushort String5V5PVP = 1072;   //five_to_five_human

        public const ushort ActiveClone = 1073;   //\n		克隆活动奖励:\n		物品\n

        public const ushort ActiveSlaughter = 1074;   //屠夫活动奖励:\n		物品\n

        public const ushort ActiveFire = 1075;   //烈焰活动奖励:\n	物品\n

        public const ushort LvAwardStr = 1076;   //升级奖励经验{0}

        public const ushort HandleModelFunction = 1077;   //操作模式基础

        public const ushort HandleModelClassical = 1078;   //经典老手

        public const ushort InputInviteCode = 1079; //请输入邀请码

        public const ushort SetInviterDone = 1080; //绑定邀请人成功。

        public const ushort SetInviterFailCodeError = 1081;  //邀请码无效，请确定是否输入有误。

        public const ushort SetInviterFailSeted = 1082; //您已经输入过邀请码。

        /// <summary>
        /// 1083 is the last value of the general block. 1084 to 1099 are free.
        /// </summary>
        public const ushort InviteFbStr = 1083;   //该邀请码来自Facebook用户，绑定邀请人成功后，您和邀请者都将获得2000点券奖励，感谢您的支持！

        /*********常用的暂时数据***********/
        public const ushort CommonNotice = 1100;

        /*********各种暂时的通用数据***********/
        //时间单位
        public const ushort LimitUnit = 1200;
        public const ushort LimitDay = 1201;
        public const ushort LimitHour = 1202;
        public const ushort LimitVictory = 1203;

        //游戏信息提示--2000开始前100
        public const ushort FightingInfo = 2000;
        public const ushort FirstBlood = 2001;  //《人族与恶魔勇士全体的攻击》

        /// <summary>
        /// DoubleKill to TenKill run from 2002 to 2010. Offsetting from the base gives an int in
        /// C#, because ushort arithmetic widens to int. For example, FightingInfo + 2 is the int
        /// 2002 and needs a cast to ushort to equal DoubleKill.
        /// </summary>
        public const ushort DoubleKill = 2002;
        public const ushort TripleKill = 2003;
        public const ushort quadrupleKill = 2004;
        public const ushort FiveKill = 2005;
        public const ushort SixKill = 2006;
        public const ushort SevenKill = 2007;
        public const ushort EightKill = 2008;
        public const ushort NineKill = 2009;
        public const ushort TenKill = 2010;

        //2011开始前10
        public const ushort KillThreePlayer = 2011;
        public const ushort KillFourPlayer = 2012;
        public const ushort KillFivePlayer = 2013;
        public const ushort KillSixPlayer = 2014;
        public const ushort KillSevenPlayer = 2015;
        public const ushort KillEightPlayer = 2016;
        public const ushort KillNightPlayer = 2017;
        public const ushort KillMoreTenPlayer = 2018;
        /// <summary>
        /// 2019 to 2022 have no notes. The numbering stays consecutive through FightCooprate at
        /// 2028.
        /// </summary>
        public const ushort NowString = 2019;
        public const ushort AlreadyString = 2020;
        public const ushort FinalKill = 2021;
        public const ushort Kill = 2022;
        public const ushort TargetUseless = 2023;   //全体攻击，[%s]摧毁了[%s]总建筑数50%#
        public const ushort TargetNull = 2024;    //全体攻击，二塔%s摧毁了[%s]总建筑数80%#
        public const ushort FightMuster = 2025;    //全体攻击，主塔%s摧毁了[%s]总建筑数100%#
        public const ushort FightRetreat = 2026;   //[%s]个亡灵战士消灭了3个人
        public const ushort FightDanger = 2027;   //[%s]个亡灵战士消灭了4个人 
        public const ushort FightCooprate = 2028;
        //2031开始10个
        public const ushort FinalKill3 = 2031;
        public const ushort FinalKill4 = 2032;
        public const ushort FinalKill5 = 2033;
        public const ushort FinalKill6 = 2034;
        public const ushort FinalKill7 = 2035;
        public const ushort FinalKill8 = 2036;
        public const ushort FinalKill9 = 2037;
        public const ushort FinalKill10 = 2038;
        //2039可选
        public const ushort AllDead = 2039;    //双方全部阵亡，打成平手
        public const ushort SuspendGame = 2040;    //%s申请暂停游戏
        public const ushort RemoveSuspendGame = 2041;    //是否解除%s的游戏暂停申请
        public const ushort SuspendGameString = 2042;    //是否申请暂停游戏 
        public const ushort RemoveSuspendGameString = 2043;    //是否解除这一游戏暂停申请
        public const ushort PauseDownTime = 2044;    //游戏暂停剩余{0}分钟	

        //场景名称(瞬时信息数据)
        public const ushort Army = 2100;   //魔族
        public const ushort GodArmy = 2101;   //人族
        public const ushort DemonArmy = 2102;   //亡灵
        public const ushort NeutralCreature = 2103;   //中立生物
        public const ushort OccultCreature = 2104;   //诡秘生物

        //商店	
        public const ushort ShopInfo = 2200;   //信息
        public const ushort BuyEquip = 2201;   //购入
        public const ushort SellEquip = 2202;   //出售
        public const ushort RecommendEquip = 2203;   //推荐
        public const ushort ShopEquip = 2204;   //商店
        
		//战斗胜负结果
		public const ushort FightEndStr = 2300;   //胜负结果
		public const ushort FightWin = 2301;   //胜
		public const ushort FightFail = 2302;   //负

		//战斗链接及聊天-动态变化的一些字符串
		public const ushort CopyInfo = 2400;   //副本信息
        public const ushort MyCamp = 2401;   //我方阵营
        public const ushort EnemyCamp = 2402;   //敌方阵营    
        public const ushort MyTeams = 2403;   //我方队伍
        public const ushort EnemyTeams = 2404;   //敌方队伍        
        /// <summary>
        /// The actor and surrender entries resume at 2411 after the gap.
        /// </summary>
        public const ushort ActorLeave = 2411;   //角色离开     
        public const ushort ActorReLogon = 2412;   //角色重连     
        public const ushort SurrenderStart = 2413;   //申请投降    
        public const ushort SurrenderYes = 2414;   //同意投降
        public const ushort SurrenderNo = 2415;   //拒绝投降 
		            
		/// <summary>
		/// The three lanes take 2421, 2422 and 2423.
		/// </summary>
		public const ushort LineUp = 	2421; 			//上路
		public const ushort LineMiddle =2422; 			//中路
		public const ushort LineDown = 	2423; 			//下路

		//战时信息
		public const ushort CopyNotifyBase = 3000;//战时信息
        /// <summary>
        /// Soldier at 3001 has no enemy-side twin. From Defence at 3002 to KillBoss2 at 3011, each
        /// entry has a twin named with an Other prefix exactly 10 higher; for example UpDefence
        /// 3003 pairs with OtherUpDefence 3013.
        /// </summary>
        public const ushort Soldier = 3001;   //%s进攻袭来弱士兵#
        public const ushort Defence = 3002;   //[%s]正遭受攻击[BOSS级]#
        public const ushort UpDefence = 3003;   //[%s]正遭受攻击[上路]#
        public const ushort MidDefence= 3004;   //[%s]正遭受攻击[中路]#
        public const ushort DownDefence = 3005;   //[%s]正遭受攻击[下路]#
        public const ushort SupSoldier = 3006;   //[%s进攻袭来超士兵]#
        public const ushort UpSupSoldier = 3007;   //[%s]正遭受攻击[MaxSoldier-上路]#
        public const ushort MidSupSoldier = 3008;   //[%s]正遭受攻击[MaxSoldier-中路]#
        public const ushort DownSupSoldier = 3009;   //[%s]正遭受攻击[MaxSoldier-下路]#
        public const ushort KillBoss1 = 3010;   //[%s]被击杀，并损失30金钱#
        public const ushort KillBoss2 = 3011;   //我方击杀了BOSS,奖励200金钱
        /// <summary>
        /// The enemy-side twins run from 3012 to 3021. Inserting a value anywhere in 3002 to 3021
        /// would break the plus-ten pairing.
        /// </summary>
        public const ushort OtherDefence =3012;   //敌方[%s]正遭受攻击[BOSS级]
        public const ushort OtherUpDefence = 3013;   //敌方[%s]正遭受攻击[上路]
        public const ushort OtherMidDefence = 3014;   //敌方[%s]正遭受攻击[中路]
        public const ushort OtherDownDefence = 3015;   //敌方[%s]正遭受攻击[下路]
        public const ushort OtherSupSoldier = 3016;   //[%s敌方进攻袭来超士兵]
        public const ushort OtherUpSupSoldier = 3017;   //敌方[%s]正遭受攻击[MaxSoldier-上路]#
        public const ushort OtherMidSupSoldier = 3018;   //敌方[%s]正遭受攻击[MaxSoldier-中路]#
        public const ushort OtherDownSupSoldier = 3019;   //敌方[%s]正遭受攻击[MaxSoldier-下路]#
        public const ushort OtherKillBoss1 = 3020;   //敌方[%s]被击杀，并损失30金钱#
        public const ushort OtherKillBoss2 = 3021;   //对方击杀了BOSS,奖励100金钱
        /// <summary>
        /// The third boss pair breaks the plus-ten pattern: KillBosse3 is 3022 and OtherKillBoss3
        /// is 3023, only one apart.
        /// </summary>
        public const ushort KillBosse3 = 3022;   //%s击杀了敌方机械魔神
        public const ushort OtherKillBoss3 = 3023;   //敌方%s击杀了机械魔神
		/// <summary>
		/// 3024 is the last battle-notice value. 3025 to 3999 are free.
		/// </summary>
		public const ushort ShowBoss1 = 3024; 			//[机械魔神]										

      	/// <summary>
      	/// GuiderMessage and GuiderRequest are both 4000. As with 400, they are indistinguishable
      	/// at run time and cannot both be case labels in one switch.
      	/// </summary>
      	public const ushort GuiderMessage = 4000;       //游戏指引消息
        public const ushort GuiderRequest = 4000;        //是否使用游戏指引　
        public const ushort ClickMessage = 4001;         //点击[%s]
        public const ushort ClickScreen = 4002;             //点击屏幕任意区域以继续..
        public const ushort GuiderFinish = 4003;             //恭喜你完成基础指引,相信你已经掌握基础游戏,还有更多的游戏技巧等着你来了解,加油!
	      public const ushort AdvancedTutorialRequest = 4004; //我想你已经完成了基础指引,要继续高级指引么?
        public const ushort AdvanceGuider = 4005; //这里是3v3指引，这个指引是为了教会你们如何应对3v3联盟服务器中的比赛，因为3v3是服务器的主流战斗模式，之后所遇到的战斗不会再像机械模式那样被带着走，这里假设你们已经理解了服务器战斗的重要性，相信在合适的时机应用合适的策略，定能取得不错的成果。在开始指引之前，作者也祝各位取得优秀的成绩，在之后需要你们做的时，需要充分利用有限的作战地图进行战斗，请你们用手机摇杆来操纵属于你的英雄吧

        
//!=================================================================================================== 玩家指引
        public const ushort Guider_Player = 4006; //玩家
	    public const ushort Guider_ClickHead = 4007;           			//点击下方图标
	    public const ushort Guider_ChooseHero = 4008;          			//请使用下方技能指引来选择你喜欢的法师
	    public const ushort Guider_SkillDes = 4009;            			//法师介绍
	    public const ushort Guider_Confirm = 4010;             			//确认英雄
	    public const ushort Guider_Talent = 4011;              			//天赋设定
	    public const ushort Guider_StartGame = 4012;           			//匹配游戏
//!=================================================================================================== 大厅指引
        public const ushort Guider_Hall_Task = 4013;           			//请选择任务
        public const ushort Guider_Hall_ChooseTask = 4014;     		//请完成对应的任务
        public const ushort Guider_Hall_GetTask = 4015;       			//获得任务奖励
        public const ushort Guider_Hall_ClickShop = 4016;      	//点击进入大厅商城
        public const ushort Guider_Hall_ChooseHero = 4017;      	//请选择并购买一名新英雄
        public const ushort Guider_Hall_SkillDes = 4018;      		//英雄指引描述
        public const ushort Guider_Hall_HeroSkin = 4019;     			//英雄皮肤指引描述
        public const ushort Guider_Hall_BuyHero = 4020;       		//请选择你要购买的英雄，并购买到自己英雄栏中
        public const ushort Guider_Hall_BackHeroView = 4021;   	//点击返回商城
        public const ushort Guider_Hall_ClickStartButton = 4022;							//点击开始游戏按钮
        public const ushort Guider_Hall_ClickGuiderButton = 4023;							//点击体验按钮
        public const ushort Guider_Hall_ClickMiddleGuider = 4024;							//选择中级指引玩法,进行更多的体验
        public const ushort Guider_Hall_MiddleRoom = 4025;							//前往房间进行中级指引
        public const ushort Guider_Hall_IsNeedNewPlayerGuider = 4026;		//请使用摇杆进行移动 

        
        
//！=================================================================================================== 战斗指引
        public const ushort Guider_Fight_Welcome = 4100;        		//点击摇杆移动
        public const ushort GUider_Fight_DestroyBase = 4101;  			//点击左边的摇杆可以移动
				public const ushort Guider_Fight_Move = 4102;       				//请移动到左路防御塔
				public const ushort Guider_Fight_KillFirst = 4103;					//我方自动开始对目标单位发起攻击
				public const ushort Guider_Fight_ShowAttack = 4104;					//为了更方便你操作,屏幕左上方显示了自动选取此刻攻击目标的名称
        public const ushort Guider_Fight_MoveFront = 4105;					//注意血量越少的单位越容易死亡哦，请先帮防御塔摧毁这个单位
        public const ushort Guider_Fight_KillMore = 4106;       		// 有些单位可以重复攻击的技能，需要等待技能冷却时间后才能再次使用
        public const ushort Guider_Fight_MoveTweoFront = 4107;   				//请移动到右下角位置， 并靠近上面的怪物
        public const ushort Guider_Fight_ShowOtherTower = 4108;  				//这个是顶路的击杀目标
        public const ushort Guider_Fight_Back = 4109;										//请退往右下角路旁边的塔
        public const ushort Guider_Fight_AttackLaterSolider = 4110; 		//请等待士兵最后的带头打击后，我方将进行最后的一波打击
        public const ushort Guider_Fight_DesOneTower = 4111;			//一路上有三个塔，当一路的防御塔都被摧毁后，会出现一个水晶短期保护着中间的主塔，需要你先帮助推塔前进完成对防御塔的摧毁
        public const ushort Guider_Fight_BackHome = 4112;				//英雄在没有摧毁主塔的情况下死亡有一个惩罚时间
        public const ushort Guider_Fight_ClickBackHome = 4113;		//开始指引前请设为自动施法，并点击右边的回城按钮
        public const ushort Guider_Fight_Buy = 4114;							//选购你需要的装备
        public const ushort Guider_Fight_AttackMainTower = 4115;  				//对主塔发动攻击
        public const ushort Guider_Fight_MoveTarget = 4116; //请移动到目的装备 
        public const ushort Guider_Fight_RecomEquip = 4117;					//笔者从对游戏的数据分析中调配了一套法师的推荐装备给各位啦
        public const ushort Guider_Fight_AllEquip = 4118;						//这里一共有11个分类来介绍我们游戏中的装备，你可以大致浏览一下，看看哪个装备需要自己购买
        public const ushort Guider_Fight_NewPlayerEquip = 4119;			//新手入门和牛刀小试是适合没有或者刚刚购买装备的玩家
        public const ushort Guider_Fight_CloseShop = 4120;      			//点击回城。4秒后去掉小地图和英雄技能
	      public const ushort Guider_Fight_BuyRecEquip = 4121;						//现在购买推荐装备
	      public const ushort Guider_Fight_UseStickMove = 4122;						//现在摇杆移动吧
	      /// <summary>
	      /// Guider_Fight_AgainWelcome starts the second run at 4130. From here every value is used
	      /// up to 4190.
	      /// </summary>
	      public const ushort Guider_Fight_AgainWelcome = 4130;						//尝试攻击下方的怪物
	      public const ushort Guider_Fight_Menu = 4131;													//游戏菜单是对游戏基本功能和设置进行操作的地方
	      public const ushort Guider_Fight_Map = 4132;													//这儿是小地图，你可以关注到任意位置的视野，包括观察队友地形情况
	      public const ushort Guider_Fight_Skill = 4133;												//作为法师最重要的就是提升你的法术强度啦,你可以观注法师的相应图标
	      public const ushort Guider_Fight_SkillFour = 4134;										//法师拥有4个技能，当学会一个技能对应下面就会亮起
	      public const ushort Guider_Fight_ManSkill = 4135;											//说到底你的伤害输出取决与技能伤害，但是任何技能都会消耗自己的魔力，如果没有魔力了就放不了技能。在使用技能前，请及时关注自己的魔力值，魔力不够了就停止施法吧
	      public const ushort Guider_Fight_Consume = 4136;											//灰色技能图标覆盖说明该技能正在冷却，所以使用技能前需要选择好方向以及时机，择优攻击敌方英雄，把握好技能的释放间隔
	      public const ushort Guider_Fight_Eye = 4137;													// 视野提供了战局的情报来源，当处于迷雾状态或者被障碍挡住视野，敌人就无法被观察到
	      public const ushort Guider_Fight_LeaveBase = 4138;						//主塔一旦被摧毁，对方就取得了胜利，所以要不停的回防，塔在人在
				public const ushort Guider_Fight_PleaseDesBase = 4139;				//请摧毁顶路两座防御塔，取得竞赛优势
				public const ushort Guider_Fight_GetMiddleWin = 4140;					//请注意你的主塔体力值，消灭掉他们
				public const ushort Guider_Fight_Shop = 4141;									//买完下面的装备，点击返回购买确认
				public const ushort Guider_Fight_Set = 4142;				//如果你想自己设置技能按钮和功能，可以打开菜单进行
				public const ushort Guider_Fight_CloseMap = 4143;															//如果你想关闭小地图，在菜单里面设置哦
				public const ushort Guider_Fight_Again = 4144;															//如果你想继续体验,地图左上角选择再来一局
				/// <summary>
				/// Guider_Exit at 4145 has no note but keeps the run unbroken.
				/// </summary>
				public const ushort Guider_Exit = 4145;
				public const ushort Guider_GoalFinished = 4146;						//我已完成目前的指引了,点击退出按钮退出游戏体验
	
		//!=================================================================================================== 进阶指引
	     public const ushort Guider_ChangeTarget = 4147;			    			//你们暂时收集到这么多情报
	     public const ushort Guider_AttackTarget = 4148;			    				//跟着标记移动到目的地再次击杀
	     public const ushort Guider_LearnSkill = 4149;			      				//学习了一个技能的英雄可以使用一个技能了
	     public const ushort Guider_UseSkill = 4150;											//使用法师左边的前面三个技能图标，这里带颜色数值的为魔法消耗
	     public const ushort Guider_LearnAllSkill = 4151;			       			//当前能量充足，可以学习技能了！
		   public const ushort Guider_UseAllSkill = 4152;			      				//小心避免自己的英雄死亡丢失经验
			 public const ushort EndNewGuiderFight = 4153; 			      				//本繳指引保留了核心区别段落,更详细的指引请参照中级指引,请勿浪费时间
			 public const ushort EndMiddleGuiderFight = 4154; 			      			//现在英雄已升级，使用新的技能及技巧摧毁对方基地吧
             public const ushort EnterMiddleGuider = 4155;	//开始中级指引大厅
             public const ushort ClickSport = 4156;   //点击大厅右上角竞技模式
             public const ushort ClickGuider = 4157;   //选择体验场
			  public const ushort ChooseMiddleGuider = 4158;   //选择[%s]指引场,本指引将帮助新手熟悉有更多的玩法,了解世界排名、竞赛等级等很多游戏特色
			  public const ushort ClickShop = 4159;   //点击大厅的上方的商场
			   //!--购买指引
			   public const ushort ShopIntroduce = 4160;			      				//商城里面是你竞赛取胜后可以购买的地方，里面都是很多好东西，值得你购买提升自己的英雄属性
			   public const ushort ClickThings = 4161;			      				//点击购物图标，进入改项目
			   public const ushort ThingsIntroduce = 4162;			      				//在购物这一功能栏，你可以购买各种你所需的物品，按照自己需求进行选择
			   public const ushort ClickLottery = 4163;			      				//接着购买页面，点击悬赏抽奖，这个功能可以通过每天抽奖的形式让你拥有更多的东西
			   public const ushort LotteryIntroduce = 4164;			      				//虽然悬赏抽奖也需要付费购买，但是你可以免费转一次哈，转中的东西就是你的啦
			   public const ushort ClickFreeLottery = 4165;			      				//点击免费按钮抽奖
			   public const ushort GetLotteryReward = 4166;			      				//你获得了100金币的奖励，请点击确认收下
             public const ushort ClickInfo = 4167;	//大厅左边为你展示了一个包含着满头白发却睿智幽默的友善老爷爷--智叉
             public const ushort ClickBag = 4168;	//点击英雄头像，进入背包查看背包物品
             public const ushort ClickThingsIcon = 4169;	//点击已购买的小凤凰之翼
             public const ushort ClickUseThings = 4170;	//背包物品使用一次，他将省下0.5的市场价格
             public const ushort UseThingsSucceed = 4171;	//设置技能物品成功
             public const ushort ClickInfoTitle = 4172;	//返回智叉，点击智叉标题帐户功能-->帐户信息
             public const ushort BuffInfo = 4173;	//这里显示游戏赢取的各种奖励，你可以购买更多的英雄和皮肤,提示2-提高英雄的属性值
             //!--竞赛指引
             public const ushort PVE3V3 = 4174;			      				//点击人机模式
             public const ushort ClickReward = 4175;			      				//智叉(头像处)的奖励页
             public const ushort ClickGetSignReward = 4176;			      				//领取本日奖励
             public const ushort ClickBack = 4177;			      				//点击返回大厅
             //!--天赋指引
             public const ushort ClickAbility = 4178;			      				//点击天赋面板
             public const ushort TalentInfo1 = 4179;			      									//天赋共有神使,行者,战士,暗杀,圣者五条天赋分支,拥有数值加成，消耗更少的魔力，技能攻击范围降低，技能冷却时间缩短,装备攻击范围
             public const ushort TalentInfo2 = 4180;			      				//每个系有九个技能点,分别在不同的等级学会下一个技能,第一个技能每4级学会,一条路线总共需要36级才能走完，这是一个非常高属性加成行为。
             public const ushort TalentInfo3 = 4181;			      				//你可以不停的重新设计你的技能路线，帮助你玩儿好不同的风格，解决英雄的局限，但会花去你相应的金额.
             //!-- 守护石指引
             public const ushort ClickMag = 4182;			      				//点击智叉（头像处）上端的守护之灵
             public const ushort MagInfo1 = 4183;			      				//此功能可以增加你的英雄属性，但是需要由很多等级的守护石满足排列才有用,可分配金币制作
             public const ushort MagInfo2 = 4184;			      				//当你拥有足够的守护石，就可以进行守护石排列分配了
             public const ushort MagInfo3 = 4185;			      				//点击升级/自动分配，即可点亮该区域守护石
		//!=================================================================================================== 中级指引练习区域
             public const ushort ClickPVE3V3 = 4186;

             public const ushort AdvanceTaskKillSolider = 4187;//去摧毁最近的防御塔
             public const ushort AdvanceTaskKillNature = 4188;//打击场上的野怪赢取金钱
             public const ushort AdvanceTaskGetBuff = 4189;//当你拥有了一些蓝BUFF或者红BUFF再去摧毁一个最近的防御塔
             public const ushort AdvanceTaskDesBuild = 4190;//摧毁防御塔的任务

             /// <summary>
             /// 4191 to 4199 are unused. This last guidance run takes 4200 to 4215 in order.
             /// </summary>
             public const ushort Guider_Fight_AdvanceBuy = 4200;          	//购买指引所提供的优势装备
		     public const ushort Guider_Fight_AdvanceKillNeutral = 4201;   //击杀场上野怪以获取资源
             public const ushort Guider_Fight_AdvanceRedBuff = 4202;   //红BUFF
             public const ushort Guider_Fight_AdvanceBuleBuff = 4203;   //蓝BUFF
             public const ushort Guider_Fight_AdvanceGetBigSolider = 4204;   //随着时间的增加,你所击杀的士兵会更加巨大,请分配英雄打击该类目标.
		     public const ushort Guider_Fight_AdvanceKillFengHuang = 4205;   //击杀此类单位获取大量点劵,点击左下的坐标即可快速定位
             public const ushort Guider_Fight_AdvanceKillLong = 4206;   //击杀此类单位获取大量材料和点劵，点击左下的坐标即可快速定位
		     public const ushort Guider_Fight_AdvanceBuyHp = 4207;   //在回城后靠近左下方水晶补充体力
             public const ushort Guider_Fight_AdvanceBuyMp = 4208;   //在回城后靠近左下方水晶补充体力法力
		     public const ushort Guider_Fight_AdvanceBackBase = 4209;   //返回基地，可以快速恢复体力和魔力
             public const ushort Guider_Fight_AdvanceAttackHero = 4210;   //优先打击对方英雄．
		     public const ushort Guider_Fight_CanLearnSkillFour = 4211;   //我已经学会了终极技能来
		     public const ushort Guider_Fight_AdvanceGetHurt = 4212;   //进阶指引里你的英雄不会受到伤害，因为主塔非常靠近左上角，右下角的国岸大陆其实才是你要摧毁的主塔位置.
		     public const ushort Guider_Finht_ChooseTarget = 4213;   //靠近蓝色标记
		     /// <summary>
		     /// Guider_Fight_AttackTarget at 4214 is a different key from Guider_AttackTarget at
		     /// 4148.
		     /// </summary>
		     public const ushort Guider_Fight_AttackTarget = 4214;   //请靠近击杀目标
		     public const ushort Guider_Fight_DoSkill = 4215;   //请对敌方英雄使用技能
		    //2008.10.8临时队员指引
			public const ushort LeagueBase = 5000;						//联盟原时信息基础
			public const ushort LeagueTime = 5001;                       //时间
			public const ushort LeagueRet = 5002;                        //轮空
			public const ushort LeagueLevelDown = 5003;                  //递减联盟排名范围【{0}】级
			public const ushort LeagueLevelUpStart = 5004;               //开始对本杯赛名额发起冲击
			public const ushort LeagueLevelUpScc = 5005;                 //本杯赛获得自己的名额。
			public const ushort LeagueLevelUpFail = 5006;                //本杯赛获得名额失败
			public const ushort LeagueExtendingRange = 5007;             //扩大联盟排名范围【{0}】级
			public const ushort LeagueNoLevel = 5008;                    //序列没有可挑战对象的等级
			public const ushort LeaguePlayerLevle = 5009;                //本局属于%s排位赛
            /// <summary>
            /// LeagueLevel1 to LeagueLevel6 take 5011 to 5016, so each is 5010 plus the number in
            /// its name; for example LeagueLevel4 is 5014.
            /// </summary>
            public const ushort LeagueLevel1 = 5011;                                       //1级
            public const ushort LeagueLevel2 = 5012;													  //2级
            public const ushort LeagueLevel3 = 5013;													  //3级
            public const ushort LeagueLevel4 = 5014;                                       //4级
            public const ushort LeagueLevel5 = 5015;                                       //5级
            public const ushort LeagueLevel6 = 5016;                                       //6级
            /// <summary>
            /// 5017 to 5020 are unused. Each LeagueSubLevel value is 5020 plus its number, so
            /// LeagueSubLevel3 is 5023.
            /// </summary>
            public const ushort LeagueSubLevel1 = 5021;                                    //1阶
            public const ushort LeagueSubLevel2 = 5022;                                    //2阶
            public const ushort LeagueSubLevel3 = 5023;                                    //3阶
            public const ushort LeagueSubLevel4 = 5024;                                    //4阶
            public const ushort LeagueSubLevel5 = 5025;												  //5阶
			/// <summary>
			/// ActiveTime and ActiveLvLimit continue right after LeagueSubLevel5. That leaves no
			/// free number for a sixth sub-level.
			/// </summary>
			public const ushort ActiveTime = 5026;						//活动开始时间
		    public const ushort ActiveLvLimit = 5027;					//活动等级限制
			//--等级活动备份
		    public const ushort LeaguePosStr = 5063;                     //排位系数
            public const ushort LeagueUpStr = 5064;                      //序列升级积分
            public const ushort LeagueHonerStr = 5065;                   //积分

            public const ushort LeaguePromoted = 5066;                  //在征程中带领全队晋级
            public const ushort LeaguePromotedFail = 5067;              //在征程中出师未捷
            public const ushort LeagueSetLv = 5068;                     //设置难度成功，需选择进入本局才有效，如果匹配过的无效。
            public const ushort LeagueDemotion = 5069;					//在征程中全军覆没
            /// <summary>
            /// 5070 is the highest value in the class.
            /// </summary>
            public const ushort LeagueCanPromote = 5070;				//在征程中 1队晋级过关
	}
}
