/*
 * Runs the in-match overlay: team kill scores, building counts and money, per-hero level and HP
 * bars, a detail panel with each player's kills, deaths, assists and six item slots, and a local
 * match clock. Slots are ordered left side first, then right side, each GameCampHeroNumber long.
 * Start caches labels, registers the component as UIWatchGlobal.myWatchScene and fills every
 * section once. Later refreshes come through the public Update methods. Head clicks point the
 * camera at a hero and set the fog camp. Other buttons toggle fog, view lock, pause, chat, quit
 * and sliding the overlay out.
 */
using UnityEngine;
using System;
using GUIGlobal;
using Game;
using GameEngine;

public class WatchBattleControl : MonoBehaviour
{
    /// <summary>
    /// Build and money labels are written only by UpdateBuildAndMoney, and the kill labels by
    /// UpdateGameKillScore.
    /// </summary>
    public UILabel LeftBuildLabel;
    public UILabel LeftKillLabel;
    public UILabel LeftMoneyLabel;
    public UILabel RightBuildLabel;
    public UILabel RightKillLabel;
    public UILabel RightMoneyLabel;
    public UILabel GameTimeLabel;
    /// <summary>
    /// 比分的东西
    /// </summary>
    public GameObject TopCenterObj;
    /// <summary>
    /// 头像
    /// </summary>
    public GameObject TopLeftObj;
    /// <summary>
    /// Rotated by the slide animations: -180 degrees on the z axis when the overlay is in, 0 when
    /// it is out.
    /// </summary>
    public GameObject CleanArrow;
    //游戏时间
    private int GameMinuteTime = 0;
    //游戏时间
    private float GameSecondTime = 0;
    //比赛未开始
    public UILabel DataNotReady;
    #region 暂停与退出按钮
    public GameObject PauseBtn;
    public UISprite PauseIcon;
    /// <summary>
    /// Found in Start by its scene name, ExitWatchButton.
    /// </summary>
    private GameObject QuitObj;
    #endregion
    public GameObject DetaiPanel;
    public UILabel LeftKill;
    public UILabel RightKill;
    public UILabel CenterGameTime;

    public GameObject BottomCenterObj;

    /// <summary>
    /// True while the overlay is slid out. Hero bar updates are skipped during that time.
    /// </summary>
    private bool ViewIsOut = false;
    //头顶上英雄图标
    public UIToggle[] AllHeroCheck = new UIToggle[2 * UIRoomGlobal.GameCampHeroNumber];
    //最后一次选择哪个玩家 
    private int LastChoosePlayer = -1;

    public GameObject[] DetailObj = new GameObject[2 * UIRoomGlobal.GameCampHeroNumber];
    public GameObject[] LeftPlayerObj = new GameObject[UIRoomGlobal.GameCampHeroNumber];
    public GameObject[] RightPalyerObj = new GameObject[UIRoomGlobal.GameCampHeroNumber];

    public UILabel[] leftLv = new UILabel[UIRoomGlobal.GameCampHeroNumber];
    public UILabel[] rightLv = new UILabel[UIRoomGlobal.GameCampHeroNumber];
    public UISprite[] LeftBlood = new UISprite[UIRoomGlobal.GameCampHeroNumber];
    public UISprite[] RightBlood = new UISprite[UIRoomGlobal.GameCampHeroNumber];

    public UISprite[] BottomHead = new UISprite[2 * UIRoomGlobal.GameCampHeroNumber];

    private UILabel[] PlayerNameArr = new UILabel[2 * UIRoomGlobal.GameCampHeroNumber];
    private UILabel[] PlayerKill = new UILabel[2 * UIRoomGlobal.GameCampHeroNumber];
    private UILabel[] PlayerDie = new UILabel[2 * UIRoomGlobal.GameCampHeroNumber];
    private UILabel[] PlayerAssist = new UILabel[2 * UIRoomGlobal.GameCampHeroNumber];

    /// <summary>
    /// Six item sprites per slot, cached in Start from children named "0Equip" to "5Equip".
    /// </summary>
    UISprite[,] Equipsp = new UISprite[2 * UIRoomGlobal.GameCampHeroNumber, 6];
    void Start()
    {
        QuitObj = GameObject.Find("ExitWatchButton");
        
        // The pause button shows only when IsOpenPause is set and MyHeroPosition is negative. A
        // negative position also hides the quit button and the not-ready label.
        if (UIGlobal.IsOpenPause && UIRoomGlobal.MyHeroPosition < 0)
        {
            PauseBtn.SetActive(true);
        }
        else
        {
            PauseBtn.SetActive(false);
        }

        if (UIRoomGlobal.MyHeroPosition < 0)
        {
            QuitObj.SetActive(false);
            DataNotReady.enabled = false;
        }

        // Each DetailObj entry must have these named children, or GetComponent is called on a null
        // result.
        for (int i = 0; i < 2 * UIRoomGlobal.GameCampHeroNumber; i++)
        {
            PlayerNameArr[i] = DetailObj[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
            PlayerKill[i] = DetailObj[i].transform.FindChild("KillLabel").GetComponent<UILabel>();
            PlayerDie[i] = DetailObj[i].transform.FindChild("DieLabel").GetComponent<UILabel>();
            PlayerAssist[i] = DetailObj[i].transform.FindChild("AssistLabel").GetComponent<UILabel>();
            for (int j = 0; j < 6; j++)
            {
                Equipsp[i, j] = DetailObj[i].transform.FindChild(j + "Equip").GetComponent<UISprite>();
            }
        }

        GameTimeLabel.text = "0:0";
        CenterGameTime.text = "0:0";
        // The detail panel is hidden before the first refresh, so UpdateAllPlayerData does nothing
        // here. The panel is filled only when it is opened.
        DetaiPanel.SetActive(false);
        UIWatchGlobal.myWatchScene = this;

        // The clock is seeded before the first frame so Update continues from the match's elapsed
        // time.
        GetGameTime();
        UpdateAllPlayerData();
        UpdateGameKillScore();
        // Building counts and money start at zero until a caller supplies values.
        UpdateBuildAndMoney(0, 0, 0, 0);
        UpdateArmyHeroDynamicDate();
        UpdatePlayerHead();

        if (UIGlobal.mapUI != null)
        {
            UIGlobal.mapUI.SetMapTabActive(false);
        }

        // The icon is matched to the current pause state.
        SwitchPuaseBtn(GameGloble.IsPause);
    }

	#region 详细信息按钮点击触发
    /// 详细信息按钮
    private void OnClickPlayerDetail()
    {
        UIGlobal.PlaySE(300001);
        // The panel is activated before the refresh, because UpdateAllPlayerData does nothing
        // while the panel is inactive.
        DetaiPanel.SetActive(true);
		if(UIGlobal.mapUI != null)
		{
			UIGlobal.mapUI.MoveMap(true);
		}

        UpdateAllPlayerData();
    }
	#endregion
	#region 发送聊天
    private void OnClickChat()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.fightingChat.OnOutOpenChat();
    }
	#endregion
	#region 关闭详细面板
    private void OnClickCloseDetail()
    {
        UIGlobal.PlaySE(300001);
		if(UIGlobal.mapUI != null)
		{
			UIGlobal.mapUI.MoveMap(false);
		}
        DetaiPanel.SetActive(false);
    }
	#endregion
	#region 点击锁定视角
    private void OnClickViewFixed()
    {
        UIGlobal.PlaySE(300001);
        // This branches on the state before the toggle at the end. From free view, the camera
        // locks onto the last chosen hero, or onto the main actor if none was chosen, and that
        // hero's highlight is restored.
        if (PlayerConfig.IsFreeView)
        {
            UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1025));
            if (LockTransform == null && GameGloble.MainActor != null)
            {
                LockTransform = GameGloble.MainActor.transform;
            }
            if (LockTransform != null)
            {
                GameGloble.mainCamera.LockView(LockTransform);
            }
            SetHeroCheck(LastChoosePlayer);
        }
        else
        {
            UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1024));
            GameGloble.mainCamera.UnLockView();
            // Passing -1 clears every highlight but keeps LastChoosePlayer for the next lock.
            SetHeroCheck(-1);
        }
        PlayerConfig.IsFreeView = !PlayerConfig.IsFreeView;

    }
    #endregion

	#region 眼睛点击事件
    private void OnClickBattleFog()
    {
        UIGlobal.PlaySE(300001);
        //切换战争迷雾的开关
        if (FogOfWarManager.ShardManager != null)
        {
            // Fog is toggled only when a fog manager exists.
            FogOfWarManager.ChangeActive(!FogOfWarManager.ShardManager.Actived);
        }
    }
	#endregion

	#region 点击英雄头像
    private void OnClickLeftHead(GameObject sender)
    {
        UIGlobal.PlaySE(300001);
        int heroIndex;
        // The slot comes from the first three characters of the head's name. Substring needs at
        // least three characters, and TryParse makes non-numeric prefixes do nothing.
        if (int.TryParse(sender.name.Substring(0, 3), out heroIndex))
        {
            SetViewToHero(UIGlobal.MyArmyList[heroIndex].ObjID);
            SetHeroCheck(heroIndex);
        }
    }

    private void OnClickPause(GameObject sender)
    {
        UIGlobal.PlaySE(300001);

        // Only MyHeroPosition values of zero or below reach the pause request.
        if (UIRoomGlobal.MyHeroPosition > 0)
        {
            return;
        }

        UIWatchGlobal.GuiOnPauseOrStartMatch();
    }

    private void ONClickRightHead(GameObject sender)
    {
        UIGlobal.PlaySE(300001);
        int heroIndex;
        if (int.TryParse(sender.name.Substring(0, 3), out heroIndex))
        {
            SetViewToHero(UIGlobal.OtherArmyList[heroIndex].ObjID);
            // Right heads use their own 0-based index, shifted past the left slots to address the
            // shared toggle array.
            SetHeroCheck(heroIndex + UIRoomGlobal.GameCampHeroNumber);
        }
    }
    private void SetHeroCheck(int Index)
    {
        // A negative index clears all toggles without overwriting the remembered choice.
        // SetHeroCheck(2) turns on only toggle 2 and remembers 2.
        if (Index >= 0)
        {
            LastChoosePlayer = Index;
        }

        for (int i = 0; i < UIRoomGlobal.GameCampHeroNumber * 2; i++)
        {
            if (i == Index)
            {
                AllHeroCheck[i].value = true;
            }
            else
            {
                AllHeroCheck[i].value = false;
            }
        }
    }

    private void SetViewToHero(int ObjID)
    {
        // An unknown ObjID returns early; LockActor becomes null, but LockTransform keeps the
        // previous target.
        LockActor = GameGloble.FindActor(ObjID);
        if (LockActor == null)
        {
            return;
        }
        // Fog is switched to the chosen hero's camp, so the view shows what that side sees.
        FogOfWarManager.NowCamp = LockActor.Camp;

        LockTransform = LockActor.transform;

        // In free view the camera only jumps to the hero's current position once; otherwise it
        // stays locked and follows.
        if (PlayerConfig.IsFreeView)
        {
            GameGloble.mainCamera.viewTarget = LockTransform.position;
        }
        else
        {
            GameGloble.mainCamera.LockView(LockTransform);
        }
    }
    #endregion

    private Transform LockTransform;
    private ActorController LockActor;

    public void SwitchPuaseBtn(bool isPause)
    {
        if (isPause)
        {
            // The icon shows the action the button will take next: Play while paused, Pause while
            // running.
            PauseIcon.spriteName = "Play";
        }
        else
        {
            PauseIcon.spriteName = "Pause";
        }
    }

    /// <summary>
    ///更新玩家icon。
    /// </summary>
    void UpdatePlayerHead()
    {
        // Each index serves both the detail slot and the bottom head, so allPlayerInfoUI must be
        // no longer than the 2 * GameCampHeroNumber slots. The atlas name is "Head" and the sprite
        // name is "Hero", each followed by the hero ID. If no atlas is found, both icons keep
        // their old image.
        for (int i = 0; i < UIGlobal.allPlayerInfoUI.Length; ++i)
        {
            if (UIGlobal.allPlayerInfoUI[i] != null)
            {
                UIAtlas atlas = PublicUI.GetAtlas("Head" + UIGlobal.allPlayerInfoUI[i].HeroID);
                UISprite headIcon = DetailObj[i].transform.FindChild("HeroIcon").GetComponent<UISprite>();
                if (atlas != null)
                {
                    headIcon.atlas = atlas;
                    headIcon.spriteName = "Hero" + UIGlobal.allPlayerInfoUI[i].HeroID;

                    BottomHead[i].atlas = atlas;
                    BottomHead[i].spriteName = "Hero" + UIGlobal.allPlayerInfoUI[i].HeroID;
                }
            }
        }
    }



    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseBattleAllView()
    {
        // The global reference is cleared first, so outside callers stop routing updates here once
        // the overlay is closed.
        UIWatchGlobal.myWatchScene = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新显示的英雄的动态数据。
    /// </summary>
    public void UpdateArmyHeroDynamicDate()
    {
        // While slid out nothing is updated; OnClickOutView calls this again on the way back in.
        if (!ViewIsOut)
        {
            for (int i = 0; i < UIRoomGlobal.GameCampHeroNumber; ++i)
            {
                //更新左边的
                if (i < UIGlobal.MyArmyList.Count)
                {
                    LeftPlayerObj[i].SetActive(true);
                    leftLv[i].text = UIGlobal.MyArmyList[i].Level.ToString();
                    if (UIGlobal.MyArmyList[i].HP > 0)
                    {
                        // HP is cast to float before dividing, so the bar is a fraction: HP 300 of
                        // MaxHP 1200 gives 0.25. Zero or negative HP shows an empty bar.
                        LeftBlood[i].fillAmount = (float)UIGlobal.MyArmyList[i].HP / UIGlobal.MyArmyList[i].MaxHP;
                    }
                    else
                    {
                        LeftBlood[i].fillAmount = 0;
                    }
                }
                else
                {
                    // Slots beyond the side's hero count are hidden.
                    LeftPlayerObj[i].SetActive(false);
                }

                //更新右边的
                if (i < UIGlobal.OtherArmyList.Count)
                {
                    RightPalyerObj[i].SetActive(true);
                    rightLv[i].text = UIGlobal.OtherArmyList[i].Level.ToString();

                    if (UIGlobal.OtherArmyList[i].HP > 0)
                    {
                        RightBlood[i].fillAmount = (float)UIGlobal.OtherArmyList[i].HP / UIGlobal.OtherArmyList[i].MaxHP;
                    }
                    else
                    {
                        RightBlood[i].fillAmount = 0;
                    }
                }
                else
                {
                    RightPalyerObj[i].SetActive(false);
                }

            }
        }
    }

    public void UpdateGameKillScore()
    {
        // When the local actor's camp is 1, its own score goes on the left; otherwise the two
        // scores swap sides. Both label pairs are written so the top bar and the detail panel
        // agree.
        if (GameGloble.ActorData.Camp == 1)
        {
            LeftKillLabel.text = UIGlobal.MyScore.ToString();
            RightKillLabel.text = UIGlobal.OtherScore.ToString();

            LeftKill.text = UIGlobal.MyScore.ToString();
            RightKill.text = UIGlobal.OtherScore.ToString();
        }
        else
        {
            LeftKillLabel.text = UIGlobal.OtherScore.ToString();
            RightKillLabel.text = UIGlobal.MyScore.ToString();

            LeftKill.text = UIGlobal.OtherScore.ToString();
            RightKill.text = UIGlobal.MyScore.ToString();
        }
    }
    public void UpdateAllPlayerData()
    {
        // Updates happen only while the detail panel is open; an empty slot hides its row.
        if (DetaiPanel.activeSelf)
        {
            for (int i = 0; i < UIGlobal.allPlayerInfoUI.Length; ++i)
            {
                if (UIGlobal.allPlayerInfoUI[i] == null)
                {
                    DetailObj[i].SetActive(false);
                }
                else
                {
                    DetailObj[i].SetActive(true);
                    PlayerNameArr[i].text = UIGlobal.allPlayerInfoUI[i].HeroName;
                    PlayerKill[i].text = UIGlobal.allPlayerInfoUI[i].KillNum + "";
                    PlayerDie[i].text = UIGlobal.allPlayerInfoUI[i].DieNum + "";
                    PlayerAssist[i].text = UIGlobal.allPlayerInfoUI[i].HelpAttack + "";
                    for (int j = 0; j < 6; j++)
                    {
                        // A positive item ID is used as the sprite name, so ID 1203 shows sprite
                        // "1203". Zero or less hides the slot.
                        if (UIGlobal.allPlayerInfoUI[i].Equips[j] > 0)
                        {
                            Equipsp[i, j].enabled = true;
                            Equipsp[i, j].spriteName = UIGlobal.allPlayerInfoUI[i].Equips[j].ToString();
                        }
                        else
                        {
                            Equipsp[i, j].enabled = false;
                        }
                    }
                }
            }
        }
    }
    void OnClickQuitWatch()
    {
        UIGlobal.PlaySE(300001);
        // IsQuitWatch is the dialog callback; the quit request is sent only on a yes.
        UIGlobal.ShowMessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(1050), IsQuitWatch);
    }
    void IsQuitWatch(bool isQuit)
    {
        if (isQuit)
        {
            UIWatchGlobal.GuiOnClickQuitWatch();
        }
    }

    /// <summary>
    /// The first side's values go on the left and the second side's on the right.
    /// </summary>
    public void UpdateBuildAndMoney(byte OneBuild, int OneMoney, byte TwoBuild, int TwoMoney)
    {
        LeftBuildLabel.text = OneBuild + "";
        LeftMoneyLabel.text = OneMoney + "";
        RightBuildLabel.text = TwoBuild + "";
        RightMoneyLabel.text = TwoMoney + "";
    }

    public void OnClickOutView()
    {
        UIGlobal.PlaySE(300001);
        // On the way in, the bars are refreshed before the slide, because updates were skipped
        // while the overlay was out.
        ViewIsOut = !ViewIsOut;
        if (ViewIsOut)
        {
            MoveOutOperateUI();
        }
        else
        {
            UpdateArmyHeroDynamicDate();
            MoveInOperateUI();
        }
    }
    void MoveInOperateUI()
    {
        // Positions the overlay is restored to. Each tween runs for half a second.
        TweenRotation.Begin(CleanArrow, 0.5f, Quaternion.Euler(0, 0, -180));

        TweenPosition.Begin(TopLeftObj, 0.5f, new Vector3(-465, 225, -5));

        TweenPosition.Begin(TopCenterObj, 0.5f, new Vector3(0, 0, -5));

        TweenPosition.Begin(BottomCenterObj, 0.5f, new Vector3(0, -8, -5));
    }
    void MoveOutOperateUI()
    {
        TweenRotation.Begin(CleanArrow, 0.5f, Quaternion.Euler(0, 0, 0));

        // The top left slides 135 units further left, the top centre rises 100 units and the
        // bottom centre drops 200 units.
        TweenPosition.Begin(TopLeftObj, 0.5f, new Vector3(-600, 225, -5));

        TweenPosition.Begin(TopCenterObj, 0.5f, new Vector3(0, 100, -5));

        TweenPosition.Begin(BottomCenterObj, 0.5f, new Vector3(0, -208, -5));
    }

    public void GetGameTime()
    {
        // Integer division splits total seconds: a GameTime of 125 gives 2 minutes and 5 seconds.
        GameMinuteTime = UIGlobal.GameTime / 60;
        GameSecondTime = UIGlobal.GameTime % 60;
    }
    void Update()
    {
        // With a non-negative MyHeroPosition and the network view not yet started, the not-ready
        // label is shown and the clock is frozen.
        if (UIRoomGlobal.MyHeroPosition >= 0 && !GameGloble.myNetwork.viewStarted)
        {
            DataNotReady.enabled = true;
            return;
        }

        if (DataNotReady.enabled)
        {
            DataNotReady.enabled = false;
        }

        // Time advances only while unpaused and once GameTime is zero or more. At 60 seconds one
        // minute carries: 59.8 plus a 0.3 frame gives 0.1 seconds and one more minute.
        if (!GameGloble.IsPause && UIGlobal.GameTime >= 0)//0是开始
        {
            GameSecondTime += UnityEngine.Time.deltaTime;
            if (GameSecondTime >= 60)
            {
                GameSecondTime -= 60;
                GameMinuteTime++;
            }
        }

        // Seconds are truncated and not zero padded, so 3 minutes 7.9 seconds reads "3 : 7". This
        // replaces the "0:0" set in Start from the first running frame.
        GameTimeLabel.text = GameMinuteTime.ToString() + " : " + Math.Truncate(GameSecondTime).ToString();
        if (DetaiPanel.activeSelf)
        {
            // The detail panel's clock is written only while the panel is open.
            CenterGameTime.text = GameMinuteTime.ToString() + " : " + Math.Truncate(GameSecondTime).ToString();
        }
    }
}
