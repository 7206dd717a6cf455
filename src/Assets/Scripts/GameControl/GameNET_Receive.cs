/*
 * Handles incoming room, settlement and in-battle messages for the game client. Most handlers read
 * fields from the shared netMessage buffer, either at fixed byte offsets or by overlaying a packet
 * struct with MyCommon.BytesToStruct. They then write into static state such as
 * UIRoomGlobal.roomPlayers, UIGlobal, UIPlayerGlobal and GameGloble.ActorData and ask the UI to
 * refresh. Room handlers turn the server's 1-based seat byte into a zero-based slot and drop the
 * message unless the slot lies in 0..maxConnectCount-1. The reconnect flow depends on
 * HandleActorData and a start-game message both arriving, in either order, before loading is
 * acknowledged.
 */
using UnityEngine;
using System.Net.Sockets;
using GUIGlobal;
using GUIBase;
using GameUI;
using MyNetwork;
using GameEngine;
using Game.MessagePacket;

namespace Game
{
    public partial class GameNetwork
    {
        /// <summary>
        /// Returns the client from a room to the hall. Competition ban state is cleared first and
        /// unconditionally; the switch to the hall only happens while gameState is GAME_ROOM.
        /// </summary>
        internal void HandleLeaveRoom()
        {
            // Runs whatever the current game state is, so a competition room's ban list and ban
            // scene are torn down even when the later hall switch is skipped or deferred.
            if (UIRoomGlobal.IsCompetition)
            {
                //竞技场中的房间
                UIRoomGlobal.BanHeroList.Clear();
                // Clearing the flag here means a second call, such as the deferred retry below,
                // skips this block instead of closing the ban scene again.
                UIRoomGlobal.IsCompetition = false;
                UIRoomGlobal.GameCloseBanHeroScene();
            }

            if (GameGloble.gameState == GameState.GAME_ROOM)
            {
                // Switching panels while loading is still in progress is avoided. The leave is
                // postponed instead.
                if (GUIConsole.Loading || ResourceManager.sharedManager.IsLoading)
                {
                    //等待一定时间后，回到大厅
                    if (GameGloble.localMessageLoop != null)
                    {
                        // Posts JudgeFai with a 2.0 delay to the local message loop and returns
                        // without changing state. If the loop is null, execution falls through and
                        // leaves the room immediately, even during loading.
                        GameGloble.localMessageLoop.AddMessage(MessageCode.JudgeFai, 2.0f);
                        return;
                    }
                }

                // Old UI data is cleared before OnGameEnd subscribers run, so they see the cleaned
                // state.
                UIGlobal.ClearUIOldData();
                //游戏结束
                if (OnGameEnd != null)
                    OnGameEnd();

                UIPlayerGlobal.MainPlayerState = PlayerState.Leisure;
                // The state changes before the hall panel is loaded. A later HandleLeaveRoom
                // therefore no longer passes the GAME_ROOM check and does nothing beyond the
                // competition cleanup.
                GameGloble.gameState = GameState.GAME_HALL;

                if (GameGloble.capsTest != null)
                {
                    // Recording is started only when capsTest exists; with a null capsTest this
                    // step is skipped.
                    GameGloble.capsTest.StartRecord("Hall");
                }

                UIGlobal.GameShowRoundLoad();
                UIService.LoadHallPanel();
            }
        }

        /// <summary>
        /// 别的玩家离开房间
        /// </summary>
        void HandlePlayerLeaveRoom()
        {
            // The ban list is cleared at entry and again at the end of the competition branch.
            // With no competition, only this first clear takes effect.
            UIRoomGlobal.BanHeroList.Clear();

            //玩家位置
            int index = netMessage.GetInt8(4) - 1;

            // The seat byte is 1-based. A byte of 3 gives slot 2, while a byte of 0 gives -1 and
            // is rejected, so the slot reset below is skipped but the competition handling still
            // runs.
            if (index >= 0 && index < maxConnectCount)
            {
                // The slot is emptied field by field: inactive, with hero, state and skin all
                // zero, which is the same reset HandlePlayerCancelReady and the change-seat
                // handler partly apply.
                UIRoomGlobal.roomPlayers[index].Active = false;
                UIRoomGlobal.roomPlayers[index].HeroID = 0;
                UIRoomGlobal.roomPlayers[index].State = 0;
                UIRoomGlobal.roomPlayers[index].SkinID = 0;

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }

            if (UIRoomGlobal.IsCompetition)
            {
                UIRoomGlobal.GameCloseBanHeroScene();

                // When CompetitionStage is 0 or more, one player leaving resets hero choices for
                // every seat. The whole pick sequence restarts from stage 0.
                if (UIRoomGlobal.CompetitionStage >= 0)
                {
                    for (int i = 0; i < UIRoomGlobal.roomPlayers.Length; i++)
                    {
                        // Only the leaving player's slot is deactivated. The other seats stay
                        // active and just lose their hero, skin and ready state.
                        if(i == index)
                        {
                            UIRoomGlobal.roomPlayers[i].Active = false;
                        }

                        UIRoomGlobal.roomPlayers[i].HeroID = 0;
                        UIRoomGlobal.roomPlayers[i].State = 0;
                        UIRoomGlobal.roomPlayers[i].SkinID = 0;

                        // The refresh sits inside the loop, so it runs once per seat in
                        // roomPlayers.
                        UIRoomGlobal.GameRefreshRoomPlayersInfo();
                    }                   

                    UIRoomGlobal.CompetitionStage = 0;
                    UIRoomGlobal.GameCloseBanSprite();
                    // An order of -1 is passed, which is the same value MyHeroPosition takes for a
                    // non-playing client in HandlePlayerIsJudge.
                    UIRoomGlobal.GameSetChooseHeroOrder(-1); 

                    // The start button is shown only when MyHeroPosition is negative. Any seated
                    // client (position 0 or more) gets it hidden.
                    UIRoomGlobal.GameSetStartButtonActive(UIRoomGlobal.MyHeroPosition < 0);
                }

                UIRoomGlobal.BanHeroList.Clear();
            }
        }

        /// <summary>
        /// 房主改变
        /// </summary>
        void HandleRoomOwnerChange()
        {
            // The byte is converted from 1-based to zero-based and bounds-checked in the same way
            // as the other room handlers.
            int index = netMessage.GetInt8(4) - 1;

            if (index >= 0 && index < maxConnectCount)
            {
                // State values written in this file are 0 (HandlePlayerCancelReady), 1
                // (HandlePlayerReady and HandleAddAI) and 2 here for the new owner.
                UIRoomGlobal.roomPlayers[index].State = 2;

                // Only when the new owner is the local player does the button switch to the start
                // text with RoomButtonType 0. Other clients keep their current button.
                if (UIRoomGlobal.MyHeroPosition == index)
                {
                    UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(UIService.GAME_STRING_INDEX.ROOM_START_GAME);
                    UIRoomGlobal.RoomButtonType = 0;
                }

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 换位
        /// </summary>
        void HandlePlayerChangeSeat()
        {
            PktByte2 data = new PktByte2();
            // PktByte2 is overlaid on the whole message buffer. Byte1 is the current 1-based seat
            // and Byte2 the 1-based target seat.
            data = (PktByte2)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());

            //玩家位置
            int index = data.Byte1 - 1;
            //换座位
            int seat1 = data.Byte2 - 1;

            // Both seats must be in range. If either is rejected, the move is ignored, including
            // any update of MyHeroPosition.
            if (index >= 0 && index < maxConnectCount && seat1 >= 0 && seat1 < maxConnectCount)
            {
                // The target slot receives the entry from the source slot before the source is
                // cleared. This order keeps the mover's data, such as name and state, at the new
                // seat.
                UIRoomGlobal.roomPlayers[seat1] = UIRoomGlobal.roomPlayers[index];

                //换覆盖一样
                if (index % 2 != seat1 % 2)
                {
                    // When the parity of the two slot indices differs, for example moving from
                    // slot 0 to slot 3, the hero and skin at the new seat are zeroed. A move from
                    // slot 0 to slot 2 keeps them.
                    UIRoomGlobal.roomPlayers[seat1].HeroID = 0; 
                    UIRoomGlobal.roomPlayers[seat1].SkinID = 0;
                }

                // The old seat is marked inactive with no hero or skin. Its State field is left
                // untouched here.
                UIRoomGlobal.roomPlayers[index].Active = false;
                UIRoomGlobal.roomPlayers[index].HeroID = 0;
                UIRoomGlobal.roomPlayers[index].SkinID = 0;

                if (index == UIRoomGlobal.MyHeroPosition)
                {
                    // The local seat index is followed, so later checks against MyHeroPosition
                    // (ready, owner change, settlement) use the new slot.
                    UIRoomGlobal.MyHeroPosition = seat1;
                }

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 添加电脑玩家
        /// </summary>
        void HandleAddAI()
        {
            int seat = netMessage.GetInt8(4);
            // The seat byte packs two values. The upper four bits give the AI type and the lower
            // four bits the 1-based seat, so 0x23 means type 2 in seat 3, which is slot 2.
            int aiType = seat >> 4;
            seat = seat & 0x0f;
            // The byte at offset 5 is the hero the AI uses, stored directly as HeroID.
            byte heroID = netMessage.GetInt8(5);

            //玩家位置
            int index = seat - 1;

            if (index >= 0 && index < maxConnectCount)
            {
                UIRoomGlobal.roomPlayers[index].Active = true;

                switch (aiType)
                {
                    // Each AI type from 1 to 3 gets its own message string as the name. Any other
                    // type leaves the slot's previous Name unchanged.
                    case 1:
                        UIRoomGlobal.roomPlayers[index].Name = UIGlobal.GetMessageStr(UIGlobal.GAME_MESSAGE_INDEX.ADD_AI_1);
                        break;
                    case 2:
                        UIRoomGlobal.roomPlayers[index].Name = UIGlobal.GetMessageStr(UIGlobal.GAME_MESSAGE_INDEX.ADD_AI_2);
                        break;
                    case 3:
                        UIRoomGlobal.roomPlayers[index].Name = UIGlobal.GetMessageStr(UIGlobal.GAME_MESSAGE_INDEX.ADD_AI_3);
                        break;
                }                 
                UIRoomGlobal.roomPlayers[index].IsAI = true;
                UIRoomGlobal.roomPlayers[index].HeroID = heroID;
                // An added AI is set straight to State 1, the same value HandlePlayerReady writes.
                UIRoomGlobal.roomPlayers[index].State = 1; 

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 玩家选择英雄
        /// </summary>
        void HandlePlayerSelectHero()
        {
            //玩家位置
            int index = netMessage.GetInt8(4) - 1;
            // The bytes at offsets 5 and 6 hold the hero and skin. Both are single bytes, so
            // SkinID is at most 255 here.
            byte heroID = netMessage.GetInt8(5);
            int skinID = netMessage.GetInt8(6);

            // Out-of-range seats are dropped. The hero and skin are stored only for a valid slot,
            // with no check on the local player.
            if (index >= 0 && index < maxConnectCount)
            {
                UIRoomGlobal.roomPlayers[index].HeroID = heroID;
                UIRoomGlobal.roomPlayers[index].SkinID = skinID;
                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 玩家准备
        /// </summary>
        void HandlePlayerReady()
        {
            //玩家位置
            int index = netMessage.GetInt8(4) - 1;

            if (index >= 0 && index < maxConnectCount)
            {
                // The state changes for any valid seat. The button text and type change only when
                // the seat is the local player's.
                UIRoomGlobal.roomPlayers[index].State = 1;

                if (index == UIRoomGlobal.MyHeroPosition)
                {
                    // While matching, the button text is emptied and the room label shows its true
                    // variant; otherwise the ready text is shown with the false variant. Both
                    // paths end with RoomButtonType 2.
                    if (UIGlobal.IsMatching)
                    {
                        UIRoomGlobal.RoomStartButtonTxt = string.Empty;
                        // theGameRoom is null-checked, so a ready message with no room view still
                        // updates the stored text and type.
                        if (UIRoomGlobal.theGameRoom != null)
                        {
                            UIRoomGlobal.theGameRoom.SetStartLabelString(true);
                        }
                    }
                    else
                    {
                        UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(UIService.GAME_STRING_INDEX.ROOM_READY_GAME);
                        if (UIRoomGlobal.theGameRoom != null)
                        {
                            UIRoomGlobal.theGameRoom.SetStartLabelString(false);
                        }
                    }
                    UIRoomGlobal.RoomButtonType = 2;
                }

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 玩家取消准备
        /// </summary>
        void HandlePlayerCancelReady()
        {
            //玩家位置
            int index = netMessage.GetInt8(4) - 1;

            if (index >= 0 && index < maxConnectCount)
            {
                // The seat drops back to State 0. For the local player, the button shows the
                // unready text with RoomButtonType 1, which pairs with type 2 set on ready.
                UIRoomGlobal.roomPlayers[index].State = 0;

                if (index == UIRoomGlobal.MyHeroPosition)
                {
                    UIRoomGlobal.RoomStartButtonTxt = UIService.GetUITxt(UIService.GAME_STRING_INDEX.ROOM_UNREADY_GAME);
                    UIRoomGlobal.RoomButtonType = 1;
                }

                UIRoomGlobal.GameRefreshRoomPlayersInfo();
            }
        }

        /// <summary>
        /// 房间说话
        /// </summary>
        void HandleRoomPlayerTalk()
        {
            //说话角色ID
            string sendID = netMessage.GetDelphiStringByUTF8(4);
            // The sender id is read as a UTF-8 length-prefixed string from offset 4. The chat body
            // is read from offset 23 through the end of the message, so its length is msgSize() -
            // 23.
            int mySIze = 23;
            //对话内容
            string memo = netMessage.GetString(mySIze, netMessage.msgSize() - mySIze);

            // Each line is stored with color markup around the sender name and body. The room view
            // is then told to redraw the chat record.
            UIRoomGlobal.ChatInfo.Add("[EBCB92]" + string.Format("[FFFFFF]{0}:[-]", sendID) + memo + "[-]");
            UIRoomGlobal.theGameRoom.updateChatRecord(); 
        }

        /// <summary>
        /// 密码错误
        /// </summary>
        void HandleRoomPasswordWrong()
        {
            // Only a notice bar is shown. No room or seat state changes on a wrong password.
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(UIGlobal.GAME_MESSAGE_INDEX.ROOM_PASSWORD_ERROR), null);
        }

        /// <summary>
        /// 结算信息
        /// </summary>
        void HandleCopyEndPlayerValues()
        {
            // Builds the end-of-match summary without level data. Experience is added, but the
            // level stays the same, so PreLv and NowLv are equal and IsPlayerLv is false.
            PktPlayerValues data = new PktPlayerValues();
            data = (PktPlayerValues)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());

            UIGlobal.batlleID = data.copyGUID;        //战斗ID
            UIGlobal.GameMvpSeat = data.mvpSeatID;     //MVP位置

            UIGlobal.BaseMoney = data.goldBase;        //固定奖励  
            UIGlobal.ActivityMoney = data.goldSystem;       //时段/活动奖励
            UIGlobal.FirstWin = data.goldFirstWin;        //首胜奖励 
            UIGlobal.VipMoney = data.goldVIP;            //VIP奖励
            UIGlobal.DoubleMoneyCard = data.goldItemBuff;       //双倍金币卡
            UIGlobal.MonthCardMoney = data.goldMonthCard;         //月卡玩家奖励
            UIGlobal.IsPlayerLv = false;

            UIGlobal.RewardEXp = data.addExp;	            // 奖励的经验	整型
            UIGlobal.RewardMoney = data.addGold;           // 奖励的金钱	整型
            // The packet stores the fighting-score change offset by 100. A value of 112 gives +12
            // and 95 gives -5. The cast to short keeps it signed for the addition below.
            UIGlobal.StrengthScore = (short)(data.addFightingScore - 100);
            UIGlobal.PreLv = UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel;		    //玩家原来等级
            UIGlobal.NowLv = UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel;            //玩家现在等级
            UIGlobal.PreExp = UIPlayerGlobal.TheHallPersonalInfo.PlayerExp;           //原先经验
            // Per-seat rewards are written only when the local player has a seat and an entry
            // exists. In judge mode MyHeroPosition is -1, so this block is skipped.
            if (UIGlobal.allPlayerInfo != null && UIRoomGlobal.MyHeroPosition >= 0 && UIGlobal.allPlayerInfo[UIRoomGlobal.MyHeroPosition] != null)
            {
                AllPlayersInfo tmpInfo = UIGlobal.allPlayerInfo[UIRoomGlobal.MyHeroPosition];
                tmpInfo.RewardMoney = data.addGold;
                tmpInfo.RewardEXp = data.addExp;
                tmpInfo.Sword = data.addFightingScore - 100;
                // The score change and MVP count go only to the ladder of the match type just
                // played, 3v3 or 5v5. Other match types update neither.
                if (UIGlobal.LastGameModel == MatchingType.PVP_3V3_Single)
                {
                    GameGloble.PlayerInfo.FightingScore3v3 += (short)tmpInfo.Sword;
                    UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity3v3 = GameGloble.PlayerInfo.FightingScore3v3;
                    // mvpSeatID is 1-based while SeatID is compared as zero-based. MVP seat 4
                    // matches the player whose SeatID is 3.
                    if (UIGlobal.GameMvpSeat - 1 == tmpInfo.SeatID)
                    {
                        GameGloble.PlayerInfo.MVPScore3v3++;
                        UIPlayerGlobal.TheHallPersonalInfo.MVPScore3v3 = GameGloble.PlayerInfo.MVPScore3v3;
                    }
                }
                else if (UIGlobal.LastGameModel == MatchingType.PVP_5V5_Single)
                {
                    GameGloble.PlayerInfo.FightingScore5v5 += (short)tmpInfo.Sword;
                    UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity5v5 = GameGloble.PlayerInfo.FightingScore5v5;
                    if (UIGlobal.GameMvpSeat - 1 == tmpInfo.SeatID)
                    {
                        GameGloble.PlayerInfo.MVPScore5v5++;
                        UIPlayerGlobal.TheHallPersonalInfo.MVPScore5v5 = GameGloble.PlayerInfo.MVPScore5v5;
                    }
                }
            }
            // End statistics are refreshed after the reward fields above are set, so the panel
            // reads the new values.
            UIGlobal.GameUpdateEndStatistics(); 

            // Persistent totals change only outside replay playback. Watching a recorded match
            // shows rewards without adding them to the account.
            if (UIPlayerGlobal.TheHallPersonalInfo != null && !GameRecorder.Playing)
            {
                GameGloble.PlayerInfo.Gold += data.addGold;
                UIPlayerGlobal.TheHallPersonalInfo.PlayerGold += data.addGold;
                UIPlayerGlobal.TheHallPersonalInfo.PlayerExp += data.addExp;
                UIPlayerGlobal.TheHallPersonalInfo.TotalKill += data.addKiller;
                UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill += data.addAssist;
                UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier += data.addKillMonster;

                // Achievement progress is set to the new running totals, not to the per-match
                // increments.
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_KILLER, UIPlayerGlobal.TheHallPersonalInfo.TotalKill);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_ASSIST, UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_KILL_MONSTER, UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier);
            }
        }

        /// <summary>
        /// 结算信息
        /// </summary>
        void HandleCopyEndPlayerValuesEx()
        {
            // The extended settlement also carries the player's level and experience after the
            // match as absolute values, in addition to the same reward fields as
            // HandleCopyEndPlayerValues.
            PktPlayerValuesEx data = new PktPlayerValuesEx();
            data = (PktPlayerValuesEx)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());

            if (UIGlobal.theHallControl != null)
            {
                UIGlobal.theHallControl.SetAbilityMessageActive(AbilityGlobal.IsAbilityTip);
            }

            UIGlobal.batlleID = data.copyGUID;        //战斗ID
            UIGlobal.GameMvpSeat = data.mvpSeatID;     //MVP位置                                    
            UIGlobal.BaseMoney = data.goldBase;        //固定奖励  
            UIGlobal.ActivityMoney = data.goldSystem;       //时段/活动奖励
            UIGlobal.FirstWin = data.goldFirstWin;        //首胜奖励 
            UIGlobal.VipMoney = data.goldVIP;            //VIP奖励
            UIGlobal.DoubleMoneyCard = data.goldItemBuff;       //双倍金币卡
            UIGlobal.MonthCardMoney = data.goldMonthCard;         //月卡玩家奖励

            // The level-up check compares with the stored level before it is overwritten further
            // down. That overwrite must stay after both this check and the SDK log, or neither
            // would ever see a difference.
            if (UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel != data.level)
            {
                UIGlobal.IsPlayerLv = true;

                if (UIGlobal.GetLvUpdata != null)
                {
                    // The level-up callback gets the new level only when a subscriber exists. The
                    // IsPlayerLv flag is set either way.
                    UIGlobal.GetLvUpdata(data.level);
                }
            }

            UIGlobal.RewardEXp = data.addExp;	            // 奖励的经验	整型
            UIGlobal.RewardMoney = data.addGold;            // 奖励的金钱	整型
            UIGlobal.StrengthScore = (short)(data.addFightingScore - 100);
            // PreLv and PreExp are captured before the update block, so the summary can show the
            // change from, say, level 9 to level 10.
            UIGlobal.PreLv = UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel;		    //玩家原来等级
            UIGlobal.NowLv = data.level;     	            // 奖励后的玩家等级
            UIGlobal.PreExp = UIPlayerGlobal.TheHallPersonalInfo.PlayerExp;           //原先经验
            if (UIGlobal.allPlayerInfo != null && UIRoomGlobal.MyHeroPosition >= 0 && UIGlobal.allPlayerInfo[UIRoomGlobal.MyHeroPosition] != null)
            {
                AllPlayersInfo tmpInfo = UIGlobal.allPlayerInfo[UIRoomGlobal.MyHeroPosition];
                tmpInfo.RewardMoney = data.addGold;
                tmpInfo.RewardEXp = data.addExp;
                tmpInfo.Sword = data.addFightingScore - 100;
                if (UIGlobal.LastGameModel == MatchingType.PVP_3V3_Single)
                {
                    GameGloble.PlayerInfo.FightingScore3v3 += (short)tmpInfo.Sword;
                    UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity3v3 = GameGloble.PlayerInfo.FightingScore3v3;
                    if (UIGlobal.GameMvpSeat - 1 == tmpInfo.SeatID)
                    {
                        GameGloble.PlayerInfo.MVPScore3v3++;
                        UIPlayerGlobal.TheHallPersonalInfo.MVPScore3v3 = GameGloble.PlayerInfo.MVPScore3v3;
                    }
                }
                else if (UIGlobal.LastGameModel == MatchingType.PVP_5V5_Single)
                {
                    GameGloble.PlayerInfo.FightingScore5v5 += (short)tmpInfo.Sword;
                    UIPlayerGlobal.TheHallPersonalInfo.PlayerFinghtingCapacity5v5 = GameGloble.PlayerInfo.FightingScore5v5;
                    if (UIGlobal.GameMvpSeat - 1 == tmpInfo.SeatID)
                    {
                        GameGloble.PlayerInfo.MVPScore5v5++;
                        UIPlayerGlobal.TheHallPersonalInfo.MVPScore5v5 = GameGloble.PlayerInfo.MVPScore5v5;
                    }
                }
            }
            UIGlobal.GameUpdateEndStatistics();

            //运营平台升级日志
            if (UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel != data.level)
            {
                // The platform level-up log sends the decrypted GUIID, the player's nickname and
                // gold, server id and name, and the faction name. It runs only when the level
                // changed.
                SDKManager.SDKLevelUp(UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIID)
                    , UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName
                    , data.level
                    , UILoginGlobal.MyServerID
                    , UILoginGlobal.MyServerName
                    , UIPlayerGlobal.TheHallPersonalInfo.PlayerGold
                    , 1
                    , UIGuildGlobal.TheFactionInfo.TheFactionData.FactionName
                    );
            }

            //录像不更新数据
            if (UIPlayerGlobal.TheHallPersonalInfo != null && !GameRecorder.Playing)
            {
                // Level and experience are replaced with the packet's absolute values, while gold
                // is still added as an increment.
                GameGloble.PlayerInfo.Level = data.level;
                GameGloble.PlayerInfo.Exp = data.exp;
                GameGloble.PlayerInfo.Gold += data.addGold;
                UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel = data.level;
                UIPlayerGlobal.TheHallPersonalInfo.PlayerExp = data.exp;
                // LevelExps is indexed by level minus one, so level 5 reads entry 4 for the
                // experience cap.
                UIPlayerGlobal.TheHallPersonalInfo.PlayerMaxExp = DataConst.LevelExps[data.level - 1];
                UIPlayerGlobal.TheHallPersonalInfo.PlayerGold += data.addGold;
                UIPlayerGlobal.TheHallPersonalInfo.TotalKill += data.addKiller;
                UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill += data.addAssist;
                UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier += data.addKillMonster;

                // The new level is passed on to the summon-skill list and the magic-stone slots,
                // which are refreshed here.
                UIService.UpdateRoomSummonSkills();
                UICache.MagicStonesPage.OpenSlots(data.level);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_PLAYER_LEVEL, UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_KILLER, UIPlayerGlobal.TheHallPersonalInfo.TotalKill);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_ASSIST, UIPlayerGlobal.TheHallPersonalInfo.TotalHelpKill);
                UIAchievementGlobal.SetAchievementListPregressCount(DBAchievements.INDEX_ALL_KILL_MONSTER, UIPlayerGlobal.TheHallPersonalInfo.TotalKillSoldier);
            }
        }

        /// <summary>
        /// 角色信息
        /// </summary>
        void HandleActorData()
        {
            // The actor record starts at offset 7 and runs to the end of the message. Its length
            // is msgSize() - 7.
            byte[] msgBuffer = netMessage.GetBytes(7, netMessage.msgSize() - 7);
            // Replays with video version 2 or lower use an older struct layout. Those fields are
            // copied one by one into the current ActorData.
            if (GameRecorder.Playing && GameRecorder.NowVideoVersion <= 2)
            {
                //录像老版本
                SOldActorData oldActorData = new SOldActorData();
                oldActorData = (SOldActorData)MyCommon.BytesToStruct(msgBuffer, oldActorData.GetType());

                GameGloble.ActorData.Level = oldActorData.Level;
                GameGloble.ActorData.Exp = oldActorData.Exp;
                GameGloble.ActorData.MaxExp = oldActorData.MaxExp;
                GameGloble.ActorData.Camp = oldActorData.Camp;
                GameGloble.ActorData.HeroID = oldActorData.HeroID;
                GameGloble.ActorData.SkinID = oldActorData.SkinID;
                // The old layout supplies no weapon, so WeaponID is set to 0 rather than left at
                // its previous value.
                GameGloble.ActorData.WeaponID = 0;
                GameGloble.ActorData.Gold = oldActorData.Gold;
                GameGloble.ActorData.Speed = oldActorData.Speed;
                GameGloble.ActorData.MapID = oldActorData.MapID;
                GameGloble.ActorData.X = oldActorData.X;
                GameGloble.ActorData.Y = oldActorData.Y;
                GameGloble.ActorData.Direction = oldActorData.Direction;
                GameGloble.ActorData.HP = oldActorData.HP;
                GameGloble.ActorData.MaxHP = oldActorData.MaxHP;
                GameGloble.ActorData.MP = oldActorData.MP;
                GameGloble.ActorData.MaxMP = oldActorData.MaxMP;
                GameGloble.ActorData.IncHP = oldActorData.IncHP;
                GameGloble.ActorData.IncMP = oldActorData.IncMP;
                GameGloble.ActorData.AttackSpeed = oldActorData.AttackSpeed;
                GameGloble.ActorData.AttackRange = oldActorData.AttackRange;
                GameGloble.ActorData.FightAbility = oldActorData.FightAbility;
            }
            else
            {
                // The current layout is written straight over the whole ActorData struct.
                GameGloble.ActorData = (SActorData)MyCommon.BytesToStruct(msgBuffer, GameGloble.ActorData.GetType());
            }

            // Abilities are queried and listeners notified only after ActorData has been filled
            // in.
            SendQueryAbility();

            GameGloble.OnGetActorData();

            //断线重连成功
            if (connectAgain)
            {
                // In the reconnect flow, loading is acknowledged only after both actor data and
                // the start-game message have arrived. This applies when the game state is at
                // least GAME_LOADEND, which relies on the enum ordering.
                EndConnectAgain();

                if (GameGloble.gameState >= GameState.GAME_LOADEND)
                {
                    // If start-game came first, the game restarts, RetLoadResourceOK is sent and
                    // both flags are reset. Otherwise receivedActorData is set, so the other
                    // message can complete the sequence.
                    if (receivedStartGame)
                    {
                        GameGloble.StartGameAgain();
                        SendBasePacket(MessageID.RetLoadResourceOK);
                        receivedActorData = false;
                        receivedStartGame = false;
                    }
                    else
                    {
                        receivedActorData = true;
                    }
                }
            }
        }

        void HandleCopyStartGame()
        {
            UIService.EnterGame();

            // A negative game time is clamped to 0 before the clock display is refreshed.
            if (UIGlobal.GameTime < 0)
            {
                UIGlobal.GameTime = 0;
            }
            UIGlobal.GameRefreshGameTime();

            // The UI enters game mode before GameGloble.StartGame runs.
            GameGloble.StartGame();
        }

        void HandleServerProgress()
        {
            int index = 4;
            // Two bytes are read: the player count at offset 4 and the server's ready progress at
            // offset 5.
            byte cnt = netMessage.GetInt8(index++);						// IN 	当前游戏人数
            byte num = netMessage.GetInt8(index);						// IN 	对战服务器准备进度

            GameUI.UIService.LoadStateInfo(cnt, num);
        }

        void HandlePlayerIsJudge()
        {
            // Judge mode clears the local seat to -1. The settlement reward block and
            // HandleActorRevival therefore skip the local player.
            GameGloble.JudgMode = true;
            UIRoomGlobal.MyHeroPosition = -1;
        }

        void HandleActorGold()
        {
            // Gold is a 32-bit value at offset 4. It is copied to the hero panel and the shop, and
            // recommended equipment is recomputed from it.
            GameGloble.ActorData.Gold = netMessage.GetInt32(4);
            UIGlobal.heroProperty.Money = GameGloble.ActorData.Gold;
            UIGlobal.shopPlayerInfo.Money = GameGloble.ActorData.Gold;
            UIService.RecommendEquipment(GameGloble.ActorData.Gold);
            //更新左下角金钱数量
            UIGlobal.GameUpdateMyFightInfo();
            //刷新商店面板的金钱
            UIGlobal.GameRefreshFightingShop(UIGlobal.UpdateShopType.Update_Shop_Money);
        }

        void HandleActorExp()
        {
            PktWord data = new PktWord();
            data = (PktWord)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());
            // The PktWord overlay supplies the new experience. It is written to ActorData and the
            // hero panel only, not to MainActor.
            GameGloble.ActorData.Exp = data.Word;
            UIGlobal.heroProperty.Exp = data.Word;
        }

        void HandleActorLevelUp()
        {
            PktActorLevelUp data = new PktActorLevelUp();
            data = (PktActorLevelUp)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());
            // ActorData is updated before the MainActor check, so the stored stats stay current
            // even when no main actor exists.
            GameGloble.ActorData.Level = data.level;
            GameGloble.ActorData.Exp = data.exp;
            GameGloble.ActorData.MaxExp = data.maxExp;
            GameGloble.ActorData.HP = data.hp;
            GameGloble.ActorData.MaxHP = data.maxHP;
            GameGloble.ActorData.MP = data.mp;
            GameGloble.ActorData.MaxMP = data.maxMP;
            if (!GameGloble.MainActor)
            {
                return;
            }

            // The fields are set directly before the UI refresh, then SetHP and SetMP are called
            // with the same values after it.
            GameGloble.MainActor.HP = data.hp;
            GameGloble.MainActor.MaxHP = data.maxHP;
            GameGloble.MainActor.MP = data.mp;
            GameGloble.MainActor.MaxMP = data.maxMP;

            //刷新左下角信息
            GameGloble.RefreshUIHeroAllInfo();

            GameGloble.MainActor.Level = data.level;
            GameGloble.MainActor.SetHP(data.hp, data.maxHP);
            GameGloble.MainActor.SetMP(data.mp, data.maxMP);

            //刷新小地图头像
            UIGlobal.UpdateActorLevel(GameGloble.MainActorID, data.level);

            //升级特效
            EffectManager.CreateEffectByGroupID(EffectManager.EffectGroupID_MainActorLevelup, GameGloble.MainActor, null, Vector3.zero);
        }

        void HandleActorMP()
        {
            // The 16-bit value at offset 4 is read as unsigned MP. It is copied to the panel and
            // MainActor before skill costs are checked against it.
            GameGloble.ActorData.MP = (ushort)netMessage.GetInt16(4);
            UIGlobal.heroProperty.MP = GameGloble.ActorData.MP;
            //更新蓝太少提示
            UIGlobal.GameUpdateMyFightInfo();
            GameGloble.MainActor.MP = GameGloble.ActorData.MP;
            UIService.CheckSkillExpend();
        }

        void HandleActorRevival()
        {
            PktPos data = new PktPos();
            // The packet is parsed before the guard, but nothing is applied when there is no main
            // actor or in judge mode.
            data = (PktPos)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());

            if (GameGloble.MainActor == null || GameGloble.JudgMode)
            {
                return;
            }

            GameGloble.MainActor.Revival();

            UIGlobal.GameRefreshPlayerReviveTime(false);
            GameGloble.SelectedActor = null;
            // After revival, HP and MP are set to their stored maximums before the UI refresh and
            // the skill-cost check.
            GameGloble.ActorData.HP = GameGloble.ActorData.MaxHP;
            GameGloble.ActorData.MP = GameGloble.ActorData.MaxMP;
            GameGloble.RefreshUIHeroAllInfo();
            UIService.CheckSkillExpend();

            // The packet's X and Y become world X and Z, with height fixed at 10. The camera is
            // then pointed at the new position.
            GameGloble.MainActor.SetPosition(new Vector3(data.X, 10.0f, data.Y));
            GameGloble.mainCamera.LookAtTarget(GameGloble.MainActor.transform.position);

            UIGlobal.GameAddMinMap(GameGloble.MainActor.ObjectID, GameGloble.MainActor.ShowType, 0, GameGloble.MainActor.transform, GameGloble.MainActor.role.HeroID);
        }

        void HandleActorRevivalTime()
        {
            //倒计时
            byte time = netMessage.GetInt8(4);

            // The single countdown byte sets both the maximum and current revive time, so the
            // timer starts full.
            UIGlobal.MainActorReviveTime.MaxCDTime = time;
            UIGlobal.MainActorReviveTime.CurrCDTime = time;

            UIGlobal.GameRefreshPlayerReviveTime(true);
        }

        void HandleActorDeaded()
        {
            PktWord2 data = new PktWord2();
            // PktWord2 carries the maximum revive time in value1 and the remaining time in value2.
            data = (PktWord2)MyCommon.BytesToStruct(netMessage.mBuffer, data.GetType());

            //设置状态
            if (GameGloble.MainActor && !GameGloble.MainActor.Deaded)
            {
                // Dead is called only when the actor is not already dead. The timer below is
                // refreshed even without a main actor.
                GameGloble.MainActor.Dead();
                GameGloble.SelectedActor = null;
            }

            //时间
            UIGlobal.MainActorReviveTime.MaxCDTime = data.value1;
            UIGlobal.MainActorReviveTime.CurrCDTime = data.value2;

            UIGlobal.GameRefreshPlayerReviveTime(true);
        }
    }
}
