using System;
using System.Collections.Generic;
using Game;
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (managers, globals, the engine's frame loop) and starts once, as a Unity
// game does: the tests share one started game and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game once as the player does, against the server stand-in, and runs its frames.</summary>
    static class Engine
    {
        /// <summary>
        /// This is set before anything starts, so a Boot that throws part-way is never tried again
        /// by later tests.
        /// </summary>
        static bool booted;

        /// <summary>The first scene's main camera with DOTACamera and GameMain; then the logo scenes' scripts (as
        /// their prefabs would carry them): the version check against the update site, and the data loaded; the
        /// languages read, whose texts (the heroes' names) the game loads on registering.</summary>
        public static void Boot()
        {
            if (booted)
                return;
            booted = true;
            GameServerProcess.Start();
            Program.FirstScene();
            new GameObject("LogoAnima").AddComponent<LogoAnima>();
            EngineLoop.Run(3f);
            new GameObject("LogoControl").AddComponent<LogoControl>();
            // Each later test relies on the login screen having been reached here.
            RunUntil(() => GameGloble.gameState == GameState.GAME_LOGIN);
            UILoginGlobal.GetLanguageList();   // as the login screen does when it opens (MyLogin.Start)
        }

        static HallStart hall;

        /// <summary>The hall screen's script, as the hall scene's prefab carries it: opened once and kept, as the game
        /// enters the hall (a second one would build the hall's scenes again over the first).</summary>
        public static HallStart Hall()
        {
            // The hall is kept in a static, so every test after the first gets the same HallStart.
            if (hall == null)
            {
                RunUntil(() => !GUIBase.GUIConsole.Loading);   // it comes with the hall's scenes, once they are loaded
                hall = (HallStart)EngineLoop.OpenPrefab(typeof(HallStart));
            }
            return hall;
        }

        /// <summary>Frames in real time (the servers answer on their own), until done or ten seconds.</summary>
        public static void RunUntil(Func<bool> done)
        {
            // The deadline is in wall-clock time, not frames, because the answers come from the
            // server process at their own pace.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                // Each frame moves the game on by 1/30 s, and the 2 ms sleep lets the server
                // answer between frames.
                EngineLoop.Frame(1f / 30f);
                System.Threading.Thread.Sleep(2);
            }
            // The condition is checked once more after the loop, so one met right at the deadline
            // passes; otherwise the test fails here.
            Assert.True(done());
        }

        /// <summary>The exceptions that the game's scripts log (as Unity logs them) while that runs.</summary>
        public static List<string> ExceptionsWhile(Action run)
        {
            List<string> errors = new List<string>();
            // Only exceptions are collected, and logged errors and warnings are ignored.
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                run();
            }
            finally
            {
                // Removed in finally, so a throwing run does not leave the handler on the static
                // event for later tests.
                Application.logMessageReceived -= log;
            }
            return errors;
        }
    }

    /// <summary>Tests of the hall's jobs: the game started, the message bar's texts kept, the connection closed after
    /// each test.</summary>
    public abstract class MessagesTest : IDisposable
    {
        protected const string Password = "secret9";
        protected readonly List<string> messages = new List<string>();

        protected MessagesTest()
        {
            Engine.Boot();
            // The event is static, so the handler is added per test and removed in Dispose; a
            // leftover one would keep filling an earlier test's list.
            UIGlobal.ShowMessageBarInfo += OnMessage;
        }

        public virtual void Dispose()
        {
            UIGlobal.ShowMessageBarInfo -= OnMessage;
            Leave();
        }

        /// <summary>Logs out, and the screens answer again.</summary>
        protected static void Leave()
        {
            // The next test shares the same started game and logs in again from here.
            GameGloble.myNetwork.Disconnect(false, true);
            UIGlobal.UIEnable = true;
        }

        /// <summary>A new account and its player in the hall: registered, the actor made, until its name, the free heroes
        /// and what more the test waits for have come.</summary>
        protected static void EnterHall(string account, string name, Func<bool> more = null)
        {
            UIEvent.OnRegist(account, Password, Password);
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
            UIEvent.OnCreateActor(1, name);
            // The name alone is not enough: hero 1 in AllHeroList shows the free heroes have
            // arrived too.
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == name && UIRoomGlobal.AllHeroList.Contains(1) && (more == null || more()));
        }

        void OnMessage(theMessageType type, string info, OnBoolEvent answer)
        {
            messages.Add(info);
        }
    }
}
