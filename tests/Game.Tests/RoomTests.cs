/*
 * Exercises rooms and matching through the game's UI globals and screens against the running
 * server, some tests adding extra connections from NetworkTests.OtherPlayer as other players. Each
 * step waits with Engine.RunUntil on the game state, the UI's lists or the server's log. A test
 * that created or matched into a room goes back to the hall at its end, and tests that add players
 * close them in finally blocks so a failure leaves no connection open.
 */
using System;
using System.Linq;
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rooms and matching through the game's own UI events and handlers, against the server stand-in.</summary>
    public class RoomTests : MessagesTest
    {
        /// <summary>
        /// Waits for the hall state, so the next step starts from the hall and not while the
        /// request is in flight.
        /// </summary>
        static void LeaveRoom()
        {
            UIRoomGlobal.GUIBackToHall();
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_HALL);
        }

        [Fact]
        public void ACreatedRoomIsListedAndTakesAFreeHeroAndABotButNoHeroNeitherOwnedNorFree()
        {
            EnterHall("roomer1", "Roomer");
            UIGlobal.GUIOnCreateRoom("Arena", "pw1234", 2, 0);
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM);
            UIGlobal.GUIOnUpdateRoomList(0);
            Engine.RunUntil(() => UIGlobal.roomList.Exists(room => room.RoomName == "Arena"));
            RoomListNode listed = UIGlobal.roomList.Find(room => room.RoomName == "Arena");
            Assert.Equal("Roomer", listed.Owner);
            // Created with a password, the room is listed as locked.
            Assert.True(listed.IsLock);
            Assert.Equal(6, listed.PlayerMaxCount);

            UIRoomGlobal.GUIOnSelectedHero(1, 0);
            Engine.RunUntil(() => UIRoomGlobal.roomPlayers[0].HeroID == 1);
            UIRoomGlobal.GUIOnSelectedHero(3, 0);          // the Archer: to be bought
            UIRoomGlobal.GUIOnClickAddAIPlayer(2, 1);
            Engine.RunUntil(() => UIRoomGlobal.roomPlayers[2].Active && UIRoomGlobal.roomPlayers[2].IsAI);

            // Seat 0 still has hero 1: the later choice of hero 3 was not taken.
            Assert.Equal(1, UIRoomGlobal.roomPlayers[0].HeroID);
            Assert.Equal(3, UIRoomGlobal.roomPlayers[2].HeroID);   // the bot's: the last hero its camp lacks
            LeaveRoom();
        }

        [Fact]
        public void ACompetitionRoomRefusedForTooFewHeroesIsNotEnteredByTheNextEnter()
        {
            // The game's own connection is closed before the other two players connect on theirs.
            GameGloble.myNetwork.Disconnect(false, true);
            GameNetwork owner = NetworkTests.OtherPlayer("roomer3", "Roomer3");
            GameNetwork referee = NetworkTests.OtherPlayer("roomer4", "Roomer4");
            try
            {
                owner.SendCreateRoom("Plain", "", 2, 0);
                // Waiting on the server's log orders the two creations, Plain before Cup.
                Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("create room 'Plain'")));
                referee.SendCreateRoom("Cup", "", 2, 1);
                EnterHall("roomer5", "Roomer5");
                GameObject rooms = UnityEngine.EngineLoop.OpenPrefab(typeof(SelfGame)).gameObject;
                UIGlobal.GUIOnUpdateRoomList(0);
                Engine.RunUntil(() => UIGlobal.roomList.Exists(room => room.RoomName == "Cup"));
                // The list index names the row's object below, and the room ID is what the
                // server's log shows on an enter: index 1 gives the row "001Room".
                int cup = UIGlobal.roomList.FindIndex(room => room.RoomName == "Cup");
                ushort cupID = UIGlobal.roomList[cup].RoomID;

                rooms.SendMessage("OnClickChooseRoom", GameObject.Find(cup.ToString("000") + "Room"), SendMessageOptions.RequireReceiver);
                rooms.SendMessage("OnClickEnterRoom", null, SendMessageOptions.RequireReceiver);
                Assert.Contains(UIGlobal.GetMessageStr(130), messages);
                rooms.SendMessage("OnClickEnterRoom", null, SendMessageOptions.RequireReceiver);   // nothing chosen now
                // Emptying the list first makes a non-empty list mean the new answer came, so both
                // enters have been handled by the server before its log is checked.
                UIGlobal.roomList.Clear();
                UIGlobal.GUIOnUpdateRoomList(0);   // answered after what was sent before it
                Engine.RunUntil(() => UIGlobal.roomList.Count > 0);
                UnityEngine.Object.DestroyImmediate(rooms);
                Assert.DoesNotContain(GameServerProcess.Output, line => line.Contains("enter room " + cupID + ":"));
            }
            finally
            {
                owner.Disconnect(false, true);
                referee.Disconnect(false, true);
            }
        }

        [Fact]
        public void AMatchRequestWithNoOneElseWaitingIsAnsweredWithARoomOfBots()
        {
            EnterHall("matcher1", "Matcher");
            HallSports sports = (HallSports)UnityEngine.EngineLoop.OpenPrefab(typeof(HallSports));   // the hall's fight page
            sports.OnClick3V3PVEButton();
            Engine.RunUntil(() => UIGlobal.IsMatching);
            Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM);
            UnityEngine.Object.DestroyImmediate(sports.gameObject);

            Assert.Equal(PlayerState.Game, UIPlayerGlobal.MainPlayerState);
            // Six seats: the loop expects every one but the player's own to be an active bot, so
            // with MyHeroPosition 2, seats 0, 1 and 3 to 5 are bots.
            Assert.Equal(6, UIRoomGlobal.roomPlayerNum);
            Assert.Equal("Matcher", UIRoomGlobal.roomPlayers[UIRoomGlobal.MyHeroPosition].Name);
            for (int i = 0; i < 6; i++)
                Assert.Equal(i != UIRoomGlobal.MyHeroPosition, UIRoomGlobal.roomPlayers[i].Active && UIRoomGlobal.roomPlayers[i].IsAI);
            LeaveRoom();
        }

        [Fact]
        public void ATutorialsRoomIsLeftOutOfTheRoomList()
        {
            GameGloble.myNetwork.Disconnect(false, true);
            GameNetwork learner = NetworkTests.OtherPlayer("learner2", "Learner2");
            try
            {
                learner.SendCreateRoom("Guider", "Guider", 3, 0);   // as the tutorial makes its room (UIGuiderGlobal)
                // The server's log line confirms the room is made before the game's player logs in
                // and asks for the list.
                Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("create room 'Guider' map 3 with a password: made")));
                EnterHall("roomer2", "Roomer2");
                UIGlobal.GUIOnCreateRoom("Open", "", 2, 0);
                Engine.RunUntil(() => GameGloble.gameState == GameState.GAME_ROOM);
                UIGlobal.GUIOnUpdateRoomList(0);
                Engine.RunUntil(() => UIGlobal.roomList.Exists(room => room.RoomName == "Open"));
                // Open being listed shows the answer came, so Guider's absence is not just a list
                // not yet filled.
                Assert.DoesNotContain(UIGlobal.roomList, room => room.RoomName == "Guider");
                LeaveRoom();
            }
            finally
            {
                learner.Disconnect(false, true);
            }
        }
    }
}
