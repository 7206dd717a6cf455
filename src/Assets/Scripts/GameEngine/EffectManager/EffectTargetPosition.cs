/*
 * Targets a fixed world point: Position is the stored point plus the base GetOffset. All other
 * getters use EffectTarget's defaults, which end the effect when read.
 */
using UnityEngine;
//坐标类型的特效目标
namespace EffectSpace
{ 
    public class EffectTargetPosition : EffectTarget
    {
        protected Vector3 TargetPosition;

        public EffectTargetPosition(EffectObject parent, Vector3 targetPosition, EffectTargetInfo TargetInfo)
        {
            Parent = parent;
            targetType = TargetType.Postion;
            TargetPosition = targetPosition;

            OffsetType = TargetInfo.OffsetType;
            Offset = TargetInfo.Offset;
        }

        public override Vector3 Position
        {
            get { return TargetPosition + GetOffset(); }
        }
    }
}
