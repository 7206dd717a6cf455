/*
 * Tracks, for one source GameObject, the EffectObject instances it plays, how many live overlay
 * copies each effect ID has, and which IDs were created as ready effects. AddEffect applies the
 * effect's repeat rule and works out how many copies to add. ProcessCreateEffect builds each
 * instance, and ProcessSpecialType counts it and hands it to RefreshEffectInfo, which sizes or
 * lays out overlay copies. The EndEffect overloads, EndReadyEffect, Destroy and DestroyImmediately
 * destroy instances and keep the count dictionary and ready list in step with EffectList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;
using GameEngine;
//每个特效源对象持有的特效的容器，容器里包括了这个特效源对象要播放的特效
namespace EffectSpace
{
    public class EffectSourceObject
    {
        private int ID;                                                  //对象的ID
        private GameObject Source;                                       //源对象
        private List<EffectObject> EffectList;                           //特效队列
        /// <summary>
        /// Gets one entry per ready instance created, so the same ID can appear more than once.
        /// </summary>
        private List<int> ReadyEffectIDs = new List<int>();              //预备特效的ID列表
        /// <summary>
        /// Maps an effect ID to its number of live overlay copies. ProcessSpecialType adds one, and
        /// ending an overlay instance subtracts one, never going below zero.
        /// </summary>
        private Dictionary<int, int> EffectCountDict = new Dictionary<int, int>();//保存特效数量的字典
        /// <summary>
        /// Copy count requested by the latest overlay AddEffect call. RefreshEffectInfo lays copies
        /// out only when the live count equals this.
        /// </summary>
        private int mRepeatSumCount;                                     //特效循环总次数

        public EffectSourceObject(int objectID, GameObject source)
        {
            ID = objectID;
            Source = source;
            EffectList = new List<EffectObject>();
        }

        public int ObjectID
        {
            get { return ID; }
        }

        public GameObject SourceObject
        {
            get { return Source; }
        }

        /// <summary>
        /// Does a linear scan by EffectID and is true on the first match.
        /// </summary>
        public bool ContainEffect(int EffectID)
        {
            foreach (EffectObject EffectObj in EffectList)
            {
                if (EffectObj.EffectID == EffectID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first instance with this EffectID in list order, which is the earliest added
        /// that is still alive, or null if there is none.
        /// </summary>
        public EffectObject FindEffect(int EffectID)
        {
            foreach (EffectObject EffectObj in EffectList)
            {
                if (EffectObj.EffectID == EffectID)
                {
                    return EffectObj;
                }
            }
            return null;
        }

        public void AddEffect(TEffect effectInfo, GameObject Source, GameObject Target, Vector3 targetPos, float delay, bool IsReadyEffect, bool SameCamp, int EndSEID, bool IsMainActorEffect, int EffectCount = 1)
        {
            EffectObject EffectObj = null;
            // AllowRepeat always creates a new instance. AddRepeatCount bumps RepeatCount on an
            // existing instance instead of creating one. Uniqueness ignores the call if an
            // instance exists. Any other repeat type adds nothing.
            switch (effectInfo.RepeatType)
            {
                case EffectRepeatType.AllowRepeat:
                    break;
                case EffectRepeatType.AddRepeatCount:
                    EffectObj = FindEffect(effectInfo.ID);
                    if (EffectObj != null)
                    {
                        EffectObj.RepeatCount++;
                        return;
                    }
                    break;
                case EffectRepeatType.Uniqueness:
                    EffectObj = FindEffect(effectInfo.ID);
                    if (EffectObj != null)
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }

            // Overlay effects create several copies, topping up to the requested total. Example:
            // with 2 live copies and 5 requested, 5 - 2 = 3 are created. With 3 live and 1
            // requested, all 3 are ended, originCount becomes 0, and 1 is created. Requesting the
            // same number that is live creates none. Requesting 0 while copies exist ends them
            // all.
            if (effectInfo.SpecialType == EffectSpecialType.EffectOverlay)
            {
                mRepeatSumCount = EffectCount;

                int originCount;
                if(EffectCountDict.TryGetValue(effectInfo.ID, out originCount))
                {
                    if(EffectCount < originCount)
                    {
                        EndEffect(effectInfo.ID);
                        originCount = 0;
                    }

                    if(EffectCount >= 1)
                    {
                        EffectCount -= originCount;
                    }
                }

                for (int i = 0; i < EffectCount; i++)
                {
                    ProcessCreateEffect(effectInfo, Source, Target, targetPos, delay, IsReadyEffect,
                        SameCamp, EndSEID, IsMainActorEffect);
                }
            }
            else
            {
                ProcessCreateEffect(effectInfo, Source, Target, targetPos, delay, IsReadyEffect, SameCamp,
                    EndSEID, IsMainActorEffect);
            }
        }

        /// <summary>
        /// Creates one instance: a GameObject from EffectManager.EmptyEffect named with the ID
        /// text, plus an EffectObject component initialised with this owner. The instance is
        /// appended to EffectList before ProcessSpecialType, because RefreshEffectInfo walks that
        /// list and must see the new copy.
        /// </summary>
        public void ProcessCreateEffect(TEffect effectInfo, GameObject Source, GameObject Target, Vector3 targetPos, float delay,
            bool IsReadyEffect, bool SameCamp, int EndSEID, bool IsMainActorEffect)
        {
            GameObject EffectObj = EffectManager.EmptyEffect(effectInfo.ID.ToString());
            EffectObject NewEffect = EffectObj.AddComponent<EffectObject>();
            NewEffect.Initialize(this, effectInfo, Source, Target, targetPos, delay, SameCamp, EndSEID, IsMainActorEffect);

            // Lets EndReadyEffect find this instance later by its ID.
            if (IsReadyEffect == true)
            {
                ReadyEffectIDs.Add(effectInfo.ID);
            }
            EffectList.Add(NewEffect);
            ProcessSpecialType(NewEffect, Source);
        }
        
        /// <summary>
        /// Only EffectOverlay instances are counted and refreshed. Every other special type returns
        /// before RefreshEffectInfo.
        /// </summary>
        public void ProcessSpecialType(EffectObject NewEffect, GameObject Source)
        {
            if (NewEffect == null)
                return;

            int originCount;
            EffectSpecialType SpecialType = NewEffect.TEffectInfo.SpecialType;
            switch (SpecialType)
            {
                case EffectSpecialType.EffectOverlay:
                    {
                        int ID = NewEffect.TEffectInfo.ID;
                        if(EffectCountDict.TryGetValue(ID, out originCount))
                        {
                            EffectCountDict[ID] = EffectCountDict[ID] + 1;
                        }
                        else
                        {
                            EffectCountDict.Add(ID, 1);
                        }

                        NewEffect.OverlayFlag = true;
                        // SpecialValue must be integer text. int.Parse throws on anything else,
                        // which stops the overlay setup at this point.
                        NewEffect.OverlayType = (EffecOverlayType)int.Parse(NewEffect.TEffectInfo.SpecialValue);
                        
                        break;
                    }
                default:
                    return;
            }

            // The source's current world position becomes the centre for Block layouts.
            RefreshEffectInfo(NewEffect, Source.transform.position, NewEffect.OverlayType);
        }

        /// <summary>
        /// Adjusts overlay copies of one effect ID from its live count. Ring grows the scale of the
        /// given instance. Block places all copies on a circle, and TopPlace spaces them along the
        /// local x offset. The lifetime and placement pass runs only once the live count reaches
        /// the requested total.
        /// </summary>
        public void RefreshEffectInfo(EffectObject effect, Vector3 CircleCenterPos, EffecOverlayType OverlayWay)
        {
            if (effect == null)
                return;

            // everyLength comes from SpecialValue2, with 0.2 passed to MyCommon.StringToFloatDef
            // as the default.
            float everyLength = MyCommon.StringToFloatDef(effect.TEffectInfo.SpecialValue2, 0.2f);
            float radius = 0f;
            float everyCircleAngle = 0f;
            bool TopPlaceIsEven = false;
            Vector3 ScaleAdd = Vector3.zero;
            int ID = effect.TEffectInfo.ID;
            // The indexer throws if the ID has no entry. ProcessSpecialType adds the entry just
            // before calling here.
            int EffectCount = EffectCountDict[ID];

            if(OverlayWay == EffecOverlayType.Ring)
            {
                Vector3 EffectOriginScale = Vector3.zero;
                // The first Ring instance of an ID stores its scale in
                // EffectManager.EffectOriginScale, which is shared by all source objects. Later
                // growth is computed from that stored scale, not from an already grown one.
                if(EffectManager.EffectOriginScale.TryGetValue(effect.TEffectInfo.ID, out EffectOriginScale))
                {

                }
                else
                {
                    EffectOriginScale = effect.Scale;
                    EffectManager.EffectOriginScale.Add(effect.TEffectInfo.ID, effect.Scale);
                }
                
                // Example: origin scale (1,1,1), 3 copies, everyLength 0.2 gives ScaleAdd =
                // (1,1,1) * 2 * 0.2 = (0.4,0.4,0.4), so the scale becomes (1.4,1.4,1.4). Only the
                // instance passed in is rescaled.
                ScaleAdd = EffectOriginScale * (EffectCount - 1) * everyLength;
                effect.Scale = EffectOriginScale + ScaleAdd;
            }
            else if(OverlayWay == EffecOverlayType.Block)
            {
                radius = everyLength;
                // Copies are spread evenly around a circle whose radius is everyLength. For
                // example, 4 copies gives steps of PI/2.
                everyCircleAngle = Mathf.PI * 2 / EffectCount;
            }
            else if(OverlayWay == EffecOverlayType.TopPlace)
            {
                // An even count halves the spacing, and the index later steps by 2. With 2 copies
                // and 0.2, the offsets are -0.1 and +0.1.
                if(EffectCount % 2 == 0)
                {
                    TopPlaceIsEven = true;
                    everyLength *= 0.5f;
                }
            }

            int index = 0;
            // Runs only when there are several copies and this is the last one of the requested
            // batch, so earlier copies in a batch are not placed yet.
            if(EffectCount > 1 && EffectCount == mRepeatSumCount)
            {
                foreach(EffectObject EO in EffectList)
                {
                    if(EO.EffectID == effect.EffectID)
                    {
                        // Re-applies the configured LifeTime to every copy of the ID, not just the
                        // newest one.
                        if(effect.TEffectInfo.LifeTime > 0)
                        { 
                            EO.SetLifeTime(effect.TEffectInfo.LifeTime);
                        }

                        if(EO.OverlayType == EffecOverlayType.Block)
                        {
                            Vector3 pos = EO.Position;
                            // Example: 4 copies, radius 0.2, index 1, angle PI/2 gives x =
                            // centre.x + 0 and z = centre.z + 0.2. The y value keeps the copy's
                            // own height.
                            pos.x = CircleCenterPos.x + radius * Mathf.Cos(index * everyCircleAngle);
                            pos.z = CircleCenterPos.z + radius * Mathf.Sin(index * everyCircleAngle);
                            EO.Position = pos;
                            EO.Radian = index * everyCircleAngle;
                            index++;
                        }

                        if(EO.OverlayType == EffecOverlayType.TopPlace)
                        {
                            EO.effectFollowOffset = Vector3.zero;
                            // With an odd count of 3 and spacing 0.2, index 0, 1, 2 gives x
                            // offsets -0.2, 0 and 0.2.
                            EO.effectFollowOffset.x += (index - 1) * everyLength;

                            if(TopPlaceIsEven)
                            {
                                index += 2;
                            }
                            else
                            {
                                index++;
                            }
                        }
                    }
                }
            }
        }

        //是否有指定特效
        public bool HaveEffect(int EffectID)
        {
            EffectObject EffectObj = FindEffect(EffectID);
            if (EffectObj != null)
            {
                return true;
            }
            return false;
        }

        //结束一个指定ID的特效
        public void EndEffect(int EffectID)
        {
            EffectObject EffectObj = FindEffect(EffectID);
            if (EffectObj != null)
            {
                if(EffectObj.OverlayFlag == true)
                {
                    while(EffectObj != null)
                    {
                        EndEffect(EffectObj);
                        EffectObj = FindEffect(EffectID);
                    }

                    return;
                }
                else
                {
                    EffectObj.RepeatCount--;
                    if (EffectObj.RepeatCount <= 0)
                    {
                        EndEffect(EffectObj);
                    }
                }
            }
        }

        /// <summary>
        /// Ends exactly one instance. It lowers the overlay count, drops one matching ID from
        /// ReadyEffectIDs, destroys the instance and removes it from EffectList.
        /// </summary>
        public void EndEffect(EffectObject ThisEffect)
        {
            if (ThisEffect == null)
            {
                return;
            }

            if (ThisEffect.OverlayFlag == true)
            {
                int ID = ThisEffect.TEffectInfo.ID;
                if (EffectCountDict.ContainsKey(ID) && EffectCountDict[ID] > 0)
                {
                    EffectCountDict[ID] -= 1;
                }
            }

            // List.Remove drops only the first matching ID and does nothing if there is none.
            ReadyEffectIDs.Remove(ThisEffect.EffectID);
            ThisEffect.Destroy();
            if (EffectList.Contains(ThisEffect))
            {
                EffectList.Remove(ThisEffect);
            }
        }

        //结束预备特效
        public void EndReadyEffect()
        {
            for (int i = 0; i < ReadyEffectIDs.Count; i++)
            {
                EffectObject EffectObj = FindEffect(ReadyEffectIDs[i]);
                if (EffectObj != null)
                {
                    int OverlayID = EffectObj.TEffectInfo.ID;
                    if (EffectObj.OverlayFlag == true && EffectCountDict.ContainsKey(OverlayID) && EffectCountDict[OverlayID] > 0)
                    {
                        EffectCountDict[OverlayID] -= 1;
                    }
                    EffectObj.Destroy();
                    if (EffectList.Contains(EffectObj))
                    {
                        EffectList.Remove(EffectObj);
                    }
                }
            }

            ReadyEffectIDs.Clear();
        }

        //删除
        public void Destroy()
        {
            Source = null;

            EffectCountDict.Clear();
            ReadyEffectIDs.Clear();

            for (int i = EffectList.Count - 1; i >= 0; i--)
            {
                EffectList[i].Destroy();
            }

            EffectList.Clear();
        }

        //销毁
        public void DestroyImmediately()
        {
            Source = null;

            EffectCountDict.Clear();
            ReadyEffectIDs.Clear();
            
            for (int i = EffectList.Count - 1; i >= 0; i--)
            {
                EffectList[i].DestroyImmediately();
            }

            EffectList.Clear();
        }
        
    }
}
