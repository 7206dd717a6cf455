/*
 * CreateFilePathList records which listed files exist under the download folder, keyed by a
 * normalized name. GetPath and GetWWWPath first check that map, then the disk, and otherwise fall
 * back to the streaming path. Both getters depend on VersionUpdater's paths.
 */
using System.Collections.Generic;
using System.IO;
using VersionUpdaterSpace;

/// <summary>
/// 资源文件路径: 下载目录(版本更新下载的、本地文件列表中的文件, 以及下载的 ServerList.txt / Notice.txt)
/// 或随程序发布的 StreamingAssets。
/// </summary>
public static class FilePathContrller
{
    private static Dictionary<string, string> DownloadedFiles = new Dictionary<string, string>();

    /// <summary>本地文件列表更新完成后由版本更新调用</summary>
    public static void CreateFilePathList(TFileList LocalFileList, TFileList StreamFileList)
    {
        // Each call rebuilds the map from scratch, so files that have since disappeared from disk
        // drop out.
        DownloadedFiles.Clear();
        for (int i = 0; i < LocalFileList.Count; i++)
        {
            // Backslashes become slashes and leading slashes are removed, so "\data\a.txt" and
            // "/data/a.txt" both key as "data/a.txt".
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
        // A name missing from the list, such as ServerList.txt, still counts as downloaded when
        // its file exists on disk.
        FullPath = VersionUpdater.DownloadPath + "/" + Name;
        return File.Exists(FullPath);
    }

    /// <summary>资源文件在文件系统中的路径</summary>
    public static string GetPath(string FileName)
    {
        string FullPath;
        if (IsDownloaded(FileName, out FullPath))
            return FullPath;
        // The fallback trims only leading slashes, and any backslashes in FileName are kept.
        return VersionUpdater.streamingPath + "/" + FileName.TrimStart('/');
    }

    /// <summary>WWW 加载资源文件的地址</summary>
    public static string GetWWWPath(string FileName)
    {
        string FullPath;
        if (IsDownloaded(FileName, out FullPath))
            return "file://" + FullPath;
        return VersionUpdater.streamingPath + "/" + FileName.TrimStart('/');
    }
}
