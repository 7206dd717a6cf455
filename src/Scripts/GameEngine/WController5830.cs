/*
 * Drives a weapon's own Animation in step with its holder's animation. ProcessStateChange maps
 * role animation names: attack, attack2 and skill1 queue the weapon's "attack" or "skill1" clip
 * through DelayPlay. When the weapon is not already in Attack state, it first plays "change2" and
 * adds a 0.1 s delay. PlayAnimation sets the clip speed, updates State according to the clip name,
 * and plays through the base class. Each frame, Update counts time since the last attack or skill;
 * after 5 s in Attack it plays "change1", which sets the state back to Idle.
 */
using UnityEngine;
using System;

namespace GameEngine
{
    public class WController5830 : WeaponController
    {
        /// <summary>
        /// The same value is exposed through the State property.
        /// </summary>
        public WeaponState currentWeaponState = WeaponState.None;
        public string currentAnimationName = string.Empty;

        //在武器状态为攻击状态后
        private const float IDLETIME = 5f;
        /// <summary>
        /// Set by attack and skill1, and cleared only when change1 is played from
        /// ProcessDetectWeapon.
        /// </summary>
        private bool mDetectWeaponFlag = false;
        private float mDetectRecordTime = 0;
        private float mSpeed = 1;
        private string mAnimationName = string.Empty;

        #region 属性
        public WeaponState State
        {
            get
            {
                return currentWeaponState;
            }
            set
            {
                currentWeaponState = value;
            }
        }
        #endregion

        public void Awake()
        {
            // Without an Animation component, later playback calls only log a message and play
            // nothing.
            weaponAnimation = gameObject.GetComponent<Animation>();
            if (weaponAnimation == null)
            {
                Debug.LogWarning("Error,Current Weapon Animation Is Not Exist!");
                return;
            }
        }

        void Update()
        {
            ProcessDetectWeapon();
        }

        protected override void PlayAnimation(string AnimationName, float speed)
        {
            currentAnimationName = AnimationName;
            // The speed is set only when the clip exists, but the state below is still updated
            // even when it does not.
            if (weaponAnimation && weaponAnimation[AnimationName])
            {
                weaponAnimation[AnimationName].speed = speed;
            }

            switch (AnimationName)
            {
                case "change1":
                    currentWeaponState = WeaponState.Idle;
                    // The enum second argument selects the base-class overload, so this does not
                    // recurse into the float overload.
                    PlayAnimation(AnimationName, AnimationPlayType.Play);
                    break;
                case "change2":
                    currentWeaponState = WeaponState.Attack;
                    PlayAnimation(AnimationName, AnimationPlayType.Play);
                    break;
                case "attack":
                    currentWeaponState = WeaponState.Attack;
                    PlayAnimation(AnimationName, AnimationPlayType.Play);
                    break;
                case "skill1":
                    currentWeaponState = WeaponState.Attack;
                    PlayAnimation(AnimationName, AnimationPlayType.Play);
                    break;
                default:
                    PlayAnimation(AnimationName, AnimationPlayType.Play);
                    break;
            }
        }

        public override void ProcessStateChange(string roleAnimationName, float speed = 1)
        {
            float delayTime = 0.0f;

            mSpeed = speed;
            switch (roleAnimationName)
            {
                case "stand":
                    break;
                case "run":
                    break;
                case "attack":
                case "attack2":
                    mAnimationName = "attack";
                    mDetectWeaponFlag = true;
                    // Resetting the timer restarts the idle countdown, so attacks less than 5 s
                    // apart keep the weapon in Attack.
                    mDetectRecordTime = 0;

                    //当前攻击状态不是战斗状态的时候，添加时间差，确保播放shell动作
                    if (State != WeaponState.Attack)
                    {
                        delayTime = 0.1f;
                        //先播放changeState == 2的动画
                        PlayAnimation("change2", speed);
                    }
                    // When the weapon is already in Attack, the delay is zero, but the call still
                    // goes through Invoke by method name.
                    Invoke("DelayPlay", delayTime);
                    
                    break;
                case "die":
                    break;
                case "skill1":
                    mAnimationName = "skill1";
                    mDetectWeaponFlag = true;
                    mDetectRecordTime = 0;

                    //当前攻击状态不是战斗状态的时候，添加时间差，确保播放shell动作
                    if (State != WeaponState.Attack)
                    {
                        delayTime = 0.1f;
                        //先播放changeState == 2的动画
                        PlayAnimation("change2", speed);
                    }
                    Invoke("DelayPlay", delayTime);

                    break;
                case "skill2":
                    break;
                case "skill3":
                    break;
                case "skill4":
                    break;
                default:
                    Debug.LogWarning("Can't Recognise Animation Name!");
                    break;
            }
        }

        void DelayPlay()
        {
            // Both callers set mAnimationName before invoking, so this guard only catches a call
            // made before any attack or skill.
            if (String.IsNullOrEmpty(mAnimationName))
            {
                Debug.LogWarning("mAnimationName Is Null!!");
                return;
            }
            //播放mAnimationName对于的动作
            PlayAnimation(mAnimationName, mSpeed);
        }

        protected override void ProcessDetectWeapon()
        {
            #region 当前需要计算角色状态切换到休闲
            if (mDetectWeaponFlag)
            {
                mDetectRecordTime += Time.deltaTime;
                // Example: after one attack at time 0 and none later, change1 plays once the
                // summed frame times reach 5 s. If the state is no longer Attack by then, the flag
                // stays set and the check repeats every frame.
                if (mDetectRecordTime >= IDLETIME)
                {
                    if (State == WeaponState.Attack)
                    {
                        mDetectWeaponFlag = false;
                        PlayAnimation("change1", mSpeed);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Only the state and the current clip name are cleared; the detection flag and its timer
        /// keep running.
        /// </summary>
        public override void ResetWeaponState()
        {
            State = WeaponState.None;
            currentAnimationName = String.Empty;
        }
    } 
}
