/*
 * Shared base for the updater's metadata objects; its coroutines leave their results in
 * DownLoadSucceed and DownLoadText, which a subclass reads after yielding on them.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
///  用于存储供VersionUpdaterSpace下的类使用的Coroutine。
/// </summary>
namespace VersionUpdaterSpace
{
	public class	TVersionUpdaterBaseObject : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Two attempts in total: fail, wait 0.2 seconds, fail, log.
		/// </summary>
		protected const int MaxRetryCount = 2;
		protected bool DownLoadSucceed;
		protected string DownLoadText = string.Empty;

		protected IEnumerator LoadText(string FilePath)
		{
			DownLoadSucceed = false;
			DownLoadText = string.Empty;

			WWW www = new WWW(FilePath);
			yield return www;

			if (www.error == null)
			{
				DownLoadSucceed = true;
				DownLoadText = www.text;	
			}
			else
			{
				NGUIDebug.Log(www.error);
			}

			www.Dispose();
		}

		/// <summary>
		/// Tries Url + FileName up to MaxRetryCount times, waiting only between attempts and
		/// logging only after the last failure. FileName should start with "/" because it is
		/// appended to both Url and SavePath.
		/// </summary>
		protected IEnumerator DownLoad(string Url, string FileName, string SavePath)
		{
			DownLoadSucceed = false;

			for (int i = 1; i <= MaxRetryCount; i++)
			{
				WWW www = new WWW(Url + FileName);
				yield return www;

				if (www.error == null)
				{			
					string	FilePath = SavePath + FileName;
					FileInfo	ThisFile = new FileInfo(FilePath);

					if (ThisFile.Exists)
					{
						ThisFile.Delete();
					}

					FileStream writer = File.Create(FilePath);
					writer.Write(www.bytes, 0, www.bytes.Length);

					writer.Close();
					writer.Dispose();

					www.Dispose();
					DownLoadSucceed = true;
					break;
				}

				if (i == MaxRetryCount)
				{
					NGUIDebug.Log(Url + FileName + "  " + www.error);
					Debug.LogWarning(Url + FileName + "  " + www.error);
				}

				www.Dispose();
				www = null;
				if (i < MaxRetryCount)
				{
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
	}
}
