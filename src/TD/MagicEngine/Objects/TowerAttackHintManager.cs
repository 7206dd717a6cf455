/*
 * Keeps one TowerHintObject per tower in a static dictionary keyed by ObjectID.
 * PrepareFindAllTower starts a one-second countdown, and Update counts it down and then rebuilds
 * the dictionary from ActorManager.GetAllTower. After that, each Update call updates every hint.
 * The show-range flag is stored so hints built later pick it up, and target changes are passed to
 * the matching tower's hint.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using GameEngine;
using UnityEngine;
using Game;

namespace Game
{
    //塔提示管理器
    static public class TowerAttackHintManager
    {
        static private bool PrepareFindTower = false;               //准备寻找所有塔
        static private float PrepareFindTowerDelay;
        static private bool IsShowAttackRange = true;
        static private Dictionary<int, TowerAttackHintManagerSpace.TowerHintObject> AllTowerHintList = new Dictionary<int, TowerAttackHintManagerSpace.TowerHintObject>();

        static public int AimEffectID
        {
            get { return GameEngine.EffectManager.EffectGroupID_TowerAimLine; }
        }

        static public void SetIsShowAttackRange(bool Value)
        {
            // Stored so that hints built by a later FindAllTower start with the same setting.
            IsShowAttackRange = Value;
            foreach(KeyValuePair<int, TowerAttackHintManagerSpace.TowerHintObject> KV in AllTowerHintList)
            {
                if(KV.Value != null)
                {
                    KV.Value.SetIsShowAttackRange(Value);
                }
            }
        }

        static public void PrepareFindAllTower()
        {
            PrepareFindTower = true;
            PrepareFindTowerDelay = 1.0f;
        }

        static public void Clear()
        {
            PrepareFindTower = false;
            foreach (KeyValuePair<int, TowerAttackHintManagerSpace.TowerHintObject> KV in AllTowerHintList)
            {
                if (KV.Value != null)
                {
                    KV.Value.Clear();
                }
            }
            AllTowerHintList.Clear();
        }

        /// <summary>
        /// While the countdown runs, hints are not updated. Example: with DeltaTime 0.4 the delay
        /// goes 0.6, 0.2, then -0.2, so the third call rebuilds the hints and updates them in that
        /// same call.
        /// </summary>
        static public void Update(float DeltaTime)
        {
            if (PrepareFindTower == true)
            {
                PrepareFindTowerDelay -= DeltaTime;
                if(PrepareFindTowerDelay <= 0f)
                {
                    FindAllTower();
                    PrepareFindTower = false;
                }
                else
                {
                    return;
                }
            }

            foreach (KeyValuePair<int, TowerAttackHintManagerSpace.TowerHintObject> KV in AllTowerHintList)
            {
                if (KV.Value != null)
                {
                    KV.Value.Update();
                }
            }
        }

        static public void OnTowerChangeTarget(ActorController ThisTower, ActorController ThisTarget)
        {
            TowerAttackHintManagerSpace.TowerHintObject TowerHint = null;

            // Towers that are not in the dictionary, such as those before the first rebuild, are
            // ignored.
            if(AllTowerHintList.TryGetValue(ThisTower.ObjectID, out TowerHint))
            {
                TowerHint.ChangeTarget(ThisTarget);
            }
        }

        static public void FindAllTower()
        {
            AllTowerHintList.Clear();
            List<ActorController> AllTower = ActorManager.GetAllTower();
            TowerAttackHintManagerSpace.TowerHintObject TowerHint = null;
            for (int i = 0; i < AllTower.Count; ++i)
            {
                TowerHint = new TowerAttackHintManagerSpace.TowerHintObject(AllTower[i]);
                TowerHint.SetIsShowAttackRange(IsShowAttackRange);
                // Dictionary.Add throws if two towers share an ObjectID.
                AllTowerHintList.Add(AllTower[i].ObjectID, TowerHint);
            }
        }
    }
}
