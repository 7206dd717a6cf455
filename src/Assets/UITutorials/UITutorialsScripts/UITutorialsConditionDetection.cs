/*
 * Holds tutorial condition detectors: components that wait for one game condition and then report
 * it through a callback. Each is armed by StartDetect, which stores its targets and callback and
 * sets Run; until then every check returns at once. Distance detectors poll the main actor's
 * position in Update. The others subscribe to GameNetwork or GameGloble.myNetwork events and count
 * matching IDs. End stops the detector and, for event-driven ones, removes its handler.
 */
using BeldeTo;
using Game;
using GameEngine;
using UnityEngine;

namespace UITutorialsConditionDetectionSpace
{
    /// <summary>
    /// 角色离开某一点检测
    /// </summary>
    public class DetectActorMoveOutBase : MonoBehaviour
    {
        /// <summary>
        /// StartDetect sets this flag and End clears it; Update does nothing while it is false.
        /// </summary>
        private bool Run = false;

        private Vector3 TargetPosition = Vector3.zero;
        private float Radius = 0.0f;
        private NormalEvent FinishEvent;

        public void StartDetect(Vector3 TagetPos, float ThisRadius, NormalEvent OnFinish)
        {
            TargetPosition = TagetPos;
            Radius = ThisRadius;
            FinishEvent = OnFinish;
            Run = true;
        }

        void Update()
        {
            if (!Run)
                return;

            // While there is no main actor, the check is skipped and detection keeps running. It
            // ends once the actor is strictly farther than Radius from TargetPosition: radius 5
            // ends at distance 5.1 but not at 5.
            if (GameGloble.MainActor != null &&
                Vector3.Distance(GameGloble.MainActor.transform.position, TargetPosition) > Radius)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            if (FinishEvent != null)
            {
                // The callback is copied to a local and the field cleared before invoking. The
                // callback therefore fires at most once per StartDetect, and a callback that calls
                // StartDetect again keeps its new callback.
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 击杀某类型单位检测
    /// </summary>
    public class DetectKillTypeObject : MonoBehaviour
    {
        private bool Run = false;

        /// <summary>
        /// Compared with Actor.role.ActorType of each actor whose ID arrives through OnGetMoney.
        /// </summary>
        private int TargetType = -1;
        private NormalEvent KillOneEvent;
        private int NeedCount = 0;
        /// <summary>
        /// StartDetect does not reset this, so matches counted before a later StartDetect on the
        /// same component still count.
        /// </summary>
        private int NowCount = 0;
        
        public void StartDetect(int ThisTargetType, int Count, NormalEvent OnKillOne)
        {
            TargetType = ThisTargetType;
            KillOneEvent = OnKillOne;
            NeedCount = Count;
            Run = true;
            // Counting is driven by the static GameNetwork.OnGetMoney event; End removes this
            // handler.
            GameNetwork.OnGetMoney += OnGetMoney;
        }

        public void OnGetMoney(int ObjectID)
        {
            if (!Run)
                return;

            // IDs with no actor found are not counted, but the completion check below still runs.
            ActorController Actor = GameGloble.FindActor(ObjectID);
            if (Actor != null)
            {
                if (Actor.role.ActorType == TargetType)
                {
                    NowCount++;
                    if (KillOneEvent != null)
                    {
                        KillOneEvent();
                    }
                }
            }
            // With Count 3, the third matching kill calls KillOneEvent and then ends. With Count 0
            // or less, the first event of any kind ends it. This detector has only the per-kill
            // callback and no finish callback.
            if (NowCount >= NeedCount)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;
            KillOneEvent = null;
            GameNetwork.OnGetMoney -= OnGetMoney;
        }
    }

    /// <summary>
    /// 角色离开一个范围检测
    /// </summary>
    public class DetectMainActorMoveRange : MonoBehaviour
    {
        private bool Run = false;

        private Vector3 TargetPosition = Vector3.zero;
        private float Radius = 0.0f;
        private NormalEvent FinishEvent;

        public void StartDetect(Vector3 TagetPos, float ThisRadius, NormalEvent OnFinish)
        {
            TargetPosition = TagetPos;
            Radius = ThisRadius;
            FinishEvent = OnFinish;
            Run = true;
        }

        void Update()
        {
            if (!Run)
                return;

            // Same rule as DetectActorMoveOutBase: detection ends once the main actor is strictly
            // farther than Radius, and is skipped while there is no main actor.
            if (GameGloble.MainActor != null &&
                Vector3.Distance(GameGloble.MainActor.transform.position, TargetPosition) > Radius)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            if (FinishEvent != null)
            {
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 角色靠近某一点检测
    /// </summary>
    public class DetectMainActorNearTargetPosition : MonoBehaviour
    {
        private bool Run = false;

        private Vector3 TargetPosition = Vector3.zero;
        private float Radius = 0.0f;
        private NormalEvent FinishEvent;

        public void StartDetect(Vector3 ThisTargetPosition, float ThisRadius, NormalEvent OnFinish)
        {
            TargetPosition = ThisTargetPosition;
            Radius = ThisRadius;
            FinishEvent = OnFinish;
            Run = true;
        }

        public void Update()
        {
            if (!Run)
                return;

            // Unlike the move-out detectors, this ends at a distance less than or equal to Radius,
            // so a radius of 0 needs the actor exactly on the point.
            if (GameGloble.MainActor != null &&
                Vector3.Distance(GameGloble.MainActor.transform.position, TargetPosition) <= Radius)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            if (FinishEvent != null)
            {
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 检测附近的对象挂了
    /// </summary>
    public class DetectNearObjectDead : MonoBehaviour
    {
        private bool Run = false;

        private int TargetType = -1;
        /// <summary>
        /// Deaths of actors in this camp are ignored; only other camps count.
        /// </summary>
        private int MainActorCamp;
        private float Range;
        private NormalEvent ProcessChange;
        private int NeedCount = 0;
        private int NowCount = 0;

        public void StartDetect(int ThisTargetType, int ThisMainActorCamp,
            float ThisRange, int Count, NormalEvent OnProcessChange)
        {
            TargetType = ThisTargetType;
            MainActorCamp = ThisMainActorCamp;
            Range = ThisRange;
            NeedCount = Count;
            ProcessChange = OnProcessChange;
            Run = true;
            // Subscribing with one new IntEvent and unsubscribing with another in End works
            // because delegates wrapping the same target and method compare equal.
            GameNetwork.OnActorDead += new IntEvent(OnActorDead);
        }

        public void OnActorDead(int ObjectID)
        {
            if (!Run)
                return;

            ActorController Actor = GameGloble.FindActor(ObjectID);
            // All four conditions must hold: the actor is found, it is in another camp, its type
            // matches, and it is within Range of the main actor as measured by
            // MyGeometry.PosDistanceXZ.
            if (Actor != null && Actor.Camp != MainActorCamp && Actor.role.ActorType == TargetType &&
                MyGeometry.PosDistanceXZ(Actor.Position, GameGloble.MainActor.Position) <= Range)
            {
                NowCount++;
                if (ProcessChange != null)
                {
                    ProcessChange();
                }
            }
            // Checked on every death event, matching or not, so a Count of 0 or less ends on the
            // first one. Like DetectKillTypeObject, this only reports progress and has no separate
            // finish callback.
            if (NowCount >= NeedCount)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;
            GameNetwork.OnActorDead -= new IntEvent(OnActorDead);
            ProcessChange = null;
        }
    }

    /// <summary>
    /// 检测对象回城检测
    /// </summary>
    public class DetectObjectBackHome : MonoBehaviour
    {
        private bool Run = false;

        /// <summary>
        /// Compared with the ID passed to OnActorBackHome; the first match finishes detection.
        /// </summary>
        private int TargetObjectID = -1;
        private NormalEvent FinishEvent;

        public void StartDetect(int ThisTargetObjectID, NormalEvent OnFinish)
        {
            TargetObjectID = ThisTargetObjectID;
            FinishEvent = OnFinish;

            // Unlike the others, this subscribes to the instance event on GameGloble.myNetwork,
            // and End removes the handler from that same object.
            GameGloble.myNetwork.OnActorBackHome += OnActorBackHome;

            Run = true;
        }
        
        public void OnActorBackHome(int ObjectID)
        {
            if (!Run)
                return;

            if (ObjectID == TargetObjectID)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            GameGloble.myNetwork.OnActorBackHome -= new IntEvent(OnActorBackHome);
            if (FinishEvent != null)
            {
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }
    

    /// <summary>
    /// 检测对象死亡检测
    /// </summary>
    public class DetectObjectDead : MonoBehaviour
    {
        private bool Run = false;

        private int TargetRoleID = -1;
        private NormalEvent FinishEvent;

        /// <summary>
        /// Required number of matching events. For example, Count 2 finishes on the second event
        /// whose role ID equals TargetRoleID.
        /// </summary>
        private int NeedCount = 0;
        /// <summary>
        /// StartDetect does not reset this, so a re-armed detector whose count was already reached
        /// ends on its next event.
        /// </summary>
        private int NowCount = 0;

        public void StartDetect(int ThisTargetRoleID, int Count, NormalEvent OnFinish)
        {
            TargetRoleID = ThisTargetRoleID;
            FinishEvent = OnFinish;

            NeedCount = Count;

            Run = true;

            GameNetwork.OnObjectDead += new IntEvent(OnObjectDead);
        }

        public void OnObjectDead(int ObjectRoleID)
        {
            if (!Run)
                return;

            if (ObjectRoleID == TargetRoleID)
            {
                NowCount++;
            }

            // Runs for every event, so a Count of 0 or less finishes on the first event whatever
            // its role ID.
            if (NowCount >= NeedCount)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            GameNetwork.OnObjectDead -= new IntEvent(OnObjectDead);
            
            if (FinishEvent != null)
            {
                // As in the distance detectors, the callback is cleared before it runs, so it
                // fires at most once per StartDetect.
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 检测对象出现检测
    /// </summary>
    public class DetectObjectShow : MonoBehaviour
    {
        private bool Run = false;

        private int TargetRoleID = -1;
        private NormalEvent FinishEvent;

        private int NeedCount = 0;
        private int NowCount = 0;

        public void StartDetect(int ThisTargetRoleID, int Count, NormalEvent OnFinish)
        {
            TargetRoleID = ThisTargetRoleID;
            FinishEvent = OnFinish;

            NeedCount = Count;

            Run = true;

            // Counts the same way as DetectObjectDead, but is driven by GameNetwork.OnObjectShow
            // instead.
            GameNetwork.OnObjectShow += new IntEvent(OnObjectShow);
        }

        public void OnObjectShow(int ObjectRoleID)
        {
            if (!Run)
                return;

            if (ObjectRoleID == TargetRoleID)
            {
                NowCount++;
            }

            if (NowCount >= NeedCount)
            {
                End();
            }
        }

        private void End()
        {
            Run = false;

            GameNetwork.OnObjectShow -= new IntEvent(OnObjectShow);

            if (FinishEvent != null)
            {
                NormalEvent Event = FinishEvent;
                FinishEvent = null;

                Event.Invoke();
            }
        }
    }
}
