using System;
namespace Game
{
    /// <summary>成就任务 (tb_achievements.csv, loaded by DBAchievements)</summary>
    public class AchievementInfo
    {
        public UInt16 ID;           // 成就任务ID
        public byte Type;           // 成就类型 (1..36)
        public byte Level;          // 成就阶数 (1..5)
        public byte FactorType;     // 达成因子类型
        public UInt16 FactorValue1; // 因子值1
        public UInt16 FactorValue2; // 因子值2
        public byte AwardType;      // 奖励类型
        public int AwardValue;      // 奖励值
        public UInt16 Score;        // 积分值
        public UInt16 Title;        // 称号ID
        public UInt16 IconID;       // 图标
        public byte FactorCount;
    }

    /// <summary>成就描述 (language pack, tb_des_achievements.csv, loaded by DesAchievement)</summary>
    public class AchievementDes
    {
        public UInt16 ID;       // 成就ID
        public string Text;     // 成就描述
        public string Name;     // 成就名称
    }
}
