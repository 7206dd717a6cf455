// Stands in for the game's server (not part of this project, not rebuilt): guilds. The guilds (name, icon, level and
// exp, notice, lock, members with their post and contribution, applications, shop stock), made, listed, searched,
// joined by application or invitation, left, members removed or employed, dismissed; the guild tasks and shop as the
// client reads them (194/195, 614/615). Layouts: the client handlers in src/Assets/GameFramework/GameNetwork.Social.cs
// and src/Game/GameNetwork.Hall.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>A guild member's post (FactionMemberPost).</summary>
    static class Post
    {
        public const byte Member = 0;
        public const byte Official = 2;
        public const byte ViceLeader = 3;
        public const byte Leader = 4;
    }

    class Guild
    {
        public const ushort MaxMembers = 50;   // as UIEvent.OnCreateGuild sets a new guild

        public ushort ID;
        public string Name;
        public byte Icon;
        public short Level = 1;
        public uint Exp;
        public int Money;
        public string Notice = string.Empty;
        public int Lock;                                        // -1 locked (no one joins), 0 open
        public List<Player> Members = new List<Player>();
        public List<Player> Applicants = new List<Player>();
        public Dictionary<ushort, int> Stock = new Dictionary<ushort, int>();   // shop item -> left

        public uint MaxExp { get { return (uint)(Level * 1000); } }   // a new guild's 1000, as the client sets it

        public Player Leader { get { return Members.Find(m => m.GuildPost == Post.Leader); } }
    }

    partial class Player
    {
        public Guild Guild;
        public byte GuildPost;
        public int Contribution;
        public Dictionary<ushort, ushort> TaskProgress = new Dictionary<ushort, ushort>();   // guild task -> progress (from fights)
        public HashSet<ushort> TasksRewarded = new HashSet<ushort>();
    }

    static class Guilds
    {
        public static readonly List<Guild> All = new List<Guild>();
        public static ushort LastID;
    }

    partial class Session
    {
        const int GuildsPerPage = 10;   // HallGuild.GuildListCount, MemberListCount

        // 585: the answer to an application or invitation
        const ushort Accepted = 1, Refused = 2, CannotJoin = 3, AskedAlready = 4;

        // UITxtInfo message ids of a refused request
        const ushort NameLengthWrong = 428;   // the guild name must have 2 to 18 characters
        const ushort NameTaken = 426;         // another guild has just taken the name {0}
        const ushort NotAllowed = 471;        // your guild post may not do this

        /// <summary>A guild's rank: its place among the guilds by exp.</summary>
        static int RankOf(Guild guild)
        {
            return Guilds.All.Count(g => g.Exp > guild.Exp) + 1;
        }

        /// <summary>A guild in the lists: [ushort id][name 18][ushort level][int rank][leader 18][ushort max][ushort members][byte icon].</summary>
        static void AddGuild(PacketBuffer reply, Guild guild)
        {
            reply.AddBytes(BitConverter.GetBytes(guild.ID));
            reply.AddDelphiStringByUTF8(guild.Name, 18);
            reply.AddBytes(BitConverter.GetBytes((ushort)guild.Level));
            reply.AddBytes(BitConverter.GetBytes(RankOf(guild)));
            reply.AddDelphiStringByUTF8(guild.Leader != null ? guild.Leader.NickName : string.Empty, 18);
            reply.AddBytes(BitConverter.GetBytes(Guild.MaxMembers));
            reply.AddBytes(BitConverter.GetBytes((ushort)guild.Members.Count));
            reply.AddByte(guild.Icon);
        }

        /// <summary>Sends to the guild's members in the hall (but one).</summary>
        static void ToMembers(Guild guild, PacketBuffer reply, Player but = null)
        {
            List<Player> members;
            lock (Store.Locker)
            {
                members = guild.Members.Where(m => m != but).ToList();
            }
            foreach (Player member in members)
            {
                Session to = Of(member);
                if (to != null)
                    to.Send(reply);
            }
        }

        /// <summary>588 the guild's data for a member (see HandleGuildInfo of the client).</summary>
        static PacketBuffer GuildInfo(Player player, Guild guild)
        {
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_INFO);
            lock (Store.Locker)
            {
                Player vice = guild.Members.Find(m => m.GuildPost == Post.ViceLeader);
                reply.AddBytes(BitConverter.GetBytes(guild.ID));
                reply.AddDelphiStringByUTF8(guild.Name, 18);
                reply.AddBytes(BitConverter.GetBytes(guild.Level));
                reply.AddBytes(BitConverter.GetBytes(Guild.MaxMembers));
                reply.AddBytes(BitConverter.GetBytes((ushort)guild.Members.Count));
                reply.AddBytes(BitConverter.GetBytes(guild.Money));
                reply.AddBytes(BitConverter.GetBytes(guild.Exp));
                reply.AddBytes(BitConverter.GetBytes(guild.MaxExp));
                reply.AddDelphiStringByUTF8(guild.Leader != null ? guild.Leader.NickName : string.Empty, 18);
                reply.AddDelphiStringByUTF8(vice != null ? vice.NickName : string.Empty, 18);
                reply.AddByte(guild.Icon);
                reply.AddBytes(BitConverter.GetBytes((ushort)RankOf(guild)));
                reply.AddDelphiStringByUTF8(guild.Notice, 100);
                reply.AddBytes(BitConverter.GetBytes(guild.Lock));
                reply.AddBytes(BitConverter.GetBytes((uint)player.Contribution));
            }
            return reply;
        }

        /// <summary>135 [name 18][byte icon]: 183 [ushort result][ushort guild id]; the player leads the new guild.</summary>
        [Request(MsgType.MSG_HALL_CLIENT_CREATE_GUILD)]
        void HandleCreateGuild(PacketBuffer msg)
        {
            Player player = Player;
            string name = msg.GetDelphiStringByUTF8(4).Trim();
            byte icon = msg.GetInt8(23);
            if (player == null)
                return;
            ushort result = 0;
            Guild guild = null;
            lock (Store.Locker)
            {
                if (name.Length < 2 || name.Length > 18)
                    result = NameLengthWrong;
                else if (player.Guild != null || Guilds.All.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                    result = NameTaken;
                else
                {
                    guild = new Guild { ID = ++Guilds.LastID, Name = name, Icon = icon };
                    guild.Members.Add(player);
                    Guilds.All.Add(guild);
                    player.Guild = guild;
                    player.GuildPost = Post.Leader;
                    player.Contribution = 0;
                }
            }
            Say("create guild '" + name + "': " + (guild != null ? "made, id " + guild.ID : "refused (" + result + ")"));
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_CREATE_GUILD_RESULT);
            reply.AddBytes(BitConverter.GetBytes(result));
            reply.AddBytes(BitConverter.GetBytes(guild != null ? guild.ID : (ushort)0));
            Send(reply);
        }

        /// <summary>537: 606 [byte post][ushort guild id, 0 none] (HandlePlayerGuildInfo).</summary>
        [Request(MsgType.MSG_SOCIETY_PLAYER_GUILD_INFO)]
        void HandlePlayerGuildInfo(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_PLAYER_GUILD_INFO);
            lock (Store.Locker)
            {
                reply.AddByte(player.Guild != null ? player.GuildPost : (byte)0);
                reply.AddBytes(BitConverter.GetBytes(player.Guild != null ? player.Guild.ID : (ushort)0));
            }
            Send(reply);
        }

        /// <summary>522 [ushort page]: 583 [ushort page][ushort pages][byte n] n x guild, ten a page.</summary>
        [Request(MsgType.MSG_SOCIETY_GUILD_LIST)]
        void HandleGuildList(PacketBuffer msg)
        {
            ushort page = (ushort)Math.Max((int)(ushort)msg.GetInt16(4), 1);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_LIST);
            int count;
            lock (Store.Locker)
            {
                List<Guild> shown = Guilds.All.Skip((page - 1) * GuildsPerPage).Take(GuildsPerPage).ToList();
                count = shown.Count;
                reply.AddBytes(BitConverter.GetBytes(page));
                reply.AddBytes(BitConverter.GetBytes((ushort)Math.Max((Guilds.All.Count + GuildsPerPage - 1) / GuildsPerPage, 1)));
                reply.AddByte((byte)shown.Count);
                foreach (Guild guild in shown)
                    AddGuild(reply, guild);
            }
            Send(reply);
            Say("guild list page " + page + ": " + count + " guilds");
        }

        /// <summary>535 [text 18][byte 1 by guild name, 2 by leader name]: 602 [byte n] n x guild whose name holds the text.</summary>
        [Request(MsgType.MSG_SOCIETY_SEARCH_GUILD)]
        void HandleSearchGuild(PacketBuffer msg)
        {
            string text = msg.GetDelphiStringByUTF8(4);
            byte by = msg.GetInt8(23);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_SEARCH_GUILD);
            int count;
            lock (Store.Locker)
            {
                List<Guild> found = Guilds.All.Where(g => (by == 2 ? (g.Leader != null ? g.Leader.NickName : "") : g.Name)
                    .IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Take(GuildsPerPage).ToList();
                count = found.Count;
                reply.AddByte((byte)found.Count);
                foreach (Guild guild in found)
                    AddGuild(reply, guild);
            }
            Send(reply);
            Say("search guild '" + text + "': " + count + " found");
        }

        Guild FindGuild(ushort guildID)
        {
            lock (Store.Locker)
            {
                return Guilds.All.Find(g => g.ID == guildID);
            }
        }

        /// <summary>538 [ushort guild id]: 594 [ushort id][byte icon][notice 100] (HandleGuildNews).</summary>
        [Request(MsgType.MSG_SOCIAL_CLIENT_GUILD_DETAIL)]
        void HandleGuildNews(PacketBuffer msg)
        {
            Guild guild = FindGuild((ushort)msg.GetInt16(4));
            if (guild == null)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_NOTE);
            reply.AddBytes(BitConverter.GetBytes(guild.ID));
            reply.AddByte(guild.Icon);
            reply.AddDelphiStringByUTF8(guild.Notice, 100);
            Send(reply);
        }

        /// <summary>585 to that player: [guild name 18][ushort 1 accepted, 2 refused, 3 cannot join, 4 asked already].</summary>
        static void SendGuildAnswer(Player to, Guild guild, ushort answer)
        {
            Session online = Of(to);
            if (online == null)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_REPLY_APPLY_GUILD);
            reply.AddDelphiStringByUTF8(guild.Name, 18);
            reply.AddBytes(BitConverter.GetBytes(answer));
            online.Send(reply);
        }

        /// <summary>The player joins the guild as a member: the members told (586), the player told (585 accepted).</summary>
        static bool Join(Player player, Guild guild)
        {
            lock (Store.Locker)
            {
                if (player.Guild != null || guild.Members.Count >= Guild.MaxMembers || !Guilds.All.Contains(guild))
                    return false;
                guild.Members.Add(player);
                player.Guild = guild;
                player.GuildPost = Post.Member;
                player.Contribution = 0;
                foreach (Guild other in Guilds.All)
                    other.Applicants.Remove(player);
            }
            PacketBuffer joined = Begin(MsgType.MSG_SOCIETY_NOTIFY_JOIN_GUILD);
            joined.AddDelphiStringByUTF8(player.NickName, 18);
            ToMembers(guild, joined, player);
            SendGuildAnswer(player, guild, Accepted);
            return true;
        }

        /// <summary>523 [ushort guild id]: the application kept; the members who may answer it told (584 [name 18]).</summary>
        [Request(MsgType.MSG_SOCIETY_APPLY_GUILD)]
        void HandleApplyGuild(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = FindGuild((ushort)msg.GetInt16(4));
            if (player == null || guild == null)
                return;
            ushort answer = 0;
            lock (Store.Locker)
            {
                if (player.Guild != null || guild.Lock != 0 || guild.Members.Count >= Guild.MaxMembers)
                    answer = CannotJoin;
                else if (guild.Applicants.Contains(player))
                    answer = AskedAlready;
                else
                    guild.Applicants.Add(player);
            }
            Say(player.NickName + " applies to the guild " + guild.Name + ": " + (answer == 0 ? "kept" : answer == CannotJoin ? "cannot join" : "asked already"));
            if (answer != 0)
            {
                SendGuildAnswer(player, guild, answer);
                return;
            }
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_APPLY_GUILD);
            reply.AddDelphiStringByUTF8(player.NickName, 18);
            foreach (Player member in guild.Members.Where(m => m.GuildPost >= Post.Official).ToList())
            {
                Session to = Of(member);
                if (to != null)
                    to.Send(reply);
            }
        }

        /// <summary>524 [name 18][byte 1 accept, 0 refuse]: the applicant joins (Join) or is refused (585); mailed either way.</summary>
        [Request(MsgType.MSG_SOCIETY_REPLY_APPLY_GUILD)]
        void HandleReplyApplyGuild(PacketBuffer msg)
        {
            Player player = Player;
            Player applicant = Named(msg);
            bool accept = msg.GetInt8(23) != 0;
            Guild guild = player != null ? player.Guild : null;
            bool asked;
            lock (Store.Locker)
            {
                asked = guild != null && player.GuildPost >= Post.Official && applicant != null && guild.Applicants.Remove(applicant);
            }
            Say((accept ? "accept " : "refuse ") + msg.GetDelphiStringByUTF8(4) + " into the guild: " + (asked ? "done" : "no such application"));
            if (!asked)
                return;
            if (accept && Join(applicant, guild))
            {
                // the guild's welcome: a horn to speak to the server and some gold
                SendMail(applicant, guild.Name, "Welcome to " + guild.Name, player.NickName + " accepted you into the guild " + guild.Name + ".",
                    new MailReward { ThingID = HornThing(), Count = 1 }, new MailReward { ThingID = MailReward.Gold, Count = 100 });
                return;
            }
            SendGuildAnswer(applicant, guild, accept ? CannotJoin : Refused);
            SendMail(applicant, guild.Name, "Guild " + guild.Name, "The guild " + guild.Name + " did not take you in.");
        }

        /// <summary>The horn of tb_Things (Class 99 Type 2).</summary>
        static ushort HornThing()
        {
            return (ushort)Tables.Int(Tables.Rows("tb_Things").Find(row => Tables.Int(row, "Class") == 99 && Tables.Int(row, "Type") == 2), "ID");
        }

        /// <summary>525 [name 18]: the invitation to that player in the hall, 587 [inviter 18][ushort guild id][guild name 18].</summary>
        [Request(MsgType.MSG_SOCIETY_INVITE_GUILD)]
        void HandleInviteGuild(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Named(msg);
            Guild guild = player != null ? player.Guild : null;
            Session to = other != null && other.Guild == null ? Of(other) : null;
            bool may = guild != null && player.GuildPost >= Post.Official && to != null;
            Say("invite " + msg.GetDelphiStringByUTF8(4) + " into a guild: " + (may ? "sent" : "not sent"));
            if (!may)
                return;
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_INVITE_GUILD);
            reply.AddDelphiStringByUTF8(player.NickName, 18);
            reply.AddBytes(BitConverter.GetBytes(guild.ID));
            reply.AddDelphiStringByUTF8(guild.Name, 18);
            to.Send(reply);
        }

        /// <summary>526 [byte 1 accept][ushort guild id]: the player joins (Join), else 585 cannot join.</summary>
        [Request(MsgType.MSG_SOCIETY_REPLY_INVITE_GUILD)]
        void HandleReplyInviteGuild(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = FindGuild((ushort)msg.GetInt16(5));
            if (player == null || guild == null || msg.GetInt8(4) == 0)
                return;
            bool joined = Join(player, guild);
            Say(player.NickName + " takes the invitation of " + guild.Name + ": " + (joined ? "joined" : "cannot join"));
            if (!joined)
                SendGuildAnswer(player, guild, CannotJoin);
        }

        /// <summary>527: 588 the player's guild.</summary>
        [Request(MsgType.MSG_SOCIETY_GUILD_INFO)]
        void HandleGuildInfo(PacketBuffer msg)
        {
            Player player = Player;
            if (player != null && player.Guild != null)
                Send(GuildInfo(player, player.Guild));
        }

        /// <summary>528 [byte page]: 589 [byte page][byte pages][byte n] n x [name 18][byte post][int contribution][short level][byte online][ushort head].</summary>
        [Request(MsgType.MSG_SOCIETY_GUILD_MEMBERS)]
        void HandleGuildMembers(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            if (guild == null)
                return;
            byte page = (byte)Math.Max((int)msg.GetInt8(4), 1);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_MEMBERS);
            lock (Store.Locker)
            {
                List<Player> shown = guild.Members.OrderByDescending(m => m.GuildPost).ThenByDescending(m => m.Contribution)
                    .Skip((page - 1) * GuildsPerPage).Take(GuildsPerPage).ToList();
                reply.AddByte(page);
                reply.AddByte((byte)((guild.Members.Count + GuildsPerPage - 1) / GuildsPerPage));
                reply.AddByte((byte)shown.Count);
                foreach (Player member in shown)
                {
                    reply.AddDelphiStringByUTF8(member.NickName, 18);
                    reply.AddByte(member.GuildPost);
                    reply.AddBytes(BitConverter.GetBytes(member.Contribution));
                    reply.AddBytes(BitConverter.GetBytes((short)member.Level));
                    reply.AddByte(StateOf(member));
                    reply.AddBytes(BitConverter.GetBytes((ushort)member.FaceID));
                }
            }
            Send(reply);
        }

        /// <summary>529 [byte page]: 590 [byte page][byte pages][byte n] n x [name 18][byte level][byte wins].</summary>
        [Request(MsgType.MSG_SOCIETY_GUILD_APPLY_LIST)]
        void HandleGuildApplyList(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            if (guild == null)
                return;
            byte page = (byte)Math.Max((int)msg.GetInt8(4), 1);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_APPLY_LIST);
            lock (Store.Locker)
            {
                List<Player> shown = guild.Applicants.Skip((page - 1) * GuildsPerPage).Take(GuildsPerPage).ToList();
                reply.AddByte(page);
                reply.AddByte((byte)Math.Max((guild.Applicants.Count + GuildsPerPage - 1) / GuildsPerPage, 1));
                reply.AddByte((byte)shown.Count);
                foreach (Player applicant in shown)
                {
                    reply.AddDelphiStringByUTF8(applicant.NickName, 18);
                    reply.AddByte(applicant.Level);
                    reply.AddByte(0);   // wins: this server runs no fights
                }
            }
            Send(reply);
        }

        /// <summary>
        /// 530 [name 18]: the player's own name leaves the guild (the leader dismisses it instead); another's is removed by
        /// a vice leader or the leader from a lower post: 591 to the removed, 593 [name 18][ushort result] to the remover,
        /// 592 [name 18][byte 0 left, 1 removed] to the members.
        /// </summary>
        [Request(MsgType.MSG_SOCIETY_LEAVE_GUILD)]
        void HandleLeaveGuild(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Named(msg);
            Guild guild = player != null ? player.Guild : null;
            if (guild == null || other == null)
                return;
            bool self = other == player;
            bool may;
            lock (Store.Locker)
            {
                may = self ? player.GuildPost != Post.Leader
                    : other.Guild == guild && player.GuildPost >= Post.ViceLeader && other.GuildPost < player.GuildPost;
                if (may)
                {
                    guild.Members.Remove(other);
                    other.Guild = null;
                    other.GuildPost = Post.Member;
                }
            }
            Say(other.NickName + (self ? " leaves " : " removed from ") + guild.Name + ": " + (may ? "done" : "not allowed"));
            PacketBuffer left = Begin(MsgType.MSG_SOCIETY_NOTIFY_LEAVE_GUILD);
            left.AddDelphiStringByUTF8(other.NickName, 18);
            left.AddByte((byte)(self ? 0 : 1));
            if (self)
            {
                if (may)
                {
                    Send(left);
                    ToMembers(guild, left);
                }
                return;
            }
            PacketBuffer result = Begin(MsgType.MSG_SOCIETY_NOTIFY_KICK_GUILD_MEMBER_RESULT);
            result.AddDelphiStringByUTF8(other.NickName, 18);
            result.AddBytes(BitConverter.GetBytes(may ? (ushort)0 : NotAllowed));
            Send(result);
            if (!may)
                return;
            SendName(Of(other), MsgType.MSG_SOCIETY_NOTIFY_KICK_FROM_GUILD, guild.Name);
            ToMembers(guild, left);
            SendMail(other, guild.Name, "Guild " + guild.Name, player.NickName + " removed you from the guild " + guild.Name + ".");
        }

        /// <summary>531 [notice 100]: the leader or vice leader sets it; 588 to the members in the hall.</summary>
        [Request(MsgType.MSG_SOCIETY_EDIT_GUILD_NOTE)]
        void HandleGuildNote(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            if (guild == null || player.GuildPost < Post.ViceLeader)
                return;
            lock (Store.Locker)
            {
                guild.Notice = msg.GetDelphiStringByUTF8(4);
            }
            Say("notice of " + guild.Name + ": " + guild.Notice);
            foreach (Player member in guild.Members.ToList())
            {
                Session to = Of(member);
                if (to != null)
                    to.Send(GuildInfo(member, guild));
            }
        }

        /// <summary>
        /// 532 [name 18][byte post]: a lower post given by the leader or vice leader (4: the leader hands the guild over and
        /// becomes a member); 595 [name 18][byte post] to the members, 596 [name 18][ushort result] to the one who asked.
        /// </summary>
        [Request(MsgType.MSG_SOCIETY_GUILD_EMPLOY)]
        void HandleGuildEmploy(PacketBuffer msg)
        {
            Player player = Player;
            Player other = Named(msg);
            byte post = msg.GetInt8(23);
            Guild guild = player != null ? player.Guild : null;
            if (guild == null || other == null)
                return;
            bool may;
            lock (Store.Locker)
            {
                may = other.Guild == guild && other != player && post <= Post.Leader && other.GuildPost < player.GuildPost
                    && (post < player.GuildPost || (post == Post.Leader && player.GuildPost == Post.Leader));
                if (may)
                {
                    other.GuildPost = post;
                    if (post == Post.Leader)
                        player.GuildPost = Post.Member;
                }
            }
            Say(other.NickName + " of " + guild.Name + " to post " + post + ": " + (may ? "done" : "not allowed"));
            PacketBuffer result = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_EMPLOY_RESULT);
            result.AddDelphiStringByUTF8(other.NickName, 18);
            result.AddBytes(BitConverter.GetBytes(may ? (ushort)0 : NotAllowed));
            Send(result);
            if (!may)
                return;
            foreach (Player employed in post == Post.Leader ? new[] { other, player } : new[] { other })
            {
                PacketBuffer reply = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_EMPLOY);
                reply.AddDelphiStringByUTF8(employed.NickName, 18);
                reply.AddByte(employed.GuildPost);
                ToMembers(guild, reply);
            }
        }

        /// <summary>536: the leader dismisses the guild: 603 to the members in the hall, a mail to every member.</summary>
        [Request(MsgType.MSG_SOCIETY_DISMISS_GUILD)]
        void HandleDismissGuild(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            if (guild == null || player.GuildPost != Post.Leader)
                return;
            List<Player> members;
            lock (Store.Locker)
            {
                members = guild.Members.ToList();
                foreach (Player member in members)
                {
                    member.Guild = null;
                    member.GuildPost = Post.Member;
                }
                guild.Members.Clear();
                Guilds.All.Remove(guild);
            }
            Say("guild " + guild.Name + " dismissed");
            foreach (Player member in members)
            {
                Session to = Of(member);
                if (to != null)
                    to.Send(MsgType.MSG_SOCIETY_NOTIFY_DISMISS_GUILD, new byte[0]);
                SendMail(member, guild.Name, "Guild " + guild.Name, "The guild " + guild.Name + " has been dismissed.");
            }
        }

        /// <summary>539: the leader locks the guild (no one joins) or unlocks it: 610 [int -1 locked, 0 open]; 540 unlocks: 611 [int 0].</summary>
        [Request(MsgType.MSG_SOCIAL_CLIENT_GUILD_LOCK)]
        void HandleGuildLock(PacketBuffer msg)
        {
            SetGuildLock(MsgType.MSG_SOCIAL_NOTIFY_GUILD_LOCK, true);
        }

        [Request(MsgType.MSG_SOCIAL_CLIENT_GUILD_UNLOCK)]
        void HandleGuildUnlock(PacketBuffer msg)
        {
            SetGuildLock(MsgType.MSG_SOCIAL_NOTIFY_GUILD_UNLOCK, false);
        }

        void SetGuildLock(ushort replyID, bool toggle)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            if (guild == null || player.GuildPost != Post.Leader)
                return;
            lock (Store.Locker)
            {
                guild.Lock = toggle && guild.Lock == 0 ? -1 : 0;
            }
            Say("guild " + guild.Name + (guild.Lock != 0 ? " locked" : " open"));
            Send(replyID, BitConverter.GetBytes(guild.Lock));
        }

        /// <summary>
        /// 143: the guild tasks of tb_des_task, 194 [byte n] n x [ushort id][3 x ushort progress][ushort hero][byte type 2 day]
        /// [byte rewarded][byte done]; progress comes from fights (none on this server).
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_TASK_LIST)]
        void HandleGuildTasks(PacketBuffer msg)
        {
            Player player = Player;
            if (player == null)
                return;
            List<Dictionary<string, string>> tasks = player.Guild != null ? Tables.Rows("tb_des_task") : new List<Dictionary<string, string>>();
            ushort hero = (ushort)Tables.Int(Tables.Rows("tb_heros")[0], "ID");
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_TASK_LIST);
            reply.AddByte((byte)tasks.Count);
            lock (Store.Locker)
            {
                foreach (Dictionary<string, string> task in tasks)
                {
                    ushort id = (ushort)Tables.Int(task, "ID");
                    ushort progress;
                    player.TaskProgress.TryGetValue(id, out progress);
                    reply.AddBytes(BitConverter.GetBytes(id));
                    reply.AddBytes(BitConverter.GetBytes(progress));
                    reply.AddBytes(BitConverter.GetBytes((ushort)0));
                    reply.AddBytes(BitConverter.GetBytes((ushort)0));
                    reply.AddBytes(BitConverter.GetBytes(hero));
                    reply.AddByte(2);
                    reply.AddByte((byte)(player.TasksRewarded.Contains(id) ? 1 : 0));
                    reply.AddByte((byte)(progress >= Tables.Int(task, "TotalValue") ? 1 : 0));
                }
            }
            Send(reply);
        }

        /// <summary>
        /// 144 [ushort task]: a done task's reward, as contribution to the player and exp to the guild: 195 [byte 1][ushort task],
        /// 597 [uint contribution], 599 [uint exp][uint level's exp] (600 [short level] on a new level); else 195 [byte 0][ushort task].
        /// </summary>
        [Request(MsgType.MSG_HALL_CLIENT_TASK_REWARD)]
        void HandleGuildTaskReward(PacketBuffer msg)
        {
            Player player = Player;
            ushort id = (ushort)msg.GetInt16(4);
            Dictionary<string, string> task = Tables.Row("tb_des_task", id);
            Guild guild = player != null ? player.Guild : null;
            bool rewarded = false, levelUp = false;
            lock (Store.Locker)
            {
                ushort progress = 0;
                if (guild != null && task != null && player.TaskProgress.TryGetValue(id, out progress)
                    && progress >= Tables.Int(task, "TotalValue") && player.TasksRewarded.Add(id))
                {
                    rewarded = true;
                    player.Contribution += Tables.Int(task, "TaskReward");
                    guild.Exp += (uint)Tables.Int(task, "TaskReward");
                    while (guild.Exp >= guild.MaxExp)
                    {
                        guild.Exp -= guild.MaxExp;
                        guild.Level++;
                        levelUp = true;
                    }
                }
            }
            Say("guild task " + id + " reward: " + (rewarded ? "given" : "not done"));
            PacketBuffer reply = Begin(MsgType.MSG_HALL_NOTIFY_TASK_REWARD);
            reply.AddByte((byte)(rewarded ? 1 : 0));
            reply.AddBytes(BitConverter.GetBytes(id));
            Send(reply);
            if (!rewarded)
                return;
            Send(MsgType.MSG_SOCIETY_NOTIFY_GUILD_CONTRIBUTION, BitConverter.GetBytes((uint)player.Contribution));
            PacketBuffer exp = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_EXP);
            exp.AddBytes(BitConverter.GetBytes(guild.Exp));
            exp.AddBytes(BitConverter.GetBytes(guild.MaxExp));
            ToMembers(guild, exp);
            if (levelUp)
            {
                PacketBuffer level = Begin(MsgType.MSG_SOCIETY_NOTIFY_GUILD_LEVEL);
                level.AddBytes(BitConverter.GetBytes(guild.Level));
                ToMembers(guild, level);
            }
        }

        /// <summary>The stock left of a guild shop item (tb_guild_item NumLimite at first).</summary>
        static int StockOf(Guild guild, Dictionary<string, string> row)
        {
            ushort id = (ushort)Tables.Int(row, "ID");
            int left;
            if (!guild.Stock.TryGetValue(id, out left))
                left = guild.Stock[id] = Tables.Int(row, "NumLimite");
            return left;
        }

        /// <summary>
        /// 541 [byte type][ushort page]: 614 [byte type][ushort 0][byte n] n x [ushort item][ushort left][byte post] — the
        /// guild shop items of tb_guild_item of that type (the always open ones, ItemActiveType 1) with the guild's stock.
        /// </summary>
        [Request(MsgType.MSG_SOCIAL_CLIENT_GUILD_ITEM_LIST)]
        void HandleGuildShop(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            byte type = msg.GetInt8(4);
            if (guild == null)
                return;
            List<Dictionary<string, string>> items = Tables.Rows("tb_guild_item")
                .Where(row => Tables.Int(row, "Type") == type && Tables.Int(row, "ItemActiveType") == 1).ToList();
            PacketBuffer reply = Begin(MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_LIST);
            reply.AddByte(type);
            reply.AddBytes(BitConverter.GetBytes((ushort)0));
            reply.AddByte((byte)items.Count);
            lock (Store.Locker)
            {
                foreach (Dictionary<string, string> row in items)
                {
                    reply.AddBytes(BitConverter.GetBytes((ushort)Tables.Int(row, "ID")));
                    reply.AddBytes(BitConverter.GetBytes((ushort)StockOf(guild, row)));
                    reply.AddByte(Post.Member);
                }
            }
            Send(reply);
        }

        /// <summary>
        /// 542 [ushort item]: one of that item into the bag for its contribution price (ExcValue1): 615 [byte type][ushort item]
        /// [int left], or a GuildHandleBack error (-6 no such item, -4 contribution too low, -3 not done).
        /// </summary>
        [Request(MsgType.MSG_SOCIAL_CLIENT_GUILD_ITEM_EXC)]
        void HandleGuildExchange(PacketBuffer msg)
        {
            Player player = Player;
            Guild guild = player != null ? player.Guild : null;
            ushort id = (ushort)msg.GetInt16(4);
            Dictionary<string, string> row = Tables.Row("tb_guild_item", id);
            int left = -3;
            lock (Store.Locker)
            {
                if (guild != null && row != null)
                {
                    int price = Tables.Int(row, "ExcValue1");
                    left = StockOf(guild, row);
                    if (left <= 0)
                        left = -6;
                    else if (player.Contribution < price)
                        left = -4;
                    else
                    {
                        player.Contribution -= price;
                        left = guild.Stock[id] = left - 1;
                    }
                }
            }
            Say("guild shop exchange " + id + ": " + (left >= 0 ? "done, " + left + " left" : "refused (" + left + ")"));
            if (left >= 0)
                AddItem(player, id, 1);
            PacketBuffer reply = Begin(MsgType.MSG_SOCIAL_NOTIFY_GUILD_ITEM_EXC);
            reply.AddByte((byte)(row != null ? Tables.Int(row, "Type") : 0));
            reply.AddBytes(BitConverter.GetBytes(id));
            reply.AddBytes(BitConverter.GetBytes(left));
            Send(reply);
            if (left >= 0)
                Send(MsgType.MSG_SOCIETY_NOTIFY_GUILD_CONTRIBUTION, BitConverter.GetBytes((uint)player.Contribution));
        }
    }
}
