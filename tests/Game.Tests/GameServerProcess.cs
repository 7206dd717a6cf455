using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game server stand-in (stubs/GameServer), started as its own process. The game under test reads
    /// the config.txt and ServerList.txt beside the test binaries: their ports are first set to free ones, so that a
    /// server started as the README says goes on undisturbed; the stand-in reads the same files.</summary>
    static class GameServerProcess
    {
        /// <summary>
        /// Filled by the reader task and read by tests on other threads, so every access locks on
        /// the list.
        /// </summary>
        static readonly List<string> output = new List<string>();

        /// <summary>The folder of the stand-in's binaries (its update site's folder UpdateSite is there).</summary>
        public static readonly string Folder = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), Path.Combine("stubs", "GameServer"));

        /// <summary>What the server has written to its console so far (its log), line by line.</summary>
        public static string[] Output
        {
            // Returns a copy, so a caller can go through it while the reader task keeps adding
            // lines.
            get { lock (output) return output.ToArray(); }
        }

        public static void Start()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            string config = File.ReadAllText(Path.Combine(folder, "config.txt"));
            // The old ports are taken before the file is rewritten; they are what gets replaced
            // here and in ServerList.txt.
            string serverPort = Regex.Match(config, @"ServerPort,(\d+)").Groups[1].Value;
            string sitePort = Regex.Match(config, @"UpdateHost,http://[^:]+:(\d+)").Groups[1].Value;
            string newServerPort = FreePort().ToString(), newSitePort = FreePort().ToString();
            File.WriteAllText(Path.Combine(folder, "config.txt"), config.Replace("ServerPort," + serverPort, "ServerPort," + newServerPort)
                .Replace(":" + sitePort, ":" + newSitePort));
            string list = Path.Combine(folder, "ServerList.txt");
            // Multiline makes $ match at each line's end, so only a port that ends a line after a
            // comma is changed; $1 keeps the trailing whitespace.
            File.WriteAllText(list, Regex.Replace(File.ReadAllText(list), "," + serverPort + @"(\s*)$", "," + newServerPort + "$1", RegexOptions.Multiline));

            Process process = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(Folder, "GameServer.dll"), "--config", folder },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            // The server is killed when the test process exits, so it does not outlive the run and
            // keep the ports.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => process.Kill();
            string line;
            // Blocks until the server says it listens, so no test connects too early; lines before
            // this one are not kept in Output.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening on 127.0.0.1:"))
            {
            }
            // Null here means the server's output ended before it listened.
            Assert.NotNull(line);
            // Reading goes on so the redirected output pipe never fills and stalls the server.
            System.Threading.Tasks.Task.Run(() =>   // its log goes on
            {
                string next;
                while ((next = process.StandardOutput.ReadLine()) != null)
                    lock (output) output.Add(next);
            });
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopped again so the server can bind the port.
            listener.Stop();
            return port;
        }
    }
}
