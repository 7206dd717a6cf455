/*
 * Runs the login screen: Start looks up every panel, input and button by its scene name, then
 * fills in the saved account, sets up the layout for the area version and registers callbacks with
 * UICache.BindPhoneCache and SDKManager. Button handlers check the input locally and pass valid
 * values to UILoginGlobal, UICache or SDKManager. Results come back through the registered
 * callbacks or through public methods reached via UILoginGlobal.myLogin. The panels share state
 * through IsShowBinding, and the phone flows keep bindingType and the temp fields between
 * submitting a code and its SMS result. Start must run before any handler, because every UI field
 * is null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;

/// <summary>
/// Registers itself as UILoginGlobal.myLogin in Start and clears that in OnDestroy. Public methods
/// such as CreatePlayerRolePanel, UpdateUserProtocol and AmendPWDResult have no caller inside this
/// class.
/// </summary>
public class MyLogin : MonoBehaviour
{
    private GameObject LoginGamePanel;

    private GameObject RegistIDPanel;

    private GameObject FirstEnterGamePanel;

    private GameObject SetScene;

    private UIInput ID;

    private UIInput PWD;

    private UIToggle RememberPWD;

    private UIInput GameID;

    private UIInput GameFirstPWD;

    private UIInput GameSecondPWD;

    private GameObject ProtocolScene;

    private GameObject PutInButton;

    private UIInput GameIdentity;

    private UIInput RealName;

    private UIToggle IsAgreeProtocol;

    private GameObject RealNameScene;

    private GameObject RegistBackButton;

    private GameObject RegistPutInButton;

    private UISlider MusicSlider;
    private UISlider SoundEffectslider;
    private UISprite MusicSprite;
    private UISprite SoundSpriet;

    private UIInput PlayerNameInput;

    /// <summary>
    /// Twelve head slots found in Start as "Sprite _PlayerHead_0" to "_11". A slot's index matches
    /// HeadBox and UILoginGlobal.PlayersHead at the same index.
    /// </summary>
    private UISprite[] PlayersHeadArray = new UISprite[12];

    /// <summary>
    /// Head id sent by OnClickOkButton. It holds the value read from PlayersHead, not the slot
    /// index, and stays at 1 until a head is clicked.
    /// </summary>
    private int HeadNum = 1;

    private UISprite ChoseHeadSprite;

    /// <summary>
    /// Colliders whose object names start with a two-digit slot index, "00" to "11".
    /// OnClickChosePlayerHead parses that prefix back.
    /// </summary>
    private BoxCollider[] HeadBox = new BoxCollider[12];

    private UILabel CurEdition;

    /// <summary>
    /// Ensures UpdateGameEditionAndLog builds the log text only once; later calls return at once.
    /// </summary>
    private bool updateLog;

    private GameObject UpdateLogScene;

    private GameObject AmendPWDScene;

    private UILabel UpdateLogList;

    /// <summary>
    /// Ensures UpdateUserProtocol appends the protocol lines only once.
    /// </summary>
    private bool IsUpdateProtocol;

    private UILabel UserProtocolStr;

    private UIInput AmendID;

    private UIInput AmendOldPWD;

    private UIInput AmendNewPWD;

    private UIInput AmendSecondNewPWD;

    private UILabel UseSuperPWD;

    private GameObject Logo;

    private UIInput IDInput;

    /// <summary>
    /// Filled once in Start. GetComponentsInChildren skips objects that are inactive at that moment
    /// by default, and clones created later are not added, so UpdateLabelLanguage does not reach
    /// them.
    /// </summary>
    private UILabel[] AllLoginLabelList;

    private GameObject TwoLoginScene;

    private GameObject OneLoginScene;

    private GameObject ChooseServerScene;

    private UILabel MyServerName;

    private UILabel LastServerName;

    /// <summary>
    /// Index 0 is the ServerModel template itself, and clones are appended after it. Entry i shows
    /// GameServerList[i].
    /// </summary>
    private List<GameObject> AllServerList = new List<GameObject>();

    private GameObject ServerModel;

    private GameObject GameBase;

    private GameObject Button_ChangeID;

    private GameObject Button_AutoLogin;

    private GameObject Button_UpdateLog;

    private GameObject Button_Language;

    private GameObject Button_Serve;

    private GameObject Language;

    private GameObject LanguageModel;

    /// <summary>
    /// Set after the first UpdateLanguageList so that reopening the panel does not clone the items
    /// again.
    /// </summary>
    private bool LanguageListisCreate;

    /// <summary>
    /// True while the BindingPhone overlay is shown in either its binding or its forget-password
    /// form. The update-log, back and result handlers branch on it.
    /// </summary>
    private bool IsShowBinding;

    private GameObject BindingPhone;
    private GameObject Binding;
    private GameObject ForgetPassword;

    /// <summary>
    /// These three values and bindingType carry the user's input across SDKManager.SubmitVerCode
    /// until GetVerCodeResult receives result 1.
    /// </summary>
    private string tempPhoneNum = string.Empty;
    private string tempVerCode = string.Empty;
    private string tempNewPW = string.Empty;

    /// <summary>
    /// 1 after BindingAtOnce (bind a phone), 2 after ForgerPasswordSure (change the password). The
    /// default 0 makes result 1 do nothing.
    /// </summary>
    private int bindingType;

    /// <summary>
    /// Written by int.TryParse in OnClickChosePlayerHead and then used as a slot index.
    /// </summary>
    private int n;

    private Vector3 ChosePos;
    
    private static Dictionary<string, int> hc;

    // Use this for initialization
    void Start()
    {
        UIGlobal.changeScene.SetUIRootFit(false, false);
        SetLogoSceneActiveFalse();
        // Set this early so that UILoginGlobal can reach this instance before Start finishes.
        UILoginGlobal.myLogin = this;
        // Every Find/GetComponent chain in Start needs its object to exist. A missing name throws
        // NullReferenceException and the rest of Start does not run.
        AllLoginLabelList = GameObject.Find("UILoginScene").GetComponentsInChildren<UILabel>();
        LoginGamePanel = GameObject.Find("LoginPanel");
        RegistIDPanel = GameObject.Find("RegistIDPanel");
        FirstEnterGamePanel = GameObject.Find("CreateRolePanel");
        SetScene = GameObject.Find("SetScene");
        ID = GameObject.Find("IDInput").GetComponent<UIInput>();
        PWD = GameObject.Find("PWDInput").GetComponent<UIInput>();
        RememberPWD = GameObject.Find("RemPWDCheckBox").GetComponent<UIToggle>();
        GameBase = GameObject.Find("GameBase");
        Button_ChangeID = GameObject.Find("Button_ChangeID");
        Button_AutoLogin = GameObject.Find("Button_AutoLogin");
        Button_Language = GameObject.Find("Button_Language");
        TwoLoginScene = GameObject.Find("TwoLoginScene");
        OneLoginScene = GameObject.Find("OneLoginScene");
        ChooseServerScene = GameObject.Find("ChooseServerScene");
        MyServerName = GameObject.Find("Label_LastServer").GetComponent<UILabel>();
        LastServerName = GameObject.Find("Label_LastLogin").GetComponent<UILabel>();
        // Template server entry. Its three-digit prefix "000" is the form OnClickServer parses, so
        // clones need names with the same kind of index prefix.
        ServerModel = GameObject.Find("000Button_Server");
        Button_UpdateLog = GameObject.Find("Button_UpdateLog");
        Button_Serve = GameObject.Find("Button_Serve");

        MyServerName.text = UILoginGlobal.MyServerName;
        // The template becomes slot 0 of the server list, so it shows the first server rather than
        // staying hidden.
        AllServerList.Add(ServerModel);

        RememberPWD.value = UILoginGlobal.IsRememberPWD;

        Language = GameObject.Find("SelectLanguage");
        LanguageModel = GameObject.Find("LanguageModel");
        // Both the panel and the item template start hidden. The template stays inactive, and
        // UpdateLanguageList activates each clone.
        Language.SetActive(false);
        LanguageModel.SetActive(false);
        UILoginGlobal.GetLanguageList();

        // When the saved login version equals the current one, the stored ID is passed through
        // GetDecryptTxt. Otherwise it is used as stored.
        if (UILoginGlobal.GUIID != null)
        {
            if (UILoginGlobal.loginVersion == UILoginGlobal.CurrLoginVersion)
            {
                ID.value = UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIID);
            }
            else
            {
                ID.value = UILoginGlobal.GUIID;
            }
        }
        // The password is restored only when the remember toggle, just set from
        // UILoginGlobal.IsRememberPWD, is on. It follows the same version rule as the ID.
        if (RememberPWD.value)
        {
            if (UILoginGlobal.loginVersion == UILoginGlobal.CurrLoginVersion)
            {
                PWD.value = UILoginGlobal.GetDecryptTxt(UILoginGlobal.GUIPWD);
            }
            else
            {
                PWD.value = UILoginGlobal.GUIPWD;
            }
        }

        GameID = GameObject.Find("Input_GameID").GetComponent<UIInput>();
        GameFirstPWD = GameObject.Find("Input_GameFirstPWD").GetComponent<UIInput>();
        GameSecondPWD = GameObject.Find("Input_GameSecondPWD").GetComponent<UIInput>();
        Logo = GameObject.Find("XiYouLoginLogo").gameObject;
        IDInput = GameObject.Find("IDInput").GetComponent<UIInput>();

        RealNameScene = GameObject.Find("RealNameScene");
        RegistBackButton = GameObject.Find("Button_BackLogin");
        // RegistPutInButton and PutInButton are found by the same name, so InsAgreeprotocol moves
        // the same button that SetPutInColor recolors.
        RegistPutInButton = GameObject.Find("Button_PutInValue");
        PutInButton = GameObject.Find("Button_PutInValue");
        GameIdentity = GameObject.Find("Input_IdentityNum").GetComponent<UIInput>();
        RealName = GameObject.Find("Input_RealName").GetComponent<UIInput>();
        IsAgreeProtocol = GameObject.Find("Toggle_AgreeProtocol").GetComponent<UIToggle>();

        ProtocolScene = GameObject.Find("ProtocolScene");
        UserProtocolStr = GameObject.Find("ProtocolTextList").GetComponent<UILabel>();

        // Head collider names are padded to two digits: i = 3 looks up "03SlicedSprite_Headbar",
        // and i = 11 looks up "11SlicedSprite_Headbar".
        for (int i = 0; i < 12; i++)
        {
            PlayersHeadArray[i] = GameObject.Find("Sprite _PlayerHead_" + i).GetComponent<UISprite>();
            if (i < 10)
            {
                HeadBox[i] = GameObject.Find("0" + i + "SlicedSprite_Headbar").GetComponent<BoxCollider>();
            }
            else
            {
                HeadBox[i] = GameObject.Find(i + "SlicedSprite_Headbar").GetComponent<BoxCollider>();
            }
        }

        PlayerNameInput = GameObject.Find("Input_Name").GetComponent<UIInput>();
        ChoseHeadSprite = GameObject.Find("Sprite_ChoseHead").GetComponent<UISprite>();

        MusicSlider = GameObject.Find("Music").transform.FindChild("Slider").GetComponent<UISlider>();
        SoundEffectslider = GameObject.Find("SoundEffect").transform.FindChild("Slider").GetComponent<UISlider>();
        MusicSprite = GameObject.Find("Music").transform.FindChild("Icon").GetComponent<UISprite>();
        SoundSpriet = GameObject.Find("SoundEffect").transform.FindChild("Icon").GetComponent<UISprite>();



        // Start state: only the login panel is visible. Registration, role creation and settings
        // open from handlers.
        LoginGamePanel.SetActive(true);
        RegistIDPanel.SetActive(false);
        FirstEnterGamePanel.SetActive(false);
        SetScene.SetActive(false);

        UIGlobal.IsShowNetOption = PlayerConfig.UseNetAddSpeed;

        CurEdition = GameObject.Find("Label_CurEdition").GetComponent<UILabel>();
        // Shows UIGlobal.Version for now. UpdateGameEditionAndLog may replace it with
        // GameBase.GameCurEdition.
        CurEdition.text = UIGlobal.Version;
        UpdateLogScene = GameObject.Find("UpdateLogScene");
        AmendPWDScene = GameObject.Find("AmendPWDScene");
        UpdateLogList = GameObject.Find("LogTextList").GetComponent<UILabel>();

        AmendID = GameObject.Find("Input_AmendID").GetComponent<UIInput>();
        AmendOldPWD = GameObject.Find("Input_OldPWD").GetComponent<UIInput>();
        AmendNewPWD = GameObject.Find("Input_NewPWD").GetComponent<UIInput>();
        AmendSecondNewPWD = GameObject.Find("Input_SecondPWD").GetComponent<UIInput>();
        UseSuperPWD = GameObject.Find("Label_OldPWDTitle").GetComponent<UILabel>();

        // With update-log entries present, OnClickUpdateLogButton opens the log at start, hides
        // LoginGamePanel and plays its click sound. IsShowBinding is still false here, so the
        // binding overlay is not touched.
        if (UILoginGlobal.GameBase.UpdateLog.Count > 0)
        {
            OnClickUpdateLogButton();
        }
        else
        {
            UpdateLogScene.SetActive(false);
        }

        AmendPWDScene.SetActive(false);

        Button_AutoLogin.SetActive(false);

        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia)
        {
            PlayerNameInput.UsePunctuation = false;
        }
        else
        {
            PlayerNameInput.UsePunctuation = true;
        }

        if (UIGlobal.Version != UIGlobal.LastVersion)
        {
            UpdateGameEditionAndLog();
        }

        BindingPhone = GameObject.Find("BindingPhone");
        Binding = GameObject.Find("Binding");
        ForgetPassword = GameObject.Find("ForgetPassword");
        // Only the overlay root is hidden. ProceedBindingPhone and DoForgerPassword choose which
        // of Binding or ForgetPassword is active inside it.
        BindingPhone.SetActive(false);

        // Head ids 1 to 12 are appended, not assigned. UpdatePlayersHead reads only indices 0 to
        // 11, so entries already in the list come first.
        for (int i = 0; i < 12; i++)
        {
            UILoginGlobal.PlayersHead.Add(i + 1);
        }

        // Word filtering is turned off on every account and password input. The player-name input
        // keeps its own setting.
        ID.isFliterWords = false;
        PWD.isFliterWords = false;

        GameID.isFliterWords = false;
        GameFirstPWD.isFliterWords = false;
        GameSecondPWD.isFliterWords = false;

        AmendID.isFliterWords = false;
        AmendOldPWD.isFliterWords = false;
        AmendNewPWD.isFliterWords = false;
        AmendSecondNewPWD.isFliterWords = false;

        UpdatePlayersHead();

        UIGlobal.PlayBGM(1);

        UILoginGlobal.LoginSceneLoadFinish();

        TwoLoginScene.SetActive(false);
        ChooseServerScene.SetActive(false);

        // Callbacks are registered only after every field they touch has been found above.
        Initdelegate();

        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia)
        {
            PlayerNameInput.UsePunctuation = false;
        }
        else
        {
            PlayerNameInput.UsePunctuation = true;
        }

        // In the Malaysia build the serve button takes the hidden update-log button's position.
        // Elsewhere the update-log button shows and the serve button sits at (0, -100, 0).
        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia)
        {
            Button_Serve.transform.localPosition = Button_UpdateLog.transform.localPosition;
            Button_UpdateLog.SetActive(false);
        }
        else
        {
            Button_UpdateLog.SetActive(true);
            Button_Serve.transform.localPosition = new Vector3(0, -100, 0);
        }
        // One child of TwoLoginScene is always hidden, whatever the area version.
        TwoLoginScene.transform.FindChild("Playpark").gameObject.SetActive(false);

        // Runs last so that its changes win over the button states set earlier in Start.
        ChangLayout();
    }

    /// <summary>
    /// Applies the area-specific layout. HKMacao and China hide the language button, and on a
    /// third-party platform (NotThirdPlatform false) they also hide the change-ID and serve
    /// buttons. Malaysia swaps the logo sprite and retargets the one-login button's UIButtonMessage
    /// to OnClickPlaypark. Each branch calls Reposition on GameBase's UIGrid so the remaining
    /// buttons close the gaps. Any other area version changes nothing.
    /// </summary>
    private void ChangLayout()
    {
        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_HKMacao)
        {
            OneLoginScene.transform.FindChild("CurrentSever").gameObject.SetActive(false);
            Button_Language.SetActive(false);

            if (!SDKManager.NotThirdPlatform())
            {
                Button_ChangeID.SetActive(false);
                ((GameBase.transform.FindChild("Button_Serve"))).gameObject.SetActive(false);                
            }

            GameBase.GetComponent<UIGrid>().Reposition();
        }
        else if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia)
        {
            Logo.transform.GetComponent<UISprite>().spriteName = "DOTlogo";
            OneLoginScene.transform.FindChild("CurrentSever").gameObject.SetActive(false);
            OneLoginScene.transform.FindChild("Button_OneLogin").GetComponent<UIButtonMessage>().functionName = "OnClickPlaypark";
            Button_ChangeID.SetActive(false);
            GameBase.GetComponent<UIGrid>().Reposition();
            LoginGamePanel.transform.FindChild("HealthyPrompt").gameObject.SetActive(false);
        }
        else if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_China)
        {
            Button_Language.SetActive(false);

            if (!SDKManager.NotThirdPlatform())
            {
                Button_ChangeID.SetActive(false);
                ((GameBase.transform.FindChild("Button_Serve"))).gameObject.SetActive(false);
            }

            GameBase.GetComponent<UIGrid>().Reposition();

        }
    }

    private void SetLogoSceneActiveFalse()
    {
        if (UIGlobal.logoControl != null)
        {
            UIGlobal.logoControl.SetLogoSceneActive(false);
        }
    }
    
    /// <summary>
    /// Each line assigns with "=" rather than "+=", so any handler registered earlier on these
    /// members is replaced by this instance's method.
    /// </summary>
    private void Initdelegate()
    {
        UICache.BindPhoneCache.OnNeedBind = ProceedBindingPhone;
        UICache.BindPhoneCache.OnBind = BindingResult;
        SDKManager.OnSMSSDKResult = GetVerCodeResult;
        UICache.BindPhoneCache.OnUseBindPhoneChangePassword = AlterPasswordResult;
        UICache.BindPhoneCache.OnNoVerifyCodeCount = NoVerifyCodeCount;
        UICache.BindPhoneCache.OnLeaveBind = LeaveBind;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Checks the ID first and then the password. The first empty one shows its notice and stops.
    /// OnClickOneLogin also calls this with the fields Start prefilled.
    /// </summary>
    private void OnClickLogin()
    {
        UIGlobal.PlaySE(300033);
        if (string.IsNullOrEmpty(ID.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1), null);
            return;
        }

        if (string.IsNullOrEmpty(PWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }

        UILoginGlobal.GUIOnLogin(ID.value, PWD.value);

        // Stored only after a login request is sent. A failed empty check leaves
        // UILoginGlobal.IsRememberPWD unchanged.
        UILoginGlobal.IsRememberPWD = RememberPWD.value;
    }

    private void OnClickRegistIDButton()
    {
        UIGlobal.PlaySE(300001);

        LoginGamePanel.SetActive(false);
        RegistIDPanel.SetActive(true);
        ProtocolScene.SetActive(false);
        InsAgreeprotocol();
    }

    private void OnClickRememberPWD()
    {
        UILoginGlobal.IsRememberPWD = RememberPWD.value;
    }

    /// <summary>
    /// Public so that the Malaysia layout's retargeted button can reach it by name. It removes the
    /// logo scene, raises the login flag, shows the loading indicator and starts the login with two
    /// empty strings.
    /// </summary>
    public void OnClickPlaypark()
    {
        UIGlobal.PlaySE(300001);
        if (UIGlobal.logoControl != null)
        {
            UIGlobal.logoControl.DestroyLogoScene();
        }
        UILoginGlobal.IsFaceBookLogin = true;
        UIGlobal.GameShowRoundLoad();
        UILoginGlobal.GUIJalnorexLogin(string.Empty, string.Empty);
    }

    /// <summary>
    /// The China build shows the real-name fields, resets the agreement toggle and disables submit
    /// until OnClickAgreeProtocol re-enables it. Its buttons sit lower, at y = -220. Other builds
    /// hide those fields, put the buttons at y = -60 and leave submit's state alone.
    /// </summary>
    private void InsAgreeprotocol()
    {
        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_China)
        {
            RealNameScene.SetActive(true);
            IsAgreeProtocol.value = false;
            SetPutInColor(false);
            RegistBackButton.transform.localPosition = new Vector3(-75, -220, 0);
            RegistPutInButton.transform.localPosition = new Vector3(75, -220, 0);
        }
        else
        {
            RealNameScene.SetActive(false);
            RegistBackButton.transform.localPosition = new Vector3(-75, -60, 0);
            RegistPutInButton.transform.localPosition = new Vector3(75, -60, 0);
        }
    }

    /// <summary>
    /// Disabled means grey (113,113,113) text and background and the BoxCollider off, so clicks do
    /// not reach the button. Enabled restores white and the collider. The null guard covers missing
    /// components on children that exist.
    /// </summary>
    private void SetPutInColor(bool isEnable)
    {
        UISprite Temsprite = PutInButton.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel TemLabel = PutInButton.transform.FindChild("Label").GetComponent<UILabel>();
        BoxCollider TemCollider = PutInButton.GetComponent<BoxCollider>();

        if (Temsprite == null || TemLabel == null || TemCollider == null)
        {
            return;
        }

        if (!isEnable)
        {
            Temsprite.color = new Color32(113, 113, 113, 255);
            TemLabel.color = new Color32(113, 113, 113, 255);
            TemCollider.enabled = false;
        }
        else
        {
            Temsprite.color = new Color32(255, 255, 255, 255);
            TemLabel.color = new Color32(255, 255, 255, 255);
            TemCollider.enabled = true;
        }
    }

    /// <summary>
    /// Whatever its first branch does, the toggle value is unchanged, so the effect is to mirror
    /// the toggle onto the submit button's state.
    /// </summary>
    public void OnClickAgreeProtocol()
    {
        if (IsAgreeProtocol.value)
        {
            IsAgreeProtocol.value = true;
        }
        else
        {
            IsAgreeProtocol.value = false;
        }
        SetPutInColor(IsAgreeProtocol.value);
    }

    /// <summary>
    /// Checks run in a fixed order, and the first failure shows its notice and returns. The order
    /// is: the three fields are non-empty, then the China-only real name, identity number and
    /// IDCardNumberVerifier checks, then the ID is 6–20 characters, then the password is 6–16
    /// characters, then both pass CheckInputStringType, then the password differs from the ID, then
    /// both password entries match. A 5-character ID such as "abc12" stops at message 6.
    /// </summary>
    private void OnClickPutInButton()
    {
        UIGlobal.PlaySE(300001);
        if (string.IsNullOrEmpty(GameID.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1), null);
            return;
        }
        if (string.IsNullOrEmpty(GameFirstPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }
        if (string.IsNullOrEmpty(GameSecondPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }

        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_China)
        {
            if (string.IsNullOrEmpty(RealName.value))
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(49), null);
                return;
            }

            if (string.IsNullOrEmpty(GameIdentity.value))
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(48), null);
                return;
            }

            if (!IDCardNumberVerifier.isIDCardNumValid(GameIdentity.value))
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(50), null);
                return;
            }
        }

        if (GameID.value.Length < 6 || GameID.value.Length > 20)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(6), null);
            return;
        }
        if (!CheckString.CheckInputStringType(GameID.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(7), null);
            return;
        }
        if (GameFirstPWD.value.Length < 6 || GameFirstPWD.value.Length > 16)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(8), null);
            return;
        }
        if (!CheckString.CheckInputStringType(GameFirstPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(9), null);
            return;
        }
        if (GameFirstPWD.value == GameID.value)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(10), null);
            return;
        }
        if (GameFirstPWD.value != GameSecondPWD.value)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(11), null);
            return;
        }

        // Both branches pass the same literal third argument. Only the China build sends the real
        // name and identity number; other builds send "0" twice.
        if (GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_China)
        {
            UILoginGlobal.GUIOnClickRegisterIDButton(GameID.value, GameFirstPWD.value, "123456", RealName.value, GameIdentity.value);
        }
        else
        {
            UILoginGlobal.GUIOnClickRegisterIDButton(GameID.value, GameFirstPWD.value, "123456", "0", "0");
        }
        // The logo scene is hidden as soon as the request is sent, before any reply.
        if (UIGlobal.logoControl != null)
        {
            UIGlobal.logoControl.SetLogoSceneActive(false);
        }
    }

    public void CreatePlayerRolePanel()
    {
        FirstEnterGamePanel.SetActive(true);
        RegistIDPanel.SetActive(false);
        LoginGamePanel.SetActive(false);
    }

    /// <summary>
    /// Returns to the login panel and moves the highlight back to slot 0. HeadNum keeps whatever
    /// head was last chosen.
    /// </summary>
    public void CreateRoleChangeID()
    {
        FirstEnterGamePanel.SetActive(false);
        RegistIDPanel.SetActive(false);
        LoginGamePanel.SetActive(true);
        PlayerNameInput.value = string.Empty;
        ChoseHeadSprite.transform.localPosition = PlayersHeadArray[0].transform.localPosition;
    }

    /// <summary>
    /// Clears the account inputs but not the real-name or identity inputs.
    /// </summary>
    private void OnClickRegistBackButtton()
    {
        UIGlobal.PlaySE(300001);
        GameID.value = string.Empty;
        GameFirstPWD.value = string.Empty;
        GameSecondPWD.value = string.Empty;
        RegistIDPanel.SetActive(false);
        LoginGamePanel.SetActive(true);
    }

    /// <summary>
    /// Slot i is shown and clickable only while PlayersHead has an entry at i, and its sprite is
    /// "PlayerHead_" plus that id. For example, with 5 entries, slots 0–4 show and slots 5–11 are
    /// hidden with their colliders off.
    /// </summary>
    public void UpdatePlayersHead()
    {
        for (int i = 0; i < 12; i++)
        {
            if (i < UILoginGlobal.PlayersHead.Count)
            {
                PlayersHeadArray[i].enabled = true;
                PlayersHeadArray[i].spriteName = "PlayerHead_" + UILoginGlobal.PlayersHead[i];
                HeadBox[i].enabled = true;
            }
            else
            {
                PlayersHeadArray[i].enabled = false;
                HeadBox[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// The clicked object's first two name characters give the slot: "07SlicedSprite_Headbar" gives
    /// n = 7, so HeadNum becomes PlayersHead[7] and the highlight moves to that object. A
    /// non-numeric prefix or a hidden slot leaves the choice as it was.
    /// </summary>
    private void OnClickChosePlayerHead(GameObject self)
    {
        if (int.TryParse(self.name.Substring(0, 2), out n)
          && PlayersHeadArray[n].enabled)
        {
            HeadNum = UILoginGlobal.PlayersHead[n];
            ChoseHeadSprite.transform.localPosition = self.transform.localPosition;
        }
    }

    private void OnClickChangeLanguage()
    {
        UIGlobal.PlaySE(300001);
        Language.SetActive(true);

        if (!LanguageListisCreate)
        {
            UpdateLanguageList();
        }
    }

    /// <summary>
    /// Opens MyConfig.Info.SupportURL with Application.OpenURL.
    /// </summary>
    private void OnClickContactServer()
    {
        UIGlobal.PlaySE(300001);
        Application.OpenURL(MyConfig.Info.SupportURL);
    }

    /// <summary>
    /// Clones the template once per LanguageList entry under the same parent and names each clone
    /// by its zero-padded index plus "Language": entry 4 becomes "004Language". The clone whose
    /// L_ID equals the saved language starts checked. Later changes to LanguageList are not shown,
    /// because the flag stops any rebuild.
    /// </summary>
    private void UpdateLanguageList()
    {
        for (int i = 0; i < UILoginGlobal.LanguageList.Count; i++)
        {
            GameObject TemLanguage = Instantiate(LanguageModel) as GameObject;
            Transform TemTran = TemLanguage.transform;
            TemTran.parent = LanguageModel.transform.parent;
            TemTran.localScale = Vector3.one;
            TemTran.name = i.ToString().PadLeft(3, '0') + "Language";
            TemTran.FindChild("Text").GetComponent<UILabel>().text = UILoginGlobal.LanguageList[i].LanguageName;
            if (UILoginGlobal.LanguageList[i].L_ID == (int)PlayerConfig.NowLanguage)
            {
                TemLanguage.GetComponent<UIToggle>().startsActive = true;
            }
            TemLanguage.SetActive(true);
        }
        LanguageModel.transform.parent.GetComponent<UIGrid>().Reposition();
        LanguageListisCreate = true;
    }

    /// <summary>
    /// Needs the three-digit prefix given by UpdateLanguageList: "004Language" selects
    /// LanguageList[4]. int.Parse throws if the first three characters are not digits.
    /// </summary>
    public void OnClickLanguageToggle(string LanguageStr)
    {
        int Tem = int.Parse(LanguageStr.Substring(0, 3));
        OnClickLanguageItem(UILoginGlobal.LanguageList[Tem].L_ID);
    }

    public void OnClickLanguageBack()
    {
        Language.SetActive(false);
    }

    /// <summary>
    /// The list's L_ID is cast straight to PlayerConfig.LanguageType, so the ids must match that
    /// enum's values. The choice is saved before the labels are redrawn.
    /// </summary>
    private void OnClickLanguageItem(int Languageindex)
    {
        PlayerConfig.NowLanguage = (PlayerConfig.LanguageType)Languageindex;
        PlayerConfig.SaveConfig();
        UpdateLabelLanguage();
        if (UIGlobal.theMessageBarControl != null)
        {
            UIGlobal.theMessageBarControl.UpdateLabelLanguage();
        }
    }

    /// <summary>
    /// Only labels with a positive TextID are re-fetched, and the rest keep their current text. The
    /// id is cast to ushort, so it must fit in 0–65535.
    /// </summary>
    private void UpdateLabelLanguage()
    {
        for (int i = 0; i < AllLoginLabelList.Length; i++)
        {
            if (AllLoginLabelList[i].TextID > 0)
            {
                AllLoginLabelList[i].text = UIGlobal.GetUIText((ushort)AllLoginLabelList[i].TextID);
            }
        }
        IDInput.UpdateLabel();
    }

    /// <summary>
    /// Asks UILoginGlobal for a name. GetRandomName below takes a name string and puts it into the
    /// input.
    /// </summary>
    private void OnClickRandomPlayerName()
    {
        UIGlobal.PlaySE(300001);
        UILoginGlobal.GUIOnClickRandomNameButton();
    }

    public void GetRandomName(string randomname)
    {
        PlayerNameInput.value = string.Empty;
        PlayerNameInput.value = randomname;
    }

    /// <summary>
    /// Fills the name from UICache.RandomNameCache locally, with no UILoginGlobal call.
    /// </summary>
    public void OnClickRandomNameButton()
    {
        PlayerNameInput.value = string.Empty;
        string Random = UICache.RandomNameCache.GetRandomName();
        PlayerNameInput.value = Random;
    }

    /// <summary>
    /// Rejects a name that is empty (message 12), that contains both '[' and ']' (14), that
    /// contains a space (14), or that fails CheckStringLength(3, 18, ...) (13). "Ann[x]" is
    /// refused, but "Ann[x" passes the bracket check because only one bracket appears. A valid name
    /// is sent with HeadNum.
    /// </summary>
    private void OnClickOkButton()
    {
        UIGlobal.PlaySE(300001);
        if (string.IsNullOrEmpty(PlayerNameInput.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(12), null);
            return;
        }
        if (PlayerNameInput.value.Contains("[")
            && PlayerNameInput.value.Contains("]"))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(14), null);
            return;
        }

        if (PlayerNameInput.value.Contains(" "))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(14), null);
            return;
        }

        if (!CheckString.CheckStringLength(3, 18, PlayerNameInput.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(13), null);
            return;
        }

        UILoginGlobal.GUIOnFirstLoginOkButton(HeadNum, PlayerNameInput.value);
    }

    /// <summary>
    /// Resets the name and highlight, returns to login and calls UILoginGlobal.CloseNet(false).
    /// </summary>
    private void OnClickFirstLoginBackButton()
    {
        UIGlobal.PlaySE(300001);
        PlayerNameInput.value = string.Empty;
        ChoseHeadSprite.transform.localPosition = PlayersHeadArray[0].transform.localPosition;
        FirstEnterGamePanel.SetActive(false);
        LoginGamePanel.SetActive(true);
        UILoginGlobal.CloseNet(false);
    }

    private void OnClickUseNetAddSpeed()
    {
    }

    /// <summary>
    /// Runs once. The version label takes GameBase.GameCurEdition, and each log line is followed by
    /// '\n': ["a","b"] becomes "a\nb\n". Later changes to UpdateLog are not shown.
    /// </summary>
    public void UpdateGameEditionAndLog()
    {
        if (!updateLog)
        {
            CurEdition.text = UILoginGlobal.GameBase.GameCurEdition;
            UpdateLogList.text = string.Empty;
            foreach (string Tem in UILoginGlobal.GameBase.UpdateLog)
            {
                UpdateLogList.text += (Tem + '\n');
            }

            updateLog = true;
        }
    }

    /// <summary>
    /// Hides the binding overlay if it is up. IsShowBinding stays true, so
    /// OnClickCloseUpdateLogScene brings the overlay back.
    /// </summary>
    private void OnClickUpdateLogButton()
    {
        UIGlobal.PlaySE(300001);
        if (IsShowBinding)
        {
            BindingPhone.SetActive(false);
        }
        LoginGamePanel.SetActive(false);
        UpdateLogScene.SetActive(true);
        UpdateGameEditionAndLog();
    }

    private void OnClickCloseUpdateLogScene()
    {
        UIGlobal.PlaySE(300034);
        if (IsShowBinding)
        {
            BindingPhone.SetActive(true);
        }
        UpdateLogScene.SetActive(false);
        LoginGamePanel.SetActive(true);
    }

    /// <summary>
    /// The protocol text is not filled here. It shows once UpdateUserProtocol runs; until then the
    /// scene shows the label's current text.
    /// </summary>
    public void OnClickUserprotocol()
    {
        UIGlobal.PlaySE(300001);
        UILoginGlobal.GUIOnGetUserProtocol();
        ProtocolScene.SetActive(true);
    }

    /// <summary>
    /// Appends with += to whatever the label already holds instead of replacing it, and only on the
    /// first call.
    /// </summary>
    public void UpdateUserProtocol()
    {
        if (!IsUpdateProtocol)
        {
            foreach (string Tem in UILoginGlobal.UserProtocol)
            {
                UserProtocolStr.text += (Tem + '\n');
            }

            IsUpdateProtocol = true;
        }
    }

    public void OnClickCloseProtocol()
    {
        UIGlobal.PlaySE(300034);
        ProtocolScene.SetActive(false);
    }

    private void OnClickAmendPWDButton()
    {
        UIGlobal.PlaySE(300001);
        LoginGamePanel.SetActive(false);
        AmendPWDScene.SetActive(true);
    }

    /// <summary>
    /// Uses the registration limits for the ID (6–20, CheckInputStringType) and the new password
    /// (6–16, CheckInputStringType), plus a match with the repeat entry. The old password is only
    /// checked for being non-empty. There is no password-versus-ID check. A new "abc123" with a
    /// repeat of "abc124" stops at message 11.
    /// </summary>
    private void OnClickAmendSubmitButton()
    {
        UIGlobal.PlaySE(300001);
        if (string.IsNullOrEmpty(AmendID.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1), null);
            return;
        }

        if (string.IsNullOrEmpty(AmendOldPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }

        if (string.IsNullOrEmpty(AmendNewPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }

        if (AmendID.value.Length < 6 || AmendID.value.Length > 20)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(6), null);
            return;
        }

        if (!CheckString.CheckInputStringType(AmendID.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(7), null);
            return;
        }

        if (AmendNewPWD.value.Length < 6 || AmendNewPWD.value.Length > 16)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(8), null);
            return;
        }

        if (!CheckString.CheckInputStringType(AmendNewPWD.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(9), null);
            return;
        }

        if (AmendNewPWD.value != AmendSecondNewPWD.value)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(11), null);
            return;
        }

        UILoginGlobal.GUIOnSubmitAmendPWD(AmendID.value, AmendOldPWD.value, AmendNewPWD.value);
    }

    /// <summary>
    /// Swaps only the old-password title text by the toggle state. What OnClickAmendSubmitButton
    /// sends does not change.
    /// </summary>
    private void OnClickUseSuperPWD(GameObject sender)
    {
        if (sender.GetComponent<UIToggle>().value == true)
        {
            UseSuperPWD.text = UIGlobal.GetMessageStr(27);
        }
        else
        {
            UseSuperPWD.text = UIGlobal.GetMessageStr(26);
        }
    }

    public void OnClickAmendBackButton()
    {
        UIGlobal.PlaySE(300001);
        LoginGamePanel.SetActive(true);
        AmendPWDScene.SetActive(false);
        ClearAmendInfo();
    }

    /// <summary>
    /// The amended ID and new password are copied into the login fields before ClearAmendInfo
    /// empties them. Reversing the two steps would copy empty strings.
    /// </summary>
    public void AmendPWDResult()
    {
        ID.value = AmendID.value;
        PWD.value = AmendNewPWD.value;
        LoginGamePanel.SetActive(true);
        AmendPWDScene.SetActive(false);
        ClearAmendInfo();
    }

    public void ClearAmendInfo()
    {
        AmendID.value = string.Empty;
        AmendOldPWD.value = string.Empty;
        AmendNewPWD.value = string.Empty;
        AmendSecondNewPWD.value = string.Empty;
    }

    public void UpdateOneLoginScene()
    {

    }

    /// <summary>
    /// Switches from one-button login to the two-field form and shows the auto-login button as the
    /// way back.
    /// </summary>
    private void OnClickChangeID()
    {
        UIGlobal.PlaySE(300001);       
        Button_ChangeID.SetActive(false);
        Button_AutoLogin.SetActive(true);
        TwoLoginScene.SetActive(true);
        OneLoginScene.SetActive(false);
        GameBase.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Serves two purposes. While the binding overlay is up it acts as a back button: it restores
    /// the logo, returns to one-login if the Binding panel was showing or to two-login otherwise
    /// (the forget-password flow starts from there), hides the overlay and calls CloseNet(false).
    /// Otherwise it returns from two-field login to one-login.
    /// </summary>
    private void OnClickAutogin()
    {
        UIGlobal.PlaySE(300001);
        if (IsShowBinding)
        {
            Logo.SetActive(true);
            if (Binding.activeSelf)
            {
                OneLoginScene.SetActive(true);
            }
            else
            {
                TwoLoginScene.SetActive(true);
            }
            BindingPhone.SetActive(false);
            IsShowBinding = false;
            UILoginGlobal.CloseNet(false);
        }
        else
        {
            Button_ChangeID.SetActive(true);
            Button_AutoLogin.SetActive(false);
            TwoLoginScene.SetActive(false);
            OneLoginScene.SetActive(true);
        }
    }

    /// <summary>
    /// Without a third-party SDK, a remembered password logs in at once with the prefilled fields,
    /// which still pass the emptiness checks. Otherwise the two-field form opens. With an SDK,
    /// UILoginGlobal.GUIOnSDKLogin handles login.
    /// </summary>
    private void OnClickOneLogin()
    {
        UIGlobal.PlaySE(300033);
        if (SDKManager.NotThirdPlatform())
        {
            if (UILoginGlobal.IsRememberPWD)
            {
                OnClickLogin();
            }
            else
            {
                Button_ChangeID.SetActive(false);
                Button_AutoLogin.SetActive(true);
                OneLoginScene.SetActive(false);
                TwoLoginScene.SetActive(true);
            }
        }
        else
        {
            UILoginGlobal.GUIOnSDKLogin();
        }
    }

    /// <summary>
    /// With an empty server list nothing happens, not even the click sound.
    /// </summary>
    private void OnClickChooseServerButton()
    {
        if (UILoginGlobal.GameServerList.Count <= 0)
        {
            return;
        }
        UIGlobal.PlaySE(300001);
        Logo.SetActive(false);
        ChooseServerScene.SetActive(true);
        OneLoginScene.SetActive(false);
        GameBase.SetActive(false);
        UpdateServerList();
    }

    /// <summary>
    /// "Button_LastLogin" picks UILoginGlobal.MyServerID. Any other sender's three-digit prefix
    /// indexes the list: "002Button_Server" picks GameServerList[2].ServerID. An empty list sends
    /// 0. The label is refreshed after GUIOnClickChooseServer, so it shows the name as that call
    /// leaves it.
    /// </summary>
    private void OnClickServer(GameObject Sender)
    {
        UIGlobal.PlaySE(300001);
        int TemID;
        if (Sender.name == "Button_LastLogin")
        {
            TemID = UILoginGlobal.MyServerID;
        }
        else if (UILoginGlobal.GameServerList.Count > 0)
        {
            TemID = UILoginGlobal.GameServerList[int.Parse(Sender.name.Substring(0, 3))].ServerID;
        }
        else
        {
            TemID = 0;
        }
        Logo.SetActive(true);
        UILoginGlobal.GUIOnClickChooseServer(TemID);
        ChooseServerScene.SetActive(false);
        OneLoginScene.SetActive(true);
        GameBase.SetActive(true);
        MyServerName.text = UILoginGlobal.MyServerName;
    }

    /// <summary>
    /// Entries returned by PublicUI.InitializeObj (null is tolerated) are appended after the
    /// existing ones. The first GameServerList.Count entries get server names, and the rest are
    /// deactivated. Entries inside the range are not reactivated here.
    /// </summary>
    public void UpdateServerList()
    {
        MyServerName.text = UILoginGlobal.MyServerName;
        LastServerName.text = UILoginGlobal.MyServerName;

        List<GameObject> TemObject = new List<GameObject>();

        TemObject = PublicUI.InitializeObj(AllServerList.Count, UILoginGlobal.GameServerList.Count, ServerModel);
        if (TemObject != null)
        {
            for (int i = 0; i < TemObject.Count; i++)
            {
                AllServerList.Add(TemObject[i]);
            }
        }

        for (int i = 0; i < AllServerList.Count; i++)
        {
            if (i < UILoginGlobal.GameServerList.Count)
            {
                AllServerList[i].transform.FindChild("ServerName").GetComponent<UILabel>().text = UILoginGlobal.GameServerList[i].ServerName;
            }
            else
            {
                AllServerList[i].SetActive(false);
            }
        }
        UIGlobal.ToGride(AllServerList[0]);
    }

    /// <summary>
    /// Registered as BindPhoneCache.OnNeedBind. It closes registration and role creation, clears
    /// both binding inputs and shows the overlay in its binding form.
    /// </summary>
    public void ProceedBindingPhone()
    {
        if (RegistIDPanel.activeSelf)
        {
            RegistIDPanel.SetActive(false);
        }

        if (FirstEnterGamePanel.activeSelf)
        {
            FirstEnterGamePanel.SetActive(false);
        }

        IsShowBinding = true;
        Binding.transform.FindChild("Binding_PhoneID").GetComponent<UIInput>().value = string.Empty;
        Binding.transform.FindChild("Binding_CheckID").GetComponent<UIInput>().value = string.Empty;
        LoginGamePanel.SetActive(false);
        ForgetPassword.SetActive(false);
        Binding.SetActive(true);
        BindingPhone.SetActive(true);
    }

    /// <summary>
    /// Does nothing unless the overlay is up. It then returns to login with ForgetPassword set
    /// active and Binding inactive inside the hidden overlay.
    /// </summary>
    public void IDisUsed()
    {
        if (IsShowBinding)
        {
            LoginGamePanel.SetActive(true);
            ForgetPassword.SetActive(true);
            Binding.SetActive(false);
            BindingPhone.SetActive(false);
            IsShowBinding = false;
        }
    }

    /// <summary>
    /// The cache's CanGetVerifyCode gate is checked first (message 40). The number is checked only
    /// for length: "1380013800", at 10 characters, gives message 33.
    /// </summary>
    public void GetVerificationCode(string PhoneNumber)
    {
        UIGlobal.PlaySE(300001);

        if (!UICache.BindPhoneCache.CanGetVerifyCode)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(40), null);
            return;
        }
        if (PhoneNumber.Length == 11)
        {
            UICache.BindPhoneCache.GetVerifyCode(PhoneNumber);
        }
        else
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(33), null);
        }
    }

    /// <summary>
    /// Registered as OnNoVerifyCodeCount. It closes the loading indicator opened by a submit and
    /// shows the same notice as the gate.
    /// </summary>
    private void NoVerifyCodeCount()
    {
        UIGlobal.CloseRoundLoad();
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(40), null);
    }

    /// <summary>
    /// Registered as SDKManager.OnSMSSDKResult. While this object is inactive the result is dropped
    /// before CloseRoundLoad, so any loading indicator stays up. Result 1 continues the pending
    /// action chosen by bindingType with the stored temp values. Result 3 starts the 60-second
    /// countdown on whichever panel is active and updates the cache's code count. Results 0, 2 and
    /// 4 show notices. Any other value only closes the indicator.
    /// </summary>
    private void GetVerCodeResult(int result)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        UIGlobal.CloseRoundLoad();
        switch (result)
        {
            case 0:
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(43), null);
                break;
            case 1:
                {
                    if (bindingType == 1)
                    {
                        DoBindingTel(tempPhoneNum, tempVerCode);
                    }
                    else if (bindingType == 2)
                    {
                        DoChangePassword(tempPhoneNum, tempVerCode, tempNewPW);
                    }
                }
                break;
            case 2:
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(42), null);
                break;
            case 3:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(41), null);
                    if (Binding.activeSelf)
                    {
                        // StartCoroutine looks up the method by its string name, so renaming
                        // ShowCountDown breaks this call only at run time.
                        StartCoroutine("ShowCountDown", Binding.transform);
                    }
                    else
                    {
                        StartCoroutine("ShowCountDown", ForgetPassword.transform);
                    }
                    UICache.BindPhoneCache.UpdateVerifyCodeCount();
                }
                break;
            case 4:
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(40), null);
                break;
        }
    }

    private void LeaveBind()
    {
        BindingPhone.SetActive(false);
    }

    /// <summary>
    /// Disables the button's collider and every UIButton on it, dims the background and hides its
    /// label. It then shows "60" down to "1" plus the suffix text, one step per WaitForSeconds(1),
    /// and restores everything. Unity stops the coroutine if this object is deactivated or
    /// destroyed, and the button then stays disabled.
    /// </summary>
    private IEnumerator ShowCountDown(Transform TemTran)
    {
        TemTran.FindChild("Button_GetCheckID").GetComponent<BoxCollider>().enabled = false;

        UIButton[] TemButtons = TemTran.FindChild("Button_GetCheckID").GetComponents<UIButton>();

        foreach (UIButton TemButton in TemButtons)
        {
            TemButton.enabled = false;
        }
        TemTran.FindChild("Button_GetCheckID").FindChild("Background").GetComponent<UISprite>().alpha = 0.5f;
        TemTran.FindChild("Button_GetCheckID").FindChild("Label").gameObject.SetActive(false);
        int i = 60;
        while (i > 0)
        {
            TemTran.FindChild("CountDown").GetComponent<UILabel>().text = i.ToString() + UIGlobal.GetMessageStr(31);
            yield return new WaitForSeconds(1);
            i--;
        }
        TemTran.FindChild("CountDown").GetComponent<UILabel>().text = string.Empty;
        TemTran.FindChild("Button_GetCheckID").GetComponent<BoxCollider>().enabled = true;
        // Fetched again because the button's components may have changed during the 60 seconds.
        TemButtons = TemTran.FindChild("Button_GetCheckID").GetComponents<UIButton>();
        foreach (UIButton TemButton in TemButtons)
        {
            TemButton.enabled = true;
        }
        TemTran.FindChild("Button_GetCheckID").FindChild("Background").GetComponent<UISprite>().alpha = 1f;
        TemTran.FindChild("Button_GetCheckID").FindChild("Label").gameObject.SetActive(true);
    }

    /// <summary>
    /// The cache decides what declining does. The overlay is hidden only if it calls back through
    /// OnLeaveBind.
    /// </summary>
    public void OnClickNoBindButton()
    {
        UIGlobal.PlaySE(300001);
        UICache.BindPhoneCache.DoNotBind();
    }

    /// <summary>
    /// Needs an 11-character phone number and a code of at least 4 characters, while
    /// ForgerPasswordSure needs exactly 4. The code is first checked with the SMS SDK. The bind
    /// request itself is sent by DoBindingTel only when GetVerCodeResult receives result 1 with
    /// bindingType 1.
    /// </summary>
    public void BindingAtOnce(string PhoneNumber, string VerificationCode)
    {
        UIGlobal.PlaySE(300001);
        if (PhoneNumber.Length != 11)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(33), null);
            return;
        }
        if (VerificationCode.Length < 4)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(32), null);
            return;
        }

        UIGlobal.GameShowRoundLoad();

        tempPhoneNum = PhoneNumber;
        tempVerCode = VerificationCode;
        bindingType = 1;
        SDKManager.SubmitVerCode(PhoneNumber, VerificationCode);
    }

    private void DoBindingTel(string PhoneNumber, string VerificationCode)
    {
        UIGlobal.GameShowRoundLoad();
        UICache.BindPhoneCache.BindPhone(PhoneNumber, "86", VerificationCode);
    }

    /// <summary>
    /// Registered as OnBind. BindPass clears IsShowBinding and shows a message, but the overlay's
    /// visibility is left to other calls such as LeaveBind. Flags not listed fall to the generic
    /// notice, message 36.
    /// </summary>
    public void BindingResult(UICache.BindingFlag flag)
    {
        UIGlobal.CloseRoundLoad();
        switch (flag)
        {
            case UICache.BindingFlag.BindPass:
                {
                    UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(34));
                    IsShowBinding = false;
                    break;
                }
            case UICache.BindingFlag.BindFail:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(35), null);
                    break;
                }
            case UICache.BindingFlag.BindUnknownUser:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(37), null);
                    break;
                }
            case UICache.BindingFlag.BindUsedTel:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(38), null);
                    break;
                }
            case UICache.BindingFlag.BindBindingUser:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(39), null);
                    break;
                }
            default:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(36), null);
                    break;
                }
        }
    }

    /// <summary>
    /// Opens the overlay in its forget-password form with all three inputs cleared. It swaps the
    /// change-ID button for auto-login, so that button acts as back through OnClickAutogin.
    /// </summary>
    public void DoForgerPassword()
    {
        UIGlobal.PlaySE(300001);
        IsShowBinding = true;
        TwoLoginScene.SetActive(false);
        Logo.SetActive(false);
        Button_ChangeID.SetActive(false);
        Button_AutoLogin.SetActive(true);
        ForgetPassword.transform.FindChild("ForgetPassword_PhoneID").GetComponent<UIInput>().value = string.Empty;
        ForgetPassword.transform.FindChild("ForgetPassword_CheckID").GetComponent<UIInput>().value = string.Empty;
        ForgetPassword.transform.FindChild("AlterPassword_Password").GetComponent<UIInput>().value = string.Empty;
        Binding.SetActive(false);
        ForgetPassword.SetActive(true);
        BindingPhone.SetActive(true);
    }

    /// <summary>
    /// Needs an 11-character phone number, a code of exactly 4 characters and a non-empty password
    /// of 6–20 characters, with no CheckInputStringType check. The values are held with bindingType
    /// 2 until the SMS SDK confirms the code.
    /// </summary>
    public void ForgerPasswordSure(string PhoneNumber, string VerificationCode, string NewPassword)
    {
        UIGlobal.PlaySE(300001);
        if (PhoneNumber.Length != 11)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(33), null);
            return;
        }
        if (VerificationCode.Length != 4)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(32), null);
            return;
        }
        if (string.IsNullOrEmpty(NewPassword))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(4), null);
            return;
        }
        if (NewPassword.Length < 6 || NewPassword.Length > 20)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(8), null);
            return;
        }
        UIGlobal.GameShowRoundLoad();
        tempPhoneNum = PhoneNumber;
        tempVerCode = VerificationCode;
        tempNewPW = NewPassword;
        bindingType = 2;
        SDKManager.SubmitVerCode(PhoneNumber, VerificationCode);
    }

    private void DoChangePassword(string PhoneNumber, string VerificationCode, string NewPassword)
    {
        UIGlobal.GameShowRoundLoad();
        UICache.BindPhoneCache.UseBindPhoneChangePassword(PhoneNumber, "86", VerificationCode, NewPassword);
    }

    /// <summary>
    /// Registered as OnUseBindPhoneChangePassword. On ChangePSWPass the login fields take the
    /// cache's BindUser and NewPassword, and the screen returns to two-field login with the
    /// change-ID button.
    /// </summary>
    public void AlterPasswordResult(UICache.BindingFlag flag)
    {
        UIGlobal.CloseRoundLoad();
        switch (flag)
        {
            case UICache.BindingFlag.ChangePSWVerifyFail:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(43), null);
                    break;
                }
            case UICache.BindingFlag.ChangePSWPass:
                {
                    IsShowBinding = false;
                    ID.value = UICache.BindPhoneCache.BindUser;
                    PWD.value = UICache.BindPhoneCache.NewPassword;
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(28), null);
                    BindingPhone.SetActive(false);
                    TwoLoginScene.SetActive(true);
                    Logo.SetActive(true);
                    Button_ChangeID.SetActive(true);
                    Button_AutoLogin.SetActive(false);
                    break;
                }
            case UICache.BindingFlag.ChangePSWUnbinding:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(44), null);
                    break;
                }
            default:
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(29), null);
                    break;
                }
        }
    }

    /// <summary>
    /// Syncs the icons and sliders with PlayerConfig each time the settings open. A muted channel
    /// shows "NoVoice" whatever its stored level.
    /// </summary>
    private void OnClickVoice()
    {
        UIGlobal.PlaySE(300001);
        SetScene.SetActive(true);

        if (PlayerConfig.GroundSoundIsMute)
        {
            MusicSprite.spriteName = "NoVoice";
        }
        else
        {
            MusicSprite.spriteName = "Voice";
        }

        if (PlayerConfig.SoundEffectIsMute)
        {
            SoundSpriet.spriteName = "NoVoice";
        }
        else
        {
            SoundSpriet.spriteName = "Voice";
        }

        MusicSlider.value = PlayerConfig.GroundSound;
        SoundEffectslider.value = PlayerConfig.SoundEffect;
    }

    /// <summary>
    /// Chooses the channel by the sprite's parent name. A value equal to the stored one returns
    /// without saving. If setting the slider in OnClickVoice raises this callback, that check makes
    /// it a no-op. Moving music from 0.4 to 0 applies 0, marks it muted, shows "NoVoice" and saves.
    /// Other parent names skip the switch but still update the icon and save.
    /// </summary>
    public void OnSliderChange(UISprite TemSprite, UISlider TemSlider)
    {
        switch (TemSprite.transform.parent.name)
        {
            case "Music":
                {
                    if (PlayerConfig.GroundSound == TemSlider.value)
                    {
                        return;
                    }
                    PlayerConfig.GroundSoundIsMute = false;
                    UIGlobal.GUIOnSetGroundSound(TemSlider.value);

                    PlayerConfig.GroundSound = TemSlider.value;

                    if (TemSlider.value == 0)
                    {
                        PlayerConfig.GroundSoundIsMute = true;
                    }
                    break;
                }

            case "SoundEffect":
                {
                    if (PlayerConfig.SoundEffect == TemSlider.value)
                    {
                        return;
                    }

                    PlayerConfig.SoundEffectIsMute = false;
                    UIGlobal.GUIOnSoundEffect(TemSlider.value);

                    PlayerConfig.SoundEffect = TemSlider.value;

                    if (TemSlider.value == 0)
                    {
                        PlayerConfig.SoundEffectIsMute = true;
                    }
                    break;
                }
        }

        if (TemSlider.value == 0)
        {
            TemSprite.spriteName = "NoVoice";
        }
        else
        {
            TemSprite.spriteName = "Voice";
        }
        PlayerConfig.SaveConfig();
    }

    public void OnClickCloseSet()
    {
        UIGlobal.PlaySE(300001);
        SetScene.SetActive(false);
    }

    /// <summary>
    /// Without a third-party SDK it switches to two-field login. With one, it logs out directly if
    /// the SDK has its own logout UI, and otherwise asks first and continues in OnSDKLogout. The
    /// settings scene closes in all three cases.
    /// </summary>
    public void OnClickLog()
    {
        if (SDKManager.NotThirdPlatform())
        {
            OnClickChangeID();
        }
        else if (SDKManager.UseSDKLogoutUI())
        {
            SDKManager.SDKLogout();
        }
        else
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(47), OnSDKLogout);
        }
        SetScene.SetActive(false);
    }

    private void OnSDKLogout(bool Sure)
    {
        if (Sure)
        {
            SDKManager.SDKLogout();
        }
    }

    /// <summary>
    /// Reactivates UIGlobal.uiFm if present and releases the UILoginGlobal.myLogin reference taken
    /// in Start.
    /// </summary>
    void OnDestroy()
    {
        if (UIGlobal.uiFm != null)
        {
            UIGlobal.uiFm.gameObject.SetActive(true);
        }
        UILoginGlobal.myLogin = null;
    }
}
