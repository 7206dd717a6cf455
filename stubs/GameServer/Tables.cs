// Stands in for the game's server (not part of this project, not rebuilt): the game's tables (the CSV files of
// src/StreamingAssets, copied beside the binaries into Tables/), which the server read from its own copy.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    static class Tables
    {
        static readonly Dictionary<string, List<Dictionary<string, string>>> loaded = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>The rows of a table, each a map from its header's column names to the values.</summary>
        public static List<Dictionary<string, string>> Rows(string table)
        {
            lock (loaded)
            {
                List<Dictionary<string, string>> rows;
                if (loaded.TryGetValue(table, out rows))
                    return rows;
                rows = new List<Dictionary<string, string>>();
                string[][] grid = CSVUtil.SplitCSV(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tables", table + ".csv")));
                for (int i = 1; i < grid.Length; i++)
                {
                    if (grid[i].Length < 2)
                        continue;
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    for (int j = 0; j < grid[0].Length && j < grid[i].Length; j++)
                        row[grid[0][j].Trim()] = grid[i][j].Trim();
                    rows.Add(row);
                }
                loaded[table] = rows;
                return rows;
            }
        }

        /// <summary>The row whose ID column holds that id, or null.</summary>
        public static Dictionary<string, string> Row(string table, int id)
        {
            return Rows(table).Find(row => row["ID"] == id.ToString());
        }

        /// <summary>A number of a row (0 when empty).</summary>
        public static int Int(Dictionary<string, string> row, string column)
        {
            int value;
            return int.TryParse(row[column], out value) ? value : 0;
        }
    }
}
