/*
 * Plays the game's sounds and runs its share and invite paths through the game's own code, then
 * checks the results on the listener's AudioSource components, in the Unity log and on two UI
 * events. Audio is waited on until loaded before it is played. The share test subscribes to the
 * log and the events only for its clicks and removes them in a finally block.
 */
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
    public class ShareAudioTests : MessagesTest
    {
        /// <summary>
        /// Every sound asserted below is looked for on the AudioSource components of the main
        /// camera's global listener.
        /// </summary>
        static AudioSource[] ListenerSources()
        {
            return GameGloble.mainCamera.GlobalListener.GetComponents<AudioSource>();
        }

        [Fact]
        public void AClickAndTheMusicArePlayedOnTheListenersSources()
        {
            // Waits until the click's audio can be fetched before playing it.
            Engine.RunUntil(() => GUIConsole.GetUIAudio(UIGlobal.SEID_Click) != null);

            UIGlobal.PlaySE(UIGlobal.SEID_Click);
            UIGlobal.PlayBGM(1);

            // The sound effect plays without looping, the background music with it.
            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "SE_Click" && s.isPlaying && !s.loop);
            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "BGM_Login" && s.isPlaying && s.loop);
            // every sound of the frame scene's pack (the login and hall screens) has its row and its file
            Assert.All(AudioManager.GetPackedAudioIDList(1), id => Assert.NotNull(GUIConsole.GetUIAudio(id)));
        }

        [Fact]
        public void AHerosSelectVoiceIsLoadedFromItsFileAndPlayed()
        {
            bool loaded = false;
            // Loading starts only once the loader is idle, and the callback sets loaded when the
            // voice is ready.
            Engine.RunUntil(() => !ResourceManager.sharedManager.IsLoading);
            ResourceManager.sharedManager.StartLoadRescource();   // as the room does on choosing a hero
            HeroVoiceManager.PrepareLoadSelectVoice(1, () => loaded = true);
            Engine.RunUntil(() => loaded);

            HeroVoiceManager.PlayHeroSelectVoice(1);

            Assert.Contains(ListenerSources(), s => s.clip != null && s.clip.name == "Voice_Hero1_Select" && s.isPlaying);
        }

        [Fact]
        public void AShareAndAnInviteEndCancelledInTheGamesFacebookHandlersAndTakeNoAward()
        {
            EnterHall("sharer1", "Sharer1");
            Engine.Hall();
            List<string> logs = new List<string>();
            List<byte> awards = new List<byte>();
            int invited = 0;
            // The handlers are kept in locals so the finally block can remove the very delegates
            // it added.
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            OnByteEvent award = index => awards.Add(index);
            OnNormalEvent added = () => invited++;
            Application.logMessageReceived += log;
            UIGlobal.GetFbShareAward += award;
            UIGlobal.ShareFbFriendAdd += added;
            GameObject bar = EngineLoop.OpenPrefab(typeof(MessageBarControl)).gameObject;
            GameObject friends = EngineLoop.OpenPrefab(typeof(FriendsControl)).gameObject;
            try
            {
                bar.SendMessage("OnClickLvFBIcon", null, SendMessageOptions.RequireReceiver);   // its level-up share icon
                friends.SendMessage("OnClickFaceIcon", null, SendMessageOptions.RequireReceiver);   // the invite page
                friends.SendMessage("OnClickInviteFb", GameObject.Find("000misson/GetBtn"), SendMessageOptions.RequireReceiver);   // none invited yet
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(bar);
                UnityEngine.Object.DestroyImmediate(friends);
                Application.logMessageReceived -= log;
                UIGlobal.GetFbShareAward -= award;
                UIGlobal.ShareFbFriendAdd -= added;
            }

            // Both handlers must report a cancelled response, and with it no award index and no
            // invite count may have come through the events.
            Assert.Contains(logs, text => text.StartsWith("FaceBookAnalytics ShareHandleResult Cancelled Response"));
            Assert.Contains(logs, text => text.StartsWith("FaceBookAnalytics InviteHandleResult Cancelled Response"));
            Assert.Empty(awards);
            Assert.Equal(0, invited);
        }

    }
}
