/*
 * Keeps the client's start settings in one shared TConfigInfo and fills it from the text of
 * config.txt. LoadFromFile stores a finish callback and asks the loader for the file; the loader
 * passes the text to LoadFromString, which parses each line into the matching field and then runs
 * the callback once. Settings missing from the file keep their initial values, and other code
 * reads and writes Info after loading.
 */
using System;
using System.Globalization;
using UnityEngine;
using BeldeTo;

/// <summary>
/// The client's start settings, read from config.txt in the streaming assets.
/// config.txt holds one setting per line: Name,Value (a vector: Name,x,y,z); a line starting with // is a comment.
/// </summary>
public static class MyConfig
{
    public class TConfigInfo
    {
        public string ServerHost = string.Empty;        // game server
        public int ServerPort;
        public string UpdateHost = string.Empty;        // resource update site
        public string ReserveUpdateHost = string.Empty; // second resource update site
        public string DownloadHost = string.Empty;      // where a new app version is got
        public string MnaHost = string.Empty;
        public string SupportURL = string.Empty;        // customer support page
        public Vector3 CameraPos;
        public Vector3 CameraRot;
        public float FOV = 60f;
        public float ViewDistance;
        public float ViewDistanceMin;
        public float ViewDistanceMax;
        public float TargetSearchRange;
        public float MaxAudioListenerDis = 150f;
    }

    /// <summary>
    /// Shared by the whole client; PingServer.FindFastSever later overwrites ServerHost and
    /// ServerPort here.
    /// </summary>
    public static TConfigInfo Info = new TConfigInfo();

    /// <summary>
    /// Held from the file request until the parse ends; cleared once it has been called.
    /// </summary>
    private static NormalEvent OnLoadFinish;

    public static void LoadFromFile(string FilePath, NormalEvent onLoadFinish)
    {
        // A second call before the first file arrives replaces the earlier callback, so only the
        // last one runs.
        OnLoadFinish = onLoadFinish;
        WWWLoader.sharedLoader.LoadFile(FilePath, new LoadFinishEvent(LoadFromString));
    }

    public static void LoadFromString(string Src)
    {
        string[][] Lines = CSVUtil.SplitCSV(Src);
        for (int i = 0; i < Lines.Length; i++)
        {
            string[] Line = Lines[i];
            string Name = Line[0].Trim();
            // Blank lines, comment lines and names with no value after them are skipped.
            if (Name.Length == 0 || Name.StartsWith("//") || Line.Length < 2)
                continue;
            // A bad value for one setting is logged and leaves that field as it was; the lines
            // after it are still read.
            try
            {
                // A name that appears twice ends up with the value from its last line.
                switch (Name)
                {
                    case "ServerHost": Info.ServerHost = Line[1].Trim(); break;
                    case "ServerPort": Info.ServerPort = int.Parse(Line[1]); break;
                    case "UpdateHost": Info.UpdateHost = Line[1].Trim(); break;
                    case "ReserveUpdateHost": Info.ReserveUpdateHost = Line[1].Trim(); break;
                    case "DownloadHost": Info.DownloadHost = Line[1].Trim(); break;
                    case "MnaHost": Info.MnaHost = Line[1].Trim(); break;
                    case "SupportURL": Info.SupportURL = Line[1].Trim(); break;
                    case "CameraPos": Info.CameraPos = ParseVector3(Line); break;
                    case "CameraRot": Info.CameraRot = ParseVector3(Line); break;
                    case "FOV": Info.FOV = ParseFloat(Line[1]); break;
                    case "ViewDistance": Info.ViewDistance = ParseFloat(Line[1]); break;
                    case "ViewDistanceMin": Info.ViewDistanceMin = ParseFloat(Line[1]); break;
                    case "ViewDistanceMax": Info.ViewDistanceMax = ParseFloat(Line[1]); break;
                    case "TargetSearchRange": Info.TargetSearchRange = ParseFloat(Line[1]); break;
                    case "MaxAudioListenerDis": Info.MaxAudioListenerDis = ParseFloat(Line[1]); break;
                    // Names are matched case-sensitively, so a wrongly capitalised name only
                    // triggers this warning.
                    default: Debug.LogWarning("config.txt: unknown setting " + Name); break;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("config.txt: bad value for " + Name + ": " + e.Message);
            }
        }

        if (OnLoadFinish != null)
        {
            // Cleared before the call so the callback runs once, even if it starts another load.
            NormalEvent Finish = OnLoadFinish;
            OnLoadFinish = null;
            Finish();
        }
    }

    private static float ParseFloat(string Value)
    {
        // Invariant culture, so a value such as 1.5 parses the same on systems whose decimal
        // separator is a comma.
        return float.Parse(Value.Trim(), CultureInfo.InvariantCulture);
    }

    private static Vector3 ParseVector3(string[] Line)
    {
        // Needs three numbers after the name; a shorter line throws, the caller logs it, and the
        // vector keeps its old value.
        return new Vector3(ParseFloat(Line[1]), ParseFloat(Line[2]), ParseFloat(Line[3]));
    }
}
