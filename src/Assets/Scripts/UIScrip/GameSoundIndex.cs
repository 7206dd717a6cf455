namespace LogGUIData
{
    /// <summary>
    /// 个人信息界面的音效ID(与 UIGlobal.SEID_* 同表)
    /// </summary>
    public static class GameSoundIndex
    {
        public const int button_tab = GUIGlobal.UIGlobal.SEID_ClickTitle;   //切换选项卡
        public const int button_choose = GUIGlobal.UIGlobal.SEID_Click;     //选择
        public const int button_cancel = GUIGlobal.UIGlobal.SEID_Back;      //取消
        public const int cup_open = GUIGlobal.UIGlobal.SEID_Notice;         //打开界面
    }
}
