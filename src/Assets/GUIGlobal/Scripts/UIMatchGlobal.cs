/*
 * Static match and team hub. It keeps the team roster, guild friend list and apply log, turns room
 * type codes into display strings, and forwards refresh requests to the league and team controls.
 * Each forwarding method checks its control first and does nothing while that control is null.
 * Team captaincy is worked out from the roster order rather than stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeTo;
using GameCtrl;
using GameUI;
namespace GUIGlobal
{
    public class ApplyLogType
    {
        public string Name;
        public byte Type;
    }
    public class UIMatchGlobal
    {
        /// <summary>
        /// League screen controller; the league update methods and BackLeagueMatchScene reach the
        /// screen only while it is set.
        /// </summary>
        public static LeagueControl leagueControl = null;
        /// <summary>
        /// Team screen controller used by the team, chat and apply log refresh methods.
        /// </summary>
        public static MatchTeam theMatchTeam = null;
        public static SelfGame theSelfGame = null;
         
        /// <summary>
        /// Ordered roster; IsCaptain treats the first entry as the captain.
        /// </summary>
        public static List<TeamMember> TeamMembers = new List<TeamMember>();
        public static List<SocietyRelation> GuildFriend = new List<SocietyRelation>();
        public static event OnNormalEvent FastInviteFriend;
        public static bool IsGetMatchSucceed = false;
        /// <summary>
        /// Maps a room type byte to a localized string via UIGlobal.GetMessageStr. The four
        /// RoomType values and the codes 201 to 203 each have their own message ID; for example,
        /// 201 returns GetMessageStr(1074). Any other byte returns an empty string.
        /// </summary>
        public static string GetMatchTypeString(Byte type)
        {
            string pStr = string.Empty;
            switch (type)
            {
                case (byte)RoomType.Room1v1:
                    pStr = UIGlobal.GetMessageStr(1069);
                    break;
                case (byte)RoomType.Room2v2:
                    pStr = UIGlobal.GetMessageStr(1071);
                    break;
                case (byte)RoomType.Room3v3:
                    pStr = UIGlobal.GetMessageStr(1070);
                    break;
                case (byte)RoomType.Room5v5:
                    pStr = UIGlobal.GetMessageStr(1072);
                    break;
                case 201:
                    pStr = UIGlobal.GetMessageStr(1074);
                    break;
                case 202:
                    pStr = UIGlobal.GetMessageStr(1073);
                    break;
                case 203:
                    pStr = UIGlobal.GetMessageStr(1075);
                    break;
                default:
                    break;
            }
            return pStr;
        }
       
        public static void GUIOnFastInviteFriend()
        {
            if (FastInviteFriend != null)
            {
                FastInviteFriend();
            }
        }
        //逐鹿界面
        public static event OnStringEvent OutTeamPlayer;
        public static void UpdateOneMatchScene()
        {
            if (leagueControl != null)
            {
                leagueControl.UpdateMatchScene();
            }
        }

        public static void UpdateSingleLeagueMatchScene()
        {
            if (leagueControl != null)
            {
                leagueControl.UpdateSingleWaitScene();
            }
        }
        public static void UpdateMoreLeagueMatchSceneArmy()
        {
            if (leagueControl != null)
            {
                leagueControl.UpdateGuildArmy();
            }
        }
        public static void UpdateMoreLeagueMatchSceneFriend()
        {
            if (leagueControl != null)
            {
                leagueControl.UpdateGuildFriend();
            }
        }
        public static void BackLeagueMatchScene()
        {
            if (leagueControl != null)
            {
                leagueControl.CloseMatchScene();
            }
        }
        public static void UpdateMatchHelp(List<string> Info)
        {
            if (leagueControl != null)
            {
                leagueControl.UpdateMatchHelp(Info);
            }
        }
        public static void SetTeamSceneValue(bool active)
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.SetTeam(active);
            }
        }

        public static void SelfClickTeamMatch()
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.SelfClickTeam();
            }
        }

        public static void UpdateTeamFriend()
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.UpdateTeamFriend();
            }
        }
        public static void UpdateTeam()
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.UpdateCurTeam();
            }
        }
        public static void OwnerOutTeamPlayer(string name)
        {
            // Only raises OutTeamPlayer with the name; TeamMembers is not changed here.
            if (OutTeamPlayer != null)
            {
                OutTeamPlayer(name);
            }
        }
        public static bool IsCaptain()
        {
            // The Count check runs first, so an empty roster gives false without indexing. With
            // members A and B and own nickname A, it gives true; with nickname B, it gives false.
            return TeamMembers.Count > 0 && TeamMembers[0].PlayerName == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName;
        }
        public static void GameUpdateTeamChat(string name, string chat)
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.UpdateTeamChat(name, chat);
            }
        }
        public static void GameUpdateApplyLog()
        {
            if (theMatchTeam != null)
            {
                theMatchTeam.UpdateApplyLog();
            }
        }

        /// <summary>
        /// Apply log entries, each a name and a type byte. GameUpdateApplyLog only asks the team
        /// screen to redraw and does not touch this list.
        /// </summary>
        public static List<ApplyLogType> ApplyFriendLog = new List<ApplyLogType>();
        public static UInt16 RoomListIndex = 0;
        public static UInt16 RoomTotalCount = 0;	
    }
}
