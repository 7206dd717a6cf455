/*
 * Keeps a list of holiday entries read from CSV. LoadFromString clears the list and adds one
 * TyHoliday per data row in file order, reading the ID followed by five text columns.
 * GetHolidayList returns the list itself, so callers see later reloads and can modify it.
 */
using System.Collections.Generic;
using BeldeTo;

namespace Game
{
    public class TyHoliday
    {
        public byte ID;
        public string Time;
        public string Des;
        public string Title;
        public string GetStr;
        public string GetNoticeStr;
    }

    public static class GameHolidayAward
    {
        static List<TyHoliday> HoliAward = new List<TyHoliday>();

        public static List<TyHoliday> GetHolidayList()
        {
            return HoliAward;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);
            HoliAward.Clear();
            // Row 0 is the header. byte.Parse throws above 255, and since nothing is caught, the
            // error ends the load while earlier rows stay in the list.
            for (int j = 1; j < grid.Length; j++)
            {
                int i = 0;
                try
                {
                    TyHoliday deteInfo = new TyHoliday();
                    deteInfo.ID = byte.Parse(grid[j][i++]);
                    deteInfo.Time = grid[j][i++];
                    deteInfo.Des = grid[j][i++];
                    deteInfo.Title = grid[j][i++];
                    deteInfo.GetStr = grid[j][i++];
                    deteInfo.GetNoticeStr = grid[j][i++];
                    HoliAward.Add(deteInfo);
                }
                finally
                {
                }

            }
        }
    }
}
