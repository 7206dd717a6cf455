/*
 * Holds the friend and chat state shared between game logic and the friend screen, as static
 * lists, flags and one FriendsControl reference. GUI-side calls go outward by raising static
 * events, and each event is raised only when it has subscribers, so the game layer must subscribe
 * before the screen's requests reach it. Game-side calls go inward through theFriendsControl, and
 * each of them does nothing while that reference is null. In this class, GameNewTalkMessageIn is
 * the one method that changes the shared lists itself, merging incoming chat text into theTalks
 * and NewTalkerID.
 */
namespace GUIGlobal
{
    using Game;
    using System.Collections.Generic;
    using UnityEngine;

    public static class UIFriendGlobal
    {
        public static List<SocietyRelation> ApplyfriendList = new List<SocietyRelation>();
        public static SocietyRelation ChatFriend = null;
        public static List<ChatInfo> FriendChat;
        public static ushort FriendRoomID = 0;
        public static List<SocietyRelation> Friends = new List<SocietyRelation>();
        /// <summary>
        /// Six award flags, all false until set; only indexes 0 to 5 are valid.
        /// </summary>
        public static bool[] FbAwardFlag = new bool[6];
        public static bool IsHaveMessage = false;
        public static bool IsHavApply = false;
        /// <summary>
        /// Scratch flag written by GameNewTalkMessageIn: true after a call that found an existing
        /// conversation for the talker, false after one that had to create a new one.
        /// </summary>
        public static bool isAddListSucceed = false;
        public static List<SocietyRelation> LeisureFriends = new List<SocietyRelation>();
        public static bool NeedFriends = true;
        public static int ShareFriendNum = 0;
        public static List<SocietyMessage> SocietyMessages = new List<SocietyMessage>();
        public static List<SocietyRelation> theBlackList = new List<SocietyRelation>();
        public static FriendsControl theFriendsControl = null;
        public static List<TheTalkInfo> theTalks = new List<TheTalkInfo>();
        public static List<SocietyRelation> UnfamiliarPerson = new List<SocietyRelation>();
        /// <summary>
        /// Talker IDs in order of their latest incoming message, most recent last;
        /// GameNewTalkMessageIn moves an ID to the end rather than adding a second copy.
        /// </summary>
        public static List<int> NewTalkerID = new List<int>();

        public static event OnNormalEvent OnClickHallFriendBut;

        public static event OnNormalEvent OnClickLoadHallFriend;

        public static event OnStringEvent OnDeleteFriend;

        public static event OnStringEvent OnEnterFriendRoom;

        public static event OnStringEvent OnInviteFriendEnterRoom;

        public static event OnStringEvent OnMakeFriend;

        public static event OnStringEvent OnMoreMatchingInviteFriend;

        public static event OnNormalEvent OnQueryFriends;

        public static event OnNormalEvent OnQueryUnfaniliarPerson;

        public static event OnIntBoolEvent OnResponseApply;

        public static event OnDoubleStringEvent OnSendTalkMessage;

        public static event OnStringEvent OnChooseFriend;

        public static event OnIntEvent OnTeamInvite;

        public static event OnStringEvent OnWatchBattle;

        public static void GameMessageSendResult(bool IfSucceed)
        {
        }

        /// <summary>
        /// Appends TalkContent to the conversation whose TalkerID matches and increments its
        /// theNewsNum. If none matches, it adds a new TheTalkInfo with 1 as the third argument.
        /// Only the first matching conversation is updated, because the loop breaks there.
        /// </summary>
        public static void GameNewTalkMessageIn(int TalkID, string TalkContent)
        {
            // Reset first so a true value left over from an earlier call cannot stop a new
            // conversation from being created.
            UIFriendGlobal.isAddListSucceed = false;
            for (int i = 0; i < theTalks.Count; i++)
            {
                if (theTalks[i].TalkerID == TalkID)
                {
                    theTalks[i].theTalkContents.Add(TalkContent);
                    theTalks[i].theNewsNum++;
                    UIFriendGlobal.isAddListSucceed = true;
                    break;
                }
            }
            if (!UIFriendGlobal.isAddListSucceed)
            {
                theTalks.Add(new TheTalkInfo(TalkID, TalkContent, 1));
            }
            // Remove then Add moves the talker to the end. With [3, 7, 5] and TalkID 7 the list
            // becomes [3, 5, 7]; an ID not yet in the list is simply appended.
            NewTalkerID.Remove(TalkID);
            NewTalkerID.Add(TalkID);
        }
        /// <summary>
        /// Passes the name and text to OnSendTalkMessage handlers; with no handler subscribed, the
        /// null check means nothing is sent.
        /// </summary>
        public static void GUISendTalkMessage(string TalkName, string TalkContent)
        {
            if (OnSendTalkMessage != null)
            {
                OnSendTalkMessage(TalkName, TalkContent);
            }
        }
        public static void GameRefreshApplyList()
        {
            if (theFriendsControl != null)
            {
                theFriendsControl.UpdateApplyList();
            }
        }
        public static void GameRefreshFriendChatInfo()
        {
            if (UIFriendGlobal.theFriendsControl != null)
            {
                theFriendsControl.Friend_UpdateChatInfo();
            }
        }
        public static void GameRefreshFriendNewMessage()
        {
            if (UIFriendGlobal.theFriendsControl != null)
            {
                theFriendsControl.UpdateNewMessage();
            }
        }
        public static void GameRefreshFriendRecord()
        {
            if (theFriendsControl != null)
            {
                theFriendsControl.Friend_UpdateFriendRecord();
            }
        }
        public static void GameTeamInviteResult(string PlayerName)
        {
        }
        /// <summary>
        /// Refreshes the friend screen in two steps, GetShowList before Friend_UpdateFriendList,
        /// and does nothing while no FriendsControl is registered.
        /// </summary>
        public static void GameUpdateSociety()
        {
            if (theFriendsControl != null)
            {
                theFriendsControl.GetShowList();
                theFriendsControl.Friend_UpdateFriendList();
            }
        }
        /// <summary>
        /// Returns null, not an empty string, when no FriendsControl is registered, so callers must
        /// handle null.
        /// </summary>
        public static string GetChooseFriendName()
        {
            if (theFriendsControl != null)
            {
                return theFriendsControl.GetChoosePlayerName();
            }
            return null;
        }
        /// <summary>
        /// Like the other GUIOn methods here, the click only raises its event, and the request is
        /// dropped with no error when nothing subscribes.
        /// </summary>
        public static void GUIOnClickAddFriend(string playerName)
        {
            if (OnMakeFriend != null)
            {
                OnMakeFriend(playerName);
            }
        }

        public static void GUIOnClickFriend(string friendName)
        {
            if (OnChooseFriend != null)
            {
                OnChooseFriend(friendName);
            }
        }
        public static void GUIOnClickFriendList()
        {
            if (OnQueryFriends != null)
            {
                OnQueryFriends();
            }
        }
        public static void GUIOnClickFriendRecordList()
        {
            if (OnQueryUnfaniliarPerson != null)
            {
                OnQueryUnfaniliarPerson();
            }
        }
        public static void GUIOnClickHallFriendButton()
        {
            if (OnClickHallFriendBut != null)
            {
                OnClickHallFriendBut();
            }
        }
        public static void GUIOnClickInviteFriend(string friendName)
        {
            if (OnMoreMatchingInviteFriend != null)
            {
                OnMoreMatchingInviteFriend(friendName);
            }
        }
        public static void GUIOnClickLoadFriendScreen()
        {
            if (OnClickLoadHallFriend != null)
            {
                OnClickLoadHallFriend();
            }
        }
        public static void GUIOnClickWatchBattle(string Name)
        {
            if (OnWatchBattle != null)
            {
                OnWatchBattle(Name);
            }
        }
        public static void GUIOnDeleteFriend(string playerName)
        {
            if (OnDeleteFriend != null)
            {
                OnDeleteFriend(playerName);
            }
        }
        /// <summary>
        /// This bool overload does not raise OnDeleteFriend; it hands isDelete straight to the
        /// registered FriendsControl.
        /// </summary>
        public static void GUIOnDeleteFriend(bool isDelete)
        {
            if (theFriendsControl != null)
            {
                theFriendsControl.WithOutIsDeleteFriend(isDelete);
            }
        }
        public static void GUIOnEnterFriendRoom(string playerName)
        {
            if (OnEnterFriendRoom != null)
            {
                OnEnterFriendRoom(playerName);
            }
        }
        public static void GUIOnInviteFriendEnterRoom(string playerName)
        {
            if (OnInviteFriendEnterRoom != null)
            {
                OnInviteFriendEnterRoom(playerName);
            }
        }
        /// <summary>
        /// Passes isAdd to the registered FriendsControl instead of raising OnMakeFriend.
        /// </summary>
        public static void GUIOnIsAddFriend(bool isAdd)
        {
            if (theFriendsControl != null)
            {
                theFriendsControl.WithOutAddFriend(isAdd);
            }
        }
        /// <summary>
        /// index and isAdd reach OnResponseApply handlers unchanged.
        /// </summary>
        public static void GUIOnResponseFriendApply(int index, bool isAdd)
        {
            if (OnResponseApply != null)
            {
                OnResponseApply(index, isAdd);
            }
        }
        public static void GUIOnTeamInvite(int PlayerID)
        {
            if (OnTeamInvite != null)
            {
                OnTeamInvite(PlayerID);
            }
        }
        /// <summary>
        /// Does a case-sensitive ordinal match of name against each PlayerName in Friends and
        /// returns true on the first hit. A null or empty name returns false without scanning, so
        /// an empty name never matches, even if a friend had one.
        /// </summary>
        public static bool IsFriends(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            for (int i = 0; i < Friends.Count; i++)
            {
                if (Friends[i].PlayerName == name)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Forwards to FriendsControl.UpdateMissions only when a control is registered.
        /// </summary>
        public static void UpdateFbInviteMissions()
        {
            if (UIFriendGlobal.theFriendsControl != null)
            {
                theFriendsControl.UpdateMissions();
            }
        }
    }
}
