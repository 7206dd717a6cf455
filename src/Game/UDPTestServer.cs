using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game;

namespace UDPTest
{
    /// <summary>
    /// UDP状态查询服务
    /// A UDP socket on the loopback address (a free port, Port) that answers each status query
    /// [ushort 4][ushort MSG_CLIENT_GET_STATUS] with [ushort 6][ushort MSG_SERVER_PUT_STATUS][ushort NetworkStatus]
    /// of GameGloble.myNetwork. Broken closes it.
    /// </summary>
    public class UDPTestServer
    {
        private UdpClient mSocket;
        private Thread mThread;
        private volatile bool mBroken = false;

        public int Port;

        public UDPTestServer()
        {
            try
            {
                mSocket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                Port = ((IPEndPoint)mSocket.Client.LocalEndPoint).Port;
                mThread = new Thread(Run);
                mThread.IsBackground = true;
                mThread.Start();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("UDP test server not started: " + e.Message);
                mSocket = null;
            }
        }

        private void Run()
        {
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (!mBroken)
            {
                try
                {
                    byte[] data = mSocket.Receive(ref remote);
                    if (data.Length >= 4 && BitConverter.ToUInt16(data, 2) == MsgType.MSG_CLIENT_GET_STATUS)
                    {
                        ushort status = 0;
                        if (GameGloble.myNetwork != null)
                        {
                            status = (ushort)GameGloble.myNetwork.Status;
                        }
                        byte[] answer = new byte[6];
                        BitConverter.GetBytes((ushort)6).CopyTo(answer, 0);
                        BitConverter.GetBytes(MsgType.MSG_SERVER_PUT_STATUS).CopyTo(answer, 2);
                        BitConverter.GetBytes(status).CopyTo(answer, 4);
                        mSocket.Send(answer, answer.Length, remote);
                    }
                }
                catch (Exception)
                {
                    if (mBroken)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Broken()
        {
            mBroken = true;
            if (mSocket != null)
            {
                mSocket.Close();
                mSocket = null;
            }
        }
    }
}
