using System;
using System.Collections.Generic;
using System.Linq;
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Friends, guild, hall chat and horn, mail and ranking through the game's own UI events and handlers, against the
    /// server stand-in. The other player of a job is the same game logged in to another account: the server keeps what
    /// one did for the other's login.
    /// </summary>
    public class SocialTests : MessagesTest
    {
        /// <summary>A new account and its player, in the hall.</summary>
        static void Enter(string nick)
        {
            Leave();
            EnterHall("social" + nick, nick);
        }

        /// <summary>That player logs in again.</summary>
        static void Back(string nick)
        {
            Leave();
            UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = "";
            UIEvent.OnLogin("social" + nick, Password);
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == nick);
        }

        static void CreateGuild(string name)
        {
            UIEvent.OnCreateGuild(1, name);
            Engine.RunUntil(() => UIGlobal.UIEnable);
        }

        /// <summary>The guild's officer takes the applicant in, until the members are told (586): the server's push to
        /// a connection already closed would cut its answer short.</summary>
        static void TakeIn(string applicant)
        {
            UIEvent.OnReplyApplyGuild(1, applicant);
            Engine.RunUntil(() => UIGuildGlobal.TheFactionInfo.MemberTalk.Contains(string.Format(UIService.GetUITxt(433), applicant)));
        }

        [Fact]
        public void AFriendRequestWaitsForTheOtherPlayersLoginAndIsAcceptedThere()
        {
            Enter("Sally");
            Enter("Sam");
            UIEvent.OnMakeFriend("Nobody");
            UIEvent.OnMakeFriend("Sally");
            Engine.RunUntil(() => UIFriendGlobal.SocietyMessages.Any(m => m.Sender == "Nobody"));   // MakeFriendFail

            Back("Sally");
            Engine.RunUntil(() => UIFriendGlobal.ApplyfriendList.Any(r => r.PlayerName == "Sam"));
            UIService.InviteFriendOperation(UIFriendGlobal.ApplyfriendList.FindIndex(r => r.PlayerName == "Sam"), true);
            Engine.RunUntil(() => UIFriendGlobal.Friends.Any(r => r.PlayerName == "Sam"));
            Assert.False(UIService.Relations["Sam"].IsOnLine);

            Back("Sam");   // his friend at login, and the mail that says so
            Engine.RunUntil(() => UIFriendGlobal.Friends.Any(r => r.PlayerName == "Sally")
                && UIMailGlobal.Mails.Any(m => m.MailName.Contains("Sally")));

            // he chooses her on his friends screen and removes her, his only friend: she is no longer the one chosen
            FriendsControl screen = (FriendsControl)EngineLoop.OpenPrefab(typeof(FriendsControl));
            EngineLoop.Run(0.2f);
            screen.gameObject.SendMessage("OnClickFriend", GameObject.Find("000Friend"), SendMessageOptions.RequireReceiver);
            Assert.Equal("Sally", screen.GetChoosePlayerName());
            screen.WithOutIsDeleteFriend(true);
            Engine.RunUntil(() => UIFriendGlobal.Friends.Count == 0);
            Assert.Equal("", screen.GetChoosePlayerName());
            UnityEngine.Object.DestroyImmediate(screen.gameObject);
        }

        [Fact]
        public void AFriendInvitedToARoomEntersItWhenSheAccepts()
        {
            Enter("Rita");
            GameNetwork host = NetworkTests.OtherPlayer("socialRoss", "Ross");   // the inviter
            try
            {
                UIEvent.OnMakeFriend("Ross");
                Engine.RunUntil(() => UIService.Relations.ContainsKey("Ross"));
                host.SendPlayerNameMessage("Rita", 502);   // accepted
                Engine.RunUntil(() => UIFriendGlobal.Friends.Any(f => f.PlayerName == "Ross"));
                host.SendCreateRoom("Den", "pw77", 2, 0);
                Engine.RunUntil(() => UIFriendGlobal.Friends.Any(f => f.PlayerName == "Ross" && f.State == 5));
                host.SendPlayerNameMessage("Rita", 139);
                Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("invite 'Rita' to the room: sent")));
                DateTime asked = DateTime.Now.AddSeconds(1);
                Engine.RunUntil(() => DateTime.Now > asked);   // 190: the question (text 410) waits in the message bar's queue
                UIEvent.OnApplyEnterFriendRoom(true);          // its Yes
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM);
                Assert.Equal("Ross", UIRoomGlobal.roomPlayers[0].Name);
                Assert.Equal("Rita", UIRoomGlobal.roomPlayers[1].Name);
            }
            finally
            {
                host.Disconnect(false, true);
            }
        }

        [Fact]
        public void AGuildFoundBySearchTakesAnApplicantInAndOnlyAPostRemovesAMember()
        {
            Enter("Gina");
            CreateGuild("Falcons");
            Assert.True(UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember);
            Assert.Equal(FactionMemberPost.CM, UIPlayerGlobal.TheHallPersonalInfo.FactionPost);

            Enter("Gus");
            UIEvent.OnSearchGuild((int)SearchFactionState.Search_FactionName, "zebras");
            Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(UITxtInfo.SearchGuildFail)));
            EngineLoop.Run(0.2f);
            UIEvent.OnSearchGuild((int)SearchFactionState.Search_FactionName, "falc");
            Engine.RunUntil(() => UIGuildGlobal.TheFactionInfo.FactionList.Any(f => f.FactionName == "Falcons" && f.Leader == "Gina"));
            UIEvent.OnApplyGuild(UIGuildGlobal.TheFactionInfo.FactionList[0].FactionID);

            Back("Gina");
            EngineLoop.Run(0.2f);   // the request cooldowns
            UIEvent.OnQueryGuildApplyList(1);
            Engine.RunUntil(() => UIGuildGlobal.TheFactionInfo.FactionApplyList != null && UIGuildGlobal.TheFactionInfo.FactionApplyList.Any(a => a.Name == "Gus"));
            TakeIn("Gus");

            Back("Gus");   // a member, who may not remove the leader
            EngineLoop.Run(0.2f);
            UIEvent.OnQueryGuildInfo();
            Engine.RunUntil(() => UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum == 2);
            UIEvent.OnLeaveGuild("Gina");
            Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(471)));

            Back("Gina");
            EngineLoop.Run(0.2f);
            UIEvent.OnQueryGuildMembers(1);
            Engine.RunUntil(() => UIGuildGlobal.TheFactionInfo.FactionMemberList.Any(m => m.MemberName == "Gus"));
            UIEvent.OnLeaveGuild("Gus");
            Engine.RunUntil(() => !UIGuildGlobal.TheFactionInfo.FactionMemberList.Any(m => m.MemberName == "Gus"));
        }

        [Fact]
        public void AGuildNameThatAnotherGuildHasIsRefusedAndTheScreenAnswersAgain()
        {
            Enter("Nina");
            CreateGuild("Herons");
            Enter("Ned");
            UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember = false;
            HallGuild screen = (HallGuild)EngineLoop.OpenPrefab(typeof(HallGuild));
            EngineLoop.Run(0.1f);

            GameObject.Find("Input_GuildName").GetComponent<UIInput>().value = "HERONS";
            screen.gameObject.SendMessage("OnClickCreateGuild", screen.gameObject, SendMessageOptions.RequireReceiver);   // its create button
            Engine.RunUntil(() => UIGlobal.UIEnable);
            UnityEngine.Object.Destroy(screen.gameObject);

            Assert.False(UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember);
            Assert.Contains(string.Format(UIGlobal.GetMessageStr(UITxtInfo.GuildNameConflict), "HERONS"), messages);
        }

        [Fact]
        public void AWorldMessageComesBackToEveryPlayerInTheHallTheSenderToo()
        {
            Enter("Wendy");
            UIEvent.OnSendHallChatInfo(3, "Hello world");   // Hall_Chat's world channel
            Engine.RunUntil(() => UIChatGlobal.ChatWorldList.Any(t => t.name == "Wendy" && t.chattext == "Hello world"));
        }

        [Fact]
        public void AGuildsWelcomeMailIsReadItsHornAndGoldTakenTheHornSpokenAndTheMailDeleted()
        {
            Enter("Mona");
            CreateGuild("Owls");
            ushort guildID = UIGuildGlobal.TheFactionInfo.TheFactionData.FactionID;
            Enter("Milo");
            UIEvent.OnApplyGuild(guildID);
            Back("Mona");
            TakeIn("Milo");

            Back("Milo");   // the mail came while he was away
            Engine.RunUntil(() => UIMailGlobal.Mails.Any(m => m.IfHaveReward));
            Engine.Hall();
            Mails screen = (Mails)EngineLoop.OpenPrefab(typeof(Mails));
            EngineLoop.Run(0.2f);
            MailInfo mail = UIMailGlobal.Mails.First(m => m.IfHaveReward);
            GameObject row = GameObject.Find(UIGlobal.GetGameObjName("Mail", UIMailGlobal.Mails.IndexOf(mail), UIMailGlobal.Mails.Count));
            Assert.True(mail.IfNewMail);
            int gold = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold;

            screen.OnClickMail(row.transform.Find("SubTable/Content").gameObject);
            Engine.RunUntil(() => !mail.IfNewMail);
            screen.OnClickGet(row);
            screen.OnClickSure();
            Engine.RunUntil(() => mail.IfGetReward && UICache.HallConsumBagCache.HornCount == 1
                && UIPlayerGlobal.TheHallPersonalInfo.PlayerGold == gold + 100);
            UIEvent.OnHornChat("Milo is here");
            Engine.RunUntil(() => UICache.HallConsumBagCache.HornCount == 0 && UIGlobal.RollMessageList.Any(t => t.Text.Contains("Milo is here")));
            screen.IsDeleteMail(true);   // the answer to "delete the mail?": the same 519, the reward taken
            Engine.RunUntil(() => !UIMailGlobal.Mails.Contains(mail));

            UnityEngine.Object.Destroy(screen.gameObject);
            EngineLoop.Run(0.1f);
        }

        [Fact]
        public void APvpMatchsScoreAndMvpAreKeptAndTheRankingOrdersByTheScore()
        {
            Enter("Abel");
            Enter("Zed");
            for (int fight = 0; fight < 7; fight++)           // 30 exp a lost fight: level 3 (90 + 98), which a solo PVP match asks
            {
                FightTests.FillRoom(1);
                FightTests.SurrenderedFight();
                UIEvent.OnLeaveFight();
                Engine.RunUntil(() => !GUIBase.GUIConsole.Loading);
            }
            Assert.Equal(3, UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel);
            Assert.Null(UIGlobal.LvUpData);                   // level 3 brings no news (tb_lvMessage); level 5 does, later
            UIGlobal.GetLvUpdata(5);
            Assert.Equal("Talents are open.", UIGlobal.LvUpData.Messages[0]);
            Assert.Equal(0, GameGloble.PlayerInfo.FightingScore3v3);   // a created room's fight gives no score

            GameNetwork foe = NetworkTests.OtherPlayer("socialFoe", "Foe");   // matched too, and surrenders
            try
            {
                UIGlobal.GUIOnMatching(MatchingType.PVP_3V3_Single);
                Engine.RunUntil(() => UIGlobal.IsMatching);      // Zed waits first: the first seat
                foe.SendMatchingGame((byte)MatchingType.PVP_3V3_Single);
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM && !GUIBase.GUIConsole.Loading);   // bots in the other seats
                UIRoomGlobal.GUIOnSelectedHero(1, 0);
                foe.SendSelectHero(1, 0);                     // the hero its camp's bots left
                foe.SendStartGame();                          // ready
                Engine.RunUntil(() => UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].HeroID == 1 && UIRoomGlobal.roomPlayers.Take(6).Count(p => p.State == 1) == 5);
                UIEvent.OnStartGame();                        // ready: the last of the match, it starts
                FightTests.LoadFight();
                foe.SendBasePacket(1291);                     // the foe's camp surrenders: Zed's wins
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME && !GUIBase.GUIConsole.Loading);
            }
            finally
            {
                foe.Disconnect(false, true);
            }
            Assert.Equal(10, UIGlobal.StrengthScore);         // the end screen's score
            Assert.Equal(10, GameGloble.PlayerInfo.FightingScore3v3);
            Assert.Equal(1, GameGloble.PlayerInfo.MVPScore3v3);   // no kill, no death: the first seat's
            UIEvent.OnLeaveFight();
            Engine.RunUntil(() => !GUIBase.GUIConsole.Loading);

            UIEvent.OnQueryMapHistory();                      // the info page
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Any(row => row.MapName == "PVP-3 VS 3" && row.WinNum == 1));
            UIEvent.OnQueryTopRank((int)RankType.FightingScore_3v3);
            Engine.RunUntil(() => UIRankGlobal.TopRanking3v3.Any(r => r.PlayerName == "Zed"));
            List<TopPanelInfo> list = UIRankGlobal.TopRanking3v3;
            Assert.Equal(10, list.Find(r => r.PlayerName == "Zed").Capacity);
            Assert.True(list.FindIndex(r => r.PlayerName == "Zed") < list.FindIndex(r => r.PlayerName == "Abel"));   // by score, not name
            Assert.Equal(list.OrderByDescending(r => r.Capacity).Select(r => r.Capacity), list.Select(r => r.Capacity));
            Assert.Equal(list.FindIndex(r => r.PlayerName == "Zed") + 1, UIRankGlobal.Rank3v3);

            Back("Zed");                                      // the next login has the same scores
            Assert.Equal(10, GameGloble.PlayerInfo.FightingScore3v3);
            Assert.Equal(1, GameGloble.PlayerInfo.MVPScore3v3);
        }
    }
}
