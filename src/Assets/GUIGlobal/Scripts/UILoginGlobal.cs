/*
 * Static bridge between the login and account screens and the game logic. GUI methods either raise
 * an event for a subscriber or, on the login paths, first load packets and files. They then run a
 * shared setup of hero shop, summon skills, talents, achievements and news before handing off to
 * OnLogin, SDKManager.Login or OnGetPlayerName. Game-side methods push updates back through
 * myLogin and do nothing while it is null. Public static fields carry login, registration and
 * server state between screens.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeTo;
using GameCtrl;

namespace GUIGlobal
{
    public class UILoginGlobal:MonoBehaviour
    {
        /// <summary>
        /// Login screen controller. Every Game-side refresh method and both role creation steps are
        /// skipped while it is null.
        /// </summary>
        public static MyLogin myLogin = null;
        //GUI接口
        //登录/注册
        public static event OnNormalEvent LOGOPlayFinsh;//LOGO动画播放完成回调GUI
        public static event OnNormalEvent OnFastLogin;//快速登录
        public static event OnThreeStrEvent OnLogin;//登录
        public static event OnSixStrEvent OnRegisterID;//注册游戏帐号
        public static event OnLoginEvent OnForgetPWD;//忘记密码
        public static event OnNormalEvent OnBackLogin;//带其他角色登录
        public static event OnOneIntOneStringEvent OnGetPlayerName;//游戏名称
        public static event OnBoolEvent OnBindingID;//绑定账号
        public static event OnNormalEvent OnRandomName;//随机名称
        public static event OnBoolEvent OnCloseNet;//断开连接
        public static event OnCloseNetEx OnCloseNetEx;//断开连接
        public static event OnNormalEvent OnLoginSceneLoadFinish;//登录场景预加载完成
        public static event OnGetDecryptString OnGetDecryptStr;//登录前对公告rtf文件的判断
        public static event OnBoolEvent OnUseNetAddSpeed;//使用网络加速
        public static event OnNormalEvent OnGetLanguageList;//获取语系列表
        public static event OnNormalEvent OnGetUserProtocol;//获取用户协议
		public static event OnIntEvent OnChooseServer;//选择服务器
        public static event OnThreeStrEvent OnAmendPWD;//修改密码

        public static string GUIID = string.Empty;
        public static string GUIPWD = string.Empty;
        public static string GUIOldPWD = string.Empty;
        public static string GUINewPWD = string.Empty;
        public static string GUIChanKey = string.Empty;
        public static bool IsSelfLogin = false;

        public static string BindID;
        public static string BindPW;

        /// <summary>
        /// Defaults to true, so passwords are remembered unless a screen sets it to false.
        /// </summary>
        public static bool IsRememberPWD = true;
        public static string DefRoomName = "RoomName";
        public static bool CryptIsOk = false;
        public static bool RequestedLogin = false;


        public static bool RequestedRegist = false;
        public static bool RequestedChangePassword = false;
        public static int loginVersion = 0;//登录类型检测
        public static int CurrLoginVersion = 2;
        public static string RealName = string.Empty;
        public static string IDCardNum = string.Empty;
        public static string SystemFlag = string.Empty;

        public static bool NeedRegistID = false;
        public static bool IsFastReqist = false;

        public static bool IsRegistSucceed = true;
        public static bool IsBindingID = false;

        public static List<int> PlayersHead = new List<int>();

        public static string MyServerName = string.Empty;
        public static int MyServerID = 0;
        public static List<UIServer> GameServerList = new List<UIServer>();

        public static bool IsFaceBookLogin = false;

        public static List<LanguageType> LanguageList = new List<LanguageType>();

        public static GameBaseInfo GameBase = new GameBaseInfo();
        public static List<string> UserProtocol = new List<string>();

        /// <summary>
        /// Hold credentials and first-login choices between a call and its load callback, because
        /// the callback given to FileLoader.StartLoad takes no arguments.
        /// </summary>
        static string PriID;
        static string PriPWD;
        static int PriHeadID;
        static string PriPlayerName;
		
		/// <summary>
		/// Set when the role creation panel is shown and cleared by CreateRoleChangeID; it is the
		/// only gate that lets that method close the connection.
		/// </summary>
		public static bool IsCreatingRole = false;
        public static void IsLOGOAnimaFinsh()
        {
            if (LOGOPlayFinsh != null)
            {
                LOGOPlayFinsh();
            }
        }
        public static void GameUpdateServerList()
        {
            if (myLogin != null)
            {
                myLogin.UpdateServerList();
            }
        }

        /// <summary>
        /// Only raises OnChooseServer with the ID; nothing here updates MyServerID or MyServerName.
        /// </summary>
        public static void GUIOnClickChooseServer(int ServerID){
			if (OnChooseServer!=null) {
				OnChooseServer(ServerID);
			}
		}


        public static void GUIOnFastLogin()
        {
            if (OnFastLogin != null)
            {
                OnFastLogin();
            }
        }
        public static void LoginSceneLoadFinish()
        {
            if (OnLoginSceneLoadFinish != null)
            {
                OnLoginSceneLoadFinish();
            }
        }
        public static void GUIOnLogin(string ID, string Pwd)
        {
            GameMain.shared.LoadDesPacket();
		 	// Credentials are stored before StartLoad so that OnNormalLogin can read them when it
		 	// is called back; these steps must stay in this order.
		 	PriID = ID;
            PriPWD = Pwd;
            FileLoader.StartLoad(OnNormalLogin);			
        }
		static void OnNormalLogin(){
			
            // These are the same five setup calls as on the other login paths, so UI data is
            // prepared before OnLogin is raised.
            GameUI.UIService.UpdateHeroShop();
            GameUI.UIService.InitialRoomSummonSkills();
            GameUI.UIService.InitializeTalents();
            GameUI.UIService.InitiAchievement();
            GameUI.UIService.InitiNews();

            if (OnLogin != null)
            {
                // The third argument is always empty on this path.
                OnLogin(PriID, PriPWD, string.Empty);
            }			
		}

    /// <summary>
    /// Same flow as GUIOnLogin, but its callback hands the stored credentials to SDKManager.Login
    /// instead of raising OnLogin.
    /// </summary>
    public static void GUIJalnorexLogin(string ID, string Pwd)
    {
        GameMain.shared.LoadDesPacket();
        PriID = ID;
        PriPWD = Pwd;
        FileLoader.StartLoad(OnJalnorexLogin);
    }
    static void OnJalnorexLogin()
    {
        GameUI.UIService.UpdateHeroShop();
        GameUI.UIService.InitialRoomSummonSkills();
        GameUI.UIService.InitializeTalents();
        GameUI.UIService.InitiAchievement();
        GameUI.UIService.InitiNews();
 
        SDKManager.Login(PriID, PriPWD);
    }
    
        /// <summary>
        /// SDK login stores no credentials; its callback calls SDKManager.Login with two empty
        /// strings.
        /// </summary>
        public static void GUIOnSDKLogin()
        {
            GameMain.shared.LoadDesPacket();
            FileLoader.StartLoad(OnNSDKLogin);			
        }
        static void OnNSDKLogin(){
			
            GameUI.UIService.UpdateHeroShop();
            GameUI.UIService.InitialRoomSummonSkills();
            GameUI.UIService.InitializeTalents();
            GameUI.UIService.InitiAchievement();
            GameUI.UIService.InitiNews();

            SDKManager.Login(string.Empty,string.Empty);
		}
        public static void GUIOnClickRegisterIDButton(string ID, string PWD, string SuperPWD, string RealName, string IdentityNum)
        {
            if (OnRegisterID != null)
            {
                // The fourth argument, between the super password and the real name, is always an
                // empty string.
                OnRegisterID(ID, PWD, SuperPWD, string.Empty, RealName, IdentityNum);
            }
        }
        public static void GUIOnRegistIDSucceedEnterNext()
        {
            GameMain.shared.LoadDesPacket();
            // Opens the role creation panel only through the loader callback, following the same
            // pattern as the login paths.
            FileLoader.StartLoad(ShowCreateRolePanel);
        }
        public static void ShowCreateRolePanel()
        {
            if (myLogin != null)
            {
			    IsCreatingRole = true;
                myLogin.CreatePlayerRolePanel();
            }
        }
        public static void CreateRoleChangeID()
        {
            if (IsCreatingRole && myLogin != null)
            {
                // Uses the two-flag overload with Reconnect false and logout true, so only
                // OnCloseNetEx subscribers hear of it. It then asks the screen to switch accounts
                // and clears the flag, so a second call does nothing.
                CloseNet(false, true);
                myLogin.CreateRoleChangeID();
                IsCreatingRole = false;
            }
        }
        public static void OnClickForgetPWDButton(string ID, string PWD)
        {
            if (OnForgetPWD != null)
            {
                OnForgetPWD(ID, PWD);
            }
        }
        public static void GUIOnFirstLoginOkButton(int HeadID, string PlayerName)
        {
			PriHeadID = HeadID;
			PriPlayerName = PlayerName;
            // Unlike the login paths, no packet or file load happens here; setup and
            // OnGetPlayerName run immediately.
            FirstLoginOkButton();
        }
		static void FirstLoginOkButton()
		{
            GameUI.UIService.UpdateHeroShop();
            GameUI.UIService.InitialRoomSummonSkills();
            GameUI.UIService.InitializeTalents();
            GameUI.UIService.InitiAchievement();
            GameUI.UIService.InitiNews();
            if (OnGetPlayerName != null)
            {
                OnGetPlayerName(PriHeadID, PriPlayerName);
            }
		}
        public static void GameRefreshPlayersHead()
        {
            if (myLogin != null)
            {
                myLogin.UpdatePlayersHead();
            }
        }
        public static void GUIOnClickRandomNameButton()
        {
            if (OnRandomName != null)
            {
                OnRandomName();
            }
        }
        public static void GameRefreshRandomName(string randomName)
        {
            if (myLogin != null)
            {
                myLogin.GetRandomName(randomName);
            }
        }
        public static void GUIOnBindingOkButton(bool IsBinding)
        {
            if (OnBindingID != null)
            {
                OnBindingID(IsBinding);
            }
        }
		
        public static void GUIBackLoginRoom()
        {
            if (OnBackLogin != null)
            {
                OnBackLogin();
            }
        }
        /// <summary>
        /// UIEnable is set back to true before the event, so the UI is re-enabled by a disconnect
        /// even when no handler is attached.
        /// </summary>
        public static void CloseNet(bool Reconnect)
        {
            GUIGlobal.UIGlobal.UIEnable = true;
            if (OnCloseNet != null)
            {
                OnCloseNet(Reconnect);
            }
        }
        /// <summary>
        /// Raises OnCloseNetEx instead of OnCloseNet; callers choose which subscribers hear of the
        /// disconnect by the overload they call.
        /// </summary>
        public static void CloseNet(bool Reconnect,bool logout)
        {
            GUIGlobal.UIGlobal.UIEnable = true;
            if(OnCloseNetEx!=null)
            {
                OnCloseNetEx(Reconnect, logout);
            }
        }
        public static string GetDecryptTxt(string str)
        {
            // With no handler, the text is returned unchanged. With several handlers, the value
            // from the last one invoked is returned, as for any multicast delegate.
            if (OnGetDecryptStr == null) return str;
            return OnGetDecryptStr(str);
        }
        public static void GUIOnClickNetAddSpeed(bool IsUse)
        {
            if (OnUseNetAddSpeed != null)
            {
              OnUseNetAddSpeed(IsUse);
            }
        }
		
		// 获得语系列表
		public static void GetLanguageList()
		{
			if (OnGetLanguageList!=null) {
				OnGetLanguageList();
			}
		}
		
		// 获取用户使用协议
		public static void GUIOnGetUserProtocol()
		{
			if (OnGetUserProtocol!=null) {
				OnGetUserProtocol();
			}
		}
		
		public static void GameUpdateEdition()
		{
			if (myLogin!=null) {
				myLogin.UpdateGameEditionAndLog();
			}
		}
		
		
		//用户使用协议的刷新
		public static void UpdateUserProtocol()
		{
			if (myLogin!=null) {
				myLogin.UpdateUserProtocol();
			}
		}
        /// <summary>
        /// Only raises OnAmendPWD; GameClearAmendPWDInfo is the separate call that reaches
        /// myLogin.AmendPWDResult.
        /// </summary>
        public static void GUIOnSubmitAmendPWD(string ID, string OldPWD, string NewPWD)
        {
            if (OnAmendPWD != null)
            {
                OnAmendPWD(ID, OldPWD, NewPWD);
            }
        }
        public static void GameClearAmendPWDInfo()
        {
            if (myLogin != null)
            {
                myLogin.AmendPWDResult();
            }
        }
		
	}
}
