/*
 * Turns a text file into a list of non-empty lines. The text before the first line break is
 * skipped, and the lines are kept in one shared static list.
 */
using System;
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    public static class UpdateProtocol
    {
        /// <summary>
        /// Shared list that GetProtocol returns and LoadFromString clears and refills in place.
        /// </summary>
        static List<string> Protocol = new List<string>();

        public static void AddProtocol(string str)
        {
            // Appends without any duplicate check.
            Protocol.Add(str);
        }
        public static List<string> GetProtocol()
        {
            // Returns the live list, not a copy, so changes by the caller affect the stored text.
            return Protocol;
        }
        // 预加载表格
        public static void PrepareLoadFromFile(string fileName)
        {
            FileLoader.PrepareLoadFile(fileName, LoadFromString);
        }

        public static void LoadFromString(string src)
        {
            GetParagraphText(src, Protocol);
        }

        /// <summary>
        /// 字符串分割成段落存放到列表
        /// </summary>
        /// <param name="src">字符串</param>
        /// <param name="dest">段落列表</param>
        public static void GetParagraphText(string src, List<string> dest)
        {
            if (dest != null)
            {
                // Cleared before the empty check, so null or empty src leaves an empty list. A
                // null dest does nothing.
                dest.Clear();

                if (string.IsNullOrEmpty(src))
                    return;

                // 查找起始位置
                int startIndex = src.IndexOf('\r');
                // Scanning starts at the first '\r', or the first '\n' when there is no '\r', so
                // the leading line is skipped. With no line break at all it starts at 0 and keeps
                // the whole text.
                if (startIndex < 0)
                    startIndex = src.IndexOf('\n');
                if (startIndex < 0)
                    startIndex = 0;

                // 将文本分割成文本段落
                string paragraph = string.Empty;
                for (; startIndex < src.Length; ++startIndex)
                {
                    // Each break closes the current line, and runs of breaks add no empty entries.
                    // For example, "Head\r\nA\r\n\r\nB" yields [A, B].
                    if (src[startIndex] == '\r' || src[startIndex] == '\n')
                    {
                        if (!string.IsNullOrEmpty(paragraph))
                        {
                            dest.Add(paragraph);
                            paragraph = string.Empty;
                        }
                    }
                    else
                    {
                        paragraph += src[startIndex];
                    }
                }
                // Flushes the last line when the text does not end with a break.
                if (!string.IsNullOrEmpty(paragraph))
                {
                    dest.Add(paragraph);
                }
            }
        }
    }
}
