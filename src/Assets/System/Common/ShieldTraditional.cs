/*
 * The list is loaded through FileLoader with LoadFromString as the callback. Each load replaces
 * the list with the first field of every CSV row, skipping repeats.
 */
using System.Collections.Generic;

/// <summary>
/// 繁体屏蔽字表(tb_Traditional.csv), 与 Fliter 同样每行第一列为一个词
/// </summary>
public static class ShieldTraditional
{
    private static List<string> ShieldList = new List<string>();

    public static void LoadFromFile(string FileName)
    {
        BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
    }

    public static void LoadFromString(string Text)
    {
        ShieldList.Clear();
        // No header is skipped here, so the first row's first field is kept like any other.
        string[][] CSVData = CSVUtil.SplitCSV(Text);
        for (int i = 0; i < CSVData.Length; ++i)
        {
            if (!ShieldList.Contains(CSVData[i][0]))
            {
                ShieldList.Add(CSVData[i][0]);
            }
        }
    }
}
