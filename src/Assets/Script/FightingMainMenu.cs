/*
 * Runs the six-page in-battle menu: a recommended-equipment shop, an equipment tree shop, match
 * statistics, sound and display settings, control settings, and skill descriptions, switched by
 * the header tabs. Each page's widgets are cloned from templates once, guarded by isCreate, and
 * refreshed every time the page is shown. Data is read from shared static state in UIGlobal,
 * PlayerConfig and UIRoomGlobal, and most public Update methods return early unless their page is
 * current. Shop clicks record a selection in ChooseEquipID, ChooseBagNum and isBuy, which
 * OnClickBuy then turns into a buy or sell request. Settings handlers write PlayerConfig directly,
 * and OnDisable saves it.
 */
using GUIGlobal;
using Game;
using System.Collections.Generic;
using BeldeTo;
using UnityEngine;
public class FightingMainMenu : MonoBehaviour
{
    /// <summary>
    /// Number of shortcut actions in each function scroll. CreateOneFunc builds this many items,
    /// and UpdateFuncNum wraps scroll offsets modulo this count.
    /// </summary>
    private const int FuncCount = 10;
    public UIPlayTween[] HeadLine;         //头部标签
    public GameObject[] Pages;               //主界面页码
    /// <summary>
    /// Marks which of the six pages have had their one-time build done; indexed by page number 0 to
    /// 5 and set at the end of InitOnePage.
    /// </summary>
    private bool[] isCreate = new bool[6];

    /// <summary>
    /// Index of the page currently shown, 0 to 5; it starts at 0, so Start's first
    /// UpdateMainPage(0) hides and reshows page 0.
    /// </summary>
    private int NowState;                   //当前状态

    private struct EquipPosType
    {
        public byte lv; //当前装备线 1 基础 2 进阶 3 神器
        public int index;//当前装备位置
    }
    private EquipPosType equippos;
    //----------方案类----------

    public GameObject RecommendEquip;    //推荐方案
    public GameObject AllEquip;      //全部装备

    public GameObject EquipDes;        //查看装备描述
    public GameObject PropertyDes;     //人物属性介绍

    public UILabel BuyLabel;           //按钮上的文字

    //---------一般方案类----------

    public GameObject OwnEquipChooseForm; //玩家已购装备选择框框

    //---------推荐方案类----------

    public GameObject EarlierStageEquips;  //初期装备栏
    public GameObject MiddleStageEquips;   //中期装备栏
    public GameObject LaterStageEquips;    //后期装备栏

    public GameObject EquipUpgrade;       //装备升级链

    public GameObject RecommendEquipMedel;//推荐方案装备模板
    public GameObject ChooseForm1;      //装备选择框
    /// <summary>
    /// Cleared together with GetEquipToItem when the menu closes, so no pending list survives to
    /// the next opening.
    /// </summary>
    private List<int> GetEquipToID = new List<int>();  //需要获得的装备ID列表
    private List<PlayerbBagItem> GetEquipToItem = new List<PlayerbBagItem>();  //需要获得的装备列表

    //----------全部装备类----------

    public GameObject OwnEquip;        //玩家已购装备

    public GameObject BasicEquips;     //基础装备
    public GameObject MiddleEquips;    //进阶装备
    public GameObject HighEquips;      //神器装备

    /// <summary>
    /// Pooled clones for the middle tier of the equipment tree, indexed like
    /// UIGlobal.shopEquipTwoInfo; UpdateEquipInfo only grows this list and hides unused entries.
    /// </summary>
    private List<GameObject> MiddleEquipObjs = new List<GameObject>();  //定义第二级装备数
    private List<GameObject> HighEquipObjs = new List<GameObject>();  //定义第三级装备数

    public GameObject AllEquipModel;  //全部装备模板
    public GameObject ChooseForm2;    //装备选择框

    public GameObject ConnectLine1;//连接装备栏1的线条
    public GameObject ConnectLine2;//连接装备栏2的线条
    public GameObject LevelLine1;//显示一级装备对应的线条的部分
    public GameObject LevelLine2;//显示二级装备对应的线条的部分

    /// <summary>
    /// Counts of shown items in the middle and high tiers from the last UpdateEquipInfo;
    /// ShowPlayerBagEquipComposeLine uses them to centre rows and size connector lines.
    /// </summary>
    private int EquipTwoCount = 0;//进阶装备数量
    private int EquipThreeCount = 0;//神器装备数量

    /// <summary>
    /// Shop item picked on pages 0 and 1, or -1 when none; reset by UpdateMainPage when leaving a
    /// shop page.
    /// </summary>
    private int ChooseEquipID = -1;//ID
    /// <summary>
    /// Bag slot picked for selling, or -1; OnClickBuy does nothing only when both this and
    /// ChooseEquipID are negative.
    /// </summary>
    private int ChooseBagNum = -1;//背包ID
    /// <summary>
    /// True after a shop item is picked, false after an owned item is picked; OnClickBuy buys or
    /// sells depending on it.
    /// </summary>
    private bool isBuy;//是否可以购买

    public Transform BuyEquip; //新获得装备的位置
    public GameObject BuyEquipEffectModel; //新获得装备出现的模型
    public GameObject ParticleModel; //购买装备出现的爆炸特效模型
    private Vector3 GetEquipFrom;//购买装备的坐标

    /// <summary>
    /// Item ID last drawn in each of the six bag slots, so UpdateOnePackEquip can tell when a
    /// slot's contents actually changed.
    /// </summary>
    private int[] OwnEquipsID = new int[6];


    //------------数据统计类-----------

    public GameObject LeftPlayerModel; //左边玩家模板
    public GameObject RightPlayerModel;//右边玩家模板
    public Transform LeftSidePlayer;    //左边玩家节点
    public Transform RightSidePlayer;   //右边玩家节点

    //--------------设置类--------------

    private float GameTime;

    //--------------操作类--------------

    public GameObject[] FunctionScroll = new GameObject[4];//每个按钮为一个item
    public GameObject FunctionModel;//功能模板
    public UILabel[] FunctionDescribe = new UILabel[4];//每个按钮为一个label
    /// <summary>
    /// Selected shortcut action per scroll, 0 to FuncCount-1; stored in PlayerConfig as this value
    /// plus one.
    /// </summary>
    private int[] NowFuncType = new int[4];//逻辑所需要的
    public GameObject[] HandleModel = new GameObject[2];//快捷操作手枪UI节点

    /// <summary>
    /// Looked up in Start and greyed out by Update while the handle-mode cooldown in
    /// CanClickHandleModel runs.
    /// </summary>
    private UIButton ChooseModel;
    private UILabel ChooseModelLabel;
    /// <summary>
    /// Filled only while the simple attack handle is in use; OnDisable copies their state back into
    /// PlayerConfig when they are set.
    /// </summary>
    private UIToggle[] HeroHandleToggle = new UIToggle[2];
    private UIToggle[] SoliderHandleToggle = new UIToggle[2];

    private UIButton SimpleSkillButton;
    private UILabel SimpleSkillLabel;

    private GameObject PauseGameButton;
    private UILabel PauseGameLabel;//暂停游戏的标签

    //--------------技能类--------------

    public UISprite[] SkillIcons = new UISprite[4];//判定是前四个技能还是后四个技能
    public GameObject ChooseSkillForm;
    public GameObject SkillDataModel;
    private List<GameObject> SkillDataList = new List<GameObject>();
    /// <summary>
    /// Index of the skill whose description is shown or pending; the selection frame is moved to
    /// its icon.
    /// </summary>
    private int ChooseSkillNum = 0;
    /// <summary>
    /// Set when a skill description was requested and cleared once the public
    /// UpdateFightingSkillDescribe has drawn it, so a call without a pending request draws nothing.
    /// </summary>
    private bool IsChangeSkill = false;


    /// <summary>
    /// Invoked with the item ID of every non-empty bag slot on each bag refresh, not only when the
    /// slot changed.
    /// </summary>
    public IntEvent OnBagChange;//背包装备改变的事件
    /// <summary>
    /// Set by OnClickBuy and cleared by InsBuyEquipEffect, so the buy effect plays only for bag
    /// changes that follow a buy or sell click.
    /// </summary>
    private bool IsClickBuyButton;

    //底部设置按钮
    void Start()
    {
        // Registers this menu in the global UI holder so other UI code can call its Update
        // methods; OnDestroy clears it.
        GUIGlobal.UIGlobal.fightingMainMenu = this;
        ChooseModel = Pages[4].transform.FindChild("Handle").FindChild("Button").GetComponent<UIButton>();
        ChooseModelLabel = ChooseModel.transform.FindChild("Label").GetComponent<UILabel>();

        SimpleSkillButton = Pages[4].transform.FindChild("SimpleSkill").FindChild("Button").GetComponent<UIButton>();
        SimpleSkillLabel = SimpleSkillButton.transform.FindChild("Label").GetComponent<UILabel>();

        PauseGameButton = Pages[3].transform.FindChild("PauseGameButton").gameObject;
        PauseGameLabel = PauseGameButton.transform.FindChild("Label").GetComponent<UILabel>();

        // The pause button is shown only on the Versions_Malaysia area version during a
        // competition room; on every other version it stays hidden.
        if (GameMain.gamemain.AreaVersion == VersionsID.Versions_Malaysia)
        {
            PauseGameButton.SetActive(UIRoomGlobal.IsCompetition);
        }
        else
        {
            PauseGameButton.SetActive(false);
        }

        // Order matters: the widget references above must exist before InitActive hides the
        // templates, and UpdateMainPage(0) builds and shows the first page last.
        UpdatePauseGameLabel(GameGloble.IsPause);
        InitActive();
        InitHeadLine();
        UpdateMainPage(0);
        BuyLabel.text = UIGlobal.GetMessageStr(2201);
    }

    /// <summary>
    /// Drives the handle-mode cooldown each frame and, while the statistics page is open, rewrites
    /// the match clock label.
    /// </summary>
    private void Update()
    {
        // The handle-mode button stays disabled until three seconds have passed since the last
        // mode change. Starting from 3, the first frame still greys it once and pushes the timer
        // past 3.
        if (CanClickHandleModel <= 3f)
        {
            CanClickHandleModel += UnityEngine.Time.deltaTime;
            ChooseModel.isEnabled = false;
            ChooseModelLabel.color = UIColorGlobal.GrayColor;
        }
        else
        {
            ChooseModel.isEnabled = true;
            ChooseModelLabel.color = UIColorGlobal.WhiteColor;
        }


        if (gameObject.activeSelf && Pages[2].activeSelf)
        {
            // Tem starts as a default value, so the comparison passes whenever the game time is
            // non-zero and the label is then rewritten.
            FightingHeroHead.gTime Tem = new FightingHeroHead.gTime();
            if (Tem.Minute != UIGlobal.fightingHero.OutGameTime().Minute ||
                Tem.Second != UIGlobal.fightingHero.OutGameTime().Second)
            {
                Tem = UIGlobal.fightingHero.OutGameTime();
                // Formats minutes and whole seconds as two-digit fields; for example, minute 5 and
                // second 7.6 give "05:07".
                string TimeStr = Tem.Minute.ToString().PadLeft(2, '0') + ":" + System.Math.Truncate((double)Tem.Second).ToString().PadLeft(2, '0');
                Pages[2].transform.FindChild("TotalKill").FindChild("Time").GetComponent<UILabel>().text = TimeStr;
            }
        }
    }

    /// <summary>
    /// Hides every page and every template or popup so that nothing appears until UpdateMainPage or
    /// a click shows it; this needs at least six entries in Pages.
    /// </summary>
    private void InitActive()
    {
        for (int i = 0; i < 6; i++)
        {
            Pages[i].SetActive(false);
        }

        OwnEquipChooseForm.SetActive(false);          //玩家已购装备选择框框

        EquipUpgrade.SetActive(false);                //装备升级
        RecommendEquipMedel.SetActive(false);          //推荐方案装备模板
        ChooseForm1.SetActive(false);                  //推荐方案装备选择框

        AllEquipModel.SetActive(false);                //全部装备模板
        ChooseForm2.SetActive(false);                  //全部装备选择框

        ConnectLine1.SetActive(false);                 //初期连接线
        ConnectLine2.SetActive(false);                 //进阶连接线

        MiddleEquips.SetActive(false);                 //进阶装备
        HighEquips.SetActive(false);                   //神器装备

        PropertyDes.SetActive(false);                  //人物属性说明
        BuyEquipEffectModel.SetActive(false);
        BuyEquipEffectModel.transform.FindChild("SpreadTo").gameObject.SetActive(false);
        ParticleModel.SetActive(false);

        LeftPlayerModel.SetActive(false);//左边玩家的模板
        RightPlayerModel.SetActive(false);//右边玩家的模板

        FunctionModel.SetActive(false);//功能模板
    }

    #region 底部按钮初始化
    /// <summary>
    /// Widens each header tab's click area by resizing its BoxCollider to the widget, then moving
    /// the centre up 25 and growing it 40 wide and 45 tall, and highlights the tab of the current
    /// page.
    /// </summary>
    private void InitHeadLine()
    {
        for (int i = 0; i < HeadLine.Length; i++)
        {
            NGUITools.UpdateWidgetCollider(HeadLine[i].gameObject);
            HeadLine[i].transform.GetComponent<BoxCollider>().center = new Vector3(0, 25, 0);
            HeadLine[i].transform.GetComponent<BoxCollider>().size += new Vector3(40, 45, 0);
        }
        HeadLine[NowState].Play(true);
    }
    #endregion

    #region 页码按钮点击
    /// <summary>
    /// Header tab click handler; the page number comes from the first character of the tab's object
    /// name, so a tab named "3..." opens page 3.
    /// </summary>
    public void OnClickHeadLine(GameObject Sender)  // 页面切换                  
    {          
        UIGlobal.PlaySE(300027);

        int num = int.Parse(Sender.name.Substring(0, 1));
        if (num != NowState)
        {
            // Clicking the tab that is already open does nothing, so the tween and page rebuild
            // only run on a real change.
            HeadLine[NowState].Play(false);
            UpdateMainPage(num);
        }
    }
    #endregion

    #region 点击页码更新主界面
    /// <summary>
    /// Switches the visible page, builds it on first visit and refreshes its content. It also runs
    /// when reopening on the same page, as OpenUI does.
    /// </summary>
    private void UpdateMainPage(int NewState)
    {
        // Pages 0 and 1 share the shop panels; only entering one of them swaps which panel is
        // active, and other pages leave the panels as they are.
        if (NewState <= 1)
        {
            RecommendEquip.SetActive(NewState == 0);                 //推荐方案
            AllEquip.SetActive(NewState == 1);                       //全部装备
        }

        // Checked against the page being left: leaving either shop page drops the current
        // selection and closes its popups, so a later Buy click cannot act on a stale item.
        if (NowState <= 1)
        {
            ChooseEquipID = -1;
            ChooseBagNum = -1;

            EquipDes.SetActive(false);
            OwnEquipChooseForm.SetActive(false); //玩家已购装备选择框框
            ChooseForm1.SetActive(false);        //推荐方案装备选择框
            ChooseForm2.SetActive(false);        //全部装备选择框
            PropertyDes.SetActive(false);        //人物属性说明
        }
        if (NowState != -1)
        {
            Pages[NowState].SetActive(false);
        }
        // NowState is updated before InitOnePage and the switch, because the refresh methods check
        // NowState and return early unless it matches their page.
        Pages[NewState].SetActive(true);
        NowState = NewState;
        InitOnePage(NewState);
        // Per-visit refresh. On page 0 the price and affordability colours are applied again here,
        // since the calls made inside InitOnePage ran before isCreate[0] was set and returned
        // early.
        switch (NowState)
        {
            case 0:
                UpdatePlayerMoney();
                UpdateReEquipPrice();
                UpdateLightPlayerPack();
                break;
            case 1:
                UpdatePlayerMoney();
                UpdateAllEquipCantBuy();
                UpdateLightPlayerPack();
                break;
            case 2:
                UpdateStatisticsSceneInfo();
                break;
            case 3:
                UpdateSet();
                break;
            case 4:
                UpdateOperate();
                break;
            case 5:
                break;
            default:
                break;
        }
    }
    #endregion

    #region 初始化界面
    /// <summary>
    /// One-time build of a page; later visits return at once, so templates are cloned only once per
    /// menu lifetime.
    /// </summary>
    private void InitOnePage(int NewState)
    {
        if (isCreate[NewState])
            return;

        switch (NewState)
        {
            // For page 0 the money and bag updates run before the recommended items exist; their
            // guards skip the colour work, which UpdateMainPage then redoes.
            case 0:
                UpdateLightPlayerPack();
                UpdatePlayerMoney();
                InitRecommendEquip();
                break;
            case 1:
                InitAllEquip();
                break;
            case 2:
                InitStatistics();
                break;
            case 3:
                InitSet();
                break;
            case 4:
                InitOperate();
                break;
            case 5:
                InitSkill();
                break;
        }
        isCreate[NewState] = true;
    }
    #endregion

    #region 推荐方案初始化
    /// <summary>
    /// Clones one template per recommended item with ID above 0 into the early, middle and late
    /// rows. Each clone is named "Equip" plus its index in the source array, so skipped entries
    /// leave gaps in the names, and later lookups by "Equip"+i rely on this naming.
    /// </summary>
    private void InitRecommendEquip()
    {
        for (int i = 0; i < GUIGlobal.UIGlobal.shopRecommendOneInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopRecommendOneInfo[i].ID > 0)
            {
                GameObject Model = Instantiate(RecommendEquipMedel) as GameObject;
                Model.name = "Equip" + i.ToString();
                Model.transform.parent = EarlierStageEquips.transform;
                Model.transform.localScale = RecommendEquipMedel.transform.localScale;
                Model.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopRecommendOneInfo[i].IconID.ToString();
                Model.transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopRecommendOneInfo[i].Price.ToString();
                Model.SetActive(true);
            }
        }
        for (int i = 0; i < GUIGlobal.UIGlobal.shopRecommendTwoInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopRecommendTwoInfo[i].ID > 0)
            {
                GameObject Model = Instantiate(RecommendEquipMedel) as GameObject;
                Model.name = "Equip" + i.ToString();
                Model.transform.parent = MiddleStageEquips.transform;
                Model.transform.localScale = RecommendEquipMedel.transform.localScale;
                Model.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopRecommendTwoInfo[i].IconID.ToString();
                Model.transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopRecommendTwoInfo[i].Price.ToString();
                Model.SetActive(true);
            }
        }
        for (int i = 0; i < GUIGlobal.UIGlobal.shopRecommendThreeInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopRecommendThreeInfo[i].ID > 0)
            {
                GameObject Model = Instantiate(RecommendEquipMedel) as GameObject;
                Model.name = "Equip" + i.ToString();
                Model.transform.parent = LaterStageEquips.transform;
                Model.transform.localScale = RecommendEquipMedel.transform.localScale;
                Model.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopRecommendThreeInfo[i].IconID.ToString();
                Model.transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopRecommendThreeInfo[i].Price.ToString();
                Model.SetActive(true);
            }
        }
        // Asks the global UI service to refresh equipment prices once the rows exist, so the price
        // labels can be updated by UpdateReEquipPrice.
        GameUI.UIService.UpdateEquipPrice();
    }
    #endregion

    #region 全部装备初始化
    /// <summary>
    /// Builds only the basic tier of the equipment tree; the middle and high tiers are cloned on
    /// demand in UpdateEquipInfo from the same template.
    /// </summary>
    private void InitAllEquip()
    {
        //刷新前先触发隐藏事件
        AllEquipModel.transform.FindChild("TopConnectLine").gameObject.SetActive(false);
        // The template's top connector is hidden while the basic items are cloned, so they have no
        // line above them, and then restored so middle and high clones made later keep it.
        for (int i = 0; i < GUIGlobal.UIGlobal.shopEquipOneInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopEquipOneInfo[i].ID > 0)
            {
                GameObject Model = Instantiate(AllEquipModel) as GameObject;
                Model.name = "Equip" + i.ToString();
                Model.transform.parent = BasicEquips.transform.FindChild("Equips");
                Model.transform.localScale = FunctionModel.transform.localScale;
                Model.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopEquipOneInfo[i].IconID.ToString();
                Model.transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopEquipOneInfo[i].Price.ToString();
                Model.SetActive(true);
            }
        }
        AllEquipModel.transform.FindChild("TopConnectLine").gameObject.SetActive(true);
    }
    #endregion

    #region 统计数据初始化
    /// <summary>
    /// Clones one scoreboard row per present player; array indices below 5 go to the left team and
    /// the rest to the right, each row named "Player"+index for UpdateStatisticsSceneInfo to find.
    /// </summary>
    private void InitStatistics()
    {
        for (int i = 0; i < GUIGlobal.UIGlobal.allPlayerInfoUI.Length; i++)
        {
            //判断是否存在
            if (GUIGlobal.UIGlobal.allPlayerInfoUI[i] == null)
                continue;

            GameObject Model;
            if (i < 5)
            {
                Model = Instantiate(LeftPlayerModel) as GameObject;
                Model.transform.parent = LeftSidePlayer;
                Model.transform.localScale = LeftPlayerModel.transform.localScale;
            }
            else
            {
                Model = Instantiate(RightPlayerModel) as GameObject;
                Model.transform.parent = RightSidePlayer;
                Model.transform.localScale = RightPlayerModel.transform.localScale;
            }
            Model.name = "Player" + i.ToString();

            UIAtlas theatlas = GUIGlobal.PublicUI.GetAtlas("Head" + GUIGlobal.UIGlobal.allPlayerInfoUI[i].HeroID.ToString());
            Model.transform.FindChild("Head").GetComponent<UISprite>().atlas = theatlas;

            Model.transform.FindChild("Head").GetComponent<UISprite>().spriteName = "Hero" + GUIGlobal.UIGlobal.allPlayerInfoUI[i].HeroID.ToString();
            // The row whose hero name equals the local hero's name is coloured green to mark the
            // player's own entry.
            if (GUIGlobal.UIGlobal.allPlayerInfoUI[i].HeroName == GUIGlobal.UIGlobal.heroProperty.Name)
            {
                Model.transform.FindChild("Name").GetComponent<UILabel>().color = Color.green;
            }

            Model.transform.FindChild("Name").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.allPlayerInfoUI[i].HeroName;
            Model.SetActive(true);
        }
        // Set before the refresh so UpdateStatisticsSceneInfo's guard lets it through even though
        // InitOnePage would set it only afterwards.
        isCreate[2] = true;
        UpdateStatisticsSceneInfo();
    }
    #endregion

    #region 设置初始化
    /// <summary>
    /// Copies the current PlayerConfig values into the settings page widgets once, when the page is
    /// first built; later changes come from the click and slider handlers.
    /// </summary>
    private void InitSet()
    {
        Transform TemTra = Pages[3].transform.FindChild("Music").FindChild("Icon");
        TemTra.GetComponent<UISprite>().spriteName = PlayerConfig.GroundSoundIsMute ? "NoVoice" : "Voice";
        TemTra = Pages[3].transform.FindChild("Music").FindChild("Slider");
        TemTra.GetComponent<UISlider>().value = PlayerConfig.GroundSound;

        TemTra = Pages[3].transform.FindChild("SoundEffect").FindChild("Icon");
        TemTra.GetComponent<UISprite>().spriteName = PlayerConfig.SoundEffectIsMute ? "NoVoice" : "Voice";
        TemTra = Pages[3].transform.FindChild("SoundEffect").FindChild("Slider");
        TemTra.GetComponent<UISlider>().value = PlayerConfig.SoundEffect;

        // The talk volume row is always hidden here, although OnClickVoice and OnSliderChange
        // still handle a "TalkVolume" parent.
        Pages[3].transform.FindChild("TalkVolume").gameObject.SetActive(false);

        TemTra = Pages[3].transform.FindChild("Mist").FindChild("Button").FindChild("Label");
        if (PlayerConfig.OpenSceneFog)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }
        TemTra = Pages[3].transform.FindChild("MistConcentration").FindChild("Slider");
        TemTra.GetComponent<UISlider>().value = PlayerConfig.SceneFogLight;

        TemTra = Pages[3].transform.FindChild("Talk").FindChild("Button").FindChild("Label");
        if (PlayerConfig.TalkIsOpen)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }

        TemTra = Pages[3].transform.FindChild("Terrain").FindChild("Button").FindChild("Label");
        if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1004);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1003);
        }
        TemTra = Pages[3].transform.FindChild("Scene").FindChild("Button").FindChild("Label");
        if (PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1004);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1003);
        }
        TemTra = Pages[3].transform.FindChild("Skill").FindChild("Button").FindChild("Label");
        if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1004);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1003);
        }

        // Maps the three texture levels onto slider stops 0, 0.5 and 1, the same stops
        // OnTextureSliderChange reads back.
        TemTra = Pages[3].transform.FindChild("Texture").FindChild("Slider");
        if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.Low)
        {
            TemTra.GetComponent<UISlider>().value = 0;
        }
        else if (PlayerConfig.TextureQuality == PlayerConfig.ThreeQualityLevel.High)
        {
            TemTra.GetComponent<UISlider>().value = 1;
        }
        else
        {
            TemTra.GetComponent<UISlider>().value = 0.5f;
        }
    }
    #endregion

    #region 操作初始化
    /// <summary>
    /// Fills the control settings page from PlayerConfig. It is also called again from
    /// OnClickUseHandleModel to refresh the labels after the handle mode changes.
    /// </summary>
    private void InitOperate()
    {
        SetHandleModelSceneActive();

        Transform TemTra = Pages[4].transform.FindChild("Handle").FindChild("Button").FindChild("Label");
        TemTra.GetComponent<UILabel>().text = PlayerConfig.IsUseSimpleAttackHandle ? UIGlobal.GetMessageStr(1077) : UIGlobal.GetMessageStr(1078);

        // The simple attack handle requires the virtual joystick, so turning it on forces the
        // joystick on in press mode and saves the config at once.
        if (PlayerConfig.IsUseSimpleAttackHandle && (!PlayerConfig.IsJotStick))
        {
            PlayerConfig.IsJotStick = true;
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Press;
            PlayerConfig.SaveConfig();
        }

        TemTra = Pages[4].transform.FindChild("View").FindChild("Button").FindChild("Label");
        TemTra.GetComponent<UILabel>().text = PlayerConfig.IsFreeView ? UIGlobal.GetMessageStr(1005) : UIGlobal.GetMessageStr(1006);

        TemTra = Pages[4].transform.FindChild("Rocker").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsJotStick)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1007);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1008);
        }

        TemTra = Pages[4].transform.FindChild("RockerShow").FindChild("Button").FindChild("Label");
        if (PlayerConfig.StickWay == PlayerConfig.StickShowWay.StickShowWay_Fixed)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1015);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1016);
        }

        TemTra = Pages[4].transform.FindChild("IntelligentFire").FindChild("Button").FindChild("Label");
        if (PlayerConfig.mIsAutoSprintToTaget)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }
        SetSimpleSkillButtonEnable();
        TemTra = Pages[4].transform.FindChild("SimpleSkill").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsSkillMove)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }

        TemTra = Pages[4].transform.FindChild("FightInterface").FindChild("Button").FindChild("Label");
        if (PlayerConfig.IsSimpleUI)
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemTra.GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }
        TemTra = Pages[4].transform.FindChild("TouchSensitivity").FindChild("Slider");
        TemTra.GetComponent<UISlider>().value = PlayerConfig.CameraSensitivity;

        // isCreate[4] is still false on the first call from InitOnePage, so the shortcut scrolls
        // are built and onClipMove is subscribed only once; later calls from the handle toggle
        // skip this.
        if (!isCreate[4])
        {
            CreateFunctionContent();
            for (int i = 0; i < FunctionScroll.Length; i++)
            {
                FunctionScroll[i].transform.GetComponent<UIPanel>().onClipMove += OnFuncTionMove;
            }
        }
    }

    /// <summary>
    /// Loads the four saved shortcut keys, which are stored one higher than the item index, builds
    /// the scroll items, and then shows each scroll's description.
    /// </summary>
    void CreateFunctionContent()
    {
        NowFuncType[0] = (int)PlayerConfig.OneShortcutKey - 1;
        NowFuncType[1] = (int)PlayerConfig.TwoShortcutKey - 1;
        NowFuncType[2] = (int)PlayerConfig.ThreeShortcutKey - 1;
        NowFuncType[3] = (int)PlayerConfig.FourShortcutKey - 1;

        for (int i = 0; i < 4; i++)
        {
            CreateOneFunc(i);
        }
        for (int i = 0; i < 4; i++)
        {
            UpdateDescribe(i, NowFuncType[i]);
        }
    }
    /// <summary>
    /// Fills one shortcut scroll with FuncCount items laid out 100 apart on x, each showing the
    /// icon for its action index, and then scrolls to the saved choice.
    /// </summary>
    void CreateOneFunc(int Num)
    {
        for (int i = 0; i < FuncCount; i++)
        {
            GameObject Models = Instantiate(FunctionModel) as GameObject;
            Models.name = GUIGlobal.UIGlobal.GetGameObjName("Func", i, FuncCount);

            Models.transform.parent = FunctionScroll[Num].transform.FindChild("UIWrap Content");
            Models.transform.localScale = FunctionModel.transform.localScale;
            Models.transform.localPosition = new Vector3(i * 100, 0, 0);
            Models.SetActive(true);

            UISprite ChangeTo = Models.transform.FindChild("Icon").GetComponent<UISprite>();

            switch (i)
            {
                case 0:
                    ChangeTo.spriteName = "AttackHeroDown";
                    break;
                case 1:
                    ChangeTo.spriteName = "NearTargetDown";
                    break;
                case 2:
                    ChangeTo.spriteName = "NearHeroDown";
                    break;
                case 3:
                    ChangeTo.spriteName = "MinHpHeroDown";
                    break;
                case 4:
                    ChangeTo.spriteName = "MinHpSoliderDown";
                    break;
                case 5:
                    ChangeTo.spriteName = "AttackDown";
                    break;
                case 6:
                    ChangeTo.spriteName = "ToMinHPSoliderDown";
                    break;
                case 7:
                    ChangeTo.spriteName = "ToNearHeroDown";
                    break;
                case 8:
                    ChangeTo.spriteName = "ToMinHPHeroDown";
                    break;
                case 9:
                    ChangeTo.spriteName = "IntellChangeDown";
                    break;
                default:
                    break;
            }
        }
        // Moving the panel by -100 per step and offsetting its clip by +100 per step puts the
        // saved item in view; for saved index 3 these are -300 and 300, and UpdateFuncNum reads
        // 300/100 back as 3.
        FunctionScroll[Num].transform.localPosition = new Vector3(-100 * NowFuncType[Num], 0, 0);
        FunctionScroll[Num].transform.GetComponent<UIPanel>().clipOffset = new Vector2(100 * NowFuncType[Num], 0);
    }
    #endregion

    #region 技能初始化
    /// <summary>
    /// Loads the atlas and icons for the skill buttons, seeds the row pool with the template row,
    /// and requests the description of skill 0.
    /// </summary>
    void InitSkill()
    {
        for (int i = 0; i < SkillIcons.Length; i++)
        {

            SkillIcons[i].atlas = GUIGlobal.UIGlobal.fightingSkill.HeroSkillAtlas;
            SkillIcons[i].spriteName = GUIGlobal.UIGlobal.UISkills[i].IconID.ToString();
        }
        // The template itself becomes row 0 of the pool, so the first skill data row needs no
        // clone.
        SkillDataList.Add(SkillDataModel);
        UpdateFightingSkillDescribe(0);
    }
    #endregion

    #region 推荐方案购买装备
    /// <summary>
    /// Shows up to three upgrade options for the picked recommended item: slots beyond the list
    /// length or with ID 0 or less are hidden, and the rest show icon and price before being
    /// recoloured for affordability.
    /// </summary>
    public void UpdateRecommendCompose()
    {
        for (int i = 0; i < 3; i++)
        {
            if (GUIGlobal.UIGlobal.shopRecommendComposeInfo.Count > i &&
                 GUIGlobal.UIGlobal.shopRecommendComposeInfo[i].ID > 0)
            {
                EquipUpgrade.transform.FindChild("Equip" + i.ToString()).gameObject.SetActive(true);
                EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopRecommendComposeInfo[i].IconID.ToString();
                EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopRecommendComposeInfo[i].Price.ToString();
            }
            else
            {
                EquipUpgrade.transform.FindChild("Equip" + i.ToString()).gameObject.SetActive(false);
            }
        }
        EquipUpgrade.SetActive(true);
        UpdateRComposeCantBuy();
    }

    /// <summary>
    /// Selects a recommended item. The tier is chosen by the name of the row container's parent,
    /// and the index by the object name without "Equip"; for example, "Equip2" under "MiddleStage"
    /// picks shopRecommendTwoInfo[2].
    /// </summary>
    public void OnClickRecommendEquip(GameObject Sender)//判断点击的方案对象
    {
        int num = int.Parse(Sender.name.Replace("Equip", string.Empty));
        BuyLabel.text = GUIGlobal.UIGlobal.GetMessageStr(2201);
        Transform Temtras = Sender.transform;
        // Sums the local positions of the item and its three ancestors to record where the picked
        // item sits in the panel.
        GetEquipFrom = Temtras.localPosition + Temtras.parent.localPosition + Temtras.parent.parent.localPosition + Temtras.parent.parent.parent.localPosition;

        switch (Sender.transform.parent.parent.name)
        {
            case "EarlierStage":
                ChooseEquipID = GUIGlobal.UIGlobal.shopRecommendOneInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopRecommendOneInfo[num].ID, true, false);
                break;
            case "MiddleStage":
                ChooseEquipID = GUIGlobal.UIGlobal.shopRecommendTwoInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopRecommendTwoInfo[num].ID, true, false);
                break;
            case "LaterStage":
                ChooseEquipID = GUIGlobal.UIGlobal.shopRecommendThreeInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopRecommendThreeInfo[num].ID, true, false);
                break;
        }

        // Requests the upgrade options for the chosen item and recolours the compose slots; the
        // slots themselves are drawn when UpdateRecommendCompose is called.
        GUIGlobal.UIGlobal.GameRefreshRecommendComposeInfo(ChooseEquipID);
        UpdateRComposeCantBuy();

        OwnEquipChooseForm.SetActive(false);//隐藏一般方案中的玩家已购装备选择框

        //选择框
        ChooseForm1.transform.parent = Sender.transform;
        // The selection frame is reparented onto the clicked item and centred on it, so it follows
        // that item.
        ChooseForm1.transform.localPosition = Vector3.zero;
        ChooseForm1.SetActive(true);
        isBuy = true;
    }

    /// <summary>
    /// Selects an item from the upgrade row; the clicked object sits one level shallower than
    /// recommended items, so only two ancestors are added to its position.
    /// </summary>
    public void OnClickComposeEquip(GameObject Sender)
    {
        int num = int.Parse(Sender.name.Replace("Equip", string.Empty));
        BuyLabel.text = GUIGlobal.UIGlobal.GetMessageStr(2201);
        ChooseEquipID = GUIGlobal.UIGlobal.shopRecommendComposeInfo[num].ID;
        Transform Temtras = Sender.transform;
        GetEquipFrom = Temtras.localPosition + Temtras.parent.localPosition + Temtras.parent.parent.localPosition;
        GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopRecommendComposeInfo[num].ID, true, false);

        OwnEquipChooseForm.SetActive(false);//隐藏一般方案中的玩家已购装备选择框
        //选择框
        ChooseForm1.transform.parent = Sender.transform;
        ChooseForm1.transform.localPosition = Vector3.zero;
        ChooseForm1.SetActive(true);
        isBuy = true;
    }
    #endregion

    #region 全部装备购买装备
    /// <summary>
    /// Selects an item in the equipment tree. The tier comes from the name of the item's
    /// grandparent, and the high tier passes false rather than true as the last argument to
    /// GameRefreshEquipInfo.
    /// </summary>
    public void OnClickShopEquip(GameObject Sender)
    {
        int num = int.Parse(Sender.name.Replace("Equip", string.Empty));
        BuyLabel.text = GUIGlobal.UIGlobal.GetMessageStr(2201);
        Transform Temtras = Sender.transform;
        GetEquipFrom = Temtras.localPosition + Temtras.parent.localPosition + Temtras.parent.parent.localPosition + Temtras.parent.parent.parent.localPosition;
        switch (Sender.transform.parent.parent.name)
        {
            case "BasicEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipOneInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipOneInfo[num].ID, true, true);
                break;
            case "MiddleEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipTwoInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipTwoInfo[num].ID, true, true);
                break;
            case "HighEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipThreeInfo[num].ID;
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipThreeInfo[num].ID, true, false);
                break;
        }
        UpdateAllEquipCantBuy();

        OwnEquipChooseForm.SetActive(false);//隐藏全部装备中的玩家已购装备选择框
        //选择框
        ChooseForm2.transform.parent = Sender.transform;
        ChooseForm2.transform.localPosition = Vector3.zero;
        ChooseForm2.SetActive(true);
        isBuy = true;
    }

    /// <summary>
    /// Refreshes the middle and high tiers of the equipment tree from shopEquipTwoInfo and
    /// shopEquipThreeInfo, only while page 1 is open; it grows the clone pools to fit the arrays
    /// and then shows, hides and lays out the items.
    /// </summary>
    public void UpdateEquipInfo()//立即更新消息函数，第一时间刷新装备
    {
        if (NowState != 1)
            return;

        //当第二级装备中，装备的数量超过了创建的模型数量时，创建新的模型节点
        if (GUIGlobal.UIGlobal.shopEquipTwoInfo.Length > MiddleEquipObjs.Count)
        {
            // Only the missing clones are added, named by index, so existing clones keep their
            // positions in the list and repeated calls never duplicate them.
            for (int i = MiddleEquipObjs.Count; i < GUIGlobal.UIGlobal.shopEquipTwoInfo.Length; i++)
            {
                MiddleEquipObjs.Add(Instantiate(AllEquipModel, AllEquipModel.transform.position, Quaternion.identity) as GameObject);
                MiddleEquipObjs[i].transform.parent = MiddleEquips.transform.FindChild("Equips");
                MiddleEquipObjs[i].transform.localScale = AllEquipModel.transform.localScale;
                MiddleEquipObjs[i].name = "Equip" + i.ToString();
            }
        }

        //当第三级装备中，装备的数量超过了创建的模型数量时，创建新的模型节点
        if (GUIGlobal.UIGlobal.shopEquipThreeInfo.Length > HighEquipObjs.Count)
        {
            for (int i = HighEquipObjs.Count; i < GUIGlobal.UIGlobal.shopEquipThreeInfo.Length; i++)
            {
                HighEquipObjs.Add(Instantiate(AllEquipModel, AllEquipModel.transform.position, Quaternion.identity) as GameObject);
                HighEquipObjs[i].transform.parent = HighEquips.transform.FindChild("Equips");
                HighEquipObjs[i].transform.localScale = AllEquipModel.transform.localScale;
                HighEquipObjs[i].name = "Equip" + i.ToString();
            }
        }

        //更新进阶装备，当进阶装备为0时，右侧没有装备，反之，右侧显示装备
        EquipTwoCount = 0;

        // Entries with ID 0 or less are hidden but still keep their slot in the pool.
        for (int i = 0; i < GUIGlobal.UIGlobal.shopEquipTwoInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopEquipTwoInfo[i].ID > 0)
            {
                MiddleEquipObjs[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopEquipTwoInfo[i].IconID.ToString();
                MiddleEquipObjs[i].transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopEquipTwoInfo[i].Price.ToString();
                MiddleEquipObjs[i].SetActive(true);
                EquipTwoCount++;
            }
            else
            {
                MiddleEquipObjs[i].SetActive(false);
            }
        }
        // With no middle-tier items the method stops here, so the high tier, the layout and the
        // affordability colours are left as they were.
        if (EquipTwoCount == 0)
            return;

        //更新神器装备，当进阶装备为0时，右侧没有装备，反之，右侧显示装备
        EquipThreeCount = 0;
        for (int i = 0; i < GUIGlobal.UIGlobal.shopEquipThreeInfo.Length; i++)
        {
            if (GUIGlobal.UIGlobal.shopEquipThreeInfo[i].ID > 0)
            {
                HighEquipObjs[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopEquipThreeInfo[i].IconID.ToString();
                HighEquipObjs[i].transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopEquipThreeInfo[i].Price.ToString();
                HighEquipObjs[i].SetActive(true);
                EquipThreeCount++;
            }
            else
            {
                HighEquipObjs[i].SetActive(false);
            }
        }

        //位置由字面意义可知
        int Temint = EquipTwoCount;
        // Centres a row of items spaced 80 apart: the first item sits at -40 times (count - 1).
        // With 3 items this gives -80, 0 and 80. Objects 0 to count-1 are positioned, so this
        // matches the shown items when the valid entries come first in the array.
        Vector3 MoveLen = new Vector3((Temint - 1) * -40, 0);

        for (int i = 0; i < Temint; i++)
        {
            MiddleEquipObjs[i].transform.localPosition = MoveLen + new Vector3(80 * i, 0);
        }
        Temint = EquipThreeCount;
        MoveLen = new Vector3((Temint - 1) * -40, 0);

        for (int i = 0; i < Temint; i++)
        {
            HighEquipObjs[i].transform.localPosition = MoveLen + new Vector3(80 * i, 0);
        }
        UpdateAllEquipCantBuy();
    }

    //显示连接线及其良好的位置
    public void ShowPlayerBagEquipComposeLine(int EquipOneID, int EquipTwoID)
    {
        if (NowState != 1)
            return;

        // Draws the upgrade path for a chosen basic item and its chosen middle item: the middle
        // row is shifted under the basic item and the high row under the middle item, within the
        // limits below. Without a basic item or any middle tier, all of it is hidden.
        if (EquipOneID > 0 && GUIGlobal.UIGlobal.shopEquipTwoInfo[0].ID > 0)//当基础装备数量大于0时，执行
        {
            // The basic item's index decides where the middle row starts; an ID that is not in the
            // basic tier returns without changing the lines.
            int Temint = GetEquipIndex(EquipOneID, GUIGlobal.UIGlobal.shopEquipOneInfo);
            if (Temint < 0)
                return;
            float TemFloat = BasicEquips.transform.FindChild("Equips").FindChild("Equip" + Temint).localPosition.x;

            ConnectLine1.transform.localPosition = new Vector3(TemFloat, ConnectLine1.transform.localPosition.y);
            ConnectLine1.SetActive(true);

            // An even row has no item at its centre, so shifting by 40 puts one middle item under
            // the chosen basic item instead of a gap; for 4 items at -120, -40, 40 and 120, item 1
            // ends up at the basic item's x.
            if (EquipTwoCount % 2 == 0)
            {
                TemFloat += 40;
            }
            // Stops the middle row from reaching past the left end: with 5 middle items and basic
            // index 0, TemR is 2, so the row moves 160 right and its first item lines up with
            // basic item 0.
            int TemR = (EquipTwoCount - 1) / 2 - Temint;
            if (TemR > 0)
            {
                TemFloat += 80 * TemR;
            }
            // The same check on the right, treating basic index 7 as the last slot: with 5 middle
            // items and basic index 7, TemL is 2 and the row moves 160 left.
            int TemL = EquipTwoCount / 2 - (7 - Temint);
            if (TemL > 0)
            {
                TemFloat -= 80 * TemL;
            }
            MiddleEquips.transform.FindChild("Equips").transform.localPosition = new Vector3(TemFloat, MiddleEquips.transform.FindChild("Equips").transform.localPosition.y);

            MiddleEquips.SetActive(true);

            // The level line is scaled to count - 1 on x; for 4 items this is 3, and it is centred
            // on the middle row.
            LevelLine1.transform.localScale = new Vector3((EquipTwoCount - 1) * 1, 1, 1);
            LevelLine1.transform.localPosition = new Vector3(MiddleEquips.transform.FindChild("Equips").transform.localPosition.x, LevelLine1.transform.localPosition.y);

            // The high row is positioned from the chosen middle item's final x, which includes the
            // container offset just applied.
            if (EquipTwoID > 0 && GUIGlobal.UIGlobal.shopEquipThreeInfo[0].ID > 0)
            {
                int Temint2 = GetEquipIndex(EquipTwoID, GUIGlobal.UIGlobal.shopEquipTwoInfo);
                if (Temint2 < 0)
                    return;
                float TemFloat2 = MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + Temint2).localPosition.x + MiddleEquips.transform.FindChild("Equips").localPosition.x;
                ConnectLine2.transform.localPosition = new Vector3(TemFloat2, ConnectLine2.transform.localPosition.y);
                ConnectLine2.SetActive(true);

                if (EquipThreeCount % 2 == 0)
                {
                    TemFloat2 += 40;
                }

                // A positive shift from the middle row is already part of TemFloat2 and is
                // dropped, while a negative slack carries into the high row's check. With 3 high
                // items, middle index 0 and an earlier TemR of -2, this gives 1 - 0 - 2 = -1, so
                // there is no shift.
                TemR = TemR > 0 ? 0 : TemR;
                TemR = (EquipThreeCount - 1) / 2 - Temint2 + TemR;
                if (TemR > 0)
                {
                    TemFloat2 += 80 * TemR;
                }
                TemL = TemL > 0 ? 0 : TemL;
                // On the right the limit is the middle row's last index instead of the fixed 7
                // used for basic items.
                TemL = EquipThreeCount / 2 - (EquipTwoCount - 1 - Temint2) + TemL;
                if (TemL > 0)
                {
                    TemFloat2 -= 80 * TemL;
                }
                HighEquips.transform.FindChild("Equips").transform.localPosition = new Vector3(TemFloat2, HighEquips.transform.FindChild("Equips").transform.localPosition.y);

                HighEquips.SetActive(true);
                LevelLine2.transform.localScale = new Vector3((EquipThreeCount - 1) * 1, 1, 1);
                LevelLine2.transform.localPosition = new Vector3(HighEquips.transform.FindChild("Equips").transform.localPosition.x, LevelLine2.transform.localPosition.y);
            }
            else
            {
                // A middle item without an upgrade hides only the high tier; the middle row and
                // first connector stay shown.
                ConnectLine2.SetActive(false);
                HighEquips.SetActive(false);
            }
        }
        else
        {
            ConnectLine1.SetActive(false);
            MiddleEquips.SetActive(false);
            HighEquips.SetActive(false);
        }
    }

    /// <summary>
    /// Linear search returning the first array index whose ID matches, or -1 when none does.
    /// </summary>
    int GetEquipIndex(int EquipID, GUIGlobal.TyItem[] EquipsInfo)
    {
        for (int i = 0; i < EquipsInfo.Length; i++)
        {
            if (EquipsInfo[i].ID == EquipID)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion

    #region 已购装备
    /// <summary>
    /// Shows the name and description of the item in GUIGlobal.UIGlobal.playerEquipInfo, only while
    /// a shop page is open; the description panel scrolls back to the top first.
    /// </summary>
    public void UpdatePackEquipIntroduce()
    {
        if (NowState > 1)
            return;

        //更新装备的名字及其描述
        EquipDes.transform.FindChild("EquipName").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.playerEquipInfo.Name;

        UILabel Temlabel = EquipDes.transform.FindChild("DesPanel").FindChild("Des").GetComponent<UILabel>();
        EquipDes.transform.FindChild("DesPanel").GetComponent<UIScrollView>().ResetPosition();
        Temlabel.GetComponent<UILabel>().text = string.Empty;
        // Joins the description lines with newlines, skipping null lines after the first; for
        // example, ["A", null, "B"] becomes "A\nB". A null or empty array leaves the text blank.
        if (GUIGlobal.UIGlobal.playerEquipInfo.Describe != null && GUIGlobal.UIGlobal.playerEquipInfo.Describe.Length > 0)
        {
            Temlabel.text = GUIGlobal.UIGlobal.playerEquipInfo.Describe[0];
            for (int i = 1; i < GUIGlobal.UIGlobal.playerEquipInfo.Describe.Length; i++)
            {
                if (GUIGlobal.UIGlobal.playerEquipInfo.Describe[i] != null)
                {
                    Temlabel.text = Temlabel.text + "\n" + GUIGlobal.UIGlobal.playerEquipInfo.Describe[i];
                }
            }
        }
        EquipDes.SetActive(true);
    }

    /// <summary>
    /// Selects an owned item in one of the six bag slots for selling; the slot index comes from the
    /// object name without "Equip".
    /// </summary>
    public void OnClickOwnEquip(GameObject Sender)//点击已购装备开始调动
    {
        int num = int.Parse(Sender.name.Replace("Equip", string.Empty));
        // Passes true as the last argument only when the equipment tree page is open.
        UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.playerBagItem[num].ID, false, NowState == 1);
        UpdatePlayerMoney();
        BuyLabel.text = GUIGlobal.UIGlobal.GetMessageStr(2202);
        // ChooseEquipID is left unchanged here; isBuy = false is what makes the Buy button sell
        // the slot stored here.
        ChooseBagNum = num;

        ChooseForm1.SetActive(false);
        ChooseForm2.SetActive(false);
        OwnEquipChooseForm.transform.parent = Sender.transform;
        OwnEquipChooseForm.transform.localPosition = Vector3.zero;
        OwnEquipChooseForm.SetActive(true);
        isBuy = false;
    }

    /// <summary>
    /// Redraws the six bag slots from UIGlobal.playerBagItem, only while a shop page is open.
    /// </summary>
    public void UpdateLightPlayerPack()//更新玩家的已购装备
    {
        if (NowState > 1)
            return;
        for (int i = 0; i < 6; ++i)
        {
            UpdateOnePackEquip(i, UIGlobal.playerBagItem[i]);
        }
    }
    /// <summary>
    /// Shows or hides one bag slot's icon, reports its item through OnBagChange, and plays the buy
    /// effect when the slot changed after a Buy click.
    /// </summary>
    void UpdateOnePackEquip(int i, PlayerbBagItem item)
    {
        Transform temTarget = OwnEquip.transform.FindChild("Equip" + i.ToString());
        if (item.ID != 0)
        {
            temTarget.FindChild("Icon").GetComponent<UISprite>().spriteName = item.IconID.ToString();
            temTarget.FindChild("Icon").gameObject.SetActive(true);

            // Fired for every non-empty slot on every refresh, so listeners see the same ID many
            // times.
            if (OnBagChange != null)
            {
                OnBagChange.Invoke(item.ID);
            }
        }
        else
        {
            temTarget.FindChild("Icon").gameObject.SetActive(false);
        }
        // Comparing with the ID drawn last time limits the effect to real changes, including a
        // slot emptied by a sale, since the flag is set for sales too.
        if (OwnEquipsID[i] != item.ID)
        {
            OwnEquipsID[i] = item.ID;
            if (IsClickBuyButton) //补充说明：这个if是为了配合另一个事件而设置的，因为不是每次装备改变都是点击购买出来的
            {
                InsBuyEquipEffect(temTarget);
            }
        }
    }

    /// <summary>
    /// Spawns the buy effect prefab on a bag slot and clears IsClickBuyButton. Within one refresh
    /// only the first changed slot in index order gets the effect, and a missing prefab is only
    /// logged.
    /// </summary>
    private void InsBuyEquipEffect(Transform parent)
    {
        GameObject Effect_Buy = null;
        GameObject temGameObject = null;
        Effect_Buy = GUIGlobal.PublicUI.GetPrefab("uieffect_32");
        if (Effect_Buy != null)
        {
            temGameObject = Instantiate(Effect_Buy) as GameObject;
        }
        if (temGameObject != null)
        {
            temGameObject.transform.parent = parent;
            temGameObject.transform.localPosition = UIGlobal.VectorZero;
            // The effect is scaled by 60 and rotated -90 degrees about x to fit the UI slot.
            temGameObject.transform.localScale = new Vector3(60, 60, 60);
            temGameObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }
        else
        {
            Debug.Log("BuyEquipEffect Effect is Null");
        }
        IsClickBuyButton = false;
    }
    #endregion

    #region 人物属性
    /// <summary>
    /// Toggles the attribute panel and fills it; when the toggle hides the panel,
    /// UpdatePlayerBaseInfo returns without work.
    /// </summary>
    public void OnClickProperty()
    {
        UIGlobal.PlaySE(300001);
        PropertyDes.SetActive(!PropertyDes.activeSelf);
        UpdatePlayerBaseInfo();
    }

    /// <summary>
    /// Writes every attribute of GUIGlobal.UIGlobal.shopPlayerInfo into the panel. It skips all
    /// work while the panel is hidden, so it can be called on every stat change.
    /// </summary>
    public void UpdatePlayerBaseInfo()
    {
        if (!PropertyDes.activeSelf)
        {
            return;
        }
        PropertyDes.transform.FindChild("HP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.Hp.ToString();
        PropertyDes.transform.FindChild("MP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.Mp.ToString();
        PropertyDes.transform.FindChild("ReHP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.RecoverHp.ToString();
        PropertyDes.transform.FindChild("ReMP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.RecoverMp.ToString();
        PropertyDes.transform.FindChild("AD").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.PhyAp.ToString();
        PropertyDes.transform.FindChild("AP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.MagAp.ToString();
        // Penetration is shown as flat value and percentage; for example, 10 and 5 become "10|5%".
        PropertyDes.transform.FindChild("ADPierce").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreDef.ToString() + "|" + GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreDefP + "%";
        PropertyDes.transform.FindChild("APPierce").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreMagDef.ToString() + "|" + GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreMagDefP + "%";
        PropertyDes.transform.FindChild("ADReHP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.PhyAttactHp.ToString();
        PropertyDes.transform.FindChild("APReHP").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.MagAttactHp.ToString();
        PropertyDes.transform.FindChild("CD").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.SkillCoolP.ToString();
        PropertyDes.transform.FindChild("AttackSpeed").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.ApSpeed.ToString();
        PropertyDes.transform.FindChild("ADDefence").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.PhyDefense.ToString();
        PropertyDes.transform.FindChild("APDefence").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.MagDefense.ToString();
        PropertyDes.transform.FindChild("MoveSpeed").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.MoveSpeed.ToString();
        PropertyDes.transform.FindChild("AttackDistance").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.AttackRange.ToString();
        PropertyDes.transform.FindChild("Explode").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.Explode.ToString();
        PropertyDes.transform.FindChild("Miss").FindChild("Content").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopPlayerInfo.Dodge.ToString();
    }
    #endregion

    #region 购买装备
    /// <summary>
    /// Sends the current selection to the game: a shop item is bought and a bag slot is sold, and
    /// nothing happens when neither has been picked.
    /// </summary>
    public void OnClickBuy()
    {
        // Both IDs are -1 after leaving a shop page, so the Buy button is inert until something is
        // clicked again.
        if (ChooseEquipID < 0 && ChooseBagNum < 0)
        {
            return;
        }
        IsClickBuyButton = true; //这是为了配合UpdatePackEquip方法设置的，方法内根据玩家点击购买event Click Buy后，背包装备的变化才会显示购买特效,而不是所有的背包装备区域刷新均触发该效果。
        // The flag is set before the request so that the bag refresh that follows can play the
        // purchase effect.
        if (isBuy)
        {
            UIGlobal.PlaySE(40);
            UIGlobal.GameBuyEquip(ChooseEquipID, (NowState == 1 || NowState == 0));
        }
        else
        {
            UIGlobal.PlaySE(41);
            UIGlobal.GameSellEquip(ChooseBagNum);
        }
    }

    /// <summary>
    /// Updates the money label and the affordability colours, only on the shop pages; each colour
    /// method also checks its own page and build state.
    /// </summary>
    public void UpdatePlayerMoney()//更新玩家金钱
    {
        if (NowState > 1)
            return;
        UpdateMoney();
        UpdateReEquipCanbuy();
        UpdateRComposeCantBuy();
        UpdateAllEquipCantBuy();
    }
    private void UpdateMoney()
    {
        Pages[0].transform.FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = UIGlobal.shopPlayerInfo.Money.ToString();
    }
    /// <summary>
    /// Colours the first six recommended items of each row by affordability; the loop reads index 0
    /// to 5 in all three arrays, so each is read as holding at least six entries.
    /// </summary>
    private void UpdateReEquipCanbuy()
    {
        if (!isCreate[0] || NowState != 0)
            return;

        for (int i = 0; i < 6; i++)
        {
            if (UIGlobal.shopRecommendOneInfo[i] != null && UIGlobal.shopRecommendOneInfo[i].ID > 0)
            {
                // An item counts as affordable when its price is at most the money; with 300 money
                // a 300 item stays white and full alpha, while a 301 item turns black with a
                // half-transparent price.
                if (UIGlobal.shopRecommendOneInfo[i].Price <= UIGlobal.shopPlayerInfo.Money)
                {
                    EarlierStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    EarlierStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    EarlierStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    EarlierStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }

            if (UIGlobal.shopRecommendTwoInfo[i] != null && UIGlobal.shopRecommendTwoInfo[i].ID > 0)
            {

                if (UIGlobal.shopRecommendTwoInfo[i].Price <= UIGlobal.shopPlayerInfo.Money)
                {
                    MiddleStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    MiddleStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    MiddleStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    MiddleStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
            if (UIGlobal.shopRecommendThreeInfo[i] != null && UIGlobal.shopRecommendThreeInfo[i].ID > 0)
            {
                if (UIGlobal.shopRecommendThreeInfo[i].Price <= UIGlobal.shopPlayerInfo.Money)
                {
                    LaterStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    LaterStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    LaterStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    LaterStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
        }
    }
    /// <summary>
    /// Recolours the compose slots by list length alone, without the ID check, so slots hidden by
    /// UpdateRecommendCompose are also recoloured.
    /// </summary>
    private void UpdateRComposeCantBuy()
    {
        if (!isCreate[0] || NowState != 0)
            return;

        for (int i = 0; i < 3; i++)
        {
            if (UIGlobal.shopRecommendComposeInfo.Count > i)
            {
                if (UIGlobal.shopRecommendComposeInfo[i].Price <= UIGlobal.shopPlayerInfo.Money)
                {
                    EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    EquipUpgrade.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
        }
    }
    /// <summary>
    /// Colours all three tiers of the equipment tree by affordability, with the same rule as the
    /// recommended rows; items are found by name under each tier's "Equips" container.
    /// </summary>
    public void UpdateAllEquipCantBuy()
    {
        if (!isCreate[1] || NowState != 1)
            return;

        for (int i = 0; i < UIGlobal.shopEquipOneInfo.Length; i++)
        {
            if (UIGlobal.shopEquipOneInfo[i] != null && UIGlobal.shopEquipOneInfo[i].ID > 0)
            {
                if (UIGlobal.shopPlayerInfo.Money >= UIGlobal.shopEquipOneInfo[i].Price)
                {
                    BasicEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    BasicEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    BasicEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    BasicEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
        }
        for (int i = 0; i < UIGlobal.shopEquipTwoInfo.Length; i++)
        {
            if (UIGlobal.shopEquipTwoInfo[i] != null && UIGlobal.shopEquipTwoInfo[i].ID > 0)
            {
                if (UIGlobal.shopPlayerInfo.Money >= UIGlobal.shopEquipTwoInfo[i].Price)
                {
                    MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
        }
        for (int i = 0; i < UIGlobal.shopEquipThreeInfo.Length; i++)
        {
            if (UIGlobal.shopEquipThreeInfo[i] != null && UIGlobal.shopEquipThreeInfo[i].ID > 0)
            {
                if (UIGlobal.shopPlayerInfo.Money >= UIGlobal.shopEquipThreeInfo[i].Price)
                {
                    HighEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(1, 1, 1);
                    HighEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 1f;
                }
                else
                {
                    HighEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Icon").GetComponent<UISprite>().color = new Color(0, 0, 0);
                    HighEquips.transform.FindChild("Equips").FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().alpha = 0.5f;
                }
            }
        }
    }
    /// <summary>
    /// Rewrites the prices of the first six recommended items in each row and then reapplies
    /// affordability colours, since prices may have changed.
    /// </summary>
    public void UpdateReEquipPrice()
    {
        for (int i = 0; i < 6; i++)
        {
            if (UIGlobal.shopRecommendOneInfo[i] != null && UIGlobal.shopRecommendOneInfo[i].ID > 0)
                EarlierStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().text = UIGlobal.shopRecommendOneInfo[i].Price.ToString();

            if (UIGlobal.shopRecommendTwoInfo[i] != null && UIGlobal.shopRecommendTwoInfo[i].ID > 0)
                MiddleStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().text = UIGlobal.shopRecommendTwoInfo[i].Price.ToString();

            if (UIGlobal.shopRecommendThreeInfo[i] != null && UIGlobal.shopRecommendThreeInfo[i].ID > 0)
                LaterStageEquips.transform.FindChild("Equip" + i.ToString()).FindChild("Price").GetComponent<UILabel>().text = UIGlobal.shopRecommendThreeInfo[i].Price.ToString();
        }
        UpdateReEquipCanbuy();
    }
    #endregion

    #region 数据统计
    /// <summary>
    /// Updates the scoreboard rows, per-team kill totals and each player's equipment icons from
    /// GUIGlobal.UIGlobal.allPlayerInfoUI.
    /// </summary>
    public void UpdateStatisticsSceneInfo()//更新比分，以及人物杀敌数量,队伍
    {
        if (!isCreate[2] && NowState != 2)
            return;

        int leftPlayerKillNum = 0;  //左边队伍杀敌总数
        int rightPlayerKillNum = 0; //右边队伍杀敌总数

        // Team totals are summed while rows are updated, with the same split as InitStatistics:
        // indices below 5 are the left team.
        for (int i = 0; i < GUIGlobal.UIGlobal.allPlayerInfoUI.Length; i++)
        {
            if (GUIGlobal.UIGlobal.allPlayerInfoUI[i] == null)
                continue;

            //判断玩家是在左边还是在右边
            Transform temTra = (i < 5 ? LeftSidePlayer.FindChild("Player" + i.ToString()) : RightSidePlayer.FindChild("Player" + i.ToString()));

            //计算全队杀敌总数
            if (i < 5)
                leftPlayerKillNum += GUIGlobal.UIGlobal.allPlayerInfoUI[i].KillNum;
            else
                rightPlayerKillNum += GUIGlobal.UIGlobal.allPlayerInfoUI[i].KillNum;

            //更新等级
            temTra.FindChild("Level").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.allPlayerInfoUI[i].HeroLv.ToString();
            //更新个人杀敌
            temTra.FindChild("KillCount").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.allPlayerInfoUI[i].KillNum.ToString();
            //更新死亡
            temTra.FindChild("DieCount").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.allPlayerInfoUI[i].DieNum.ToString();
            //更新助攻数
            temTra.FindChild("HelpKillCount").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.allPlayerInfoUI[i].HelpAttack.ToString();
            //更新装备
            for (int j = 0; j < GUIGlobal.UIGlobal.allPlayerInfoUI[i].Equips.Length; j++)
            {
                // Each positive equipment value is used directly as the sprite name of slot
                // "Equip"+j; zero or negative values hide that slot.
                if (GUIGlobal.UIGlobal.allPlayerInfoUI[i].Equips[j] > 0)
                {
                    temTra.FindChild("Equips").FindChild("Equip" + j.ToString()).GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.allPlayerInfoUI[i].Equips[j].ToString();
                    temTra.FindChild("Equips").FindChild("Equip" + j.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    temTra.FindChild("Equips").FindChild("Equip" + j.ToString()).gameObject.SetActive(false);
                }
            }
        }
        //更新总杀敌
        Pages[2].transform.FindChild("TotalKill").FindChild("LeftKill").GetComponent<UILabel>().text = leftPlayerKillNum.ToString();
        Pages[2].transform.FindChild("TotalKill").FindChild("RightKill").GetComponent<UILabel>().text = rightPlayerKillNum.ToString();
    }

    /// <summary>
    /// Asks for confirmation through a message box and passes IsSurrender as the answer callback.
    /// </summary>
    public void OnClickSurrenderButton()
    {
        UIGlobal.PlaySE(300001);
        UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(1026), new OnBoolEvent(IsSurrender));
    }

    /// <summary>
    /// Surrenders and closes the menu only on a yes answer; a no answer leaves everything
    /// unchanged.
    /// </summary>
    private void IsSurrender(bool surrender)
    {
        if (surrender)
        {
            UIGlobal.GUIOnClickSurrenderButton();
            CloseUI();
        }
    }

    #endregion

    #region 游戏设置
    /// <summary>
    /// Toggles mute for the row whose parent is named Music, SoundEffect or TalkVolume, reading the
    /// current state from the icon sprite name.
    /// </summary>
    public void OnClickVoice(UISprite TemSprite, UISlider TemSlider)
    {
        bool mute;
        if (TemSprite.spriteName == "Voice")
        {
            mute = true;
        }
        else
        {
            mute = false;
        }
        TemSprite.spriteName = mute ? "NoVoice" : "Voice";
        switch (TemSprite.transform.parent.name)
        {
            case "Music":
                {
                    PlayerConfig.GroundSoundIsMute = mute;
                    // Muting sends a volume of 0 but keeps the stored level, so unmuting restores
                    // the previous slider value.
                    float VoiceValue = mute ? 0 : PlayerConfig.GroundSound;
                    UIGlobal.GUIOnSetGroundSound(VoiceValue);
                    break;
                }
            case "SoundEffect":
                {
                    PlayerConfig.SoundEffectIsMute = mute;
                    float VoiceValue = mute ? 0 : PlayerConfig.SoundEffect;
                    UIGlobal.GUIOnSoundEffect(VoiceValue);
                    break;
                }
            case "TalkVolume":
                {
                    PlayerConfig.VoiceIsMute = mute;
                    float VoiceValue = mute ? 0 : PlayerConfig.Voice;
                    break;
                }
        }
    }

    /// <summary>
    /// Applies a volume slider change to the matching channel. An unchanged value returns early;
    /// otherwise moving the slider also clears mute and resets the icon.
    /// </summary>
    public void OnSliderChange(UISprite TemSprite, UISlider TemSlider)
    {
        switch (TemSprite.transform.parent.name)
        {
            case "Music":
                // Exact float comparison: only a value identical to the stored one skips the
                // update.
                if (PlayerConfig.GroundSound == TemSlider.value)
                    return;
                PlayerConfig.GroundSoundIsMute = false;
                UIGlobal.GUIOnSetGroundSound(TemSlider.value);
                PlayerConfig.GroundSound = TemSlider.value;
                break;
            case "SoundEffect":
                if (PlayerConfig.SoundEffect == TemSlider.value)
                    return;
                PlayerConfig.SoundEffectIsMute = false;
                UIGlobal.GUIOnSoundEffect(TemSlider.value);
                PlayerConfig.SoundEffect = TemSlider.value;
                break;
            case "TalkVolume":
                if (PlayerConfig.Voice == TemSlider.value)
                    return;
                PlayerConfig.VoiceIsMute = false;
                PlayerConfig.Voice = TemSlider.value;
                break;
            default:
                break;
        }
        // Any change reaching this line shows the unmuted icon, even for parent names not listed
        // above.
        TemSprite.spriteName = "Voice";
    }

    /// <summary>
    /// Toggles voice chat, updates the label, and turns voice input and the close-voice icon on or
    /// off to match the new state.
    /// </summary>
    public void OnClickTalkButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        PlayerConfig.TalkIsOpen = !PlayerConfig.TalkIsOpen;
        // Called on every toggle, before the new state is checked.
        UIVoiceGlobal.theFightVoice.TakeInVoice();

        if (PlayerConfig.TalkIsOpen)
        {
            TemLabel.text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemLabel.text = UIGlobal.GetMessageStr(1046);
        }

        if (PlayerConfig.TalkIsOpen)
        {
            UIVoiceGlobal.theFightVoice.LoadVolume();
            UIGlobal.fightingscene.SetCloseVoiceIconActive(false);
        }
        else
        {
            UIVoiceGlobal.theFightVoice.OutVoice();
            UIGlobal.fightingscene.SetCloseVoiceIconActive(true);
        }
    }

    /// <summary>
    /// Terrain, scene and effect quality each switch between two levels; the label shows the level
    /// just chosen.
    /// </summary>
    public void OnClickTerrainButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            PlayerConfig.TerrainQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = UIGlobal.GetMessageStr(1003);
        }
        else
        {
            PlayerConfig.TerrainQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = UIGlobal.GetMessageStr(1004);
        }
    }

    public void OnClickSceneButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.SceneQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            PlayerConfig.SceneQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = UIGlobal.GetMessageStr(1003);
        }
        else
        {
            PlayerConfig.SceneQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = UIGlobal.GetMessageStr(1004);
        }
    }

    public void OnClickSkillButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.Low)
        {
            PlayerConfig.EffectQuality = PlayerConfig.TwoQualityLevel.High;
            TemLabel.text = UIGlobal.GetMessageStr(1003);
        }
        else
        {
            PlayerConfig.EffectQuality = PlayerConfig.TwoQualityLevel.Low;
            TemLabel.text = UIGlobal.GetMessageStr(1004);
        }
    }

    /// <summary>
    /// Maps the texture slider to three levels with exact comparisons: 0 gives Low, exactly 0.5
    /// gives Middle, and any other value gives High.
    /// </summary>
    public void OnTextureSliderChange(float SliderValue, UILabel TemLabel)
    {
        if (SliderValue == 0)
        {
            PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.Low;
            TemLabel.text = UIGlobal.GetMessageStr(1004);
        }
        else if (SliderValue == 0.5f)
        {
            PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.Middle;
            TemLabel.text = UIGlobal.GetMessageStr(1027);
        }
        else
        {
            PlayerConfig.TextureQuality = PlayerConfig.ThreeQualityLevel.High;
            TemLabel.text = UIGlobal.GetMessageStr(1003);
        }
    }
    public void OnClickPasueGame()
    {
        UIGlobal.PlaySE(300001);
        UIWatchGlobal.GuiOnPauseOrStartMatch();
    }

    /// <summary>
    /// Chooses the pause button text from the paused state passed in; Start calls it with
    /// GameGloble.IsPause.
    /// </summary>
    public void UpdatePauseGameLabel(bool IsPause)
    {
        if (!IsPause)
        {
            PauseGameLabel.text = UIGlobal.GetMessageStr(2042);
        }
        else
        {
            PauseGameLabel.text = UIGlobal.GetMessageStr(2043);
        }
    }
    #endregion

    #region 改变手柄样式模式
    /// <summary>
    /// Switches between the simple and normal attack handle, at most once every three seconds
    /// because of CanClickHandleModel, and then rebuilds the control page and the skill layout.
    /// </summary>
    public void OnClickUseHandleModel(UILabel label)
    {
        // Clicks during the cooldown are ignored; a successful click restarts the timer at 0,
        // which Update uses to grey out the button.
        if (CanClickHandleModel < 3f)
            return;
        CanClickHandleModel = 0f;

        UIGlobal.PlaySE(300001);
        PlayerConfig.IsUseSimpleAttackHandle = !PlayerConfig.IsUseSimpleAttackHandle;
        if (PlayerConfig.IsUseSimpleAttackHandle)
        {
            label.text = UIGlobal.GetMessageStr(1077);
            if (!PlayerConfig.IsJotStick)
            {
                PlayerConfig.IsJotStick = true;
                PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Press;
                PlayerConfig.SaveConfig();
            }
        }
        else
        {
            label.text = UIGlobal.GetMessageStr(1078);
        }

        // InitOperate refreshes all control labels and the simple-skill button state; its guard
        // keeps the shortcut scrolls from being built again.
        InitOperate();
        SetHandleModelSceneActive();
        if (UIGlobal.fightingSkill != null)
        {
            UIGlobal.fightingSkill.InsSkillPos();
            UIGlobal.fightingSkill.UpdateSkillInfo();
        }
    }

    /// <summary>
    /// Shows the panel for the current handle mode. In simple mode it caches the four target
    /// toggles and sets them from PlayerConfig; a saved value matching neither option leaves the
    /// toggles as they are.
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
            // Each pair is set so exactly one toggle is on for a known saved value.
            if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero)
            {
                HeroHandleToggle[0].value = true;
                HeroHandleToggle[1].value = false;
            }
            else if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero)
            {
                HeroHandleToggle[0].value = false;
                HeroHandleToggle[1].value = true;
            }

            if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider)
            {
                SoliderHandleToggle[0].value = true;
                SoliderHandleToggle[1].value = false;
            }
            else if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearSolider)
            {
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
    #endregion

    #region 开启虚拟摇杆
    /// <summary>
    /// Tells the camera about the new free-view state before flipping the saved flag, so the label
    /// and the call both use the state after the click.
    /// </summary>
    public void OnClickViewButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.IsFreeView)
        {
            UIGlobal.GUIOnSetFreeView(false);
            TemLabel.text = UIGlobal.GetMessageStr(1006);
        }
        else
        {
            UIGlobal.GUIOnSetFreeView(true);
            TemLabel.text = UIGlobal.GetMessageStr(1005);
        }
        PlayerConfig.IsFreeView = !PlayerConfig.IsFreeView;
    }

    /// <summary>
    /// Turning the joystick on restores its current show way, and turning it off passes 3 to
    /// SetStickShowWay.
    /// </summary>
    public void OnClickRockerButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        PlayerConfig.IsJotStick = !PlayerConfig.IsJotStick;
        if (PlayerConfig.IsJotStick)
        {
            TemLabel.text = UIGlobal.GetMessageStr(1007);
            UIGlobal.SetStickShowWay(UIGlobal.stick.mStickShowWay);
        }
        else
        {
            TemLabel.text = UIGlobal.GetMessageStr(1008);
            UIGlobal.SetStickShowWay(3);
        }
    }

    /// <summary>
    /// Switches the joystick between fixed and press display, passing 1 to SetStickShowWay for
    /// fixed and 2 for press.
    /// </summary>
    public void OnClickRockerShowButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.StickWay == PlayerConfig.StickShowWay.StickShowWay_Fixed)
        {
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Press;
            TemLabel.text = UIGlobal.GetMessageStr(1016);
            UIGlobal.SetStickShowWay(2);
        }
        else
        {
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Fixed;
            TemLabel.text = UIGlobal.GetMessageStr(1015);
            UIGlobal.SetStickShowWay(1);
        }
    }

    /// <summary>
    /// Auto sprint and fog are simple on/off flags; the label shows the state after the flip.
    /// </summary>
    public void OnClickIntelligentFire(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        PlayerConfig.mIsAutoSprintToTaget = !PlayerConfig.mIsAutoSprintToTaget;
        if (PlayerConfig.mIsAutoSprintToTaget)
        {
            TemLabel.text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemLabel.text = UIGlobal.GetMessageStr(1046);
        }
    }

    public void OnClickMist(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        PlayerConfig.OpenSceneFog = !PlayerConfig.OpenSceneFog;
        if (PlayerConfig.OpenSceneFog)
        {
            TemLabel.text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            TemLabel.text = UIGlobal.GetMessageStr(1046);
        }
    }

    /// <summary>
    /// Switches the skill-move option and moves the skill buttons out or back in through the global
    /// skill UI.
    /// </summary>
    public void OnClickSimpleSkillButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        PlayerConfig.IsSkillMove = !PlayerConfig.IsSkillMove;

        if (PlayerConfig.IsSkillMove)
        {
            UIGlobal.fightingSkill.PassivitySkillOut();
            TemLabel.text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            UIGlobal.fightingSkill.MoveInAllSkill();
            TemLabel.text = UIGlobal.GetMessageStr(1046);
        }

    }

    /// <summary>
    /// The skill-move option is disabled and greyed while the simple attack handle is in use.
    /// </summary>
    void SetSimpleSkillButtonEnable()
    {
        if (PlayerConfig.IsUseSimpleAttackHandle)
        {
            SimpleSkillButton.isEnabled = false;
            SimpleSkillLabel.color = UIColorGlobal.GrayColor;
        }
        else
        {
            SimpleSkillButton.isEnabled = true;
            SimpleSkillLabel.color = UIColorGlobal.WhiteColor;
        }
    }

    /// <summary>
    /// The label is chosen from the old state, so it already shows the new one, before the flag
    /// flips and the battle UI moves to match it.
    /// </summary>
    public void OnClickFightInterfaceButton(UILabel TemLabel)
    {
        UIGlobal.PlaySE(300001);
        if (PlayerConfig.IsSimpleUI)
        {
            TemLabel.text = UIGlobal.GetMessageStr(1046);
        }
        else
        {
            TemLabel.text = UIGlobal.GetMessageStr(1045);
        }
        PlayerConfig.IsSimpleUI = !PlayerConfig.IsSimpleUI;
        UIGlobal.fightingscene.SimpUIMove(PlayerConfig.IsSimpleUI);
    }

    /// <summary>
    /// Shows the slider as a whole percentage, truncated; 0.756 becomes "75%", and the value is
    /// applied to the camera and saved in PlayerConfig.
    /// </summary>
    public void OnTouchSliderChange(float SliderValue, UILabel TemLabel)
    {
        TemLabel.text = ((int)(SliderValue * 100)).ToString() + "%";
        UIGlobal.GUIOnCameraSensitivity(SliderValue);
        PlayerConfig.CameraSensitivity = SliderValue;
    }

    public void OnMistSliderChange(float SliderValue, UILabel TemLabel)
    {
        TemLabel.text = ((int)(SliderValue * 100)).ToString() + "%";
        UIGlobal.GUIOnSceneFogLight(SliderValue);
        PlayerConfig.SceneFogLight = SliderValue;
    }
    #endregion

    #region 左右箭头
    /// <summary>
    /// Steps a shortcut scroll one item left or right by moving its spring target 100 units. The
    /// scroll index is read from the fifteenth character of the arrow's parent name.
    /// </summary>
    public void OnClickArrow(GameObject Arrow)
    {
        UIGlobal.PlaySE(300001);
        int index = int.Parse(Arrow.transform.parent.name.Substring(14, 1));
        int x = Arrow.name == "LeftArrow" ? -1 : 1;
        FunctionScroll[index].GetComponent<SpringPanel>().target += new Vector3(x * 100, 0, 0);
        FunctionScroll[index].GetComponent<SpringPanel>().enabled = true;
    }
    /// <summary>
    /// Sets the description label of a shortcut scroll for action types 0 to 9; any other type
    /// leaves the label unchanged.
    /// </summary>
    void UpdateDescribe(int index, int Type)//更新快捷操作描述
    {
        switch (Type)
        {
            case 0:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1009);
                break;
            case 1:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1010);
                break;
            case 2:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1011);
                break;
            case 3:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1012);
                break;
            case 4:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1013);
                break;
            case 5:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1014);
                break;
            case 6:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1065);
                break;
            case 7:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1066);
                break;
            case 8:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1067);
                break;
            case 9:
                FunctionDescribe[index].text = UIGlobal.GetMessageStr(1068);
                break;
        }
    }
    /// <summary>
    /// Refreshed on every visit to the settings page because the talk state also changes through
    /// OnClickTalkButton; other settings keep what InitSet and the handlers wrote.
    /// </summary>
    void UpdateSet()
    {
        if (PlayerConfig.TalkIsOpen)
        {
            Pages[3].transform.FindChild("Talk").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1045);
        }
        else
        {
            Pages[3].transform.FindChild("Talk").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1046);
        }
    }
    /// <summary>
    /// Refreshes only the free-view label on each visit to the control page.
    /// </summary>
    void UpdateOperate()
    {
        if (PlayerConfig.IsFreeView)
        {
            Pages[4].transform.FindChild("View").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1005);
        }
        else
        {
            Pages[4].transform.FindChild("View").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(1006);
        }
    }

    /// <summary>
    /// A clip move on any shortcut panel re-reads all four scrolls; UpdateFuncNum ignores those
    /// whose item did not change.
    /// </summary>
    void OnFuncTionMove(UIPanel panel)
    {
        for (int i = 0; i < FunctionScroll.Length; i++)
        {
            UpdateFuncNum(i);
        }
    }

    /// <summary>
    /// Turns a scroll's clip offset into an action index, updates its description, saves it as the
    /// matching shortcut key, and applies it in battle when that scroll is the active one of its
    /// pair.
    /// </summary>
    void UpdateFuncNum(int index)
    {
        // Rounds the offset to whole items and wraps it; an offset of 1000 gives 10 % 10 = 0.
        int num = Mathf.RoundToInt(FunctionScroll[index].transform.GetComponent<UIPanel>().clipOffset.x / 100) % FuncCount;
        // C# % keeps the sign, so negative offsets are moved into range; an offset of -300 gives
        // -3, which becomes 10 - 3 = 7.
        num = num >= 0 ? num : FuncCount + num;
        if (num == FuncCount)
        {
            num = 0;
        }

        if (NowFuncType[index] != num)
        {
            NowFuncType[index] = num;
            UpdateDescribe(index, num);
            // Scrolls 0 and 1 feed in-game slot 0 and scrolls 2 and 3 feed slot 1;
            // OneShortcutIndex or TwoShortcutIndex says which scroll of the pair is live, and only
            // that one changes the game immediately.
            switch (index)
            {
                case 0:
                    if (PlayerConfig.OneShortcutIndex == 0)
                    {
                        UIGlobal.fightingscene.ChangeGameFunc(0, num);
                    }
                    // Saved one higher than the index, matching the -1 applied in
                    // CreateFunctionContent.
                    PlayerConfig.OneShortcutKey = (PlayerConfig.ShortcuntView)(num + 1);
                    break;
                case 1:
                    if (PlayerConfig.OneShortcutIndex == 1)
                    {
                        UIGlobal.fightingscene.ChangeGameFunc(0, num);
                    }
                    PlayerConfig.TwoShortcutKey = (PlayerConfig.ShortcuntView)(num + 1);
                    break;
                case 2:
                    if (PlayerConfig.TwoShortcutIndex == 0)
                    {
                        UIGlobal.fightingscene.ChangeGameFunc(1, num);
                    }
                    PlayerConfig.ThreeShortcutKey = (PlayerConfig.ShortcuntView)(num + 1);
                    break;
                case 3:
                    if (PlayerConfig.TwoShortcutIndex == 1)
                    {
                        UIGlobal.fightingscene.ChangeGameFunc(1, num);
                    }
                    PlayerConfig.FourShortcutKey = (PlayerConfig.ShortcuntView)(num + 1);
                    break;
            }
        }
    }

    #endregion

    #region 更新技能描述
    /// <summary>
    /// Draws the skill description requested by the private overload once UIRoomGlobal.skillType
    /// holds its data; without a pending request it returns at once.
    /// </summary>
    public void UpdateFightingSkillDescribe()
    {
        if (!IsChangeSkill)
            return;

        // The selection frame takes the position of the chosen icon's parent, so it sits over that
        // skill button.
        ChooseSkillForm.transform.localPosition = SkillIcons[ChooseSkillNum].transform.parent.localPosition;
        Pages[5].transform.FindChild("Name").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SKillName;
        Pages[5].transform.FindChild("SkillDesPanel").FindChild("SkillDes").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillDescribe;

        Transform TemTra = Pages[5].transform.FindChild("SkillDesPanel").FindChild("SkillDate").FindChild("SkillDateTitle");
        // The level 4 and level 5 column headers appear only when the skill has data for those
        // levels.
        TemTra.FindChild("Date4").gameObject.SetActive(UIRoomGlobal.skillType.SkillLv4Data.Count > 0);
        TemTra.FindChild("Date5").gameObject.SetActive(UIRoomGlobal.skillType.SkillLv5Data.Count > 0);
        // Grows the row pool when the skill has more data rows than exist, and otherwise hides the
        // extra rows left from a longer skill.
        if (UIRoomGlobal.skillType.SkillAllDataCount > SkillDataList.Count)
        {
            GUIGlobal.PublicUI.InitializeObj(SkillDataList, (int)UIRoomGlobal.skillType.SkillAllDataCount);
        }
        else
        {
            for (int i = (int)UIRoomGlobal.skillType.SkillAllDataCount; i < SkillDataList.Count; i++)
            {
                SkillDataList[i].SetActive(false);
            }
        }
        // A skill with no data rows hides the whole data table, header included.
        if (UIRoomGlobal.skillType.SkillAllDataCount == 0)
        {
            TemTra.gameObject.SetActive(false);
        }
        else
        {
            TemTra.gameObject.SetActive(true);
        }

        // Each row reads index i from every level list, so these lists are read as holding at
        // least SkillAllDataCount entries.
        for (int i = 0; i < UIRoomGlobal.skillType.SkillAllDataCount; i++)
        {
            SkillDataList[i].transform.FindChild("Name").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillDataName[i];
            SkillDataList[i].transform.FindChild("Date1").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillLv1Data[i];
            SkillDataList[i].transform.FindChild("Date2").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillLv2Data[i];
            SkillDataList[i].transform.FindChild("Date3").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillLv3Data[i];
            if (UIRoomGlobal.skillType.SkillLv4Data.Count > 0)
            {
                SkillDataList[i].transform.FindChild("Date4").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillLv4Data[i];
                SkillDataList[i].transform.FindChild("Date4").gameObject.SetActive(true);
            }
            else
            {
                SkillDataList[i].transform.FindChild("Date4").gameObject.SetActive(false); ;
            }
            if (UIRoomGlobal.skillType.SkillLv5Data.Count > 0)
            {
                SkillDataList[i].transform.FindChild("Date5").GetComponent<UILabel>().text = UIRoomGlobal.skillType.SkillLv5Data[i];
                SkillDataList[i].transform.FindChild("Date5").gameObject.SetActive(true);
            }
            else
            {
                SkillDataList[i].transform.FindChild("Date5").gameObject.SetActive(false);
            }
            SkillDataList[i].SetActive(true);
        }
        // Called with the first row after all rows are filled; the pending flag is cleared last.
        UIGlobal.ToGride(SkillDataList[0]);
        IsChangeSkill = false;
    }
    /// <summary>
    /// Marks a description as pending for the given skill button and requests that skill's data
    /// from the room global by icon ID, with 1 as the second argument.
    /// </summary>
    void UpdateFightingSkillDescribe(int Index)
    {
        IsChangeSkill = true;
        ChooseSkillNum = Index;

        UIRoomGlobal.GetRoomSkillID(UIGlobal.UISkills[Index].IconID, 1);
    }
    /// <summary>
    /// The skill index comes from the button name without "Skill"; the description scroll is reset
    /// before the new request.
    /// </summary>
    public void OnClickSkill(GameObject Sender)
    {
        int Index = int.Parse(Sender.name.Replace("Skill", string.Empty));

        Pages[5].transform.FindChild("SkillDesPanel").GetComponent<UIScrollView>().ResetPosition();
        UpdateFightingSkillDescribe(Index);
    }
    #endregion

    #region 界面关闭开启
    /// <summary>
    /// Shows the menu again, staying on a shop page if one was open and otherwise returning to page
    /// 0 with its tab highlighted.
    /// </summary>
    public void OpenUI()
    {
        gameObject.SetActive(true);
        int NewState = NowState;
        // Pages above 1 are not kept across openings; the old tab's tween is reversed so only tab
        // 0 stays highlighted.
        if (NewState > 1)
        {
            HeadLine[NowState].Play(false);
            HeadLine[0].Play(true);
            NewState = 0;
        }
        UpdateMainPage(NewState);
    }

    /// <summary>
    /// Hides the menu after removing the temporary object under BuyEquip and clearing the pending
    /// equipment lists, and closes the attribute panel so it starts hidden next time.
    /// </summary>
    public void CloseUI()
    {
        // FindChild returns null when there is no child with that name, so the destroy is skipped
        // in that case.
        Transform Temtra = BuyEquip.FindChild("TemGameObject");
        if (Temtra != null)
        {
            Destroy(Temtra.gameObject);//释放得到的装备的模型
        }
        GetEquipToID.Clear();
        GetEquipToItem.Clear();
        gameObject.SetActive(false);
        PropertyDes.SetActive(false);//释放属性说明的显示
    }

    #endregion

    #region 引导相关
    /// <summary>
    /// Opens the equipment tree page from guide code by simulating a click on tab 1, which needs
    /// that tab's name to start with "1".
    /// </summary>
    public void GoEquipPageTwo()
    {
        HeadLine[1].Play(true);
        OnClickHeadLine(HeadLine[1].gameObject);
    }

    /// <summary>
    /// Moves the minimap while the menu is visible; OnDisable moves it back.
    /// </summary>
    private void OnEnable()
    {
        if (UIGlobal.mapUI != null)
        {
            UIGlobal.mapUI.MoveMap(true);

        }
    }
    /// <summary>
    /// Seconds since the last handle-mode change. It starts at 3 and is reset to 3 on disable, so
    /// the button is usable as soon as the menu reopens.
    /// </summary>
    float CanClickHandleModel = 3f;
    /// <summary>
    /// Runs when the menu is hidden: it restores the minimap and hint alpha, writes the handle
    /// toggles back to PlayerConfig and saves the config, so settings persist however the menu
    /// closes.
    /// </summary>
    void OnDisable()
    {
        CanClickHandleModel = 3f;
        if (UIGlobal.mapUI != null)
        {
            UIGlobal.mapUI.MoveMap(false);
        }
        if (UIHintNumberManager.hintNumber != null)
        {
            UIHintNumberManager.hintNumber.mHintAlpha = 255;
        }
        // The toggles are only cached once simple-handle mode has been shown, so in normal mode
        // the saved hero and soldier handle choices are left unchanged.
        if (HeroHandleToggle[0] != null)
        {
            if (HeroHandleToggle[0].value)
            {
                PlayerConfig.HeroHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero;
            }
            else
            {
                PlayerConfig.HeroHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero;
            }
        }
        if (SoliderHandleToggle[0] != null)
        {
            if (SoliderHandleToggle[0].value)
            {
                PlayerConfig.SoliderHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider;
            }
            else
            {
                PlayerConfig.SoliderHandle = PlayerConfig.ShortcuntView.Shortcut_ChangeNearSolider;
            }
        }
        // During the first novice fight, closing the menu moves the battle UI out when the player
        // is dead and back in otherwise.
        if (UIGuiderGlobal.Progress == GuiderProgress.NoviceFight1 && UIGlobal.fightingscene != null)
        {
            if(UIGlobal.PlayerIsDie)
            {
                UIGlobal.fightingscene.DieMoveUIOut();
            }
            else
            {
                UIGlobal.fightingscene.ReviveMoveInUI();
            }
        }
        PlayerConfig.SaveConfig();
    }

    #endregion

    /// <summary>
    /// Clears the global reference set in Start so other UI code does not call a destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        UIGlobal.fightingMainMenu = null;
    }
    #region gui通知客户端

    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }

    public void GuideSetShortcut()//引导
    {
    }
    #endregion

    public void GetPlayerInstall()
    {
    }

    /// <summary>
    /// Turns the surrender button's collider on or off, so the button cannot be clicked while it is
    /// disabled.
    /// </summary>
    public void SetSurrenderActive(bool isActive)
    {
        Pages[2].transform.FindChild("Surrender").GetComponent<BoxCollider>().enabled = isActive;
    }
    /// <summary>
    /// Disables the menu's own collider; nothing in this class turns it back on.
    /// </summary>
    public void ForbiddenInput()
    {
        GetComponent<BoxCollider>().enabled = false;
    }
}
