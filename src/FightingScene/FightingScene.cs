/*
 * Runs the in-battle HUD. Start finds its widgets by scene object name once, caches them in fields
 * and registers the component as UIGlobal.fightingscene; OnDestroy clears that registration.
 * Update is the per-frame clock: it counts down the suspend banner, advances the back-home bar,
 * drains the shared UIGlobal.FightingKillInfoList into the kill banner, refreshes the revive
 * countdown, fades the single message and ends the blood flash. Other code calls public setters
 * such as SetProgressbar, UpdateSingleMessageShow, SetBloodFlash and SetSuspendGameActive, which
 * store state that Update then animates. The Move* methods slide HUD parts in or out with short
 * position tweens to fixed offsets, and the shortcut handlers read and save PlayerConfig.
 */
using GUIBase;
using GUIGlobal;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FightingScene
{
    public class FightingScene : MonoBehaviour
    {
        /// <summary>
        /// Root of the whole HUD; CloseFightingAllUI activates or deactivates it as one unit.
        /// </summary>
        private GameObject FightingUIObj;
        private UISlider BackHome;
        private GameObject BackHomeCDBar;
        private UISlider CDProgress;
        /// <summary>
        /// Seconds elapsed (CDType 0) or remaining (CDType 1) on the back-home bar; Update clamps
        /// it to the range 0 to CDTimeMax.
        /// </summary>
        private float CDTime;
        /// <summary>
        /// Full bar duration. Update advances the bar only while this is above zero, so a zero
        /// value freezes the bar.
        /// </summary>
        private float CDTimeMax;
        /// <summary>
        /// Bar mode set by SetProgressbar: 0 fills up, 1 drains, 2 hides. Update has no branch for
        /// any other value.
        /// </summary>
        private int CDType;
        /// <summary>
        /// Static, so it outlives instances; OnDestroy resets it to null.
        /// </summary>
        public static GameObject ShopGameobj;
        private GameObject KillMessageObj;
        private UISprite LeftHeroHead;
        private UISprite RightHeroHead;
        private UISprite KillNumSpritel;
        /// <summary>
        /// Seconds since the last kill banner was shown. UpdateKillMessage resets it to 0, and
        /// Update uses it for the 2 second gap between queued banners and the 3 second hide delay.
        /// </summary>
        private float KillMessageKeepTime;
        private UISprite LeftHeroFm;
        private UISprite RightHeroFm;
        private UIWidget KillFmWidget;
        private GameObject BeKillIcon;
        private UILabel SingleMessage;
        /// <summary>
        /// Remaining seconds of the single message; Update divides it by SingleTotleTime to get the
        /// fade alpha.
        /// </summary>
        private float SingleKeepTime;
        private float SingleTotleTime;
        /// <summary>
        /// While true, Update fades SingleMessage. The flag clears itself when SingleKeepTime drops
        /// below zero.
        /// </summary>
        private bool IsSingleMessageShow;
        private UILabel ReviveTimeLabel;
        /// <summary>
        /// Local death flag set only by PlayerReviveCountDown. It gates the revive label updates in
        /// Update and is separate from UIGlobal.PlayerIsDie, which Update uses for the joystick.
        /// </summary>
        private bool PlayerIsDie;
        private GameObject DieDarkPanel;
        private UISlider DieCountDown;
        private GameObject ESCSkill;
        private GameObject Left_AddHpMpUIObj;
        private GameObject ButtomRight_SelfAttackObj;
        private GameObject ButtomRight_SkillObj;
        public GameObject RecommendEquipobj;
        private GameObject BuyEquipEffect;
        private UISprite RecommendEquip;
        /// <summary>
        /// Equipment id stored by UpdateRecommendEquip and sent with the buy request when the
        /// recommend button is clicked.
        /// </summary>
        private int BuyEquipID;
        private bool mIsHaveRecEquip;
        private UISprite NetState;
        private UIToggle FastChangeView;
        private GameObject BloodFlash;
        /// <summary>
        /// Seconds left on the blood flash. While above zero, SetBloodFlash ignores new hits.
        /// </summary>
        private float FlashTime;
        private GameObject PlayVideoPanel;
        private TweenColor ShopFlashColor;
        private GameObject BackHomeGameobj;
        private GameObject MyHeadMove;
        private GameObject MenuMove;
        private GameObject Volume;
        private UISprite ViewSprite;
        private GameObject CloseVoiceIcon;
        /// <summary>
        /// Touch position captured on press of a shortcut button; the release handler measures the
        /// drag from here to decide whether to switch the button's function.
        /// </summary>
        private Vector2 PressShortcutPos;
        private Vector2 ReleaseShortcut;
        public Shader HeadShader;
        private UISprite BackHomeSprite;
        /// <summary>
        /// Index 0 is AttackButton and index 1 is SelfFindButton; the side argument of
        /// ChangeGameFunc and SetAttackButtonSprite indexes this array.
        /// </summary>
        private UIButton[] AttakButton = new UIButton[2];
        private GameObject Attack2;
        private GameObject SuspendGame;
        private UILabel SuspendGameString;
        private UILabel SuspendGameCountDown;
        /// <summary>
        /// When true, Update counts SuspendTime down and hides the banner once it passes zero.
        /// </summary>
        private bool IsSuspendGame;
        private GameObject SuspendGameNotice;
        private UILabel PauseGameTime;
        private float SuspendTime = 5f;
        /// <summary>
        /// Press and release positions of a touch on the scene background. A short movement counts
        /// as a tap for the video panel.
        /// </summary>
        private Vector2 VideoPressPos;
        private Vector2 VideoReleasePos;
        /// <summary>
        /// Optional callback raised at the start of UpdateRecommendEquip, before the panel is
        /// shown.
        /// </summary>
        public OnNormalEvent OnShowRecommend;
        /// <summary>
        /// Update reads this every frame to decide whether the recommend panel shows and whether
        /// the shop button flashes.
        /// </summary>
        public bool IsHaveRecEquip
        {
            get
            {
                return this.mIsHaveRecEquip;
            }
            set
            {
                this.mIsHaveRecEquip = value;
            }
        }
        /// <summary>
        /// Used as the kill banner icon's starting local position rather than as a scale;
        /// BeKillIconTweenPos later moves the icon to (120, -220).
        /// </summary>
        private Vector3 BeKillScale = new Vector3(100f, -200f, 0f);
        /// <summary>
        /// Starting scale of the kill-count sprite; KillStringTweenScale shrinks it back to
        /// UIGlobal.VectorOne 0.1 s into the banner.
        /// </summary>
        private Vector3 KillStringScale = new Vector3(1.5f, 1.5f, 1f);
        private void Start()
        {
            // Every widget is looked up by scene object name. A renamed or missing object makes
            // Find return null, and the chained GetComponent then throws, which stops the rest of
            // Start.
            this.FightingUIObj = GameObject.Find("UIFightingScene");
            this.Left_AddHpMpUIObj = GameObject.Find("ExpandSkillOffSet");
            this.ButtomRight_SelfAttackObj = GameObject.Find("SelfAttackOffSet");
            this.ButtomRight_SkillObj = GameObject.Find("SkillOffset");
            this.BackHomeCDBar = GameObject.Find("BackHomeProgressBar");
            this.CDProgress = this.BackHomeCDBar.GetComponent<UISlider>();
            this.KillMessageObj = GameObject.Find("KillMessageOffSet");
            this.LeftHeroHead = GameObject.Find("Sprite_LeftHero").GetComponent<UISprite>();
            this.RightHeroHead = GameObject.Find("Sprite_Righthero").GetComponent<UISprite>();
            this.KillNumSpritel = GameObject.Find("SlicedSprite_KillNumSprite").GetComponent<UISprite>();
            this.LeftHeroFm = GameObject.Find("SlicedSprite_LeftHeroFm").GetComponent<UISprite>();
            this.RightHeroFm = GameObject.Find("SlicedSprite_RightHeroFm").GetComponent<UISprite>();
            this.KillFmWidget = GameObject.Find("SlicedSprite_KillFm").GetComponent<UIWidget>();
            this.BeKillIcon = GameObject.Find("SlicedSprite_BeKill");
            // 50 is the collapsed frame width. UpdateKillMessage resets it to this value and
            // tweens it to 250 for each banner.
            this.KillFmWidget.width = 50;
            this.SingleMessage = GameObject.Find("Label_SingleShowMessage").GetComponent<UILabel>();
            this.ReviveTimeLabel = GameObject.Find("DieCountDown").GetComponent<UILabel>();
            this.DieDarkPanel = GameObject.Find("DieDarkPanel");
            this.DieCountDown = GameObject.Find("SliderDie").GetComponent<UISlider>();
            this.ESCSkill = GameObject.Find("SlicedSprite_ESCSkill");
            this.RecommendEquipobj = GameObject.Find("RecommendEquipOffSet");
            this.BuyEquipEffect = GameObject.Find("BuyEquipEffectOffSet");
            this.RecommendEquip = GameObject.Find("SlicedSprite_RecommendEquip").GetComponent<UISprite>();
            this.ShopFlashColor = GameObject.Find("ShopButton").GetComponent<TweenColor>();
            // The shop flash tween stays off until Update decides, from the recommendation state,
            // that the button should flash.
            this.ShopFlashColor.enabled = false;
            this.NetState = GameObject.Find("NetState").GetComponent<UISprite>();
            this.CloseVoiceIcon = GameObject.Find("ChatButton").transform.FindChild("CloseVoiceIcon").gameObject;
            this.BloodFlash = GameObject.Find("BloodFlash");
            // Hidden until SetBloodFlash turns it on; Update turns it off again after FlashTime
            // runs out.
            this.BloodFlash.SetActive(false);
            this.PlayVideoPanel = GameObject.Find("PlayVideoPanel");
            this.BackHomeGameobj = GameObject.Find("BackHomeOffSet");
            this.AttakButton[0] = GameObject.Find("AttackButton").GetComponent<UIButton>();
            this.AttakButton[1] = GameObject.Find("SelfFindButton").GetComponent<UIButton>();
            this.MyHeadMove = GameObject.Find("MyHeadInfo");
            this.MenuMove = GameObject.Find("MenuMove");
            this.Volume = GameObject.Find("Voice");
            this.ViewSprite = GameObject.Find("SetView").GetComponent<UISprite>();
            this.BackHomeSprite = GameObject.Find("BackHomeSprite").GetComponent<UISprite>();
            this.Attack2 = GameObject.Find("SelfAttack2");
            // Copies the saved simple-UI preference into the global flag before the layout tween
            // uses it.
            UIGlobal.IsSimpleUI = PlayerConfig.IsSimpleUI;
            this.SimpUIMove(UIGlobal.IsSimpleUI);
            this.SuspendGame = GameObject.Find("SuspendGame");
            this.SuspendGameString = this.SuspendGame.transform.FindChild("SuspendGameString").GetComponent<UILabel>();
            this.SuspendGameCountDown = this.SuspendGame.transform.FindChild("SuspendGameCountDown").GetComponent<UILabel>();
            // The video panel is shown only in video mode; in that mode a tap on the scene also
            // toggles it (see OnReleaseFightingScene).
            if (UIVideoGlobal.IsVidoeType)
            {
                this.PlayVideoPanel.SetActive(true);
            }
            else
            {
                this.PlayVideoPanel.SetActive(false);
            }
            // Registration must come before SetPlayerShortcutView and HideUIOnJudge. Both reach
            // this component through UIGlobal.fightingscene, via ChangeGameFunc and the judge
            // loop.
            UIGlobal.fightingscene = this;
            this.SetPlayerShortcutView();
            // Searched under this component's own transform, not the whole scene, unlike the other
            // lookups.
            this.SuspendGameNotice = base.gameObject.transform.FindChild("PauseGameNotice").gameObject;
            this.PauseGameTime = this.SuspendGameNotice.transform.FindChild("Label").GetComponent<UILabel>();
            // Sets the starting hidden state; each of these parts is shown later by its own setter
            // or by Update.
            this.BackHomeCDBar.SetActive(false);
            this.KillMessageObj.SetActive(false);
            this.DieDarkPanel.SetActive(false);
            this.SingleMessage.enabled = false;
            this.ESCSkill.SetActive(false);
            this.RecommendEquipobj.SetActive(false);
            // Calling this with false hides the death panel and label. Outside the guide it also
            // slides the combat controls into their normal places through ReviveMoveInUI.
            this.PlayerReviveCountDown(false);

            // Matches the pause notice to the pause state at the moment the scene loads.
            this.SuspendGameNotice.SetActive(Game.GameGloble.IsPause);

            // Guide progress sets PlayerConfig.IsGuider and the target search range: 80 when no
            // guide is running, 100 otherwise. The config is saved right away.
            if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_NONE)
            {
                PlayerConfig.IsGuider = false;
                GameUI.UIEvent.SearchRange = 80f;
            }
            else
            {
                PlayerConfig.IsGuider = true;
                GameUI.UIEvent.SearchRange = 100f;
            }
            PlayerConfig.SaveConfig();
            // Applies the saved camera mode, so the view sprite and the camera setting match the
            // stored config from the first frame.
            this.SetView(PlayerConfig.IsFreeView);
            if (UIGlobal.IsJudge)
            {
                this.HideUIOnJudge();
            }
            // In judge sessions the exp slider is hidden. The health bar manager may not exist
            // yet, so it is null-checked.
            if (UIGlobal.IsJudge && UIGlobal.healthBarManager != null)
            {
                UIGlobal.healthBarManager.SetExpSliderActive(false);
            }
            // Applies HeadShader to every hero head atlas before any kill banner draws a head.
            this.ChangeHeadShader();
            // The back-home sprite name depends on the current language; every language other than
            // Chinese uses the second name.
            if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
            {
                this.BackHomeSprite.spriteName = "Back";
            }
            else
            {
                this.BackHomeSprite.spriteName = "WARP";
            }
            this.SuspendGame.SetActive(false);
        }
        /// <summary>
        /// Clears the player controls for UIGlobal.IsJudge sessions. For i from 0 to 5 the loop
        /// moves caller skills 0 and 1 (i &lt; 2), skills 0 to 3 (i &lt; 4), and menu indexes 2, 4
        /// and 5; MoveMenuUI has a move only for 2 and 5 among these.
        /// </summary>
        private void HideUIOnJudge()
        {
            this.MoveAttackButton(true);
            this.MoveConsume(true);
            for (int i = 0; i < 6; i++)
            {
                if (i < 2)
                {
                    UIGlobal.fightingscene.MoveManSkill(true, i);
                }
                if (i < 4)
                {
                    UIGlobal.fightingscene.MoveSkill(true, i);
                }
                if (i > 1 && i != 3)
                {
                    this.MoveMenuUI(true, i);
                }
            }
            // The joystick is switched off rather than tweened, so nothing here brings it back.
            GameObject.Find("JoyStick").SetActive(false);
            UIGlobal.IsRecommended = false;
            // Pushes the game timer, the top-left block and the tab panel up and out of view with
            // fast 0.1 s tweens.
            TweenPosition.Begin(GameObject.Find("GaneTime"), 0.1f, new Vector3(-40f, 200f, 0f));
            TweenPosition.Begin(GameObject.Find("TopLeft"), 0.1f, new Vector3(0f, 500f, 0f));
            TweenPosition.Begin(GameObject.Find("TabDrag"), 0.1f, new Vector3(0f, 500f, 0f));
            // Deactivated outright; nothing in this class re-enables it.
            GameObject.Find("SceneBoxOver").SetActive(false);
        }
        /// <summary>
        /// The first open loads the menu scene when no menu instance is registered; later opens
        /// reuse the registered instance. UIGlobal.GUIOnFightingShop runs in both cases.
        /// </summary>
        public void OnClickFightingShop()
        {
            if (UIGlobal.fightingMainMenu == null)
            {
                GUIConsole.PrepareLoadGUIScene("FinghtingMainMenuScene");
                GUIConsole.BeginLoadScene(false);
            }
            else
            {
                UIGlobal.fightingMainMenu.OpenUI();
            }
            UIGlobal.GUIOnFightingShop();
        }
        /// <summary>
        /// The attack action fires on press. The press position is saved so the release handler can
        /// tell a tap from a swipe.
        /// </summary>
        public void OnClickAttackTarget(GameObject Sender)
        {
            UIGlobal.GUIAttackTarget();
            this.PressShortcutPos = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
        }
        /// <summary>
        /// A drag longer than 60 units of TouchManager.TouchPos switches the button between its two
        /// configured functions. For example, with OneShortcutIndex 0 a swipe shows TwoShortcutKey
        /// and sets the index to 1, and the next swipe goes back to OneShortcutKey. Keys are stored
        /// 1-based, hence the -1 into ChangeGameFunc's 0 to 9 cases.
        /// </summary>
        public void OnReleaseAttackTarget(GameObject Sender)
        {
            this.ReleaseShortcut = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
            if (Vector2.Distance(this.PressShortcutPos, this.ReleaseShortcut) > 60f)
            {
                if (PlayerConfig.OneShortcutIndex == 0)
                {
                    this.ChangeGameFunc(0, (int)PlayerConfig.TwoShortcutKey - 1);
                    PlayerConfig.OneShortcutIndex = 1;
                }
                else
                {
                    this.ChangeGameFunc(0, (int)PlayerConfig.OneShortcutKey - 1);
                    PlayerConfig.OneShortcutIndex = 0;
                }
                // Saved after each switch, so the chosen function persists and
                // SetPlayerShortcutView rebuilds it at the next Start.
                PlayerConfig.SaveConfig();
            }
        }
        /// <summary>
        /// Same press and release pattern as the attack button, but for button index 1 using
        /// ThreeShortcutKey and FourShortcutKey with TwoShortcutIndex.
        /// </summary>
        public void OnClickSelfFindTarget(GameObject Sender)
        {
            UIGlobal.GUIAutoFindTarget();
            this.PressShortcutPos = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
        }
        public void OnReleaseFindTarget(GameObject Sender)
        {
            this.ReleaseShortcut = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
            if (Vector2.Distance(this.PressShortcutPos, this.ReleaseShortcut) > 60f)
            {
                if (PlayerConfig.TwoShortcutIndex == 0)
                {
                    this.ChangeGameFunc(1, (int)PlayerConfig.FourShortcutKey - 1);
                    PlayerConfig.TwoShortcutIndex = 1;
                }
                else
                {
                    this.ChangeGameFunc(1, (int)PlayerConfig.ThreeShortcutKey - 1);
                    PlayerConfig.TwoShortcutIndex = 0;
                }
                PlayerConfig.SaveConfig();
            }
        }
        /// <summary>
        /// Background touches are ignored while the map tab is in any mode other than Normal.
        /// Otherwise the finger id goes to UIGlobal.OnPress and the position is kept for tap
        /// detection on release.
        /// </summary>
        private void OnPressFightingScene(GameObject Sender)
        {
            if (UIGlobal.mapUI.mlabType != MapUI.TabLabType.Normal)
            {
                return;
            }
            UIGlobal.OnPress(Sender.GetComponent<UIButtonMessage>().FingerID);
            this.VideoPressPos = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
            // During the primary fight guide, a scene touch at step 5 advances the guide message.
            if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_FIGHT && UIGuiderGlobal.guiderFight.Guider_Fight_Parmary_Step == 5)
            {
                UIGuiderGlobal.guiderFight.OnClickPublicMessage();
            }
        }
        /// <summary>
        /// While the map tab is not Normal, the release goes to the map instead and the normal
        /// release handling is skipped.
        /// </summary>
        private void OnReleaseFightingScene(GameObject Sender)
        {
            if (UIGlobal.mapUI.mlabType != MapUI.TabLabType.Normal)
            {
                UIGlobal.mapUI.OnClickSceneOnTab(Sender.GetComponent<UIButtonMessage>().FingerID);
                return;
            }
            UIGlobal.OnRelease(Sender.GetComponent<UIButtonMessage>().FingerID);
            this.VideoReleasePos = TouchManager.TouchPos(Sender.GetComponent<UIButtonMessage>().FingerID);
            // A release within 10 units of the press counts as a tap, which toggles the video
            // panel in video mode.
            if (UIVideoGlobal.IsVidoeType && Vector2.Distance(this.VideoPressPos, this.VideoReleasePos) < 10f)
            {
                UIVideoGlobal.PlayVideoPanelMove();
            }
        }
        private void Update()
        {
            // The countdown is shown with F0, which rounds; for example 4.6 seconds shows as "5".
            // Once SuspendTime goes below zero, SetSuspendGameActive(false, 0) hides the banner
            // and stops the countdown.
            if (this.IsSuspendGame)
            {
                this.SuspendTime -= Time.deltaTime;
                this.SuspendGameCountDown.text = this.SuspendTime.ToString("F0");
                if (this.SuspendTime < 0f)
                {
                    this.SetSuspendGameActive(false, 0);
                }
            }
            // The recommend panel is shown only when buying is possible, a recommendation exists
            // and UIGuiderGlobal.BuyEquip is set. If any of these is false, the panel is hidden
            // again on the next frame, whatever the setters did.
            if (UIGlobal.CanBuyEquipment && this.IsHaveRecEquip)
            {
                if (UIGuiderGlobal.BuyEquip)
                {
                    if (!this.RecommendEquipobj.activeSelf)
                    {
                        this.RecommendEquipobj.SetActive(true);
                    }
                }
                else if (this.RecommendEquipobj.activeSelf)
                {
                    this.RecommendEquipobj.SetActive(false);
                }
                this.SetShopButtonFlash(false);
            }
            else if (this.RecommendEquipobj.activeSelf)
            {
                this.RecommendEquipobj.SetActive(false);
            }
            // The shop button flashes only while a recommendation is waiting and buying is not yet
            // possible.
            if (!UIGlobal.CanBuyEquipment && this.IsHaveRecEquip)
            {
                this.SetShopButtonFlash(true);
            }
            else
            {
                this.SetShopButtonFlash(false);
            }
            // The bar stops while the game is paused. For example, type 0 with CDTimeMax 8 shows
            // 0.25 after 2 seconds and stays at 1 once full; type 1 drains from 1 to 0. The bar
            // stays visible at the end until SetProgressbar is called with type 2.
            if (this.CDTimeMax > 0f && !Game.GameGloble.IsPause)
            {
                if (this.CDType == 0)
                {
                    this.CDTime += Time.deltaTime;
                    if (this.CDTime > this.CDTimeMax)
                    {
                        this.CDTime = this.CDTimeMax;
                    }
                    this.CDProgress.value = this.CDTime / this.CDTimeMax;
                }
                else if (this.CDType == 1)
                {
                    this.CDTime -= Time.deltaTime;
                    if (this.CDTime < 0f)
                    {
                        this.CDTime = 0f;
                    }
                    this.CDProgress.value = this.CDTime / this.CDTimeMax;
                }
            }
            // The timer runs while a banner is visible or entries are waiting. A waiting entry is
            // shown once 2 seconds have passed since the last one, so each banner lasts at least
            // that long. When the queue is empty, the banner hides after 3 seconds. An entry that
            // arrives after a long idle period shows on the next frame.
            if (this.KillMessageObj.activeSelf || UIGlobal.FightingKillInfoList.Count > 0)
            {
                this.KillMessageKeepTime += Time.deltaTime;
                if (UIGlobal.FightingKillInfoList.Count > 0)
                {
                    if (this.KillMessageKeepTime > 2f)
                    {
                        this.UpdateKillMessage();
                    }
                }
                else if (this.KillMessageKeepTime > 3f)
                {
                    this.KillMessageObj.SetActive(false);
                }
            }
            // Updates only while revive time is above zero, so the label and slider keep their
            // last values when the countdown ends. The slider value is remaining time over
            // maximum, for example 6 of 20 seconds gives 0.3.
            if (this.PlayerIsDie && UIGlobal.MainActorReviveTime.CurrCDTime > 0f)
            {
                this.ReviveTimeLabel.text = UIGlobal.MainActorReviveTime.CurrCDTime.ToString("0");
                this.DieCountDown.value = UIGlobal.MainActorReviveTime.CurrCDTime / UIGlobal.MainActorReviveTime.MaxCDTime;
            }
            if (this.IsSingleMessageShow)
            {
                this.SingleKeepTime -= Time.deltaTime;
                // Linear fade; for example, with a 2 second total, 1.5 seconds in the remaining
                // time is 0.5 and the alpha is 0.25.
                this.SingleMessage.alpha = this.SingleKeepTime / this.SingleTotleTime;
                if (this.SingleKeepTime < 0f)
                {
                    this.SingleMessage.enabled = false;
                    this.IsSingleMessageShow = false;
                }
            }
            if (this.FlashTime > 0f)
            {
                this.FlashTime -= Time.deltaTime;
                if (this.FlashTime <= 0f)
                {
                    this.BloodFlash.SetActive(false);
                }
            }
            // Disables the joystick on every frame of death, so anything that turns it back on
            // during death is undone on the next frame.
            if (UIGlobal.PlayerIsDie)
            {
                UIGlobal.SetJoyStickActive(false);
            }
        }
        /// <summary>
        /// Type 2 hides the bar and leaves CDTimeMax as it was; Update has no branch for type 2, so
        /// it ignores the bar. Any other type stores the duration and shows the bar. Types other
        /// than 0 and 1 keep the previous CDTime and value.
        /// </summary>
        public void SetProgressbar(float Progresstime, int Type)
        {
            this.CDType = Type;
            if (Type == 2)
            {
                this.BackHomeCDBar.SetActive(false);
                return;
            }
            this.CDTimeMax = Progresstime;
            if (Type == 0)
            {
                // Type 0 starts just above zero rather than at zero, and counts up from there.
                this.CDProgress.value = 0.001f;
                this.CDTime = 0.001f;
            }
            else if (Type == 1)
            {
                this.CDProgress.value = 1f;
                this.CDTime = Progresstime;
            }
            this.BackHomeCDBar.SetActive(true);
        }
        /// <summary>
        /// The five tween helpers here are started by name through Invoke in UpdateKillMessage, so
        /// their names must match those strings exactly.
        /// </summary>
        private void LeftHeadTweenScale()
        {
            TweenScale.Begin(this.LeftHeroHead.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        }
        /// <summary>
        /// Together with RightHeadTweenScaleTwo, gives the right head a pulse: it grows to 1.6 at
        /// 0.2 s and shrinks back to 1 at 0.3 s.
        /// </summary>
        private void RightHeadTweenScaleOne()
        {
            TweenScale.Begin(this.RightHeroHead.gameObject, 0.2f, new Vector3(1.6f, 1.6f, 1f));
        }
        private void RightHeadTweenScaleTwo()
        {
            TweenScale.Begin(this.RightHeroHead.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        }
        private void BeKillIconTweenPos()
        {
            TweenPosition.Begin(this.BeKillIcon, 0.2f, new Vector3(120f, -220f, 0f));
        }
        private void KillStringTweenScale()
        {
            TweenScale.Begin(this.KillNumSpritel.gameObject, 0.2f, UIGlobal.VectorOne);
        }
        /// <summary>
        /// Shows the head of the kill queue. It first merges the queue with CombineMessage, then
        /// resets the banner widgets to their start state. Next it starts a staggered animation:
        /// the left head and frame open at once, the kill text and left head settle at 0.1 s, the
        /// right head pulses at 0.2 s and 0.3 s, and the icon slides at 0.4 s. Finally it logs the
        /// entry to chat and removes it from the queue.
        /// </summary>
        public void UpdateKillMessage()
        {
            if (UIGlobal.FightingKillInfoList.Count <= 0)
            {
                return;
            }
            string chSprite = string.Empty;
            if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
            {
                chSprite = "KillSprite";
            }
            else
            {
                chSprite = "EnKillSprite";
            }
            this.KillFmWidget.width = 50;
            this.BeKillIcon.transform.localPosition = this.BeKillScale;
            this.KillNumSpritel.gameObject.transform.localScale = this.KillStringScale;
            // Each true result from CombineMessage removes one entry, so the loop ends. For
            // example, the queue [A Kill, A TwoKill, D Kill] becomes [A TwoKill, D Kill], and only
            // the newest of A's streak is shown.
            while (this.CombineMessage())
            {
            }
            this.KillMessageObj.SetActive(true);
            TweenScale.Begin(this.LeftHeroHead.gameObject, 0.1f, new Vector3(1.6f, 1.6f, 1f));
            TweenWidth.Begin(this.KillFmWidget, 0.4f, 250);
            base.Invoke("KillStringTweenScale", 0.1f);
            base.Invoke("LeftHeadTweenScale", 0.1f);
            base.Invoke("RightHeadTweenScaleOne", 0.2f);
            base.Invoke("RightHeadTweenScaleTwo", 0.3f);
            base.Invoke("BeKillIconTweenPos", 0.4f);
            KillInfo info = UIGlobal.FightingKillInfoList[0];
            if (info.KillInfoType == FightKillInfoType.Fight_BothHeroKillInfo)
            {
                this.RightHeroHead.enabled = true;
                this.RightHeroFm.enabled = true;
                this.BeKillIcon.SetActive(true);
                // A KillID of 0 is replaced with 1020 before the atlas name and sprite name are
                // built from it.
                if (info.KillID == 0)
                {
                    info.KillID = 1020;
                }
                UIAtlas atals = PublicUI.GetAtlas("Head" + info.KillID);
                // If no atlas is found, the head keeps whatever sprite it showed for the previous
                // banner.
                if (atals != null)
                {
                    this.LeftHeroHead.atlas = atals;
                    this.LeftHeroHead.spriteName = "Hero" + info.KillID;
                }
                atals = PublicUI.GetAtlas("Head" + info.BeKillID);
                if (atals != null)
                {
                    this.RightHeroHead.atlas = atals;
                    this.RightHeroHead.spriteName = "Hero" + info.BeKillID;
                }
                // HeroSide 0 gets the team colour on the left and the enemy colour on the right,
                // and HeroSide 1 is the reverse. A judge viewer whose main actor is in camp 2 sees
                // the colours swapped.
                if (info.HeroSide == 0)
                {
                    if (UIGlobal.IsJudge && Game.GameGloble.MainActor.Camp == 2)
                    {
                        this.LeftHeroFm.color = UIColorGlobal.EnemyColor;
                        this.RightHeroFm.color = UIColorGlobal.TeamColor;
                    }
                    else
                    {
                        this.LeftHeroFm.color = UIColorGlobal.TeamColor;
                        this.RightHeroFm.color = UIColorGlobal.EnemyColor;
                    }
                }
                else if (info.HeroSide == 1)
                {
                    if (UIGlobal.IsJudge && Game.GameGloble.MainActor.Camp == 2)
                    {
                        this.LeftHeroFm.color = UIColorGlobal.TeamColor;
                        this.RightHeroFm.color = UIColorGlobal.EnemyColor;
                    }
                    else
                    {
                        this.LeftHeroFm.color = UIColorGlobal.EnemyColor;
                        this.RightHeroFm.color = UIColorGlobal.TeamColor;
                    }
                }
            }
            else if (info.KillInfoType == FightKillInfoType.Fight_SingleHeroKillInfo && info.PlayCenter)
            {
                UIAtlas atals2 = PublicUI.GetAtlas("Head" + info.KillID);
                if (atals2 != null)
                {
                    this.LeftHeroHead.atlas = atals2;
                    this.LeftHeroHead.spriteName = "Hero" + info.KillID;
                }
                this.RightHeroHead.enabled = false;
                this.RightHeroFm.enabled = false;
                this.BeKillIcon.SetActive(false);
                if (info.HeroSide == 0)
                {
                    this.LeftHeroFm.color = UIColorGlobal.TeamColor;
                    this.RightHeroFm.color = UIColorGlobal.EnemyColor;
                }
                else if (info.HeroSide == 1)
                {
                    this.LeftHeroFm.color = UIColorGlobal.EnemyColor;
                    this.RightHeroFm.color = UIColorGlobal.TeamColor;
                }
            }
            else
            {
                this.KillMessageObj.SetActive(false);
            }
            // Picks the kill text and sound. A plain kill plays a sound only when PlaySound is
            // set, chosen by HeroSide. The counts from three to more than ten use the plain kill
            // text with their own sounds, and eight, nine and ten-plus share the same sound.
            switch (info.killNumType)
            {
                case FightKillNum.Fight_Kill:
                    {
                        this.KillNumSpritel.spriteName = chSprite;
                        if (info.PlaySound)
                        {
                            if (info.HeroSide == 0)
                            {
                                UIGlobal.PlaySE(36);
                            }
                            else
                            {
                                UIGlobal.PlaySE(35);
                            }
                        }
                        break;
                    }
                case FightKillNum.Fight_FirstKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "FirstKill";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnFirstKill";
                        }
                        UIGlobal.PlaySE(20);
                        break;
                    }
                case FightKillNum.Fight_TwoKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "TwoKillSprite";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnTwoKillSprite";
                        }
                        UIGlobal.PlaySE(21);
                        break;
                    }
                case FightKillNum.Fight_ThreeKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "ThreeKillSprite";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnThreeKillSprite";
                        }
                        UIGlobal.PlaySE(22);
                        break;
                    }
                case FightKillNum.Fight_FourKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "FourKillSprite";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnFourKillSprite";
                        }
                        UIGlobal.PlaySE(23);
                        break;
                    }
                case FightKillNum.Fight_FiveKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "FiveKillSprite";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnFiveKillSprite";
                        }
                        UIGlobal.PlaySE(24);
                        break;
                    }
                case FightKillNum.Fight_ShutDownKill:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "ShutDown";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnShutDown";
                        }
                        UIGlobal.PlaySE(32);
                        break;
                    }
                case FightKillNum.Fight_AllDead:
                    {
                        if (PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese)
                        {
                            this.KillNumSpritel.spriteName = "AllDie";
                        }
                        else
                        {
                            this.KillNumSpritel.spriteName = "EnAllDie";
                        }
                        UIGlobal.PlaySE(31);
                        break;
                    }
                case FightKillNum.Fight_KillThreePlayer:
                    UIGlobal.PlaySE(25);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillFourPlayer:
                    UIGlobal.PlaySE(26);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillFivePlayer:
                    UIGlobal.PlaySE(27);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillSixPlayer:
                    UIGlobal.PlaySE(28);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillSevenPlayer:
                    UIGlobal.PlaySE(29);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillEightPlayer:
                    UIGlobal.PlaySE(30);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillNightPlayer:
                    UIGlobal.PlaySE(30);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
                case FightKillNum.Fight_KillMoreTenPlayer:
                    UIGlobal.PlaySE(30);
                    this.KillNumSpritel.spriteName = chSprite;
                    break;
            }
            // The description goes to the fight chat before removal. Remove drops the first entry
            // in the list equal to info.
            UIRoomGlobal.ChatInfo.Add(info.InfoDescribe);
            UIGlobal.GameRefreshFightingChatInfo();
            UIGlobal.FightingKillInfoList.Remove(info);
            // A silent plain kill followed by an entry from the same killer with a multi-player
            // count plays that entry's sound and logs it right away. Any other following type
            // stays queued for the next banner.
            if (info.killNumType == FightKillNum.Fight_Kill && !info.PlaySound && UIGlobal.FightingKillInfoList.Count > 0 && info.KillID == UIGlobal.FightingKillInfoList[0].KillID)
            {
                KillInfo info2 = UIGlobal.FightingKillInfoList[0];
                bool hasAction = true;
                switch (info2.killNumType)
                {
                    case FightKillNum.Fight_KillThreePlayer:
                        UIGlobal.PlaySE(25);
                        break;
                    case FightKillNum.Fight_KillFourPlayer:
                        UIGlobal.PlaySE(26);
                        break;
                    case FightKillNum.Fight_KillFivePlayer:
                        UIGlobal.PlaySE(27);
                        break;
                    case FightKillNum.Fight_KillSixPlayer:
                        UIGlobal.PlaySE(28);
                        break;
                    case FightKillNum.Fight_KillSevenPlayer:
                        UIGlobal.PlaySE(29);
                        break;
                    case FightKillNum.Fight_KillEightPlayer:
                        UIGlobal.PlaySE(30);
                        break;
                    case FightKillNum.Fight_KillNightPlayer:
                        UIGlobal.PlaySE(30);
                        break;
                    case FightKillNum.Fight_KillMoreTenPlayer:
                        UIGlobal.PlaySE(30);
                        break;
                    default:
                        hasAction = false;
                        break;
                }
                if (hasAction)
                {
                    UIRoomGlobal.ChatInfo.Add(info2.InfoDescribe);
                    UIGlobal.GameRefreshFightingChatInfo();
                    UIGlobal.FightingKillInfoList.Remove(info2);
                }
            }
            // Restarting the timer gives this banner its 2 second minimum on screen before Update
            // shows the next entry.
            this.KillMessageKeepTime = 0f;
        }
        /// <summary>
        /// Merges one later entry into the head of the queue. It scans from index 1 for the first
        /// entry with the same KillID and KillInfoType, copies it over the head and removes it from
        /// its old place, so the older head is dropped without going to chat. For both-hero entries
        /// a merge is skipped if either entry is FirstKill or ShutDownKill, and the scan goes on.
        /// It returns false for an empty or one-item list, or when nothing merges.
        /// </summary>
        private bool CombineMessage()
        {
            if (UIGlobal.FightingKillInfoList.Count <= 0)
            {
                return false;
            }
            for (int i = 1; i < UIGlobal.FightingKillInfoList.Count; i++)
            {
                if (UIGlobal.FightingKillInfoList[0].KillID == UIGlobal.FightingKillInfoList[i].KillID && UIGlobal.FightingKillInfoList[0].KillInfoType == UIGlobal.FightingKillInfoList[i].KillInfoType)
                {
                    if (UIGlobal.FightingKillInfoList[0].KillInfoType == FightKillInfoType.Fight_BothHeroKillInfo)
                    {
                        if (UIGlobal.FightingKillInfoList[i].killNumType != FightKillNum.Fight_FirstKill && UIGlobal.FightingKillInfoList[i].killNumType != FightKillNum.Fight_ShutDownKill && UIGlobal.FightingKillInfoList[0].killNumType != FightKillNum.Fight_FirstKill && UIGlobal.FightingKillInfoList[0].killNumType != FightKillNum.Fight_ShutDownKill)
                        {
                            UIGlobal.FightingKillInfoList[0] = UIGlobal.FightingKillInfoList[i];
                            UIGlobal.FightingKillInfoList.RemoveAt(i);
                            return true;
                        }
                    }
                    else
                    {
                        UIGlobal.FightingKillInfoList[0] = UIGlobal.FightingKillInfoList[i];
                        UIGlobal.FightingKillInfoList.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Turns the death display on or off. Outside the guide, it also slides the combat controls
        /// out on death and back in on revive. On death the exp slider is always hidden; on revive
        /// it is hidden only in JudgMode and otherwise left as it is.
        /// </summary>
        public void PlayerReviveCountDown(bool IsDie)
        {
            this.ReviveTimeLabel.enabled = IsDie;
            this.PlayerIsDie = IsDie;
            this.DieDarkPanel.SetActive(IsDie);
            if (IsDie)
            {
                if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_NONE)
                {
                    this.DieMoveUIOut();
                }
                if (UIGlobal.healthBarManager != null)
                {
                    UIGlobal.healthBarManager.SetExpSliderActive(false);
                }
            }
            else
            {
                if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_NONE)
                {
                    this.ReviveMoveInUI();
                }
                if (UIGlobal.healthBarManager != null && Game.GameGloble.JudgMode)
                {
                    UIGlobal.healthBarManager.SetExpSliderActive(false);
                }
            }
        }
        /// <summary>
        /// Only deactivates the ESCSkill object, the same state Start leaves it in.
        /// </summary>
        public void ShowCancelSkillArea()
        {
            this.ESCSkill.SetActive(false);
        }
        /// <summary>
        /// The screen position is converted through the UI camera into UI world space, and the
        /// implicit Vector2 conversion drops z. A skill is refused when the touch is right of and
        /// below the ESCSkill anchor, or right of and below a point 0.2 above DynamicSkillTrigger.
        /// For example, with ESCSkill at (1.0, -0.5), a touch at (1.2, -0.8) returns false.
        /// </summary>
        public bool CanDoSkill(Vector3 Positon)
        {
            Vector2 TouchPos = GUIConsole.uicamera.camera.ScreenToWorldPoint(Positon);
            if (TouchPos.x >= this.ESCSkill.transform.position.x && TouchPos.y <= this.ESCSkill.transform.position.y)
            {
                return false;
            }
            if (TouchPos.x >= UIGlobal.fightingSkill.DynamicSkillTrigger.transform.position.x && TouchPos.y <= UIGlobal.fightingSkill.DynamicSkillTrigger.transform.position.y + 0.2f)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Does nothing in judge sessions, where HideUIOnJudge has already cleared these controls.
        /// Attack2 is moved only when the simple attack handle is in use.
        /// </summary>
        public void DieMoveUIOut()
        {
            if (UIGlobal.IsJudge)
            {
                return;
            }
            TweenPosition.Begin(this.Left_AddHpMpUIObj, 0.5f, new Vector3(-20f, -200f, 0f));
            TweenPosition.Begin(this.ButtomRight_SelfAttackObj, 0.5f, new Vector3(0f, -300f, 0f));
            TweenPosition.Begin(this.ButtomRight_SkillObj, 0.5f, new Vector3(350f, 0f, 0f));
            if (PlayerConfig.IsUseSimpleAttackHandle)
            {
                TweenPosition.Begin(this.Attack2, 0.5f, new Vector3(350f, 20f, 0f));
            }
        }
        /// <summary>
        /// Reverses DieMoveUIOut with the same 0.5 s timing. Attack2 returns to (0, 20), the same
        /// in-position MoveAttackButtonTwo uses.
        /// </summary>
        public void ReviveMoveInUI()
        {
            if (UIGlobal.IsJudge)
            {
                return;
            }
            TweenPosition.Begin(this.Left_AddHpMpUIObj, 0.5f, new Vector3(-20f, 0f, 0f));
            TweenPosition.Begin(this.ButtomRight_SelfAttackObj, 0.5f, UIGlobal.VectorZero);
            TweenPosition.Begin(this.ButtomRight_SkillObj, 0.5f, UIGlobal.VectorZero);
            if (PlayerConfig.IsUseSimpleAttackHandle)
            {
                TweenPosition.Begin(this.Attack2, 0.5f, new Vector3(0f, 20f, 0f));
            }
        }
        public void MoveInSkill()
        {
            TweenPosition.Begin(this.ButtomRight_SkillObj, 0.5f, UIGlobal.VectorZero);
        }
        /// <summary>
        /// The timers and alpha are reset even when hiding. The text changes only when showing, so
        /// a hidden label keeps its last text.
        /// </summary>
        public void UpdateSingleMessageShow(bool isShow, float keepTime, string showInfo)
        {
            this.IsSingleMessageShow = isShow;
            this.SingleMessage.enabled = isShow;
            this.SingleKeepTime = keepTime;
            this.SingleTotleTime = keepTime;
            this.SingleMessage.alpha = 1f;
            if (isShow)
            {
                this.SingleMessage.text = showInfo;
            }
        }
        /// <summary>
        /// The callback fires before the panel updates. The icon sprite comes from
        /// UIGlobal.RecommendEquipIcon, not from equipID; equipID is only stored for the buy click.
        /// </summary>
        public void UpdateRecommendEquip(int equipID)
        {
            if (this.OnShowRecommend != null) { this.OnShowRecommend(); }
            this.RecommendEquipobj.SetActive(true);
            this.IsHaveRecEquip = true;
            this.RecommendEquip.spriteName = UIGlobal.RecommendEquipIcon.ToString();
            this.BuyEquipID = equipID;
        }
        /// <summary>
        /// Sets the flag without changing the icon or BuyEquipID. Update still hides the panel on
        /// the next frame unless buying is allowed and the guide flag is set.
        /// </summary>
        public void UpdateOpenRecommend()
        {
            this.RecommendEquipobj.SetActive(true);
            this.IsHaveRecEquip = true;
        }
        public void UpdateCloseRecommend()
        {
            this.RecommendEquipobj.SetActive(false);
            this.IsHaveRecEquip = false;
        }
        /// <summary>
        /// Sends the stored id to the buy handler, keeps the panel active and plays the purchase
        /// effect under BuyEquipEffect.
        /// </summary>
        public void OnClickRecommendEquipButton()
        {
            UIGlobal.PlaySE(40);
            UIGlobal.GUIOnClickBuyRecommendEquip(this.BuyEquipID);
            this.RecommendEquipobj.SetActive(true);
            this.InsBuyEquipEffect();
        }
        /// <summary>
        /// Turning the flash off also resets the child "Background" sprite colour, so the button
        /// does not stay at whatever colour the tween last reached.
        /// </summary>
        private void SetShopButtonFlash(bool IsFlash)
        {
            if (IsFlash)
            {
                this.ShopFlashColor.enabled = true;
            }
            else
            {
                this.ShopFlashColor.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(255f, 255f, 255f, 255f);
                this.ShopFlashColor.enabled = false;
            }
        }
        /// <summary>
        /// True shows the HUD root and false hides it, despite the method's name.
        /// </summary>
        public void CloseFightingAllUI(bool isActive)
        {
            this.FightingUIObj.SetActive(isActive);
        }
        /// <summary>
        /// Net_None and Net_Bad use the same sprite. Any other state leaves the sprite unchanged.
        /// </summary>
        public void UpdateNetState(GUIGlobal.NetState state)
        {
            switch (state)
            {
                case GUIGlobal.NetState.Net_None:
                    this.NetState.spriteName = "BedNet";
                    break;
                case GUIGlobal.NetState.Net_Normal:
                    this.NetState.spriteName = "NormalNet";
                    break;
                case GUIGlobal.NetState.Net_Good:
                    this.NetState.spriteName = "GoodNet";
                    break;
                case GUIGlobal.NetState.Net_Bad:
                    this.NetState.spriteName = "BedNet";
                    break;
            }
        }
        private void OnClickMySelfHead()
        {
            UIGlobal.GUIOnClickMySelfHead();
        }
        /// <summary>
        /// Switches to the other camera mode and shows the matching message string.
        /// </summary>
        public void OnClickSetView()
        {
            if (PlayerConfig.IsFreeView)
            {
                this.SetView(false);
                UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1025));
                return;
            }
            this.SetView(true);
            UIGlobal.GUIOnStringAnima(UIGlobal.GetMessageStr(1024));
        }
        /// <summary>
        /// Updates the global view setting and PlayerConfig.IsFreeView, then refreshes the player
        /// settings. SaveConfig is not called here, so the value is written to disk only by a later
        /// save.
        /// </summary>
        public void SetView(bool view)
        {
            UIGlobal.GUIOnSetFreeView(view);
            PlayerConfig.IsFreeView = view;
            UIGlobal.GameUpdatePlayerBaseInstall();
            if (view)
            {
                this.ViewSprite.spriteName = "FreeView";
                return;
            }
            this.ViewSprite.spriteName = "FollowView";
        }
        /// <summary>
        /// Simple layout moves the view button to (-290, 230); the normal layout uses (-280, 240).
        /// </summary>
        public void SetViewPos(bool IsSmple)
        {
            if (IsSmple)
            {
                TweenPosition.Begin(this.ViewSprite.gameObject, 0.2f, new Vector3(-290f, 230f, 0f));
                return;
            }
            TweenPosition.Begin(this.ViewSprite.gameObject, 0.2f, new Vector3(-280f, 240f, 0f));
        }
        /// <summary>
        /// Each flash lasts 1 second from its first hit; hits during a flash neither extend nor
        /// restart it.
        /// </summary>
        public void SetBloodFlash()
        {
            if (this.FlashTime > 0f)
            {
                return;
            }
            this.FlashTime = 1f;
            this.BloodFlash.SetActive(true);
        }
        /// <summary>
        /// Moves the whole fight menu 500 units left when moving out, and back to zero when moving
        /// in.
        /// </summary>
        public void MoveMenuUI(bool IsMoveOut)
        {
            GameObject GameMenu = GameObject.Find("FightMenuMove");
            if (IsMoveOut)
            {
                TweenPosition.Begin(GameMenu, 0.2f, new Vector3(-500f, 0f, 0f));
                return;
            }
            TweenPosition.Begin(GameMenu, 0.2f, UIGlobal.VectorZero);
        }
        /// <summary>
        /// All six buttons are looked up on every call. Only indexes 0, 1, 2 and 5 move. The out
        /// position for 1, 2 and 5 is (-100, -95), and their in positions step 60 apart on x: 50,
        /// 110, 170.
        /// </summary>
        public void MoveMenuUI(bool IsMoveOut, int Index)
        {
            GameObject[] menuList = new GameObject[6];
            menuList[0] = GameObject.Find("LookArmyButton");
            menuList[1] = GameObject.Find("ChatButton");
            menuList[2] = GameObject.Find("ShopButton");
            menuList[3] = GameObject.Find("SetUpButton");
            menuList[4] = GameObject.Find("Surrender_Flag");
            menuList[5] = GameObject.Find("BackHomeButton");
            switch (Index)
            {
                case 0:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[0], 0.2f, new Vector3(-600f, 130f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[0], 0.2f, new Vector3(-465f, 130f, 0f));
                    break;
                case 1:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[1], 0.2f, new Vector3(-100f, -95f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[1], 0.2f, new Vector3(50f, -95f, 0f));
                    break;
                case 2:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[2], 0.2f, new Vector3(-100f, -95f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[2], 0.2f, new Vector3(110f, -95f, 0f));
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[5], 0.2f, new Vector3(-100f, -95f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[5], 0.2f, new Vector3(170f, -95f, 0f));
                    break;
            }
        }
        /// <summary>
        /// Both caller skill buttons drop to y = -200 when moving out and return to y = 40 when
        /// moving in, each keeping its own x.
        /// </summary>
        public void MoveManSkill(bool IsMoveOut, int Index)
        {
            GameObject[] menuList = new GameObject[2];
            menuList[0] = GameObject.Find("CallHeroSkillOne");
            menuList[1] = GameObject.Find("CallHeroSkillTwo");
            switch (Index)
            {
                case 0:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[0], 0.2f, new Vector3(-410f, -200f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[0], 0.2f, new Vector3(-410f, 40f, 0f));
                    break;
                case 1:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[1], 0.2f, new Vector3(-340f, -200f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[1], 0.2f, new Vector3(-340f, 40f, 0f));
                    break;
            }
        }
        /// <summary>
        /// The grid is optional; when it is not found, the call does nothing.
        /// </summary>
        public void MoveConsume(bool IsMoveOut)
        {
            GameObject consumeGrid = GameObject.Find("ConsumeGrid");
            if (consumeGrid != null)
            {
                if (IsMoveOut)
                {
                    TweenPosition.Begin(consumeGrid, 0.2f, new Vector3(-500f, -100f, 0f));
                    return;
                }
                TweenPosition.Begin(consumeGrid, 0.2f, new Vector3(-500f, 0f, 0f));
            }
        }
        /// <summary>
        /// The attack group is activated if needed and then slid. Attack2 is only ever moved out
        /// here; MoveAttackButtonTwo brings it back.
        /// </summary>
        public void MoveAttackButton(bool IsMoveOut)
        {
            if (this.ButtomRight_SelfAttackObj != null)
            {
                if (!this.ButtomRight_SelfAttackObj.activeSelf)
                {
                    this.ButtomRight_SelfAttackObj.SetActive(true);
                }
                if (IsMoveOut)
                {
                    TweenPosition.Begin(this.ButtomRight_SelfAttackObj, 0.2f, new Vector3(0f, -300f, 0f));
                }
                else
                {
                    TweenPosition.Begin(this.ButtomRight_SelfAttackObj, 0.2f, UIGlobal.VectorZero);
                }
            }
            if (this.Attack2 != null && IsMoveOut)
            {
                TweenPosition.Begin(this.Attack2, 0.2f, new Vector3(350f, 0f, 0f));
            }
        }
        /// <summary>
        /// Activates Attack2 if needed, then slides it to (0, 20) when moving in or to (350, 0)
        /// when moving out.
        /// </summary>
        public void MoveAttackButtonTwo(bool IsMoveOut)
        {
            if (this.Attack2 != null)
            {
                if (!this.Attack2.activeSelf)
                {
                    this.Attack2.SetActive(true);
                }
                if (!IsMoveOut)
                {
                    TweenPosition.Begin(this.Attack2, 0.2f, new Vector3(0f, 20f, 0f));
                    return;
                }
                TweenPosition.Begin(this.Attack2, 0.2f, new Vector3(350f, 0f, 0f));
            }
        }
        /// <summary>
        /// Buttons Skill1 to Skill4 are found by name. They sit in rows 70 apart (y = 350, 280,
        /// 210, 140), move to x = 200 when moving out and return to x = -50 when moving in.
        /// </summary>
        public void MoveSkill(bool IsMoveOut, int Index)
        {
            GameObject[] menuList = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                menuList[i] = GameObject.Find("Skill" + (i + 1));
            }
            switch (Index)
            {
                case 0:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[0], 0.2f, new Vector3(200f, 350f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[0], 0.2f, new Vector3(-50f, 350f, 0f));
                    break;
                case 1:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[1], 0.2f, new Vector3(200f, 280f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[1], 0.2f, new Vector3(-50f, 280f, 0f));
                    break;
                case 2:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[2], 0.2f, new Vector3(200f, 210f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[2], 0.2f, new Vector3(-50f, 210f, 0f));
                    break;
                case 3:
                    if (IsMoveOut)
                    {
                        TweenPosition.Begin(menuList[3], 0.2f, new Vector3(200f, 140f, 0f));
                        return;
                    }
                    TweenPosition.Begin(menuList[3], 0.2f, new Vector3(-50f, 140f, 0f));
                    break;
            }
        }
        /// <summary>
        /// The map slides to (300, 40) when moving out and back to the origin when moving in; a
        /// missing map object is skipped.
        /// </summary>
        public void MoveMap(bool IsMoveOut)
        {
            GameObject mapObj = GameObject.Find("MapOffSet");
            if (mapObj != null)
            {
                if (IsMoveOut)
                {
                    TweenPosition.Begin(mapObj, 0.2f, new Vector3(300f, 40f, 0f));
                    return;
                }
                TweenPosition.Begin(mapObj, 0.2f, new Vector3(0f, 0f, 0f));
            }
        }
        public void MoveTab(bool IsMoveOut)
        {
            GameObject tabObj = GameObject.Find("TabDrag");
            if (tabObj != null)
            {
                if (IsMoveOut)
                {
                    TweenPosition.Begin(tabObj, 0.2f, new Vector3(0f, 500f, 0f));
                    return;
                }
                TweenPosition.Begin(tabObj, 0.2f, UIGlobal.VectorZero);
            }
        }
        /// <summary>
        /// Uses the same timer object that HideUIOnJudge pushes up. Here it moves out to y = 50 and
        /// back in to y = 10.
        /// </summary>
        public void MoveGameTime(bool IsMoveOut)
        {
            GameObject tabObj = GameObject.Find("GaneTime");
            if (tabObj != null)
            {
                if (IsMoveOut)
                {
                    TweenPosition.Begin(tabObj, 0.2f, new Vector3(0f, 50f, 0f));
                    return;
                }
                TweenPosition.Begin(tabObj, 0.2f, new Vector3(0f, 10f, 0f));
            }
        }
        /// <summary>
        /// Activates or deactivates the view button instead of tweening it.
        /// </summary>
        public void MoveSetViewButton(bool IsActive)
        {
            if (this.ViewSprite.gameObject != null)
            {
                this.ViewSprite.gameObject.SetActive(IsActive);
            }
        }
        /// <summary>
        /// Passes the BackHomeOffSet object to the skill panel's go-home handler; does nothing if
        /// that object was not found.
        /// </summary>
        public void OnClickGoBackHome()
        {
            if (this.BackHomeGameobj != null)
            {
                UIGlobal.fightingSkill.OnClickGoHome(this.BackHomeGameobj);
            }
        }
        /// <summary>
        /// Index must be 0 or 1 to fit the AttakButton array. The enabled off and on cycle makes
        /// the component run its disable and enable callbacks after the sprite names change.
        /// </summary>
        public void SetAttackButtonSprite(int Index, string name, string downname)
        {
            this.AttakButton[Index].normalSprite = name;
            this.AttakButton[Index].hoverSprite = name;
            this.AttakButton[Index].pressedSprite = downname;
            this.AttakButton[Index].enabled = false;
            this.AttakButton[Index].enabled = true;
        }
        /// <summary>
        /// Simple layout shifts the head panel 200 units left and raises the menu by 40; the view
        /// button moves to match through SetViewPos.
        /// </summary>
        public void SimpUIMove(bool simple)
        {
            if (simple)
            {
                TweenPosition.Begin(this.MyHeadMove, 0.2f, new Vector3(-200f, 10f, 0f));
                TweenPosition.Begin(this.MenuMove, 0.2f, new Vector3(0f, 40f, 0f));
                this.SetViewPos(true);
                return;
            }
            TweenPosition.Begin(this.MyHeadMove, 0.2f, new Vector3(0f, 10f, 0f));
            TweenPosition.Begin(this.MenuMove, 0.2f, new Vector3(0f, 0f, 0f));
            this.SetViewPos(false);
        }
        public void SetVolume(bool active)
        {
            this.Volume.SetActive(active);
        }
        public void SetCloseVoiceIconActive(bool active)
        {
            this.CloseVoiceIcon.SetActive(active);
        }
        /// <summary>
        /// Maps function index 0 to 9 to a normal and pressed sprite pair on button side 0 or 1;
        /// any other index leaves the button unchanged. It goes through UIGlobal.fightingscene, so
        /// it needs the registration made in Start.
        /// </summary>
        public void ChangeGameFunc(byte side, int index)
        {
            switch (index)
            {
                case 0:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "AttackHero", "AttackHeroDown");
                    return;
                case 1:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "NearTarget", "NearTargetDown");
                    return;
                case 2:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "NearHero", "NearHeroDown");
                    return;
                case 3:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "MinHpHero", "MinHpHeroDown");
                    return;
                case 4:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "MinHpSolider", "MinHpSoliderDown");
                    return;
                case 5:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "Attack", "AttackDown");
                    return;
                case 6:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "ToMinHPSolider", "ToMinHPSoliderDown");
                    return;
                case 7:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "ToNearHero", "ToNearHeroDown");
                    return;
                case 8:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "ToMinHPHero", "ToMinHPHeroDown");
                    return;
                case 9:
                    UIGlobal.fightingscene.SetAttackButtonSprite(side, "IntellChange", "IntellChangeDown");
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// Rebuilds both shortcut buttons from the saved config. Each saved index picks which of
        /// the button's two keys is showing. The voice-off icon is shown when talk is closed.
        /// </summary>
        public void SetPlayerShortcutView()
        {
            if (PlayerConfig.OneShortcutIndex == 0)
            {
                this.ChangeGameFunc(0, (int)PlayerConfig.OneShortcutKey - 1);
            }
            else
            {
                this.ChangeGameFunc(0, (int)PlayerConfig.TwoShortcutKey - 1);
            }
            if (PlayerConfig.TwoShortcutIndex == 0)
            {
                this.ChangeGameFunc(1, (int)PlayerConfig.ThreeShortcutKey - 1);
            }
            else
            {
                this.ChangeGameFunc(1, (int)PlayerConfig.FourShortcutKey - 1);
            }
            if (PlayerConfig.TalkIsOpen)
            {
                this.SetCloseVoiceIconActive(false);
            }
            else
            {
                this.SetCloseVoiceIconActive(true);
            }
        }
        /// <summary>
        /// The guide forces both buttons to their first function with fixed keys, turns off the
        /// simple attack handle and the joystick, and ends in the simple UI layout. The config is
        /// saved once at the end.
        /// </summary>
        public void GuideSetShortcut()
        {
            PlayerConfig.OneShortcutIndex = 0;
            PlayerConfig.TwoShortcutIndex = 0;
            PlayerConfig.OneShortcutKey = PlayerConfig.ShortcuntView.Shortcut_CurrentTarget;
            PlayerConfig.ThreeShortcutKey = PlayerConfig.ShortcuntView.Shortcut_ChangeTarget;
            PlayerConfig.IsUseSimpleAttackHandle = false;
            this.SetPlayerShortcutView();
            PlayerConfig.IsJotStick = false;
            this.SimpUIMove(false);
            UIGlobal.stick.SetJoyStickActive(false);
            PlayerConfig.IsSimpleUI = true;
            this.SimpUIMove(PlayerConfig.IsSimpleUI);
            PlayerConfig.SaveConfig();
        }
        /// <summary>
        /// Assigns HeadShader to the sprite material of each hero atlas that PublicUI can find;
        /// names without an atlas are skipped.
        /// </summary>
        private void ChangeHeadShader()
        {
            for (int i = 0; i < PublicUI.AllHeroNameList.Count; i++)
            {
                UIAtlas atals = PublicUI.GetAtlas(PublicUI.AllHeroNameList[i]);
                if (atals != null)
                {
                    atals.spriteMaterial.shader = this.HeadShader;
                }
            }
        }
        /// <summary>
        /// Spawns the purchase effect under BuyEquipEffect with its local position and scale reset,
        /// rotated -90 degrees about x. If the prefab is missing, it only logs a message.
        /// </summary>
        private void InsBuyEquipEffect()
        {
            GameObject particles = null;
            GameObject instanceObj = null;
            particles = PublicUI.GetPrefab("uieffect_31");
            if (particles != null) { instanceObj = Instantiate(particles) as GameObject; }

            if (instanceObj != null)
            {
                instanceObj.transform.parent = this.BuyEquipEffect.transform;
                instanceObj.transform.localPosition = UIGlobal.VectorZero;
                instanceObj.transform.localScale = UIGlobal.VectorOne;
                instanceObj.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
            }
            else
            {
                Debug.Log("BuyEquipEffect Effect is Null");
            }
        }
        /// <summary>
        /// Side 0 shows message 2040 and any other side shows 2041. Showing restarts the 5 second
        /// countdown that Update runs. Hiding leaves SuspendTime as it was until the next show.
        /// </summary>
        public void SetSuspendGameActive(bool active, byte side)
        {
            this.SuspendGame.SetActive(active);
            this.IsSuspendGame = active;
            if (!active) { return; }
            this.SuspendGameString.text = side == 0 ? UIGlobal.GetMessageStr(2040) : UIGlobal.GetMessageStr(2041);
            this.SuspendTime = 5f;
        }
        /// <summary>
        /// The pause time text appears only for the Versions_Malaysia area version; every other
        /// version clears the label.
        /// </summary>
        public void SetSuspendGameNoticeActive(bool active, string time)
        {
            this.SuspendGameNotice.SetActive(active);
            if (GameMain.gamemain.AreaVersion == VersionsID.Versions_Malaysia)
            {
                this.PauseGameTime.text = time;
                return;
            }
            this.PauseGameTime.text = string.Empty;
        }
        /// <summary>
        /// Clears the static references so other code does not keep using this component after it
        /// is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            FightingScene.ShopGameobj = null;
            UIGlobal.fightingscene = null;
        }
    }
}
