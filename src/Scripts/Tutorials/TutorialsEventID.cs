/*
 * Groups tutorial event IDs as byte constants, numbered 1 to 7 and then 10 for StartFight.
 */
namespace UITutorialsFeedBackSpace
{
    /// <summary>
    /// Because these are const, their values are copied into calling code at compile time, so
    /// changing one needs the callers rebuilt.
    /// </summary>
    public static class TutorialsEventID
    {
        public const byte RefreshEnemySoldier_Count_1 = 1;
        public const byte RefreshEnemySoldier_Count_4 = 2;
        public const byte RefreshHighAttackTower = 3;
        public const byte DestroyHighAttackTower = 4;
        public const byte RefreshFriendSoldier_Count_4 = 5;
        public const byte RefreshEnemySoldier_Wave_4 = 6;
        public const byte RefreshFriendSoldier2_Count_4 = 7;
        public const byte StartFight = 10;
        public const byte GiveCamp1Gold500 = 1;
    }
}
