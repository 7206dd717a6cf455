/*
 * Abstract base for weapon controllers. It holds the Animation that subclasses assign, plus
 * helpers that play or crossfade a clip, or report whether a clip is playing. Each helper acts
 * only when both the component and the named clip exist. Subclasses supply the speed-taking
 * PlayAnimation, idle detection, role-state handling and reset.
 */
using UnityEngine;

namespace GameEngine
{
    public abstract class WeaponController : TyGameObject
    {
        protected Animation weaponAnimation;

        protected abstract void PlayAnimation(string AnimationName, float speed);
        protected abstract void ProcessDetectWeapon();
        public abstract void ProcessStateChange(string roleAnimationName, float speed = 1);
        public abstract void ResetWeaponState();

        #region View Animation Ctrl
        /// <summary>
        /// 播放动画，或则叠加动画
        /// </summary>
        protected void PlayAnimation(string AnimationName, AnimationPlayType PlayType)
        {
            bool AnimationIsFlag = false;
            switch (PlayType)
            {
                case AnimationPlayType.Play:
                    // The Animation indexer returns null for an unknown clip name, so this check
                    // covers both a missing component and a missing clip.
                    if (weaponAnimation && weaponAnimation[AnimationName])
                    {
                        AnimationIsFlag = weaponAnimation.Play(AnimationName);
                    }
                    else
                    {
                        Debug.Log("Weapon Animation Or SubAnimation Is Null....");
                    }
                    break;
                // Unlike Play, a missing component or clip is ignored here without logging.
                case AnimationPlayType.CrossFade:
                    if (weaponAnimation && weaponAnimation[AnimationName])
                    {
                        weaponAnimation.CrossFade(AnimationName);
                    }
                    break;
            }
        }

        protected bool AnimationIsPlaying(string AnimationName)
        {
            // With no component or no such clip, the result is false instead of an exception.
            if (weaponAnimation && weaponAnimation[AnimationName])
            {
                return weaponAnimation.IsPlaying(AnimationName);
            }
            return false;
        }

        public enum AnimationPlayType
        {
            Play,
            CrossFade
        }
        #endregion
    } 
}
