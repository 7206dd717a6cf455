/*
 * Client-side controller for the main actor: it turns stick, tap and skill input into local
 * actions and network packets, and runs a per-frame state machine in Update that moves, attacks,
 * casts and idles. Input that arrives while the actor is busy is parked in NextActionInfo and
 * replayed by TryDoNextAction once CanControl allows it. An attack or skill aimed at something out
 * of range starts pathfinding and parks itself in PrepareActionInfo, which OnMoving checks on
 * every step until the actor is close enough. Each attack or skill request sent is recorded in
 * SendingActionInfo, so AttackFailed and DoSkillFailed can retry it with a range 5 units shorter.
 * After a send, WaitingFeedBack blocks further input until DoAttack, the DoSkill override, a
 * failure callback or a 0.3 s timeout clears it.
 */
using System.Collections.Generic;
using UnityEngine;

using Game;

namespace GameEngine
{
    /// <summary>
    /// 主角的控制Controller
    /// </summary>
    public class MainActorController : ActorController
    {
        /// <summary>
        /// Time of the last idle event. The Action setter sets it to 0 when leaving idle and to
        /// Time.time when entering idle; Update fires onNoneAction once at least 1 s has passed
        /// since it.
        /// </summary>
        protected float noneActionEventDoTime = 0;            //空闲事件执行时间

        /// <summary>
        /// Set by SendAttackTarget, and by SendDoSkill when the skill has a keep time. While it is
        /// set, every Can* check returns Busyed, so new input is queued instead of sent.
        /// </summary>
        private bool WaitingFeedBack = false; //是否等待服务器反馈

        /// <summary>
        /// Time.time at the last send that set WaitingFeedBack; Update drops the wait 0.3 s after
        /// this.
        /// </summary>
        private float BeginWaitTime = 0;  //开始等待时间

        /// <summary>
        /// True between PressStick and ReleaseStick. Update reapplies NowMoveDir every frame while
        /// it is set, and out-of-range attacks and skills then do not pathfind toward their target.
        /// </summary>
        private bool UsingStick = false;  //正在使用摇杆

        private Vector3 NowMoveDir; //当前移动方向

        /// <summary>
        /// Camera view target captured at PressStick. In free view, once the actor is more than 20
        /// units from it, the camera resumes following and this is reset to zero.
        /// </summary>
        private Vector3 SavedViewTarget; //记录上次视野焦点

        /// <summary>
        /// True while walking a MoveList path. On reaching each waypoint, Update pops the next one
        /// instead of stopping, and the static block check is skipped for these steps.
        /// </summary>
        protected bool AutoMoving = false;  //自动移动

        /// <summary>
        /// Passed as UseStick to MoveToTarget(Vector3, bool). After the first accepted stick move
        /// it becomes true, so later stick moves send packets at most once per 0.06 s.
        /// </summary>
        private bool QuickRotation = false; //快速旋转

        /// <summary>
        /// Target position at the moment pathing toward it began. OnMoving compares the target's
        /// current position with it to decide whether to path again.
        /// </summary>
        private Vector3 SavedTargetPosition = Vector3.zero; //记录的目标坐标 

        /// <summary>
        /// Set when the actor is in range but the attack cooldown has not run out. Update then
        /// sends the attack 0.1 s before the cooldown ends.
        /// </summary>
        private bool PrepareAttack = false; //是否临近攻击

        /// <summary>
        /// Range used for the current attack. It comes from AttackTarget, shrinks by 5 on each
        /// AttackFailed retry, and DoAttack widens it to the real distance when the actor stands
        /// beyond AttackRange plus the target radius.
        /// </summary>
        private float mNowAttackRange; //当前攻击范围

        /// <summary>
        /// Target last passed to DoAttack. AttackTarget ignores a new request for this same target
        /// while the actor is already attacking.
        /// </summary>
        private ActorController ServerAttackTarget;  //向服务器发起的目标

        /// <summary>
        /// Time of the last move packet. Stick-driven moves check it to send at most one packet per
        /// 0.06 s.
        /// </summary>
        protected float LastSendMoveTime = 0;    //上次发送移动协议的时间

        /// <summary>
        /// ObjectID sent with a skill request, or 0 when the skill has no target actor.
        /// </summary>
        private int SkillTargetID = 0;   //Skill使用的目标ID

        /// <summary>
        /// Remaining path waypoints. MoveToTarget(List) consumes the first one at once and Update
        /// pops the rest on arrival. Stick input, cancels, death and skills all clear it.
        /// </summary>
        protected List<Vector3> MoveList = new List<Vector3>();        //该路径列表

        /// <summary>
        /// Attack or skill to fire once pathing brings the actor within DistanceToTarget. OnMoving
        /// checks it on every step; Action_None means the slot is empty.
        /// </summary>
        private TActionInfo PrepareActionInfo = new TActionInfo();   //接近目标时，要做的即将动作
        /// <summary>
        /// One input that was refused as Busyed and is waiting to be retried. Each new busy input
        /// overwrites the previous one; Action_None means the slot is empty.
        /// </summary>
        private TActionInfo NextActionInfo = new TActionInfo();        //下一步做的Action

        /// <summary>
        /// Copy of the last attack or skill request sent, read by AttackFailed and DoSkillFailed to
        /// rebuild and retry the request.
        /// </summary>
        private TActionInfo SendingActionInfo = new TActionInfo();     //正在等待发送的动作

        /// <summary>
        /// 传入参数的结构体
        /// </summary>
        protected struct TActionInfo
        {
            public ActionType Action;                //所做的动作

            public Game.TySkill SkillInfo;           //技能信息
            public byte SkillIndex;                  //技能序号 客户端序号

            /// <summary>
            /// Allowed range for the request. For skills, a negative value skips the range check,
            /// and DoSkill(byte, bool) stores -1.
            /// </summary>
            public float DistanceToTarget;           //距离Target的值
            /// <summary>
            /// Vector3.zero is treated as "no position" by OnMoving, TryDoNextAction and
            /// DoSkillFailed when they choose which DoSkill overload to call.
            /// </summary>
            public Vector3 TargetPos;                //目标地点

            public ActorController Target;           //如果是攻击Actor，则这里是目标
            public bool NeedWaitForFeedBack;         //是否需要等待服务器反馈

        }



        #region 附加事件

        /// <summary>
        /// Raised by Update after at least 1 s of idling, and by NoneAction when no queued action
        /// is waiting.
        /// </summary>
        public event TyEvent onNoneAction;
        /// <summary>
        /// Raised from Dead after the base death handling and after the target and path are
        /// cleared.
        /// </summary>
        public event TyEvent onDie;
        public event TyEvent onRevival;

        #endregion

        #region 延apply接口

        /// <summary>
        /// The setter keeps the idle timers and the attack dedupe ID in step with transitions into
        /// and out of the current action.
        /// </summary>
        public override ActionType Action
        {
            get
            {
                return mAction;
            }
            protected set
            {
                // Leaving idle zeroes the idle-event timer; entering idle restarts it and the
                // idle-voice timer, so both are measured from the moment idling began.
                if (mAction == ActionType.Action_None && value != ActionType.Action_None)
                {
                    noneActionEventDoTime = 0;
                }
                else if (mAction != ActionType.Action_None && value == ActionType.Action_None)
                {
                    noneActionEventDoTime = Time.time;
                    LastPlayIdleVoiceTime = Time.time;
                }

                // Leaving the attack state forgets the last attacked ID, so SendAttackTarget will
                // send again even for the same target.
                if (mAction == ActionType.Action_Attack && value != ActionType.Action_Attack)
                {
                    LastAttackObjectID = -1;
                }
                mAction = value;
            }
        }

        #endregion


        #region MonoBehavior Methods

        protected override void Awake()
        {
            base.Awake();

        }

        /// <summary>
        /// ObjectID carried by the last attack packet; -1 means none. SendAttackTarget skips a send
        /// when the ID matches, and ClearNextAndPrepareAction, OnRemoveActor and the Action setter
        /// reset it.
        /// </summary>
        private int LastAttackObjectID = -1;  //上次攻击对象

        /// <summary>
        /// Per-frame order: expire the feedback wait, handle death, reapply the stick, count down
        /// the action time, run the state for the current action, then the shared rotation, speed,
        /// skill-move and hit-fly processing.
        /// </summary>
        protected override void Update()
        {
            if (WaitingFeedBack)
            {
                // The wait is a timeout: if no feedback arrives within 0.3 s, input is accepted
                // again.
                if (Time.time - BeginWaitTime > 0.3f)
                {
                    WaitingFeedBack = false;
                }
            }

            // A dead actor only keeps hit-fly motion and its death animation; the action states
            // and post-processing are skipped.
            if (Deaded)
            {
                ProcessHitFly();
                if (currAnimation != null)
                {
                    // Restarts "die" only when another clip is still playing and the clip exists,
                    // so a finished death pose is not replayed.
                    if (currAnimation.isPlaying && !currAnimation.IsPlaying("die") && currAnimation["die"] != null)
                    {
                        currAnimation.Play("die");
                    }
                }
                return;
            }

            if (UsingStick)
            {
                MoveTowards(NowMoveDir);
                if (PlayerConfig.IsFreeView)  //新的视野处理
                {
                    // Free view only pulls the camera back once the actor has walked more than 20
                    // units from the point viewed when the stick was pressed.
                    if (Vector3.Distance(SavedViewTarget, transform.position) > 20)
                    {
                        if (!Game.GameGloble.mainCamera.FollowEnable)
                        {
                            Game.GameGloble.mainCamera.FollowTargetWithAcceleration(transform);
                        }
                        SavedViewTarget = Vector3.zero;
                    }
                }
            }

            // mActionTime only counts down for non-idle actions; the skill state waits for it to
            // reach zero before returning to idle.
            if (mAction != ActionType.Action_None && mActionTime > 0)  //说明是非常动作
            {
                mActionTime -= Time.deltaTime;
            }

            switch (mAction)
            {
                #region Action_Move

                case ActionType.Action_Move:
                    {
                        // Step length this frame, e.g. speed 10 at a 0.02 s frame gives 0.2 units.
                        // When the XZ distance left is within one step, the actor arrives this
                        // frame.
                        float DoTime = Time.deltaTime * speed;
                        if (MyGeometry.PosDistanceXZ(transform.position, mTargetPos) <= DoTime)
                        {
                            // A dynamic barrier between the actor and the destination cancels the
                            // move and tells the server.
                            if (DynamicBarrierManager.CanMove(transform.position, mTargetPos))
                            {
                                if (AutoMoving)
                                {
                                    // Each waypoint reached starts the next one, which also sends
                                    // a move packet. When the list is empty, only AutoMoving is
                                    // cleared; Action stays Move, so the next frame takes the
                                    // branch below, snaps to mTargetPos and stops.
                                    if (MoveList.Count > 0)
                                    {
                                        MoveToTarget(MoveList[0], false);
                                        MoveList.RemoveAt(0);
                                    }
                                    else
                                    {
                                        AutoMoving = false;
                                    }
                                }
                                else
                                {
                                    SetPosition(mTargetPos);
                                    CancelAddSpeedSync();

                                    // A skill that allows free movement resumes the skill state
                                    // after the move ends, instead of going idle.
                                    if (IsSkillFreeMove())
                                    {
                                        Action = ActionType.Action_Skill;
                                    }
                                    else
                                    {
                                        Action = ActionType.Action_None;
                                        currAnimation.CrossFade("stand");
                                        noneActionEventDoTime = Time.time;
                                    }
                                }
                                // Reports every position so a prepared attack or skill can fire as
                                // soon as the actor is in range.
                                OnMoving(transform.position);
                            }
                            else
                            {
                                CancelActionAndSendCancelAction(false);
                            }
                        }
                        else
                        {
                            newPos = Vector3.MoveTowards(transform.position, mTargetPos, DoTime);
                            if (DynamicBarrierManager.CanMove(transform.position, newPos))
                            {
                                // The static block check applies only to stick and single moves,
                                // since path steps came from pathfinding, and is skipped while
                                // GameRecorder plays back.
                                if (!AutoMoving && BlockManager.IsBlock(newPos) && !GameRecorder.Playing)
                                {
                                    CancelActionAndSendCancelAction(false);
                                }
                                else
                                {
                                    SetPosition(newPos);
                                    OnMoving(transform.position);
                                }
                            }
                            else
                            {
                                CancelActionAndSendCancelAction(false);
                            }
                        }
                    }
                    break;

                #endregion

                #region Action_Attack

                case ActionType.Action_Attack:
                    {
                        // Attack frames: drop a dead target, fire a prepared attack near the
                        // cooldown end, then either go idle when no target remains or chase a
                        // target that has moved out of range.
                        ProcessSprinting();
                        if (mTarget != null && mTarget.Deaded)
                        {
                            mTarget = null;
                        }
                        // Fires 0.1 s before the cooldown ends, e.g. with a 1.0 s cooldown the
                        // send goes out once more than 0.9 s have passed since the last attack.
                        if (PrepareAttack && Time.time - mAttackTime > mAttackCD - 0.1f)
                        {
                            PrepareAttack = false;
                            base.CancelAction(false);
                            if (mTarget != null)
                            {
                                TurnToTarget(mTarget.transform.position);
                                SendAttackTarget(mTarget, mNowAttackRange);
                            }
                        }

                        // After the cooldown, a missing target ends the attack. Otherwise, past
                        // the locked window of min(CD * 0.3, 0.25) s (0.25 s for a 1.0 s cooldown,
                        // 0.15 s for 0.5 s), a queued action takes priority; only when none exists
                        // does the target get chased or the stand pose restored.
                        if (Time.time - mAttackTime >= mAttackCD)
                        {
                            if (mTarget == null)
                            {
                                CancelAction(true);
                                NoneAction();
                            }
                        }
                        else if (Time.time - mAttackTime > Mathf.Min(mAttackCD * 0.3f, 0.25f) && !TryDoNextAction())
                        {
                            // The target walked out of reach, so path to its current spot and let
                            // OnMoving resume the attack when in range.
                            if (mTarget != null && !CheckNearToActorWithRadius(mTarget, AttackRange))
                            {
                                LastAttackObjectID = -1; //这里将其设置为-1 是为了避免 在Action_Attack状态 跨越式地 继续攻击该目标
                                SavedTargetPosition = mTarget.transform.position;
                                FindWayAndMoveTo(SavedTargetPosition);

                                PrepareActionInfo.Action = ActionType.Action_Attack;
                                PrepareActionInfo.Target = mTarget;
                                PrepareActionInfo.DistanceToTarget = mNowAttackRange;
                            }
                            else
                            {
                                // Falls back to the stand pose only when nothing is playing, so a
                                // running attack clip is not cut off.
                                if (currAnimation && !currAnimation.isPlaying && currAnimation["stand"])
                                {
                                    currAnimation.CrossFade("stand");
                                }
                            }
                        }
                        break;
                    }

                #endregion

                #region Action_Skill

                case ActionType.Action_Skill:
                    {
                        ProcessSprinting();
                        // Nothing changes until the skill's keep time has passed since
                        // DoSkillTime.
                        if (Time.time - DoSkillTime > SkillKeepingTime) //SkillKeepTime结束后
                        {
                            // A queued input runs as soon as the keep time ends; otherwise the
                            // actor waits for mActionTime to reach zero before going idle.
                            if (SkillKeepingTime > 0 && HaveNextAction())
                            {
                                TryDoNextAction();
                            }
                            else if (mActionTime <= 0)
                            {
                                Action = ActionType.Action_None;
                                currAnimation.CrossFade("stand");
                                // Overrides the setter's timer so the first idle event fires about
                                // 0.3 s after the skill instead of the usual 1 s.
                                noneActionEventDoTime = Time.time - 0.7f;
                                Action = ActionType.Action_None;
                            }
                        }
                    }
                    break;

                #endregion

                #region Action_None

                case ActionType.Action_None:
                    {
                        // Queued input is tried before any idle behaviour.
                        if (HaveNextAction())
                        {
                            TryDoNextAction();
                        }
                        else
                        {
                            // The idle event is raised at most once per second and is suppressed
                            // while hiding or invisible, but the timer restarts either way.
                            if (onNoneAction != null && Time.time - noneActionEventDoTime >= 1.0f)
                            {
                                if (!Hiding && !Invisible)
                                {
                                    onNoneAction();
                                }
                                noneActionEventDoTime = Time.time;
                            }

                            // Idle voice plays at most once every 5 s of idling.
                            if (Time.time - LastPlayIdleVoiceTime >= 5.0f)
                            {
                                PlayVoice(HeroVoiceManager.HeroVoiceType.Idle);
                                LastPlayIdleVoiceTime = Time.time;
                            }
                        }
                    }
                    break;
                #endregion

                #region ForceChange Pos

                case ActionType.Action_ForceChangePos:

                    // An unset or non-positive speed falls back to 100 units per second, e.g. 2
                    // units per 0.02 s frame.
                    if (ForceChangeSpeed <= 0) ForceChangeSpeed = 100f;
                    float DoTime2 = Time.deltaTime * ForceChangeSpeed;
                    if (Vector3.Distance(Position, ForceChangePosition) <= DoTime2)
                    {
                        SetPosition(ForceChangePosition);
                        Action = ActionType.Action_None;
                    }
                    else
                    {
                        Position = Vector3.MoveTowards(Position, ForceChangePosition, DoTime2);
                    }
                    break;
                    #endregion


                // The main actor does not use these states; they are turned into a plain attack on
                // the current target.
                case ActionType.Action_Catch_Target:
                case ActionType.Action_Chase_Target:
                    AttackTarget(mTarget);
                    UnityEngine.Debug.LogWarning("MainActor Can't Catch or Chase!");
                    break;

                // Any other action is cancelled locally and the cancel is sent to the server.
                default:
                    CancelActionAndSendCancelAction(true);
                    break;
           }

            // These run every frame while alive, whatever the action state.
            ProcessAddSpeed();
            ProcessRotation();
            ProcessSkillMoveType();
            ProcessHitFly();
        }
        #endregion



        #region 动作输入

        /// <summary>
        /// 检查是否控制 攻击  移动 技能 
        /// </summary>
        /// <returns></returns>
        public TInputResult CanControl()
        {
            if (Deaded)
            {
                return TInputResult.Failed;
            }

            // Any nonzero overlap of the effect flags with this mask blocks control; CanMove and
            // CanAttact use the same rule with their own masks.
            if (WaitingFeedBack || (Game.GameGloble.MainActorMagicEffect & 2041u) > 0)
            {
                return TInputResult.Busyed;
            }

            switch (mAction)
            {
                case ActionType.Action_Attack:
                    if(Time.time - mAttackTime <= Mathf.Min(mAttackCD*0.3f,0.25f))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_Skill:
                    if (skillMoveType == TSkillMoveType.WaitMove && ( Time.time - DoSkillTime <= SkillKeepingTime))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_ForceChangePos:
                    return TInputResult.Busyed;
                default:
                    return TInputResult.Succeed;
            }
            return TInputResult.Succeed;
        }

        /// <summary>
        /// 是否可以Move
        /// </summary>
        /// <returns></returns>
        public TInputResult CanMove()
        {
            if (Deaded)
            {
                return TInputResult.Failed;
            }

            if (WaitingFeedBack || (Game.GameGloble.MainActorMagicEffect & 2043u) > 0)
            {
                return TInputResult.Busyed;
            }

            switch (mAction)
            {
                case ActionType.Action_Attack:
                    if (Time.time - mAttackTime <= Mathf.Min(mAttackCD*0.3f,0.25f))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_Skill:
                    if (skillMoveType == TSkillMoveType.WaitMove && (Time.time - DoSkillTime <= SkillKeepingTime))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_ForceChangePos:
                    return TInputResult.Busyed;
                default:
                    return TInputResult.Succeed;
            }
            return TInputResult.Succeed;
        }

        /// <summary>
        /// 是否能够攻击
        /// </summary>
        /// <returns></returns>
        public TInputResult CanAttact()
        {
            if (Deaded)
            {
                return TInputResult.Failed;
            }

            if (WaitingFeedBack || (Game.GameGloble.MainActorMagicEffect & 4089u) > 0)
            {
                return TInputResult.Busyed;
            }

            switch (mAction)
            {
                case ActionType.Action_Attack:
                    if (Time.time - mAttackTime <= Mathf.Min(mAttackCD * 0.3f, 0.25f))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_Skill:
                    if (skillMoveType == TSkillMoveType.WaitMove  && (Time.time - DoSkillTime <= SkillKeepingTime))
                        return TInputResult.Busyed;
                    break;
                case ActionType.Action_ForceChangePos:
                    return TInputResult.Busyed;
                default:
                    return TInputResult.Succeed;
            }
            return TInputResult.Succeed;
        }

        /// <summary>
        /// 是否能够放技能
        /// </summary>
        /// <returns></returns>
        public TInputResult CanDoSkill(Game.TySkill ThisSkill)
        {
            if (Deaded)
            {
                return TInputResult.Failed;
            }

            if (WaitingFeedBack)
            {
                return TInputResult.Busyed;           //等待点击反馈时 是普攻 
            }

            // A skill whose SpecialType is 3 ignores this effect mask; the check below bars
            // SpecialType 1 whenever the bit 2 flag is set.
            if (((Game.GameGloble.MainActorMagicEffect & 2045u) > 0) && ThisSkill != null && ThisSkill.SpecialType != 3)
            {
                return TInputResult.Busyed;
            }

            if (ThisSkill != null && ThisSkill.SpecialType == 1 && (Game.GameGloble.MainActorMagicEffect & 2u) > 0)
            {
                return TInputResult.Busyed;  //禁止吟唱技能
            }

            switch (mAction)
            {
                case ActionType.Action_Skill:
                    if (skillMoveType != TSkillMoveType.MoveBreak && (Time.time - DoSkillTime <= SkillKeepingTime)) return TInputResult.Busyed;
                    break;
                case ActionType.Action_ForceChangePos:
                    return TInputResult.Busyed;
                default:
                    return TInputResult.Succeed;
            }
            return TInputResult.Succeed;
        }


        #region 单次移动

        /// <summary>
        /// 用摇杆控制
        /// </summary>
        /// <param name="Dir"></param>
        public void PressStick(Vector3 Dir)
        {
            if (Game.GameGloble.JudgMode) return;
            if (Game.GameGloble.IsPause)
                return;

            UsingStick = true;
            SavedViewTarget = Game.GameGloble.mainCamera.viewTarget;
            NowMoveDir = Dir;
            // Stick control replaces any path in progress.
            MoveList.Clear();
            MoveTowards(NowMoveDir);
        }

        /// <summary>
        /// 释放摇杆
        /// </summary>
        public void ReleaseStick()
        {
            if (Game.GameGloble.JudgMode) return;
            UsingStick = false;
            QuickRotation = false;               //释放摇杆，则状态变化

            if (Action == ActionType.Action_Move && CanControl() == TInputResult.Succeed)
            {
                CancelActionAndSendCancelAction(false);
            }
        }

        /// <summary>
        /// 向某方向移动 其内部执行了单次移动 
        /// </summary>
        /// <param name="MoveDir"></param>
        public void MoveTowards(Vector3 MoveDir)  //前方为碰撞体  后方为触发体
        {
            if (Game.GameGloble.JudgMode) return;

            if (Game.GameGloble.IsPause)
                return;

            // When movement is refused, the direction memory is reset so the next accepted call
            // issues a fresh move instead of being skipped as a repeat.
            if (CanMove() != TInputResult.Succeed)
            {
                QuickRotation = false;
                LastMoveDir = Vector2.zero;
                return;
            }

            // Stick input discards queued and prepared actions.
            ClearNextAndPrepareAction();

            // A blocked direction is replaced by the avoidance point from AvoidBlock, which is
            // walked as a path, but only if it lies more than 1 unit away and a path to it exists.
            if (!BlockManager.CanPassToNext(transform.position, MoveDir))  //如果该方向不可行 则单次走不到  使用Avoid
            {
                LastMoveDir = Vector2.zero;

                NewPos = BlockManager.AvoidBlock(transform.position, MoveDir);
                if(MyGeometry.PosDistance2XZ(NewPos,transform.position)>1
                    && BlockManager.FindWay(transform.position, NewPos))
                {
                    MoveToTarget(BlockManager.MoveList);
                }
            }
            else
            {
                // PosDistance2XZ is compared with squared ranges elsewhere in this file. When the
                // direction is unchanged and the current target is still more than 10 units away
                // (squared 100), the move is not reissued, which avoids a packet every frame.
                if (LastMoveDir == MoveDir && MyGeometry.PosDistance2XZ(transform.position, NewPos) > 100) //距离比较大了就直接来
                {
                    return;
                }
                // Aims 15 times MoveDir ahead, so a new target is only needed when the direction
                // changes or the actor nears it.
                NewPos = transform.position + (MoveDir * 15);
                AutoMoving = false;
                // The first accepted stick move turns on QuickRotation, so following stick moves
                // go through the 0.06 s send throttle.
                if (MoveToTarget(NewPos, QuickRotation))
                {
                    QuickRotation = true;
                    LastMoveDir = MoveDir;
                }
                else
                {
                    QuickRotation = false;
                    LastMoveDir = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// Last stick or avoidance target; MoveTowards measures the remaining distance against it.
        /// </summary>
        private Vector3 NewPos = Vector3.zero;
        /// <summary>
        /// Direction of the last accepted stick move; set to zero to force the next move to be
        /// issued.
        /// </summary>
        private Vector3 LastMoveDir = Vector3.zero;

        #endregion

        #region 根据路经移动


        /// <summary>
        /// 寻路并移动
        /// </summary>
        /// <param name="Pos"></param>
        /// <returns></returns>
        public bool FindWayAndMoveTo(Vector3 Pos)
        {
            if (BlockManager.IsBlock(Pos))
            {
                Pos = BlockManager.FindNeareatEmptyPoint(transform.position, Pos);
            }

            if (BlockManager.FindWay(transform.position, Pos))
            {
                MoveToTarget(BlockManager.MoveList);    //随便找到某个结果，并且移动过去
                return true;
            }
            return false;
        }

        /// <summary>
        /// 寻路并移动 true：转而攻击 false：强行移动
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="ClearAction"></param>
        /// <returns></returns>
        public bool FindWayAndMoveTo(Vector3 Pos, bool ClearAction)
        {
            if (BlockManager.IsBlock(Pos))
            {
                Pos = BlockManager.FindNeareatEmptyPoint(transform.position, Pos);
            }

            if (BlockManager.FindWay(transform.position, Pos))
            {
                MoveToTarget(BlockManager.MoveList, ClearAction);    //随便找到某个结果，并且移动过去
                return true;
            }
            return false;
        }

        /// <summary>
        /// 移动到列表路径 true：转而攻击 false：强行移动
        /// </summary>
        /// <param name="TargetList"></param>
        public void MoveToTarget(List<Vector3> TargetList)
        {
            MoveToTarget(TargetList, true);
        }

        /// <summary>
        /// 移动到某一系列点
        /// </summary>
        /// <param name="TargetList"></param>
        /// <param name="ClearAction"></param>
        protected void MoveToTarget(List<Vector3> TargetList, bool ClearAction)
        {
            if (Game.GameGloble.JudgMode) return;
            if (Game.GameGloble.IsPause)
                return;
            if (TargetList.Count <= 0)
                return;

            if (ClearAction)
            {
                ClearNextAndPrepareAction();
            }

            // The list is copied into MoveList, except when it is MoveList itself, because
            // clearing it first would empty the source.
            if (MoveList != TargetList)
            {
                MoveList.Clear();
                for (int i = 0; i < TargetList.Count; i++)
                {
                    MoveList.Add(TargetList[i]);
                }
            }

            TInputResult Result;
            // With ClearAction false the move always proceeds; this lets attack and skill
            // approaches start even while the actor counts as busy.
            if (ClearAction)
            {
                Result = CanMove();
            }
            else
            {
                Result = TInputResult.Succeed;
            }
            if (Result == TInputResult.Succeed)
            {
                if (MoveList.Count > 0)
                {
                    AutoMoving = true;
                    // The first waypoint is sent and started immediately; Update pops the rest on
                    // arrival.
                    MoveToTarget(MoveList[0], false);
                    if (MoveList.Count > 0)              //在上面的移动过程中 可能有清空行为
                    {
                        MoveList.RemoveAt(0);
                    }
                    PlayVoice(HeroVoiceManager.HeroVoiceType.Move);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("MoveList's Count is Zero!");
                }
            }
            else if (Result == TInputResult.Busyed)
            {
                // When busy, only the final waypoint is queued; TryDoNextAction later finds a
                // fresh path there.
                if (MoveList.Count > 0)
                {
                    NextActionInfo.Action = ActionType.Action_Move;
                    NextActionInfo.TargetPos = MoveList[MoveList.Count - 1];
                }
                else
                {
                    UnityEngine.Debug.LogWarning("MoveList's Count is Zero!");
                }
            }

        }

        /// <summary>
        /// Adds the network send to the base move. It returns false only when the base refuses the
        /// move, and sends nothing during GameRecorder playback.
        /// </summary>
        protected override bool MoveToTarget(Vector3 Target, bool UseStick)
        {
            if (base.MoveToTarget(Target, UseStick))
            {
                if (!GameRecorder.Playing)
                {
                    if (UseStick)
                    {
                        // Stick moves send at most once per 0.06 s; path and single moves always
                        // send.
                        if (Time.time - LastSendMoveTime > 0.06f)
                        {
                            SendMoveToTarget(Target);
                        }
                    }
                    else
                    {
                        SendMoveToTarget(Target);
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 每当检查到位置时
        /// </summary>
        protected void OnMoving(Vector3 NowPosition)
        {
            if (PrepareActionInfo.Action == ActionType.Action_None) return;  //无动作

            switch (PrepareActionInfo.Action)
            {
                case ActionType.Action_Attack:
                    if (PrepareActionInfo.Target != null && !PrepareActionInfo.Target.Deaded)
                    {
                        // The squared threshold 10 means the target drifted more than about 3.16
                        // units, so the path is recomputed and the prepared attack kept.
                        if (MyGeometry.PosDistance2XZ(SavedTargetPosition, mTarget.transform.position) > 10)//目标地点已经改变 则寻路到新目标点
                        {
                            SavedTargetPosition = mTarget.transform.position;
                            FindWayAndMoveTo(SavedTargetPosition);

                            PrepareActionInfo.Action = ActionType.Action_Attack;
                        }
                        else if(CheckNearToActor(mTarget, PrepareActionInfo.DistanceToTarget) && Time.time - mAttackTime > mAttackCD) //进入攻击范围
                        {
                            // The slot is emptied before attacking, so a nested call cannot
                            // trigger it twice.
                            PrepareActionInfo.Action = ActionType.Action_None;
                            AttackTarget(PrepareActionInfo.Target, PrepareActionInfo.DistanceToTarget);
                        }
                    }
                    else
                    {
                        PrepareActionInfo.Action = ActionType.Action_None;
                        CancelActionAndSendCancelAction(true);
                    }

                    break;

                case ActionType.Action_Skill:
                    if (PrepareActionInfo.Target != null)   //对象释放到目标
                    {
                        if (!PrepareActionInfo.Target.Deaded)
                        {
                            // Re-paths once the target has drifted farther than the skill range,
                            // e.g. with range 5 the squared drift must exceed 25; the range check
                            // below still runs in the same step.
                            if (MyGeometry.PosDistance2XZ(SavedTargetPosition, PrepareActionInfo.Target.transform.position)
                                > (PrepareActionInfo.DistanceToTarget * PrepareActionInfo.DistanceToTarget))
                            {
                                SavedTargetPosition = PrepareActionInfo.Target.transform.position;
                                FindWayAndMoveTo(SavedTargetPosition);
                                PrepareActionInfo.Action = ActionType.Action_Skill;
                            }

                            // Casts once strictly inside the range, again comparing squared
                            // distances.
                            if (MyGeometry.PosDistance2XZ(transform.position, PrepareActionInfo.Target.transform.position) < (PrepareActionInfo.DistanceToTarget * PrepareActionInfo.DistanceToTarget))
                            {
                                PrepareActionInfo.Action = ActionType.Action_None;
                                DoSkill(PrepareActionInfo.DistanceToTarget, PrepareActionInfo.Target, PrepareActionInfo.SkillIndex, PrepareActionInfo.NeedWaitForFeedBack);
                            }
                        }
                        else
                        {
                            PrepareActionInfo.Action = ActionType.Action_None;
                            CancelActionAndSendCancelAction(true);
                        }
                    }
                    else if (PrepareActionInfo.TargetPos != Vector3.zero) //位置释放到目标
                    {
                        // A position skill casts once the actor is inside the range; until then
                        // the path simply continues.
                        if (MyGeometry.PosDistance2XZ(transform.position, PrepareActionInfo.TargetPos) < (PrepareActionInfo.DistanceToTarget * PrepareActionInfo.DistanceToTarget))
                        {
                            PrepareActionInfo.Action = ActionType.Action_None;
                            DoSkill(PrepareActionInfo.SkillInfo, PrepareActionInfo.DistanceToTarget, PrepareActionInfo.TargetPos, PrepareActionInfo.SkillIndex, PrepareActionInfo.NeedWaitForFeedBack);
                        }
                    }
                    else
                    {
                        PrepareActionInfo.Action = ActionType.Action_None;
                        CancelActionAndSendCancelAction(true);
                    }
                    break;
                default:
                    PrepareActionInfo.Action = ActionType.Action_None;
                    UnityEngine.Debug.LogWarning(PrepareActionInfo.Action + " can't be PrepareAction!");
                    break;
            }
        }

        #endregion

        /// <summary>
        /// 攻击目标
        /// </summary>
        /// <param name="ThisTarget"></param>
        public void AttackTarget(ActorController ThisTarget)
        {
            if (ThisTarget != mTarget && Action == ActionType.Action_Attack) //如果已经是在攻击 则发送一行为取消给服务器 这样在攻击点变化时 才不会发送Attack 消息广播
            {
                SendCancelAction();
            }

            AttackTarget(ThisTarget, AttackRange + ThisTarget.Radius - 3.0f);  //区分大体型与小体型
        }

        /// <summary>
        /// Core attack request. It ignores JudgMode, null or dead targets, and repeats on the
        /// target already confirmed while attacking; then it either attacks in range, paths toward
        /// the target, or queues the attack when busy.
        /// </summary>
        private void AttackTarget(ActorController ThisTarget, float ThisAttackRange)
        {
            if (Game.GameGloble.JudgMode) return;

            if (ThisTarget == null || ThisTarget.Deaded)
                return;

            if (ThisTarget == ServerAttackTarget && Action == ActionType.Action_Attack) //去掉对服务器目标的判断  主要是为了修正 客户端 离开目标点后 由于服务器没有发送反馈 又跑回来了
            {

                return;
            }

            // Clearing resets LastAttackObjectID to -1, so the attack packet below is sent even
            // for the same target.
            ClearNextAndPrepareAction();
            mTarget = ThisTarget;
            mNowAttackRange = ThisAttackRange;

            // While steering with the stick during the cooldown, only the target and range are
            // updated and nothing is sent.
            if (UsingStick && Time.time - mAttackTime <= mAttackCD)
            {
                return;
            }

            TInputResult Result = CanAttact();

            if (Result == TInputResult.Succeed)
            {
                // During a skill that allows free movement, the actor only walks toward the target
                // and no attack is prepared.
                if (IsSkillFreeMove()) //可以守技能移动
                {
                    FindWayAndMoveTo(ThisTarget.transform.position);
                }
                else if (CheckNearToActor(mTarget, mNowAttackRange)) //自己进入范围
                {
                    base.CancelAction(false);
                    TurnToTarget(mTarget.transform.position);  //向目标转向

                    // Inside the cooldown, the attack is sent once and marked prepared; Update
                    // sends it again when the cooldown nearly ends.
                    if (Time.time - mAttackTime < mAttackCD)
                    {
                        if (!PrepareAttack)
                        {
                            SendAttackTarget(ThisTarget, mNowAttackRange);  //发送攻击给服务器
                        }
                        PrepareAttack = true;
                        Action = ActionType.Action_Attack;
                    }
                    else
                    {
                        SendAttackTarget(ThisTarget, mNowAttackRange);  //发送攻击给服务器
                    }
                }
                else //自己不在范围内
                {
                    // Stick steering never starts automatic pathing toward a target.
                    if (UsingStick)
                    {
                        return;
                    }
                    SavedTargetPosition = ThisTarget.transform.position;
                    FindWayAndMoveTo(SavedTargetPosition);
                 
                    // OnMoving fires this once the actor gets within mNowAttackRange.
                    PrepareActionInfo.Action = ActionType.Action_Attack;
                    PrepareActionInfo.Target = ThisTarget;
                    PrepareActionInfo.DistanceToTarget = mNowAttackRange;
                }
            }
            else if (Result == TInputResult.Busyed)
            {
                // A skill that allows free movement lets the actor walk toward the target at once;
                // anything else busy queues the attack.
                if (Action == ActionType.Action_Skill && IsSkillFreeMove())  //施法过程中进入KeepTime 前都可以攻击
                {
                    FindWayAndMoveTo(ThisTarget.transform.position);
                }
                else
                {
                    NextActionInfo.Action = ActionType.Action_Attack;
                    NextActionInfo.Target = ThisTarget;
                    NextActionInfo.DistanceToTarget = mNowAttackRange;
                }
            }
        }

        /// <summary>
        /// 以主角身份攻击 地图对象
        /// </summary>
        /// <param name="ThisTarget"></param>
        public override void DoAttack(ActorController ThisTarget)
        {
            if (ThisTarget == null)
                return;

            AutoMoving = false;
            MoveList.Clear();

            float Distance = Vector3.Distance(ThisTarget.Position, Position);  //服务器需要主角实际攻击范围外的一点位置
            // Beyond normal reach the range becomes the real distance, e.g. AttackRange 10, radius
            // 2, distance 15 gives 15.
            if (Distance > AttackRange + ThisTarget.Radius)
            {
                mNowAttackRange = Distance;
            }

            ServerAttackTarget = ThisTarget;
            if (Game.GameGloble.SelectedActor == null)
            {
                Game.GameGloble.SelectedActor = ThisTarget;
            }

            if (ThisTarget != null)
            {
                LastAttackObjectID = ThisTarget.ObjectID;
                base.DoAttack(ThisTarget);
                WaitingFeedBack = false;
            }
        }

        /// <summary>
        /// 主角释放位置技能或单体技能
        /// </summary>
        /// <param name="SkillIndex"></param>
        /// <param name="HaveKeepTime"></param>
        public void DoSkill(byte SkillIndex, bool HaveKeepTime)
        {
            if (Game.GameGloble.JudgMode) return;

            if (HaveKeepTime)
            {
                ClearNextAndPrepareAction();  //有几率暂时延长停顿时间也可以施法 为了简化处理 
            }

            TInputResult Result = CanDoSkill(null);

            if (Result == TInputResult.Succeed)
            {
                // DistanceToTarget -1 is recorded, so a failure of this cast is not retried.
                SendDoSkill(null, null, Position + base.transform.forward * 10, SkillIndex, HaveKeepTime, -1);  //对自己方向放施法
            }
            else if (Result == TInputResult.Busyed)
            {
                NextActionInfo.Action = ActionType.Action_Skill;
                NextActionInfo.Target = null;
                NextActionInfo.DistanceToTarget = -1;
                NextActionInfo.TargetPos = Vector3.zero;
                NextActionInfo.SkillIndex = SkillIndex;
                NextActionInfo.NeedWaitForFeedBack = HaveKeepTime;
            }
        }
        
        /// <summary>
        /// 动作器 使用一个技能 这个技能是或单体技能 或位置技能 为设置时DoRange = 0)
        /// </summary>
        /// <param name="DoRange"></param>
        /// <param name="ThisTargetPos"></param>
        public void DoSkill(Game.TySkill ThisSkill, float DoRange, Vector3 ThisTargetPos, byte SkillIndex, bool HaveKeepTime)
        {
            if (Game.GameGloble.JudgMode) return;

            if (Game.GameGloble.IsPause)
                return;

            if (HaveKeepTime)
            {
                ClearNextAndPrepareAction();  
            }

            TInputResult Result = CanDoSkill(ThisSkill);
            if (Result == TInputResult.Succeed)
            {
                // Squared distances are compared, e.g. range 8 with the point 6 away gives 36 <=
                // 64, so the request is sent now.
                if (DoRange < 0 || MyGeometry.PosDistance2XZ(ThisTargetPos, transform.position) <= DoRange * DoRange) //0 为无射程
                {
                    SendDoSkill(ThisSkill, null, ThisTargetPos, SkillIndex, HaveKeepTime, DoRange);
                }
                else //自己不在范围内
                {
                    if (UsingStick)
                    {
                        return;
                    }
                    SavedTargetPosition = ThisTargetPos;
                    // Passing false keeps the prepared slot being filled below and skips the busy
                    // check for the approach.
                    FindWayAndMoveTo(SavedTargetPosition, false);  //使用不清除当前行为

                    PrepareActionInfo.Action = ActionType.Action_Skill;
                    PrepareActionInfo.SkillInfo = ThisSkill;
                    PrepareActionInfo.Target = null;
                    PrepareActionInfo.TargetPos = ThisTargetPos;
                    PrepareActionInfo.DistanceToTarget = DoRange;
                    PrepareActionInfo.SkillIndex = SkillIndex;
                    PrepareActionInfo.NeedWaitForFeedBack = HaveKeepTime;
                }
            }
            else if (Result == TInputResult.Busyed)
            {
                NextActionInfo.Action = ActionType.Action_Skill;
                NextActionInfo.SkillInfo = ThisSkill;
                NextActionInfo.Target = null;
                NextActionInfo.TargetPos = ThisTargetPos;
                NextActionInfo.DistanceToTarget = DoRange;
                NextActionInfo.SkillIndex = SkillIndex;
                NextActionInfo.NeedWaitForFeedBack = HaveKeepTime;
            }
        }

        /// <summary>
        /// 动作器  使用一个技能  这个技能是单体技能
        /// </summary>
        /// <param name="DoRange"></param>
        /// <param name="ThisTarget"></param>
        public void DoSkill(float DoRange, ActorController ThisTarget, byte SkillIndex, bool HaveKeepTime)
        {
            if (Game.GameGloble.JudgMode) return;

            if (ThisTarget == null || ThisTarget.Deaded)
                return;

            if (HaveKeepTime)
            {
                ClearNextAndPrepareAction();  //有几率暂时延长停顿时间也可以施法 为了简化处理 
            }

            TInputResult Result = CanDoSkill(null);

            if (Result == TInputResult.Succeed)
            {
                if (DoRange < 0 || MyGeometry.PosDistance2XZ(ThisTarget.transform.position, transform.position) <= DoRange * DoRange) //0 为无射程
                {
                    // A zero TargetPos is stored with the prepare and queue records so retries
                    // choose this overload again.
                    SendDoSkill(null, ThisTarget, Position + base.transform.forward * 10, SkillIndex, HaveKeepTime, DoRange);
                }
                else //自己不在范围内
                {
                    if (UsingStick)
                    {
                        return;
                    }
                    SavedTargetPosition = ThisTarget.transform.position;
                    FindWayAndMoveTo(SavedTargetPosition, false);  //使用不清除当前行为

                    PrepareActionInfo.Action = ActionType.Action_Skill;
                    PrepareActionInfo.Target = ThisTarget;
                    PrepareActionInfo.TargetPos = Vector3.zero;
                    PrepareActionInfo.DistanceToTarget = DoRange;
                    PrepareActionInfo.SkillIndex = SkillIndex;
                    PrepareActionInfo.NeedWaitForFeedBack = HaveKeepTime;
                }
            }
            else if (Result == TInputResult.Busyed)
            {
                NextActionInfo.Action = ActionType.Action_Skill;
                NextActionInfo.Target = ThisTarget;
                NextActionInfo.TargetPos = Vector3.zero;
                NextActionInfo.DistanceToTarget = DoRange;
                NextActionInfo.SkillIndex = SkillIndex;
                NextActionInfo.NeedWaitForFeedBack = HaveKeepTime;
            }
        }

        /// <summary>
        /// 动作控制器  使用一个技能  这个技能是位置技能
        /// </summary>
        /// <param name="DoRange"></param>
        /// <param name="ThisTarget"></param>
        /// <param name="ThisTargetPos"></param>
        public void DoSkill(float DoRange, ActorController ThisTarget, Vector3 ThisTargetPos, byte SkillIndex, bool HaveKeepTime)
        {
            if (Game.GameGloble.JudgMode) return;

            if (ThisTarget == null || ThisTarget.Deaded)
                return;

            if (HaveKeepTime)
            {
                ClearNextAndPrepareAction();  //有几率暂时延长停顿时间也可以施法 为了简化处理 
            }

            TInputResult Result = CanDoSkill(null);
            if (Result == TInputResult.Succeed)
            {
                if (DoRange < 0 || MyGeometry.PosDistance2XZ(ThisTarget.transform.position, transform.position) <= DoRange * DoRange) //0 为无射程
                {
                    SendDoSkill(null, ThisTarget, ThisTargetPos, SkillIndex, HaveKeepTime, DoRange);
                }
                else //自己不在范围内
                {
                    if (UsingStick)
                    {
                        return;
                    }
                    SavedTargetPosition = ThisTarget.transform.position;
                    FindWayAndMoveTo(SavedTargetPosition, false);  //使用不清除当前行为

                    PrepareActionInfo.Action = ActionType.Action_Skill;
                    PrepareActionInfo.Target = ThisTarget;
                    PrepareActionInfo.TargetPos = ThisTargetPos;
                    PrepareActionInfo.DistanceToTarget = DoRange;
                    PrepareActionInfo.SkillIndex = SkillIndex;
                    PrepareActionInfo.NeedWaitForFeedBack = HaveKeepTime;
                }
            }
            else if (Result == TInputResult.Busyed)
            {
                NextActionInfo.Action = ActionType.Action_Skill;
                NextActionInfo.Target = ThisTarget;
                NextActionInfo.TargetPos = ThisTargetPos;
                NextActionInfo.DistanceToTarget = DoRange;
                NextActionInfo.SkillIndex = SkillIndex;
                NextActionInfo.NeedWaitForFeedBack = HaveKeepTime;
            }
        }

        /// <summary>
        /// After the base skill starts, the path is dropped and the feedback wait ends.
        /// </summary>
        public override void DoSkill(int SkillIndex, string skillAction, float KeepTime, float ActionLength, TSkillMoveType ThisSkillMoveType, bool ChangeAniSpeedByAttackSpeed)
        {
            base.DoSkill(SkillIndex, skillAction, KeepTime, ActionLength, ThisSkillMoveType, ChangeAniSpeedByAttackSpeed);
            MoveList.Clear();
            WaitingFeedBack = false;
        }

        #endregion

        #region 发送信息给客户端


        /// <summary>
        /// 向服务器发送移动
        /// </summary>
        /// <param name="ThisTargetPosition"></param>
        private void SendMoveToTarget(Vector3 ThisTargetPosition)
        {
            LastSendMoveTime = Time.time;
            Game.GameGloble.myNetwork.SendMovePacket(transform.position, ThisTargetPosition);
        }

        /// <summary>
        /// 向服务器发送释放技能
        /// </summary>
        /// <param name="ThisTarget"></param>
        /// <param name="ThisTargetPos"></param>
        private void SendDoSkill(Game.TySkill ThisSkill, ActorController ThisTarget, Vector3 ThisTargetPos, byte ThisSkillIndex, bool HaveKeepTime, float DistanceToTarget)
        {
            if (HaveKeepTime)
            {
                BeginWaitTime = Time.time;
                WaitingFeedBack = true;
            }

            SendingActionInfo.Action = ActionType.Action_Skill;
            SendingActionInfo.SkillInfo = ThisSkill;
            SendingActionInfo.TargetPos = ThisTargetPos;
            SendingActionInfo.Target = ThisTarget;
            SendingActionInfo.SkillIndex = ThisSkillIndex;
            SendingActionInfo.NeedWaitForFeedBack = HaveKeepTime;
            SendingActionInfo.DistanceToTarget = DistanceToTarget;

            if (ThisTarget != null)
            {
                SkillTargetID = ThisTarget.ObjectID;
            }
            else
            {
                SkillTargetID = 0;
            }

            Game.GameGloble.myNetwork.SendDoSkill(SkillTargetID,
                                                  transform.position.x,  
                                                  transform.position.z, 
                                                  Mathf.CeilToInt(ThisTargetPos.x), 
                                                  Mathf.CeilToInt(ThisTargetPos.z), 
                                                  ThisSkillIndex);
        }

        /// <summary>
        /// 向服务器发送攻击对象
        /// </summary>
        /// <param name="ThisTarget"></param>
        private void SendAttackTarget(ActorController ThisTarget, float ThisAttackRange)
        {
            if (LastAttackObjectID != ThisTarget.ObjectID)  //不向服务器发送两次相同的攻击目标
            {
                BeginWaitTime = Time.time;
                WaitingFeedBack = true;
                LastAttackObjectID = ThisTarget.ObjectID;
                Game.GameGloble.myNetwork.SendPlayerAttack(LastAttackObjectID);

                SendingActionInfo.Action = ActionType.Action_Attack;
                SendingActionInfo.Target = ThisTarget;
                SendingActionInfo.DistanceToTarget = ThisAttackRange;
            }
        }

        /// <summary>
        /// 由客户端向服务器发送行为取消
        /// </summary>
        private void SendCancelAction()
        {
            Game.GameGloble.myNetwork.SendBasePacket(1205);
        }

        /// <summary>
        /// 当因为攻击失败时 调用
        /// </summary>
        public void AttackFailed()
        {
            WaitingFeedBack = false;

            if (SendingActionInfo.Action == ActionType.Action_Attack)
            {
                if (SendingActionInfo.DistanceToTarget <= 0) //多次失败 回复行为状态
                {
                    CancelActionAndSendCancelAction(true);
                }
                else  //缩小攻击范围再次尝试
                {
                    float NewDistance = SendingActionInfo.DistanceToTarget - 5f;
                    if (NewDistance < 0) NewDistance = 0;
                    // AttackTarget clears the dedupe ID first, so the retry packet is sent even
                    // though the target is unchanged.
                    AttackTarget(SendingActionInfo.Target, NewDistance);
                }
            }
        }

        /// <summary>
        /// 当因为技能释放失败时 调用
        /// </summary>
        public void DoSkillFailed()
        {
            WaitingFeedBack = false;

            if (SendingActionInfo.Action == ActionType.Action_Skill)
            {
                if (SendingActionInfo.DistanceToTarget <= 0) //多次失败 回复行为状态
                {
                    CancelActionAndSendCancelAction(false);   
                }
                else    //缩小攻击范围再次尝试
                {
                    float NewDistance = SendingActionInfo.DistanceToTarget - 5f;
                    if (NewDistance < 0) NewDistance = 0;

                    if (SendingActionInfo.Target == null)  //对位置使用技能
                    {
                        if (SendingActionInfo.TargetPos == Vector3.zero)
                        {
                            // A cast with no target and no position goes back to the self-directed
                            // overload, which ignores the reduced range.
                            DoSkill(SendingActionInfo.SkillIndex, SendingActionInfo.NeedWaitForFeedBack);  //对象身上
                        }   
                        else
                        {
                            DoSkill(SendingActionInfo.SkillInfo, NewDistance, SendingActionInfo.TargetPos, SendingActionInfo.SkillIndex, SendingActionInfo.NeedWaitForFeedBack);
                        }                 
                    }
                    else
                    {
                        if (SendingActionInfo.TargetPos == Vector3.zero)
                        {
                            DoSkill(NewDistance, SendingActionInfo.Target, SendingActionInfo.SkillIndex, SendingActionInfo.NeedWaitForFeedBack);
                        }
                        else
                        { 
                            DoSkill(NewDistance, SendingActionInfo.Target, SendingActionInfo.TargetPos, SendingActionInfo.SkillIndex, SendingActionInfo.NeedWaitForFeedBack);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取消行为并取消目标 
        /// </summary>
        public void CancelAction()
        {
            CancelAction(true);
        }

        /// <summary>
        /// 执行取消
        /// </summary>
        /// <param name="ClearTarget">true:转而删除仇恨目标 false：保留目标自动攻击</param>
        public override void CancelAction(bool ClearTarget)
        {
            ClearNextAndPrepareAction();
            base.CancelAction(ClearTarget);
            MoveList.Clear();
        }

        /// <summary>
        /// 取消行为并取消该目标
        /// </summary>
        /// <param name="ClearTarget"></param>
        public void CancelActionAndSendCancelAction(bool ClearTarget)
        {
            ClearNextAndPrepareAction();
            if (base.Action != ActionType.Action_None)   //还在行进状态中
            {
                SendCancelAction();
            }
            base.CancelAction(ClearTarget);
            MoveList.Clear();
        }

        #endregion


        #region 接收服务器的处理

        /// <summary>
        /// 复活
        /// </summary>
        public override void Revival()
        {
            ClearNextAndPrepareAction();

            base.Revival();
            UsingStick = false;

            if (onRevival != null)
            {
                onRevival();
            }

            CancelAction(false);
            Invoke("CancelAction", 0.5f);    //重新选择目标的动作
        }

        /// <summary>
        /// 死亡
        /// </summary>
        public override void Dead()
        {
            ClearNextAndPrepareAction();

            base.Dead();
            UsingStick = false;
            
            MoveList.Clear();

            mTarget = null;

            if (onDie != null)
            {
                onDie();
            }
        }

        #endregion

        /// <summary>
        /// Drops all subscribers of the three events at once.
        /// </summary>
        public void ClearEvent()
        {
            onNoneAction = null;
            onDie = null;
            onRevival = null;
        }

        /// <summary>
        /// 是否有待尝试的动作列表
        /// </summary>
        public bool HaveNextAction()
        {
            return (NextActionInfo.Action != ActionType.Action_None);
        }

        /// <summary>
        /// 尝试做列表中的行为
        /// </summary>
        public bool TryDoNextAction()
        {
            if (NextActionInfo.Action != ActionType.Action_None)
            {
                TInputResult Result = CanControl();
                if (Result == TInputResult.Succeed)
                {
                    #region Try 

                    switch (NextActionInfo.Action)
                    {
                        case ActionType.Action_Move:
                            {
                                // The slot is emptied before running the action, so a call that
                                // finds the actor busy can queue it again without being
                                // overwritten afterwards.
                                NextActionInfo.Action = ActionType.Action_None;
                                FindWayAndMoveTo(NextActionInfo.TargetPos);
                            }
                            break;

                        case ActionType.Action_Attack:
                            {
                                NextActionInfo.Action = ActionType.Action_None;
                                AttackTarget(NextActionInfo.Target,NextActionInfo.DistanceToTarget);
                            }
                            break;

                        case ActionType.Action_Skill:
                            {
                                NextActionInfo.Action = ActionType.Action_None;
                                if (NextActionInfo.Target != null)   //释放到目标
                                {
                                    DoSkill(NextActionInfo.DistanceToTarget, NextActionInfo.Target, NextActionInfo.SkillIndex, NextActionInfo.NeedWaitForFeedBack);
                                    
                                }
                                else if (NextActionInfo.TargetPos != Vector3.zero) //释放到目标点
                                {
                                    DoSkill(NextActionInfo.SkillInfo, NextActionInfo.DistanceToTarget, NextActionInfo.TargetPos, NextActionInfo.SkillIndex, NextActionInfo.NeedWaitForFeedBack);
                                }
                                else
                                {
                                    DoSkill(NextActionInfo.SkillIndex, NextActionInfo.NeedWaitForFeedBack);
                                }
                            }
                            break;

                        default:
                            NextActionInfo.Action = ActionType.Action_None;
                            UnityEngine.Debug.LogWarning(NextActionInfo.Action + " can't be NextAction!");
                            break;
                    }

                    #endregion
                }
                else if (Result == TInputResult.Failed) //转为空闲状态
                {
                    NextActionInfo.Action = ActionType.Action_None;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 清除下个行为和准备中行为
        /// </summary>
        protected void ClearNextAndPrepareAction()
        {
            NextActionInfo.Action = ActionType.Action_None;
            PrepareActionInfo.Action = ActionType.Action_None;
            LastAttackObjectID = -1;
            PrepareAttack = false;
        }

        /// <summary>
        /// 响应ActorManager的玩家移除消息，如果是目标则清空
        /// </summary>
        /// <param name="ThisObjectID"></param>
        public void OnRemoveActor(int ThisObjectID)
        {
            if (mTarget != null && mTarget.ObjectID == ThisObjectID)
            {
                mTarget = null;
            }

            if (NextActionInfo.Target != null && NextActionInfo.Target.ObjectID == ThisObjectID)
            {
                NextActionInfo.Target = null;
            }

            if (PrepareActionInfo.Target != null && PrepareActionInfo.Target.ObjectID == ThisObjectID)
            {
                PrepareActionInfo.Target = null;
            }

           if (LastAttackObjectID == ThisObjectID)
            {
                LastAttackObjectID = -1;
            }
        }


        /// <summary>
        /// 主角空闲事件
        /// </summary>
        public void NoneAction()
        {
            if (!TryDoNextAction())
            {
                if (onNoneAction != null)
                {
                    onNoneAction();
                }
            }
        }
    }
}
