// Stands in for the game's server, which is not part of this project and is not rebuilt.
// A console program listening on 127.0.0.1 at the port named by the client's config.txt (ServerPort) and by
// the loopback lines of its ServerList.txt, speaking the client's own packet format (see Session.cs).
// Start: dotnet run --project stubs/GameServer [-- --port N | --config <StreamingAssets folder>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>The port when config.txt names none.</summary>
        const int DefaultPort = 7000;

        public static int Main(string[] args)
        {
            List<int> ports = new List<int>();
            string folder = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    ports.Add(int.Parse(args[++i]));
                }
                else if (args[i] == "--config" && i + 1 < args.Length)
                {
                    folder = args[++i];
                }
            }

            if (ports.Count == 0)
            {
                folder = folder ?? FindStreamingAssets();
                if (folder == null)
                {
                    Console.Error.WriteLine("config.txt not found (looked in StreamingAssets beside the binaries and in src/StreamingAssets above them and the working folder); give --port N");
                    return 1;
                }
                ReadPorts(folder, ports);
                UpdateSite.Start(folder);
            }

            List<TcpListener> listeners = new List<TcpListener>();
            foreach (int port in ports)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                try
                {
                    listener.Start();
                }
                catch (SocketException e)
                {
                    Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                    return 1;
                }
                listeners.Add(listener);
                Log.Write("listening on 127.0.0.1:" + port);
                Thread thread = new Thread(() => AcceptLoop(listener));
                thread.IsBackground = true;
                thread.Start();
            }

            // runs until the process is stopped
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Session session = new Session(client);
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// The StreamingAssets folder that holds config.txt: beside the binaries, else src/StreamingAssets
        /// in the working folder or a folder above it or above the binaries.
        /// </summary>
        static string FindStreamingAssets()
        {
            string beside = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            if (File.Exists(Path.Combine(beside, "config.txt")))
                return beside;
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                while (dir != null)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "StreamingAssets");
                    if (File.Exists(Path.Combine(candidate, "config.txt")))
                        return candidate;
                    dir = dir.Parent;
                }
            }
            return null;
        }

        /// <summary>
        /// config.txt as MyConfig.LoadFromString reads it (CSV lines Name,Value; // comments): ServerHost, ServerPort.
        /// ServerList.txt as PingServer.LoadFromString reads it (a header line, then
        /// GroupID,GroupName,MNA_URL,ServerIP,ServerPort): the ports of the loopback addresses.
        /// </summary>
        static void ReadPorts(string folder, List<int> ports)
        {
            string configPath = Path.Combine(folder, "config.txt");
            string host = "127.0.0.1";
            int port = DefaultPort;
            foreach (string[] line in CSVUtil.SplitCSV(File.ReadAllText(configPath)))
            {
                string name = line[0].Trim();
                if (name.Length == 0 || name.StartsWith("//") || line.Length < 2)
                    continue;
                if (name == "ServerHost")
                    host = line[1].Trim();
                else if (name == "ServerPort")
                    port = int.Parse(line[1]);
            }
            Log.Write("config: " + configPath + " ServerHost " + host + " ServerPort " + port);
            if (!IsLoopback(host))
                Log.Write("config.txt's ServerHost is not loopback; the stand-in listens on 127.0.0.1 only");
            ports.Add(port);

            string listPath = Path.Combine(folder, "ServerList.txt");
            if (File.Exists(listPath))
            {
                string[][] grid = CSVUtil.SplitCSV(File.ReadAllText(listPath));
                for (int j = 1; j < grid.Length; j++)
                {
                    if (grid[j].Length < 5)
                        continue;
                    string ip = grid[j][3].Trim();
                    int listPort;
                    if (IsLoopback(ip) && int.TryParse(grid[j][4].Trim(), out listPort) && !ports.Contains(listPort))
                    {
                        ports.Add(listPort);
                        Log.Write("server list: " + grid[j][1] + " " + ip + ":" + listPort);
                    }
                }
            }
        }

        static bool IsLoopback(string host)
        {
            IPAddress address;
            if (host == "localhost")
                return true;
            return IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address);
        }
    }

    public static class Log
    {
        static readonly object locker = new object();

        public static void Write(string text)
        {
            lock (locker)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
            }
        }
    }
}
