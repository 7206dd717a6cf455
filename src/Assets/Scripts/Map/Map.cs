/*
 * Keeps map definitions read from CSV in a static dictionary keyed by an int ID. LoadFromString
 * reads twenty columns per data row in a fixed order and passes each TyMap to AddMap, which keeps
 * the first row for each ID. FindMap returns null and GetMapName returns an empty string for an
 * unknown ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;

namespace Game
{
    public class TyMap
    {
        public int ID;
        public string Name;
        public int BGMID;
        public int Type;
        public int Width;
        public int Height;
        public int TerrainHeight;
        public string Scene;
        public string LowScene;
        public string Res;
        public string LowRes;
        public string MapCell;
        public int CellWidth;
        public int CellHeight;
        public string VisibleDataName;
        public string MiniMapName;
        public float LimitMinX;
        public float LimitMinY;
        public float LimitMaxX;
        public float LimitMaxY;
    }

    public static class MapList
    {
        private static Dictionary<int, TyMap> Maps = new Dictionary<int, TyMap>();


        /// <summary>
        /// A repeated ID is logged as a warning and returns false, leaving the existing map in
        /// place.
        /// </summary>
        public static bool AddMap(TyMap map)
        {
            if (!Maps.ContainsKey(map.ID))
            {
                Maps.Add(map.ID, map);
                return true;
            }
            Debug.LogWarning("Map is exists. ID:" + map.ID);
            return false;
        }

        public static TyMap FindMap(int id)
        {
            TyMap map = null;
            Maps.TryGetValue(id, out map);
            return map;
        }

        /// <summary>
        /// An empty result comes both from an unknown ID and from a map whose name column was
        /// empty.
        /// </summary>
        public static string GetMapName(int id)
        {
            TyMap map = null;
            if (Maps.TryGetValue(id, out map))
            {
                return map.Name;
            }
            return string.Empty;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {

            string[][] grid = CSVUtil.SplitCSV(Src);

            TyMap LoadMap;
            // A byte index is enough for the twenty columns read per row.
            byte i;


            // Row 0 is the header. Nothing is cleared first, so a reload logs every existing ID as
            // a duplicate and keeps the old data.
            for (int j = 1; j < grid.Length; j++)
            {
                // The finally block catches nothing, so a parse error ends the load while maps
                // added before it stay.
                try
                {
                    LoadMap = new TyMap();
                    i = 0;
                    LoadMap.ID = int.Parse(grid[j][i++]);
                    LoadMap.Name = grid[j][i++];
                    LoadMap.BGMID = int.Parse(grid[j][i++]);
                    LoadMap.Type = int.Parse(grid[j][i++]);
                    LoadMap.Width = int.Parse(grid[j][i++]);
                    LoadMap.Height = int.Parse(grid[j][i++]);
                    LoadMap.TerrainHeight = int.Parse(grid[j][i++]);
                    LoadMap.Scene = grid[j][i++];
                    LoadMap.LowScene = grid[j][i++];
                    LoadMap.Res = grid[j][i++];
                    LoadMap.LowRes = grid[j][i++];
                    LoadMap.MapCell = grid[j][i++];
                    LoadMap.CellWidth = int.Parse(grid[j][i++]);
                    LoadMap.CellHeight = int.Parse(grid[j][i++]);
                    LoadMap.VisibleDataName = grid[j][i++];
                    LoadMap.MiniMapName = grid[j][i++];
                    // float.Parse follows the current culture's decimal separator.
                    LoadMap.LimitMinX = float.Parse(grid[j][i++]);
                    LoadMap.LimitMinY = float.Parse(grid[j][i++]);
                    LoadMap.LimitMaxX = float.Parse(grid[j][i++]);
                    LoadMap.LimitMaxY = float.Parse(grid[j][i++]);
                    AddMap(LoadMap);
                }
                finally
                {
                }

            }
        }
    }
}
