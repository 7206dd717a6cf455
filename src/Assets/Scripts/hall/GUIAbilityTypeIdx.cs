/// <summary>
/// 能力界面(Hall_Ability)页签内的子页索引, GuiGotoAbility(页签, 子页)
/// </summary>
public enum GUIAbilityTypeIdx
{
    Skill = 0,      //技能强化
}
