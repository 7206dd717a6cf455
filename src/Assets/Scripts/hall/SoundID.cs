/// <summary>
/// 界面音效ID(与 UIGlobal.SEID_* 同表)
/// </summary>
public enum SoundID
{
    BtnClick = 300001,      //按钮点击 UIGlobal.SEID_Click
}
