// Stands in for the game's server (not part of this project, not rebuilt): mail. A mailbox per player, written by
// the server on the events of the other jobs (SendMail: a friend request accepted, a guild application answered, a
// member removed, a guild dismissed); the list at login and by pages, a mail read, its reward taken into the bag or
// the gold, a mail deleted. Layouts: the client handlers in src/Assets/GameFramework/GameNetwork.Social.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>What a mail gives: a thing of tb_Things into the bag, or gold (400) or cash (401) as the client shows them.</summary>
    class MailReward
    {
        public const ushort Gold = 400;
        public const ushort Cash = 401;

        public ushort ThingID;
        public int Count;
    }

    class Mail
    {
        public uint ID;
        public string Sender;
        public string Caption;
        public string Content;
        public DateTime Date = DateTime.Now;
        public bool Read;
        public List<MailReward> Rewards = new List<MailReward>();
        public bool Claimed;
    }

    partial class Player
    {
        public List<Mail> Mails = new List<Mail>();   // the newest first
        public uint LastMailID;
    }

    partial class Session
    {
        const int MailsPerPage = 7;   // UIMailGlobal.MailsPerPageCount

        /// <summary>Writes a mail into the player's mailbox and tells them when online (576).</summary>
        static void SendMail(Player to, string sender, string caption, string content, params MailReward[] rewards)
        {
            lock (Store.Locker)
            {
                Mail mail = new Mail { ID = ++to.LastMailID, Sender = sender, Caption = caption, Content = content };
                mail.Rewards.AddRange(rewards);
                to.Mails.Insert(0, mail);
            }
            Session online = Of(to);
            if (online != null)
            {
                online.Send(MsgType.MSG_SOCIETY_NOTIFY_NEW_MAIL, new byte[0]);
                online.Say("new mail for " + to.NickName + ": " + caption);
            }
        }

        /// <summary>574 a page of the mailbox: [byte page][ushort mails][ushort unread][byte n] n x [uint id]
        /// [byte flags 1 unread, 2 reward, 4 reward taken][caption 50][date 20][byte r] r x [ushort thing][int count].</summary>
        void SendMailPage(Player player, byte page)
        {
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_MAIL_LIST);
            int count;
            lock (Store.Locker)
            {
                List<Mail> shown = player.Mails.Skip(Math.Max(page - 1, 0) * MailsPerPage).Take(MailsPerPage).ToList();
                count = shown.Count;
                reply.AddByte(page);
                reply.AddBytes(BitConverter.GetBytes((ushort)player.Mails.Count));
                reply.AddBytes(BitConverter.GetBytes((ushort)player.Mails.Count(m => !m.Read)));
                reply.AddByte((byte)shown.Count);
                foreach (Mail mail in shown)
                {
                    reply.AddBytes(BitConverter.GetBytes(mail.ID));
                    reply.AddByte((byte)((mail.Read ? 0 : 1) | (mail.Rewards.Count > 0 ? 2 : 0) | (mail.Claimed ? 4 : 0)));
                    reply.AddDelphiStringByUTF8(mail.Caption, 50);
                    reply.AddDelphiStringByUTF8(mail.Date.ToString("yyyy-MM-dd HH:mm"), 20);
                    reply.AddByte((byte)mail.Rewards.Count);
                    foreach (MailReward reward in mail.Rewards)
                    {
                        reply.AddBytes(BitConverter.GetBytes(reward.ThingID));
                        reply.AddBytes(BitConverter.GetBytes(reward.Count));
                    }
                }
            }
            Send(reply);
            Say("mails of " + player.NickName + ", page " + page + ": " + count);
        }

        [AtLogin(11)]
        void SendMails(Player player)
        {
            SendMailPage(player, 1);
        }

        /// <summary>516 [byte page]: that page (574).</summary>
        [Request(MsgType.MSG_SOCIETY_MAIL_LIST)]
        void HandleMailList(PacketBuffer msg)
        {
            if (Player != null)
                SendMailPage(Player, msg.GetInt8(4));
        }

        Mail FindMail(Player player, uint mailID)
        {
            lock (Store.Locker)
            {
                return player == null ? null : player.Mails.Find(m => m.ID == mailID);
            }
        }

        /// <summary>517 [uint id]: the mail, now read: 575 [uint id][sender 18][caption 50][date 20][ushort n][n bytes utf8 content].</summary>
        [Request(MsgType.MSG_SOCIETY_RECEIVE_MAIL)]
        void HandleReadMail(PacketBuffer msg)
        {
            uint mailID = (uint)msg.GetInt32(4);
            Mail mail = FindMail(Player, mailID);
            Say("read mail " + mailID + ": " + (mail != null ? mail.Caption : "no such mail"));
            if (mail == null)
                return;
            byte[] content = Encoding.UTF8.GetBytes(mail.Content);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_RECEIVE_MAIL);
            lock (Store.Locker)
            {
                mail.Read = true;
            }
            reply.AddBytes(BitConverter.GetBytes(mail.ID));
            reply.AddDelphiStringByUTF8(mail.Sender, 18);
            reply.AddDelphiStringByUTF8(mail.Caption, 50);
            reply.AddDelphiStringByUTF8(mail.Date.ToString("yyyy-MM-dd HH:mm"), 20);
            reply.AddBytes(BitConverter.GetBytes((ushort)content.Length));
            reply.AddBytes(content);
            Send(reply);
        }

        /// <summary>
        /// 519 [uint id], one id for both as the client sends it: a reward not taken yet is taken (into the bag or the
        /// gold, 577 [uint id][byte 1]); else the mail is deleted (25301 [uint id][byte 1]). No such mail: 25301 [id][0].
        /// </summary>
        [Request(MsgType.MSG_SOCIETY_GET_MAIL_REWARD)]
        void HandleMailRewardOrDelete(PacketBuffer msg)
        {
            Player player = Player;
            uint mailID = (uint)msg.GetInt32(4);
            Mail mail = FindMail(player, mailID);
            bool claim;
            lock (Store.Locker)
            {
                claim = mail != null && mail.Rewards.Count > 0 && !mail.Claimed;
                if (claim)
                    mail.Claimed = true;
                else if (mail != null)
                    player.Mails.Remove(mail);
            }
            Say((claim ? "take the reward of mail " : "delete mail ") + mailID + (mail == null ? ": no such mail" : ""));
            if (claim)
            {
                foreach (MailReward reward in mail.Rewards)
                {
                    if (reward.ThingID == MailReward.Gold || reward.ThingID == MailReward.Cash)
                        Earn(player, reward.ThingID == MailReward.Gold ? Money.Gold : Money.Cash, reward.Count);
                    else
                        AddItem(player, reward.ThingID, (byte)reward.Count);
                }
            }
            PacketBuffer reply = Begin(claim ? MsgType.MSG_SOCIETY_NOTIFY_GET_MAIL_REWARD : MsgType.MSG_SOCIAL_NOTIFY_DELETE_MAIL);
            reply.AddBytes(BitConverter.GetBytes(mailID));
            reply.AddByte((byte)(mail != null ? 1 : 0));
            Send(reply);
        }
    }
}
