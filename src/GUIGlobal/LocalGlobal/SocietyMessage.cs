namespace GUIGlobal
{
    /// <summary>
    /// 社交信息
    /// </summary>
    public struct SocietyMessage
    {
        public string Sender;          //发送者
        public SSMType MsgType;        //信息类型
        public SCType Channel;         //频道
        /// <summary>
        /// This is null in a default struct, and invoking it then throws.
        /// </summary>
        public OnBoolEvent Operation;  //操作回调
        public string Info;            //内容
    }
}
