/*
 * Keeps two static lists, surnames and names, filled from CSV text and used to build random names.
 * PrepareLoadNameFromFile queues the file with FileLoader, whose text later reaches
 * LoadNameFromString. That method rebuilds both lists and raises OnNamesLoadFinish, and
 * GetRandomName joins one random entry from each list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UICache
{
    public static class RandomNameCache
    {
        private static List<string> mSurnameList;
        private static List<string> mNameList;

        static RandomNameCache()
        {
            mSurnameList = new List<string>();
            mNameList = new List<string>();
        }
        internal static event NormalEventHandler OnNamesLoadFinish;

        //load
        public static void PrepareLoadNameFromFile(string fileName)
        {
            BeldeTo.FileLoader.PrepareLoadFileByPath(fileName, LoadNameFromString);
        }

        public static void LoadNameFromString(string str)
        {
            // Both lists are cleared first, so each load replaces the previous names rather than
            // adding to them.
            mSurnameList.Clear();
            mNameList.Clear();
            string[][] msg = CSVUtil.SplitCSV(str);
            // Starts at row 1 to skip the header row. Column 0 feeds surnames and column 1 names,
            // and empty cells are skipped, so the two lists can differ in length.
            for (int i = 1; i < msg.Length; i++)
            {
                try
                {
                    if (!string.IsNullOrEmpty(msg[i][0]))
                    {
                        mSurnameList.Add(msg[i][0]);
                    }
                    if (!string.IsNullOrEmpty(msg[i][1]))
                    {
                        mNameList.Add(msg[i][1]);
                    }
                }
                finally
                {

                }
            }
            NotifyLoadNameFinish();
        }

        private static void NotifyLoadNameFinish()
        {
            if (OnNamesLoadFinish != null)
                try
                {
                    OnNamesLoadFinish();
                }
                catch
                {
                    OnNamesLoadFinish = null;
                }
        }

        public static string GetRandomName()
        {
            // Returns an empty string until both lists hold at least one entry, for example before
            // any file has loaded.
            if (mSurnameList.Count <= 0
                        || mNameList.Count <= 0)
            {
                return string.Empty;
            }

            // Reseeds from the tick count on each call, so calls within the same tick pick the
            // same pair.
            Random.seed = System.Environment.TickCount;

            // The integer Range excludes its upper bound, so three surnames give an index of 0, 1
            // or 2.
            int surIndex = Random.Range(0, mSurnameList.Count);
            int nameIndex = Random.Range(0, mNameList.Count);

            return mSurnameList[surIndex] + mNameList[nameIndex];
        }
    }
}
