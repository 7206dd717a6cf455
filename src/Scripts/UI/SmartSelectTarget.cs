/*
 * Picks enemy targets for the main actor in response to UI presses and writes the choice to
 * GameGloble.SelectedActor. Most entry points first call RefreshTargetList to split nearby
 * selectable enemies into a hero list and a soldier list. They then scan one of those lists for
 * the nearest or lowest-HP actor not yet picked. OnSmartSelectNearestTarget instead scans
 * ActorManager.targetList after calling ActorManager.UpdateTargetList. Presses less than two
 * seconds apart cycle through candidates by recording earlier picks in an exclusion list, and a
 * longer gap clears that record. All entry points share LastSmartSelectTime, so a press on one
 * continues or resets the timing of the others.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine;
using Game;

namespace GameUI
{
	/// <summary>
	/// 智能選擇目標.
	/// </summary>
	public static class SmartSelectTarget
	{

		/// <summary>
		/// Read on each use, so a change to UIEvent.SearchRange takes effect on the next press.
		/// </summary>
		private static float SearchRange { 
			get { return UIEvent.SearchRange; }
		}
	
		/// <summary>
		/// Order matters: the smart cycle advances by adding 1 to the value, so Hero (0) is tried
		/// before Soldier (1), and Unused (2) marks that the cycle has run past its end.
		/// </summary>
		private enum SelectType
		{
			Hero,
			Soldier,
			Unused
		}

		/// <summary>
		/// Seconds allowed between presses before a cycle restarts; a gap of exactly 2 seconds
		/// still continues it, since every check uses a strict greater-than.
		/// </summary>
		private const float mIntervalTime = 2f; 
		/// <summary>
		/// Time.time of the last press of any entry point; it is written after the gap check, so
		/// each press is measured against the previous one.
		/// </summary>
		private static float LastSmartSelectTime = 0f;

		/// <summary>
		/// 附近的英雄列表.
		/// </summary>
		private static List<ActorController> mHeroList = new List<ActorController>();
	
		/// <summary>
		/// 附近的小兵列表.
		/// </summary>
		private static List<ActorController> mSoldier = new List<ActorController>();

		/// <summary>
		/// Heroes already picked in the current smart cycle, used only by OnSmartSelectTarget.
		/// Entries can repeat, because the current selection is added on each press without a
		/// Contains check, and the count decides between weakest and nearest.
		/// </summary>
		private static List<ActorController> SelectedHeroList = new List<ActorController>();

		
		/// <summary>
		/// Exclusion record shared by the other five selectors, so a target picked by one is also
		/// skipped by another within the same two-second window.
		/// </summary>
		private static List<ActorController> SelectedTargetList = new List<ActorController>();
		
		/// <summary>
		/// 設定優先順序. Hero -> Soldier -> Unused.
		/// </summary>
		private static int SelectType_Start = (int)SelectType.Hero;
		/// <summary>
		/// Upper bound of the smart cycle: the loop in OnSmartSelectTarget runs End + 1 = 2 passes,
		/// enough to try heroes and then soldiers once per press.
		/// </summary>
		private static int SelectType_End = (int)SelectType.Soldier;
		/// <summary>
		/// 從英雄開始選擇
		/// </summary>
		private static SelectType NowSelectType = SelectType.Hero;
	
	
		/// <summary>
		/// 每2秒則循環選一個英雄。
		/// 交替出現的有附近的血量最低的與較近的英雄，並循環。
		/// </summary>
		public static void OnSmartSelectTarget ()
		{
			//當按下的時間 距離上次按下的時間過長，則強制從Hero開始選
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				NowSelectType = (SelectType)SelectType_Start;
				SelectedHeroList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			RefreshTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Type == ActorController.ActorType.Hero && GameGloble.MainActor.Camp != GameGloble.SelectedActor.Camp) {
				// The current enemy hero counts as picked, so this press moves away from it.
				SelectedHeroList.Add (GameGloble.SelectedActor);
			}
			
			ActorController selectedTarget = null;
			
			ActorController hero_nearest = null;
			ActorController hero_mostweak = null;
			float hero_nearest_distance = 0f;
			float hero_mostweak_distance = 0f;
			
			ActorController soldier_mostweak = null;
			
			int nowHP = 0;
			// HP ceiling for the weakest search: an actor with 10000 HP or more is never taken as
			// weakest. It is not reset between the hero and soldier passes.
			int mostFriendlyForceHP = 10000;
			
			//循環檢查，0:英雄  1:小兵  2:Unused
			for (int i=0; i < SelectType_End + 1; i++) {
				//超過，則強制從Hero開始選
				if (NowSelectType > (SelectType)SelectType_End) {
					NowSelectType = (SelectType)SelectType_Start;
				}
				
				switch (NowSelectType) {
				case SelectType.Hero:
					for (int n = 0; n < mHeroList.Count; n++) {
						if (!SelectedHeroList.Contains (mHeroList [n])) {
							nowHP = mHeroList [n].HP;
							// Despite its name, this holds the distance of the current hero and
							// feeds the nearest search below.
							hero_mostweak_distance = MyGeometry.PosDistance2XZ (GameGloble.MainActor.Position, mHeroList [n].Position);
								
							//最弱的
							if (nowHP < mostFriendlyForceHP) {
								hero_mostweak = mHeroList [n];
								mostFriendlyForceHP = nowHP; //change to nowHP
							}
								
							//最近的
							if (hero_nearest == null || hero_mostweak_distance < hero_nearest_distance) {
								hero_nearest = mHeroList [n];
								hero_nearest_distance = hero_mostweak_distance;
							}
						} 
					}
							
					//循環選定 Nearest and Weakest
					if (SelectedHeroList.Count <= 1 && hero_mostweak != null) {
						selectedTarget = hero_mostweak;
					} else {
						selectedTarget = hero_nearest;
					}

					// No unpicked hero remains: move to soldiers within this same press, and clear
					// the record so the next hero cycle starts over.
					if (selectedTarget == null) {
						NowSelectType += 1;
						SelectedHeroList.Clear ();
					} else {
						SelectedHeroList.Add (selectedTarget);
					}
					break;
				case SelectType.Soldier: 
					
					for (int n = 0; n < mSoldier.Count; n++) {
						nowHP = mSoldier [n].HP;
						hero_mostweak_distance = MyGeometry.PosDistance2XZ (GameGloble.MainActor.Position, mSoldier [n].Position);
						
						//最弱的
						if (nowHP < mostFriendlyForceHP) {
							soldier_mostweak = mSoldier [n];
							mostFriendlyForceHP = nowHP; //change to nowHP
						}
						
						//最近的
						if (mSoldier [n] != GameGloble.SelectedActor) {
							if (hero_nearest == null || hero_mostweak_distance < hero_nearest_distance) {
								hero_nearest = mSoldier [n];
								hero_nearest_distance = hero_mostweak_distance;
							}
						} 
					}
						
					// The weakest soldier may be the current selection, since only the nearest
					// search skips it; in that case the nearest other soldier is used.
					if (soldier_mostweak != null && soldier_mostweak != GameGloble.SelectedActor) {
						selectedTarget = soldier_mostweak;
					} else {
						selectedTarget = hero_nearest;
					}						
						
								
					// Always advances past Soldier, so the next press within the interval wraps
					// back to Hero through the range check at the top of the loop.
					NowSelectType += 1;
					break;
				default: //超過，則強制從Hero開始選
					NowSelectType = (SelectType)SelectType_Start;
					break;
				}
				
				if (selectedTarget != null) {
					break;
				}
			}
	
			if (selectedTarget != null) {
				// The flag is true only while SelectedActor is being assigned, and is false again
				// right after.
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}


		/// <summary>
		/// 自動選擇最近敵對目標.
		/// </summary>
		public static void OnSmartSelectNearestTarget ()
		{
			// Does nothing without a living main actor or outside the fighting state.
			if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameGloble.gameState != GameState.GAME_FIGHTING) {
				return;
			}

			//當按下的時間 距離上次按下的時間過長，則清掉上次頁面的滑動紀錄
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				SelectedTargetList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			ActorManager.UpdateTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp) {
				SelectedTargetList.Add (GameGloble.SelectedActor);
			}
			
			ActorController selectedTarget = null;
			float nowDistance = 0f;
			// Starts at the squared search range, matching how RefreshTargetList squares its
			// radius; only a target strictly closer than this bound can win.
			float mostFriendlyForceDistance = (SearchRange * SearchRange);
			GameObject target;
			ActorController actor;
			bool isBreak = true;
			//循環檢查當前目標
			while (isBreak) {
				for (int n = 0; n < ActorManager.targetList.Count; n++) {
					target = ActorManager.targetList [n];
					if (target == null)
						continue;	
					actor = target.GetComponent<ActorController> ();

					//檢查目 是否有包含在紀錄中，並且略過本身
					if (!SelectedTargetList.Contains (actor)) {
						nowDistance = MyGeometry.PosDistance2XZ (GameGloble.MainActor.Position, actor.transform.position);
						//選最近的
						if (mostFriendlyForceDistance > nowDistance) {
							mostFriendlyForceDistance = nowDistance;
							selectedTarget = actor;
						}
					} 
				}

				//如果都不包含在既有的列表內
				if (selectedTarget == null) {
					if (ActorManager.targetList.Count < 1) {
						isBreak = false;
					}
					SelectedTargetList.Clear ();
						
				} else { //有被排除
					SelectedTargetList.Add (selectedTarget);
					isBreak = false;
				}
			
			}

			if (selectedTarget != null) {
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}
	
		/// <summary>
		/// 選最近的敵方英雄.
		/// </summary>
		public static void OnSelectNearestEnemyHero ()
		{
			if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameGloble.gameState != GameState.GAME_FIGHTING) {
				return;
			}

			//當按下的時間 距離上次按下的時間過長，則清掉上次頁面的滑動紀錄
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				SelectedTargetList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			RefreshTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Type == ActorController.ActorType.Hero && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp) {
				SelectedTargetList.Add (GameGloble.SelectedActor);
			}
			
			float nowDistance = 0f;
			float mostFriendlyForceDistance = (SearchRange * SearchRange);
			ActorController selectedTarget = null;
			bool isBreak = true;
			//循環檢查當前目標
			while (isBreak) {
				for (int n = 0; n < mHeroList.Count; n++) {
					//檢查目 是否有包含在紀錄中，並且略過本身
					if (!SelectedTargetList.Contains (mHeroList [n])) {
						// Ties keep the earlier list entry, because the comparison is strict.
						nowDistance = MyGeometry.PosDistance2XZ (GameGloble.MainActor.Position, mHeroList [n].Position);
						//選最近的
						if (mostFriendlyForceDistance > nowDistance) {
							mostFriendlyForceDistance = nowDistance;
							selectedTarget = mHeroList [n];
						}
					} 
				}
			
				//如果都不包含在既有的列表內
				if (selectedTarget == null) {
					if (mHeroList.Count < 1) {
						isBreak = false;
					}
					SelectedTargetList.Clear ();
						
				} else { //有被排除
					SelectedTargetList.Add (selectedTarget);
					// break leaves the while loop directly; isBreak only stops the loop when the
					// hero list is empty.
					break;
				}
			
			}

			if (selectedTarget != null) {
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}
	
		/// <summary>
		/// 選擇最弱的敵方英雄.
		/// </summary>
		public static void OnSelectWeakestEnemyHero ()
		{
			if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameGloble.gameState != GameState.GAME_FIGHTING) {
				return;
			}

			//當按下的時間 距離上次按下的時間過長，則清掉上次頁面的滑動紀錄
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				SelectedTargetList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			RefreshTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Type == ActorController.ActorType.Hero && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp) {
				SelectedTargetList.Add (GameGloble.SelectedActor);
			}
			
			int nowHP = 0;
			int mostFriendlyForceHP = 10000;
			ActorController selectedTarget = null;
			bool isBreak = true;
			//循環檢查當前目標
			while (isBreak) {
				for (int n = 0; n < mHeroList.Count; n++) {
					//檢查目 是否有包含在紀錄中，並且略過本身
					if (!SelectedTargetList.Contains (mHeroList [n])) {
						nowHP = mHeroList [n].HP;
						//選最弱的
						if (selectedTarget == null || mostFriendlyForceHP > nowHP) {
							mostFriendlyForceHP = nowHP;
							selectedTarget = mHeroList [n];
						}
					} 
				}
			
				//如果都不包含在既有的列表內
				if (selectedTarget == null) {
					if (mHeroList.Count < 1) {
						isBreak = false;
					}
					SelectedTargetList.Clear ();
						
				} else { //有被排除
					SelectedTargetList.Add (selectedTarget);
					break;
				}
			
			}

			if (selectedTarget != null) {
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}
	
		/// <summary>
		/// 選擇最弱的小兵.
		/// </summary>
		public static void OnSelectWeakestEnemySoldier ()
		{
			if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameGloble.gameState != GameState.GAME_FIGHTING) {
				return;
			}

			//當按下的時間 距離上次按下的時間過長，則清掉上次頁面的滑動紀錄
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				SelectedTargetList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			RefreshTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp) {
				// Any enemy selection is recorded here, whether hero or soldier.
				SelectedTargetList.Add (GameGloble.SelectedActor);
			}
			
			int nowZombieHP = 0;
			int mostFriendlyForceHP = 10000;
			ActorController selectedTarget = null;
			bool isBreak = true;
			//循環檢查當前目標
			while (isBreak) {
				for (int n = 0; n < mSoldier.Count; n++) {
					//檢查目 是否有包含在紀錄中，並且略過本身
					if (!SelectedTargetList.Contains (mSoldier [n])) {
						nowZombieHP = mSoldier [n].HP;
						//選最弱的
						if (selectedTarget == null || mostFriendlyForceHP > nowZombieHP) {
							mostFriendlyForceHP = nowZombieHP;
							selectedTarget = mSoldier [n];
						}
					} 
				}
			
				//如果都不包含在既有的列表內
				if (selectedTarget == null) {
					if (mSoldier.Count < 1) {
						isBreak = false;
					}
					SelectedTargetList.Clear ();
						
				} else { //有被排除
					SelectedTargetList.Add (selectedTarget);
					break;
				}
			
			}
			
			if (selectedTarget != null) {
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}
	
		/// <summary>
		/// 選最近敵方小兵決定.
		/// </summary>
		public static void OnSelectNearestEnemySoldier ()
		{
			if (GameGloble.MainActor == null || GameGloble.MainActor.Deaded || GameGloble.gameState != GameState.GAME_FIGHTING) {
				return;
			}

			//當按下的時間 距離上次按下的時間過長，則清掉上次頁面的滑動紀錄
			if (Time.time - LastSmartSelectTime > mIntervalTime) {
				SelectedTargetList.Clear ();
			}
			LastSmartSelectTime = Time.time;
	
	
			//refresh FriendlyForce
			RefreshTargetList (GameGloble.MainActor.Position, SearchRange, GameGloble.MainActor.Camp);			
		
			//加入既有選定的列表內
			if (GameGloble.SelectedActor != null && GameGloble.SelectedActor.Type == ActorController.ActorType.Soldier && GameGloble.SelectedActor.Camp != GameGloble.MainActor.Camp) {
				// Only a selected enemy soldier is recorded here.
				SelectedTargetList.Add (GameGloble.SelectedActor);
			}
			
			float nowDistance = 0f;
			float mostFriendlyForceDistance = (SearchRange * SearchRange);
			ActorController selectedTarget = null;
			bool isBreak = true;
			//循環檢查當前目標
			while (isBreak) {
				for (int n = 0; n < mSoldier.Count; n++) {
					//檢查目 是否有包含在紀錄中，並且略過本身
					if (!SelectedTargetList.Contains (mSoldier [n])) {
						nowDistance = MyGeometry.PosDistance2XZ (GameGloble.MainActor.Position, mSoldier [n].Position);
						//選最近的
						if (mostFriendlyForceDistance > nowDistance) {
							mostFriendlyForceDistance = nowDistance;
							selectedTarget = mSoldier [n];
						}
					} 
				}
			
				//如果都不包含在既有的列表內
				if (selectedTarget == null) {
					if (mSoldier.Count < 1) {
						isBreak = false;
					}
					SelectedTargetList.Clear ();
						
				} else { //有被排除
					SelectedTargetList.Add (selectedTarget);
					break;
				}
			
			}

			if (selectedTarget != null) {
				GameGloble.IsSkillAutoSelectTarget = true;
				GameGloble.SelectedActor = selectedTarget;
				GameGloble.IsSkillAutoSelectTarget = false;
			}
		}
	
	
		/// <summary>
		/// Refreshtargets the list.
		/// 尋找附近的所有資源.
		/// </summary>
		/// <param name="CenterPos">Center position.</param>
		/// <param name="Radius">Radius.</param>
		/// <param name="Camp">Camp.</param>
		private static void RefreshTargetList (Vector3 CenterPos, float Radius, byte Camp)
		{
			ActorController actor = null;
			// Both lists are rebuilt from scratch on each call, so they reflect positions at the
			// moment of the press.
			mHeroList.Clear ();
			mSoldier.Clear ();
		
			// Squared once so it can be compared with PosDistance2XZ inside the loop; the nearest
			// searches above use the same scale.
			Radius *= Radius;
			GameObject targetGameObj = null;
	
			//遍歷所有的Target
			for (int i = 0; i < ActorManager.actorList.Count; i++) {
				targetGameObj = ActorManager.actorList[i];
			
				if (targetGameObj == null)
					continue;
			
				actor = targetGameObj.GetComponent<ActorController> ();
			
				//如果可以被選取的阵营必须与MainActor阵营不一致
				if (actor != null && !actor.Deaded && actor.Camp != Camp && actor.Selectable) {
					if (MyGeometry.PosDistance2XZ (CenterPos, actor.transform.position) <= Radius) {
						//Note Type的作用是判断玩家是选择英雄还是小兵
						if (actor.Type == ActorController.ActorType.Hero) {
							mHeroList.Add (actor);
						} else {
							mSoldier.Add (actor);
						}
					}
				} 
			}
		}

	}

}
