/*
 * Moves a spell or summoned object across the ground plane each frame, either to a fixed point or
 * after a live target. MoveToPoint and FollowTarget only record the goal, the speed and the
 * action; Update then moves the transform by speed times frame time through MoveTowards, and
 * LookAtXZ turns it to face its goal in the XZ plane. Movement keeps the object's own height,
 * because each goal has its y replaced by the object's current y.
 */
namespace GameEngine
{
    using UnityEngine;

    /// <summary>
    /// 召唤物/飞行魔法对象的控制器: 向某点移动 或 跟随某个目标
    /// </summary>
    public class MagicController : TyGameObject
    {
        public int MagicID;         //对象ID
        public byte Camp;           //阵营
        public float speed;         //移动速度

        /// <summary>
        /// Which goal Update is working toward; None leaves the object where it is.
        /// </summary>
        private enum TMagicAction
        {
            None,
            MoveToPoint,
            FollowTarget,
        }

        private TMagicAction mAction = TMagicAction.None;
        private Vector3 mTargetPos;
        private GameObject mTarget;
        /// <summary>
        /// How close a followed target may get before the object stops moving toward it; point
        /// moves always stop at zero instead.
        /// </summary>
        private float mStopDistance;

        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Same as Reset: sets the ID, clears camp and speed, and drops any action.
        /// </summary>
        public void Initialize(int ID)
        {
            Reset(ID);
        }

        public void Reset(int ID)
        {
            MagicID = ID;
            Camp = 0;
            speed = 0;
            // Cleared so that a reused object does not carry on with its last goal.
            CancelAction();
        }

        /// <summary>向某点移动</summary>
        public void MoveToPoint(Vector3 Point)
        {
            // Uses the current speed; after Reset that is 0, so the object stays put until a speed
            // is given.
            MoveToPoint(Point, speed);
        }

        /// <summary>以某速度向某点移动</summary>
        public void MoveToPoint(Vector3 Point, float MoveSpeed)
        {
            mTarget = null;
            mTargetPos = Point;
            // Flattened to the object's height so that distance and motion stay in the ground
            // plane.
            mTargetPos.y = transform.position.y;
            speed = MoveSpeed;
            mAction = TMagicAction.MoveToPoint;
            LookAtXZ(mTargetPos);
        }

        /// <summary>跟随目标 到达StopDistance后停在目标旁</summary>
        public void FollowTarget(GameObject Target, float MoveSpeed, float StopDistance)
        {
            // A null target leaves the current action as it was.
            if (Target == null)
            {
                return;
            }
            mTarget = Target;
            speed = MoveSpeed;
            mStopDistance = StopDistance;
            // No turn happens here; Update faces the target again on every frame, so it follows a
            // target that moves.
            mAction = TMagicAction.FollowTarget;
        }

        public void CancelAction()
        {
            mTarget = null;
            mAction = TMagicAction.None;
        }

        void Update()
        {
            switch (mAction)
            {
                case TMagicAction.MoveToPoint:
                    MoveTowards(mTargetPos, 0f);
                    break;
                case TMagicAction.FollowTarget:
                    // A destroyed or deactivated target ends following, and the object stays where
                    // it is.
                    if (mTarget == null || !mTarget.activeInHierarchy)
                    {
                        CancelAction();
                        break;
                    }
                    Vector3 TargetPos = mTarget.transform.position;
                    TargetPos.y = transform.position.y;
                    LookAtXZ(TargetPos);
                    MoveTowards(TargetPos, mStopDistance);
                    break;
            }
        }

        private void MoveTowards(Vector3 TargetPos, float StopDistance)
        {
            float Distance = MyGeometry.PosDistanceXZ(transform.position, TargetPos);
            float DoDistance = speed * Time.deltaTime;
            // Arrival test: if the gap left to the stop distance fits within this frame's step,
            // move exactly onto it. Example: speed 10 and a 0.02 s frame give a step of 0.2; at
            // distance 0.5 with a stop distance of 0.4 the gap is 0.1, so the object moves 0.1 and
            // stops.
            if (Distance - StopDistance <= DoDistance)
            {
                // Already inside the stop distance: the object does not back away.
                if (Distance > StopDistance)
                {
                    transform.position = Vector3.MoveTowards(transform.position, TargetPos, Distance - StopDistance);
                }
                // A point move ends on arrival, but following stays active so it starts again when
                // the target moves off.
                if (mAction == TMagicAction.MoveToPoint)
                {
                    mAction = TMagicAction.None;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, TargetPos, DoDistance);
            }
        }

        private void LookAtXZ(Vector3 TargetPos)
        {
            Vector3 Dir = TargetPos - transform.position;
            Dir.y = 0;
            // Below 0.01 units apart the direction is too short to give a heading, so the rotation
            // is kept.
            if (Dir.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.LookRotation(Dir);
            }
        }
    }
}
