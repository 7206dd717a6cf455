/*
 * Plays the startup logo sequence and reports when it ends. Start finds the logo objects by name,
 * hides them, and hooks LOGO1's fade tween. It also registers the component in UIGlobal.logoAnima.
 * In the fancy version only LogoAnima3 is shown, and after 2.5 s its notice label fades out before
 * completion is reported. Otherwise LOGO1 appears after 0.3 s, and when its fade finishes LOGO2
 * appears; 0.2 s later UILoginGlobal.IsLOGOAnimaFinsh is called. CloseAnimaScene tears everything
 * down after one second.
 */
using UnityEngine;
using GUIBase;

public class LogoAnima : MonoBehaviour
{
    private GameObject LOGOAnima;
    //土
	private GameObject AnimaOne;
    //火
    private GameObject AnimaTwo;

    private TweenAlpha AnimaOneMoveFinsh;
    private TweenPosition AnimaTwoMoveFinsh;
    private GameObject AnimationThree;
    private GameObject AnimationThreeString;

	void Start()
	{
		LOGOAnima = GameObject.Find("LogoAnima");
		AnimaOne = GameObject.Find("LOGO1");
        AnimaTwo = GameObject.Find("LOGO2"); 
        AnimationThree = GameObject.Find("LogoAnima3");
        AnimationThreeString = AnimationThree.transform.FindChild("LogoNotice").gameObject;

		AnimaOne.SetActive(false);
        AnimaTwo.SetActive(false);
        AnimationThree.SetActive(false);

        AnimaOneMoveFinsh = AnimaOne.GetComponent<TweenAlpha>();
        // LOGO1's fade finishing is what moves the sequence on to LOGO2.
        EventDelegate.Add(AnimaOneMoveFinsh.onFinished, new EventDelegate.Callback(AnimaOnePlayFinsh));

        if(GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_fancy)
        {
            InvokAnimationThree();
        }
        else
        {
            Invoke("InvokPlayLOGO", 0.3f); 
        }

        GUIGlobal.UIGlobal.logoAnima = this;
		
	}
    
	void Update()
	{
       
	}

    //播放LOGO动画
    private void InvokPlayLOGO()
    {
        AnimaOne.SetActive(true);
    }

    //执行动画顺序
    private void AnimaOnePlayFinsh()
    {
        //播放完火
        AnimaTwo.SetActive(true);
        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_fancy)
        {
            Invoke("AnimationOneFinished", 0.2f);
        }
        else
        {
            Invoke("LOGOPlayFinsh", 0.2f);
        }
        
    }

    //播放版本动画
    private void InvokAnimationThree()
    {
        AnimationThree.SetActive(true);
        Invoke("AnimationOneFinished", 2.5f);
    }

    private void AnimationOneFinished()
    {
        // TweenAlpha.Begin fades the notice label to alpha 0 over one second and puts a TweenAlpha
        // on it, which the next line fetches to hook completion.
        TweenAlpha.Begin(AnimationThreeString, 1.0f, 0.0f);
        TweenAlpha ThreeFonts = AnimationThreeString.GetComponent<TweenAlpha>();
        if (null != ThreeFonts)
        {
            EventDelegate.Add(ThreeFonts.onFinished, new EventDelegate.Callback(LOGOPlayFinsh));
        }
    }

    //播放完成
    private void LOGOPlayFinsh()
    {
        GUIGlobal.UILoginGlobal.IsLOGOAnimaFinsh();
    }

    //关闭场景
    public void CloseAnimaScene()
    {
        Invoke("InvokClose", 1.0f);
    }

    private void InvokClose()
    {
        LOGOAnima.SetActive(false);
        DestroyLOGOAnima();
    }

    private void DestroyLOGOAnima()
    {
		gameObject.SetActive(false);
		// DestroyImmediate removes the object at once, so the Unity null check below is false and
		// the later Destroy is skipped.
		GameObject.DestroyImmediate(gameObject, true); 
		GUIConsole.EnforceDestroyResource("LOGOAnima");

        if (this != null)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Clearing the shared reference keeps LogoControl's delayed cleanup from touching a
        // destroyed object.
        GUIGlobal.UIGlobal.logoAnima = null;
    }
}
