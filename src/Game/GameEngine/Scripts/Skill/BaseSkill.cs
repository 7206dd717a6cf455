/*
 * Declares a skill cost record holding two type and amount pairs, and SkillExpendType, whose
 * implicit values run from MP at 1 to Gold at 5.
 */
using UnityEngine;
using Game;
using Game.MessagePacket;
using HeroVoiceSpace;
using BeldeTo;
using MyNetwork;

namespace Game
{
    public struct SkillExpendInfo
    {
        public SkillExpendType ExpendType1;
        public float ExpendValue1;
        public SkillExpendType ExpendType2;
        public float ExpendValue2;
    }
    public enum SkillExpendType
    {
        None = 0,
        MP = 1,
        MaxMp,
        HP,
        MaxHp,
        Gold,
    }
}
