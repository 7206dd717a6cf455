using System;
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    /// <summary>更新公告 (Notice.txt): a title line, then one paragraph a line, as UpdateProtocol reads userprotocol.txt</summary>
    public static class UpdateLog
    {
        static List<string> Logs = new List<string>();

        public static List<string> GetLogs()
        {
            return Logs;
        }
        // 预加载表格
        public static void PrepareLoadFromFile(string fileName)
        {
            FileLoader.PrepareLoadFile(fileName, LoadFromString);
        }

        public static void LoadFromString(string src)
        {
            UpdateProtocol.GetParagraphText(src, Logs);
        }
    }
}
