/*
 * Loads the server list from CSV text and groups its address rows by group ID. The login screen
 * then picks one group through SelectServerGroup. FindFastSever times a TCP connect to each
 * address of that group and writes the quickest host and port into MyConfig.Info. The timing runs
 * on worker threads while a coroutine on GameMain waits frame by frame, so the list must be loaded
 * and a group selected before the search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;
using BeldeTo;

/// <summary>服务器组中的一个游戏服务器地址</summary>
public class ServerAddress
{
    public string ServerIP;
    public int ServerPort;
}

/// <summary>服务器组(登录界面服务器列表中的一项), 可有多个地址</summary>
public class ServerGroup
{
    public int ID;
    public string Name;
    public string MNA_URL;
    public List<ServerAddress> ServerList = new List<ServerAddress>();
}

/// <summary>
/// 服务器列表(ServerList.txt): 首行为表头, 之后每行一个地址:
/// GroupID,GroupName,MNA_URL,ServerIP,ServerPort。GroupID相同的行是同一组的地址。
/// FindFastSever 选出所选组中最先应答的地址。
/// </summary>
public static class PingServer
{
    /// <summary>
    /// Upper bound for each connect attempt; an address that takes longer counts as not answering.
    /// </summary>
    private const int PingTimeout = 1000;   // 毫秒

    /// <summary>
    /// Keyed by GroupID. A group is added before its address is parsed, so a group whose first row
    /// has a bad address stays here with an empty list.
    /// </summary>
    public static Dictionary<int, ServerGroup> ServerGroups = new Dictionary<int, ServerGroup>();
    /// <summary>
    /// Set only by SelectServerGroup. A reload clears ServerGroups but leaves this pointing at the
    /// earlier group object.
    /// </summary>
    public static ServerGroup NowServerGroup = null;

    public static void PrepareLoadFromFile(string FileName)
    {
        FileLoader.PrepareLoadFile(FileName, LoadFromString);
    }

    public static void LoadFromString(string Src)
    {
        string[][] grid = CSVUtil.SplitCSV(Src);
        // A reload replaces every group, and the loop starts at row 1 to skip the header.
        ServerGroups.Clear();
        for (int j = 1; j < grid.Length; j++)
        {
            try
            {
                int i = 0;
                int GroupID = int.Parse(grid[j][i++]);
                ServerGroup Group;
                // Only the first row of a group supplies Name and MNA_URL; later rows skip those
                // two columns. So rows 1,A,u,hostA,8000 and 1,B,v,hostB,8001 give group 1, named
                // A, with two addresses.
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
                // A malformed row is logged and skipped; the rows after it still load.
                UnityEngine.Debug.LogError("Load ServerList error. Line:" + j + " " + e.Message);
            }
        }
    }

    public static bool SelectServerGroup(int ServerID)
    {
        ServerGroup Group;
        // Rejects unknown IDs and groups with no address; NowServerGroup is then left unchanged.
        if (ServerGroups.TryGetValue(ServerID, out Group) && Group.ServerList.Count > 0)
        {
            NowServerGroup = Group;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 逐个尝试所选组的地址, 保留连接最快的一个(都不应答时保持当前的Host/Port); 然后关闭等待提示。
    /// 连接在后台进行, 等待时游戏照常逐帧运行, 等待提示随之更新。
    /// </summary>
    public static void FindFastSever(string Host, int Port)
    {
        GameMain.shared.StartCoroutine(FindFastSeverByFrames(Host, Port));
    }

    /// <summary>
    /// Host and Port are kept when no group is selected or no address answers. Addresses are tried
    /// one after another, so the wait can reach about one timeout per address. On equal times the
    /// earlier-listed address wins because the comparison is strict.
    /// </summary>
    private static IEnumerator FindFastSeverByFrames(string Host, int Port)
    {
        string BestHost = Host;
        int BestPort = Port;
        long BestTime = long.MaxValue;

        if (NowServerGroup != null)
        {
            for (int i = 0; i < NowServerGroup.ServerList.Count; i++)
            {
                ServerAddress Address = NowServerGroup.ServerList[i];
                Task<long> Pinging = Task.Run(() => Ping(Address.ServerIP, Address.ServerPort));
                // Polling IsCompleted once per frame keeps the main thread running while the
                // connect blocks a worker thread.
                while (!Pinging.IsCompleted)
                    yield return null;
                long Time = Pinging.Result;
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

    // 连接耗时(毫秒), 服务器不应答时为-1
    private static long Ping(string Host, int Port)
    {
        // The stopwatch starts before the client is built, so setup time counts too. A refused or
        // unresolvable host throws out of Wait and is caught, which also yields -1.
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
