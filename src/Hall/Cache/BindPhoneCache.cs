/*
 * Keeps the client-side phone-binding state for the logged-in account, sends binding requests and
 * handles the server's replies. Public request methods store the phone, country code, verification
 * code and new password in locally encrypted form, then pass the plaintext values to
 * GameGloble.myNetwork. The HandleServer methods take the replies, update the shared static fields
 * and raise the matching static event. mIsDoingBind is set when the server reports an unbound
 * account, and it decides whether verify-code requests name the account by GUIID or by phone.
 * DoNotBind clears that flag and moves on to actor creation or the hall.
 */
namespace UICache
{
    using Game;
    using UnityEngine;

    public static class BindPhoneCache
    {
        /// <summary>
        /// Last binding state the server reported through HandleServerBindFlag; read through
        /// IsBind.
        /// </summary>
        private static bool mIsBind = false;
        /// <summary>
        /// True from the server's unbound report (unless IsNewUser) until DoNotBind. While it is
        /// true, verify-code requests send the GUIID instead of the phone, and GetVerifyCode does
        /// not open a connection.
        /// </summary>
        private static bool mIsDoingBind = false;
        private static byte mVerifyCodeCount = 3;
        /// <summary>
        /// These three are kept only in EncryptLocalString form and are decrypted each time they
        /// are used, for example by DoRequestVerifyCodeCount or DoRequestChangePassword.
        /// </summary>
        private static string mBindPhone = string.Empty;
        private static string mCountryCode = string.Empty;
        private static string mVerifyCode = string.Empty;
        /// <summary>
        /// Public, but holds the encrypted form; the NewPassword and BindUser properties return
        /// plaintext.
        /// </summary>
        public static string mNewPassword = string.Empty;
        public static string mBindUser = string.Empty;
        /// <summary>
        /// Set when GetVerifyCode found no connection and opened one instead of sending; cleared
        /// when the request is actually sent.
        /// </summary>
        private static bool mRequsetVerifyCodeCount = false;
        /// <summary>
        /// Same role for UseBindPhoneChangePassword: true only while the request waits on a newly
        /// started connection.
        /// </summary>
        private static bool mChangePassword = false;
        public static BindEventHandler OnBind = null;
        public static BindEventHandler OnDeleteBinding = null;
        public static BindEventHandler OnUseBindPhoneChangePassword = null;
        public static NormalEventHandler OnNeedBind = null;
        public static NormalEventHandler OnNoVerifyCodeCount = null;
        public static NormalEventHandler OnLeaveBind = null;
        /// <summary>
        /// When true, the next unbound report is skipped once and the flag is reset, so no bind
        /// prompt is raised for it.
        /// </summary>
        public static bool IsNewUser = false;

        public static void BindPhone(string phone, string countryCode, string verifyCode)
        {
            // Encrypted copies are kept so later calls can rebuild the request; the network call
            // gets the plaintext arguments plus the decrypted GUIID and the platform. No RemoteOk
            // check is made here, unlike in UseBindPhoneChangePassword.
            mBindPhone = GameGloble.crypt.EncryptLocalString(phone);
            mCountryCode = GameGloble.crypt.EncryptLocalString(countryCode);
            mVerifyCode = GameGloble.crypt.EncryptLocalString(verifyCode);
            GameGloble.myNetwork.SendBindPhone(phone, countryCode, verifyCode, GameGloble.crypt.DecryptLocalString(GUIGlobal.UILoginGlobal.GUIID), SDKManager.GetPlatform());
        }

        public static bool CanGetVerifyCode
        {
            get
            {
                // Returns true with no state consulted.
                return true;
            }
        }

        /// <summary>
        /// Same store-then-send pattern as BindPhone, but for unbinding; the reply arrives in
        /// HandleServerDeletePhone.
        /// </summary>
        public static void DeleteBindPhone(string phone, string countryCode, string verifyCode)
        {
            mBindPhone = GameGloble.crypt.EncryptLocalString(phone);
            mCountryCode = GameGloble.crypt.EncryptLocalString(countryCode);
            mVerifyCode = GameGloble.crypt.EncryptLocalString(verifyCode);
            GameGloble.myNetwork.SendDeleteBindPhone(phone, countryCode, verifyCode, GameGloble.crypt.DecryptLocalString(GUIGlobal.UILoginGlobal.GUIID), SDKManager.GetPlatform());
        }

        public static void DoNotBind()
        {
            // Cleared first so that later verify-code requests name the account by phone rather
            // than GUIID.
            mIsDoingBind = false;
            NotifyLeaveBind();
            // NeedCreatePlayer is checked first, so if both flags are true only the creation path
            // runs and HavePlayer stays set.
            if (LoginCache.NeedCreatePlayer)
            {
                GUIGlobal.UILoginGlobal.GUIOnRegistIDSucceedEnterNext();
                // In test mode an actor is created right away from the configured test actor.
                if ((GameGloble.capsTest != null) && GameGloble.capsTest.IsTest)
                {
                    GameGloble.myNetwork.SendCreateActor(GameGloble.capsTest.TestActor, 1);
                }
                LoginCache.NeedCreatePlayer = false;
            }
            else if (LoginCache.HavePlayer)
            {
                // With a local message loop the hall load is queued on it; otherwise the hall
                // panel loads at once. In both cases the state becomes GAME_HALL and HavePlayer is
                // cleared, so this path runs once.
                if (GameGloble.localMessageLoop != null)
                {
                    GameGloble.localMessageLoop.AddUISceneLoadInfo(UISceneLoadType.LoadHall);
                }
                else
                {
                    GameUI.UIService.LoadHallPanel();
                }
                GameGloble.gameState = GameState.GAME_HALL;
                LoginCache.HavePlayer = false;
            }
        }

        public static void DoRequestChangePassword()
        {
            // Replays the last change-password request from the stored values; the call
            // re-encrypts them and reconnects again if still offline.
            UseBindPhoneChangePassword(GameGloble.crypt.DecryptLocalString(mBindPhone), GameGloble.crypt.DecryptLocalString(mCountryCode), GameGloble.crypt.DecryptLocalString(mVerifyCode), GameGloble.crypt.DecryptLocalString(mNewPassword));
        }

        public static void DoRequestVerifyCodeCount()
        {
            // Resends the count check for the last stored phone.
            GetVerifyCode(GameGloble.crypt.DecryptLocalString(mBindPhone));
        }

        public static void GetVerifyCode(string phone)
        {
            mBindPhone = GameGloble.crypt.EncryptLocalString(phone);
            // There are three outcomes. If connected, it sends the count check, by GUIID while
            // binding or by phone with an empty GUIID. If offline and not binding, it marks the
            // request pending and connects. If offline while binding, it only stores the phone.
            if (GameGloble.myNetwork.RemoteOk)
            {
                mRequsetVerifyCodeCount = false;
                if (mIsDoingBind)
                {
                    GameGloble.myNetwork.SendCheckVerifyCodeCount(GameGloble.crypt.DecryptLocalString(GUIGlobal.UILoginGlobal.GUIID), string.Empty);
                }
                else
                {
                    GameGloble.myNetwork.SendCheckVerifyCodeCount(string.Empty, phone);
                }
            }
            else if (!mIsDoingBind)
            {
                mRequsetVerifyCodeCount = true;
                GameGloble.myNetwork.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
            }
        }

        public static void HandleServerBindFlag(bool binding)
        {
            // A true report only records the state; a false one either consumes IsNewUser or
            // starts the bind flow and raises OnNeedBind.
            mIsBind = binding;
            if (!mIsBind)
            {
                if (IsNewUser)
                {
                    IsNewUser = false;
                }
                else
                {
                    mIsDoingBind = true;
                    NotifyNeedBind();
                }
            }
        }

        public static void HandleServerBindPhone(byte flag)
        {
            // Only 10 through 14 are passed on as BindingFlag values; any other byte becomes
            // Unknown. Flag 10 also runs DoNotBind after the event. For example, 12 only notifies,
            // and 9 notifies Unknown.
            if ((flag >= 10) && (flag <= 14))
            {
                NotifyBind((BindingFlag) flag);
                if (flag == 10)
                {
                    DoNotBind();
                }
            }
            else
            {
                NotifyBind(BindingFlag.Unknown);
            }
        }

        public static void HandleServerChangePasswordUseBindPhone(byte flag, string phone, string user)
        {
            // Stores the phone and user, drops the connection before notifying, then maps 0x13
            // through 0x18 (19 to 24) to BindingFlag and anything else to Unknown.
            mBindPhone = GameGloble.crypt.EncryptLocalString(phone);
            mBindUser = GameGloble.crypt.EncryptLocalString(user);
            GameGloble.myNetwork.Disconnect(false);
            if ((flag >= 0x13) && (flag <= 0x18))
            {
                NotifyChangePassword((BindingFlag) flag);
            }
            else
            {
                NotifyChangePassword(BindingFlag.Unknown);
            }
        }

        public static void HandleServerDeletePhone(byte flag)
        {
            // 15 through 0x12 (15 to 18) pass through as BindingFlag values; any other byte
            // becomes Unknown.
            if ((flag >= 15) && (flag <= 0x12))
            {
                NotifyDeleteBinding((BindingFlag) flag);
            }
            else
            {
                NotifyDeleteBinding(BindingFlag.Unknown);
            }
        }

        public static void HandleServerVerifyCodeCount(byte count)
        {
            // Count is a byte, so only 0 raises OnNoVerifyCodeCount. A count of 3 instead asks the
            // SDK for a code for the stored phone, taken from the last GetVerifyCode or bind call.
            mVerifyCodeCount = count;
            if (mVerifyCodeCount <= 0)
            {
                NotifyNoVerifyCode();
            }
            else
            {
                SDKManager.GetVerCode(GameGloble.crypt.DecryptLocalString(mBindPhone));
            }
        }

        public static bool IsBind
        {
            get
            {
                return mIsBind;
            }
        }

        public static bool IsDoingBind
        {
            get
            {
                return mIsDoingBind;
            }
        }

        public static string BindingPhone
        {
            get
            {
                try
                {
                    // Any exception from decryption is swallowed and yields an empty string.
                    return GameGloble.crypt.DecryptLocalString(mBindPhone);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public static string NewPassword
        {
            get
            {
                return GameGloble.crypt.DecryptLocalString(mNewPassword);
            }
        }

        public static string BindUser
        {
            get
            {
                return GameGloble.crypt.DecryptLocalString(mBindUser);
            }
        }

        public static bool RequsetVerifyCodeCount
        {
            get
            {
                return mRequsetVerifyCodeCount;
            }
        }

        public static bool RequestChangePassword
        {
            get
            {
                return mChangePassword;
            }
        }

        private static void NotifyBind(BindingFlag flag)
        {
            // A handler that throws is removed by nulling the whole field, so every subscriber to
            // that event stops receiving it. Each Notify helper below follows this rule.
            if (OnBind != null)
            {
                try
                {
                    OnBind(flag);
                }
                catch
                {
                    OnBind = null;
                }
            }
        }

        private static void NotifyChangePassword(BindingFlag flag)
        {
            if (OnUseBindPhoneChangePassword != null)
            {
                try
                {
                    OnUseBindPhoneChangePassword(flag);
                }
                catch
                {
                    OnUseBindPhoneChangePassword = null;
                }
            }
        }

        private static void NotifyDeleteBinding(BindingFlag flag)
        {
            if (OnDeleteBinding != null)
            {
                try
                {
                    OnDeleteBinding(flag);
                }
                catch
                {
                    OnDeleteBinding = null;
                }
            }
        }

        private static void NotifyLeaveBind()
        {
            if (OnLeaveBind != null)
            {
                try
                {
                    OnLeaveBind();
                }
                catch
                {
                    OnLeaveBind = null;
                }
            }
        }

        private static void NotifyNeedBind()
        {
            if (OnNeedBind != null)
            {
                try
                {
                    OnNeedBind();
                }
                catch
                {
                    OnNeedBind = null;
                }
            }
        }

        private static void NotifyNoVerifyCode()
        {
            if (OnNoVerifyCodeCount != null)
            {
                try
                {
                    OnNoVerifyCodeCount();
                }
                catch
                {
                    OnNoVerifyCodeCount = null;
                }
            }
        }

        public static void UpdateVerifyCodeCount()
        {
            // Names the account by decrypted GUIID during a bind flow and otherwise by the stored
            // phone, like GetVerifyCode, but makes no connection check.
            if (mIsDoingBind)
            {
                GameGloble.myNetwork.SendUpdateVerifyCodeCount(GameGloble.crypt.DecryptLocalString(GUIGlobal.UILoginGlobal.GUIID), string.Empty);
            }
            else
            {
                GameGloble.myNetwork.SendUpdateVerifyCodeCount(string.Empty, GameGloble.crypt.DecryptLocalString(mBindPhone));
            }
        }

        public static void UseBindPhoneChangePassword(string phone, string countryCode, string verifyCode, string newPassword)
        {
            mBindPhone = GameGloble.crypt.EncryptLocalString(phone);
            mCountryCode = GameGloble.crypt.EncryptLocalString(countryCode);
            mVerifyCode = GameGloble.crypt.EncryptLocalString(verifyCode);
            mNewPassword = GameGloble.crypt.EncryptLocalString(newPassword);
            // When offline, mChangePassword marks the request pending and a connection to the
            // configured host is opened; the encrypted copies stored above let
            // DoRequestChangePassword resend it.
            if (GameGloble.myNetwork.RemoteOk)
            {
                mChangePassword = false;
                GameGloble.myNetwork.SendBindPhoneChagePassword(phone, countryCode, verifyCode, newPassword, SDKManager.GetPlatform());
            }
            else
            {
                mChangePassword = true;
                GameGloble.myNetwork.ConnectServer(MyConfig.Info.ServerHost, MyConfig.Info.ServerPort);
            }
        }

        /// <summary>
        /// Receives the server result mapped to BindingFlag, or Unknown when the byte is out of the
        /// accepted range.
        /// </summary>
        public delegate void BindEventHandler(BindingFlag flag);
    }
}
