/*
 * Animates a popup window in and out with NGUI tweens. OpenMessageWindow fades in the cover,
 * background and container while scaling the background past full height, and OpenDone, scheduled
 * with Invoke, settles it back. CloseMessageWindow reverses the fades and scales and schedules
 * CloseDone to hide everything. The misOpening flag and the cancelled invokes keep repeated or
 * overlapping open and close calls from stacking up.
 */
using UnityEngine;
using GUIGlobal;

[AddComponentMenu("UIAnimation/CommonAlertAnima")]
public class CommonAlert : MonoBehaviour
{
    public GameObject ContainerObj;//窗体容器控件
    public GameObject CommonCover;//窗体遮盖控件
    public GameObject CommonBackGround;//背景控件

    #region 动画参数
    public void OpenMessageWindow()
    {
        // A second open while the window is already open is ignored; only CloseMessageWindow
        // resets the flag.
        if (this.misOpening == true)
        {
            return;
        }
        this.misOpening = true;

        // Cancelling pending callbacks stops a CloseDone from an earlier close from hiding the
        // window that is opening now. It also stops a stale OpenDone.
        if (base.IsInvoking("OpenDone"))
        {
            base.CancelInvoke("OpenDone");
        }
        if (base.IsInvoking("CloseDone"))
        {
            base.CancelInvoke("CloseDone");
        }

        CommonCover.GetComponent<UISprite>().alpha = 0f;
        CommonCover.SetActive(true);
        ContainerObj.GetComponent<UIPanel>().alpha = 0f;
        // With IsOpenWidely, both parts start flattened vertically so they grow open. Otherwise
        // they start at full height and only fade in.
        if (IsOpenWidely)
        {
            CommonBackGround.transform.localScale = new Vector3(CommonBackGround.transform.localScale.x, this.MinScale, 1f);
            ContainerObj.transform.localScale = new Vector3(1f, 0f, 1f);           
        }
        else
        {
            CommonBackGround.transform.localScale = new Vector3(CommonBackGround.transform.localScale.x, 1f, 1f);
            ContainerObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        if (CommonBackGround.GetComponent<TweenScale>() == null)
        {
            CommonBackGround.AddComponent("TweenScale");
        }
        // TweenScale.Begin below reuses this component, so the opening scale eases in and out.
        CommonBackGround.GetComponent<TweenScale>().method = UITweener.Method.EaseInOut;
        ContainerObj.SetActive(true);
        CommonBackGround.GetComponent<UISprite>().alpha = 0f;
        CommonBackGround.SetActive(true);
        base.Invoke("OpenDone", this.OpenTime);
        // The background overshoots to 1.2 times its height, and OpenDone then settles it to 1
        // over RepositionTime. With the defaults this is 0.3 s up and 0.3 s back.
        TweenScale.Begin(CommonBackGround, this.OpenTime, new Vector3(1f,MaxScale , 1f));
        // The container fades 0.2 s longer than the other parts, which is 0.5 s by default.
        TweenAlpha.Begin(ContainerObj, this.OpenTime + 0.2f, 1f);
        TweenAlpha.Begin(CommonBackGround, this.OpenTime, 1f);
        TweenScale.Begin(ContainerObj, this.OpenTime, new Vector3(1f, 1f, 1f));
        TweenAlpha.Begin(CommonCover, this.OpenTime, 1f);
    }
    private void OpenDone()
    {
        TweenScale.Begin(CommonBackGround, this.RepositionTime, new Vector3(CommonBackGround.transform.localScale.x, 1f, 1f));
    }
   

    public void CloseMessageWindow()
    {
        this.misOpening = false;
        TweenScale.Begin(ContainerObj, this.OpenTime, new Vector3(1f, 0f, 1f));
        TweenScale.Begin(CommonBackGround, this.OpenTime, new Vector3(CommonBackGround.transform.localScale.x, MinScale, 1f));
        TweenAlpha.Begin(CommonCover, this.OpenTime, 0f);
        TweenAlpha.Begin(ContainerObj, this.OpenTime, 0f);
        // CloseDone runs as the tweens finish, because they use the same OpenTime.
        base.Invoke("CloseDone", this.OpenTime);
    }

    private void CloseDone()
    {
        CommonBackGround.SetActive(false);
        CommonCover.SetActive(false);
        ContainerObj.SetActive(false);
        // Alerts that are not message bars leave UIGlobal's message bar state untouched.
        if (!IsNotMessageBar)
        {
            UIGlobal.ShowingMessageBar = false;
	        UIGlobal.ShowMessageBar();
        }
    }

    public float OpenTime
    {
        get
        {
            return this.mOpenTime;
        }
        set
        {
            this.mOpenTime = value;
        }
    }

    public float RepositionTime
    {
        get
        {
            return this.mRepositonTime;
        }
        set
        {
            this.mRepositonTime = value;
        }
    }
    public bool IsOpenWidely;
    public bool IsNotMessageBar;
    private bool misOpening = false;
    private float mOpenTime = 0.3f;
    private float mRepositonTime = 0.3f;
    private float MinScale = 0.0001f;
    private float MaxScale = 1.2f;
    #endregion

	void Awake ()
	{
	    // Starts the background and cover hidden, so the window stays closed until it is opened.
	    if (CommonBackGround.activeSelf)
	    {
            CommonBackGround.SetActive(false);
	    }
	    if (CommonCover.activeSelf)
	    {
	        CommonCover.SetActive(false);
	    }
	}
}
