/*
 * Attaches an effect to a live actor. The constructor resolves the bone once, and Position is
 * recomputed on every read from the actor's Top or Center point or that bone, plus the offset, so
 * the effect follows the actor. A getter that finds the actor or bone missing logs, ends the
 * owning effect, and returns zero or identity. Active is true only while the actor is not Deaded
 * and is active in the hierarchy.
 */
using GameEngine;
using UnityEngine;
//角色类型的特效目标
namespace EffectSpace
{ 
    public class EffectTargetActor : EffectTarget
    {
        protected ActorController Actor;        //角色
        protected ActorBoneType BoneType;       //Ta自己的骨骼
        /// <summary>
        /// Null for Center and Top, which are points from GetPos. Otherwise it is the looked-up
        /// bone, or the actor's own transform when the lookup gives null.
        /// </summary>
        protected Transform ActorBone;          //Ta自己的骨骼

        public EffectTargetActor(EffectObject parent,ActorController actor, EffectTargetInfo TargetInfo)
        {
            Parent = parent;
            // A null actor ends the effect and returns with only Parent set.
            if (actor == null)
            {
                Debug.LogWarning("Actor is null!");
                Parent.End();
                return;
            }

            targetType = TargetType.Actor;
            Actor = actor;

            BoneType = TargetInfo.Bone;
            switch (BoneType)
            {
                case ActorBoneType.Center:
                case ActorBoneType.Top:
                    ActorBone = null;
                    break;
                default:
                    ActorBone = Actor.GetBone(TranBoneType(BoneType));
                    if (ActorBone == null)
                    {
                        Debug.LogWarning(Actor.name + "'s Bone: " + BoneType.ToString() + " is null!");
                        ActorBone = Actor.transform;
                    }
                    break;
            }

            OffsetType = TargetInfo.OffsetType;
            Offset = TargetInfo.Offset;
        }

        /// <summary>
        /// Maps each ActorBoneType to the ActorController.BoneType of the same name. Any unmapped
        /// value warns and maps to Weapon. The constructor never passes Center or Top here.
        /// </summary>
        protected ActorController.BoneType TranBoneType(ActorBoneType boneType)
        {
            switch (boneType)
            {
                case ActorBoneType.Weapon:
                    return ActorController.BoneType.Weapon;
                case ActorBoneType.Head:
                    return ActorController.BoneType.Head;
                case ActorBoneType.Body:
                    return ActorController.BoneType.Body;
                case ActorBoneType.RightHand:
                    return ActorController.BoneType.RightHand;
                case ActorBoneType.LeftHand:
                    return ActorController.BoneType.LeftHand;
                case ActorBoneType.RightFoot:
                    return ActorController.BoneType.RightFoot;
                case ActorBoneType.LeftFoot:
                    return ActorController.BoneType.LeftFoot;
                case ActorBoneType.Position:
                    return ActorController.BoneType.Position;
                case ActorBoneType.Weapon2:
                    return ActorController.BoneType.Weapon2;
                default:
                    Debug.LogWarning(Parent.EffectID + "  Don't have BoneType:" + boneType.ToString());
                    return ActorController.BoneType.Weapon;
            }
        }

        protected override Vector3 GetOffset()
        {
            switch (OffsetType)
            {
                case EffectOffsetType.ActorLocal:
                    if (Actor != null)
                    {
                        // TransformPoint applies the actor's rotation and scale. For example,
                        // offset (0,0,1) on an actor with scale 1 turned 90 degrees about Y gives
                        // (1,0,0).
                        return Actor.transform.TransformPoint(Offset) - Actor.transform.position;
                    }
                    else
                    {
                        Debug.LogWarning(Parent.EffectID + "  Don't have Actor");
                        Parent.End();
                        break;
                    }
                case EffectOffsetType.BoneLocal:
                    if (ActorBone)
                    {
                        // The same conversion as ActorLocal, but in the bone's space.
                        return ActorBone.TransformPoint(Offset) - ActorBone.position;
                    }
                    else
                    {
                        Debug.LogWarning(Parent.EffectID + "  Don't have ActorBone");
                        Parent.End();
                        break;
                    }
                default:
                    return base.GetOffset();
            }
            // After a failed lookup, the raw offset is returned along with the ended effect.
            return Offset;
        }

        public override GameObject TargetObject
        {
            get
            {
                if (Actor)
                {
                    return Actor.gameObject;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID  + "'s Actor is null");
                    Parent.End();
                    return null;
                }
            }
        }

        public override Vector3 Position
        {
            get
            {
                // Falling out of the switch or missing the actor ends the effect and yields the
                // world origin.
                if (Actor != null)
                {
                    switch (BoneType)
                    {
                        case ActorBoneType.Top:
                            return Actor.GetPos(ActorController.PosType.Top) + GetOffset();
                        case ActorBoneType.Center:
                            return Actor.GetPos(ActorController.PosType.Center) + GetOffset();
                        default:
                            if (ActorBone)
                            {
                                return ActorBone.position + GetOffset();
                            }
                            else
                            {
                                Debug.LogWarning(Parent.EffectID + "   Don't have ActorBone!");
                                break;
                            }
                    }
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "   Actor is null!");
                }
                Parent.End();
                return Vector3.zero;
            }
        }

        public override Quaternion BoneRotation
        {
            get
            {
                // For Top or Center targets ActorBone is null, so reading this ends the effect.
                if (ActorBone != null)
                {
                    return ActorBone.rotation;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "   Don't have ActorBone!");
                }
                Parent.End();
                return Quaternion.identity;
            }
        }

        public override Quaternion Rotation
        {
            get
            {
                if (Actor != null)
                {
                    // Uses the actor's root rotation, not the bone's.
                    return Actor.transform.rotation;
                }
                else
                {
                    Debug.LogWarning(Parent.EffectID + "   Actor is null!");
                }
                Parent.End();
                return Quaternion.identity;
            }
        }

        public override bool Active
        {
            get
            {
                if (Actor)
                {
                    return (!Actor.Deaded) && Actor.gameObject.activeInHierarchy;
                }
                else
                {
                    return false;
                }
            }
        }
    }

}
