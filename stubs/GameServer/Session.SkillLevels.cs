// Stands in for the game's server (not part of this project, not rebuilt): a hero's skill learning in a fight, plain.
// A hero has its role's four skills (tb_roles Skill1-4) from the fight's start, each at the level that its id ends in
// (SkillID 1011: level 1); learning one raises it to the next id when tb_skills holds that level.
using System;
using Game;
using Game.MessagePacket;
using MyNetwork;

namespace GameServer
{
    partial class Session
    {
        /// <summary>
        /// 1221 (SendLevelUpSkill) PktByte [skill index 0-3]: the skill's next level (id + 1) when tb_skills holds it, else
        /// the skill stays at the level it has. Answer 1343 (HandleSkillLevelUp) PktSkillLevelUp [index][skill id][full
        /// cooldown in tenths of a second].
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_LEARN_SKILL)]
        void HandleLearnSkill(PacketBuffer msg)
        {
            lock (Store.Locker)
            {
                Unit me = Hero;
                int index = msg.GetInt8(4);
                if (me == null || index >= me.Skills.Length || me.Skills[index] == 0)
                    return;
                ushort next = (ushort)(me.Skills[index] + 1);
                bool raised = Fight.Skill(next) != null;
                if (raised)
                    me.Skills[index] = next;
                Say(Player.NickName + " learns skill " + index + ": " + (raised ? "skill " + next : "skill " + me.Skills[index] + " stays, the tables hold no next level"));
                SkillValues skill = Fight.Skill(me.Skills[index]);
                ToFight(Player.Fight, Pkt(MsgType.MSG_GAME_SERVER_SKILL_LEVELUP, new PktSkillLevelUp
                {
                    Index = (byte)index, SkillID = me.Skills[index], MaxCDTime = (ushort)(skill != null ? skill.Cooldown : 0),
                }), p => p == Player);
            }
        }
    }
}
