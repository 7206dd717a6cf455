/// <summary>
/// 技能栏中技能的状态 (UISkill.State 的值: 1 主动技能, 2 被动技能)
/// </summary>
public enum SkillState
{
    FREE = 0,       //空闲 未学习
}
