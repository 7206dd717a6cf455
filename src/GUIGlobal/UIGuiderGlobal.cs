/*
 * Holds the tutorial guide's global state in static fields and routes it between stages.
 * AdvancedTutorialAskFeedBack either starts the guide through Guider or ends it through
 * DestroyGuider. Guider hooks DestroyGuider to both game-end events, then dispatches on Progress
 * to a stage method. That method records the stage and calls LoadGuiderScene, which prepares the
 * guider GUI scene and sends the room requests for that stage. UIGuiderHall registers itself in
 * guiderHall and keeps AllGuiderStep and the fight flags up to date, while DestroyGuider reads
 * those flags to decide whether an ended fight leads on to the hall stage or to a full teardown.
 */
using UnityEngine;
using GUIBase;

namespace GUIGlobal
{
    public static class UIGuiderGlobal 
    {
        /// <summary>
        /// Sound-effect ids passed to UIGlobal.PlayUniqueSE. The hundreds group separates the new
        /// (2601xx), middle (2602xx) and hall (2603xx) sets, and the last two digits match the name
        /// suffix; for example, SEID_HallGuider23 is 260323.
        /// </summary>
        public static int SEID_NewGuider1 = 260101, SEID_NewGuider2 = 260102, SEID_NewGuider3 = 260103, SEID_NewGuider4 = 260104, SEID_NewGuider5 = 260105,
        SEID_NewGuider6 = 260106, SEID_NewGuider7 = 260107, SEID_NewGuider8 = 260108, SEID_NewGuider9 = 260109, SEID_NewGuider10 = 260110, SEID_NewGuider11 = 260111,
        SEID_NewGuider12 = 260112, SEID_NewGuider13 = 260113, SEID_NewGuider14 = 260114, SEID_NewGuider15 = 260115, SEID_NewGuider16 = 260116, SEID_NewGuider17 = 260117,
        SEID_NewGuider18 = 260118, SEID_NewGuider19 = 260119, SEID_NewGuider20 = 260120, SEID_NewGuider21 = 260121, SEID_NewGuider22 = 260122;

        public static int SEID_MiddleGuider1 = 260201, SEID_MiddleGuider2 = 260202, SEID_MiddleGuider3 = 260203, SEID_MiddleGuider4 = 260204, SEID_MiddleGuider5 = 260205,
        SEID_MiddleGuider6 = 260206, SEID_MiddleGuider7 = 260207, SEID_MiddleGuider8 = 260208, SEID_MiddleGuider9 = 260209, SEID_MiddleGuider10 = 260210, SEID_MiddleGuider11 = 260211,
        SEID_MiddleGuider12 = 260212, SEID_MiddleGuider13 = 260213;

        public static int SEID_HallGuider1 = 260301, SEID_HallGuider2 = 260302, SEID_HallGuider3 = 260303, SEID_HallGuider4 = 260304, SEID_HallGuider5 = 260305,
        SEID_HallGuider6 = 260306, SEID_HallGuider7 = 260307, SEID_HallGuider8 = 260308, SEID_HallGuider9 = 260309, SEID_HallGuider10 = 260310, SEID_HallGuider11 = 260311,
        SEID_HallGuider12 = 260312, SEID_HallGuider13 = 260313, SEID_HallGuider14 = 260314, SEID_HallGuider15 = 260315, SEID_HallGuider16 = 260316, SEID_HallGuider17 = 260317,
        SEID_HallGuider18 = 260318, SEID_HallGuider19 = 260319, SEID_HallGuider20 = 260320, SEID_HallGuider21 = 260321, SEID_HallGuider22 = 260322, SEID_HallGuider23 = 260323,
        SEID_HallGuider24 = 260324, SEID_HallGuider25 = 260325, SEID_HallGuider26 = 260326, SEID_HallGuider27 = 260327, SEID_HallGuider28 = 260328;

        /// <summary>
        /// Component references that DestroyGuider sets to null in its teardown branch, so every
        /// use here first tests for null, as ForceHallGuider and UpdateAdvanceTaskProgress do.
        /// </summary>
        public static UIGuiderHall guiderHall = null;
        public static UIGuiderRoom guiderRoom = null;
        public static UIGuiderControl guiderControl = null;
        public static UIGuiderFight guiderFight = null;

        /// <summary>
        /// Backing field of Progress. The stage methods write it directly and the Progress setter
        /// writes the same field, so a write through either one is what the next Guider or
        /// LoadGuiderScene switch sees.
        /// </summary>
        static GuiderProgress mProgress;

        public delegate void OnByteEvent(byte message);
        public static BeldeTo.NormalEvent GuiderFinshed;

        public static bool IsButtonAble = true;
        public static bool BuyEquip = true;
        /// <summary>
        /// Set while the forced guide runs. DestroyGuider turns it into IsEndNewGuiderFight, so the
        /// end of the forced fight leads on to the hall stage instead of a full teardown.
        /// </summary>
        public static bool IsForceNewGuider = false;
        public static bool IsEndNewGuiderFight = false;
        /// <summary>
        /// UIGuiderHall sets this at hall step 4 and clears it, together with the two flags around
        /// it, at step 38. While it is true, a DestroyGuider that ends a guide fight also sets
        /// MiddleGuiderFightEnd.
        /// </summary>
        public static bool IsNeedMiddleGuiderEnd = false;
        public static bool MiddleGuiderFightEnd = false;
        /// <summary>
        /// Mirrors UIGuiderHall's step counter and is written after each OnClickGuiderHall call.
        /// </summary>
        private static int allGuiderStep = 0;
        public static int AllGuiderStep
        {
            get { return allGuiderStep; }
            set { allGuiderStep = value; }
        }
        public static bool IsSecondSkillMove = false;

        public static GuiderProgress Progress
        {
            get { return mProgress; }
            set { mProgress = value; }
        }

        /// <summary>
        /// Accepting with the forced flag set restarts at the forced room stage, while accepting
        /// without it keeps the current Progress. Declining clears the forced and new-player flags
        /// and sets GUIDER_NONE before DestroyGuider, so DestroyGuider takes its teardown branch
        /// unless IsEndNewGuiderFight was already true.
        /// </summary>
        public static void AdvancedTutorialAskFeedBack(bool Accept)
        {
            if (Accept)
            {
                if (UIGuiderGlobal.IsForceNewGuider)
                    UIGuiderGlobal.Progress = GuiderProgress.GUIDER_FORCEN_ROOM;
                UIGuiderGlobal.Guider();
            }
            else
            {
                UIGlobal.ShowCacheMsg = true;
                UIGuiderGlobal.IsForceNewGuider = false;
                UIGuiderGlobal.Progress = GuiderProgress.GUIDER_NONE;
                UIGlobal.IsNeedNewPlayerGuide = false;
                UIGuiderGlobal.DestroyGuider();
            }
        }


        public static void Guider()
        {
            // Each call adds one subscription per event. DestroyGuider removes one per call,
            // because removing a delegate for the same static method matches a previously added
            // one.
            Game.GameNetwork.OnGameEnd += new BeldeTo.NormalEvent(UIGuiderGlobal.DestroyGuider);
            Game.GameGloble.OnGameEnd += new BeldeTo.NormalEvent(UIGuiderGlobal.DestroyGuider);
            // GUIDER_NONE and any unlisted value only leave the handlers attached.
            switch (UIGuiderGlobal.Progress)
            {
                case GuiderProgress.GUIDER_NONE:
                    break;
                case GuiderProgress.GUIDER_FORCEN_ROOM:
                    UIGuiderGlobal.ForceRoomGuider();
                    break;
                case GuiderProgress.GUIDER_FORCE_HALL:
                    UIGuiderGlobal.ForceHallGuider();
                    break;
                case GuiderProgress.GUIDER_PRIMARY_FIGHT:
                    UIGuiderGlobal.PrimaryGuider();
                    break;
                case GuiderProgress.GUIDER_MIDDLE_FIGHT:
                    UIGuiderGlobal.MiddleGuider();
                    break;
                case GuiderProgress.GUIDER_ADVANCED_FIGHT:
                    UIGuiderGlobal.AdvancedGuider();
                    break;
                default:
                    break;
            }
        }

        public static void DestroyGuider()
        {
            Game.GameNetwork.OnGameEnd -= new BeldeTo.NormalEvent(UIGuiderGlobal.DestroyGuider);
            Game.GameGloble.OnGameEnd -= new BeldeTo.NormalEvent(UIGuiderGlobal.DestroyGuider);
            // Ending the forced guide marks the guide fight as over, which selects the first
            // branch below.
            if (IsForceNewGuider)
                IsEndNewGuiderFight = true;
            if (UIGuiderGlobal.guiderFight != null)
                UIGuiderGlobal.guiderFight.OnDestroy();
            // After a guide fight the scene is kept and Progress moves to GUIDER_FORCE_HALL, so
            // the next Guider call runs ForceHallGuider; the component references stay set.
            if (IsEndNewGuiderFight)
            {
                GUIConsole.ChangeSceneKeeping("UIGuiderScene", true);
                UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_FORCE_HALL;
                UIGuiderGlobal.Progress = GuiderProgress.GUIDER_FORCE_HALL;
                IsForceNewGuider = false;
                if (IsNeedMiddleGuiderEnd)
                {
                    MiddleGuiderFightEnd = true;
                }
            }
            else
            {
                // Full teardown: destroy the controller, drop every component reference, reset
                // Progress and release the kept guider scene. The new-player flag below is cleared
                // on both branches.
                if (UIGuiderGlobal.guiderControl != null)
                    UIGuiderGlobal.guiderControl.Destroy();
                UIGuiderGlobal.guiderHall = null;
                UIGuiderGlobal.guiderRoom = null;
                UIGuiderGlobal.guiderFight = null;
                UIGuiderGlobal.Progress = GuiderProgress.GUIDER_NONE;
                UIGuiderGlobal.guiderControl = null;
                GUIConsole.ChangeSceneKeeping("UIGuiderScene", false);
                IsForceNewGuider = false;
            }
            UIGlobal.IsNeedNewPlayerGuide = false;
        }

        public static void ForceRoomGuider()
        {
            UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_FORCEN_ROOM;
            UIGuiderGlobal.LoadGuiderScene();
        }

        public static void ForceHallGuider()
        {
            UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_FORCE_HALL;
            UIGuiderGlobal.LoadGuiderScene();
            // Runs hall step 0 at once, which hides every highlight and the message box and moves
            // the hall walkthrough to step 1.
            if (UIGuiderGlobal.guiderHall != null)
                UIGuiderGlobal.guiderHall.OnClickGuiderHall();
        }


        public static void PrimaryGuider()
        {
            UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_PRIMARY_FIGHT;
            UIGuiderGlobal.LoadGuiderScene();
        }


        public static void MiddleGuider()
        {
            UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_MIDDLE_FIGHT;
            UIGuiderGlobal.LoadGuiderScene();
        }


        public static void AdvancedGuider()
        {
            UIGuiderGlobal.mProgress = GuiderProgress.GUIDER_ADVANCED_FIGHT;
            UIGuiderGlobal.LoadGuiderScene();
        }

        public static void LoadGuiderScene()
        {
            // The scene is prepared only when it does not exist yet, so repeated stage calls do
            // not prepare it a second time.
            if (!GUIConsole.GUISceneExist("UIGuiderScene"))
            {
                GUIConsole.PrepareLoadGUIScene("UIGuiderScene");
                Debug.Log("LoadGuider");
            }
            // Switches on the stage the caller just stored. The stages differ in the third
            // room-creation argument (3, 5 or 4), and only the middle stage also sends SendAddAI.
            switch (mProgress)
            {
                case GuiderProgress.GUIDER_FORCEN_ROOM:
                    // Setting Progress here also overwrites mProgress after the switch has already
                    // matched, so once the forced room fight is created and started, the next
                    // Guider call goes to PrimaryGuider.
                    UIGuiderGlobal.Progress = GuiderProgress.GUIDER_PRIMARY_FIGHT;
                    // Room creation, hero choice and game start are sent in this order within one
                    // call, without waiting for any reply.
                    Game.GameGloble.myNetwork.SendCreateRoom("Guider", "Guider", 3, 0);
                    UIRoomGlobal.GUIOnSelectedHero(1, 0);
                    Game.GameGloble.myNetwork.SendStartGame();
                    break;
                case GuiderProgress.GUIDER_PRIMARY_FIGHT:
                    Game.GameGloble.myNetwork.SendCreateRoom("Guider", "Guider", 3, 0);
                    break;
                case GuiderProgress.GUIDER_MIDDLE_FIGHT:
                    Game.GameGloble.myNetwork.SendCreateRoom("Guider", "Guider", 5, 0);
                    Game.GameGloble.myNetwork.SendAddAI(2, 1);
                    break;
                case GuiderProgress.GUIDER_ADVANCED_FIGHT:
                    Game.GameGloble.myNetwork.SendCreateRoom("Guider", "Guider", 4, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes guide fight messages unchanged to UITutorialsFeedBack.GetRequest.
        /// </summary>
        public static void FightMessage(GuiderMessage message)
        {
            UITutorialsFeedBack.GetRequest(message);
        }

        /// <summary>
        /// Ignored when no guide fight component is registered.
        /// </summary>
        public static void UpdateAdvanceTaskProgress(string progress)
        {
            if (UIGuiderGlobal.guiderFight != null)
                UIGuiderGlobal.guiderFight.UpdateTaskProgress(progress);
        }
    }
}
