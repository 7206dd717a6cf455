/*
 * Drives the replay playback bar. Start finds the controls, shows the current speed and registers
 * itself in GUIGlobal. Update moves the progress slider and, after 5 seconds without input, slides
 * the control panel out of view; each button press restarts that 5 second timer. Playback actions
 * are forwarded to GUIGlobal.UIVideoGlobal.
 */
using UnityEngine;

/// <summary>
/// 视频处理
/// </summary>
public class VideoHandle : MonoBehaviour
{
    /// <summary>
    /// 进度条
    /// </summary>
    private UISlider PlayProgress;
    /// <summary>
    /// 当前播放速度
    /// </summary>
    private UILabel CurPlaySpeed;
    /// <summary>
    /// 播放按钮
    /// </summary>
    private GameObject PlayVideoButton;
    /// <summary>
    /// 暂停按钮
    /// </summary>
    private GameObject SuspendVideoButton;
    /// <summary>
    /// 面板
    /// </summary>
    private GameObject PlayPanelOffSet;
    /// <summary>
    /// 播放保持时间
    /// </summary>
    private float VideoKeepTime = 5.0F;

    private bool IsMoveOut;

    void Start()
    {
        PlayProgress = GameObject.Find("Slider_PlayProgress").GetComponent<UISlider>();
        CurPlaySpeed = GameObject.Find("Label_CurPlaySpeed").GetComponent<UILabel>();
        PlayVideoButton = GameObject.Find("Button_Play");
        SuspendVideoButton = GameObject.Find("Button_Suspend");
        PlayPanelOffSet = GameObject.Find("VideoOffSet");
        // Only the pause button shows at first.
        PlayVideoButton.SetActive(false);
        UpdatePlaySpeed(GUIGlobal.UIVideoGlobal.PlayVideo.PlaySpeed);
        GUIGlobal.UIVideoGlobal.videoHanle = this;
    }
    /// <summary>
    /// 更新进度条
    /// </summary>
    void Update()
    {
        // While the panel is slid out, progress and the hide timer both stop until
        // MovePlayVideoPanel brings it back.
        if (IsMoveOut)
        {
            return;
        }
        if (!GUIGlobal.UIVideoGlobal.IsVidoeType)
        {
            return;
        }
        // Guards the division below against a zero or negative length.
        if (GUIGlobal.UIVideoGlobal.PlayVideo.MaxVideoTime <= 0)
        {
            return;
        }
        float curTime = GUIGlobal.UIGlobal.fightingHero.OutGameTimeToSecond();
        // Progress is current replay time over total time; for example, 90 s of 360 s gives 0.25.
        PlayProgress.value = curTime / GUIGlobal.UIVideoGlobal.PlayVideo.MaxVideoTime;
        // Dividing by timeScale turns the scaled frame time back into real time, so fast or slow
        // playback does not change the 5 second delay. Example: at scale 2 a frame of 0.04 scaled
        // seconds counts as 0.02.
        VideoKeepTime -= Time.deltaTime / Time.timeScale;
        if (VideoKeepTime < 0)
        {
            // Setting IsMoveOut to false first makes the toggle below slide the panel out.
            IsMoveOut = false;
            MovePlayVideoPanel();
        }
    }
    /// <summary>
    /// 更新当前速度
    /// </summary>
    public void UpdatePlaySpeed(float speed)
    {
        // Shown as X followed by the speed, for example X2 or X0.5.
        CurPlaySpeed.text = "X" + speed;
    }
    /// <summary>
    /// 开始播放
    /// </summary>
    private void OnClickPlayVideo()
    {
        VideoKeepTime = 5.0F;
        GUIGlobal.UIVideoGlobal.GUIOnClickPlayVideo();
        PlayVideoButton.SetActive(false);
        SuspendVideoButton.SetActive(true);
    }
    /// <summary>
    /// 暂停播放
    /// </summary>
    private void OnClickSuspendVidoe()
    {
        VideoKeepTime = 5.0F;
        GUIGlobal.UIVideoGlobal.GUIOnSuspendVideo();
        PlayVideoButton.SetActive(true);
        SuspendVideoButton.SetActive(false);
    }
    /// <summary>
    /// 快速播放
    /// </summary>
    private void OnClcikQuickPlay()
    {
        VideoKeepTime = 5.0F;
        GUIGlobal.UIVideoGlobal.GUIOnQuickPlay();
    }
    /// <summary>
    /// 慢速播放
    /// </summary>
    private void OnClickSlowPlay()
    {
        VideoKeepTime = 5.0F;
        GUIGlobal.UIVideoGlobal.GUIOnSlowPlay();
    }
    /// <summary>
    /// 退出视频
    /// </summary>
    private void OnClickOutPlayVideo()
    {
        // Asks for confirmation; the answer arrives through IsOutPlay.
        GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(703), IsOutPlay);
    }
    /// <summary>
    /// 是否退出观战
    /// </summary>
    /// <param name="Quite"></param>
    void IsOutPlay(bool Quite)
    {
        if (Quite)
        {
            GUIGlobal.UIVideoGlobal.GUIOnOutPlayVideo();
            gameObject.SetActive(false);
            GUIGlobal.UIVideoGlobal.IsVidoeType = false;
        }
    }

    /// <summary>
    /// 移动播放面板
    /// </summary>
    public void MovePlayVideoPanel()
    {
        VideoKeepTime = 5.0F;
        if (!IsMoveOut)
        {
            // Slides the panel 200 units down over 0.2 s; the else branch tweens it back to the
            // origin.
            TweenPosition.Begin(PlayPanelOffSet, 0.2f, new Vector3(0, -200, 0));
            IsMoveOut = true;
        }
        else
        {
            TweenPosition.Begin(PlayPanelOffSet, 0.2f, GUIGlobal.UIGlobal.VectorZero);
            IsMoveOut = false;
        }
    }
    void OnDestroy()
    {
        // Clears the global reference so the global video state no longer points at this destroyed
        // component.
        GUIGlobal.UIVideoGlobal.videoHanle = null;
    }
}
