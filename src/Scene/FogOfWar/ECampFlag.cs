namespace GameEngine
{
    /// <summary>
    /// 阵营标志(ActorController.Camp): 0 中立, 1 玩家方(蓝), 2 敌方(红)
    /// </summary>
    public enum ECampFlag : byte
    {
        CampFlag_Player = 1,
    }
}
