// Stands in for the phone platform's native SDK that SDKManager (src/Assets/Scripts/LogicControl/SDKManager.cs)
// hands its calls to on a phone: the channel's Java/Objective-C plug-in for account login, in-app billing,
// sharing and invites, SMS verification codes, the Yunva voice chat microphone, the user centre and the
// level-up report. This build has no platform behind it: nobody is logged in, no purchase is ever paid,
// nothing is shared; the SMS codes come from the game server stand-in, which also checks them. Each answer comes back through the
// callback SDKManager passes, as the plug-in's messages would come back to the game; a share or an invite goes on
// to Facebook (stubs/Facebook) through the game's own Facebook script, which gets the cancelled answer.

using System;
using System.Reflection;
using Facebook.Unity;

public static class PlatformSDK
{
    // Result codes of the plug-in's login and purchase answers (as SDKManager's listeners read them).
    private const int ResultCancelled = 1;
    private const int ResultFailed = 2;

    // Result codes of the SMS answers (MyLogin.GetVerCodeResult): the typed code verified (which sends the bind or the
    // new password on); the verification code was sent to the phone.
    private const int SMSVerified = 1;
    private const int SMSSent = 3;

    private const string BillingUnavailable = "In-app billing is not available on this device.";

    public static void Init()
    {
    }

    /// <summary>No platform account can sign in: the login dialog ends cancelled, with no token.</summary>
    public static void Login(string userName, string password, Action<int, string> onResult)
    {
        onResult(ResultCancelled, string.Empty);
    }

    /// <summary>Nobody is signed in, so the logout ends at once: the player is logged out.</summary>
    public static void Logout(Action<bool> onLogout)
    {
        onLogout(true);
    }

    /// <summary>There is no billing service: the setup of the product list fails.</summary>
    public static void InitPurchase(string[] productIds, string publicKey, string appId, string privateKey, Action<int, string> onResult)
    {
        onResult(ResultFailed, BillingUnavailable);
    }

    /// <summary>There is no billing service: the purchase fails, unpaid, with no receipt.</summary>
    public static void PurchaseProduct(string productId, int count, string randomKey, string publicKey, string notifyUrl, string userName, Action<int, string, string> onResult)
    {
        onResult(ResultFailed, string.Empty, BillingUnavailable);
    }

    /// <summary>The web payment page of the Vietnamese channel: there is none, nothing is paid.</summary>
    public static void VNPayment()
    {
    }

    /// <summary>
    /// The plug-in shares through Facebook by calling the game's Facebook script back by name (UnitySendMessage, as on
    /// iOS): FaceBookSDK.FacebookShareLinkIOS with the game's store page opens the share dialog through FB.ShareLink with
    /// the game's own result handler. Nobody is signed in to Facebook, so the dialog ends cancelled and that handler
    /// reports it; the done-callback (the award) is not called.
    /// </summary>
    public static void Share(int shareType, string playerName, string info, Action onShared)
    {
        typeof(FaceBookSDK).GetMethod("FacebookShareLinkIOS", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, new object[] { SDKManager.GetCIBStoreUrl() });
    }

    /// <summary>
    /// The plug-in invites through Facebook's app invite dialog (FB.Mobile.AppInvite) with the game's store page and the
    /// game's own invite result handler, FaceBookSDK.InviteHandleResult. Nobody is signed in to Facebook, so the dialog
    /// ends cancelled and that handler reports it; the done-callback (the invite mission) is not called.
    /// </summary>
    public static void AppInvite(Action onInvited)
    {
        FB.Mobile.AppInvite(new Uri(SDKManager.GetCIBStoreUrl()), null, (FacebookDelegate<IAppInviteResult>)Delegate.CreateDelegate(
            typeof(FacebookDelegate<IAppInviteResult>), typeof(FaceBookSDK).GetMethod("InviteHandleResult", BindingFlags.Static | BindingFlags.NonPublic)));
    }

    /// <summary>
    /// The SMS service that texts the code is stood in for by the game server stand-in: it wrote the code to its
    /// console (the phone) when it answered the count asked just before (BindPhoneCache.HandleServerVerifyCodeCount),
    /// so the code is sent.
    /// </summary>
    public static void GetVerCode(string phone, Action<int> onResult)
    {
        onResult(SMSSent);
    }

    /// <summary>
    /// The SMS service's check of the typed code: which code was sent only the server stand-in knows, so the code is
    /// verified here, and the server stand-in checks the code the game then sends with the bind or the new password.
    /// </summary>
    public static void SubmitVerCode(string phone, string code, Action<int> onResult)
    {
        onResult(SMSVerified);
    }

    public static void SetMicrophone(bool open)
    {
    }

    public static void EnterUserCenter()
    {
    }

    public static void BindAccount()
    {
    }

    public static void LevelUp(string userId, string nickName, int level, int serverId, string serverName, int gold, int type, string guildName)
    {
    }

    public static void Exit()
    {
    }

    public static void Release()
    {
    }
}
