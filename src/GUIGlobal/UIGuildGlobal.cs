/*
 * Connects the guild screen to the game layer through static state and events. Screen actions call
 * the GUIOn methods, which raise static events only when handlers exist. Some of them first turn a
 * page step into a 1-based page number checked against TheFactionInfo, and GUIOnIsAgreeApply also
 * edits local lists. The Game methods redraw through the HallGuild held in theHallGuild and do
 * nothing while it is null. Around this, plain data classes carry guild lists, members,
 * applicants, tasks and shop items, and FactionInfo groups the paged collections and page counters
 * the screen reads.
 */
namespace GUIGlobal
{
    using Game;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIGuildGlobal
    {
        /// <summary>
        /// The HallGuild screen that the Game methods redraw; while it is null, each of them
        /// returns without effect.
        /// </summary>
        public static HallGuild theHallGuild = null;
        /// <summary>
        /// Shared guild data. Its paging fields drive GUIOnClickQueryFaction and
        /// GUIOnUpDownFactionMembers, and GUIOnIsAgreeApply edits its applicant list.
        /// </summary>
        public static FactionInfo TheFactionInfo = new FactionInfo();
        /// <summary>
        /// Selects which shop refresh GameUpdateGuildShopItem runs: true for normal items, false
        /// for skin items. Set it before triggering the refresh.
        /// </summary>
        public static bool IsClickNormalItem = false;
        public static List<GuildTask> GuildTaskList = new List<GuildTask>();
        public static List<GuildActivateTeamType> GuildActivateItemList = new List<GuildActivateTeamType>();
        public static List<GuildActivateTeamType> GuildShopItemList = new List<GuildActivateTeamType>();

        /// <summary>
        /// Handlers receive post, item ID and count in the order GUIOnActivateItem passes them.
        /// </summary>
        public static event OnByteUshortIntEvent OnActivateItem;

        public static event OnNormalEvent OnClickActivateButton;

        public static event OnNormalEvent OnClickTaskButton;

        public static event OnByteUshortEvent OnClickGuildShop;

        public static event OnushortEvent OnExcGuildShopItem;

        public static event OnNormalEvent OnDisMissFaction;

        public static event OnStringEvent OnFactionChat;

        public static event OnThreeStrEvent OnDefinePostName;

        public static event OnStringEvent OnEditFactionNote;

        public static event OnOneIntOneStringEvent OnFactionEmploy;

        public static event OnStringEvent OnLeaveFaction;

        public static event OnStringEvent OnInviteFaction;

        public static event OnOneIntOneStringEvent OnIsAgreeApply;

        public static event OnIntEvent OnQueryFactionApplyList;

        public static event OnIntEvent OnGetFactionSkillDescribe;

        public static event OnNormalEvent OnIgnoreAllApply;
        
        public static event OnIntEvent OnQueryFactionList;

        public static event OnushortEvent OnQueryGuildNews;
        
        public static event OnNormalEvent OnQueryGuildInfo;
        
        public static event OnNormalEvent OnLockGuild;

        public static event OnOneIntOneStringEvent OnSearchFaction;
        
        public static event OnOneIntOneStringEvent OnCreateFaction;

        public static event OnNormalEvent OnUnLockGuild;

        public static event OnIntEvent OnApplyFaction;

        public static event OnushortEvent OnRefreshTaskButton;

        public static event OnushortEvent OnGetTaskRewardButton;

        public static event OnNormalEvent OnUpdateFactionChat;

        public static event OnNormalEvent OnUpdateFactionHelp;

        public static event OnNormalEvent OnUpdateFactionInfo;

        public static event OnNormalEvent OnUpdateFactionSkill;

        public static event OnIntEvent OnUpdateFactionManage;

        public static void GameUpdateCreateFactionInfo()
        {
        }
        
        public static void GameUpdateFactionInfo()
        {
            if (theHallGuild != null)
            {
                theHallGuild.UpdateGuildInfoScene();
            }
        }
        public static void GameUpdateFactionUIScene()
        {
            if (theHallGuild != null)
            {
                theHallGuild.SetUIScene();
            }
        }
        public static void GameRefreshFactionManage(bool reset)
        {
            if (theHallGuild != null)
            {
                theHallGuild.UpdateManageScene();
            }
        }

        public static void GameFactionInfoUpdateCompleted()
        {
           
            if (theHallGuild != null)
            {
                theHallGuild.UpdateGuildList();
            }
        }
        public static void GameUpdateFactionApplyList()
        {
           
            if (theHallGuild != null)
            {
                theHallGuild.UpdateApplyListScene();
            }
        }
        //更新公会简报
        public static void GameUpdateGuildNews()
        {
            
            if (theHallGuild != null)
            {
                theHallGuild.UpdateGuildNews();
            }
        }
        //更新公会开放类型
        public static void GameUpdateGuildLockType()
        {
            if (theHallGuild != null)
            {
                theHallGuild.SetGuildLockLabel();
            }
        }
        public static void GameSetSearchButtonActive()
        {
            if (theHallGuild != null)
            {
                theHallGuild.SetSearchButtonActive();
            }
        }

        public static void GameUpdateGuildTask()
        {
            if (theHallGuild != null)
            {
                theHallGuild.UpdateGuildTask();
            }
        }

        public static void GameUpdateGuildActivateItem()
        {
            if (theHallGuild != null)
            {
                theHallGuild.UpdateGuildActivateScene();
            }
        }

        public static void GameUpdateGuildShopItem()
        {
            if (theHallGuild != null)
            {
                // Only one of the two shop lists is refreshed per call, so the flag must match the
                // tab being shown.
                if (IsClickNormalItem)
                {
                    theHallGuild.UpdateGuildNormalShopItem();
                }
                else
                {
                    theHallGuild.UpdateGuildShopSkinItem();
                }
            }
        }

        public static void GUIOnActivateItem(byte post, ushort id, int num)
        {
            if (OnActivateItem != null)
            {
                OnActivateItem(post, id, num);
            }
        }

        public static void GUIOnClickActivateButton()
        {
            if (OnClickActivateButton != null)
            {
                OnClickActivateButton();
            }
        }

        /// <summary>
        /// Turns a page step into a 1-based page request: IsUp asks for the previous page,
        /// otherwise the next. With CurrFactionListPage 3 and FactionListPages 5, up requests 2 and
        /// down requests 4. Going up from page 1, or down from page 5, returns without raising
        /// OnQueryFactionList. Nothing is computed when no handler is subscribed.
        /// </summary>
        public static void GUIOnClickQueryFaction(bool IsUp)
        {
            if (OnQueryFactionList != null)
            {
	            int index;
				if (IsUp == true)
                {
                    index = TheFactionInfo.CurrFactionListPage - 1;
                    // A target of 0 or less means the list is already on its first page, so no
                    // request is made.
                    if (index < 1)
                    {
                        index = 1;
                        return ;
                    }
                }
                else
                {
                    index = TheFactionInfo.CurrFactionListPage+1;
                    // A target beyond FactionListPages is past the last page, so no request is
                    // made.
                    if (index > TheFactionInfo.FactionListPages)
                    {
                        index = TheFactionInfo.FactionListPages;
                        return;
                    }
                }
                OnQueryFactionList(index);
            }
        }

        public static void GUIOnClickGuildShop(byte type, ushort page)
        {
            if (OnClickGuildShop != null)
            {
                OnClickGuildShop(type, page);
            }
        }

        public static void GUIOnExcGuildShopItem(ushort ID)
        {
            if (OnExcGuildShopItem != null)
            {
                OnExcGuildShopItem(ID);
            }
        }
        
        /// <summary>
        /// Raised with Invoke after a null check, which behaves the same as the direct calls used
        /// elsewhere in this class.
        /// </summary>
        public static void GUIOnClickGuildTask()
        {
            if (OnClickTaskButton!=null)
            {
                OnClickTaskButton.Invoke();
            }
        }
        
        public static void GUIOnRefreshTask(ushort ID)
        {
            if (OnRefreshTaskButton!=null)
            {
                OnRefreshTaskButton.Invoke(ID);
            }
        }
        
        public static void GUIOnGetTaskReward(ushort ID)
        {
            if (OnGetTaskRewardButton!=null)
            {
                OnGetTaskRewardButton.Invoke(ID);
            }
        }
        
        public static void GUIOnQueryGuildNews(ushort ID)
        {
            if (OnQueryGuildNews!=null)
            {
                OnQueryGuildNews.Invoke(ID);
            }
        }
        
        public static void GUIOnQueryGuildInfo()
        {
            if (OnQueryGuildInfo!=null)
            {
                OnQueryGuildInfo.Invoke();
            }
        }
        
        /// <summary>
        /// Always requests the first page of the faction list, through the same event the paging
        /// method uses.
        /// </summary>
        public static void GUIOnQueryOnePageGuild()
        {
            if (OnQueryFactionList!=null)
            {
                OnQueryFactionList.Invoke(1);
            }
        }
        
        /// <summary>
        /// The enum is passed as its int value, so handlers must decode it with the same
        /// SearchFactionState numbering.
        /// </summary>
        public static void GUIOnSearchFaction(SearchFactionState state, string value)
        {
            if (OnSearchFaction!=null)
            {
                OnSearchFaction.Invoke((int)state, value);
            }
        }
        
        public static void GUIOnCreateFaction(int IconID, string FactionName)
        {
            if (OnCreateFaction!=null)
            {
                OnCreateFaction.Invoke(IconID, FactionName);
            }
        }
        
        public static void GUIOnApplyFaction(int FactionID)
        {
            if (OnApplyFaction!=null)
            {
                OnApplyFaction.Invoke(FactionID);
            }
        }
        
        public static void GUIOnGetFactionSkillDescribe(int skillID)
        {
            if (OnGetFactionSkillDescribe!=null)
            {
                OnGetFactionSkillDescribe.Invoke(skillID);
            }
        }
        
        public static void GUIOnUpdateFactionInfo()
        {
            if (OnUpdateFactionInfo!=null)
            {
                OnUpdateFactionInfo.Invoke();
            }
        }
        
        public static void GUIOnUpdateFactionChatRoom()
        {
            if (OnUpdateFactionChat!=null)
            {
                OnUpdateFactionChat.Invoke();
            }
        }
        
        public static void GUIOnUpdateFactionSkill()
        {
            if (OnUpdateFactionSkill!=null)
            {
                OnUpdateFactionSkill.Invoke();
            }
        }
        
        /// <summary>
        /// Opens member management at page 1; GUIOnUpDownFactionMembers uses the same event for
        /// later pages.
        /// </summary>
        public static void GUIOnUpdateFactionManage()
        {
            if (OnUpdateFactionManage!=null)
            {
                OnUpdateFactionManage.Invoke(1);
            }
        }
        
        /// <summary>
        /// Follows the same paging rule as GUIOnClickQueryFaction, applied to
        /// CurrFactionMembersPage and FactionMembersPages. From page 2 of 2, down stops without a
        /// request and up requests page 1.
        /// </summary>
        public static void GUIOnUpDownFactionMembers(bool isUp)
        {
            if (OnUpdateFactionManage != null)
            {
                int index;
                if (isUp == true)
                {
                    index = TheFactionInfo.CurrFactionMembersPage - 1;
                    if (index < 1)
                    {
                        index = 1;
                        return;
                    }
                }
                else
                {
                    index = TheFactionInfo.CurrFactionMembersPage + 1;
                    if (index > TheFactionInfo.FactionMembersPages)
                    {
                        index = TheFactionInfo.FactionMembersPages;
                        return;
                    }
                }
                OnUpdateFactionManage(index);
            }
        }
        
        public static void GUIOnUpdateFactionHelp()
        {
            if (OnUpdateFactionHelp!=null)
            {
                OnUpdateFactionHelp.Invoke();
            }
        }
        
        public static void GUIOnEditFactionNote(string str)
        {
            if (OnEditFactionNote!=null)
            {
                OnEditFactionNote.Invoke(str);
            }
        }
        
        /// <summary>
        /// Requests the first page of the applicant list; GUIOnIsAgreeApply calls it again once the
        /// local list is empty.
        /// </summary>
        public static void GUIOnQueryApplyList()
        {
            if (OnQueryFactionApplyList!=null)
            {
                OnQueryFactionApplyList.Invoke(1);
            }
        }
        
        /// <summary>
        /// Reports the decision on one applicant, then updates local state. It drops that
        /// applicant's first faction-system message from SocietyMessages, removes the applicant at
        /// listIndex, redraws the list, and asks for page 1 again when no applicants remain.
        /// listIndex must be a valid index into TheFactionInfo.FactionApplyList, or the lookup and
        /// RemoveAt throw ArgumentOutOfRangeException. None of this runs when OnIsAgreeApply has no
        /// handler.
        /// </summary>
        public static void GUIOnIsAgreeApply(int value, string name, int listIndex)
        {
            if (OnIsAgreeApply!=null)
            {
                OnIsAgreeApply.Invoke(value, name);
                if (UIFriendGlobal.SocietyMessages != null)
                {
                    for (int i = 0; i < UIFriendGlobal.SocietyMessages.Count; i++)
                    {
                        // Messages are matched by the applicant's Name from FactionApplyList, not
                        // by the name argument, so this read must happen before the applicant is
                        // removed below.
                        if (UIGuildGlobal.TheFactionInfo.FactionApplyList[listIndex].Name == UIFriendGlobal.SocietyMessages[i].Sender)
                        {
                            if (UIFriendGlobal.SocietyMessages[i].Channel == SCType.SC_SystemFaction)
                            {
                                // Breaking right after RemoveAt means only the first matching
                                // message is removed, and it avoids skipping the element that
                                // shifts into index i. The new count goes to
                                // UIGlobal.GameRefreshSocietyEvent.
                                UIFriendGlobal.SocietyMessages.RemoveAt(i);
                                UIGlobal.GameRefreshSocietyEvent(UIFriendGlobal.SocietyMessages.Count);
                                break;
                            }
                        }
                    }
                }
                UIGuildGlobal.TheFactionInfo.FactionApplyList.RemoveAt(listIndex);
                GameUpdateFactionApplyList();
                // The check covers the empty list: with one applicant before the call, the removal
                // leaves 0 and page 1 is fetched again.
                if (UIGuildGlobal.TheFactionInfo.FactionApplyList.Count <= 0)
                {
                    GUIOnQueryApplyList();
                }
            }
        }
        
        public static void GUIOnIgnoreAllApply()
        {
            if (OnIgnoreAllApply!=null)
            {
                OnIgnoreAllApply.Invoke();   
            }
        }
        
        public static void GUIOnApplyPlayerJoinFaction(string name)
        {
            if (OnInviteFaction!=null)
            {
                OnInviteFaction.Invoke(name);
            }
        }
        
        public static void GUIOnSendFactionChatInfo(string str)
        {
            if (OnFactionChat!=null)
            {
                OnFactionChat.Invoke(str);
            }
        }
        
        public static void GUIOnSetPostName(string CMName, string VCMName, string MemberName)
        {
            if (OnDefinePostName!=null)
            {
                OnDefinePostName.Invoke(CMName, VCMName,MemberName);
            }
        }
        
        /// <summary>
        /// Raises OnFactionEmploy with the fixed value 4 and the target name;
        /// GUIOnSetFactionMemberPost raises the same event with a value chosen by the caller.
        /// </summary>
        public static void GUIOnMakeOverFaction(string targetName)
        {
            if (OnFactionEmploy!=null)
            {
                OnFactionEmploy.Invoke(4, targetName);
            }
        }
        
        public static void GUIOnDisMissFaction()
        {
            if (OnDisMissFaction!=null)
            {
                OnDisMissFaction.Invoke();
            }
        }
        
        public static void GUIOnGetOutFaction(string targetName)
        {
            if (OnLeaveFaction != null)
            {
                OnLeaveFaction.Invoke(targetName);    
            }
        }
        
        public static void GUIOnSetFactionMemberPost(int value, string name)
        {
            if (OnFactionEmploy!=null)
            {
                OnFactionEmploy.Invoke(value, name);
            }
        }
        
        public static void GUIOnLockGuild()
        {
            if (OnLockGuild != null)
            {
                OnLockGuild();
            }
        }
        
        public static void GUIOnUnLockGuild()
        {
            if (OnUnLockGuild != null)
            {
               OnUnLockGuild();     
            }
        }

        /// <summary>
        /// Maps post codes 0 to 4 to message strings through UIGlobal.GetMessageStr; any other byte
        /// yields string.Empty.
        /// </summary>
        public static string GetPostString(byte post)
        {
            string str = string.Empty;
            switch (post)
            {
                case 0:
                    str = UIGlobal.GetMessageStr(773);
                    break;
                case 1:
                    str = UIGlobal.GetMessageStr(499);
                    break;
                case 2:
                    str = UIGlobal.GetMessageStr(446);
                    break;
                case 3:
                    str = UIGlobal.GetMessageStr(498);
                    break;
                case 4:
                    str = UIGlobal.GetMessageStr(445);
                    break;
            }
            return str;
        }

    }

    /// <summary>
    /// One entry of the faction list or of search results, as held in FactionInfo.FactionList,
    /// FactionListPage and SearchList.
    /// </summary>
    public class FactionBaseData
    {
        public ushort FactionID;
        public string FactionName;
        public ushort Level;
        public int Rank;
        public string Leader;
        public ushort MaxMembers;
        public ushort CurrMembers;
        public byte IconID;
        public string News;
    }

    /// <summary>
    /// Detailed record of one faction, kept in FactionInfo.TheFactionData.
    /// </summary>
    public class TheFactionData
    {
        public bool IfICanWriteNotice;
        public ushort FactionID;
        public string FactionName;
        public short FactionLevel;
        public ushort FactionMaxMembers;//公会最大成员
        public ushort FactionMemberNum;//公会成员数目
        public int FactionMoney;//资金
        public uint FactionExp;//等级经验
        public uint FactionMaxExp;//升级经验
        public string FactionCM;//会长名字
        public string FactionViceCM;//副会长名字
        public string FactionIcoName;
        public byte FactionIcoID;
        public ushort FactionRank;//排名
        public byte RaceLevel;
        public string FactionNotice; //通知
        public int FactionLockType;
        public uint FactionContribute;
        /// <summary>
        /// Starts empty rather than null, so it can be enumerated before any data is added.
        /// </summary>
        public List<FactionleagueMatches> FactionLeagueMatchesInfo = new List<FactionleagueMatches>();
    }

    /// <summary>
    /// One row of league match results inside TheFactionData.
    /// </summary>
    public class FactionleagueMatches
    {
        public string MapName;
        public byte leave;
        public ushort Ranking;
        public ushort WinCount;
        public ushort FailCount;
        
    }

    /// <summary>
    /// One faction member's data; the class also serves as an IComparer that orders members by
    /// contribution.
    /// </summary>
    public class FactionMemberInfo : IComparer<FactionMemberInfo>
    {
        public int MemberID;
        public bool IsOnline;
        public string MemberHeadID;
        public string MemberName;
        public FactionMemberPost MemberPost;
        public int MemberContribute;
        public short MemberWinOdds;
        public short MemberLevel;
        /// <summary>
        /// Four slots, each null until assigned.
        /// </summary>
        public string[] MemberSkillfulHero = new string[4];
        public bool IsFriend;

        /// <summary>
        /// Ranks the member's post as a number: CM 4, VCM 3, Official 2, Elite 1 and any other post
        /// 0.
        /// </summary>
        public int IsBeHandle()
        {
            if (this.MemberPost == FactionMemberPost.CM)
            {
                return 4;
            }
            if (this.MemberPost == FactionMemberPost.VCM)
            {
                return 3;
            }
            if (this.MemberPost == FactionMemberPost.Official)
            {
                return 2;
            }
            if (this.MemberPost == FactionMemberPost.Elite)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Orders members ascending by MemberContribute and ignores the instance it is called on.
        /// With List.Sort using this comparer, contributions 50, 20, 35 come out as 20, 35, 50.
        /// Equal contributions compare as 0, so this method does not fix their relative order. Null
        /// arguments throw NullReferenceException.
        /// </summary>
        public int Compare(FactionMemberInfo objA, FactionMemberInfo objB)
        {
            if (objA.MemberContribute > objB.MemberContribute)
            {
                return 1;
            }
            else if (objA.MemberContribute == objB.MemberContribute)
            {
                return 0;
            }
            return -1;
        }
    }
    
    /// <summary>
    /// One applicant in FactionApplyList; GUIOnIsAgreeApply matches Name against message senders.
    /// </summary>
    public class FactionApplyInfo
    {
        public string Name;
        public byte Level;
        public byte PVPWin;
    }
    
    public class FactionTeam
    {
        public int TeamMemberID;
        public bool IsTeamLeader;
        public bool IsReady;
    }

    public class FactionDonate
    {
        public int MemberID;
        public int MemberDonateMoney;
        public string MemberDonateTime;
    }

    /// <summary>
    /// Groups the guild screen data, including the current-page and page-count pairs that the
    /// paging methods in UIGuildGlobal read.
    /// </summary>
    public class FactionInfo
    {
        public TheFactionData TheFactionData;
        public List<FactionBaseData> FactionList = new List<FactionBaseData>();

        public Dictionary<int, List<FactionMemberInfo>> FactionMembersPage;//成员列表
        public List<FactionMemberInfo> FactionMemberList;
        public int CurrFactionMembersPage;
        public int FactionMembersPages;
        public Dictionary<int, List<int>> FactionSkillListPage;//技能列表
        public List<int> FactionSkillList;


        public Dictionary<int, List<FactionTeam>> FactionTeamPage;//公会队伍
        public List<FactionTeam> TheFactionTeam;
        public Dictionary<int, List<FactionDonate>> FactionDonateListPage;
        public List<FactionDonate> FactionDonateList;
        public List<string> MemberTalk;
        public Dictionary<int, List<FactionBaseData>> FactionListPage;//公会列表
        public int CurrFactionListPage;
        public int FactionListPages;
        public Dictionary<int, List<FactionApplyInfo>> FactionApplyPage;//申请加入公会玩家列表
        public List<FactionApplyInfo> FactionApplyList;
        public int FactionApplyPages;
        public int CurrFactionApplyPage;
        public List<FactionBaseData> SearchList;

        /// <summary>
        /// FactionSkillList, TheFactionTeam, FactionDonateList and FactionApplyList are left null
        /// here, so they must be assigned before use; FactionList has its own initializer.
        /// </summary>
        public FactionInfo()
        {
            TheFactionData = new TheFactionData();
            FactionMembersPage = new Dictionary<int, List<FactionMemberInfo>>();
            FactionMemberList = new List<FactionMemberInfo>();
            FactionSkillListPage = new Dictionary<int, List<int>>();
            FactionTeamPage = new Dictionary<int, List<FactionTeam>>();
            FactionDonateListPage = new Dictionary<int, List<FactionDonate>>();
            MemberTalk = new List<string>();
            FactionListPage = new Dictionary<int, List<FactionBaseData>>();
            FactionApplyPage = new Dictionary<int, List<FactionApplyInfo>>();
            SearchList = new List<FactionBaseData>();
        }
    }

    public class GuildTask
    {
        public ushort ID;
        public byte Type;
        public string Des;
        public string Progress;
        public int Reward;
        public byte State;
    }

    /// <summary>
    /// Describes one activatable or shop item; the same type fills both GuildActivateItemList and
    /// GuildShopItemList.
    /// </summary>
    public class GuildActivateTeamType
    {
        public ushort ID;
        public byte Type;
        public byte LvLimite;
        public byte NumLimite;
        public byte ItemActiveType;//激活类别
        public int AddTime;//持续时间
        public byte CostType;
        public int CostValue;
        public byte ExcType;
        public int ExcValue;
        public string ItemName;
        public ushort ItemIconID;
        public bool IsActivate;
        public string ItemDes;
        public byte Post;
        public ushort UseCount;
        public string UseString;
        public byte ItemType;
    }
}
