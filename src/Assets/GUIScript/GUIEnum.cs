namespace GameUI
{
    /// <summary>
    /// 战斗界面按键索引(FightingSkill 按下的技能/召唤/回城/消耗品)
    /// 0~3 英雄技能, 4~5 召唤师技能, 6 回城, 7~9 消耗品(回城 + 消耗品序号)
    /// </summary>
    public static class GUIEnum
    {
        public enum PressIndex
        {
            SkillOne = 0,
            SkillTwo = 1,
            SkillThree = 2,
            SkillFour = 3,
            CallHeroOne = 4,
            CallHeroTwo = 5,
            goHome = 6,
        }
    }
}
