/// <summary>
/// No zero member, so a default BackList value matches no name.
/// </summary>
public enum BackList
{
    BanTalk = 1,//黑名单
    Shield = 2,//屏蔽
}
