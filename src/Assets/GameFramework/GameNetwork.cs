/*
 * Applies server packets about game objects to the local scene. Each handler decodes netMessage
 * into a packet struct with MyCommon.BytesToStruct and looks the object up by ID through
 * GameGloble.FindActor, with several falling back to GameGloble.FindMagic. It then drives that
 * actor, magic object or the UI. The handlers take no arguments, so netMessage must already hold
 * the packet being handled when one runs. The static tmpPos is a scratch vector that the handlers
 * overwrite in turn, and packet coordinates X and Y become world x and z. Several handlers also
 * log a trace line when the packet's object ID equals testObject.
 */
namespace Game{
	using System;
	using GameEngine;
	using UnityEngine;
	using BeldeTo;
	using GUIGlobal;
	using GameUI;
	using System.Security.Cryptography;
	using MyNetwork;
	using MessagePacket;
	public partial class GameNetwork{
		
		/// <summary>
		/// Holds the raw bytes of the packet being dispatched; every handler deserialises from its
		/// mBuffer or reads it by byte offset, so it must hold the current packet before a handler
		/// is called.
		/// </summary>
		PacketBuffer netMessage;
		/// <summary>
		/// Compared in HandleObjectSpeed: for the main actor, word2 XOR this key must equal the
		/// decoded speed value before the speed is applied.
		/// </summary>
		public ushort DynamicKey;
		/// <summary>
		/// Scratch vector shared by all handlers and instances; its contents are only meaningful
		/// right after a handler writes it, since any later handler overwrites it.
		/// </summary>
		static Vector3 tmpPos = new Vector3();
		
		/// <summary>
		/// Raised with the attacker's object ID when an attack packet names the main actor as its
		/// target.
		/// </summary>
		public IntEvent OnMainActorBeenAttacked;
		public static IntEvent OnObjectDead;
		public static IntEvent OnActorDead;
		
		/// <summary>
		/// Object ID whose packets are traced to the log; with the default 0, packets whose objID
		/// is 0 are the ones traced.
		/// </summary>
		public static int testObject = 0;
		
		
		/// <summary>
		/// Handles an attack wind-up: the attacker is first snapped to the server position when it
		/// has drifted too far, then plays its attack on the target.
		/// </summary>
		void HandleObjectPrepareAttack(){
			PktObjDoAttack pkt = new PktObjDoAttack();
			pkt = (PktObjDoAttack)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController srcActor=GameGloble.FindActor(pkt.objID);
			if(srcActor!=null){
				tmpPos.x=pkt.X;
				tmpPos.y=0;
				tmpPos.z=pkt.Y;
				// Packet gives only x and z; the terrain lookup supplies the ground height before
				// the distance test and any snap.
				tmpPos=srcActor.GetTerrainPosition(tmpPos);
				
				// Small drift is left for normal movement to absorb; only when PosDistance2XZ
				// reports more than 100 is the actor forced to the packet position.
				if(MyGeometry.PosDistance2XZ(srcActor.transform.position,tmpPos)>100){
					srcActor.ForcePositionChange(tmpPos, 100f);
				}
				
				
				ActorController targeted=GameGloble.FindActor(pkt.targetID);
				if(targeted!=null){
					// Buildings are positioned but never play the attack animation.
					if(srcActor.Type!=ActorController.ActorType.Building){
						srcActor.DoAttack(targeted);
					}
				}
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object Attack. Obj:{0:0} Target:{1:0}",pkt.objID,pkt.targetID));
		}
		
		
		/// <summary>
		/// Handles a catch order for an actor or, failing that, a magic object. If the target is
		/// not loaded yet, the actor moves toward the packet position and the order is cached under
		/// action code 1 so it can be replayed later.
		/// </summary>
		void HandleObjectCatchTarget(){	
			PktObjectCatchTarget pkt=new PktObjectCatchTarget();
			pkt=(PktObjectCatchTarget)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController srcActor=GameGloble.FindActor(pkt.objID);
			if(srcActor!=null){
				ActorController targeted=GameGloble.FindActor(pkt.targetID);
				if(targeted!=null){
					srcActor.CatchTarget(targeted);
				}else{
					// Only x and z are written; y keeps whatever value tmpPos last held.
					tmpPos.x=pkt.X;tmpPos.z=pkt.Y;
					srcActor.MoveToTarget(tmpPos);
					
					srcActor.HasActionCatch=true;
					ActionCacheManager.CacheObjAction(pkt.objID, 1, pkt.targetID);
				}
			}else{
				MagicController magic=GameGloble.FindMagic(pkt.objID);
				if(magic!=null){
					ActorController targeted=GameGloble.FindActor(pkt.targetID);
					if(targeted!=null){
						// The magic object homes on the target, using the target's radius as the
						// stop distance.
						magic.FollowTarget(targeted.gameObject, magic.speed, targeted.Radius);
					}
				}else{
					Debug.LogWarning("Object not found. ID:"+pkt.objID);
				}
				
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object catch target. Obj:{0:0} Target:{1:0}",pkt.objID,pkt.targetID));
		}
		
		
		/// <summary>
		/// Handles a chase order. When the packet is older than local game time, the chaser is sped
		/// up to make up the delay before chasing. An unknown target falls back to moving to the
		/// packet point and caching action code 2.
		/// </summary>
		void HandleObjectChaseTarget(){	
			PktObjectChaseTarget pkt=new PktObjectChaseTarget();
			pkt=(PktObjectChaseTarget)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController srcActor=GameGloble.FindActor(pkt.objID);
			if(srcActor!=null){
				ActorController targeted=GameGloble.FindActor(pkt.targetID);
				if(targeted!=null){
					if(GameGloble.GameTime>pkt.GameTime){
						// Game times are in milliseconds; for example local 10500 and packet 10000
						// give a lag of 0.5 s.
						float deltaTime=(GameGloble.GameTime-pkt.GameTime)*0.001f;//Convert to second
						
						float distance=MyGeometry.PosDistanceXZ(srcActor.transform.position,targeted.transform.position);
						// Time needed to close the current gap at normal speed; if speed is 0 this
						// is infinite or NaN, both of which fail the < 2 test below.
						float time=distance/srcActor.speed;
						// Short chases spread the lag over the travel time: speed 5, gap 5 gives
						// time 1, so with 0.5 s lag the boost is 5*0.5/1 = 2.5, passed with -1.
						// Longer chases spread it over a fixed 2 s, passed with 2.
						if(time<2){
							srcActor.AddSpeedSync(srcActor.speed*deltaTime/time,-1);
						}else{
							srcActor.AddSpeedSync(srcActor.speed*deltaTime/2,2);
						}
					}
					
					srcActor.ChaseTarget(targeted);
				}else{
					tmpPos.x=pkt.X;tmpPos.z=pkt.Y;
					srcActor.MoveToTarget(tmpPos);
					
					srcActor.HasActionCatch=true;
					
					ActionCacheManager.CacheObjAction(pkt.objID, 2, pkt.targetID);
				}
			}else{
				MagicController magic=GameGloble.FindMagic(pkt.objID);
				if(magic!=null){
					ActorController targeted=GameGloble.FindActor(pkt.targetID);
					if(targeted!=null){
						magic.FollowTarget(targeted.gameObject, magic.speed, 0);
					}else{
						// With no target the magic object flies to the packet point at ground
						// height 0.
						magic.MoveToPoint(new Vector3(pkt.X, 0, pkt.Y), magic.speed);
					}
				}
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object chase target. Obj:{0:0} Target:{1:0}",pkt.objID,pkt.targetID));
		}
		
		
		/// <summary>
		/// Stops the actor's current action; unknown IDs are ignored apart from the trace log.
		/// </summary>
		void HandleObjectCancelTarget(){
			PktObjectNotify pkt=new PktObjectNotify();
			pkt=(PktObjectNotify)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController srcActor=GameGloble.FindActor(pkt.objID);
			if(srcActor!=null){
				srcActor.CancelAction(true);
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object cancel target. Obj:{0:0}",pkt.objID));
		}
		
		
		/// <summary>
		/// Cancels the actor's action and then always snaps it to the packet position on the
		/// terrain, so client and server agree on where it stopped.
		/// </summary>
		void HandleObjectCancelAction(){
			PktObjectPos pkt=new PktObjectPos();
			pkt=(PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){

				if(pkt.objID == GameGloble.MainActorID){
					actor.CancelAction(false);		/// MainActor can't cancel the do skill
				}else{
					actor.CancelAction(true);
				}

				tmpPos.x=pkt.X;tmpPos.y=0;tmpPos.z=pkt.Y;
				tmpPos=actor.GetTerrainPosition(tmpPos);
				actor.ForcePositionChange(tmpPos, 100f);

			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object cancel action. Obj:{0:0}",pkt.objID));
		}
		
		
		/// <summary>
		/// Handles a confirmed attack: the attacker faces and attacks the target. If the main actor
		/// was walking, its path is re-issued afterward. Listeners are told when the main actor is
		/// the one being hit.
		/// </summary>
		void HandleObjectAttack(){
			PktObjectAttack pkt = new PktObjectAttack();
			pkt = (PktObjectAttack)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor = GameGloble.FindActor(pkt.objID);
			if(actor != null){
				ActorController target = null;
				// A target ID of 0 means no target, so the lookup is skipped.
				if(pkt.targetID!=0){
					target = GameGloble.FindActor(pkt.targetID);
				}
				
				
				Vector3 end;
				if(target != null){
					end = target.transform.position;
				}else{
					// With no target, end stays at the origin, and the x != 0 test below then
					// skips turning.
					end=Vector3.zero;
				}
				
				
				bool resume=false;
				// Only the main actor resets the skill progress bar. It also remembers whether it
				// was moving, because DoAttack can replace that move.
				if(actor==GameGloble.MainActor){
					UIGlobal.SetSkillProgressbar(0, 2);
					if(GameGloble.MainActor.Action == ActionType.Action_Move){
						resume=true;
					}
				}
				
				// Turning is skipped whenever the target's x is exactly 0, including a real target
				// standing on that line.
				if(end.x!=0){
					actor.TurnToTarget(end);
				}
				
				if(target!=null){
					actor.DoAttack(target);
				}
				
				// During recorded playback the walk is not re-issued.
				if(resume && !GameRecorder.Playing){
					GameGloble.MainActor.FindWayAndMoveTo(GameGloble.MainActor.TargetPos, false);
				}
				
				if(OnMainActorBeenAttacked!=null){
					if(target==GameGloble.MainActor){
						OnMainActorBeenAttacked(pkt.objID);
					}
				}
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object Attack. Obj:{0:0} Target:{1:0}",pkt.objID,pkt.targetID));
		}
		
		
		/// <summary>
		/// Same flow as HandleObjectAttack, with one extra step: after attacking, the actor also
		/// sprints to the packet position (X, Y).
		/// </summary>
		void HandleObjectMoveAttack(){
			PktObjectMoveAttack pkt = new PktObjectMoveAttack();
			pkt = (PktObjectMoveAttack)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor = GameGloble.FindActor(pkt.objID);
			if(actor != null){
				ActorController target = null;
				if(pkt.targetID != 0){
					target = GameGloble.FindActor(pkt.targetID);
				}
				
				Vector3 end;
				if(target != null){
					end = target.transform.position;
				}else{
					end=Vector3.zero;
				}
				
				
				bool resume=false;
				if(actor==GameGloble.MainActor){
					UIGlobal.SetSkillProgressbar(0, 2);
					if(GameGloble.MainActor.Action == ActionType.Action_Move){
						resume=true;
					}
				}
				
				if(end.x!=0){
					actor.TurnToTarget(end);
				}
				
				if(target!=null){
					actor.DoAttack(target);
				}
				
				
				// Only x and z are replaced, so the sprint point keeps the target's y, or 0 when
				// there is no target.
				end.x = pkt.X;
				end.z = pkt.Y;
				actor.SprintToTarget(end);
				
				if(resume && GameRecorder.Playing == false){
					GameGloble.MainActor.FindWayAndMoveTo(GameGloble.MainActor.TargetPos, false);
				}
				
				if(OnMainActorBeenAttacked!=null){
					if(target==GameGloble.MainActor){
						OnMainActorBeenAttacked(pkt.objID);
					}
				}
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object Attack. Obj:{0:0} Target:{1:0}",pkt.objID,pkt.targetID));
		}
		
		
		/// <summary>
		/// Handles a skill cast: the optional target, the ground point and the skill record are
		/// resolved, and GameGloble.ActorDoSkill plays it.
		/// </summary>
		void HandleObjectDoSkill(){
			PktObjectDoSkill pkt = new PktObjectDoSkill();
			pkt = (PktObjectDoSkill)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				ActorController target=null;
				// Positive IDs only; 0 or negative means the skill has no target actor.
				if(pkt.targetID>0)
					target=GameGloble.FindActor(pkt.targetID);

				// The ground point is taken from the main actor's terrain lookup whichever actor
				// is casting.
				Vector3 end=GameGloble.MainActor.GetTerrainPosition(new Vector3((float)pkt.targetX,0,(float)pkt.targetY));
				
				// The result is passed on even when the skill ID is unknown.
				TySkill skill=SkillList.FindSkill(pkt.skillID);
					
				if(actor==GameGloble.MainActor){
					UIGlobal.SetSkillProgressbar(0, 2);
				}
				
				if(end.x!=0){
					actor.TurnToTarget(end);
				}
				
				GameGloble.ActorDoSkill(actor, target, end, skill);
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object Do Skill. Obj:{0:0} Target:{1:0} Skill:{2:0}",pkt.objID,pkt.targetID,pkt.skillID));
		}

		
		/// <summary>
		/// Only tower target switches are acted on, updating the tower attack hint; other actors
		/// and unknown targets are ignored.
		/// </summary>
		void HandleObjectChangeTarget(){
			PktObjectChangeTarget pkt = new PktObjectChangeTarget();
			pkt = (PktObjectChangeTarget)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController src=GameGloble.FindActor(pkt.objID);
			if(src!=null){
				ActorController target=null;
				if(pkt.targetID>0)
					target=GameGloble.FindActor(pkt.targetID);

				if(target!=null){
					if(ActorManager.IsTower(src)){
						TowerAttackHintManager.OnTowerChangeTarget(src, target);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Shows a floating damage number above the actor, and the packet's hit state picks the
		/// number style, voice and screen flash.
		/// </summary>
		void HandleObjectDamage(){
			PktObjectDamage pkt = new PktObjectDamage();
			pkt = (PktObjectDamage)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				tmpPos=actor.GetPos(ActorController.PosType.Foot);
				// Heroes get the number 20 units above their height, everything else 15.
				if(actor.Type==ActorController.ActorType.Hero){
					tmpPos.y+=actor.Height+20;
				}else{
					tmpPos.y+=actor.Height+15;
				}
				
				// The high nibble holds the damage type and the low nibble the hit state; for
				// example, 0x23 gives damage type 2 and hit state 3.
				byte damageType=(byte)(pkt.damageTypeAndHitState >> 4);
				byte hitState=(byte)(pkt.damageTypeAndHitState & 15);
				
				// The branches below replace the decoded type with the display style passed to
				// ShowHintNumber. Type 11 becomes style 2 whatever the hit state, and otherwise
				// the hit state decides: 1 gives 6, 3 gives 1, 4 gives 7 and reduces the shield
				// bar, and anything else gives 0.
				if(damageType == 11){
					damageType=2;
				}else if(hitState==1){
					damageType=6;
				}else if(hitState==3){
					damageType=1;
					if(pkt.objID==GameGloble.MainActorID){
						UIGlobal.GameBloodFlash();
					}
					actor.PlayVoice(HeroVoiceManager.HeroVoiceType.Damaged);
				}else if(hitState==4){
					damageType=7;
					actor.HealthBar.DecShield(pkt.damage);
					actor.PlayVoice(HeroVoiceManager.HeroVoiceType.Damaged);
				}else{
					damageType=0;
					if(pkt.objID==GameGloble.MainActorID){
						UIGlobal.GameBloodFlash();
					}
					actor.PlayVoice(HeroVoiceManager.HeroVoiceType.Damaged);
				}
				
				
				UIGlobal.HintManager.ShowHintNumber(pkt.objID, pkt.damage, tmpPos, damageType);
			}
			
			if(pkt.objID==testObject)
				Debug.Log(string.Format("Object Damage. ID:{0:0} Damage:{1:0}",pkt.objID,pkt.damage));
		}
		
		
		/// <summary>
		/// Shows a heal number above the actor: word1 with style 3 if positive, otherwise word2
		/// with style 4, and never both.
		/// </summary>
		void HandleObjectHeal(){
			PktObject2Word pkt = new PktObject2Word();
			pkt = (PktObject2Word)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				tmpPos=actor.GetPos(ActorController.PosType.Foot);
				if(actor.Type==ActorController.ActorType.Hero){
					tmpPos.y+=actor.Height+20;
				}else{
					tmpPos.y+=actor.Height+15;
				}
			
				if(pkt.word1>0){
					UIGlobal.HintManager.ShowHintNumber(actor.ObjectID, pkt.word1, tmpPos, 3);
				}else if(pkt.word2>0){
					UIGlobal.HintManager.ShowHintNumber(actor.ObjectID, pkt.word2, tmpPos, 4);
				}
			}
		}

		
		/// <summary>
		/// Removes a dead object. For an actor it fires the death events, clears any selection of
		/// it, drops enemies from the target list and removes its minimap icon. For a magic object
		/// it removes the object.
		/// </summary>
		void HandleObjectDead(){
			PktObjectNotify pkt = new PktObjectNotify();
			pkt = (PktObjectNotify)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			// Death packets are ignored once the game has reached the end-game state.
			if(GameGloble.gameState==GameState.GAME_ENDGAME){
				return;
			}
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				actor.Dead();
				if(OnObjectDead!=null){
					// OnObjectDead receives the role ID while OnActorDead receives the object ID.
					OnObjectDead(actor.role.ID);
				}
				if(OnActorDead!=null){
					OnActorDead(pkt.objID);
				}
				if(GameGloble.MainActorID==pkt.objID)
				{
					GameGloble.SelectedActor=null;
				}
				if(GameGloble.SelectedActor==actor)
				{
					GameGloble.SelectedActor=null;
				}
				
				// Only actors outside the main actor's camp are in targetList.
				if(actor.Camp!=GameGloble.MainActor.Camp){
					ActorManager.targetList.Remove(actor.gameObject);
				}
				
				UIGlobal.GameRemoveMinMap(pkt.objID);
			}else{
				MagicController magic=GameGloble.FindMagic(pkt.objID);
				if(magic!=null){
					GameGloble.RemoveMagic(pkt.objID);
				}
			}
			// Runs even when no actor or magic object matched the ID, so cached actions for it are
			// dropped anyway.
			ActionCacheManager.OnObjectHide(pkt.objID);
			UIGlobal.GameUpdateMyFightInfo();
			
			if(pkt.objID==testObject)
				Debug.Log("Object Dead. ID:"+pkt.objID);
		}

		
		/// <summary>
		/// Revives the actor and places it at the packet position with a fixed height of 10.
		/// </summary>
		void HandleObjectRevival(){
			PktObjectPos pkt = new PktObjectPos();
			pkt = (PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				actor.Revival();
				actor.SetPosition(new Vector3(pkt.X,10,pkt.Y));
			}
			
			if(pkt.objID==testObject)
				Debug.Log("Object Revive. ID:"+pkt.objID);
		}
		
		
		/// <summary>
		/// Sets movement speed from the packet. The value is word1 XOR the low 16 bits of objID,
		/// scaled by 0.005: objID 0x10 with word1 0xF0 gives 0xE0 = 224, so speed is 1.12.
		/// </summary>
		void HandleObjectSpeed(){
			PktObject2Word pkt = new PktObject2Word();
			pkt = (PktObject2Word)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				if(actor==GameGloble.MainActor){
					// For the main actor alone, the decoded value must also equal word2 XOR
					// DynamicKey; on a mismatch the speed is left unchanged and a warning is
					// logged.
					if((pkt.word1 ^ (ushort)pkt.objID) == (pkt.word2 ^ DynamicKey)){
						actor.speed=(pkt.word1 ^ (ushort)pkt.objID)*0.005f;
					}else{
						Debug.LogWarning("Speed dos't match!"+pkt.objID);
					}
				}else{
					actor.speed=(pkt.word1 ^ (ushort)pkt.objID)*0.005f;
				}
			}else{
				MagicController magic=GameGloble.FindMagic(pkt.objID);
				if(magic==null){
					Debug.LogWarning("Magic Object is null! ID:"+pkt.objID);
					return;
				}
				magic.speed=(pkt.word1 ^ (ushort)pkt.objID)*0.005f;
			}
		}
		
		
		/// <summary>
		/// Applies HP (word1) and MP (word2). The main actor's hero panel, stored actor data and
		/// skill cost check are updated, and the selected target's panel is refreshed if this actor
		/// is selected.
		/// </summary>
		void HandleObjectHealth(){
			PktObject2Word pkt = new PktObject2Word();
			pkt = (PktObject2Word)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				actor.HP=pkt.word1;
				actor.MP=pkt.word2;
				
				if(actor==GameGloble.MainActor){
					UIGlobal.heroProperty.HP=actor.HP;
					UIGlobal.heroProperty.MP=actor.MP;
					
					GameGloble.ActorData.HP=pkt.word1;
					GameGloble.ActorData.MP=pkt.word2;
					UIGlobal.GameUpdateMyFightInfo();
					
					UIService.CheckSkillExpend();
				}
				if(actor==GameGloble.SelectedActor){
					UIGlobal.targetProperty.HP=actor.HP;
					UIGlobal.targetProperty.MP=actor.MP;
					UIGlobal.GameUpdateMyFightInfo();
					UIGlobal.GameRefreshTargetInfo();
				}
				
				// Every actor's state column is updated; the null arguments leave the other
				// properties untouched.
				UIService.UpdateStateColumnProperty(actor.ObjectID, pkt.word1, null, pkt.word2, null, null);
			}
		}
		
		
		
		/// <summary>
		/// Attack speed arrives in thousandths: 1500 becomes 1.5.
		/// </summary>
		void HandleObjectAttackSpeed(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				actor.AttackSpeed=pkt.word/1000f;
			}
		}
		
		
		/// <summary>
		/// Attack range arrives in tenths: 55 becomes 5.5.
		/// </summary>
		void HandleObjectAttackRange(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				actor.AttackRange = pkt.word*0.1f;
				// This condition has no effect; only the assignment above changes state.
				if(actor==GameGloble.MainActor && actor.Action == ActionType.Action_Attack){
				}
			}
		}
		
		
		/// <summary>
		/// Turns on a skill's effect for the actor; for the main actor it also starts the rotating
		/// effect on that skill's button, if the skill is on a button.
		/// </summary>
		void HandleObjectActiveSkill(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				TySkill skill=SkillList.FindSkill(pkt.word);
				if(skill!=null){
					GameGloble.ActorActiveSkill(actor, skill);
					
					if(actor==GameGloble.MainActor){
						int btnID=UIGlobal.GetSkillIndex(pkt.word);
						if(btnID!=-1){
							UIGlobal.ActiveSkillRotateEffect(btnID, true, true);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Mirror of HandleObjectActiveSkill: the skill's effect is turned off and the button
		/// effect is called with false.
		/// </summary>
		void HandleObjectDeactiveSkill(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				TySkill skill=SkillList.FindSkill(pkt.word);
				if(skill!=null){
					GameGloble.ActorDeactiveSkill(actor, skill);
					
					if(actor==GameGloble.MainActor){
						int btnID=UIGlobal.GetSkillIndex(pkt.word);
						if(btnID!=-1){
							UIGlobal.ActiveSkillRotateEffect(btnID, true, false);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Decodes the packet and reads the word as a mask; the -1 test leads to an empty block, so
		/// no state changes.
		/// </summary>
		void HandleObjectCanDoSkill(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor==GameGloble.MainActor){
				int mask=pkt.word;
				if(mask!=-1){
				}
			}
		}


		/// <summary>
		/// Same as HandleObjectCanDoSkill: the mask is read and nothing is changed.
		/// </summary>
		void HandleObjectCantDoSkill(){
			PktObjectWord pkt = new PktObjectWord();
			pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor==GameGloble.MainActor){
				int mask=pkt.word;
				if(mask!=-1){
				}
			}
				
		}
		
				
		/// <summary>
		/// Starts a skill's ready phase. It aims at the target's position flattened to y = 0 when
		/// the target exists, otherwise at the packet point.
		/// </summary>
		void HandleObjectReadySkill(){
			PktObjectDoReadySkill pkt = new PktObjectDoReadySkill();
			pkt = (PktObjectDoReadySkill)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
				
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				TySkill skill=SkillList.FindSkill(pkt.skillID);
				if(skill!=null){
					
					ActorController target=null;
					if(pkt.targetID>0)
						target=GameGloble.FindActor(pkt.targetID);
					
					if(target!=null){
						tmpPos=target.Position;
						tmpPos.y=0;
					}else{
						tmpPos.x=pkt.targetX;tmpPos.y=0;tmpPos.z=pkt.targetY;
					}
						
					GameGloble.ActorReadySkill(actor, skill, tmpPos);
						
				}
			}
		}
			
				
		/// <summary>
		/// Clears the actor's ready phase; unknown IDs are ignored.
		/// </summary>
		void HandleObjectCancelReadySkill(){
			PktObjectNotify pkt = new PktObjectNotify();
			pkt = (PktObjectNotify)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
				
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				GameGloble.ActorCancelReadySkill(actor);
			}
		}
			
		
		/// <summary>
		/// Failure notices concern only the main actor and are dropped before it exists.
		/// </summary>
		void HandleAttackFailed(){
			if(GameGloble.MainActor!=null)
			GameGloble.MainActor.AttackFailed();
		}
		
		
		void HandleDoSkillFailed(){
			if(GameGloble.MainActor!=null)
			GameGloble.MainActor.DoSkillFailed();
		}
		
		
		/// <summary>
		/// Removes an effect from the actor, passing word1 and word2 through to
		/// GameGloble.ActorRemoveEffect.
		/// </summary>
		void HandleObjectRemoveEffect(){
			PktObject2Word pkt=new PktObject2Word();
			pkt = (PktObject2Word)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				GameGloble.ActorRemoveEffect(pkt.word1, pkt.word2, actor);
			}
		}
		
		/// <summary>
		/// Reads the packet by byte offset instead of as a struct: the actor ID is an Int32 at
		/// offset 4 and the record count is at offset 8, with records starting at 9.
		/// </summary>
		void HandleObjectEffects(){
			ActorController actor=GameGloble.FindActor(netMessage.GetInt32(4));
			if(actor != null){
				byte num = netMessage.GetInt8(8);
				ushort id1, id2;
				int type = 1;
				// Each step reads two 16-bit IDs and a type byte at 9+2i, 11+2i and 13+2i. For
				// example, i = 0 reads offsets 9, 11 and 13, then i = 3 reads 15, 17 and 19. The
				// actor is both source and target of each effect.
				for(int i=0; i<num; i+=3){
					id1 = (ushort)netMessage.GetInt16(9+i*2);
					id2 = (ushort)netMessage.GetInt16(9+i*2+2);
					type = netMessage.GetInt8(9+i*2+4);
					GameGloble.CreateEffect(id1, id2, actor, actor, type);
				}
			}else{
				Debug.Log("Can't find Actor , ID:" + netMessage.GetInt32(4));
			}
		}
		
		
		/// <summary>
		/// Plays a skill held over time: word1 is the skill ID and word2 the duration in tenths of
		/// a second, so 25 gives 2.5 s.
		/// </summary>
		void HandleObjectKeepingSkill(){
			PktObject2Word pkt=new PktObject2Word();
			pkt=(PktObject2Word)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				TySkill skill=SkillList.FindSkill(pkt.word1);
				if(skill!=null){
					float skillTime=pkt.word2*0.1f;
					
					TSkillMoveType moveType=TSkillMoveType.CantMove;
					
					// Skill MoveType 2 lets the actor move, 4 lets it move and rotate, and any
					// other value keeps it in place.
					if(skill.MoveType==2){
						moveType=TSkillMoveType.FreeMove;
					}else if(skill.MoveType==4){
						moveType=TSkillMoveType.FreeMoveAndRotaion;
					}
					
					// The animation plays only when the skill has a second action name; the
					// effects below are prepared either way.
					if(skill.Action2.Length>0){
						actor.DoSkill(skill.SkillIndex, 
										skill.Action2, 
										skillTime,
										skill.ActionLength, 
										moveType,
						              	skill.SpecialType==4);
					}
					
					SkillManager.PrepareSkillEffects(skill, actor, null, Vector3.zero, skillTime);
				}else{/* Invalid skill ID */}
			}/* Invalid actor ID */
		}
		
		
		/// <summary>
		/// Starts a channelled skill with an optional target and the packet's ground point at
		/// height 0; unknown skills are ignored.
		/// </summary>
		void HandleObjectChannelSkill(){
			PktObjectDoSkill pkt = new PktObjectDoSkill();
			pkt = (PktObjectDoSkill)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				TySkill skill=SkillList.FindSkill(pkt.skillID);
				if(skill!=null){
					ActorController target=null;
					if(pkt.targetID>0)
						target=GameGloble.FindActor(pkt.targetID);
					
					tmpPos.x=pkt.targetX;tmpPos.y=0;tmpPos.z=pkt.targetY;
					
					GameGloble.ActorChannelSkill(actor, skill, target, tmpPos);
				}
			}
		}
		
		
		/// <summary>
		/// Launches the actor into the air: Value1 is the height and Value2 the duration in tenths,
		/// so 15 gives 1.5 s.
		/// </summary>
		void HandleObjectHitFly(){
			PktObject2Byte pkt = new PktObject2Byte();
			pkt = (PktObject2Byte)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.ObjID);
			if(actor!=null){
				float height=pkt.Value1;
				float time=pkt.Value2/10f;
				
				actor.HitFly(height, time);
			}
		}
		
		
		/// <summary>
		/// Knockback is applied as an immediate snap to the packet position on the terrain.
		/// </summary>
		void HandleObjectBeatBack(){
			PktObjectPos pkt = new PktObjectPos();
			pkt = (PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
			
			ActorController actor=GameGloble.FindActor(pkt.objID);
			if(actor!=null){
				tmpPos.x=pkt.X;tmpPos.z=pkt.Y;
				tmpPos=actor.GetTerrainPosition(tmpPos);
				actor.ForcePositionChange(tmpPos, 100f);
			}else{
				Debug.LogWarning("Object not found. ID:"+pkt.objID);
			}
		}
	}
}
