/*
 * Relays between the spectator screen and game logic. Quit and pause/resume requests go out
 * through delegate fields invoked only when assigned. Game-side updates to scores, build and money
 * values, kills, time, and player and hero data are forwarded to the registered
 * WatchBattleControl, and are dropped while none is registered.
 */
using UnityEngine;

namespace GUIGlobal {
    public class UIWatchGlobal {
        
        public static WatchBattleControl myWatchScene = null;

        /// <summary>
        /// Passes both sides' build and money values in side-one, then side-two order.
        /// </summary>
        public static void GameUpdateJudgeInfo(byte OneBuild, int OneMoney, byte TwoBuild, int TwoMoney) {
            if (myWatchScene != null) {
                myWatchScene.UpdateBuildAndMoney(OneBuild, OneMoney, TwoBuild, TwoMoney);
            }
        }

        public static OnNormalEvent OnQuitWatch;
        public static void GuiOnClickQuitWatch() {
            if(OnQuitWatch != null) {
                OnQuitWatch();
            }
        }

        public static OnNormalEvent OnStartPause;
        public static void GuiOnPauseOrStartMatch() {
            if(OnStartPause != null) {
                OnStartPause();
            }
        }

        /// <summary>
        /// isPause goes straight to the view, which switches the pause button to match.
        /// </summary>
        public static void UpdatePauseOrStartIcon(bool isPause) {
            if(myWatchScene != null) {
                myWatchScene.SwitchPuaseBtn(isPause);
            }
        }

        public static void OnUpdateAllPlayerInfo() {
            if(myWatchScene != null) {
                myWatchScene.UpdateAllPlayerData();
            }
        }

        public static void OnUpdateKill() {
            if(myWatchScene != null) {
                myWatchScene.UpdateGameKillScore();
            }
        }

        public static void OnUpdateGameTime() {
            if(myWatchScene != null) {
                myWatchScene.GetGameTime();
            }
        }

        public static void UpdateWatchDynamicData() {
            if(myWatchScene != null) {
                myWatchScene.UpdateArmyHeroDynamicDate();
            }
        }
    }
}
