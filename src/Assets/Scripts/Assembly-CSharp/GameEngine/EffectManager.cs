/*
 * Turns configured effect IDs, groups and indexes into effects attached to actors or magic
 * objects. CreateEffect filters each request by quality, hero or camp rules and camera clipping.
 * It then hands the request to one EffectSourceObject per source, held in SourceList and keyed by
 * the actor's ObjectID or the magic's MagicID. Query and destroy calls resolve the same key and
 * forward to that entry. Start must run before any call that uses EffectRoot or the auto manager.
 * The Prepare and Reload loaders fill the info, group and index tables that creation and
 * destruction look up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;
using ResourceSpace;

namespace GameEngine
{
	public static class EffectManager 
	{
		//主角特殊处理的两组，这两个特效组不在配置表中配置
		public static int EffectGroupID_MainActorLevelup = 30;		//主角升级特效
		public static int EffectGroupID_OtherActorLevelup = 31;		//其他角色升级特效
		
		public static int EffectGroupID_TowerAimLine = 300;			//塔的提示线
		
		/// <summary>
		/// Keyed by int; within this class it is only emptied, by Clear.
		/// </summary>
		public static Dictionary<int, Vector3> EffectOriginScale = new Dictionary<int, Vector3>();

		/// <summary>
		/// Assigned only in Start; the parented InstanceEffect overload and Clear dereference it,
		/// so calling them before Start throws a NullReferenceException.
		/// </summary>
		private static EffectAutoManager.NcEffectAutoManager mNcAutoManager = null;

		public static EffectAutoManager.NcEffectAutoManager NcAutoManager
		{
			get { return mNcAutoManager; }
		}

		//待处理的资源请求
		private static List<EffectSpace.EffectSourceObject> SourceList = new List<EffectSpace.EffectSourceObject>();
		
		
		/// <summary>
		/// Parent of everything made by the first InstanceEffect overload, CopyEffect and
		/// EmptyEffect; Clear destroys its children but keeps the root itself.
		/// </summary>
		private static GameObject EffectRoot = null;
		
		//开关 - 是否显示特效名
		public static bool ShowEffectName = false;
		
		public static void Start()
		{
			// Calling Start a second time makes a new root and drops the reference to the old one,
			// whose children Clear would no longer reach.
			EffectManager.EffectRoot = new GameObject("EffectsRoot");
			EffectManager.EffectRoot.transform.position = Vector3.zero;
			EffectManager.EffectRoot.AddComponent<EffectRoot>();
			
			mNcAutoManager = EffectAutoManager.NcEffectAutoManager.GetInstance ();
		}
		
		//判断列表中已经包含了指定ID的对象
		private static bool ContainSource(int ObjectID)
		{
			for (int i=0; i<SourceList.Count; i++)
			{
				if (SourceList[i].ObjectID == ObjectID)
					return true;
			}
			return false;
		}
		
		//从列表中找指定ID的对象
		private static EffectSpace.EffectSourceObject FindSource(int ObjectID)
		{
			// Linear scan returning the first match; actor ObjectIDs and MagicIDs share this one
			// list without being told apart.
			for (int i=0; i<SourceList.Count; i++)
			{
				if (SourceList[i].ObjectID == ObjectID)
					return SourceList[i];
			}
			return null;
		}
		
		//攻防切换
		public static void HandleChangeEffect(int ID, int NewEffectIndexID, int OldEffectIndexID, int EffectIndex, int HandleType)
		{
			//先判断施展对象，英雄还是召唤物
			ActorController Actor;
			MagicController Magic;
			GameObject Source = null;
			bool IsMainActor = false;
			// Actors are looked up before magic objects, and IsMainActor stays false for a magic
			// source; an unknown ID is logged and nothing else happens.
			Actor = GameGloble.FindActor(ID);
			if (Actor != null)
			{
				//英雄
				if (Actor.gameObject == GameGloble.MainActor.gameObject)
					IsMainActor = true;
				Source = Actor.gameObject;
			}
			else
			{
				Magic = GameGloble.FindMagic(ID);
				if (Magic != null)
					Source = Magic.gameObject;
				else
				{
					Debug.Log("The Object Is't Exist,Id is " + ID);
					return;
				}
			}

			// Close (0) removes the group of NewEffectIndexID. Exchange (2) removes the old group
			// before creating the new one at the same EffectIndex. Any other HandleType does
			// nothing.
			switch (HandleType)
			{
			case 0:
				//close
				DestroyEffectByIndex(NewEffectIndexID, EffectIndex, Source);
				break;
			case 1:
				//open
				CreateEffectByIndex(NewEffectIndexID, EffectIndex, Source, null, IsMainActor);
				break;
			case 2:
				//exchange
				DestroyEffectByIndex(OldEffectIndexID, EffectIndex, Source);
				CreateEffectByIndex(NewEffectIndexID, EffectIndex, Source, null, IsMainActor);
				break;
			default:
				break;
			}
		}
		
		private static void AddEffectToSourceObject(EffectSpace.TEffect effectInfo, GameObject Source, GameObject Target, Vector3 targetPos, float delay, bool IsReadyEffect, int EndSEID, bool IsMainActorEffect, int EffectCount = 1)
		{
			// IsSameCamp compares the source's camp with the main actor's; a source with neither
			// controller component is logged and the effect is dropped.
			bool IsSameCamp = false;
			
			int ID;
			if (Source.GetComponent<ActorController>())
			{
				ID = Source.GetComponent<ActorController>().ObjectID;
				IsSameCamp = Source.GetComponent<ActorController>().Camp == GameGloble.MainActor.Camp;
			}
			else if (Source.GetComponent<MagicController>())
			{
				ID = Source.GetComponent<MagicController>().MagicID;
				IsSameCamp = Source.GetComponent<MagicController>().Camp == GameGloble.MainActor.Camp;
			}
			else
			{
				Debug.LogWarning(Source.name + " is not a Correct SourceObject!");
				ID = -1;
				return;
			}
			
			// The existing entry for this ID is reused; otherwise a new one is added to SourceList
			// before the effect is attached, so later lookups find it.
			EffectSpace.EffectSourceObject TargetSource = FindSource(ID);
			if (TargetSource != null)
				TargetSource.AddEffect(effectInfo, Source, Target, targetPos, delay, IsReadyEffect, IsSameCamp, EndSEID, IsMainActorEffect, EffectCount);
			else
			{
				//如果是空的，就新创建一个释放对象
				TargetSource = new EffectSpace.EffectSourceObject(ID, Source.gameObject);
				SourceList.Add(TargetSource);
				TargetSource.AddEffect(effectInfo, Source, Target, targetPos, delay, IsReadyEffect, IsSameCamp, EndSEID, IsMainActorEffect, EffectCount);
			}
		}
		
		//技能准备过程中判断是否已经播放的技能特效
		private static bool SourceObjectHaveEffect(GameObject Source, int EffectID)
		{
			// Returns false for a null source, for an object with no actor or magic controller, or
			// when no entry exists yet for its ID.
			if (Source == null)
				return false;
			int ID;
			if (Source.GetComponent<ActorController>())
				ID = Source.GetComponent<ActorController>().ObjectID;
			else if (Source.GetComponent<MagicController>())
				ID = Source.GetComponent<MagicController>().MagicID;
			else
			{
				Debug.LogWarning(Source.name + " is not a Correct SourceObject!");
				ID = -1;
				return false;
			}
			
			EffectSpace.EffectSourceObject TargetSource = FindSource(ID);
			if (TargetSource != null)
				return TargetSource.HaveEffect(EffectID);
			else
				return false;
		}
		
		/// <summary>
		/// Ends one effect ID on the source's entry; a source with no entry is ignored without a
		/// warning.
		/// </summary>
		private static void RemoveEffectFromSourceObject(GameObject Source, int EffectID)
		{
			if (Source == null)
				return;
			int ID;
			if (Source.GetComponent<ActorController>())
				ID = Source.GetComponent<ActorController>().ObjectID;
			else if (Source.GetComponent<MagicController>())
				ID = Source.GetComponent<MagicController>().MagicID;
			else
			{
				Debug.LogWarning(Source.name + " is not a Correct SourceObject!");
				ID = -1;
				return;
			}
			
			EffectSpace.EffectSourceObject TargetSource = FindSource(ID);
			if (TargetSource != null)
				TargetSource.EndEffect(EffectID);
		}
		
		/// <summary>
		/// Ends every ready effect on the source's entry, which is how CancelReadyEffect takes
		/// effect.
		/// </summary>
		private static void RemoveReadyEffectFromSourceObject(GameObject Source)
		{
			if (Source == null)
				return;
			int ID;
			if (Source.GetComponent<ActorController>())
				ID = Source.GetComponent<ActorController>().ObjectID;
			else if (Source.GetComponent<MagicController>())
				ID = Source.GetComponent<MagicController>().MagicID;
			else
			{
				Debug.LogWarning(Source.name + " is not a Correct SourceObject!");
				ID = -1;
				return;
			}
			
			EffectSpace.EffectSourceObject TargetSource = FindSource(ID);
			if (TargetSource != null)
				TargetSource.EndReadyEffect();
		}
		
		//从list中移除object
		public static void RemoveSourceObject(EffectSpace.EffectSourceObject RemoveObject)
		{
			// Destroys the entry before dropping it from the list; an object not in the list only
			// produces a warning.
			if (SourceList.Contains(RemoveObject))
			{
				RemoveObject.Destroy();
				SourceList.Remove(RemoveObject);
			}
			else
				Debug.LogWarning("!!!");
		}
		
		private static GameObject TryGetGameObject(ActorController Actor)
		{
			// Uses Unity's bool conversion, so a destroyed component also yields null, not only a
			// null reference.
			if (Actor)
				return Actor.gameObject;
			else
				return null;
		}
		
		private static GameObject TryGetGameObject(MagicController Magic)
		{
			if (Magic)
				return Magic.gameObject;
			else
				return null;
		}
		
		//
		//	外部调用的接口
		//
		
		//实例化特效（一般不会直接调用）
		public static GameObject InstanceEffect(string effectName)
		{
			// Returns null when ResourceManager has no prefab for the name, with an extra
			// on-screen log in debug mode; otherwise the clone sits under EffectRoot.
			GameObject prefab = ResourceManager.sharedManager.GetPrefab(effectName);
			if(prefab != null)
			{
				prefab = GameObject.Instantiate(prefab) as  GameObject;
				prefab.transform.parent = EffectRoot.transform;
			}
			else
			{
				Debug.LogWarning("Effect is not exists. E:"+ effectName);
				if (GameDebugger.DebugMode)
					NGUIDebug.Log("Effect is not exists. E:"+ effectName);
			}
			return prefab;
		}

		// 返回的特效实例不需要重复创建与root节点的链接
		public static GameObject InstanceEffect(Transform ThisParent,string effectName, out EffectAutoManager.TEffect ThisRecoverObject)
		{
			// Prefers a pooled instance. A name not yet in the pool is preloaded into it first,
			// then fetched. A fresh Instantiate happens only when the pool still returns nothing,
			// and then ThisRecoverObject stays null, which tells the caller the result is not
			// pooled. The result is parented to ThisParent, not EffectRoot.
			ThisRecoverObject = null;
			if (mNcAutoManager.EffectIsExist (effectName))
			{
				ThisRecoverObject = mNcAutoManager.GetEffect (effectName);
			}else
			{
				GameObject preLoadprefab = ResourceManager.sharedManager.GetPrefab(effectName);
				mNcAutoManager.PreloadEffect( preLoadprefab, effectName, true );
				ThisRecoverObject = mNcAutoManager.GetEffect (effectName);
			}
			GameObject prefab = null;
			if (ThisRecoverObject != null) 
			{
				prefab = ThisRecoverObject.effect;
			}
			else
			{
				prefab = ResourceManager.sharedManager.GetPrefab(effectName);
				if(prefab != null)
				{
					prefab = GameObject.Instantiate(prefab) as  GameObject;
				}
			}
			
			if(prefab != null)
			{
				prefab.transform.parent = ThisParent;
			}
			else
			{
				Debug.LogWarning("Effect is not exists. E:"+ effectName);
				if (GameDebugger.DebugMode)
					NGUIDebug.Log("Effect is not exists. E:"+ effectName);
			}
			return prefab;
		}

		//复制一个特效出来
		public static GameObject CopyEffect(GameObject Effect)
		{
			// Clones the given object and reparents the clone under EffectRoot; the argument
			// itself is left where it was.
			Effect = GameObject.Instantiate(Effect) as GameObject;
			Effect.transform.parent = EffectRoot.transform;
			return Effect;
		}
		
		//new一个空特效出来 比如显示血条等非Effect资源，为了Update或其他特效管理需求
		public static GameObject EmptyEffect(string Name)
		{
			// Sets position before parent, so the new object starts at the world origin under the
			// root.
			return new GameObject(Name) {transform = {position = Vector3.zero, parent = EffectRoot.transform}};
		}
		
		//特效的实例化/释放特效的管理应该统一在这个方法中进行	
		//创建GroupID中的第一个特效
		private static void CreateEffect(int EffectID, GameObject Source, GameObject Target, Vector3 targetPos, float DelayFactor, bool IsReadyEffect, int EndSEID, bool IsMainActorEffect, int EffectCount = 1)
		{
			// A missing ID is logged and the request is dropped before any filter runs.
			EffectSpace.TEffect FirstEffect = EffectSpace.EffectInfoList.FindEffect(EffectID);
			if (FirstEffect == null)
			{
				Debug.LogWarning("Effect ID:" + EffectID + " does not exists!");
				if (GameDebugger.DebugMode)
					NGUIDebug.Log("Effect ID:" + EffectID + " does not exists!");
				return;
			}
			
			//低质量 不显示的特效
			if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.High)
			{
				// At High quality the effect needs PrefabName, at any other level LowPrefabName;
				// an empty name means the effect is not shown at that quality.
				if (string.IsNullOrEmpty (FirstEffect.PrefabName))
				{
					return;
				}
			}
			else
			{
				if (string.IsNullOrEmpty (FirstEffect.LowPrefabName))
				{
					return;
				}
			}

			// SpecialValue is parsed with int.Parse, so a non-numeric value throws FormatException
			// here. OnlyForSpecialHero needs an actor source with that HeroID; ExceptSpecialHero
			// only drops an actor with that HeroID, so magic sources pass.
			if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.OnlyForSpecialHero)
			{
			    ActorController Actor = Source.GetComponent<ActorController>();
				if (Actor == null || Actor.role.HeroID != int.Parse(FirstEffect.SpecialValue))
					return;
			}
			else if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.ExceptSpecialHero)
			{
			    ActorController Actor = Source.GetComponent<ActorController>();
				if (Actor != null && Actor.role.HeroID == int.Parse(FirstEffect.SpecialValue))
					return;
			}
			else if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.OnlyMainActor)
			{
			    ActorController SourceActor = Source.GetComponent<ActorController>();
				ActorController TargetActor = Target != null ? Target.GetComponent<ActorController>() : null;
				// Proceeds when either the source or the target actor is the main actor; with a
				// null Target only the source counts.
				if (SourceActor != GameGloble.MainActor && TargetActor != GameGloble.MainActor)
					return;
			}
			else if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.OnlySameCamp)
			{
			    ActorController SourceActor = Source.GetComponent<ActorController>();
				// Camp filters only apply to actor sources; a magic source passes both
				// OnlySameCamp and OnlyOtherCamp.
				if (SourceActor != null)
				{
					if (SourceActor.Camp != GameGloble.MainActor.Camp)
						return;
				}
			}
			else if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.OnlyOtherCamp)
			{
			    ActorController SourceActor = Source.GetComponent<ActorController>();
				if (SourceActor != null)
				{
					if (SourceActor.Camp == GameGloble.MainActor.Camp)
						return;
				}
			}

			//Clip特效 或者 Target特效
			bool CanClip = FirstEffect.CanClip;
			// When CanClip is set and the source is clipped, every branch returns, so the effect
			// is dropped whatever its target or position. A source that is not clipped always
			// passes, even if its target is clipped. A targetPos of Vector3.zero counts as no
			// position.
			if (CanClip && GameGloble.BeCliped(Source.transform.position))
			{
				//只有Source被Clip的时候，才挡，无论有没有Target的Target和Position
				if ((Target != null) && GameGloble.BeCliped(Target.transform.position))
					return;
				if ((targetPos != Vector3.zero) && GameGloble.BeCliped(targetPos))
					return;
				return;
			}

				
			//调节延时
			float delay = FirstEffect.CreateDelay * DelayFactor;
			// Delay is the configured CreateDelay scaled by DelayFactor. For example, CreateDelay
			// 0.5 with factor 2 gives 1.0.
			AddEffectToSourceObject(FirstEffect, Source, Target, targetPos, delay, IsReadyEffect, EndSEID, IsMainActorEffect, EffectCount);
			// Prepare-type effects also create the effect whose ID is in SpecialValue. That effect
			// is not a ready effect, has EndSEID 0 and count 1, and passes through every filter
			// again; it chains further if it is a prepare type too.
			if (FirstEffect.SpecialType == EffectSpace.EffectSpecialType.ExtraEffectWhenPrepare || FirstEffect.SpecialType == EffectSpace.EffectSpecialType.NewEffectWhenPrepare)
			{
				CreateEffect(int.Parse(FirstEffect.SpecialValue), Source, Target, targetPos, DelayFactor, false, 0, IsMainActorEffect);
			}
		}
		
		//通过EffectID创建
		public static void CreateEffectByEffectID(int EffectID, GameObject Source, GameObject Target, Vector3 TargetPos, float DelayFactor, bool IsReadyEffect, int EndSEID, bool IsMainActorEffect)
		{
			// Always passes an EffectCount of 1.
			CreateEffect(EffectID, Source, Target, TargetPos, DelayFactor, IsReadyEffect, EndSEID, IsMainActorEffect, 1);
		}
			
		//通过GroupID创建特效
		public static void CreateEffectByGroupID(int EffectGroupID, GameObject Source, GameObject Target, Vector3 targetPos, float DelayFactor, bool IsReadyEffect, int EndSEID, bool IsMainActorEffect, int EffectCount = 1)
		{
			// Each effect in the group goes through CreateEffect on its own, so one group can be
			// partly shown; a missing group 0 is silent, any other missing group is logged.
			EffectSpace.TEffectGroup Group = EffectSpace.EffectGroupList.Find(EffectGroupID);
			if (Group != null)
			{
				for (int i = 0; i < Group.Effects.Count; i++)
				{
					CreateEffect(Group.Effects[i], Source, Target, targetPos, DelayFactor, IsReadyEffect, EndSEID, IsMainActorEffect, EffectCount);
				}
			}
			else if (EffectGroupID != 0)
			{
				Debug.LogWarning("EffectGroup is null, ID:" + EffectGroupID);
			}
		}

		public static void CreateEffectByGroupID(int EffectGroupID, ActorController Source, ActorController Target, Vector3 TargetPos)
		{
			// Uses factor 1, not ready and EndSEID 0; the effect counts as the main actor's when
			// Source is GameGloble.MainActor.
			CreateEffectByGroupID(EffectGroupID, TryGetGameObject(Source), TryGetGameObject(Target), TargetPos, 1f, false, 0, Source == GameGloble.MainActor);
		}


		public static void CreateReadyEffect(int GroupID, ActorController Source, ActorController Target, Vector3 TargetPos )
		{
			// Same as the overload above, but marks the effects as ready so CancelReadyEffect can
			// end them later.
			CreateEffectByGroupID(GroupID, TryGetGameObject(Source), TryGetGameObject(Target), TargetPos, 1f, true, 0, Source == GameGloble.MainActor);
		}
		
		//根据IndexID和Index创建特效
		public static void CreateEffectByIndex(int IndexID, int Index, GameObject Source, GameObject Target, bool IsMainActorEffect, int EffectCount = 1)
		{
			// The index entry maps Index to a group ID; the target position is always Vector3.zero
			// here.
			EffectSpace.TEffectIndex EffectIndexInfo = EffectSpace.EffectIndexList.Find(IndexID);
			if (EffectIndexInfo != null)
				CreateEffectByGroupID(EffectIndexInfo.GetGroupID(Index), Source, Target, Vector3.zero, 1f, false, 0, IsMainActorEffect, EffectCount);
			else
				Debug.LogWarning("EffectIndex is null, ID:" + IndexID);
		}
		
		//显示视野提示
		public static void ShowMapHint(int Type, Vector3 Pos)
		{
			// Type 1 picks 50 and Type 3 picks 51; any other Type leaves 0. The number goes to
			// CreateEffect as an effect ID, not through the group table, with the main actor as
			// source and Pos as the position.
			int EffectGroupID = 0;
			if (Type == 1)
				//梦魇 虚妄视野
				EffectGroupID = 50;
			else if (Type == 3)
				//大眼 真视野
				EffectGroupID = 51;
			if (GameGloble.MainActor != null)
				CreateEffect(EffectGroupID, GameGloble.MainActor.gameObject, null, Pos, 1f, false, 0, true);
		}
		
		//根据EffectID判断是否已经创建了特效
		public static bool HaveEffect(int EffectID, GameObject Source)
		{
			// Looks up by the source's controller ID, so it answers for the source as a whole, not
			// for a particular instance.
			return SourceObjectHaveEffect(Source, EffectID);
		}

		public static bool HaveEffect(int EffectID, ActorController  Source)
		{
			return SourceObjectHaveEffect(TryGetGameObject(Source), EffectID);
		}
		
		//取消Ready特效
		public static void CancelReadyEffect(GameObject Souce)
		{
			// A null source or one without an entry is ignored.
			RemoveReadyEffectFromSourceObject(Souce);
		}
		public static void CancelReadyEffect(ActorController Source)
		{
			RemoveReadyEffectFromSourceObject(TryGetGameObject(Source));
		}
		
		//销毁指定特效
		public static void DestroyEffect(int EffectID, GameObject Source)
		{
			RemoveEffectFromSourceObject(Source, EffectID);
		}
		public static void DestroyEffect(int EffectID, ActorController Source)
		{
			RemoveEffectFromSourceObject(TryGetGameObject(Source), EffectID);
		}
		
	
		//根据IndexID和Index销毁特效
		public static void DestroyEffectByIndex(int EffectIndexID, int EffectIndex, ActorController Source)
		{
			// Resolves the index to a group and ends each of the group's effect IDs; a missing
			// group is silent, while a missing index is logged.
			GameObject SourceID = TryGetGameObject(Source);
			
			EffectSpace.TEffectIndex EffectIndexInfo = EffectSpace.EffectIndexList.Find(EffectIndexID);
			if (EffectIndexInfo == null)
			{
				Debug.LogWarning("EffectIndex is null, ID:" + EffectIndexID);
				return;
			}
			EffectSpace.TEffectGroup GroupInfo = EffectSpace.EffectGroupList.Find(EffectIndexInfo.GetGroupID(EffectIndex));
			if (GroupInfo != null)
			{
				for (int i = 0; i < GroupInfo.Effects.Count; i++)
				{
					RemoveEffectFromSourceObject(SourceID, GroupInfo.Effects[i]);
				}
			}
		}
		public static void DestroyEffectByIndex(int EffectIndexID, int EffectIndex, GameObject Source)
		{
			// Same lookup chain as the ActorController overload, but using the given GameObject
			// directly as the source.
			EffectSpace.TEffectIndex EffectIndexInfo = EffectSpace.EffectIndexList.Find(EffectIndexID);
			if (EffectIndexInfo == null)
			{
				Debug.LogWarning("EffectIndex is null, ID:" + EffectIndexID);
				return;
			}
			EffectSpace.TEffectGroup GroupInfo = EffectSpace.EffectGroupList.Find(EffectIndexInfo.GetGroupID(EffectIndex));
			if (GroupInfo != null)
			{
				for (int i = 0; i < GroupInfo.Effects.Count; i++)
				{
					RemoveEffectFromSourceObject(Source, GroupInfo.Effects[i]);
				}
			}
		}
		
		//
		//	特效方面对外的接口
		//
		
		//载入特效
		public static void PrepareLoadFromFile(string FileName)
		{
			// The Prepare methods call LoadFromFile and the Reload methods call ReloadFromFile on
			// the info, group and index tables respectively.
			EffectSpace.EffectInfoList.LoadFromFile(FileName);
		}
		public static void PrepareLoadGroupList(string FileName)
		{
			EffectSpace.EffectGroupList.LoadFromFile(FileName);
		}
		public static void PrepareLoadIndexList(string FileName)
		{
			EffectSpace.EffectIndexList.LoadFromFile(FileName);
		}
		public static void ReloadFromFile(string FileName)
		{
			EffectSpace.EffectInfoList.ReloadFromFile(FileName);
		}
		public static void ReloadGroupList(string FileName)
		{
			EffectSpace.EffectGroupList.ReloadFromFile(FileName);
		}
		public static void ReloadIndexList(string FileName)
		{
			EffectSpace.EffectIndexList.ReloadFromFile(FileName);
		}
		
		//全部清除
		public static void Clear()
		{
			EffectOriginScale.Clear();
			// Walks SourceList backward while calling DestroyImmediately, then empties the list in
			// one step.
			for (int i = SourceList.Count - 1; i >= 0; i-- )
			{
				SourceList[i].DestroyImmediately();
			}
			SourceList.Clear();
			// Object.Destroy is deferred until the end of the frame, so childCount stays stable
			// while this loop runs.
			for (int i = 0; i < EffectRoot.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(EffectRoot.transform.GetChild(i).gameObject);
			}
			// Empties the pool last, after the children under EffectRoot are scheduled for
			// destruction.
			mNcAutoManager.ClearAllEffect ();
		}
	}
}
