/*
 * Runs the pre-game room screen. Start looks each widget up by name, and InsRoom lays out seats,
 * the hero list and side panels from GUIGlobal.UIRoomGlobal state, then publishes the instance as
 * UIRoomGlobal.theGameRoom so its public methods can be called as room data changes. UpdateTeam
 * reads every seat from UIRoomGlobal.roomPlayers and, for the player's own seat, chains hero info,
 * voice, skin and background refreshes behind asynchronous atlas loads. Update drives the
 * countdowns and replays team and voice refreshes that were deferred while resources were loading,
 * using LoadTeamType, LoadVoiceType and IsUpdateFinised as guards. Competition rooms add a ban
 * phase, timed picks and hero swaps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InsRoom publishes this instance through UIRoomGlobal.theGameRoom only at its very end, after
/// every widget field has been filled, and OnDestroy sets it back to null. Late asynchronous
/// callbacks such as SkinResourcesLoadFinished test that reference to detect that the room is gone.
/// </summary>
public class GameRoom : MonoBehaviour
{
    private GameObject HeroListPanel;
    private GameObject HeroListModel;
    private GameObject HeroLight;
    private UIScrollView HeroListDrag;
    private UIScrollView SkinDrag;
    private GameObject OutRoom;
    /// <summary>
    /// Set to true only at the end of GetHeroSprite and back to false in OnDestroy.
    /// SetAleradyChooseHeroDark returns at once while it is false, because until then HeroList
    /// holds only the template and its head sprites have no hero names.
    /// </summary>
    private bool LeftHeroUpdateFinished;

    private GameObject HeroInfoScene; //英雄信息图
    private UISprite HeroGround;      //英雄背景
    private UILabel HeroName;         //英雄名字
    private UISprite HeroHead;        //英雄头像 切换英雄技能或者天赋信息

    /// <summary>
    /// Four skill icons, filled in Start from the objects named "0Skill" to "3Skill".
    /// SetHeroSkillValue names each sprite by joining HeroID, slot number plus one and "1", so hero
    /// 12 gets "1211", "1221", "1231" and "1241".
    /// </summary>
    private UISprite[] HeroSkill = new UISprite[4];     //英雄技能
    private UISprite SecondSkill;                       //英雄召唤技能
    private UISprite Talent;                            //英雄天赋
    private UISprite Gem;                               //召唤宝石

    private GameObject SkinModel;
    private GameObject SkinLight;
    private GameObject HeroInfoDes;
    private UILabel DesName; //描述界面名字

    private GameObject HeroSkillButton;      //英雄技能按钮
    private GameObject HeroTalentButton;     //英雄天赋按钮
    private GameObject HeroDes;              //英雄描述
    private GameObject SkillDes;             //技能描述
    private UIScrollView HeroDrag;
    private UIScrollView SkillDrag;
    private GameObject Deslight;


    //英雄
    private UILabel HeroHard;  //英雄上手难度
    private UILabel HeroRole;  //英雄定位
    private UILabel HeroStory; //英雄背景
    private UILabel HeroTrick; //如何驾驭英雄
    private UILabel HeroCope;  //对抗建议

    //技能
    private UILabel SkillDesLabel;
    private GameObject SkillDataModel;
    /// <summary>
    /// Pool of skill data rows whose first element is the scene template SkillDataModel.
    /// UpdateSkillInfo grows it through InitializeObj when a skill has more rows than the pool, and
    /// otherwise hides the surplus rows.
    /// </summary>
    private List<GameObject> SkillDataList = new List<GameObject>();
    /// <summary>
    /// Five level column headers found as "LabelLv1" to "LabelLv5". UpdateSkillInfo hides a header
    /// whenever the matching level data list of the current skill is empty.
    /// </summary>
    private GameObject[] SkillLvTitle = new GameObject[5];


    private UISprite TeamFm;
    private GameObject TeamLight;
    private GameObject HandleTeam;

    private GameObject StartButton;
    private UISlider StartSlider;
    private UILabel StartCountDownLabel;
    private UILabel StartLabel;

    private GameObject ChatButton;
    private GameObject ChatNotice;

    private GameObject DesFm;

    private GameObject LeftTeam;
    private GameObject RightTeam;

    //队伍名称
    private UILabel TeamName;
    //比赛模式下选择英雄特效
    private GameObject LeftChooseHeroEffect;
    private GameObject RightChooseHeroEffect;

    private GameObject TeamOneIcon;
    private GameObject TeamTwoIcon;

    /// <summary>
    /// Ten seat slots built by GetTeam, where the list position equals the seat index used in
    /// UIRoomGlobal.roomPlayers. The result of GetCountEven on that index decides slot colour and
    /// which side a seat belongs to.
    /// </summary>
    private List<GameObject> TeamList = new List<GameObject>();


    /// <summary>
    /// Eight popup buttons, stored in the fixed order Start assigns. SetHandle shows or hides them
    /// purely by position, so that order must not change without changing every case there.
    /// </summary>
    private GameObject[] HandleArray = new GameObject[8];

    private GameObject CompetitionChooseHeroCountDown;//比赛选人倒计时

    /// <summary>
    /// Decremented in Update only while StartCountDownLabel is enabled, which InsRoom does for
    /// matching rooms. The slider shows the remaining share of BaseBeginCountDown: 45 seconds left
    /// of 90 gives a value of 0.5.
    /// </summary>
    private float BeginCountDown = 90f;    //room倒计时
    private float BaseBeginCountDown = 90f;

    //天赋
    private GameObject TalentScene;
    private GameObject TalentModel;
    private List<GameObject> TalentList = new List<GameObject>();
    /// <summary>
    /// Page index whose toggle UpdateTalent switches on. It starts from
    /// AbilityGlobal.CurUseTalentPage and changes when OnClickChooseTalent parses a clicked toggle.
    /// </summary>
    private int CurTalentPage;

    private List<GameObject> HeroList = new List<GameObject>();

    //第二技能
    private GameObject SecondSkillScene;
    private GameObject SecondSkillModel;
    private List<GameObject> SecondSkillList = new List<GameObject>();
    /// <summary>
    /// Icon sprites for the summon skill pool, added in InsRoom only for entries that carry a
    /// UISprite. UpdateSecondSkill indexes this list by RoomSummonSkills position, so the two stay
    /// aligned only while every pooled entry has a sprite.
    /// </summary>
    private List<UISprite> SecondSkillIconList = new List<UISprite>();
    private UISprite SecondSkillOne;
    private UISprite SecondSkillTwo;
    private UILabel SecondSkillName;
    private UILabel SecondSkillDes;
    private GameObject MySecondSkillLight;
    private GameObject AllSecondSkillLight;

    /// <summary>
    /// The two chosen summon skills are stored as the RoomSummonSkills Index values, not as list
    /// positions. OnClickEverySecondSkill refuses any pick that would put the same value in both
    /// slots.
    /// </summary>
    private int CurSecondSkillOneIndex;
    private int CurSecondSkillTwoIndex;

    //聊天界面
    private GameObject ChatScene;
    private UITextList ChatRecord;
    private UIInput ChatInput;
    private UIWidget ChatWidge;

    //发消息时间间隔控制
    private float MessageKeepTime = 3f;

    //召唤宝石界面
    private GameObject GemScene;
    private GameObject GemModel;
    private List<GameObject> GemList = new List<GameObject>();
    private List<UIToggle> ChooseGemToggle = new List<UIToggle>();
    private UISprite[] GemChildArray;

    /// <summary>
    /// Magic stone page index taken from UICache.MagicStoneCache.SelectedPage. UpdateGemScene uses
    /// it to pick the toggle it switches on.
    /// </summary>
    private byte CurChooseMagIndex;

    /// <summary>
    /// Local position the skin scroll view is put back to after ResetPosition, whenever a hero is
    /// clicked or a random hero is requested.
    /// </summary>
    private Vector3 SkinDragPos = new Vector3(-200, -176, 0);

    /// <summary>
    /// Skin entry pool whose first element is the template SkinModel. UpdateHeroSkin sizes it to
    /// SkinList, and entries past SkinList.Count are hidden.
    /// </summary>
    private List<GameObject> AllHeroSkin = new List<GameObject>(); //所有皮肤

    /// <summary>
    /// Holds whatever ID the hero art is currently keyed by. OnClickHero sets it to the plain hero
    /// ID, OnClickHeroSkin to a SkinList entry, and LoadTeamHeadAtlas to 0 when no skin is chosen
    /// or to the result of Game.HeroList.GetHeroSkins when one is.
    /// </summary>
    private int ChooseHeroID; //选择的英雄ID

    /// <summary>
    /// Base hero ID used to build the atlas names "Head" plus ID and "Skill_Hero" plus ID, the
    /// skill sprite names and the voice to load. LoadTeamHeadAtlas overwrites it from the player's
    /// own seat on each team refresh.
    /// </summary>
    private int HeroID;    //英雄ID

    /// <summary>
    /// 0 while no skin is chosen, otherwise the own seat's SkinID. UpdateWeaponList passes it when
    /// rebuilding the weapon list.
    /// </summary>
    private byte SkinIndex; //HeroSkins.tsv中的index;

    /// <summary>
    /// Counts UpdateTeam requests that arrived while resources were loading or an earlier update
    /// was unfinished. Update replays a single UpdateTeam once loading stops and then zeroes it, so
    /// several requests collapse into one refresh.
    /// </summary>
    private int LoadTeamType;

    private int LoadLeftHeroType;

    /// <summary>
    /// Counts voice loads deferred by UpdateHeroInfo. Like LoadTeamType, Update turns any positive
    /// count into one LoadHeroVoice call once the resource manager is idle.
    /// </summary>
    private int LoadVoiceType;

    /// <summary>
    /// LoadTeamHeadAtlas compares these two with the own seat's current hero and skin, and reloads
    /// info, weapons and voice only when they differ. Starting them at -1 makes the first pass
    /// always reload.
    /// </summary>
    private int LastHeroID = -1;

    private int LastSkinID = -1;

    private GameObject RoomOwenr;

    private GameObject RandomHeroButton;

    private GameObject CloneFightNotice;

    /// <summary>
    /// Seat index of the last clicked slot. SetHandle reads it for the hero name label, and
    /// OnClickChangeHero sends it as a 1-based seat number.
    /// </summary>
    private int ChooseTeamIndex; //choose的index

    private GameObject FriendListButton;

    private GameObject FriendListPanel;

    private GameObject FriendModel;

    private UIScrollView FriendDrag;

    private List<GameObject> FriendList = new List<GameObject>();

    private Vector3 FriendPanelInPos = new Vector3(180, 50, 0);

    private Vector3 FriendPanelOutPos = new Vector3(700, 50, 0);

    /// <summary>
    /// OnClickApplyFriend sets this to 5 after an invite. Update counts it down and, once it
    /// reaches zero, re-shows the AddButton on every friend row each frame.
    /// </summary>
    private float ApplyTime = 5f;

    /// <summary>
    /// False while UpdateTeam's atlas load and the follow-up hero refresh are in progress.
    /// UpdateTeam and UpdateHeroInfo both defer their work while it is false, and LoadTeamHeadAtlas
    /// and SkinResourcesLoadFinished set it back to true.
    /// </summary>
    private bool IsUpdateFinised = true;

    private GameObject ForbiddenScene;

    private List<GameObject> AllHeroPoolList = new List<GameObject>();

    private GameObject PoolHeroLight;

    private GameObject LeftBanHero;

    private GameObject RightBanHero;

    private GameObject LeftLight;

    private GameObject RightLight;

    private GameObject LeftCountDown;

    private GameObject RightCountDown;

    private UILabel LeftCountDownText;

    private UILabel RightCountDownText;

    /// <summary>
    /// 0 means the left ban countdown is running and 1 the right one. 2 means neither is running,
    /// which makes Update skip the ban timer entirely.
    /// </summary>
    private byte BanCountDownIndex = 2;

    /// <summary>
    /// Seconds left for the current ban turn. SetBanHeroCountDown and CloseBanHeroScene reset it to
    /// 30.
    /// </summary>
    private float BanCount = 30f;

    private GameObject BanButton;


    private UISprite CompetitionBGM;

    private GameObject CompetitionSecondSkill;

    private UISprite[] CompetitionSkillIcon = new UISprite[2];

    private UILabel CompetitionHeroName;

    private GameObject ChangeHeroScene;

    private CommonAlert ChangeHeroAlert;

    private GameObject LeftBanEffect;

    private GameObject RightBanEffect;

    private UILabel BanHeorNotice;

    private GameObject ChangeHeroNotice;

    private UILabel ChooseHeroNotice;

    private UILabel ComChooseHeroCoutDown;

    /// <summary>
    /// Seconds left to answer a hero swap. Update counts it down while IsShowChangeHero is true and
    /// answers with NoChangeHero when it runs out.
    /// </summary>
    private float ChangeHeroTime = 15f;

    /// <summary>
    /// Seconds left in the current competition pick turn. It is shown in ComChooseHeroCoutDown and
    /// restarted at 30 by SetChooseHeroOrder.
    /// </summary>
    private float ComCountDownTime = 30f;

    /// <summary>
    /// Becomes true after RandomHeroOnCompetition has submitted a pick, so the expired pick timer
    /// does not submit again. InsRoom and SetChooseHeroOrder(-1) clear it.
    /// </summary>
    private bool CanUseRandomHero;

    private List<int> SkinList = new List<int>();

    /// <summary>
    /// Which summon slot, 1 or 2, receives the next skill clicked in the summon list.
    /// OnClickSecondSkillOne and OnClickSecondSkillTwo switch it.
    /// </summary>
    private int CurChooseSide = 1;

    /// <summary>
    /// Hero whose selection voice was played last. HeroVoiceLoadFinish plays the voice only when
    /// HeroID differs from it, so refreshing the same hero stays silent.
    /// </summary>
    private int PlayVoiceID;

    /// <summary>
    /// ID whose "Hero" atlas LoadHeroBGM requested. UpdateHeroBGM reads the field when the load
    /// finishes, so if loads overlap the background shows the most recently requested ID.
    /// </summary>
    private int LoadHeroBGMID;

    private GUIGlobal.HeroInfo hero;

    private int ChooseSkillIndex;

    /// <summary>
    /// Target seat for the popup buttons, set by OnClickTeam and read by OnClickHandleButton.
    /// </summary>
    private int RoomPosID;

    private bool IsMoveIn;

    /// <summary>
    /// Hero selected in the ban pool, where 0 means nothing is selected. OnClickConFirmBanHero
    /// ignores the confirm while it is 0 or below.
    /// </summary>
    private int PoolHeroID;

    /// <summary>
    /// 1-based seat number of the player whose pick turn it is, stored by SetChooseHeroOrder.
    /// </summary>
    private int ComChooseHeroIndex;

    /// <summary>
    /// Hero or skin ID whose background is shown to a competition spectator.
    /// LoadBGMFinishedOnCompetition reads it when the atlas load finishes.
    /// </summary>
    private int CompetitionTeamID;

    private string ApplyName = string.Empty;

    private UILabel ChangeHeroOCountDown;

    private bool IsShowChangeHero;

    /// <summary>
    /// Six ban slot sprites that UpdateAlreadyBanHero fills. SetBanHeroCountDown positions its
    /// highlight from these, so they must be filled before a ban turn starts.
    /// </summary>
    private UISprite[] BanHead = new UISprite[6];

    public float SetBeginCountDown
    {
        set
        {
            // Both values are set together so the start slider begins full, for example 60 seconds
            // giving 60 over 60, or 1.
            this.BeginCountDown = value;
            this.BaseBeginCountDown = value;
        }
    }

    private void Start()
    {
        // Unity's GameObject.Find returns only active objects, so every widget looked up by name
        // here must be active when the scene starts. InsRoom hides most of them afterwards.
        GUIGlobal.UIGlobal.ClearEquipInfo();
        GUIGlobal.UIGlobal.PlaySE(300028);
        this.HeroListPanel = GameObject.Find("HeroList");
        this.HeroListModel = GameObject.Find("000Hero");
        this.HeroLight = GameObject.Find("HeroLight");
        this.HeroInfoScene = GameObject.Find("HeroInfo");
        this.HeroGround = GameObject.Find("HeroGround").GetComponent<UISprite>();
        this.HeroName = GameObject.Find("HeroName").GetComponent<UILabel>();
        this.HeroHead = GameObject.Find("HeroHead").GetComponent<UISprite>();
        this.HeroSkillButton = GameObject.Find("HeroSkillGrid");
        this.HeroTalentButton = GameObject.Find("HeroTalentGrid");
        // Looks up "0Skill" to "3Skill". OnClickSkill later reads the leading digit of these names
        // as the skill slot.
        for (int i = 0; i < this.HeroSkill.Length; i++)
        {
            this.HeroSkill[i] = GameObject.Find(i + "Skill").GetComponent<UISprite>();
        }
        this.SecondSkill = GameObject.Find("1SecondSkill").GetComponent<UISprite>();
        this.Talent = GameObject.Find("0Talent").GetComponent<UISprite>();
        this.Gem = GameObject.Find("2Gem").GetComponent<UISprite>();
        this.SkinModel = GameObject.Find("000Skin");
        this.HeroListDrag = GameObject.Find("DragHero").GetComponent<UIScrollView>();
        this.SkinDrag = GameObject.Find("HeroSkinDrag").GetComponent<UIScrollView>();
        this.SkinLight = GameObject.Find("SkinLight");
        this.TeamFm = GameObject.Find("Sprite2").GetComponent<UISprite>();
        this.TeamLight = GameObject.Find("TeamLight");
        this.HandleTeam = GameObject.Find("HandleTeam");

        this.LeftTeam = GameObject.Find("LeftTeam");
        this.RightTeam = GameObject.Find("RightTeam");

        // The choose-hero effects are reached through their team parents with Transform lookups
        // instead of global name searches.
        this.LeftChooseHeroEffect = this.LeftTeam.transform.FindChild("LeftChooseHeroEffect").gameObject;
        this.RightChooseHeroEffect = this.RightTeam.transform.FindChild("RightChooseHeroEffect").gameObject;

        // The slot positions set here are what SetHandle's cases rely on: 0 change seat, 1 add
        // friend, 2 to 4 the three add-AI buttons, 5 Button_Out, 6 guild invite, 7 change hero.
        for (int i = 0; i < this.HandleArray.Length; i++)
        {
            this.HandleArray[0] = GameObject.Find("Button_ChangePos");
            this.HandleArray[1] = GameObject.Find("Button_AddFriend");
            this.HandleArray[2] = GameObject.Find("Button_AIS");
            this.HandleArray[3] = GameObject.Find("Button_AIM");
            this.HandleArray[4] = GameObject.Find("Button_AIH");
            this.HandleArray[5] = GameObject.Find("Button_Out");
            this.HandleArray[6] = GameObject.Find("Button_ApplyGuild");
            this.HandleArray[7] = GameObject.Find("Button_ChangeHero");
        }
        this.TeamName = GameObject.Find("TeamName").GetComponent<UILabel>();
        this.StartButton = GameObject.Find("Button_StartGame");
        this.StartSlider = this.StartButton.transform.FindChild("Slider").GetComponent<UISlider>();
        this.StartCountDownLabel = this.StartButton.transform.FindChild("Label_DownTime").GetComponent<UILabel>();
        this.StartLabel = this.StartButton.transform.FindChild("Label_Start").GetComponent<UILabel>();
        this.ChatButton = GameObject.Find("Button_Chat");
        this.ChatNotice = this.ChatButton.transform.FindChild("Sprite").gameObject;
        this.HeroInfoDes = GameObject.Find("HeroInfoDes");
        this.DesName = GameObject.Find("DesName").GetComponent<UILabel>();
        this.HeroDes = GameObject.Find("HeroDes");
        this.SkillDes = GameObject.Find("SkillDes");
        this.HeroDrag = GameObject.Find("HeroDesDrag").GetComponent<UIScrollView>();
        this.SkillDrag = GameObject.Find("SkillDataDesDrag").GetComponent<UIScrollView>();
        this.Deslight = GameObject.Find("SkillLight");
        this.SkillDesLabel = this.SkillDes.transform.FindChild("SkillInfo").GetComponent<UILabel>();
        this.DesFm = GameObject.Find("HeroDesPanel");
        this.HeroHard = GameObject.Find("Label_Hard").GetComponent<UILabel>();
        this.HeroRole = GameObject.Find("Label_Role").GetComponent<UILabel>();
        this.HeroStory = GameObject.Find("Label_Story").GetComponent<UILabel>();
        this.HeroTrick = GameObject.Find("Label_Trick").GetComponent<UILabel>();
        this.HeroCope = GameObject.Find("Label_Cope").GetComponent<UILabel>();

        this.SecondSkillScene = GameObject.Find("SecondSkillScene");
        this.TalentScene = GameObject.Find("TalentScene");
        this.TalentModel = GameObject.Find("000Talent");
        this.SecondSkillModel = GameObject.Find("000SecondSkill");
        SecondSkillOne = GameObject.Find("ChooseOne").GetComponent<UISprite>();
        SecondSkillTwo = GameObject.Find("ChooseTwo").GetComponent<UISprite>();
        SecondSkillName = GameObject.Find("SecondSkillName").GetComponent<UILabel>();
        SecondSkillDes = GameObject.Find("SecondSkillDes").GetComponent<UILabel>();
        MySecondSkillLight = GameObject.Find("MySecondLight");
        AllSecondSkillLight = GameObject.Find("AllSecondLight");
        this.OutRoom = GameObject.Find("Button_BackHall");
        this.ChatScene = GameObject.Find("RoomChatScene");
        this.ChatInput = GameObject.Find("RoomChatInput").GetComponent<UIInput>();
        this.ChatRecord = GameObject.Find("RoomChatRecord").GetComponent<UITextList>();
        this.ChatWidge = ChatRecord.transform.FindChild("Label").GetComponent<UIWidget>();

        GemScene = GameObject.Find("GemScene");
        GemModel = GameObject.Find("000Gem");
        SkillDataModel = GameObject.Find("000SkillData");

        // Finds "LabelLv1" to "LabelLv5", the five level columns of the skill data table.
        for (int i = 0; i < SkillLvTitle.Length; i++)
        {
            SkillLvTitle[i] = GameObject.Find("LabelLv" + (i + 1));
        }

        this.RoomOwenr = GameObject.Find("RoomOwner");
        this.RandomHeroButton = GameObject.Find("Button_RandomHero");
        this.CloneFightNotice = GameObject.Find("ConleFightNotice");
        this.FriendListButton = GameObject.Find("Button_Friend");
        this.FriendListPanel = GameObject.Find("FriendPanel");
        this.FriendModel = GameObject.Find("000Friend");
        this.FriendDrag = GameObject.Find("FriendDrag").GetComponent<UIScrollView>();

        this.ForbiddenScene = GameObject.Find("ForbiddenHeroScene");
        this.PoolHeroLight = GameObject.Find("PoolHeroLight");
        this.LeftBanHero = this.ForbiddenScene.transform.FindChild("LeftForbiddenHero").gameObject;
        this.RightBanHero = this.ForbiddenScene.transform.FindChild("RightForbiddenHero").gameObject;
        this.LeftLight = LeftBanHero.transform.FindChild("LeftLight").gameObject;
        this.RightLight = RightBanHero.transform.FindChild("RightLight").gameObject;
        this.LeftCountDown = this.ForbiddenScene.transform.FindChild("LeftForbiddenCountDown").gameObject;
        this.RightCountDown = this.ForbiddenScene.transform.FindChild("RightForbiddenCountDown").gameObject;
        this.LeftCountDownText = this.LeftCountDown.transform.FindChild("CountDown").GetComponent<UILabel>();
        this.RightCountDownText = this.RightCountDown.transform.FindChild("CountDown").GetComponent<UILabel>();
        this.BanButton = this.ForbiddenScene.transform.FindChild("BanButton").gameObject;
        //------比赛用-------
        this.TeamOneIcon = GameObject.Find("TeamOneIcon");
        this.TeamTwoIcon = GameObject.Find("TeamTwoIcon");
        this.CompetitionChooseHeroCountDown = GameObject.Find("MatchChooseHeroCountDown");
        this.CompetitionBGM = GameObject.Find("CompetitionHeroGround").GetComponent<UISprite>();
        this.CompetitionSecondSkill = GameObject.Find("CompetitionSecondSkill");
        for (int i = 0; i < this.CompetitionSkillIcon.Length; i++)
        {
            this.CompetitionSkillIcon[i] = this.CompetitionSecondSkill.transform.FindChild("Skill" + i).GetComponent<UISprite>();
        }
        this.CompetitionHeroName = this.CompetitionSecondSkill.transform.FindChild("CompetitionHeroName").GetComponent<UILabel>();
        this.ChangeHeroScene = GameObject.Find("ChangeHeroScene");
        this.LeftBanEffect = this.LeftBanHero.transform.FindChild("LeftBanEffect").gameObject;
        this.RightBanEffect = this.RightBanHero.transform.FindChild("RightBanEffect").gameObject;

        this.BanHeorNotice = this.ForbiddenScene.transform.FindChild("ForbiddenNotice").GetComponent<UILabel>();
        this.ChangeHeroNotice = GameObject.Find("ChangeHeroNotice");
        this.ChooseHeroNotice = GameObject.Find("ChooseHeroNotice").GetComponent<UILabel>();
        this.ComChooseHeroCoutDown = GameObject.Find("CompetitionChooseHeroCouuntDown").GetComponent<UILabel>();
        // CommonAlert on the swap dialog, which UpdateChangeHeroScene opens and closes.
        this.ChangeHeroAlert = this.ChangeHeroScene.GetComponent<CommonAlert>();

        // InsRoom runs last because it reads nearly every field filled above.
        InsRoom();
    }


    /// <summary>
    ///  初始化の房间
    /// </summary>
    private void InsRoom()
    {
        // Each pooled list starts with its scene template at position 0. Later code indexes these
        // lists up to the count it passed to GUIGlobal.PublicUI.InitializeObj.
        this.HeroList.Add(this.HeroListModel);
        this.AllHeroSkin.Add(this.SkinModel);
        this.TalentList.Add(this.TalentModel);
        SkillDataList.Add(SkillDataModel);
        this.HeroInfoScene.SetActive(false);
        this.HeroLight.SetActive(false);
        this.HeroSkillButton.SetActive(false);
        SecondSkillScene.SetActive(false);
        this.ChatScene.SetActive(false);
        GemScene.SetActive(false);
        this.ChatNotice.SetActive(false);
        // Cleared so hero and skin clicks are accepted. OnClickHero and OnClickHeroSkin return at
        // once when this flag is true.
        GUIGlobal.UIRoomGlobal.IsStartGame = false;
        GemList.Add(GemModel);
        SecondSkillList.Add(SecondSkillModel);
        if (GUIGlobal.UIGlobal.theMessageBarControl != null)
        {
            GUIGlobal.UIGlobal.theMessageBarControl.CloseAllMessageWindow();
        }
        this.InsFriendList();
        // Matching and competition rooms use a short 110 pixel team frame and hide the room owner
        // marker. Custom rooms use 210 pixels and show the marker.
        if (GUIGlobal.UIGlobal.IsMatching || GUIGlobal.UIRoomGlobal.IsCompetition)
        {
            this.TeamFm.height = 110;
            this.RoomOwenr.SetActive(false);
        }
        else
        {
            this.TeamFm.height = 210;
            this.RoomOwenr.SetActive(true);
        }
        // The back-to-hall button is hidden in matching rooms and whenever any guide progress is
        // active.
        if (GUIGlobal.UIGlobal.IsMatching || GUIGlobal.UIGuiderGlobal.Progress != GUIGlobal.GuiderProgress.GUIDER_NOT)
        {
            this.OutRoom.SetActive(false);
        }
        else
        {
            this.OutRoom.SetActive(true);
        }

        // GetTeam must fill TeamList before the loop below reads it.
        GetTeam();

        // In matching rooms only one team column is shown and the loop breaks after its first
        // pass. If GetCountEven(MyHeroPosition) is true, only RightTeam stays visible. Otherwise
        // LeftTeam stays and moves to x 95. In other rooms each slot is tinted by GetCountEven on
        // its own index: true gives UIColorGlobal.TeamColor, false gives a fixed Color32.
        for (int i = 0; i < this.TeamList.Count; i++)
        {
            if (GUIGlobal.UIGlobal.IsMatching)
            {
                if (GUIGlobal.PublicUI.GetCountEven(GUIGlobal.UIRoomGlobal.MyHeroPosition))
                {
                    this.LeftTeam.SetActive(false);
                    this.RightTeam.SetActive(true);
                }
                else
                {
                    this.LeftTeam.SetActive(true);
                    this.LeftTeam.transform.localPosition = new Vector3(95, 0, 0);
                    this.RightTeam.SetActive(false);
                }
                break;
            }
            else
            {

                if (GUIGlobal.PublicUI.GetCountEven(i))
                {
                    this.TeamList[i].transform.FindChild("Sprite").GetComponent<UISprite>().color = GUIGlobal.UIColorGlobal.TeamColor;
                }
                else
                {
                    this.TeamList[i].transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color32(236, 19, 235, 255);
                }
                this.TeamList[i].SetActive(true);
            }
          
        }

        // The summon skill pool is sized to RoomSummonSkills, and each entry's UISprite is
        // collected so UpdateSecondSkill can set icons by position.
        GUIGlobal.PublicUI.InitializeObj(SecondSkillList, GUIGlobal.UIRoomGlobal.RoomSummonSkills.Count);
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.RoomSummonSkills.Count; i++)
        {
            UISprite tempIcon = this.SecondSkillList[i].GetComponent<UISprite>();
            if (tempIcon != null)
            {
                SecondSkillIconList.Add(tempIcon);
            }
        }

        this.HeroListModel.SetActive(false);
        this.TeamLight.SetActive(false);
        // Hides the seat popup and clears the team name label.
        this.SetHandle(false, 0);

        this.HeroInfoDes.SetActive(false);
        this.DesFm.SetActive(false);

        this.TalentScene.SetActive(false);
        this.Deslight.SetActive(false);
        // Hides seats beyond the room size and places the team column before the click handlers
        // are attached below.
        this.SetRoomPosActive();
        this.GetEventLisenterValue();
        // Outside the two activity modes, the hero list is built half a second later through
        // Invoke, which looks the method up by its string name, and the random hero button is
        // hidden. In those two modes the hero list panel is hidden, the info, weapon and chat
        // panels move 170 to the left, the background moves 170 to the right and the random hero
        // button appears.
        if (GUIGlobal.UIGlobal.LastGameModel != GUIGlobal.MatchingType.Activity_UnLimiteFire && GUIGlobal.UIGlobal.LastGameModel != GUIGlobal.MatchingType.Activity_Slaughter)
        {
            this.Invoke("UpdateAllHeroList", 0.5f);
            this.RandomHeroButton.SetActive(false);
        }
        else
        {
            this.HeroListPanel.SetActive(false);
            this.HeroInfoScene.transform.localPosition = new Vector3(-170, 0, 0);
            GameObject.Find("WeaponShow").gameObject.transform.localPosition = new Vector3(-170, 0, 0);
            this.ChatScene.transform.localPosition = new Vector3(-170, 0, 0);
            this.HeroGround.gameObject.transform.localPosition = new Vector3(170, 0, 0);
            this.RandomHeroButton.SetActive(true);
        }
        if (GUIGlobal.UIGlobal.LastGameModel == GUIGlobal.MatchingType.Activity_CloneFight)
        {
            this.CloneFightNotice.SetActive(true);
        }
        else
        {
            this.CloneFightNotice.SetActive(false);
        }
        // The slider starts full in both cases. Only matching rooms show the countdown number and
        // lift the start label 5 pixels to make room for it.
        if (GUIGlobal.UIGlobal.IsMatching)
        {
            this.StartSlider.value = 1;
            this.StartCountDownLabel.enabled = true;
            this.StartLabel.transform.localPosition = new Vector3(0, 5, 0);
        }
        else
        {
            this.StartSlider.value = 1;
            this.StartCountDownLabel.enabled = false;
            this.StartLabel.transform.localPosition = new Vector3(0, 0, 0);
        }
        // During the middle and advanced fight guide steps, the guide scene is kept loaded and the
        // guide control code is started here.
        if (GUIGlobal.UIGuiderGlobal.Progress == GUIGlobal.GuiderProgress.GUIDER_MIDDLE_FIGHT || GUIGlobal.UIGuiderGlobal.Progress == GUIGlobal.GuiderProgress.GUIDER_ADVANCED_FIGHT)
        {
            GUIBase.GUIConsole.ChangeSceneKeeping("UIGuiderScene", true);
            GUIGlobal.UIGuiderGlobal.guiderControl.GuiderControl();
            GUIGlobal.UIGuiderGlobal.guiderFight.GetFightScene();
        }
        // A seated player, with a position of 0 or more, restores both summon slots from its own
        // room entry. Spectators keep 0 in both.
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition >= 0)
        {
            CurSecondSkillOneIndex = GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].Skill1;
            CurSecondSkillTwoIndex = GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].Skill2;
        }

        // Talent page and magic stone page start from the saved choices, so their panels open with
        // the current page ticked.
        CurTalentPage = GUIGlobal.AbilityGlobal.CurUseTalentPage;
        CurChooseMagIndex = UICache.MagicStoneCache.SelectedPage.PageIndex;
        // First fill of seat names and heads. If resources are loading, Update replays it later
        // through LoadTeamType.
        UpdateTeam();

        // Stage 0 counts as before the match in OnClickTeam and OnClickStart. Every ban and
        // competition widget starts hidden.
        GUIGlobal.UIRoomGlobal.CompetitionStage = 0;
        PoolHeroLight.SetActive(false);
        LeftLight.SetActive(false);
        RightLight.SetActive(false);
        LeftCountDown.SetActive(false);
        RightCountDown.SetActive(false);
        BanButton.SetActive(false);
        LeftBanEffect.SetActive(false);
        RightBanEffect.SetActive(false);
        ForbiddenScene.SetActive(false);
        LeftChooseHeroEffect.SetActive(false);
        RightChooseHeroEffect.SetActive(false);
        // The arguments are in right then left order, so "uieffetcs_41" is placed under
        // RightChooseHeroEffect and "uieffetcs_42" under LeftChooseHeroEffect.
        InsChooseHeroEffect(RightChooseHeroEffect, LeftChooseHeroEffect);
        if (!GUIGlobal.UIRoomGlobal.IsCompetition)
        {
            TeamOneIcon.SetActive(false);
            TeamTwoIcon.SetActive(false);
            StartButton.SetActive(true);
        }
        else
        {
            // In competition rooms only spectators, whose MyHeroPosition is below 0, see the start
            // button. Players start through RandomHeroOnCompetition or SetStartButtonActive.
            StartButton.SetActive(GUIGlobal.UIRoomGlobal.MyHeroPosition < 0);
            TeamOneIcon.SetActive(true);
            TeamTwoIcon.SetActive(true);

        }
       
        CompetitionBGM.gameObject.SetActive(false);
        this.CompetitionSecondSkill.SetActive(false);
        CompetitionChooseHeroCountDown.SetActive(false);
        this.ChangeHeroNotice.SetActive(false);
        this.ChangeHeroScene.SetActive(false);
        this.ChooseHeroNotice.gameObject.SetActive(false);
        this.ComChooseHeroCoutDown.gameObject.SetActive(false);
        this.CanUseRandomHero = false;
        // Published only after everything above is set up, so outside callers never see a
        // half-built room.
        GUIGlobal.UIRoomGlobal.theGameRoom = this;
    }

    private void GetTeam()
    {
        // Builds the ten slots from objects named "000Team" to "009Team". OnClickTeam parses the
        // first three characters of the clicked name back into the seat index, so "007Team" maps
        // to seat 7.
        for (int i = 0; i < 10; i++)
        {
            this.TeamList.Add(GameObject.Find("00" + i + "Team"));
            UIEventListener.Get(this.TeamList[i]).onClick = this.OnClickTeam;
        }
    }

    void Update()
    {
        // Auto-closes the seat popup once MessageKeepTime, reset by SetHandle, falls below zero.
        if (this.HandleTeam.activeSelf)
        {
            this.MessageKeepTime -= Time.deltaTime;
            if (this.MessageKeepTime < 0f)
            {
                this.HandleTeam.SetActive(false);
            }
        }
        // Counts the matching start countdown down to zero. ToString("F0") rounds to whole
        // seconds, so 12.6 seconds left shows as 13.
        if (this.StartCountDownLabel.enabled)
        {
            if (this.BeginCountDown > 0)
            {
                this.BeginCountDown -= Time.deltaTime;
                this.StartSlider.value = this.BeginCountDown / this.BaseBeginCountDown;
                this.StartCountDownLabel.text = this.BeginCountDown.ToString("F0");
            }
        }
        // Deferred team and voice refreshes run only once the resource manager reports no loading.
        // Each counter is zeroed after one call, no matter how many requests it held.
        if (GameEngine.ResourceManager.sharedManager != null)
        {
            if (!GameEngine.ResourceManager.sharedManager.IsLoading)
            {
                if (this.LoadTeamType > 0)
                {
                    this.UpdateTeam();
                    this.LoadTeamType = 0;
                }
                if (this.LoadVoiceType > 0)
                {
                    this.LoadHeroVoice();
                    this.LoadVoiceType = 0;
                }
            }
        }
        // Once the invite delay has run out, every friend row's AddButton is shown again on each
        // frame.
        if (this.ApplyTime > 0)
        {
            this.ApplyTime -= Time.deltaTime;
        }
        if (this.ApplyTime <= 0)
        {
            for (int i = 0; i < this.FriendList.Count; i++)
            {
                FriendList[i].transform.FindChild("AddButton").gameObject.SetActive(true);
            }
        }
        // Counts down the active ban turn and shows it on the left or right label according to
        // BanCountDownIndex. When the time runs out and banning is allowed, it clamps to 0 and
        // sends ban hero ID 0, a value OnClickConFirmBanHero never sends.
        if (this.BanCountDownIndex < 2)
        {
            this.BanCount -= Time.deltaTime;
            if (this.BanCountDownIndex == 0)
            {
                this.LeftCountDownText.text = this.BanCount.ToString("F0");
            }
            else
            {
                this.RightCountDownText.text = this.BanCount.ToString("F0");
            }
            if (GUIGlobal.UIRoomGlobal.IsCanBanHero)
            {
                if (this.BanCount < 0f)
                {
                    this.BanCount = 0;
                    GUIGlobal.UIRoomGlobal.GUIOnClickSendBanHero(0);
                }
            }
        }
        // Competition-only timers. An unanswered swap dialog declines automatically after 15
        // seconds. An expired pick timer calls RandomHeroOnCompetition, which acts only for the
        // player whose turn it is and only until CanUseRandomHero is set.
        if (GUIGlobal.UIRoomGlobal.IsCompetition)
        {
            if (this.IsShowChangeHero)
            {
                this.ChangeHeroTime -= Time.deltaTime;
                if (this.ChangeHeroOCountDown != null)
                {
                    this.ChangeHeroOCountDown.text = this.ChangeHeroTime.ToString("F0");
                }
                if (this.ChangeHeroTime < 0f)
                {
                    this.ChangeHeroTime = 15;
                    this.NoChangeHero();
                }
            }

            if (this.ComChooseHeroCoutDown.gameObject.activeSelf)
            {
                this.ComCountDownTime -= Time.deltaTime;
                this.ComChooseHeroCoutDown.text = this.ComCountDownTime.ToString("F0");
                if (this.ComCountDownTime < 0f)
                {
                    this.ComCountDownTime = 0;
                    RandomHeroOnCompetition();
                }
            }
        }
    }

    private void SetRoomPosActive()
    {
        // Hides every slot from roomPlayerNum up to 9, so a room of 6 hides slots 6 to 9. Rooms
        // with more than 6 players move the team column up to y 245; smaller rooms use y 150.
        for (int i = GUIGlobal.UIRoomGlobal.roomPlayerNum; i < this.TeamList.Count; i++)
        {
            this.TeamList[i].SetActive(false);
        }
        this.LeftTeam.transform.parent.transform.localPosition = GUIGlobal.UIRoomGlobal.roomPlayerNum > 6 ? new Vector3(465, 245, 0) : new Vector3(465, 150, 0);
    }

    public void UpdateAllHeroList()
    {
        // Resets the skin list and HeroID before rebuilding the left hero list. During the primary
        // and forced guide rooms the list holds only hero 1, otherwise UIRoomGlobal.AllHeroList.
        this.SkinList.Clear();
        this.HeroID = 0;
        List<int> AllHeroList = new List<int>();
        if (GUIGlobal.UIGuiderGlobal.Progress == GUIGlobal.GuiderProgress.GUIDER_PRIMARY_ROOM ||
            GUIGlobal.UIGuiderGlobal.Progress == GUIGlobal.GuiderProgress.GUIDER_FORCEN_ROOM)
        {
            AllHeroList.Add(1);
            GetLeftHeroHead(AllHeroList);
        }
        else
        {
            GetLeftHeroHead(GUIGlobal.UIRoomGlobal.AllHeroList);
        }
        // A loading indicator is shown here; GetHeroSprite closes it when the list is filled.
        GUIGlobal.UIGlobal.GameShowRoundLoad();
        GetHeroSprite();
    }

    private void GetLeftHeroHead(List<int> HeroIDList)
    {
        // Sizes the hero list pool to the ID count and attaches OnClickHero to each entry.
        GUIGlobal.PublicUI.InitializeObj(this.HeroList, HeroIDList.Count);
        for (int i = 0; i < HeroIDList.Count; i++)
        {
            UIEventListener.Get(HeroList[i].gameObject).onClick = this.OnClickHero;

        }
    }

    private void GetHeroSprite()
    {
        // Each head sprite is named by the hero ID's text, so hero 12 uses sprite "12". The ban
        // overlay starts hidden. Sprite names come from UIRoomGlobal.AllHeroList by list position.
        for (int i = 0; i < this.HeroList.Count; i++)
        {
            this.HeroList[i].SetActive(true);
            UISprite TempSprite = this.HeroList[i].transform.FindChild("Head").gameObject.GetComponent<UISprite>();
            TempSprite.spriteName = GUIGlobal.UIRoomGlobal.AllHeroList[i].ToString();
            GameObject sprite = TempSprite.gameObject.transform.FindChild("BanSprite").gameObject;
            sprite.SetActive(false);
        }
        GUIGlobal.UIGlobal.CloseRoundLoad();
        GUIGlobal.UIGlobal.ToGride(HeroList[0]);
        // Only after the list is filled may SetAleradyChooseHeroDark grey out heroes already
        // taken.
        LeftHeroUpdateFinished = true;
        SetAleradyChooseHeroDark();
    }

    private void BackHall(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIRoomGlobal.GUIBackToHall();
    }

    /// <summary>
    /// Public entry for the guide, which selects the first entry of the hero list as if clicked.
    /// </summary>
    public void GuiderOnClickHero()
    {
        this.OnClickHero(HeroList[0]);
    }

    private void OnClickHero(GameObject Sender)
    {
        // Clicks are ignored after the game has started and for spectators with a negative seat.
        if (GUIGlobal.UIRoomGlobal.IsStartGame)
        {
            return;
        }
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition < 0)
        {
            return;
        }
        // The entry's name starts with a three-digit list position, so "005..." selects
        // AllHeroList[5]. The choice is reported through GUIOnClickRoomHeroHead and
        // GUIOnSelectedHero with skin index 0.
        int index = int.Parse(Sender.name.Substring(0, 3));
        this.ChooseHeroID = GUIGlobal.UIRoomGlobal.AllHeroList[index];
        this.HeroID = this.ChooseHeroID;
        GUIGlobal.UIRoomGlobal.GUIOnClickRoomHeroHead(this.ChooseHeroID);
        GUIGlobal.UIRoomGlobal.GUIOnSelectedHero(this.ChooseHeroID, 0);

        // The light belongs to a different parent than the entry, so the entry position is shifted
        // by -54 and +310 and then offset by the entry's parent position.
        Vector3 pos = Sender.transform.localPosition;
        pos.x -= 54;
        pos.y += 310;
        this.HeroLight.transform.localPosition = pos + Sender.transform.parent.localPosition;
        this.HeroLight.SetActive(true);
        this.SkinDrag.ResetPosition();
        this.SkinDrag.transform.localPosition = this.SkinDragPos;

        // Info, weapons and the skin light refresh only while the own seat's State is 1. The
        // weapon list is requested for skin index 0.
        if (GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].State == 1)
        {
            this.UpdateHeroInfo(this.ChooseHeroID);
            GUIGlobal.UIWeaponGlobal.GetHeroAllWeapons((ushort)this.HeroID, 0);
            if (GUIGlobal.UIWeaponGlobal.weapon != null)
            {
                GUIGlobal.UIWeaponGlobal.weapon.LoadWeaponResourecs(GUIGlobal.UIWeaponGlobal.HeroWeapons);
            }
            this.SetSkinLightPos(this.AllHeroSkin[0].transform.localPosition);
        }
    }

    public void UpdateHeroInfo(int ID)
    {
        // IDs below 1 are ignored. Otherwise the info panel is shown and filled at once.
        if (ID < 1)
        {
            return;
        }
        this.HeroInfoScene.SetActive(true);
        SetHeroInfo();
        // While resources are loading or a team update is unfinished, the voice load is queued in
        // LoadVoiceType for Update to replay. Called from LoadTeamHeadAtlas, IsUpdateFinised is
        // still false, so the load is always queued there.
        if (GameEngine.ResourceManager.sharedManager.IsLoading || !IsUpdateFinised)
        {
            this.LoadVoiceType++;
        }
        else
        {
            LoadHeroVoice();
        }
    }

    private void LoadHeroVoice()
    {
        // A resource load session is started only if none is running. The voice then loads for the
        // HeroID field, not for the ID passed to UpdateHeroInfo.
        if (!GameEngine.ResourceManager.sharedManager.IsLoading)
        {
            GameEngine.ResourceManager.sharedManager.StartLoadRescource();
        }
        this.PrepareLoadHeroVoice((ushort)this.HeroID);
    }

    private void PrepareLoadHeroVoice(ushort HeroID)
    {
        // All resources held by the resource manager are released before the new selection voice
        // is prepared. HeroVoiceLoadFinish runs when it is ready.
        GameEngine.ResourceManager.sharedManager.ReleaseAll();
        HeroVoiceManager.PrepareLoadSelectVoice(HeroID, HeroVoiceLoadFinish);
    }
    private void HeroVoiceLoadFinish()
    {
        // The voice plays only for a newly shown hero, and the skin strip is rebuilt in every
        // case.
        if (this.HeroID != this.PlayVoiceID)
        {
            HeroVoiceManager.PlayHeroSelectVoice(this.HeroID);
            this.PlayVoiceID = this.HeroID;
        }
        this.UpdateHeroSkin(this.HeroID);
    }

    private void UpdateHeroSmallHead()
    {
        // The small head changes only when the "Head" plus HeroID atlas is already loaded. For
        // hero 12 that is atlas "Head12" with sprite "Hero12". Otherwise the old head stays.
        UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + HeroID.ToString());
        if (TempAtlas != null)
        {
            this.HeroHead.atlas = TempAtlas;
            this.HeroHead.spriteName = "Hero" + HeroID.ToString();
        }
    }

    private void UpdateHeroSkin(int ID)
    {
        // Sizes the skin pool to the usable skins and hides surplus entries before any atlas is
        // requested.
        this.SkinList = GUIGlobal.UIGlobal.GetUsableHeroSkins(ID);
        GUIGlobal.PublicUI.InitializeObj(this.AllHeroSkin, this.SkinList.Count);
        if (this.AllHeroSkin.Count > this.SkinList.Count)
        {
            for (int i = this.SkinList.Count; i < this.AllHeroSkin.Count; i++)
            {
                AllHeroSkin[i].SetActive(false);
            }
        }
        // Gathers each missing atlas once. For skins 5 and 9 with nothing loaded, the request is
        // CutHero5, CutHero9, Head plus HeroID and Skill_Hero plus HeroID. Already loaded atlases
        // are skipped, and the Contains checks keep names unique.
        List<string> ResourcesList = new List<string>();
        for (int i = 0; i < this.SkinList.Count; i++)
        {
            string ResourcesName = "CutHero" + SkinList[i].ToString();
            UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("CutHero" + SkinList[i].ToString());
            if (TempAtlas == null && !ResourcesList.Contains(ResourcesName))
            {
                ResourcesList.Add(ResourcesName);
            }
        }
        UIAtlas SmallHeadAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + this.HeroID.ToString());
        string HeadName = "Head" + this.HeroID.ToString();
        if (SmallHeadAtlas == null && !ResourcesList.Contains(HeadName))
        {
            ResourcesList.Add(HeadName);
        }
        UIAtlas SkillAtlas = GUIGlobal.PublicUI.GetAtlas("Skill_Hero" + this.HeroID.ToString());
        string SkillName = "Skill_Hero" + this.HeroID.ToString();
        if (SkillAtlas == null && !ResourcesList.Contains(SkillName))
        {
            ResourcesList.Add(SkillName);
        }
        // One batched load calls SkinResourcesLoadFinished when done. If nothing is missing, the
        // callback runs right away.
        if (ResourcesList.Count > 0)
        {
            GUIGlobal.PublicUI.LoadMoreResources(ResourcesList, this.SkinResourcesLoadFinished);
        }
        else
        {
            SkinResourcesLoadFinished();
        }
    }

    private void SkinResourcesLoadFinished() 
    {
        // The load may finish after the room was destroyed, when OnDestroy has cleared
        // theGameRoom, so nothing is touched then.
        if (GUIGlobal.UIRoomGlobal.theGameRoom == null)
        {
            return;
        }
        // Each skin entry shows the "Hero" plus skin ID sprite from its "CutHero" atlas and gets
        // the skin click handler.
        for (int i = 0; i < SkinList.Count; i++)
        {
            AllHeroSkin[i].SetActive(true);
            UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("CutHero" + SkinList[i].ToString());
            GameObject TempClip = AllHeroSkin[i].transform.FindChild("SkinClip").gameObject;
            UISprite TempSprite = TempClip.transform.FindChild("Sprite").GetComponent<UISprite>();

            TempSprite.atlas = TempAtlas;
            TempSprite.spriteName = "Hero" + SkinList[i].ToString();
            UIEventListener.Get(AllHeroSkin[i]).onClick = this.OnClickHeroSkin;

            UILabel TempDay = AllHeroSkin[i].transform.FindChild("UseDay").GetComponent<UILabel>();

            GUIGlobal.HeroSkinInfo TempSkinInfo;
            // The day label reads first from the skin's own entry in AllTYHeroSkins, and otherwise
            // from BuyHerosLife for the base hero. In both cases 255 hides the label, a positive
            // count shows it with message 545, and 0 shows message 563. The skin branch uses
            // full-width brackets, the hero branch ASCII ones.
            if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(SkinList[i], out TempSkinInfo))
            {
                if (TempSkinInfo.UsefulDay != 255)
                {
                    TempDay.gameObject.SetActive(true);
                    if (TempSkinInfo.UsefulDay > 0)
                    {
                        TempDay.text = "（" + TempSkinInfo.UsefulDay + GUIGlobal.UIGlobal.GetMessageStr(545) + "）";
                    }
                    else
                    {
                        TempDay.text = "（" + GUIGlobal.UIGlobal.GetMessageStr(563) + "）";
                    }
                }
                else
                {
                    TempDay.text = string.Empty;
                    TempDay.gameObject.SetActive(false);
                }
            }
            else if (GUIGlobal.UIRoomGlobal.BuyHerosLife[HeroID] != 255)
            {
                TempDay.gameObject.SetActive(true);
                if (GUIGlobal.UIRoomGlobal.BuyHerosLife[HeroID] > 0)
                {
                    TempDay.text = "(" + GUIGlobal.UIRoomGlobal.BuyHerosLife[HeroID] + GUIGlobal.UIGlobal.GetMessageStr(545) + ")";
                }
                else
                {
                    TempDay.text = "(" + GUIGlobal.UIGlobal.GetMessageStr(563) + ")";
                }
            }
            else
            {
                TempDay.text = string.Empty;
                TempDay.gameObject.SetActive(false);
            }
        }
        // The small head and the skill icons need the atlases loaded above, so they are set only
        // here.
        UpdateHeroSmallHead();
        SetHeroSkillValue();
        GUIGlobal.UIGlobal.ToGride(AllHeroSkin[0]);

        // Finds the own seat among the ten. With no skin chosen, the background is keyed by
        // HeroID, otherwise by ChooseHeroID.
        for (int i = 0; i < 10; i++)
        {
            if (i == GUIGlobal.UIRoomGlobal.MyHeroPosition)
            {
                if (GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID < 1)
                {
                    LoadHeroBGM(HeroID);
                }
                else
                {
                    LoadHeroBGM(ChooseHeroID);
                }
            }
        }
        // Ends the hero refresh, letting deferred UpdateTeam and LoadHeroVoice calls run again.
        this.IsUpdateFinised = true;
        GUIGlobal.UIGlobal.CloseRoundLoad();
    }

    private void LoadHeroBGM(int ID)
    {
        // IDs below 1 are ignored. The ID is stored first because UpdateHeroBGM reads the field
        // after an asynchronous load.
        if (ID < 1)
        {
            return;
        }
        this.LoadHeroBGMID = ID;
        UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Hero" + ID);
        if (TempAtlas != null)
        {
            UpdateHeroBGM();
        }
        else
        {
            GUIGlobal.PublicUI.LoadMoreResources("Hero" + ID, UpdateHeroBGM);
        }
    }

    private void UpdateHeroBGM()
    {
        // The atlas and sprite share the name "Hero" plus ID, so ID 12 gives "Hero12".
        this.HeroGround.atlas = GUIGlobal.PublicUI.GetAtlas("Hero" + LoadHeroBGMID);
        this.HeroGround.spriteName = "Hero" + LoadHeroBGMID;
    }

    private void OnClickHeroSkin(GameObject Sender)
    {
        // Ignored once the game has started.
        if (GUIGlobal.UIRoomGlobal.IsStartGame)
        {
            return;
        }
        // The three-digit prefix of the clicked name is the SkinList position. The skin index sent
        // comes from GetSkinIndexByHeroID, given the first usable skin entry and the clicked one,
        // together with the base HeroID.
        int index = int.Parse(Sender.name.Substring(0, 3));
        this.ChooseHeroID = SkinList[index];
        GUIGlobal.UIRoomGlobal.GUIOnClickRoomHeroHead(this.ChooseHeroID);
        GUIGlobal.UIRoomGlobal.GUIOnSelectedHero(this.HeroID, Game.HeroList.GetSkinIndexByHeroID((ushort)SkinList[0], (ushort)ChooseHeroID));
        this.HeroInfoScene.SetActive(true);
        SetHeroInfo();
        // Info, weapons and skin light refresh only while the own seat's State is 1. The weapon
        // request passes the SkinList position as the skin byte.
        if (GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].State == 1)
        {
            this.UpdateHeroInfo(this.ChooseHeroID);
            GUIGlobal.UIWeaponGlobal.GetHeroAllWeapons((ushort)this.HeroID, (byte)index);
            if (GUIGlobal.UIWeaponGlobal.weapon != null)
            {
                GUIGlobal.UIWeaponGlobal.weapon.LoadWeaponResourecs(GUIGlobal.UIWeaponGlobal.HeroWeapons);
            }
            this.SetSkinLightPos(this.AllHeroSkin[index].transform.localPosition);
        }
    }
    public void UpdateWeaponList()
    {
        // Rebuilds the weapon list for the current hero and saved SkinIndex, for callers outside
        // the selection flow.
        GUIGlobal.UIWeaponGlobal.GetHeroAllWeapons((ushort)this.HeroID, this.SkinIndex);
        GUIGlobal.UIWeaponGlobal.weapon.LoadWeaponResourecs(GUIGlobal.UIWeaponGlobal.HeroWeapons);
    }

    private void SetSkinLightPos(Vector3 pos)
    {
        // The light sits 113 left of and 20 above the skin entry it marks.
        pos.x -= 113;
        pos.y += 20;
        this.SkinLight.transform.localPosition = pos;
    }

    public void OnClickHeroSmallHead(GameObject Sender)
    {
        // HeroSkillButton being active is the toggle state. If it is active, the description view
        // closes and the talent buttons return. If not, the description view opens with skill
        // buttons and refreshed info, and the name label switches to DesName. Both ways close the
        // talent, summon and gem scenes, since -1 matches none of them.
        if (this.HeroSkillButton.activeSelf)
        {
            this.HeroSkillButton.SetActive(false);
            this.HeroTalentButton.SetActive(true);
            this.HeroDes.SetActive(false);
            this.SkillDes.SetActive(false);
            this.HeroInfoDes.SetActive(false);
            this.DesFm.SetActive(false);
            this.HeroName.enabled = true;
            this.DesName.enabled = false;
            this.Deslight.SetActive(false);

        }
        else
        {
            this.HeroInfoDes.SetActive(true);
            this.DesFm.SetActive(true);
            this.HeroSkillButton.SetActive(true);
            this.HeroTalentButton.SetActive(false);
            this.SetHeroInfo();
            this.HeroName.enabled = false;
            this.DesName.enabled = true;
            this.Deslight.SetActive(true);
        }
        this.CloseTalentAndSecondSkillAndGemScene(-1);
    }

    public void SetHeroInfo()
    {
        // Names are cleared first and scroll views reset, so the hero tab opens at the top with
        // its highlight at a fixed spot.
        this.HeroName.text = string.Empty;
        this.DesName.text = string.Empty;
        this.HeroDrag.ResetPosition();
        this.SkillDrag.ResetPosition();
        this.HeroDes.SetActive(true);
        this.SkillDes.SetActive(false);
        this.Deslight.transform.localPosition = new Vector3(-60, -240, 0);
        // The five text labels change only when AllTYHeroInfo has an entry for HeroID. Otherwise
        // they keep the previous hero's text.
        if (GUIGlobal.UIGlobal.AllTYHeroInfo.TryGetValue(HeroID, out hero))
        {
            this.HeroHard.text = GUIGlobal.UIRoomGlobal.GetHeroHard(hero.HandleNum);
            this.HeroRole.text = hero.HeroPost;
            this.HeroStory.text = hero.Story;
            this.HeroTrick.text = hero.Trick;
            this.HeroCope.text = hero.Cope;
        }
        // Both names come from UIRoomGlobal.heroType, which LoadTeamHeadAtlas updates for the own
        // seat.
        this.HeroName.text = GUIGlobal.UIRoomGlobal.heroType.HeroName;
        this.DesName.text = GUIGlobal.UIRoomGlobal.heroType.HeroName;
        // The UITable holding the labels is repositioned so texts of new lengths do not overlap.
        this.HeroStory.gameObject.transform.parent.GetComponent<UITable>().Reposition();
    }

    public void UpdateSkillInfo()
    {
        // Fills the skill tab from UIRoomGlobal.skillType. The title and label are hidden for
        // skills without data rows.
        this.HeroDrag.ResetPosition();
        this.SkillDrag.ResetPosition();
        this.HeroDes.SetActive(false);
        this.SkillDes.SetActive(true);

        GameObject SkillTitle = this.SkillDes.transform.FindChild("SkillTitle").gameObject;
        GameObject SkillLabel = this.SkillDes.transform.FindChild("Label").gameObject;

        SkillTitle.SetActive(GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount > 0);
        SkillLabel.SetActive(GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount > 0);

        DesName.text = GUIGlobal.UIRoomGlobal.skillType.SKillName;
        SkillDesLabel.text = GUIGlobal.UIRoomGlobal.skillType.SkillDescribe;

        // The pool grows only when more rows are needed. Otherwise rows past the count are hidden,
        // and with equal counts nothing is hidden.
        if (GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount > SkillDataList.Count)
        {
            GUIGlobal.PublicUI.InitializeObj(SkillDataList, (int)GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount);
        }
        else
        {
            for (int i = GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount; i < this.SkillDataList.Count; i++)
            {
                SkillDataList[i].SetActive(false);
            }
        }
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount; i++)
        {
            if (!this.SkillDataList[i].activeSelf)
            {
                SkillDataList[i].SetActive(true);
            }

            UILabel name = this.SkillDataList[i].transform.FindChild("name").GetComponent<UILabel>();
            UILabel Lv1Data = this.SkillDataList[i].transform.FindChild("LV1Data").GetComponent<UILabel>();
            UILabel Lv2Data = this.SkillDataList[i].transform.FindChild("LV2Data").GetComponent<UILabel>();
            UILabel Lv3Data = this.SkillDataList[i].transform.FindChild("LV3Data").GetComponent<UILabel>();
            UILabel Lv4Data = this.SkillDataList[i].transform.FindChild("LV4Data").GetComponent<UILabel>();
            UILabel Lv5Data = this.SkillDataList[i].transform.FindChild("LV5Data").GetComponent<UILabel>();

            // A cell gets new text only when its level list has an entry for row i. A shorter list
            // leaves later cells with their old text.
            if (GUIGlobal.UIRoomGlobal.skillType.SkillDataName.Count > i)
            {
                name.text = GUIGlobal.UIRoomGlobal.skillType.SkillDataName[i];
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv1Data.Count > i)
            {
                Lv1Data.text = GUIGlobal.UIRoomGlobal.skillType.SkillLv1Data[i];
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv2Data.Count > i)
            {
                Lv2Data.text = GUIGlobal.UIRoomGlobal.skillType.SkillLv2Data[i];
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv3Data.Count > i)
            {
                Lv3Data.text = GUIGlobal.UIRoomGlobal.skillType.SkillLv3Data[i];
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data.Count > i)
            {
                Lv4Data.text = GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data[i];
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data.Count > i)
            {
                Lv5Data.text = GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data[i];
            }

            // A level column is shown for every row when its list has any entries at all. With Lv1
            // holding 3 entries and Lv5 none, column 5 and its header are hidden for all rows.
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv1Data.Count > 0)
            {
                Lv1Data.enabled = true;
                SkillLvTitle[0].SetActive(true);
            }
            else
            {
                Lv1Data.enabled = false;
                SkillLvTitle[0].SetActive(false);
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv2Data.Count > 0)
            {
                Lv2Data.enabled = true;
                SkillLvTitle[1].SetActive(true);
            }
            else
            {
                Lv2Data.enabled = false;
                SkillLvTitle[1].SetActive(false);
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv3Data.Count > 0)
            {
                Lv3Data.enabled = true;
                SkillLvTitle[2].SetActive(true);
            }
            else
            {
                Lv3Data.enabled = false;
                SkillLvTitle[2].SetActive(false);
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data.Count > 0)
            {
                Lv4Data.enabled = true;
                SkillLvTitle[3].SetActive(true);
            }
            else
            {
                Lv4Data.enabled = false;
                SkillLvTitle[3].SetActive(false);
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data.Count > 0)
            {
                Lv5Data.enabled = true;
                SkillLvTitle[4].SetActive(true);
            }
            else
            {
                Lv5Data.enabled = false;
                SkillLvTitle[4].SetActive(false);
            }
        }
        GUIGlobal.UIGlobal.ToGride(SkillDataList[0]);
    }

    private void OnClickSkill(GameObject Sender)
    {
        // Reads the slot from the first character of the icon name, "2Skill" giving 2. The skill
        // ID is the text of HeroID, slot plus one and "1" parsed as an int, so hero 12's third
        // slot asks for 1231, matching the sprite name in SetHeroSkillValue.
        int Index = int.Parse(Sender.name.Substring(0, 1));
        ChooseSkillIndex = Index;
        GUIGlobal.UIRoomGlobal.GetRoomSkillID(int.Parse(HeroID.ToString() + (Index + 1).ToString() + "1"), 0);
        SetDesLightPos(Sender.transform.localPosition);
    }

    private void SetDesLightPos(Vector3 pos)
    {
        // The highlight sits 10 right of and 240 below the clicked button.
        this.Deslight.SetActive(true);
        pos.x += 10;
        pos.y -= 240;
        this.Deslight.transform.localPosition = pos;
    }

    private void SetHeroSkillValue()
    {
        for (int i = 0; i < HeroSkill.Length; i++)
        {
            // Every icon uses the hero's "Skill_Hero" atlas, so this must run after UpdateHeroSkin
            // has loaded it.
            this.HeroSkill[i].atlas = GUIGlobal.PublicUI.GetAtlas("Skill_Hero" + HeroID.ToString());
            this.HeroSkill[i].spriteName = HeroID + (i + 1).ToString() + "1";
        }
        GUIGlobal.UIGlobal.CloseRoundLoad();
    }

    #region 更新队伍信息
    public void UpdateTeam()
    {
        // While resources are loading or a previous update is unfinished, the request is only
        // counted, and Update calls UpdateTeam again when loading stops.
        if (GameEngine.ResourceManager.sharedManager.IsLoading || !IsUpdateFinised)
        {
            this.LoadTeamType++;
            return;
        }
        IsUpdateFinised = false;
        List<string> Resources = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            UILabel TempName = TeamList[i].transform.FindChild("Label").GetComponent<UILabel>();
            UISprite TeamCut = TeamList[i].transform.FindChild("TeamHead").FindChild("Sprite").GetComponent<UISprite>();

            // Occupied seats show the player's name, green for the own seat and white for others.
            // Empty seats get an empty name.
            if (GUIGlobal.UIRoomGlobal.roomPlayers[i].Active)
            {
                TempName.text = GUIGlobal.UIRoomGlobal.roomPlayers[i].Name;
                if (i == GUIGlobal.UIRoomGlobal.MyHeroPosition)
                {
                    TempName.color = Color.green;
                }
                else
                {
                    TempName.color = Color.white;
                }

                // Heads use the "Head" plus hero ID atlas, or the atlas for GetHeroSkinFaceID when
                // a skin is chosen. Missing atlases are gathered once each.
                if (GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID < 1)
                {
                    UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID);
                    if (TempAtlas == null && !Resources.Contains("Head" + GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID))
                    {
                        Resources.Add("Head" + GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID);
                    }
                }
                else
                {
                    UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head"+GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID,(ushort)GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID));
                    if (TempAtlas == null && !Resources.Contains("Head" + GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID, (ushort)GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID)))
                    {
                        Resources.Add("Head" + GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID, (ushort)GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID));
                    }
                }
            }
            else
            {
                TempName.text = string.Empty;
            }
        }
        // With missing atlases, LoadTeamHeadAtlas runs after they load and IsUpdateFinised stays
        // false until then. With none, it runs right away and the update is marked finished.
        if (Resources.Count > 0)
        {
            GUIGlobal.PublicUI.LoadMoreResources(Resources, this.LoadTeamHeadAtlas);
        }
        else
        {
            LoadTeamHeadAtlas();
            IsUpdateFinised = true;
        }
        StartLabel.text = GUIGlobal.UIRoomGlobal.RoomStartButtonTxt;
        // Room button type 2 hides the random hero button for the rest of the room.
        if (GUIGlobal.UIRoomGlobal.RoomButtonType == 2 && RandomHeroButton.activeSelf)
        {
            this.RandomHeroButton.SetActive(false);
        }

    }

    public void SetStartLabelString(bool IsBig)
    {
        // The big style centres the countdown at font size 28. The small style moves it 15 down at
        // size 14.
        if (IsBig)
        {
            this.StartCountDownLabel.transform.localPosition = GUIGlobal.UIGlobal.VectorZero;
            this.StartCountDownLabel.fontSize = 28;
        }
        else
        {
            this.StartCountDownLabel.transform.localPosition = new Vector3(0, -15, 0);
            this.StartCountDownLabel.fontSize = 14;
        }
    }

    private void SetRoomOwnerPos(int Index)
    {
        // The owner marker sits 20 left of and 20 below the slot.
        Vector3 Pos = TeamList[Index].transform.localPosition;
        Pos.x -= 20;
        Pos.y -= 20;
        RoomOwenr.transform.localPosition = Pos;
    }

    private void LoadTeamHeadAtlas()
    {
        List<string> Resources = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            GameObject TempTeamHead = TeamList[i].transform.FindChild("TeamHead").gameObject;
            UISprite TeamCut = TempTeamHead.transform.FindChild("Sprite").GetComponent<UISprite>();
            // Heads are set only when their atlas is loaded, using sprite "Hero" plus hero ID or
            // the skin face ID. State 0 greys the head, 1 shows it normally, and 2 greys it and
            // moves the owner marker onto that seat.
            if (GUIGlobal.UIRoomGlobal.roomPlayers[i].Active)
            {
                TeamCut.enabled = true;
                if (GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID < 1)
                {
                    UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID);
                    if (TempAtlas != null)
                    {
                        TeamCut.atlas = TempAtlas;
                        TeamCut.spriteName = "Hero" + GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID;
                    }
                }
                else
                {
                    UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head"+GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID,(ushort)GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID));
                    if (TempAtlas != null)
                    {
                        TeamCut.atlas = TempAtlas;
                        TeamCut.spriteName = "Hero" + GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID,(ushort)GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID);
                    }
                }


                if (GUIGlobal.UIRoomGlobal.roomPlayers[i].State == 0)
                {
                    TeamCut.IsGray = true;
                }
                else if (GUIGlobal.UIRoomGlobal.roomPlayers[i].State == 1)
                {
                    TeamCut.IsGray = false;
                }
                else if (GUIGlobal.UIRoomGlobal.roomPlayers[i].State == 2)
                {
                    TeamCut.IsGray = true;
                    SetRoomOwnerPos(i);
                }
                // For the own seat, HeroID is refreshed from the room entry. A hero below 1 ends
                // the update at once, and UpdateHeroInfo then ignores the ID.
                if (i == GUIGlobal.UIRoomGlobal.MyHeroPosition)
                {
                    GUIGlobal.UIGlobal.GameShowRoundLoad();
                    this.HeroID = GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID;
                    if (HeroID < 1)
                    {
                        IsUpdateFinised = true;
                        GUIGlobal.UIGlobal.CloseRoundLoad();
                    }
                    if (GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID < 1)
                    {
                        // Info, weapons and voice reload only when the hero or shown skin differs
                        // from the last pass. Otherwise the update is marked finished and the
                        // loading indicator closed.
                        if (LastHeroID != HeroID || LastSkinID!=ChooseHeroID)
                        {
                            this.ChooseHeroID = 0;
                            LastSkinID = 0;
                            this.UpdateHeroInfo(GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID);
                            LastHeroID = HeroID;
                            GUIGlobal.UIWeaponGlobal.GetHeroAllWeapons((ushort)HeroID, 0);
                            if (GUIGlobal.UIWeaponGlobal.weapon != null)
                            {
                                GUIGlobal.UIWeaponGlobal.weapon.LoadWeaponResourecs(GUIGlobal.UIWeaponGlobal.HeroWeapons);
                                GUIGlobal.UIWeaponGlobal.weapon.ResetWeaponLihtPos(0);
                            }
                        }
                        else
                        {
                            IsUpdateFinised = true;
                            GUIGlobal.UIGlobal.CloseRoundLoad();
                        }
                        // No skin chosen: SkinIndex 0, and name and background come from the base
                        // hero.
                        SkinIndex = 0;//未选皮肤状态
                        GUIGlobal.UIRoomGlobal.heroType.HeroName = Game.HeroList.GetHeroName((ushort)HeroID);
                        LoadHeroBGM(HeroID);
                    }
                    else
                    {
                        // With a skin, GetHeroSkins turns the seat's skin number and hero into the
                        // skin ID, which keys the name, background and reload check.
                        this.ChooseHeroID = Game.HeroList.GetHeroSkins((byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID, (ushort)HeroID);
                        if (LastSkinID != ChooseHeroID)
                        {
                            this.UpdateHeroInfo(this.ChooseHeroID);
                            LastSkinID = ChooseHeroID;
                            GUIGlobal.UIWeaponGlobal.GetHeroAllWeapons((ushort)HeroID, (byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID);
                            if (GUIGlobal.UIWeaponGlobal.weapon != null)
                            {
                                GUIGlobal.UIWeaponGlobal.weapon.LoadWeaponResourecs(GUIGlobal.UIWeaponGlobal.HeroWeapons);
                                GUIGlobal.UIWeaponGlobal.weapon.ResetWeaponLihtPos(0);
                            }
                        }
                        else
                        {
                            IsUpdateFinised = true;
                            GUIGlobal.UIGlobal.CloseRoundLoad();
                        }
                        SkinIndex = (byte)GUIGlobal.UIRoomGlobal.roomPlayers[i].SkinID;
                        GUIGlobal.UIRoomGlobal.heroType.HeroName = Game.HeroList.GetHeroName((ushort)(ChooseHeroID));
                        LoadHeroBGM(ChooseHeroID);
                    }
                    this.HeroName.text = GUIGlobal.UIRoomGlobal.heroType.HeroName;
                    // Moves the skin light to the SkinList entry equal to ChooseHeroID. Entries
                    // before the match place it on the first skin, so without a match it ends
                    // there. An empty list leaves it where it was.
                    for (int j = 0; j < SkinList.Count; j++)
                    {
                        if (SkinList[j] == ChooseHeroID)
                        {
                            this.SetSkinLightPos(AllHeroSkin[j].transform.localPosition);
                            break;
                        }
                        this.SetSkinLightPos(this.AllHeroSkin[0].transform.localPosition);
                    }
                }
                else if (GUIGlobal.UIRoomGlobal.MyHeroPosition < 0)
                {
                    IsUpdateFinised = true;
                }
            }
            else
            {
                // Empty seats clear and hide their head sprite.
                TeamCut.atlas = null;
                TeamCut.enabled = false;
            }
        }
        // After heads are set, taken heroes are greyed out and the friend button visibility is
        // rechecked.
        SetAleradyChooseHeroDark();
        this.InsFriendList();
        IsUpdateFinised = true;
    }
    #endregion

    #region 队伍功能
    private void OnClickTeam(GameObject Sender)
    {
        // Seat clicks are ignored during any guide step. The first three characters of the slot
        // name give the seat index.
        if (GUIGlobal.UIGuiderGlobal.Progress != GUIGlobal.GuiderProgress.GUIDER_NOT)
        {
            return;
        }
        int Index = int.Parse(Sender.name.Substring(0, 3));
        ChooseTeamIndex = Index;
        this.SetTeamLight(Sender.transform.localPosition);

        // Clicking the own seat only hides the popup.
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition == Index)
        {
            this.SetHandle(false, 0);
        }
        else
        {
            RoomPosID = Index;
            if (GUIGlobal.UIRoomGlobal.IsCompetition)
            {
                // Competition spectators get only the Button_Out popup for occupied seats in stage
                // 0. Later they see the seat's hero background, summon skills and hero name. They
                // always return here.
                if (GUIGlobal.UIRoomGlobal.MyHeroPosition < 0)
                {
                    if (GUIGlobal.UIRoomGlobal.CompetitionStage == 0 && GUIGlobal.UIRoomGlobal.roomPlayers[Index].Active)
                    {
                        SetHandle(true, 6);
                    }
                    else if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].HeroID > 0)
                    {
                        if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].SkinID < 1)
                        {
                            UpdateHeroBGMOnCompetition(GUIGlobal.UIRoomGlobal.roomPlayers[Index].HeroID);
                        }
                        else
                        {
                            UpdateHeroBGMOnCompetition(GUIGlobal.UIRoomGlobal.GetHeroSkinFaceID((byte)GUIGlobal.UIRoomGlobal.roomPlayers[Index].SkinID,(ushort)GUIGlobal.UIRoomGlobal.roomPlayers[Index].HeroID));
                        }
                        UpdateSecondSkillOnCompetition(GUIGlobal.UIRoomGlobal.roomPlayers[Index].Skill1, GUIGlobal.UIRoomGlobal.roomPlayers[Index].Skill2);
                        CompetitionHeroName.text = GUIGlobal.UIGlobal.GetHeroNameByHeroID((ushort)GUIGlobal.UIRoomGlobal.roomPlayers[Index].HeroID);
                    }
                    return;
                }
                else
                {
                    // A competition player clicking an occupied seat on the same GetCountEven side
                    // queries that hero with a 1-based seat number, then falls through to the
                    // popup logic below.
                    if (GUIGlobal.PublicUI.GetCountEven(GUIGlobal.UIRoomGlobal.MyHeroPosition) == GUIGlobal.PublicUI.GetCountEven(Index))
                    {
                        if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].Active)
                        {
                            GUIGlobal.UIRoomGlobal.GUIOnQueryHero((byte)(Index + 1));
                        }
                    }
                }
            }
            // For occupied seats, an own State of 2 gives Button_Out for AI seats (case 2), or add
            // friend and Button_Out for humans (case 1). Other states give an empty popup for AI
            // seats (case 5), or add friend for humans (case 4).
            if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].Active)
            {
                if (GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].State == 2)
                {
                    if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].IsAI)
                    {
                        this.SetHandle(true, 2);
                    }
                    else
                    {
                        this.SetHandle(true, 1);
                    }
                }
                else
                {
                    if (GUIGlobal.UIRoomGlobal.roomPlayers[Index].IsAI)
                    {
                        this.SetHandle(true, 5);
                    }
                    else
                    {
                        this.SetHandle(true, 4);
                    }
                }
            }
            else if (GUIGlobal.UIRoomGlobal.MyHeroPosition >= 0)
            {
                if (GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].State == 2)
                {
                    this.SetHandle(true, 0);
                }
                else
                {
                    this.SetHandle(true, 3);
                }

            }
            RoomPosID = Index;
        }
    }

    private void SetTeamLight(Vector3 pos)
    {
        if (!this.TeamLight.activeSelf)
        {
            this.TeamLight.SetActive(true);
        }
        // In matching rooms only one team column is shown, so the light stays at x 0.
        if (GUIGlobal.UIGlobal.IsMatching)
        {
            pos.x = 0;
        }
        this.TeamLight.transform.localPosition = pos;
    }

    private void SetHandle(bool active, int type)
    {
        // Every call restarts the three-second auto-close. Cases 0 and 3, the empty-seat actions,
        // clear the name label. The others show the hero of ChooseTeamIndex when it is within the
        // room array.
        this.MessageKeepTime = 3f;
        this.HandleTeam.SetActive(active);
        if (type != 0 && type != 3)
        {
            if (this.ChooseTeamIndex < GUIGlobal.UIRoomGlobal.roomPlayers.Length)
            {
                this.TeamName.text = Game.HeroList.GetHeroName((ushort)GUIGlobal.UIRoomGlobal.roomPlayers[this.ChooseTeamIndex].HeroID);
            }
        }
        else
        {
            this.TeamName.text = string.Empty;
        }
        switch (type)
        {
            case 0:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 1 || i == 5 || i == 6 || i == 7)
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                }
                break;
            case 1:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 1 || i == 5)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                    // The faction check runs after the loop's own choice for index 6 and overrides
                    // it, so the guild invite shows for posts CM, VCM and Official.
                    if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.CM || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.VCM
                        || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.Official)
                    {
                        this.HandleArray[6].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[6].SetActive(false);
                    }
                }
                break;
            case 2:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 5)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                }
                break;
            case 3:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 0)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                }
                break;
            case 4:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 1)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                    // Here only CM and VCM get the guild invite button.
                    if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.CM || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.VCM)
                    {
                        this.HandleArray[6].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[6].SetActive(false);
                    }
                }
                break;
            case 5:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    this.HandleArray[i].SetActive(false);
                }
                break;
            case 6:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 5)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                }
                break;
            case 7:
                for (int i = 0; i < this.HandleArray.Length; i++)
                {
                    if (i == 1 || i == 7)
                    {
                        this.HandleArray[i].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[i].SetActive(false);
                    }
                    // Case 7 equals case 1 plus the change hero button, with the same three
                    // faction posts for the guild invite.
                    if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.CM || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.VCM
                        || GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost == GUIGlobal.FactionMemberPost.Official)
                    {
                        this.HandleArray[6].SetActive(true);
                    }
                    else
                    {
                        this.HandleArray[6].SetActive(false);
                    }
                }
                break;
        }
        GUIGlobal.UIGlobal.ToGride(HandleArray[0]);
    }

    public void OnClickCloseHandle()
    {
        this.HandleTeam.SetActive(false);
    }

    private void OnClickHandleButton(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Dispatches by button name using RoomPosID. The three AI buttons pass levels 1, 2 and 3.
        // Names without a case, such as Button_ChangeHero, only close the popup here.
        switch (Sender.name)
        {
            case "Button_ChangePos":
                GUIGlobal.UIRoomGlobal.GUIOnClickChangeRoomPosition(RoomPosID);
                break;
            case "Button_AddFriend":
                GUIGlobal.UIFriendGlobal.GUIOnClickAddFriend(GUIGlobal.UIRoomGlobal.roomPlayers[RoomPosID].Name);
                break;
            case "Button_AIS":
                GUIGlobal.UIRoomGlobal.GUIOnClickAddAIPlayer(RoomPosID, 1);
                break;
            case "Button_AIM":
                GUIGlobal.UIRoomGlobal.GUIOnClickAddAIPlayer(RoomPosID, 2);
                break;
            case "Button_AIH":
                GUIGlobal.UIRoomGlobal.GUIOnClickAddAIPlayer(RoomPosID, 3);
                break;
            case "Button_Out":
                GUIGlobal.UIRoomGlobal.GUIOnClickGetOutPlayer(RoomPosID);
                break;
            case "Button_ApplyGuild":
                GUIGlobal.UIGuildGlobal.GUIOnApplyPlayerJoinFaction(GUIGlobal.UIRoomGlobal.roomPlayers[RoomPosID].Name);
                break;
        }
        this.SetHandle(false, 0);
    }

    public void OnClickStart(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // A seated player without a hero gets message 106 and cannot start.
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition >= 0 && GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].HeroID == 0)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(106), null);
            return;
        }
        // A competition spectator can start stage 0 only when every seat up to roomPlayerNum is
        // occupied, otherwise message 123 appears.
        if (GUIGlobal.UIRoomGlobal.IsCompetition && GUIGlobal.UIRoomGlobal.MyHeroPosition < 0 && GUIGlobal.UIRoomGlobal.CompetitionStage == 0)
        {
            for (int i = 0; i < GUIGlobal.UIRoomGlobal.roomPlayerNum; i++)
            {
                if (!GUIGlobal.UIRoomGlobal.roomPlayers[i].Active)
                {
                    GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(123), null);
                    return;
                }
            }
        }
        // Sender is not read, which lets RandomHeroOnCompetition call this with null.
        this.SetHandle(false, 0);
        GUIGlobal.UIRoomGlobal.GUIInGameFighting();
    }
    #endregion

    #region 天赋
    private void OnClickTalent(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Closing hides the talent scene and highlight. Opening only moves the highlight and
        // requests the talent pages, and UpdateTalent then shows the panel.
        if (this.TalentScene.activeSelf)
        {
            this.Deslight.SetActive(false);
            this.TalentScene.SetActive(false);
            this.DesFm.SetActive(false);
        }
        else
        {
            this.SetDesLightPos(Sender.transform.localPosition);
            GUIGlobal.AbilityGlobal.GUIOnClickRoomTalentPage();
        }
    }

    public void UpdateTalent()
    {
        // Each page row shows its three counts, and only CurTalentPage's toggle is set. Index 0 of
        // CloseTalentAndSecondSkillAndGemScene shows the talent scene alone.
        GUIGlobal.PublicUI.InitializeObj(this.TalentList, (int)GUIGlobal.AbilityGlobal.PlayerTalentPageCount);
        for (int i = 0; i < GUIGlobal.AbilityGlobal.PlayerTalentPageCount; i++)
        {
            this.TalentList[i].transform.FindChild("PHYCount").GetComponent<UILabel>().text = GUIGlobal.AbilityGlobal.TalentPageList[i].PhyCount.ToString();
            this.TalentList[i].transform.FindChild("MAGCount").GetComponent<UILabel>().text = GUIGlobal.AbilityGlobal.TalentPageList[i].MagCount.ToString();
            this.TalentList[i].transform.FindChild("DEFCount").GetComponent<UILabel>().text = GUIGlobal.AbilityGlobal.TalentPageList[i].DefCount.ToString();
            UIToggle TempToggle = this.TalentList[i].transform.FindChild("Toggle").GetComponent<UIToggle>();
            TempToggle.value = i == CurTalentPage ? true : false;
            UIEventListener.Get(TempToggle.gameObject).onClick = this.OnClickChooseTalent;
        }
        this.CloseTalentAndSecondSkillAndGemScene(0);
        this.DesFm.SetActive(true);
        GUIGlobal.UIGlobal.ToGride(TalentList[0]);
    }

    private void UpdateGem()
    {

    }

    private void OnClickChatButton(GameObject Sender)
    {

    }

    private void OnClickChooseTalent(GameObject Sender)
    {
        // The three-digit prefix of the toggle's parent name gives the page, "002..." selecting
        // page 2, which is confirmed at once.
        this.CurTalentPage = int.Parse(Sender.transform.parent.gameObject.name.Substring(0, 3));
        GUIGlobal.AbilityGlobal.GUIOnConfirmUseTalent(CurTalentPage);
    }

    private void CloseTalentAndSecondSkillAndGemScene(int index)
    {
        // Position 0 is talents, 1 summon skills and 2 gems. The one matching index is shown and
        // the rest hidden, so -1 hides all three.
        GameObject[] SceneArray = { this.TalentScene, SecondSkillScene, GemScene };
        for (int i = 0; i < SceneArray.Length; i++)
        {
            if (i == index)
            {
                SceneArray[i].SetActive(true);
            }
            else
            {
                SceneArray[i].SetActive(false);
            }
        }
    }

    private void OnClickSecondSkill(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Closing hides the summon scene and highlight. Opening shows the summon scene, fills both
        // slot icons and the pool, and requests slot one's description.
        if (this.SecondSkillScene.activeSelf)
        {
            this.Deslight.SetActive(false);
            this.TalentScene.SetActive(false);
            this.DesFm.SetActive(false);
            CloseTalentAndSecondSkillAndGemScene(-1);
        }
        else
        {
            CloseTalentAndSecondSkillAndGemScene(1);
            SetDesLightPos(Sender.transform.localPosition);
            UpdateChooseCummonSkill(this.CurSecondSkillOneIndex, this.CurSecondSkillTwoIndex);
            UpdateSecondSkill();
            GUIGlobal.UIRoomGlobal.GetRoomSkillID(GUIGlobal.UIRoomGlobal.GetSummonSkillIDByIndex(CurSecondSkillOneIndex), 0);
        }
    }

    private void UpdateChooseCummonSkill(int index1, int index2)
    {
        // Equal indices, such as both still 0 before any pick, leave the icons unchanged. Each
        // slot icon is "SummonSkill" plus the skill's IconID when a skill with that index exists.
        if (index1 == index2)
        {
            return;
        }
        GUIGlobal.RoomSummonSkill TempSkill = GUIGlobal.UIRoomGlobal.GetRoomSummonSkillByIndex(index1);
        if (TempSkill != null)
        {
            SecondSkillOne.spriteName = "SummonSkill" + TempSkill.IconID;
        }
        TempSkill = GUIGlobal.UIRoomGlobal.GetRoomSummonSkillByIndex(index2);
        if (TempSkill != null)
        {
            SecondSkillTwo.spriteName = "SummonSkill" + TempSkill.IconID;
        }
    }

    public void UpdateSecondSkill()
    {
        // Name and description are cleared until a skill description arrives. Unselectable skills
        // are greyed, and the highlights return to slot one with the pool highlight hidden.
        this.DesFm.SetActive(true);
        SecondSkillName.text = string.Empty;
        SecondSkillDes.text = string.Empty;
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.RoomSummonSkills.Count; i++)
        {
            SecondSkillScene.SetActive(true);
            this.SecondSkillIconList[i].spriteName = "SummonSkill" + GUIGlobal.UIRoomGlobal.RoomSummonSkills[i].IconID;
            if (GUIGlobal.UIRoomGlobal.RoomSummonSkills[i].Selectable)
            {
                this.SecondSkillIconList[i].IsGray = false;
            }
            else
            {
                this.SecondSkillIconList[i].IsGray = true;
            }
        }
        this.SetSecondSkillLightPos();
    }

    private void OnClickEverySecondSkill(GameObject Sender)
    {
        // The three-digit prefix gives the list position, whose Index value goes into the active
        // slot. A pick equal to the other slot returns without any change. The Index is stored and
        // sent even for an unselectable skill, and only the slot icons skip the refresh then.
        int index = int.Parse(Sender.name.Substring(0, 3));
        int thisindex = GUIGlobal.UIRoomGlobal.RoomSummonSkills[index].Index;
        if (CurChooseSide == 1)
        {
            if (thisindex == CurSecondSkillTwoIndex)
            {
                return;
            }
            CurSecondSkillOneIndex = thisindex;
        }
        else if (CurChooseSide == 2)
        {
            if (thisindex == CurSecondSkillOneIndex)
            {
                return;
            }
            CurSecondSkillTwoIndex = thisindex;
        }
       
        if (GUIGlobal.UIRoomGlobal.RoomSummonSkills[index].Selectable)
        {
            UpdateChooseCummonSkill(CurSecondSkillOneIndex, CurSecondSkillTwoIndex);
        }
        GUIGlobal.UIRoomGlobal.GetRoomSkillID(GUIGlobal.UIRoomGlobal.RoomSummonSkills[index].SkillID, 0);
        this.AllSecondSkillLight.SetActive(true);
        // The pool highlight sits 150 left of and 50 above the clicked icon.
        Vector3 pos = Sender.transform.localPosition;
        pos.x -= 150;
        pos.y += 50;
        this.AllSecondSkillLight.transform.localPosition = pos;
        GUIGlobal.UIRoomGlobal.GUIOnSelectedSkills(CurSecondSkillOneIndex, CurSecondSkillTwoIndex);
    }

    private void OnClickSecondSkillOne(GameObject Sender)
    {
        // Makes slot one receive the next pick and shows its skill's description.
        // OnClickSecondSkillTwo does the same for slot two.
        CurChooseSide = 1;
        this.MySecondSkillLight.transform.localPosition = Sender.transform.localPosition;
        GUIGlobal.UIRoomGlobal.GetRoomSkillID(GUIGlobal.UIRoomGlobal.GetSummonSkillIDByIndex(CurSecondSkillOneIndex), 0);
    }

    private void OnClickSecondSkillTwo(GameObject Sender)
    {
        CurChooseSide = 2;
        this.MySecondSkillLight.transform.localPosition = Sender.transform.localPosition;
        GUIGlobal.UIRoomGlobal.GetRoomSkillID(GUIGlobal.UIRoomGlobal.GetSummonSkillIDByIndex(CurSecondSkillTwoIndex), 0);
    }

    private void SetSecondSkillLightPos()
    {

        this.MySecondSkillLight.transform.localPosition = this.SecondSkillOne.transform.localPosition;
        this.AllSecondSkillLight.SetActive(false);
    }


    public void UpdateSecondSkillDes()
    {
        // Copies the current skill name and description into the summon panel.
        this.SecondSkillName.text = GUIGlobal.UIRoomGlobal.skillType.SKillName;
        this.SecondSkillDes.text = GUIGlobal.UIRoomGlobal.skillType.SkillDescribe;
    }

    public void OnClickChatScene()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Opening the chat panel also clears the unread marker.
        if (this.ChatScene.activeSelf)
        {
            this.ChatScene.SetActive(false);
        }
        else
        {
            this.ChatScene.SetActive(true);
            this.ChatNotice.SetActive(false);
        }
    }

    public void updateChatRecord()
    {
        // Only the last ChatInfo entry is appended, so this must run once per new message. The
        // label height is 30 per stored message, 7 messages giving 210.
        ChatRecord.Add(GUIGlobal.UIRoomGlobal.ChatInfo[GUIGlobal.UIRoomGlobal.ChatInfo.Count - 1]);
        ChatWidge.height = GUIGlobal.UIRoomGlobal.ChatInfo.Count * 30;
        if (!this.ChatScene.activeSelf)
        {
            this.ChatNotice.SetActive(true);
        }
        ChatWidge.transform.localPosition = new Vector3(-200, 25, 0);
    }

    public void OnClickSendChatInfo()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Empty input shows message 1001 and sends nothing.
        if (ChatInput.value == string.Empty)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(1001), null);
            return;
        }
        // When both brackets appear, each gets a padding space, so NGUI markup typed as "[b]"
        // becomes "[ b ]" and is no longer read as a tag.
        if (ChatInput.value.Contains("[") && ChatInput.value.Contains("]"))
        {
            ChatInput.value = ChatInput.value.Replace("[", "[ ");
            ChatInput.value = ChatInput.value.Replace("]", " ]");
        }
        GUIGlobal.UIRoomGlobal.GUIOnClickChatInput(ChatInput.value);
        ChatInput.value = string.Empty;
    }

    private void OnClickGemScene(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Closing hides the gem scene and highlight. Opening shows it alone, moves the highlight
        // and refills the pages.
        if (this.GemScene.activeSelf)
        {
            this.Deslight.SetActive(false);
            this.GemScene.SetActive(false);
            this.DesFm.SetActive(false);
            CloseTalentAndSecondSkillAndGemScene(-1);
        }
        else
        {
            this.GemScene.SetActive(true);
            this.DesFm.SetActive(true);
            CloseTalentAndSecondSkillAndGemScene(2);
            SetDesLightPos(Sender.transform.localPosition);
            UpdateGemScene();
        }
    }

    private void OnClickChooseGem(GameObject Sender)
    {
        // The three-digit prefix of the toggle's parent name gives the page index, which is stored
        // and selected in MagicStoneCache.
        int Index = int.Parse(Sender.transform.parent.gameObject.name.Substring(0, 3));
       
        this.CurChooseMagIndex = (byte)Index;
        UICache.MagicStoneCache.SelectPage(CurChooseMagIndex);
    }

    public void UpdateGemScene()
    {
        System.Collections.Generic.Dictionary<byte, UICache.MagicStonesPage> dicGem = UICache.MagicStoneCache.Pages;
        // Without a page dictionary nothing is built. Otherwise the pool is sized to the page
        // count.
        if (dicGem == null)
        {
            return;
        }
        GUIGlobal.PublicUI.InitializeObj(this.GemList, dicGem.Count);
        foreach (UICache.MagicStonesPage TempGem in dicGem.Values)
        {
            UILabel TitleLabel = null;
            // Rows are chosen by each page's PageIndex, not by dictionary order, so indices must
            // run from 0 to the page count minus 1.
            UIToggle TempToggle = GemList[TempGem.PageIndex].transform.FindChild("Toggle").GetComponent<UIToggle>();
            if (TempToggle != null)
            {
                UIEventListener.Get(TempToggle.gameObject).onClick = this.OnClickChooseGem;
                ChooseGemToggle.Add(TempToggle);
                TitleLabel = TempToggle.transform.FindChild("Label").GetComponent<UILabel>();
            }
            if (TempGem != null)
            {
                System.Collections.Generic.List<string> TempDatas = TempGem.PageAttributeText;
                if (TitleLabel != null)
                {
                    TitleLabel.text = TempGem.PageCaption;
                }
                // Texts go to objects named with three digits: "00" plus i below 10 and "0" plus i
                // from 10, so i 3 gives "003GemText" and i 12 gives "012GemText".
                for (int i = 0; i < TempDatas.Count; i++)
                {
                    if (i < 10)
                    {
                        GemList[TempGem.PageIndex].transform.FindChild("00" + i + "GemText").GetComponent<UILabel>().text = TempDatas[i];
                    }
                    else
                    {
                        GemList[TempGem.PageIndex].transform.FindChild("0" + i + "GemText").GetComponent<UILabel>().text = TempDatas[i];
                    }
                }
            }
        }
        ChooseGemToggle[CurChooseMagIndex].value = true;
    }

    #endregion

    #region 其他功能

    public void OnClickRandomHero()
    {
        // With a price above 0 an Ask message with the price goes out and SendRandomHero gets the
        // answer. Free random picks are sent at once with the skin strip reset.
        if (GUIGlobal.UIRoomGlobal.RandomHeroMoney > 0)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, string.Format(GUIGlobal.UIGlobal.GetMessageStr(122), GUIGlobal.UIRoomGlobal.RandomHeroMoney), SendRandomHero);
            return;
        }
        else
        {
            GUIGlobal.UIRoomGlobal.GUIOnRandomHero();
            SkinDrag.ResetPosition();
            this.SkinDrag.transform.localPosition = this.SkinDragPos;
        }


    }

    private void SendRandomHero(bool IsYes)
    {
        // Only a yes continues. Cash below the price shows message 532 instead of sending.
        if (IsYes)
        {
            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerCash < GUIGlobal.UIRoomGlobal.RandomHeroMoney)
            {
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(532), null);
            }
            else
            {
                GUIGlobal.UIRoomGlobal.GUIOnRandomHero();
                SkinDrag.ResetPosition();
                this.SkinDrag.transform.localPosition = this.SkinDragPos;
            }
        }
    }
    #endregion

    private void GetEventLisenterValue()
    {
        // Wires every click handler once. The summon pool must already be sized, since only its
        // current entries get handlers.
        UIEventListener.Get(HeroHead.gameObject).onClick = this.OnClickHeroSmallHead;
        UIEventListener.Get(this.OutRoom).onClick = this.BackHall;
        for (int i = 0; i < this.HandleArray.Length; i++)
        {
            UIEventListener.Get(this.HandleArray[i]).onClick = OnClickHandleButton;
        }
        UIEventListener.Get(this.StartButton).onClick = this.OnClickStart;
        UIEventListener.Get(this.ChatButton).onClick = this.OnClickChatButton;
        for (int i = 0; i < HeroSkill.Length; i++)
        {
            UIEventListener.Get(HeroSkill[i].gameObject).onClick = this.OnClickSkill;
        }

        for (int i = 0; i < SecondSkillList.Count; i++)
        {
            UIEventListener.Get(SecondSkillList[i]).onClick = this.OnClickEverySecondSkill;
        }
        UIEventListener.Get(SecondSkillOne.gameObject).onClick = OnClickSecondSkillOne;
        UIEventListener.Get(SecondSkillTwo.gameObject).onClick = OnClickSecondSkillTwo;
        UIEventListener.Get(SecondSkill.gameObject).onClick = this.OnClickSecondSkill;
        UIEventListener.Get(this.Talent.gameObject).onClick = this.OnClickTalent;
        UIEventListener.Get(this.Gem.gameObject).onClick = this.OnClickGemScene;
    }

    private void InsFriendList()
    {
        // The friend button appears only outside matching and guides, when seated with State 2.
        // Otherwise it is hidden and the panel moved off screen.
        if (GUIGlobal.UIGlobal.IsMatching || GUIGlobal.UIGuiderGlobal.Progress != GUIGlobal.GuiderProgress.GUIDER_NOT ||
            (GUIGlobal.UIRoomGlobal.MyHeroPosition >= 0 && GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].State != 2 || GUIGlobal.UIRoomGlobal.MyHeroPosition < 0))
        {
            this.FriendListButton.SetActive(false);
            this.FriendListPanel.transform.localPosition = this.FriendPanelOutPos;
        }
        else
        {
            // Set up only the first time: template registered, button placed at x 300 and panel
            // off screen. Later calls change nothing.
            if (this.FriendList.Count < 1)
            {
                this.FriendList.Add(this.FriendModel);
                this.FriendListButton.transform.localPosition = new Vector3(300, 50, 0);
                this.FriendModel.SetActive(false);
                this.FriendListPanel.transform.localPosition = this.FriendPanelOutPos;
                this.FriendListButton.SetActive(true);
            }
        }
    }

    public void OnClickFriendButton()
    {
        // IsMoveIn toggles the panel. Moving in slides it to x 180 over 0.2 seconds, moves the
        // button to x 40 rotated 90 degrees and refreshes the list. Moving out reverses both with
        // -90.
        if (!this.IsMoveIn)
        {
            TweenPosition.Begin(this.FriendListPanel, 0.2f, this.FriendPanelInPos);
            TweenPosition.Begin(this.FriendListButton, 0.2f, new Vector3(40, 50, 0));
            TweenRotation.Begin(this.FriendListButton, 0.2f, Quaternion.Euler(0f, 0f, 90));
            this.UpdateFriendList();
            this.IsMoveIn = true;
        }
        else
        {
            TweenPosition.Begin(this.FriendListPanel, 0.2f, this.FriendPanelOutPos);
            TweenPosition.Begin(this.FriendListButton, 0.2f, new Vector3(300, 50, 0));
            TweenRotation.Begin(this.FriendListButton, 0.2f, Quaternion.Euler(0f, 0f, -90));
            this.IsMoveIn = false;
        }
    }

    public void UpdateFriendList()
    {
        // The pool is sized to the idle friends, surplus rows hidden and the rest named in order.
        GUIGlobal.PublicUI.InitializeObj(FriendList, GUIGlobal.UIFriendGlobal.LeisureFriends.Count);
        if (FriendList.Count > GUIGlobal.UIFriendGlobal.LeisureFriends.Count)
        {
            for (int i = GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i < FriendList.Count; i++)
            {
                FriendList[i].SetActive(false);
            }
        }
        for (int i = 0; i < GUIGlobal.UIFriendGlobal.LeisureFriends.Count; i++)
        {
            if (i < FriendList.Count)
            {
                FriendList[i].SetActive(true);
                UILabel FriendName = FriendList[i].transform.FindChild("Name").GetComponent<UILabel>();
                FriendName.text = GUIGlobal.UIFriendGlobal.LeisureFriends[i].PlayerName;
            }

        }
        if (FriendList.Count > 0)
        {
            GUIGlobal.UIGlobal.ToGride(this.FriendList[0]);
        }
    }

    public void OnClickApplyFriend(GameObject Sender)
    {
        // The three-digit prefix of the row name picks the friend to invite. Only that row's
        // button hides, and Update re-shows all buttons after five seconds.
        int index = int.Parse(Sender.transform.parent.name.Substring(0, 3));
        string tempName = GUIGlobal.UIFriendGlobal.LeisureFriends[index].PlayerName;
        this.ApplyName = tempName;
        GUIGlobal.UIFriendGlobal.GUIOnInviteFriendEnterRoom(tempName);
        this.ApplyTime = 5f;
        FriendList[index].transform.FindChild("AddButton").gameObject.SetActive(false);
    }

    public void UpdateHeroPool()
    {
        // The ban scene is always shown, but the pool is built only while it holds at most one
        // entry. Icons are named by hero ID with ban marks hidden.
        this.ForbiddenScene.SetActive(true);
        if (AllHeroPoolList.Count > 1)
        {
            return;
        }
        GameObject HeroPoolModel = GameObject.Find("000PoolHero");
        AllHeroPoolList.Add(HeroPoolModel);
        GUIGlobal.PublicUI.InitializeObj(AllHeroPoolList, GUIGlobal.UIRoomGlobal.TotalAllHeroList.Count);
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.TotalAllHeroList.Count; i++)
        {
            UISprite TempSprite = AllHeroPoolList[i].transform.FindChild("Head").GetComponent<UISprite>();
            TempSprite.spriteName = GUIGlobal.UIRoomGlobal.TotalAllHeroList[i].ToString();
            GameObject TempBanSprite = AllHeroPoolList[i].transform.FindChild("ForBanSprite").gameObject;
            TempBanSprite.SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(AllHeroPoolList[0]);
    }

    public void UpdateHeroPoolType(bool IsBan)
    {
        // Clearing resets every entry up to the pool size. Marking greys and flags each pool hero
        // in BanHeroList, but never clears old marks.
        if (!IsBan)
        {
            for (int i = 0; i < GUIGlobal.UIRoomGlobal.TotalAllHeroList.Count; i++)
            {
                if (i >= AllHeroPoolList.Count)
                {
                    return;
                }
                UISprite TempSprite = AllHeroPoolList[i].transform.FindChild("Head").GetComponent<UISprite>();
                TempSprite.IsGray = false;
                GameObject TempBanSprite = AllHeroPoolList[i].transform.FindChild("ForBanSprite").gameObject;
                TempBanSprite.SetActive(false);
            }
        }
        else
        {
            if (GUIGlobal.UIRoomGlobal.BanHeroList.Count < 0)
            {
                return;
            }
            for (int i = 0; i < GUIGlobal.UIRoomGlobal.TotalAllHeroList.Count; i++)
            {
                for (int Count = 0; Count < GUIGlobal.UIRoomGlobal.BanHeroList.Count; Count++)
                {
                    if (GUIGlobal.UIRoomGlobal.BanHeroList[Count] == GUIGlobal.UIRoomGlobal.TotalAllHeroList[i])
                    {
                        UISprite TempSprite = AllHeroPoolList[i].transform.FindChild("Head").GetComponent<UISprite>();
                        TempSprite.IsGray = true;
                        GameObject TempBanSprite = AllHeroPoolList[i].transform.FindChild("ForBanSprite").gameObject;
                        TempBanSprite.SetActive(true);
                    }
                }
            }
        }
    }

    public void OnClickChoosePoolHero(GameObject Sender)
    {
        // Spectators cannot choose. The three-digit prefix of the name indexes TotalAllHeroList.
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition < 0)
        {
            return;
        }
        int index = int.Parse(Sender.name.Substring(0, 3));
        this.PoolHeroID = GUIGlobal.UIRoomGlobal.TotalAllHeroList[index];
        this.SetHeroPoolLight(index);
    }

    private void SetHeroPoolLight(int index)
    {
        // The light lives outside the pool's parent, so the parent offset is added.
        Vector3 pos = AllHeroPoolList[index].transform.localPosition;
        PoolHeroLight.transform.localPosition = pos + AllHeroPoolList[0].transform.parent.localPosition;
        PoolHeroLight.SetActive(true);
    }

    public void OnClickConFirmBanHero()
    {
        // Nothing is sent without a selection or for a hero already banned.
        if (this.PoolHeroID <= 0)
        {
            return;
        }
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.BanHeroList.Count; i++)
        {
            if (GUIGlobal.UIRoomGlobal.BanHeroList[i] == PoolHeroID)
            {
                return;
            }
        }
        GUIGlobal.UIRoomGlobal.GUIOnClickSendBanHero(PoolHeroID);
    }

    public void SetBanButtonActive(bool active, byte seatID)
    {
        this.BanButton.SetActive(active);
        // Shows message 126 on the player's own turn, or message 127 naming the banning player.
        // seatID is 1-based, so 3 reads roomPlayers[2].
        this.BanHeorNotice.text = active ? GUIGlobal.UIGlobal.GetMessageStr(126) : string.Format(GUIGlobal.UIGlobal.GetMessageStr(127), GUIGlobal.UIRoomGlobal.roomPlayers[seatID - 1].Name);
    }

    public void UpdateAlreadyBanHero()
    {
        // GetCountEven true puts slot i under RightBanHero as i plus "RightHero", otherwise under
        // LeftBanHero. BanHeroList needs at least six entries, and an ID of 0 hides the slot.
        for (int i = 0; i < BanHead.Length; i++)
        {
            if (GUIGlobal.PublicUI.GetCountEven(i))
            {
                BanHead[i] = RightBanHero.transform.FindChild(i + "RightHero").transform.FindChild("Hero").GetComponent<UISprite>();
            }
            else
            {
                BanHead[i] = LeftBanHero.transform.FindChild(i + "LeftHero").transform.FindChild("Hero").GetComponent<UISprite>();
            }
            if (GUIGlobal.UIRoomGlobal.BanHeroList[i] > 0)
            {
                BanHead[i].enabled = true;
                BanHead[i].spriteName = GUIGlobal.UIRoomGlobal.BanHeroList[i].ToString();

            }
            else
            {
                BanHead[i].enabled = false;
            }
        }
    }

    public void SetBanHeroCountDown(byte index)
    {
        // A false GetCountEven(index) starts the left countdown and highlight (index 0), true the
        // right one (index 1). BanHead must already be filled by UpdateAlreadyBanHero.
        this.BanCount = 30f;
        if (!GUIGlobal.PublicUI.GetCountEven(index))
        {
            LeftCountDown.SetActive(true);
            RightCountDown.SetActive(false);
            LeftBanEffect.SetActive(true);
            RightBanEffect.SetActive(false);
            LeftLight.SetActive(true);
            RightLight.SetActive(false);
            LeftLight.transform.localPosition = BanHead[index].gameObject.transform.parent.transform.localPosition;
            BanCountDownIndex = 0;
        }
        else
        {
            LeftCountDown.SetActive(false);
            RightCountDown.SetActive(true);
            LeftBanEffect.SetActive(false);
            RightBanEffect.SetActive(true);
            LeftLight.SetActive(false);
            RightLight.SetActive(true);
            RightLight.transform.localPosition = BanHead[index].gameObject.transform.parent.transform.localPosition;
            BanCountDownIndex = 1;
        }
    }

    public void CloseBanHeroScene()
    {
        // Clears pool marks, the selection and the ban timer, whose index of 2 stops Update
        // counting.
        this.UpdateHeroPoolType(false);
        this.ForbiddenScene.SetActive(false);
        PoolHeroID = 0;
        this.BanCountDownIndex = 2;
        this.BanCount = 30f;
    }

    public void SetHeroListDarkOnBanHeroList()
    {
        // Greys and flags each left-list hero found in BanHeroList. CloseBanSprite undoes both for
        // the whole list.
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.AllHeroList.Count; i++)
        {
            for (int j = 0; j < GUIGlobal.UIRoomGlobal.BanHeroList.Count; j++)
            {
                if (GUIGlobal.UIRoomGlobal.AllHeroList[i] == GUIGlobal.UIRoomGlobal.BanHeroList[j])
                {
                    UISprite TempSprite = HeroList[i].transform.FindChild("Head").gameObject.GetComponent<UISprite>();
                    TempSprite.IsGray = true;
                    GameObject sprite = TempSprite.gameObject.transform.FindChild("BanSprite").gameObject;
                    sprite.SetActive(true);
                }
            }
        }
    }

    public void CloseBanSprite()
    {
        for (int i = 0; i < GUIGlobal.UIRoomGlobal.AllHeroList.Count; i++)
        {
            UISprite TempSprite = HeroList[i].transform.FindChild("Head").gameObject.GetComponent<UISprite>();
            GameObject sprite = TempSprite.gameObject.transform.FindChild("BanSprite").gameObject;
            if (sprite.activeSelf)
            {
                sprite.SetActive(false);
            }
            if (TempSprite.IsGray)
            {
                TempSprite.IsGray = false;
            }
        }
    }

    public void SetAleradyChooseHeroDark()
    {
        // Needs the built list and a seated player.
        if (!LeftHeroUpdateFinished)
        {
            return;
        }
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition < 0)
        {
            return;
        }
        bool IsChoose;
        for (int i = 0; i < HeroList.Count; i++)
        {
            IsChoose = false;
            UISprite TempSprite = HeroList[i].transform.FindChild("Head").gameObject.GetComponent<UISprite>();

            // Outside competition, a hero is greyed if any seat on the player's GetCountEven side
            // holds it. In competition it is greyed if banned or held by any seat. IsGray is
            // written only when it changes.
            if (!GUIGlobal.UIRoomGlobal.IsCompetition)
            {
                for (int j = 0; j < GUIGlobal.UIRoomGlobal.roomPlayers.Length; j++)
                {
                    if (GUIGlobal.PublicUI.GetCountEven(GUIGlobal.UIRoomGlobal.MyHeroPosition) == GUIGlobal.PublicUI.GetCountEven(j))
                    {
                        if (GUIGlobal.UIRoomGlobal.AllHeroList[i] == GUIGlobal.UIRoomGlobal.roomPlayers[j].HeroID)
                        {
                            IsChoose = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < GUIGlobal.UIRoomGlobal.BanHeroList.Count; j++)
                {
                    if (GUIGlobal.UIRoomGlobal.AllHeroList[i] == GUIGlobal.UIRoomGlobal.BanHeroList[j])
                    {
                        IsChoose = true;
                        break;
                    }
                }
                if (!IsChoose)
                {
                    for (int j = 0; j < GUIGlobal.UIRoomGlobal.roomPlayers.Length; j++)
                    {
                        if (GUIGlobal.UIRoomGlobal.AllHeroList[i] == GUIGlobal.UIRoomGlobal.roomPlayers[j].HeroID)
                        {
                            IsChoose = true;
                            break;
                        }
                    }
                }
            }
            if (TempSprite.IsGray != IsChoose)
            {
                TempSprite.IsGray = IsChoose;
            }
        }
    }

    public void SetChooseHeroOrder(int index)
    {
        // -1 ends picking, hiding effects, notice and timer and allowing auto-pick again. Stage 2
        // shows the change-hero notice.
        if (index == -1)
        {
            this.LeftChooseHeroEffect.SetActive(false);
            this.RightChooseHeroEffect.SetActive(false);
            this.ChangeHeroNotice.SetActive(false);
            this.ComChooseHeroCoutDown.gameObject.SetActive(false);
            this.CanUseRandomHero = false;
            this.ChooseHeroNotice.gameObject.SetActive(false);
            if (GUIGlobal.UIRoomGlobal.CompetitionStage == 2)
            {
                this.ChangeHeroNotice.SetActive(true);
            }
            return;
        }
        this.ChooseHeroNotice.gameObject.SetActive(true);
        // index is a 1-based seat, so the effect goes to TeamList[index - 1], and GetCountEven
        // here tests the 1-based number.
        if (GUIGlobal.PublicUI.GetCountEven(index))
        {
            LeftChooseHeroEffect.SetActive(false);
            RightChooseHeroEffect.SetActive(true);
            RightChooseHeroEffect.transform.localPosition = TeamList[index - 1].transform.localPosition;
        }
        else
        {
            LeftChooseHeroEffect.SetActive(true);
            RightChooseHeroEffect.SetActive(false);
            LeftChooseHeroEffect.transform.localPosition = TeamList[index - 1].transform.localPosition;
        }
        // Message 128 when it is the player's own turn, 129 otherwise, then the 30-second timer
        // starts.
        if (GUIGlobal.UIRoomGlobal.MyHeroPosition == index - 1)
        {
            ChooseHeroNotice.text = GUIGlobal.UIGlobal.GetMessageStr(128);
        }
        else
        {
            ChooseHeroNotice.text = GUIGlobal.UIGlobal.GetMessageStr(129);
        }
        this.ComChooseHeroCoutDown.gameObject.SetActive(true);
        this.ComCountDownTime = 30f;
        this.ComChooseHeroIndex = index;
    }

    private void RandomHeroOnCompetition()
    {
        // Runs only once per turn and only for the player whose turn it is.
        if (CanUseRandomHero)
        {
            return;
        }
        if (ComChooseHeroIndex - 1 != GUIGlobal.UIRoomGlobal.MyHeroPosition)
        {
            return;
        }
        // Without a hero, a random list entry is drawn. A draw that is 0, banned or taken returns
        // with CanUseRandomHero still false, and the timer stays below zero, so Update draws again
        // next frame.
        if (GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].HeroID <= 0)
        {
            this.HeroID = GUIGlobal.UIRoomGlobal.AllHeroList[UnityEngine.Random.Range(0, GUIGlobal.UIRoomGlobal.AllHeroList.Count)];
            Debug.Log("HeroID" + this.HeroID);
            if (this.HeroID == 0 || GUIGlobal.UIRoomGlobal.BanHeroList.Contains(this.HeroID))
            {
                return;
            }
            for (int i = 0; i < GUIGlobal.UIRoomGlobal.roomPlayers.Length; i++)
            {
                if (this.HeroID == GUIGlobal.UIRoomGlobal.roomPlayers[i].HeroID)
                {
                    return;
                }
            }

        }
        // Selecting goes through OnClickHero as a click would. The hero is then written to the own
        // seat locally before starting.
        for (int i = 0; i < HeroList.Count; i++)
        {
            if (GUIGlobal.UIRoomGlobal.AllHeroList[i] == HeroID)
            {
                this.OnClickHero(HeroList[i]);
                break;
            }
        }
        GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].HeroID = this.HeroID;
        this.OnClickStart(null);
        CanUseRandomHero = true;
    }

    private void UpdateHeroBGMOnCompetition(int ID)
    {
        // The "Hero" plus ID atlas is loaded only when missing, and the loaded callback reads
        // CompetitionTeamID.
        this.CompetitionTeamID = ID;
        UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Hero" + ID);
        if (TempAtlas == null)
        {
            GUIGlobal.PublicUI.LoadMoreResources("Hero" + ID, LoadBGMFinishedOnCompetition);
        }
        else
        {
            LoadBGMFinishedOnCompetition();
        }
    }

    private void LoadBGMFinishedOnCompetition()
    {
        this.CompetitionBGM.gameObject.SetActive(true);
        UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Hero" + CompetitionTeamID);
        this.CompetitionBGM.atlas = GUIGlobal.PublicUI.GetAtlas("Hero" + CompetitionTeamID);
        this.CompetitionBGM.spriteName = "Hero" + CompetitionTeamID;
    }

    private void UpdateSecondSkillOnCompetition(int skill1ID, int skill2ID)
    {
        // The arguments are seat Skill1 and Skill2 indices, looked up as summon skill indices for
        // the two icons.
        this.CompetitionSecondSkill.SetActive(true);
        GUIGlobal.RoomSummonSkill TempSkill = GUIGlobal.UIRoomGlobal.GetRoomSummonSkillByIndex(skill1ID);

        GUIGlobal.RoomSummonSkill TempSkill2 = GUIGlobal.UIRoomGlobal.GetRoomSummonSkillByIndex(skill2ID);
        this.CompetitionSkillIcon[0].spriteName = "SummonSkill" + TempSkill.IconID;
        this.CompetitionSkillIcon[1].spriteName = "SummonSkill" + TempSkill2.IconID;
    }

    public void SetStartButtonActive(bool active)
    {
        this.StartButton.SetActive(active);
    }

    public void SetChangeHeroButtonActive(bool active)
    {
        // True gives case 7 with the change hero button, false case 4. Both show the popup.
        if (active)
        {
            this.SetHandle(true, 7);
        }
        else
        {
            this.SetHandle(true, 4);
        }
    }

    public void OnClickChangeHero()
    {
        // The request sends the 1-based seat, but the dialog gets the 0-based one with side 0,
        // which reads roomPlayers[seatID] directly.
        GUIGlobal.UIRoomGlobal.GUIOnSendChangeHero((byte)(ChooseTeamIndex + 1));
        UpdateChangeHeroScene(0, 0, (byte)ChooseTeamIndex);
    }

    public void UpdateChangeHeroScene(byte stage, byte side, byte seatID)
    {
        // The window opens with message 124 in green. Stage 1 closes it, and stage 2 shows message
        // 125 in red and closes it after one second through Invoke by name. Both stop the timer.
        ChangeHeroAlert.OpenMessageWindow();
        UILabel OkNotice = ChangeHeroScene.transform.FindChild("WaitChange").GetComponent<UILabel>();
        OkNotice.text = GUIGlobal.UIGlobal.GetMessageStr(124);
        OkNotice.color = Color.green;
        if (stage == 1)
        {
            this.ChangeHeroAlert.CloseMessageWindow();
            this.IsShowChangeHero = false;
            return;
        }
        if (stage == 2)
        {
            IsShowChangeHero = false;
            OkNotice.text = GUIGlobal.UIGlobal.GetMessageStr(125);
            OkNotice.color = Color.red;
            Invoke("RefuseChangeHero", 1f);
            return;
        }
        UISprite MyHeroHead = ChangeHeroScene.transform.FindChild("MyHead").GetComponent<UISprite>();
        UILabel MyHeroName = MyHeroHead.gameObject.transform.FindChild("MyHeroName").GetComponent<UILabel>();
        UILabel MyName = MyHeroHead.gameObject.transform.FindChild("MyName").GetComponent<UILabel>();
        UISprite OtherHeroHead = ChangeHeroScene.transform.FindChild("OtherHead").GetComponent<UISprite>();
        UILabel OtherHeroName = OtherHeroHead.gameObject.transform.FindChild("OtherHeroName").GetComponent<UILabel>();
        UILabel OtherName = OtherHeroHead.gameObject.transform.FindChild("OtherName").GetComponent<UILabel>();
        GameObject Confirm = ChangeHeroScene.transform.FindChild("Confirm").gameObject;
        GameObject Refurse = ChangeHeroScene.transform.FindChild("Refurse").gameObject;
        UILabel ChangeHeroTimeLabel = ChangeHeroScene.transform.FindChild("ChangeHeroCountDown").GetComponent<UILabel>();
        MyHeroHead.spriteName = GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].HeroID.ToString();
        MyHeroName.text = GUIGlobal.UIGlobal.GetHeroNameByHeroID((ushort)GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].HeroID);
        MyName.text = GUIGlobal.UIRoomGlobal.roomPlayers[GUIGlobal.UIRoomGlobal.MyHeroPosition].Name;
        // Side 0 reads seatID as 0-based and side 1 as 1-based. Side 1 shows Confirm and Refurse,
        // side 0 only the waiting notice, and the 15-second timer starts.
        if (side == 0)
        {
            OtherHeroHead.spriteName = GUIGlobal.UIRoomGlobal.roomPlayers[seatID].HeroID.ToString();
            OtherHeroName.text = GUIGlobal.UIGlobal.GetHeroNameByHeroID((ushort)GUIGlobal.UIRoomGlobal.roomPlayers[seatID].HeroID);
            OtherName.text = GUIGlobal.UIRoomGlobal.roomPlayers[seatID].Name;
        }
        else
        {
            OtherHeroHead.spriteName = GUIGlobal.UIRoomGlobal.roomPlayers[seatID - 1].HeroID.ToString();
            OtherHeroName.text = GUIGlobal.UIGlobal.GetHeroNameByHeroID((ushort)GUIGlobal.UIRoomGlobal.roomPlayers[seatID - 1].HeroID);
            OtherName.text = GUIGlobal.UIRoomGlobal.roomPlayers[seatID - 1].Name;
        }

        ChangeHeroOCountDown = ChangeHeroTimeLabel;
        IsShowChangeHero = true;
        ChangeHeroTime = 15f;
        Confirm.SetActive(side == 1);
        Refurse.SetActive(side == 1);
        OkNotice.gameObject.SetActive(side == 0);
    }

    private void RefuseChangeHero()
    {
        this.ChangeHeroAlert.CloseMessageWindow();
    }

    public void YesChangeHero()
    {
        // Sends 1 to accept. NoChangeHero sends 0 and also runs when the swap timer runs out.
        GUIGlobal.UIRoomGlobal.GUIOnAskChangeHero(1);
        this.IsShowChangeHero = false;
    }

    public void NoChangeHero()
    {
        GUIGlobal.UIRoomGlobal.GUIOnAskChangeHero(0);
        this.IsShowChangeHero = false;
    }

    private void InsChooseHeroEffect(GameObject parent1, GameObject parent2)
    {
        GameObject prefab1 = null;
        GameObject clone1 = null;
        GameObject prefab2 = null;
        GameObject clone2 = null;
        // Each effect is cloned under its parent at zero position and scale 45, taking the
        // parent's layer so it renders with that UI. A missing prefab is skipped.
        prefab1 = GUIGlobal.PublicUI.GetPrefab("uieffetcs_41");
        if (prefab1 != null)
        {
            clone1 = UnityEngine.Object.Instantiate(prefab1) as GameObject;
            clone1.transform.parent = parent1.transform;
            clone1.transform.localPosition = GUIGlobal.UIGlobal.VectorZero;
            clone1.transform.localScale = new Vector3(45, 45, 45);
            clone1.layer = parent1.layer;
        }

        prefab2 = GUIGlobal.PublicUI.GetPrefab("uieffetcs_42");
        if (prefab2 != null)
        {
            clone2 = UnityEngine.Object.Instantiate(prefab2) as GameObject;
            clone2.transform.parent = parent2.transform;
            clone2.transform.localPosition = GUIGlobal.UIGlobal.VectorZero;
            clone2.transform.localScale = new Vector3(45, 45, 45);
            clone2.layer = parent2.layer;
        }
    }

    private void OnDestroy()
    {
        // Resets room globals for the next room. Clearing theGameRoom makes late load callbacks
        // return, and BanHeroList is emptied.
        if (GUIGlobal.UIGlobal.theMessageBarControl != null)
        {
            GUIGlobal.UIGlobal.theMessageBarControl.OnPressNO();
        }
        GUIGlobal.UIRoomGlobal.RoomButtonType = 1;
        GUIGlobal.UIGlobal.IsGetEnterMatchRoomMessage = false;
        LeftHeroUpdateFinished = false;
        GUIGlobal.UIRoomGlobal.theGameRoom = null;
        GUIGlobal.UIRoomGlobal.BanHeroList.Clear();
    }
}
