/*
 * Login, logout, purchase, share, invite, SMS-code and microphone requests go straight to
 * PlatformSDK. Requests that have an answer pass one of the private static handlers below as the
 * callback, and that handler re-raises the answer through the matching public event for game code.
 * The handlers check for subscribers, so an answer with none is dropped. The platform, channel,
 * store and UI-choice queries return fixed values rather than asking the platform. InitSDK,
 * SDKExit and SDKRelease are plain pass-throughs with no answer.
 */
using UnityEngine;

/// <summary>
/// 游戏与手机平台SDK的桥接(账号登录、支付、分享、短信验证码、语音)。
/// 本版本没有第三方平台: 报告游戏自己的平台和渠道, 显示游戏自己的登录、注销和退出界面,
/// 要交给原生SDK的调用交给 PlatformSDK, 其应答回到这里并通过下面的事件发出。
/// </summary>
public static class SDKManager
{
    public delegate void PurchaseInitResultEvent(int result, string error);
    public delegate void PurchaseResultEvent(int result, string purchaseInfo, string errorInfo);
    public delegate void RegisterResutEvent(int result, string accessToken);
    public delegate void LoginResutEvent(int result, string accessToken);
    public delegate void SDKQuitEvent(bool isExit);
    public delegate void LJSDKQuitEvent(bool isUIExit);
    public delegate void SDKSetUserIdEvent(string userID);
    public delegate void SDKChangeLoginEvent();
    public delegate void SDKLogoutEvent(bool isLogout);
    public delegate void SMSSDKResultEvent(int result);
    public delegate void FacebookShareEvent();
    public delegate void ALVAVEXFacebookInviteEvent();

    // 没有第三方平台; 支付渠道为游戏自己的渠道(GameMain启动时所用)
    private const byte OwnPlatform = 0;
    /// <summary>
    /// GetChannel returns this value unchanged on every call.
    /// </summary>
    private const byte OwnChannel = 45;

    public static event PurchaseInitResultEvent OnPurchaseInitDone;
    public static event PurchaseResultEvent OnPurchaseDone;
    public static event RegisterResutEvent OnRegisterResult;
    public static event LoginResutEvent OnLoginResult;
    public static event SDKQuitEvent OnSDKQuit;
    public static event LJSDKQuitEvent OnLJSDKQuit;
    public static event SDKSetUserIdEvent OnSDKSetUserId;
    public static event SDKChangeLoginEvent OnSDKChangeLogin;
    public static event SDKLogoutEvent OnSDKLogout;
    public static event ALVAVEXFacebookInviteEvent ALVAVEXFacebookInvite;

    /// <summary>
    /// These two are public delegate fields, not events, so outside code can invoke them directly
    /// or replace the whole list with "=". One such assignment silently drops every earlier
    /// subscriber.
    /// </summary>
    public static SMSSDKResultEvent OnSMSSDKResult;
    public static FacebookShareEvent CIBFacebookShare;

    public static void InitSDK()
    {
        PlatformSDK.Init();
    }

    public static byte GetPlatform()
    {
        return OwnPlatform;
    }

    public static byte GetChannel()
    {
        return OwnChannel;
    }

    /// <summary>
    /// GetPlatform returns OwnPlatform itself, so this comparison is always true here.
    /// </summary>
    public static bool NotThirdPlatform()
    {
        return GetPlatform() == OwnPlatform;
    }

    public static bool IsVNChannel()
    {
        return false;
    }

    public static bool IsXiaomiChannel()
    {
        return false;
    }

    /// <summary>
    /// Together with UseSDKLogoutUI and ShowUserCenterUI returning false, and ShowLogoutUI
    /// returning true, callers choose the game's own screens every time.
    /// </summary>
    public static bool UseSDKQuitUI()
    {
        return false;
    }

    public static bool UseSDKLogoutUI()
    {
        return false;
    }

    public static bool ShowUserCenterUI()
    {
        return false;
    }

    public static bool ShowLogoutUI()
    {
        return true;
    }

    public static string GetChineseStoreUrl()
    {
        return string.Empty;
    }

    public static string GetCIBStoreUrl()
    {
        // This is the only store or payment URL here that is not empty; it is read from
        // MyConfig.Info.DownloadHost on each call.
        return MyConfig.Info.DownloadHost;
    }

    public static string VNPaymentUrl()
    {
        return string.Empty;
    }

    /// <summary>
    /// The three parts are joined with single spaces, so ShowDebug("pay", "id", "7") logs "pay id
    /// 7".
    /// </summary>
    public static void ShowDebug(string msg, string key, string value)
    {
        Debug.Log(msg + " " + key + " " + value);
    }

    #region Login
    public static void Login(string userName, string password)
    {
        PlatformSDK.Login(userName, password, LoginResult);
    }

    /// <summary>
    /// This logs in again with an empty user name and password, and the answer still arrives
    /// through LoginResult and then OnLoginResult.
    /// </summary>
    public static void ChangeLoginAgain()
    {
        Login(string.Empty, string.Empty);
    }

    public static void SDKLogout()
    {
        PlatformSDK.Logout(LogoutResult);
    }

    public static void SDKEnterUserCenter()
    {
        PlatformSDK.EnterUserCenter();
    }

    public static void SDKBindAccount()
    {
        PlatformSDK.BindAccount();
    }

    public static void SDKLevelUp(string userID, string nickName, int level, int serverID, string serverName, int gold, int type, string guildName)
    {
        PlatformSDK.LevelUp(userID, nickName, level, serverID, serverName, gold, type, guildName);
    }

    public static void SDKExit()
    {
        PlatformSDK.Exit();
    }

    public static void SDKRelease()
    {
        PlatformSDK.Release();
    }

    /// <summary>
    /// PlatformSDK.Login calls this back, and the null check drops the answer when nothing listens
    /// to OnLoginResult.
    /// </summary>
    static void LoginResult(int result, string accessToken)
    {
        if (OnLoginResult != null)
        {
            OnLoginResult(result, accessToken);
        }
    }

    static void LogoutResult(bool isLogout)
    {
        if (OnSDKLogout != null)
        {
            OnSDKLogout(isLogout);
        }
    }
    #endregion

    #region Purchase
    /// <summary>
    /// The outcome of the init call comes back through PurchaseInitResult and reaches listeners as
    /// OnPurchaseInitDone.
    /// </summary>
    public static void InitPurchase(string[] productIDs, string publicKey, string appID, string privateKey)
    {
        PlatformSDK.InitPurchase(productIDs, publicKey, appID, privateKey, PurchaseInitResult);
    }

    public static void PurchaseProduct(string productID, int count, string randomKey, string publicKey, string notifyUrl, string userName)
    {
        PlatformSDK.PurchaseProduct(productID, count, randomKey, publicKey, notifyUrl, userName, PurchaseResult);
    }

    public static void VNPayment()
    {
        PlatformSDK.VNPayment();
    }

    static void PurchaseInitResult(int result, string error)
    {
        if (OnPurchaseInitDone != null)
        {
            OnPurchaseInitDone(result, error);
        }
    }

    static void PurchaseResult(int result, string purchaseInfo, string errorInfo)
    {
        if (OnPurchaseDone != null)
        {
            OnPurchaseDone(result, purchaseInfo, errorInfo);
        }
    }
    #endregion

    #region Share, invite, SMS code, voice
    public static void Share(int shareType, string playerName, string info)
    {
        PlatformSDK.Share(shareType, playerName, info, ShareResult);
    }

    /// <summary>
    /// The callback is the public CIBFacebookInvite, which game code can also call directly to
    /// raise ALVAVEXFacebookInvite without any platform answer.
    /// </summary>
    public static void AppInvite()
    {
        PlatformSDK.AppInvite(CIBFacebookInvite);
    }

    public static void CIBFacebookInvite()
    {
        if (ALVAVEXFacebookInvite != null)
        {
            ALVAVEXFacebookInvite();
        }
    }

    /// <summary>
    /// Requesting a code and submitting one both report through SMSResult, so an OnSMSSDKResult
    /// listener cannot tell from the callback which request answered.
    /// </summary>
    public static void GetVerCode(string phone)
    {
        PlatformSDK.GetVerCode(phone, SMSResult);
    }

    public static void SubmitVerCode(string phone, string code)
    {
        PlatformSDK.SubmitVerCode(phone, code, SMSResult);
    }

    /// <summary>
    /// Only the open flag is forwarded, and no result comes back from this call.
    /// </summary>
    public static void YunvaVideoGetMicrophone(bool open)
    {
        PlatformSDK.SetMicrophone(open);
    }

    static void ShareResult()
    {
        if (CIBFacebookShare != null)
        {
            CIBFacebookShare();
        }
    }

    static void SMSResult(int result)
    {
        if (OnSMSSDKResult != null)
        {
            OnSMSSDKResult(result);
        }
    }
    #endregion
}
