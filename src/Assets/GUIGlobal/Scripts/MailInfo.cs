/*
 * Mail data plus a static relay between the mail GUI and the game. GUI-prefixed methods raise
 * events for game logic to handle. Game-prefixed methods push results back into the Mails control
 * or the hall control. Each relay checks its target first, so a missing subscriber or an
 * unregistered control turns the call into a no-op. Mails, MailsCount and NewMailsCount are shared
 * static state that both sides can read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeTo;
using GameCtrl;
using GameUI;
namespace GUIGlobal
{
    /// <summary>
    /// One mail as listed in the GUI. RewardList starts empty for each instance, so a mail without
    /// rewards has a list of zero items rather than null.
    /// </summary>
    public class MailInfo
    {
        ///实际返回的邮件数据
        public struct Reward
        {
            public int ThingID;
            public int Count;
        }
        public UInt32 MailID;
        public bool IfNewMail;
        public string MailName;
        public string MailTime;
        public bool IfGetReward;
        public bool IfHaveReward;
        /// <summary>
        /// Reward is a struct, so items read from this list are copies; changing one does not
        /// change the stored entry.
        /// </summary>
        public List<Reward> RewardList = new List<Reward>();
    }
    public class UIMailGlobal : MonoBehaviour
    {
        public const int MailsPerPageCount = 7;
        public static Mails theMailControl = null;
        public static event OnNormalEvent OnLoadMailScene;
        public static event OnUIntEvent OnChooseMail;
        public static event OnUIntEvent OnDeleteMail;
        public static event OnBoolEvent OnRequestUpdateMailsList;
        public static event OnNormalEvent OnCheckNewMail;
        public static event OnUIntEvent OnGetMailReward;
        public static List<MailInfo> Mails = new List<MailInfo>();
        public static int MailsCount = 0;
        public static int NewMailsCount = 0;
        
        public static void GUIOnClickLoadMailScene()
        {
            if (OnLoadMailScene != null)
            {
                OnLoadMailScene();
            }
        }
        public static void GUIOnRequestUpdateMailInfo(bool next)
        {
            if (OnRequestUpdateMailsList != null)
            {
                OnRequestUpdateMailsList(next);
            }
        }
        public static void GameUpdateMails()
        {
            if (theMailControl != null)
            {
                // The list is refreshed before the hall button is updated, so MailsCount is read
                // after UpdateMailsList has run. If no mail control is registered, the hall button
                // is not touched either.
                theMailControl.UpdateMailsList();

                GameSetMailButtonActive(UIMailGlobal.MailsCount);
            }
        }
        public static void GUIOnDeleteMail(UInt32 mailID)
        {
            if (OnDeleteMail != null)
            {
                OnDeleteMail(mailID);
            }
        }
        public static void GameRefreshMailContent(string mailcontent)
        {
            if (theMailControl != null)
            {
                theMailControl.UpdateMailsContent(mailcontent);
            }
        }

        public static void GUICheckNewMail()
        {
            if (OnCheckNewMail != null)
            {
                OnCheckNewMail();
            }
        }
        public static void GameRefreshMailMessage(int count)
        {
            if (UIGlobal.theHallControl != null)
            {
                UIGlobal.theHallControl.Mail_UpdateMailEvent(count);
            }
        }
        public static void GameSetMailButtonActive(int count)
        {
            if (UIGlobal.theHallControl != null)
            {
                UIGlobal.theHallControl.SetMailActiveByCount(count);
            }
        }
        public static void GUIOnGetMailReward(uint mailID)
        {
            if (OnGetMailReward != null)
            {
                OnGetMailReward(mailID);
            }
        }
        public static void GUIOnChooseMail(UInt32 mailID)
        {
            if (OnChooseMail != null)
            {
                OnChooseMail(mailID);
            }
        }
    }
}
