using UnityEngine;

namespace GUIGlobal
{
    //信息类型
    public enum SSMType
    {
        SocietyNotice = 0,			//通知
        SocietyAsk,					//请求
        SocietyNotify,				//通告
        /// <summary>
        /// The value 3 is skipped: SocietyChat is explicitly 4, while the first three members take
        /// 0 to 2.
        /// </summary>
        SocietyChat = 4,			//聊天
    }
}
