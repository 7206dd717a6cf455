/*
 * Keeps a static list of words taken from the first column of a CSV text and masks them in strings
 * with asterisks. LoadFromFile passes LoadFromString to FileLoader as the completion callback, and
 * LoadFromString replaces the whole list.
 */
using System.Collections.Generic;

public static class Fliter
{
    private static List<string> FilterList = new List<string>();
    public static void LoadFromFile(string FileName)
    {
        BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
    }

    public static void LoadFromString(string Text)
    {
        FilterList.Clear();
        string[][] CSVData = CSVUtil.SplitCSV(Text);
        for (int i = 0; i < CSVData.Length; ++i )
        {
            if (!FilterList.Contains(CSVData[i][0]))
            {
                FilterList.Add(CSVData[i][0]);
            }
            else
            {
                // Duplicates are skipped, and the 0-based row index is logged.
                UnityEngine.Debug.Log("Repeat Data!:" + CSVData[i][0] + "   At line:" + i);
            }
        }
    }

    /// <summary>
    /// Scans left to right and, at each position, uses the first list entry that matches, not the
    /// longest. With the list {"a","ab"}, "abc" becomes "*bc". After a match the scan jumps past
    /// the masked text, and an empty input is returned unchanged.
    /// </summary>
    public static string CleanFourWord(string words)
    {
        string tempString = words;
        string tempGW = string.Empty;
        int CutLength = 0;
        bool bfind = false;
        while (CutLength < words.Length)
        {
            bfind = false;
            for (int i = 0; i < FilterList.Count; ++i)
            {
                // If the whole input equals an entry, every character is masked at once.
                if (words == FilterList[i])
                {
                    tempString = string.Empty;
                    for (int count = 0; count < words.Length; ++count)
                    {
                        tempString += "*";
                    }
                    return tempString;
                }
                if (words.Length - CutLength >= FilterList[i].Length)
                {
                    if (words.Substring(CutLength, FilterList[i].Length) == FilterList[i])
                    {
                        tempString = tempString.Remove(CutLength, FilterList[i].Length);
                        tempGW = string.Empty;
                        for (int j = 0; j < FilterList[i].Length; ++j )
                        {
                            tempGW += "*";
                        }
                        tempString = tempString.Insert(CutLength, tempGW);
                        bfind = true;
                        CutLength += FilterList[i].Length;
                        break;
                    }
                }
            }
            if (!bfind)
            {
                ++CutLength;
            }
        }
        return tempString;
    }
}
