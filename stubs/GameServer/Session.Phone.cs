// Stands in for the game's server (not part of this project, not rebuilt): a phone bound to an account with a
// verify code, unbound, and a password changed through the bound phone. The text message that carries a code to
// the phone comes from an outside SMS service: here the code is written to this console, which stands in for the
// phone, and a wrong code is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Game;
using MyNetwork;

namespace GameServer
{
    /// <summary>The values of UICache.BindingFlag (the client's src/Scripts/UICache/UICacheDefine.cs) that the answers carry.</summary>
    enum BindingFlag : byte
    {
        BindPass = 10, BindFail = 11, BindUnknownUser = 12, BindUsedTel = 13, BindBindingUser = 14,
        UnbindPass = 15, UnbindFail = 16, UnbindUnknownUser = 17, UnbindUnbinding = 18,
        ChangePSWVerifyFail = 20, ChangePSWPass = 21, ChangePSWUnbinding = 23,
    }

    /// <summary>The bound phones and the codes sent, kept while the server runs (under Store.Locker).</summary>
    static class Phones
    {
        public static readonly Dictionary<string, string> Bound = new Dictionary<string, string>();   // account -> phone
        // the last code sent and the codes left (DataConst.TelVerifyCodeCount at first), by who asked for them:
        // the account (binding, unbinding) or the phone (a password changed through it)
        public static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        public static readonly Dictionary<string, int> Left = new Dictionary<string, int>();

        public static bool IsBound(string account)
        {
            lock (Store.Locker)
            {
                return Bound.ContainsKey(account);
            }
        }

        /// <summary>Takes the code sent to that one when it is the one given (a code serves once).</summary>
        public static bool TakeCode(string key, string code)
        {
            string sent;
            if (!Codes.TryGetValue(key, out sent) || sent != code)
                return false;
            Codes.Remove(key);
            return true;
        }
    }

    partial class Session
    {
        /// <summary>
        /// SendCheckVerifyCodeCount: [Delphi account 20][Delphi phone TelLen], the account while binding, else the phone.
        /// Answer: 91 [byte codes left] (HandleVerifyCodeCountResult); when some are left, a new code goes out.
        /// </summary>
        [Request(MsgType.MSG_USER_CHECK_VERIFY_CODE_COUNT)]
        void HandleVerifyCodeCount(PacketBuffer msg)
        {
            string user = msg.GetDelphiString(4);
            string phone = msg.GetDelphiString(25);
            string key = user.Length > 0 ? user : phone;
            int left;
            string code = RandomNumberGenerator.GetInt32(1000, 10000).ToString();
            lock (Store.Locker)
            {
                if (!Phones.Left.TryGetValue(key, out left))
                    left = DataConst.TelVerifyCodeCount;
                if (left > 0)
                    Phones.Codes[key] = code;
            }
            Say("verify codes left for " + key + ": " + left);
            if (left > 0)
                Say((user.Length > 0 ? "SMS for account '" + user + "'" : "SMS to " + phone) + ": verify code " + code);
            PacketBuffer reply = Begin(MsgType.MSG_USER_CHECK_VERIFY_CODE_COUNT_RESULT);
            reply.AddByte((byte)left);
            Send(reply);
        }

        /// <summary>SendUpdateVerifyCodeCount (the game's SDK sent the code), as the count: one code less. Not answered.</summary>
        [Request(MsgType.MSG_UPDATE_CHECK_VERIFY_CODE_COUNT)]
        void HandleUpdateVerifyCodeCount(PacketBuffer msg)
        {
            string user = msg.GetDelphiString(4);
            string key = user.Length > 0 ? user : msg.GetDelphiString(25);
            int left;
            lock (Store.Locker)
            {
                if (!Phones.Left.TryGetValue(key, out left))
                    left = DataConst.TelVerifyCodeCount;
                Phones.Left[key] = left = Math.Max(0, left - 1);
            }
            Say("verify codes left for " + key + ": " + left + " (one sent)");
        }

        /// <summary>
        /// SendBindPhone: [Delphi account 20][Delphi phone TelLen][Delphi country TelCountryCodeLen][Delphi code
        /// TelVerifyCodeLen][byte platform]. Answer: 83 [byte BindingFlag] (HandleBindPhoneResult): 10 bound,
        /// 11 wrong code, 12 no such account, 13 the phone is another account's, 14 the account has a phone.
        /// </summary>
        [Request(MsgType.MSG_USER_BIND_TEL)]
        void HandleBindPhone(PacketBuffer msg)
        {
            string user = msg.GetDelphiString(4);
            string phone = msg.GetDelphiString(25);
            string code = msg.GetDelphiString(25 + DataConst.TelLen + 1 + DataConst.TelCountryCodeLen + 1);
            BindingFlag flag;
            lock (Store.Locker)
            {
                if (!Store.Accounts.ContainsKey(user))
                    flag = BindingFlag.BindUnknownUser;
                else if (Phones.Bound.ContainsKey(user))
                    flag = BindingFlag.BindBindingUser;
                else if (Phones.Bound.ContainsValue(phone))
                    flag = BindingFlag.BindUsedTel;
                else if (!Phones.TakeCode(user, code))
                    flag = BindingFlag.BindFail;
                else
                {
                    Phones.Bound[user] = phone;
                    flag = BindingFlag.BindPass;
                }
            }
            Say("bind phone " + phone + " to '" + user + "' with code " + code + ": " + flag);
            Send(MsgType.MSG_USER_BIND_TEL_RESULT, new byte[] { (byte)flag });
        }

        /// <summary>
        /// SendDeleteBindPhone, in SendBindPhone's layout. Answer: 89 [byte BindingFlag] (HandleDeleteBindPhoneResult):
        /// 15 unbound, 16 wrong code or another phone, 17 no such account, 18 the account has no phone.
        /// </summary>
        [Request(MsgType.MSG_USER_DELETE_BIND_TEL)]
        void HandleDeleteBindPhone(PacketBuffer msg)
        {
            string user = msg.GetDelphiString(4);
            string phone = msg.GetDelphiString(25);
            string code = msg.GetDelphiString(25 + DataConst.TelLen + 1 + DataConst.TelCountryCodeLen + 1);
            BindingFlag flag;
            lock (Store.Locker)
            {
                string bound;
                if (!Store.Accounts.ContainsKey(user))
                    flag = BindingFlag.UnbindUnknownUser;
                else if (!Phones.Bound.TryGetValue(user, out bound))
                    flag = BindingFlag.UnbindUnbinding;
                else if (bound != phone || !Phones.TakeCode(user, code))
                    flag = BindingFlag.UnbindFail;
                else
                {
                    Phones.Bound.Remove(user);
                    flag = BindingFlag.UnbindPass;
                }
            }
            Say("unbind phone " + phone + " from '" + user + "' with code " + code + ": " + flag);
            Send(MsgType.MSG_USER_DELETE_BIND_TEL_RESULT, new byte[] { (byte)flag });
        }

        /// <summary>
        /// SendBindPhoneChagePassword (DoMyEncrypt'd): [Delphi phone TelLen][Delphi country][Delphi code][MD5 new
        /// password 16][byte platform]. Answer: 87 [byte BindingFlag][Delphi phone TelLen][Delphi account 20]
        /// (HandleBindPhoneChangePasswordResult): 21 changed, 20 wrong code, 23 no account has the phone bound.
        /// </summary>
        [Request(MsgType.MSG_USER_BIND_TEL_CHANGE_PSW)]
        void HandleBindPhoneChangePassword(PacketBuffer msg)
        {
            msg.DoMyEncrypt(encryptKey);
            string phone = msg.GetDelphiString(4);
            int at = 4 + DataConst.TelLen + 1 + DataConst.TelCountryCodeLen + 1;
            string code = msg.GetDelphiString(at);
            byte[] password = msg.GetBytes(at + DataConst.TelVerifyCodeLen + 1, 16);
            BindingFlag flag;
            string user;
            lock (Store.Locker)
            {
                user = Phones.Bound.Where(pair => pair.Value == phone).Select(pair => pair.Key).FirstOrDefault() ?? string.Empty;
                if (user.Length == 0)
                    flag = BindingFlag.ChangePSWUnbinding;
                else if (!Phones.TakeCode(phone, code))
                    flag = BindingFlag.ChangePSWVerifyFail;
                else
                {
                    Store.Accounts[user].PasswordMD5 = password;
                    flag = BindingFlag.ChangePSWPass;
                }
            }
            Say("change password through phone " + phone + " (account '" + user + "') with code " + code + ": " + flag);
            PacketBuffer reply = Begin(MsgType.MSG_USER_BIND_TEL_CHANGE_PSW_RESULT);
            reply.AddByte((byte)flag);
            reply.AddDelphiString(phone, DataConst.TelLen);
            reply.AddDelphiString(user, 20);
            Send(reply);
        }
    }
}
