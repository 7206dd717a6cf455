/*
 * Drives registration, login, password change, role naming and phone binding through UIEvent and
 * BindPhoneCache calls, then pumps frames with Engine.RunUntil until the game's static state or
 * the server's console output shows the result. Refusals are detected as message-bar texts,
 * gathered in the inherited messages list and compared with UIGlobal.GetMessageStr. Verify codes
 * are read from the server console by CodeSent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameUI;
using GUIGlobal;
using UICache;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The account jobs through the game's own UI events, against the server stand-in.</summary>
    public class AccountTests : MessagesTest
    {
        public override void Dispose()
        {
            // These callbacks are statics that outlive the test, so they are cleared before
            // disconnecting; otherwise later answers would keep adding to a finished test's list.
            BindPhoneCache.OnBind = null;
            BindPhoneCache.OnUseBindPhoneChangePassword = null;
            base.Dispose();
        }

        /// <summary>
        /// Registering also logs the account in, so Leave disconnects and re-enables the UI,
        /// letting the caller log in afresh.
        /// </summary>
        void Register(string account, string password)
        {
            UIEvent.OnRegist(account, password, password);
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
            Leave();
        }

        [Fact]
        public void APlayerLogsInWithOnLoginAndGetsTheirPlayer()
        {
            UIEvent.OnRegist("tester1", "secret1", "secret1");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
            UIEvent.OnCreateActor(2, "Tester");
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "Tester");
            // Clearing the nickname after disconnecting makes the wait below prove that the name
            // came back from the new login, not from the first one.
            GameGloble.myNetwork.Disconnect(false, true);
            UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = "";

            UIEvent.OnLogin("tester1", "secret1");
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "Tester");

            Assert.True(GameGloble.myNetwork.LoginPassed);
            // Face 2 was given to OnCreateActor above, so it has to come from the server's stored
            // actor.
            Assert.Equal(2, UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID);
            Assert.Empty(messages);
        }

        [Fact]
        public void AfterAPasswordChangeTheNewPasswordLogsInAndTheOldOneNoMore()
        {
            UIEvent.OnRegist("tester3", "secret3", "secret3");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);

            UIEvent.OnChangePassword("tester3", "secret3", "changed3");
            // Re-enabled so the screens take the next request.
            UIGlobal.UIEnable = true;
            UIEvent.OnLogin("tester3", "secret3");   // on the same connection: the server takes it after the change
            Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(4)));

            // The new password is tried on a fresh connection.
            Leave();
            UIEvent.OnLogin("tester3", "changed3");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
        }

        [Fact]
        public void ARoleNameThatAnotherPlayerHasIsRefused()
        {
            // Another account takes the name first.
            EnterHall("tester4", "Taken");
            Leave();
            UIEvent.OnRegist("tester5", "secret5", "secret5");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);

            UIEvent.OnCreateActor(1, "Taken");
            Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(19)));
            Assert.True(UIGlobal.UIEnable);   // a new name can be sent
        }

        [Fact]
        public void APhoneIsBoundFromTheBindButtonWithTheCodeSentForItAndNotWithAnother()
        {
            string code = LogInAndGetBindingCode("binder1", "13800000011");
            // The screen is destroyed in finally so that it does not stay in the one shared game
            // for later tests.
            MyLogin login = (MyLogin)EngineLoop.OpenPrefab(typeof(MyLogin));   // the login screen, with its binding page
            try
            {
                // A zero-length frame lets the screen's scripts start before BindingAtOnce is
                // called.
                EngineLoop.Frame(0f);
                login.BindingAtOnce("13800000011", "0000");   // the SMS service takes it, the server refuses it
                Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(35)));
                login.BindingAtOnce("13800000011", code);
                // Success is read from the server's console line that names this code.
                Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.EndsWith("with code " + code + ": BindPass")));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(login.gameObject);
            }

            Leave();
            UIEvent.OnLogin("binder1", "secret");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
            Assert.True(BindPhoneCache.IsBind);   // the login's bind flag: no more asking
        }

        [Fact]
        public void ThePasswordIsChangedThroughTheBoundPhoneWithItsCode()
        {
            // Both callbacks add to one list, so each wait counts one more answer and the order is
            // checked at the end.
            List<BindingFlag> results = new List<BindingFlag>();
            BindPhoneCache.OnBind = results.Add;
            BindPhoneCache.OnUseBindPhoneChangePassword = results.Add;
            BindPhoneCache.BindPhone("13800000012", "86", LogInAndGetBindingCode("binder2", "13800000012"));
            Engine.RunUntil(() => results.Count == 1);
            Leave();

            BindPhoneCache.GetVerifyCode("13800000012");   // logged out: connects, then asks
            string code = CodeSent("SMS to 13800000012");
            // A wrong code: results[1] is ChangePSWVerifyFail.
            BindPhoneCache.UseBindPhoneChangePassword("13800000012", "86", "0000", "changed2");
            Engine.RunUntil(() => results.Count == 2);   // the answer ends the connection
            BindPhoneCache.UseBindPhoneChangePassword("13800000012", "86", code, "changed2");
            Engine.RunUntil(() => results.Count == 3);

            Assert.Equal(new[] { BindingFlag.BindPass, BindingFlag.ChangePSWVerifyFail, BindingFlag.ChangePSWPass }, results);
            // The account that the phone was bound to.
            Assert.Equal("binder2", BindPhoneCache.BindUser);
            UIEvent.OnLogin("binder2", "changed2");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
        }

        /// <summary>A new account logged in: it has no phone, so the game asks to bind one; a code is asked for it.</summary>
        string LogInAndGetBindingCode(string account, string phone)
        {
            Register(account, "secret");
            UIEvent.OnLogin(account, "secret");
            Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
            BindPhoneCache.GetVerifyCode(phone);
            // For binding, the console names the account rather than the phone.
            return CodeSent("SMS for account '" + account + "'");
        }

        /// <summary>The verify code that the server's console (the phone's stand-in) shows for that one.</summary>
        static string CodeSent(string to)
        {
            // Regex.Escape keeps the quotes and spaces of the target literal, and group 1 takes
            // the digits.
            Regex sent = new Regex(Regex.Escape(to) + @": verify code (\d+)");
            Engine.RunUntil(() => GameServerProcess.Output.Any(line => sent.IsMatch(line)));
            // The last match is taken, so a later code sent to the same target replaces an earlier
            // one.
            return sent.Match(GameServerProcess.Output.Last(line => sent.IsMatch(line))).Groups[1].Value;
        }
    }
}
