/*
 * Attaches an effect to any GameObject. Position and Rotation are read live from its transform,
 * and an ActorLocal offset is taken in that object's local space. When the object is missing, each
 * getter logs, ends the owning effect and returns a neutral value. BoneRotation is not overridden,
 * so reading it always ends the effect through the base class.
 */
using UnityEngine;
//法术对象类型的特效目标
namespace EffectSpace
{
    public class EffectTargetMagicObject : EffectTarget
    {
        protected GameObject MagicObject;

        /// <summary>
        /// The object is not checked here, so a missing object shows up only on the first getter
        /// read.
        /// </summary>
        public EffectTargetMagicObject(EffectObject parent, GameObject magicObject, EffectTargetInfo TargetInfo)
        {
            Parent = parent;
            targetType = TargetType.MagicObject;
            MagicObject = magicObject;

            OffsetType = TargetInfo.OffsetType;
            Offset = TargetInfo.Offset;
        }

        protected override Vector3 GetOffset()
        {
            switch (OffsetType)
            {
                // ActorLocal means the object's own space here. BoneLocal goes to the base, which
                // warns and uses the raw offset.
                case EffectOffsetType.ActorLocal:
                    {
                        if (MagicObject != null)
                        {
                            return MagicObject.transform.TransformPoint(Offset) - MagicObject.transform.position;
                        }
                        else
                        {
                            Debug.LogWarning(Parent.EffectID + "'s Magic is null");
                            Parent.End();
                            break;
                        }
                    }
                default:
                    return base.GetOffset();
            }
            return Offset;
        }

        public override GameObject TargetObject
        {
            get
            {
                if (MagicObject)
                {
                    return MagicObject;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "'s Magic is null");
                    Parent.End();
                    return null;
                }
            }
        }

        public override Vector3 Position
        {
            get
            {
                if (MagicObject)
                {
                    return MagicObject.transform.position + GetOffset();
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "'s Magic is null");
                    Parent.End();
                    return Vector3.zero;
                }
            }
        }

        public override Quaternion Rotation
        {
            get
            {
                if (MagicObject)
                {
                    return MagicObject.transform.rotation;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "'s Magic is null");
                    Parent.End();
                    return Quaternion.identity;
                }
            }
        }

        public override bool Active
        {
            get
            {
                // Unlike the actor targets, which just return false, a missing object here also
                // ends the effect.
                if (MagicObject)
                {
                    return MagicObject.activeInHierarchy;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "'s Magic is null");
                    Parent.End();
                    return false;
                }
            }
        }
    }
}
