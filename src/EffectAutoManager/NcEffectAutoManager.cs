/*
 * Keeps pools of reusable effect instances, one pool per name. PreloadEffect records a prefab
 * under a name, and GetEffect or play hands out an idle instance or clones a new one. StopEffect
 * deactivates an instance, marks it free and parents it back under a shared root object. TEffect
 * wraps one instance with an in-use flag and a playing flag, and raises OnPlayEnd when a playing
 * effect is stopped. ClearAllEffect destroys every instance and forgets all prefabs, so names must
 * be preloaded again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EffectAutoManager
{
    /// <summary>
    /// 池中的一个特效实例
    /// </summary>
    public class TEffect
    {
        public GameObject effect;           //特效实例
        public string Name;                 //特效名 (池的键)
        public bool InUse = false;          //已被取出使用

        private bool mPlaying = false;

        /// <summary>播放结束 (被停止或回收) 时调用</summary>
        public event NormalEvent OnPlayEnd;

        public bool Playing
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            if (effect == null)
            {
                return;
            }
            effect.SetActive(true);
            mPlaying = true;
        }

        public void Stop()
        {
            if (effect != null)
            {
                effect.SetActive(false);
            }
            bool WasPlaying = mPlaying;
            mPlaying = false;
            // OnPlayEnd fires only if the effect was playing, so stopping twice, or stopping one
            // that never played, raises nothing.
            if (WasPlaying && OnPlayEnd != null)
            {
                OnPlayEnd();
            }
        }
    }

    /// <summary>
    /// 特效对象池: 按名字预载特效预制件, 取出/回收实例, 避免反复实例化
    /// </summary>
    public class NcEffectAutoManager
    {
        private static NcEffectAutoManager mInstance = null;

        private Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        private Dictionary<string, List<TEffect>> Pools = new Dictionary<string, List<TEffect>>();
        private GameObject PoolRoot = null;

        /// <summary>
        /// Created on first call; every caller then shares the same pools and prefabs.
        /// </summary>
        public static NcEffectAutoManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new NcEffectAutoManager();
            }
            return mInstance;
        }

        /// <summary>是否已预载该特效</summary>
        public bool EffectIsExist(string Name)
        {
            return !string.IsNullOrEmpty(Name) && Prefabs.ContainsKey(Name);
        }

        /// <summary>预载特效 CreateOne:同时创建一个实例放入池中</summary>
        public bool PreloadEffect(GameObject Prefab, string Name, bool CreateOne)
        {
            if (Prefab == null || string.IsNullOrEmpty(Name))
            {
                return false;
            }
            // Preloading a name again replaces the prefab used for later clones and leaves
            // existing pooled instances as they are.
            Prefabs[Name] = Prefab;
            if (!Pools.ContainsKey(Name))
            {
                Pools.Add(Name, new List<TEffect>());
            }
            // Seeds only an empty pool, so repeated preloads with CreateOne do not keep adding
            // instances.
            if (CreateOne && Pools[Name].Count == 0)
            {
                Pools[Name].Add(CreateEffect(Name));
            }
            return true;
        }

        /// <summary>从池中取出一个特效 (不播放)</summary>
        public TEffect GetEffect(string Name)
        {
            List<TEffect> Pool;
            if (!Pools.TryGetValue(Name, out Pool))
            {
                return null;
            }
            // Reuses the first free entry; entries whose GameObject has been destroyed are skipped
            // but stay in the list.
            for (int i = 0; i < Pool.Count; i++)
            {
                if (!Pool[i].InUse && Pool[i].effect != null)
                {
                    Pool[i].InUse = true;
                    return Pool[i];
                }
            }
            // With no free instance the pool grows by one clone; CreateEffect returns null if the
            // stored prefab has since been destroyed.
            TEffect NewEffect = CreateEffect(Name);
            if (NewEffect == null)
            {
                return null;
            }
            NewEffect.InUse = true;
            Pool.Add(NewEffect);
            return NewEffect;
        }

        /// <summary>取出一个特效并播放</summary>
        public TEffect play(string Name)
        {
            TEffect Effect = GetEffect(Name);
            if (Effect != null)
            {
                Effect.Play();
            }
            return Effect;
        }

        /// <summary>停止特效并回收到池中</summary>
        public void StopEffect(TEffect Effect)
        {
            if (Effect == null)
            {
                return;
            }
            Effect.Stop();
            Effect.InUse = false;
            // Reparenting moves an instance that a caller placed under another object back under
            // the pool root.
            if (Effect.effect != null && PoolRoot != null)
            {
                Effect.effect.transform.parent = PoolRoot.transform;
            }
        }

        /// <summary>销毁全部特效实例</summary>
        public void ClearAllEffect()
        {
            foreach (List<TEffect> Pool in Pools.Values)
            {
                for (int i = 0; i < Pool.Count; i++)
                {
                    if (Pool[i].effect != null)
                    {
                        Object.Destroy(Pool[i].effect);
                    }
                }
            }
            // PoolRoot is kept, so later instances go under the same root.
            Pools.Clear();
            Prefabs.Clear();
        }

        private TEffect CreateEffect(string Name)
        {
            GameObject Prefab;
            if (!Prefabs.TryGetValue(Name, out Prefab) || Prefab == null)
            {
                return null;
            }
            if (PoolRoot == null)
            {
                // The root is marked DontDestroyOnLoad, so pooled instances outlive scene changes.
                PoolRoot = new GameObject("EffectPool");
                Object.DontDestroyOnLoad(PoolRoot);
            }
            TEffect Effect = new TEffect();
            Effect.Name = Name;
            Effect.effect = (GameObject)Object.Instantiate(Prefab);
            Effect.effect.name = Name;
            Effect.effect.transform.parent = PoolRoot.transform;
            // New instances start inactive, and only TEffect.Play shows them.
            Effect.effect.SetActive(false);
            return Effect;
        }
    }
}
