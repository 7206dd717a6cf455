/*
 * Registers scene actors in a dictionary by ID and in an insertion-ordered list, all parented
 * under the ActorsLayer object that Start creates, so Start must run before AddActor builds a new
 * actor. Removed actors are deactivated and pooled by role model, and AddActor reuses them before
 * instantiating prefabs. Targeting methods scan for living actors of other camps by XZ distance,
 * either filling the shared targetList that SortTargetList orders and the enemy pickers read, or
 * returning new lists. Many lookups return the shared actorCtrl field or FriendList, so a result
 * holds only until the next call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameEngine
{
    public static class ActorManager
    {
        /// <summary>
        /// actorDict and actorList hold the same registered actors; AddActor, RemoveActor,
        /// RecoverAllActors and Clear update both together.
        /// </summary>
        public static Dictionary<int, GameObject> actorDict = new Dictionary<int, GameObject>();
        public static List<GameObject> actorList = new List<GameObject>();
        /// <summary>
        /// Deactivated actors waiting for reuse, each tagged with the role model read when it was
        /// removed.
        /// </summary>
        private static List<RecoverNode> recoverableList = new List<RecoverNode>();
        /// <summary>
        /// Filled by UpdateTargetList, ordered by SortTargetList and read by GetNearestTarget and
        /// the enemy pickers; RemoveActor also drops entries from it.
        /// </summary>
        public static List<GameObject> targetList = new List<GameObject>();
        /// <summary>
        /// Cache built by GetAllFriend and overwritten by GetFriends.
        /// </summary>
        private static List<ActorController> FriendList = new List<ActorController>();
        public static GameObject ActorsLayer = null;

        /// <summary>
        /// Scratch reference written by most lookups and returned as their result.
        /// </summary>
        static ActorController actorCtrl = null;
        
        static public void Start()
        {
            ActorsLayer = new GameObject("Actors");
            ActorsLayer.transform.position = Vector3.zero;
        }

        /// <summary>
        /// Set whenever actors are added or removed, and by GetFriends, so the next GetAllFriend
        /// rebuilds its cache; FriendListCamp records the camp that cache was built for.
        /// </summary>
        static private bool ActorListChanged = false;
        static private byte FriendListCamp = 0;

        /// <summary>
        /// An ID already registered returns its existing object untouched. Otherwise a pooled actor
        /// with the same role model is reset and re-enabled, or else the prefab is instantiated as
        /// a child named role under a new empty parent placed in ActorsLayer. A missing prefab
        /// returns null and registers nothing.
        /// </summary>
        static public GameObject AddActor(int ActorID, string RoleModel)
        {
            GameObject actor = null;
            if (actorDict.TryGetValue(ActorID, out actor))
            {
                return actor;
            }
      
            actor = FindRecoverActor(RoleModel);
            if (actor == null)
            {
                GameObject obj = ResourceManager.sharedManager.GetPrefab(RoleModel);

                if (obj != null)
                {
                    obj = (GameObject)UnityEngine.Object.Instantiate(obj);
                    obj.name = "role";
                    obj.transform.position = Vector3.zero;
                    obj.transform.Rotate(Vector3.zero);

                    actor = new GameObject();
                    obj.transform.parent = actor.transform;
                    actor.transform.parent = ActorsLayer.transform;
                }
                else
                {
                    Debug.LogWarning(string.Format("Actor Prefab is not exists. Actor:{0:0} Role:{1}", ActorID, RoleModel));
                }
            }
            else
            {
                actor.GetComponent<ActorController>().Reset();
                actor.SetActive(true);
            }

            if (actor != null)
            {
                // The parent is renamed to the actor ID so hierarchy names match the dictionary
                // keys.
                actor.name = ActorID.ToString();
                actorDict.Add(ActorID, actor);
                actorList.Add(actor);
            }
            ActorListChanged = true;
            return actor;
        }

        /// <summary>
        /// Creates a bare prefab instance with no wrapper, pool lookup or registration; returns
        /// null when the prefab is missing.
        /// </summary>
        static public GameObject NewRole(string RoleModel)
        {
            GameObject actor = null;
            GameObject prefab = ResourceManager.sharedManager.GetPrefab(RoleModel);
            if (prefab != null)
            {
                actor = (GameObject)GameObject.Instantiate(prefab);
                actor.transform.position = Vector3.zero;
                actor.transform.Rotate(Vector3.zero);
            }
            return actor;
        }

        /// <summary>
        /// An unknown ID only marks the list changed. A found actor is deactivated and pooled
        /// rather than destroyed, so a later AddActor with the same role model can reuse it.
        /// </summary>
        static public void RemoveActor(int ActorID)
        {
            GameObject actor = null;
            actorDict.TryGetValue(ActorID, out actor);
            actorDict.Remove(ActorID);

            if (actor != null)
            {
                actorList.Remove(actor);
                actor.SetActive(false);
                RecoverActor(actor);
                targetList.Remove(actor);
            }
            ActorListChanged = true;
        }

        /// <summary>
        /// Pools every registered actor, then empties the registry, friend cache and target list;
        /// the pooled objects stay under ActorsLayer.
        /// </summary>
        static public void RecoverAllActors()
        {
            GameObject actor = null;

            for (int i = 0; i < actorList.Count; i ++)
            {
                actor = actorList[i];
                if (actor != null)
                {
                    actor.SetActive(false);
                    RecoverActor(actor);
                    targetList.Remove(actor);
                }                
            }
            ActorListChanged = true;
            FriendList.Clear();
            actorDict.Clear();
            actorList.Clear();
            targetList.Clear();
        }
        
        static public GameObject FindActor(int ActorID)
        {
            GameObject actor = null;
            actorDict.TryGetValue(ActorID, out actor);
            return actor;
        }

        /// <summary>
        /// Linear scan returning the first actor whose role ID matches, or null; result is reset
        /// after each miss so a non-matching last actor is not returned.
        /// </summary>
        static public ActorController FindActorByRoleID(int RoleID)
        {
            ActorController result = null;
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                result = actor.GetComponent<ActorController>();
                if (result != null && result.role.ID == RoleID)
                {
                    break;
                }
                result = null;
            }
            return result;
        }

        #region å¯ä»¥èªå¨åæ¶çActorèç¹

        /// <summary>
        /// Needs an ActorController with its role set, since the pool key is role.Model.
        /// </summary>
        static private void RecoverActor(GameObject Actor)
        {
            RecoverNode node = new RecoverNode();
            node.RoleModel = Actor.GetComponent<ActorController>().role.Model;
            node.Actor = Actor;
            recoverableList.Add(node);
        }

        /// <summary>
        /// Takes the first pooled node with an equal model name and removes it; breaking right
        /// after Remove stops the loop from continuing over the shortened list.
        /// </summary>
        static private GameObject FindRecoverActor(string RoleMode)
        {
            GameObject result = null;
            RecoverNode node;
            for (int i = 0; i < recoverableList.Count; i += 1)
            {
                node = recoverableList[i];
                if (node.RoleModel == RoleMode)
                {
                    recoverableList.Remove(node);
                    result = node.Actor;
                    break;
                }
            }
            return result;
        }
        #endregion



        #region ç®æ ä¼ ééå

        /// <summary>
        /// Rebuilds targetList with actors that are alive, selectable, not in Camp and within
        /// Radius on the XZ plane, inclusive.
        /// </summary>
        static public void UpdateTargetList(Vector3 CenterPos, float Radius, byte Camp)
        {
            targetList.Clear();
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null && actorCtrl.Deaded == false && actorCtrl.Camp != Camp && actorCtrl.Selectable)
                {
                    if (MyGeometry.PosDistanceXZ(CenterPos, actor.transform.position) <= Radius)
                    {
                        targetList.Add(actor);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UpdateTargetList, ignores Selectable and returns a new list. Radius is squared
        /// once to compare with squared distances: Radius 3 accepts an actor at squared distance 9
        /// but not 9.01.
        /// </summary>
        static public List<ActorController> GetTargetList(Vector3 CenterPos, float Radius, byte Camp)
        {
            List<ActorController> resultList = new List<ActorController>();

            Radius *= Radius;
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null && actorCtrl.Deaded == false && actorCtrl.Camp != Camp)
                {
                    if (MyGeometry.PosDistance2XZ(CenterPos, actor.transform.position) <= Radius)
                    {
                        resultList.Add(actorCtrl);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// All enemies within Radius are returned, except that soldiers of a nonzero camp are
        /// narrowed to the one with the lowest HP, appended last. Example: soldiers at HP 40, 25
        /// and 25 plus a hero give the hero, then the first 25-HP soldier, because only a strictly
        /// lower HP replaces the pick.
        /// </summary>
        static public List<ActorController> GetSmartTargetList(Vector3 CenterPos, float Radius, byte Camp)
        {
            List<ActorController> resultList = new List<ActorController>();
            ActorController lowestHpSoldier = null;

            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null && actorCtrl.Deaded == false && actorCtrl.Camp != Camp)
                {
                    if (MyGeometry.PosDistanceXZ(CenterPos, actor.transform.position) <= Radius)
                    {
                        if (actorCtrl.Type == ActorController.ActorType.Soldier && actorCtrl.Camp != 0)
                        {
                            if (lowestHpSoldier == null)
                            {
                                lowestHpSoldier = actorCtrl;
                            }
                            else
                            {
                                if (actorCtrl.HP < lowestHpSoldier.HP)
                                {
                                    lowestHpSoldier = actorCtrl;
                                }
                            }                            
                        }
                        else
                        {
                            resultList.Add(actorCtrl);
                        }
                    }
                }
            }

            if (lowestHpSoldier != null)
            {
                resultList.Add(lowestHpSoldier);
            }

            return resultList;
        }

        static private Vector3 SortCenterPos = new Vector3();
        /// <summary>
        /// Orders targetList nearest first and resets the cycling index so GetNextEnemy starts from
        /// the nearest target.
        /// </summary>
        static public void SortTargetList(Vector3 CenterPos)
        {
            SortCenterPos = CenterPos;
            targetList.Sort(Compare);
            NowTargetIndex = 0;
        }
        static private float Dis2a = new float();
        static private float Dis2b = new float();
        /// <summary>
        /// Comparison for List.Sort; the center comes from SortCenterPos because the delegate only
        /// receives the two objects.
        /// </summary>
        static private int Compare(GameObject Param1, GameObject Param2)
        {
            Dis2a = MyGeometry.PosDistance2XZ(SortCenterPos, Param1.transform.position);
            Dis2b = MyGeometry.PosDistance2XZ(SortCenterPos, Param2.transform.position);

            if (Dis2a > Dis2b)
            {
                return 1;
            }
            else if (Dis2a < Dis2b)
            {
                return -1;
            }
            return 0;
        }

        static private int NowTargetIndex = 0;
        #endregion

        #region ç®æ éæ©ç¸å³

        static private float TempExtremeValue = new float();
        static private float TempValue = new float();

        static private int TempExtremeHp = new int();
        static private int TempValueHp = new int();

        /// <summary>
        /// The best distance starts at MaxRange squared and only strictly smaller values win, so a
        /// target exactly at MaxRange is not returned; null when none qualifies.
        /// </summary>
        static public ActorController GetNearestTarget(Vector3 Pos, float MaxRange)
        {
            float tempExtremeValue = MaxRange * MaxRange;
            actorCtrl = null;
            for (int i = 0; i < targetList.Count; i += 1)
            {
                float temp = MyGeometry.PosDistance2XZ(Pos, targetList[i].transform.position);
                if (tempExtremeValue > temp)
                {
                    tempExtremeValue = temp;
                    actorCtrl = targetList[i].GetComponent<ActorController>();
                }
            }
            return actorCtrl;
        }


        /// <summary>
        /// Steps through targetList one entry per call and wraps to the start after the end. When
        /// the pick is the currently selected actor and another target follows it, that next target
        /// is returned instead.
        /// </summary>
        static public ActorController GetNextEnemy()
        {
            if (targetList.Count == 0)
            {
                return null;
            }
            actorCtrl = null;
            if (NowTargetIndex >= targetList.Count)
            {
                NowTargetIndex = 0;
            }

            actorCtrl = targetList[NowTargetIndex].GetComponent<ActorController>();
            NowTargetIndex += 1;
            if (actorCtrl == Game.GameGloble.SelectedActor)
            {
                if (NowTargetIndex < targetList.Count)
                {
                    actorCtrl = targetList[NowTargetIndex].GetComponent<ActorController>();
                }
            }

            return actorCtrl;
        }

        /// <summary>
        /// Same search as GetNearestTarget, limited to heroes.
        /// </summary>
        static public ActorController GetNearestEnemyHero(Vector3 Pos, float MaxRange)
        {
            TempExtremeValue = MaxRange * MaxRange;
            actorCtrl = null;

            ActorController tempActorCtrl = null;
            for (int i = 0; i < targetList.Count; i += 1)
            {
                tempActorCtrl = targetList[i].GetComponent<ActorController>();
                if (tempActorCtrl == null || tempActorCtrl.Type != ActorController.ActorType.Hero)
                {
                    continue;
                }

                TempValue = MyGeometry.PosDistance2XZ(Pos, targetList[i].transform.position);
                if (TempExtremeValue > TempValue)
                {
                    TempExtremeValue = TempValue;
                    actorCtrl = tempActorCtrl;
                }
            }
            return actorCtrl;
        }

        /// <summary>
        /// Picks the lowest-HP hero within MaxRange, inclusive. Because the bound starts at 10000,
        /// a hero needs HP below 10000 to be picked, and ties keep the earlier entry.
        /// </summary>
        static public ActorController GetWeakestEnemyHero(Vector3 Pos, float MaxRange)
        {
            float tempMaxRange = MaxRange * MaxRange;
            TempExtremeHp = 10000;
            actorCtrl = null;

            ActorController tempActorCtrl = null;
            for (int i = 0; i < targetList.Count; i += 1)
            {
                tempActorCtrl = targetList[i].GetComponent<ActorController>();
                if (tempActorCtrl == null || tempActorCtrl.Type != ActorController.ActorType.Hero
                    || MyGeometry.PosDistance2XZ(Pos, targetList[i].transform.position) > tempMaxRange)
                {
                    continue;
                }

                TempValueHp = tempActorCtrl.HP;
                if (TempValueHp < TempExtremeHp)
                {
                    TempExtremeHp = TempValueHp;
                    actorCtrl = tempActorCtrl;
                }
            }
            return actorCtrl;
        }

        /// <summary>
        /// Same rules as GetWeakestEnemyHero, but accepts soldiers and neutral actors.
        /// </summary>
        static public ActorController GetWeakestEnemySoldier(Vector3 Pos, float MaxRange)
        {
            float tempMaxRange = MaxRange * MaxRange;
            TempExtremeHp = 10000;
            actorCtrl = null;

            ActorController tempActorCtrl = null;
            for (int i = 0; i < targetList.Count; i += 1)
            {
                tempActorCtrl = targetList[i].GetComponent<ActorController>();
                if (tempActorCtrl == null || (tempActorCtrl.Type != ActorController.ActorType.Soldier 
                    && tempActorCtrl.Type != ActorController.ActorType.Neutral)
                    || MyGeometry.PosDistance2XZ(Pos, targetList[i].transform.position) > tempMaxRange)
                {
                    continue;
                }

                TempValueHp = tempActorCtrl.HP;
                if (TempValueHp < TempExtremeHp)
                {
                    TempExtremeHp = TempValueHp;
                    actorCtrl = tempActorCtrl;
                }
            }
            return actorCtrl;
        }


        #endregion

        /// <summary>
        /// Returns the cached FriendList when no actor was added or removed since the last build
        /// and the camp matches; otherwise rebuilds it with every actor of Camp, dead or alive. The
        /// list is shared, so GetFriends or a later rebuild changes it under the caller.
        /// </summary>
        static public List<ActorController> GetAllFriend(byte Camp)
        {
            if (ActorListChanged == false && FriendListCamp == Camp)
            {
                return FriendList;
            }
            
            ActorListChanged = false;
            FriendListCamp = Camp;
            FriendList.Clear();
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null && actorCtrl.Camp == Camp)
                {
                    FriendList.Add(actorCtrl);
                }
            }
            return FriendList;
        }

        /// <summary>
        /// Overwrites the shared FriendList with actors of Camp within Radius, then marks the list
        /// changed so GetAllFriend does not return these filtered results as its cache.
        /// </summary>
        static public List<ActorController> GetFriends(byte Camp, Vector3 CenterPos, float Radius)
        {
            FriendList.Clear();
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null && actorCtrl.Camp == Camp)
                {
                    if (MyGeometry.PosDistanceXZ(CenterPos, actor.transform.position) <= Radius)
                    {
                        FriendList.Add(actorCtrl);
                    }
                }
            }
            ActorListChanged = true;
            return FriendList;
        }



        /// <summary>
        /// Scans all registered actors, not targetList, for heroes of any camp, dead or alive,
        /// strictly inside MaxRange.
        /// </summary>
        static public ActorController GetNearestHero(Vector3 Pos, float MaxRange)
        {
            TempExtremeValue = MaxRange * MaxRange;
            actorCtrl = null;

            ActorController tempActorCtrl = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                GameObject actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                tempActorCtrl = actor.GetComponent<ActorController>();
                if (tempActorCtrl == null || tempActorCtrl.Type != ActorController.ActorType.Hero)
                {
                    continue;
                }

                TempValue = MyGeometry.PosDistance2XZ(Pos, tempActorCtrl.transform.position);
                if (TempValue < TempExtremeValue)
                {
                    TempExtremeValue = TempValue;
                    actorCtrl = tempActorCtrl;
                }
            }
            return actorCtrl;
        }

        static public List<ActorController> GetAllTower()
        {
            List<ActorController> lstTowers = new List<ActorController>();

            for (int i = 0; i < actorList.Count; i += 1)
            {
                GameObject actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                actorCtrl = actor.GetComponent<ActorController>();
                if (actorCtrl != null)
                {
                    if (IsTower(actorCtrl))
                    {
                        lstTowers.Add(actorCtrl);
                    }
                }
            }
            return lstTowers;
        }


        /// <summary>
        /// True only for role types 3, 4, 7 and 8.
        /// </summary>
        static public bool IsTower(ActorController ThisActor)
        {
            byte type = ThisActor.role.Type;

            return (type == 3 || type == 4
                || type == 7 || type == 8);
        }


        /// <summary>
        /// Expects every registered actor to carry an ActorController.
        /// </summary>
        static public void CanelAllActorAction()
        {
            GameObject actor = null;
            for (int i = 0; i < actorList.Count; i += 1)
            {
                actor = actorList[i];
                if (actor == null)
                {
                    continue;
                }

                ActorController ThisActorController = actor.GetComponent<ActorController>();
                ThisActorController.CancelAction(true);
            }
        }

        /// <summary>
        /// Hides or shows every actor at once through the shared parent.
        /// </summary>
        static public void ChangeShow()
        {
            if (ActorsLayer.activeSelf)
            {
                ActorsLayer.SetActive(false);
            }
            else
            {
                ActorsLayer.SetActive(true);
            }
        }

        /// <summary>
        /// Destroys every child of ActorsLayer, pooled ones included, and empties the registry,
        /// targets and pool. Object.Destroy takes effect after the current update, so the children
        /// stay in place while the loop indexes them.
        /// </summary>
        static public void Clear()
        {
            GameObject.Destroy(actorCtrl);
            actorCtrl = null;

            for (int i = 0; i < ActorsLayer.transform.childCount; i += 1)
            {
                GameObject.Destroy(ActorsLayer.transform.GetChild(i).gameObject);
            }
            targetList.Clear();
            recoverableList.Clear();

            actorDict.Clear();
            actorList.Clear();
        }
    }
}
