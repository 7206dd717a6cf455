/*
 * Records game message packets with timestamps, saves them with a binary header to .rec files
 * under persistentDataPath/Video, lists and manages those files, and replays them by feeding
 * messages back to the network layer on schedule. The usual flow is StartRecord, then Add and
 * PauseRecord calls, then SaveToTempVideo. SaveToTempVideo hands the list to a worker thread, and
 * Update finishes the save on the main thread. RefreshVideoList builds the ID-to-path map that
 * PlayVideo and DeleteVideo use, and PlayVideo goes through LoadAndPlay and Play, after which
 * Update dispatches due messages each frame until PlayMode_EndPlay. The static MessageList is
 * shared by recording, saving, loading and playback, and LoadFileHead clears it, so only one of
 * these can use it at a time.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Game;
using GameUI;
using GUIGlobal;
using UnityEngine;
using SaveRecorderThreadSpace;
using BeldeTo;

public class GameRecorder : MonoBehaviour {

    #region 版本
        //普本
        public const int Version0 = 84;
        //（显示额外信息）
        //（凡赛战斗）
        public const int Version1 = 1; //2014.9.18

        //技术版
        public const int Version2 = 2; //2014.11.3
        //录像改了
        public const int Version3 = 3; //2014.11.20

        //2015.4.21改版
        public const int Version4 = 4;
        /// <summary>
        /// Version byte written first by CreateFileHead. LoadPlayerName and LoadFileHead accept
        /// Version0 through Version4, and only Version4 loads without the notice message.
        /// </summary>
        public const int NewVersion = Version4;
    #endregion


    #region 其他
        /// <summary>
        /// Root for the Video and Video/Temp folders; every path here is built by string
        /// concatenation on it.
        /// </summary>
        public static string RecordPath = UnityEngine.Application.persistentDataPath;
        //原始录像版本
        public static int NowVideoVersion = 0;
        //读取的录像，录像开始的时间
        private static float StartRecordTime=0;
        //开始播放的时候，游戏里的时间
        private static float StartPlayTime=0;
        //现在播放录像的总时长
        private static float NowPlayTotalLength = 0;
    #endregion



    #region 录像播放相关
        //录像信息内存列表
        private static List<MessageRecord> MessageList = new List<MessageRecord>();
        //当前录像文件列表
        private static Dictionary<string, string> VideoList = new Dictionary<string, string>();
        //录像状态
        private enum TState {
          None,
          Recording,
          Playing,
        }

        /// <summary>
        /// Single mode flag for recording and playback: Add ignores input unless Recording, and
        /// Update dispatches only while Playing. LoadAndPlay, LoadFileHead, SaveToTempVideo,
        /// StopRecord and PlayMode_EndPlay reset it to None.
        /// </summary>
        private static TState NowState = TState.None;
        //是否暂停
        private static bool Paused = false;
        //游戏正在进行（启动录像时，第一条指令指定游戏已经开始）
        private static bool IsGamePlaying;

        /// <summary>
        /// 录像开始前
        /// </summary>
        private static bool Loading = false;
    #endregion

    #region 单件类-变量实现
        /// <summary>
        /// 录像播放用类
        /// </summary>
        private static GameRecorder SharedRecorder;
    #endregion


    #region 录像保存提示用类
        //保存完成委托
        private static BeldeTo.NormalEvent OnSaveFinish = null;
        //保存录像线程-是否完成
        private static bool ThreadSaveFinish = false;
        //录像线程的错误消息
        private static string ThisErrorMessage = string.Empty;
    #endregion

    /// <summary>
    /// 游戏正在录像中
    /// </summary>
    public static bool Recording
    {
        get { return NowState == TState.Recording; }
    }

    /// <summary>
    /// 游戏正在播放录像中
    /// </summary>
    public static bool Playing
    {
        get { return NowState == TState.Playing; }
    }

    /// <summary>
    /// Set by LoadAndPlay from the file header through LoadPlayerName; null there means the header
    /// was rejected and playback does not start.
    /// </summary>
    public static string VideoPlayerName;

    #region 单件类-内外类实现Void
        /// <summary>
        /// 单件类-创建时初始化
        /// </summary>
        void Awake()
        {
            // Update only runs on a live component, so Play and SaveToTempVideo create one on a
            // new GameObject when none has registered here.
            SharedRecorder = this;
        }
    #endregion

    /// <summary>
    /// Runs each frame on the main thread. It first handles the flags the save thread sets. Then,
    /// while Playing and not Paused, it dispatches messages from the head of MessageList in order:
    /// messages before the game-start packet go out at once, later ones once Time.time -
    /// StartPlayTime reaches their RecordTime. It stops at the first message not yet due.
    /// </summary>
    void Update () {
    #region 消息提示
        //消息提示
        if (!string.IsNullOrEmpty(ThisErrorMessage))
        {
            UnityEngine.Debug.Log(ThisErrorMessage);
            // Cleared after logging so each error text is logged once.
            ThisErrorMessage = string.Empty;
        }
        //录像线程完成
        if (ThreadSaveFinish)
        {
            // Reset first so the finish work runs once per save; the callback is then dropped
            // after a single call.
            ThreadSaveFinish = false;
            MessageList.Clear();
            RefreshVideoList();
            UnityEngine.Debug.Log("Save Video Done");
            if (OnSaveFinish != null)
            {
                OnSaveFinish();
            }
            OnSaveFinish = null;
        }
    #endregion

    #region 录像播放相关
        if (!Playing || Paused)
        {
            return;
        }
        //录像需要播放消息的总条数
        TotalCount = MessageList.Count;
        //逐条分析发出消息
        for (int i = 0; i < TotalCount; )
        {
            //此消息包是用于录像的“暂停”命令
            if ((UInt16)BitConverter.ToInt16(MessageList[i].MessageBuffer, 2) == (UInt16)MsgTypeClient.ioMsgTypeVideo_Pause)
            {
                // A recorded pause packet stops dispatch. It is removed so ContinuePlay resumes
                // after it, and nothing more is sent this frame.
                Paused = true;
                MessageList.RemoveAt(i);
                return;
            }
            //此消息包用于录像的“游戏开始”命令
            if ((UInt16)BitConverter.ToInt16(MessageList[i].MessageBuffer, 2) == (UInt16)MsgTypeClient.ioMsgClientGameStart)
            {
                IsGamePlaying = true;
                // The game-start packet anchors the clock: ContinuePlay or Play set StartPlayTime
                // to the current time, and subtracting this packet's RecordTime makes later
                // messages play at their offset from it. Example: start recorded at 2.0,
                // ContinuePlay at Time.time 100, so StartPlayTime becomes 98, and a message
                // recorded at 5.0 is sent once Time.time reaches 103.
                StartPlayTime -= MessageList[i].RecordTime;
                Game.GameGloble.myNetwork.AddMessage(MessageList[i].MessageBuffer);
                MessageList.RemoveAt(i);
                // The index stays at i because RemoveAt shifts the next message into place;
                // TotalCount follows the shrinking list.
                TotalCount--;
                continue;
            }
            //此消息包为游戏帧同步的消息
            if ((UInt16)BitConverter.ToInt16(MessageList[i].MessageBuffer, 2) == (UInt16)MsgTypeClient.ioMsgClientHero_FrameSync)
            {
                // Frame-sync packets are dropped during replay rather than passed to the network
                // layer.
                MessageList.RemoveAt(i);
                TotalCount--;
                continue;
            }
            //此消息包游戏已经开始并且游戏时间已经满足发包时间
            if ((Time.time - StartPlayTime >= MessageList[i].RecordTime) || (!IsGamePlaying))
            {
                //将这个消息包加进客户端
                Game.GameGloble.myNetwork.AddMessage(MessageList[i].MessageBuffer);
                MessageList.RemoveAt(i);
                TotalCount--;
                continue;
            }
            //时间还没到，中断这次录像消息的发送
            break;
        }
        //发包完成
        if (TotalCount <= 0)
        {
            // Once every message has been dispatched, the speed changed by the PlayMode methods is
            // restored to normal.
            Time.timeScale = 1;
        }
    #endregion
    }

    #region 录像播放相关


        /// <summary>
        /// 一条信息需要播放的总条数
        /// </summary>
        Int32 TotalCount;


        /// <summary>
        /// 射线包的长度
        /// </summary>
        static UInt16 Length;

        /// <summary>
        /// 录制一条录像
        /// </summary>
        /// <param name="buffer">录像信息</param>
        public static void Add(byte[] buffer)
        {
            if (!Recording)
                return;
            if (Paused)
            {
                // The first Add after PauseRecord resumes recording and restarts the clock, so
                // RecordTime values after a pause count from the resume, not from StartRecord.
                Paused = false;
                StartRecordTime = Time.time;
            }
            MessageRecord Temp;
            Temp = new MessageRecord();
            //保存开始录像前的信息
            if (Loading)
            {
                // While Loading, from StartRecord until the first PauseRecord, each message is
                // stamped 0, so replay sends it without waiting.
                Temp.RecordTime = 0;
            }
            else
            {
                Temp.RecordTime = Time.time - StartRecordTime;
            }
            // The buffer's first two bytes hold the packet's total size, including themselves, and
            // only that many bytes are copied. For example, a size of 12 copies bytes 0 to 11 even
            // if the buffer is longer.
            Length = (UInt16)BitConverter.ToInt16(buffer, 0);
            Temp.MessageBuffer = new byte[Length];
            for (Int32 i = 0; i < Length; i++)
            {
                Temp.MessageBuffer[i] = buffer[i];
            }
            MessageList.Add(Temp);
        }
        /// <summary>
        /// 开始录像
        /// </summary>
        public static void StartRecord()
        {
            // Discards any previous recording and sets Loading, so messages until the first
            // PauseRecord get time 0.
            MessageList.Clear();
            Paused = false;
            NowState = TState.Recording;
            StartRecordTime = Time.time;
            Loading = true;
        }

        public static void StopRecord()
        {
            // Stops accepting messages but keeps MessageList, which SaveToTempVideo writes out
            // afterwards.
            NowState = TState.None;
            StartRecordTime = 0;
            Loading = false;
        }

        public static void PauseRecord()
        {
            // Appends a pause packet holding only size and type through Add, then sets Paused so
            // the next Add restarts the record clock. On replay, Update halts at this packet until
            // ContinuePlay.
            PktPause pkt;
            pkt = new PktPause();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)MsgTypeClient.ioMsgTypeVideo_Pause;
            Add(MyCommon.StructToBytesArray(pkt));
            Paused = true;
            Loading = false;
        }

        public static void ContinuePlay()
        {
            // Resumes after a replayed pause packet: it restarts the play clock and clears
            // IsGamePlaying, so messages up to the next game-start packet are sent at once and
            // that packet re-anchors the timing.
            GameUI.UIService.SetLoadStateInfoForVideo();
            StartPlayTime = Time.time;
            Paused = false;
            IsGamePlaying = false;
        }

        //刷新录像列表
        public static void RefreshVideoList()
        {
            //如果录像文件夹不存在
            if (!Directory.Exists(RecordPath + "/Video"))
            {
                //创建录像文件夹
                Directory.CreateDirectory(RecordPath + "/Video");
            }
            //如果临时录像文件夹不存在
            if (!Directory.Exists(RecordPath + "/Video/Temp"))
            {
                //创建临时录像文件夹
                Directory.CreateDirectory(RecordPath + "/Video/Temp");
            }
            //刷新录像列表
            VideoList.Clear();
            // VideoList is rebuilt with temp files scanned before local ones, so when both hold
            // the same VideoID the temp path is kept. Both scans go through LoadFileHead, which
            // also clears MessageList and sets NowState to None.
            RefreshTempVideo();
            RefreshLocalVideo();
            //通知UI录像列表刷新完成
            UIVideoGlobal.GameUpdateHallVideo();
        }

        /// <summary>
        /// Moves a temp video into the Video folder under the same file name, replacing the first
        /// length-prefixed header string with NewVideoName. The temp file is deleted before the new
        /// one is written, and FileMode.CreateNew throws if that name already exists in Video.
        /// </summary>
        public static void SaveTempVideoToLocal(string ID, string NewVideoName)
        {
            string VideoPath;
            if (VideoList.TryGetValue(ID, out VideoPath))
            {
                //转移序列化的数据-开始
                FileInfo RecordFile = new FileInfo(VideoPath);
                FileStream TempFileStream = new FileStream(VideoPath, FileMode.Open);
                BinaryReader TempBinaryReader = new BinaryReader(TempFileStream);
                byte[] buffer = new byte[TempFileStream.Length];
                // The whole file is read into memory; RenameTheVideoName rebuilds it, header and
                // compressed body, with the new name.
                buffer = TempBinaryReader.ReadBytes((Int32)TempFileStream.Length);
                //重命名视频的名称
                buffer = RenameTheVideoName(buffer, NewVideoName);
                TempBinaryReader.Close();
                TempFileStream.Close();
                RecordFile.Delete();
                //转移序列化的数据-结束
                TempFileStream = new FileStream(RecordPath + "/Video/" + Path.GetFileName(VideoPath), FileMode.CreateNew);
                TempFileStream.Write(buffer, 0, buffer.Length);
                TempFileStream.Close();
                //刷新录像列表
                RefreshVideoList();
                return;
            }
            UnityEngine.Debug.LogWarning("Can't Find Video, ID:" + ID);
        }

        /// <summary>
        /// 播放一个录像（可以使用ID、文件名）
        /// </summary>
        /// <param name="ID">文件名或ID</param>
        public static void PlayVideo(string ID)
        {
            string VideoPath;
            // Keys are the VideoID values (device id text plus record time) that LoadFileHead
            // builds during RefreshVideoList, so the list must be refreshed before a lookup can
            // succeed.
            if (VideoList.TryGetValue(ID, out VideoPath))
            {
                LoadAndPlay(VideoPath);
                return;
            }
            UnityEngine.Debug.LogWarning("Can't Find Video, ID:" + ID);
        }

        public static void DeleteVideo(string ID)
        {
            string VideoPath;
            if (VideoList.TryGetValue(ID, out VideoPath))
            {
                FileInfo RecordFile = new FileInfo(VideoPath);
                // The dictionary entry only disappears through the RefreshVideoList rebuild that
                // follows.
                RecordFile.Delete();
                //刷新录像列表
                RefreshVideoList();
                return;
            }
            UnityEngine.Debug.LogWarning("Can't Find Video, ID:" + ID);
        }
        #region 分线程保存录像及录像文件读写

        /// <summary>
        /// 保存录像到临时录像文件夹
        /// </summary>
        public static void SaveToTempVideo(BeldeTo.NormalEvent OnThisSaveFinish)
        {
            //回调委托
            OnSaveFinish = OnThisSaveFinish;
            //停止录像
            NowState = TState.None;
            //名称
            string FileName = DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + "_" + GUIGlobal.UIGlobal.fightingHero.OutGameTimeToSecond() + "_" + GUIGlobal.UIGlobal.allPlayerInfo[UIRoomGlobal.MyHeroPosition >= 0 ? UIRoomGlobal.MyHeroPosition : 0].HeroID;
            //如果录像文件夹不存在
            if (!Directory.Exists(RecordPath + "/Video"))
            {
                //创建录像文件夹
                Directory.CreateDirectory(RecordPath + "/Video");
            }
            //如果临时录像文件夹不存在
            if (!Directory.Exists(RecordPath + "/Video/Temp"))
            {
                //创建临时录像文件夹
                Directory.CreateDirectory(RecordPath + "/Video/Temp");
            }
            //文件路径
            string path = RecordPath + "/Video/Temp/" + FileName + ".rec";
            FileInfo RecordFile = new FileInfo(path);
            if (RecordFile.Exists)
            {
                // StartSave opens the file with FileMode.CreateNew, which fails on an existing
                // file. Names repeat within the same minute, game length and hero, so the old file
                // is removed first.
                RecordFile.Delete();
            }
            //初始化
            if (SharedRecorder == null)
            {
                // Update must run to act on ThreadSaveFinish, so a recorder object is created if
                // none has woken yet.
                SharedRecorder = new GameObject("Recorder").AddComponent<GameRecorder>();
            }
            //保存文件-多线程！
            Thread thread = null;
            //保存BUFF线程初始化定义
            SaveRecorderThreadSpace.TSaveRecorderThread SaveRecorderBuffThread =
            new SaveRecorderThreadSpace.TSaveRecorderThread(path, MessageList, CreateFileHead()); ;
            //完成事件
            SaveRecorderBuffThread.OnFinish += OnThreadSaveFinish;
            //提示事件
            SaveRecorderBuffThread.OnDebugError += OnDebugError;
            //线程开启
            thread = new Thread(new ThreadStart(SaveRecorderBuffThread.StartSave));
            // The worker gets MessageList itself, not a copy, and clears it when done. The header
            // was built above on the calling thread, before the thread starts.
            thread.Start();
        }

        //回调
        private static void OnThreadSaveFinish()
        {
            // Invoked on the save thread; it only sets a field that Update reads on the main
            // thread.
            ThreadSaveFinish = true;
        }

        //回调
        private static void OnDebugError(string Text)
        {
            // Also runs on the save thread; Update logs and clears the text.
            ThisErrorMessage = Text;
        }

        //读取并播放录像文件
        private static void LoadAndPlay(string path)
        {
            // Parses a .rec file. The first UInt16 is the header length including itself, the next
            // length-2 bytes are the header, and the rest is the gzip body. For example, a header
            // length of 120 reads 118 header bytes and decompresses everything after byte 120.
            NowState = TState.None;
            MessageList.Clear();
            FileStream TempFileStream = new FileStream(path, FileMode.Open);
            BinaryReader TempBinaryReader = new BinaryReader(TempFileStream);
            byte[] TempBufferLength = new byte[2];
            TempBufferLength = TempBinaryReader.ReadBytes(2);
            UInt16 NowIndex = BitConverter.ToUInt16(TempBufferLength, 0);
            byte[] TempBuffer = new byte[NowIndex - 2];
            TempBuffer = TempBinaryReader.ReadBytes(NowIndex - 2);
            VideoPlayerName = LoadPlayerName(TempBuffer);
            NowPlayTotalLength = LoadGameLength(TempBuffer);
            //如果加载文件头不成功
            if (VideoPlayerName == null)
            {
                // An unknown version byte makes LoadPlayerName return null, and nothing is played.
                UnityEngine.Debug.LogWarning("Load VideoHead Failed!");
                TempBinaryReader.Close();
                TempFileStream.Close();
                return;
            }
            TempBuffer = new byte[TempFileStream.Length - NowIndex];
            TempBuffer = TempBinaryReader.ReadBytes((Int32)(TempFileStream.Length - NowIndex));
            //解压Zip录像数据
            TempBuffer = UnZipBytes(TempBuffer);
            UInt16 MessageLength;
            // The decompressed body is a run of records: a 4-byte float RecordTime, then the
            // message, whose own first two bytes give its length including themselves. i advances
            // by 4 plus that length, so a 12-byte message moves it 16.
            for (Int32 i = 0; i < TempBuffer.Length; )
            {
                MessageRecord T = new MessageRecord();
                T.RecordTime = BitConverter.ToSingle(TempBuffer, i);
                i += 4;
                MessageLength = (UInt16)BitConverter.ToInt16(TempBuffer, i);
                T.MessageBuffer = new byte[MessageLength];
                for (Int32 j = 0; j < MessageLength; j++)
                {
                    T.MessageBuffer[j] = TempBuffer[i + j];
                }
                i += MessageLength;
                MessageList.Add(T);
            }
            TempBinaryReader.Close();
            TempFileStream.Close();
            // Play starts the session, and from then on Update dispatches MessageList.
            Play();
        }

        //刷新临时录像数据
        private static void RefreshTempVideo()
        {
            // Files are sorted newest first by last write time. The first three with a readable
            // header are listed, and every other temp file is deleted, unreadable ones included;
            // an unreadable file does not count toward the three.
            string[] FileArray = Directory.GetFiles(RecordPath + "/Video/Temp/", "*.rec");
            List<string> FileList = new List<string>();
            for (Int32 i = 0; i < FileArray.Length; i++)
            {
                FileList.Add(FileArray[i]);
            }
            FileList.Sort(Compare);
            VideotapeBase TempVideo = null;
            UIVideoGlobal.TemVideoList.Clear();
            for (Int32 i = 0; i < FileList.Count; i++)
            {
                //如果需要显示的录像少于3条
                if (UIVideoGlobal.TemVideoList.Count < 3)
                {
                    TempVideo = LoadFileHead(FileList[i]);
                    //如果打开这个录像文件成功
                    if (TempVideo != null)
                    {
                        // A duplicate VideoID keeps the first path stored, but the video is still
                        // added to the UI list.
                        if (!VideoList.ContainsKey(TempVideo.VideoID))
                        {
                            VideoList.Add(TempVideo.VideoID, FileList[i]);
                        }
                        UIVideoGlobal.TemVideoList.Add(TempVideo);
                    }
                    else
                    {
                        DeleteFile(FileList[i]);
                    }
                }
                //否则直接删除这个录像文件
                else
                {
                    DeleteFile(FileList[i]);
                }
            }
        }

        //刷新正式录像数据
        private static void RefreshLocalVideo()
        {
            // Works like RefreshTempVideo with no count limit, so only files with unreadable
            // headers are deleted. GetFiles searches only the top folder, so Temp files are not
            // picked up here.
            string[] FileArray = Directory.GetFiles(RecordPath + "/Video/", "*.rec");
            List<string> FileList = new List<string>();
            for (Int32 i = 0; i < FileArray.Length; i++)
            {
                FileList.Add(FileArray[i]);
            }
            FileList.Sort(Compare);
            VideotapeBase TempVideo = null;
            UIVideoGlobal.LocalVideoList.Clear();
            for (Int32 i = 0; i < FileList.Count; i++)
            {
                TempVideo = LoadFileHead(FileList[i]);
                //如果打开这个录像文件成功
                if (TempVideo != null)
                {
                    if (!VideoList.ContainsKey(TempVideo.VideoID))
                    {
                        VideoList.Add(TempVideo.VideoID, FileList[i]);
                    }
                    UIVideoGlobal.LocalVideoList.Add(TempVideo);
                }
                else
                {
                    DeleteFile(FileList[i]);
                }
            }
        }

        //比较文件夹修改时间
        private static Int32 Compare(string Path1, string Path2)
        {
            // Returns -1 when Path1 is newer, so List.Sort puts the newest file first.
            Int64 Path1ModifyTime;
            Int64 Path2ModifyTime;
            Path1ModifyTime = Directory.GetLastWriteTime(Path1).ToFileTime();
            Path2ModifyTime = Directory.GetLastWriteTime(Path2).ToFileTime();
            if (Path1ModifyTime > Path2ModifyTime)
            {
                return -1;
            }
            if (Path1ModifyTime < Path2ModifyTime)
            {
                return 1;
            }
            return 0;
        }

        //录像开始
        private static void Play()
        {
            //初始化
            if (SharedRecorder == null)
            {
                // Ensures an instance exists so Update runs and dispatches the loaded messages.
                SharedRecorder = new GameObject("Recorder").AddComponent<GameRecorder>();
            }
            Paused = false;
            // Provisional start time; the first game-start packet in Update shifts it back by that
            // packet's RecordTime.
            StartPlayTime = Time.time;
            GameGloble.GameTime = 0;
            NowState = TState.Playing;
            //进入了录像过程
            UIVideoGlobal.IsVidoeType = true;
            //调整播放的倍速
            UIVideoGlobal.PlayVideo.PlaySpeed = 1;
            // The slider maximum is the game length in seconds read from the header by
            // LoadGameLength.
            UIVideoGlobal.PlayVideo.MaxVideoTime = NowPlayTotalLength;
            //开始这一场战斗
            Game.GameGloble.myNetwork.PlayRecord();
        }

        public static void PlayMode_Pause()
        {
            // Time.time stops advancing at scale 0, so timed messages stay queued in Update until
            // the speed is raised.
            Time.timeScale = 0;
            UIVideoGlobal.PlayVideo.PlaySpeed = Time.timeScale;
            UIVideoGlobal.GameUpdatePlayVideoSpeed(Time.timeScale);
        }

        public static void PlayMode_Continue()
        {
            Time.timeScale = 1;
            UIVideoGlobal.PlayVideo.PlaySpeed = Time.timeScale;
            UIVideoGlobal.GameUpdatePlayVideoSpeed(Time.timeScale);
        }

        public static void PlayMode_AddSpeed()
        {
            //加倍速（每次翻倍）
            Time.timeScale *= 2;
            // Doubling with a clamp to 0.5–16: from 1 the steps are 2, 4, 8, 16, then it stays at
            // 16. From 0, after PlayMode_Pause, the clamp lifts it to 0.5.
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0.5f, 16);
            UIVideoGlobal.PlayVideo.PlaySpeed = Time.timeScale;
            UIVideoGlobal.GameUpdatePlayVideoSpeed(Time.timeScale);
        }

        public static void PlayMode_ReduceSpeed()
        {
            //减倍速（每次折半）
            Time.timeScale /= 2;
            // Halving with the same clamp: from 1 it goes to 0.5 and stays there, and from 0 it
            // also becomes 0.5.
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0.5f, 16);
            UIVideoGlobal.PlayVideo.PlaySpeed = Time.timeScale;
            UIVideoGlobal.GameUpdatePlayVideoSpeed(Time.timeScale);
        }

        public static void PlayMode_EndPlay()
        {
            // Leaves replay: restores speed, clears the mode and queued messages, then has the
            // network layer and game leave the fight.
            Time.timeScale = 1;
            //退出了录像状态
            UIVideoGlobal.IsVidoeType = false;
            NowState = TState.None;
            StartPlayTime = 0;
            MessageList.Clear();
            //清除之前的消息
            Game.GameGloble.myNetwork.ResetMessage();
            //玩家推出战斗场景逻辑
            Game.GameGloble.LeaveFight();
            //同步射线添加器
            Game.GameGloble.myNetwork.EndPlayRecord();
        }

        /// <summary>
        /// Walks the header, without the leading length bytes, by offsets and returns the third
        /// length-prefixed UTF-8 string, which CreateFileHead fills from HeroName. It also sets
        /// NowVideoVersion, shows a notice for Version0 to Version3, and returns null for any other
        /// byte. Example: a 16-byte device id puts the first string's length at 54; if that is 5,
        /// the next length is at 60, and if that is 4, the nickname length is at 67.
        /// </summary>
        private static string LoadPlayerName(Byte[] Value)
        {
            Int32 Index = 0;
            byte b = Value[Index];
            switch (b)
            {

                case GameRecorder.Version0:
                case GameRecorder.Version1:
                case GameRecorder.Version2:
                case GameRecorder.Version3:
                    Index += 1;
                    NowVideoVersion = b;
                    GUIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(1029), null);
                    break;
                case GameRecorder.Version4:
                    Index += 1;
                    NowVideoVersion = GameRecorder.Version4;
                    break;
                default:
                    UnityEngine.Debug.LogError("Video VerifyValue Error!");
                    return null;
            }
            //设备UDID
            byte VideoNameLength = Value[Index];
            // Skips the length byte and the device id text.
            Index += VideoNameLength + 1;
            //录制时间、游戏时长、6件装备
            Index += 36;
            //视频名称
            byte MapNameLength = Value[Index];
            // Skips the first length-prefixed string.
            Index += MapNameLength + 1;
            //地图名称及英雄ID
            byte CoachID = Value[Index];
            // CoachID holds the second string's length; adding 3 also skips that length byte and
            // the 2-byte hero ID.
            Index += CoachID + 3;
            byte NameLength = Value[Index];
            Index++;
            return System.Text.Encoding.UTF8.GetString(Value, Index, NameLength);
        }

        /// <summary>
        /// Reads the Int32 stored after the version byte, the device id and the 8-byte record time,
        /// so Index = 1 + length + 9. Example: a 16-byte id gives offset 26 (1 version, 1 length,
        /// 16 id, 8 time).
        /// </summary>
        private static Int32 LoadGameLength(Byte[] Value)
        {
            Int32 Index = 1;
            byte NameLength = Value[Index];
            Index += NameLength + 9;
            return BitConverter.ToInt32(Value, Index);
        }

        //删除一个视频文件
        private static void DeleteFile(string Path)
        {
            // Each deletion is followed by a full RefreshVideoList.
            FileInfo RecordFile = new FileInfo(Path);
            RecordFile.Delete();
            //刷新录像列表
            RefreshVideoList();
        }

        //读取录像文件头信息
        private static VideotapeBase LoadFileHead(string path)
        {
            // Parses only the header into a VideotapeBase for the UI, returning null for an empty
            // file or an unknown version byte. As a side effect it resets NowState and clears
            // MessageList.
            NowState = TState.None;
            MessageList.Clear();
            FileStream TempFileStream = new FileStream(path, FileMode.OpenOrCreate);
            if (TempFileStream.Length <= 0)
            {
                TempFileStream.Close();
                UnityEngine.Debug.LogWarning("FileLength is Zero");
                return null;
            }
            BinaryReader TempBinaryReader = new BinaryReader(TempFileStream);
            byte[] TempBufferLength = new byte[2];
            TempBufferLength = TempBinaryReader.ReadBytes(2);
            Int32 NowIndex = 0;
            UInt16 NowLength = BitConverter.ToUInt16(TempBufferLength, NowIndex);
            byte[] TempBuffer = new byte[NowLength - 2];
            TempBuffer = TempBinaryReader.ReadBytes(NowLength - 2);
            NowIndex = 0;
            byte VerifyValue = TempBuffer[NowIndex];
            switch (VerifyValue)
            {
                case GameRecorder.Version0:
                case GameRecorder.Version1:
                case GameRecorder.Version2:
                case GameRecorder.Version3:
                case GameRecorder.Version4:
                    break;
                default:
                    UnityEngine.Debug.LogError("Video VerifyValue Error!");
                    TempBinaryReader.Close();
                    TempFileStream.Close();
                    return null;
            }
            VideotapeBase T = new VideotapeBase();
            #region 视频版本
                //录像版本
                NowIndex += 1;
            #endregion
            #region 视频基本信息
                //玩家UDID长度
                Byte UDIDLength = TempBuffer[NowIndex];
                NowIndex++;
                //录制视频的玩家UDID
                string VideoPlayerUDID = System.Text.Encoding.ASCII.GetString(TempBuffer, NowIndex, UDIDLength);
                NowIndex += UDIDLength;
                //录制视频的时间，
                DateTime VideotapeTime = DateTime.FromFileTime(BitConverter.ToInt64(TempBuffer, NowIndex));
                NowIndex += 8;
                //唯一ID = UDID+录制时间
                T.VideoID = VideoPlayerUDID + VideotapeTime.ToFileTime().ToString();
                T.VideoTime = VideotapeTime.Year.ToString() + "/" + VideotapeTime.Month.ToString() + "/" + VideotapeTime.Day.ToString();
                Int64 NowFileSize = TempFileStream.Length;
                string NowFileSizeUnit = "B";
                //如果录像超过1KB
                if (NowFileSize >= 1024)
                {
                    // Integer division truncates: 1536 bytes shows 1KB, and 3,500,000 bytes shows
                    // 3MB.
                    NowFileSize /= 1024;
                    NowFileSizeUnit = "KB";
                    //如果录像超过1MB
                    if (NowFileSize >= 1024)
                    {
                        NowFileSize /= 1024;
                        NowFileSizeUnit = "MB";
                    }
                }
                T.VideoSize = NowFileSize.ToString() + NowFileSizeUnit;
                //录像总时间=总秒数
                Int32 NowTotalSecond = BitConverter.ToInt32(TempBuffer, NowIndex);
                NowIndex += 4;
                //00:00格式的时间串
                T.VideoLength = (NowTotalSecond / 60).ToString("0") + " :" + (NowTotalSecond % 60).ToString("0");
            #endregion
            #region 玩家录像信息
                //玩家使用英雄的6件装备
                for (Int32 i = 0; i < 6; i++)
                {
                    // Six 4-byte values; together with the 8-byte time and 4-byte length they make
                    // the 36 bytes LoadPlayerName and RenameTheVideoName skip.
                    T.VideoInfo.Equips[i] = BitConverter.ToInt32(TempBuffer, NowIndex);
                    NowIndex += 4;
                }
                //自定义视频名称长度
                Byte NameLength = TempBuffer[NowIndex];
                NowIndex++;
                //自定义视频名称
                T.VideoName = System.Text.Encoding.UTF8.GetString(TempBuffer, NowIndex, NameLength);
                NowIndex += NameLength;
                //视频地图名称长度
                Byte MapNameLength = TempBuffer[NowIndex];
                NowIndex++;
                //视频地图名称
                T.VideoInfo.MapName = System.Text.Encoding.UTF8.GetString(TempBuffer, NowIndex, MapNameLength);
                NowIndex += MapNameLength;
                //玩家英雄ID
                T.VideoInfo.HeroID = BitConverter.ToUInt16(TempBuffer, NowIndex);
                NowIndex += 2;
                //玩家英雄名称长度
                Byte HeroNameLength = TempBuffer[NowIndex];
                NowIndex++;
                //玩家英雄名称
                T.VideoInfo.HeroName = System.Text.Encoding.UTF8.GetString(TempBuffer, NowIndex, HeroNameLength);
                NowIndex += HeroNameLength;
                //玩家击杀数
                T.VideoInfo.KillNum = BitConverter.ToInt32(TempBuffer, NowIndex);
                NowIndex += 4;
                //玩家助攻数
                T.VideoInfo.HelpAttack = BitConverter.ToInt32(TempBuffer, NowIndex);
                NowIndex += 4;
                //玩家致死数
                T.VideoInfo.DieNum = BitConverter.ToInt32(TempBuffer, NowIndex);
                NowIndex += 4;
                //玩家金钱数
                T.VideoInfo.Money = BitConverter.ToInt32(TempBuffer, NowIndex);
                NowIndex += 4;
                //双方得分
                NowIndex += 8;
                //胜负情况
                T.VideoInfo.IsWin = BitConverter.ToBoolean(TempBuffer, NowIndex);
                NowIndex += 1;
            #endregion
            TempBinaryReader.Close();
            TempFileStream.Close();
            return T;
        }

        //创建录像文件起始信息
        private static List<byte> CreateFileHead()
        {
            // Fields are appended in the order LoadFileHead reads them. Player data comes from the
            // slot at MyHeroPosition, or slot 0 when it is negative.
            List<Byte> Temp = new System.Collections.Generic.List<byte>();
            Temp.Add(GameRecorder.NewVersion);

            //添加机器UUID
            AddBytesWithLength(Temp, System.Text.Encoding.ASCII.GetBytes(SystemInfo.deviceUniqueIdentifier));
            //添加录制时间
            AddBytes(Temp, BitConverter.GetBytes(DateTime.Now.ToFileTime()));
            //添加游戏时长
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.fightingHero.OutGameTimeToSecond()));
            Int32 ForHeroPosition = UIRoomGlobal.MyHeroPosition >= 0 ? UIRoomGlobal.MyHeroPosition : 0;
            for (Int32 i = 0; i < 6; i++)
            {
                AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].Equips[i]));
            }
            //添加英雄名
            AddBytesWithLength(Temp, System.Text.Encoding.UTF8.GetBytes(HeroList.FindHero(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].HeroID).Name));
            //添加地图名
            AddBytesWithLength(Temp, System.Text.Encoding.UTF8.GetBytes(MapList.FindMap(GUIGlobal.UIGlobal.MapID).Name));
            //添加英雄ID
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].HeroID));
            //添加英雄昵称
            AddBytesWithLength(Temp, System.Text.Encoding.UTF8.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].HeroName));
            //添加击杀、助攻、死亡、金钱
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].KillNum));
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].HelpAttack));
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].DieNum));
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.allPlayerInfo[ForHeroPosition].Money));
            //添加双方得分
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.MyScore));
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.OtherScore));
            //添加胜负情况
            AddBytes(Temp, BitConverter.GetBytes(GUIGlobal.UIGlobal.IfOurWin));
            // The prefix counts its own two bytes, so 118 bytes of fields give 120. The UInt16
            // also caps the header size.
            UInt16 TotalLength = (UInt16)(Temp.Count + 2);
            Temp.InsertRange(0, BitConverter.GetBytes(TotalLength));
            return Temp;
        }

        //重命名视频的名称
        private static Byte[] RenameTheVideoName(Byte[] Value, string NewName)
        {
            //原视频长度
            UInt32 MaxIndex = (UInt32)Value.Length;
            // Rebuilds the header with a new first length-prefixed string and copies everything
            // else, the remaining header and the gzip body, unchanged.
            UInt16 VideoTotalLength;
            //新视频名称转换后的字符串
            Byte[] NewVideoName = System.Text.Encoding.UTF8.GetBytes(NewName);
            //新视频名称
            Byte NewVideoNameLength = (Byte)NewVideoName.Length;
            Int32 NowIndex = 0;
            //原视频总长度
            VideoTotalLength = BitConverter.ToUInt16(Value, NowIndex);
            // Skips the two length bytes and the version byte to reach the device id length.
            NowIndex += 3;
            //设备UDID长度
            Byte OldVideoNameLength = Value[NowIndex];
            NowIndex += 1;
            //跳过UDID、录制时间、游戏时长及装备信息
            NowIndex += OldVideoNameLength + 36;
            //原视频名称长度
            Byte OldHeroNameLength = Value[NowIndex];
            //重新计算视频总长度
            VideoTotalLength += (UInt16)(NewVideoNameLength - OldHeroNameLength);
            // The header length is adjusted by the name size difference with UInt16 wraparound.
            // For example, 100 with an old 5-byte name and a new 3-byte name gives 98.
            List<Byte> Result = new System.Collections.Generic.List<byte>();
            AddBytes(Result, BitConverter.GetBytes(VideoTotalLength));
            //添加原视频头至视频名称之前的信息
            for (Int32 i = 2; i < NowIndex; i++)
            {
                // Copies from the version byte through the fixed fields, stopping before the old
                // name's length byte.
                Result.Add(Value[i]);
            }
            //添加新视频名称
            AddBytesWithLength(Result, System.Text.Encoding.UTF8.GetBytes(NewName));
            //添加之后的视频信息
            for (Int32 i = NowIndex + OldHeroNameLength + 1; i < MaxIndex; i++)
            {
                // Resumes after the old length byte and name bytes.
                Result.Add(Value[i]);
            }
            return Result.ToArray();
        }

        //压缩字节数组
        static Byte[] ZipBytes(Byte[] binary)
        {
            // Writes GZip data at level 9 into memory. Close finishes the gzip stream so ms holds
            // the complete data before ToArray.
            MemoryStream ms = new MemoryStream();
            ICSharpCode.SharpZipLib.GZip.GZipOutputStream gs = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
            //9为最大的压缩量
            gs.SetLevel(9);
            gs.Write(binary, 0, binary.Length);
            gs.Close();
            return ms.ToArray();
        }

        //解压缩字节数组
        static Byte[] UnZipBytes(Byte[] binary)
        {
            // Reads 4096-byte chunks until Read returns 0 and concatenates them.
            MemoryStream ms = new System.IO.MemoryStream(binary);
            ICSharpCode.SharpZipLib.GZip.GZipInputStream gzip = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(ms);
            MemoryStream output = new MemoryStream();
            Byte[] bytes = new Byte[4096];
            while (true)
            {
                Int32 length = gzip.Read(bytes, 0, bytes.Length);
                if (length <= 0)
                    break;
                output.Write(bytes, 0, length);
            }
            return output.ToArray();
        }

        //添加器字节
        static void AddBytesWithLength(List<Byte> Result, Byte[] value)
        {
            //使用1字节类型
            Result.Add((Byte)value.Length);
            // Writes the one-byte length prefix, then the raw bytes; the prefix covers lengths 0
            // to 255.
            for (int i = 0; i < value.Length; i++)
            {
                Result.Add(value[i]);
            }
        }

        //添加无长度的字节
        static void AddBytes(List<Byte> Result, Byte[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                Result.Add(value[i]);
            }
        }

        #endregion
    #endregion
}
