/*
 * Holds the pre-game room state and relays between the room UI and game logic. That state covers
 * ten player slots split into camps of five, hero pools by category, ban tables, summon skills,
 * chat lines and competition stage. UI actions such as seat changes, kicks, AI slots, hero and
 * skin picks, bans, hero swaps and chat go out through delegates or events, each invoked only when
 * a handler is attached. Game-side Game* methods push redraws into the registered GameRoom view
 * and do nothing while it is null. RoomSummonSkill supplies the sort order, and the lookups search
 * RoomSummonSkills by each entry's Index field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal {
    /// <summary>
    /// One summon skill entry in the room's skill picker. Index is the key the lookups below search
    /// by, independent of the entry's position in the list.
    /// </summary>
    public class RoomSummonSkill : System.IComparable<RoomSummonSkill> {
        public int Index;
        public byte LevelLimit;
        public ushort SkillID;
        public ushort IconID;
        public bool Selectable;
        public bool Selected;

        /// <summary>
        /// Puts selectable skills before unselectable ones, and within the same group orders by
        /// ascending LevelLimit. A selectable skill at limit 10 sorts before an unselectable one at
        /// limit 1, and two selectable ones at 7 and 3 sort 3 first. Equal limits compare as 0, so
        /// List.Sort may leave such entries in any order.
        /// </summary>
        public int CompareTo(RoomSummonSkill other) {
            if ((this.Selectable && other.Selectable) || (!this.Selectable && !other.Selectable) ) {
                if( this.LevelLimit < other.LevelLimit ) {
                    return -1;
                }else if( this.LevelLimit == other.LevelLimit ) {
                    return 0;
                }else {
                    return 1;
                }
            }else if( this.Selectable ) {
                return -1;
            }else {
                return 1;
            }
        }
    }

    public class UIRoomGlobal : MonoBehaviour {

        /// <summary>
        /// Target of every Game* refresh method below; each of those skips its work while this is
        /// null.
        /// </summary>
        public static GameRoom theGameRoom = null;

        //room player info
        public static RoomPlayerInfo[] roomPlayers = new RoomPlayerInfo[10];
        /// <summary>
        /// 每个阵营的英雄数(roomPlayers 的一半)
        /// </summary>
        public const int GameCampHeroNumber = 5;

        /// <summary>
        /// Starts at slot 0 until game code assigns the player's own seat.
        /// </summary>
        public static int MyHeroPosition = 0;
        //hero list
        //所有英雄的列表
        public static List<int> TotalAllHeroList = new List<int>();
        /// <summary>
        /// Category views of the hero pool, kept apart from TotalAllHeroList so that filtering can
        /// rebuild them without touching the full list.
        /// </summary>
        public static List<int> AllHeroList = new List<int>();
        public static List<int> AllPHYHeroList = new List<int>();
        public static List<int> AllMAGHeroList = new List<int>();
        public static List<int> AllDEFHeroList = new List<int>();

        public static List<int> BanHeroList = new List<int>();
        /// <summary>
        /// Fixed 256-entry tables, so any index used with them must fall between 0 and 255.
        /// </summary>
        public static byte[] FreeHeros = new byte[256];
        public static byte[] BuyHeros = new byte[256];
		public static byte[] BuyHerosLife=new byte[256];
        public static bool[] ShutHeros = new bool[256];

        public static byte RoomButtonType = 1;
        /// <summary>
        /// Starts at 10, matching the length of roomPlayers.
        /// </summary>
        public static int roomPlayerNum = 10;
        public static MapInfo roomMapinfo = new MapInfo();
     
        public static ushort HeroSkinID = 0;
  
        public static int RandomHeroMoney = 0;
        public static bool IsStartGame = false;
        public static List<string> ChatInfo = new List<string>();

        //hero skill
        public static SKillType skillType = new SKillType();
  
        //room summon skill list
        public static List<RoomSummonSkill> RoomSummonSkills = new List<RoomSummonSkill>();

        public static bool IsCanBanHero = false;

        public static bool IsCompetition = false;
        public static byte CompetitionStage = 0;

        public static OnIntEvent OnClickUpPage;
        public static OnIntEvent OnClickNextPage;
        //**********************hall event*********************************
        public static event OnIntEvent OnLeaveRoom;

        /// <summary>
        /// Leaving sends UIGlobal.ChosenRoomID, so the chosen room must still be set when this
        /// runs.
        /// </summary>
        public static void GUIOnLeaveRoom() {
            if (OnLeaveRoom != null) {
                OnLeaveRoom(UIGlobal.ChosenRoomID);
            }
        }

        /// <summary>
        /// Returning to the hall is just a room leave, with the same room ID argument.
        /// </summary>
        public static void GUIBackToHall() {
            GUIOnLeaveRoom();
        }
        //*********************game event**********************************

        public static event OnNormalEvent OnStartGame;

        public static void GUIInGameFighting() {
            if (OnStartGame != null) {
                OnStartGame();
            }
        }

        /// <summary>
        /// Declared as an event, so code outside this class can only add or remove handlers. Plain
        /// delegate fields such as OnClickChangePosition can also be replaced by assignment, which
        /// drops any earlier handlers.
        /// </summary>
        public static event OnDoubleIntEvent OnSelectedHero;

        /// <summary>
        /// Sends the hero and a skin index together, so both must be known at the time of the pick.
        /// </summary>
        public static void GUIOnSelectedHero(int HeroID, int SkinIndex) {
            if (OnSelectedHero != null) {
                OnSelectedHero(HeroID, SkinIndex);
            }
        }

        public static void GameRefreshRoomPlayersInfo() {
            if (theGameRoom != null) {
                theGameRoom.UpdateTeam();
            }
        }

        public static OnIntEvent OnClickChangePosition;

        public static void GUIOnClickChangeRoomPosition(int RoomIndex) {
            if (OnClickChangePosition != null) {
                OnClickChangePosition(RoomIndex);
            }
        }

        public static OnIntEvent OnClickGetOutPlayer;

        public static void GUIOnClickGetOutPlayer(int RoomIndex) {
            if (OnClickGetOutPlayer != null) {
                OnClickGetOutPlayer(RoomIndex);
            }
        }

        public static OnDoubleIntEvent OnClickAddAIPlayer;

        public static void GUIOnClickAddAIPlayer(int RoomIndex, int AILevel) {
            if (OnClickAddAIPlayer != null) {
                OnClickAddAIPlayer(RoomIndex, AILevel);
            }
        }

        public static OnIntEvent OnClickCloseAI;

        public static void GUIOnClickCloseAI(int RoomIndex) {
            if (OnClickCloseAI != null) {
                OnClickCloseAI(RoomIndex);
            }
        }

        public static OnStringEvent OnInputChatInfo;
        public static void GUIOnClickChatInput(string ChatValue) {
            if (OnInputChatInfo != null) {
                OnInputChatInfo(ChatValue);
            }
        }

        public static OnByteEvent OnSendShortChat;
        public static void GUIOnClickSendShortChat(byte ID) {
            if (OnSendShortChat != null) {
                OnSendShortChat(ID);
            }
        }
        public static void GameRefreshChatLabel() {
            if (theGameRoom != null) {
                theGameRoom.updateChatRecord();
            }
        }

        public static event OnDoubleIntEvent OnClickRoomSkill;
        /// <summary>
        /// Despite its name, this returns nothing: it raises OnClickRoomSkill with the skill ID and
        /// position.
        /// </summary>
        public static void GetRoomSkillID(int SkillID, int Pos) {
            if (OnClickRoomSkill != null) {
                OnClickRoomSkill(SkillID, Pos);
            }
        }

        public static OnIntEvent OnClickHeroHead;
        public static void GUIOnClickRoomHeroHead(int HeroID) {
            if (OnClickHeroHead != null) {
                OnClickHeroHead(HeroID);
            }
        }

        public static OnDoubleIntEvent OnClickHeroSkin;
        /// <summary>
        /// The ushort skin ID widens to int to fit the two-int delegate signature.
        /// </summary>
        public static void GUIOnClickHeroSkinButton(int index, ushort ID) {
            if (OnClickHeroSkin != null) {
                OnClickHeroSkin(index, ID);
            }
        }

        public static void GameRefreshRoomHeroName() {
            if (theGameRoom != null) {
                theGameRoom.SetHeroInfo();
            }
        }

        public static void GameRefreshSkillDescribe() {
            if (theGameRoom != null) {
                theGameRoom.UpdateSkillInfo();
            }
        }

        public static OnNormalEvent OnClickAllHero;
        public static void GUIOnClickAllhero() {
            if (OnClickAllHero != null) {
                OnClickAllHero();
            }
        }

        public static OnNormalEvent OnClickPHYHero;
        public static void GUIOnClicPHYHero() {
            if (OnClickPHYHero != null) {
                OnClickPHYHero();
            }
        }

        public static OnNormalEvent OnClickMAGHero;
        public static void GUIOnClickMAGHero() {
            if (OnClickMAGHero != null) {
                OnClickMAGHero();
            }
        }

        public static OnNormalEvent OnClickDEFhero;
        public static void GUIOnClickDEFHero() {
            if (OnClickDEFhero != null) {
                OnClickDEFhero();
            }
        }

        public static OnNormalEvent OnClickDEFGem;
        public static void GUIOnClickDEFGem() {
            if (OnClickDEFGem != null) {
                OnClickDEFGem();
            }
        }

        public static OnNormalEvent OnClickPHYGem;
        public static void GUIOnClicPHYGem() {
            if (OnClickPHYGem != null) {
                OnClickPHYGem();
            }
        }

        public static OnNormalEvent OnClickMAGGem;
        public static void GUIOnClickMAGGem() {
            if (OnClickMAGGem != null) {
                OnClickMAGGem();
            }
        }

        public static event OnDoubleIntEvent OnSelectedSkills;
        public static void GUIOnSelectedSkills(int skill1, int skill2) {
            if (OnSelectedSkills != null) {
                OnSelectedSkills(skill1, skill2);
            }
        }

        /// <summary>
        /// Scans linearly and returns the first entry whose Index field matches, not the entry at
        /// that list position. It returns null when nothing matches or the list is null.
        /// </summary>
        public static RoomSummonSkill GetRoomSummonSkillByIndex(int index) {
            RoomSummonSkill result = null;
            if (RoomSummonSkills != null) {
                for (int i = 0; i < RoomSummonSkills.Count; ++i) {
                    if (RoomSummonSkills[i].Index == index) {
                        result = RoomSummonSkills[i];
                        break;
                    }
                }
            }
            return result;
        }
    
        /// <summary>
        /// Same Index match as above, but it returns only the skill ID, or 0 when no entry has that
        /// Index.
        /// </summary>
        public static ushort GetSummonSkillIDByIndex(int Index) {
            for (int i = 0; i < RoomSummonSkills.Count; ++i) {
                if (RoomSummonSkills[i].Index == Index) {
                    return RoomSummonSkills[i].SkillID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Only values 1 through 5 map to a message string; any other value yields an empty string.
        /// </summary>
        public static string GetHeroHard(byte value) {
            string result = string.Empty;

            switch (value) {
                case 1: result = UIGlobal.GetMessageStr(1038); break;
                case 2: result = UIGlobal.GetMessageStr(1039); break;
                case 3: result = UIGlobal.GetMessageStr(1040); break;
                case 4: result = UIGlobal.GetMessageStr(1041); break;
                case 5: result = UIGlobal.GetMessageStr(1042); break;
            }

            return result;
        }

        /// <summary>
        /// Looks the skin up through Game.HeroList, so it adds nothing beyond that call.
        /// </summary>
        public static ushort GetHeroSkinFaceID(byte index, ushort ID) {
            return Game.HeroList.GetHeroSkins(index, ID);
         }

        public static OnNormalEvent OnRandomHero;
        public static void GUIOnRandomHero() {
            if (OnRandomHero != null) {
                OnRandomHero();
            }
        }

        public static void GameUpdateRoomFriendList() {
            if (theGameRoom != null) {
                theGameRoom.UpdateFriendList();
            }
        }

        //*********************An Update For Hero Pool ****************
        #region An Update For Hero Pool

        public static void GameUpdateHeroPool() {
            if (theGameRoom != null) {
                theGameRoom.UpdateHeroPool();
            }
         }

         /// <summary>
         /// IsBan tells the view which mode to show the hero pool in.
         /// </summary>
         public static void GameUpdateHeroPoolType(bool IsBan) {
            if (theGameRoom != null) {
                theGameRoom.UpdateHeroPoolType(IsBan);
            }
        }

        public static OnIntEvent OnBanHero;
        public static void GUIOnClickSendBanHero(int HeroID) {
            if (OnBanHero != null) {
                OnBanHero(HeroID);
            }
        }

        public static void GameSetBanButtonActive(bool active, byte banSeatID) {
            if (theGameRoom != null) {
                theGameRoom.SetBanButtonActive(active, banSeatID);
            }
        }

        public static void GameUpdateAlreadyBanHero() {
            if (theGameRoom != null) {
                theGameRoom.UpdateAlreadyBanHero();
            }
        }

        public static void GameSetBanHeroCountDown(byte index) {
            if (theGameRoom != null) {
                theGameRoom.SetBanHeroCountDown(index);
            }
        }

        public static void GameCloseBanHeroScene() {
            if (theGameRoom != null) {
                theGameRoom.CloseBanHeroScene();
            }
        }

        public static void GameSetHeroListDrak() {
            if (theGameRoom != null) {
                theGameRoom.SetHeroListDarkOnBanHeroList();
            }
        }

        public static void GameSetChooseHeroOrder(int index) {
            if (theGameRoom != null) {
                theGameRoom.SetChooseHeroOrder(index);
            }
        }

        public static void GameSetStartButtonActive(bool active) {
            if (theGameRoom != null) {
                theGameRoom.SetStartButtonActive(active);
            }
        }

        public static string RoomStartButtonTxt;
        #endregion

        //*********************************Change Hero Info****************
        #region Change Hero Info
        public static OnByteEvent OnQueryChangeHero;
        public static void GUIOnQueryHero(byte seatID) {
            if (OnQueryChangeHero != null) {
                OnQueryChangeHero(seatID);
            }
        }

        /// <summary>
        /// The query result directly enables or disables the change-hero button.
        /// </summary>
        public static void QueryChangeHeroResult(bool result) {
            if (theGameRoom != null) {
                theGameRoom.SetChangeHeroButtonActive(result);
            }
        }

        public static Room_HeroType heroType = new Room_HeroType();
        public static OnByteEvent OnSendChangeHero;
        public static void GUIOnSendChangeHero(byte seatID) {
            if (OnSendChangeHero != null) {
                OnSendChangeHero(seatID);
            }
        }

        public static OnByteEvent OnSendResultChangeHero;
        /// <summary>
        /// The answer is forwarded as the raw byte, with no conversion to bool.
        /// </summary>
        public static void GUIOnAskChangeHero(byte IsOk) {
            if (OnSendResultChangeHero != null) {
                OnSendResultChangeHero(IsOk);
            }
        }

        public static void GameUpdateChangeHeroScene(byte stage, byte side, byte seatID) {
            if (theGameRoom != null) {
                theGameRoom.UpdateChangeHeroScene(stage, side, seatID);
            }
        }

        public static void GameCloseBanSprite() {
            if (theGameRoom != null) {
                theGameRoom.CloseBanSprite();
            }
        }
        #endregion
    }
}
