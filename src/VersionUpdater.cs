/*
 * Runs the resource update at startup. It downloads the server version file and compares the app
 * and resource versions with the copy in persistent storage or in streaming assets. It then picks
 * and verifies the local file list and downloads whatever the server file list marks as missing or
 * changed. The CheckUpdate coroutine drives every step and waits on helper coroutines in turn. The
 * helpers report back through shared fields such as DownLoadSucceed, DownLoadText and the
 * FileDownloader flags, not through return values. Update runs every frame to pump the active
 * downloader and refresh the speed display. Most paths end by calling the finish callback with
 * true or false; an app-version mismatch and a declined update stop without it.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VersionUpdaterSpace;

public class VersionUpdater : MonoBehaviour
{
	/// <summary>
	/// Names of the two metadata files; each is looked up in the persistent folder, streaming
	/// assets, the temp folder or on the server by appending "/" plus the name.
	/// </summary>
	public const string VersionFileName = "Version.txt";
	public const string FileListFileName = "FileList.txt";
	
	/// <summary>
	/// Callback stored by CheckUpdate; UpdateSucceed invokes it with true and UpdateFail with
	/// false.
	/// </summary>
	private BeldeTo.BoolEvent UpDateFinish;
	/// <summary>
	/// True while the file-list DownLoad loop runs; Update shows download speed only while it is
	/// set.
	/// </summary>
	private bool				DownLoading;
	/// <summary>
	/// DownLoadSucceed and DownLoadText are result slots written by LoadText and both DownLoad
	/// overloads, and read by CheckUpdate right after it yields on them; each call overwrites the
	/// previous result.
	/// </summary>
	private bool				DownLoadSucceed;
	private string				DownLoadText;
	private bool				IsFullPacket;
	private bool				FullPacketFirstSetup;
	/// <summary>
	/// Resource version currently in effect, exposed through LocalVersion; null until CheckUpdate
	/// assigns it.
	/// </summary>
	private string				mNowResourveVersion;
	
	/// <summary>
	/// Byte total from the file-list comparison, shown in the update prompt; TotalDownLoadedBytes
	/// sums the listed sizes of files finished in the current pass.
	/// </summary>
	private int					TotalBytesNeedDownLoad;
	private int					TotalDownLoadedBytes;
	
	/// <summary>
	/// Last byte count reported to the UI; Update derives speed from its change since the previous
	/// half-second tick.
	/// </summary>
	private int					TempDownLoadedBytes;
	private float				LastUpdateProcessTime;
	
	private TempUpdateUI		TempUI;
	
	/// <summary>
	/// Set by EnquireFeedBack from the update prompt; CheckUpdate polls GetFeedBack and then reads
	/// ContinueUpdate.
	/// </summary>
	private bool				GetFeedBack;
	private bool				ContinueUpdate;
	
	/// <summary>
	/// Downloader for the file in flight, null between files; OnFileDownloaderFinish clears
	/// FileDownloaderDowning, which the DownLoad loop polls.
	/// </summary>
	private MyNetwork.TFileDownloader   FileDownloader;
	private bool						FileDownloaderDowning;
	private bool						FileDownloaderDownloadSucceed;
	
	/// <summary>
	/// Installed files live in the persistent folder; downloaded metadata lands in Temp first and
	/// is copied over only when a run completes.
	/// </summary>
	public  static string DownloadPath = Application.persistentDataPath;
	public  static string TempDownloadPath = Application.persistentDataPath + "/Temp";
	public  static string streamingPath = Application.streamingAssetsPath;
	
	/// <summary>
	/// Set in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public  static VersionUpdater sharedLoader = null;
	
	
	/// <summary>
	/// Returns the shared instance's current resource version, or the literal "1.7.1" when no
	/// instance exists.
	/// </summary>
	public static string	        LocalVersion
	{
		get
		{
			if (sharedLoader)
			{
				return sharedLoader.mNowResourveVersion;
			}
			return "1.7.1";			
		}
	}
	
	void    Awake()
	{
		sharedLoader = this;

		TempUI = base.gameObject.AddComponent<TempUpdateUI>();	
	}
		
	/// <summary>
	/// Each frame pumps the active downloader; about every half second it reports speed and bytes
	/// so far.
	/// </summary>
	public void Update()
	{	
		if (FileDownloader != null)
		{
			FileDownloader.Update();	
		}	
		
		if (DownLoading && Time.time - LastUpdateProcessTime > 0.5f)
		{	
			float BytesPerSecond = 0;
			if (FileDownloaderDowning && FileDownloader != null)
			{
				// The in-progress file's bytes are counted too, so the display moves within a
				// large file. The delta is doubled because it spans roughly 0.5 seconds: 300000
				// bytes since the last tick shows as 600000 bytes per second.
				BytesPerSecond = (TotalDownLoadedBytes + FileDownloader.BytesDownloaded - TempDownLoadedBytes) * 2;
				TempDownLoadedBytes = TotalDownLoadedBytes + FileDownloader.BytesDownloaded;	
			}
			else
			{
				BytesPerSecond = (TotalDownLoadedBytes - TempDownLoadedBytes) * 2;
				TempDownLoadedBytes = TotalDownLoadedBytes;	
			}
			
			// The delta goes negative when counters drop, e.g. when DownLoad zeroes
			// TotalDownLoadedBytes at the start of a pass; zero is shown instead.
			if (BytesPerSecond < 0)
			{
				BytesPerSecond = 0;	
			}
			
			TempUI.UpdateDownloadingProcess(BytesPerSecond, TempDownLoadedBytes);
			LastUpdateProcessTime = Time.time;		
		}
	}
	
	/// <summary>
	/// Stores the callback and mode flags, makes sure the temp folder exists and starts the update
	/// coroutine. ThisIsFullPacket makes the streaming-assets copy take part in the version and
	/// file-list choices; ThisFullPacketFirstSetup forces use of the streaming file list.
	/// </summary>
	public void		CheckUpdate(string    ThisUpdateServerHost, 
		string    						ThisReserveUpdateServerHost, 
		string    						ThisUnityFileDir,
		string    						ThisCommonDir,
		BeldeTo.BoolEvent				FinishEvent, 
		bool							ThisIsFullPacket, 
		bool							ThisFullPacketFirstSetup)
	{
		Directory.CreateDirectory(TempDownloadPath);
		UpDateFinish = FinishEvent;
		IsFullPacket = ThisIsFullPacket;
		FullPacketFirstSetup = ThisFullPacketFirstSetup;
		Debug.Log ("Check Update");
		StartCoroutine(CheckUpdate(ThisUpdateServerHost, ThisReserveUpdateServerHost, ThisUnityFileDir, ThisCommonDir));	
	}
	
	private IEnumerator CheckUpdate(string    SeverAddress, string    ReserveSeverAddress,               
		string    UnityFileDir, string    CommonDir)
	{
		// The server version file is fetched from the main host, then the reserve host, into Temp;
		// it reaches the persistent folder only when the update finishes.
		TVersionFile	ServerVersionFile  = base.gameObject.AddComponent<TVersionFile>() as TVersionFile;
		yield return StartCoroutine(ServerVersionFile.DownLoadAndLoad(SeverAddress,
			ReserveSeverAddress,
			VersionFileName, 
			TempDownloadPath, "Sever VersionFile"));
				
		if (!ServerVersionFile.LoadSucceed)
		{
			UpdateFail();
			yield break;
		}

		// An app build other than "1.7.1" cannot take resource updates: the UI announces the new
		// app version and the coroutine stops without calling the finish callback.
		if (ServerVersionFile.AppVersion != "1.7.1")
		{
			TempUI.NoticeNewAppVersion(ServerVersionFile.AppVersion);
			yield break;
		}


		TVersionFile 	LocalVersionFile  = base.gameObject.AddComponent<TVersionFile>() as TVersionFile;
		TVersionFile 	StreamVersionFile = base.gameObject.AddComponent<TVersionFile>() as TVersionFile;
		string			FullFilePath;
		FileInfo		VersionFileInfo = new FileInfo(DownloadPath + "/" + VersionFileName);
		if (VersionFileInfo.Exists)
		{
			FullFilePath = "file://" + DownloadPath + "/" + VersionFileName;
		}
		else
		{
			FullFilePath = streamingPath + "/" + VersionFileName;	
		}
		yield return StartCoroutine(LocalVersionFile.Load(FullFilePath, "Local VersionFile"));
		if (!LocalVersionFile.LoadSucceed)
		{
			UpdateFail();
			yield break;		
		}
		
		// Only a full packet loads the streaming version file; otherwise StreamVersionFile stays
		// unloaded and its ResourceVersion is null.
		if (IsFullPacket)
		{
			FullFilePath = streamingPath + "/" + VersionFileName;	
			yield return StartCoroutine(StreamVersionFile.Load(FullFilePath, "Stream VersionFile"));
			
			if (!StreamVersionFile.LoadSucceed)
			{
				UpdateFail();
				yield break;		
			}
		}
		
		if (CompareResourceVersion(LocalVersionFile.ResourceVersion, StreamVersionFile.ResourceVersion) < 2)
		{
			mNowResourveVersion = LocalVersionFile.ResourceVersion;
		}
		else
		{
			mNowResourveVersion = StreamVersionFile.ResourceVersion;
			
			FileInfo	file = new FileInfo(DownloadPath + "/" + FileListFileName);
			if (file.Exists)
			{
				file.Delete();	
			}
		}
		
		bool  NeedCopyStreamFileToDownloadPath = false;	
		TFileList	LocalFileList = base.gameObject.AddComponent<TFileList>() as TFileList;
		FileInfo	FileListFileInfo = new FileInfo(DownloadPath + "/" + FileListFileName);
		
		// For a full packet that is not a first setup and has a persistent list, the streaming
		// list is used only when streaming is newer (result 1); otherwise the persistent list is
		// used. A first setup or a missing persistent list uses streaming assets. Other builds use
		// the persistent list when it exists.
		if (IsFullPacket)
		{
			if (FileListFileInfo.Exists && !FullPacketFirstSetup)
			{
				string StreamResVersion = StreamVersionFile.ResourceVersion;
				string LocalResVersion  = LocalVersionFile.ResourceVersion;				
				int		Result = CompareResourceVersion(StreamResVersion, LocalResVersion);
				if (Result == 1)
				{
					FullFilePath = streamingPath + "/" + FileListFileName;	
					NeedCopyStreamFileToDownloadPath = true;
				}
				else
				{
					FullFilePath = "file://" + DownloadPath + "/" + FileListFileName;	
				}
			}
			else
			{
				FullFilePath = streamingPath + "/" + FileListFileName;	
				NeedCopyStreamFileToDownloadPath = true;	
			}
		}
		else if (FileListFileInfo.Exists)
		{
			FullFilePath = "file://" + DownloadPath + "/" + FileListFileName;	
		}
		else
		{
			FullFilePath = streamingPath + "/" + FileListFileName;	
			NeedCopyStreamFileToDownloadPath = true;
		}
		
		yield return StartCoroutine(LocalFileList.Load(FullFilePath, true, "Local FileList"));
		if (!LocalFileList.LoadSucceed)
		{
			UpdateFail();
			yield break;		
		}
		
		// The streaming list's load result is not checked; the list serves as the reference in
		// CheckFileIntegrity and is passed on to UpdateSucceed.
		TFileList	StreamFileList = base.gameObject.AddComponent<TFileList>() as TFileList;
		FullFilePath = streamingPath + "/" + FileListFileName;	

		yield return StartCoroutine(StreamFileList.Load(FullFilePath, true, "Stream FileList"));

		// Drops local entries whose files are missing or have the wrong size. If any are dropped,
		// it lowers LocalVersionFile's resource version, which changes the server comparison
		// below.
		yield return StartCoroutine(CheckFileIntegrity(LocalVersionFile, LocalFileList, StreamFileList));
		
		// The server list and the notice are fetched only when their version strings differ; a
		// failed fetch here does not stop the update.
		if (LocalVersionFile.ServerListVersion != ServerVersionFile.ServerListVersion)
		{
			yield return StartCoroutine(DownLoad(SeverAddress, 
				"/ServerList.txt", 
				DownloadPath));	
		}
		if (LocalVersionFile.NoticeVersion != ServerVersionFile.NoticeVersion)
		{
			yield return StartCoroutine(DownLoad(SeverAddress, 
				"/Notice.txt", 
				DownloadPath));	
		}
		
		// Only a local version strictly newer than the server's (result 1) ends here; equal
		// versions still fetch and compare the server file list.
		if (CompareResourceVersion(LocalVersionFile.ResourceVersion, ServerVersionFile.ResourceVersion) == 1)
		{
			UpdateSucceed(LocalVersionFile.ResourceVersion, LocalFileList, StreamFileList);
			yield break;	
		}
		
		// Each address is host + SubDir (a leading "/" or empty) + directory; DownLoad takes
		// .unity3d files from the platform directory and all others from the common one.
		string	PlatformAddress = SeverAddress 		+ ServerVersionFile.SubDir + UnityFileDir;
		string	CommonAddress = SeverAddress 		+ ServerVersionFile.SubDir + CommonDir;
		string	ReservePlatformAddress = ReserveSeverAddress 	+ ServerVersionFile.SubDir + UnityFileDir;
		string	ReserveCommonAddress = ReserveSeverAddress 	+ ServerVersionFile.SubDir + CommonDir;

		TFileList	ServerFileList = base.gameObject.AddComponent<TFileList>() as TFileList;
		yield return StartCoroutine(ServerFileList.DownLoadAndLoad(PlatformAddress, 
			ReservePlatformAddress,
			FileListFileName, 
			TempDownloadPath, 
			false,
			"Sever FileList"));
				
		if (!ServerFileList.LoadSucceed)
		{
			UpdateFail();
			yield break;
		}
		
		TFileList 	UpdateFileList = base.gameObject.AddComponent<TFileList>() as TFileList;
		List<string>	UselessFileList;
		// Produces the entries to fetch and their byte total; LocalFileList is then written to the
		// persistent folder before any download starts.
		UpdateFileList =  TFileList.CompareFileList(ServerFileList, LocalFileList, out UselessFileList, out TotalBytesNeedDownLoad);	
		
		SaveFileList(DownloadPath + "/" + FileListFileName, LocalFileList);
		
		// With nothing to fetch, the server version file and file list in Temp are copied into the
		// persistent folder, and the update succeeds with the server version.
		if (UpdateFileList.Count <= 0)
		{
			yield return StartCoroutine(MoveTempFileToDownloadPath());
			UpdateSucceed(ServerVersionFile.ResourceVersion, LocalFileList, StreamFileList);
			yield break;
		}
		
		// Prompts with the byte total; EnquireFeedBack answers, and the loop below polls every 0.1
		// seconds until it has.
		TempUI.AskForUpdate(TotalBytesNeedDownLoad, new BeldeTo.BoolEvent(EnquireFeedBack), LocalVersionFile.ResourceVersion, ServerVersionFile.ResourceVersion, SeverAddress, DownloadPath);
		while (!GetFeedBack)	
		{
			yield return new WaitForSeconds(0.1f);	
		}
		
		yield return new WaitForSeconds(0.1f);	//Wait for DLG close
		
		// Declining ends the game after 0.1 seconds instead of reporting a result.
		if (!ContinueUpdate)
		{
			GameMain.shared.DelayCall(new BeldeTo.NormalEvent(GameMain.EndGame), 0.1f);	
			yield break;
		}
		
		// Each downloaded file is added to LocalFileList and saved at once, so an interrupted run
		// keeps its finished files. DownLoad's abort paths leave DownLoadSucceed false, which
		// leads to UpdateFail here.
		yield return StartCoroutine(DownLoad(PlatformAddress, CommonAddress, ReservePlatformAddress, ReserveCommonAddress, UpdateFileList, LocalFileList));
		
		if (!DownLoadSucceed)
		{
			UpdateFail();
			yield break;	
		}
		
		// The server FileList in Temp overwrites the persistent one and is read back, so
		// LocalFileList matches the server list when success is reported.
		yield return StartCoroutine(MoveTempFileToDownloadPath());
		yield return StartCoroutine(LoadText("file://" + DownloadPath + "/" + FileListFileName));
		
		if (!DownLoadSucceed)
		{
			UpdateFail();
			yield break;	
		}
		
		LocalFileList.LoadFromString(DownLoadText, false);
		UpdateSucceed(ServerVersionFile.ResourceVersion, LocalFileList, StreamFileList);		
	}
	
	/// <summary>
	/// Answer from the update prompt; agreeing switches the UI to download mode and resets the
	/// speed baseline.
	/// </summary>
	void	EnquireFeedBack(bool Agree)
	{
		ContinueUpdate = Agree;
		if (Agree)
		{
			TempUI.DownLoading();
			TempDownLoadedBytes = 0;
		}
		
		GetFeedBack = true;
	}

	/// <summary>
	/// Publishes the final version, sets global progress to 1, builds the path lookup from the
	/// local and streaming lists, then signals success.
	/// </summary>
	void	UpdateSucceed(string	ThisNowResVersion, TFileList  LocalFileList, TFileList StreamFileList)
	{
		mNowResourveVersion = ThisNowResVersion;
		TempUI.Succeed();	
		GameUI.UIGloble.updateProgress = 1;
		FilePathContrller.CreateFilePathList(LocalFileList, StreamFileList);
		UpDateFinish(true);
	}
	
	/// <summary>
	/// Shows a failure message, sets global progress to -1 and signals failure.
	/// </summary>
	void	UpdateFail()
	{
		GUIGlobal.UIGlobal.PublicUpdateMessage("Update Failed!", null);
		TempUI.Failed();
		GameUI.UIGloble.updateProgress = -1;
		UpDateFinish(false);
	}
	
	/// <summary>
	/// Completion callback of the file downloader; clearing FileDownloaderDowning releases the wait
	/// loop in DownLoad, and only a successful file adds to the running byte total.
	/// </summary>
	void		OnFileDownloaderFinish(bool Succeed, int FileSize)
	{
		FileDownloaderDowning = false;
		FileDownloaderDownloadSucceed = Succeed;
		if (FileDownloaderDownloadSucceed)
		{
			TotalDownLoadedBytes += FileSize;		
		}
	}
	
	private IEnumerator	DownLoad(string    PlatformDownLoadAddress, 
		string    CommonDownLoadAddress, 
		string    ReservePlatformDownLoadAddress, 
		string    ReserveCommonDownLoadAddress, 
		TFileList fileList, TFileList  LocalFileList)
	{
		string	FullFilePath = string.Empty;
		DownLoadSucceed = false;
		DownLoading = true;
		TotalDownLoadedBytes = 0;
		
		for(int i = 0; i < fileList.Count; i++)
		{
			// Entry names hold a relative path with a leading separator: "/Bundles/ui.unity3d"
			// splits into "/Bundles" and "ui.unity3d", giving the URL PlatformAddress +
			// "/Bundles/ui.unity3d" and the target DownloadPath + "/Bundles/ui.unity3d".
			string	NowLoadFileName = Path.GetFileName(fileList[i].Name);				
			
			string NowLoadAddress;
			string ReserveLoadAddress;
			
			if (Path.GetExtension(NowLoadFileName) == ".unity3d")
			{
				NowLoadAddress = PlatformDownLoadAddress;
				ReserveLoadAddress = ReservePlatformDownLoadAddress;
			}
			else
			{
				NowLoadAddress = CommonDownLoadAddress;
				ReserveLoadAddress = ReserveCommonDownLoadAddress;	
			}
			
			string	NowLoadFilePath = Path.GetDirectoryName(fileList[i].Name);				
			FullFilePath = DownloadPath + NowLoadFilePath + "/" + NowLoadFileName;
			
			if (!Directory.Exists(DownloadPath + NowLoadFilePath))
			{
				Directory.CreateDirectory(DownloadPath + NowLoadFilePath);	
			}
			
			// The first attempt passes both the main and reserve URLs; each attempt waits in
			// 0.5-second polls for OnFileDownloaderFinish.
			FileDownloaderDowning = true;
			FileDownloaderDownloadSucceed = false;
			FileDownloader = new MyNetwork.TFileDownloader();
			FileDownloader.StartDownload(NowLoadAddress + NowLoadFilePath + "/" + NowLoadFileName, ReserveLoadAddress + NowLoadFilePath + "/" + NowLoadFileName, 
				FullFilePath, fileList[i].Size, new BeldeTo.BoolIntEvent(OnFileDownloaderFinish), false);
			while (FileDownloaderDowning)
			{
				yield return new WaitForSeconds(0.5f);
			}
			FileDownloader = null;
			
			// If the first attempt failed, a second attempt uses the reserve URL alone.
			if (!FileDownloaderDownloadSucceed)
			{
				FileDownloaderDowning = true;
				FileDownloaderDownloadSucceed = false;
				FileDownloader = new MyNetwork.TFileDownloader();
				FileDownloader.StartDownload(ReserveLoadAddress + NowLoadFilePath + "/" + NowLoadFileName, string.Empty, 
					FullFilePath, fileList[i].Size, new BeldeTo.BoolIntEvent(OnFileDownloaderFinish), false);
				while (FileDownloaderDowning)
				{
					yield return new WaitForSeconds(0.5f);
				}
				FileDownloader = null;			
			}
			
			if (FileDownloaderDownloadSucceed)
			{	
				FileInfo	ThisFile = new FileInfo(FullFilePath);
				// A download counts only if the file exists with exactly the listed size; the list
				// file is then rewritten so a restart skips this entry.
				if (ThisFile.Exists && ThisFile.Length == fileList[i].Size)
				{
					LocalFileList.Add(fileList[i]);
					SaveFileList(DownloadPath + "/" + FileListFileName, LocalFileList);							
				}
				else
				{
					if (ThisFile.Length != fileList[i].Size)
					{
						NGUIDebug.Log("File Length don't match: " + NowLoadFilePath + "/" + NowLoadFileName);
						GUIGlobal.UIGlobal.PublicUpdateMessage("Update Failed on Write File!", new BeldeTo.NormalEvent(EndApplication));
						yield break;
					}
					else
					{
						NGUIDebug.Log("Save File failed: " + NowLoadFilePath + "/" + NowLoadFileName);
						GUIGlobal.UIGlobal.PublicUpdateMessage("Update Failed on Write File!", new BeldeTo.NormalEvent(EndApplication));
						yield break;						
					}
				}
			}
			else
			{
				NGUIDebug.Log("Download Failed. " + NowLoadAddress + NowLoadFilePath + "/" + NowLoadFileName);
				// With no network the run stops at once. Otherwise the entry's ErrorCount rises
				// and the entry moves to the end of the queue; the third failed round aborts, and
				// each round already includes main and reserve attempts.
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					GUIGlobal.UIGlobal.PublicUpdateMessage("Update Failed!", new BeldeTo.NormalEvent(EndApplication));
					yield break;
				}
				else
				{	
					fileList[i].ErrorCount++;
					if (fileList[i].ErrorCount >= 3)
					{
						GUIGlobal.UIGlobal.PublicUpdateMessage("Update Error. File: " + NowLoadFileName, new BeldeTo.NormalEvent(EndApplication));
						yield break;
					}
					else
					{
						// Requeue: a failure at index 2 appends the entry, removes the original at
						// 2 and decrements i, so the next pass reads the entry that was at 3.
						fileList.Add(fileList[i]);
						fileList.RemoveAt(i);
						i--;	
					}
				}
			}
		}
		
		// Reached only when every entry succeeded; the early exits leave DownLoading true and
		// DownLoadSucceed false.
		DownLoadSucceed = true;
		DownLoading = false;
	}
	
	private IEnumerator LoadText(string FilePath)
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
	
	private IEnumerator DownLoad(string path, string file, string to)
	{
		DownLoadSucceed = false;
		
		for (int i = 0; i < 5; i++)
		{
			WWW www = new WWW(path + file);
			yield return www;
			
			if (www.error == null)
			{			
				string	FilePath = to + file;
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
			else
			{
				NGUIDebug.Log(www.error);	
			}
			
			www.Dispose();
			www = null;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Walks the list backwards so RemoveAt does not shift entries not yet visited.
	/// </summary>
	private IEnumerator	CheckFileIntegrity(TVersionFile	ThisVersionFile, TFileList	ThisFileList, TFileList	BackFileList)
	{
		bool	NeedUpdate = false;
		int 	i = ThisFileList.Count;
		while (i > 0)
		{
			i--;
			// A missing or wrongly sized file keeps its entry only if the streaming list has the
			// same name with the same size and version; otherwise the entry is removed so the
			// server comparison schedules it again. With an empty streaming list the inner loop
			// never runs and the entry is kept.
			FileInfo	ThisFile = new FileInfo(DownloadPath + "/" + ThisFileList[i].Name);	
			if (ThisFile.Exists && ThisFile.Length == ThisFileList[i].Size)
			{
				continue;
			}
			
			bool	NeedReDownload = false;
			for (int j = 0; j < BackFileList.Count; j++)
			{
				if (ThisFileList[i].Name == BackFileList[j].Name)
				{
					if (ThisFileList[i].Size != BackFileList[j].Size ||
						ThisFileList[i].Version != BackFileList[j].Version)
					{
						NeedReDownload = true;	
					}
					break;	
				}
				// Reaching the last streaming entry without a name match marks the entry for
				// redownload.
				if (j == (BackFileList.Count - 1))
				{
					NeedReDownload = true;	
				}
			}
			if (NeedReDownload)
			{
				NeedUpdate = true;
				ThisFileList.RemoveAt(i);	
			}
		}
		
		if (NeedUpdate)
		{
			SaveFileList(DownloadPath + "/" + FileListFileName, ThisFileList);	
			Debug.Log("Need ReDownload File");
			ThisVersionFile.ChangeResourceVersion("1.7.1.0");
			mNowResourveVersion = ThisVersionFile.ResourceVersion;
		}
		else
		{
			Debug.Log("Check FileIntegrity Finish");
		}
		yield return null;	
	}
	
	/// <summary>
	/// Single-attempt copy of path + file to to + file through WWW; File.Create overwrites an
	/// existing target.
	/// </summary>
	private IEnumerator CopyFile(string path, string file, string to)
	{
		DownLoadSucceed = false;
		
		WWW www = new WWW(path + file);
		yield return www;
		
		if (www.error == null)
		{			
			FileStream writer = File.Create(to + file);
			writer.Write(www.bytes, 0, www.bytes.Length);
			
			writer.Close();
			writer.Dispose();
			DownLoadSucceed = true;
		}
		else
		{
			Debug.LogError("CopyFile Failed.  From:" + path + file + "   To:" + to + file);
			Debug.LogError("Error: " + www.error);	
		}
		
		www.Dispose();
	}
	
	/// <summary>
	/// Copies each listed file from streaming assets to the persistent folder while updating a
	/// percent label, then copies the version file and the file list.
	/// </summary>
	private IEnumerator CopyLocalFileToDownloadPath(TFileList fileList)
	{	
		for(int i = 0; i < fileList.Count; i++)
		{
			if (TempUI)
			{
				TempUI.CheckPercent = (((float)i / fileList.Count) * 100).ToString("f2") + "%";	
			}
			
			FileInfo	DownloadPathFile = new FileInfo(DownloadPath + fileList[i].Name);
			
			if (DownloadPathFile.Exists)
			{
				DownloadPathFile.Delete();
			}
			
			string	NowLoadFileName = Path.GetFileName(fileList[i].Name);
			string	NowLoadFilePath = Path.GetDirectoryName(fileList[i].Name);
			
			// GetDirectoryName turns "/a/b.txt" into "/a", which is extended to "/a/"; "/b.txt"
			// gives "/", left as is, so both cases form streamingPath + directory + name.
			if (NowLoadFilePath != "/")
			{ 
				NowLoadFilePath += "/";
			}
			
			if (!Directory.Exists(DownloadPath + NowLoadFilePath))
			{
				Directory.CreateDirectory(DownloadPath + NowLoadFilePath);
			}
			
			yield return StartCoroutine(CopyFile(streamingPath + NowLoadFilePath, NowLoadFileName, DownloadPath + NowLoadFilePath));	
		}

		yield return StartCoroutine(CopyFile(streamingPath, "/" + VersionFileName, DownloadPath));
		yield return StartCoroutine(CopyFile(streamingPath, "/" + FileListFileName, DownloadPath));

		if (TempUI)
		{
			TempUI.CheckPercent = 100.0f.ToString("f2") + "%";	
		}
	}
	
	/// <summary>
	/// Copies the server Version.txt and FileList.txt from Temp into the persistent folder through
	/// the five-try DownLoad, then deletes the temp copies.
	/// </summary>
	private IEnumerator MoveTempFileToDownloadPath()
	{
		yield return StartCoroutine(DownLoad("file://" + TempDownloadPath, 
												"/" + VersionFileName, 
												DownloadPath));
		yield return StartCoroutine(DownLoad("file://" + TempDownloadPath, 
												"/" + FileListFileName, 
												DownloadPath));
		
		FileInfo	TempFileInfo = new FileInfo(TempDownloadPath + "/" + VersionFileName);
		if (TempFileInfo.Exists)
		{
			TempFileInfo.Delete();
		}

		TempFileInfo = new FileInfo(TempDownloadPath + "/" + FileListFileName);
		if (TempFileInfo.Exists)
		{
			TempFileInfo.Delete();
		}


		yield break;
	}

	/// <summary>
	/// Same as MoveTempFileToDownloadPath, but for Version.txt only.
	/// </summary>
	private IEnumerator MoveTempVersionFileToDownloadPath()
	{
		yield return StartCoroutine(DownLoad("file://" + TempDownloadPath, 
			"/"  + VersionFileName, 
			DownloadPath));
		
		FileInfo	TempFileInfo = new FileInfo(TempDownloadPath + "/" + VersionFileName);
		if (TempFileInfo.Exists)
		{
			TempFileInfo.Delete();
		}

		yield break;
	}
	
	void  EndApplication()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Creates or truncates the file and writes one TFileInfo.ToString line per entry.
	/// </summary>
	void SaveFileList(string FilePath, TFileList ThisFileList)
	{
		StreamWriter	SW;
		FileInfo		FilelistInfo = new FileInfo(FilePath);
		
		SW = FilelistInfo.CreateText();
		
		for (int i = 0; i < ThisFileList.Count; i++)
		{
			SW.WriteLine(ThisFileList[i].ToString());
		}
		SW.Close();
	}
	
	private int CompareResourceVersion(string VerA, string VerB)
	{
		if (VerA == VerB)
		{
			return 0;	
		}
		if (VerA == null)
		{
			VerA = string.Empty;
		}
		if (VerB == null)
		{
			VerB = string.Empty;
		}
		int Size = 4;
		int		PosA, PosB;
		string  TempStr;
		byte[]	VersionA = new byte[Size];
		byte[]	VersionB = new byte[Size];
		
		for (int i = 0; i < Size; i++)
		{
			PosA = VerA.IndexOf('.');
			if (PosA >= 0)
			{
				TempStr = VerA.Substring(0, PosA);
				VerA = VerA.Remove(0, PosA + 1);
				VersionA[i] = byte.Parse(TempStr);
			}
			else if (VerA.Length > 0)
			{
				VersionA[i] = byte.Parse(VerA);
				VerA = string.Empty;
			}
			
			PosB = VerB.IndexOf('.');
			if (PosB >= 0)
			{
				TempStr = VerB.Substring(0, PosB);
				VerB = VerB.Remove(0, PosB + 1);
				VersionB[i] = byte.Parse(TempStr);
			}
			else if (VerB.Length > 0)
			{
				VersionB[i] = byte.Parse(VerB);
				VerB = string.Empty;
			}
			
			if (VersionA[i] > VersionB[i])
			{
				return 1;	
			}
			else if (VersionA[i] < VersionB[i])
			{
				return 2;	
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Stops the in-flight downloader, if any.
	/// </summary>
	public void OnQuit()
	{
		if (FileDownloader != null)
		{
			FileDownloader.Stop();	
		}
	}
}
