// Stands in for the game's server (not part of this project, not rebuilt): one client connection.
// Wire format, as the client's GameNetwork writes and reads it: [ushort length][ushort message id][payload],
// little-endian, length counting the whole packet. The client's login packets (21, 24, 26, 28) come with their
// payload DoMyEncrypt'd with the key this server gave in the hand-shake, the device info (20) XORMessage'd;
// both are undone here with the client's own PacketBuffer. Replies go out plain.
// Each area of jobs answers its requests in its own file (Session.<Area>.cs): a method marked [Request(id)]
// answers that message id; a method marked [AtLogin(order)] sends what the player gets on reaching the hall; a
// method marked [AtClose] lets go of what the player held when the connection closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>The request (client message id) that the method answers.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    class RequestAttribute : Attribute
    {
        public readonly ushort MsgID;

        public RequestAttribute(ushort msgID)
        {
            MsgID = msgID;
        }
    }

    /// <summary>The method sends the player something on reaching the hall, in the order given.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    class AtLoginAttribute : Attribute
    {
        public readonly int Order;

        public AtLoginAttribute(int order)
        {
            Order = order;
        }
    }

    /// <summary>The method is called with the player when their connection closes (their rooms and queues let go).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    class AtCloseAttribute : Attribute
    {
    }

    partial class Session
    {
        static int lastID = 0;

        /// <summary>Each request id and the method of the area files (Session.*.cs) that answers it.</summary>
        static readonly Dictionary<ushort, MethodInfo> Routes = typeof(Session)
            .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .SelectMany(m => m.GetCustomAttributes<RequestAttribute>().Select(r => (r.MsgID, m)))
            .ToDictionary(r => r.MsgID, r => r.m);

        static readonly MethodInfo[] AtHall = typeof(Session)
            .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.GetCustomAttribute<AtLoginAttribute>() != null)
            .OrderBy(m => m.GetCustomAttribute<AtLoginAttribute>().Order).ToArray();

        static readonly MethodInfo[] AtEnd = typeof(Session)
            .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.GetCustomAttribute<AtCloseAttribute>() != null).ToArray();

        /// <summary>The connections that are open, to reach another player.</summary>
        static readonly List<Session> Open = new List<Session>();

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly int id;
        uint encryptKey;
        ushort dynamicKey;
        Account account;    // the account this connection logged in to

        public Session(TcpClient Client)
        {
            client = Client;
            client.NoDelay = true;
            stream = client.GetStream();
            id = System.Threading.Interlocked.Increment(ref lastID);
        }

        void Say(string text)
        {
            Log.Write("[" + id + "] " + text);
        }

        /// <summary>The player of the account this connection logged in to (null before that).</summary>
        Player Player
        {
            get { return account != null ? account.Player : null; }
        }

        /// <summary>The open connection of that player, if they are online.</summary>
        static Session Of(Player player)
        {
            lock (Open)
            {
                return Open.FirstOrDefault(s => s.Player == player && player != null);
            }
        }

        public void Run()
        {
            Say("connected from " + client.Client.RemoteEndPoint);
            lock (Open)
            {
                Open.Add(this);
            }
            byte[] pending = new byte[65536 * 2];
            int pendingLength = 0;
            byte[] read = new byte[8192];
            try
            {
                while (true)
                {
                    int count = stream.Read(read, 0, read.Length);
                    if (count <= 0)
                        break;
                    if (pendingLength + count > pending.Length)
                        Array.Resize(ref pending, (pendingLength + count) * 2);
                    Buffer.BlockCopy(read, 0, pending, pendingLength, count);
                    pendingLength += count;

                    int offset = 0;
                    while (pendingLength - offset >= 4)
                    {
                        int size = BitConverter.ToUInt16(pending, offset);
                        if (size < 4)
                            throw new Exception("bad packet length " + size);
                        if (pendingLength - offset < size)
                            break;
                        byte[] packet = new byte[size];
                        Buffer.BlockCopy(pending, offset, packet, 0, size);
                        offset += size;
                        Handle(new PacketBuffer(packet));
                    }
                    Buffer.BlockCopy(pending, offset, pending, 0, pendingLength - offset);
                    pendingLength -= offset;
                }
            }
            catch (Exception e)
            {
                Say("connection error: " + e.Message);
            }
            lock (Open)
            {
                Open.Remove(this);
            }
            try
            {
                foreach (MethodInfo m in Player != null ? AtEnd : new MethodInfo[0])
                    m.Invoke(this, new object[] { Player });
            }
            catch (TargetInvocationException e)
            {
                Say("closing failed: " + e.InnerException);
            }
            Say("closed" + (account != null ? " (account " + account.Name + ")" : string.Empty));
            client.Close();
        }

        void Handle(PacketBuffer msg)
        {
            ushort msgID = msg.msgType();
            MethodInfo handler;
            if (!Routes.TryGetValue(msgID, out handler))
            {
                Say("message " + msgID + " (" + msg.Length + " bytes): no job of the stand-in asks for it, not answered");
                return;
            }
            try
            {
                handler.Invoke(this, new object[] { msg });
            }
            catch (TargetInvocationException e)
            {
                Say("message " + msgID + " failed: " + e.InnerException);
            }
        }

        /// <summary>What the player gets on reaching the hall (log in, actor made): each [AtLogin] method, in order.</summary>
        void EnterHall(Player player)
        {
            foreach (MethodInfo m in AtHall)
                m.Invoke(this, new object[] { player });
        }

        static PacketBuffer Begin(ushort msgID)
        {
            PacketBuffer pb = new PacketBuffer(128);
            pb.AddBytes(BitConverter.GetBytes((ushort)0));   // length, set by Send
            pb.AddBytes(BitConverter.GetBytes(msgID));
            return pb;
        }

        void Send(ushort msgID, byte[] payload)
        {
            PacketBuffer pb = Begin(msgID);
            pb.AddBytes(payload);
            Send(pb);
        }

        void Send(PacketBuffer pb)
        {
            byte[] size = BitConverter.GetBytes((ushort)pb.Length);
            pb.mBuffer[0] = size[0];
            pb.mBuffer[1] = size[1];
            lock (stream)
            {
                stream.Write(pb.mBuffer, 0, pb.Length);
            }
        }

        static string ReadShortUTF8(PacketBuffer msg, ref int at)
        {
            int count = msg.GetInt8(at);
            string text = Encoding.UTF8.GetString(msg.mBuffer, at + 1, count);
            at += 1 + count;
            return text;
        }

        static bool SameBytes(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
