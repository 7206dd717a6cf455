/*
 * Drives the update screen as a small state machine. Outside code moves it between states by
 * calling NoticeNewAppVersion, AskForUpdate, DownLoading, Succeed or Failed. It feeds progress in
 * through UpdateDownloadingProcess and the public CheckPercent field. Each frame, Update draws the
 * screen for the current state through UIGlobal. While asking, it polls UIGlobal.IsUpdate for the
 * player's answer and hands that answer to the stored callback once.
 */
using UnityEngine;


using GUIGlobal;
using BeldeTo;

public class TempUpdateUI : MonoBehaviour
{
    enum TUpdateState
    {
        Checking,
        NeedUpdateApp,
        AskForUpdate,
        DownLoading,
        Succeed,
        failed,
    }
    /// <summary>
    /// Set from outside while checking. When non-empty it is shown with the animated dots appended;
    /// otherwise only the dots are shown.
    /// </summary>
    public string CheckPercent = string.Empty;
    private TUpdateState UpdateState = TUpdateState.Checking;
    /// <summary>
    /// Animated dots, grown by Update in every state but displayed only in the Checking state.
    /// </summary>
    private string WaitPoint = string.Empty;
    private float LastAddPointTime;
    private string NewAppVersion;
    const string String1 = "Checking Update";
    const string String2 = "There is a  New App Version";
    const string String3 = "NowVersion: ";
    const string String4 = "  NewVersion: ";
    const string String5 = "Download";
    const string String6 = "There is a  New Version, Do you want Update Now?";
    const string String7 = "Size: ";
    const string String8 = "Or You Can Manual Download These File From :";
    const string String9 = "then Cover Those File To :";
    const string String10 = "Yes, Update Now!";
    const string String11 = "Quit!";
    const string String12 = "Speed: ";
    const string String13 = "Process: ";
    const string String14 = "Please Wait";
    const string String15 = "Update Failed";
    const string String16 = "Please Check Your Network";
    const string String17 = "if your Network is OK, Please Report This BUG to us, Thanks";
    const string String18 = "Downloading";
    /// <summary>
    /// Callback given to AskForUpdate. It is set to null after its first call, so the answer is
    /// reported once even though the dialog keeps being drawn.
    /// </summary>
    private BeldeTo.BoolEvent AskFeedBack;
    // Use this for initialization
    void Start()
    {
    }

    private string TotalBytesString;
    /// <summary>
    /// Raw byte count, kept unscaled for the download progress display alongside the readable
    /// TotalBytesString.
    /// </summary>
    private float TotalBytes;
    private string NowVersion;
    private string NewVersion;
    private string NowSpeedString = "0.0 KB/S";
    private string NowDownLoadBytesString = "0 KB";
    private float NowDownLoadBytesFloat = 0;
    // Update is called once per frame
    void Update()
    {
        switch (UpdateState)
        {
            case TUpdateState.Checking:
                {
                    // Nothing is drawn until the logo control exists, and returning here also
                    // skips the dot animation for that frame.
                    if (GUIGlobal.UIGlobal.logoControl == null) {
                        return;
                    }
					if(string.IsNullOrEmpty(CheckPercent))
                    {
						GUIGlobal.UIGlobal.logoControl.ShowUpdatePoint(WaitPoint);
					}
					else
                    {
						GUIGlobal.UIGlobal.logoControl.ShowCheckPercent(CheckPercent+WaitPoint);
					
					}
                    

                    break;
                }
            case TUpdateState.NeedUpdateApp:
                {
                    GUIGlobal.UIGlobal.ShowAskUpdateAppScene("1.7.1", NewAppVersion);
                    break;
                }
            case TUpdateState.AskForUpdate:
                {
                    GUIGlobal.UIGlobal.ShowAskUpdateScene(TotalBytesString, NowVersion, NewVersion);
                    // The dialog is redrawn every frame while this state lasts, and the answer is
                    // read back from UIGlobal.IsUpdate rather than returned by the call.
                    if (GUIGlobal.UIGlobal.IsUpdate == (int)GUIGlobal.UIGlobal.EMsgResult.EMR_CLICKYES)
                    {
                        if (AskFeedBack != null)
                        {
                            AskFeedBack(true);
                            AskFeedBack = null;
                        }
                    }
                    else if (GUIGlobal.UIGlobal.IsUpdate == (int)GUIGlobal.UIGlobal.EMsgResult.EMR_CLICKNO)
                    {
                        if (AskFeedBack != null)
                        {
                            AskFeedBack(false);
                            AskFeedBack = null;
                            // Choosing no reports false and then quits. The quit runs only on the
                            // first frame the answer is seen while a callback is still set.
                            Application.Quit();
                        }
                    }
                    break;
                }
            case TUpdateState.DownLoading:
                {
                    GUIGlobal.UIGlobal.ShowUpdateInfo(NowDownLoadBytesFloat, TotalBytes, NowSpeedString);
                    break;
                }
            case TUpdateState.Succeed:
                {


                    break;
                }
            case TUpdateState.failed:
                {


                    break;
                }
            default:
                {
                    break;
                }
        }
        // A dot is added once more than 0.3 seconds have passed since the last one. The seventh
        // dot resets the text to empty, so it cycles through zero to six dots.
        if (Time.time - LastAddPointTime > 0.3f)
        {
            LastAddPointTime = Time.time;
            WaitPoint += ".";
            if (WaitPoint == ".......")
            {
                WaitPoint = string.Empty;
            }
        }
    }
    public void NoticeNewAppVersion(string ThisNewAppVersion)
    {
        NewAppVersion = ThisNewAppVersion;
        UpdateState = TUpdateState.NeedUpdateApp;
    }
    public void AskForUpdate(float ThisTotalBytes, BeldeTo.BoolEvent FeedBack, string ThisNowVersion, string ThisNewVersion, string ThisServerIP, string ThisLocalPath)
    {
        // The size is divided by 1024 at most twice and printed with one decimal. For example,
        // 3,500,000 bytes becomes 3417.97 KB, then 3.34 MB, giving "3.3MB"; 500 bytes stays in
        // bytes as "500.0B".
        TotalBytes = ThisTotalBytes;
        TotalBytesString = "B";
        if (ThisTotalBytes >= 1024.0f)
        {
            TotalBytesString = "KB";
            ThisTotalBytes /= 1024.0f;
            if (ThisTotalBytes >= 1024.0f)
            {
                TotalBytesString = "MB";
                ThisTotalBytes /= 1024.0f;
            }
        }
        TotalBytesString = string.Format("{0:F1}",ThisTotalBytes) + TotalBytesString;
        AskFeedBack = FeedBack;
        NowVersion = ThisNowVersion;
        NewVersion = ThisNewVersion;
        UpdateState = TUpdateState.AskForUpdate;
    }
    public void Succeed()
    {
        UpdateState = TUpdateState.Succeed;
    }
    public void Failed()
    {
        UpdateState = TUpdateState.failed;
    }
    public void DownLoading()
    {
        UpdateState = TUpdateState.DownLoading;
    }
    public void UpdateDownloadingProcess(float ThisSpeed, float ThisNowDownLoadedBytes)
    {
        // Speed and downloaded bytes are scaled the same way as the total size, but with a space
        // before the unit; a speed of 2048 gives "2.0 KB/S". The raw downloaded count is what the
        // progress display uses.
        NowDownLoadBytesFloat = ThisNowDownLoadedBytes;
        NowSpeedString = " B/S";
        if (ThisSpeed >= 1024.0f)
        {
            NowSpeedString = " KB/S";
            ThisSpeed /= 1024.0f;
            if (ThisSpeed >= 1024.0f)
            {
                NowSpeedString = " MB/S";
                ThisSpeed /= 1024.0f;
            }
        }
        NowSpeedString = string.Format("{0:F1}",ThisSpeed) + NowSpeedString;
        NowDownLoadBytesString = " B";
        if (ThisNowDownLoadedBytes >= 1024.0f)
        {
            NowDownLoadBytesString = " KB";
            ThisNowDownLoadedBytes /= 1024.0f;
            if (ThisNowDownLoadedBytes >= 1024.0f)
            {
                NowDownLoadBytesString = " MB";
                ThisNowDownLoadedBytes /= 1024.0f;
            }
        }
        NowDownLoadBytesString = string.Format("{0:F1}",ThisNowDownLoadedBytes) + NowDownLoadBytesString;

    }
}
