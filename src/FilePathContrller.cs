using System.Collections.Generic;
using System.IO;
using VersionUpdaterSpace;

/// <summary>
/// Tells where a resource file is read from: the download folder (files the version updater fetched,
/// named in the local file list, and the ServerList.txt / Notice.txt it fetched) or the streaming assets
/// that came with the application.
/// </summary>
public static class FilePathContrller
{
    private static Dictionary<string, string> DownloadedFiles = new Dictionary<string, string>();

    /// <summary>Called by the version updater once the local file list is up to date.</summary>
    public static void CreateFilePathList(TFileList LocalFileList, TFileList StreamFileList)
    {
        DownloadedFiles.Clear();
        for (int i = 0; i < LocalFileList.Count; i++)
        {
            string Name = LocalFileList[i].Name.Replace('\\', '/').TrimStart('/');
            if (File.Exists(VersionUpdater.DownloadPath + "/" + Name))
            {
                DownloadedFiles[Name] = VersionUpdater.DownloadPath + "/" + Name;
            }
        }
    }

    private static bool IsDownloaded(string FileName, out string FullPath)
    {
        string Name = FileName.Replace('\\', '/').TrimStart('/');
        if (DownloadedFiles.TryGetValue(Name, out FullPath))
            return true;
        FullPath = VersionUpdater.DownloadPath + "/" + Name;
        return File.Exists(FullPath);
    }

    /// <summary>The path of a resource file in the file system.</summary>
    public static string GetPath(string FileName)
    {
        string FullPath;
        if (IsDownloaded(FileName, out FullPath))
            return FullPath;
        return VersionUpdater.streamingPath + "/" + FileName.TrimStart('/');
    }

    /// <summary>The address WWW loads a resource file from.</summary>
    public static string GetWWWPath(string FileName)
    {
        string FullPath;
        if (IsDownloaded(FileName, out FullPath))
            return "file://" + FullPath;
        return VersionUpdater.streamingPath + "/" + FileName.TrimStart('/');
    }
}
