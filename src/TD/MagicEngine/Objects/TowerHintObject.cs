/*
 * Keeps the hint effects for one tower. Update, called each frame, shows the attack-range circle
 * when the living main actor of another camp is within the tower's reach plus ShowRangeMargin.
 * ChangeTarget creates the aim effect only when the target becomes the main actor and removes it
 * when the target stops being the main actor. AimingMainActor records which of these states the
 * tower is in. Clear removes both effects and resets that state.
 */
using UnityEngine;
using Game;
using GameEngine;

namespace TowerAttackHintManagerSpace
{
    /// <summary>
    /// 一座塔的攻击提示: 敌方塔的攻击范围圈 (主角靠近时显示), 塔瞄准主角时的瞄准线特效
    /// </summary>
    public class TowerHintObject
    {
        private ActorController Tower;
        private ActorController Target;
        private bool IsShowAttackRange = true;
        /// <summary>
        /// Records whether the aim effect exists, so it is created once per aim and removed only
        /// when it was created.
        /// </summary>
        private bool AimingMainActor = false;
        private GameObject RangeEffect;

        private const float ShowRangeMargin = 20f;     //进入攻击范围外此距离内时显示范围圈

        public TowerHintObject(ActorController ThisTower)
        {
            Tower = ThisTower;
        }

        public void SetIsShowAttackRange(bool Value)
        {
            IsShowAttackRange = Value;
            // While the flag is false, Update computes Show as false, so the circle stays hidden.
            if (!Value && RangeEffect != null)
            {
                RangeEffect.SetActive(false);
            }
        }

        /// <summary>塔改变攻击目标</summary>
        public void ChangeTarget(ActorController ThisTarget)
        {
            Target = ThisTarget;
            bool AimMainActor = Target != null && Target == GameGloble.MainActor;
            // Acts only on a change of state. Switching between two targets that are not the main
            // actor touches no effect.
            if (AimMainActor && !AimingMainActor)
            {
                EffectManager.CreateEffectByGroupID(TowerAttackHintManager.AimEffectID, Tower, Target, Vector3.zero);
            }
            else if (!AimMainActor && AimingMainActor)
            {
                RemoveAimEffect();
            }
            AimingMainActor = AimMainActor;
        }

        public void Update()
        {
            if (Tower == null)
            {
                return;
            }
            // A dead tower or a missing or dead target drops the aim effect through ChangeTarget.
            if (AimingMainActor && (Target == null || Target.Deaded || Tower.Deaded))
            {
                ChangeTarget(null);
            }

            ActorController MainActor = GameGloble.MainActor;
            // With AttackRange 100 and Radius 10, the circle is shown while the main actor is
            // within 100 + 10 + 20 = 130 in XZ.
            bool Show = IsShowAttackRange && MainActor != null && !MainActor.Deaded && !Tower.Deaded
                && MainActor.Camp != Tower.Camp
                && MyGeometry.PosDistanceXZ(Tower.Position, MainActor.Position) <= Tower.AttackRange + Tower.Radius + ShowRangeMargin;
            // Created once on the first Show, then only switched on and off.
            if (Show && RangeEffect == null)
            {
                RangeEffect = GameGloble.InstantiateEffect("targetRange");
                if (RangeEffect != null)
                {
                    // Full diameter of the reach: (100 + 10) * 2 = 220, applied on x and z.
                    float Size = (Tower.AttackRange + Tower.Radius) * 2f;
                    RangeEffect.transform.parent = Tower.transform;
                    RangeEffect.transform.localPosition = GameGloble.SelectedEffectOffset;
                    RangeEffect.transform.localScale = new Vector3(Size, 1f, Size);
                }
            }
            if (RangeEffect != null && RangeEffect.activeSelf != Show)
            {
                RangeEffect.SetActive(Show);
            }
        }

        public void Clear()
        {
            if (AimingMainActor)
            {
                RemoveAimEffect();
                AimingMainActor = false;
            }
            if (RangeEffect != null)
            {
                Object.Destroy(RangeEffect);
                RangeEffect = null;
            }
            Target = null;
        }

        private void RemoveAimEffect()
        {
            EffectSpace.TEffectGroup Group = EffectSpace.EffectGroupList.Find(TowerAttackHintManager.AimEffectID);
            if (Group == null || Tower == null)
            {
                return;
            }
            // Passes each effect of the aim group, together with this tower, to
            // EffectManager.DestroyEffect. If the group or tower is missing, nothing is removed.
            for (int i = 0; i < Group.Effects.Count; i++)
            {
                EffectManager.DestroyEffect(Group.Effects[i], Tower);
            }
        }
    }
}
