/*
 * Loads the guild-task description table from CSV text into a static dictionary keyed by ID, and
 * looks entries up by ID. PrepareLoadFromFile passes LoadFromString to FileLoader as the callback,
 * so lookups only see data after that callback has run. Each load replaces the whole table.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>
    /// 公会任务描述 (language pack, tb_des_task.csv): ID, TaskDes ({0} is the hero's name), TotalValue (progress needed),
    /// TaskReward
    /// </summary>
    public class TyTask
    {
        public UInt16 ID;
        public string TaskDes;
        public int TotalValue;
        public int TaskReward;
    }

    public static class TaskDesList
    {
        /// <summary>
        /// Shared by all callers. FindTask returns null for an ID that is not present, including
        /// before any load.
        /// </summary>
        private static Dictionary<UInt16, TyTask> Tasks = new Dictionary<ushort, TyTask>();
        private static bool AddTask(TyTask task)
        {
            // A duplicate ID is ignored, so the first row with that ID wins.
            if (!Tasks.ContainsKey(task.ID))
            {
                Tasks.Add(task.ID, task);
                return true;
            }
            return false;
        }
        public static TyTask FindTask(UInt16 id)
        {
            TyTask ret = null;
            Tasks.TryGetValue(id, out ret);
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            Tasks.Clear();
            // Row 0 is the header. If a row has fewer than four cells, or an ID or number that
            // fails to parse, it throws, and the catch drops just that row.
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    AddTask(
                        new TyTask()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            TaskDes = SplitResult[i][k++],
                            TotalValue = int.Parse(SplitResult[i][k++]),
                            TaskReward = int.Parse(SplitResult[i][k++]),
                        });
                }
                catch
                { }
            }
        }
    }
}
