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

        [Fact]
        public void AfterAPasswordChangeTheNewPasswordLogsInAndTheOldOneNoMore()
        {
            UIEvent.OnRegist("tester3", "secret3", "secret3");
            RunUntil(() => GameGloble.myNetwork.LoginPassed);

            UIEvent.OnChangePassword("tester3", "secret3", "changed3");
            UIGlobal.UIEnable = true;
            UIEvent.OnLogin("tester3", "secret3");   // on the same connection: the server takes it after the change
            RunUntil(() => messages.Count > 0);
            Assert.Equal(UIGlobal.GetMessageStr(4), messages[0]);

            GameGloble.myNetwork.Disconnect(false, true);
            UIGlobal.UIEnable = true;
            UIEvent.OnLogin("tester3", "changed3");
            RunUntil(() => GameGloble.myNetwork.LoginPassed);
        }

        [Fact]
        public void ARoleNameThatAnotherPlayerHasIsRefused()
        {
            UIEvent.OnRegist("tester4", "secret4", "secret4");
            RunUntil(() => GameGloble.myNetwork.LoginPassed);
            UIEvent.OnCreateActor(1, "Taken");
            RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "Taken");
            GameGloble.myNetwork.Disconnect(false, true);
            UIGlobal.UIEnable = true;
            UIEvent.OnRegist("tester5", "secret5", "secret5");
            RunUntil(() => GameGloble.myNetwork.LoginPassed);

            UIEvent.OnCreateActor(1, "TAKEN");
            RunUntil(() => messages.Count > 0);

            Assert.Equal(UIGlobal.GetMessageStr(19), messages[0]);
            Assert.True(UIGlobal.UIEnable);   // a new name can be sent
        }

        static void RunUntil(Func<bool> done)
        {
            Engine.RunUntil(done);
        }
    }
}
