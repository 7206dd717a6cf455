/*
 * Runs one shared overlay that shows modal popups (notice, yes/no question, queue position, text
 * input, title award, league rank change, reward list), the post-battle earnings screen and a
 * queue of floating text notices. Callers enter through OnShowMessage, OnShowGetItems,
 * OnShowCommonInputWindow and StringNoticeShow. These fill labels from GUIGlobal state, store any
 * caller callback in a field for the button handlers, and open the matching window. Animations are
 * chained with Invoke by method name, each step scheduling the next, so renaming those private
 * methods breaks the chains. The static UIGlobal.ShowingMessageBar flag lets only one popup show
 * at a time: the show methods set it and most close handlers clear it and call ShowMessageBar.
 * Start finds the windows by name and registers this instance as theMessageBarControl.
 */
using UnityEngine;
using GUIGlobal;
using System.Collections.Generic;
using GUIPlayerGlobal = GUIGlobal.UIPlayerGlobal;

public class MessageBarControl : MonoBehaviour {
	public UILabel OneLvLab;
	public UILabel TwoLvLab;
	public UILabel LeagueTitleLab;
	public UILabel NoticeLab;
	public UISprite OneLvsp;
	public UISprite TwoLvsp;
	public UISprite OneIcon;
	public UISprite TwoIcon;
	public UISprite TitleFm;
	public UISprite TitleLight;
	public UISprite LightCircle;
	public UISprite TitleShowAni;
	public GameObject TitleFlash;
	public GameObject AnimaOff;
	public GameObject TitleOff;
	public GameObject ToArrow;
	public GameObject OneLeague;
	public GameObject TwoLeague;
	public GameObject OKBtnObj;
	public GameObject LvUpOff;
	public GameObject LeagueOff;
	public GameObject HonerOff;
	public GameObject LeagueLvOff;
	public GameObject LeagueUpOffset;
	public GameObject FightStatusE;
	public UISprite FightSatSp;
	public UISprite ShowAniSp;
	public UISprite NowLv;
	public UISprite NowIcon;
	public UISprite NextLv;
	public UISprite NextIcon;
	public UILabel HonerPointLab;
	public UISprite HonerBar;
	public UILabel FightCountLab;
	public GameObject GetEffect;
	public GameObject ItemModel;
	public GameObject BtnModel;	
	public CommonAlert GetItemAlert;
	public UISprite GetCircle1;
	public UISprite GetCircle2;
	public TweenRotation Ro1;
	public TweenRotation Ro2;
	/// <summary>
	/// Time.time when ShowCircle started; Update measures elapsed time from it to ramp the ring
	/// rotation durations.
	/// </summary>
	private float mShowCirTime = 0;
	private bool isShowCircle = false;
	/// <summary>
	/// Seconds used both for the ring fade and scale tweens in ShowCircle and for the window in
	/// which Update keeps raising the rotation durations.
	/// </summary>
	private float mShowCirDur = 1.1f;
	/// <summary>
	/// Rotation duration last written by Update: 3 at the start of the window, rising to about 14
	/// at 1.1 s.
	/// </summary>
	private float mdura = 0;
	/// <summary>
	/// Ten match-result slots; UpdateWinStatus indexes it from 0 to 9, so all ten entries must be
	/// assigned.
	/// </summary>
	public GameObject[] WinObjArray = new GameObject[10];
	/// <summary>
	/// Pool of reward item objects. Start seeds it with ItemModel itself, and OnShowGetItems only
	/// grows it and hides the surplus.
	/// </summary>
	private List<GameObject> ItemObjList = new List<GameObject>();
	/// <summary>
	/// Pool of reward buttons, seeded with BtnModel and managed like ItemObjList.
	/// </summary>
	private List<GameObject> BtnObjList = new List<GameObject>();
	
	public GameObject BattleGets;
	public GameObject ExpCut;
	public GameObject LvUpPanel;
	public GameObject GetsPanel;
	public GameObject GetItem;
	public GameObject LeagueChange;
	
	public UISprite BaseExp;
	public UISprite MoreExp;
	public UISprite LvUpBar;
	
	/// <summary>
	/// Seven earnings rows indexed 0 to 6. Row 1 is activity money, row 2 is first win, and row 3
	/// is always hidden by UpdateBattleGets and always skipped by GetGoldAnima.
	/// </summary>
	public GameObject[] GetMoneyItem = new GameObject[7];
	public UILabel TotleGet;
	public UILabel StrengthScore;
	public UILabel AddExp;
	public UILabel LvLabel;
	public UILabel MaxExpLabel;
	public UILabel LvChangLabel;
	public GameObject AddExpOff;
	/// <summary>
	/// Up to five unlock messages. UpdateLvUpUnlockFunc fills them and GetNewFuncAnima fades them
	/// in one by one.
	/// </summary>
	public UILabel[] UnLuckLabels = new UILabel[5];
	public UIWidget LvUpoff;
	public GameObject GetForG;
	public GameObject UnlockForG;
	public UILabel ActAddRate;
	public UILabel VipAddRate;
	public UILabel DoubleCardAddRate;
	public UILabel MonCardAddRate;
	public UILabel baseLabel;
	public UILabel activityLabel;
	public UILabel FirstwinLabel;
	public UILabel VipLabel;
	public UILabel MoreMoneyLabel;
	public UILabel CardsLabel;
	public UILabel VipTipLabel;
	public UILabel CardTipLabel;
	public GameObject GoVipButton;
	public GameObject GoDoubleButton;
	public GameObject GoCardButton;
	public GameObject GoOnButton;
	public GameObject GoHallBtn;
	
	
	
	private GameObject AskMessage;
	private GameObject NoticeMessage;
	private GameObject RequestMessage;
	private GameObject TheRequestWindow;
	private GameObject LineUpMessage;
	private GameObject InputMessage;
	private GameObject TitleMessage;
	public UILabel AchLab;
	public UILabel TitleLab;
	public UILabel AchScoreLab;
	public UILabel GetMoneyLab;
	public UISprite AchIcon;
	
	private UILabel AskContent;
	private UILabel NoticeContent;
	private UILabel LineUpPos;
	private UILabel[] AllLabelList;
	
	/// <summary>
	/// Click callbacks for the reward buttons. OnShowGetItems rebuilds this list so that entry i
	/// belongs to button i, and OnClickGetItem looks callbacks up by that index.
	/// </summary>
	private List<OnNormalEvent> MsRList = new List<OnNormalEvent>();
	
	private GameObject LvFBIcon;
	private GameObject GetFBIcon;
	
	/// <summary>
	/// Callback for the Notice window; OnPressOK calls it once and then clears it.
	/// </summary>
	private OnBoolEvent NoticeRetuen = null;
	/// <summary>
	/// Callback for the Ask window; OnPressYes and OnPressNO pass the answer and then null it, so
	/// each prompt delivers one answer.
	/// </summary>
	private OnBoolEvent MessageReturn = null;
	/// <summary>
	/// Callback for the text input window; OnPressComfirm calls it with the typed value.
	/// </summary>
	private OnStringEvent MessageStringReturn = null;
	private string DisPosingName;
	/// <summary>
	/// ID of the player request currently on screen. An empty value means none, and that is what
	/// lets CheckNewRequest take the next one.
	/// </summary>
	private string DisPosingID = string.Empty;
	
	private UILabel InputTitle;
	private UIInput InputNotice;
	/// <summary>
	/// Title given to OnShowCommonInputWindow; OnPressComfirm compares it to decide whether the
	/// bad-word check applies.
	/// </summary>
	private string NoticeStr;
	
	public UILabel StringNotice;
	public GameObject StrMoveObj;
	private TweenAlpha StringNoticePos;
	
	private CommonAlert AlertAskMessage;
	private CommonAlert AlertNoticeMessage;
	private CommonAlert AlertLineUpMessage;
	private CommonAlert GetTitleAlert;
	
	/// <summary>
	/// Queue of floating notices. The head stays in the list while it animates and is removed only
	/// in AnimaFinsh.
	/// </summary>
	private List<string> StringNoticeList = new List<string>();
	/// <summary>
	/// True while no floating notice is animating; Update starts the next notice only while this is
	/// set.
	/// </summary>
	private bool IsAnima = true;
	/// <summary>
	/// Next earnings row for GetGoldAnima, from 0 to 6; it resets to 0 when the sequence ends.
	/// </summary>
	private byte GetItemIndex;
	/// <summary>
	/// Next unlock label for GetNewFuncAnima.
	/// </summary>
	private byte NewFuncIndex;
	/// <summary>
	/// Offset added to the latest match slot's position to place the fight-status effect; the win
	/// and loss offsets differ.
	/// </summary>
	private Vector3 WinEffectOffset = new Vector3(0f,-35f,0f);
	private Vector3 LoseEffectOffset = new Vector3(0f,-10f,0f);
	
	
	/// <summary>
	/// Total experience rewarded for this battle; moreExpRest holds the part not yet animated.
	/// </summary>
	private int moreExp;
	private int moreExpRest;
	/// <summary>
	/// Level index whose bar is animating, one less than the displayed level, as passed to
	/// GetLvMaxExp.
	/// </summary>
	private byte AnimaLv;
	/// <summary>
	/// Experience already in the bar at AnimaLv when the next animation segment starts.
	/// </summary>
	private int nowhaveExp;
	
	/// <summary>
	/// Type of the popup now showing; the league animation steps read it to choose their branch.
	/// </summary>
	private GUIGlobal.theMessageType NowMsgType;	
	
	void Start () {
		
		// Outside the Malaysia area version, the two share icons are looked up by name and hidden
		// if they exist.
		if(GameMain.shared.AreaVersion != GUIGlobal.VersionsID.Versions_Malaysia)
		{
			LvFBIcon = GameObject.Find("LvFBIcon");
			GetFBIcon = GameObject.Find("GetFBIcon");
			if(LvFBIcon != null)
			{
				LvFBIcon.SetActive(false);
			}
			if (GetFBIcon != null)
			{
				GetFBIcon.SetActive(false);
			}
		}
		
		// Labels are collected before the windows below are deactivated. GetComponentsInChildren
		// without includeInactive skips inactive objects, so a label already inactive at this
		// point is never refreshed by UpdateLabelLanguage.
		AllLabelList = GameObject.Find ("MessageBar_Anchor").GetComponentsInChildren<UILabel>();
		// GameObject.Find does not return inactive objects, so these lookups must stay ahead of
		// the SetActive(false) calls further down.
		LineUpMessage = GameObject.Find ("Line_UpMessage");
		AskMessage = GameObject.Find ("AskMessage");
		TitleMessage = GameObject.Find ("TitleDesMessage");
		InputMessage = GameObject.Find ("CommondInputMessage");
		LineUpPos = GameObject.Find ("LineUpLabel").GetComponent<UILabel>();
		AskContent = GameObject.Find ("AskContent").GetComponent<UILabel>();
		NoticeMessage = GameObject.Find ("NoticeMessage");
		NoticeContent = GameObject.Find ("NoticeContent").GetComponent<UILabel>();
		RequestMessage = GameObject.Find("RequestMessage");
		TheRequestWindow = GameObject.Find("TheRequestWindow");
		
		InputTitle = GameObject.Find ("CommInputTitle").GetComponent<UILabel>();
		InputNotice = GameObject.Find ("CommonInpt").GetComponent<UIInput>();
		
		StrMoveObj.SetActive (false);
		GetCircle1.alpha = 0f;
		GetCircle2.alpha = 0f;
		
		// The templates become the first pooled entries, so a single item or button reuses the
		// template object itself.
		ItemObjList.Add(ItemModel);
		BtnObjList.Add(BtnModel);
		GetEffect.SetActive(false);
		
		// The CommonAlert components are cached while their windows are still active.
		AlertAskMessage = AskMessage.GetComponent<CommonAlert>();
		AlertLineUpMessage = LineUpMessage.GetComponent<CommonAlert>();
		AlertNoticeMessage = NoticeMessage.GetComponent<CommonAlert>();
		GetTitleAlert = TitleMessage.GetComponent<CommonAlert>();
		
		AskMessage.SetActive (false);
		NoticeMessage.SetActive (false);
		TitleMessage.SetActive (false);
		LineUpMessage.SetActive (false);
		InputMessage.SetActive (false);
		
		BattleGets.SetActive (false);
		LeagueChange.SetActive (false);
		GetItem.SetActive (false);
		
		// Shows a player request at once if one is already queued.
		CheckNewRequest();
		
		// Registers this instance as the shared message bar; OnDestroy clears the reference.
		GUIGlobal.UIGlobal.theMessageBarControl = this;
		// Punctuation in the input box is turned off only for the Malaysia area version.
		InputNotice.UsePunctuation = GameMain.gamemain.AreaVersion == GUIGlobal.VersionsID.Versions_Malaysia ? false : true;
		// Submitting the input field runs the same handler as the confirm button.
		EventDelegate.Add(InputNotice.onSubmit,OnPressComfirm);
		CloseAllMsgView();
	}
	
	void Update () {
		// A notice starts only after the previous one has finished: StringNoticeAnima clears
		// IsAnima, and AnimaFinsh sets it again.
		if(StringNoticeList.Count > 0 && IsAnima)
		{
			StringNoticeAnima(StringNoticeList[0]);
		}
		if(isShowCircle)
		{
			if(Time.time - mShowCirTime <= mShowCirDur)
			{
				// The duration grows linearly with elapsed time, so both rings turn more slowly.
				// At 0.5 s it is 3 + 10 × 0.5 = 8, and at 1.1 s it reaches 14.
				mdura = 3 + 10 * (Time.time - mShowCirTime);
				Ro1.duration = mdura;
				Ro2.duration = mdura;
			}
			else
			{
				// Once mShowCirDur has passed, the last duration stays as it is.
				isShowCircle = false;
			}
		}
	}
	
	/// <summary>
	/// Opens one popup chosen by type. Content is the text for Notice, Ask, LineUp and the league
	/// types, and ReceiveEvent is kept only for Notice and Ask.
	/// </summary>
	public void OnShowMessage(GUIGlobal.theMessageType type,string Content,OnBoolEvent ReceiveEvent)
	{
		// Any delayed CloseAllMsgView left by a previous window is cancelled first. This happens
		// even when the request is then refused.
		if(IsInvoking("CloseAllMsgView"))
		{
			CancelInvoke("CloseAllMsgView");
		}
		// Only one popup at a time: while the flag is set, the new message is dropped and
		// ReceiveEvent is never called.
		if(GUIGlobal.UIGlobal.ShowingMessageBar)
		{
			return;
		}
		GUIGlobal.UIGlobal.ShowingMessageBar = true;
		this.gameObject.SetActive(true);
		
		NowMsgType = type;
		if(type == theMessageType.Notice)
		{
			NoticeRetuen = ReceiveEvent;
			NoticeContent.text = Content;
			// OnPressOK later calls the stored Notice callback.
			AlertNoticeMessage.OpenMessageWindow();
			GUIGlobal.UIGlobal.PlaySE(300016);
		}
		else if(type == theMessageType.Ask)
		{
			MessageReturn = ReceiveEvent;
			AskContent.text = Content;
			AlertAskMessage.OpenMessageWindow();
			GUIGlobal.UIGlobal.PlaySE(300018);
		}
		else if(type == theMessageType.LineUp)
		{
			// LineUp ignores ReceiveEvent. IsLineUp stays set until CloseLineUpView or
			// OnClickCancelLineUp.
			LineUpPos.text = Content;
			AlertLineUpMessage.OpenMessageWindow();
			GUIGlobal.UIGlobal.PlaySE(300016);
			GUIGlobal.UIGlobal.IsLineUp = true;
		}
		else if(type == theMessageType.SingleBackValue)
		{
			// SingleBackValue shows the earnings panel rather than the level-up panel and starts
			// the reward animations.
			GUIGlobal.UIGlobal.PlaySE(300038);
			GUIGlobal.UIGlobal.IsShowBattleGets = false;
			GetsPanel.SetActive(true);
			BattleGets.SetActive (true);
			LvUpPanel.SetActive(false);
			UpdateBattleGets();
		}
		else if(type == theMessageType.TitleGet)
		{
			// TitleGet reads the GetTitle list, not Content.
			UpdateGetTitleInfo();
		}
		else if(type>=theMessageType.LeagueCanPromote && type <= theMessageType.LeagueSetLv)
		{
			UpdateLeagueChangeInfo(type,Content);
		}
		else
		{
			// Unrecognized types release the flag so that later messages are not blocked.
			GUIGlobal.UIGlobal.ShowingMessageBar = false;
		}
	}
	
	//升段处理
	private void UpdateLeagueChangeInfo(GUIGlobal.theMessageType type,string notice)
	{
		// The left side (OneIcon, OneLvsp, OneLvLab) and the right side (TwoIcon, TwoLvsp,
		// TwoLvLab) are filled from League, the player's current rank. LeagueLv must be 1 to 5
		// because LeagueLvColor is indexed with LeagueLv - 1.
		NoticeLab.text = notice;
		switch(type)
		{
		case GUIGlobal.theMessageType.LeagueCanPromote:
			TwoIcon.IsGray = false;
			TwoLvsp.IsGray = false;
			OneIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			OneLvsp.spriteName = "Lv" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
			OneLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv - 1];
			OneLvLab.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
			
			// At sub-level 5 the target is level 1 of the next league; for example, League 2 Lv 5
			// shows League3 with Lv1. From league 5 the target shows no level sprite.
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv == 5)
			{
				TwoIcon.spriteName = "League" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League+1);
				if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 5)
				{
					TwoLvsp.enabled = false;
				}
				else
				{
					TwoLvsp.enabled = true;
					TwoLvsp.spriteName = "Lv1";
					TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[0];
				}
				TwoLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt((ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League+1),1);
			}
			else
			{
				TwoIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
				TwoLvsp.spriteName = "Lv" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv+1);
				TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[(int)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv)];
				TwoLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League,(ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv+1));
			}
			
			TitleFlash.SetActive(true);
			TitleFm.spriteName = "WinTitle";
			TitleLight.spriteName = "TitleLightWin";
			LeagueTitleLab.text = GUIGlobal.UIGlobal.GetMessageStr(5070);
			break;
		// Demotion fills only the right side, with the new rank; ShowLeagueIcon centres it and
		// never shows the left side.
		case GUIGlobal.theMessageType.LeagueDemotion:
			TwoIcon.IsGray = false;
			TwoLvsp.IsGray = false;
			TwoIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			TwoLvsp.spriteName = "Lv" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
			TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv - 1];
			TwoLvLab.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
			TitleFlash.SetActive(false);
			TitleLight.spriteName = "TitleLightLose";
			TitleFm.spriteName = "LoseTitle";
			LeagueTitleLab.text = GUIGlobal.UIGlobal.GetMessageStr(5069);
			break;
		case GUIGlobal.theMessageType.LeaguePromoted:
			TwoIcon.IsGray = false;
			TwoLvsp.IsGray = false;
			TwoIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			// League 6 has no sub-level sprite.
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 6)
			{
				TwoLvsp.enabled = false;
			}
			else
			{
				TwoLvsp.enabled = true;
				TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv-1];
				TwoLvsp.spriteName = "Lv" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
			}
			TwoLvLab.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
			// The previous rank is worked out backwards. At Lv 1, or in league 6, it was Lv 5 of
			// the league below (League 3 Lv 1 gives League 2 Lv 5). Otherwise it was one sub-level
			// lower in the same league (League 3 Lv 4 gives Lv 3, colour index 2).
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv == 1 || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 6)
			{
				OneIcon.spriteName = "League" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League-1);
				OneLvsp.spriteName = "Lv5";
				OneLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[4];
				OneLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt((ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League-1),5);
			}
			else
			{
				OneLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv-2];
				OneIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
				OneLvsp.spriteName = "Lv" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv-1);
				OneLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League,(ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv - 1));
			}
			TitleFlash.SetActive(true);
			TitleLight.spriteName = "TitleLightWin";
			TitleFm.spriteName = "WinTitle";
			LeagueTitleLab.text = GUIGlobal.UIGlobal.GetMessageStr(5066);
			break;
		// A failed promotion shows the current rank on the left and the missed target greyed out
		// on the right, worked out as in LeagueCanPromote.
		case GUIGlobal.theMessageType.LeaguePromotedFail:
			OneIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			OneLvsp.spriteName = "Lv"+GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
			OneLvLab.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
			OneLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv - 1];
			TwoIcon.IsGray = true;
			TwoLvsp.IsGray = true;
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv == 5)
			{
				TwoIcon.spriteName = "League" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League+1);
				if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 5)
				{
					TwoLvsp.enabled = false;
				}
				else
				{
					TwoLvsp.enabled = true;
					TwoLvsp.spriteName = "Lv1";
					TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[0];
				}
				TwoLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt((ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League+1),1);
			}
			else
			{
				TwoIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
				TwoLvsp.spriteName = "Lv" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv+1);
				TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[(int)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv)];
				TwoLvLab.text = GUIGlobal.UIRankGlobal.GUIOnGetLeagueLevelTxt(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League,(ushort)(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv+1));
			}
			TitleFlash.SetActive(false);
			TitleLight.spriteName = "TitleLightLose";
			TitleFm.spriteName = "LoseTitle";
			LeagueTitleLab.text = GUIGlobal.UIGlobal.GetMessageStr(5067);
			break;
		case GUIGlobal.theMessageType.LeagueSetLv:
			TwoIcon.IsGray = false;
			TwoLvsp.IsGray = false;
			TwoIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			TwoLvsp.spriteName = "Lv" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
			TwoLvsp.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv - 1];
			TwoLvLab.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.Stage;
			
			TitleFlash.SetActive(true);
			TitleFm.spriteName = "WinTitle";
			TitleLight.spriteName = "TitleLightWin";
			LeagueTitleLab.text = GUIGlobal.UIGlobal.GetMessageStr(5068);
			break;
		// Any other type in the range releases the flag, calls ShowMessageBar and skips the
		// animation.
		default:
			GUIGlobal.UIGlobal.ShowingMessageBar = false;
			GUIGlobal.UIGlobal.ShowMessageBar();
			return;
		}
		// Every handled case then plays the same timed reveal.
		LeagueAnimation();
	}

	private void LeagueAnimation()
	{
		//初始化
		TitleShowAni.transform.localScale = Vector3.zero;
		// Every piece starts hidden and the title starts at zero scale, so each show replays from
		// the same state.
		TitleOff.SetActive(false);
		TitleShowAni.alpha = 1;
		OneLeague.SetActive(false);
		TwoLeague.SetActive(false);
		AnimaOff.SetActive(false);
		ToArrow.SetActive(false);
		LightCircle.gameObject.SetActive(false);
		OKBtnObj.SetActive(false);
		LeagueChange.SetActive(true);
		
		// Demotion and failed promotion keep the flash off. The title then grows to 1.5× over 0.3
		// s, and at 0.25 s FaketheLight takes over.
		if(NowMsgType == GUIGlobal.theMessageType.LeagueDemotion || NowMsgType == GUIGlobal.theMessageType.LeaguePromotedFail)
		{
			TitleFlash.SetActive(false);
		}
		else
		{
			TitleFlash.SetActive(true);
		}
		
		//主标开始放大
		TweenScale.Begin(TitleShowAni.gameObject,0.3f,new Vector3(1.5f,1.5f,1.5f));
		
		//主标处理
		Invoke("FaketheLight",0.25f);
	}
	
	//Light标处理
	private void FaketheLight()
	{
		// This overlaps the growth tween by 0.05 s; the new TweenScale takes over the same object.
		// ShowLeagueIcon follows 0.2 s later.
		TitleOff.SetActive(true);
		TweenAlpha.Begin(TitleShowAni.gameObject,0.2f,0);
		TweenScale.Begin(TitleShowAni.gameObject,0.2f,new Vector3(0.6f,0.6f,0.6f));
		//等级图标处理
		Invoke("ShowLeagueIcon",0.2f);
	}
	
	private void ShowLeagueIcon()
	{
		// Demotion and SetLv show one centred icon and skip the arrow.
		if(NowMsgType == GUIGlobal.theMessageType.LeagueDemotion || NowMsgType == GUIGlobal.theMessageType.LeagueSetLv)
		{
			TwoLeague.transform.localPosition = Vector3.zero;
			ShowTwoLeagueIcon();
			return;
		}
		// Otherwise the left icon at x = -140 pops in from 1.5× scale, the arrow follows 0.15 s
		// later, and then the right icon at x = +140.
		TwoLeague.transform.localPosition = new Vector3(140f,0,0);
		OneLeague.transform.localPosition = new Vector3(-140f,0,0);
		OneLeague.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		OneLeague.SetActive(true);
		TweenScale.Begin(OneLeague,0.2f,Vector3.one);
		Invoke("ShowArrow",0.15f);
	}
	
	private void ShowArrow()
	{
		ToArrow.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		ToArrow.SetActive(true);
		TweenScale.Begin(ToArrow,0.2f,Vector3.one);
		Invoke("ShowTwoLeagueIcon",0.15f);
	}
	
	private void ShowTwoLeagueIcon()
	{
		TwoLeague.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		TwoLeague.SetActive(true);
		TweenScale.Begin(TwoLeague,0.2f,Vector3.one);
		// CanPromote, Demotion and PromotedFail go straight to the OK button; Promoted and SetLv
		// first play the light ring.
		if(NowMsgType == GUIGlobal.theMessageType.LeagueCanPromote || NowMsgType == GUIGlobal.theMessageType.LeagueDemotion || NowMsgType == GUIGlobal.theMessageType.LeaguePromotedFail)
		{
			Invoke("ShowBtn",0.15f);
		}
		else
		{
			Invoke("ShowTwoLightCircle",0.2f);
		}
	}
	
	private void ShowTwoLightCircle()
	{
		// The ring grows from 0.8× to 2× and fades to 0.3 alpha over 0.3 s. At 0.25 s it is hidden
		// and AnimaOff is shown, and the button appears at 0.3 s.
		LightCircle.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		LightCircle.alpha = 1;
		LightCircle.gameObject.SetActive(true);
		TweenAlpha.Begin(LightCircle.gameObject,0.3f,0.3f);
		TweenScale.Begin(LightCircle.gameObject,0.3f,new Vector3(2,2,2));
		Invoke("ShowBtn",0.3f);
		Invoke("ShowTwoLightPoint",0.25f);
	}
	
	private void ShowTwoLightPoint()
	{
		LightCircle.gameObject.SetActive(false);
		AnimaOff.SetActive(true);
	}
	
	private void ShowBtn()
	{
		OKBtnObj.SetActive(true);
	}
	
	//关闭等级提升界面
	private void OnClickCloseLeague()
	{
		// Releases the flag and calls ShowMessageBar at once, while CloseAllMsgView is scheduled
		// one second later. A show method called in that second cancels the scheduled call.
		GUIGlobal.UIGlobal.PlaySE(300001);
		LeagueChange.SetActive(false);
		Invoke ("CloseAllMsgView",1f);
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
		GUIGlobal.UIGlobal.ShowMessageBar();
	}
	
	private void UpdateOneReward(Transform TemTrans,GUIGlobal.GetItemType prize)
	{
		string urlstr = string.Empty;
		Color Tcolor = new Color();
		
		//特效
		Transform EffectTran = TemTrans.FindChild("Effect");
		// The rotating effect starts hidden and is turned on only for tinted magic stones and for
		// skins.
		EffectTran.gameObject.SetActive(false);
		// Magic stones use the bare IconID as the sprite name and take their colour from quality.
		// Other items use "Things" + IconID with a white name.
		if(prize.Item.UIType == UICache.HallItemUIType.MagicStone)
		{
			urlstr = prize.Item.Item.IconID.ToString();
			UICache.MagicStone Getstone = UICache.MagicStoneCache.FindStone((int)(prize.Item.Item.ID));
			// Qualities not listed here leave Tcolor at its zero-initialized value.
			switch(Getstone.Quality)
			{
			case 1:
				Tcolor = GUIGlobal.UIColorGlobal.MSWrite;
				break;
			case 2:
				Tcolor = GUIGlobal.UIColorGlobal.MSBlue;
				break;
			case 3:
				Tcolor = GUIGlobal.UIColorGlobal.MSPurple;
				break;
			case 11:
				Tcolor = GUIGlobal.UIColorGlobal.LittleMcS;
				break;
			case 12:
				Tcolor = GUIGlobal.UIColorGlobal.BigMS;
				break;
			default:
				break;
			}
			// Quality 1 shows no rotating effect.
			if(Getstone.Quality != 1)
			{
				EffectTran.FindChild("Rotate_Top").GetComponent<UISprite>().color = Tcolor;
				EffectTran.FindChild("Rotate_Bottom").GetComponent<UISprite>().color = Tcolor;
				EffectTran.gameObject.SetActive(true);
			}
		}
		else
		{
			urlstr = "Things" + prize.Item.Item.IconID.ToString ();
			Tcolor = Color.white;
		}
		
		// Skins always get the effect with a fixed Color32 tint, which replaces any tint set
		// above.
		if(prize.Item.UIType == UICache.HallItemUIType.HallSkin)
		{
			Color32 sColor = new Color32(186,123,0,255);
			EffectTran.FindChild("Rotate_Top").GetComponent<UISprite>().color = sColor;
			EffectTran.FindChild("Rotate_Bottom").GetComponent<UISprite>().color = sColor;
			EffectTran.gameObject.SetActive(true);
		}
		Transform Flash  = TemTrans.FindChild("Flash");
		// Heroes and skins restart the flash tween from its beginning so it replays on each show;
		// other items stop it.
		if(prize.Item.UIType == UICache.HallItemUIType.HallHero || prize.Item.UIType == UICache.HallItemUIType.HallSkin)
		{
			Flash.gameObject.SetActive(true);
			Flash.GetComponent<TweenAlpha>().ResetToBeginning();
			Flash.GetComponent<TweenAlpha>().enabled = true;
		}else
		{
			Flash.gameObject.SetActive(false);
			Flash.GetComponent<TweenAlpha>().enabled = false;
		}
		
		TemTrans.FindChild("Count").GetComponent<UILabel>().text = prize.count.ToString();
		TemTrans.FindChild("Icon").GetComponent<UISprite>().spriteName = urlstr;
		TemTrans.FindChild("Name").GetComponent<UILabel>().text = prize.Item.Item.Name;
		TemTrans.FindChild("Name").GetComponent<UILabel>().color = Tcolor;
	}
	
	/// <summary>
	/// Shows a reward list with optional buttons, reusing pooled objects. Unlike OnShowMessage, it
	/// does not refuse when another popup holds the flag; it takes the flag.
	/// </summary>
	public void OnShowGetItems(List<GUIGlobal.GetItemType> ItemList,List<GUIGlobal.GetItemBtnType> BtnList)
	{
		if(IsInvoking("CloseAllMsgView"))
		{
			CancelInvoke("CloseAllMsgView");
		}
		this.gameObject.SetActive(true);
		MsRList.Clear();
		
		if(!GUIGlobal.UIGlobal.ShowingMessageBar)
		{
			GUIGlobal.UIGlobal.ShowingMessageBar = true;
		}
		
		
		// The pool only grows. With 3 items and a pool of 1, clones for indices 1 and 2 are made
		// from ItemModel under the same parent.
		if(ItemObjList.Count < ItemList.Count)
		{
			for(int i = ItemObjList.Count;i < ItemList.Count;i++)
			{
				GameObject TemObj = (GameObject)Instantiate(ItemModel,ItemModel.transform.position,Quaternion.identity);
				TemObj.transform.parent = ItemModel.transform.parent;
				TemObj.transform.localScale = ItemModel.transform.localScale;
				TemObj.name = GUIGlobal.UIGlobal.GetGameObjName("Item",i,ItemList.Count);
				TemObj.SetActive(true);
				ItemObjList.Add(TemObj);
			}
		}
		
		if(BtnObjList.Count < BtnList.Count)
		{
			for(int i = BtnObjList.Count; i < BtnList.Count;i++)
			{
				GameObject TemObj = (GameObject)Instantiate(BtnModel,BtnModel.transform.position,Quaternion.identity);
				TemObj.transform.parent = BtnModel.transform.parent;
				TemObj.transform.localScale = BtnModel.transform.localScale;
				TemObj.name = GUIGlobal.UIGlobal.GetGameObjName("btn",i,BtnList.Count);
				TemObj.SetActive (true);
				BtnObjList.Add(TemObj);
			}
		}
		
		// Every pooled object is visited: the first ItemList.Count are shown and filled, and the
		// rest are hidden.
		for(int i =0;i<ItemObjList.Count;i++)
		{
			if(i<ItemList.Count)
			{
				ItemObjList[i].SetActive(true);
				UpdateOneReward(ItemObjList[i].transform,ItemList[i]);
			}else
			{
				ItemObjList[i].SetActive(false);
			}
		}
		for(int i = 0;i<BtnObjList.Count;i++)
		{
			if(i<BtnList.Count)
			{
				// The callback index matches the button index, which OnClickGetItem depends on.
				MsRList.Add(BtnList[i].onClick);
				BtnObjList[i].SetActive(true);
				UpdateOneBtn(BtnObjList[i].transform,BtnList[i]);
			}
			else
			{
				BtnObjList[i].SetActive(false);
			}
		}
		GUIGlobal.UIGlobal.ToGride(ItemModel);
		GUIGlobal.UIGlobal.ToGride(BtnModel);
		
		//初始化
		ShowAniSp.alpha = 1;
		// The burst sprite scales from 0 to 1.5× over 0.15 s. FakeAniSp then fades it out while
		// opening the alert, and ShowCircle starts 0.3 s later.
		ShowAniSp.transform.localScale = Vector3.zero;
		GetItemAlert.gameObject.SetActive(false);
		GetItem.SetActive(true);
		//动画开始
		TweenScale.Begin(ShowAniSp.gameObject,0.15f,new Vector3(1.5f,1.5f,1.5f));
		// Cancelling a pending FakeAniSp leaves only one in flight when rewards are shown twice in
		// quick succession.
		if(IsInvoking("FakeAniSp"))
		{
			CancelInvoke("FakeAniSp");
		}
		Invoke("FakeAniSp",0.15f);
	}
	
	private void FakeAniSp()
	{
		if(IsInvoking("FakeAniSp"))
		{
			CancelInvoke("FakeAniSp");
		}
		GetEffect.SetActive(true);
		TweenAlpha.Begin(ShowAniSp.gameObject,0.15f,0);
		TweenScale.Begin(ShowAniSp.gameObject,0.15f,new Vector3(0.6f,0.6f,0.6f));
		GetItemAlert.gameObject.SetActive(true);
		GetItemAlert.OpenMessageWindow();
		Invoke("ShowCircle",0.3f);
	}
	
	private void ShowCircle()
	{
		if(IsInvoking("ShowCircle"))
		{
			CancelInvoke("ShowCircle");
		}
		// The rings reset to full size and alpha, then fade and grow to 4× over mShowCirDur.
		// Setting isShowCircle and mShowCirTime starts the duration ramp in Update.
		GetCircle1.transform.localScale = Vector3.one;
		GetCircle2.transform.localScale = Vector3.one;
		GetCircle1.alpha = 1;
		GetCircle2.alpha = 1;
		Ro1.duration = 3;
		Ro2.duration = 3;
		TweenAlpha.Begin(GetCircle1.gameObject,mShowCirDur,0).animationCurve = new AnimationCurve(new UnityEngine.Keyframe(0,0,0,1),new UnityEngine.Keyframe(0.8f,0.8f,0.8f,0.6f),new UnityEngine.Keyframe(1,1,1,0));
		TweenAlpha.Begin(GetCircle2.gameObject,mShowCirDur,0).animationCurve = new AnimationCurve(new UnityEngine.Keyframe(0,0,0,1),new UnityEngine.Keyframe(0.8f,0.8f,0.8f,0.6f),new UnityEngine.Keyframe(1,1,1,0));;
		TweenScale.Begin(GetCircle1.gameObject,mShowCirDur,new Vector3(4f,4f,4f));
		TweenScale.Begin(GetCircle2.gameObject,mShowCirDur,new Vector3(4f,4f,4f));
		isShowCircle = true;
		mShowCirTime = Time.time;
	}
	
	private void UpdateOneBtn(Transform TemTrans,GUIGlobal.GetItemBtnType btn)
	{
		UILabel btnlab = TemTrans.FindChild("btnlab").GetComponent<UILabel>();
		UISprite ScrBtn = TemTrans.FindChild("btnIcon").GetComponent<UISprite>();
		// The label always takes LabStr; the icon is shown only when SpName is non-empty.
		if(btnlab != null)
		{
			btnlab.text = btn.LabStr;
		}
		if(!string.IsNullOrEmpty(btn.SpName)&&ScrBtn != null)
		{
			ScrBtn.spriteName = btn.SpName;
			ScrBtn.enabled = true;
		}
		else
		{
			ScrBtn.enabled = false;
		}
	}
	
	public void OnClickGetItem(GameObject obj)
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		int i;
		// The button index comes from the first three characters of the clicked object's name. A
		// shorter name makes Substring throw, and a non-numeric or out-of-range index skips the
		// callback.
		if(int.TryParse(obj.name.Substring(0,3),out i))
		{
			if(i < MsRList.Count)
			{
				if(MsRList[i] != null)
				{
					MsRList[i]();
				}
			}
		}
		// The alert closes whether or not a callback ran.
		GetItemAlert.CloseMessageWindow();
		GetEffect.SetActive(false);
		Invoke("CloseAllMsgView",1);
		
	}
	
	public void OnCloseGetItem()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		GetItemAlert.CloseMessageWindow();
		GetEffect.SetActive(false);
		Invoke ("CloseAllMsgView",1f);
	}
	

	/////////////////////称号获得显示////////////////
	
	private void UpdateGetTitleInfo()
	{
		// Titles are shown one at a time from the front of GetTitle, which is consumed as they
		// show. With none left, the flag is released.
		if(GUIGlobal.UIPlayerGlobal.GetTitle.Count > 0)
		{
			GUIGlobal.UIGlobal.PlaySE(300016);
			TitleLab.text = string.IsNullOrEmpty(GUIGlobal.UIPlayerGlobal.GetTitle[0].TitleName) ? string.Empty:GUIGlobal.UIPlayerGlobal.GetTitle[0].TitleName;
			
			AchLab.text = string.IsNullOrEmpty(GUIGlobal.UIPlayerGlobal.GetTitle[0].AchievementName) ? string.Empty:GUIGlobal.UIPlayerGlobal.GetTitle[0].AchievementName;
			AchIcon.spriteName = "Ach" + GUIGlobal.UIPlayerGlobal.GetTitle[0].ID;
			AchScoreLab.text = GUIGlobal.UIPlayerGlobal.GetTitle[0].LastStepScore.ToString()			;
			GetMoneyLab.text = GUIGlobal.UIPlayerGlobal.GetTitle[0].LastStepReward.ToString();
			
			GUIGlobal.UIPlayerGlobal.GetTitle.RemoveAt(0);
			GetTitleAlert.OpenMessageWindow();

		}else
		{
			GUIGlobal.UIGlobal.ShowingMessageBar = false;
			Invoke ("CloseAllMsgView",1f);
		}
		
	}
	
	private void OnClickCloseTitleGet()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		//点击关闭时 还有称号要显示
		
		if(GUIGlobal.UIPlayerGlobal.GetTitle.Count > 0)
		{
			// The window stays open and is refilled with the next queued title.
			UpdateGetTitleInfo();
		}
		else
		{
			// isGetTitle is cleared and the window closed only once the queue is empty.
			GUIGlobal.UIPlayerGlobal.isGetTitle = false; 
			GetTitleAlert.CloseMessageWindow();
			Invoke ("CloseAllMsgView",1f);
		}
	}
	
	////////////////////////////////////BattleGetsPanel
	
	private void UpdateHonerPanel()
	{
		// The bar is 240 px wide at 100 glory, in integer math: GloryCount 50 gives 50 × 240 / 100
		// = 120.
		HonerBar.width = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount*240/100;
		HonerPointLab.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(5065),GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.GloryCount);
	}
	
	private void UpdateWinStatus()
	{
		int allWinNum = 0;
		// RankMatch holds one code per match: 0 means not played (the slot shows but its mark is
		// hidden), 1 means win, and anything above 1 means loss. Only the first 3, 5 or 10 slots
		// show for LeagueType 3, 4 or 2; any other type hides them all.
		for(int i = 0;i<10;i++)
		{
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count > i)
			{
				if((GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 3 && i<(int)3) ||
				   (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 4 && i<(int)5) ||
				   (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 2 && i < (int)10))
				{
					WinObjArray[i].SetActive(true);
					UISprite HadFight = WinObjArray[i].transform.FindChild("Sat").GetComponent<UISprite>();
					if(HadFight != null)
					{
						HadFight.spriteName = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i] > 1 ? "lose":"win";
						if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[i] == 0)
						{
							HadFight.enabled = false;
						}
						else
						{
							HadFight.enabled = true;
							// allWinNum counts every played entry, wins and losses alike.
							allWinNum ++;
						}
					}
				}
				else
				{
					WinObjArray[i].SetActive(false);
				}
			}
			else
			{
				WinObjArray[i].SetActive(false);
			}
		}
		GUIGlobal.UIGlobal.ToGride(WinObjArray[0]);
		// The latest result is taken as RankMatch[allWinNum - 1], which assumes played matches
		// fill the list from the front. For example, type 4 with [1,2,1,0,0] gives 3, and
		// RankMatch[2] = 1 puts the win sprite, moving up, at slot 2 plus (0,-35,0).
		if(allWinNum> 0 && allWinNum <= 10)
		{
			FightStatusE.SetActive(true);
			StainedMoveBehaviour TemStainedMoveBeha = FightStatusE.GetComponent<StainedMoveBehaviour>();
			if(TemStainedMoveBeha != null)
			{
				if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[allWinNum -1] > 1)
				{
					TemStainedMoveBeha.MoveDirection = StainedMoveBehaviour.Directions.Down;
				}
				else
				{
					TemStainedMoveBeha.MoveDirection = StainedMoveBehaviour.Directions.Up;
				}
			}
			FightStatusE.transform.localPosition = WinObjArray[allWinNum - 1].transform.localPosition + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[allWinNum-1] > 1 ? LoseEffectOffset : WinEffectOffset);
			FightSatSp.spriteName = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch[allWinNum - 1] >1 ? "LoseF":"WinF";
		}
		else
		{
			FightStatusE.SetActive(false);
		}
		//战斗胜利场数次
		string FightNum;
		// For a LeagueType other than 2, 3 or 4 the format string is empty, so the count label
		// ends up empty.
		if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 2)
		{
			FightNum = GUIGlobal.UIGlobal.GetMessageStr(5063);
		}
		else if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 3 || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueType == 4)
		{
			FightNum = GUIGlobal.UIGlobal.GetMessageStr(5064);
		}
		else
		{
			FightNum = string.Empty;
		}
		FightCountLab.text = string.Format(FightNum,allWinNum,GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.RankMatch.Count);
	}
	
	private void UpdateLeagueLv()
	{
		// The current rank goes on the left and the next rank on the right. League 6 hides the
		// next side and the current sub-level.
		NowIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
		NowLv.spriteName = "Lv" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv;
		NowLv.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv-1];
		if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 6)
		{
			NextIcon.enabled = false;
			NextLv.enabled = false;
			NowLv.enabled = false;
			return;
		}
		else
		{
			NowLv.enabled = true;
			NextIcon.enabled = true;
			NextLv.enabled = true;
		}
		// At sub-level 5 the next rank is level 1 of the next league, with no level sprite when
		// the current league is 5.
		if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv == 5)
		{
			NextIcon.spriteName = "League" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League+1);
			NextLv.color = GUIGlobal.UIColorGlobal.LeagueLvColor[0];
			if(GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League == 5)
			{
				NextLv.enabled = false;
			}
			else
			{
				NextLv.enabled = true;
				NextLv.spriteName = "Lv1";
			}
		}
		else
		{
			NextIcon.spriteName = "League" + GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League;
			NextLv.spriteName = "Lv" + (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.LeagueLv+1);
			NextLv.color = GUIGlobal.UIColorGlobal.LeagueLvColor[GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.League.League-1];
		}
	}
	
	/// <summary>
	/// Fills the earnings screen and starts two animations: money rows fading in and the experience
	/// bar filling level by level.
	/// </summary>
	private void UpdateBattleGets()
	{
		Debug.Log ("UIGlobal.LastGameModel is" + GUIGlobal.UIGlobal.LastGameModel);
		//升级
		if(GUIGlobal.UIGlobal.LastGameModel == MatchingType.League_Single)
		{
			LvUpOff.SetActive(false);
			//段位
			switch(GUIPlayerGlobal.TheHallPersonalInfo.League.LeagueType)
			{
			case 1:
				HonerOff.SetActive(true);
				LeagueLvOff.SetActive(true);
				LeagueUpOffset.SetActive(false);
				//荣誉值处理
				UpdateHonerPanel();
				UpdateLeagueLv();
				break;
			case 2:
				HonerOff.SetActive(false);
				LeagueLvOff.SetActive(false);
				LeagueUpOffset.SetActive(true);
				//10选7处理
				UpdateWinStatus();
				break;
			case 3:
			case 4:
				HonerOff.SetActive(false);
				LeagueLvOff.SetActive(true);
				LeagueUpOffset.SetActive(true);
				//3/5选2处理
				UpdateWinStatus();
				//升级处理
				UpdateLeagueLv();
				break;
			default:
				break;
			}
		}
		else
		{
			LvUpOff.SetActive(true);
		}
		LeagueOff.SetActive(false);
		// All seven rows start transparent; GetGoldAnima fades them in.
		for(int i = 0; i < 7 ;i++)
		{
			GetMoneyItem[i].GetComponent<UIWidget>().alpha = 0;
		}
		LvUpBar.alpha = 0;
		ExpCut.SetActive(true);
		LvUpBar.alpha = 0;
		LvUpoff.alpha = 0;
		GoOnButton.SetActive(false);
		
		TotleGet.text = GUIGlobal.UIGlobal.RewardMoney.ToString();
		AddExp.text = "EXP(+" + GUIGlobal.UIGlobal.RewardEXp.ToString() + ")";
		LvLabel.text = GUIGlobal.UIGlobal.PreLv.ToString();
		LvChangLabel.text = GUIGlobal.UIGlobal.PreLv.ToString() + ">>" + GUIGlobal.UIGlobal.NowLv.ToString();
		baseLabel.text = GUIGlobal.UIGlobal.BaseMoney.ToString();
		// The optional rows for activity money and first win are hidden when their amount is zero.
		if(GUIGlobal.UIGlobal.ActivityMoney == 0)
		{
			GetMoneyItem[1].SetActive(false);
		}
		else
		{
			GetMoneyItem[1].SetActive(true);
			activityLabel.text = GUIGlobal.UIGlobal.ActivityMoney.ToString();
			if(GUIGlobal.UIGlobal.BaseMoney > 0)
			{
				// Bonus percentages use integer division against BaseMoney; for example,
				// ActivityMoney 50 on BaseMoney 200 gives +25%. A zero base shows +0% instead of
				// dividing.
				ActAddRate.text = "[6666DD]+" + GUIGlobal.UIGlobal.ActivityMoney*100/GUIGlobal.UIGlobal.BaseMoney + "%[-]";
			}else
			{
				ActAddRate.text = "[6666DD]+" + 0 + "%[-]";
			}
			
		}
		if(GUIGlobal.UIGlobal.FirstWin == 0)
		{
			GetMoneyItem[2].SetActive(false);
		}
		else
		{
			GetMoneyItem[2].SetActive(true);
			FirstwinLabel.text = GUIGlobal.UIGlobal.FirstWin.ToString();
		}
		
		VipLabel.text = GUIGlobal.UIGlobal.VipMoney.ToString();
		if(GUIGlobal.UIGlobal.BaseMoney > 0)
		{
			VipAddRate.text = "[6666DD]+" + GUIGlobal.UIGlobal.VipMoney*100/GUIGlobal.UIGlobal.BaseMoney +"%[-]";
		}else
		{
			VipAddRate.text = "[6666DD]+" + 0 + "%[-]";
		}
		// Row 3 is always hidden here, and GetGoldAnima always skips it.
		GetMoneyItem[3].SetActive(false);
		VipTipLabel.text = string.Empty;
		
		// Each upsell button appears only when its matching bonus is zero.
		if(GUIGlobal.UIGlobal.VipMoney == 0)
		{
			GoVipButton.SetActive(true);
		}else
		{
			GoVipButton.SetActive(false);
		}
		
		MoreMoneyLabel.text = GUIGlobal.UIGlobal.DoubleMoneyCard.ToString();
		// The double-card rate is relative to base money plus activity money.
		if(GUIGlobal.UIGlobal.BaseMoney + GUIGlobal.UIGlobal.ActivityMoney > 0)
		{
			DoubleCardAddRate.text = "[6666DD]+" + GUIGlobal.UIGlobal.DoubleMoneyCard*100/(GUIGlobal.UIGlobal.BaseMoney + GUIGlobal.UIGlobal.ActivityMoney) + "%[-]";
		}else
		{
			DoubleCardAddRate.text = "[6666DD]+" + 0 + "%[-]";
		}
		
		if(GUIGlobal.UIGlobal.DoubleMoneyCard == 0)
		{
			GoDoubleButton.SetActive(true);
		}else
		{
			GoDoubleButton.SetActive(false);
		}
		
		CardsLabel.text = GUIGlobal.UIGlobal.MonthCardMoney.ToString();
		if(GUIGlobal.UIGlobal.BaseMoney > 0)
		{
			MonCardAddRate.text = "[6666DD]+" + GUIGlobal.UIGlobal.MonthCardMoney*100/GUIGlobal.UIGlobal.BaseMoney + "%[-]";
		}else
		{
			MonCardAddRate.text = "[6666DD]+" + 0 + "%[-]";
		}
		
		// While the month card has days left, the remaining count is shown and the buy button
		// hidden.
		if(UICache.LotteryCache.MonthCardDay > 0)
		{
			CardTipLabel.text = GUIGlobal.UIGlobal.GetMessageStr(553) + ":" + UICache.LotteryCache.MonthCardDay ;
			GoCardButton.SetActive(false);
		}else
		{
			CardTipLabel.text = string.Empty;
			GoCardButton.SetActive(true);
		}
		
		GUIGlobal.UIGlobal.ToGride(GetMoneyItem[0]);
		
		if(GUIGlobal.UIGlobal.IfOurWin)
		{
			StrengthScore.text = "+" + GUIGlobal.UIGlobal.StrengthScore;
		}else
		{
			StrengthScore.text = GUIGlobal.UIGlobal.StrengthScore.ToString();
		}
		AddExpOff.SetActive(false);
		
		//动画
		GetItemIndex = 0;
		GetGoldAnima();
		// Level 30 is treated as the cap. Below it the bar animates from PreExp; at it the bar is
		// full and the final buttons come after 1.8 s.
		if(GUIGlobal.UIGlobal.PreLv < 30)
		{
			nowhaveExp = GUIGlobal.UIGlobal.PreExp;
			AnimaLv = (byte)(GUIGlobal.UIGlobal.PreLv - 1);
			// A full level is 450 px wide; for example, 300 of 1000 experience gives 135 px.
			BaseExp.width = (int)((float)nowhaveExp/GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv)*450);
			MoreExp.width = (int)((float)nowhaveExp/GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv)*450);
			moreExp = GUIGlobal.UIGlobal.RewardEXp;
			moreExpRest = moreExp;
			GetNormalExpAnima();
		}
		else
		{
			MaxExpLabel.text = "Max";
			BaseExp.width = 450;
			MoreExp.width = 450;
			Invoke("ShowAddExpAndGoBtn",1.8f);
		}
		GetForG.SetActive(true);
	}
	
	private void GetNormalExpAnima()
	{
		float MTime = 0;
		ExpCut.SetActive(true);
		// Each call animates one level segment. If the remaining reward reaches the level's max,
		// the bar fills over 2 s, the surplus carries over and LvUpbyExpAnimation follows;
		// otherwise the bar grows to (nowhaveExp + rest) / max. Example: max 1000, nowhaveExp 800,
		// reward 500. Since 500 ≥ 200 the bar fills, 300 remains, and the next level starts from
		// 0.
		if(moreExpRest >= GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv)-nowhaveExp)
		{
			MTime = 2f;
			TweenWidth.Begin(MoreExp,MTime,450);
			
			moreExpRest = moreExpRest - (GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv)-nowhaveExp);
			AnimaLv++;
			nowhaveExp = 0;
			
			// Pending steps are cancelled so that only one chain runs.
			if(IsInvoking("GetNormalExpAnima"))
			{
				CancelInvoke("GetNormalExpAnima");
			}
			if(IsInvoking("LvUpbyExpAnimation"))
			{
				CancelInvoke("LvUpbyExpAnimation");
			}
			Invoke("LvUpbyExpAnimation",MTime);
		}
		else
		{
			//重新计算
			MoreExp.width = (int)((float)nowhaveExp/GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv)*450);
			
			MTime = 2f;
			// The bar grows from its current fill; for example, from 0 to 300 / 1200 × 450 = 112
			// px when the level max is 1200. The buttons follow 1 s later.
			TweenWidth.Begin(MoreExp,MTime,(int)(((float)(nowhaveExp+moreExpRest)/GUIGlobal.UIGlobal.GetLvMaxExp(AnimaLv))*450));
			nowhaveExp = nowhaveExp + moreExpRest;
			moreExpRest = 0;
			Invoke("ShowAddExpAndGoBtn",1f);
		}
	}
	
	private void LvUpbyExpAnimation()
	{
		// Both bars empty for the new level while the highlight fades in and the level label grows
		// to 2× over 0.8 s.
		BaseExp.width = 0;
		MoreExp.width = 0;
		ExpCut.SetActive(false);
		LvUpBar.alpha = 0.4f;
		TweenAlpha.Begin(LvUpBar.gameObject,0.8f,1);
		TweenAlpha.Begin(LvUpoff.gameObject,0.8f,1);
		TweenScale.Begin(LvLabel.gameObject,0.8f,new Vector3(2,2,2));
		Invoke("EndLvUpAnima",0.8f);
	}
	
	private void EndLvUpAnima()
	{
		// AnimaLv has already been advanced, so AnimaLv + 1 is the new displayed level.
		LvLabel.text = (AnimaLv+1).ToString();
		TweenAlpha.Begin(LvUpBar.gameObject,0.8f,0);
		TweenAlpha.Begin(LvUpoff.gameObject,0.8f,0);
		TweenScale.Begin(LvLabel.gameObject,0.8f,new Vector3(1,1,1));
		if(AnimaLv+1 >= 30)
		{
			MaxExpLabel.text = "Max";
			BaseExp.width = 450;
			MoreExp.width = 450;
		}
		// Another segment runs only while reward remains and the cap has not been reached;
		// otherwise the chain ends in ShowAddExpAndGoBtn.
		if(moreExpRest > 0 && AnimaLv+1< 30)
		{
			Invoke("GetNormalExpAnima",0.8f);
		}
		else
		{
			Invoke("ShowAddExpAndGoBtn",0.8f);
		}
	}
	
	private void ShowAddExpAndGoBtn()
	{
		if(GUIGlobal.UIGlobal.LastGameModel == MatchingType.League_Single)
		{
			//show Honer and LeagueLv
			LeagueOff.SetActive(true);
		}
		// The EXP block unfolds vertically from zero height over 0.4 s.
		AddExpOff.transform.localScale = new Vector3(1,0,1);
		AddExpOff.SetActive(true);
		TweenScale.Begin(AddExpOff,0.4f,new Vector3(1,1,1));
		GoOnButton.SetActive(true);
		GetForG.SetActive(false);
	}
	
	private void GetGoldAnima()
	{
		// Without delay, the recursion skips row 1 when there is no activity money, row 2 when
		// there is no first win, and row 3 always.
		if((GetItemIndex == 1 && GUIGlobal.UIGlobal.ActivityMoney == 0) || (GetItemIndex == 2 && GUIGlobal.UIGlobal.FirstWin == 0) || GetItemIndex == 3)
		{
			GetItemIndex ++;
			GetGoldAnima();
			return;
		}
		// Each remaining row fades in over 0.3 s and the next is scheduled 0.3 s later; after row
		// 6 the index resets. With both optional amounts zero, the order is 0, 4, 5, 6.
		if(GetItemIndex <= 6)
		{
			TweenAlpha.Begin(GetMoneyItem[GetItemIndex++],0.3f,1);
			Invoke ("GetGoldAnima",0.3f);
		}else
		{
			GetItemIndex = 0;
			return;
		}
	}
	
	private void GetNewFuncAnima()
	{
		// Labels fade in 0.5 s apart, and disabled labels are stepped through as well. After the
		// last one, the skip overlay is hidden and the hall button shown.
		if(NewFuncIndex < UnLuckLabels.Length)
		{
			TweenAlpha.Begin(UnLuckLabels[NewFuncIndex++].gameObject,0.5f,1);
			Invoke("GetNewFuncAnima",0.5f);
		}
		else
		{
			NewFuncIndex = 0;
			UnlockForG.SetActive(false);
			GoHallBtn.SetActive(true);
		}
	}
	
	
	private void OnClickPurchase()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// Closes the earnings view and releases the flag before opening the shop.
		BattleGets.SetActive(false);
		Invoke ("CloseAllMsgView",1f);
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
		GUIGlobal.UIGlobal.ShowMessageBar();
		GUIGlobal.UIGlobal.GUIGotoShop(5, 1);
	}
	
	private void OnClickBuyItem()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		BattleGets.SetActive(false);
		Invoke ("CloseAllMsgView",1f);
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
		GUIGlobal.UIGlobal.ShowMessageBar();
		GUIGlobal.UIGlobal.GUIGotoShop(1, 0);
	}
	
	public void UpdateLvUpUnlockFunc()
	{
		// Runs only after a level-up. Labels beyond the count of LvUpData.Messages are disabled,
		// and all five are disabled when LvUpData is null.
		if(UIGlobal.IsPlayerLv)
		{
			for(int i = 0;i<5;i++)
			{
				if(GUIGlobal.UIGlobal.LvUpData != null && i<GUIGlobal.UIGlobal.LvUpData.Messages.Count)
				{
					UnLuckLabels[i].enabled = true;
					UnLuckLabels[i].text = GUIGlobal.UIGlobal.LvUpData.Messages[i].Trim();
				}
				else
				{
					UnLuckLabels[i].enabled = false;
				}
			}
		}
	}
	/////////////////////////
	
	
	/////////
	private void OnClickFinalGets()
	{
		// Skip handler: cancels every pending step of the earnings animation and jumps to the
		// final state.
		if(IsInvoking("ShowAddExpAndGoBtn"))
		{
			CancelInvoke("ShowAddExpAndGoBtn");
		}
		if(IsInvoking("GetNormalExpAnima"))
		{
			CancelInvoke("GetNormalExpAnima");
		}
		if(IsInvoking("LvUpbyExpAnimation"))
		{
			CancelInvoke("LvUpbyExpAnimation");
		}
		if(IsInvoking("LvUpbyExpAnimation"))
		{
			CancelInvoke("LvUpbyExpAnimation");
		}
		if(IsInvoking("EndLvUpAnima"))
		{
			CancelInvoke("EndLvUpAnima");
		}
		if(IsInvoking ("GetGoldAnima"))
		{
			CancelInvoke("GetGoldAnima");
		}
		// All seven rows become opaque; rows turned off with SetActive stay hidden.
		for(int i = 0; i < 7 ;i++)
		{
			GetMoneyItem[i].GetComponent<UIWidget>().alpha = 1;
		}
		LvLabel.text = UIGlobal.NowLv.ToString();
		// The final bar is full at the cap. After a level-up it shows only the current experience;
		// otherwise it shows the old experience as the base and the current experience as the
		// gain.
		if(UIGlobal.NowLv >= 30)
		{
			MaxExpLabel.text = "Max";
			BaseExp.width = 450;
			MoreExp.width = 450;
		}
		else if(UIGlobal.IsPlayerLv)
		{
			BaseExp.width = 0;
			MoreExp.width = (int)(((float)UIPlayerGlobal.TheHallPersonalInfo.PlayerExp/(UIGlobal.GetLvMaxExp(UIGlobal.NowLv)))*450);
		}
		else
		{
			BaseExp.width = (int)(((float)UIGlobal.PreExp/(UIGlobal.GetLvMaxExp(UIGlobal.NowLv)))*450);
			MoreExp.width = (int)(((float)UIPlayerGlobal.TheHallPersonalInfo.PlayerExp/(UIGlobal.GetLvMaxExp(UIGlobal.NowLv)))*450);
		}
		AddExpOff.transform.localScale = new Vector3(1,1,1);
		AddExpOff.SetActive(true);
		if(GUIGlobal.UIGlobal.LastGameModel == MatchingType.League_Single)
		{
			//show Honer and LeagueLv
			LeagueOff.SetActive(true);
		}
		GoOnButton.SetActive(true);
		GetForG.SetActive(false);
	}
	
	//解锁功能
	private void OnClickEndUnlock()
	{
		// Stops the unlock fade-in, shows every label at full alpha and reveals the hall button at
		// once.
		if(IsInvoking("GetNewFuncAnima"))
		{
			CancelInvoke("GetNewFuncAnima");
		}
		for(int i = 0;i < UnLuckLabels.Length;i++)
		{
			UnLuckLabels[i].alpha = 1;
		}
		GoHallBtn.SetActive(true);
		UnlockForG.SetActive(false);
	}
	
	private void OnClickUnLockFunc(GameObject obj)
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		int nid;
		// The index from the first three characters of the clicked object's name selects an entry
		// of LvUpData.type. Types 1 to 5 navigate and close this view; any other value returns and
		// leaves it open.
		if(int.TryParse(obj.transform.name.Substring(0,3),out nid))
		{
			switch(GUIGlobal.UIGlobal.LvUpData.type[nid])
			{
			case 1:
				GUIGlobal.UIGlobal.GuiGotoAbility(1,0);
				break;
			case 2:
				GUIGlobal.UIGlobal.GuiGotoAbility(2,0);
				break;
			case 3:
				GUIGlobal.UIGlobal.GuiGotoSport();
				break;
			case 4:
				GUIGlobal.UIGlobal.GuiGotoGuild();
				break;
			case 5:
				GUIGlobal.UIGlobal.GUIGotoShop(0, 0);
				break;
			default:
				return;
			}
			BattleGets.SetActive (false);
			Invoke ("CloseAllMsgView",1f);
			GUIGlobal.UIGlobal.ShowingMessageBar = false;
			GUIGlobal.UIGlobal.ShowMessageBar();
		}
	}
	
	
	//获得后继续点击
	private void OnClickGetsGoOn()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// After a level-up, the first press switches to the unlock panel and clears IsPlayerLv, so
		// the next press takes the other branch.
		if(UIGlobal.IsPlayerLv)
		{
			//设置按钮
			GoHallBtn.SetActive(false);
			for(int i = 0;i < UnLuckLabels.Length;i++)
			{
				UnLuckLabels[i].alpha = 0;
			}
			UnlockForG.SetActive(true);
			NewFuncIndex = 0;
			GetNewFuncAnima();
			
			LvUpPanel.SetActive(true);
			GetsPanel.SetActive(false);
			GUIGlobal.UIGlobal.PlaySE(300039);
			UIGlobal.IsPlayerLv = false;
		}
		else
		{
			// Otherwise it opens sports through the hall control when one exists, then closes the
			// view and releases the flag.
			if(GUIGlobal.UIGlobal.theHallControl != null)
			{
				GUIGlobal.UIGlobal.theHallControl.OnClickSportsButton();
			}
			BattleGets.SetActive (false);
			Invoke ("CloseAllMsgView",1f);
			GUIGlobal.UIGlobal.ShowingMessageBar = false;
			GUIGlobal.UIGlobal.ShowMessageBar();
		}
	}
	
	//////////////////通用输入框///////////////////////////
	
	public void OnShowCommonInputWindow(string Title,string Notice,OnStringEvent ReceiveEvent)
	{
		if(IsInvoking("CloseAllMsgView"))
		{
			CancelInvoke("CloseAllMsgView");
		}
		this.gameObject.SetActive(true);
		// Takes the flag without checking it.
		GUIGlobal.UIGlobal.ShowingMessageBar = true;
		InputMessage.SetActive(true);
		InputTitle.text = string.Empty;
		if(!string.IsNullOrEmpty(Title))
		{
			InputTitle.text = Title;
		}
		InputNotice.value = string.Empty;
		if(!string.IsNullOrEmpty(Notice))
		{
			InputNotice.value = Notice;
		}
		// The field is selected at once so typing can start.
		InputNotice.isSelected = true;
		InputNotice.OnSelect(true);
		
		// The title is kept for the bad-word check in OnPressComfirm.
		NoticeStr = Title;
		MessageStringReturn = ReceiveEvent;
	}
	
	public void UpdateLabelLanguage()
	{
		for(int i = 0;i<AllLabelList.Length;i++)
		{
			// Labels with a TextID of 0 or below keep their current text.
			if(AllLabelList[i].TextID > 0)
			{
				AllLabelList[i].text = GUIGlobal.UIGlobal.GetUIText((ushort)(AllLabelList[i].TextID));
			}
		}
	}
	
	///////////////////////
	
	public void CheckNewRequest()
	{
		if(UIGlobal.theIDKeyList.Count > 0)
		{
			// The head of theIDKeyList is taken only when no request is on screen. The request
			// prompt shows while the detail window stays hidden.
			if(string.IsNullOrEmpty(DisPosingID))
			{
				DisPosingID = UIGlobal.theIDKeyList[0];
				TheRequestWindow.SetActive(false);
				RequestMessage.SetActive(true);
			}
		}else
		{
			// With an empty queue the prompt is hidden, and DisPosingID is left unchanged.
			RequestMessage.SetActive(false);
		}
	}
	
	private void OnAcceptRequest()
	{
		// Sends the reply, removes the ID from both collections, clears DisPosingID and shows the
		// next queued request, if any.
		UIGlobal.GUIRequestReturn(DisPosingID,true);
		UIGlobal.PlayerRequestList.Remove(DisPosingID);
		UIGlobal.theIDKeyList.Remove(DisPosingID);
		DisPosingID = string.Empty;
		CheckNewRequest();
		
		// CloseAllMsgView is skipped while a floating notice is queued or on screen.
		if(StringNoticeList.Count <= 0 && !StrMoveObj.activeSelf)
		{
			CloseAllMsgView();
		}
	}
	
	private void OnRefuseRequest()
	{
		// Same flow as OnAcceptRequest, with a refusal as the reply.
		UIGlobal.GUIRequestReturn(DisPosingID,false);
		UIGlobal.PlayerRequestList.Remove(DisPosingID);
		UIGlobal.theIDKeyList.Remove(DisPosingID);
		DisPosingID = string.Empty;
		CheckNewRequest();
		
		if(StringNoticeList.Count <= 0 && !StrMoveObj.activeSelf)
		{
			CloseAllMsgView();
		}
	}
	
	private void OnPressYes()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// The callback runs once and is cleared. The window closes, and CloseAllMsgView runs 1 s
		// later.
		if(MessageReturn != null)
		{
			MessageReturn(true);
			MessageReturn = null;
		}
		Invoke ("CloseAllMsgView",1f);
		AlertAskMessage.CloseMessageWindow();
		
	}
	
	public void CloseAllMsgView()
	{
	}
	
	public void OnPressNO()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		if(MessageReturn != null)
		{
			MessageReturn(false);
			MessageReturn = null;
		}
		Invoke ("CloseAllMsgView",1);
		AlertAskMessage.CloseMessageWindow();
	}
	
	private void OnPressOK()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		if(NoticeRetuen != null)
		{
			// The notice callback always receives false.
			NoticeRetuen(false);
			NoticeRetuen = null;
		}
		Invoke ("CloseAllMsgView",1f);
		AlertNoticeMessage.CloseMessageWindow();
	}
	
	private void OnCancelInput()
	{
		InputTitle.text = string.Empty;
		InputNotice.value = string.Empty;
		// The callback is dropped without being called.
		MessageStringReturn = null;
		InputMessage.SetActive(false);
		if(StringNoticeList.Count <= 0 && !StrMoveObj.activeSelf)
		{
			CloseAllMsgView();
		}
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
		GUIGlobal.UIGlobal.ShowMessageBar();
	}
	
	private void OnPressComfirm()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		if(StringNoticeList.Count <= 0 && !StrMoveObj.activeSelf)
		{
			CloseAllMsgView();
		}
		
		//起名称检测
		if(NoticeStr == GUIGlobal.UIGlobal.GetMessageStr(1032)&& InputNotice.HasBadWord)
		{
			GUIGlobal.UIGlobal.GameShowmessageBarInfo(theMessageType.Notice,GUIGlobal.UIGlobal.GetMessageStr(120),null);
			return;
		}
		
		
		if(MessageStringReturn != null)
		{
			// The callback receives the raw field value. The window is then cleared and hidden,
			// and the flag released.
			MessageStringReturn(InputNotice.value);
			MessageStringReturn = null;
		}
		InputTitle.text = string.Empty;
		InputNotice.value = string.Empty;
		InputMessage.SetActive(false);
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
		GUIGlobal.UIGlobal.ShowMessageBar();
	}
	
	public void StringNoticeShow(string str)
	{
		if(IsInvoking("CloseAllMsgView"))
		{
			CancelInvoke("CloseAllMsgView");
		}
		this.gameObject.SetActive(true);
		// Only queues the text; Update starts it on a later frame if nothing is animating.
		StringNoticeList.Add(str);
	}
	
	private void OnClickCancelLineUp()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// Calls CloseNet(false), closes the queue window and clears IsLineUp.
		UILoginGlobal.CloseNet(false);
		CloseLineUpView();
		GUIGlobal.UIGlobal.IsLineUp = false;
	}
	
	private void OnClickLvFBIcon()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// The share callback is set before Share is called, so it is in place for the result.
		SDKManager.CIBFacebookShare = UIGlobal.OnShareLvUpDone;
		SDKManager.Share(1,GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName,GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel.ToString());
	}
	
	private void OnClickGetFBIcon()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		SDKManager.CIBFacebookShare = GUIGlobal.UIGlobal.OnShareGetItemDone;
		SDKManager.Share(2, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName,string.Empty);
	}
	
	public void CloseLineUpView()
	{
		// Closes the queue window, clears IsLineUp and schedules CloseAllMsgView one second later.
		AlertLineUpMessage.CloseMessageWindow();
		GUIGlobal.UIGlobal.IsLineUp = false;
		Invoke ("CloseAllMsgView",1f);
	}
	
	private void StringNoticeAnima(string str)
	{
		IsAnima = false;
		this.gameObject.SetActive(true);
		
		if(IsInvoking("InvokAnima"))
		{
			CancelInvoke("InvokAnima");
		}
		if(IsInvoking("CloseAllMsgView"))
		{
			CancelInvoke("CloseAllMsgView");
		}
		
		
		
		StrMoveObj.SetActive(true);
		StringNotice.text = str;
		// Deactivating and then reactivating the label reruns its OnEnable handlers.
		StringNotice.gameObject.SetActive(false);
		StringNotice.gameObject.SetActive(true);
		// The text holds for 1 s; InvokAnima then moves it up 100 units and fades it out over 0.2
		// s.
		Invoke("InvokAnima",1);
	}
	
	private void InvokAnima()
	{
		TweenPosition.Begin(StringNotice.gameObject,0.2f,new Vector3(0,100,0));
		TweenAlpha.Begin(StringNotice.gameObject,0.2f,0);
		// AnimaFinsh is hooked to the alpha tween's onFinished.
		StringNoticePos = StringNotice.gameObject.GetComponent<TweenAlpha>();
		EventDelegate.Add (StringNoticePos.onFinished,AnimaFinsh);
	}
	private void AnimaFinsh()
	{
		StrMoveObj.SetActive(false);
		// Position and alpha are reset so the next notice starts in place.
		StringNotice.transform.localPosition = Vector3.zero;
		StringNotice.alpha = 1;
		if(StringNoticeList.Count > 0)
		{
			// The notice just shown is only dequeued here.
			StringNoticeList.RemoveAt(0);
			
			if(IsInvoking("CloseAllMsgView"))
			{
				CancelInvoke("CloseAllMsgView");
			}
			if(StringNoticeList.Count <= 0 && !GUIGlobal.UIGlobal.ShowingMessageBar)
			{
				CloseAllMsgView();
			}
		}
		// Setting the gate lets Update start the next queued notice.
		IsAnima = true;
	}
	
	//结束时记录关闭所有界面
	public void CloseAllMessageWindow()
	{
		// Closes every window and releases the flag without calling ShowMessageBar or any stored
		// callback.
		AlertAskMessage.CloseMessageWindow();
		AlertNoticeMessage.CloseMessageWindow();
		AlertLineUpMessage.CloseMessageWindow();
		GetTitleAlert.CloseMessageWindow();
		GetItemAlert.CloseMessageWindow();
		LeagueChange.SetActive(false);
		GetEffect.SetActive(false);
		InputMessage.SetActive(false);
		GUIGlobal.UIGlobal.ShowingMessageBar = false;
	}
	void OnDestroy()
	{
		// Clears the shared reference so it does not outlive this object.
		GUIGlobal.UIGlobal.theMessageBarControl = null;
	}
}
