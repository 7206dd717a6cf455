using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game server stand-in (stubs/GameServer), started as its own process: it listens on loopback at
    /// the ports that the game's config.txt names (the game server's and the update site's).</summary>
    static class GameServerProcess
    {
        public static void Start()
        {
            string bin = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), Path.Combine("stubs", "GameServer"));
            Process process = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(bin, "GameServer.dll") },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => process.Kill();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening on 127.0.0.1:"))
            {
            }
            Assert.NotNull(line);
            System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadToEnd());   // its log goes on
        }
    }
}
