/*
 * Loads files through Unity's WWW in two ways. The PrepareLoad methods fill a queue that StartLoad
 * drains one file at a time in order. Each LoadFile call instead starts its own coroutine right
 * away. For each queued file, the drain calls the string or byte callback on success or logs the
 * error, then removes the file and disposes the download. The Loading flag rejects a second
 * StartLoad while a drain runs, and the optional all-finished callback fires once the queue is
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BeldeTo
{
    public class WWWLoader:MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it stays null until an instance has awoken and then points at the
        /// most recently awoken one.
        /// </summary>
        public static WWWLoader sharedLoader = null;
        /// <summary>
        /// Pending loads in order; index 0 is the file in flight, removed only after its callback
        /// has run.
        /// </summary>
        List<LoadNode> LoadList = new List<LoadNode>();
        NormalEvent OnAllLoadFinish = null;
        bool Loading = false;
        WWW NowLoadWWW = null;

        public WWWLoader()
        {
        }

        void Awake()
        {
            sharedLoader = this;
        }
        public void PrepareLoadFile(string FileName, LoadFinishEvent onLoadFinish)
        {
            LoadNode node = new LoadNode();
            // The name goes through FilePathContrller.GetWWWPath, whereas PrepareLoadFileByPath
            // queues the path exactly as given.
            node.FileName = FilePathContrller.GetWWWPath(FileName);
            node.FileType = TFileType.StringFile;
            node.onLoadFinish = onLoadFinish;
            LoadList.Add(node);
        }

        public void PrepareLoadFileByPath(string FilePath, LoadFinishEvent onLoadFinish)
        {
            LoadNode node = new LoadNode();
            node.FileName = FilePath;
            node.FileType = TFileType.StringFile;
            node.onLoadFinish = onLoadFinish;
            LoadList.Add(node);
        }

        /// <summary>
        /// Sets only onLoadByteFinish; FileType later decides which of the two callbacks the drain
        /// calls.
        /// </summary>
        public void PrepareLoadFile(string FileName, LoadBytesFinishEvent onLoadFinish)
        {
            LoadNode node = new LoadNode();
            node.FileName = FilePathContrller.GetWWWPath(FileName);
            node.FileType = TFileType.ByteFile;
            node.onLoadByteFinish = onLoadFinish;
            LoadList.Add(node);
        }

        /// <summary>
        /// While a drain is running, the call only warns and the AllLoadFinish passed here is
        /// dropped.
        /// </summary>
        public void StartLoad(NormalEvent AllLoadFinish)
        {
            if (Loading == false)
            {
                OnAllLoadFinish = AllLoadFinish;
                StartCoroutine(LoadAllFile());
            }
            else
            {
                Debug.LogWarning("Already Loading!");
            }
        }

        public void StartLoad()
        {
            if (Loading == false)
            {
                // Clears any callback from an earlier StartLoad so it does not fire again at the
                // end of this drain.
                OnAllLoadFinish = null;
                StartCoroutine(LoadAllFile());
            }
            else
            {
                Debug.LogWarning("Already Loading!");
            }
        }

        private IEnumerator LoadAllFile()
        {
            // Unity runs a coroutine synchronously up to its first yield, so Loading is already
            // true when StartLoad returns.
            Loading = true;
            // The count is re-read on each pass, so files prepared during a drain are loaded by
            // the same drain.
            while (LoadList.Count > 0)
            {
                LoadNode NowLoadNode = LoadList[0];
                NowLoadWWW = new WWW(NowLoadNode.FileName);
                yield return NowLoadWWW;
                
                // On failure the node's callback is not called at all, and the drain moves on to
                // the next file.
                if (NowLoadWWW.error == null)
                {
                    if (NowLoadNode.FileType == TFileType.StringFile)
                        NowLoadNode.onLoadFinish(NowLoadWWW.text);
                    else
                        NowLoadNode.onLoadByteFinish(NowLoadWWW.bytes);
                }
                else
                {
                    NGUIDebug.Log("WWWLoadFile error.");
                    NGUIDebug.Log("File:" + NowLoadNode.FileName);
                    NGUIDebug.Log("Error:" + NowLoadWWW.error);

                    Debug.LogWarning("WWWLoadFile error.");
                    Debug.LogWarning("File:" + NowLoadNode.FileName);
                    Debug.LogWarning("Error:" + NowLoadWWW.error);
                }
                LoadList.RemoveAt(0);

                NowLoadWWW.Dispose();
            }

            // Cleared before the final callback so that callback can prepare more files and call
            // StartLoad again.
            Loading = false;
            if (OnAllLoadFinish != null)
                OnAllLoadFinish();
        }

        /// <summary>
        /// Each LoadFile overload uses the name as given, without GetWWWPath. It runs alongside the
        /// queue and any other LoadFile coroutines.
        /// </summary>
        public void LoadFile(string FileName, LoadFinishEvent OnLoadFinish)
        {    
            StartCoroutine(WWWLoadFile(FileName, OnLoadFinish));
        }

        public void LoadFile(StructFile FileStruct, LoadFinishEvent2 OnLoadFinish)
        {
            StartCoroutine(WWWLoadFile(FileStruct, OnLoadFinish));
        }

        public void LoadFile(string FileName, LoadBytesFinishEvent OnLoadFinish)
        {
            StartCoroutine(WWWLoadFile(FileName, OnLoadFinish));
        }

        public void LoadFile(StructFile FileStruct, LoadBytesFinishEvent2 OnLoadFinish)
        {
            StartCoroutine(WWWLoadFile(FileStruct, OnLoadFinish));
        }

        private IEnumerator WWWLoadFile(string FileName, LoadBytesFinishEvent OnLoadFinish)
        {
            WWW www = new WWW(FileName);

            yield return www;

            // Unlike the string overloads, a failed byte load never calls the callback.
            if (www.error == null)
            	OnLoadFinish(www.bytes);
            else
                Debug.LogWarning("WWWLoadFile error. /n File:" + FileName + " /n Error:" + www.error);

            www.Dispose();
        }

        private IEnumerator WWWLoadFile(string FileName, LoadFinishEvent OnLoadFinish)
        {
            WWW www = new WWW(FileName);

            yield return www;

            if (www.error == null)
            	OnLoadFinish(www.text);
            else
            {
            	Debug.LogWarning("WWWLoadFile error. /n File:" + FileName + " /n Error:" + www.error);
                // On failure the caller still gets a call, with an empty string, so code waiting
                // on the callback is not left hanging.
                OnLoadFinish(string.Empty);
            }
            
            www.Dispose();
        }

        private IEnumerator WWWLoadFile(StructFile FileStruct, LoadFinishEvent2 OnLoadFinish)
        {
            WWW www = new WWW(FileStruct.FileName);
            yield return www;

            if (www.error == null)
            	OnLoadFinish(www.text, FileStruct.Flag);
            else
            {
            	Debug.LogWarning("WWWLoadFile error. /n File:" + FileStruct.FileName + " /n Error:" + www.error);
                OnLoadFinish(string.Empty, FileStruct.Flag);
            }

            www.Dispose();
        }

        private IEnumerator WWWLoadFile(StructFile FileStruct, LoadBytesFinishEvent2 OnLoadFinish)
        {
            WWW www = new WWW(FileStruct.FileName);

            yield return www;

            if (www.error == null)
            	OnLoadFinish(www.bytes, FileStruct.Flag);
            else
                Debug.LogWarning("WWWLoadFile error. /n File:" + FileStruct.FileName + " /n Error:" + www.error);
            
            www.Dispose();
        }
    }
}
