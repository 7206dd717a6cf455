// Stands in for the game's server (not part of this project, not rebuilt): what it keeps in memory while it runs,
// the accounts and their players.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// Message ids of GUIGlobal.UITxtInfo (the client's message texts, UIGlobal.GetMessageStr) that the
    /// results of the account jobs carry when they fail.
    /// </summary>
    static class ResultText
    {
        public const byte Ok = 0;
        public const byte IDWrong = 2;          // 输入ID错误: no such account
        public const byte PWDEmpty = 4;         // 密码错误: wrong password
        public const byte IDLengthWrong = 6;    // ID长度不正确
        public const byte NameEmpty = 12;       // 角色名字不能为空
        public const byte NameLengthWrong = 13; // 角色名字长度不正确
        public const byte IDUsed = 16;          // ID已被创建
        public const byte NiceNameUsed = 19;    // 角色名称已被创建
    }

    class Account
    {
        public string Name;
        public byte[] PasswordMD5;
        public string RealName = string.Empty;
        public Player Player;   // null until the actor is created
    }

    /// <summary>A stack in the player's bag, as DBagItem holds it.</summary>
    class BagItem
    {
        public uint MakeID;
        public ushort ItemID;
        public byte Count;
    }

    /// <summary>The player (actor) of an account: what DPlayerInfo reads of it. Each area adds what it keeps of
    /// the player in its own file (partial).</summary>
    partial class Player
    {
        public const int StartGold = 1000;  // what a new player starts with (no cash: cash is only bought)

        public string NickName;
        public byte FaceID;
        public byte Level = 1;
        public int Exp;
        public int Gold = StartGold;
        public int Cash;
        public List<BagItem> Bag = new List<BagItem>();
    }

    /// <summary>What the server keeps while it runs.</summary>
    static class Store
    {
        public static readonly object Locker = new object();
        public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.Ordinal);
        public static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>(StringComparer.OrdinalIgnoreCase);
    }
}
