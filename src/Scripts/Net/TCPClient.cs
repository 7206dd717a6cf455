/*
 * Runs one TCP connection on a background thread that connects, reads the stream and cuts it into
 * packets using the length in each packet's first two bytes, queueing them under a lock. The main
 * thread polls Status and drains the queue with TakePackets, while Send writes from the caller's
 * thread. Close sets a flag the thread checks, so a connection closed on purpose ends quietly
 * instead of reporting a loss.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Game;

namespace MyNetwork
{
    /// <summary>
    /// TCP连接 (GameNetwork.tcpClient)
    /// 在后台线程连接和接收, 按包头的[ushort 包长]把字节流拆成完整包并排队;
    /// 主线程用 TakePackets 取出(GameNetwork.Update)。Send 原样发送包的字节。
    /// </summary>
    public class TCPClient
    {
        private TcpClient mClient;
        private NetworkStream mStream;
        private Thread mThread;
        /// <summary>
        /// Guards mPackets, which the reader thread fills and which TakePackets and Close empty.
        /// </summary>
        private readonly object mLocker = new object();
        private readonly Queue<byte[]> mPackets = new Queue<byte[]>();
        /// <summary>
        /// Volatile because the reader thread writes these while other threads read them.
        /// </summary>
        private volatile NetworkStatus mStatus = NetworkStatus.IsConnIdle;
        private volatile bool mClosing = false;

        public string Host;
        public int Port;

        /// <summary>
        /// 连接状态: IsConnIdle -> IsConnected / IsConnFailed; IsConnected -> IsDisconnected (对方断开或出错)
        /// </summary>
        public NetworkStatus Status
        {
            get { return mStatus; }
        }

        public bool Connected
        {
            get { return mStatus == NetworkStatus.IsConnected; }
        }

        /// <summary>
        /// 开始连接(后台线程)
        /// </summary>
        public void Connect(string host, int port)
        {
            Host = host;
            Port = port;
            mClosing = false;
            mStatus = NetworkStatus.IsConnIdle;
            mThread = new Thread(Run);
            mThread.IsBackground = true;
            mThread.Start();
        }

        private void Run()
        {
            try
            {
                mClient = new TcpClient();
                mClient.NoDelay = true;
                mClient.Connect(Host, Port);
                mStream = mClient.GetStream();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("Connect " + Host + ":" + Port + " failed: " + e.Message);
                mStatus = NetworkStatus.IsConnFailed;
                return;
            }
            // Close was called while connecting, so the status it set is left unchanged.
            if (mClosing)
            {
                return;
            }
            mStatus = NetworkStatus.IsConnected;

            byte[] readBuffer = new byte[8192];
            // Starts at twice the largest length a ushort header can state.
            byte[] pending = new byte[65536 * 2];
            int pendingLength = 0;
            try
            {
                while (!mClosing)
                {
                    int read = mStream.Read(readBuffer, 0, readBuffer.Length);
                    if (read <= 0)
                    {
                        break;
                    }
                    if (pendingLength + read > pending.Length)
                    {
                        Array.Resize(ref pending, (pendingLength + read) * 2);
                    }
                    Buffer.BlockCopy(readBuffer, 0, pending, pendingLength, read);
                    pendingLength += read;

                    int offset = 0;
                    while (pendingLength - offset >= 4)
                    {
                        int size = BitConverter.ToUInt16(pending, offset);
                        // A length below the 4-byte header cannot be valid. The throw ends the
                        // loop, and the connection is marked disconnected.
                        if (size < 4)
                        {
                            throw new Exception("Bad packet length " + size);
                        }
                        // The packet is incomplete, so it waits for the next read. Example: with
                        // 10 bytes pending, a first packet of length 6 is queued; the next header
                        // states 20, so its 4 bytes wait and are moved to the front below.
                        if (pendingLength - offset < size)
                        {
                            break;
                        }
                        // Each packet gets its own array, so the queue never shares pending's
                        // storage.
                        byte[] packet = new byte[size];
                        Buffer.BlockCopy(pending, offset, packet, 0, size);
                        lock (mLocker)
                        {
                            mPackets.Enqueue(packet);
                        }
                        offset += size;
                    }
                    if (offset > 0)
                    {
                        Buffer.BlockCopy(pending, offset, pending, 0, pendingLength - offset);
                        pendingLength -= offset;
                    }
                }
            }
            catch (Exception e)
            {
                if (!mClosing)
                {
                    UnityEngine.Debug.LogWarning("Connection lost: " + e.Message);
                }
            }
            // When Close caused the exit, it has already set IsDisconnected.
            if (!mClosing)
            {
                mStatus = NetworkStatus.IsDisconnected;
            }
        }

        /// <summary>
        /// 取出收到的完整包(主线程)
        /// </summary>
        public int TakePackets(List<byte[]> Target)
        {
            lock (mLocker)
            {
                // Moves every queued packet into Target in arrival order and returns how many were
                // moved.
                int count = mPackets.Count;
                while (mPackets.Count > 0)
                {
                    Target.Add(mPackets.Dequeue());
                }
                return count;
            }
        }

        public void Send(PacketBuffer Packet)
        {
            // Sends only the first Length bytes, not the whole backing array.
            Send(Packet.mBuffer, Packet.Length);
        }

        public void Send(byte[] Buffer)
        {
            Send(Buffer, Buffer.Length);
        }

        private void Send(byte[] Buffer, int Count)
        {
            // Sends while not connected are dropped without error.
            if (mStatus != NetworkStatus.IsConnected || mStream == null)
            {
                return;
            }
            try
            {
                // Serializes writes from different threads so their bytes are not interleaved.
                lock (mStream)
                {
                    mStream.Write(Buffer, 0, Count);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("Send failed: " + e.Message);
                mStatus = NetworkStatus.IsDisconnected;
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void Close()
        {
            // Setting mClosing before closing the stream lets the reader thread, whose blocked
            // Read now fails, exit without logging or changing the status.
            mClosing = true;
            mStatus = NetworkStatus.IsDisconnected;
            try
            {
                if (mStream != null)
                    mStream.Close();
                if (mClient != null)
                    mClient.Close();
            }
            catch (Exception)
            {
            }
            mStream = null;
            mClient = null;
            lock (mLocker)
            {
                // Drops packets that were queued but not yet taken.
                mPackets.Clear();
            }
        }
    }
}
