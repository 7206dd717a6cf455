/// <summary>
/// No access modifier, so this top-level enum is internal to the assembly.
/// </summary>
enum FriendType
{
    FriendType_FriendList = 0,//共同好友
    FriendType_FriendRecord = 1,//共同战绩
}
