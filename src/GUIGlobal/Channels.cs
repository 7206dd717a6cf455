/// <summary>
/// 世界频道类型设定
/// </summary>
public enum SocialType
{
    Login_Chat = 1,     //登录聊天
    Hall_Horn = 2,      //大厅喇叭
    Hall_World = 3,     //大厅世界
    Hall_Guild = 4,     //大厅公会
    Room_Army = 5,      //房间军团
    Room_All = 6,       //房间房间
    Fight_OurSide = 7,  //战场 本方
    Fight_AllSide = 8,  //战场全部
    /// <summary>
    /// Values 9 to 19 are skipped, so Fight_Judge is 20, not 9.
    /// </summary>
    Fight_Judge = 20,       //评论
}

namespace GUIGlobal
{
    public struct ChannelTxt
    {
        public SCType Channel;
        public string Text;
    }
}
