using System;
using System.Collections.Generic;
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The account jobs through the game's own UI events, against the server stand-in.</summary>
    public class AccountTests : IDisposable
    {
        readonly List<string> messages = new List<string>();

        public AccountTests()
        {
            Engine.Boot();
            UIGlobal.ShowMessageBarInfo += OnMessage;
        }

        public void Dispose()
        {
            UIGlobal.ShowMessageBarInfo -= OnMessage;
            GameGloble.myNetwork.Disconnect(false, true);
            UIGlobal.UIEnable = true;
        }

        void OnMessage(theMessageType type, string info, OnBoolEvent answer)
        {
            messages.Add(info);
        }

        void Register(string account, string password)
        {
            UIEvent.OnRegist(account, password, password);
            RunUntil(() => GameGloble.myNetwork.LoginPassed);
            GameGloble.myNetwork.Disconnect(false, true);
            UIGlobal.UIEnable = true;
        }

        [Fact]
        public void APlayerLogsInWithOnLoginAndGetsTheirPlayer()
        {
            UIEvent.OnRegist("tester1", "secret1", "secret1");
            RunUntil(() => GameGloble.myNetwork.LoginPassed);
            UIEvent.OnCreateActor(2, "Tester");
            RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "Tester");
            GameGloble.myNetwork.Disconnect(false, true);
            UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = "";

            UIEvent.OnLogin("tester1", "secret1");
            RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "Tester");

            Assert.True(GameGloble.myNetwork.LoginPassed);
            Assert.Equal(2, UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID);
            Assert.Empty(messages);
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheClientsOwnMessage()
        {
            Register("tester2", "secret2");

            UIEvent.OnLogin("tester2", "not-secret2");
            RunUntil(() => messages.Count > 0);

            Assert.False(GameGloble.myNetwork.LoginPassed);
            Assert.Equal(UIGlobal.GetMessageStr(4), messages[0]);
        }

        static void RunUntil(Func<bool> done)
        {
            Engine.RunUntil(done);
        }
    }
}
