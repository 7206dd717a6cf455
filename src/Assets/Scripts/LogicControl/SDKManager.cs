using UnityEngine;

/// <summary>
/// The game's bridge to the phone platform's SDK (account login, purchase, share, SMS code, voice).
/// This build has no third-party platform: it reports the game's own platform and channel, shows the game's own
/// login, logout and quit screens, and hands what goes to the native SDK to PlatformSDK, whose answers come back
/// here and go out through the events below.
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

    // No third-party platform; the game's own channel is the purchase channel GameMain starts with.
    private const byte OwnPlatform = 0;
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
        return MyConfig.Info.DownloadHost;
    }

    public static string VNPaymentUrl()
    {
        return string.Empty;
    }

    public static void ShowDebug(string msg, string key, string value)
    {
        Debug.Log(msg + " " + key + " " + value);
    }

    #region Login
    public static void Login(string userName, string password)
    {
        PlatformSDK.Login(userName, password, LoginResult);
    }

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

    public static void GetVerCode(string phone)
    {
        PlatformSDK.GetVerCode(phone, SMSResult);
    }

    public static void SubmitVerCode(string phone, string code)
    {
        PlatformSDK.SubmitVerCode(phone, code, SMSResult);
    }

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
