/*
 * Holds actions (catch or chase) that an object has asked to perform on a target, until that
 * target is shown. CacheObjAction records one entry per issuing object, overwriting it on a repeat
 * call, and OnObjectShow runs every entry aimed at the shown object and then marks it done. Update
 * runs at most once per second and moves done entries and entries older than five seconds to a
 * recycle list, which GetActionCache reuses. OnObjectHide recycles the hidden object's own entry.
 * All state is static and shared.
 */
namespace Game
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 动作请求缓冲Obj
    /// </summary>
    public class ObjActionCache
    {
        /// <summary>
        /// ID of the object issuing the action; CacheObjAction keeps at most one live entry per
        /// value.
        /// </summary>
        public int objID;

        /// <summary>
        /// One of the ActionCacheManager ACTION_* codes; ACTION_NONE marks an entry already run and
        /// due for recycling.
        /// </summary>
        public byte actionType;

        public int targetID;

        /// <summary>
        /// Time.time when the action was last cached; Update recycles the entry once five seconds
        /// have passed since then.
        /// </summary>
        public float cacheTime;

        /// <summary>
        /// 动作类型(actionType 的值, 同 ActionCacheManager.ACTION_*)
        /// </summary>
        public static class TActionType
        {
            /// <summary>
            /// Aliases so callers can write the action codes through ObjActionCache.TActionType
            /// instead of the manager's constants.
            /// </summary>
            public const byte Catch = ActionCacheManager.ACTION_CATCH_TARGET;
            public const byte Chase = ActionCacheManager.ACTION_CHASE_TARGET;
        }
    }

    /// <summary>
    /// 动作请求管理
    /// </summary>
    public static class ActionCacheManager
    {
        /// <summary>
        /// 没有动作
        /// </summary>
        public const byte ACTION_NONE = 0;
        /// <summary>
        /// 拣取目标动作
        /// </summary>
        public const byte ACTION_CATCH_TARGET = 1;
        /// <summary>
        /// 追逐目标动作
        /// </summary>
        public const byte ACTION_CHASE_TARGET = 2;

        /// <summary>
        /// 缓冲表
        /// </summary>
        private static List<ObjActionCache> cacheList = new List<ObjActionCache>();
        /// <summary>
        /// 回收表
        /// </summary>
        private static List<ObjActionCache> recoverList = new List<ObjActionCache>();
        /// <summary>
        /// 缓冲超时时间(秒)
        /// </summary>
        private static float cacheOverTime = 5.0f;
        /// <summary>
        /// 上次刷新时间
        /// </summary>
        private static float lastUpdateTime = 0;

        
        /// <summary>
        /// 刷新缓冲缓冲表
        /// </summary>
        public static void Update()
        {
            // Throttles the scan to once per second of game time; because lastUpdateTime starts at
            // 0, the first scan happens once Time.time reaches 1.
            if (Time.time - lastUpdateTime < 1.0f)
            {
                return;
            }
            lastUpdateTime = Time.time;

            //遍历检查是否有过期数据
            int i = cacheList.Count - 1;
            // Walks backwards so that removing the current entry does not shift entries still to
            // be visited.
            for (; i >= 0; i--)
            {
                ObjActionCache act = cacheList[i];
                //没有设置上动作回收
                if (act.actionType == ACTION_NONE)
                {
                    cacheList.Remove(act);
                    recoverList.Add(act);
                }
                else if (Time.time - act.cacheTime >= cacheOverTime)
                {
                    //回收
                    cacheList.Remove(act);
                    recoverList.Add(act);
                }
            }
        }

        /// <summary>
        /// 获取一个缓冲对象
        /// </summary>
        /// <returns>ObjActionCache</returns>
        private static ObjActionCache GetActionCache()
        {
            // Reuses a recycled entry when one is available and allocates otherwise. A reused
            // entry keeps its old field values, so the caller must overwrite all of them, as
            // CacheObjAction does.
            ObjActionCache act;
            if (recoverList.Count > 0)
            {
                act = recoverList[0];
                recoverList.Remove(act);
            }
            else
            {
                act = new ObjActionCache();
            }
            cacheList.Add(act);

            return act;
        }

        /// <summary>
        /// 根据发起物体获取对应的缓冲对象
        /// </summary>
        /// <param name="objID">物体ID</param>
        /// <returns>缓冲对象</returns>
        private static ObjActionCache GetObjActionCache(int objID)
        {
            // Linear search from the end; returns null when the object has no live entry.
            int i = cacheList.Count - 1;
            for (; i >= 0; i--)
            {
                ObjActionCache act = cacheList[i];
                if (act.objID == objID)
                {
                    return act;
                }
            }

            return null;
        }

        /// <summary>
        /// 根据动作对象获取对应的缓冲对象
        /// </summary>
        /// <param name="targetID">动作对象ID</param>
        /// <returns>缓冲对象</returns>
        private static ObjActionCache GetTargetCache(int targetID)
        {
            // Returns only the last-added entry aimed at the target, although several objects can
            // target the same one.
            int i = cacheList.Count - 1;
            for (; i >= 0; i--)
            {
                ObjActionCache act = cacheList[i];
                if (act.targetID == targetID)
                {
                    return act;
                }
            }

            return null;
        }

        /// <summary>
        /// 缓冲物体的动作
        /// </summary>
        /// <param name="objID">发起动作的物体ID</param>
        /// <param name="action">动作类型</param>
        /// <param name="targetID">动作对象ID</param>
        public static void CacheObjAction(int objID, byte action, int targetID)
        {
            // A new request from the same object replaces its earlier action and target and
            // restarts its five-second timeout.
            ObjActionCache act = GetObjActionCache(objID);
            if (act == null)
            {
                act = GetActionCache();
                act.objID = objID;
            }

            act.actionType = action;
            act.targetID = targetID;
            act.cacheTime = Time.time;
        }

        /// <summary>
        /// 物体显示发送对应为物体Action
        /// </summary>
        /// <param name="objID">物体ID</param>
        public static void OnObjectShow(int objID)
        {
            // Every entry aimed at the shown object is run, not only the first one.
            int i = cacheList.Count - 1;
            for (; i >= 0; i--)
            {
                ObjActionCache act = cacheList[i];
                if (act.targetID == objID)
                {
                    // The entry stays in cacheList marked ACTION_NONE until the next Update scan
                    // moves it to the recycle list.
                    GameGloble.DoObjCacheAction(act);

                    act.actionType = ACTION_NONE;
                }
            }
        }

        /// <summary>
        /// 物体隐藏时回收对应的缓冲对象
        /// </summary>
        /// <param name="objID">物体ID</param>
        public static void OnObjectHide(int objID)
        {
            // Only the hidden object's own request is recycled; entries from other objects that
            // target it stay until they are run or time out.
            ObjActionCache act = GetObjActionCache(objID);
            if (act != null)
            {
                cacheList.Remove(act);
                recoverList.Add(act);
            }
        }
    }
}
