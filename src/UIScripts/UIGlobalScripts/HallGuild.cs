/*
 * Drives the hall's guild panel in Unity. Start looks up every widget by its scene name. InsGuild
 * then registers this instance as UIGuildGlobal.theHallGuild, hooks click and drag events, and
 * shows one of two views: the no-guild view (create a guild or browse the guild list) or the
 * member view with its info, task, shop and activate tabs. User actions go out as
 * UIGuildGlobal.GUIOn* requests, and the public Update* methods redraw rows from the data
 * UIGuildGlobal holds. Each row list keeps its scene template at index 0, and click handlers read
 * a row's data index from the three-digit prefix of the row object's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;

/// <summary>
/// Holds scene widget references and the selection indexes for guilds, members, activate items and
/// shop items; every field stays null until Start has run, so no other method is usable before
/// that.
/// </summary>
public class HallGuild : MonoBehaviour {
	private GameObject NotHaveFactionScene;
	private GameObject HaveFactionScene;
	private GameObject CreateGuildScene;
	private GameObject GuildListScene;
	private UILabel CreateButton;
	private UILabel GuildListButton;
	
	//创建公会
	private UIInput GuildNameInput;
	
	//公会列表
	private GameObject ListModel;
	/// <summary>
	/// Row objects of the guild list; element 0 is the scene template 000Guild, hidden by InsGuild
	/// and reused as the first visible row once data arrives, with clones appended after it.
	/// </summary>
	private List<GameObject> GuildList = new List<GameObject>();
	/// <summary>
	/// Index into UIGuildGlobal.TheFactionInfo.FactionList of the guild described on the right, or
	/// -1 when none is chosen; UpdateGuildDes resets it to -1 when it points past the list.
	/// </summary>
	private int ChooseGuildID = -1;
	
	//公会描述
	private GameObject GuildDes;
	private UILabel DesName;
	private UILabel DesLeader;
	private UILabel DesCount;
	private UILabel DesLv;
	private UILabel DesRank;
	private UISprite DesGuildIcon;
	private UILabel DesGuildNews;
	
	//公会列表滑动区
	private UIScrollView GuildListScroll;
	/// <summary>
	/// Number of row slots kept for one page of guilds; UpdateManageScene and SetClickManageEffect
	/// use this same count for the member rows.
	/// </summary>
	const  int GuildListCount = 10;
	const  int MemberListCount = 10;
	
	private GameObject SearchGuildButton;
	private GameObject BackListButton;
	private GameObject ChooseGuildLight;
	
	//公会内容
	private GameObject[] GuildMemberScene 		= new GameObject[4];
	private UILabel	InfoButton;
	private UILabel TaskButton;
	private UILabel ShopButton;
	private UILabel ActivateButton;
	private UILabel ActivateNormalButton;
	private UILabel ActivateAdvanceButton;
	//购物栏
	private UILabel ShopNormalButton;
	private UILabel ShopAdvanceButton;
	
	//公会信息
	private UISprite InfoGuildIcon;
	private UILabel InfoGuildName;
	private UILabel InfoGuildRank;
	private UILabel InfoLv;
	private UILabel InfoCount;
	private UILabel InfoLeader;
	private UILabel GuildLock;
	/// <summary>
	/// Seconds left on the lock countdown, loaded from a positive FactionLockType by
	/// SetGuildLockLabel and lowered every frame by GetUnLockGuildTime.
	/// </summary>
	private float GuildlockTime;
	private GameObject GuildNewsScene;
	private GameObject GuildNewsInput;
	private UILabel GuildNewsLabel;
	private GameObject InviteButton;
	private GameObject ApplyButton;
	private GameObject LockButton;
	
	//公会申请列表
	private GameObject ApplyScene;
	private GameObject ApplyModel;
	private List<GameObject> ApplyList = new List<GameObject>();

	//管理
	private GameObject MemberModel;
	private List<GameObject> Memberlist = new List<GameObject>();
	/// <summary>
	/// Index of the clicked member in FactionMemberList, or -1 when the click landed on a blank
	/// row; the post, kick, transfer and add-friend actions all read it.
	/// </summary>
	private int ChooseMemberID = -1;
	private GameObject DisMissGuildButton;
	private GameObject OutGuildButton;
	private GameObject HandleMember;
	private GameObject HandleUp;
	private GameObject HandleDown;
	private GameObject HandleMakeOver;
	private GameObject HandleMakeOut;
	private GameObject HandleAddFriend;
	private UIScrollView ManageDrag;
	/// <summary>
	/// Within this class these three flags are only ever set to true, in ClickHallGuildButton;
	/// other code reads them through the public properties below.
	/// </summary>
	private bool mIsManagePanel;
	private bool isInfoPanel;
	private bool mIsApplyListPanel;

	//公会经验
	private UILabel TitleGuildDevote;
	
	//公会任务
	private GameObject TaskModel;
	private UIScrollView TaskDrag;
	private List<GameObject> GuildTaskList = new List<GameObject>();
	
	//公会活动
	private GameObject GuildItemModel;
	private List<GameObject> GuildActivateList = new List<GameObject>();
	private GameObject ActivateMessageScene;
	private CommonAlert ActivateMessageAlert;
	/// <summary>
	/// Index of the activate item shown in the purchase window; OnClickCloseActivateMessage sets it
	/// back to 0.
	/// </summary>
	private int ChooseItemIndex = 0;
	/// <summary>
	/// ID of the chosen activate item, sent by OnClickConfirmActivateItem; it is assigned alongside
	/// ChooseItemIndex but stored separately.
	/// </summary>
	private UInt16 ChooseItemID;
	private GameObject ActiveThingsDes;
	private GameObject ActiveItemLight;
	/// <summary>
	/// Post toggles of the activate purchase window, indexed by the TABLE_*_INDEX constants and
	/// looked up again each time UpdateActivateMessage opens the window.
	/// </summary>
	private UIToggle[] ActivatePost 			    = new UIToggle[4];
	/// <summary>
	/// Position in the activate item list whose icon atlas is loaded next; each load callback
	/// advances it by one.
	/// </summary>
	private int LoadIndex;
	//公会商店
	private GameObject NormalItemScene;
	private GameObject SkinItemScene;
	private GameObject GuildShopItemModel;
	private GameObject GuildSkinModel;
	private List<GameObject> GuildShopItemList = new List<GameObject>();
	private List<GameObject> GuildSkinItemList = new List<GameObject>();
	private UIScrollView ShopDrag;
	private UIScrollView SkinDrag;
	
	private GameObject ShopItemMessageScene;
	private CommonAlert ShopItemMessageAlert;
	
	//Normal
	private GameObject NormalLight;
	private GameObject NormalItemDes;
	private UISprite DesNormalIcon;
	private UILabel DesNormalName;
	private UILabel DesNormalStock;
	private UILabel DesNormalDes;
	private UILabel DesNormalValue;
	
	//Skin
	private GameObject SkinItemDes;
	private UISprite SkinIcon;
	private UILabel SkinName;
	private UILabel SkinStock;
	private UILabel SkinDes;
	private UILabel SkinPost;
	private UILabel SkinValue;
	private GameObject SkinLight;
	
	/// <summary>
	/// Exchange selection shared by the normal and skin shop tabs: the item's ID, its list index,
	/// and LoadSkinIndex as the row currently being filled in the skin grid.
	/// </summary>
	private UInt16 ChooseExcItemID;
	private int ChooseExcIndex = 0;
	private int LoadSkinIndex;
	
	/// <summary>
	/// Current text of the lock button label, which is either a lock state message or the running
	/// countdown.
	/// </summary>
	public string mGetGuildLock {
		get {
			return GuildLock.text;
		}
	}
	
	public bool IsManagePanel {
		get {
			return mIsManagePanel;
		}
	}
	
	public bool IsInfoPanel {
		get {
			return isInfoPanel;
		}
	}
	
	public bool IsApplyListPanel {
		get {
			return mIsApplyListPanel;
		}
	}
	
	/// <summary>
	/// Each shop grid is hidden when the other shop tab is clicked or when the shop list comes back
	/// empty.
	/// </summary>
	public bool GetNormalSceneActive {
		get {
			return NormalItemScene.activeSelf;
		}
	}
	
	public bool GetSkinSceneActive {
		get {
			return SkinItemScene.activeSelf;
		}
	}
	
	/// <summary>
	/// GameObject.Find returns null for a name missing from the scene, and the GetComponent or
	/// transform call after it then throws, so every named object must exist when this runs. The
	/// final InsGuild call needs all of these fields set.
	/// </summary>
	void Start() {
		NotHaveFactionScene 		=	GameObject.Find("NotHaveGuild");
		HaveFactionScene 			=	GameObject.Find("HaveGuild");
		CreateGuildScene 			=	GameObject.Find("Create");
		GuildListScene 				=	GameObject.Find("GuildList");
		CreateButton 				=	(GameObject.Find("Label_Create")).GetComponent<UILabel>();
		GuildListButton 			=	(GameObject.Find("Label_GuildList")).GetComponent<UILabel>();
		GuildNameInput 				=	(GameObject.Find("Input_GuildName")).GetComponent<UIInput>();
		ListModel 					=	 GameObject.Find("000Guild");
		GuildDes			 		=	 GameObject.Find("GuildDes");
		DesName 					=    (GuildDes.transform.FindChild("Name")).GetComponent<UILabel>();
		DesLeader 					=   (GameObject.Find("DesLeader")).GetComponent<UILabel>();
		DesCount 					=   (GameObject.Find("DesCount")).GetComponent<UILabel>();
		DesLv 						=   (GameObject.Find("DesLV")).GetComponent<UILabel>();
		DesRank 					=   (GameObject.Find("RankDes")).GetComponent<UILabel>();
		DesGuildIcon 				=   (GameObject.Find("GuildIcon")).GetComponent<UISprite>();
		DesGuildNews 				=   (GameObject.Find("GuildNews")).GetComponent<UILabel>();
		GuildListScroll 			=	(GameObject.Find("ListInfoDrag")).GetComponent<UIScrollView>();
		SearchGuildButton        	=	GameObject.Find("Input_Search");
		BackListButton				=   GameObject.Find("BackList");
		ChooseGuildLight			=	GameObject.Find("ChooseIconLight");
		
		GuildMemberScene[0] 		=	GameObject.Find("GuildInfo");
		GuildMemberScene[1] 		=	GameObject.Find("TaskInfo");
		GuildMemberScene[2] 		=	GameObject.Find("ShopInfo");
		GuildMemberScene[3] 		=	GameObject.Find("ActivateScene");
		InfoButton 					=	(GameObject.Find("Label_Info")).GetComponent<UILabel>();
		TaskButton 					=   (GameObject.Find("Label_Task")).GetComponent<UILabel>();
		ShopButton 					=   (GameObject.Find("Label_Shop")).GetComponent<UILabel>();
		ActivateButton 				=   (GameObject.Find("Label_Activate")).GetComponent<UILabel>();
		ActivateNormalButton		=   (GameObject.Find("Label_Activate_Normal")).GetComponent<UILabel>();
		ActivateAdvanceButton		=	(GameObject.Find("Label_Activate_Advance")).GetComponent<UILabel>();
		
		ShopNormalButton 			=   (GameObject.Find("Label_Shop_Normal")).GetComponent<UILabel>();
		ShopAdvanceButton 			=   (GameObject.Find("Label_Shop_Advance")).GetComponent<UILabel>();
		
		GuildNewsScene				=	GameObject.Find("NoticeInfo");
		GuildNewsInput				=	GameObject.Find("Input_Notice");
		GuildNewsLabel				=	(GameObject.Find("GuildNotice")).GetComponent<UILabel>();
		InfoGuildIcon 				=   (GameObject.Find("InfoGuildIcon")).GetComponent<UISprite>();
		InfoGuildName 				=   (GameObject.Find("InfoName")).GetComponent<UILabel>();
		InfoGuildRank 				=   (GameObject.Find("InfoRank")).GetComponent<UILabel>();
		InfoLv 						=   (GameObject.Find("InfoLV")).GetComponent<UILabel>();
		InfoCount 					=   (GameObject.Find("InfoCount")).GetComponent<UILabel>();
		InfoLeader 					=   (GameObject.Find("InfoLeader")).GetComponent<UILabel>();
		// The lock state is shown on the Label child of Button_Lock, whose text is swapped between
		// state messages and the countdown.
		GuildLock					=	(GameObject.Find("Button_Lock").transform.FindChild("Label")).GetComponent<UILabel>();
		ApplyScene 					=   GameObject.Find("ApplyInfo");
		InviteButton 				=   GameObject.Find("Button_Invite");
		ApplyButton					=   GameObject.Find("Button_ApplyList");
		LockButton					=	GameObject.Find("Button_Lock");
		ApplyModel 					=	GameObject.Find("000Apply");
		MemberModel 				=   GameObject.Find("000Member");
		DisMissGuildButton 			=   GameObject.Find("Button_DisMissGuild");
		OutGuildButton 				=   GameObject.Find("Button_OutGuild");
		HandleMember 				=   GameObject.Find("HandleMember");
		// The member action buttons are children of HandleMember, which OnClickMember moves beside
		// the clicked row and shows or hides as one group.
		HandleUp 					=   HandleMember.transform.FindChild("Button_Up").gameObject;
		HandleDown					=   HandleMember.transform.FindChild("Button_Down").gameObject;
		HandleMakeOver 				=   HandleMember.transform.FindChild("Button_MakeOver").gameObject;
		HandleMakeOut 				=   HandleMember.transform.FindChild("Button_MakeOut").gameObject;
		HandleAddFriend 			=	HandleMember.transform.FindChild("Button_AddFriend").gameObject;
		ManageDrag 					=   GameObject.Find("MemberDrag").GetComponent<UIScrollView>();
		TitleGuildDevote 			=   GameObject.Find("TitleDevote").GetComponent<UILabel>();
		TaskDrag 					=   GameObject.Find("TaskDrag").GetComponent<UIScrollView>();
		TaskModel 					=   GameObject.Find("000Task");
		GuildItemModel 				=   GameObject.Find("000ActiveItem");
		ActivateMessageScene 		=   GameObject.Find("ActivateMessage");
		ActivateMessageAlert 		=	ActivateMessageScene.GetComponent<CommonAlert>();
		ActiveThingsDes				=	GameObject.Find("ThingsDes");
		ActiveItemLight				=	GameObject.Find("ItemLight");
		NormalItemScene 			=   GameObject.Find("NormalThings");
		SkinItemScene 				=   GameObject.Find("Skin");
		GuildShopItemModel 			=   GameObject.Find("000ThingsItem");
		GuildSkinModel				=	GameObject.Find("000SkinItem");
		ShopItemMessageScene		=   GameObject.Find("ShopItemMessage");
		ShopDrag					=   GameObject.Find("ShopItemDrag").GetComponent<UIScrollView>();
		SkinDrag					=   GameObject.Find("SkinItemDrag").GetComponent<UIScrollView>();
		ShopItemMessageAlert 		= 	ShopItemMessageScene.GetComponent<CommonAlert>();
		NormalLight					=	GameObject.Find("NormalLight");
		NormalItemDes				=	GameObject.Find("NormalThingsDes");
		DesNormalIcon 				=   (NormalItemDes.transform.FindChild("Icon")).GetComponent<UISprite>();
		DesNormalName 				=   (NormalItemDes.transform.FindChild("Name")).GetComponent<UILabel>();
		DesNormalStock 				=   (NormalItemDes.transform.FindChild("Stock")).GetComponent<UILabel>();
		DesNormalDes 				=   (NormalItemDes.transform.FindChild("Des")).GetComponent<UILabel>();
		DesNormalValue 				=  (NormalItemDes.transform.FindChild("Button").FindChild("Label")).GetComponent<UILabel>();
		
		SkinLight					=	GameObject.Find("SkinLight");
		SkinItemDes					=	GameObject.Find("SkinDes");
		SkinIcon					=	(SkinItemDes.transform.FindChild("Icon")).GetComponent<UISprite>();
		SkinName					=   (SkinItemDes.transform.FindChild("Name")).GetComponent<UILabel>();
		SkinStock					=   (SkinItemDes.transform.FindChild("Stock")).GetComponent<UILabel>();
		SkinDes						=   (SkinItemDes.transform.FindChild("Des")).GetComponent<UILabel>();
		SkinPost					=   (SkinItemDes.transform.FindChild("Limit")).GetComponent<UILabel>();
		SkinValue					=   (SkinItemDes.transform.FindChild("Button").FindChild("Label")).GetComponent<UILabel>();
		InsGuild();
	}
	
	#region Init
	//初始化
	private void InsGuild() {
		// Places the panel at local x 400 and registers it with theHallControl before anything
		// else is set up.
		this.gameObject.transform.localPosition = new Vector3(400,0,0);
		UIGlobal.theHallControl.SetAllSceneObjValue(2, this.gameObject);
		UIGlobal.theHallControl.SetHallSceneMove(this.gameObject, true);
		
		// Publishes this instance so code holding UIGuildGlobal.theHallGuild can reach the public
		// Update* methods; OnDestroy sets it back to null.
		UIGuildGlobal.theHallGuild = this;
		// Guild paging is driven by drag ends: a finished drag past the top calls
		// GUIOnClickQueryFaction with true, and one past the bottom calls it with false.
		GuildListScroll.onDragTopFinished 	  += GuildListDragTop;
		GuildListScroll.onDragBottomFinished 	+= GuildListDragBottom;
		SetEventListenerValue();
		
		// Each row list starts with its template at index 0; the templates are hidden below and
		// later reused as row 0 when there is data.
		GuildList.Add(ListModel);
		Memberlist.Add(MemberModel);
		ApplyList.Add(ApplyModel);
		//影藏模板
		GuildTaskList.Add(TaskModel);
		GuildActivateList.Add(GuildItemModel);
		
		GuildShopItemList.Add(GuildShopItemModel);
		GuildSkinItemList.Add(GuildSkinModel);
		
		TaskModel.SetActive(false);
		GuildItemModel.SetActive(false);
		GuildShopItemModel.SetActive(false);	
		GuildSkinModel.SetActive(false);
		
		ActiveItemLight.SetActive(false);
		
		NormalLight.SetActive(false);
		SkinLight.SetActive(false);
		NormalItemDes.SetActive(false);
		SkinItemDes.SetActive(false);
		
		ApplyScene.SetActive(false);
		ListModel.SetActive(false);
		MemberModel.SetActive(false);
		ApplyModel.SetActive(false);
		BackListButton.SetActive(false);
		
		ActivateMessageScene.SetActive(false);
		ShopItemMessageScene.SetActive(false);
		// Member paging follows the same pattern: a drag ending at the bottom calls
		// GUIOnUpDownFactionMembers with false, and one ending at the top calls it with true.
		ManageDrag.onDragBottomFinished		+=	QuerytManage;
		ManageDrag.onDragTopFinished		+=	QueryUpManage;
		
		// Starts with the guild description hidden and requests the first guild page and the
		// member data. It then picks the view that matches the player's membership.
		UpdateGuildDes(false);
		UIGuildGlobal.GUIOnQueryOnePageGuild();
		SetUIScene();
		UIGuildGlobal.GUIOnUpdateFactionManage();
		
		// Hides both sub-tab label rows; the index argument only matters when the labels are being
		// shown.
		SetActivateChildActive(false,INDEX_SKINITEM);
		SetShopTitleChildActive(false,INDEX_SHOP_NORMAL);
	}
	
	private const int INDEX_NORMALITEM = 0; 
	private const int INDEX_SKINITEM = 1; 
	/// <summary>
	/// When shown, the chosen sub-tab label is drawn white at size 22 and the other gray at size
	/// 20. The null check matters because OnEnable calls this, and Unity runs OnEnable before Start
	/// on the first enable, when these fields are still unset.
	/// </summary>
	private void SetActivateChildActive(bool active,int index) {
		if( ActivateNormalButton == null || ActivateAdvanceButton == null )
			return;
		
		ActivateNormalButton.gameObject.SetActive(active);
		ActivateAdvanceButton.gameObject.SetActive(active);
		
		if( active == false )
			return;
		else {
			if( index == INDEX_NORMALITEM ) {
				ActivateNormalButton.color = UIColorGlobal.WhiteColor;
				ActivateNormalButton.fontSize = 22;
				ActivateAdvanceButton.color = UIColorGlobal.GrayColor;
				ActivateAdvanceButton.fontSize = 20;
			}
			else if( index == INDEX_SKINITEM ) {
				ActivateAdvanceButton.color = UIColorGlobal.WhiteColor;
				ActivateAdvanceButton.fontSize = 22;
				ActivateNormalButton.color = UIColorGlobal.GrayColor;
				ActivateNormalButton.fontSize = 20;
			}
		}
	}
	
	private const int INDEX_SHOP_NORMAL = 0;
	private const int INDEX_SHOP_SKIN = 1;
	/// <summary>
	/// Same pattern as SetActivateChildActive, for the shop sub-tabs, but only the colors change
	/// and the font size stays as it is.
	/// </summary>
	private void SetShopTitleChildActive( bool active,int index ) {
		if( ShopNormalButton == null || ShopAdvanceButton == null ) 
			return;
		
		ShopNormalButton.gameObject.SetActive(active);
		ShopAdvanceButton.gameObject.SetActive(active);
		
		if( active == false )
			return;
		else {
			if( index == INDEX_SHOP_NORMAL ) {
				ShopNormalButton.color = UIColorGlobal.WhiteColor;
				ShopAdvanceButton.color = UIColorGlobal.GrayColor;
			}
			else if( index == INDEX_SHOP_SKIN ){
				ShopAdvanceButton.color = UIColorGlobal.WhiteColor;
				ShopNormalButton.color = UIColorGlobal.GrayColor;
			}
		}
	}
	
	
	/// <summary>
	/// Runs the lock countdown every frame; it only changes anything while the info tab is open and
	/// the lock type is positive.
	/// </summary>
	void Update(){
		GetUnLockGuildTime();
	}
	//更新场景
	public void SetUIScene() {
		if( UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember ) {
			//已经加入
			NotHaveFactionScene.SetActive(false);
			HaveFactionScene.SetActive(true);
			SetGuildSceneActive(0);
			//设置按钮的显示
			PublicUI.SetLabelButtonActive(InfoButton, true);
			PublicUI.SetLabelButtonActive(TaskButton, false);
			PublicUI.SetLabelButtonActive(ShopButton, false);
			if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost != FactionMemberPost.CM ) {
				ActivateButton.gameObject.SetActive(false);
			}
			else {
				ActivateButton.gameObject.SetActive(true);
				PublicUI.SetLabelButtonActive(ActivateButton, false);
			}
			
			UpdateGuildInfoScene();
		}
		else {
			//没有加入
			NotHaveFactionScene.SetActive(true);
			HaveFactionScene.SetActive(false);
			CreateGuildScene.SetActive(true);
			GuildListScene.SetActive(false);
			//设置按钮的显示
			PublicUI.SetLabelButtonActive(CreateButton, true);
			PublicUI.SetLabelButtonActive(GuildListButton, false);
		}
		ClickHallGuildButton();
	}
	
	#endregion
	
	// Click Button
	#region  Events_Click
	//点击公会场景按钮的操作
	private void SetGuildSceneActive(int index) {
		for(int i = 0;i < GuildMemberScene.Length; i++) {
			if( i == index ) {
				GuildMemberScene[i].SetActive(true);
			}
			else {
				GuildMemberScene[i].SetActive(false);
			}
		}
	}
	
	//点击公会左侧按钮的操作
	private void ClickHallGuildButton() {
		if( UIPlayerGlobal.TheHallPersonalInfo.IsFactionMember ) {
			if( GuildMemberScene[0].activeSelf == true ) {
				//点击公会信息
				isInfoPanel			= true;
				SetGuildInfoPanelLimits();
				UIGuildGlobal.GUIOnUpdateFactionInfo();
				
				mIsManagePanel 		= true;
				SetManageLimits();
				UIGuildGlobal.GUIOnUpdateFactionManage();
			}
			else if (ApplyScene.activeSelf == true) {
				mIsApplyListPanel	= true;	
				//更新申请列表
				UIGuildGlobal.GUIOnQueryApplyList();
			}
		} else {
			//没加入公会
			
		}
	}
	
	//公会列表中的建立公会按钮
	private void OnClickCreateGuildLabel(GameObject Sender) {
		UIGlobal.PlaySE(300027);
		PublicUI.SetLabelButtonActive(CreateButton, true);
		PublicUI.SetLabelButtonActive(GuildListButton, false);
		
		CreateGuildScene.SetActive(true);
		GuildListScene.SetActive(false);
	}
	
	//公会列表中的公会查询按钮
	private void OnClickGuildListLabel(GameObject Sender) {
		UIGlobal.PlaySE(300027);
		PublicUI.SetLabelButtonActive(CreateButton, false);
		PublicUI.SetLabelButtonActive(GuildListButton, true);
		
		CreateGuildScene.SetActive(false);
		GuildListScene.SetActive(true);
	}
	
	//公会图片按钮
	public void OnClickGuildIcon(GameObject Sender) {
		// Moves the selection light to the clicked icon, shifted 300 left and 110 down: an icon at
		// (500, 200) puts the light at (200, 90).
		Vector3 Pos = Sender.transform.localPosition;
		Pos.x	-= 	300;
		Pos.y	-=  110;
		ChooseGuildLight.transform.localPosition = Pos;
	}
	
	//创建公会按钮
	private void OnClickCreateGuild(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// A name that fails CheckString.CheckStringLength with bounds 2 and 18 stops here with a
		// notice, and no create request is sent.
		if( !CheckString.CheckStringLength(2, 18, GuildNameInput.value) ) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(428), null);
			return;
		}
		
		// Looks up the toggles named 0Toggle to 3Toggle and takes the first one that is on. The
		// icon number is one-based, so 2Toggle on gives 3, and 1 is used when none is on.
		UIToggle[] IconChoose = new UIToggle[4];
		int Index = 1;
		for(int i = 0;i < IconChoose.Length; i++) {
			IconChoose[i] = GameObject.Find(i + "Toggle").GetComponent<UIToggle>();
			if( IconChoose[i].value == true ) {
				Index = i + 1;
				break;
			}
		}
		UIGuildGlobal.GUIOnCreateFaction(Index, GuildNameInput.value);
	}
	
	//点击查询公会按钮
	//一页查询
	public void UpdateGuildList() {
		// Redraws one page of guilds from FactionList into GuildListCount rows. A null list
		// returns right after the scroll reset and leaves the rows untouched.
		GuildListScroll.ResetPosition();
		if(UIGuildGlobal.TheFactionInfo.FactionList == null)
			return;

		List<GameObject> addGuildlist = new List<GameObject>();
		// InitializeObj gets the current row count, the wanted count and the template. A non-null
		// result holds new rows to append; on null, the rows past the guild count are hidden
		// instead.
		addGuildlist = PublicUI.InitializeObj(GuildList.Count,GuildListCount,GuildList[0]);

		if (addGuildlist != null) {
			for (int i = 0; i < addGuildlist.Count; i++) {
				GuildList.Add(addGuildlist[i]);
			}
		} else {
			//删公会
			for (int j = UIGuildGlobal.TheFactionInfo.FactionList.Count;j < GuildList.Count ; j++) {
				GuildList[j].SetActive(false);
			}
		}

		//初始化
		for(int i = 0;i < GuildListCount; i++) {
			if( i >= UIGuildGlobal.TheFactionInfo.FactionList.Count ) {
				GuildList[i].SetActive(false);
				continue;
			}
			if( UIGuildGlobal.TheFactionInfo.FactionList[i].FactionName != string.Empty ) {
				GuildList[i].SetActive(true);
				UILabel Name    = GuildList[i].transform.FindChild("Name").GetComponent<UILabel>();
				UILabel Count   = GuildList[i].transform.FindChild("Count").GetComponent<UILabel>();
				Name.text = UIGuildGlobal.TheFactionInfo.FactionList[i].FactionName;
				Count.text = UIGuildGlobal.TheFactionInfo.FactionList[i].CurrMembers + "/" + UIGuildGlobal.TheFactionInfo.FactionList[i].MaxMembers;
				if( i == 0 ) {
					Name.color = UIColorGlobal.WhiteColor;
                    Count.color = UIColorGlobal.WhiteColor;
				}
				else {
					Name.color = UIColorGlobal.GrayColor;
                    Count.color = UIColorGlobal.GrayColor;
				}
				
				// Any shown row resets the selection to guild 0, matching the white row 0, so
				// UpdateGuildDes below describes the first guild.
				ChooseGuildID = 0;
				UIEventListener.Get(GuildList[i]).onClick = OnClickGuild;
				
				UIDragScrollView Iddsc = GuildList[i].GetComponent<UIDragScrollView>();
			}
			else {
				GuildList[i].SetActive(false);
			}
		}
		UIGlobal.ToGride(GuildList[0]);
		UpdateGuildDes(true);
	}
	
	//点击不同的公会 改变名字和人数的颜色
	private void OnClickGuild(GameObject Sender) {
		// The row's index comes from the first three characters of its object name, as in the
		// template 000Guild, so a row named 004Guild selects guild 4. Only that row turns white;
		// then the guild's news is requested and the description redrawn.
		ChooseGuildID = int.Parse(Sender.name.Substring(0, 3));
		for(int i = 0;i < GuildList.Count; i++) {
			UILabel Name    = GuildList[i].transform.FindChild("Name").GetComponent<UILabel>();
			UILabel Count   = GuildList[i].transform.FindChild("Count").GetComponent<UILabel>();
			if( i == ChooseGuildID ) {
				Name.color = UIColorGlobal.WhiteColor;
                Count.color = UIColorGlobal.WhiteColor;
			}
			else {
				Name.color = UIColorGlobal.GrayColor;
                Count.color = UIColorGlobal.GrayColor;
			}
		}
		UIGuildGlobal.GUIOnQueryGuildNews(UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].FactionID);
		UpdateGuildDes(true);
	}
	
	//Onclick Right apply button
	private void OnClickApplyEnterGuild(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// Without a selected guild nothing is sent. When the guild's current members are at or
		// above its maximum, message 450 is shown instead of applying.
		if( ChooseGuildID == -1 )
			return;
		if( UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].CurrMembers >= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].MaxMembers ) {
			UIGlobal.ShowMessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(450), null);
			return;
		}
		UIGuildGlobal.GUIOnApplyFaction(UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].FactionID);
		// The confirmation notice appears right after the request is sent, without waiting for any
		// reply.
		UIGlobal.ShowMessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(455), null);
	}
	
	//右边公会信息
	private void UpdateGuildDes(bool active) {
		//如果没有选择不显示信息
		if( active == false ) {
			// With false the panel is simply hidden. With true, -1 leaves it as it is, and an
			// index past FactionList (say choice 5 after a page of 3 guilds) resets the choice to
			// -1 and hides it. Otherwise the guild's news is requested and its name, leader,
			// member count, level and rank are filled in.
			GuildDes.SetActive(false);
			return;
		}
		
		if( ChooseGuildID == -1 )
			return;
		
		//如果选中了显示
		if( ChooseGuildID >= UIGuildGlobal.TheFactionInfo.FactionList.Count ) {
			ChooseGuildID = -1;
			GuildDes.SetActive(false);
			return;
		}
		UIGuildGlobal.GUIOnQueryGuildNews(UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].FactionID);
		GuildDes.SetActive(true);
		DesName.text 	= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].FactionName;
		DesLeader.text 	= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].Leader;
		DesCount.text 	= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].CurrMembers.ToString();
		DesLv.text 		= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].Level.ToString();
		DesRank.text 	= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].Rank.ToString();
		UpdateGuildNews();
	}

	/// <summary>
	/// Sets the description icon to Guild followed by IconID (icon 3 gives the sprite Guild3), plus
	/// the news text. FactionList is indexed with ChooseGuildID unchecked, so a selection already
	/// validated by UpdateGuildDes is needed.
	/// </summary>
	public void UpdateGuildNews() {
		DesGuildIcon.spriteName = "Guild" + UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].IconID;
		DesGuildNews.text 		= UIGuildGlobal.TheFactionInfo.FactionList[ChooseGuildID].News;
	}
	
	//搜索公会按钮
	public void OnClickSearchGuild( ) {
		// Opens the shared input window; the typed name comes back through InputGuildName.
		UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(367), string.Empty, InputGuildName);
		
	}
	private void InputGuildName( string name ) {
		// An empty name sends nothing; any other text starts a search by faction name.
		if( name == string.Empty )
			return;
		
		UIGuildGlobal.GUIOnSearchFaction(SearchFactionState.Search_FactionName, name);
	}
	/// <summary>
	/// Swaps the search button for the back button, so search results are left through
	/// OnClickBackGuildList.
	/// </summary>
	public void SetSearchButtonActive() {
		BackListButton.SetActive(true);
		SearchGuildButton.SetActive(false);
		GuildListScroll.ResetPosition();
	}
	//Onclick Back GuildList Button
	public void OnClickBackGuildList() {
		BackListButton.SetActive(false);
		SearchGuildButton.SetActive(true);
		UIGuildGlobal.TheFactionInfo.FactionList.Clear();
		UIGuildGlobal.TheFactionInfo.CurrFactionListPage = 0;
		UIGuildGlobal.GUIOnQueryOnePageGuild();
	}
	//下拉
	private void GuildListDragTop() {
		// Both handlers are wired to the guild list's drag events in InsGuild.
		UIGuildGlobal.GUIOnClickQueryFaction(true);
	}
	private void GuildListDragBottom() {
		UIGuildGlobal.GUIOnClickQueryFaction(false);
	}
	#endregion
	
	#region  Info
	//公会信息
	public void OnClickGuildInfo() {
		// Hides both sub-tab label rows, highlights only the info button and opens tab 0;
		// ClickHallGuildButton and the two calls after it then request the info and member data.
		UIGlobal.PlaySE(300027);
		SetActivateChildActive(false, INDEX_SKINITEM);
		SetShopTitleChildActive(false,INDEX_SHOP_NORMAL);
		PublicUI.SetLabelButtonActive(InfoButton, true);
		PublicUI.SetLabelButtonActive(TaskButton, false);
		PublicUI.SetLabelButtonActive(ShopButton, false);
		PublicUI.SetLabelButtonActive(ActivateButton,false);
		SetGuildSceneActive(0);
		ClickHallGuildButton();
		UIGuildGlobal.GUIOnUpdateFactionInfo();
		UIGuildGlobal.GUIOnUpdateFactionManage();
		UIGlobal.ToTable(InfoButton.gameObject);
	}
	
	//公会任务
	public void OnClickGuildTask() {
		// ClickHallGuildButton runs before SetGuildSceneActive(1), so it still sees the tab that
		// was open before; the task data comes from GUIOnClickGuildTask.
		SetActivateChildActive(false, INDEX_SKINITEM);
		SetShopTitleChildActive(false,INDEX_SHOP_NORMAL);
		UIGlobal.ToTable(InfoButton.gameObject);
		UIGlobal.PlaySE(300027);
		PublicUI.SetLabelButtonActive(InfoButton, false);
		PublicUI.SetLabelButtonActive(TaskButton, true);
		PublicUI.SetLabelButtonActive(ShopButton, false);
		PublicUI.SetLabelButtonActive(ActivateButton,false);
		ClickHallGuildButton();
		SetGuildSceneActive(1);
		UIGuildGlobal.GUIOnClickGuildTask();
	}
	
	//公会活动
	public void OnClickActive() {
		// Opens tab 3. Unlike the other tabs, it plays no sound and skips ClickHallGuildButton,
		// fetching its data through GUIOnClickActivateButton.
		SetActivateChildActive(false, INDEX_SKINITEM);
		SetShopTitleChildActive(false,INDEX_SHOP_NORMAL);
		PublicUI.SetLabelButtonActive(InfoButton, false);
		PublicUI.SetLabelButtonActive(TaskButton, false);
		PublicUI.SetLabelButtonActive(ShopButton, false);
		PublicUI.SetLabelButtonActive(ActivateButton,true);
		SetGuildSceneActive(3);
		UIGuildGlobal.GUIOnClickActivateButton();
		UIGlobal.ToTable(InfoButton.gameObject);
	}
	
	public void OnClickActiveNormal() {
		SetActivateChildActive(false, INDEX_SKINITEM);
	}
	
	public void OnClickActiveAdvance() {
		SetActivateChildActive(false, INDEX_SKINITEM);
	}
	
	//公会商店
	public void OnClickGuildShop() {
		// Opens tab 2 with the normal sub-tab label white. OnClickShopNormal then hides the skin
		// grid and sends GUIOnClickGuildShop(1, 1).
		UIGlobal.PlaySE(300027);
		SetShopTitleChildActive(true,INDEX_SHOP_NORMAL);
		SetActivateChildActive(false, INDEX_SKINITEM);
		UIGlobal.ToTable(InfoButton.gameObject);
		PublicUI.SetLabelButtonActive(InfoButton, false);
		PublicUI.SetLabelButtonActive(TaskButton, false);
		PublicUI.SetLabelButtonActive(ShopButton, true);
		PublicUI.SetLabelButtonActive(ActivateButton,false);
		ClickHallGuildButton();
		SetGuildSceneActive(2);
		OnClickShopNormal();
		UIGuildGlobal.GUIOnClickGuildShop(1, 1);
	}
	
	/// <summary>
	/// Requests shop kind 1, hides the skin grid and the normal description, and marks
	/// UIGuildGlobal.IsClickNormalItem; the normal grid is shown again by
	/// UpdateGuildNormalShopItem.
	/// </summary>
	public void OnClickShopNormal() {
		SetShopTitleChildActive(true,INDEX_SHOP_NORMAL);
		UIGuildGlobal.GUIOnClickGuildShop(1, 1);
		SkinItemScene.SetActive(false);
		UIGuildGlobal.IsClickNormalItem = true;
		NormalItemDes.SetActive(false);
	}
	
	/// <summary>
	/// Mirror of OnClickShopNormal for kind 2: it hides the normal grid and the skin description
	/// and clears IsClickNormalItem.
	/// </summary>
	public void OnClickShopAdvance() {
		SetShopTitleChildActive(true,INDEX_SHOP_SKIN);
		UIGuildGlobal.GUIOnClickGuildShop(2, 1);
		NormalItemScene.SetActive(false);
		UIGuildGlobal.IsClickNormalItem = false;
		SkinItemDes.SetActive(false);
	}
	
	//更新公会信息
	public void UpdateGuildInfoScene() {
		// Nothing is drawn until TheFactionData exists. After that, the player's own guild data is
		// copied into the info tab, and the lock label and the post-based buttons are refreshed.
		if( UIGuildGlobal.TheFactionInfo.TheFactionData == null )
			return;
		
		TitleGuildDevote.text 				= 	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		GuildNewsScene.SetActive(true);
		// The sprite name is Guild followed by FactionIcoID, e.g. Guild2 for icon 2.
		InfoGuildIcon.spriteName 			= 	"Guild" + UIGuildGlobal.TheFactionInfo.TheFactionData.FactionIcoID;
		InfoGuildName.text 					= 	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionName;
		InfoGuildRank.text 					= 	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionRank.ToString();
		InfoLv.text 						= 	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLevel.ToString();
		InfoCount.text 						= 	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum.ToString();
		(InfoLeader).GetComponent<UILabel>().text	=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionCM;
		GuildNewsLabel.text					=   	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionNotice;
		SetGuildLockLabel();
		SetGuildInfoPanelLimits();
	}
	
	/// <summary>
	/// FactionLockType -1 and 0 each show a fixed message (363 and 362). Any positive value is
	/// taken as seconds and loaded into GuildlockTime, and the countdown in Update then writes the
	/// label.
	/// </summary>
	public void SetGuildLockLabel() {
		if( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType == -1 ) {
			GuildLock.text			=	UIGlobal.GetMessageStr(363);
		}
		else if( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType == 0 ) {
			GuildLock.text			=	UIGlobal.GetMessageStr(362);
		}
		else {
			GuildlockTime			=	( float )UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType;
		}
	}
	
	/// <summary>
	/// Shows the remaining time as a TimeSpan: 125.4 seconds rounds to 125 and displays 00:02:05.
	/// The time then drops by the frame time, and at zero or below the label switches to message
	/// 362. After that the time is negative and nothing changes until SetGuildLockLabel reloads it.
	/// </summary>
	private void GetUnLockGuildTime() {
		if( GuildMemberScene[0].activeSelf == true ) {	
			if( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType > 0 ) {
				if( GuildlockTime >= 0) {
					string s	=	Mathf.RoundToInt(GuildlockTime).ToString();  
					GuildLock.text  = 	TimeSpan.FromSeconds(double.Parse(s)).ToString(); 
					GuildlockTime	-=	Time.deltaTime;
					if( GuildlockTime <= 0 ) {
						GuildLock.text = UIGlobal.GetMessageStr(362);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Asks for confirmation with a message chosen by the lock type: -1 leads to IsUnLockGuild, 0
	/// to IsLockGuild and a running countdown to IsCancelLock. Each callback sends its request only
	/// on a yes answer.
	/// </summary>
	public void OnClickGuildLockButton() {
		if( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType == -1 ) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(357), IsUnLockGuild);
		}
		else if ( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionLockType == 0 ) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(356), IsLockGuild);
		}
		else {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(358), IsCancelLock);
		}
	}
	
	private void IsUnLockGuild( bool IsAsk ) {
		if( IsAsk ) {
			UIGuildGlobal.GUIOnUnLockGuild();
		}
	}
	private void IsLockGuild( bool IsAsk ) {
		if( IsAsk ) {
			UIGuildGlobal.GUIOnLockGuild();
		}
	}
	private void IsCancelLock( bool IsAsk ) {
		if( IsAsk ) {
			UIGuildGlobal.GUIOnLockGuild();
		}
	}
	
	//设置公会信息界面按钮的权限
	private void SetGuildInfoPanelLimits() {	//邀请加入和申请列表都是副会长及其以上可见
		// Invite and apply-list buttons appear for the CM, VCM and Official posts, the notice
		// editor for CM and VCM, and the lock button for CM only. The click handlers are assigned
		// rather than added, so refreshing repeatedly does not stack them.
		if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM || UIPlayerGlobal.TheHallPersonalInfo.FactionPost== FactionMemberPost.VCM
			|| UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.Official ) {
			InviteButton.SetActive(true);
			ApplyButton.SetActive(true);
			UIEventListener.Get(InviteButton).onClick = OnClickInvite;
			UIEventListener.Get(ApplyButton).onClick = OnClickApply;
		}
		else {
			InviteButton.SetActive(false);
			ApplyButton.SetActive(false);
		}
		
		//更改公告，只有会长和副会长可见
		if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM || UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.VCM ) {
			GuildNewsInput.SetActive(true);
		}
		else {
			GuildNewsInput.SetActive(false);
		}
		
		if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM ) {
			LockButton.SetActive(true);
		}
		else{
			LockButton.SetActive(false);
		}
	}
	
	//更新公告
	public void OnClickInputGuildNews() {
		// The input window starts with the current notice text and hands the edited text directly
		// to GUIOnEditFactionNote.
		UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(371),GuildNewsLabel.text,UIGuildGlobal.GUIOnEditFactionNote);
	}
	
	//邀请加入公会
	private void OnClickInvite(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// The typed name is passed by SendInvitePlayerName to GUIOnApplyPlayerJoinFaction as it
		// is.
		UIGlobal.ShowInputWindow(UIGlobal.GetMessageStr(121), string.Empty, SendInvitePlayerName);
	}
	private void SendInvitePlayerName( string name ) {
		UIGlobal.PlaySE(300001);
		UIGuildGlobal.GUIOnApplyPlayerJoinFaction(name);
	}
	
	//申请列表
	private void OnClickApply(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// Shows the apply list and requests a fresh copy, then at once redraws rows from whatever
		// FactionApplyList holds at this moment.
		ApplyScene.SetActive(true);
		
		UIGuildGlobal.GUIOnQueryApplyList();
		UpdateApplyListScene();
	}
	
	//离开申请列表
	public void OnClickCancelApplyList() {
		UIGlobal.PlaySE(300001);
		ApplyScene.SetActive(false);
	}
	
	//忽略所有申请
	public void OnClickIgnore() {
		UIGlobal.PlaySE(300001);
		// Closes the list before sending GUIOnIgnoreAllApply.
		ApplyScene.SetActive(false);
		UIGuildGlobal.GUIOnIgnoreAllApply();
	}
	#endregion
	
	#region Apply
	//申请列表
	public void UpdateApplyListScene() {
		// Keeps one row per application: rows are added from the template when too few exist, or
		// rows past the count are hidden otherwise. Each row then gets name, level and PVP wins. A
		// null list leaves the rows untouched.
		if( UIGuildGlobal.TheFactionInfo.FactionApplyList == null )
			return;
		
		List<GameObject> addApplyList				=	new List<GameObject>();
		addApplyList = PublicUI.InitializeObj(ApplyList.Count,UIGuildGlobal.TheFactionInfo.FactionApplyList.Count,ApplyList[0]);
		if(addApplyList != null) {
			for(int i = 0;i < addApplyList.Count; i++) {
				ApplyList.Add(addApplyList[i]);
			}
		} else {
			for(int i = UIGuildGlobal.TheFactionInfo.FactionApplyList.Count ; i< ApplyList.Count;i++) {
				ApplyList[i].SetActive(false);
			}
		}
		
		//初始化
		for(int i = 0;i < UIGuildGlobal.TheFactionInfo.FactionApplyList.Count; i++) {
			ApplyList[i].SetActive(true);
			Transform Parent = ApplyList[i].transform;
			if(Parent == null) {
				NGUIDebug.Log("GuildApply Parent is null");
				return;
			}

			(Parent.FindChild("Name")).GetComponent<UILabel>().text 		=  UIGuildGlobal.TheFactionInfo.FactionApplyList[i].Name;
			(Parent.FindChild("Lv")).GetComponent<UILabel>().text			=  UIGuildGlobal.TheFactionInfo.FactionApplyList[i].Level.ToString();
			(Parent.FindChild("FightCount")).GetComponent<UILabel>().text   = UIGuildGlobal.TheFactionInfo.FactionApplyList[i].PVPWin.ToString();
		}
		
		UIGlobal.ToGride(ApplyList[0]);
	}
	
	//申请
	public void OnClickAgreeApply(GameObject send) {
		// The clicked button sits inside its row, so the index comes from the parent's name
		// prefix; a button under 002Apply answers application 2. The first argument is 1 to accept
		// and 0 to refuse.
		int ChooseApplyIndex = int.Parse((send.transform.parent).name.Substring(0, 3));
		UIGuildGlobal.GUIOnIsAgreeApply(1,UIGuildGlobal.TheFactionInfo.FactionApplyList[ChooseApplyIndex].Name,ChooseApplyIndex);
	}
	public void OnClickRefuseApply(GameObject send) {
		int ChooseApplyIndex = int.Parse((send.transform.parent).name.Substring(0, 3));
		UIGuildGlobal.GUIOnIsAgreeApply(0,UIGuildGlobal.TheFactionInfo.FactionApplyList[ChooseApplyIndex].Name,ChooseApplyIndex);
	}
	
	//Yes
	private void OnClickApplyButton() {
		UIGlobal.PlaySE(300001);
		// When members are at or above the maximum, message 451 is shown; otherwise the method
		// does nothing further.
		if( UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMemberNum >= UIGuildGlobal.TheFactionInfo.TheFactionData.FactionMaxMembers ) {
			UIGlobal.ShowMessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(451), null);
			return;
		}
	}
	
	//No
	private void OnClickSendApplyPlayer() {
	}
	
	#endregion
	#region Manage
	//公会管理页面
	//公会成员查询
	private void QuerytManage() {
		// Wired in InsGuild to the member list's bottom drag end; QueryUpManage below is wired to
		// the top.
		UIGuildGlobal.GUIOnUpDownFactionMembers(false);
	}
	private void QueryUpManage() {
		UIGuildGlobal.GUIOnUpDownFactionMembers(true);
	}
	public void UpdateManageScene() {
		// Redraws the member page into exactly GuildListCount rows. Each filled row shows name,
		// level, contribution, a green or gray online dot and its post text, and gets
		// OnClickMember. Rows past the member list stay visible but blank, with the dot off, which
		// is why OnClickMember checks its index. All rows end gray, the action popup closes and
		// the leave and dismiss buttons follow the player's post.
		ManageDrag.ResetPosition();
		if(UIGuildGlobal.TheFactionInfo.FactionMemberList == null)
			return;
		
		List<GameObject> addMamberlist				= 	new List<GameObject>();
		// Rows are grown from the template up to GuildListCount; unlike the guild list, nothing is
		// hidden when InitializeObj returns null.
		addMamberlist = PublicUI.InitializeObj(Memberlist.Count,GuildListCount,Memberlist[0]);
		
		TitleGuildDevote.text 						=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		if(addMamberlist != null) {
			for(int i = 0;i < addMamberlist.Count;i++) {
				Memberlist.Add(addMamberlist[i]);
			}
		}

		for(int i = 0;i < GuildListCount; i++) {
			Memberlist[i].SetActive(true);
			Transform Parent = Memberlist[i].transform;
			if(Parent == null) {
				NGUIDebug.Log("GuildMember Parent is null");
				return;
			}

			UILabel Name 		= (Parent.FindChild("Name")).GetComponent<UILabel>();
			UILabel Lv			= (Parent.FindChild("Lv")).GetComponent<UILabel>();
			UILabel Devote		= (Parent.FindChild("Contribute")).GetComponent<UILabel>();
			UILabel Post		= (Memberlist[i].transform.FindChild("Post")).GetComponent<UILabel>();
			UISprite OnLineSprite = (Memberlist[i].transform.FindChild("IsOnLine")).GetComponent<UISprite>();
			if( i >= UIGuildGlobal.TheFactionInfo.FactionMemberList.Count ) {
				Name.text			= 	string.Empty;
				Lv.text			    =	string.Empty;
				Devote.text         = 	string.Empty;
				Post.text			=	string.Empty;
				OnLineSprite.enabled = 	false;
				continue;
			}
			
			OnLineSprite.enabled = true;
			if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberName != string.Empty) {
				Name.text 		= 		UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberName;
				Lv.text			=		UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberLevel.ToString();
				Devote.text		=		UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberContribute.ToString();
				OnLineSprite.color =	UIGuildGlobal.TheFactionInfo.FactionMemberList[i].IsOnline ? Color.green : Color.gray;
				// Each of the five posts maps to a fixed message; a post outside these keeps the
				// row's previous post text.
				if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost == FactionMemberPost.CM) {
					Post.text	= UIGlobal.GetMessageStr(445);
				} else if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost == FactionMemberPost.VCM) {
					Post.text 	= UIGlobal.GetMessageStr(498);
				} else if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost == FactionMemberPost.Official) {
					Post.text	= UIGlobal.GetMessageStr(446);
				} else if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost == FactionMemberPost.Elite) {
					Post.text	= UIGlobal.GetMessageStr(499);
				} else if(UIGuildGlobal.TheFactionInfo.FactionMemberList[i].MemberPost == FactionMemberPost.Member) {
					Post.text	= UIGlobal.GetMessageStr(447);
				}
				
				UIEventListener.Get(Memberlist[i]).onClick = OnClickMember;
			} else {
				// A member with an empty name is only logged, and the row keeps its previous
				// labels.
				Debug.Log("Guild Member Name Is Null");
			}
		}
		
		SetClickManageEffect(-1);
		SetManageLimits();
		UIGlobal.ToGride(Memberlist[0]);
	}
	
	//点击选择一个成员
	private void OnClickMember(GameObject Sender) {
		// A blank row past the member list resets the choice to -1 and stops. Your own row,
		// matched by nickname, hides the popup. For anyone else, CM alone sees the transfer
		// button, and CM and VCM get their buttons from IsBeHandle through SetHandleMemberActive;
		// other posts see no post or kick buttons. The popup sits 60 left of and 130 above the
		// row: a row at (0, -200) gives (-60, -70).
		ChooseMemberID 			  			=  int.Parse(Sender.name.Substring(0, 3));
		//输入错误
		if(ChooseMemberID >= UIGuildGlobal.TheFactionInfo.FactionMemberList.Count) {
			ChooseMemberID = -1;
			return;
		}
		SetClickManageEffect(ChooseMemberID);
		//选择自己
		if(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName) {
			HandleMember.SetActive(false);
			return;
		}
		//不是自己
		HandleMember.SetActive(true);
		if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM) {
			HandleMakeOver.SetActive(true);
		}
		else {
			HandleMakeOver.SetActive(false);
		}
		
		if (UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM||UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.VCM) {
			SetHandleMemberActive(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].IsBeHandle());
		} else {
			HandleUp.SetActive(false);
			HandleDown.SetActive(false);
			HandleMakeOut.SetActive(false);
			HandleMakeOver.SetActive(false);
		}

		Vector3 position = Sender.transform.localPosition;
		position.x				-=  60;
		position.y				+=  130;
		HandleMember.transform.localPosition = position;
	}
	
	//设置鼠标件下的特效
	private void SetClickManageEffect(int index) {
		// Turns the four labels of row index white and every other row gray; -1 matches no row, so
		// all rows turn gray. It walks GuildListCount rows, which UpdateManageScene guarantees
		// exist.
		for(int i = 0 ; i < GuildListCount; i++) {
			Transform Parent 			= Memberlist[i].transform;
			if(Parent == null) {
				NGUIDebug.Log("Guild MemberList Parent is Null");
				return;
			}
			
			UILabel Name 		= (Parent.FindChild("Name")).GetComponent<UILabel>();
			UILabel Lv			= (Parent.FindChild("Lv")).GetComponent<UILabel>();
			UILabel Devote		= (Parent.FindChild("Contribute")).GetComponent<UILabel>();
			UILabel Post		= (Parent.FindChild("Post")).GetComponent<UILabel>();
			if(i == index) {
				Name.color = UIColorGlobal.WhiteColor;
				Lv.color   = UIColorGlobal.WhiteColor;
				Devote.color = UIColorGlobal.WhiteColor;
				Post.color = UIColorGlobal.WhiteColor;
			}else {
				Name.color = UIColorGlobal.GrayColor;
				Lv.color   = UIColorGlobal.GrayColor;
				Devote.color = UIColorGlobal.GrayColor;
				Post.color = UIColorGlobal.GrayColor;
			}
		}
	}
	
	//设置管理成员界面按钮的权限
	public void SetManageLimits() {
		// Always closes the member action popup first; the CM post gets the dismiss button and
		// every other post the leave button.
		HandleMember.SetActive(false);
		//会长和成员可见的功能
		if( UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM ) {
			DisMissGuildButton.SetActive(true);
			OutGuildButton.SetActive(false);
		}else {
			DisMissGuildButton.SetActive(false);
			OutGuildButton.SetActive(true);
		}
	}
	
	//设置选择成员的操作按钮的状态
	private void SetHandleMemberActive(int type) {
		// Picks the popup buttons from the IsBeHandle code. Code 4 hides up, down, kick and
		// transfer; 3 shows down and transfer; 2 shows down and kick, plus up only for CM; 1 shows
		// up, down and kick; 0 shows up and kick. Any other code shows the popup with its buttons
		// left as they were, and the add-friend button is never changed here.
		HandleMember.SetActive(true);
		switch(type) {
		case 4:	//自己
			HandleUp.SetActive(false);
			HandleDown.SetActive(false);
			HandleMakeOut.SetActive(false);
			HandleMakeOver.SetActive(false);
			break;
		case 3: //只有下降
			HandleUp.SetActive(false);
			HandleDown.SetActive(true);
			HandleMakeOut.SetActive(false);
			HandleMakeOver.SetActive(true);
			break;
		case 2: //不能上升
			if(UIPlayerGlobal.TheHallPersonalInfo.FactionPost == FactionMemberPost.CM) {
				HandleUp.SetActive(true);	
			} else {
				HandleUp.SetActive(false);	
			}
			HandleDown.SetActive(true);
			HandleMakeOut.SetActive(true);
			HandleMakeOver.SetActive(false);
			break;
		case 1:	//能上升下降
			HandleUp.SetActive(true);
			HandleDown.SetActive(true);
			HandleMakeOut.SetActive(true);
			HandleMakeOver.SetActive(false);
			break;
		case 0: //只能上升
			HandleUp.SetActive(true);
			HandleDown.SetActive(false);
			HandleMakeOut.SetActive(true);
			HandleMakeOver.SetActive(false);
			break;
		}
	}
	
	//转移公会
	private void OnClickMakeOverButton(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// Without a chosen member, message 318 is shown and the method stops. Otherwise an input
		// window opens prefilled with message 361, and its text goes to IsMakeOverFaction.
		if (ChooseMemberID < 0) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask,UIGlobal.GetMessageStr(318), null);
			return;
		}
		UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(359),UIGlobal.GetMessageStr(361),IsMakeOverFaction);
	}
	//转移公会弹出框
	private void IsMakeOverFaction( string str ) {
		// Only the exact lowercase text yes sends the transfer to the chosen member's name; any
		// other text shows message 427.
		if( str == "yes" ) {
			UIGuildGlobal.GUIOnMakeOverFaction(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
		}
		else {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(427), null);
		}
	}
	//解散公会
	private void OnClickDisMissButton(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// Dismissal uses the same typed-confirmation window, and IsDisMissFaction applies the same
		// exact yes rule.
		UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(360),UIGlobal.GetMessageStr(361),IsDisMissFaction);
	}
	//解散公会弹出框
	private void IsDisMissFaction( string str ) {
		// Any text other than exactly yes shows message 427, and no dismiss request is sent.
		if( str == "yes" ) {
			UIGuildGlobal.GUIOnDisMissFaction();
		}
		else {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(427), null);
		}
	}
	//开除
	private void OnClickGetOutButton(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		// The same -1 guard as the transfer, followed by a yes or no question; IsGetOutPlayer
		// sends the kick on yes.
		if (ChooseMemberID < 0) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask,UIGlobal.GetMessageStr(318), null);
			return;
		}
		UIGlobal.GameShowmessageBarInfo(theMessageType.Ask,UIGlobal.GetMessageStr(448),IsGetOutPlayer);
	}
	
	private void IsGetOutPlayer(bool IsGetOut) {
		if( IsGetOut == true ) {
			UIGuildGlobal.GUIOnGetOutFaction(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
		}
	}
	
	//添加好友
	public void OnClickAddFriend() {
		// The question is built by formatting message 304 with the chosen member's name, and
		// IsAddFriend adds that member on yes.
		UIGlobal.GameShowmessageBarInfo(theMessageType.Ask,string.Format(UIGlobal.GetMessageStr(304),UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName),IsAddFriend);
	}
	
	private void IsAddFriend( bool IsAdd ) {
		if( IsAdd ) {
			UIFriendGlobal.GUIOnClickAddFriend(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
		}
	}
	
	//离会
	private void OnClickQuiteButton(GameObject Sender) {
		UIGlobal.PlaySE(300001);
		UIGlobal.GameShowmessageBarInfo(theMessageType.Ask,UIGlobal.GetMessageStr(449),IsQuiteFaction);
	}
	
	private void IsQuiteFaction( bool IsQuite ) {
		if( IsQuite ) {
			// Leaving sends the same request as kicking, with the player's own nickname.
			UIGuildGlobal.GUIOnGetOutFaction(UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName);
		}
	}
	
	//管理成员的职位
	private void OnClickUpMemberPost(GameObject Sender) {
		// Sends the post one step above the current one, with Member, Elite, Official and VCM
		// counted 0 to 3 as the sent values show: an Elite member sends 2. For a VCM the click
		// opens the transfer confirmation instead, and other posts send nothing.
		switch(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberPost) {
		case FactionMemberPost.Member:
			UIGuildGlobal.GUIOnSetFactionMemberPost(1,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		case FactionMemberPost.Elite:
			UIGuildGlobal.GUIOnSetFactionMemberPost(2,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		case FactionMemberPost.Official:
			UIGuildGlobal.GUIOnSetFactionMemberPost(3,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		case FactionMemberPost.VCM:
			OnClickMakeOverButton(null);
			break;
		}
		return;
	}
	
	//成员下降
	private void OnClickDownMemberPost(GameObject Sender) {
		// Sends the post one step below in the same counting: VCM sends 2, Official 1 and Elite 0,
		// while any other post sends nothing.
		switch(UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberPost) {
		case FactionMemberPost.Elite:
			UIGuildGlobal.GUIOnSetFactionMemberPost(0,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		case FactionMemberPost.Official:
			UIGuildGlobal.GUIOnSetFactionMemberPost(1,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		case FactionMemberPost.VCM:
			UIGuildGlobal.GUIOnSetFactionMemberPost(2,UIGuildGlobal.TheFactionInfo.FactionMemberList[ChooseMemberID].MemberName);
			break;
		}
		return;
	}
	#endregion
	#region Event
	//公会任务相关事件
	//添加OnClick时间
	private void SetEventListenerValue() {
		// Assigns the handlers of buttons that stay fixed, looking up the create and apply-join
		// buttons by name here; member row, invite and apply-list handlers are assigned later,
		// when those objects are filled.
		UIEventListener.Get(CreateButton.gameObject).onClick		=	OnClickCreateGuildLabel;
		UIEventListener.Get(GuildListButton.gameObject).onClick 	= 	OnClickGuildListLabel;
		UIEventListener.Get(GameObject.Find("Button_Create")).onClick = OnClickCreateGuild;
		UIEventListener.Get(GameObject.Find("Button_ApplyJoin")).onClick = OnClickApplyEnterGuild;
		UIEventListener.Get(DisMissGuildButton).onClick					=	OnClickDisMissButton;
		UIEventListener.Get(OutGuildButton).onClick						=	OnClickQuiteButton;
		UIEventListener.Get(HandleUp).onClick 							= 	OnClickUpMemberPost;
		UIEventListener.Get(HandleDown).onClick 							=	OnClickDownMemberPost;
		UIEventListener.Get(HandleMakeOver).onClick						=	OnClickMakeOverButton;
		UIEventListener.Get(HandleMakeOut).onClick						=	OnClickGetOutButton;
	}
	#endregion
	#region Task
	/// <summary>
	/// Matches the task rows to UIGuildGlobal.GuildTaskList, hiding extra rows or growing the list
	/// from the template, and then fills each row with its icon, description, progress and reward.
	/// </summary>
	public void UpdateGuildTask() {
		if(GuildTaskList.Count > UIGuildGlobal.GuildTaskList.Count) {
			for(int i = UIGuildGlobal.GuildTaskList.Count; i < GuildTaskList.Count;i++) {
				GuildTaskList[i].SetActive(false);
			}
		} else {
			PublicUI.InitializeObj(GuildTaskList, UIGuildGlobal.GuildTaskList.Count);
		}
		TitleGuildDevote.text 					=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		for(int i = 0;i < UIGuildGlobal.GuildTaskList.Count; i++) {
			GuildTaskList[i].SetActive(true);
			UISprite TaskIcon					=	GuildTaskList[i].transform.FindChild("TaskIcon").GetComponent<UISprite>();
			// The Chinese language setting uses the Day and Week sprites and any other language
			// EnDay and EnWeek; type 2 picks Day and every other type Week.
			if( PlayerConfig.NowLanguage == PlayerConfig.LanguageType.LanguageType_Chinese )
				TaskIcon.spriteName					=	UIGuildGlobal.GuildTaskList[i].Type == 2 ? "Day" : "Week";
			else
				TaskIcon.spriteName					=	UIGuildGlobal.GuildTaskList[i].Type == 2 ? "EnDay" : "EnWeek";
			UILabel TaskDes						=	GuildTaskList[i].transform.FindChild("TaskDes").GetComponent<UILabel>();
			TaskDes.text						=	UIGuildGlobal.GuildTaskList[i].Des;
			TaskDes.color						=	(UIGuildGlobal.GuildTaskList[i].State == 1) ? UIColorGlobal.WhiteColor : UIColorGlobal.GrayColor;
			UILabel TaskProgress				=	GuildTaskList[i].transform.FindChild("TaskProgress").GetComponent<UILabel>();
			TaskProgress.text					=	UIGuildGlobal.GuildTaskList[i].Progress;
			TaskProgress.color					=   (UIGuildGlobal.GuildTaskList[i].State == 1) ? UIColorGlobal.WhiteColor : UIColorGlobal.GrayColor;
			UILabel TaskReward					=	GuildTaskList[i].transform.FindChild("TaskReward").GetComponent<UILabel>();
			TaskReward.text						=	UIGuildGlobal.GuildTaskList[i].Reward.ToString();
			TaskReward.color					=	(UIGuildGlobal.GuildTaskList[i].State == 1) ? UIColorGlobal.WhiteColor : UIColorGlobal.GrayColor;
			UILabel TaskButton					=	( GuildTaskList[i].transform.FindChild("Button_Task").transform.FindChild("Label").GetComponent<UILabel>() );
			GameObject TaskLight				=	GuildTaskList[i].transform.FindChild("Button_Task").transform.FindChild("TaskLight").gameObject;
			// State 0 hides the button, state 1 shows it with its light, and state 2 shows it
			// without the light; only state 1 draws the row's text white, and the others draw it
			// gray.
			if( UIGuildGlobal.GuildTaskList[i].State == 0 ) {
				TaskButton.text					=	UIGlobal.GetMessageStr(369);
				TaskButton.transform.parent.gameObject.SetActive(false);
				TaskLight.SetActive(false);
			}
			else if( UIGuildGlobal.GuildTaskList[i].State == 1 ) {
				TaskButton.text					=	UIGlobal.GetMessageStr(368);
				TaskButton.transform.parent.gameObject.SetActive(true);
				TaskLight.SetActive(true);
			}
			else if( UIGuildGlobal.GuildTaskList[i].State == 2 ) {
				TaskButton.text					=	UIGlobal.GetMessageStr(370);
				TaskButton.transform.parent.gameObject.SetActive(true);
				TaskLight.SetActive(false);
			}
			
		}
		UIGlobal.ToGride(GuildTaskList[0]);
		TaskDrag.ResetPosition();
	}
	
	/// <summary>
	/// The row index comes from the button's parent name. State 0 sends a refresh for the task ID
	/// and state 1 claims its reward, while state 2 sends nothing.
	/// </summary>
	public void OnClickGuildTaskButton(GameObject Sender) {
		int Index						=	int.Parse(Sender.transform.parent.name.Substring(0, 3));
		UInt16 TaskID					=   UIGuildGlobal.GuildTaskList[Index].ID;
		if( UIGuildGlobal.GuildTaskList[Index].State == 0 ) {
			UIGuildGlobal.GUIOnRefreshTask(TaskID);			
		}
		else if( UIGuildGlobal.GuildTaskList[Index].State == 1 ) {
			UIGuildGlobal.GUIOnGetTaskReward(TaskID);
		}
	}
	#endregion
	#region Activate
	//公会活动
	public void UpdateGuildActivateScene() {
		// Restarts icon loading at the first item, sizes the rows to the item list and hides
		// extras. An empty list hides the template row and stops. Otherwise each row shows its
		// IsActivate cover while the item is not activated, icons load in order, and item 0 is
		// described, lit and chosen.
		LoadIndex 	= 	0;
		TitleGuildDevote.text 					=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		PublicUI.InitializeObj(GuildActivateList, UIGuildGlobal.GuildActivateItemList.Count);
		for(int i = UIGuildGlobal.GuildActivateItemList.Count; i < GuildActivateList.Count; i++) {
			GuildActivateList[i].SetActive(false);
		}
		if( UIGuildGlobal.GuildActivateItemList.Count <= 0 ) {
			GuildActivateList[0].SetActive(false);
			return;
		}
		for(int i = 0;i < UIGuildGlobal.GuildActivateItemList.Count;i++) {
			GuildActivateList[i].SetActive(true);
			Transform Parent						=	GuildActivateList[i].transform;
			if(Parent == null) {
				NGUIDebug.Log("GuildActive Parent Is Null");
				return;
			}
			GameObject CoverObj						=	(Parent.FindChild("IsActivate")).gameObject;
			
			CoverObj.SetActive( !UIGuildGlobal.GuildActivateItemList[i].IsActivate );
		}
		UpdateActiveThings();
		UpdateActiveThingsDes(0);
		SetActiveItemLight(0);
		if( UIGuildGlobal.GuildActivateItemList.Count > 0 ) {
			ChooseItemID						=	UIGuildGlobal.GuildActivateItemList[0].ID;
		}
		UIGlobal.ToGride(GuildActivateList[0]);
	}
	
	/// <summary>
	/// Loads the atlas for item LoadIndex by type: 0 uses ThingsUI, while 1 and 2 use Head plus the
	/// item ID, e.g. Head105 for ID 105. A cached atlas calls the matching callback at once;
	/// otherwise LoadMoreResources calls it later. Each callback advances LoadIndex and calls this
	/// again, so atlases load one after another. A type other than 0, 1 or 2 starts nothing, and
	/// the chain ends at that item.
	/// </summary>
	private void UpdateActiveThings() {
		if( UIGuildGlobal.GuildActivateItemList.Count > 0 ) {
			UIAtlas TempResource;
			if( UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemType == 0 ) {
				TempResource = PublicUI.GetAtlas("ThingsUI");
				if( TempResource != null )
					ThingsResourcesLoadFinished();
				else 
					PublicUI.LoadMoreResources("ThingsUI",ThingsResourcesLoadFinished);
			}
			else if( UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemType == 1 ) {
				TempResource = PublicUI.GetAtlas("Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID.ToString());
				if( TempResource != null ) 
					HeroHeadResourcesLoadFinished();
				else
					PublicUI.LoadMoreResources("Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID.ToString(),HeroHeadResourcesLoadFinished);
				
			}
			else if( UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemType == 2 ) {
				TempResource = PublicUI.GetAtlas( "Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID );
				if( TempResource != null )
					SkinHeadResourcesLoadFinished();
				else
					PublicUI.LoadMoreResources("Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID,SkinHeadResourcesLoadFinished);
			}
		}
	}
	
	/// <summary>
	/// Puts the ThingsUI atlas and the sprite Things plus ItemIconID (Things12 for icon 12) on row
	/// LoadIndex, then advances and continues while items remain. The bound check stops the chain
	/// once LoadIndex passes the rows.
	/// </summary>
	private void ThingsResourcesLoadFinished() {
		if( LoadIndex >= GuildActivateList.Count ) 
			return;

		Transform Parent						=	GuildActivateList[LoadIndex].transform;
		UIAtlas TempResource;
		UISprite ItemIcon						=	(Parent.FindChild("ItemIcon")).GetComponent<UISprite>();
		TempResource = PublicUI.GetAtlas("ThingsUI");
		if( TempResource != null ) {
			ItemIcon.atlas = TempResource;
			ItemIcon.spriteName				   =   "Things" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemIconID;
		}
		LoadIndex++;
		if(LoadIndex < UIGuildGlobal.GuildActivateItemList.Count) {
			UpdateActiveThings();
		}
	}
	
	/// <summary>
	/// The same step for type 1 items, where both the atlas and the sprite names use ItemIconID:
	/// Head plus ItemIconID and Hero plus ItemIconID.
	/// </summary>
	private void HeroHeadResourcesLoadFinished() {
		if( LoadIndex >= GuildActivateList.Count ) 
			return;

		Transform Parent						=	GuildActivateList[LoadIndex].transform;
		UIAtlas TempResource;
		UISprite ItemIcon						=	(Parent.FindChild("ItemIcon")).GetComponent<UISprite>();
		TempResource = PublicUI.GetAtlas("Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemIconID);
		if( TempResource != null ) {
			ItemIcon.atlas = TempResource;
			ItemIcon.spriteName				   =   "Hero" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ItemIconID;
		}
		LoadIndex++;
		if(LoadIndex < UIGuildGlobal.GuildActivateItemList.Count) {
			UpdateActiveThings();
		}
	}
	
	/// <summary>
	/// The same step for type 2 items, but both the atlas and the Hero sprite name use the item ID.
	/// </summary>
	private void SkinHeadResourcesLoadFinished() {
		if( LoadIndex >= GuildActivateList.Count ) 
			return;
		
		Transform Parent						=	GuildActivateList[LoadIndex].transform;
		UIAtlas TempResource;
		UISprite ItemIcon						=	(Parent.FindChild("ItemIcon")).GetComponent<UISprite>();
		TempResource = PublicUI.GetAtlas("Head" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID);
		if( TempResource != null ) {
			ItemIcon.atlas  				   =	TempResource;
			ItemIcon.spriteName				   =   "Hero" + UIGuildGlobal.GuildActivateItemList[LoadIndex].ID;
		}
		LoadIndex++;
		if(LoadIndex < UIGuildGlobal.GuildActivateItemList.Count) {
			UpdateActiveThings();
		}
	}
	
	//Click Activate Item
	public void OnClickActivateItem(GameObject Sender) {
		// The index comes from the row name prefix; the method moves the light, records both index
		// and ID, and redraws the description.
		int Index						=	int.Parse(Sender.name.Substring(0, 3));
		SetActiveItemLight(Index);
		ChooseItemIndex					=	Index;
		ChooseItemID					=	UIGuildGlobal.GuildActivateItemList[Index].ID;
		UpdateActiveThingsDes(Index);
	}
	
	/// <summary>
	/// Row positions are local to their grid, so the grid's own local position is added: a row at
	/// (100, 0) in a grid at (-200, 50) puts the light at (-100, 50).
	/// </summary>
	private void SetActiveItemLight(int index) {
		ActiveItemLight.SetActive(true);
		Vector3 Pos					=	GuildActivateList[index].transform.localPosition;
		ActiveItemLight.transform.localPosition = Pos + GuildActivateList[0].transform.parent.localPosition;
	}
	
	/// <summary>
	/// Items that are not activated show message 478 instead of opening the purchase window.
	/// </summary>
	public void OnClickIgonButton() {
		if( UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].IsActivate == false ) {
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(478), null);
			return;	
		}
		UpdateActivateMessage();
	}
	
	private void UpdateActiveThingsDes(int index) {
 		// Type 2 items use the hero name, looked up by ItemIconID, as the item name, with the
 		// item's own name as skin name; other types show only the item name. The icon is copied
 		// from the row, so it shows whatever that row's sprite holds at this moment.
 		UILabel LvLimite							=  (ActiveThingsDes.transform.FindChild("LvLimite")).GetComponent<UILabel>();
		LvLimite.text								=	UIGuildGlobal.GuildActivateItemList[index].LvLimite.ToString();
		UILabel ItemName							=	(ActiveThingsDes.transform.FindChild("ItemName")).GetComponent<UILabel>();
		UILabel SkinName							=	(ActiveThingsDes.transform.FindChild("SkinName")).GetComponent<UILabel>();
		if( UIGuildGlobal.GuildActivateItemList[index].ItemType == 2 ) {
			ItemName.text							=	UIGlobal.GetHeroNameByHeroID(UIGuildGlobal.GuildActivateItemList[index].ItemIconID);
			SkinName.text							=	UIGuildGlobal.GuildActivateItemList[index].ItemName;
		}
		else {
			SkinName.text							=	string.Empty;
			ItemName.text							=	UIGuildGlobal.GuildActivateItemList[index].ItemName;
		}
		UISprite ItemDesIcon						=	(ActiveThingsDes.transform.FindChild("ItemDesIcon")).GetComponent<UISprite>();
		UISprite FromIcon							=   (GuildActivateList[index].transform.FindChild("ItemIcon")).GetComponent<UISprite>();
		ItemDesIcon.atlas							=	FromIcon.atlas;
		ItemDesIcon.spriteName						=   FromIcon.spriteName;
		UILabel VCValue								=	(ActiveThingsDes.transform.FindChild("VCValue")).GetComponent<UILabel>();
		VCValue.text								=	UIGuildGlobal.GuildActivateItemList[index].CostValue.ToString();
		UILabel GuildConValue						=	(ActiveThingsDes.transform.FindChild("GuildConValue")).GetComponent<UILabel>();
		GuildConValue.text							=	UIGuildGlobal.GuildActivateItemList[index].ExcValue.ToString();
		UILabel UseCount							=	(ActiveThingsDes.transform.FindChild("UseCount")).GetComponent<UILabel>();
		UseCount.text								=	UIGuildGlobal.GuildActivateItemList[index].ItemDes;
	}
	
	/// <summary>
	/// Opens the purchase window for ChooseItemIndex, fills in its name, Things icon and
	/// description, collects the four post toggles and turns on the all-posts one. The three
	/// buttons show the cost times 1, 5 and 10: a cost of 30 shows 30, 150 and 300.
	/// </summary>
	public void UpdateActivateMessage() {
		ActivateMessageAlert.OpenMessageWindow();
		UILabel ItemName							=	(ActivateMessageScene.transform.FindChild("ItemName")).GetComponent<UILabel>();
		ItemName.text								=	UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].ItemName;
		UISprite ItemIcon							=	(ActivateMessageScene.transform.FindChild("ItemIcon")).GetComponent<UISprite>();
		ItemIcon.spriteName							=   "Things" + UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].ItemIconID;
		UILabel ItemDes								=	(ActivateMessageScene.transform.FindChild("ItemDes")).GetComponent<UILabel>();
		ItemDes.text								=	UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].ItemDes;
		ActivatePost[TABLE_VCM_INDEX]				=	(ActivateMessageScene.transform.FindChild("Toggle_VCM")).GetComponent<UIToggle>();
		ActivatePost[TABLE_OFFICIAL_INDEX]			=	(ActivateMessageScene.transform.FindChild("Toggle_Official")).GetComponent<UIToggle>();
		ActivatePost[TABLE_ELITE_INDEX]				=	(ActivateMessageScene.transform.FindChild("Toggle_Elite")).GetComponent<UIToggle>();
		ActivatePost[TABLE_ALL_INDEX]				=	(ActivateMessageScene.transform.FindChild("Toggle_All")).GetComponent<UIToggle>();
		ActivatePost[TABLE_ALL_INDEX].value			=	true;
		GameObject OncButton						=  (ActivateMessageScene.transform.FindChild("One_Button")).gameObject;
		UILabel OncLabel							=	(OncButton.transform.FindChild("Label")).GetComponent<UILabel>();
		OncLabel.text								=	UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].CostValue.ToString();
		GameObject FivButton						=   (ActivateMessageScene.transform.FindChild("Five_Button")).gameObject;
		UILabel FivLabel							=	(FivButton.transform.FindChild("Label")).GetComponent<UILabel>();
		FivLabel.text								=	( UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].CostValue * COUNTS_FIV ).ToString();
		GameObject TenButton						=   (ActivateMessageScene.transform.FindChild("Ten_Button")).gameObject;
		UILabel TenLabel							=	(TenButton.transform.FindChild("Label")).GetComponent<UILabel>();
		TenLabel.text								=	( UIGuildGlobal.GuildActivateItemList[ChooseItemIndex].CostValue * COUNTS_TEN ).ToString();
	}
	/// <summary>
	/// After closing, OnClickIgonButton and UpdateActivateMessage work on item 0 until another item
	/// is clicked.
	/// </summary>
	public void OnClickCloseActivateMessage() {
		ActivateMessageAlert.CloseMessageWindow();
		ChooseItemIndex								=	0;
		ChooseItemID								=	0;
	}
	
	//active post level
	//激活道具 ， 职务修定
	const  int TABLE_ALL_INDEX							=	0;
	/// <summary>
	/// Slots of ActivatePost; the slot index is also the post level sent with GUIOnActivateItem.
	/// </summary>
	const  int TABLE_ELITE_INDEX						=	1;
	const  int TABLE_OFFICIAL_INDEX						=	2;
	const  int TABLE_VCM_INDEX							=	3;
	const  int COUNTS_FIV								=	5;
	const  int COUNTS_TEN								=	10;
	/// <summary>
	/// The last toggle found on, counting up from index 0, gives the post level, so Official alone
	/// sends 2. The button name then picks the count: One_Button 1, Five_Button 5, Ten_Button 10.
	/// Any other sender sends nothing, and the window closes either way.
	/// </summary>
	public void OnClickConfirmActivateItem(GameObject Sender) {
		byte PostLevel = 0;
		for(int i = 0;i < ActivatePost.Length;i++) {
			if( ActivatePost[i].value == true ) {
				PostLevel								=	( byte )i;
			}
		}
		switch(Sender.name) {
		case "One_Button":
			UIGuildGlobal.GUIOnActivateItem(PostLevel,ChooseItemID,1);
			break;
		case "Five_Button":
			UIGuildGlobal.GUIOnActivateItem(PostLevel,ChooseItemID,COUNTS_FIV);
			break;
		case "Ten_Button":
			UIGuildGlobal.GUIOnActivateItem(PostLevel,ChooseItemID,COUNTS_TEN);
			break;
		}
		OnClickCloseActivateMessage();
	}
	#endregion
	#region Shop
	//公会商店
	public void UpdateGuildNormalShopItem() {
		// An empty shop list hides the normal grid. Otherwise rows are sized to the list and
		// extras hidden, and each row gets name, Things icon, exchange value and post text. A
		// UseCount above 0 shows the count with its UseString, while 0 blanks both. Item 0 is then
		// described and chosen.
		TitleGuildDevote.text 					=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		if( UIGuildGlobal.GuildShopItemList.Count <= 0 ) {
			NormalItemScene.SetActive(false);
			return;
		}
		NormalItemScene.SetActive(true);
		
		PublicUI.InitializeObj(GuildShopItemList, UIGuildGlobal.GuildShopItemList.Count);
		if( GuildShopItemList.Count > UIGuildGlobal.GuildShopItemList.Count ) {
			for(int i = UIGuildGlobal.GuildShopItemList.Count ; i < GuildShopItemList.Count ; i++) {
				GuildShopItemList[i].SetActive(false);
			}
		}
		
		//初始化
		for(int i = 0; i < UIGuildGlobal.GuildShopItemList.Count;i++) {
			UILabel ItemName							=	(GuildShopItemList[i].transform.FindChild("Name")).GetComponent<UILabel>();
			ItemName.text								=	UIGuildGlobal.GuildShopItemList[i].ItemName;
			UISprite ItemIcon							=	(GuildShopItemList[i].transform.FindChild("Icon")).GetComponent<UISprite>();
			ItemIcon.spriteName							=	"Things" + UIGuildGlobal.GuildShopItemList[i].ItemIconID;
			UILabel ExcValue						=	(GuildShopItemList[i].transform.FindChild("GuildConValue").GetComponent<UILabel>());
			ExcValue.text							=	UIGuildGlobal.GuildShopItemList[i].ExcValue.ToString();
			UILabel Post								=	(GuildShopItemList[i].transform.FindChild("Post")).GetComponent<UILabel>();
			Post.text								=	UIGuildGlobal.GetPostString(UIGuildGlobal.GuildShopItemList[i].Post);
			GameObject CoverObj							=	(GuildShopItemList[i].transform.FindChild("IsActivate")).gameObject;
			UILabel UseCount							=	( GuildShopItemList[i].transform.FindChild("Day") ).GetComponent< UILabel >();
			UseCount.text								=	UIGuildGlobal.GuildShopItemList[i].UseCount > 0 ? UIGuildGlobal.GuildShopItemList[i].UseCount.ToString() : string.Empty;
			UILabel UseTitle							=	( GuildShopItemList[i].transform.FindChild("DayTitle") ).GetComponent< UILabel >();
			UseTitle.text								=	UIGuildGlobal.GuildShopItemList[i].UseCount > 0? UIGuildGlobal.GuildShopItemList[i].UseString : string.Empty;
			
			CoverObj.SetActive( !UIGuildGlobal.GuildShopItemList[i].IsActivate );
			GuildShopItemList[i].SetActive(true);
		}
		
		if( UIGuildGlobal.GuildShopItemList.Count > 0 ) {
			UpdateNormalItemDes(0);
			ChooseExcItemID							=	UIGuildGlobal.GuildShopItemList[0].ID;
		}
		UIGlobal.ToGride(GuildShopItemList[0]);
		ShopDrag.ResetPosition();
	}
	

	/// <summary>
	/// Reads the same UIGuildGlobal.GuildShopItemList as the normal tab. The load and selection
	/// indexes go back to 0 before item 0 is described, because UpdateSkinDes reads ChooseExcIndex;
	/// LoadSkinResources then fills rows one at a time.
	/// </summary>
	public void UpdateGuildShopSkinItem() {
		TitleGuildDevote.text 						=	UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute.ToString();
		if( UIGuildGlobal.GuildShopItemList.Count <= 0 ) {
			SkinItemScene.SetActive(false);
			return;
		}
		SkinItemScene.SetActive(true);
		LoadSkinIndex								=	0;
		ChooseExcIndex								=	0;
		PublicUI.InitializeObj(GuildSkinItemList, UIGuildGlobal.GuildShopItemList.Count);
		if( GuildSkinItemList.Count > UIGuildGlobal.GuildShopItemList.Count ) {
			for(int i = UIGuildGlobal.GuildShopItemList.Count ; i < GuildSkinItemList.Count ; i++) {
				GuildSkinItemList[i].SetActive(false);
			}
		}
		UIGlobal.ToGride(GuildSkinItemList[0]);
		if( UIGuildGlobal.GuildShopItemList.Count > 0 ) {
			UpdateSkinDes(0);
			ChooseExcItemID							=	UIGuildGlobal.GuildShopItemList[0].ID;
		}
		SkinDrag.ResetPosition();
		LoadSkinResources();
	}
	
	//Load ResourcesItem
	private void LoadSkinResources() {
		// Item LoadSkinIndex of type 0 needs the ThingsUI atlas and type 2 the atlas named Hero
		// plus its ID. A cached atlas fills the row at once, and otherwise the load callback does;
		// any other type starts nothing, so the chain stops there.
		if( LoadSkinIndex < UIGuildGlobal.GuildShopItemList.Count ) {
			UIAtlas TempResource;
			if( UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemType == 0 ) {
				TempResource   =  PublicUI.GetAtlas("ThingsUI");
				if( TempResource != null ) {
					UpdateShopThings();
				}
				else {
					PublicUI.LoadMoreResources("ThingsUI",UpdateShopThings);
				}
			}
			else if( UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemType == 2 ) {
				TempResource   =  PublicUI.GetAtlas("Hero" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ID);
				if( TempResource != null ) {
					UpdateShopSkin();
				}
				else {
					PublicUI.LoadMoreResources("Hero" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ID,UpdateShopSkin);
				}
			}
		}
	}
	
	private void UpdateShopThings() {
		UpdateShopCommonInfo();
	}
	
	/// <summary>
	/// Puts the portrait Hero plus ID on the row's HeroPanel/Fm sprite when its atlas is found,
	/// then fills the shared fields.
	/// </summary>
	private void UpdateShopSkin() {
		UIAtlas TempResource;
		TempResource  						=  PublicUI.GetAtlas("Hero" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ID);
		if( TempResource != null ) {
			UISprite FmIcon						=   ( GuildSkinItemList[LoadSkinIndex].transform.FindChild("HeroPanel").FindChild("Fm") ).GetComponent<UISprite>();
			FmIcon.atlas						=	TempResource;
			FmIcon.spriteName					=   "Hero" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ID;
		}
		UpdateShopCommonInfo();
	}
	
	/// <summary>
	/// Type 0 rows hide the hero name, show the Things icon and place the skin name at y -70; type
	/// 2 rows show the hero name and place it at y -47. The count reads x plus NumLimite, e.g. x3.
	/// Then the index advances and the next item loads, so rows fill in list order.
	/// </summary>
	private void UpdateShopCommonInfo() {
		GuildSkinItemList[LoadSkinIndex].SetActive(true);
		UILabel SkinName						=	( GuildSkinItemList[LoadSkinIndex].transform.FindChild("SkinName") ).GetComponent<UILabel>();
		SkinName.text							=   UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemName;
		UILabel HeroName						=	( GuildSkinItemList[LoadSkinIndex].transform.FindChild("HeroName") ).GetComponent<UILabel>();
		GameObject ThingsObj					=	( GuildSkinItemList[LoadSkinIndex].transform.FindChild("Things") ).gameObject;
		UISprite ThingsIcon						=  (	ThingsObj.transform.FindChild("ThingsIcon") ).GetComponent<UISprite>();
		if( UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemType == 0 ) {
			HeroName.text						=   string.Empty;
			SkinName.transform.localPosition	=	new Vector3(-170,-70,0);
			ThingsObj.SetActive(true);
			ThingsIcon.spriteName				= 	"Things" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemIconID;
		}
		else if( UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemType == 2 ) {
			HeroName.text						=   UIGlobal.GetHeroNameByHeroID(UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ItemIconID);
			SkinName.transform.localPosition	=	new Vector3(-170,-47,0);
			ThingsObj.SetActive(false);
		}
		
		UILabel Value							=	(GuildSkinItemList[LoadSkinIndex].transform.FindChild("GuildConValue")).GetComponent<UILabel>();
		Value.text								=	UIGuildGlobal.GuildShopItemList[LoadSkinIndex].ExcValue.ToString();
		UILabel Post							=	(GuildSkinItemList[LoadSkinIndex].transform.FindChild("Post")).GetComponent<UILabel>();
		Post.text								=	UIGuildGlobal.GetPostString(UIGuildGlobal.GuildShopItemList[LoadSkinIndex].Post);
		UILabel Count							=	(GuildSkinItemList[LoadSkinIndex].transform.FindChild("Count")).GetComponent<UILabel>();
		Count.text								=	"x" + UIGuildGlobal.GuildShopItemList[LoadSkinIndex].NumLimite;
		
		LoadSkinIndex++;
		if( LoadSkinIndex < UIGuildGlobal.GuildShopItemList.Count ) {
			LoadSkinResources();
		}
		UIGlobal.ToGride(GuildSkinItemList[0]);
	}
	
	/// <summary>
	/// The index comes from the row name prefix; index and ID are recorded for the exchange, then
	/// the description and light are redrawn.
	/// </summary>
	public void OnClickGuildShopItem(GameObject Sender) {
		int Index								=	int.Parse(Sender.name.Substring(0, 3));
		ChooseExcIndex							=	Index;
		ChooseExcItemID							= 	UIGuildGlobal.GuildShopItemList[Index].ID;
		UpdateNormalItemDes(Index);
		SetNormaLight(Index);
	}
	
	/// <summary>
	/// The window is opened first and then filled from ChooseExcIndex.
	/// </summary>
	public void OnClickExchangeItem() {
		ShopItemMessageAlert.OpenMessageWindow();
		UpdateShopItemMessage();
	}
	private void UpdateNormalItemDes(int index) {
		// Fills the normal description for item index: icon Things plus ItemIconID, name,
		// NumLimite as stock, description and exchange value.
		SetNormaLight(index);
		DesNormalIcon.spriteName				=	"Things" + UIGuildGlobal.GuildShopItemList[index].ItemIconID;
		DesNormalName.text						=   UIGuildGlobal.GuildShopItemList[index].ItemName;
		DesNormalStock.text						=	UIGuildGlobal.GuildShopItemList[index].NumLimite.ToString();
		DesNormalDes.text						=	UIGuildGlobal.GuildShopItemList[index].ItemDes;
		DesNormalValue.text						=	UIGuildGlobal.GuildShopItemList[index].ExcValue.ToString();
		NormalItemDes.SetActive(true);
	}
	
	private void SetNormaLight(int index) {
		// Row position plus grid position, shifted 53 left and 35 down: a row at (120, 0) in a
		// grid at (0, 0) puts the light at (67, -35).
		NormalLight.SetActive(true);
		
		Vector3 Pos								=	GuildShopItemList[index].transform.localPosition;
		Vector3 ContentPos						=	GuildShopItemList[0].transform.parent.localPosition;
		ContentPos.x							-= 	53;
		ContentPos.y							-=  35;
		NormalLight.transform.localPosition     =   Pos +	ContentPos;
	}
	
	/// <summary>
	/// The confirm button's label shows the exchange value of the chosen item.
	/// </summary>
	public void UpdateShopItemMessage() {
		UILabel ItemName							=	(ShopItemMessageScene.transform.FindChild("ItemName")).GetComponent<UILabel>();
		ItemName.text								=	UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemName;
		UILabel ItemDes								=	(ShopItemMessageScene.transform.FindChild("ItemDes")).GetComponent<UILabel>();
		ItemDes.text								=	UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemDes;
		UISprite ItemIcon							=	(ShopItemMessageScene.transform.FindChild("ItemIcon")).GetComponent<UISprite>();
		ItemIcon.spriteName							=   "Things" + UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemIconID;
		GameObject OncButton						=  (ShopItemMessageScene.transform.FindChild("ConFirmButton").gameObject);
		UILabel OncLabel							=	(OncButton.transform.FindChild("Label")).GetComponent<UILabel>();
		OncLabel.text								=	UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ExcValue.ToString();		
	}
	
	//Close Exc Alert
	public void CloseExcShopItem() {
		ShopItemMessageAlert.CloseMessageWindow();
	}
	
	//OnClick Exc 
	public void OnClickExcShopItem() {
		// Sends the exchange for ChooseExcItemID, then points the selection back at item 0 and
		// closes the window.
		UIGuildGlobal.GUIOnExcGuildShopItem(ChooseExcItemID);
		ChooseExcIndex								=	0;
		if( UIGuildGlobal.GuildShopItemList.Count > 0 ) {
			ChooseExcItemID							= 	UIGuildGlobal.GuildShopItemList[0].ID;
		}
		CloseExcShopItem();
	}
	
	/// <summary>
	/// ChooseExcIndex must be set before UpdateSkinDes, because SkinHeadLoadFinished reads it
	/// rather than the index argument.
	/// </summary>
	public void OnClickSkinItem(GameObject Sender) {
		int Index									=	int.Parse(Sender.name.Substring(0, 3));
		ChooseExcIndex								=	Index;
		ChooseExcItemID							    = 	UIGuildGlobal.GuildShopItemList[Index].ID;
		UpdateSkinDes(Index);
	}
	
	/// <summary>
	/// Type 0 sets the icon at once; type 2 needs the Head plus ID atlas and loads it first if it
	/// is not cached. Name, stock, description, post text and value are filled right away, before
	/// any load finishes.
	/// </summary>
	public void UpdateSkinDes(int index) {
		SkinItemDes.SetActive(true);
		SetSkinLoghtPos(index);
		if( UIGuildGlobal.GuildShopItemList[index].ItemType == 0  ) {
			SkinHeadLoadFinished();
		}
		else if( UIGuildGlobal.GuildShopItemList[index].ItemType == 2) {
			UIAtlas TempResource  						=  PublicUI.GetAtlas("Head" + UIGuildGlobal.GuildShopItemList[index].ID);
			if( TempResource != null ) {
				SkinHeadLoadFinished();
			}
			else {
				PublicUI.LoadMoreResources("Head" + UIGuildGlobal.GuildShopItemList[index].ID,SkinHeadLoadFinished);
			}
		}
		
		SkinName.text							=   UIGuildGlobal.GuildShopItemList[index].ItemName;
		SkinStock.text							=	UIGuildGlobal.GuildShopItemList[index].NumLimite.ToString();
		SkinDes.text							=	UIGuildGlobal.GuildShopItemList[index].ItemDes;
		SkinPost.text							=	UIGuildGlobal.GetPostString(UIGuildGlobal.GuildShopItemList[index].Post);
		SkinValue.text							=	UIGuildGlobal.GuildShopItemList[index].ExcValue.ToString();
	}
	
	private void SkinHeadLoadFinished() {
		// Type 0 uses ThingsUI with Things plus ItemIconID; type 2 uses the Head plus ID atlas
		// with Hero plus ID, e.g. Head7 and Hero7 for ID 7.
		UIAtlas TempResource;
		if( UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemType == 0 ) {
			TempResource						=	PublicUI.GetAtlas("ThingsUI");
			if( TempResource != null ) {
				SkinIcon.atlas						=	TempResource;
				SkinIcon.spriteName					=	"Things" + UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemIconID;
			}
		}
		else if( UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ItemType == 2 ) {
			TempResource						=	PublicUI.GetAtlas("Head" + UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ID);
			SkinIcon.atlas						=	TempResource;
			SkinIcon.spriteName					=	"Hero" + UIGuildGlobal.GuildShopItemList[ChooseExcIndex].ID;
		}
	}
	
	private void SetSkinLoghtPos(int index) {
		// Adds the grid position and takes 52 off x; an index past the rows leaves the light where
		// it was.
		if( index < GuildSkinItemList.Count ) {
			SkinLight.SetActive(true);
			Vector3 Pos									=	GuildSkinItemList[index].transform.localPosition;
			Vector3 ContentPos							=   GuildSkinItemList[0].transform.parent.localPosition;
			ContentPos.x						-=  52;
			SkinLight.transform.localPosition			=	Pos + ContentPos;
		}
	}
	#endregion
	
	#region Destroy
	/// <summary>
	/// Clears the global reference that InsGuild set.
	/// </summary>
	void OnDestroy() {
		UIGuildGlobal.theHallGuild = null;
	}
	#endregion
	
	/// <summary>
	/// Plays sound 300004 and hides both sub-tab label rows on every enable; on the first enable
	/// this runs before Start, and both helpers return early on their null labels.
	/// </summary>
	void OnEnable() {
		UIGlobal.PlaySE(300004);
		SetActivateChildActive(false, INDEX_SKINITEM);
		SetShopTitleChildActive(false,INDEX_SHOP_NORMAL);
	}
	
}
