// Stand-in for Unity's Application, Debug, Screen, SystemInfo, PlayerPrefs (UnityEngine), not the engine itself.
// Paths: the StreamingAssets folder beside the binaries; persistent data in $GAME_PERSISTENT_PATH
// or a PersistentData folder beside the binaries. Debug writes to standard output and error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum DeviceType { Desktop = 3 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        static string s_Persistent;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        /// <summary>
        /// This is the folder of the binaries, unlike Unity, which gives the project's Assets
        /// folder in the editor or the player's data folder in a build.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                    s_Persistent = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "PersistentData");
                    Directory.CreateDirectory(s_Persistent);
                }
                return s_Persistent;
            }
        }

        public static string loadedLevelName { get; private set; } = "";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This is a fixed value here, while Unity reports the device's actual network state,
        /// including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // ends the loop: EngineLoop.QuitRequested is set, and every script gets OnApplicationQuit
        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// This stub only logs the URL, while Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>
        /// This stub writes no file, while Unity saves a PNG of the screen under the given name.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
        /// <summary>
        /// No scene is loaded here: only the name is kept and OnLevelWasLoaded is sent with 0 as
        /// the level index.
        /// </summary>
        public static void LoadLevelAdditive(string name)
        {
            loadedLevelName = name;
            foreach (var go in GameObject.s_UEAll.ToArray())
                if (!go.m_UEDestroyed && !go.m_UEIsAsset && go.activeInHierarchy) Messages.Send(go, "OnLevelWasLoaded", 0);
        }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.ToString()); }

        static void Write(LogType type, string text)
        {
            switch (type)
            {
                case LogType.Log: Console.Out.WriteLine(text); break;
                case LogType.Warning: Console.Out.WriteLine("Warning: " + text); break;
                case LogType.Error: Console.Error.WriteLine("Error: " + text); break;
                default: Console.Error.WriteLine("Exception: " + text); break;
            }
            // The stack trace passed to listeners is always empty in this stub, unlike Unity,
            // which can pass one.
            Application.RaiseLog(text, "", type);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // a fixed 1280 x 720 screen
    public static class Screen
    {
        static int s_Width = 1280, s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// This is a fixed value here, unlike Unity, which reports the display's DPI.
        /// </summary>
        public static float dpi { get { return 160f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }

        public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static Resolution[] GetResolution { get { return resolutions; } }

        /// <summary>
        /// Only the stored values change in this stub, so width and height report whatever was last
        /// asked for.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        /// <summary>
        /// This is a random GUID kept in a file under persistentDataPath, so it changes when that
        /// file or folder is removed, while Unity derives its value from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var p = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(p)) File.WriteAllText(p, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(p).Trim();
            }
        }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsDeviceID { get { return 0; } }
    }

    // kept in PlayerPrefs.txt under Application.persistentDataPath, written on every change
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), val = Unescape(p[2]);
                        if (p[0] == "i") s_Values[key] = int.Parse(val, CultureInfo.InvariantCulture);
                        else if (p[0] == "f") s_Values[key] = float.Parse(val, CultureInfo.InvariantCulture);
                        else s_Values[key] = val;
                    }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (s_Values == null) return;
            var sb = new StringBuilder();
            foreach (var kv in s_Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }
}
