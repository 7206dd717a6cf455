using System;
using System.IO;
using System.Linq;
using GameEngine;
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightTests : MessagesTest
    {
        public override void Dispose()
        {
            base.Dispose();
            // base.Dispose disconnects first; then a fight left open is left through its end
            // screen, so the next test starts outside any fight.
            if (GameGloble.gameState == GameState.GAME_FIGHTING || GameGloble.gameState == GameState.GAME_ENDGAME
                || UIPlayerGlobal.MainPlayerState == PlayerState.Game)   // or a fight started (165) and still loading
            {
                Engine.RunUntil(() => !GUIBase.GUIConsole.Loading);   // the end screen is there: leave it
                UIEvent.OnLeaveFight();
                Engine.RunUntil(() => !GUIBase.GUIConsole.Loading);
            }
        }

        [Fact]
        public void AnActorToldToMoveWalksThereAtItsSpeedAndStops()
        {
            ActorController actor = new GameObject("Hero").AddComponent<ActorController>();
            actor.speed = 10f;

            actor.MoveToTarget(new Vector3(10f, 0f, 0f));
            // At speed 10, half a second puts the actor about 5 units along, and 4.4 to 5.6 allows
            // for frame steps.
            EngineLoop.Run(0.5f);
            Assert.InRange(actor.transform.position.x, 4.4f, 5.6f);
            Assert.Equal(ActionType.Action_Move, actor.Action);

            // Another second would carry it 15 units in all, so it must have stopped at 10 with
            // its action back to none.
            EngineLoop.Run(1f);
            Assert.Equal(10f, actor.transform.position.x, 3);
            Assert.Equal(ActionType.Action_None, actor.Action);
            // It is destroyed at once so later tests' scene searches do not find it.
            UnityEngine.Object.DestroyImmediate(actor.gameObject);
        }

        /// <summary>A new player in the hall, in a 3 v 3 room of their own with the Warrior, the other seats bots.</summary>
        static void EnterFullRoom(string account, int bots = 5)
        {
            EnterHall(account, account);
            FillRoom(1, bots);
        }

        /// <summary>A 3 v 3 room of the player's own with that hero, that many seats bots.</summary>
        internal static void FillRoom(int hero, int bots = 5)
        {
            UIGlobal.GUIOnCreateRoom("Duel", "", 2, 0);
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM);
            UIRoomGlobal.GUIOnSelectedHero(hero, 0);
            // Seat 0 is the player's, and seats 1 to bots each get a bot; the default 5 fills
            // every other seat.
            for (int seat = 1; seat <= bots; seat++)
                UIRoomGlobal.GUIOnClickAddAIPlayer(seat, 1);
            Engine.RunUntil(() => UIRoomGlobal.roomPlayers[0].HeroID == hero && Enumerable.Range(1, bots).All(i => UIRoomGlobal.roomPlayers[i].IsAI)
                && !GUIBase.GUIConsole.Loading);   // the room's screen is there
        }

        /// <summary>The owner starts (or a matched player readies), and the fight loads (LoadFight).</summary>
        static void StartFight()
        {
            UIEvent.OnStartGame();
            LoadFight();
        }

        /// <summary>The fight started, the player's team surrenders, and the end screen comes.</summary>
        internal static void SurrenderedFight()
        {
            StartFight();
            UIGlobal.GUIOnClickSurrenderButton();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME && !GUIBase.GUIConsole.Loading);
        }

        static bool Idle()
        {
            return !GUIBase.GUIConsole.Loading && !ResourceManager.sharedManager.IsLoading;
        }

        /// <summary>The hall's screens loaded, and those waiting for a load to end (LocalMessageLoop) loaded too: a room's
        /// screen, which a watched or played fight's room brings, waits for that (UIService.LoadRoom), and a screen loaded
        /// later clears the fight's.</summary>
        static void HallLoaded()
        {
            // Each of thirty frames first waits for idle, because a screen waiting for a load to
            // end may start its own load a frame later, so one idle check is not enough.
            for (int frame = 0; frame < 30; frame++)
            {
                Engine.RunUntil(Idle);
                EngineLoop.Frame(1f / 30f);
            }
            Engine.RunUntil(Idle);
        }

        /// <summary>The loading screen and the fight's screens (as their scenes' prefabs carry them) until the fight runs
        /// with every hero.</summary>
        internal static void LoadFight(params Type[] more)
        {
            // Both camps must list three heroes before the loading screen is awaited.
            Engine.RunUntil(() => UIGlobal.MyBattleArray.Count == 3 && UIGlobal.OtherBattleArray.Count == 3);
            Engine.RunUntil(() => !GUIBase.GUIConsole.Loading);
            // The extra screens in `more` are the ones a test needs beyond these, such as MapUI.
            foreach (Type screen in new[] { typeof(global::FightingScene.FightingScene), typeof(FightingSkill), typeof(UIHealthBarManager), typeof(UIHintNumberManager), typeof(FightingHeroHead) }.Concat(more))
                EngineLoop.OpenPrefab(screen);
            // The loading panel reports done only after the fight's screens are open.
            UIEvent.OnLoadWaitPanelFinish();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_FIGHTING && ActorManager.actorList.Count >= 8);   // 6 heroes, 2 towers
        }

        /// <summary>The player's hero walks up to that far before the first seat's bot, and that bot.</summary>
        static ActorController WalkUpToTheBot(float distance)
        {
            ActorController bot = GameGloble.FindActor(UIGlobal.allPlayerInfo[1].ObjID);
            // This is the point distance units short of the bot, on the line from the hero. For
            // example, a bot at (20,0,0), the hero at the origin and distance 10 give (10,0,0).
            Vector3 near = bot.transform.position + (bot.transform.position - GameGloble.MainActor.transform.position).normalized * -distance;
            GameGloble.MainActor.FindWayAndMoveTo(near);
            // Within one unit counts as arrived, since the walk need not end exactly on the point.
            Engine.RunUntil(() => Vector3.Distance(GameGloble.MainActor.transform.position, near) < 1f);
            return bot;
        }

        [Fact]
        public void TheStartedFightShowsEveryHeroAndTheHeroHitsTheBotItAttacks()
        {
            EnterFullRoom("fighter1");
            StartFight();

            Assert.Equal(GameGloble.MainActorID, GameGloble.MainActor.ObjectID);
            Assert.Equal(1, GameGloble.MainActor.Camp);
            Assert.Equal("fighter1", UIGlobal.allPlayerInfoUI[0].HeroName);
            ActorController bot = WalkUpToTheBot(10f);
            Assert.Equal(2, bot.Camp);
            GameGloble.MainActor.AttackTarget(bot);
            Engine.RunUntil(() => bot.HP < bot.MaxHP);
            Assert.Equal(bot.MaxHP - GameGloble.ActorData.FightAbility.Attack, bot.HP);   // no armor

            // the fight menu's skill pages (place 1), one skill after another: each shows its own cooldown and range
            foreach (ushort skill in new ushort[] { 1011, 1041 })
            {
                UIEvent.OnGetSkillID(skill, 1);
                Assert.Equal(skill, UIRoomGlobal.skillType.SkillID);
                // The describe table keeps the cooldown in tenths of a second and the range in
                // hundredths. For example, a CDTime of 80 shows 8 and a DoRange of 600 shows 6.
                Assert.Equal(SkillDescribeList.FindDescribe(skill).CDTime / 10f, UIRoomGlobal.skillType.SkillCoolTime);
                Assert.Equal(SkillDescribeList.FindDescribe(skill).DoRange / 100f, UIRoomGlobal.skillType.SkillRange);
            }
        }
    
        [Fact]
        public void TheAreaSkillIsReadiedByItsButtonAndCastWhereTheGroundIsTouched()
        {
            EnterFullRoom("fighter6");
            StartFight();
            ActorController bot = WalkUpToTheBot(20f);

            GameObject button = GameObject.Find("SkillCooling2");
            // These are statics, and they are reset in finally so other tests do not see a held
            // finger or a pressed button.
            Input.HeldFinger = 0;                             // a finger down on skill two's button
            UICamera.pressedObject = button;
            try
            {
                // With RequireReceiver, Unity logs an error if no script has OnClickSkillTwo,
                // rather than ignoring the message.
                UIGlobal.fightingSkill.gameObject.SendMessage("OnClickSkillTwo", button, SendMessageOptions.RequireReceiver);
                Engine.RunUntil(() => GameGloble.inReadySkill);   // the range shows
                GameGloble.PlayerDoReadySkill(bot.transform.position);   // lifted on the ground, at the bot
            }
            finally
            {
                Input.HeldFinger = null;
                UICamera.pressedObject = null;
            }

            // The server's output shows the cast arrived before the bot's damage is awaited.
            Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("fighter6 casts skill 1021 at")));
            Engine.RunUntil(() => bot.HP < bot.MaxHP);
        }

        [Fact]
        public void TheWeaponChosenInTheHallIsTheOneTheHeroFightsWithAsTheOtherPlayerSeesItToo()
        {
            EnterHall("fighter7", "fighter7");
            // The room belongs to this second connection, so the player joins it rather than
            // creating it.
            GameNetwork other = NetworkTests.OtherPlayer("fighter10", "Bowman");   // owns the room
            try
            {
                UIEvent.OnBuyHeroByMoney(3);                  // the Archer, on sale for 800 gold
                UIEvent.OnBuyWeapon(301);                     // its longbow (0 cash), its weapon number 1
                UIEvent.OnChooseWeapon(1);
                other.SendBuyHero(true, 3);                   // the other player's the same
                other.SendBuyWeapon(301);
                other.SendSelectWeapon(1);
                Engine.RunUntil(() => UIRoomGlobal.AllHeroList.Contains(3) && UIWeaponGlobal.PlayerHaveAllWeapons.Contains(301));
                other.SendCreateRoom("Bows", "", 2, 0);
                other.SendSelectHero(3, 0);
                Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("create room 'Bows' map 2: made")));
                UIGlobal.GUIOnUpdateRoomList(0);
                Engine.RunUntil(() => UIGlobal.roomList.Exists(room => room.RoomName == "Bows"));
                UIGlobal.GUIOnEnterRoom(UIGlobal.roomList.Find(room => room.RoomName == "Bows").RoomID, "");
                // The joining player sits at index 1, behind the owner at 0.
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM && UIRoomGlobal.MyHeroPosition == 1);
                UIRoomGlobal.GUIOnSelectedHero(3, 0);
                UIEvent.OnStartGame();                        // ready
                Engine.RunUntil(() => UIRoomGlobal.roomPlayers[1].HeroID == 3 && UIRoomGlobal.roomPlayers[1].State == 1);   // before the bots pick
                // SendAddAI numbers the seats from 1, one more than roomPlayers' index, so seats 3
                // to 6 here are roomPlayers[2] to [5].
                for (byte seat = 3; seat <= 6; seat++)
                    other.SendAddAI(seat, 1);
                Engine.RunUntil(() => UIRoomGlobal.roomPlayers[5].IsAI && !GUIBase.GUIConsole.Loading);
                other.SendStartGame();
                LoadFight();

                // WeaponID is the weapon number chosen in the hall, 1, not the item id 301.
                Assert.Equal(1, GameGloble.ActorData.WeaponID);
                // The player's archer and the owner's archer must both carry item 301.
                foreach (ActorController archer in new[] { GameGloble.MainActor, GameGloble.FindActor(UIGlobal.allPlayerInfo[0].ObjID) })
                {
                    Assert.Equal(301, archer.WeaponInfo.ID);
                    Assert.Contains(archer.GetComponentsInChildren<Transform>(), part => part.name == "Weapon_301");   // attached
                }
            }
            finally
            {
                // The second connection is closed even when an assert fails, so it does not stay
                // on the server for later tests.
                other.Disconnect(false, true);
            }
        }

        [Fact]
        public void TheFightShopRecommendsTheMagesOwnItems()
        {
            EnterHall("fighter9", "fighter9");
            FillRoom(2);                                      // the Mage
            StartFight();
            UIEvent.OnFightingShop();                         // the fight shop button
            // An id of 0 means the server's recommendations have not arrived yet.
            Engine.RunUntil(() => UIGlobal.shopRecommendOneInfo[0].ID != 0);
            Assert.Equal(104, UIGlobal.shopRecommendOneInfo[0].ID);   // the Magic Ring first (tb_equip_advanced)
            Assert.Equal(350, UIGlobal.shopRecommendOneInfo[0].Price);
        }

        [Fact]
        public void AKilledBotRevivesWithItsMinimapPointOnlyTheFirstKillIsFirstBloodAndTheGoldBuysAnUpgradeForItsStep()
        {
            EnterFullRoom("fighter4");
            UIEvent.OnStartGame();
            LoadFight(typeof(MapUI));
            int told = UIRoomGlobal.ChatInfo.Count;           // the kills' texts, as the fight's history shows them
            // Only active points count, so a dead actor's hidden point drops out.
            Func<int> points = () => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Point(Clone)" && t.gameObject.activeInHierarchy);
            Engine.RunUntil(() => points() == 8);             // 6 heroes, 2 towers
            Input.HeldFinger = 0;                             // a tap on the small map, and the finger lifted
            UIGlobal.mapUI.OnClickMap(null);
            Input.HeldFinger = null;
            // The tap must not make MapUI log an exception over the next half second.
            Assert.DoesNotContain(Engine.ExceptionsWhile(() => EngineLoop.Run(0.5f)), text => text.Contains("MapUI"));
            ActorController bot = WalkUpToTheBot(10f);
            GameGloble.MainActor.AttackTarget(bot);
            // Half HP and then death are awaited separately, so each step gets its own ten
            // seconds.
            Engine.RunUntil(() => bot.HP <= bot.MaxHP / 2);
            Engine.RunUntil(() => bot.Deaded);
            Engine.RunUntil(() => points() == 7);             // its death (1134) takes its point
            // Exactly one new history line is expected here: the kill.
            Engine.RunUntil(() => UIRoomGlobal.ChatInfo.Count == told + 1);
            Assert.Contains("drew first blood", UIRoomGlobal.ChatInfo[told]);

            UIEvent.OnFightingShop();                         // the fight menu, its recommended pages
            // The sixth recommendation is awaited because its price is read from the menu's Equip5
            // below.
            Engine.RunUntil(() => UIGlobal.shopRecommendOneInfo[5].ID != 0);
            FightingMainMenu menu = (FightingMainMenu)EngineLoop.OpenPrefab(typeof(FightingMainMenu));
            UIEvent.OnBuyItem(101);                           // the Iron Sword (300), from the kill's gold
            Engine.RunUntil(() => UIGlobal.playerBagItem[0].ID == 101);
            Engine.RunUntil(() => menu.EarlierStageEquips.transform.FindChild("Equip5/Price").GetComponent<UILabel>().text == "600");   // the sixth, the Great Sword
            UIEvent.OnQueryItemInfo(201, true, false);        // the Great Sword, whose part is the sword
            Assert.Equal(600, UIGlobal.playerEquipInfo.Price);   // its step (900 less the sword's 300)
            UIEvent.OnBuyItem(201);
            Engine.RunUntil(() => UIGlobal.playerBagItem[0].ID == 201);   // in the sword's place
            // Only one of the six bag places is filled, so the upgrade replaced the sword rather
            // than being added beside it.
            Assert.Single(UIGlobal.playerBagItem.Take(6), item => item.ID != 0);
            Assert.Contains(GameServerProcess.Output, line => line.Contains("fighter4 buys item 201 in the fight: into place 0 for 600 gold"));

            Engine.RunUntil(() => !bot.Deaded);               // revived at home
            Engine.RunUntil(() => points() == 8);
            GameGloble.MainActor.AttackTarget(bot);           // the next hero killed is no first blood
            // The player's hero may die instead of the bot; either death brings the second kill
            // text.
            Engine.RunUntil(() => bot.Deaded || GameGloble.MainActor.Deaded);
            Engine.RunUntil(() => UIRoomGlobal.ChatInfo.Count == told + 2);
            Assert.DoesNotContain("first blood", UIRoomGlobal.ChatInfo[told + 1]);
        }

        [Fact]
        public void TheOnePlayerOfA5v5MatchOfBotsPicksAHeroAndTheFightStartsWithAHeroInEverySeat()
        {
            EnterHall("fighter5", "fighter5");
            UIGlobal.GUIOnMatching(MatchingType.PVE_5V5_Single);
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM && !GUIBase.GUIConsole.Loading);
            UIRoomGlobal.GUIOnSelectedHero(1, 0);
            Engine.RunUntil(() => UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].HeroID == 1);
            UIEvent.OnStartGame();                            // ready: the last of the match, the fight starts
            // All ten seats must hold a player before each is checked for a hero.
            Engine.RunUntil(() => UIGlobal.allPlayerInfo.Take(10).All(p => p != null));
            Assert.All(UIGlobal.allPlayerInfo.Take(10), p => Assert.NotEqual(0, p.HeroID));
        }

        [Fact]
        public void ATeamThatSurrendersLosesAndTheEndBringsItsStatisticsAndRewards()
        {
            EnterFullRoom("fighter2");
            StartFight();
            // The gold is read before the surrender so the reward shows as the difference.
            int gold = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold;

            UIGlobal.GUIOnClickSurrenderButton();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME);
            Assert.False(UIGlobal.IfOurWin);
            Assert.True(UIGlobal.allPlayerInfo[1].IsWin);
            Assert.Equal(GameGloble.ActorData.Gold, UIGlobal.allPlayerInfo[0].Money);
            Assert.Equal(50, UIGlobal.RewardMoney);   // a loser's, without a kill
            Assert.Equal(gold + 50, UIPlayerGlobal.TheHallPersonalInfo.PlayerGold);
        }

        [Fact]
        public void YesToTheHallsTutorialQuestionStartsTheGuidedFightOnMap3WithTheTowersAndSoldiersThatTheGuideFinds()
        {
            EnterHall("learner1", "learner1");
            Engine.RunUntil(() => GUIBase.GUIConsole.GUISceneExist("HallStartAnchor") && !GUIBase.GUIConsole.Loading);
            UIGuiderGlobal.IsForceNewGuider = true;           // the loaded hall asks a new player (HallUILoadFinished)
            UIGuiderGlobal.AdvancedTutorialAskFeedBack(true);
            Engine.RunUntil(() => UIGlobal.allPlayerInfo[0] != null && !GUIBase.GUIConsole.Loading);

            Assert.Equal(3, UIGlobal.MapID);
            Assert.Equal(1, UIGlobal.allPlayerInfo[0].HeroID);
            Assert.Null(UIGlobal.allPlayerInfo[1]);           // the player alone: the guide brings the enemies
            Assert.Equal(GuiderProgress.NoviceFight1, UIGuiderGlobal.Progress);

            // LoadFight is not used because it waits for three heroes in each camp, which the
            // guided fight, with the player alone, never has.
            foreach (Type screen in new[] { typeof(global::FightingScene.FightingScene), typeof(FightingSkill), typeof(UIHealthBarManager), typeof(FightingHeroHead) })
                EngineLoop.OpenPrefab(screen);
            UIEvent.OnLoadWaitPanelFinish();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_FIGHTING && ActorManager.actorList.Count >= 5);   // the hero, 4 towers
            Assert.NotNull(ActorManager.FindActorByRoleID(36));   // the towers that the guide's arrow points at
            Assert.NotNull(ActorManager.FindActorByRoleID(39));
            UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_SHOWFOURSOLIDER);   // step 15: event 2 brings four soldiers
            Engine.RunUntil(() => ActorManager.actorList.Count >= 9);
            float reach = SkillList.FindSkill(GameGloble.MainActor.role.Skills[0]).DoRange + 5f;    // skill one's search
            ActorManager.UpdateTargetList(GameGloble.MainActor.transform.position, reach, GameGloble.MainActor.Camp);
            Assert.Equal(3, ActorManager.GetNearestTarget(GameGloble.MainActor.transform.position, reach).role.ID);
            UIGuiderGlobal.AdvancedTutorialAskFeedBack(false);  // the guide let go, as after No
        }

        [Fact]
        public void AFightIsRecordedFromItsStartSavedUnderANameAndPlayedBackAfterAnotherLoginToItsEndWithoutTheServer()
        {
            // Earlier recordings are deleted so that the single one awaited below is this fight's.
            string video = Path.Combine(GameRecorder.RecordPath, "Video");
            if (Directory.Exists(video))
                Directory.Delete(video, true);
            EnterFullRoom("taper1");
            UIEvent.OnStartGame();
            LoadFight();
            EngineLoop.Run(1f);
            UIGlobal.GUIOnClickSurrenderButton();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME && !GUIBase.GUIConsole.Loading);
            int length = UIGlobal.GameTime;                   // the end screen's time: the fight's length (1442)
            Assert.Contains(GameServerProcess.Output, line => line.Contains("fight of room " + UIGlobal.batlleID + " ends after " + length + " s"));
            EngineLoop.OpenPrefab(typeof(FightEnd));          // the end screen saves the recording
            Engine.RunUntil(() => UIVideoGlobal.TemVideoList.Count == 1);
            UIEvent.OnLeaveFight();
            HallLoaded();

            VideotapeBase taped = UIVideoGlobal.TemVideoList[0];
            Assert.Equal("Valley 3v3", taped.VideoInfo.MapName);
            Assert.Equal("taper1", taped.VideoInfo.HeroName);
            Assert.False(taped.VideoInfo.IsWin);
            UIVideoGlobal.GUIOnSaveVideo(1, taped.VideoID, "First duel");
            // Saving moves the recording from the temporary list to the local one.
            Assert.Empty(UIVideoGlobal.TemVideoList);
            Assert.Equal("First duel", UIVideoGlobal.LocalVideoList.Single().VideoName);

            int recorder = GameGloble.MainActorID;
            GameGloble.myNetwork.Disconnect(false, true);
            EnterHall("taper2", "taper2");
            Engine.RunUntil(() => GameGloble.MainActorID != recorder);   // a later login, of another player: another object id (51)
            int own = GameGloble.MainActorID;
            GameGloble.myNetwork.Disconnect(false, true);     // no server: the packets come from the file
            UIVideoGlobal.GUIOnPlayVideo(2, UIVideoGlobal.LocalVideoList[0].VideoID);
            Assert.True(GameRecorder.Playing);
            LoadFight();
            Assert.Equal(UIGlobal.allPlayerInfo[0].ObjID, GameGloble.MainActor.ObjectID);   // the recorder's hero
            Assert.NotEqual(own, GameGloble.MainActor.ObjectID);
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME && !GUIBase.GUIConsole.Loading);   // the end screen
            Assert.False(UIGlobal.IfOurWin);
            // Played back, the fight ends at the same time it was recorded with.
            Assert.Equal(length, UIGlobal.GameTime);
            UIVideoGlobal.GUIOnOutPlayVideo();                // its leave button
            Assert.False(GameRecorder.Playing);
            // Leaving the playback gives the player back their own object id.
            Assert.Equal(own, GameGloble.MainActorID);
            HallLoaded();
        }

        [Fact]
        public void AFriendsRunningFightIsWatchedFromItsStartToItsEnd()
        {
            GameGloble.myNetwork.Disconnect(false, true);
            GameNetwork friend = NetworkTests.OtherPlayer("fighter8", "Fighter8");   // the friend, who plays
            try
            {
                EnterHall("watcher8", "watcher8");
                UIEvent.OnMakeFriend("Fighter8");
                Engine.RunUntil(() => UIService.Relations.ContainsKey("Fighter8"));   // asked
                friend.SendPlayerNameMessage("watcher8", 502);   // accepted
                friend.SendCreateRoom("Duel", "", 2, 0);
                friend.SendSelectHero(1, 0);
                for (byte seat = 2; seat <= 6; seat++)
                    friend.SendAddAI(seat, 1);
                friend.SendStartGame();
                Engine.RunUntil(() => UIFriendGlobal.Friends.Any(f => f.PlayerName == "Fighter8" && f.State == 2));   // fighting
                // The talk target is a shared static, set before each line.
                UIGlobal.sendTargetType = SocialType.Fight_OurSide;
                friend.SendFightTalk("to my team");
                UIGlobal.sendTargetType = SocialType.Fight_AllSide;
                friend.SendFightTalk("to all");
                EngineLoop.Run(0.5f);
                // The history is cleared so only what the watcher is sent counts below.
                UIRoomGlobal.ChatInfo.Clear();

                HallLoaded();
                GameGloble.JudgMode = true;                       // FriendsControl.IsEnterFriendBattle
                UIFriendGlobal.GUIOnClickWatchBattle("Fighter8");
                LoadFight(typeof(WatchBattleControl));
                Assert.True(UIGlobal.IsJudge);
                // A watcher sits in no seat.
                Assert.Equal(-1, UIRoomGlobal.MyHeroPosition);
                ActorController fighter = GameGloble.FindActor(UIGlobal.allPlayerInfo[0].ObjID);
                Assert.Equal("Fighter8", UIGlobal.allPlayerInfo[0].HeroName);
                Assert.NotNull(fighter);
                Assert.NotSame(GameGloble.MainActor, fighter);    // the judge's own object is none of the heroes
                Assert.Equal(3, UIGlobal.MyArmyList.Count);
                Engine.RunUntil(() => UIRoomGlobal.ChatInfo.Count > 0);   // what was said before the watcher came
                // Only the all-side line reaches the watcher, not the one to the friend's team.
                Assert.Contains("to all", UIRoomGlobal.ChatInfo.Single());

                friend.SendBasePacket(1291);                      // the friend's camp surrenders
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ENDGAME);
                Assert.True(UIGlobal.allPlayerInfo[1].IsWin);
            }
            finally
            {
                // The friend's connection is closed even when an assert fails.
                friend.Disconnect(false, true);
            }
        }
    }
}
