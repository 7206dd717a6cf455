namespace GUIGlobal
{
    /// <summary>
    /// Values start at 1, so 0 is not a member.
    /// </summary>
    public enum FightKillInfoType
    {
        Fight_BothHeroKillInfo = 1, //双方英雄击杀信息  
        Fight_SingleHeroKillInfo = 2, //单方英雄击杀信息  
    }
    /// <summary>
    /// 战斗中击杀系统数
    /// </summary>
    public enum FightKillNum
    {
        /// <summary>
        /// Values 8 and 9 are unused, and the many-player kills start at 10.
        /// </summary>
        Fight_Kill = 0,         //击杀
        Fight_FirstKill = 1,    //一血
        Fight_TwoKill = 2,      //二连杀
        Fight_ThreeKill = 3,    //三连杀
        Fight_FourKill = 4,     //四连杀
        Fight_FiveKill = 5,     //五连杀
        Fight_ShutDownKill = 6, //终结
        Fight_AllDead = 7,      //团灭

        // 十杀之后
        Fight_KillThreePlayer = 10, //2V3
        Fight_KillFourPlayer = 11,  //2V4
        Fight_KillFivePlayer = 12,  //2V5
        Fight_KillSixPlayer = 13,   //2V6
        Fight_KillSevenPlayer = 14, //2V7
        Fight_KillEightPlayer = 15, //2V8
        Fight_KillNightPlayer = 16, //2V9
        Fight_KillMoreTenPlayer = 17, //2V10以上
        /// <summary>
        /// An alias of Fight_Kill: both names compare equal, and ToString may return either one.
        /// </summary>
        Fight_Null = Fight_Kill,    //普通击杀(无连杀)

    }

    /// <summary>
    /// A value type: copying UIGlobal.shopPlayerInfo into a local makes a separate copy, so changes
    /// must be written back to the field.
    /// </summary>
    public struct FightingPlayerInfo
    {
        public int HeroID;              //英雄ID
        public int Money;               //金钱
        public int PhyAp;              //物理攻击
        public int MagAp;              //魔法攻击
        public int PhyAttactHp;              //物攻硬加血
        public int MagAttactHp;              //魔法硬加血
        public int RecoverHp;              //生命回复
        public int RecoverMp;              //魔法回复
        public int PhyDefense;              //物理防御
        public int MagDefense;              //魔法防御
        public int Hp;              //生命
        public int Mp;              //魔法
        public int Explode;              //暴击
        public int ApSpeed;              //攻击速度
        public int MoveSpeed;              //移动速度 
        public int Dodge;              //闪躲
        public float AttackRange;              //攻击范围
        public float SkillCool;              //技能冷却
        public int SkillCoolP;              //技能冷却[百分比]
        public int IgnoreDef;              //无视防御
        public int IgnoreDefP;              //无视防御[百分比]
        public int IgnoreMagDef;              //无视魔防
        public int IgnoreMagDefP;              //无视魔防[百分比]
    }
}
