/// <summary>
/// 界面音效ID(与 UIGlobal.SEID_* 同表)
/// </summary>
public enum SoundID
{
    BtnClick = GUIGlobal.UIGlobal.SEID_Click,      //按钮点击
}
