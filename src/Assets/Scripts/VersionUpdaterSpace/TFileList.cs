/*
 * Holds a list of file entries (name, version, two write-time strings and size) parsed from CSV
 * text, and compares two such lists to decide which files to fetch. Load and DownLoadAndLoad are
 * coroutines built on helpers inherited from the base class. They read the shared DownLoadSucceed
 * and DownLoadText values after each helper finishes, then pass the text to LoadFromString.
 * LoadSucceed is reset to false at the start of each coroutine and set to true only when parsing
 * succeeds. CompareFileList returns the new or changed entries, their total size, and the names
 * found only in the old list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region FileList

namespace VersionUpdaterSpace
{
    public class TFileList : TVersionUpdaterBaseObject
    {
        private List<TFileInfo> Files = new List<TFileInfo>();

        private bool mLoadSucceed = false;
        public bool LoadSucceed
        {
            get { return mLoadSucceed; }
        }

        /// <summary>
        /// An index out of range returns null instead of throwing.
        /// </summary>
        public TFileInfo this[int Index]
        {
            get
            {
                if (Index >= 0 && Index < Files.Count)
                    return Files[Index];
                else
                    return null;
            }
        }

        public void Add(TFileInfo item)
        {
            Files.Add(item);
        }

        /// <summary>
        /// Only the first entry with a matching name is removed; any later duplicates stay.
        /// </summary>
        public void Remove(string Name)
        {
            for (int i = 0; i < Files.Count; i++)
            {
                if (Files[i].Name == Name)
                {
                    Files.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the indexer, an index out of range throws here.
        /// </summary>
        public void RemoveAt(int Index)
        {
            Files.RemoveAt(Index);
        }


        public int Count
        {
            get { return Files.Count; }
        }




        public IEnumerator Load(string FullFilePath, bool ContinueWhenError, string NameForLog)
        {
            mLoadSucceed = false;
            // The coroutine waits for LoadText to finish, so DownLoadSucceed and DownLoadText
            // below reflect this load.
            yield return StartCoroutine(LoadText(FullFilePath));

            if (DownLoadSucceed)
            {
                if (LoadFromString(DownLoadText, ContinueWhenError))
                    mLoadSucceed = true;
                else
                {
                    NGUIDebug.Log("Load " + NameForLog + " Error");
                    Debug.LogWarning("Load " + NameForLog + " Error");
                    // Each failure ends the coroutine with LoadSucceed still false, after logging
                    // to both the NGUI debug output and the Unity console.
                    yield break;
                }
            }
            else
            {
                NGUIDebug.Log("Can't Load " + NameForLog + " at " + FullFilePath);
                Debug.LogWarning("Can't Load " + NameForLog + " at " + FullFilePath);
                yield break;
            }
        }




        public IEnumerator DownLoadAndLoad(string MainUrl, string SubUrl, string FileName, string SavePath, bool ContinueWhenError, string NameForLog)
        {
            mLoadSucceed = false;

            yield return StartCoroutine(DownLoad(MainUrl, "/" + FileName, SavePath));
            // SubUrl is tried only when the main download fails, and DownLoadSucceed then reflects
            // that second attempt.
            if (!DownLoadSucceed)
                yield return StartCoroutine(DownLoad(SubUrl, "/" + FileName, SavePath));

            if (DownLoadSucceed)
            {
                yield return StartCoroutine(LoadText("file://" + SavePath + "/" + FileName));
                if (DownLoadSucceed)
                {
                    if (LoadFromString(DownLoadText, ContinueWhenError))
                        mLoadSucceed = true;
                    else
                    {
                        NGUIDebug.Log("Load " + NameForLog + " Error");
                        Debug.LogWarning("Load " + NameForLog + " Error");
                        yield break;
                    }
                }
                else
                {
                    NGUIDebug.Log("Can't Load " + NameForLog + " at " + SavePath);
                    Debug.LogWarning("Can't Load " + NameForLog + " at " + SavePath);
                    yield break;
                }
            }
            else
            {
                NGUIDebug.Log("Can't DownLoad " + NameForLog + "!");
                Debug.LogWarning("Can't DownLoad " + NameForLog + "!");
                yield break;
            }
        }


        public bool LoadFromString(string Src, bool ContinueWhenError)
        {
            // Clearing first means that a failed parse with ContinueWhenError false leaves only
            // the rows read before the bad one.
            Files.Clear();
            string[][] mData = CSVUtil.SplitCSV(Src);
            TFileInfo item;
            int index = 0;
            // Each row is expected as Name, Version, write-time high, write-time low, Size, and
            // extra columns are ignored; for example, "a.bin,3,H,L,1024" gives version 3 and size
            // 1024.
            for (int i = 0; i < mData.Length; i++)
            {
                item = new TFileInfo();
                try
                {
                    // index records the column reached, so the log names the failing column: a
                    // short row fails on a missing column, and a non-numeric version or size fails
                    // to parse.
                    index = 0;
                    item.Name = mData[i][index++];
                    item.Version = int.Parse(mData[i][index++]);
                    item.LastWritetime_High = mData[i][index++];
                    item.LastWritetime_Low = mData[i][index++];
                    item.Size = int.Parse(mData[i][index]);
                    item.ErrorCount = 0;
                    Files.Add(item);
                }
                catch
                {
                    NGUIDebug.Log("Load FileList Error, at Line: " + i + " Index: " + index);
                    if (ContinueWhenError)
                    {
                        // Files.Add is the last step of the try block, so a row that fails here
                        // was never added and is simply skipped while parsing continues.
                        if (Files.Contains(item))
                            Files.Remove(item);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 异动文件列表比较结果
        /// TotalUpdateSize统计下载大小
        /// </summary>
        /// <param name="NewList">最新列表</param>
        /// <param name="OldList">上个版本列表</param>
        public static TFileList CompareFileList(TFileList NewList, TFileList OldList, out List<string> UselessList, out int TotalUpdateSize)
        {
            // Both results are created as components on the shared loader's GameObject;
            // OldListComparing is a working copy, so OldList itself is not changed.
            TFileList FileListNeedUpdate = VersionUpdater.sharedLoader.gameObject.AddComponent<TFileList>();
            TFileList OldListComparing = VersionUpdater.sharedLoader.gameObject.AddComponent<TFileList>();
            bool foundFile = false;


            TotalUpdateSize = 0;

            // add old files
            for (int i = 0; i < OldList.Count; i++)
            {
                OldListComparing.Add(OldList[i]);
            }
            // remove new files and modified files
            for (int i = 0; i < NewList.Count; i++)
            {
                foundFile = false;
                // Each new entry matches the first old entry with the same name, which is then
                // removed so it cannot match again. Example: old {a v1, b v1} and new {a v2, c v1}
                // give update {a, c} and useless {b}.
                for (int j = 0; j < OldListComparing.Count; j++)
                {
                    if (NewList[i].Name == OldListComparing[j].Name)//于旧列表中存在
                    {
                        foundFile = true;
                        //文件校验
                        if (NewList[i].Version != OldListComparing[j].Version ||
                            NewList[i].LastWritetime_High != OldListComparing[j].LastWritetime_High ||
                            NewList[i].LastWritetime_Low != OldListComparing[j].LastWritetime_Low ||
                            NewList[i].Size != OldListComparing[j].Size)
                        {
                            // An entry counts as changed when its version, either write-time part
                            // or its size differs, and its new size is added to the total.
                            FileListNeedUpdate.Add(NewList[i]);
                            TotalUpdateSize += NewList[i].Size;
                        }

                        OldListComparing.RemoveAt(j);
                        break;
                    }
                }
                if (!foundFile)
                {
                    FileListNeedUpdate.Add(NewList[i]);
                    TotalUpdateSize += NewList[i].Size;
                }

            }

            // Names still left in the working copy appear in the old list but not in the new one.
            UselessList = new List<string>();
            for (int i = 0; i < OldListComparing.Count; i++)
                UselessList.Add(OldListComparing[i].Name);
            return FileListNeedUpdate;
        }
    }
}

#endregion
