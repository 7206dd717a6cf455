/*
 * Tests the network client over real loopback TCP. One test puts a bare listener in the server's
 * place and reads the client's packets raw, each starting with its total length in two bytes and
 * its message id in the next two. OtherPlayer's second client talks to the configured server, and
 * its wait watches the server's log rather than that connection.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void APingSentToTheServerComesBackThroughTheRoutingToItsHandler()
        {
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint for the client.
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            GameNetwork net = new GameNetwork();
            net.ConnectServer("127.0.0.1", ((IPEndPoint)peer.LocalEndpoint).Port);
            using TcpClient server = peer.AcceptTcpClient();
            NetworkStream stream = server.GetStream();
            RunUntil(net, () => net.Connected());
            net.Update();

            // on connecting the client says who it is, then shakes hands
            Assert.Equal(MsgType.MSG_USER_DEVICE_INFO, Id(ReadPacket(stream)));
            Assert.Equal(MsgType.MSG_USER_HANDS_SHAKE, Id(ReadPacket(stream)));

            net.SendPingPacket();
            byte[] ping = ReadPacket(stream);
            Assert.Equal(MsgType.MSG_CLIENT_PING_GATE, Id(ping));
            EngineLoop.Run(0.2f);
            stream.Write(ping, 0, ping.Length);   // the server answers a ping with its own bytes
            RunUntil(net, () => net.pingValue > 0);

            net.Disconnect(false, true);
            peer.Stop();
        }

        /// <summary>Another player on a connection of its own, that handles nothing that comes back: its account and
        /// actor made on the server before the test goes on.</summary>
        internal static GameNetwork OtherPlayer(string account, string nick)
        {
            GameNetwork net = new GameNetwork();
            net.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
            RunUntil(net, () => net.RemoteOk);
            net.SendRegistAccount(account, "secret1", "secret1");
            net.SendCreateActor(nick, 1);
            Engine.RunUntil(() => GameServerProcess.Output.Any(line => line.Contains("made " + nick)));
            return net;
        }

        /// <summary>
        /// Polls every 10 ms with an Update between checks, for at most 5 seconds; done is asked
        /// once more at the end, so a condition met at the deadline still passes and one never met
        /// fails the test.
        /// </summary>
        internal static void RunUntil(GameNetwork net, Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                System.Threading.Thread.Sleep(10);
                net.Update();
            }
            Assert.True(done());
        }

        static ushort Id(byte[] packet)
        {
            return BitConverter.ToUInt16(packet, 2);
        }

        /// <summary>
        /// Reads one packet, length bytes included: a head of 12 gives a 12-byte array, the 2 head
        /// bytes copied in and 10 more read; the 5-second timeout makes a missing packet fail the
        /// read instead of hanging.
        /// </summary>
        static byte[] ReadPacket(NetworkStream stream)
        {
            stream.ReadTimeout = 5000;
            byte[] head = new byte[2];
            stream.ReadExactly(head, 0, 2);
            byte[] packet = new byte[BitConverter.ToUInt16(head, 0)];
            head.CopyTo(packet, 0);
            stream.ReadExactly(packet, 2, packet.Length - 2);
            return packet;
        }
    }
}
