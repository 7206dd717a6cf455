/*
 * Starts the effect groups named by a skill's fields and records, per actor ObjectID, which skills
 * currently have a buff on that actor. Casting and ready effects go straight to EffectManager. A
 * casting effect is scaled by the ratio of the actual duration to the table KeepTime. A buff is
 * recorded in ActiveBuffs when activated. Its record is removed and its group's effects destroyed
 * when it is deactivated or when all of the actor's buffs are cleared. Clear forgets every record
 * without destroying any effect.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine;

namespace Game
{
    /// <summary>
    /// 技能特效管理: 吟唱/释放特效, 以及角色身上作用中的技能(buff)特效
    /// </summary>
    public static class SkillManager
    {
        //角色ObjectID -> 作用中的技能
        private static Dictionary<int, List<TySkill>> ActiveBuffs = new Dictionary<int, List<TySkill>>();

        /// <summary>释放技能时的特效 KeepTime:持续技能的时间(秒) 特效按此时间放缓</summary>
        public static void PrepareSkillEffects(TySkill Skill, ActorController Actor, ActorController Target, Vector3 TargetPos, float KeepTime = 0f)
        {
            if (Skill == null || Actor == null || Skill.SkillEffect <= 0)
            {
                return;
            }
            float DelayFactor = 1f;
            if (KeepTime > 0 && Skill.KeepTime > 0)
            {
                // E.g. an actual KeepTime of 3 s on a skill whose table KeepTime is 2 gives 1.5.
                // If either value is zero or below, the factor stays 1.
                DelayFactor = KeepTime / Skill.KeepTime;
            }
            EffectManager.CreateEffectByGroupID(Skill.SkillEffect, Actor.gameObject, Target != null ? Target.gameObject : null,
                TargetPos, DelayFactor, false, 0, Actor == GameGloble.MainActor);
        }

        /// <summary>吟唱特效</summary>
        public static void ReadySkillEffect(TySkill Skill, ActorController Actor, ActorController Target, Vector3 TargetPos)
        {
            if (Skill == null || Actor == null || Skill.ReadyEffect <= 0)
            {
                return;
            }
            EffectManager.CreateReadyEffect(Skill.ReadyEffect, Actor, Target, TargetPos);
        }

        /// <summary>技能开始作用于角色</summary>
        public static void ActiveBuffSkillEffects(ActorController Actor, TySkill Skill)
        {
            if (Actor == null || Skill == null)
            {
                return;
            }
            List<TySkill> Buffs;
            // An actor's list is created with its first buff and lives until
            // DeactiveAllBuffSkillEffects or Clear removes it.
            if (!ActiveBuffs.TryGetValue(Actor.ObjectID, out Buffs))
            {
                Buffs = new List<TySkill>();
                ActiveBuffs.Add(Actor.ObjectID, Buffs);
            }
            // Contains compares TySkill references, since the class has no Equals override.
            // Activating the same table entry twice therefore neither adds it again nor restarts
            // its effect.
            if (Buffs.Contains(Skill))
            {
                return;
            }
            Buffs.Add(Skill);
            if (Skill.BuffEffect > 0)
            {
                EffectManager.CreateEffectByGroupID(Skill.BuffEffect, Actor, null, Vector3.zero);
            }
        }

        /// <summary>技能停止作用于角色</summary>
        public static void DeactiveBuffSkillEffects(ActorController Actor, TySkill Skill)
        {
            if (Actor == null || Skill == null)
            {
                return;
            }
            List<TySkill> Buffs;
            if (ActiveBuffs.TryGetValue(Actor.ObjectID, out Buffs))
            {
                Buffs.Remove(Skill);
            }
            // The group's effects are destroyed even when no record existed for this actor or
            // skill.
            DestroyGroupEffects(Skill.BuffEffect, Actor);
        }

        /// <summary>去除角色身上全部技能特效</summary>
        public static void DeactiveAllBuffSkillEffects(ActorController Actor)
        {
            if (Actor == null)
            {
                return;
            }
            List<TySkill> Buffs;
            if (ActiveBuffs.TryGetValue(Actor.ObjectID, out Buffs))
            {
                for (int i = 0; i < Buffs.Count; i++)
                {
                    DestroyGroupEffects(Buffs[i].BuffEffect, Actor);
                }
                // Dropping the actor's entry after its recorded buff effects are destroyed means a
                // later buff starts a fresh list.
                ActiveBuffs.Remove(Actor.ObjectID);
            }
        }

        private static void DestroyGroupEffects(int GroupID, ActorController Actor)
        {
            // A group ID of zero or below means no effect, matching the > 0 checks used when
            // effects are created.
            if (GroupID <= 0)
            {
                return;
            }
            EffectSpace.TEffectGroup Group = EffectSpace.EffectGroupList.Find(GroupID);
            if (Group == null)
            {
                return;
            }
            for (int i = 0; i < Group.Effects.Count; i++)
            {
                EffectManager.DestroyEffect(Group.Effects[i], Actor);
            }
        }

        public static void Clear()
        {
            // Only the records are dropped; no effect is destroyed here.
            ActiveBuffs.Clear();
        }
    }
}
