/*
 * Bridges game code to Facebook sharing, invites and app activation. Android calls are passed on
 * to FacebookSDKAndroid. The iOS-labelled helpers call the Facebook Unity SDK's FB class directly
 * and send their results to ShareHandleResult. FaceBookInit must run first: it creates the
 * FBSharePhotoObj object whose Update drives screenshot sharing, then starts the Android plugin.
 * FBShareScreenshot only queues a capture through static fields, and Update later waits countNum
 * frames before handing the saved file to the share call, while successful shares and invites are
 * reported to SDKManager.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FaceBookSDK:MonoBehaviour
{
    /// <summary>
    /// Path of the most recently queued screenshot, which Update reads once the frame delay ends.
    /// </summary>
    static string photoPath = string.Empty;
    static GameObject CameObj;
    /// <summary>
    /// Frames counted since the share was queued; it is a per-instance field and goes back to zero
    /// when the share fires.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Set by FBShareScreenshot and cleared by Update, so each queued capture triggers at most one
    /// share.
    /// </summary>
    static bool sharePhotoFlag = false;
    /// <summary>
    /// Number of frames to wait before sharing, set outside this class. With 30, the share happens
    /// on the 30th Update after the capture request; with 0 or less it happens on the next Update.
    /// </summary>
    public static int countNum;
    /// <summary>
    /// Grows with each capture so the files get distinct names: dot1.png, then dot2.png, and so on.
    /// </summary>
    static int screenshotCount = 0;
    static InitDelegate cm;

    public static void FaceBookInit()
    {
        // Only the first call creates the host object, so later calls just run the Android init
        // again.
        if (CameObj == null)
        {
            CameObj = new GameObject();
            CameObj.name = "FBSharePhotoObj";
            CameObj.AddComponent<FaceBookSDK>();
        }
        FacebookSDKAndroid.InitFB();
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The delay gives the screenshot time to reach disk, since Application.CaptureScreenshot
        // writes the file later rather than during the call.
        if (sharePhotoFlag)
        {
            count++;
            if (count >= countNum)
            {
                count = 0;
                sharePhotoFlag = false;
                DoFBShareScreenshot(photoPath);
            }
        }
    }

    public static void levelAchieved(string levelNum)
    {
        FacebookSDKAndroid.LevelAchieved(levelNum);
    }

    #region 初始化Facebook
    static void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Logs the login and init state after activating the app.
            FB.ActivateApp();
            string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",FB.IsLoggedIn, FB.IsInitialized);
            SDKManager.ShowDebug("Success Response: OnInitComplete Called\n", "logMessage", logMessage);
        }
        else
        {
            SDKManager.ShowDebug("Failed to Initialize the Facebook SDK", "", "");
        }
    }

    static void OnHideUnity(bool isGameShown)
    {
        // Freezes game time (timeScale 0) while the game is hidden and restores normal speed when
        // it is shown again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        string message = String.Format("Success Response: OnHideUnity Called {0}\n", isGameShown);
        SDKManager.ShowDebug("OnInitComplete Called\n","response", message);
    }

    #endregion

    #region 检查是否获得facebook的返回值
    public static void OnApplicationPause(bool pauseStatus)
    {
        // Acts only on resume. If the SDK is not initialized yet, it is initialized first and
        // activation runs in the init callback.
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(delegate()
                {
                    FB.ActivateApp();
                });
            }
        }
    }
    #endregion

    #region Facebook sdk LinkAndFriend and Share
    public static void FacebookShare(string contentUrl, string title, string description, string photoUrl)
    {
        FacebookSDKAndroid.ShareLinkWithImage(contentUrl, title, description, photoUrl);
    }

    public static void FacebookInvite(string appLinkUrl, string previewImageUrl)
    {
        FacebookSDKAndroid.AppInvite(appLinkUrl, previewImageUrl);
    }

    public static void FBShareScreenshot()
    {
        screenshotCount++;
        string imageName = "dot" + screenshotCount.ToString() + ".png";
        Application.CaptureScreenshot(imageName);
        // On mobile a relative capture name is saved under persistentDataPath, so the full path is
        // rebuilt from that folder and the file name.
        string imagePath = Application.persistentDataPath + "/" + imageName;
        SDKManager.ShowDebug("FB Share Image,name: " + imageName, "Path:", imagePath);

        // Sharing is left to Update rather than done here, because the file is not yet written at
        // this point.
        sharePhotoFlag = true;
        photoPath = imagePath;
    }

    public static void DoFBShareScreenshot(string imagePath)
    {
        FacebookSDKAndroid.ShareImage(imagePath);
    }

    //不进入Facebook登陆界面分享 IOS
    static void FacebookInviteIOS(string appLinkUrl)
    {
    }

    //不进入Facebook登陆界面分享 IOS
    static void FacebookInviteIOSWithImage(string appLinkUrl, string previewImageUrl)
    {
    }

    //IOS分享链接
    static void FacebookShareLinkIOS(string contentUrl)
    {
        FacebookDelegate<IShareResult> c = ShareHandleResult;
        // Sends an empty title and description and no image, and passes the result to
        // ShareHandleResult.
        FB.ShareLink(new Uri(contentUrl), "", "", null, c);
    }

    //IOS分享带有描述，图片等元素的链接
    static void FacebookShareLinkPhotoIOS(string contentUrl, string title, string description, string photoUrl)
    {
        // Both strings must be valid absolute URIs, because the Uri constructor throws on null or
        // malformed input.
        FB.ShareLink(
            new Uri(contentUrl),
            title,
            description,
            new Uri(photoUrl),
            ShareHandleResult);
    }
    //Ios分享图片
    static void FacebookSharePhotoIOS(string photoPath)
    {
        // Sends no content URL and puts the local file path in the description field.
        FB.ShareLink(
            null,
            "ShareDotPhoto",
            photoPath,
            null,
            ShareHandleResult);
    }

    //Ios分享给Facebook某个朋友
    static void FacebookShareToIDIOS(string id, string contentUrl, string title, string caption, string description,
    string photoUrl, string mediaSource)
    {
        // Null or empty URLs are passed as null, because new Uri would throw on them.
        FB.FeedShare(
            id,
            string.IsNullOrEmpty(contentUrl) ? null : new Uri(contentUrl),
            title,
            caption,
            description,
            string.IsNullOrEmpty(photoUrl) ? null : new Uri(photoUrl),
            mediaSource,
            ShareHandleResult);
    }
    #endregion

    #region Handle Facebook Result using Json
    /// <summary>
    /// Handles the invite result.
    /// </summary>
    /// <param name="result">Result.</param>
    protected static void InviteHandleResult(IResult result)
    {
        // Checks run in order: null result, error text, cancellation, then a non-empty raw JSON
        // body. Only the last branch can count an invite.
        if (result == null)
        {
            SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Null Response", "", "");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Error Response: " + result.Error, "", "");
        }
        else if (result.Cancelled)
        {
            SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Cancelled Response: " + result.RawResult, "", "");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Success Response: " + result.RawResult, "", "");

            JsonData jsonData = JsonMapper.ToObject(result.RawResult);
            // An invite counts when didComplete exists and holds an integer, so {"didComplete":1}
            // calls CIBFacebookInvite; any other value type is logged as backing out.
            if (((IDictionary)jsonData).Contains("didComplete"))
            {
                if (jsonData["didComplete"].IsInt)
                {
                    SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Success ", "", "");
                    SDKManager.CIBFacebookInvite();
                }
                else
                {
                    SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Back", "", "");
                }
            }
        }
        else
        {
            SDKManager.ShowDebug("FaceBookAnalytics InviteHandleResult Empty Response", "", "");
        }
    }

    /// <summary>
    /// Handles the share result.
    /// </summary>
    /// <param name="result">Result.</param>
    protected static void ShareHandleResult(IResult result)
    {
        // The checks follow the same order as InviteHandleResult, and only a non-empty raw body
        // can count a share.
        if (result == null)
        {
            SDKManager.ShowDebug("FaceBookAnalytics ShareHandleResult Null Response", "", "");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            SDKManager.ShowDebug("FaceBookAnalytics ShareHandleResult Error Response: " + result.Error, "", "");
        }
        else if (result.Cancelled)
        {
            SDKManager.ShowDebug("FaceBookAnalytics ShareHandleResult Cancelled Response: " + result.RawResult, "", "");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            SDKManager.ShowDebug("FaceBookAnalytics ShareHandleResult Success Response: " + result.RawResult, "", "");
            JsonData jsonData = JsonMapper.ToObject(result.RawResult);
            // A share counts if the JSON has postId, as for a link share, or shareType equal to
            // SharePhoto. Any other successful body is only logged.
            if (((IDictionary)jsonData).Contains("postId"))//Share link
            {
                SDKManager.ShowDebug("FaceBookSdk ShareHandleResult Share Link Success", "", "");
                SDKManager.CIBFacebookShare();
            }
            else if (((IDictionary)jsonData).Contains("shareType") && (string)jsonData["shareType"] == "SharePhoto")//Share photo
            {
                SDKManager.ShowDebug("FaceBookSdk ShareHandleResult Share Photo Success", "", "");
                SDKManager.CIBFacebookShare();
            }
        }
        else
        {
            SDKManager.ShowDebug("FaceBookAnalytics ShareHandleResult Empty Response", "", "");
        }
    }
    #endregion
}
