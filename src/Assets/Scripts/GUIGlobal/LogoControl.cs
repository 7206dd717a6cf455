/*
 * Drives the update screen shown at launch. Start finds every label and panel by name and saves
 * the starting label texts as fixed prefixes. It hides the dialogs, registers in
 * UIGlobal.logoControl, and one second later destroys the logo animation. Outside code calls the
 * public methods to show checking dots, a percentage, download progress, a notice, an app-store
 * prompt or an update prompt; each keeps at most one of the three status labels visible. The
 * button handlers open a store link and quit, or record the answer in UIGlobal.IsUpdate. Either
 * finishing or clicking the first movie stops it and shows the second.
 */
using UnityEngine;
using BeldeTo;
using MMT;

public class LogoControl : MonoBehaviour 
{
    private UILabel CheckUpdate;
    private UILabel PleaseWait;  
    private UILabel CheckPercent;
    private string CheckString;
    private string WaitString;
	private string CheckPercentString;
    //询问公告界面
    private GameObject PublicNoticeScene;
    private UILabel PublicNoticeInfo;
    //询问AppStore界面
    private GameObject AskUpdateAPP;
    private UILabel ThisAPP;
    private UILabel NewAPP;

    //更新显示进度
    private GameObject UpdateProgress;
    private UILabel UpdateLabel;
    private UISlider UpdateSlider;
    private UILabel UpdateSpeed;
    /// <summary>
    /// Holds between zero and six dots for the waiting text.
    /// </summary>
    private string WaitPoint = string.Empty;
    private float LastAddPointTime;
    /// <summary>
    /// Once set, Update animates the waiting text indefinitely.
    /// </summary>
    private bool UpdateOver;
    //询问是否更新
    private GameObject AskUpdateScene;
    private UILabel UpdateSize;
    private UILabel ThisVersionLabel;
    private UILabel NewVersionLabel;

    private GameObject Animation1;
    private GameObject Animation2;
    private MobileMovieTexture Animation1Texture;
    private BoxCollider Animation1Box;
	private AudioSource AnimationVoice;

    private string TotalBytesString;
    private string CurDownBytesString;

    private NormalEvent ClickEvent;
    
	void Start()
	{
        CheckUpdate = GameObject.Find("Label_Check").GetComponent<UILabel>() as UILabel;
		PleaseWait = GameObject.Find("Label_update").GetComponent<UILabel>() as UILabel;

        UpdateProgress = GameObject.Find("UpdateProgress");
        UpdateSlider = GameObject.Find("SliderUpdate").GetComponent<UISlider>() as UISlider;
        UpdateLabel = GameObject.Find("Label_UpdateInfo").GetComponent<UILabel>() as UILabel;
        UpdateSpeed = GameObject.Find("Label_LoadSpeed").GetComponent<UILabel>() as UILabel;

        PublicNoticeScene = GameObject.Find("PublicNoticeScene");
        PublicNoticeInfo = GameObject.Find("Label_Notice").GetComponent<UILabel>() as UILabel;

        AskUpdateAPP = GameObject.Find("AskUpdateAPPScene");
        ThisAPP = GameObject.Find("Label_ThisAPP").GetComponent<UILabel>() as UILabel;
        NewAPP = GameObject.Find("Label_NewAPP").GetComponent<UILabel>() as UILabel;

        AskUpdateScene = GameObject.Find("AskUpdateScene");
        UpdateSize = GameObject.Find("Label_Size").GetComponent<UILabel>() as UILabel;
        ThisVersionLabel = GameObject.Find("Label_ThisVersion").GetComponent<UILabel>() as UILabel;
        NewVersionLabel = GameObject.Find("Label_NewVersion").GetComponent<UILabel>() as UILabel;
		CheckPercent = GameObject.Find("CheckPercent").GetComponent<UILabel>() as UILabel;

        Animation1 = GameObject.Find("LoginAnimotion1");
        Animation2 = GameObject.Find("LoginAnimotion2");
        Animation1Texture = Animation1.transform.FindChild("MovieTexture1").GetComponent<MobileMovieTexture>() as MobileMovieTexture;
        Animation1Box = Animation1Texture.gameObject.GetComponent<BoxCollider>() as BoxCollider;
        Animation1Texture.onFinished += Animation1Finished;   
        // The second movie is stopped before being hidden so it doesn't play before it is shown.
        Animation2.transform.FindChild("MovieTexture").GetComponent<MobileMovieTexture>().Stop();
		AnimationVoice = Animation1.GetComponent<AudioSource>() as AudioSource;
        Animation2.SetActive(false);

        // The scene's own label texts become prefixes; later texts are always prefix plus suffix,
        // so suffixes never pile up.
        CheckString = CheckUpdate.text as string;
        WaitString = PleaseWait.text as string;
        CheckPercentString = CheckPercent.text as string;

        PublicNoticeScene.SetActive(false);
        AskUpdateAPP.SetActive(false);

        PleaseWait.enabled = false;
		CheckPercent.enabled = false;
        AskUpdateScene.SetActive(false);
        CheckUpdate.enabled = false;
        UpdateProgress.SetActive(false);

        //重置进度条
        UpdateSlider.value = 0;

        GUIGlobal.UIGlobal.logoControl = this;

        Invoke("DesLogoAnima", 1.0f);
	}
	
	void Update()
	{
        if (UpdateOver)
        {
            // A dot is added every 0.3 s; the seventh resets the text to none, so the cycle shows
            // 1 to 6 dots then none, repeating every 2.1 s.
            if (Time.time - LastAddPointTime > 0.3f)
            {
                LastAddPointTime = Time.time;
                //显示字
                WaitPoint += ".";
                if (WaitPoint == ".......")
                {
                    WaitPoint = string.Empty;
                }

				// Label visibility is forced again on each tick, overriding any label another
				// method enabled in the meantime.
				CheckUpdate.enabled = false;
                PleaseWait.enabled = true;
				CheckPercent.enabled = false;
                PleaseWait.text = WaitString + WaitPoint;
            }
        }
	}

    //销毁登入场景
    public void DestroyLogoScene()
    {
        GameObject.DestroyImmediate(gameObject, true);
    }

    public void SetLogoSceneActive(bool active)
    {
        // GameObject.Find only returns active objects, so once the scene is hidden, a later call
        // with true finds nothing and does nothing.
        GameObject UpdateScene = GameObject.Find("UpdateScene");
        if (UpdateScene != null)
        {
            UpdateScene.SetActive(active);
        }
    }

    //显示更新进度
    public void ShowUpdateProgress(float CurPro, float FileSize, string LoadSpeed)
    {
        if (AskUpdateScene.activeSelf)
        {
            AskUpdateScene.SetActive(false);
        }

        UpdateProgress.SetActive(true);
        CheckUpdate.enabled = false;
        PleaseWait.enabled = false;
		CheckPercent.enabled = false;

        // FileSize of 0 makes the slider value infinity or NaN rather than throwing.
        UpdateSlider.value = CurPro / FileSize;

        TotalBytesString = "B";
        CurDownBytesString = "B";

        // Each value is scaled on its own, up to MB: FileSize 3,500,000 becomes 3417.97 KB, then
        // 3.34 MB, and CurPro 512 stays in bytes, giving "512.00B/3.34MB".
        if (FileSize >= 1024)
        {
            TotalBytesString = "KB";
            FileSize /= 1024;
            if (FileSize >= 1024)
            {
                TotalBytesString = "MB";
                FileSize /= 1024;
            }
        }
        if (CurPro >= 1024)
        {
            CurDownBytesString = "KB";
            CurPro /= 1024;
            if (CurPro >= 1024)
            {
                CurDownBytesString = "MB";
                CurPro /= 1024;
            }
        }
        
        UpdateLabel.text = CurPro.ToString("F2") + CurDownBytesString + "/" + FileSize.ToString("F2") + TotalBytesString;
        UpdateSpeed.text = LoadSpeed;
    }

    //显示加载点点
    public void ShowUpdatePoint(string point)
    {
		CheckUpdate.enabled = true;
        PleaseWait.enabled = false;
        CheckPercent.enabled = false;
        CheckUpdate.text = CheckString + point;
    }
    //显示百分比
	public void ShowCheckPercent(string Text)
	{
		CheckUpdate.enabled = false;
		PleaseWait.enabled = false;
        CheckPercent.enabled = true;
        CheckPercent.text = CheckPercentString + Text;
	}
    //关闭更新场景
    public void CloseUpdateScene()
    {
        gameObject.SetActive(false);
    }

    //更新完成，等待并改变文字
    public void UpdateOverWaitScene()
    {
        // Starts the dot animation in Update, which then takes over the status labels.
        UpdateOver = true;

        CheckUpdate.enabled = false;
        CheckUpdate.enabled = true;
        UpdateLabel.enabled = false;
        UpdateSpeed.enabled = false;
        CheckPercent.enabled = false;
        UpdateSlider.value = 1;
    }

    //使用公告场景
    public void PublickNoticeScene(string str, NormalEvent ConfirmEvent)
    {
        // The callback is kept until the confirm button runs it once and clears it, so repeat
        // clicks don't fire it again.
        ClickEvent = ConfirmEvent;

        PublicNoticeScene.SetActive(true);
        PublicNoticeInfo.text = str;
    }

    //确定
    void OnClickConfirmSetPublic()
    {
        PublicNoticeScene.SetActive(false);
        if(ClickEvent != null)
        {
            ClickEvent();
            ClickEvent = null;
        }
    }

    //询问AppStore场景
    public void SetAskUpdateAPP(string thisAPP,string newAPP)
    {
        AskUpdateAPP.SetActive(true);
        ThisAPP.text = thisAPP;
        NewAPP.text = newAPP;
    }

    void OnClickYesUpdateAPP()
    {
        // Without a third-party platform, or in the Malaysia version, the configured download host
        // opens; otherwise the store URL opens only if one is set, and the app quits in every
        // case.
        if(SDKManager.NotThirdPlatform() ||  GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia)
        {
            Application.OpenURL(MyConfig.Info.DownloadHost);
        }
        else if (SDKManager.GetChineseStoreUrl() != string.Empty)
        {
            Application.OpenURL(SDKManager.GetChineseStoreUrl());
        }
        Application.Quit();

    }

    void OnClickQuitUpdateAPP()
    {
        AskUpdateAPP.SetActive(false);
        Application.Quit();
    }

    //询问更新场景
    public void AskUpdate(string size, string ThisVersion, string NewVersions)
    {
        AskUpdateScene.SetActive(true);
        UpdateSize.text = size;
        ThisVersionLabel.text = ThisVersion;
        NewVersionLabel.text = NewVersions;
    }

    void OnClickYesUpdateButton()
    {
        // Only records the answer (1 accepted, 2 declined); the dialog stays open until
        // ShowUpdateProgress hides it.
        GUIGlobal.UIGlobal.IsUpdate = 1;
    }

    void OnClickQuitUpdateButton()
    {
        GUIGlobal.UIGlobal.IsUpdate = 2;
    }

    //销毁酱油动画场景
    private void DesLogoAnima()
    {
        // Relies on LogoAnima clearing this reference in OnDestroy, so a logo already gone is
        // skipped.
        if (GUIGlobal.UIGlobal.logoAnima != null)
        {
            Destroy(GUIGlobal.UIGlobal.logoAnima.gameObject);
        }
    }

    public void OnClickAnimation1()
    {
        Animation1Texture.Stop();
        Animation2.SetActive(true);
        GUIGlobal.UIGlobal.GUIOnClickAnimation();
        CheckUpdate.enabled = true;
        // Disabling the collider stops further clicks from replaying this switch.
        Animation1Box.enabled = false;
		AnimationVoice.Stop();
    }
    
    void Animation1Finished(MobileMovieTexture sender)
    {
        // The movie ending is handled exactly like a click on it.
        OnClickAnimation1();
    }

}
