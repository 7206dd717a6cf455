/*
 * Base for whatever an effect is attached to. It holds the owning effect, the target kind, and an
 * offset with its mode. Each virtual getter here logs a warning, calls End on the owning effect
 * and returns a neutral value, so a subclass overrides only the queries it can answer. GetOffset
 * turns the configured offset into a world-space displacement.
 */
using System;
using UnityEngine;

namespace EffectSpace
{ 
    //所有特效目标的基类
    public abstract class EffectTarget
    {
        public enum TargetType
        {
            Actor,
            Postion,
            MagicObject,
        }

        protected TargetType targetType;        //Target类型
        protected EffectObject Parent;          //所属特效
        
        protected EffectOffsetType OffsetType;  //偏移方式
        protected Vector3 Offset;               //偏移值

        protected EffectTarget() { }

        protected virtual Vector3 GetOffset()
        {
            switch (OffsetType)
            {
                case EffectOffsetType.ActorLocal:
                    Debug.LogWarning(Parent.EffectID + "  Wrong Type! Don't have Actor");
                    break;
                case EffectOffsetType.BoneLocal:
                    Debug.LogWarning(Parent.EffectID + "  Wrong Type! Don't have ActorBone");
                    break;
                case EffectOffsetType.World:
                    return Offset;
                case EffectOffsetType.EffectLocal:
                    // Rotates and scales the offset by the effect's own transform. Subtracting its
                    // position leaves only the displacement.
                    return Parent.transform.TransformPoint(Offset) - Parent.transform.position;

            }
            // ActorLocal and BoneLocal fall through to here after their warning and use the raw
            // offset unchanged.
            return Offset;
        }

        public virtual GameObject TargetObject
        { 
            get 
            {
                Debug.LogWarning(Parent.EffectID + "   Don't have Object");
                Parent.End();
                return null; 
            } 
        }

        public virtual Vector3 Position
        {
            get 
            {
                Debug.LogWarning(Parent.EffectID + "   Don't have Position");
                Parent.End();
                return GetOffset(); 
            } 
        }

        public virtual Quaternion BoneRotation
        { 
            get 
            {
                Debug.LogWarning(Parent.EffectID + "   Don't have BoneRotation");
                Parent.End();
                return Quaternion.identity; 
            } 
        }

        public virtual Quaternion Rotation
        { 
            get 
            {
                Debug.LogWarning(Parent.EffectID + "   Don't have Rotation");
                Parent.End();
                return Quaternion.identity; 
            } 
        }

        public TargetType Type
        {
            get { return targetType; }
        }

        /// <summary>
        /// Stays true unless a subclass can tell that its target is gone.
        /// </summary>
        public virtual bool Active { get { return true; } }
    }
}
