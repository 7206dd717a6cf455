/*
 * Runs the tutorial's step checks. For each guider message, GetRequest puts a new shared detector
 * object in place of the old one and attaches one or two condition-detection components set up for
 * that step; some steps also send a numbered notify event over the network. A plain step's
 * detector calls GuiderFeedBack when its condition is met. That call destroys the detector object
 * and tells the guider fight UI to move on. Task messages route their detectors through
 * AddMissionProcess instead, which counts hits, shows "n/m" progress and, at the target, sends
 * reward events before the same feedback.
 */
namespace GUIGlobal
{
	using UnityEngine;
	using Game;
	using BeldeTo;
	using GameEngine;

	public static class UITutorialsFeedBack
	{
		/// <summary>
		/// Holds every detector component for the current step, so destroying this one object
		/// removes them all together.
		/// </summary>
		private static GameObject DetectionGameObject;
		/// <summary>
		/// Task progress, reset to 0 when a task message arrives and raised once per detector
		/// callback.
		/// </summary>
		private static int NowMissionProcess;
		/// <summary>
		/// Callbacks needed to finish a task, e.g. 15 for the soldier task or 2 for the buff task.
		/// </summary>
		private static int NeedMissionProcess;
		/// <summary>
		/// How many times MissionComplete sends notify event 1.
		/// </summary>
		private static int MissionRewardCount;

		#region 玩法版对应的TipsID
		/// <summary>
		/// Role IDs handed to the show and dead detectors below; the enemy soldier ID is reused by
		/// several steps with different counts.
		/// </summary>
		private static int EnemySoldierRoleID = 3;
		private static int HighAttackTowerRoleID = 10;
		private static int FriendSoldierRoleID = 1;
		private static int EnemyFirstTowerRoleID = 21;
		private static int BlueBuffRoleID = 60;
		private static int RedBuffRoleID = 62;
		#endregion

		#region 消息处理
		/// <summary>
		/// Each case calls RefreshDetectionGameObject before AddComponent so the new detectors go
		/// on the fresh holder; a message with no case changes nothing and leaves the previous
		/// detector running.
		/// </summary>
		public static void GetRequest(GuiderMessage ThisRequestType)
		{
			switch(ThisRequestType)
			{
				case GuiderMessage.MESSAGE_MOVEOUTMYBASE:
					// The result is dereferenced at once, so an actor with role ID 34 must exist
					// when this message arrives.
					ActorController ActorCache1 = ActorManager.FindActorByRoleID(34);

					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectActorMoveOutBase>().StartDetect(ActorCache1.transform.position,100,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_MOVEPOSONE:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectMainActorNearTargetPosition>().StartDetect(new Vector3(225,0,225),50,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_SHOWONESOLIDER:
					RefreshDetectionGameObject();
					// The network notify event is sent after the detector is attached; the
					// detector's completion still comes back through GuiderFeedBack.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectShow>().StartDetect(EnemySoldierRoleID,1,GuiderFeedBack);

					GameGloble.myNetwork.SendNotifyEvent(1);
					break;

				case GuiderMessage.MESSAGE_KILLTARGETONE:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(EnemySoldierRoleID,1,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_MOVEPOSTWO:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectMainActorNearTargetPosition>().StartDetect(new Vector3(300,5,300),50,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_SHOWFOURSOLIDER:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectShow>().StartDetect(EnemySoldierRoleID, 4, GuiderFeedBack);

					GameGloble.myNetwork.SendNotifyEvent(2);
					break;

				case GuiderMessage.MESSAGE_KILLTARGETTWO:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(EnemySoldierRoleID, 4, GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_MOVEPOSTHREE:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectMainActorNearTargetPosition>().StartDetect(new Vector3(373,5,373),50,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_SHOWTOWER:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectShow>().StartDetect(HighAttackTowerRoleID, 1, GuiderFeedBack);

					GameGloble.myNetwork.SendNotifyEvent(3);
					break;

				case GuiderMessage.MESSAGE_BACK:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(HighAttackTowerRoleID, 1, GuiderFeedBack);

					GameGloble.myNetwork.SendNotifyEvent(4);
					break;

				case GuiderMessage.MESSAGE_BACKOUTTOWER:
					// Like the base step, this needs the actor with role ID 10 to exist, since its
					// position becomes the range centre.
					ActorController ActorCache2 = ActorManager.FindActorByRoleID(10);
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectMainActorMoveRange>().StartDetect(ActorCache2.transform.position,90,GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_ADDMYTEAM:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectShow>().StartDetect(FriendSoldierRoleID, 4, GuiderFeedBack);

					GameGloble.myNetwork.SendNotifyEvent(5);
					break;

				case GuiderMessage.MESSAGE_ONETOWERDES:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(EnemyFirstTowerRoleID, 1, GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_BACKHOME:
					RefreshDetectionGameObject();
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectBackHome>().StartDetect(GameGloble.MainActorID, GuiderFeedBack);
					break;

				// No detector is attached here, so nothing in this file calls GuiderFeedBack for
				// this step; the empty holder stays until the next request.
				case GuiderMessage.MESSAGE_STARTFIGHT:
					RefreshDetectionGameObject();

					GameGloble.myNetwork.SendNotifyEvent(10);
					break;

				case GuiderMessage.MESSAGE_SHOWFOURTEAMSOLIDER:
					RefreshDetectionGameObject();

					GameGloble.myNetwork.SendNotifyEvent(6);

					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectShow>().StartDetect(EnemySoldierRoleID, 1, GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_KILLFOURTEAMSOLIDER:
					RefreshDetectionGameObject();
					// This step waits for 16 enemy soldier deaths, against 4 in the earlier kill
					// step.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(EnemySoldierRoleID, 16, GuiderFeedBack);
					break;

				case GuiderMessage.MESSAGE_MOVEBASEPOS:
					RefreshDetectionGameObject();
					// The callback is MoveToPosAndNotifyAddSoldier rather than GuiderFeedBack, so
					// notify event 7 goes out before the step completes.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectMainActorNearTargetPosition>().StartDetect(new Vector3(415,0,415),50,MoveToPosAndNotifyAddSoldier);
					break;

				case GuiderMessage.MESSAGE_TASK_KILLSOLIDER:
					RefreshDetectionGameObject();
					NowMissionProcess = 0;
					NeedMissionProcess = 15;
					MissionRewardCount = 1;
					// The detector reports to AddMissionProcess, and NeedMissionProcess is passed
					// as its count, so progress and the detector share one target.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectKillTypeObject>().StartDetect(0, NeedMissionProcess, AddMissionProcess);
					break;

				case GuiderMessage.MESSAGE_TASK_KILLNATURE:
					RefreshDetectionGameObject();
					NowMissionProcess = 0;
					NeedMissionProcess = 15;
					MissionRewardCount = 2;
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectKillTypeObject>().StartDetect(3, NeedMissionProcess, AddMissionProcess);
					break;

				case GuiderMessage.MESSAGE_TASK_GETBUFF:
					RefreshDetectionGameObject();
					NowMissionProcess = 0;
					NeedMissionProcess = 2;
					MissionRewardCount = 3;
					// Two detectors share one holder, and each reports a single death, so reaching
					// NeedMissionProcess of 2 takes both buff deaths.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(BlueBuffRoleID, 1, AddMissionProcess);
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectObjectDead>().StartDetect(RedBuffRoleID, 1, AddMissionProcess);
					break;

				case GuiderMessage.MESSAGE_TASK_DESBUILD:
					RefreshDetectionGameObject();
					NowMissionProcess = 0;
					NeedMissionProcess = 3;
					MissionRewardCount = 4;
					// The main actor's camp and radius 100 are passed along, with a target of 3
					// callbacks before completion.
					DetectionGameObject.AddComponent<UITutorialsConditionDetectionSpace.DetectNearObjectDead>().StartDetect(2, GameGloble.MainActor.Camp, 100, NeedMissionProcess, AddMissionProcess);
					break;
			}
		}

		private static void MoveToPosAndNotifyAddSoldier()
		{
			GameGloble.myNetwork.SendNotifyEvent(7);
			GuiderFeedBack();
		}
		#endregion

		#region 任务进度处理
		/// <summary>
		/// Example: with NeedMissionProcess 15, the fifteenth call shows "15/15", meets the &gt;=
		/// test and runs MissionComplete.
		/// </summary>
		private static void AddMissionProcess()
		{
			NowMissionProcess ++;
			UIGuiderGlobal.UpdateAdvanceTaskProgress(NowMissionProcess.ToString() + "/" + NeedMissionProcess.ToString());
			if(NowMissionProcess >= NeedMissionProcess)
			{
				MissionComplete();
			}
		}

		/// <summary>
		/// Sends notify event 1 once per reward count, e.g. four times for the building task, then
		/// ends the step through GuiderFeedBack.
		/// </summary>
		private static void MissionComplete()
		{
			for(int i=0;i<MissionRewardCount;i++)
			{
				GameGloble.myNetwork.SendNotifyEvent(1);
			}
			GuiderFeedBack();
		}
		#endregion
		/// <summary>
		/// Detectors call this when their condition is met; when guiderFight is null, only the
		/// detector cleanup happens.
		/// </summary>
		public static void GuiderFeedBack()
		{
			if(DetectionGameObject != null)
			{
				Object.Destroy(DetectionGameObject);
			}
			if(UIGuiderGlobal.guiderFight != null)
			{
				UIGuiderGlobal.guiderFight.OnClickPublicMessage();
			}
		}

		/// <summary>
		/// Destroys the previous holder first so the last step's detectors go with it and each step
		/// starts on an empty object.
		/// </summary>
		private static void RefreshDetectionGameObject()
		{
			if(DetectionGameObject != null)
			{
				Object.Destroy(DetectionGameObject);
			}
			DetectionGameObject = new GameObject("TutorialsConditionDetector");
		}
	}
}
