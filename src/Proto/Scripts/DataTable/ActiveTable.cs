/*
 * Loads activity entries from CSV into a static map keyed by ID. Each entry has a name and up to
 * six description strings. Description cells equal to "0" are left out, so Des holds only the
 * columns actually filled.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Declared outside any namespace, unlike the other tables.
/// </summary>
public class TyActive
{
    public UInt16 ID;
    public String Name;
    /// <summary>
    /// Holds zero to six entries, in column order.
    /// </summary>
    public List<string> Des = new List<string>();
}

public class GameActive
{
    #region DataBase Class
    /// <summary>
    /// Shared store keyed by activity ID; cleared on each load.
    /// </summary>
    private static Dictionary<UInt16, TyActive> Items = new Dictionary<ushort, TyActive>();
    public static bool AddItem(TyActive item)
    {
        // A duplicate ID returns false and keeps the first entry.
        if (!Items.ContainsKey(item.ID))
        {
            Items.Add(item.ID, item);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 根据外部id查找活动
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static TyActive FindItem(UInt16 id)
    {
        TyActive ret = null;
        // Returns null for an unknown ID.
        Items.TryGetValue(id, out ret);
        return ret;
    }

    public static void PrepareLoadFromFile(string FileName)
    {
        BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
    }
    public static void LoadFromString(string Src)
    {
        string[][] SplitResult = CSVUtil.SplitCSV(Src);
        Items.Clear();
        // Row 0 is the header and is skipped.
        for (int i = 1; i < SplitResult.Length; ++i)
        {
            try
            {
                int k = 0;
                TyActive temp = new TyActive();
                temp.ID = UInt16.Parse(SplitResult[i][k++]);
                temp.Name = SplitResult[i][k++];
                string desc = SplitResult[i][k++];
                // "0" marks an unused description. An empty string is not filtered and is added as
                // is.
                if (desc != ("0") && desc != null)
                {
                    temp.Des.Add(desc);
                }
                string des = SplitResult[i][k++];
                if (des != ("0") && des != null)
                {
                    temp.Des.Add(des);
                }
                string des1 = SplitResult[i][k++];
                if (des1 != ("0") && des1 != null)
                {
                    temp.Des.Add(des1);
                }
                string des2 = SplitResult[i][k++];
                if (des2 != ("0") && des2 != null)
                {
                    temp.Des.Add(des2);
                }
                string des3 = SplitResult[i][k++];
                if (des3 != ("0") && des3 != null)
                {
                    temp.Des.Add(des3);
                }
                // The sixth description column is read even when unused, so a row needs all eight
                // columns or it throws and is skipped.
                string des4 = SplitResult[i][k++];
                if (des4 != ("0") && des4 != null)
                {
                    temp.Des.Add(des4);
                }
                AddItem(temp);
            }
            catch
            { }
        }
    }
    #endregion
}
