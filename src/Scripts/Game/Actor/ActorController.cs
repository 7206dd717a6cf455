/*
 * Drives one map actor frame by frame. Action methods such as MoveToTarget, CatchTarget, DoAttack,
 * DoSkill and ForcePositionChange set mAction, a target and timers. Update then advances that
 * action and afterwards runs the rotation, speed-boost, skill-move-type and hit-fly processors.
 * Ground placement goes through SetPosition, which raycasts to the terrain and adds the current
 * hit-fly lift. Transformation swaps the visible model and the animation component, weapons are
 * attached to bones of whichever model is active, and the HP and MP setters push their values to
 * the health bar. A dead actor only finishes its hit-fly arc until Revival or Reset.
 */
using System.Collections.Generic;
using UnityEngine;

using Game;
using GUIGlobal;

namespace GameEngine
{
    /// <summary>
    /// 地图上角色(英雄 小兵 建筑 中立)的控制Controller, 由服务器消息驱动
    /// </summary>
    public class ActorController : TyGameObject
    {
        /// <summary>角色类型</summary>
        public enum ActorType
        {
            Hero,
            soldier,
            /// <summary>
            /// Soldier is an alias with the same value as soldier, so the two compare equal.
            /// </summary>
            Soldier = soldier,
            Building,
            Neutral,
        }

        /// <summary>骨骼类型</summary>
        public enum BoneType
        {
            /// <summary>
            /// GetBone returns the actor root for Position and the attached weapon objects for
            /// Weapon and Weapon2 when they exist. Every other value is looked up as a child of the
            /// model by its enum name.
            /// </summary>
            Position,
            Weapon,
            Weapon2,
            Head,
            Body,
            RightHand,
            LeftHand,
            RightFoot,
            LeftFoot,
        }

        /// <summary>位置类型</summary>
        public enum PosType
        {
            /// <summary>
            /// GetPos returns the feet position for Foot, adds half of Height for Center and all of
            /// Height for Top.
            /// </summary>
            Foot,
            Center,
            Top,
        }

        #region 属性

        public int ObjectID;                    //对象ID
        public string ActorName = string.Empty; //显示名称
        public ActorType Type = ActorType.soldier;
        public byte Camp;                       //阵营
        public byte Level = 1;                  //等级

        public float AttackRange;               //攻击范围
        /// <summary>
        /// DoAttack derives the attack interval from this value, so 2 attacks per second gives 0.5
        /// seconds.
        /// </summary>
        public float AttackSpeed = 1f;          //攻击速度 (每秒攻击次数)
        public float speed;                     //移动速度

        public TyRole role;                     //角色信息
        public TyWeapon WeaponInfo;             //武器信息
        public UIHealthBar HealthBar;           //血条

        public bool Selectable = true;          //是否可被选中
        /// <summary>
        /// Every new action, cancel and reset clears this flag.
        /// </summary>
        public bool HasActionCatch = false;     //是否有缓存中等待目标出现的动作
        public float DefaultRotationY;          //默认朝向

        /// <summary>
        /// SetWeapon overwrites both effect groups from the weapon. Reset refills them from the
        /// role only when there is no WeaponInfo.
        /// </summary>
        public int AttackEffect;                //攻击1特效组
        public int AttackEffect2;               //攻击2特效组

        protected int mHP;
        protected int mMaxHP;
        protected int mMP;
        protected int mMaxMP;
        protected bool mDeaded = false;

        /// <summary>
        /// The HP and MaxHP setters both go through SetHP, which keeps the other value and
        /// refreshes the health bar.
        /// </summary>
        public int HP
        {
            get { return mHP; }
            set { SetHP(value, mMaxHP); }
        }

        public int MaxHP
        {
            get { return mMaxHP; }
            set { SetHP(mHP, value); }
        }

        public int MP
        {
            get { return mMP; }
            set { SetMP(value, mMaxMP); }
        }

        public int MaxMP
        {
            get { return mMaxMP; }
            set { SetMP(mMP, value); }
        }

        public bool Deaded
        {
            get { return mDeaded; }
        }

        public float Radius
        {
            // Radius, Height, VisibleRange, SkinID and ShowType all read 0 until a role is
            // assigned.
            get { return role != null ? role.Radius : 0f; }
        }

        public float Height
        {
            get { return role != null ? role.Height : 0f; }
        }

        public int VisibleRange
        {
            get { return role != null ? role.VisibleRange : 0; }
        }

        public int SkinID
        {
            get { return role != null ? role.SkinID : 0; }
        }

        public byte ShowType
        {
            get { return role != null ? role.ShowType : (byte)0; }
        }

        public Vector3 Position
        {
            // Writes the transform directly, without the terrain snap and hit-fly lift that
            // SetPosition applies.
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 TargetPos
        {
            get { return mTargetPos; }
        }

        #endregion

        #region 动作状态

        protected ActorController mTarget = null;       //动作目标
        protected Vector3 mTargetPos;                   //移动目标点
        protected ActionType mAction = ActionType.Action_None;
        /// <summary>
        /// Counts down in Update only while an action is active. Skill actions wait for it to reach
        /// 0 before ending.
        /// </summary>
        protected float mActionTime = 0;                //非常动作剩余时间
        /// <summary>
        /// The -100 start makes the cooldown check in Update pass at once, before any attack has
        /// been made.
        /// </summary>
        protected float mAttackTime = -100f;            //上次攻击时间
        protected float mAttackCD = 1f;                 //攻击间隔
        protected Animation currAnimation;              //角色动画
        protected TSkillMoveType skillMoveType = TSkillMoveType.CantMove;
        protected Vector3 newPos;                       //本帧移动到的位置
        protected float LastPlayIdleVoiceTime = 0;      //上次播放空闲语音时间
        /// <summary>
        /// The -100 start keeps IsSkillFreeMove and the skill movement lock false before the first
        /// skill.
        /// </summary>
        protected float DoSkillTime = -100f;            //释放技能的时间
        protected float SkillKeepingTime = 0;           //技能持续时间
        protected Vector3 ForceChangePosition;          //强制位移目标
        protected float ForceChangeSpeed;               //强制位移速度
        /// <summary>
        /// Hiding is the requested model visibility, and Invisible is the stealth state. The model
        /// shows only when it is not hidden and is not an invisible enemy of the main actor.
        /// </summary>
        protected bool Hiding = false;                  //模型隐藏中
        protected bool Invisible = false;               //隐身中

        public virtual ActionType Action
        {
            get { return mAction; }
            protected set { mAction = value; }
        }

        //冲刺
        private bool Sprinting = false;
        /// <summary>
        /// Sprints are applied only in the Attack and Skill branches of Update.
        /// </summary>
        private Vector3 SprintStartPos;
        private Vector3 SprintTargetPos;
        private float SprintBeginTime;
        private float SprintTime;

        //击飞
        private bool HitFlying = false;
        private float HitFlyBeginTime;
        private float HitFlyHeight;
        private float HitFlyTime;
        /// <summary>
        /// The current vertical lift. ProcessHitFly applies only its per-frame change, and
        /// SetPosition adds the whole lift so a ground move keeps an airborne actor in the air.
        /// </summary>
        private float HitFlyOffset;

        //旋转
        private bool Rotating = false;
        /// <summary>
        /// RotationSpeed is in degrees per second, so a 180 degree turn takes 0.25 seconds.
        /// </summary>
        private Quaternion TargetRotation = Quaternion.identity;
        private const float RotationSpeed = 720f;

        //同步加速
        private float AddSpeed = 0;
        /// <summary>
        /// A time of 0 or less means the boost lasts until CancelAddSpeedSync, which arriving,
        /// reaching range, cancelling and dying all call.
        /// </summary>
        private float AddSpeedTime = 0;

        //攻击动作
        private string AttackAction1 = "attack1";
        /// <summary>
        /// DoAttack switches between the two attack clips and their effect groups on every attack.
        /// </summary>
        private string AttackAction2 = "attack2";
        private bool UseSecondAttack = false;

        //变身
        private TyRole SavedRole = null;
        /// <summary>
        /// SavedRole keeps the role from before the first transformation, so CancelTransform
        /// restores it even after chained transformations.
        /// </summary>
        private GameObject TransformModel = null;

        //武器
        private GameObject Weapon1Object = null;
        private GameObject Weapon2Object = null;

        private AudioSource VoiceSource = null;

        #endregion

        #region MonoBehavior Methods

        protected virtual void Awake()
        {
            // Looks first for the Animation on the "role" child model and falls back to any
            // Animation in the children.
            Transform model = transform.Find("role");
            if (model != null)
            {
                currAnimation = model.GetComponent<Animation>();
            }
            if (currAnimation == null)
            {
                currAnimation = GetComponentInChildren<Animation>();
            }
            VoiceSource = GetComponent<AudioSource>();
            if (VoiceSource == null)
            {
                // An AudioSource is added when missing so PlayVoice always has a source to use.
                VoiceSource = gameObject.AddComponent<AudioSource>();
            }
            // Targets start at the spawn position, so a move or chase does not begin from the
            // origin.
            mTargetPos = transform.position;
            newPos = transform.position;
        }

        protected virtual void Update()
        {
            // A dead actor runs only the hit-fly step, so an airborne death still lands while
            // every action and the other processors stay frozen.
            if (mDeaded)
            {
                ProcessHitFly();
                return;
            }

            if (mAction != ActionType.Action_None && mActionTime > 0)
            {
                mActionTime -= Time.deltaTime;
            }

            switch (mAction)
            {
                case ActionType.Action_Move:
                    {
                        // The distance covered this frame. With speed 5 and a 0.02 second frame,
                        // the actor moves 0.1 units. It arrives when the remaining XZ distance is
                        // no more than that, so it never overshoots.
                        float DoTime = Time.deltaTime * CurrentSpeed;
                        if (MyGeometry.PosDistanceXZ(transform.position, mTargetPos) <= DoTime)
                        {
                            SetPosition(mTargetPos);
                            CancelAddSpeedSync();
                            // When a free-move skill is still within its keep time, arriving
                            // returns the actor to the Skill action instead of idling.
                            if (IsSkillFreeMove())
                            {
                                Action = ActionType.Action_Skill;
                            }
                            else
                            {
                                Action = ActionType.Action_None;
                                PlayAnimation("stand", true);
                            }
                        }
                        else
                        {
                            newPos = Vector3.MoveTowards(transform.position, mTargetPos, DoTime);
                            SetPosition(newPos);
                        }
                    }
                    break;

                case ActionType.Action_Attack:
                    ProcessSprinting();
                    // A dead target is dropped. After the cooldown, the attack then cancels
                    // instead of waiting.
                    if (mTarget != null && mTarget.Deaded)
                    {
                        mTarget = null;
                    }
                    // Within the cooldown nothing happens. After it, a missing target cancels the
                    // action, and a finished attack clip falls back to the stand animation while
                    // the actor still holds the target.
                    if (Time.time - mAttackTime >= mAttackCD)
                    {
                        if (mTarget == null)
                        {
                            CancelAction(true);
                        }
                        else if (currAnimation != null && !currAnimation.isPlaying)
                        {
                            PlayAnimation("stand", true);
                        }
                    }
                    break;

                // Catch and Chase share this branch. Catch stops once within range; Chase stays in
                // the state and keeps following the target as it moves.
                case ActionType.Action_Catch_Target:
                case ActionType.Action_Chase_Target:
                    if (mTarget == null || mTarget.Deaded)
                    {
                        CancelAction(true);
                    }
                    else if (CheckNearToActorWithRadius(mTarget, AttackRange))
                    {
                        TurnToTarget(mTarget.transform.position);
                        CancelAddSpeedSync();
                        if (mAction == ActionType.Action_Catch_Target)
                        {
                            Action = ActionType.Action_None;
                            PlayAnimation("stand", true);
                        }
                    }
                    else
                    {
                        // The move target follows the target's current position every frame.
                        mTargetPos = mTarget.transform.position;
                        newPos = Vector3.MoveTowards(transform.position, mTargetPos, Time.deltaTime * CurrentSpeed);
                        SetPosition(newPos);
                        TurnToTarget(mTargetPos);
                        if (currAnimation != null && !currAnimation.IsPlaying("run"))
                        {
                            PlayAnimation("run", true);
                        }
                    }
                    break;

                case ActionType.Action_Skill:
                    ProcessSprinting();
                    // A skill ends only when both its keep time has passed and mActionTime has run
                    // out.
                    if (Time.time - DoSkillTime > SkillKeepingTime && mActionTime <= 0)
                    {
                        Action = ActionType.Action_None;
                        PlayAnimation("stand", true);
                    }
                    break;

                case ActionType.Action_ForceChangePos:
                    {
                        // A speed of 0 or less is replaced by 100, so a forced move always
                        // finishes.
                        if (ForceChangeSpeed <= 0) ForceChangeSpeed = 100f;
                        float DoTime = Time.deltaTime * ForceChangeSpeed;
                        // Uses full 3D distance, unlike the XZ test in the Move branch. The
                        // position is snapped to terrain only at the final step.
                        if (Vector3.Distance(Position, ForceChangePosition) <= DoTime)
                        {
                            SetPosition(ForceChangePosition);
                            Action = ActionType.Action_None;
                            PlayAnimation("stand", true);
                        }
                        else
                        {
                            Position = Vector3.MoveTowards(Position, ForceChangePosition, DoTime);
                        }
                    }
                    break;
            }

            // These processors run on every frame of a living actor, whatever the current action.
            ProcessAddSpeed();
            ProcessRotation();
            ProcessSkillMoveType();
            ProcessHitFly();
        }

        #endregion

        #region 位置与朝向

        /// <summary>当前移动速度 (含同步加速)</summary>
        protected float CurrentSpeed
        {
            // AddSpeed is the boost set by AddSpeedSync. ProcessAddSpeed clears it when a timed
            // boost expires.
            get { return speed + AddSpeed; }
        }

        /// <summary>取得地形上的点</summary>
        public Vector3 GetTerrainPosition(Vector3 Pos)
        {
            RaycastHit hit;
            // Casts down from a height of 1000 over 2000 units and takes the first collider hit
            // below the point.
            if (Physics.Raycast(new Vector3(Pos.x, 1000f, Pos.z), Vector3.down, out hit, 2000f))
            {
                return hit.point;
            }
            // When nothing is hit, the map's TerrainHeight is used, or 0 when no map is loaded.
            Pos.y = GameGloble.NowMap != null ? GameGloble.NowMap.TerrainHeight : 0f;
            return Pos;
        }

        /// <summary>设置位置 (贴地)</summary>
        public void SetPosition(Vector3 Pos)
        {
            // The hit-fly lift is added on top of the ground point, while newPos keeps the ground
            // point itself.
            Pos = GetTerrainPosition(Pos);
            transform.position = Pos + new Vector3(0, HitFlyOffset, 0);
            newPos = Pos;
        }

        /// <summary>服务器改变位置 保持当前动作</summary>
        public void ChangePosition(Vector3 Pos)
        {
            // Only moves the actor. The action, the target and mTargetPos are left as they are.
            SetPosition(Pos);
        }

        /// <summary>将移动目标设置为当前位置</summary>
        public void ReSetTargetPos()
        {
            mTargetPos = transform.position;
        }

        /// <summary>强制以某速度位移到目标点 (击退 拉扯等)</summary>
        public void ForcePositionChange(Vector3 Pos, float ChangeSpeed)
        {
            // Update's ForceChangePos branch carries out the move. A speed of 0 or less is
            // replaced there by 100.
            HasActionCatch = false;
            ForceChangePosition = Pos;
            ForceChangeSpeed = ChangeSpeed;
            Action = ActionType.Action_ForceChangePos;
        }

        /// <summary>转向目标点</summary>
        public void TurnToTarget(Vector3 Target, bool Immediately = false)
        {
            Vector3 Dir = Target - transform.position;
            // Flattened to the XZ plane so the actor only turns around the vertical axis.
            Dir.y = 0;
            // A near-zero direction is ignored, because LookRotation needs a non-zero vector.
            if (Dir.sqrMagnitude <= 0.0001f)
            {
                return;
            }
            TargetRotation = Quaternion.LookRotation(Dir);
            // Immediately sets the rotation at once. Otherwise ProcessRotation turns the actor at
            // RotationSpeed.
            if (Immediately)
            {
                transform.rotation = TargetRotation;
                Rotating = false;
            }
            else
            {
                Rotating = true;
            }
        }

        /// <summary>面向镜头 (玩家)</summary>
        public void TurnToPlayerFace()
        {
            if (GameGloble.mainCamera != null)
            {
                TurnToTarget(GameGloble.mainCamera.transform.position, true);
            }
        }

        /// <summary>取得骨骼</summary>
        public Transform GetBone(BoneType Bone)
        {
            if (Bone == BoneType.Position)
            {
                return transform;
            }
            if (Bone == BoneType.Weapon && Weapon1Object != null)
            {
                return Weapon1Object.transform;
            }
            if (Bone == BoneType.Weapon2 && Weapon2Object != null)
            {
                return Weapon2Object.transform;
            }
            // Bones come from the transformed model while a transformation is active. Without a
            // model, the result is null.
            Transform model = ModelTransform;
            if (model == null)
            {
                return null;
            }
            // The enum name is used as the child name, so RightHand looks for a child called
            // "RightHand". A missing bone yields null.
            return model.Find(Bone.ToString());
        }

        /// <summary>取得位置点</summary>
        public Vector3 GetPos(PosType Type)
        {
            switch (Type)
            {
                case PosType.Center:
                    return transform.position + Vector3.up * (Height * 0.5f);
                case PosType.Top:
                    return transform.position + Vector3.up * Height;
                default:
                    return transform.position;
            }
        }

        /// <summary>是否接近目标 (XZ平面)</summary>
        public bool CheckNearToActor(ActorController Target, float Range)
        {
            if (Target == null)
            {
                return false;
            }
            // Compares squared XZ distance against Range squared, so no square root is needed.
            return MyGeometry.PosDistance2XZ(transform.position, Target.transform.position) <= Range * Range;
        }

        /// <summary>是否接近目标 含目标半径</summary>
        public bool CheckNearToActorWithRadius(ActorController Target, float Range)
        {
            if (Target == null)
            {
                return false;
            }
            // For example, Range 2 against a target of radius 0.5 counts as near within 2.5 units.
            return CheckNearToActor(Target, Range + Target.Radius);
        }

        protected Transform ModelTransform
        {
            get
            {
                // The transformed model takes priority over the base "role" child.
                if (TransformModel != null)
                {
                    return TransformModel.transform;
                }
                return transform.Find("role");
            }
        }

        #endregion

        #region 动作

        /// <summary>移动到目标点</summary>
        public void MoveToTarget(Vector3 Target)
        {
            MoveToTarget(Target, false);
        }

        /// <summary>移动到目标点 UseStick:摇杆移动(快速转向)</summary>
        protected virtual bool MoveToTarget(Vector3 Target, bool UseStick)
        {
            // Refused while dead, and during a skill's keep time unless the skill allows free
            // movement or is interrupted by movement (MoveBreak).
            if (mDeaded)
            {
                return false;
            }
            if (mAction == ActionType.Action_Skill && !IsSkillFreeMove() && skillMoveType != TSkillMoveType.MoveBreak
                && Time.time - DoSkillTime <= SkillKeepingTime)
            {
                return false;
            }
            HasActionCatch = false;
            // The destination is snapped to terrain before turning toward it.
            mTargetPos = GetTerrainPosition(Target);
            // Stick input turns the actor at once. Other input turns it smoothly.
            TurnToTarget(mTargetPos, UseStick);
            // Skips restarting the run clip when the actor is already moving with it playing, so
            // repeated move orders do not stutter.
            if (mAction != ActionType.Action_Move || currAnimation == null || !currAnimation.IsPlaying("run"))
            {
                PlayAnimation("run", true);
            }
            Action = ActionType.Action_Move;
            return true;
        }

        /// <summary>追到目标 (到达攻击范围后停下)</summary>
        public void CatchTarget(ActorController Target)
        {
            if (Target == null || mDeaded)
            {
                return;
            }
            HasActionCatch = false;
            mTarget = Target;
            // mTargetPos starts at the target, and Update keeps refreshing it from the target.
            mTargetPos = Target.transform.position;
            Action = ActionType.Action_Catch_Target;
            PlayAnimation("run", true);
        }

        /// <summary>开始追目标 (持续跟随)</summary>
        public void ChaseTarget(ActorController Target)
        {
            if (Target == null || mDeaded)
            {
                return;
            }
            HasActionCatch = false;
            mTarget = Target;
            mTargetPos = Target.transform.position;
            Action = ActionType.Action_Chase_Target;
            PlayAnimation("run", true);
        }

        /// <summary>冲刺到目标点</summary>
        public void SprintToTarget(Vector3 Target, float Delay = 0f, float Time = 0.2f)
        {
            // The parameter named Time hides UnityEngine.Time, so the clock is read by its full
            // name. Delay pushes the start later, and ProcessSprinting waits for it.
            SprintStartPos = transform.position;
            SprintTargetPos = GetTerrainPosition(Target);
            SprintBeginTime = UnityEngine.Time.time + Delay;
            SprintTime = Time;
            Sprinting = true;
        }

        /// <summary>攻击目标</summary>
        public virtual void DoAttack(ActorController Target)
        {
            if (Target == null || mDeaded)
            {
                return;
            }
            HasActionCatch = false;
            mTarget = Target;
            // The move target is the attacker's own position, so it stands still while attacking.
            mTargetPos = transform.position;
            TurnToTarget(Target.transform.position);

            // An AttackSpeed of 0 or less gives a 1 second interval.
            mAttackCD = AttackSpeed > 0 ? 1f / AttackSpeed : 1f;
            mAttackTime = Time.time;
            Action = ActionType.Action_Attack;

            string AttackAction = UseSecondAttack ? AttackAction2 : AttackAction1;
            int Effect = UseSecondAttack ? AttackEffect2 : AttackEffect;
            // Switches for the next call, so attack clips and effects alternate between 1 and 2.
            UseSecondAttack = !UseSecondAttack;

            if (currAnimation != null && currAnimation[AttackAction] != null)
            {
                float Length = currAnimation[AttackAction].length;
                // Clips are only sped up, never slowed. A 1.2 second clip with a 0.5 second
                // interval plays at speed 2.4, and shorter clips play at 1.
                currAnimation[AttackAction].speed = (Length > mAttackCD && mAttackCD > 0) ? Length / mAttackCD : 1f;
            }
            PlayAnimation(AttackAction, false);

            if (Effect > 0)
            {
                // Effect group 0 means no attack effect.
                EffectManager.CreateEffectByGroupID(Effect, this, Target, Target.transform.position);
            }
        }

        /// <summary>使用技能动作</summary>
        public virtual void DoSkill(int SkillIndex, string skillAction, float KeepTime, float ActionLength, TSkillMoveType ThisSkillMoveType, bool ChangeAniSpeedByAttackSpeed)
        {
            if (mDeaded)
            {
                return;
            }
            HasActionCatch = false;
            DoSkillTime = Time.time;
            SkillKeepingTime = KeepTime;
            // ActionLength becomes mActionTime, which Update counts down before the Skill action
            // may end.
            mActionTime = ActionLength;
            skillMoveType = ThisSkillMoveType;
            Action = ActionType.Action_Skill;

            if (!string.IsNullOrEmpty(skillAction) && currAnimation != null && currAnimation[skillAction] != null)
            {
                if (ChangeAniSpeedByAttackSpeed)
                {
                    // Scales the skill clip by AttackSpeed when requested, with a fallback of 1
                    // for speeds of 0 or less.
                    currAnimation[skillAction].speed = AttackSpeed > 0 ? AttackSpeed : 1f;
                }
                else
                {
                    currAnimation[skillAction].speed = 1f;
                }
            }
            // Called even when the name is empty or the clip is missing; PlayAnimation ignores
            // such calls.
            PlayAnimation(skillAction, false);

            // Skill slots 0 to 3 pick a voice by offset from Skill1, so slot 2 uses Skill1 + 2.
            // Other slots play no voice.
            if (SkillIndex >= 0 && SkillIndex < 4)
            {
                PlayVoice((HeroVoiceManager.HeroVoiceType)((int)HeroVoiceManager.HeroVoiceType.Skill1 + SkillIndex));
            }
        }

        /// <summary>技能中是否可以自由移动</summary>
        protected bool IsSkillFreeMove()
        {
            // True only for the free-move types and only while the skill's keep time has not
            // passed.
            return (skillMoveType == TSkillMoveType.FreeMove || skillMoveType == TSkillMoveType.FreeMoveAndRotaion)
                && Time.time - DoSkillTime <= SkillKeepingTime;
        }

        /// <summary>取消动作 ClearTarget:同时清除目标</summary>
        public virtual void CancelAction(bool ClearTarget)
        {
            HasActionCatch = false;
            if (ClearTarget)
            {
                mTarget = null;
            }
            mActionTime = 0;
            SkillKeepingTime = 0;
            skillMoveType = TSkillMoveType.CantMove;
            Sprinting = false;
            CancelAddSpeedSync();
            mTargetPos = transform.position;
            // The stand clip is played only when there was an action and the actor is alive, so a
            // corpse keeps its die pose.
            if (mAction != ActionType.Action_None && !mDeaded)
            {
                PlayAnimation("stand", true);
            }
            Action = ActionType.Action_None;
        }

        /// <summary>击飞</summary>
        public void HitFly(float Height, float Time)
        {
            HitFlyHeight = Height;
            HitFlyTime = Time;
            HitFlyBeginTime = UnityEngine.Time.time;
            // A time of 0 or less does not start a flight, which keeps ProcessHitFly from dividing
            // by zero.
            HitFlying = Time > 0;
        }

        /// <summary>同步加速 Time小于等于0时 持续到到达或取消</summary>
        public void AddSpeedSync(float Speed, float Time)
        {
            // Speed is added on top of the base speed. Time is a countdown in seconds, and 0 or
            // less means no timeout.
            AddSpeed = Speed;
            AddSpeedTime = Time;
        }

        /// <summary>取消同步加速</summary>
        public void CancelAddSpeedSync()
        {
            AddSpeed = 0;
            AddSpeedTime = 0;
        }

        /// <summary>死亡</summary>
        public virtual void Dead()
        {
            // HitFlying is left running so an actor killed in the air finishes its arc through
            // Update's dead branch.
            mDeaded = true;
            mTarget = null;
            mActionTime = 0;
            Sprinting = false;
            CancelAddSpeedSync();
            Action = ActionType.Action_None;
            mHP = 0;
            if (HealthBar != null)
            {
                HealthBar.SetHP(0, mMaxHP);
                HealthBar.Visible = false;
            }
            // Also hides the health bar and disables the collider until Revival or Reset.
            SetColliderEnabled(false);
            PlayAnimation("die", false);
        }

        /// <summary>复活</summary>
        public virtual void Revival()
        {
            mDeaded = false;
            mTarget = null;
            mActionTime = 0;
            HitFlying = false;
            HitFlyOffset = 0;
            Action = ActionType.Action_None;
            mTargetPos = transform.position;
            if (HealthBar != null)
            {
                HealthBar.Visible = true;
            }
            // Only actors in a different camp from the main actor get their collider back. The
            // main actor's own collider is not touched here.
            if (GameGloble.MainActor != null && GameGloble.MainActor != this)
            {
                SetColliderEnabled(Camp != GameGloble.MainActor.Camp);
            }
            PlayAnimation("stand", true);
        }

        /// <summary>重置 (回收再用 或 新建时)</summary>
        public void Reset()
        {
            // Clears every action, timer and visibility flag so a pooled actor starts like a new
            // one.
            mDeaded = false;
            mTarget = null;
            mActionTime = 0;
            mAttackTime = -100f;
            DoSkillTime = -100f;
            SkillKeepingTime = 0;
            skillMoveType = TSkillMoveType.CantMove;
            Sprinting = false;
            HitFlying = false;
            HitFlyOffset = 0;
            Rotating = false;
            HasActionCatch = false;
            Selectable = true;
            Hiding = false;
            Invisible = false;
            CancelAddSpeedSync();
            ResetAttackAction();
            mAction = ActionType.Action_None;
            mTargetPos = transform.position;
            transform.rotation = Quaternion.Euler(0, DefaultRotationY, 0);
            // The role's attack effects are used only without a weapon, because SetWeapon has
            // already set them from the weapon.
            if (role != null && WeaponInfo == null)
            {
                AttackEffect = role.AttackEffect1;
                AttackEffect2 = role.AttackEffect2;
            }
            if (HealthBar != null)
            {
                HealthBar.Visible = true;
            }
            PlayAnimation("stand", true);
        }

        /// <summary>中立生物出现</summary>
        public void OnNeutralShow()
        {
            // Plays the "show" clip when the model has one, and falls back to the stand clip
            // otherwise.
            if (currAnimation != null && currAnimation["show"] != null)
            {
                currAnimation.Play("show");
            }
            else
            {
                PlayAnimation("stand", true);
            }
        }

        #endregion

        #region 变身 模型 武器 血条

        /// <summary>变身为另一个角色</summary>
        public void TransformRole(TyRole NewRole)
        {
            if (NewRole == null)
            {
                return;
            }
            // Saved only on the first transformation, so chained transformations still restore the
            // original role.
            if (SavedRole == null)
            {
                SavedRole = role;
            }
            GameObject prefab = ResourceManager.sharedManager.GetPrefab(NewRole.Model);
            if (prefab == null)
            {
                // A missing prefab aborts before any state changes, but a SavedRole stored above
                // stays set.
                Debug.LogWarning("Transform role model is not exists. Model:" + NewRole.Model);
                return;
            }
            if (TransformModel != null)
            {
                // A previous transformed model is destroyed before the new one replaces it.
                Destroy(TransformModel);
            }
            TransformModel = (GameObject)Instantiate(prefab);
            TransformModel.name = "transform";
            TransformModel.transform.parent = transform;
            TransformModel.transform.localPosition = Vector3.zero;
            TransformModel.transform.localRotation = Quaternion.identity;

            // The base model is deactivated, not destroyed, so CancelTransform can show it again.
            Transform model = transform.Find("role");
            if (model != null)
            {
                model.gameObject.SetActive(false);
            }
            role = NewRole;
            // Animation now comes from the transformed model, so every later clip name must exist
            // on it.
            currAnimation = TransformModel.GetComponent<Animation>();
            PlayAnimation("stand", true);
        }

        /// <summary>按角色ID换模型</summary>
        public void ReplaceModel(int ModelID)
        {
            // The ID is cast to ushort, so values above 65535 wrap.
            TransformRole(RoleList.FindRole((ushort)ModelID));
        }

        /// <summary>取消变身</summary>
        public void CancelTransform()
        {
            if (TransformModel != null)
            {
                Destroy(TransformModel);
                TransformModel = null;
            }
            if (SavedRole != null)
            {
                role = SavedRole;
                SavedRole = null;
            }
            Transform model = transform.Find("role");
            if (model != null)
            {
                // The base model is shown again only if ShowRoleModel has not hidden it.
                model.gameObject.SetActive(!Hiding);
                currAnimation = model.GetComponent<Animation>();
            }
            PlayAnimation("stand", true);
        }

        /// <summary>替换攻击动作</summary>
        public void RaplaceAttackAction(string Action1, string Action2)
        {
            // An empty or null name leaves that attack clip unchanged.
            if (!string.IsNullOrEmpty(Action1)) AttackAction1 = Action1;
            if (!string.IsNullOrEmpty(Action2)) AttackAction2 = Action2;
        }

        /// <summary>恢复攻击动作</summary>
        public void ResetAttackAction()
        {
            AttackAction1 = "attack1";
            AttackAction2 = "attack2";
        }

        /// <summary>按WeaponInfo挂载武器</summary>
        public void SetWeapon()
        {
            // Old weapon objects are always removed, even when WeaponInfo is null and no new
            // weapons are attached.
            if (Weapon1Object != null) Destroy(Weapon1Object);
            if (Weapon2Object != null) Destroy(Weapon2Object);
            Weapon1Object = null;
            Weapon2Object = null;
            if (WeaponInfo == null)
            {
                return;
            }
            AttackEffect = WeaponInfo.Attack1EffectGroup;
            AttackEffect2 = WeaponInfo.Attack2EffectGroup;
            // Models that are empty yield no object. Weapons attach to the bones of whichever
            // model is active, including a transformed one.
            Weapon1Object = AttachWeapon(WeaponInfo.WeaponModel1, "RightHand");
            Weapon2Object = AttachWeapon(WeaponInfo.WeaponModel2, "LeftHand");
        }

        private GameObject AttachWeapon(string ModelName, string BoneName)
        {
            if (string.IsNullOrEmpty(ModelName))
            {
                return null;
            }
            GameObject prefab = ResourceManager.sharedManager.GetPrefab(ModelName);
            if (prefab == null)
            {
                Debug.LogWarning("Weapon model is not exists. Model:" + ModelName);
                return null;
            }
            GameObject weapon = (GameObject)Instantiate(prefab);
            weapon.name = ModelName;
            Transform model = ModelTransform;
            Transform bone = model != null ? model.Find(BoneName) : null;
            // The weapon falls back to the actor root when the bone is not found.
            weapon.transform.parent = bone != null ? bone : transform;
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localRotation = Quaternion.identity;
            // The controller type is looked up by name in the GameEngine namespace. An unknown
            // name adds nothing, and a prefab that already has a WeaponController is left as it
            // is.
            if (!string.IsNullOrEmpty(WeaponInfo.ControllerName) && weapon.GetComponent<WeaponController>() == null)
            {
                System.Type ControllerType = System.Type.GetType("GameEngine." + WeaponInfo.ControllerName);
                if (ControllerType != null)
                {
                    weapon.AddComponent(ControllerType);
                }
            }
            return weapon;
        }

        public void HideWeapon()
        {
            if (Weapon1Object != null) Weapon1Object.SetActive(false);
            if (Weapon2Object != null) Weapon2Object.SetActive(false);
        }

        public void ShowWeapon()
        {
            if (Weapon1Object != null) Weapon1Object.SetActive(true);
            if (Weapon2Object != null) Weapon2Object.SetActive(true);
        }

        /// <summary>显示/隐藏模型</summary>
        public void ShowRoleModel(bool Show)
        {
            Hiding = !Show;
            // The requested state is stored in Hiding, but an invisible enemy of the main actor
            // stays hidden anyway.
            Show = Show && !(Invisible && GameGloble.MainActor != null && GameGloble.MainActor.Camp != Camp);
            Transform model = ModelTransform;
            if (model != null)
            {
                model.gameObject.SetActive(Show);
            }
            if (HealthBar != null)
            {
                HealthBar.Visible = Show && !mDeaded;
            }
        }

        /// <summary>进入隐身 敌方看不见 友方半透明</summary>
        public void EnterInvisibleState()
        {
            Invisible = true;
            // Only enemies of the main actor lose their model, health bar and selectability.
            // Allies keep all three.
            if (GameGloble.MainActor != null && GameGloble.MainActor.Camp != Camp)
            {
                Transform model = ModelTransform;
                if (model != null)
                {
                    model.gameObject.SetActive(false);
                }
                if (HealthBar != null)
                {
                    HealthBar.Visible = false;
                }
                Selectable = false;
            }
        }

        /// <summary>离开隐身</summary>
        public void LeaveInvisibleState()
        {
            // Makes the actor selectable again whatever its camp, and restores the model and bar
            // according to Hiding and death.
            Invisible = false;
            Transform model = ModelTransform;
            if (model != null)
            {
                model.gameObject.SetActive(!Hiding);
            }
            if (HealthBar != null)
            {
                HealthBar.Visible = !Hiding && !mDeaded;
            }
            Selectable = true;
        }

        public void ShowHealthBar(bool Show, int Type)
        {
            if (HealthBar != null)
            {
                // The bar type is changed only when the bar is being shown. A dead actor's bar
                // stays hidden.
                HealthBar.Visible = Show && !mDeaded;
                if (Show)
                {
                    HealthBar.SetType(Type);
                }
            }
        }

        public void ChangeHPBarColor(string ColorName)
        {
            if (HealthBar != null)
            {
                HealthBar.SetColor(ColorName);
            }
        }

        public void ResetHPBarColor()
        {
            if (HealthBar != null)
            {
                HealthBar.ResetColor();
            }
        }

        public void SetColliderEnabled(bool Enabled)
        {
            Collider ThisCollider = GetComponent<Collider>();
            if (ThisCollider != null)
            {
                ThisCollider.enabled = Enabled;
            }
        }

        public void SetHP(int ThisHP, int ThisMaxHP)
        {
            // Both values are stored as given, with no clamping, and then passed to the bar.
            mMaxHP = ThisMaxHP;
            mHP = ThisHP;
            if (HealthBar != null)
            {
                HealthBar.SetHP(mHP, mMaxHP);
            }
        }

        public void SetMP(int ThisMP, int ThisMaxMP)
        {
            mMaxMP = ThisMaxMP;
            mMP = ThisMP;
            if (HealthBar != null)
            {
                HealthBar.SetMP(mMP, mMaxMP);
            }
        }

        /// <summary>播放英雄语音</summary>
        public void PlayVoice(HeroVoiceManager.HeroVoiceType VoiceType)
        {
            if (role == null || VoiceSource == null)
            {
                return;
            }
            // Needs a role for the hero ID, so an actor without a role stays silent.
            HeroVoiceManager.PlayHeroVoice(role.HeroID, VoiceType, this, VoiceSource);
        }

        #endregion

        #region 逐帧处理

        /// <summary>冲刺</summary>
        protected void ProcessSprinting()
        {
            if (!Sprinting || Time.time < SprintBeginTime)
            {
                return;
            }
            // Rate is the fraction of the sprint done. With a 0.2 second sprint, 0.1 seconds in
            // gives 0.5, the midpoint. A SprintTime of 0 or less jumps straight to the end.
            float Rate = SprintTime > 0 ? (Time.time - SprintBeginTime) / SprintTime : 1f;
            if (Rate >= 1f)
            {
                Sprinting = false;
                SetPosition(SprintTargetPos);
                // mTargetPos moves to the landing point, so a later move or cancel starts from
                // there.
                mTargetPos = SprintTargetPos;
            }
            else
            {
                SetPosition(Vector3.Lerp(SprintStartPos, SprintTargetPos, Rate));
            }
        }

        /// <summary>击飞</summary>
        protected void ProcessHitFly()
        {
            if (!HitFlying)
            {
                return;
            }
            float Rate = (Time.time - HitFlyBeginTime) / HitFlyTime;
            float OldOffset = HitFlyOffset;
            if (Rate >= 1f)
            {
                HitFlying = false;
                HitFlyOffset = 0;
            }
            else
            {
                // A parabola with its peak HitFlyHeight at Rate 0.5. At Rate 0.25 the lift is 0.75
                // of the height.
                HitFlyOffset = 4f * HitFlyHeight * Rate * (1f - Rate);   //抛物线
            }
            // Only the change in lift is applied, so the flight adds to any ground movement made
            // this frame.
            transform.position += new Vector3(0, HitFlyOffset - OldOffset, 0);
        }

        /// <summary>平滑转向</summary>
        protected void ProcessRotation()
        {
            if (!Rotating)
            {
                return;
            }
            transform.rotation = Quaternion.RotateTowards(transform.rotation, TargetRotation, RotationSpeed * Time.deltaTime);
            // Within 0.5 degrees the rotation snaps exactly onto the target and smoothing stops.
            if (Quaternion.Angle(transform.rotation, TargetRotation) < 0.5f)
            {
                transform.rotation = TargetRotation;
                Rotating = false;
            }
        }

        /// <summary>同步加速计时</summary>
        protected void ProcessAddSpeed()
        {
            // No boost, or a boost without a timeout, needs no countdown.
            if (AddSpeed == 0 || AddSpeedTime <= 0)
            {
                return;
            }
            AddSpeedTime -= Time.deltaTime;
            if (AddSpeedTime <= 0)
            {
                CancelAddSpeedSync();
            }
        }

        /// <summary>技能持续时间结束后 恢复技能移动方式</summary>
        protected void ProcessSkillMoveType()
        {
            // After a skill's keep time, the movement type falls back to CantMove, but not while
            // the Skill action is still running.
            if (skillMoveType != TSkillMoveType.CantMove && Time.time - DoSkillTime > SkillKeepingTime && mAction != ActionType.Action_Skill)
            {
                skillMoveType = TSkillMoveType.CantMove;
            }
        }

        /// <summary>播放动画 CrossFade:渐变</summary>
        protected void PlayAnimation(string AnimationName, bool CrossFade)
        {
            // Missing clips, empty names and a missing Animation are all ignored.
            if (currAnimation == null || string.IsNullOrEmpty(AnimationName) || currAnimation[AnimationName] == null)
            {
                return;
            }
            if (CrossFade)
            {
                currAnimation.CrossFade(AnimationName);
            }
            else
            {
                currAnimation.Play(AnimationName);
            }
        }

        #endregion
    }
}
