/*
 * Holds one parsed version file: resource and app versions, download subdirectory, server-list and
 * notice versions, and an optional download URL. Load reads a local or streaming copy.
 * DownLoadAndLoad fetches from a main host and then a backup host, saves into SavePath and reads
 * that saved copy. Both clear LoadSucceed first and set it from LoadFromString, so callers check
 * it after the coroutine completes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// VersionFile结构：
/// 第一行Resource版本,App版本，子目录,ServerList版本(可选项),Notice版本(可选项),DownloadURL(可选项)
///		其中Resource版本指资源文件的版本，格式为x.x.x.x
/// 		App版本指从AppStore或GooglePlay下载的软件版本，格式为x.x.x
///     	子目录为下载资源文件进行文件列表比对时的一个目录。所有下载的文件都存储在这个目录的FileList.txt中。
///     	ServerList版本为服务器列表的版本。如果本地版本与最新不同，将在文件检测阶段尝试下载一个ServerList.txt文件，用于获取最新的服务器信息。
///     	Notice版本为公告信息的版本。如果本地版本与最新不同，将在文件检测阶段尝试下载一个Notice.txt文件，用于获取最新的公告内容。
///     	DownloadURL为指向AppStore或GooglePlay的网址。此信息是为未来的版本更新准备的。
///     第二行为资源文件版本列表       
/// 在每次程序启动时，VersionFile都将会被检查，如果可以连上网络，则更新此文件。
/// </summary>
namespace VersionUpdaterSpace
{
    public class TVersionFile : TVersionUpdaterBaseObject
    {
        private bool mLoadSucceed;
        private string mResourceVersion;
        private string mAppVersion;
        private string mDownloadURL = string.Empty;
        private string mSubDir;
        private string mServerListVersion;
        private string mNoticeVersion;
		
        public bool LoadSucceed
        {
            get
            {
                return mLoadSucceed;	
            }
        }
        public string ResourceVersion
        {
            get
            {
                return mResourceVersion;
            }
        }
        public string AppVersion
        {
            get
            {
                return mAppVersion;
            }
        }
        public string SubDir
        {
            get
            {
                return mSubDir;
            }
        }
        public string ServerListVersion
        {
            get
            {
                return mServerListVersion;
            }
        }
        public string NoticeVersion
        {
            get
            {
                return mNoticeVersion;
            }
        }
        public string DownloadURL
        {
            get
            {
                return mDownloadURL;	
            }
        }

        /// <summary>
        /// The integrity check uses this to force a lower version; only the in-memory value
        /// changes.
        /// </summary>
        public void ChangeResourceVersion(string NewResourceVersion)
        {
            mResourceVersion = NewResourceVersion;	
        }

        /// <summary>
        /// Copies the resource, app, subdirectory and server-list versions; the notice version and
        /// download URL keep their current values.
        /// </summary>
        public void Copy(TVersionFile Source)
        {
            mResourceVersion = Source.ResourceVersion;
            mAppVersion = Source.AppVersion;
            mSubDir = Source.SubDir;
            mServerListVersion = Source.ServerListVersion;
        }

        public System.Collections.IEnumerator Load(string FullFilePath, 
			string NameForLog)
        {
            mLoadSucceed = false;
			
            yield return StartCoroutine(LoadText(FullFilePath));	
			
            if (DownLoadSucceed)
            {
                mLoadSucceed = LoadFromString(DownLoadText, false);	
            }
            else
            {
                NGUIDebug.Log("Can't Load " + NameForLog + " at " + FullFilePath);
                yield break;				
            }
        }

        public System.Collections.IEnumerator DownLoadAndLoad(string MainUrl, 
			string SubUrl, 
			string FileName, 
			string SavePath, 
			string NameForLog)
        {
            mLoadSucceed = false;
            // The name gets a leading "/" so the file lands at SavePath + "/" + FileName, the same
            // path read back below.
            yield return StartCoroutine(DownLoad(MainUrl, "/" + FileName, SavePath));
            if (!DownLoadSucceed)
            {
                // The backup host is tried only after both attempts on the main host failed.
                yield return StartCoroutine(DownLoad(SubUrl, "/" + FileName, SavePath));		
            }

            if (DownLoadSucceed)
            {
                yield return StartCoroutine(LoadText("file://" + SavePath + "/" + FileName));
                if (DownLoadSucceed)
                {
                    mLoadSucceed = LoadFromString(DownLoadText, true);
                }
                else
                {
                    NGUIDebug.Log("Can't Load " + NameForLog + " at " + SavePath);
                    yield break;	
                }
            }
            else
            {
                NGUIDebug.Log("Can't DownLoad " + NameForLog + "!");	
                yield break;	
            }
        }

        /// <summary>
        /// Each value is the first cell of a successive CSV row: row 0 is the resource version, 1
        /// the app version, 2 the subdirectory, 3 the server-list version, 4 the notice version and
        /// 5 the download URL. A missing row 0 or 1, or any present row without cells, throws and
        /// is reported as false.
        /// </summary>
        private bool LoadFromString(string Src, 
			bool isDownload)
        {
            string[][] Data = CSVUtil.SplitCSV(Src);
            try
            {
				mResourceVersion = Data[0][0];
				mAppVersion = Data[1][0];
                // A subdirectory "res" becomes "/res" so it fits between host and directory; a
                // blank or missing row gives an empty string.
                if (Data.Length > 2 && !string.IsNullOrEmpty(Data[2][0]))
                {
                    mSubDir = "/" + Data[2][0];	
                }
                else
                {
                    mSubDir = string.Empty;	
                }

                if (Data.Length > 3)
                {
                    mServerListVersion = Data[3][0];
                }
                else
                {
                    mServerListVersion = string.Empty;	
                }
                if (Data.Length > 4)
                {
                    mNoticeVersion = Data[4][0];
                }
                else
                {
                    mNoticeVersion = string.Empty;	
                }

                // Only a downloaded file can set the download host. If row 5 is missing, the URL
                // from an earlier load on this object is kept, and an empty URL leaves the config
                // unchanged.
                if (isDownload)
                {
                    if (Data.Length > 5)
                    {
                        mDownloadURL = Data[5][0];
                    }
                    if (mDownloadURL.Length > 0)
                    {
                        MyConfig.Info.DownloadHost = mDownloadURL;
                    }
                }
            }
            catch
            {
                return false;	
            }
            return true;			
        }
    }
}
