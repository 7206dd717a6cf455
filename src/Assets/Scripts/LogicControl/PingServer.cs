using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using BeldeTo;

/// <summary>One game server address of a server group.</summary>
public class ServerAddress
{
    public string ServerIP;
    public int ServerPort;
}

/// <summary>A server group (one line of the login screen's server list); it may have several addresses.</summary>
public class ServerGroup
{
    public int ID;
    public string Name;
    public string MNA_URL;
    public List<ServerAddress> ServerList = new List<ServerAddress>();
}

/// <summary>
/// The server list (ServerList.txt): header line, then one address a line:
/// GroupID,GroupName,MNA_URL,ServerIP,ServerPort. Lines with the same GroupID are addresses of one group.
/// FindFastSever picks the address of the chosen group that answers first.
/// </summary>
public static class PingServer
{
    private const int PingTimeout = 1000;   // ms

    public static Dictionary<int, ServerGroup> ServerGroups = new Dictionary<int, ServerGroup>();
    public static ServerGroup NowServerGroup = null;

    public static void PrepareLoadFromFile(string FileName)
    {
        FileLoader.PrepareLoadFile(FileName, LoadFromString);
    }

    public static void LoadFromString(string Src)
    {
        string[][] grid = CSVUtil.SplitCSV(Src);
        ServerGroups.Clear();
        for (int j = 1; j < grid.Length; j++)
        {
            try
            {
                int i = 0;
                int GroupID = int.Parse(grid[j][i++]);
                ServerGroup Group;
                if (!ServerGroups.TryGetValue(GroupID, out Group))
                {
                    Group = new ServerGroup();
                    Group.ID = GroupID;
                    Group.Name = grid[j][i++];
                    Group.MNA_URL = grid[j][i++];
                    ServerGroups.Add(GroupID, Group);
                }
                else
                {
                    i += 2;
                }
                ServerAddress Address = new ServerAddress();
                Address.ServerIP = grid[j][i++].Trim();
                Address.ServerPort = int.Parse(grid[j][i++]);
                Group.ServerList.Add(Address);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Load ServerList error. Line:" + j + " " + e.Message);
            }
        }
    }

    public static bool SelectServerGroup(int ServerID)
    {
        ServerGroup Group;
        if (ServerGroups.TryGetValue(ServerID, out Group) && Group.ServerList.Count > 0)
        {
            NowServerGroup = Group;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries each address of the chosen group and keeps the one that connects fastest
    /// (Host/Port, the present choice, stay if none answers); then closes the waiting sign.
    /// </summary>
    public static void FindFastSever(string Host, int Port)
    {
        string BestHost = Host;
        int BestPort = Port;
        long BestTime = long.MaxValue;

        if (NowServerGroup != null)
        {
            for (int i = 0; i < NowServerGroup.ServerList.Count; i++)
            {
                ServerAddress Address = NowServerGroup.ServerList[i];
                long Time = Ping(Address.ServerIP, Address.ServerPort);
                if (Time >= 0 && Time < BestTime)
                {
                    BestTime = Time;
                    BestHost = Address.ServerIP;
                    BestPort = Address.ServerPort;
                }
            }
        }

        MyConfig.Info.ServerHost = BestHost;
        MyConfig.Info.ServerPort = BestPort;
        GUIGlobal.UIGlobal.CloseRoundLoad();
    }

    // connect time in ms, -1 when the server does not answer
    private static long Ping(string Host, int Port)
    {
        Stopwatch Watch = Stopwatch.StartNew();
        try
        {
            using (TcpClient Client = new TcpClient())
            {
                if (!Client.ConnectAsync(Host, Port).Wait(PingTimeout))
                    return -1;
                return Watch.ElapsedMilliseconds;
            }
        }
        catch
        {
            return -1;
        }
    }
}
