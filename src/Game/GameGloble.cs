/*
 * Holds the battle session's shared static state and drives it: loading a map, spawning the local
 * hero, tracking the selected target and casting the hero's skills. Loading is a chain of
 * callbacks. EnterGameScene queues data, FileLoader calls OnDataLoadFinish, ResourceManager calls
 * OnResourceLoadFinish, and SceneManager calls OnSceneLoadFinish. OnGetActorData arrives on its
 * own path, and Initialize only proceeds once both have fired, unless JudgMode is set. Skill input
 * enters at PlayerDoSkill, which either casts at once or shows an aiming indicator through
 * ReadySkillRange; UpdateSkillRange and PlayerDoReadySkill then finish the aim. LeaveFight and
 * ClearGameObject tear the session down, while RecoverActors followed by StartGameAgain rebuilds
 * the hero in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameEngine;
using GUIBase;
using GameUI;
using BeldeTo;

namespace Game
{
	///<summary>
	/// 游戏全局类
	///</summary>
	public static class GameGloble
	{
		public static int NowTextureQuality;
		public static TyMap NowMap;
		private static Vector3 ReadySkillTargetPos;
		/// <summary>
		/// When true, Initialize does not wait for both load flags and builds the actor through
		/// InitJudgPlayer instead of InitMainPlayer. Selecting an actor never issues attack or move
		/// orders in this mode, and LeaveFight resets it to false.
		/// </summary>
		public static bool JudgMode = false;
		/// <summary>
		/// Blocks auto-attack in OnMainActorNoneAction and the orders issued by the SelectedActor
		/// setter; StartGameAgain clears it.
		/// </summary>
		public static bool IsPause = false;
		/// <summary>
		/// Moves to GAME_LOADING in OnDataLoadFinish, to GAME_FIGHTING in Initialize and to
		/// GAME_HALL in LeaveFight. PlayerDoSkill acts only in GAME_FIGHTING, and auto-attack stops
		/// in GAME_ENDGAME.
		/// </summary>
		public static GameState gameState = GameState.GAME_NONE;
		public static uint GameTime = 0;
		public static Crypt crypt = null;
		public static LocalMessageLoop localMessageLoop = null;
		public static AbiltiTest capsTest = null;
		
		public static DOTACamera mainCamera = null;
		public static GameNetwork myNetwork = null;
		public static UDPTest.UDPTestServer	myUDPTest = null;
		public static ClientViewClasses.ClientView myView = null;
		/// <summary>
		/// Stays null until InitMainPlayer or InitJudgPlayer runs. Most methods below read it
		/// directly, so they must only be called after initialization. The SelectedActor setter
		/// ignores every assignment while it is null.
		/// </summary>
		public static MainActorController MainActor = null;
		public static GameObject JudgObject = null;
		public static DPlayerInfo PlayerInfo = new DPlayerInfo();
		/// <summary>
		/// Seat numbers start at 1; EnterGameScene matches a seat against allPlayerInfo by
		/// comparing it with the array index plus one.
		/// </summary>
		public static int RoomSeatID = 0;
		/// <summary>
		/// Hero stats come in integer units. InitMainPlayer scales Speed and AttackRange by 0.1 and
		/// AttackSpeed by 0.01, and the skill cost checks read MP and HP from here rather than from
		/// the actor.
		/// </summary>
		public static SActorData ActorData;
		/// <summary>
		/// FindActor and FindObject return MainActor directly for this ID without asking
		/// ActorManager.
		/// </summary>
		public static int MainActorID = 0;
		public static string RoomCopyCamp = string.Empty;
		/// <summary>
		/// Bit flags. OnMainActorNoneAction skips auto-attack when any bit in the 0x07F9 mask is
		/// set, and ClearGameObject resets the value to 0.
		/// </summary>
		public static uint MainActorMagicEffect = 0;
		
		/// <summary>
		/// Holds the "target" prefab itself rather than an instance, after it has been registered
		/// with the auto effect manager under that name.
		/// </summary>
		public static GameObject effectMoveTarget = null;
		/// <summary>
		/// Pooled selection rings. The SelectedActor setter parents the matching ring under the
		/// chosen actor and stops and detaches the other one.
		/// </summary>
		public static EffectAutoManager.TEffect effectSelected_Ally = null;
		public static EffectAutoManager.TEffect effectSelected_Enemy = null;
		/// <summary>
		/// The four aiming indicators. InitGameMain creates them inactive, ReadySkillRange shows
		/// one, EndSkillRange hides and unparents all of them, and ClearGameObject destroys them.
		/// </summary>
		public static GameObject effectSkillRange = null;
		public static GameObject effectTargetRange = null;
		public static GameObject effectTargetWay = null;
		public static GameObject effectTargetSector = null;
		/// <summary>
		/// Lifts the selection rings and aiming indicators 2 units above the actor's or click
		/// point's position.
		/// </summary>
		public static Vector3 SelectedEffectOffset = new Vector3(0f, 2f, 0f);
		
		public static GameObject actorShadow = null;
		public static Shader ActorShader = null;
		
		/// <summary>
		/// OnDataLoadFinish sets LoadCountSum to the combined size of the resource and scene load
		/// queues.
		/// </summary>
		public static int LoadCountSum = 0;
		public static int LoadCount = 0;
		
		/// <summary>
		/// These two flags gate Initialize, which requires both to be true outside JudgMode and
		/// then clears both.
		/// </summary>
		private static bool GameDataLoadFinish = false;
		private static bool GetActorData = false;
		/// <summary>
		/// Starts true and is only ever set to false, when the visibility data fails to bind in
		/// OnDataLoadFinish. Outside JudgMode, Initialize then skips fog setup.
		/// </summary>
		private static bool UseFogOfWar = true;
		
		public static Vector3 readySkillPos = Vector3.zero;
		public static Vector3 readySkillScreenPos = Vector3.zero;
		/// <summary>
		/// True from ReadySkillRange until EndSkillRange. During that span mReadySkill and
		/// ReadySkillIndex hold the skill that PlayerDoReadySkill will cast.
		/// </summary>
		public static bool inReadySkill = false;
		public static bool ShowingSkillRange = false;
		private static TySkill mReadySkill = null;
		public static byte ReadySkillIndex = 0;
		public static TySkill ReadySkill { get { return mReadySkill; } }
		
		public static NormalEvent OnGameEnd;
		/// <summary>
		/// Records the last skill the main actor cast that is not a ReDo skill and whose ID lies
		/// between 101 and 59999. It is only recorded while the hero has a ReDo slot.
		/// </summary>
		public static ushort LastDoSkillID = 0;
		/// <summary>
		/// Slot 0 to 3 of the hero's ReDo-type skill, or -1 if it has none. If several slots are
		/// ReDo, the highest one wins because the scan overwrites earlier matches.
		/// </summary>
		private static int RedoTypeSkillIndex = -1;
		private static ActorController mSelectedActor = null;
		/// <summary>
		/// Setting this does three things in order. It may issue an attack or move order, it
		/// refreshes the target info panel, and it moves the selection rings. The order step runs
		/// before the same-value check, so reselecting the current actor repeats the order without
		/// redoing the UI work.
		/// </summary>
		public static ActorController SelectedActor
		{
			get { return mSelectedActor; }
			set
			{
				// With no main actor every assignment is dropped, including null, so the selection
				// cannot be cleared before initialization.
				if(MainActor == null)
				{
					return;
				}
				if(value != null && !value.Selectable)
				{
					return;
				}
				// PlayerDoSkill raises IsSkillAutoSelectTarget while it picks a target itself,
				// which keeps this branch from also attacking or walking toward that pick.
				if(!IsSkillAutoSelectTarget && value != null && !GameRecorder.Playing && !JudgMode && !IsPause)
				{
					if(value.Camp != MainActor.Camp)
					{
						MainActor.AttackTarget(value);
					}
					else
					{
						// For an ally, the hero paths to the free cell nearest the ally rather
						// than to the ally's own cell. It moves along BlockManager.MoveList only
						// when FindWay succeeds; otherwise nothing happens.
						if(BlockManager.FindWay(MainActor.transform.position, BlockManager.FindNeareatEmptyPoint(MainActor.transform.position, value.transform.position)))
						{
							MainActor.MoveToTarget(BlockManager.MoveList);
						}
					}
				}
				if(value == mSelectedActor)
				{
					return; //相同角色不再进行后续操作
				}
				
				mSelectedActor = value;
				if(mSelectedActor != null)
				{
					// Actors with HeroID 0 are shown in the panel by their FaceID instead.
					if(mSelectedActor.role.HeroID == 0)
					{
						//小兵类的显示为HeroID 必须要等于0
						GUIGlobal.UIGlobal.targetProperty.HeroID = mSelectedActor.role.FaceID;
					}
					else
					{
						GUIGlobal.UIGlobal.targetProperty.HeroID = mSelectedActor.role.HeroID;
					}
					GUIGlobal.UIGlobal.targetProperty.HP = mSelectedActor.HP;
					GUIGlobal.UIGlobal.targetProperty.MaxHP = mSelectedActor.MaxHP;
					GUIGlobal.UIGlobal.targetProperty.MP = mSelectedActor.MP;
					GUIGlobal.UIGlobal.targetProperty.MaxMP = mSelectedActor.MaxMP;
					GUIGlobal.UIGlobal.targetProperty.Level = mSelectedActor.Level;
					GUIGlobal.UIGlobal.targetProperty.Name = mSelectedActor.ActorName; 
					GUIGlobal.UIGlobal.targetProperty.IsSameSide = (value.Camp == MainActor.Camp);
				}
				else
				{
					// Clearing the selection resets only HP. The other panel fields keep their old
					// values until the next selection.
					GUIGlobal.UIGlobal.targetProperty.HP = 0; 
				}
				GUIGlobal.UIGlobal.GameRefreshTargetInfo();
				
				//选中角色光圈效果
				if(mSelectedActor != null)
				{
					if(mSelectedActor.Camp == MainActor.Camp)
					{
						if(effectSelected_Ally != null)
						{
							effectSelected_Ally.effect.transform.position = mSelectedActor.transform.position + SelectedEffectOffset;
							effectSelected_Ally.effect.transform.parent = mSelectedActor.transform;
							// Large actors get a flat ring sized Radius / 2.5, so Radius 10 gives
							// scale (4, 1, 4). Anything up to 5 gets a uniform 2, which matches
							// the X and Z values at the boundary since 5 / 2.5 = 2.
							if(mSelectedActor.Radius > 5f)
							{
								effectSelected_Ally.effect.transform.localScale = new Vector3(mSelectedActor.Radius / 2.5f, 1f, mSelectedActor.Radius / 2.5f);
							}
							else
							{
								effectSelected_Ally.effect.transform.localScale = new Vector3(2f, 2f, 2f);
							}
							// Sets world rotation after parenting so the ring lies flat whichever
							// way the actor faces.
							effectSelected_Ally.effect.transform.rotation = Quaternion.Euler(Vector3.zero);
							if(!effectSelected_Ally.Playing)
							{
								effectSelected_Ally.Play();
							}
						}
						if(effectSelected_Enemy != null)
						{
							// Detaching the unused ring keeps it from following, or being
							// destroyed with, the actor it last marked.
							effectSelected_Enemy.effect.transform.parent = null;
							if(effectSelected_Enemy.Playing)
							{
								effectSelected_Enemy.Stop();
							}
						}
					}
					else
					{
						if(effectSelected_Ally != null)
						{
							effectSelected_Ally.effect.transform.parent = null;
							if(effectSelected_Ally.Playing)
							{
								effectSelected_Ally.Stop();
							}
						}
						if(effectSelected_Enemy != null)
						{
							effectSelected_Enemy.effect.transform.position = mSelectedActor.transform.position + SelectedEffectOffset;
							effectSelected_Enemy.effect.transform.parent = mSelectedActor.transform;
							if(mSelectedActor.Radius > 5f)
							{
								effectSelected_Enemy.effect.transform.localScale = new Vector3(mSelectedActor.Radius / 2.5f, 1f, mSelectedActor.Radius / 2.5f);
							}
							else
							{
								effectSelected_Enemy.effect.transform.localScale = new Vector3(2f, 2f, 2f);
							}
							effectSelected_Enemy.effect.transform.rotation = Quaternion.Euler(Vector3.zero);
							if(!effectSelected_Enemy.Playing)
							{
								effectSelected_Enemy.Play();
							}
						}
					}
				}
				else
				{
					// With no selection both rings are detached and stopped.
					if(effectSelected_Ally != null)
					{
						effectSelected_Ally.effect.transform.parent = null;
						if(effectSelected_Ally.Playing)
						{
							effectSelected_Ally.Stop();
						}
					}
					if(effectSelected_Enemy != null)
					{
						effectSelected_Enemy.effect.transform.parent = null;
						if(effectSelected_Enemy.Playing)
						{
							effectSelected_Enemy.Stop();
						}
					}
				}
			}
		}
		
		//自动攻击
		public static void OnMainActorNoneAction()
		{
			// Runs when the main actor reports it has nothing to do. The guards are checked in
			// order: pause, any blocking effect bit, end of game, debug mode.
			if(IsPause)
			{
				return;
			}
			if((MainActorMagicEffect & 0x07F9) > 0)
			{
				return;
			}
			if(gameState == GameState.GAME_ENDGAME)
			{
				return;
			}
			if(GameDebugger.DebugMode)
			{
				return;
			}
			// A live, active selection blocks auto-targeting. If it is an ally, or an enemy
			// farther than 50 units, the hero simply stays idle.
			if(SelectedActor != null && !SelectedActor.Deaded && SelectedActor.gameObject.activeSelf)
			{
				if(SelectedActor.Camp != MainActor.Camp && MainActor.CheckNearToActor(SelectedActor, 50f))
				{
					MainActor.AttackTarget(SelectedActor);
				}
			}
			else
			{
				// The search radius is never below 50. An AttackRange of 30 searches 50 units,
				// while 60 searches 65.
				ActorController target = ActorManager.GetNearestTarget(MainActor.transform.position, Mathf.Max(MainActor.AttackRange + 5f, 50f));
				if(target != null)
				{
					// Assigning through the setter also issues the attack or move order when the
					// setter's conditions allow.
					SelectedActor = target;
				}
			}
		}
		
		/// <summary>
		/// Returns a fresh, inactive copy of the named prefab, which callers show with SetActive.
		/// It logs and returns null when the prefab is not loaded.
		/// </summary>
		public static GameObject InstantiateEffect(string EffectName)
		{
			GameObject effectPrefab = ResourceManager.sharedManager.GetPrefab(EffectName);
			if(effectPrefab != null)
			{
				effectPrefab = (GameObject)UnityEngine.Object.Instantiate(effectPrefab);
				effectPrefab.SetActive(false);
				return effectPrefab;
			}
			Debug.LogWarning("Effect not finded. E:" + EffectName);
			return null;
		}
		/// <summary>
		/// Registers the prefab with the auto effect manager under its own name, then fetches a
		/// pooled effect by that name. It returns null and logs if either step fails.
		/// </summary>
		public static EffectAutoManager.TEffect InstantiateEffectAuto(string EffectName)
		{
			GameObject effectPrefab = ResourceManager.sharedManager.GetPrefab(EffectName);
			if(effectPrefab != null)
			{
				if(EffectAutoManager.NcEffectAutoManager.GetInstance().PreloadEffect(effectPrefab, EffectName, true))
				{
					return EffectAutoManager.NcEffectAutoManager.GetInstance().GetEffect(EffectName);
				}
				Debug.LogWarning("Effect create error (auto). E:" + EffectName);
				return null;
			}
			Debug.LogWarning("Effect not finded (auto). E:" + EffectName);
			return null;
		}
		/// <summary>
		/// Initialize calls this before creating the player, so the selection rings and indicators
		/// exist before any selection or aiming code touches them.
		/// </summary>
		public static void InitGameMain()
		{
			effectMoveTarget = ResourceManager.sharedManager.GetPrefab("target");
			EffectAutoManager.NcEffectAutoManager.GetInstance().PreloadEffect(effectMoveTarget, "target", true);
			effectSelected_Ally = InstantiateEffectAuto("Selected_Ally");
			effectSelected_Enemy = InstantiateEffectAuto("Selected_Enemy");
			effectSkillRange = InstantiateEffect("skillRange");
			effectTargetRange = InstantiateEffect("targetRange");
			effectTargetWay = InstantiateEffect("targetWay");
			effectTargetSector = InstantiateEffect("targetSector");
			actorShadow = ResourceManager.sharedManager.GetPrefab("Shadow");
			// Shader.Find returns null if the shader is not included in the build.
			ActorShader = Shader.Find("Melsavo/Transparent ZWrite");
		}
		
		/// <summary>
		/// Builds the local hero from ActorData and wires up its events and skill slots. It returns
		/// false without changes if a main actor already exists or the role is unknown.
		/// </summary>
		public static bool InitMainPlayer()
		{
			// RecoverActors and ClearGameObject set MainActor to null, which lets this run again
			// on restart.
			if(MainActor != null)
			{
				//主角色不能被删除
				return false;
			}
			// The role is looked up by the skin resolved from the hero and skin pair, not by the
			// hero ID.
			ushort SkinID = HeroList.GetHeroSkins(ActorData.SkinID, ActorData.HeroID);
			TyRole role = RoleList.FindRole((ushort)SkinID);
			if(role == null)
			{
				Debug.LogWarning("MainPlayer role is not exists. ID:" + SkinID);
				return false;
			}
			MainActor = AddMainActor(0, role.Model, ActorData.Camp);
			if(MainActor != null)
			{
				// Clearing events before subscribing prevents handlers from stacking when the hero
				// is rebuilt on a reused object.
				MainActor.ClearEvent();
				MainActor.onNoneAction += OnMainActorNoneAction;
				MainActor.onRevival += onPlayerRevival;
				MainActor.onDie += OnPlayerDie;
				MainActor.SetColliderEnabled(false);
				if(MainActor.HealthBar != null)
				{
					MainActor.HealthBar.SetType(10);
				}
				MainActor.Type = ActorController.ActorType.Hero;
				MainActor.ObjectID = MainActorID;
				MainActor.ActorName = PlayerInfo.NickName;
				MainActor.role = role;
				MainActor.Level = ActorData.Level;
				// Unit conversions from ActorData: Speed 35 becomes 3.5, AttackSpeed 150 becomes
				// 1.5, and AttackRange 60 becomes 6.
				MainActor.speed = (float)ActorData.Speed * 0.1f;
				MainActor.SetPosition(new Vector3((float)ActorData.X, 0f, (float)ActorData.Y));
				MainActor.SetHP(ActorData.HP, ActorData.MaxHP);
				MainActor.SetMP(ActorData.MP, ActorData.MaxMP);
				MainActor.Camp = ActorData.Camp;
				MainActor.AttackSpeed = (float)ActorData.AttackSpeed * 0.01f;
				MainActor.AttackRange = (float)ActorData.AttackRange * 0.1f;
				MainActor.WeaponInfo = GameWeapon.FindWeaponItem(ActorData.HeroID, ActorData.SkinID, ActorData.WeaponID);
				MainActor.SetWeapon();
				//检测重回技能
				RedoTypeSkillIndex = -1;
				LastDoSkillID = 0;
				// Scans the four active skills to find which slot, if any, is a ReDo skill.
				// ActorDoSkill later uses it to swap that slot's icon.
				for(int SkillIndex = 0; SkillIndex < 4; ++SkillIndex)
				{
					TySkill skill = SkillList.FindSkill(role.Skills[SkillIndex]);
					if(skill.DoType == TySkill.DoSkillType.ReDo)
					{
						RedoTypeSkillIndex = SkillIndex;
					}
				}
				// UI slots 0 to 3 mirror the role's four skills, while slot 6 gets fixed values
				// that do not come from the role.
				UIGloble.heroSkills[0] = role.Skills[0];
				UIGloble.heroSkills[1] = role.Skills[1];
				UIGloble.heroSkills[2] = role.Skills[2];
				UIGloble.heroSkills[3] = role.Skills[3];
				UIGloble.heroSkills[6] = 99;
				for(int SkillIndex = 0; SkillIndex < 4; ++SkillIndex)
				{
					GUIGlobal.UIGlobal.UISkills[SkillIndex].IconID = UIGloble.heroSkills[SkillIndex];
					GUIGlobal.UIGlobal.UISkills[SkillIndex].Index = (byte)SkillIndex;
					GUIGlobal.UIGlobal.UISkills[SkillIndex].ExpendInfo = UIService.QuerySkillExpend(UIGloble.heroSkills[SkillIndex]);
				}
				GUIGlobal.UIGlobal.UISkills[6].IconID = 99;
				GUIGlobal.UIGlobal.UISkills[6].CD.MaxCDTime = 1f;
				GUIGlobal.UIGlobal.UISkills[6].Count = 0;
				GUIGlobal.UIGlobal.UISkills[6].CanLearn = false;
				GUIGlobal.UIGlobal.UISkills[6].Index = 6;
				GUIGlobal.UIGlobal.UISkills[6].ExpendInfo = new SkillExpendInfo();
				GUIGlobal.UIGlobal.UISkills[6].State = 1;
				// Fills the hero panel from ActorData, then registers the hero on the minimap.
				RefreshUIHeroAllInfo();
				GUIGlobal.UIGlobal.GameAddMinMap(MainActor.ObjectID, MainActor.ShowType, 0, MainActor.transform, MainActor.role.HeroID);
				UIService.QuerySkill(UIGloble.heroSkills[0], true);
				UIService.InitRecommendation(ActorData.HeroID, ActorData.Gold);
				return true;
			}
			Debug.LogWarning("Init main player failed.");
			return false;
		}
		
		//教学模式火力演示初始化
		public static bool InitJudgPlayer()
		{
			// JudgObject is created once and reused across calls. The actor gets fixed stats and
			// camp 1, and camp 1 later gives the +5 Z camera offset in Initialize.
			if(JudgObject == null)
			{
				JudgObject = new GameObject("JudgObject");
			}
			MainActor = JudgObject.AddComponent<MainActorController>();
			MainActor.Type = ActorController.ActorType.soldier;
			MainActor.ActorName = "Judg";
			MainActor.Level = 1;
			MainActor.SetHP(10, 10);
			MainActor.SetMP(10, 10);
			MainActor.Camp = 1;
			MainActor.AttackSpeed = (float)ActorData.AttackSpeed * 0.01f;
			MainActor.AttackRange = (float)ActorData.AttackRange * 0.1f;
			MainActor.Revival();
			return true;
		}
		
		/// <summary>
		/// Components are added only when the object has no ActorController yet. A second call that
		/// yields the same object returns its existing controller, with no second shadow or health
		/// bar.
		/// </summary>
		public static ActorController AddActor(int ActorID, string RoleModel, byte Camp, bool IsBuilding)
		{
			GameObject actorObject = ActorManager.AddActor(ActorID, RoleModel);
			if(actorObject != null && actorObject.GetComponent<ActorController>() == null)
			{
				if(actorShadow)
				{
					GameObject Shadow = UnityEngine.Object.Instantiate(actorShadow) as GameObject;
					Shadow.name = "Shadow";
					Shadow.transform.parent = actorObject.transform;
				}
				ActorController actor = actorObject.AddComponent<ActorController>();
				actor.HealthBar = GUIGlobal.UIGlobal.GameAddHealthBar(ActorID, false);
			}
			if(actorObject != null)
			{
				return actorObject.GetComponent<ActorController>();
			}
			return null;
		}
		
		/// <summary>
		/// Same as AddActor, but it adds a MainActorController and asks for the health bar variant
		/// with the flag set. An object that already carries a plain ActorController yields null
		/// here.
		/// </summary>
		public static MainActorController AddMainActor(int ActorID, string RoleModel, byte Camp)
		{
			GameObject actorObject = ActorManager.AddActor(ActorID, RoleModel);
			if(actorObject != null && actorObject.GetComponent<ActorController>() == null)
			{
				if(actorShadow)
				{
					GameObject Shadow = UnityEngine.Object.Instantiate(actorShadow) as GameObject;
					Shadow.name = "Shadow";
					Shadow.transform.parent = actorObject.transform;
				}
				MainActorController actor = actorObject.AddComponent<MainActorController>();
				actor.HealthBar = GUIGlobal.UIGlobal.GameAddHealthBar(ActorID, true);
			}
			if(actorObject != null)
			{
				return actorObject.GetComponent<MainActorController>();
			}
			return null;
		}
		
		/// <summary>
		/// The main actor's ID is answered directly; any other ID is resolved through ActorManager,
		/// giving null if none is found.
		/// </summary>
		public static ActorController FindActor(int ActorID)
		{
			if(ActorID == MainActorID)
			{
				return MainActor;
			}
			else
			{
				GameObject actorObject = ActorManager.FindActor(ActorID);
				if(actorObject != null)
				{
					return actorObject.GetComponent<ActorController>();
				}
				return null;
			}
		}
		
		public static void RemoveActor(int ActorID)
		{
			// The selection is cleared first so the rings are detached before the actor's object
			// goes away. Then MainActor is told of the removal before ActorManager drops it.
			if(mSelectedActor != null && mSelectedActor.ObjectID == ActorID)
			{
				SelectedActor = null;
			}
			MainActor.OnRemoveActor(ActorID);
			ActorManager.RemoveActor(ActorID);
		}
		
		public static MagicController AddMagic(int MagicID)
		{
			// As with actors, a MagicController is attached only once per object, and null is
			// returned when MagicManager yields no object.
			GameObject MagicObject = MagicManager.AddMagic(MagicID);
			if(MagicObject != null && MagicObject.GetComponent<MagicController>() == null)
			{
				MagicController Magic = MagicObject.AddComponent<MagicController>();
			}
			if(MagicObject != null)
			{
				return MagicObject.GetComponent<MagicController>();
			}
			return null;
		}
		
		public static MagicController FindMagic(int MagicID)
		{
			GameObject MagicObject = MagicManager.FindMagic(MagicID);
			if(MagicObject != null)
			{
				return MagicObject.GetComponent<MagicController>();
			}
			return null;
		}
		
		public static void RemoveMagic(int MagicID)
		{
			MagicManager.RemoveMagic(MagicID);
		}
		
		/// <summary>
		/// Looks the ID up in order: main actor, then actors, then magic objects. It returns the
		/// first TyGameObject found, or null.
		/// </summary>
		public static TyGameObject FindObject(int ObjectID)
		{
			TyGameObject obj = null;
			if(ObjectID == MainActorID)
			{
				obj = (TyGameObject)MainActor;
			}
			else
			{
				GameObject actorObject = ActorManager.FindActor(ObjectID);
				if(actorObject != null)
				{
					obj = actorObject.GetComponent<TyGameObject>();
				}
				else
				{
					GameObject MagicObject = MagicManager.FindMagic(ObjectID);
					if(MagicObject != null)
					{
						obj = MagicObject.GetComponent<TyGameObject>();
					}
				}
			}
			return obj;
		}
		
		/// <summary>
		/// Plays a skill's cast on any actor. It prepares effects, applies the skill's movement
		/// type, faces the target, starts the animation and plays audio. For the main actor it may
		/// also update the ReDo slot icon.
		/// </summary>
		public static void ActorDoSkill(ActorController Actor, ActorController Target, Vector3 TargetPos, TySkill Skill)
		{
			if (Actor == null || Skill == null)
			{
				Debug.LogWarning("Actor or Skill is Null!");
				return;
			}
			SkillManager.PrepareSkillEffects(Skill, Actor, Target, TargetPos);
			TSkillMoveType moveType = TSkillMoveType.CantMove;
			// Movement values 2 and 4 only change how the animation may move. Value 11 teleports
			// the actor, and 12 to 15 sprint it to the target. Any other value keeps CantMove.
			switch (Skill.MoveType)
			{
			case 2:
				moveType = TSkillMoveType.FreeMove;
				break;
			case 4:
				moveType = TSkillMoveType.FreeMoveAndRotaion;
				break;									
			case 11:
				// The current action is cancelled before teleporting. The camera snaps to the main
				// actor except during replay.
				Actor.CancelAction(false);
				Actor.SetPosition(TargetPos);
				if (Actor == MainActor && !GameRecorder.Playing)
				{
					mainCamera.LookAtTarget(TargetPos);
				}
				break;
			case 12:
			case 13:
			case 14:
			case 15:
				// The camera follows the sprint over MoveDelay + MoveTime, and only in free view,
				// since a locked view already tracks the hero.
				Actor.SprintToTarget(TargetPos, Skill.MoveDelay, Skill.MoveTime);
				if (Actor == MainActor && PlayerConfig.IsFreeView && !GameRecorder.Playing)
				{
					mainCamera.MoveToTargetInTime(TargetPos, Skill.MoveDelay + Skill.MoveTime, false);
				}
				break;
			}
			if (Skill.LookatTarget)
			{
				if (Target != null)
				{
					Actor.transform.LookAt(Target.transform.position);
					Actor.TurnToTarget(Target.transform.position, true);
				}
				else
				{
					// The target point takes the actor's own height so LookAt turns it around the
					// vertical axis only, without tilting.
					Actor.transform.LookAt(new Vector3(TargetPos.x, Actor.transform.position.y, TargetPos.z));
					Actor.TurnToTarget(new Vector3(TargetPos.x, Actor.transform.position.y, TargetPos.z), true);
				}
			}
			if (Skill.ActionLength > 0f)
			{
				// Skills with no ActionLength play no animation. Passing SpecialType == 4 as the
				// last argument carries that special case into the actor.
				Actor.DoSkill(Skill.SkillIndex, Skill.Action2, Skill.KeepTime, Skill.ActionLength, moveType, Skill.SpecialType == 4);
			}
			if (Skill.AudioIndex > 0)
			{
				// Audio index 99 is played only for the main actor. Returning here cannot skip the
				// ReDo update below, because that update applies only to the main actor.
				if (Skill.AudioIndex == 99 && Actor != MainActor)
				{
					return;
				}
				AudioManager.PlaySEByIndex(Actor == MainActor, Skill.AudioIndex, Actor.gameObject);
			}
			// While the hero has a ReDo slot, that slot's icon is replaced by the icon of the last
			// qualifying skill cast.
			if (Actor == MainActor && RedoTypeSkillIndex >= 0 && Skill.DoType != TySkill.DoSkillType.ReDo && Skill.SkillID > 100 && Skill.SkillID < 60000)
			{
				LastDoSkillID = Skill.SkillID;
				GUIGlobal.UIGlobal.SetSkillSprite(RedoTypeSkillIndex, Skill.IocnID);
			}
		}
		
		//根据技能作用给角色加buff
		public static void ActorActiveSkill(ActorController Actor, TySkill Skill)
		{
			// Dead actors gain no buffs. Removal has no such check, so buffs can still be taken
			// off a dead actor.
			if(Actor.Deaded)
			{
				return;
			}
			SkillManager.ActiveBuffSkillEffects(Actor, Skill);
		}
		
		//根据技能作用给角色减buff
		public static void ActorDeactiveSkill(ActorController Actor, TySkill Skill)
		{
			SkillManager.DeactiveBuffSkillEffects(Actor, Skill);
		}
		
		//角色删除所有技能效果
		public static void DeactiveActorAllSkill(ActorController Actor)
		{
			SkillManager.DeactiveAllBuffSkillEffects(Actor);
		}
		
		public static void ActorDoEffect(ushort EffectIndexID, ActorController Source, ActorController Target)
		{
			// The source's SkinID serves as the effect index, and the last argument marks effects
			// owned by the main actor.
			EffectManager.CreateEffectByIndex(EffectIndexID, Source.SkinID, Source.gameObject, Target.gameObject, Source == MainActor, 1);
		}
		
		public static void CreateEffectWithMagic(ushort EffectIndexID, ActorController Source, MagicController Magic)
		{
			EffectManager.CreateEffectByIndex(EffectIndexID, Source.SkinID, Source.gameObject, Magic.gameObject, Source == MainActor, 1);
		}
		
		public static void CreateEffectFollowMagic(ushort EffectIndexID, ushort WeaponID, MagicController Magic)
		{
			// Uses the weapon's effect index, or 0 when the weapon is unknown. The effect is
			// attached to the magic object with no target.
			int EffectIndex = 0;
			TyWeapon item = GameWeapon.FindWeaponItem(WeaponID);
			if(item != null) EffectIndex = item.EffectIndex;
			EffectManager.CreateEffectByIndex(EffectIndexID, EffectIndex, Magic.gameObject, null, false, 1);
		}
		
		/// <summary>
		/// The effect index comes from the weapon if found, otherwise from the source actor's role
		/// skin, otherwise it is 0. A null source or target is passed on as a null object.
		/// </summary>
		public static void CreateEffect(ushort EffectIndexID, ushort WeaponID, TyGameObject Source, TyGameObject Target, int EffectCount = 1)
		{
			int EffectIndex = 0;
			TyWeapon item = GameWeapon.FindWeaponItem(WeaponID);
			if(item != null)
			{
				EffectIndex = item.EffectIndex;
			}
			else if(Source != null && Source.GetComponent<ActorController>() != null)
			{
				EffectIndex = Source.GetComponent<ActorController>().role.SkinID;
			}
			GameObject SourceObject = null;
			if(Source != null) SourceObject = Source.gameObject;
			GameObject TargetObject = null;
			if(Target != null) TargetObject = Target.gameObject;
			EffectManager.CreateEffectByIndex(EffectIndexID, EffectIndex, SourceObject, TargetObject, Source == MainActor, EffectCount);
		}
		
		public static void ActorRemoveEffect(ushort ID, ushort WeaponID, ActorController Actor)
		{
			// Resolves the same weapon-based index as creation so the matching effect is
			// destroyed.
			int EffectIndex = 0;
			TyWeapon item = GameWeapon.FindWeaponItem(WeaponID);
			if(item != null) EffectIndex = item.EffectIndex;
			EffectManager.DestroyEffectByIndex(ID, EffectIndex, Actor);
		}
		
		/// <summary>
		/// Starts a skill's wind-up. For the main actor it also starts the progress bar in mode 0
		/// and cancels the current action. The animation runs ReadyTime + 0.1 seconds and is broken
		/// by movement.
		/// </summary>
		public static void ActorReadySkill(ActorController Actor, TySkill Skill, Vector3 targetPos)
		{
			if(Actor.Deaded)
			{
				return;
			}
			if(Actor == MainActor)
			{
				GUIGlobal.UIGlobal.SetSkillProgressbar(Skill.ReadyTime, 0);
				MainActor.CancelAction(false);
			}
			if(Skill.LookatTarget)
			{
				Actor.transform.LookAt(targetPos);
			}
			if(Skill.SpecialType == 5)
			{
				// SpecialType 5 turns the actor to face the player's view.
				Actor.TurnToPlayerFace();
			}
			Actor.DoSkill(Skill.SkillIndex, Skill.Action1, Skill.ReadyTime, Skill.ReadyTime + 0.1f, TSkillMoveType.MoveBreak, Skill.SpecialType == 4);
			SkillManager.ReadySkillEffect(Skill, Actor, null, Vector3.zero);
			
			// The same rule as in ActorDoSkill applies: ready audio 99 plays only for the main
			// actor.
			if(Skill.ReadyAudioIndex > 0)
			{
				if(Skill.ReadyAudioIndex == 99 && Actor != MainActor)
				{
					return;
				}
				AudioManager.PlaySEByIndex(Actor == MainActor, Skill.ReadyAudioIndex, Actor.gameObject);
			}
		}
		
		public static void ActorCancelReadySkill(ActorController Actor)
		{
			// The transfer flag is cleared for every actor, not just the main one. The progress
			// bar uses mode 2 here, against 0 for ready and 1 for channel.
			GameMain.TransferSkillFlag = false;
			if(Actor == MainActor)
			{
				GUIGlobal.UIGlobal.SetSkillProgressbar(0, 2);
			}
			// Only a skill action is cancelled, so movement or attacks in progress continue.
			if(Actor.Action == ActionType.Action_Skill)
			{
				Actor.CancelAction(false);
			}
			EffectManager.CancelReadyEffect(Actor);
		}
		
		public static void ActorChannelSkill(ActorController Actor, TySkill Skill, ActorController target, Vector3 targetPos)
		{
			// Starts a channelled skill. It is like ActorReadySkill, but it uses Action2 for
			// KeepTime, faces the target on the horizontal plane, and passes the real target to
			// the effects.
			if(Actor.Deaded)
			{
				return;
			}
			if(Actor == MainActor)
			{
				GUIGlobal.UIGlobal.SetSkillProgressbar(Skill.KeepTime, 1);
				MainActor.CancelAction(false);
			}
			if(Skill.LookatTarget)
			{
				if(target != null)
				{
					Actor.transform.LookAt(target.transform.position);
				}
				else
				{
					Actor.transform.LookAt(new Vector3(targetPos.x, Actor.transform.position.y, targetPos.z));
				}
			}
			Actor.DoSkill(Skill.SkillIndex, Skill.Action2, Skill.KeepTime, Skill.ActionLength, TSkillMoveType.MoveBreak, Skill.SpecialType == 4);
			// The target point is moved onto the terrain surface before effects are placed.
			targetPos = Actor.GetTerrainPosition(targetPos);
			SkillManager.ReadySkillEffect(Skill, Actor, target, targetPos);
		}
		
		/// <summary>
		/// Index into ActorManager.targetList for round-robin selection. It persists between calls
		/// and is wrapped only when it reaches the list's length.
		/// </summary>
		private static int autoSelectTargetIndex = -1;
		public static bool IsSkillAutoSelectTarget = false;
		
		public static void AutoSelecteTarget()
		{
			// Cycles through the target list. Starting from -1 with three targets, successive
			// calls select 0, 1, 2, then 0 again.
			if(ActorManager.targetList.Count > 0) {
				autoSelectTargetIndex++;
				if(autoSelectTargetIndex >= ActorManager.targetList.Count)
				{
					autoSelectTargetIndex = 0;
				}
				SelectedActor = ActorManager.targetList[autoSelectTargetIndex].GetComponent<ActorController>();
			}
		}
		
		//检查目标和技能作用类型是否匹配
		public static bool SkillTargetIsLegal(TySkill skill)
		{
			// Checks the selected actor against the skill's TargetType bits in two stages, both of
			// which must allow it. The first stage tests camp: 0x01 for same camp, 0x04 for camp
			// 0, and 0x02 for others. The second tests type: 0x08 for hero, 0x10 for soldier, and
			// 0x20 for building. For example, TargetType 0x0A allows enemy heroes but rejects
			// enemy soldiers. Types outside those three pass the second check, and debug mode
			// skips both once a selection exists.
			if(SelectedActor == null)
			{
				return false;
			}
			//如果开启调试模式 则直接返回技能释放成功
			if(GameDebugger.DebugMode)
			{
				return true;
			}
			if(SelectedActor.Camp == MainActor.Camp)
			{
				if((skill.TargetType & 0x01) == 0)
				{
					return false;
				}
			}
			else if(SelectedActor.Camp == 0)
			{
				if((skill.TargetType & 0x04) == 0)
				{
					return false;
				}
			}
			else
			{
				if((skill.TargetType & 0x02) == 0)
				{
					return false;
				}
			}
			if(SelectedActor.Type == ActorController.ActorType.Hero)
			{
				if((skill.TargetType & 0x08) == 0)
				{
					return false;
				}
			}
			else if(SelectedActor.Type == ActorController.ActorType.soldier)
			{
				if((skill.TargetType & 0x10) == 0)
				{
					return false;
				}
			}
			else if(SelectedActor.Type == ActorController.ActorType.Building)
			{
				if((skill.TargetType & 0x20) == 0)
				{
					return false;
				}
			}
			return true;
		}
		
		//检查技能消耗
		public static bool CheckSkillExpend(ushort SkillID)
		{
			// Passes when both cost slots of the skill are affordable.
			SkillExpendInfo ThisExpendInfo = SkillDescribeList.GetExpend(SkillID);
			return CheckSkillExpend(ThisExpendInfo);
		}
		
		public static bool CheckSkillExpend(SkillExpendInfo ThisExpendInfo)
		{
			if(!CheckSkillSingleExpend(ThisExpendInfo.ExpendType1, ThisExpendInfo.ExpendValue1))
			{
				return false;
			}
			if(!CheckSkillSingleExpend(ThisExpendInfo.ExpendType2, ThisExpendInfo.ExpendValue2))
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Checks one cost slot against ActorData, or against the hero panel's money for gold.
		/// Types not listed, such as an empty slot, always pass.
		/// </summary>
		private static bool CheckSkillSingleExpend(SkillExpendType ThisType, float ThisValue)
		{
			//根据类型进行检查
			switch(ThisType)
			{
			case SkillExpendType.MP:
				if(ActorData.MP < ThisValue)
				{
					return false;
				}
				break;
			case SkillExpendType.MaxMp:
				// The percentage variants require the current ratio times 100 to reach at least
				// ThisValue + 1, not just ThisValue.
				if(ActorData.MP / ActorData.MaxMP * 100 < (ThisValue + 1))
				{
					return false;
				}
				break;
			case SkillExpendType.HP:
				if(ActorData.HP < ThisValue)
				{
					return false;
				}
				break;
			case SkillExpendType.MaxHp:
				if(ActorData.HP / ActorData.MaxHP * 100 < (ThisValue + 1))
				{
					return false;
				}
				break;
			case SkillExpendType.Gold:
				if(GUIGlobal.UIGlobal.heroProperty.Money < ThisValue)
				{
					return false;
				}
				break;
			}
			return true;
		}
		
		//点击角色释放的技能
		public static void PlayerDoSkill(TySkill skill, byte SkillIndex)
		{
			// Entry point for a skill button press. It requires a living hero, the fighting state
			// and affordable costs, then branches on RangeType.
			if(MainActor.Deaded || gameState != GameState.GAME_FIGHTING)
			{
				return;
			}
			//检查技能消耗
			if(!CheckSkillExpend(skill.SkillID))
			{
				return;
			}
			float DoRange = skill.DoRange;
			// A skill without its own range falls back to the hero's attack range. The same value
			// is used for cast distance and auto-target search.
			if(DoRange <= 0f) DoRange = MainActor.AttackRange;
			switch(skill.RangeType)
			{
			case 0: // 无目标无范围
			case 2:
			case 11:
			case 12:
				// These range types cast immediately with no target. The last argument tells the
				// actor whether the skill is channelled, meaning KeepTime is positive.
				MainActor.DoSkill(SkillIndex, skill.KeepTime > 0);
				break;
			case 8: //锁定目标自动释放
				if(SelectedActor != null && SkillTargetIsLegal(skill))
				{
					// Locked-target skills go to a legal selection, with the target's radius added
					// to the range so the hero stops at its edge. Otherwise they are cast on the
					// hero itself.
					MainActor.DoSkill(DoRange + SelectedActor.Radius, SelectedActor, SkillIndex, skill.KeepTime > 0);
				}
				else
				{
					MainActor.DoSkill(DoRange, MainActor, SkillIndex, skill.KeepTime > 0);
				}
				break;
			case 1: //单体目标范围 --点击单位为目标，等待自动移动施法
			case 3:
			case 101: //目标自动施放技能
			case 102: //目标自动施放技能
				if(SelectedActor == null)
				{
					// With nothing selected, the nearest enemy hero within DoRange + 5 is chosen.
					// The flag keeps the setter from also issuing an attack on it. If none is
					// found, the cast is abandoned with a message.
					IsSkillAutoSelectTarget = true;
					ActorManager.UpdateTargetList(MainActor.transform.position, DoRange, MainActor.Camp);
					SelectedActor = ActorManager.GetNearestEnemyHero(MainActor.transform.position, DoRange + 5f);
					IsSkillAutoSelectTarget = false;
					if(SelectedActor == null)
					{
						GUIGlobal.UIGlobal.GameRefreshSingleMessageShow(true, 2.0f, UIService.GetUITxt(2024));
						break;
					}
				}
				if(!SkillTargetIsLegal(skill))
				{
					GUIGlobal.UIGlobal.GameRefreshSingleMessageShow(true, 2.0f, UIService.GetUITxt(2023));
					break;
				}
				MainActor.DoSkill(DoRange + SelectedActor.Radius, SelectedActor, SkillIndex, skill.KeepTime > 0);
				break;
			default: // 目标范围
				// All other range types need aiming; the skill is cast later by
				// PlayerDoReadySkill.
				ReadySkillRange(skill, SkillIndex);
				break;
			}
		}
		
		//显示技能范围
		private static void ReadySkillRange(TySkill skill, byte SkillIndex)
		{
			// Starting a new aim first hides the previous indicator, so only one is visible at a
			// time.
			if(inReadySkill)
			{
				EndSkillRange();
			}
			float DoRange = skill.DoRange;
			if(DoRange <= 0f) DoRange = MainActor.AttackRange;
			switch(skill.RangeType)
			{
			case 4: // 指定范围圆
				// The caster circle is parented to the hero so it follows while aiming. Its scale
				// is the diameter: DoRange 8 gives 16, and Radius 3 gives a target circle of 6.
				effectSkillRange.transform.parent = MainActor.transform;
				effectSkillRange.transform.localPosition = SelectedEffectOffset;
				float EffectScale = skill.DoRange * 2;
				effectSkillRange.transform.localScale = new Vector3(EffectScale, 1f, EffectScale);
				effectSkillRange.transform.rotation = Quaternion.identity;
				effectSkillRange.SetActive(true);
				effectTargetRange.transform.localScale = new Vector3(skill.Radius*2, 1f, skill.Radius*2);
				effectTargetRange.SetActive(true);
				break;
			case 5:
			case 7:
				effectTargetWay.transform.rotation = Quaternion.identity;
				effectTargetWay.transform.position = SelectedEffectOffset + MainActor.transform.position;
				// The path indicator is Radius * 2 wide and DoRange long. It is not parented;
				// UpdateSkillRange places and rotates it each frame.
				effectTargetWay.transform.localScale = new Vector3(skill.Radius * 2, 0f, skill.DoRange);
				effectTargetWay.SetActive(true);
				break;
			case 6:
				effectTargetSector.transform.rotation = Quaternion.identity;
				effectTargetSector.transform.position = SelectedEffectOffset + MainActor.transform.position;
				effectTargetSector.transform.localScale = new Vector3(skill.Radius, 0f, skill.DoRange);
				effectTargetSector.SetActive(true);
				break;
			}
			// The aim state is set even for range types with no indicator. PlayerDoReadySkill then
			// casts nothing for them, but still ends the aim.
			inReadySkill = true;
			mReadySkill = skill;
			ReadySkillIndex = SkillIndex;
			GUIGlobal.UIGlobal.ShowCancelSkillArea();
		}
		
		//释放准备好的技能范围
		public static void PlayerDoReadySkill(Vector3 TargetPosition)
		{
			// Casts the pending aimed skill at the clicked point. EndSkillRange always runs
			// afterwards, whether or not a cast was issued.
			if(inReadySkill)
			{
				switch(mReadySkill.RangeType)
				{
				case 4: // 指定范围圆
					// SpecialType 2 snaps the cast to the nearest actor that is allowed by the
					// same TargetType rules as SkillTargetIsLegal, searched within SpecialValue of
					// the click.
					if(mReadySkill.SpecialType == 2)
					{
						//最近寻址
						List<ActorController> FriendList = ActorManager.GetFriends(MainActor.Camp, TargetPosition, mReadySkill.SpecialValue);
						ActorController FriendController = null;
						ActorController findTarget = null;
						// The starting cap is (2 * SpecialValue) squared, so SpecialValue 5 starts
						// at 100. A candidate must have a PosDistance2XZ below the best so far.
						float nearestDis = mReadySkill.SpecialValue * 2 * mReadySkill.SpecialValue * 2;
						for(int i = 0; i < FriendList.Count; ++i)
						{
							findTarget = FriendList[i];
							//上下判断
							if(findTarget.Camp == MainActor.Camp)
							{
								if((mReadySkill.TargetType & 0x01) == 0)
								{
									continue;
								}
							}
							else if(findTarget.Camp == 0)
							{
								if((mReadySkill.TargetType & 0x04) == 0)
								{
									continue;
								}
							}
							else
							{
								if((mReadySkill.TargetType & 0x02) == 0)
								{
									continue;
								}
							}
							if(findTarget.Type == ActorController.ActorType.Hero)
							{
								if((mReadySkill.TargetType & 0x08) == 0)
								{
									continue;
								}
							}
							else if(findTarget.Type == ActorController.ActorType.soldier)
							{
								if((mReadySkill.TargetType & 0x10) == 0)
								{
									continue;
								}
							}
							else if(findTarget.Type == ActorController.ActorType.Building)
							{
								if((mReadySkill.TargetType & 0x20) == 0)
								{
									continue;
								}
							}
							float dis = MyGeometry.PosDistance2XZ(TargetPosition, findTarget.Position);
							if(dis < nearestDis)
							{
								FriendController = findTarget;
								nearestDis = dis;
							}
						}
						if(FriendController != null)
						{
							Vector3 targetPos = FriendController.Position;
							// If the chosen actor stands on a blocked cell, the click is corrected
							// to a free spot. The cast point becomes the free cell nearest the
							// actor as seen from that spot.
							if(BlockManager.IsBlock(targetPos))
							{
								TargetPosition = BlockManager.CorrectPosition(TargetPosition);
								if(BlockManager.IsBlock(TargetPosition))
								{
									TargetPosition = BlockManager.FindNeareatEmptyPoint(MainActor.Position, TargetPosition);
								}
								targetPos = BlockManager.FindNeareatEmptyPoint(TargetPosition, targetPos);
							}
							MainActor.DoSkill(mReadySkill.DoRange, FriendController, targetPos, ReadySkillIndex, mReadySkill.KeepTime > 0);
						}
					}
					else
					{
						// Skills that move the hero refuse to cast onto a blocked point. Only the
						// exact LeapTo | Block combination first tries to correct the point.
						if(mReadySkill.MoveType != TySkill.SkillMoveType.CantMove)
						{
							if(mReadySkill.MoveType == (TySkill.SkillMoveType.LeapTo | TySkill.SkillMoveType.Block))
							{
								TargetPosition = BlockManager.CorrectPosition(TargetPosition);
							}
							if(BlockManager.IsBlock(TargetPosition))
							{
								break;
							}
						}
						MainActor.DoSkill(mReadySkill, mReadySkill.DoRange, TargetPosition, ReadySkillIndex, mReadySkill.KeepTime > 0);
					}
					break;
				case 5:
				case 6:
				case 7:
					// Path and sector skills pass -1 as the range, so the cast is not limited by
					// distance.
					MainActor.DoSkill(mReadySkill, -1f, TargetPosition, ReadySkillIndex, mReadySkill.KeepTime > 0);
					break;
				}
				EndSkillRange();
			}
		}
		
		//准备放技能时移动
		private static void OnPlayerReadySkillMoving(Vector3 Pos)
		{
		}
		
		//准备放技能的时候位置改变
		public static void UpdateSkillRange(Vector3 point)
		{
			// Moves the active indicator to follow the pointer. On the first frame an indicator is
			// shown, it also captures its material's tint colour, since black marks a colour not
			// yet captured.
			if(effectTargetRange.activeInHierarchy)
			{
				effectTargetRange.transform.position = point + SelectedEffectOffset;
				if(NormalTargetRangeColor.Equals(NormalBaseColor))
				{
					NormalTargetRangeColor = effectTargetRange.renderer.material.GetColor("_TintColor");
				}
				if(NormalSkillRangeColor.Equals(NormalBaseColor))
				{
					NormalSkillRangeColor = effectSkillRange.renderer.material.GetColor("_TintColor");
				}
			}
			else if(effectTargetWay.activeInHierarchy)
			{
				// Only the direction from caster to point matters, because LookAt ignores the
				// vector's length. Y is zeroed so the indicator stays level.
				Vector3 SourcePosition = SelectedEffectOffset + MainActor.transform.position;
				Vector3 targetVector = point - SourcePosition;
				targetVector *= mReadySkill.DoRange;
				targetVector.y = 0;
				effectTargetWay.transform.position = SourcePosition;
				effectTargetWay.transform.LookAt(SourcePosition + targetVector);
				// The indicator is shifted forward by half its length so it spans from the caster
				// outward. For example, DoRange 10 moves its centre 5 units ahead.
				effectTargetWay.transform.localPosition += effectTargetWay.transform.forward * (mReadySkill.DoRange / 2);
				if(NormalTargetWayColor.Equals(NormalBaseColor))
				{
					NormalTargetWayColor = effectTargetWay.renderer.material.GetColor("_TintColor");
				}
			}
			else if(effectTargetSector.activeInHierarchy)
			{
				Vector3 SourcePosition = SelectedEffectOffset + MainActor.transform.position;
				Vector3 targetVector = point - SourcePosition;
				targetVector *= mReadySkill.DoRange;
				targetVector.y = 0;
				effectTargetSector.transform.position = SourcePosition;
				effectTargetSector.transform.LookAt(SourcePosition + targetVector);
				effectTargetSector.transform.localPosition += effectTargetSector.transform.forward * (mReadySkill.DoRange / 2);
				if(NormalTargetSectorColor.Equals(NormalBaseColor))
				{
					NormalTargetSectorColor = effectTargetSector.renderer.material.GetColor("_TintColor");
				}
			}
		}
		
		//修改范围颜色表示是否可释放技能
		private static Color NormalTargetRangeColor = new Color(0f, 0f, 0f);
		/// <summary>
		/// Captured normal tint colours. NormalBaseColor, which is black, is the marker that
		/// UpdateSkillRange compares against to decide whether a colour still needs capturing.
		/// </summary>
		private static Color NormalTargetWayColor = new Color(0f, 0f, 0f);
		private static Color NormalTargetSectorColor = new Color(0f, 0f, 0f);
		private static Color NormalBaseColor = new Color(0f, 0f, 0f);
		private static Color NormalSkillRangeColor = new Color(0f, 0f, 0f);
		/// <summary>
		/// Turns the active indicator red when IsCancel is true, otherwise restores its captured
		/// colour. For the circle type, both the caster ring and the target circle are recoloured.
		/// </summary>
		public static void UpdateSkillRangeColor(bool IsCancel)
		{
			Color SetValue = (new Color(1f, 0f, 0f));
			if(effectTargetRange.activeInHierarchy)
			{
				if(!IsCancel)
				{
					SetValue = NormalTargetRangeColor;
				}
				effectSkillRange.renderer.material.SetColor("_TintColor", SetValue);
				effectTargetRange.renderer.material.SetColor("_TintColor", SetValue);
			}
			else if(effectTargetWay.activeInHierarchy)
			{
				if(!IsCancel)
				{
					SetValue = NormalTargetWayColor;
				}
				effectTargetWay.renderer.material.SetColor("_TintColor", SetValue);
			}
			else if(effectTargetSector.activeInHierarchy)
			{
				if(!IsCancel)
				{
					SetValue = NormalTargetSectorColor;
				}
				effectTargetSector.renderer.material.SetColor("_TintColor", SetValue);
			}
		}
		
		//结束技能范围显示
		public static void EndSkillRange()
		{
			// Each indicator is unparented so it is not carried along with, or destroyed with, the
			// hero. The skill UI is then re-enabled for casting.
			effectSkillRange.transform.parent = null;
			effectSkillRange.SetActive(false);
			effectTargetRange.transform.parent = null;
			effectTargetRange.SetActive(false);
			effectTargetWay.transform.parent = null;
			effectTargetWay.SetActive(false);
			effectTargetSector.transform.parent = null;
			effectTargetSector.SetActive(false);
			
			ShowingSkillRange = false;
			inReadySkill = false;
			GUIGlobal.UIGlobal.fightingSkill.IsDoSkill = true;
		}
		
		private static void OnPlayerDie()
		{
			// On death the camera stops following the hero.
			mainCamera.CancelFollow();
		}
		
		private static void onPlayerRevival()
		{
			// On revival the camera jumps back to the hero and clears any follow or move. It is
			// then locked to the hero unless free view is on.
			mainCamera.LookAtTarget(MainActor.transform.position);
			mainCamera.CancelFollow();
			mainCamera.CancelMoveTo();
			if(PlayerConfig.IsFreeView)
			{
				mainCamera.UnLockView();
			}
			else
			{
				mainCamera.LockView(MainActor.transform);
			}
			if(null != GUIGlobal.UIGlobal.fightingSkill)
			{
				GUIGlobal.UIGlobal.fightingSkill.PassivitySkillOut();
			}
		}
		
		public static void RefreshUIHeroAllInfo()
		{
			// Copies ActorData into the hero panel. Nothing is updated in JudgMode, and the hero
			// name is left empty when the FaceID has no hero entry.
			if(!JudgMode)
			{
				GUIGlobal.UIGlobal.heroProperty.HeroID = MainActor.role.HeroID; 
				GUIGlobal.UIGlobal.heroProperty.MaxHP = ActorData.MaxHP;
				GUIGlobal.UIGlobal.heroProperty.HP = ActorData.HP;
				GUIGlobal.UIGlobal.heroProperty.MaxMP = ActorData.MaxMP;
				GUIGlobal.UIGlobal.heroProperty.MP = ActorData.MP;
				GUIGlobal.UIGlobal.heroProperty.Name = PlayerInfo.NickName;
				TyHero hero = HeroList.FindHero(MainActor.role.FaceID);
				if(hero != null)
				{
					GUIGlobal.UIGlobal.heroProperty.HeroName = hero.Name;
				}
				else
				{
					GUIGlobal.UIGlobal.heroProperty.HeroName = string.Empty;
				}
				GUIGlobal.UIGlobal.heroProperty.Money = ActorData.Gold;
				GUIGlobal.UIGlobal.heroProperty.MaxExp = ActorData.MaxExp;
				GUIGlobal.UIGlobal.heroProperty.Exp = ActorData.Exp;
				GUIGlobal.UIGlobal.heroProperty.Level = ActorData.Level;
				GUIGlobal.UIGlobal.GameUpdateMyFightInfo();
			}
		}
		
		//进入游戏场景入口
		public static void EnterGameScene(int SceneID)
		{
			// Starts loading a map. It queues each player's assets, configures the path grid, fog
			// and scene for the chosen quality, then hands off to FileLoader.
			TyMap map = MapList.FindMap(SceneID);
			if(map == null)
			{
				Debug.LogWarning("Enter map is not exists. ID:" + SceneID);
				return;
			}
			if(capsTest != null)
			{
				capsTest.StartRecord("Map");
			}
			
			GUIGlobal.UIGlobal.MapWidth = map.Width;
			GUIGlobal.UIGlobal.MapHeight = map.Height;
			mainCamera.limitArea = new Rect(map.LimitMinX, map.LimitMinY, map.LimitMaxX, map.LimitMaxY);

			// Empty seats are skipped. A known weapon limits the queue to the model plus the
			// weapon's assets and audio; otherwise all of the role's assets and audio are queued.
			for(int i = 0; i < GUIGlobal.UIGlobal.allPlayerInfo.Length; ++i)
			{
				if(GUIGlobal.UIGlobal.allPlayerInfo[i] == null)
				{
					continue;
				}

				ushort SkinID = HeroList.GetHeroSkins((byte)GUIGlobal.UIGlobal.allPlayerInfo[i].SkinID, GUIGlobal.UIGlobal.allPlayerInfo[i].HeroID);
				TyRole role = RoleList.FindRole(SkinID);
				if(role == null)
				{
					Debug.LogWarning("Hero role is not exists. RoleID:" + SkinID);
				}
				else
				{
					TyWeapon weapon = GameWeapon.FindWeaponItem(role.HeroID, role.SkinID, GUIGlobal.UIGlobal.allPlayerInfo[i].WeaponID);
					if(weapon != null)
					{
						ResourceManager.sharedManager.AddLoadFile(role.ModelAssetPath, ResourceType.RT_Prefab, false);
						ResourceManager.sharedManager.AddLoadFile(weapon.WeaponAssetPath, ResourceType.RT_Prefab, false);
						ResourceManager.sharedManager.AddLoadFile(weapon.EffectAsset1Path, ResourceType.RT_Prefab, false);
						ResourceManager.sharedManager.AddLoadFile(weapon.EffectAsset2Path, ResourceType.RT_Prefab, false);
						ResourceManager.sharedManager.AddFileList(weapon.AudioAssetPathList, ResourceType.RT_Audio, false);
					}
					else
					{
						ResourceManager.sharedManager.AddFileList(role.AllAssetPath, ResourceType.RT_Prefab, false);
						ResourceManager.sharedManager.AddFileList(role.AllAudio, ResourceType.RT_Audio, false);
					}
					// Only the local player's skill atlas is loaded. Seats start at 1, so
					// RoomSeatID 3 matches allPlayerInfo[2].
					if(i == RoomSeatID - 1)
					{
						ResourceManager.sharedManager.AddLoadFile(role.SkillAtlasAsset, ResourceType.RT_Prefab, false);
					}
				}
			}
			BlockManager.CellWidth = map.CellWidth;
			BlockManager.CellHeight = map.CellHeight;
			BlockManager.WorldWidth = map.Width;
			BlockManager.WorldHeight = map.Height;
			// Cell and world sizes must scale equally on both axes. For example, CellWidth 256
			// over Width 512 gives WorldScale 0.5, which needs the height ratio to be 0.5 too.
			// Otherwise an error is logged and the scale falls back to 1.
			if((float)map.CellWidth / (float)map.Width == (float)map.CellHeight / (float)map.Height)
			{
				BlockManager.WorldScale = (float)map.CellWidth / (float)map.Width;
			}
			else
			{
				Debug.LogError("Map Scale Isn't Same!");
				BlockManager.WorldScale = 1f;
			}
			FogOfWarManager.TerrainHeight = map.TerrainHeight;
			mainCamera.SetViewPosY(map.TerrainHeight);
			// Scene quality picks both the scene resources and the fog quality. Any value other
			// than High or Low queues no scene.
			if(PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.High)
			{
				SceneManager.sharedManager.PrepareLoadObjectInfo(map.Res);
				SceneManager.sharedManager.PrepareLoadScene(map.Scene);
				FogOfWarManager.FogQualityLevel = FogOfWarManager.TFogQualityLevel.High;
			}
			else if(PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.Low)
			{
				SceneManager.sharedManager.PrepareLoadObjectInfo(map.LowRes);
				SceneManager.sharedManager.PrepareLoadScene(map.LowScene);
				FogOfWarManager.FogQualityLevel = FogOfWarManager.TFogQualityLevel.Low;
			}
			
			SceneManager.sharedManager.SetMapSize(map.Width, map.Height);
			BlockManager.PrepareLoadFromRaw(map.MapCell);
			
			VisibleDataManager.PrepareLoadBitFromRaw(map.VisibleDataName);
			
			NowMap = map;
			
			// NowMap is set before loading starts, so StartGame can read its type later.
			FileLoader.StartLoad(OnDataLoadFinish);
		}
		
		private static void OnDataLoadFinish()
		{
			// Visibility data is bound to the path grid just loaded. On failure fog is disabled
			// for this session rather than aborting.
			if(!VisibleDataManager.AssignData(BlockManager.DataArray, BlockManager.WorldScale, BlockManager.CellWidth, BlockManager.CellHeight))
			{
				Debug.LogWarning("Visible Data Error!");
				UseFogOfWar = false;
			}
			
			ResourceManager.sharedManager.StartLoadRescource(OnResourceLoadFinish);
			// The total is read after resource loading has been started, from the current queue
			// sizes.
			LoadCountSum = ResourceManager.sharedManager.LoadListCount + SceneManager.sharedManager.LoadListCount;
			gameState = GameState.GAME_LOADING;
		}
		
		private static void OnResourceLoadFinish()
		{
			Debug.Log("Res load finish.");
			GUIGlobal.UIGlobal.GameRefreshLoadResourceInfo("Res Load Finish, BuildingScene...");
			SceneManager.sharedManager.BuildScene(OnSceneLoadFinish);
		}
		
		public static void OnSceneLoadFinish()
		{
			if(capsTest != null)
			{
				capsTest.EndRecord();
			}
			AudioManager.AudioPrefab = ResourceManager.sharedManager.GetPrefab("AudioSource");
			GameDataLoadFinish = true;
			// Loads the Empty level additively to clear data left in buffers before
			// initialization.
			Application.LoadLevelAdditive("Empty"); //为了去掉left Gun遗留在缓冲区的东西
			Initialize();
		}
		
		public static void OnGetActorData()
		{
			// Marks that the hero's data has arrived; Initialize proceeds only if the scene has
			// also finished.
			GetActorData = true;
			Initialize();
		}
		
		/// <summary>
		/// Whichever of OnSceneLoadFinish and OnGetActorData fires second does the work; the first
		/// call returns early outside JudgMode.
		/// </summary>
		public static void Initialize()
		{
			if(!JudgMode)
			{
				if(GameDataLoadFinish == false || GetActorData == false)
				{
					return;
				}
			}
			
			NGUIDebug.Clear();
			Debug.Log("Initialize Game");
			// Both flags are cleared at once, so a later duplicate callback cannot initialize
			// twice.
			GameDataLoadFinish = false;
			GetActorData = false;
			if(GameRecorder.Recording)
			{
				GameRecorder.PauseRecord();
			}
			else if(GameRecorder.Playing)
			{
				GameRecorder.ContinuePlay();
			}
			// JudgMode always runs without scene fog. Otherwise fog is set up only when the
			// visibility data was usable, following the player's setting.
			if(JudgMode)
			{
				FogOfWarManager.InitializeFogOfWar(false);
			}
			else if(UseFogOfWar)
			{
				FogOfWarManager.InitializeFogOfWar(PlayerConfig.OpenSceneFog);
			}
			InitGameMain(); 
			bool Finish = false;
			if(JudgMode)
			{
				Finish = InitJudgPlayer();
			}
			else
			{
				Finish = InitMainPlayer();
			}
			if(Finish)
			{
				UIService.LoadStateInfo(RoomSeatID, 100);
				// The server is notified only after a successful login.
				if(myNetwork.LoginPassed)
				{
					//告诉服务器角色加载结束
					myNetwork.SendBytePacket(1051, 100);
					myNetwork.SendBasePacket(1021); //获取其他玩家资料
				}
				// The camera is reset from config, pointed at the hero and locked to it unless
				// free view is on. FogOfWarManager then reveals for the hero's camp.
				mainCamera.transform.localRotation = Quaternion.Euler(MyConfig.Info.CameraRot);
				if(mainCamera.GetComponent<Camera>() != null)
				{
					mainCamera.GetComponent<Camera>().fieldOfView = MyConfig.Info.FOV;
				}
				mainCamera.ResetMoveSpeed();
				mainCamera.CancelFollow();
				mainCamera.UnLockView();
				mainCamera.LookAtTarget(MainActor.transform.position);
				FogOfWarManager.NowCamp = MainActor.Camp;
				if(!PlayerConfig.IsFreeView)
				{
					mainCamera.LockView(MainActor.transform);
				}
				GUIGlobal.UIGlobal.GameLoadEnd();
				gameState = GameState.GAME_FIGHTING;
				GUIGlobal.UIGlobal.fightingSkill.LoadSkillPrefab(ActorData.HeroID);
				GUIGlobal.UIGlobal.GameRefurbishSkillInfo();
				//镜头偏移
				if(MainActor.Camp == 1)
				{
					// The camera offset depends on camp: camp 1 shifts +5 on Z and camp 2 shifts
					// -5. Any other camp keeps its offset and logs a warning.
					mainCamera.ChangeOffset(new Vector3(0f, 0f, 5f));
				}
				else if(MainActor.Camp == 2)
				{
					mainCamera.ChangeOffset(new Vector3(0f, 0f, -5f));
				}
				else
				{
					Debug.LogWarning("Unkonw MainActor Camp: " + MainActor.Camp);
				}
			}
			// These settings apply even if creating the player failed. The map used for BGM comes
			// from the UI's MapID, not from NowMap.
			AudioManager.PlayBGM(MapList.FindMap(GUIGlobal.UIGlobal.MapID).BGMID);
			mainCamera.ChaneBackGroundColorToBlack();
			FogOfWarManager.ChangeFogAlpha(PlayerConfig.SceneFogLight);
			AudioManager.MaxDistance = MyConfig.Info.MaxAudioListenerDis;
			mainCamera.ChangePressMoveSpeed(PlayerConfig.CameraMoveSpeed);
			mainCamera.ChangeMoveThreshold(PlayerConfig.CameraSensitivity);
			TowerAttackHintManager.PrepareFindAllTower();
			TowerAttackHintManager.SetIsShowAttackRange(PlayerConfig.IsShowTowerCircle);
			//发送游戏准备好的消息
			if(JudgMode)
			{
				// In JudgMode the game is entered from here, the clock is clamped to at least 0,
				// hero stats in the panel are zeroed, and the view is started.
				UIService.EnterGame();
				if(GUIGlobal.UIGlobal.GameTime < 0)
				{
					GUIGlobal.UIGlobal.GameTime = 0;
				}
				GUIGlobal.UIGlobal.GameRefreshGameTime();
				GUIGlobal.UIGlobal.heroProperty.MaxHP = 0;
				GUIGlobal.UIGlobal.heroProperty.HP = 0;
				GUIGlobal.UIGlobal.heroProperty.MaxMP= 0;
				GUIGlobal.UIGlobal.heroProperty.MP = 0;
				myView.ModeSet(ClientViewClasses.ViewControlMode.Begin);
			}
		}
		
		public static void StartGame()
		{
			// Hero voices are skipped while the guide is active. Scene sound effects follow the
			// current map's type.
			Debug.Log("Start Game");
			if(!GUIGlobal.UIGlobal.IsGuider())
			{
				HeroVoiceManager.Initialize();
			}
			SceneSEManager.Initialize(NowMap.Type);
		}
		
		public static void ClearGameObject()
		{
			// The selection is cleared before MainActor is nulled, because the setter ignores
			// assignments once the main actor is gone and the rings would stay attached.
			SelectedActor = null;
			MainActorMagicEffect = 0;
			MainActor = null;
			actorShadow = null;
			ActorShader = null;
			TowerAttackHintManager.Clear();
			mainCamera.CancelFollow();
			mainCamera.UnLockView();
			AudioManager.StopAllAudio();
			AudioManager.Clear();
			SkillManager.Clear();
			EffectManager.Clear();
			ActorManager.Clear();
			SceneManager.sharedManager.Clear();
			FogOfWarManager.Clear();
			VisibleDataManager.Clear();
			HeroVoiceManager.End();
			SceneSEManager.Clear();
			// The indicators are destroyed here, but the pooled selection rings are not.
			// InitGameMain creates fresh indicators next session.
			DestroyAndNull(ref effectTargetRange);
			DestroyAndNull(ref effectTargetWay);
			DestroyAndNull(ref effectTargetSector);
			DestroyAndNull(ref effectSkillRange);
		}
		
		public static void DestroyAndNull(ref GameObject ObjectToDestroy)
		{
			// Passing by ref nulls the caller's field as well as destroying the object.
			if(ObjectToDestroy != null)
			{
				UnityEngine.Object.Destroy(ObjectToDestroy);
				ObjectToDestroy = null;
			}
		}
		
		//离开战斗
		public static void LeaveFight()
		{
			// Listeners on OnGameEnd run before any teardown, so they can still read session
			// state. The UI scene then loads and continues to login or the hall.
			if(OnGameEnd != null)
			{
				OnGameEnd();
			}
			mainCamera.ChaneBackGroundColorToBlue();
			GUIGlobal.UIGlobal.ClearUIOldData();
			gameState = GameState.GAME_HALL;
			ClearGameObject();
			//清空GUI后加载页面
			GUIGlobal.UIGlobal.GameShowRoundLoad();
			GUIConsole.PrepareLoadGUIScene ("UIFmScene");
			if(UIService.isLogout)
			{
				GUIConsole.BeginLoadScene (true, UIService.GoBackLogin);
			}
			else
			{
				GUIConsole.BeginLoadScene (true, UIService.LoadHallPanel);
			}
			if(JudgMode)
			{
				// Leaving JudgMode also notifies the server when a network exists, resets its
				// message state and breaks the client view.
				JudgMode = false;
				if(myNetwork != null)
				{
					myNetwork.SendBasePacket(40009);
					myNetwork.ResetMessage();
					myNetwork.viewStarted = false;
				}
				if(myView != null)
				{
					myView.ViewBreak();
				}
			}
		}
		
		public static void RecoverActors()
		{
			// Returns all actors to ActorManager and clears hero state, effects and minimap
			// entries. It re-registers the target effect and selection rings, leaving the
			// indicators intact. The selection is again cleared before MainActor.
			ActorManager.RecoverAllActors();
			SelectedActor = null;
			MainActor = null;
			actorShadow = null;
			TowerAttackHintManager.Clear();
			mainCamera.CancelFollow();
			EffectManager.Clear();
			SkillManager.Clear();
			GUIGlobal.UIGlobal.mapUI.DestoryAllMapList();
			effectMoveTarget = ResourceManager.sharedManager.GetPrefab("target");
			EffectAutoManager.NcEffectAutoManager.GetInstance().PreloadEffect(effectMoveTarget, "target", true);
			effectMoveTarget = ResourceManager.sharedManager.GetPrefab("target");
			effectSelected_Ally = InstantiateEffectAuto("Selected_Ally");
			effectSelected_Enemy = InstantiateEffectAuto("Selected_Enemy");
		}
		
		public static void StartGameAgain()
		{
			Debug.Log("StartGameAgain");
			// Works only after RecoverActors, since InitMainPlayer refuses while a main actor
			// exists. The camera lock then assumes the rebuild succeeded.
			InitMainPlayer();
			IsPause = false;
			GUIGlobal.UIGlobal.GameSetSuspendNotice(false, string.Empty);
			if(!PlayerConfig.IsFreeView && mainCamera != null)
			{
				mainCamera.LockView(MainActor.transform);
			}
			effectMoveTarget = ResourceManager.sharedManager.GetPrefab("target");
			GUIGlobal.UIGlobal.GameRefurbishSkillInfo();
			TowerAttackHintManager.PrepareFindAllTower();
			TowerAttackHintManager.SetIsShowAttackRange(PlayerConfig.IsShowTowerCircle);
		}
		
		public static void DoObjCacheAction(ObjActionCache cache)
		{
			// The cached chase or catch is replayed only when both actors still exist and the
			// actor accepts cached actions.
			ActorController obj = FindActor(cache.objID);
			ActorController target = FindActor(cache.targetID);
			if(obj != null && target != null)
			{
				if(!obj.HasActionCatch)
				{
					return;
				}
				switch(cache.actionType)
				{
				case ObjActionCache.TActionType.Catch:
					obj.CatchTarget(target);
					break;
				case ObjActionCache.TActionType.Chase:
					obj.ChaseTarget(target);
					break;
				}
			}
		}
		
		public static bool BeCliped(Vector3 Position)
		{
			// Passes the position to the main camera's BeCliped test and returns its result.
			return mainCamera.BeCliped(Position);
		}
		
		public static void SetIsShowTowerAttackRange(bool Value)
		{
			TowerAttackHintManager.SetIsShowAttackRange(Value);
		}
	}
}
