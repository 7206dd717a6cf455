using System.Collections.Generic;
using System.Linq;
using GameEngine;
using GameUI;
using GUIBase;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sharing through the sign-in stand-in, and the sounds the game plays, through the game's own code.</summary>
    public class ShareAudioTests
    {
        public ShareAudioTests()
        {
            Engine.Boot();
        }

        static AudioSource[] ListenerSources()
        {
            return GameGloble.mainCamera.GlobalListener.GetComponents<AudioSource>();
        }

        [Fact]
        public void AClickAndTheMusicArePlayedOnTheListenersSources()
        {
            Engine.RunUntil(() => GUIConsole.GetUIAudio(UIGlobal.SEID_Click) != null);

            UIGlobal.PlaySE(UIGlobal.SEID_Click);
            UIGlobal.PlayBGM(1);

            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "SE_Click" && s.isPlaying && !s.loop);
            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "BGM_Login" && s.isPlaying && s.loop);
            // every sound of the frame scene's pack (the login and hall screens) has its row and its file
            Assert.All(AudioManager.GetPackedAudioIDList(1), id => Assert.NotNull(GUIConsole.GetUIAudio(id)));
        }

        [Fact]
        public void AHerosSelectVoiceIsLoadedFromItsFileAndPlayed()
        {
            bool loaded = false;
            Engine.RunUntil(() => !ResourceManager.sharedManager.IsLoading);
            ResourceManager.sharedManager.StartLoadRescource();   // as the room does on choosing a hero
            HeroVoiceManager.PrepareLoadSelectVoice(1, () => loaded = true);
            Engine.RunUntil(() => loaded);

            HeroVoiceManager.PlayHeroSelectVoice(1);

            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "Voice_Hero1_Select" && s.isPlaying);
        }

        [Fact]
        public void AShareEndsCancelledInTheGamesFacebookHandlerAndTakesNoAward()
        {
            List<string> logs = new List<string>();
            List<byte> awards = new List<byte>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            OnByteEvent award = index => awards.Add(index);
            Application.logMessageReceived += log;
            UIGlobal.GetFbShareAward += award;
            try
            {
                // MessageBarControl.OnClickLvFBIcon
                SDKManager.CIBFacebookShare = UIGlobal.OnShareLvUpDone;
                SDKManager.Share(1, "Sharer", "1");
            }
            finally
            {
                Application.logMessageReceived -= log;
                UIGlobal.GetFbShareAward -= award;
            }

            Assert.Contains(logs, text => text.StartsWith("FaceBookAnalytics ShareHandleResult Cancelled Response"));
            Assert.Empty(awards);
        }

        [Fact]
        public void AnInviteEndsCancelledInTheGamesFacebookHandlerAndCountsNoFriend()
        {
            List<string> logs = new List<string>();
            int invited = 0;
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            OnNormalEvent added = () => invited++;
            Application.logMessageReceived += log;
            UIGlobal.ShareFbFriendAdd += added;
            try
            {
                SDKManager.AppInvite();   // FriendsControl.OnClickInviteFb
            }
            finally
            {
                Application.logMessageReceived -= log;
                UIGlobal.ShareFbFriendAdd -= added;
            }

            Assert.Contains(logs, text => text.StartsWith("FaceBookAnalytics InviteHandleResult Cancelled Response"));
            Assert.Equal(0, invited);
        }

        [Fact]
        public void TheInviteMissionsTakeTheServersCountAtLogin()
        {
            UIFriendGlobal.ShareFriendNum = 5;
            UIFriendGlobal.FbAwardFlag[0] = true;
            try
            {
                UIEvent.OnRegist("sharer1", "secret1", "secret1");
                Engine.RunUntil(() => GameGloble.myNetwork.LoginPassed);
                UIEvent.OnCreateActor(1, "Sharer");
                Engine.RunUntil(() => UIFriendGlobal.ShareFriendNum == 0);

                Assert.False(UIFriendGlobal.FbAwardFlag[0]);
            }
            finally
            {
                GameGloble.myNetwork.Disconnect(false, true);
                UIGlobal.UIEnable = true;
            }
        }
    }
}
