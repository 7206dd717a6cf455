/*
 * Holds replay lists and playback progress for the video screens, and relays video actions in both
 * directions. List actions (play, save, delete, upload, download) take a byte type and a string
 * ID, which pass unchanged to the matching event. Playback controls raise parameterless events.
 * Every event is raised only when a handler is attached. Refreshes go to the hall video view on
 * UIGlobal or to the VideoHandle registered here, and are skipped while those references are null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal {
    /// <summary>
    /// One replay's listing data. Its metadata is kept as display strings, and VideoInfo starts as
    /// an empty AllPlayersInfo, so it is not null on a new entry.
    /// </summary>
    public class VideotapeBase {
        public string VideoID;
        public string VideoName;
        public string VideoTime;
        public string VideoLength;
        public string VideoSize;
        public int DownLoadCount;
        public AllPlayersInfo VideoInfo = new AllPlayersInfo();
    }

    /// <summary>
    /// Playback length, position and speed as plain floats. Nothing in this class writes them, so
    /// PlayVideo holds whatever the playing code last stored.
    /// </summary>
    public class VideoPlayHandle {
        public float MaxVideoTime;
        public float CurVideoTime;
        public float PlaySpeed;
    }

    public class UIVideoGlobal : MonoBehaviour {

        public UIVideoGlobal() {
        }
        public static VideoHandle videoHanle = null;

        public static List<VideotapeBase> TemVideoList = new List<VideotapeBase>();
        public static List<VideotapeBase> LocalVideoList = new List<VideotapeBase>();
        public static List<VideotapeBase> VideoRankList = new List<VideotapeBase>();
        public static Hall_Videotape hall_Videotap = null;
        public static VideoPlayHandle PlayVideo = new VideoPlayHandle();

        public static bool IsVidoeType = false;
        #region *********************事件*****************************
        //播放视频
        //播放排行列表或者本地视频列表中的视屏funcType=2或者funcType=3
        public static event OnByteAndStringEvent OnPlayVideo;

        //保存视频
        //保存排行列表中的视频 funcType=2
        public static event OnByteTwoString OnSaveVideo;

        //删除视频
        //删除本地视屏文件 funcType=1
        public static event OnByteAndStringEvent OnDeleteVideo;

        //上传视频
        //把本地视频文件上传至服务器
        public static event OnByteAndStringEvent OnUpLoadVideo;

        //下载某个视频
        public static event OnByteAndStringEvent OnDownLoadVideo;

        //播放手柄
        public static event OnNormalEvent OnHandlePlayVideo;

        //暂停手柄
        public static event OnNormalEvent OnHandleSuspendPlayVideo;

        //加速播放手柄
        public static event OnNormalEvent OnQuickPlay;

        //放慢播放手柄
        public static event OnNormalEvent OnSlowPlay;

        //退出播放手柄
        public static event OnNormalEvent OnOutPlayVideo;
        #endregion

        /// <summary>
        /// Refreshes through UIGlobal.HallVideo, not the hall_Videotap field above, so only that
        /// registration matters here.
        /// </summary>
        public static void GameUpdateHallVideo() {
            if(UIGlobal.HallVideo != null) {
                UIGlobal.HallVideo.UpdateVideo();
            }
        }

        #region ***********************方法******************
        public static void GUIOnPlayVideo(byte type, string ID) {
            if(OnPlayVideo != null) {
                OnPlayVideo(type, ID);
            }
        }

        /// <summary>
        /// Save is the only list action that also carries a name, passed as the third argument.
        /// </summary>
        public static void GUIOnSaveVideo(byte type, string ID, string name) {
            if(OnSaveVideo != null) {
                OnSaveVideo(type, ID, name);
            }
        }
        public static void GUIOnUpLoadVideo(byte type, string ID) {
            if(OnUpLoadVideo != null) {
                OnUpLoadVideo(type, ID);
            }
        }

        public static void GUIOnDownVideo(byte type, string ID) {
            if(OnDownLoadVideo != null) {
                OnDownLoadVideo(type, ID);
            }
        }

        public static void GUIOnDeleteVideo(byte type, string ID) {
            if(OnDeleteVideo != null) {
                OnDeleteVideo(type, ID);
            }
        }
        
        public static void GUIOnClickPlayVideo() {
            if (OnHandlePlayVideo != null)
            {
                OnHandlePlayVideo();
            }
        }

        public static void GUIOnSuspendVideo()
        {
            if (OnHandleSuspendPlayVideo != null)
            {
                OnHandleSuspendPlayVideo();
            }
        }

        public static void GUIOnQuickPlay() {
            if(OnQuickPlay != null) {
                OnQuickPlay();
            }
        }

        public static void GUIOnSlowPlay() {
            if (OnSlowPlay != null) {
                OnSlowPlay();
            }
        }

        public static void GUIOnOutPlayVideo() {
            if (OnOutPlayVideo != null)
            {
                OnOutPlayVideo();
            }
        }

        /// <summary>
        /// The speed goes straight to the registered VideoHandle, with no bounds applied here.
        /// </summary>
        public static void GameUpdatePlayVideoSpeed(float speed) {
            if(videoHanle != null) {
                videoHanle.UpdatePlaySpeed(speed);
            }
        }

        public static void PlayVideoPanelMove() {
            if(videoHanle != null) {
                videoHanle.MovePlayVideoPanel();
            }
        }
        #endregion
    }
}
