/*
 * Downloads one file over HTTP on a background thread, optionally resuming from the end of a
 * partial file. When the first address fails and no stop was requested, it tries a second address.
 * The worker only sets volatile flags; Update, called from the main thread, turns them into one
 * call of the finish callback, so the callback runs on the main thread. Stop only raises a flag
 * that the copy loop checks between chunks.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using BeldeTo;

namespace MyNetwork
{
    /// <summary>
    /// 文件下载器 (VersionUpdater)
    /// 在后台线程用 HTTP 把一个文件下载到本地文件; 主地址失败时改用备用地址.
    /// Update (主线程每帧调用) 通过完成事件报告一次结果: (是否成功, 写入的字节数).
    /// </summary>
    public class TFileDownloader
    {
        /// <summary>
        /// One HttpClient is shared by all downloaders.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        private Thread mThread;
        private volatile bool mStop = false;
        private volatile bool mFinished = false;
        private volatile bool mSucceed = false;
        private volatile int mBytesDownloaded = 0;
        private BoolIntEvent mOnFinish;
        /// <summary>
        /// Read and written only from StartDownload and Update, never from the worker.
        /// </summary>
        private bool mReported = false;

        /// <summary>
        /// 已下载字节数
        /// </summary>
        public int BytesDownloaded
        {
            get { return mBytesDownloaded; }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="Url">下载地址</param>
        /// <param name="ReserveUrl">备用下载地址(空则不用)</param>
        /// <param name="FilePath">保存路径</param>
        /// <param name="FileSize">文件大小(期望值,0为未知)</param>
        /// <param name="OnFinish">完成事件(是否成功,字节数)</param>
        /// <param name="Append">续传: 文件已有部分时从其末尾继续</param>
        public void StartDownload(string Url, string ReserveUrl, string FilePath, int FileSize, BoolIntEvent OnFinish, bool Append)
        {
            mOnFinish = OnFinish;
            mStop = false;
            mFinished = false;
            mReported = false;
            mBytesDownloaded = 0;
            mThread = new Thread(() =>
            {
                bool ok = Download(Url, FilePath, FileSize, Append);
                if (!ok && !mStop && !string.IsNullOrEmpty(ReserveUrl))
                {
                    // The count restarts for the second address, so the callback reports bytes
                    // from the last attempt only.
                    mBytesDownloaded = 0;
                    ok = Download(ReserveUrl, FilePath, FileSize, Append);
                }
                // mSucceed is written before mFinished, so once Update sees mFinished the result
                // is already set.
                mSucceed = ok;
                mFinished = true;
            });
            mThread.IsBackground = true;
            mThread.Start();
        }

        private bool Download(string Url, string FilePath, int FileSize, bool Append)
        {
            try
            {
                long start = 0;
                if (Append && File.Exists(FilePath))
                {
                    // The resume point is the current file size; with 1000 bytes on disk, the
                    // request sends "Range: bytes=1000-".
                    start = new FileInfo(FilePath).Length;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, Url))
                {
                    if (start > 0)
                    {
                        request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(start, null);
                    }
                    using (HttpResponseMessage response = Http.Send(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            UnityEngine.Debug.LogWarning("Download " + Url + " failed: " + (int)response.StatusCode);
                            return false;
                        }
                        // Only a 206 reply continues the file. A plain success reply carries the
                        // whole file, so the file is recreated.
                        bool appending = start > 0 && response.StatusCode == System.Net.HttpStatusCode.PartialContent;
                        using (Stream input = response.Content.ReadAsStream())
                        using (FileStream output = new FileStream(FilePath, appending ? FileMode.Append : FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[16384];
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (mStop)
                                {
                                    // Stopping leaves the bytes written so far in the file.
                                    return false;
                                }
                                output.Write(buffer, 0, read);
                                mBytesDownloaded += read;
                            }
                        }
                    }
                }
                // Checks the whole file, including any resumed part. 1000 bytes on disk plus 4000
                // received meets a FileSize of 5000, while BytesDownloaded reports 4000.
                if (FileSize > 0 && new FileInfo(FilePath).Length != FileSize)
                {
                    UnityEngine.Debug.LogWarning("Download " + Url + " failed: " + new FileInfo(FilePath).Length + " bytes of " + FileSize);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // Network, file and stream errors all end up here and count as a failed attempt.
                UnityEngine.Debug.LogWarning("Download " + Url + " failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 主线程每帧调用: 下载结束时通知一次
        /// </summary>
        public void Update()
        {
            if (mFinished && !mReported)
            {
                mReported = true;
                // Runs at most once per StartDownload because mReported is set first.
                if (mOnFinish != null)
                {
                    mOnFinish(mSucceed, mBytesDownloaded);
                }
            }
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        public void Stop()
        {
            mStop = true;
        }
    }
}
