namespace GUIGlobal
{
    public enum ItemAbility    //装备属性 ID
    {
        /// <summary>
        /// START and END share values with real entries (START = MAX_HP = 1), so an inclusive
        /// START..END loop visits all 22 abilities.
        /// </summary>
        ABILITY_START = (int)1,
        ABILITY_MAX_HP = (int)1,    //1 +最大生命
        ABILITY_MAX_MP,             //2 +最大魔法
        ABILITY_ATTACK,             //3 +物理攻击
        ABILITY_MAGIC,              //4 +魔法攻击
        ABILITY_ATT_SPEED,          //5 +攻击速度
        ABILITY_SKILL_CD,           //6 +技能冷却
        ABILITY_ATT_RANGE,          //7 +攻击范围
        ABILITY_SPEED,              //8 +移动速度
        ABILITY_CRITICAL_RATE,      //9 +暴击率

        ABILITY_CRITICAL_POWER,     //10 +暴击倍率
        ABILITY_DODGE_RATE,         //11 +闪避率
        ABILITY_ATTACK_TAKE_HP,     //12 +物理吸血
        ABILITY_MAGIC_TAKE_HP,      //13 +魔法吸血
        ABILITY_DEFENSE,            //14 +物理防御
        ABILITY_MAGIC_DEFENSE,      //15 +魔法防御
        ABILITY_INC_HP,             //16 +生命回复
        ABILITY_INC_MP,             //17 +魔法回复
        ABILITY_VISION,             //18 +视野范围
        ABILITY_ADD_GOLD,           //19 +天赋点

        ABILITY_DAMAGE_RATE,        //20 +风之护盾，伤害吸收
        ABILITY_ATTACK_DEFENSE,     //21 +物理攻击力，物理防御力，物理吸血，减少对方物理攻击，回复生命
        ABILITY_MAGIC_ATTDEFENSE,   //22 +魔法攻击力，魔法防御力，魔法吸血，减少对方魔法攻击，回复生命
        /// <summary>
        /// Set by hand to equal the last entry's implicit value, 22. An ability added after it is
        /// left out of the range unless this is raised.
        /// </summary>
        ABILITY_END = (int)22
    }
}
