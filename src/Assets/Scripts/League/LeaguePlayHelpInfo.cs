/*
 * Loads league help text as separate lines held in a static list. LoadFromString replaces the list
 * with the non-empty lines of the given text, and AddHelp can append more lines afterwards.
 * GetHelps returns the list itself.
 */
using System;
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    /// <summary>
    /// 联盟玩法帮助类
    /// </summary>
    public static class LeagueHelps
    {
        static List<string> helps = new List<string>();

        // add the  help text.
        public static void AddHelp(string str)
        {
            helps.Add(str);
        }

        //获取整个帮助信息
        public static List<string> GetHelps()
        {
            return helps;
        }

        public static void PrepareLoadFromFile(string fileName)
        {
            FileLoader.PrepareLoadFile(fileName, LoadFromString);
        }

        public static void LoadFromString(string src)
        {
            GetParagraphText(src, helps);

        }

        /// <summary>
        /// Builds each line character by character. Every '\r' or '\n' ends the current line, and
        /// consecutive breaks add nothing, so blank lines are dropped. For example, "ab\r\n\r\ncd"
        /// gives ["ab", "cd"]. A null dest does nothing. dest is cleared before src is checked, so
        /// a null or empty src leaves it empty. Lines made only of spaces are kept.
        /// </summary>
        public static void GetParagraphText(string src, List<string> dest)
        {
            if (dest != null)
            {
                dest.Clear();

                //There is not text to read
                if (String.IsNullOrEmpty(src))
                {
                    return;
                }

                int i = 0;

                string strTemp = string.Empty;

                while (i < src.Length)
                {
                    //add new text
                    if ((src[i] == '\r') || (src[i] == '\n'))
                    {
                        if (!String.IsNullOrEmpty(strTemp))
                        {
                            dest.Add(strTemp);
                            strTemp = string.Empty;
                        }
                    }
                    else
                    {
                        strTemp += src[i];
                    }

                    ++i;
                }

                //add the last text
                if (!String.IsNullOrEmpty(strTemp))
                {
                    dest.Add(strTemp);
                }
            }
        }
    }
}
