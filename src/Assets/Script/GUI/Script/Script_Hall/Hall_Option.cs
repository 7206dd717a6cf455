/*
 * Runs the hall's options panel, which has four tabbed pages (settings, operation, videotape,
 * help). Each page's widgets are filled from PlayerConfig and write back to it. Start registers
 * the instance with GUIGlobal and builds the pages in a fixed order. Tab clicks swap the active
 * page, and the video rows are built the first time page 2 opens. Four shortcut carousels each
 * hold ten entries spaced 100 units apart; their clip-move callback turns the panel offset back
 * into an index and stores it as a shortcut key. OnEnable nudges the shown page's spring panel and
 * moves it back 0.2 s later, and OnDisable stores the aim toggles and saves the config.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class Hall_Option : MonoBehaviour {
    /// <summary>
    /// Entries per shortcut carousel: CreateOneFunc builds this many, each 100 units wide, and
    /// UpdateFuncNum wraps indices modulo this value.
    /// </summary>
    const int FuncCount = 10;

    // Head Line Part
    public UIPlayTween[] HeadLine;

    // Pages: 0 Set, 1 Operate, 2 Videotape, 3 Help
    public GameObject[] Pages;
	/// <summary>
	/// Index of the shown page and its head-line tab. It starts at 0, matching InitActive, which
	/// hides only pages 1 to 3.
	/// </summary>
	int NowState = 0;

    public GameObject UserCentreButton;
    public GameObject LogoutButton;
    public GameObject BindingIDButton;

    #region 功能快捷键设置
    /// <summary>
    /// One horizontal scroll panel per shortcut slot. Index i maps to One, Two, Three and
    /// FourShortcutKey in PlayerConfig, in that order.
    /// </summary>
    public GameObject[] FunctionScroll = new GameObject[4];
    public UILabel[] FunctionDescribe = new UILabel[4];
    public GameObject FunctionModel;
    /// <summary>
    /// Zero-based carousel selection per slot. PlayerConfig stores the enum as this index plus one,
    /// so index 0 corresponds to enum value 1.
    /// </summary>
    int[] NowFuncType = new int[4];
    /// <summary>
    /// InitOperate runs again whenever the handle mode is toggled. This flag stops a second build
    /// of 40 entries and a second subscription to onClipMove.
    /// </summary>
    bool isFunctionCreated = false;
    #endregion

    #region 操作设置
    /// <summary>
    /// Two alternative operation panels: index 0 is shown with the simple attack handle, index 1
    /// without it.
    /// </summary>
    public GameObject[] HandleModel = new GameObject[2];

    UIButton SimpleSkillButton;
    UILabel SimpleSkillLabel;

    /// <summary>
    /// Filled only by SetHandleModelSceneActive in simple mode. OnDisable tests element 0 for null
    /// to learn whether they were ever looked up.
    /// </summary>
    UIToggle[] HeroHandleToggle = new UIToggle[2];
    UIToggle[] SoliderHandleToggle = new UIToggle[2];
    #endregion

    #region 语言设置
    GameObject HeroVoiceScene;
    UILabel HeroVoiceLanguage;
    GameObject ChooseLanguageLight;
    /// <summary>
    /// Entries cloned from the "000Language" template. An entry's list index is what
    /// SetChooseLanguageLight receives.
    /// </summary>
    List<GameObject> languageList = new List<GameObject>();
    #endregion

    #region 视频设置
    /// <summary>
    /// Instantiated rows for the temporary and local video lists. UpdateOneVideo grows or trims
    /// them to the data list counts.
    /// </summary>
    List<GameObject> AllTemVideoList = new List<GameObject>();
    List<GameObject> AllLocalVideoList = new List<GameObject>();
    public GameObject VideoModel;

    public Transform TemVoiceTable;
    public Transform LocalVoiceTable;
    /// <summary>
    /// The row whose detail tween is currently open. OnClickVideo toggles it, and save and delete
    /// close it first.
    /// </summary>
    GameObject NowShowVideo = null;
    /// <summary>
    /// Row index parsed from the first three characters of the row's name. It indexes TemVideoList
    /// or LocalVideoList depending on VideoCurrentPanel.
    /// </summary>
    int ChooseVideoID;
    /// <summary>
    /// 1 for the temporary table and 2 for the local one. The value is passed unchanged to the
    /// UIVideoGlobal calls.
    /// </summary>
    byte VideoCurrentPanel;
    bool isCreate = false;
    #endregion

    #region 帮助设置
    public GameObject HelpTitleModel;
    public GameObject HelpModel;
    public BoxCollider HelpDtagBoxCollider;
    /// <summary>
    /// While true, Update asks the help table to reposition every frame. OnClickHelp sets it and
    /// HelpUpdateFinish clears it.
    /// </summary>
    bool UpdateHelpTable = false;
    #endregion

    /// <summary>
    /// The SimpleSkill button and label are cached before InitOperate enables or greys them, and
    /// HeroVoiceScene is found before InitSet hides it. The SDK logout event is routed to Logout,
    /// the same handler the own confirmation box uses.
    /// </summary>
    void Start() {
        GUIGlobal.UIGlobal.HallOption = this;
        SimpleSkillButton = Pages[1].transform.FindChild("SimpleSkill").FindChild("Button").GetComponent<UIButton>();
        SimpleSkillLabel = SimpleSkillButton.transform.FindChild("Label").GetComponent<UILabel>();
        HeroVoiceScene = GameObject.Find("HeroVoiceChooseScene");
        InsHallMail();
        InitActive();
        InitHeadLine();
        InitSet();
        InitOperate();
        InitHelpPage();
        GameObject.Find("2_Video").SetActive(false);

        SDKManager.OnSDKLogout += Logout;
    }

    void Update() {
        // The table is re-laid out every frame while help entries expand or collapse, so following
        // entries move with the tween instead of jumping once.
        if (UpdateHelpTable) {
            HelpTitleModel.transform.parent.GetComponent<UITable>().repositionNow = true;
        }
    }

	void InsHallMail() {
        // Places the panel at x = 400, registers it with the hall control as scene object 5 and
        // passes it to SetHallSceneMove with true.
        this.gameObject.transform.localPosition = new Vector3(400, 0, 0);
        GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue(5, this.gameObject);
        GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(this.gameObject, true);
	}

    /// <remarks>
    /// 初始化页面的可隐藏物体
    /// </remarks>
    void InitActive() {
        // The loop starts at 1 so page 0 stays visible, matching the initial NowState of 0.
        for (int i = 1; i < 4; i++) {
            Pages[i].SetActive(false);
        }

        // Templates are hidden so only their clones appear. The expandable children of the video
        // and help templates are hidden first, so every clone starts collapsed.
        FunctionModel.SetActive(false);
        VideoModel.transform.FindChild("Detail").gameObject.SetActive(false);
        VideoModel.SetActive(false);

        HelpTitleModel.transform.FindChild("TweenScale").gameObject.SetActive(false);
        HelpTitleModel.SetActive(false);
        HelpModel.transform.FindChild("TweenScale").gameObject.SetActive(false);
        HelpModel.SetActive(false);

        // The user centre button stays visible only when the SDK reports that it should be shown.
        if (!SDKManager.ShowUserCenterUI()) {
            UserCentreButton.SetActive(false);
        }

        // The logout button is hidden only on a third-party platform whose SDK declines a logout
        // UI. On the own platform it stays visible.
        if (!SDKManager.NotThirdPlatform() && !SDKManager.ShowLogoutUI())
        {
            LogoutButton.SetActive(false);
        }

        // The binding button is offered for every area version except 0.
        if (GameMain.gamemain.AreaVersion == 0)
        {
            BindingIDButton.SetActive(false);
        }
        else
        {
            BindingIDButton.SetActive(true);
        }
    }

	void InitHeadLine() {
		for (int i=0; i<4; i++) {
			// After the collider is fitted to the widget, it is grown by 50 x 45 and recentred 25
			// units up, giving each tab a larger touch area than its visible bounds.
			NGUITools.UpdateWidgetCollider(HeadLine[i].gameObject);
			HeadLine[i].transform.GetComponent<BoxCollider>().center = new Vector3(0, 25, 0);
			HeadLine[i].transform.GetComponent<BoxCollider>().size = HeadLine[i].transform.GetComponent<BoxCollider>().size + new Vector3(50, 45, 0);
		}
		// Plays the starting tab's tween forward to mark it selected. OnClickHeadLine plays the
		// previous tab's tween in reverse.
		HeadLine[NowState].Play (true);
	}

	void InitSet() {
        #region 隐藏开发中的选项
        // The hero voice chooser starts hidden. UpdateLanguageScene shows it on demand.
        HeroVoiceScene.SetActive(false);
        #endregion

        #region 声音初始化
        Transform tem = Pages[0].transform.FindChild("Music").FindChild("Icon");
        // The icon follows the mute flag while the slider keeps the stored volume, so unmuting can
        // restore the earlier level.
        tem.GetComponent<UISprite>().spriteName = PlayerConfig.GroundSoundIsMute?"NoVoice":"Voice";
        tem = Pages[0].transform.FindChild("Music").FindChild("Slider");
        tem.GetComponent<UISlider>().value = PlayerConfig.GroundSound;

        tem = Pages[0].transform.FindChild("SoundEffect").FindChild("Icon");
        tem.GetComponent<UISprite>().spriteName = PlayerConfig.SoundEffectIsMute?"NoVoice":"Voice";
        tem = Pages[0].transform.FindChild("SoundEffect").FindChild("Slider");
        tem.GetComponent<UISlider>().value = PlayerConfig.SoundEffect;
        #endregion

        #region 语音聊天初始化
        Pages[0].transform.FindChild("TalkVolume").gameObject.SetActive(false);
        #endregion

        #region 语音聊天开关初始化
        tem = Pages[0].transform.FindChild("Talk").FindChild("Button").FindChild("Label");
        // On/off settings use message 1045 for true and 1046 for false. The click handlers further
        // down use the same pair.
        if (PlayerConfig.TalkIsOpen)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } 
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }

        #endregion

        #region 画面质量初始化
        tem = Pages[0].transform.FindChild("Terrain").FindChild("Button").FindChild("Label");
        // Two-level qualities show message 1004 for Low and 1003 for High, matching the mapping in
        // the click handlers.
        if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        } 
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        }

        tem = Pages[0].transform.FindChild("Scene").FindChild("Button").FindChild("Label");
        if (PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        } 
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        }

        tem = Pages[0].transform.FindChild("Skill").FindChild("Button").FindChild("Label");
        if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        }
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        }

		tem = Pages[0].transform.FindChild ("Texture").FindChild ("Slider");
		// The texture slider has three positions: Low is 0, High is 1, and anything else (Middle)
		// is 0.5. OnTextureSliderChange maps them back.
		if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.Low)
        {
			tem.GetComponent<UISlider>().value = 0;
        } else if(PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.High) {
            tem.GetComponent<UISlider>().value = 1;
        } else {
            tem.GetComponent<UISlider>().value = 0.5f;
        }
		#endregion

        #region 英雄语音初始化
        HeroVoiceLanguage = Pages[0].transform.FindChild("HeroVoiceType").FindChild("Button").FindChild("Label").GetComponent<UILabel>();
        // The label shows the language name resolved from the stored audio path, not a stored
        // name.
        HeroVoiceLanguage.text = GameAudioPath.GetlanguageNameByPaths(PlayerConfig.NowAudioPath);
        #endregion
    }

	void InitOperate() {
        #region 操作模式初始化
        // Besides choosing the panel, this caches the aim toggles that OnDisable reads later.
        SetHandleModelSceneActive();
        #endregion

        #region 辅助瞄准初始化
        Transform tem = Pages[1].transform.FindChild("Handle").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsUseSimpleAttackHandle)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1077);
        }
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1078);
        }
        #endregion

        #region 镜头方式初始化
        tem = Pages[1].transform.FindChild("View").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsFreeView) {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1005);
        } else {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1006);
        }

        // The simple attack handle forces the joystick on in press mode. The change is saved
        // immediately, so the Rocker labels below reflect it.
        if (PlayerConfig.IsUseSimpleAttackHandle && !PlayerConfig.IsJotStick)
        {
            PlayerConfig.IsJotStick = true;
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Press;
            PlayerConfig.SaveConfig();
        }


        // IsSkillMove is forced here on every InitOperate: it becomes true without the simple
        // handle and false with it, and the button is disabled and greyed in the latter case. The
        // user's earlier choice is overwritten.
        if (!PlayerConfig.IsUseSimpleAttackHandle)
        {
            PlayerConfig.IsSkillMove = true;
            SimpleSkillButton.isEnabled = true;
            SimpleSkillLabel.color = GUIGlobal.UIColorGlobal.WhiteColor;
            PlayerConfig.SaveConfig();
        }
        else
        {
            //简单模式下用摇杆控制，不能设置释放技能浮动
            PlayerConfig.IsSkillMove = false;
            SimpleSkillButton.isEnabled = false;
            SimpleSkillLabel.color = GUIGlobal.UIColorGlobal.GrayColor;
            PlayerConfig.SaveConfig();
        }



        #endregion

        #region 摇杆初始化
        tem = Pages[1].transform.FindChild("Rocker").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsJotStick) {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1007);
        } else {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1008);
        }

        tem = Pages[1].transform.FindChild("RockerShow").FindChild("Button").FindChild("Label");
        if (PlayerConfig.StickWay == PlayerConfig.StickShowWay.StickShowWay_Fixed)
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1015);
        } 
        else
        {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1016);
        }
		#endregion

        #region 战争迷雾设置初始化
        tem = Pages[1].transform.FindChild("Mist").FindChild("Button").FindChild("Label");
        if (PlayerConfig.OpenSceneFog) {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
        #endregion

        #region 技能浮动显示初始化
        // This runs after IsSkillMove was forced above, so the label shows the forced value.
        tem = Pages[1].transform.FindChild("SimpleSkill").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsSkillMove) {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
        #endregion

        #region 作战界面切换初始化
        tem = Pages[1].transform.FindChild("FightInterface").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsSimpleUI) {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            tem.GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
        #endregion

        #region 灵敏度初始化
        tem = Pages[1].transform.FindChild("TouchSensitivity").FindChild("Slider");
        tem.GetComponent<UISlider>().value = PlayerConfig.CameraSensitivity;

        tem = Pages[1].transform.FindChild("MistConcentration").FindChild("Slider");
        tem.GetComponent<UISlider>().value = PlayerConfig.SceneFogLight;
        #endregion

        #region 功能快捷键设置初始化
        // Only the first InitOperate builds the carousels and hooks their clip events.
        if (!isFunctionCreated) {
            isFunctionCreated = true;
            CreateFunctionContent();
            for (int i = 0; i < FunctionScroll.Length; i++) {
                // Every panel's clip move calls OnFunctionMove, which rechecks all four carousels,
                // not just the one that moved.
                FunctionScroll[i].transform.GetComponent<UIPanel>().onClipMove += OnFunctionMove;
            }
        }
        #endregion
    }

    /// <remarks>
    /// 功能快捷键个性化的加载与初始化
    /// </remarks>
    void CreateFunctionContent() {
        #region 创建十个功能按钮、设置现阶段状态（移动开始的界面状态，把相应的功能排在第一位）
        // Config enum values start at 1 for the first entry, so one is subtracted. For example, a
        // stored value of 3 selects carousel entry 2.
        NowFuncType[0] = (int)PlayerConfig.OneShortcutKey - 1;
        NowFuncType[1] = (int)PlayerConfig.TwoShortcutKey - 1;
        NowFuncType[2] = (int)PlayerConfig.ThreeShortcutKey - 1;
        NowFuncType[3] = (int)PlayerConfig.FourShortcutKey - 1;
        CreateOneFunc(0);
        CreateOneFunc(1);
        CreateOneFunc(2);
        CreateOneFunc(3);

        // No drag has happened yet, so the descriptions are set directly from the stored indices.
        UpdateDescribe(0, NowFuncType[0]);
        UpdateDescribe(1, NowFuncType[1]);
        UpdateDescribe(2, NowFuncType[2]);
        UpdateDescribe(3, NowFuncType[3]);
        #endregion
    }



    /// <summary>
    /// Builds ten entries for carousel Num at x = 0, 100, …, 900 under its "UIWrap Content" child,
    /// each with its index's icon, then scrolls to the stored selection. For example,
    /// NowFuncType[Num] = 3 moves the panel to x = -300 and sets clipOffset.x to 300, which
    /// UpdateFuncNum later reads back as 300 / 100 = 3.
    /// </summary>
    void CreateOneFunc(int Num) {
        GameObject tem;
        UISprite temSprite;

        for (int i = 0; i < FuncCount; i++) {
            tem = Instantiate(FunctionModel) as GameObject;
            tem.name = GUIGlobal.UIGlobal.GetGameObjName("Func", i, FuncCount);

            tem.transform.parent = FunctionScroll[Num].transform.FindChild("UIWrap Content");
            tem.transform.localScale = FunctionModel.transform.localScale;
            tem.transform.localPosition = new Vector3(i * 100, 0, 0);
            tem.SetActive(true);

            temSprite = tem.transform.FindChild("Icon").GetComponent<UISprite>();
            // Entry index i is the index UpdateDescribe switches on and, plus one, the
            // ShortcuntView value stored in config. The three orders must stay aligned.
            switch (i) {
                case 0:
                    temSprite.spriteName = "AttackHeroDown";
                    break;
                case 1:
                    temSprite.spriteName = "NearTargetDown";
                    break;
                case 2:
                    temSprite.spriteName = "NearHeroDown";
                    break;
                case 3:
                    temSprite.spriteName = "MinHpHeroDown";
                    break;
                case 4:
                    temSprite.spriteName = "MinHpSoliderDown";
                    break;
                case 5:
                    temSprite.spriteName = "AttackDown";
                    break;
                case 6:
                    temSprite.spriteName = "ToMinHPSoliderDown";
                    break;
                case 7:
                    temSprite.spriteName = "ToNearHeroDown";
                    break;
                case 8:
                    temSprite.spriteName = "ToMinHPHeroDown";
                    break;
                case 9:
                    temSprite.spriteName = "IntellChangeDown";
                    break;
                default:
                    break;
            }
        }

        // Position and clip offset move by equal and opposite amounts, which scrolls the content
        // while the visible window stays where it is.
        FunctionScroll[Num].transform.localPosition = new Vector3(-100 * NowFuncType[Num], 0, 0);
        FunctionScroll[Num].transform.GetComponent<UIPanel>().clipOffset = new Vector2(100 * NowFuncType[Num], 0);
    }

#region 更换页面
	/// <summary>
	/// The tab index is the first character of the clicked object's name, so tab objects must be
	/// named starting with a digit from 0 to 3 that matches Pages. Clicking the current tab does
	/// nothing except play the sound.
	/// </summary>
	public void OnClickHeadLine(GameObject Sender) {
        GUIGlobal.UIGlobal.PlaySE(300027);
		int TemIndex = int.Parse (Sender.name.Substring(0, 1));

		if (TemIndex != NowState) {
			// Only the previous tab's tween is reversed here; this method does not play the new
			// tab's tween.
			HeadLine[NowState].Play(false);
			Pages[TemIndex].SetActive(true);
			Pages[NowState].SetActive(false);
			NowState = TemIndex;
			// The video rows are built only on the first visit to page 2. Later refreshes need a
			// call to the public UpdateVideo.
			if(NowState == 2&&!isCreate){
				UpdateVideo();
				isCreate = true;
			}
		}
	}
#endregion

    public void OnClickUserCentre()
    {
        SDKManager.SDKEnterUserCenter();
    }

	/// <summary>
	/// There are three paths. A third-party SDK may log out through its own UI. Otherwise the own
	/// confirmation box is shown, and its answer goes to OnSDKLogout on a third-party platform or
	/// to Logout on the own platform.
	/// </summary>
	public void OnClickLogout() {
        if (!SDKManager.NotThirdPlatform())
        {
            //使用第三方SDK
            if (SDKManager.UseSDKLogoutUI()) //使用SDK的接口
            {
                SDKManager.SDKLogout();
            }
            else //即使使用第三方SDK也使用自己提供的接口
            {
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(47), OnSDKLogout);
            }
        }
        else //使用自己提供的接口
        {

            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(47), Logout);    
        }
	}

    /// <summary>
    /// Used both by the confirmation box and by the SDK logout event. Only a true argument returns
    /// to the login screen.
    /// </summary>
    void Logout(bool Sure) {
        if (Sure) {
            GameUI.UIService.GoBackLogin();
        }
    }

    /// <summary>
    /// 玩家在自己提供的登出提示中确认后，调用SDK登出
    /// </summary>
    void OnSDKLogout(bool Sure)
    {
        if (Sure)
        {
            SDKManager.SDKLogout();
        }
    }


#region 设置页
    /// <summary>
    /// Mute state is read from the icon's sprite name, not from the config flag. The parent
    /// object's name picks the setting. Muting sends 0 to the audio setter but keeps the stored
    /// volume, so with GroundSound at 0.6 the first click sends 0 and the second sends 0.6.
    /// TalkVolume only updates the config.
    /// </summary>
    public void OnClickVoice(UISprite TemSprite, UISlider TemSlider) { // Set
		bool IsMute = false;
		if (TemSprite.spriteName == "Voice") {
            IsMute = true;
        } else {
            IsMute = false;
        }
        TemSprite.spriteName = IsMute?"NoVoice":"Voice";

        switch(TemSprite.transform.parent.name) {
            case "Music":
                PlayerConfig.GroundSoundIsMute = IsMute;
                float value = IsMute?0:PlayerConfig.GroundSound;
                GUIGlobal.UIGlobal.GUIOnSetGroundSound(value);
                break;
            case "SoundEffect":
                PlayerConfig.SoundEffectIsMute = IsMute;
                value = IsMute ? 0 : PlayerConfig.SoundEffect;
                GUIGlobal.UIGlobal.GUIOnSoundEffect(value);
                break;
            case "TalkVolume":
                PlayerConfig.VoiceIsMute = IsMute;
                value = IsMute ? 0 : PlayerConfig.Voice;
                break;
        }
    }

    /// <summary>
    /// The parent object's name picks the setting. An unchanged value returns before the icon is
    /// touched, so a slider that reports its stored value leaves a muted icon muted. Any real
    /// change unmutes, applies the value and stores it.
    /// </summary>
    public void OnSliderChange(UISprite TemSprite, UISlider TemSlider) {
        switch (TemSprite.transform.parent.name) {
            case "Music":
                if (PlayerConfig.GroundSound == TemSlider.value) {
                    return;
                }
                PlayerConfig.GroundSoundIsMute = false;
                GUIGlobal.UIGlobal.GUIOnSetGroundSound(TemSlider.value);
                PlayerConfig.GroundSound = TemSlider.value;
                break;
            case "SoundEffect":
                if (PlayerConfig.SoundEffect == TemSlider.value) {
                    return;
                }
                PlayerConfig.SoundEffectIsMute = false;
                GUIGlobal.UIGlobal.GUIOnSoundEffect(TemSlider.value);
                PlayerConfig.SoundEffect = TemSlider.value;
                break;
            case "TalkVolume":
                if (PlayerConfig.Voice == TemSlider.value) {
                    return;
                }
                PlayerConfig.VoiceIsMute = false;
                PlayerConfig.Voice = TemSlider.value;
                break;
        }
        // Reached only when a value actually changed, so the icon is shown unmuted again.
        TemSprite.spriteName = "Voice";
    }

    /// <summary>
    /// These toggle handlers change PlayerConfig without saving. The SaveConfig call in OnDisable
    /// is what persists them.
    /// </summary>
    public void OnClickTalkButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        PlayerConfig.TalkIsOpen = !PlayerConfig.TalkIsOpen;
        if (PlayerConfig.TalkIsOpen) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
    }

    public void OnClickTerrainButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.Low) {
            PlayerConfig.TerrainQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        } else {
            PlayerConfig.TerrainQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        }
    }

    public void OnClickSceneButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.Low) {
            PlayerConfig.SceneQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        } else {
            PlayerConfig.SceneQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        }
    }

    public void OnClickSkillButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.Low) {
            PlayerConfig.EffectQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1003);
        } else {
            PlayerConfig.EffectQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1004);
        }
    }

    /// <summary>
    /// Compares exact float values: 0 is Low and 0.5 is Middle, and any other value is treated as
    /// High, including 1.
    /// </summary>
    public void OnTextureSliderChange(float SliderValue, UILabel TemLabel) {
		if (SliderValue == 0) {
			PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.Low;
			TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1004);
		} else if(SliderValue == 0.5f){
			PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.Middle;
			TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1027);
		} else {
			PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.High;
			TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1003);
		}
	}
#endregion

#region 英雄语音界面
    public void OnClickVoiceLanguage() {
        UpdateLanguageScene();
    }

    public void OnClickChooseLanguage(GameObject Sender) {
        // The entry index comes from the first three characters of its name, so "002Language"
        // gives 2. Audio paths are one-based, so that entry selects GetAudioPath(3).
        int labIndex = int.Parse(Sender.name.Substring(0, 3));
        SetChooseLanguageLight(labIndex);
        HeroVoiceScene.SetActive(false);
        PlayerConfig.NowAudioPath = GameAudioPath.GetAudioPath(labIndex + 1);
        HeroVoiceLanguage.text = GameAudioPath.GetlanguageNameByPaths(PlayerConfig.NowAudioPath);
    }

    /// <summary>
    /// Only hides the chooser; the stored audio path is left unchanged.
    /// </summary>
    public void OnClickCloseLanguageScene() {
        HeroVoiceScene.SetActive(false);
    }

    /// <remarks>
    /// 刷新语音选择界面
    /// </remarks>
    public void UpdateLanguageScene()
    {
        List<TyAudioPath> languageArray = new List<TyAudioPath>();
        languageArray = GameAudioPath.GetAudioPaths();
        HeroVoiceScene.SetActive(true);
        GameObject model = HeroVoiceScene.transform.FindChild("LanguageDrag").FindChild("LanguageGrid").FindChild("000Language").gameObject;
        ChooseLanguageLight = HeroVoiceScene.transform.FindChild("LanguageDrag").FindChild("ChooseLight").gameObject;
        if (languageArray.Count <= 0)
        {
            model.SetActive(false);return;
        }
        languageList.Add(model);
        GUIGlobal.PublicUI.InitializeObj(languageList, languageArray.Count);
        GUIGlobal.UIGlobal.ToGride(languageList[0]);
        for (int i = 0; i < languageArray.Count; i++)
        {
            UILabel languageLabel = languageList[i].transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>();
            languageLabel.text = languageArray[i].LanguageName;
            if (languageArray[i].PcSourcePath == PlayerConfig.NowAudioPath)
            {
                SetChooseLanguageLight(i);
            }
        }
    }

    /// <remarks>
    /// 设置被选语言的光圈位置
    /// </remarks>
    void SetChooseLanguageLight(int index)
    {
        // ChooseLanguageLight is found only in UpdateLanguageScene. Until that has run, this
        // method returns without moving anything.
        if (ChooseLanguageLight == null)
        {
            return;
        }
        Vector3 vec = languageList[index].transform.localPosition;
        // The highlight sits 90 units left of and 80 units above the chosen entry's local
        // position.
        vec.x -= 90;
        vec.y += 80;
        ChooseLanguageLight.transform.localPosition = vec;
    }
#endregion

#region 操作界面
    /// <summary>
    /// The label is chosen from the old state before the flag is flipped, so it names the new
    /// state.
    /// </summary>
    public void OnClickViewButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.IsFreeView) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1006);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1005);
        }
        PlayerConfig.IsFreeView = !PlayerConfig.IsFreeView;
    }

    /// <summary>
    /// Flips the handle mode and re-runs InitOperate so the forced joystick and skill-move settings
    /// and their labels follow the new mode. isFunctionCreated stops the carousels from being
    /// rebuilt. SetHandleModelSceneActive then runs a second time, since InitOperate already called
    /// it.
    /// </summary>
    public void OnClickUseHandleModel(UILabel label)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        PlayerConfig.IsUseSimpleAttackHandle = !PlayerConfig.IsUseSimpleAttackHandle;
        if (PlayerConfig.IsUseSimpleAttackHandle) {
            label.text = GUIGlobal.UIGlobal.GetMessageStr(1077);
        } else {
            label.text = GUIGlobal.UIGlobal.GetMessageStr(1078);
        }

        InitOperate();
        SetHandleModelSceneActive();
    }

    /// <summary>
    /// Shows one of the two operation panels. In simple mode it looks up the four toggles and sets
    /// each pair from HeroHandle and SoliderHandle. A stored value matching neither branch leaves
    /// that pair as it was.
    /// </summary>
    void SetHandleModelSceneActive()
    {
        if (PlayerConfig.IsUseSimpleAttackHandle)
        {
            HandleModel[0].SetActive(true);
            HandleModel[1].SetActive(false);
            HeroHandleToggle[0] = HandleModel[0].transform.FindChild("HeroBlood").GetComponent<UIToggle>();
            HeroHandleToggle[1] = HandleModel[0].transform.FindChild("HeroNear").GetComponent<UIToggle>();
            SoliderHandleToggle[0] = HandleModel[0].transform.FindChild("SoliderBlood").GetComponent<UIToggle>();
            SoliderHandleToggle[1] = HandleModel[0].transform.FindChild("SoliderNear").GetComponent<UIToggle>();
            if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero) {
                HeroHandleToggle[0].value = true;
                HeroHandleToggle[1].value = false;
            } else if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero) {
                HeroHandleToggle[0].value = false;
                HeroHandleToggle[1].value = true;
            }
            if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider) {
                SoliderHandleToggle[0].value = true;
                SoliderHandleToggle[1].value = false;
            } else if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearSolider) {
                SoliderHandleToggle[0].value = false;
                SoliderHandleToggle[1].value = true;
            }
        }
        else
        {
            HandleModel[0].SetActive(false);
            HandleModel[1].SetActive(true);
        }

    }

    /// <summary>
    /// The label comes from the old state, then the flag flips.
    /// </summary>
    public void OnClickRockerButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.IsJotStick) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1008);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1007);
        }
        PlayerConfig.IsJotStick = !PlayerConfig.IsJotStick;
    }

    /// <summary>
    /// Switches between fixed and press display. The label pair is 1015 for fixed and 1016 for
    /// press, as in InitOperate.
    /// </summary>
    public void OnClickRockerShowButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (PlayerConfig.StickWay == PlayerConfig.StickShowWay.StickShowWay_Fixed)
        {
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Press;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1016);
        } 
        else
        {
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Fixed;
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1015);
        }
    }

    public void OnClickMist(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        PlayerConfig.OpenSceneFog = !PlayerConfig.OpenSceneFog;
        if (PlayerConfig.OpenSceneFog) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
    }

    public void OnClickSimpleSkillButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        PlayerConfig.IsSkillMove = !PlayerConfig.IsSkillMove;
        if (PlayerConfig.IsSkillMove) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
    }

    public void OnClickFightInterfaceButton(UILabel TemLabel) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        PlayerConfig.IsSimpleUI = !PlayerConfig.IsSimpleUI;
        if (PlayerConfig.IsSimpleUI) {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1045);
        } else {
            TemLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1046);
        }
    }

    /// <summary>
    /// The slider's 0–1 value is shown as a truncated percent, so 0.456 shows "45%". The raw value
    /// is stored.
    /// </summary>
    public void OnTouchSliderChange(float SliderValue, UILabel TemLabel) {
		TemLabel.text = ((int)(SliderValue * 100)).ToString () + "%";
        PlayerConfig.CameraSensitivity = SliderValue;
    }

    public void OnMistSliderChange(float SliderValue, UILabel TemLabel) {
        TemLabel.text = ((int)(SliderValue * 100)).ToString() + "%";
        PlayerConfig.SceneFogLight = SliderValue;
    }

    /// <summary>
    /// The carousel number is the single digit at character index 14 of the arrow's parent name, so
    /// that name needs at least 15 characters. The left arrow moves the spring target by -100 (one
    /// entry) and any other arrow by +100. Enabling the SpringPanel animates the move, and the
    /// resulting clip moves reach OnFunctionMove.
    /// </summary>
    public void OnClickArrow(GameObject Arrow) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int ScrollNum = int.Parse(Arrow.transform.parent.name.Substring(14, 1));
        int TemSrt = Arrow.name == "LeftArrow"?-1:1;
        FunctionScroll[ScrollNum].GetComponent<SpringPanel>().target += new Vector3(TemSrt*100, 0, 0);
        FunctionScroll[ScrollNum].GetComponent<SpringPanel>().enabled = true;
    }

    /// <remarks>
    /// 拖拉动画播放结束后会设置相应的描述，相应的快捷设置。
    /// </remarks>
    void UpdateDescribe(int index, int Type) { // 技能
        switch (Type) {
            case 0:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1009);
                break;
            case 1:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1010);
                break;
            case 2:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1011);
                break;
            case 3:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1012);
                break;
            case 4:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1013);
                break;
            case 5:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1014);
                break;
            case 6:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1065);
                break;
            case 7:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1066);
                break;
            case 8:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1067);
                break;
            case 9:
                FunctionDescribe[index].text = GUIGlobal.UIGlobal.GetMessageStr(1068);
                break;
            default:
                break;
        }
    }

    //控制描述的变化（也就是其拥有的技能）
    //拖拉结束后的自动运动会导致读取不到相应的值，因此注册到Cliping事件中，根据X的变化修改描述。
    void OnFunctionMove(UIPanel Panel) {
        // The moved panel is not identified, so every carousel is recomputed. Unchanged ones exit
        // early in UpdateFuncNum.
        for (int i = 0; i < FunctionScroll.Length; i++) {
            UpdateFuncNum(i);
        }
    }

    //以十个技能为标准进行判断，当下标为10是，从0位置开始，当x小于0时（左滑动），索引为10+x，单方向无限滚动，不支持往右滑动。
    void UpdateFuncNum(int index) {
        // Rounds clipOffset.x / 100 to the nearest entry, then wraps it. C# % keeps the sign, so
        // clipOffset.x = -300 gives -3 % 10 = -3, which the next line turns into 10 - 3 = 7. An
        // offset of 1200 gives 12 % 10 = 2.
        int TemIndex = Mathf.RoundToInt(FunctionScroll[index].transform.GetComponent<UIPanel>().clipOffset.x / 100) % FuncCount;
        TemIndex = TemIndex >= 0 ? TemIndex : FuncCount + TemIndex;
        if (TemIndex == FuncCount) {
            TemIndex = 0;
        }
        // Config and description are written only when the index actually changes, not on every
        // clip event.
        if (NowFuncType[index] != TemIndex) {
            NowFuncType[index] = TemIndex;
            UpdateDescribe(index, TemIndex);
            switch (index)
            {
                case 0:
                    {
                        // The index is stored plus one, the inverse of the minus one in
                        // CreateFunctionContent.
                        PlayerConfig.OneShortcutKey = (PlayerConfig.ShortcuntView)(TemIndex + 1); break;
                    }
                case 1:
                    {
                        PlayerConfig.TwoShortcutKey = (PlayerConfig.ShortcuntView)(TemIndex + 1); break;
                    }
                case 2:
                    {
                        PlayerConfig.ThreeShortcutKey = (PlayerConfig.ShortcuntView)(TemIndex + 1); break;
                    }
                case 3:
                    {
                        PlayerConfig.FourShortcutKey = (PlayerConfig.ShortcuntView)(TemIndex + 1); break;
                    }
            }
        }
    }
#endregion

#region 视频界面
    /// <summary>
    /// Shows a single placeholder when both lists are empty, otherwise both sections, each with its
    /// own empty placeholder. It then collects the distinct "Hero"+HeroID atlas names that are not
    /// yet loaded. Rows are built at once if none are missing, or after LoadMoreResources calls
    /// back UpdateAllVideo, which closes the loading indicator.
    /// </summary>
    public void UpdateVideo() {
        // 检查 无录像 临时和本地不影响
        if (GUIGlobal.UIVideoGlobal.TemVideoList.Count == 0 && GUIGlobal.UIVideoGlobal.LocalVideoList.Count == 0) {
            Pages[2].transform.FindChild("TemVideo").gameObject.SetActive(false);
            Pages[2].transform.FindChild("LocalVideo").gameObject.SetActive(false);
            Pages[2].transform.FindChild("NoHaveVideo").gameObject.SetActive(true);
        } else {
            Pages[2].transform.FindChild("TemVideo").gameObject.SetActive(true);
            Pages[2].transform.FindChild("LocalVideo").gameObject.SetActive(true);
            Pages[2].transform.FindChild("NoHaveVideo").gameObject.SetActive(false);
            
            if (GUIGlobal.UIVideoGlobal.TemVideoList.Count != 0) {
                Pages[2].transform.FindChild("TemVideo").FindChild("NoHaveTemVideo").gameObject.SetActive(false);
            } else {
                Pages[2].transform.FindChild("TemVideo").FindChild("NoHaveTemVideo").gameObject.SetActive(true);
            }

            if (GUIGlobal.UIVideoGlobal.LocalVideoList.Count != 0) {
                Pages[2].transform.FindChild("LocalVideo").FindChild("NoHaveLocalVideo").gameObject.SetActive(false);
            } else {
                Pages[2].transform.FindChild("LocalVideo").FindChild("NoHaveLocalVideo").gameObject.SetActive(true);
            }
        }

        List<string> TemCharacterNames = new List<string>();
        string TemName;
        UIAtlas TemLibrary;

        // 收集录像中的人名信息
        for (int i = 0; i < GUIGlobal.UIVideoGlobal.TemVideoList.Count; i++) {
            TemName = GUIGlobal.UIVideoGlobal.TemVideoList[i].VideoInfo.HeroID.ToString();
            TemLibrary = GUIGlobal.PublicUI.GetAtlas("Hero" + TemName);
            // Only atlases that GetAtlas cannot find are queued. The inner loop skips names
            // already in the list, so each hero is requested once even if it appears in several
            // videos.
            if (TemLibrary == null) {
                int j = 0;
                for (j = 0; j < TemCharacterNames.Count; j++) {
                    if (TemCharacterNames[j] == ("Hero" + TemName)) {
                        break;
                    }
                }
                if (j == TemCharacterNames.Count) {
                    TemCharacterNames.Add("Hero" + TemName);
                }
            }
        }
        for (int i = 0; i < GUIGlobal.UIVideoGlobal.LocalVideoList.Count; i++) {
            TemName = GUIGlobal.UIVideoGlobal.LocalVideoList[i].VideoInfo.HeroID.ToString();
            TemLibrary = GUIGlobal.PublicUI.GetAtlas("Hero" + TemName);
            if (TemLibrary == null) {
                int j = 0;
                for (j = 0; j < TemCharacterNames.Count; j++) {
                    if (TemCharacterNames[j] == ("Hero" + TemName)) {
                        break;
                    }
                }
                if (j == TemCharacterNames.Count) {
                    TemCharacterNames.Add("Hero" + TemName);
                }
            }
        }

        // 等待人物图片载入后再更新视频信息
        GUIGlobal.UIGlobal.GameShowRoundLoad();
        // With nothing to load, the rows are built synchronously and the loading indicator closes
        // right away.
        if (TemCharacterNames.Count == 0) {
            UpdateAllVideo();
        } else {
            GUIGlobal.PublicUI.LoadMoreResources(TemCharacterNames, UpdateAllVideo);
        }
    }

    /// <summary>
    /// The temporary list is type 0 and the local list type 1. CloseRoundLoad pairs with the
    /// GameShowRoundLoad in UpdateVideo.
    /// </summary>
    void UpdateAllVideo() {
        UpdateOneVideo(0, GUIGlobal.UIVideoGlobal.TemVideoList);
        UpdateOneVideo(1, GUIGlobal.UIVideoGlobal.LocalVideoList);
        GUIGlobal.UIGlobal.CloseRoundLoad();
    }

    /// <summary>
    /// Reuses existing rows and adjusts their count to the data. For example, 3 rows and 5 videos
    /// create rows 3 and 4, each 130 units further below the template. With 5 rows and 2 videos,
    /// rows 2 to 4 are destroyed and RemoveRange(2, 3) trims the list.
    /// </summary>
    void UpdateOneVideo(int Type, List<GUIGlobal.VideotapeBase> Video) {
        List<GameObject> TemVideoList = Type == 0 ? AllTemVideoList:AllLocalVideoList;

        if (TemVideoList.Count < Video.Count) {
            Transform TemTransform = Type == 0 ? TemVoiceTable:LocalVoiceTable;
            for (int i = TemVideoList.Count; i < Video.Count; i++) {
                GameObject tem = Instantiate(VideoModel) as GameObject;
                // OnClickHandleVideo reads the row index back from the first three characters of
                // this name.
                tem.name = GUIGlobal.UIGlobal.GetGameObjName("Video", i, Video.Count);
                tem.transform.parent = TemTransform;
                tem.transform.localScale = VideoModel.transform.localScale;
                tem.transform.localPosition = VideoModel.transform.localPosition - new Vector3(0, 130 * i);
                TemVideoList.Add(tem);
            }
        } else {
            for (int i = Video.Count; i < TemVideoList.Count; i++) {
                Destroy(TemVideoList[i]);
            }
            TemVideoList.RemoveRange(Video.Count, TemVideoList.Count - Video.Count);
        }

        UpdateVideoInfo(Type, Video, TemVideoList);
        if (Type == 0) {
            TemVoiceTable.GetComponent<UITable>().Reposition();
        } else if (Type == 1){
            LocalVoiceTable.GetComponent<UITable>().Reposition();
        }
    }

    /// <summary>
    /// Fills each row's name, map and time, and its hero icon when the atlas is loaded. The upload
    /// button is hidden on every row and the save button on local rows. Kills, deaths, assists and
    /// equip sprites fill the detail part, each equip sprite named by its value.
    /// </summary>
    void UpdateVideoInfo(int Type, List<GUIGlobal.VideotapeBase> Video, List<GameObject> VideoList) {
        for (int i = 0; i < Video.Count; i++) {
            VideoList[i].transform.FindChild("Name").GetComponent<UILabel>().text = Video[i].VideoName;
            VideoList[i].transform.FindChild("GameType").GetComponent<UILabel>().text = Video[i].VideoInfo.MapName;
            VideoList[i].transform.FindChild("Time").GetComponent<UILabel>().text = Video[i].VideoTime;
            // 更新英雄ICON
            string TemName = Video[i].VideoInfo.HeroID.ToString();
            UIAtlas TemLibrary = GUIGlobal.PublicUI.GetAtlas("Hero" + TemName);
            if (TemLibrary != null) {
                VideoList[i].transform.FindChild("IconPanel").FindChild("Icon").GetComponent<UISprite>().atlas = GUIBase.GUIConsole.GetUIPrefab("Hero" + TemName).GetComponent<UIAtlas>();
                VideoList[i].transform.FindChild("IconPanel").FindChild("Icon").GetComponent<UISprite>().spriteName = "Hero" + TemName;
            }
            VideoList[i].transform.FindChild("UpLoadButton").gameObject.SetActive(false);
            if (Type != 0) {
                VideoList[i].transform.FindChild("SaveButton").gameObject.SetActive(false);
            }

            Transform tem = VideoList[i].transform.FindChild("Detail");
            tem.FindChild("KillHeroCount").GetComponent<UILabel>().text = Video[i].VideoInfo.KillNum.ToString();
            tem.FindChild("DieCount").GetComponent<UILabel>().text = Video[i].VideoInfo.DieNum.ToString();
            tem.FindChild("HelpKillCount").GetComponent<UILabel>().text = Video[i].VideoInfo.HelpAttack.ToString();
            {
                UISprite TemSprite;
                for (int j = 0; j < Video[i].VideoInfo.Equips.Length; j++) {
                    TemSprite = tem.FindChild("EquipGrid").FindChild("Equip" + j.ToString()).GetComponent<UISprite>();
                    if (j < Video[i].VideoInfo.Equips.Length) {
                        TemSprite.spriteName = Video[i].VideoInfo.Equips[j].ToString();
                    } else {
                        TemSprite.enabled = false;
                    }
                }
            }
            // Clones of the hidden template start inactive, and this method activates only the
            // first five rows.
            if (i < 5) {
                VideoList[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clicking another row reverses the open row's tween and records the new row. Clicking the
    /// open row again only clears the record. Each case plays its own sound.
    /// </summary>
    public void OnClickVideo(GameObject Sender) {
        if (NowShowVideo != Sender) {
            GUIGlobal.UIGlobal.PlaySE(300001);
            if (NowShowVideo != null) {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
            }
            NowShowVideo = Sender;
        } else {
            GUIGlobal.UIGlobal.PlaySE(300034);
            NowShowVideo = null;
        }
    }

    /// <summary>
    /// Sender is a button inside a row. The row name's first three characters give the index, and a
    /// grandparent named "TemVideoTable" selects panel 1, anything else panel 2. The button's name
    /// picks the action; upload always uses LocalVideoList.
    /// </summary>
    public void OnClickHandleVideo(GameObject Sender) {
        GUIGlobal.UIGlobal.PlaySE(300001);
        ChooseVideoID = int.Parse(Sender.transform.parent.gameObject.name.Substring(0, 3));
        if (Sender.transform.parent.parent.name == "TemVideoTable") {
            VideoCurrentPanel = 1;
        } else {
            VideoCurrentPanel = 2;
        }

        switch (Sender.name) {
            case "PlayButton":
                if (VideoCurrentPanel == 1) {
                    GUIGlobal.UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
                } else {
                    GUIGlobal.UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                }
                break;
            case "SaveButton":
                if (VideoCurrentPanel == 1) {
                    GUIGlobal.UIGlobal.GameShowCommonInputWindow(GUIGlobal.UIGlobal.GetMessageStr(704), GUIGlobal.UIVideoGlobal.TemVideoList[ChooseVideoID].VideoName, SetSaveVideo);
                } else {
                    GUIGlobal.UIGlobal.GameShowCommonInputWindow(GUIGlobal.UIGlobal.GetMessageStr(704), GUIGlobal.UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoName, SetSaveVideo);
                }
                break;
            case "UpLoadButton":
                GUIGlobal.UIVideoGlobal.GUIOnUpLoadVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                break;
            case "DeleteButton":
                GUIGlobal.UIGlobal.PlaySE(300018);
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(702), DeleteVideo);
                break;
        }
    }

    /// <summary>
    /// Names longer than 20 characters show notice 705 and nothing is saved. Otherwise the open row
    /// is closed and the save request is sent. Both scroll views are reset in either case.
    /// </summary>
    void SetSaveVideo(string name) {
        if (name.Length > 20) {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(705), null);
        } else {
            if (NowShowVideo != null) {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
                NowShowVideo = null;
            }
            GUIGlobal.UIVideoGlobal.GUIOnSaveVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID, name);
        }
        TemVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
        LocalVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Acts only on confirmation. It closes the open row and requests deletion from the selected
    /// list. That list's scroll view is reset when its count, read after the delete call, is below
    /// 3.
    /// </summary>
    void DeleteVideo(bool ok) {
        if (ok) {
            if (NowShowVideo != null) {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
                NowShowVideo = null;
            }
            if (VideoCurrentPanel == 1) {
                GUIGlobal.UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
                if (GUIGlobal.UIVideoGlobal.TemVideoList.Count < 3) {
                    TemVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
                }
            } else if (VideoCurrentPanel == 2) {
                GUIGlobal.UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, GUIGlobal.UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                if (GUIGlobal.UIVideoGlobal.LocalVideoList.Count < 3) {
                    LocalVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
                }
            }
        }
    }
#endregion

#region 帮助界面
    /// <summary>
    /// Builds one title block per type name, then one entry per help record, placed under the
    /// "HelpType"+Type block's TweenScale child. Each record's Type must therefore be a valid
    /// TypeName index, or the parent lookup fails. Clones take VideoModel's scale. The drag
    /// collider is then grown by OffsetHeight.
    /// </summary>
    void InitHelpPage() {
        List<TyHelp> HelpList1 = new List<TyHelp>();
        foreach (TyHelp Hp in HelpTextList.HelpList.Values) {
            HelpList1.Add(Hp);
        }

        for (int i = 0; i < HelpTextList.TypeName.Count; i++) {
            GameObject tem = Instantiate(HelpTitleModel) as GameObject;
            tem.name = "HelpType" + i.ToString();
            tem.transform.parent = HelpTitleModel.transform.parent;
            tem.transform.localScale = VideoModel.transform.localScale;
            tem.transform.FindChild("Title").GetComponent<UILabel>().text = HelpTextList.TypeName[i];
            tem.SetActive(true);
        }
        // Marks the help table for re-layout so the new title blocks are placed.
        HelpModel.transform.parent.GetComponent<UITable>().repositionNow = true;

        for (int i = 0; i < HelpList1.Count; i++) {
            GameObject tem = Instantiate(HelpModel) as GameObject;
            tem.name = "Help" + i.ToString();
            tem.transform.parent = HelpModel.transform.parent.FindChild("HelpType" + HelpList1[i].Type).FindChild("TweenScale");
            tem.transform.localScale = VideoModel.transform.localScale;
            tem.transform.FindChild("SubTitle").GetComponent<UILabel>().text = HelpList1[i].Title;
            tem.transform.FindChild("TweenScale").FindChild("Content").GetComponent<UILabel>().text = HelpList1[i].Info;
            tem.SetActive(true);
        }
        HelpDtagBoxCollider.size += new Vector3(0, GUIGlobal.PublicUI.OffsetHeight, 0);
    }

    /// <summary>
    /// Starts per-frame repositioning of the help table. HelpUpdateFinish stops it.
    /// </summary>
    public void OnClickHelp(GameObject Sender) {
        UpdateHelpTable = true;
        GUIGlobal.UIGlobal.PlaySE(300001);
    }

    public void HelpUpdateFinish() {
        UpdateHelpTable = false;
    }
#endregion

    /// <summary>
    /// The shown page's spring panel target is nudged by 0.2, and the matching MoveBack method runs
    /// 0.2 s later. Page 0 has no scroll panel and gets no nudge.
    /// </summary>
    void OnEnable() {
        GUIGlobal.UIGlobal.PlaySE(300007);
        if (NowState == 1) {

            for (int i = 0; i < 4; i++) {
                SpringPanel PanelSpring = FunctionScroll[i].transform.GetComponent<SpringPanel>();
                PanelSpring.target += new Vector3(0.2f, 0);
                PanelSpring.enabled = true;
            }
            Invoke("FunMoveBack", 0.2f);
        }
        if (NowState == 2) {
            TemVoiceTable.transform.parent.GetComponent<SpringPanel>().target = TemVoiceTable.transform.parent.localPosition + new Vector3(0, 0.2f);
            TemVoiceTable.transform.parent.GetComponent<SpringPanel>().enabled = true;
            LocalVoiceTable.transform.parent.GetComponent<SpringPanel>().target = LocalVoiceTable.transform.parent.localPosition + new Vector3(0, 0.2f);
            LocalVoiceTable.transform.parent.GetComponent<SpringPanel>().enabled = true;
            Invoke("VideoMoveBack", 0.2f);
        }
        if (NowState == 3) {
            Pages[3].transform.FindChild("Scroll View").GetComponent<SpringPanel>().target = Pages[3].transform.FindChild("Scroll View").localPosition  + new Vector3(0, 0.2f);
            Pages[3].transform.FindChild("Scroll View").GetComponent<SpringPanel>().enabled = true;
            Invoke("HelpMoveBack", 0.2f);
        }
    }

    /// <summary>
    /// Subtracts the same 0.2 from each target, cancelling OnEnable's nudge as long as the targets
    /// did not change in between.
    /// </summary>
    void FunMoveBack() {
        for (int i = 0; i < 4; i++) {
            SpringPanel PanelSpring = FunctionScroll[i].transform.GetComponent<SpringPanel>();
            PanelSpring.target -= new Vector3(0.2f, 0);
            PanelSpring.enabled = true;
        }
    }

    /// <summary>
    /// The new target is taken from the current local position minus 0.2, not from the earlier
    /// target, so the panel ends 0.2 below wherever it stands at that moment.
    /// </summary>
    void VideoMoveBack() {
        TemVoiceTable.transform.parent.GetComponent<SpringPanel>().target = TemVoiceTable.transform.parent.localPosition - new Vector3(0, 0.2f);
        TemVoiceTable.transform.parent.GetComponent<SpringPanel>().enabled = true;
        LocalVoiceTable.transform.parent.GetComponent<SpringPanel>().target = LocalVoiceTable.transform.parent.localPosition - new Vector3(0, 0.2f);
        LocalVoiceTable.transform.parent.GetComponent<SpringPanel>().enabled = true;
    }

    void HelpMoveBack() {
        Pages[3].transform.FindChild("Scroll View").GetComponent<SpringPanel>().target = Pages[3].transform.FindChild("Scroll View").localPosition - new Vector3(0, 0.2f);
        Pages[3].transform.FindChild("Scroll View").GetComponent<SpringPanel>().enabled = true;
    }

    public void BindID()
    {
        SDKManager.SDKBindAccount();
    }

    /// <summary>
    /// Maps each toggle pair to config: a set first toggle stores the "blood little" choice, and
    /// otherwise the near choice is stored. Pairs that were never looked up are skipped. SaveConfig
    /// then also persists the unsaved changes from the other handlers.
    /// </summary>
    void OnDisable() {
        if (HeroHandleToggle[0] != null) {
            if (HeroHandleToggle[0].value) {
                PlayerConfig.HeroHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero;
            } else {
                PlayerConfig.HeroHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero;
            }
        }
        if (SoliderHandleToggle[0] != null) {
            if (SoliderHandleToggle[0].value) {
                PlayerConfig.SoliderHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider;
            } else {
                PlayerConfig.SoliderHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeNearSolider;
            }
        }
        PlayerConfig.SaveConfig();
    }

    /// <summary>
    /// Clears the global reference that Start set.
    /// </summary>
    void OnDestroy() {
        GUIGlobal.UIGlobal.HallOption = null;
    }
}
