/*
 * Runs a multi-page hall shop screen built from NGUI widgets, where a row of header tabs switches
 * among six panels and each panel is filled the first time it is shown. Start registers the
 * instance globally, hooks callbacks into HallConsumShopCache and LotteryCache, and builds the
 * promotion, promoted-hero, hero and skin grids. It then loads hero icon atlases one at a time
 * through LoadOneHero and CreateOneHero. Grid cells are cloned from a template cell on demand and
 * surplus cells are hidden, and a click finds its data by parsing the numeric prefix of the
 * clicked GameObject's name. A small HeroShopState machine holds back clicks or a close request
 * that arrive mid-load until the current atlas finishes. Lottery, consumable purchase and recharge
 * flows show a round loading indicator that their cache or SDK callbacks, or a timeout, later
 * close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GUIGlobal;
using GUIBase;
using BeldeTo;
using UICache;

/// <summary>
/// Inspector arrays are used in parallel. HeadLine[i] is the tab for ShopPanel[i], and
/// RechargeBtn[i] and RechargeBtnLab[i] belong to RechargePanel[i]. GotoPanel and
/// ChangeRechargePanel index the partner arrays with the same loop counter, so each partner array
/// must be at least as long as the array being looped over.
/// </summary>
public class ShopInfoControl : MonoBehaviour
{
    //宠物界面打开
    private const float OpenSpeed = 0.5f;
    //箱子动画间隔
    private const float BoxInterval = 0.07f;
    //超时
    private const float TimeOut = 15f;

    //当前页面
    private int NowState = 3;
    //页面是否已初始化
    private bool[] IsCreate = new bool[6];

    //充值界面数量
    public GameObject[] RechargePanel;
    public GameObject[] RechargeBtn;
    public UILabel[] RechargeBtnLab;
    /// <summary>
    /// Recharge sub-tab last chosen, written together with each ChangeRechargePanel call made from
    /// a click or an external open.
    /// </summary>
    private int RechargeIndex;

    //头部界面按钮
    public Transform[] HeadLine;
    /// <summary>
    /// Page 5 is the recharge page (see GetRechargePanelActive), so this needs at least six
    /// entries, the same size as IsCreate, which GotoPanel indexes by page number.
    /// </summary>
    public GameObject[] ShopPanel;

    //金币
    public UILabel CoinText;
    public UILabel XiyouCoinText;

    /// <summary>
    /// Template row for the consumables grid. InitObjActive hides it, and CreateOneThing clones it,
    /// so ThingsObjList[i] always shows consumsShop[i].
    /// </summary>
    public GameObject ThingsModel;
    private List<GameObject> ThingsObjList = new List<GameObject>();
    /// <summary>
    /// Reference taken from HallConsumShopCache.ShopConsums by UpdateThingsConsume. OnClickThings
    /// and CreateOneThing read it, so it stays null until the consumables list has been refreshed
    /// once.
    /// </summary>
    private List<HallItem> consumsShop = null;
    /// <summary>
    /// Item shown in the detail area and bought by OnClickBuy. Each list refresh resets it to the
    /// first entry, or to null when the list is empty.
    /// </summary>
    private HallItem selectedConsum = null;
    //定义物品信息
    public UILabel ThingsName;
    public UILabel ThingsDes;
    public UISprite ThingIcon;
    public UILabel OwnLab;
    public GameObject CoinBtn;
    public GameObject CashBtn;
    public UILabel CoinBtnLab;
    public UILabel CashBtnLab;
    /// <summary>
    /// Highlight frame that SetSelePos moves over the clicked row. It is hidden when the list is
    /// empty.
    /// </summary>
    public GameObject Sele;
    public Transform ThingsGridTran;
    //物品购买界面
    public GameObject BuyPanel;
    public UISprite BuyIcon;
    public UISprite PerIcon;
    public UISprite TotleIcon;
    public UILabel BuyName;
    public UILabel BuyPrice;
    public UILabel BuyNumLab;
    public UILabel TotlePriLab;
    public UIButton AddBtn;
    public UIButton DecBtn;
    public UIButton MaxBtn;
    public UILabel AddLab;
    public UILabel DecLab;
    public UILabel MaxLab;
    /// <summary>
    /// Quantity in the buy dialog. Because it is a Byte, UpdateThingsBuy caps Max at 255. It
    /// normally stays between 1 and Max, but it drops to 0 when Max is 0.
    /// </summary>
    private Byte BuyNum;
    /// <summary>
    /// Largest affordable quantity, recomputed from the current balance every time UpdateThingsBuy
    /// runs.
    /// </summary>
    private int Max = 1;
    /// <summary>
    /// Currency used by the buy dialog: true means VirtualCoin against PlayerCash, false means
    /// GameCoin against PlayerGold. OnClickCoinBuy and OnClickCashBuy set it before opening the
    /// dialog.
    /// </summary>
    private bool isCashBuy;

    //定义宠物状态
    private HeroShopState NowShopState = HeroShopState.Loading;
    //定义宠物界面物体存放列表
    private byte NowHeroType = 0;
    /// <summary>
    /// Nine filter tabs. The first character of a tab's name is the filter: 0 shows every hero, 8
    /// shows only unowned heroes, and 1 to 7 each test one bit of HeroType in UpdateAllHeroInfo.
    /// </summary>
    public GameObject[] HeroTypeSele = new GameObject[9];
    public UILabel[] HeroTyLab = new UILabel[9];

    /// <summary>
    /// Scroll panel that holds the HeroGrid child. MoveForExcursionOne and MoveForExcursionTwo also
    /// nudge it with its SpringPanel.
    /// </summary>
    public GameObject HeroShop;
    /// <summary>
    /// First hero cell. It is both the clone template and HeroObjList[0], so hero index i always
    /// maps to theHeroID[i] and HeroObjList[i].
    /// </summary>
    public GameObject HeroModel;
    public UIScrollView HeroView;
    /// <summary>
    /// Keys of UIPlayerGlobal.AllTYHeroList in dictionary enumeration order, collected in
    /// LoadAllHeroPic. Hero cell names carry positions in this list.
    /// </summary>
    private List<int> theHeroID = new List<int>();
    private List<GameObject> HeroObjList = new List<GameObject>();

    //定义宠物装饰状态
    private byte NowSkinType = 0;
    /// <summary>
    /// Skin template and SkinObjList[0], so skin cell i shows theSkinID[i] the same way hero cells
    /// do.
    /// </summary>
    public GameObject SkinModel;
    private List<GameObject> SkinObjList = new List<GameObject>();
    public GameObject[] SkinTypeSele = new GameObject[9];
    public UILabel[] SkinTyLab = new UILabel[9];
    public UIScrollView SkinView;
    /// <summary>
    /// Skin IDs in the same order as SkinObjList. OnClickSkin maps a cell's three-character name
    /// prefix back through this list.
    /// </summary>
    private List<int> theSkinID = new List<int>();

    //定义当前选中宠物ID
    private int ChooseHeroID = 0;
    //定义当前加载的第几个宠物
    private int NowHeroCount = 0;

    //飘星预制
    public GameObject Stars;

    //扭蛋按钮及箱子图片
    public GameObject[] LotteryButton = new GameObject[4];
    /// <summary>
    /// Box sprites animated when a box opens and closes. The index is (LotID + 1) / 2, so button 0
    /// uses sprite 0, buttons 1 and 2 both use sprite 1, and button 3 uses sprite 2.
    /// </summary>
    public UISprite[] BoxSpriteArr = new UISprite[3];
    /// <summary>
    /// Button descriptors for the prize popup. They are cleared and rebuilt on every draw result,
    /// so the popup never shows stale buttons.
    /// </summary>
    private List<GetItemBtnType> BtnList = new List<GetItemBtnType>();
    /// <summary>
    /// Time of the last wooden box countdown refresh, so Update calls UpdateLottery at most once
    /// per second.
    /// </summary>
    private System.DateTime LastUpdateTime = System.DateTime.Now;
    /// <summary>
    /// Time of the last star spawn, so Update calls GodBoxStarShoot at most every 0.2 seconds while
    /// the lottery page is open.
    /// </summary>
    private System.DateTime LastShootTime = System.DateTime.Now;

    //选中的id
    private int LotID = 0;
    /// <summary>
    /// Box sprite index set by CloseGetMessage. OnClickLotteryButton compares it with the sprite
    /// index of the box about to be drawn.
    /// </summary>
    private int NowCloseLotID = 0;

    //相对应的title层级
    public GameObject LotRedPoint;

    //飘星预制物
    public GameObject StarModel;
    //定义木质箱子奖励个数
    [NonSerialized]
    public bool LotWoodenFree;
    //定义银质箱子倒计时
    private TimeSpan LotSilverTimeSpan;
    //定义银质箱子奖励物品数
    private int LotSilverCount;

    //充值部分定义
    public GameObject PayModel;
    /// <summary>
    /// Month card tile template. It is hidden at start and cloned by UpdateMonthCardShop, and the
    /// WebPay tile is parented beside it.
    /// </summary>
    public GameObject MonthCardModel;
    /// <summary>
    /// Button for claiming the daily month card reward. OnMonthCardFlagChange shows it only when no
    /// month card purchase is needed, and UpdateMonthCardShop moves it right by 95 for each open
    /// card after the first.
    /// </summary>
    public GameObject MonthCardGetButton;
    /// <summary>
    /// Its parent carries the SpringPanel that MoveForRecharOne and MoveForRecharTwo move.
    /// </summary>
    public Transform RecharGrid;
    private int MonthCardSurDay;
    /// <summary>
    /// Count of PayList entries that are not month cards. UpdatePayScene uses it to decide whether
    /// more pay tiles must be cloned.
    /// </summary>
    private int PayCount;
    //本界面预制列表
    private List<GameObject> ThisPayList = new List<GameObject>();
    /// <summary>
    /// Cloned month card tiles. The template itself is not in this list.
    /// </summary>
    private List<GameObject> ThisMonthCardList = new List<GameObject>();

    /// <summary>
    /// Extra x offset applied once in Start to the claim button when the WebPay tile is about to be
    /// added beside the month cards.
    /// </summary>
    private Vector3 GetButtonOff=new Vector3(220, 0, 0);

    //活动页面
    public GameObject PromoModel;//在界面上为优惠礼包预制
    //优惠页面
    public UILabel PackName;
    public UILabel ThingsLabel;
    /// <summary>
    /// Dialog opened by OpenPackDetail and closed by the detail buy or cancel handlers.
    /// </summary>
    public CommonAlert PackAlert;
    public GameObject PackDetailObj;
    public GameObject DetailBuyButton;

    //购买提示框
    private int SeleIndex;
    /// <summary>
    /// Promoted-hero template. It is also ProHeroList[0], so promoted entry i is drawn by
    /// ProHeroList[i].
    /// </summary>
    public GameObject ProHeroModel;

    //购买或者充值的索引
    private int PurchaseIndex = -1;

    //充值返回页面
    private int PayAgoPage = -1;

    //允许的显示列表
    private List<GameObject> PromoList = new List<GameObject>();
    /// <summary>
    /// Cells in the same order as UIGlobal.PromoHeroSkinIDList. Cells past that list's count are
    /// hidden, not destroyed, so the list only ever grows.
    /// </summary>
    private List<GameObject> ProHeroList = new List<GameObject>();
    private List<int> theProHeroID = new List<int>();

    /// <summary>
    /// Alert opened whenever virtual coin is too low, both for consumable purchases and for lottery
    /// draws. CloseNoGoldMessage closes it.
    /// </summary>
    public CommonAlert NoGoldMessage;
    public UILabel NoGoldLabel;

    //越南webview链接平台
    private GameObject WebPay;

    /// <summary>
    /// True while the recharge page is the visible panel, because GotoPanel activates only the
    /// selected ShopPanel entry.
    /// </summary>
    public bool GetRechargePanelActive
    {
        get
        {
            return ShopPanel[5].activeSelf;
        }
    }

    /// <summary>
    /// The order of steps matters here. Templates are added to their lists before any Update* call
    /// so that index 0 is the template. Tabs and panels are set up before GotoPanel shows the first
    /// page. The cache callbacks are assigned afterwards, so cache events raised before this point
    /// do not reach these handlers.
    /// </summary>
    void Start()
    {
        // Seeding each list with its template lets the template serve as cell 0, so
        // UpdatePromoPanel and UpdatePromoHero only clone cells beyond it.
        PromoList.Add(PromoModel);
        ProHeroList.Add(ProHeroModel);
        // Registers this instance as the global shop control; OnDestroy sets it back to null.
        GUIGlobal.UIGlobal.theShopInfoControl = this;

        // When the extra channel payment is enabled, the claim button shifts by GetButtonOff and
        // the WebPay prefab loads asynchronously. LoadWebPayDone builds the tile once loading
        // completes.
        if (SDKManager.IsVNChannel() && GameMain.gamemain.VietnamThirdPayIsOpen)
        {
            MonthCardGetButton.transform.localPosition +=GetButtonOff;
            GameEngine.ResourceManager.sharedManager.AddLoadFile("UI/Resources/WebPay", GameEngine.ResourceType.RT_Prefab, false);
            GameEngine.ResourceManager.sharedManager.StartLoadRescource(LoadWebPayDone);
        }
        //实例化商城界面
        InsHallShop();

        //初始化头部界面
        InitHeadLine();
        //初始化物体
        InitObjActive();
        //如果分享进来，转到充值，否则转到金币界面
        if (UIGlobal.IsExternalOpen)
            GotoPanel(UIGlobal.RequestOpenIndex, UIGlobal.RequestOpenSubIndex);
        else
            GotoPanel(3, 0); //默认显示英雄界面

        //定义相关滑动界面大小
        PublicUI.SelfPanelclipRange(HeroShop.transform.GetComponent<UIPanel>());
        PublicUI.SelfPos(HeroShop.transform.FindChild("HeroGrid"));
        //更新钻石、金币数量
        UpdateCoinCount();
        //请求优惠数据
        UIPromotionGlobal.UIOnRequestPromotionData();
        // Every change to the consumables list in the cache rebuilds the consumables page through
        // UpdateThingsConsume, even while that page is hidden.
        HallConsumShopCache.OnShopConsumsChanged = UpdateThingsConsume;

        HallConsumShopCache.OnLackGameCoin = OnLackGameCoin;
        HallConsumShopCache.OnLackVirtualCoin = OnLackVirtualCoin;

        BuyPanel.SetActive(false);

        // Draw results arrive through these callbacks. Most of them close the round loading
        // indicator that OnClickLotteryButton or AgainLottery opened.
        LotteryCache.OnGetPrizes = OnGetPrizes;
        LotteryCache.OnLackGameCoin = OnLotteryLackGameCoin;
        LotteryCache.OnLackVirtualCoin = OnLotteryLackVirtualCoin;
        LotteryCache.OnPrizeChanged = OnPrizesChanged;

        LotteryCache.OnWoodenBoxFreeCountChanged = OnWoodenBoxFreeCountChanged;
        LotteryCache.OnLevelLimitError = OnLevelLimitError;
        LotteryCache.OnLotteryError = OnLotteryError;

        LotteryCache.OnWoodenBoxOpen = OnWoodenBoxOpen;
        LotteryCache.OnGameCoinSilverBoxOpen = OnGameCoinSilverBoxOpen;
        LotteryCache.OnVirtualCoinSilverBoxOpen = OnVirtualCoinSilverBoxOpen;
        LotteryCache.OnGoldBoxOpen = OnGoldBoxOpen;
        LotteryCache.OnMonthCardFlagChange = OnMonthCardFlagChange;

        // The promotion and promoted-hero cells are built before LoadAllHeroPic because the
        // loading chain walks PromoHeroSkinIDList first and patches ProHeroList cells at the same
        // indexes.
        UpdatePromoPanel();
        UpdatePromoHero();
        UpdateNowHeroType();
        UpdateNowSkinType();
        LoadAllHeroPic();
    }
    /// <summary>
    /// Clones the loaded WebPay prefab into the month card row as its first child, points its
    /// sprites and label at atlases and a font that are already loaded, and makes this object the
    /// target of its button so that OnClickWebPay receives the click. The prefab is deactivated
    /// before cloning so the copy starts inactive while it is configured, and the source asset is
    /// then destroyed. If the prefab is missing, nothing is built.
    /// </summary>
    public void LoadWebPayDone()
    {
        GameObject bundle = null;
        if (GameEngine.ResourceManager.sharedManager.GetPrefab("WebPay") != null)
        {
            bundle = GameEngine.ResourceManager.sharedManager.GetPrefab("WebPay");
            bundle.SetActive(false);
            WebPay = (GameObject)GameObject.Instantiate(bundle);
            GameObject.DestroyImmediate(bundle, true);
            WebPay.name = "WebPay";
            WebPay.transform.parent = MonthCardModel.transform.parent;
            WebPay.transform.localScale = Vector3.one;
            WebPay.transform.SetSiblingIndex(0);
            WebPay.transform.FindChild("Background").GetComponent<UISprite>().atlas = PublicUI.GetAtlas("Hall_Rechar");
            WebPay.transform.FindChild("BuyButton").FindChild("Background").GetComponent<UISprite>().atlas = PublicUI.GetAtlas("PublicUI");
            WebPay.transform.FindChild("BuyButton").FindChild("Money").GetComponent<UILabel>().bitmapFont = GUIConsole.GetFont("UIFont1");
            WebPay.SetActive(true);
            WebPay.transform.FindChild("BuyButton").GetComponent<UIButtonMessage>().target = this.gameObject;
            UIGlobal.ToGride(MonthCardModel);
        }
    }
    /// <summary>
    /// Click handler wired up in LoadWebPayDone; it hands the payment over to the SDK.
    /// </summary>
    public void OnClickWebPay()
    {
        UIGlobal.PlaySE(300001);
        SDKManager.VNPayment();
    }
    /// <summary>
    /// Switches the visible page. It records NowState, shows the hall money bar only on page 5,
    /// runs the one-time setup for the page, activates ShopPanel[PageNum] with its tab enlarged and
    /// white, and shrinks and greys every other tab. For an external open onto page 5, subNum
    /// chooses the recharge sub-tab, and an out-of-range value falls back to tab 0 with a spring
    /// nudge. Example: GotoPanel(5, 7) with three recharge panels shows panel 0 and calls
    /// MoveForRecharOne.
    /// </summary>
    public void GotoPanel(int PageNum,int subNum)
    {
        NowState = PageNum;
        if (PageNum == 5)
        {
            //设置本界面是否显示钻石、金币
            if (UIGlobal.theHallControl != null)
                UIGlobal.theHallControl.SetMoneyActive(true);
        }
        else
        {
            if (UIGlobal.theHallControl != null)
                UIGlobal.theHallControl.SetMoneyActive(false);
        }
        // IsCreate makes each page's setup run only once for the life of this component; later
        // visits only toggle visibility.
        if (!IsCreate[PageNum])//独立预加载
        {
            switch (PageNum)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        PublicUI.SelfPanelclipRange(ShopPanel[1].transform.FindChild("ThingsShop").GetComponent<UIPanel>());
                        PublicUI.SelfPos(ThingsModel.transform.parent);
                        // On an external open, the first refresh is delayed by 0.2 seconds. Invoke
                        // looks the method up by name, so renaming UpdateThingsConsume would
                        // silently break this path.
                        if (UIGlobal.IsExternalOpen)
                            Invoke("UpdateThingsConsume", 0.2f);
                        else
                            UpdateThingsConsume();
                        break;
                    }
                case 2:
                    {
                        //界面打开的时候刷新数据显示
                        InitLottery();
                        break;
                    }
                case 5:
                    {
                        // First visit to the recharge page asks the pay layer for its data.
                        UIPayGlobal.HallGUIOnClickPurchaseButton();
                        break;
                    }
            }
            IsCreate[PageNum] = true;
        }    
        // The loop runs over HeadLine's length, so ShopPanel needs at least as many entries.
        for (int i = 0; i < HeadLine.Length; i++)
        {
            if (i == PageNum)
            {
                TweenScale.Begin(HeadLine[i].gameObject, 0.2f, UIColorGlobal.SeleScale);
                HeadLine[i].GetComponent<UILabel>().color = UIColorGlobal.WhiteColor;
                ShopPanel[i].SetActive(true);
            }
            else
            {
                TweenScale.Begin(HeadLine[i].gameObject, 0.2f, UIColorGlobal.UnSeleScale);
                HeadLine[i].GetComponent<UILabel>().color = UIColorGlobal.GrayColor;
                ShopPanel[i].SetActive(false);
            }
            if (HeadLine[i].GetComponent<TweenScale>() != null)
                HeadLine[i].GetComponent<TweenScale>().updateTable = true;
        }

        //如果充值界面对方跳转至此需要不同参数
        if (PageNum == 5 && UIGlobal.IsExternalOpen)
        {
            if (RechargePanel.Length > subNum && subNum >= 0)
            {
                ChangeRechargePanel(subNum);
                RechargeIndex = subNum;
            }
            else
            {
                ChangeRechargePanel(0);
                MoveForRecharOne();
            }
        }
    }
    /// <summary>
    /// Called by CreateOneHero once the atlas for promoted entry index is available. It assigns
    /// that atlas and its "Hero" + ID sprite to the cell's icon. It does nothing while the atlas is
    /// still missing or if the cell does not exist.
    /// </summary>
    void UpdateOneProHero(int index)
    {
        UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + UIGlobal.PromoHeroSkinIDList[index]);
        if (ReTemAtlas != null)
            if (ProHeroList.Count > index && ProHeroList[index] != null)
            {
                ProHeroList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                ProHeroList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + UIGlobal.PromoHeroSkinIDList[index].ToString();
            }
    }

    //传递过来已经拼好图的列表
    public void UpdatePromoHero()
    {
        // Resizes the promoted-hero row to match UIGlobal.PromoHeroSkinIDList by hiding surplus
        // cells or cloning missing ones, then fills every visible cell with its icon, prices and
        // names. An ID above 10000 is looked up in AllTYHeroSkins and shows the skin name as
        // subtitle; any other ID is looked up in AllTYHeroInfo and the subtitle is cleared.
        if (UIGlobal.PromoHeroSkinIDList.Count < ProHeroList.Count)//如果list的数量小于List的数量，说明以前列表中存在一些数据被隐藏，需要显示一下
        {
            for (int i = UIGlobal.PromoHeroSkinIDList.Count; i < ProHeroList.Count; i++)
            {
                ProHeroList[i].SetActive(false);
            }
        }
        else//否则列表list需要实例化
        {
            for (int i = ProHeroList.Count; i < UIGlobal.PromoHeroSkinIDList.Count; i++)
            {
                GameObject go = ((GameObject)Instantiate(ProHeroModel, ProHeroModel.transform.position, Quaternion.identity));
                go.transform.parent = ProHeroModel.transform.parent;
                go.transform.localScale = ProHeroModel.transform.localScale;
                // OnClickProHero parses the first three characters of this name as an int index
                // into PromoHeroSkinIDList, so the generated name has to begin with the index.
                go.name = UIGlobal.GetGameObjName("ProHero", i, UIGlobal.PromoHeroSkinIDList.Count);
                go.SetActive(true);
                ProHeroList.Add(go);
            }
        }
        for (int i = 0; i < UIGlobal.PromoHeroSkinIDList.Count; i++)
        {
            ProHeroList[i].SetActive(true);
            UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + UIGlobal.PromoHeroSkinIDList[i].ToString());
            // If the atlas is not loaded yet the icon is left as it is; the loading chain fills it
            // in later through UpdateOneProHero.
            if (ReTemAtlas != null)
            {
                ProHeroList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                ProHeroList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + UIGlobal.PromoHeroSkinIDList[i].ToString();
                ProHeroList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + UIGlobal.PromoHeroSkinIDList[i].ToString();
            }
            ProHeroList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + UIGlobal.PromoHeroSkinIDList[i].ToString();
            UILabel PriceGold = ProHeroList[i].transform.FindChild("Price").FindChild("CoinText").GetComponent<UILabel>();
            UILabel PriceCash = ProHeroList[i].transform.FindChild("Price").FindChild("XiyouCoinText").GetComponent<UILabel>();
            // The label names are crossed: OriginalC is the CoinLab child and shows the struck-out
            // original gold price, while OriginalG is CashLab, shows the original cash price and
            // holds the O_PriceTitle child.
            UILabel OriginalG = ProHeroList[i].transform.FindChild("Price").FindChild("CashLab").GetComponent<UILabel>();
            UILabel OriginalC = ProHeroList[i].transform.FindChild("Price").FindChild("CoinLab").GetComponent<UILabel>();
            UILabel Name = ProHeroList[i].transform.FindChild("Name").GetComponent<UILabel>();
            UILabel SubName = ProHeroList[i].transform.FindChild("SName").GetComponent<UILabel>();

            //皮肤藏在Hero数字里
            if (UIGlobal.PromoHeroSkinIDList[i] > 10000)
            {
                HeroSkinInfo SkinInfo = UIGlobal.AllTYHeroSkins[UIGlobal.PromoHeroSkinIDList[i]];
                PriceGold.text = SkinInfo.SkinGold.ToString();
                PriceCash.text = SkinInfo.SkinCash.ToString();
                Name.text = SkinInfo.HeroName;
                SubName.text = SkinInfo.SkinName;
                // [s]...[/s] is NGUI strike-through markup. Example: a gold price of 80 with an
                // original of 100 shows "[s]100[/s]" on CoinLab and hides O_PriceTitle; an
                // unchanged gold price hides CoinLab and shows O_PriceTitle.
                if (SkinInfo.SkinGold == SkinInfo.HeroPriceOfOGold)
                {
                    OriginalC.gameObject.SetActive(false);
                    OriginalG.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalC.gameObject.SetActive(true);
                    OriginalC.text = "[s]" + SkinInfo.HeroPriceOfOGold + "[/s]";
                    OriginalG.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }

                if (SkinInfo.SkinCash == SkinInfo.HeroPriceOfOCash)
                    OriginalG.gameObject.SetActive(false);
                else
                {
                    OriginalG.gameObject.SetActive(true);
                    OriginalG.text = "[s]" + SkinInfo.HeroPriceOfOCash + "[/s]";
                }
            }
            //否则就是英雄
            else
            {
                HeroInfo TheInfo = UIGlobal.AllTYHeroInfo[UIGlobal.PromoHeroSkinIDList[i]];
                PriceGold.text = TheInfo.HeroPriceOfMoney.ToString();
                PriceCash.text = TheInfo.HeroPriceOfTicket.ToString();
                Name.text = TheInfo.HeroName;

                SubName.text = string.Empty;
                if (TheInfo.HeroPriceOfMoney == TheInfo.HeroPriceOfOGold)
                {
                    OriginalC.gameObject.SetActive(false);
                    OriginalG.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalC.gameObject.SetActive(true);
                    OriginalC.text = "[s]" + TheInfo.HeroPriceOfOGold + "[/s]";
                    OriginalG.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }

                if (TheInfo.HeroPriceOfTicket == TheInfo.HeroPriceOfOCash)
                    OriginalG.gameObject.SetActive(false);
                else
                {
                    OriginalG.gameObject.SetActive(true);
                    OriginalG.text = "[s]" + TheInfo.HeroPriceOfOCash + "[/s]";
                }
            }
        }
        UIGlobal.ToGride(ProHeroModel);
    }
    //传递过来已经拼好图的列表
    public void UpdatePromoPanel()
    {
        // Same grow-or-hide pattern as UpdatePromoHero, but driven by
        // UIPromotionGlobal.AllPromotion: each visible cell gets its name, current price and
        // "Things" + IconID icon. The struck original price appears only when it differs from the
        // current price.
        if (UIPromotionGlobal.AllPromotion.Count < PromoList.Count)//如果list的数量小于List的数量，说明以前列表中存在一些数据被隐藏，需要显示一下
        {
            for (int i = UIPromotionGlobal.AllPromotion.Count; i < PromoList.Count; i++)
            {
                PromoList[i].SetActive(false);
            }
        }
        else//否则列表list需要实例化
        {
            for (int i = PromoList.Count; i < UIPromotionGlobal.AllPromotion.Count; i++)
            {
                GameObject go = ((GameObject)Instantiate(PromoModel, PromoModel.transform.position, Quaternion.identity));
                go.transform.parent = PromoModel.transform.parent;
                go.transform.localScale = PromoModel.transform.localScale;
                go.name = UIGlobal.GetGameObjName("Promo", i, UIPromotionGlobal.AllPromotion.Count);
                go.SetActive(true);
                PromoList.Add(go);
            }
        }
        for (int i = 0; i < UIPromotionGlobal.AllPromotion.Count; i++)
        {
            PromoList[i].SetActive(true);
            UILabel Name = PromoList[i].transform.FindChild("Name").GetComponent<UILabel>();
            UILabel NewPrice = PromoList[i].transform.FindChild("Now_Price").GetComponent<UILabel>();
            UISprite Icon = PromoList[i].transform.FindChild("ThingIcon").GetComponent<UISprite>();
            GameObject OriginalPriceOff = PromoList[i].transform.FindChild("OriginalPriceOff").gameObject;
            UILabel OriginalPrice = OriginalPriceOff.transform.FindChild("O_Price").GetComponent<UILabel>();
            GameObject CoverObj = PromoList[i].transform.FindChild("Cover").gameObject;
            BoxCollider collider = PromoList[i].GetComponent<BoxCollider>();
            Name.text = UIPromotionGlobal.AllPromotion[i].name;
            NewPrice.text = UIPromotionGlobal.AllPromotion[i].NowPrice.ToString();
            Icon.spriteName = "Things" + UIPromotionGlobal.AllPromotion[i].IconID;

            if (UIPromotionGlobal.AllPromotion[i].OriginalPrice == UIPromotionGlobal.AllPromotion[i].NowPrice)
                OriginalPriceOff.SetActive(false);
            else
            {
                OriginalPriceOff.SetActive(true);
                OriginalPrice.text = UIPromotionGlobal.AllPromotion[i].OriginalPrice.ToString();
            }
            // The cover marks a pack that CanBuyOnceItem rejects, but the collider stays enabled
            // in both branches, so a covered pack can still be clicked to open its detail, where
            // OpenPackDetail greys out the buy button.
            if (UICache.HallConsumShopCache.CanBuyOnceItem(UIPromotionGlobal.AllPromotion[i].ID))
            {
                CoverObj.SetActive(false);
                collider.enabled = true;
            }
            else
            {
                CoverObj.SetActive(true);
                collider.enabled = true;
            }
        }
        UIGlobal.ToGride(PromoModel);
    }
    /// <summary>
    /// Parses the first three characters of the cell name as an index into AllPromotion and opens
    /// that pack's detail. A prefix that is not a number or is out of range is ignored. SeleIndex
    /// is stored for OnClickDetailBuy.
    /// </summary>
    public void OnClickPromoItem(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
        int index;
        if (int.TryParse(obj.name.Substring(0, 3), out index))
        {
            if (index >= 0 && index < UIPromotionGlobal.AllPromotion.Count)
            {
                OpenPackDetail(UIPromotionGlobal.AllPromotion[index]);
                SeleIndex = index;
            }
        }
    }
    //点击充值页面头部，转动页面
    public void OnClickRechargeHead(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
        int index;
        // Only the first character of the name is parsed, so at most ten recharge sub-tabs, 0 to
        // 9, can be reached this way.
        if (int.TryParse(obj.name.Substring(0, 1), out index))
        {
            if (index >= 0 && index < RechargePanel.Length)
            {
                ChangeRechargePanel(index);
                RechargeIndex = index;
            }
        }
    }
    /// <summary>
    /// Shows one recharge sub-panel with its tab enlarged and white, and shrinks, greys and hides
    /// all the others. An index that matches no panel simply hides every panel.
    /// </summary>
    private void ChangeRechargePanel(int index)
    {
        for (int i = 0; i < RechargePanel.Length; i++)
        {
            if (i == index)
            {
                RechargePanel[i].SetActive(true);
                TweenScale.Begin(RechargeBtn[i], 0.2f, UIColorGlobal.SeleScale);
                RechargeBtnLab[i].color = UIColorGlobal.WhiteColor;
            }
            else
            {
                TweenScale.Begin(RechargeBtn[i], 0.2f, UIColorGlobal.UnSeleScale);
                RechargeBtnLab[i].color = UIColorGlobal.GrayColor;
                RechargePanel[i].SetActive(false);
            }
            if (RechargeBtn[i].GetComponent<TweenScale>() != null)
            {
                RechargeBtn[i].GetComponent<TweenScale>().updateTable = true;
            }
        }
    }

    //优惠界面确认购买，先检查金币是否够
    private void OnClickDetailBuy()
    {
        // Compares the pack price with PlayerCash. When the player is short, it asks whether to go
        // to recharge and returns with the detail dialog still open; otherwise it sends the buy
        // request and closes the dialog. Example: NowPrice 60 with 50 cash shows message 554 and
        // returns before CloseMessageWindow. SeleIndex must still be valid in AllPromotion.
        UIGlobal.PlaySE(300001);
        PromotionsType NowPack = UIPromotionGlobal.AllPromotion[SeleIndex];
        if (NowPack != null)
        {
            if (NowPack.NowPrice > UIPlayerGlobal.TheHallPersonalInfo.PlayerCash)
            {
                UIGlobal.ShowMessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(554), GotoPurchase);
                return;
            }
            else
                UIPromotionGlobal.UIOnBuyItem(NowPack.ID);
        }
        PackAlert.CloseMessageWindow();
    }
    /// <summary>
    /// Callback for the recharge question. On confirm, it stores the current page in PayAgoPage so
    /// that OnClickRecharBack can return to it, then shows recharge tab 0.
    /// </summary>
    private void GotoPurchase(bool isgo)
    {
        if (isgo)
        {
            //当前界面设置成充值界面，并记住当前界面
            PayAgoPage=NowState;
            ChangeRechargePanel(0);//显示充值
            GotoPanel(5, 0);
        }
    }
    //优惠界面取消购买
    private void OnClickCancelBuy()
    {
        UIGlobal.PlaySE(300001);
        PackAlert.CloseMessageWindow();
    }
    //打开优惠列表
    private void OpenPackDetail(PromotionsType NowPack)
    {
        // Fills the pack dialog. The buy button keeps its collider and white colour only while
        // CanBuyOnceItem allows another purchase; otherwise its collider is disabled and it is
        // greyed. Item lines are joined with a blank line between them, so [a, b, c] becomes
        // "a\n\nb\n\nc", and an empty list gives an empty label.
        string Label = string.Empty;
        PackName.text = NowPack.name;
        if (UICache.HallConsumShopCache.CanBuyOnceItem(NowPack.ID))
        {
            DetailBuyButton.GetComponent<BoxCollider>().enabled = true;
            DetailBuyButton.transform.FindChild("Background").GetComponent<UISprite>().color = UIColorGlobal.WhiteColor;
            DetailBuyButton.transform.FindChild("Label").GetComponent<UILabel>().color = UIColorGlobal.WhiteColor;
        }
        else
        {
            DetailBuyButton.GetComponent<BoxCollider>().enabled = false;
            DetailBuyButton.transform.FindChild("Background").GetComponent<UISprite>().color = UIColorGlobal.GrayColor;
            DetailBuyButton.transform.FindChild("Label").GetComponent<UILabel>().color = UIColorGlobal.GrayColor;
        }
        for (int i = 0; i < NowPack.Items.Count; i++)
        {
            if (i == 0)
                Label += NowPack.Items[i];
            else
                Label += "\n\n" + NowPack.Items[i];
        }
        ThingsLabel.text = Label;
        PackDetailObj.SetActive(true);
        PackAlert.OpenMessageWindow();
    }

    //点击界面头部选择钻石、金币和退出切换按钮
    public void OnClickHeadLine(string SenderName)
    {
        //点击金币
        int index = 0;
        // Tab clicks arrive as GameObject names. "Coin" opens recharge (page 5) and remembers the
        // page to come back to. Any other name must start with a digit, which is used as the page
        // index, and PayAgoPage is cleared. OnClickRecharBack reuses this method by passing a
        // tab's name.
        if (SenderName == "Coin")
        {
            UIGlobal.PlaySE(300001);
            ChangeRechargePanel(0);//切换回充值界面
            index = 5;       
            PayAgoPage = NowState;
        }
        else//显示界面
        {
            //金币界面选中音效特殊处理
            if (PayAgoPage == -1)
            {
                UIGlobal.PlaySE(300027);
            }
            index = int.Parse(SenderName.Substring(0, 1));
            PayAgoPage = -1;//去掉充值遗留
        }
        GotoPanel(index, 0);
    }

    /// <summary>
    /// Does work only while the lottery page (2) is showing. The wooden box countdown is redrawn
    /// once a second while the box is active and not yet free, and a decorative star is spawned
    /// every 0.2 seconds.
    /// </summary>
    void Update()
    {
        //当木箱子不是免费且时间小于0的时候倒计时(有活动条件下才会计时)
        if (NowState == 2 && LotteryCache.WoodenBoxIsOpen && !LotWoodenFree)
        {
            System.DateTime TheNowTime = System.DateTime.Now;
            // Uses wall-clock DateTime.Now rather than frame time, so the throttling is not
            // affected by Unity's time scale.
            if ((TheNowTime - LastUpdateTime).TotalSeconds >= 1.0f)
            {
                LastUpdateTime = TheNowTime;
                UpdateLottery();
            }
        }
        if (NowState == 2)
        {
            System.DateTime TheNowTime = System.DateTime.Now;
            if ((TheNowTime - LastShootTime).TotalSeconds >= 0.2f)
            {
                LastShootTime = TheNowTime;
                GodBoxStarShoot();
            }
        }
    }
    //游戏币更新
    public void UpdateCoinCount()
    {
        // Copies the gold and cash balances from UIPlayerGlobal. The labels change only when this
        // method is called; Start calls it once.
        CoinText.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold.ToString();
        XiyouCoinText.text = UIPlayerGlobal.TheHallPersonalInfo.PlayerCash.ToString();
    }

    //实例化商城界面
    private void InsHallShop()
    {
        //设置动画
        gameObject.transform.localPosition = new Vector3(400f, 0f, 0f);
        // The shop is first placed 400 units to the right, then handed to the hall control, which
        // registers it and starts its scene move.
        UIGlobal.theHallControl.SetAllSceneObjValue((byte)1, gameObject);
        UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
    }
    //初始化物体
    private void InitObjActive()
    {
        // Every page starts hidden, so the following GotoPanel call alone decides which page
        // shows.
        for (int i = 0; i < ShopPanel.Length; i++)
            ShopPanel[i].SetActive(false);
       ThingsModel.SetActive(false);

        // Templates become entry 0 of their lists; the Update* and Create* methods count on this.
        HeroObjList.Add(HeroModel);
        SkinObjList.Add(SkinModel);

        PackDetailObj.SetActive(false);

        MonthCardModel.SetActive(false);
        PayModel.SetActive(false);
        PayModel.transform.FindChild("Give").gameObject.SetActive(false);
        PayModel.transform.FindChild("SubText").gameObject.SetActive(false);
        MonthCardGetButton.SetActive(false);
        NoGoldMessage.transform.FindChild("NoticeMessage").gameObject.SetActive(false);
        // The lottery red dot shows when the wooden box countdown is over and its count is
        // non-zero, the same test InitLottery uses to set LotWoodenFree.
        if (LotteryCache.WoodenBoxTimeSpan.TotalSeconds <= 0 && LotteryCache.WoodenBoxCount != 0)
        {
            LotRedPoint.SetActive(true);
            LotteryButton[0].transform.FindChild("LotRedPoint").gameObject.SetActive(true);
        }
        else
        {
            LotRedPoint.SetActive(false);
            LotteryButton[0].transform.FindChild("LotRedPoint").gameObject.SetActive(false);
        }
        Stars.SetActive(false);
        StarModel.SetActive(false);
    }

    //初始化头部空间，根据格子经行拉伸碰撞区域
    void InitHeadLine()
    {
        // Enlarges the colliders of the first four tabs: each is first fitted to its widgets, then
        // its center moves up 25 and its size grows by 50 by 45. Only four tabs are handled, so
        // HeadLine needs at least four entries.
        PublicUI.SelfPos(transform.FindChild("HeadLine"));
        for (int i = 0; i < 4; i++)
        {
            NGUITools.UpdateWidgetCollider(HeadLine[i].parent.gameObject);
            BoxCollider bc = HeadLine[i].parent.GetComponent<BoxCollider>();
            bc.center = new Vector3(0, 25, 0);
            bc.size += new Vector3(50, 45, 0);
        }
    }

    //充值界面转动
    //拖动容器
    private void MoveForRecharOne()
    {
        // Springs the recharge scroll panel 0.2 units to the right, and MoveForRecharTwo springs
        // it back 0.2 seconds later; that method is reached by name through Invoke.
        Debug.Log("MoveForRecharOne");
        RecharGrid.parent.GetComponent<SpringPanel>().target = RecharGrid.parent.localPosition + new Vector3(0.2f, 0f, 0f);
        RecharGrid.parent.GetComponent<SpringPanel>().enabled = true;
        Invoke("MoveForRecharTwo", 0.2f);
    }
    private void MoveForRecharTwo()
    {
        RecharGrid.parent.GetComponent<SpringPanel>().target = RecharGrid.parent.localPosition - new Vector3(0.2f, 0f, 0f);
        RecharGrid.parent.GetComponent<SpringPanel>().enabled = true;
    }

    #region 优化加载
    //优化加载代码
    //加载所有宠物资源
    private void LoadAllHeroPic()
    {      
        // Called once from Start; a second call would append every key again. It fills theHeroID,
        // builds the hero grid for the current filter, then starts the one-at-a-time atlas loading
        // chain.
        Dictionary<int, HeroBriefInfo>.KeyCollection TheKeys = UIPlayerGlobal.AllTYHeroList.Keys;
        foreach (int one in TheKeys)
        {
            theHeroID.Add(one);
        }     
        UpdateAllHeroInfo(NowHeroType);
        LoadOneHero();
    }
    //加载一个宠物
    public void LoadOneHero()
    {
        // Maps the running counter NowHeroCount to an ID: promoted IDs first, then heroes in
        // theHeroID order. Example: with 2 promoted entries and 10 heroes, counts 0 and 1 load
        // promoted IDs, counts 2 to 11 load theHeroID[0] to theHeroID[9], and count 12 returns
        // without loading. A cached atlas calls CreateOneHero at once; a missing one calls it when
        // LoadMoreResources completes.
        int HeroID = 0;
        if (NowHeroCount < UIGlobal.PromoHeroSkinIDList.Count)
        {
            HeroID = UIGlobal.PromoHeroSkinIDList[NowHeroCount];
        }
        else if (NowHeroCount >= UIGlobal.PromoHeroSkinIDList.Count && NowHeroCount < theHeroID.Count + UIGlobal.PromoHeroSkinIDList.Count)
        {
            // The HeroID of the dictionary value is used here, not the key itself.
            HeroID = UIPlayerGlobal.AllTYHeroList[theHeroID[NowHeroCount - UIGlobal.PromoHeroSkinIDList.Count]].HeroID;
        }
        else
        {
            return;
        }
        UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + HeroID.ToString());
        if (ReTemAtlas == null)
        {
            PublicUI.LoadMoreResources("Hero" + HeroID, CreateOneHero);
        }
        else
        {
            CreateOneHero();
        }
    }
    #endregion

    //点击箱子选择类型
    void OnClickLeftHeroSele(GameObject Obj)
    {
        UIGlobal.PlaySE(300001);
        // The first character of the tab's name becomes the filter; 8 takes the unowned-only path
        // and every other value goes through the bitmask filter.
        if (byte.TryParse(Obj.name.Substring(0, 1),out NowHeroType))
        {
            if (NowHeroType == 8)
                UpdateUnOwnHero();
            else
                UpdateAllHeroInfo(NowHeroType);
            UpdateNowHeroType();
        }
    }
    #region 宠物界面
    //根据分类排序->统一处理
    private void UpdateUnOwnHero()
    {
        // Same cell filling as UpdateAllHeroInfo, but only heroes the player does not own stay
        // visible, and owned ones are hidden and skipped. Missing cells are created first so that
        // every ID has one, and cells beyond theHeroID are hidden.
        HeroBriefInfo TheInfo = null;
        if (theHeroID.Count > HeroObjList.Count)
        {
            for (int i = HeroObjList.Count; i < theHeroID.Count; i++)
                CreateHero(i);
        }

        for (int i = 0; i < HeroObjList.Count; i++)
        {
            if (i < theHeroID.Count)
            {
                TheInfo = UIPlayerGlobal.AllTYHeroList[theHeroID[i]];
                if (!TheInfo.IsOwn)
                    HeroObjList[i].SetActive(true);
                else
                {
                    HeroObjList[i].SetActive(false);
                    continue;
                }
                int id = TheInfo.HeroID;
                UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + id.ToString());
                if (ReTemAtlas != null)
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + id.ToString();
                    HeroObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                }
                HeroObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                if (TheInfo.IsOwn)
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().hover = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().pressed = Color.grey;
                }
                else
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().hover = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().pressed = Color.white;
                }
                Transform markTran = HeroObjList[i].transform.FindChild("mark").transform;
                markTran.FindChild("New").gameObject.SetActive(TheInfo.IsNew);
                markTran.FindChild("Free").gameObject.SetActive(TheInfo.ISFree);
                markTran.FindChild("NewSkin").gameObject.SetActive(TheInfo.SkinIsNew);
                UIGlobal.ToGride(markTran.FindChild("NewSkin").gameObject);
                HeroObjList[i].transform.FindChild("Name").GetComponent<UILabel>().text = TheInfo.HeroName;
                // Owned heroes whose BuyHerosLife entry is not 255 show "(N" + message 545 + ")",
                // so 7 gives "(7…)"; a value of 255 hides the label. BuyHerosLife must hold an
                // entry for each owned hero's ID.
                if (TheInfo.IsOwn && UIRoomGlobal.BuyHerosLife[TheInfo.HeroID] != 255)
                {
                    HeroObjList[i].transform.FindChild("ExperienceDay").GetComponent<UILabel>().text = "(" + UIRoomGlobal.BuyHerosLife[TheInfo.HeroID] + UIGlobal.GetMessageStr(545) + ")";
                    HeroObjList[i].transform.FindChild("ExperienceDay").gameObject.SetActive(true);
                }
                else
                {
                    HeroObjList[i].transform.FindChild("ExperienceDay").gameObject.SetActive(false);
                }
                HeroInfo SeleHeroInfo = null;
                if (!UIGlobal.AllTYHeroInfo.TryGetValue(id, out SeleHeroInfo))
                    return;
                // The Off mark appears when either the gold or the cash price differs from its
                // original.
                markTran.FindChild("Off").gameObject.SetActive(SeleHeroInfo.HeroPriceOfMoney == SeleHeroInfo.HeroPriceOfOGold && SeleHeroInfo.HeroPriceOfTicket == SeleHeroInfo.HeroPriceOfOCash ? false : true);
                UIGlobal.ToGride(markTran.FindChild("Off").gameObject);
                HeroObjList[i].transform.FindChild("Price").FindChild("CoinText").GetComponent<UILabel>().text = SeleHeroInfo.HeroPriceOfMoney.ToString();
                HeroObjList[i].transform.FindChild("Price").FindChild("XiyouCoinText").GetComponent<UILabel>().text = SeleHeroInfo.HeroPriceOfTicket.ToString();
                UILabel OriginalCash = HeroObjList[i].transform.FindChild("Price").FindChild("CashLab").GetComponent<UILabel>();
                UILabel OriginalCoin = HeroObjList[i].transform.FindChild("Price").FindChild("CoinLab").GetComponent<UILabel>();

                if (SeleHeroInfo.HeroPriceOfMoney == SeleHeroInfo.HeroPriceOfOGold)
                {
                    OriginalCoin.gameObject.SetActive(false);
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalCoin.gameObject.SetActive(true);
                    OriginalCoin.text = "[s]" + SeleHeroInfo.HeroPriceOfOGold + "[/s]";
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }

                if (SeleHeroInfo.HeroPriceOfTicket == SeleHeroInfo.HeroPriceOfOCash)
                    OriginalCash.gameObject.SetActive(false);
                else
                {
                    OriginalCash.gameObject.SetActive(true);
                    OriginalCash.text = "[s]" + SeleHeroInfo.HeroPriceOfOCash + "[/s]";
                }
                UILabel getLabel = HeroObjList[i].transform.FindChild("GetLab").GetComponent<UILabel>();

                // GetPath 2 hides the price block and shows message 567 instead; GetPath 1 and
                // every other value show the prices with an empty label.
                switch(TheInfo.GetPath)
                {
                    case 1:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                    case 2:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(false);
                            getLabel.text = UIGlobal.GetMessageStr(567);
                            break;
                        }
                    default:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                }

            }
            else
            {
                HeroObjList[i].SetActive(false);
            }
        }
        // HeroObjList[0] is the template, which is always present even when theHeroID is empty;
        // ResetPosition then scrolls the view back to its start after filtering.
        UIGlobal.ToGride(HeroObjList[0]);
        HeroView.ResetPosition();
    }

    //点击箱子选择类型
    void OnClickLeftSkinSele(GameObject Obj)
    {
        // Same flow as the hero filter tabs, applied to the skin grid and NowSkinType.
        UIGlobal.PlaySE(300001);
        if (byte.TryParse(Obj.name.Substring(0, 1),out NowSkinType))
        {
            if (NowSkinType == 8)
                UpdateUnOwnSkin();
            else
                UpdateAllSkinInfo(NowSkinType);
            UpdateNowSkinType();
        }
    }

    /// <summary>
    /// Highlights only the tab whose index equals NowSkinType. The loop runs over SkinTypeSele, so
    /// SkinTyLab must be at least as long.
    /// </summary>
    private void UpdateNowSkinType()
    {
        for (int i = 0; i < SkinTypeSele.Length; i++)
        {
            if (i == NowSkinType)
            {
                SkinTypeSele[i].SetActive(true);
                SkinTyLab[i].color = UIColorGlobal.WhiteColor;
            }
            else
            {
                SkinTypeSele[i].SetActive(false);
                SkinTyLab[i].color = UIColorGlobal.GrayColor;
            }
        }
    }
    /// <summary>
    /// Highlights only the tab whose index equals NowHeroType. The loop runs over HeroTypeSele, so
    /// HeroTyLab must be at least as long.
    /// </summary>
    private void UpdateNowHeroType()
    {
        for (int i = 0; i < HeroTypeSele.Length; i++)
        {
            if (i == NowHeroType)
            {
                HeroTypeSele[i].SetActive(true);
                HeroTyLab[i].color = UIColorGlobal.WhiteColor;
            }
            else
            {
                HeroTypeSele[i].SetActive(false);
                HeroTyLab[i].color = UIColorGlobal.GrayColor;
            }
        }
    }
    /// <summary>
    /// Rebuilds every hero cell for a filter type. Missing cells are cloned first, cells beyond
    /// theHeroID are hidden, and for each visible cell it sets the icon, the owned or unowned
    /// colours, the marks, the remaining-days label, the current and original prices, and the
    /// GetPath display.
    /// </summary>
    private void UpdateAllHeroInfo(byte type)
    {
        HeroBriefInfo TheInfo = null;
        //process the no need create id
        #region now new hero Id number < old Id number and create a delta hero
        if (theHeroID.Count > HeroObjList.Count)
        {
            for (int i = HeroObjList.Count; i < theHeroID.Count; i++)
                CreateHero(i);
        }
        #endregion
        // Type 0 means no filter. Type t from 1 to 7 becomes the single bit 1 << (t - 1). Example:
        // type 3 gives mask 4, so a HeroType of 6 (bits 2 and 4) passes, while a HeroType of 1
        // fails and its cell is hidden.
        byte named = (type > 0) ? (byte)(1 << (type - 1)) : (byte)0;

        for (int i = 0; i < HeroObjList.Count; i++)
        {
            if (i < theHeroID.Count)
            {
                TheInfo = UIPlayerGlobal.AllTYHeroList[theHeroID[i]];
                if ((named > 0 && (named & TheInfo.HeroType) > 0) || named == 0)
                    HeroObjList[i].SetActive(true);
                else
                {
                    HeroObjList[i].SetActive(false);
                    continue;
                }
                int id = TheInfo.HeroID;
                UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + id.ToString());
                if (ReTemAtlas != null)
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + id.ToString();
                    HeroObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                }
                HeroObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                // Owned heroes are drawn white and darken when pressed; unowned heroes are drawn
                // grey and lighten when pressed.
                if (TheInfo.IsOwn)
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().hover = Color.white;
                    HeroObjList[i].transform.GetComponent<UIButton>().pressed = Color.grey;
                }
                else
                {
                    HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().hover = Color.grey;
                    HeroObjList[i].transform.GetComponent<UIButton>().pressed = Color.white;
                }
                Transform markTran = HeroObjList[i].transform.FindChild("mark").transform;
                markTran.FindChild("New").gameObject.SetActive(TheInfo.IsNew);
                markTran.FindChild("Free").gameObject.SetActive(TheInfo.ISFree);
                markTran.FindChild("NewSkin").gameObject.SetActive(TheInfo.SkinIsNew);
                UIGlobal.ToGride(markTran.FindChild("NewSkin").gameObject);
                HeroObjList[i].transform.FindChild("Name").GetComponent<UILabel>().text = TheInfo.HeroName;
                if (TheInfo.IsOwn && UIRoomGlobal.BuyHerosLife[TheInfo.HeroID] != 255)
                {
                    HeroObjList[i].transform.FindChild("ExperienceDay").GetComponent<UILabel>().text = "(" + UIRoomGlobal.BuyHerosLife[TheInfo.HeroID] + UIGlobal.GetMessageStr(545) + ")";
                    HeroObjList[i].transform.FindChild("ExperienceDay").gameObject.SetActive(true);
                }
                else
                {
                    HeroObjList[i].transform.FindChild("ExperienceDay").gameObject.SetActive(false);
                }
                HeroInfo SeleHeroInfo;
                if (!UIGlobal.AllTYHeroInfo.TryGetValue(id, out SeleHeroInfo))
                    return;
                markTran.FindChild("Off").gameObject.SetActive(SeleHeroInfo.HeroPriceOfMoney == SeleHeroInfo.HeroPriceOfOGold && SeleHeroInfo.HeroPriceOfTicket == SeleHeroInfo.HeroPriceOfOCash ? false : true);
                UIGlobal.ToGride(markTran.FindChild("Off").gameObject);
                HeroObjList[i].transform.FindChild("Price").FindChild("CoinText").GetComponent<UILabel>().text = SeleHeroInfo.HeroPriceOfMoney.ToString();
                HeroObjList[i].transform.FindChild("Price").FindChild("XiyouCoinText").GetComponent<UILabel>().text = SeleHeroInfo.HeroPriceOfTicket.ToString();
                UILabel OriginalCash = HeroObjList[i].transform.FindChild("Price").FindChild("CashLab").GetComponent<UILabel>();
                UILabel OriginalCoin = HeroObjList[i].transform.FindChild("Price").FindChild("CoinLab").GetComponent<UILabel>();

                if (SeleHeroInfo.HeroPriceOfMoney == SeleHeroInfo.HeroPriceOfOGold)
                {
                    OriginalCoin.gameObject.SetActive(false);
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalCoin.gameObject.SetActive(true);
                    OriginalCoin.text = "[s]" + SeleHeroInfo.HeroPriceOfOGold + "[/s]";
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }

                if (SeleHeroInfo.HeroPriceOfTicket == SeleHeroInfo.HeroPriceOfOCash)
                    OriginalCash.gameObject.SetActive(false);
                else
                {
                    OriginalCash.gameObject.SetActive(true);
                    OriginalCash.text = "[s]" + SeleHeroInfo.HeroPriceOfOCash + "[/s]";
                }
                
                UILabel getLabel = HeroObjList[i].transform.FindChild("GetLab").GetComponent<UILabel>();

                switch (TheInfo.GetPath)
                {
                    case 1:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                    case 2:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(false);
                            getLabel.text = UIGlobal.GetMessageStr(567);
                            break;
                        }
                    default:
                        {
                            HeroObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                }
            }
            else
            {
                HeroObjList[i].SetActive(false);
            }
        }
        UIGlobal.ToGride(HeroObjList[0]);
        HeroView.ResetPosition();
    }
    #endregion

    #region 皮肤界面
    //根据分类排序->统一处理
    private void UpdateUnOwnSkin()
    {
        // Unowned-only skin view. It follows UpdateUnOwnHero, with these differences: the Free
        // mark is always hidden, the New and NewSkin marks both follow IsNew, the subtitle shows
        // SkinName, and all prices come from the skin record itself.
        HeroSkinInfo TheInfo = null;
        if (theSkinID.Count > SkinObjList.Count)
        {
            for (int i = SkinObjList.Count; i < theSkinID.Count; i++)
                CreateSkin(i);
        }

        for (int i = 0; i < SkinObjList.Count; i++)
        {
            if (i < theSkinID.Count)
            {
                TheInfo = UIPlayerGlobal.AllTYHeroSkins[theSkinID[i]];
                if (!TheInfo.IsOwn)
                    SkinObjList[i].SetActive(true);
                else
                {
                    SkinObjList[i].SetActive(false);
                    continue;
                }
                int id = TheInfo.SkinID;
                UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + id.ToString());
                if (ReTemAtlas != null)
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + id.ToString();
                    SkinObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                }
                SkinObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                if (TheInfo.IsOwn)
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().hover = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().pressed = Color.grey;
                }
                else
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().hover = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().pressed = Color.white;
                }
                Transform markTran = SkinObjList[i].transform.FindChild("mark").transform;
                markTran.FindChild("New").gameObject.SetActive(TheInfo.IsNew);
                markTran.FindChild("Free").gameObject.SetActive(false);
                markTran.FindChild("NewSkin").gameObject.SetActive(TheInfo.IsNew);
                UIGlobal.ToGride(markTran.FindChild("NewSkin").gameObject);
                SkinObjList[i].transform.FindChild("Name").GetComponent<UILabel>().text = TheInfo.HeroName;
                SkinObjList[i].transform.FindChild("SName").GetComponent<UILabel>().text = TheInfo.SkinName;
                markTran.FindChild("Off").gameObject.SetActive(TheInfo.SkinGold == TheInfo.HeroPriceOfOGold && TheInfo.SkinCash == TheInfo.HeroPriceOfOCash ? false : true);
                UIGlobal.ToGride(markTran.FindChild("Off").gameObject);
                SkinObjList[i].transform.FindChild("Price").FindChild("CoinText").GetComponent<UILabel>().text = TheInfo.SkinGold.ToString();
                SkinObjList[i].transform.FindChild("Price").FindChild("XiyouCoinText").GetComponent<UILabel>().text = TheInfo.SkinCash.ToString();
                UILabel OriginalCash = SkinObjList[i].transform.FindChild("Price").FindChild("CashLab").GetComponent<UILabel>();
                UILabel OriginalCoin = SkinObjList[i].transform.FindChild("Price").FindChild("CoinLab").GetComponent<UILabel>();

                if (TheInfo.SkinGold == TheInfo.HeroPriceOfOGold)
                {
                    OriginalCoin.gameObject.SetActive(false);
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalCoin.gameObject.SetActive(true);
                    OriginalCoin.text = "[s]" + TheInfo.HeroPriceOfOGold + "[/s]";
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }
                // A skin with a gold price of 0 hides only its gold amount; the cash price stays
                // visible.
                if (TheInfo.SkinGold == 0)
                    SkinObjList[i].transform.FindChild("Price").FindChild("CoinText").gameObject.SetActive(false);
                if (TheInfo.SkinCash == TheInfo.HeroPriceOfOCash)
                    OriginalCash.gameObject.SetActive(false);
                else
                {
                    OriginalCash.gameObject.SetActive(true);
                    OriginalCash.text = "[s]" + TheInfo.HeroPriceOfOCash + "[/s]";
                }
                
                UILabel getLabel = SkinObjList[i].transform.FindChild("GetLab").GetComponent<UILabel>();

                switch (TheInfo.GetPath)
                {
                    case 1:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                    case 2:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(false);
                            getLabel.text = UIGlobal.GetMessageStr(567);
                            break;
                        }
                    default:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                }
            }
            else
            {
                SkinObjList[i].SetActive(false);
            }
        }
        UIGlobal.ToGride(SkinObjList[0]);
        SkinView.ResetPosition();
    }

    /// <summary>
    /// Bitmask filter for skins. Type t from 1 to 7 tests bit 1 &lt;&lt; (t - 1) against the skin's
    /// type field, and type 0 shows every skin. Cell filling matches UpdateUnOwnSkin.
    /// </summary>
    private void UpdateAllSkinInfo(byte type)
    {
        HeroSkinInfo TheInfo = null;
        //process the no need create id
        #region now new hero Id number < old Id number and create a delta hero
        if (theSkinID.Count > SkinObjList.Count)
        {
            for (int i = SkinObjList.Count; i < theSkinID.Count; i++)
                CreateSkin(i);
        }
        #endregion
        byte named = (type > 0) ? (byte)(1 << (type - 1)) : (byte)0;

        for (int i = 0; i < SkinObjList.Count; i++)
        {
            if (i < theSkinID.Count)
            {
                TheInfo = UIPlayerGlobal.AllTYHeroSkins[theSkinID[i]];
                if ((named > 0 && (named & TheInfo.type) > 0) || named == 0)
                    SkinObjList[i].SetActive(true);
                else
                {
                    SkinObjList[i].SetActive(false);
                    continue;
                }
                int id = TheInfo.SkinID;
                UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + id.ToString());
                if (ReTemAtlas != null)
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + id.ToString();
                    SkinObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                }
                SkinObjList[i].transform.GetComponent<UIButton>().normalSprite = "Hero" + id.ToString();
                if (TheInfo.IsOwn)
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().hover = Color.white;
                    SkinObjList[i].transform.GetComponent<UIButton>().pressed = Color.grey;
                }
                else
                {
                    SkinObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().hover = Color.grey;
                    SkinObjList[i].transform.GetComponent<UIButton>().pressed = Color.white;
                }
                Transform markTran = SkinObjList[i].transform.FindChild("mark").transform;
                markTran.FindChild("New").gameObject.SetActive(TheInfo.IsNew);
                markTran.FindChild("Free").gameObject.SetActive(false);
                markTran.FindChild("NewSkin").gameObject.SetActive(TheInfo.IsNew);
                UIGlobal.ToGride(markTran.FindChild("NewSkin").gameObject);
                SkinObjList[i].transform.FindChild("Name").GetComponent<UILabel>().text = TheInfo.HeroName;
                SkinObjList[i].transform.FindChild("SName").GetComponent<UILabel>().text = TheInfo.SkinName;
                markTran.FindChild("Off").gameObject.SetActive(TheInfo.SkinGold == TheInfo.HeroPriceOfOGold && TheInfo.SkinCash == TheInfo.HeroPriceOfOCash ? false : true);
                UIGlobal.ToGride(markTran.FindChild("Off").gameObject);
                SkinObjList[i].transform.FindChild("Price").FindChild("CoinText").GetComponent<UILabel>().text = TheInfo.SkinGold.ToString();
                SkinObjList[i].transform.FindChild("Price").FindChild("XiyouCoinText").GetComponent<UILabel>().text = TheInfo.SkinCash.ToString();
                UILabel OriginalCash = SkinObjList[i].transform.FindChild("Price").FindChild("CashLab").GetComponent<UILabel>();
                UILabel OriginalCoin = SkinObjList[i].transform.FindChild("Price").FindChild("CoinLab").GetComponent<UILabel>();
                if (TheInfo.SkinGold == TheInfo.HeroPriceOfOGold)
                {
                    OriginalCoin.gameObject.SetActive(false);
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(true);
                }
                else
                {
                    OriginalCoin.gameObject.SetActive(true);
                    OriginalCoin.text = "[s]" + TheInfo.HeroPriceOfOGold + "[/s]";
                    OriginalCash.transform.FindChild("O_PriceTitle").gameObject.SetActive(false);
                }
                if (TheInfo.SkinGold == 0)
                    SkinObjList[i].transform.FindChild("Price").FindChild("CoinText").gameObject.SetActive(false);
                if (TheInfo.SkinCash == TheInfo.HeroPriceOfOCash)
                    OriginalCash.gameObject.SetActive(false);
                else
                {
                    OriginalCash.gameObject.SetActive(true);
                    OriginalCash.text = "[s]" + TheInfo.HeroPriceOfOCash + "[/s]";
                }

                UILabel getLabel = SkinObjList[i].transform.FindChild("GetLab").GetComponent<UILabel>();

                switch (TheInfo.GetPath)
                {
                    case 1:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                    case 2:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(false);
                            getLabel.text = UIGlobal.GetMessageStr(567);
                            break;
                        }
                    default:
                        {
                            SkinObjList[i].transform.FindChild("Price").gameObject.SetActive(true);
                            getLabel.text = string.Empty;
                            break;
                        }
                }

            }
            else
            {
                SkinObjList[i].SetActive(false);
            }
        }
        UIGlobal.ToGride(SkinObjList[0]);
        SkinView.ResetPosition();
    }
    #endregion
    //实例化一个英雄
    void CreateOneHero()
    {
        // One step of the loading chain, run after the atlas for NowHeroCount is ready. It patches
        // the promoted cell or the hero cell, advances the counter, and marks LoadFinished after
        // the last entry. It then either loads the next atlas (Loading) or carries out a deferred
        // hero view or close. After a deferred action the state becomes Waiting, which stops the
        // chain until OnOpenGoonLoading resumes it.
        if (NowHeroCount < UIGlobal.PromoHeroSkinIDList.Count)
        {
            UpdateOneProHero(NowHeroCount);
        }
        else if (NowHeroCount < theHeroID.Count + UIGlobal.PromoHeroSkinIDList.Count)//还有宠物件加载
        {
            if (NowHeroCount - UIGlobal.PromoHeroSkinIDList.Count > HeroObjList.Count)//如果当前的数量大于实例化出来的数量，则预制一个出来
                CreateHero(NowHeroCount - UIGlobal.PromoHeroSkinIDList.Count);
            // The hero index is the counter minus the promoted count. Example: 2 promoted entries
            // and a counter of 5 update HeroObjList[3].
            UpdateHero(NowHeroCount - UIGlobal.PromoHeroSkinIDList.Count);
            UIGlobal.ToGride(HeroModel);
        }
        NowHeroCount++;
        if (NowHeroCount == theHeroID.Count + UIGlobal.PromoHeroSkinIDList.Count)
        {
            NowShopState = HeroShopState.LoadFinished;
        }
        switch (NowShopState)
        {
            case HeroShopState.Loading:
                {
                    LoadOneHero();//继续加载宠物
                    break;
                }
            case HeroShopState.GoOpenViewHero:
                {
                    NowShopState = HeroShopState.Waiting;
                    OpenViewHeroInfo();
                    break;
                }
            case HeroShopState.GoCloseShop:
                {
                    NowShopState = HeroShopState.Waiting;
                    CloseShopUI();
                    break;
                }
            case HeroShopState.LoadFinished:
                {
                    break;
                }
        }
    }
    //更新金币显示
    public void UpdatePersonalInfoPanel()
    {
        // Rebuilds the hero grid with the current filter so that changes in ownership, marks and
        // prices are shown.
        UpdateAllHeroInfo(NowHeroType);
    }

    //实例化一个宠物的预制器
    private void CreateHero(int index)
    {
        // Clones HeroModel under HeroGrid and appends it. Callers pass index equal to the current
        // list count, so the clone's name prefix matches its list position.
        GameObject Hero = Instantiate(HeroModel) as GameObject;
        Hero.transform.parent = HeroShop.transform.FindChild("HeroGrid");
        Hero.transform.localScale = HeroModel.transform.localScale;
        Hero.transform.localPosition = HeroModel.transform.localPosition;
        Hero.name = UIGlobal.GetGameObjName("Hero", index, UIPlayerGlobal.AllTYHeroList.Count);
        HeroObjList.Add(Hero);
    }

    //实例化一个宠物的预制器
    private void CreateSkin(int index)
    {
        // Clones SkinModel beside the template and appends it. As with CreateHero, the index
        // should equal the current list count.
        GameObject Hero = Instantiate(SkinModel) as GameObject;
        Hero.transform.parent = SkinModel.transform.parent;
        Hero.transform.localScale = SkinModel.transform.localScale;
        Hero.transform.localPosition = SkinModel.transform.localPosition;
        Hero.name = UIGlobal.GetGameObjName("Skin", index, UIPlayerGlobal.AllTYHeroSkins.Count);
        SkinObjList.Add(Hero);
    }

    //更新圈圈部分显示
    private void UpdateHero(int index)
    {
        // Icon-only refresh once an atlas has loaded. The cell is bounds-checked, but
        // theHeroID[index] must already be valid.
        int HeroID = theHeroID[index];
        UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + HeroID.ToString());
        if (ReTemAtlas != null)
            if (HeroObjList.Count > index && HeroObjList[index] != null)
            {
                HeroObjList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
                HeroObjList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + HeroID.ToString();
            }
    }

    //更新圈圈部分显示
    private void UpdateSkin(int index)
    {
        // Icon-only refresh for a skin cell; index must be valid for both theSkinID and
        // SkinObjList.
        int HeroID = theSkinID[index];
        UIAtlas ReTemAtlas = PublicUI.GetAtlas("Hero" + HeroID.ToString());
        if (ReTemAtlas != null)
        {
            SkinObjList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().atlas = ReTemAtlas;
            SkinObjList[index].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().spriteName = "Hero" + HeroID.ToString();
        }
    }

    #region 点击宠物界面
    /// <summary>
    /// Uses the first three characters of the name as the hero index. While the loader is busy, the
    /// request is only recorded in NowShopState and CreateOneHero opens the view after the current
    /// atlas; otherwise the view opens at once.
    /// </summary>
    public void OnClickHero(GameObject Sender)
    {
        UIGlobal.PlaySE(300019);
        int index = int.Parse(Sender.name.Substring(0, 3));
        ChooseHeroID = theHeroID[index];

        if (NowShopState == HeroShopState.Loading)
        {
            NowShopState = HeroShopState.GoOpenViewHero;
        }
        else
        {
            OpenViewHeroInfo();
        }
    }

    /// <summary>
    /// Same deferral as OnClickHero, but the name prefix indexes PromoHeroSkinIDList, so the chosen
    /// ID may be a skin ID above 10000.
    /// </summary>
    public void OnClickProHero(GameObject Sender)
    {
        UIGlobal.PlaySE(300019);
        int index = int.Parse(Sender.name.Substring(0, 3));
        ChooseHeroID = UIGlobal.PromoHeroSkinIDList[index];

        if (NowShopState == HeroShopState.Loading)
        {
            NowShopState = HeroShopState.GoOpenViewHero;
        }
        else
        {
            OpenViewHeroInfo();
        }
    }

    /// <summary>
    /// Same deferral as OnClickHero, using the name prefix as an index into theSkinID.
    /// </summary>
    public void OnClickSkin(GameObject Sender)
    {
        UIGlobal.PlaySE(300019);
        int index = int.Parse(Sender.name.Substring(0, 3));
        ChooseHeroID = theSkinID[index];

        if (NowShopState == HeroShopState.Loading)
        {
            NowShopState = HeroShopState.GoOpenViewHero;
        }
        else
        {
            OpenViewHeroInfo();
        }
    }
    private void OpenViewHeroInfo()
    {
        // The chosen ID is passed through UIGlobal.HallChooseHeroID before the global UI is asked
        // to open the hero view.
        UIGlobal.HallChooseHeroID = ChooseHeroID;
        UIGlobal.GUIOnViewHeroInfo();
    }

    //获取宠物成功后页面状态
    public void GetHeroResult(int HeroID)
    {
        // Linear search for the obtained hero, then its cell switches to the owned white colour
        // scheme. An ID that is not found leaves i equal to theHeroID.Count, and the bound check
        // below decides whether any cell changes.
        int i = 0;
        for (i = 0; i < theHeroID.Count; i++)
        {
            if (HeroID == theHeroID[i])
                break;
        }
        //更改状态颜色
        if (i < HeroObjList.Count)
        {
            HeroObjList[i].transform.FindChild("IconPanel").FindChild("HeroIcon").GetComponent<UISprite>().color = Color.white;
            HeroObjList[i].transform.GetComponent<UIButton>().defaultColor = Color.white;
            HeroObjList[i].transform.GetComponent<UIButton>().hover = Color.white;
            HeroObjList[i].transform.GetComponent<UIButton>().pressed = Color.grey;
        }
    }
    #endregion

    //////////////////////////////////////////////
    //---------------------定义物品界面
    ///////////////////////////////
    //更新列表
    public void UpdateThingsConsume()
    {
        // Rebuilds the consumables page from the cache: it clones rows up to the new count or
        // hides the surplus, fills every row, and selects the first item. An empty list clears the
        // detail area and hides the highlight. The row count follows the cache count exactly.
        consumsShop = HallConsumShopCache.ShopConsums;
        int count = consumsShop.Count;
        //生成多余物体
        if (ThingsObjList.Count < count)
        {
            for (int i = ThingsObjList.Count; i < count; i++)
                CreateOneThing(i);
        }
        //隐藏多余物体
        else
        {
            for (int i = count; i < ThingsObjList.Count; i++)
            {
                ThingsObjList[i].SetActive(false);
            }
        }
        for (int i = 0; i < count; i++)
        {
            UpdateOneThing(i);
        }
        UIGlobal.ToGride(ThingsModel);
        if (count > 0)
        {
            selectedConsum = consumsShop[0];
            // Vector3.zero places the highlight on the first row, at the grid's own position.
            SetSelePos(Vector3.zero);
            UpdateThingsDescribe();
        }
        else
        {
            selectedConsum = null;
            UpdateThingsDescribe();
            Sele.SetActive(false);
        }
    }
    //生成一个物品
    private void CreateOneThing(int index)
    {
        // consumsShop must already be assigned, because the generated name uses its count.
        GameObject Obj = Instantiate(ThingsModel) as GameObject;
        Obj.transform.parent = ThingsModel.transform.parent;
        Obj.transform.localScale = ThingsModel.transform.localScale;
        Obj.name = UIGlobal.GetGameObjName("Tool", index, consumsShop.Count);
        Obj.SetActive(true);
        ThingsObjList.Add(Obj);
    }
    //更新一个物品的信息
    private void UpdateOneThing(int index)
    {
        // Fills one row. A null Item gives an empty name and icon. The Limit block shows for every
        // limit type except LimitLifeTime. Each price label shows only when its price is non-zero,
        // so a currency the item is not sold for stays hidden.
        Transform tran = ThingsObjList[index].transform;
        tran.FindChild("Name").GetComponent<UILabel>().text = consumsShop[index].Item == null ? string.Empty : consumsShop[index].Item.Name;
        tran.FindChild("ThingIcon").GetComponent<UISprite>().spriteName = consumsShop[index].Item == null ? string.Empty : "Things" + consumsShop[index].Item.IconID;
        tran.FindChild("New").gameObject.SetActive(consumsShop[index].IsNew);
        Transform limitTran = tran.FindChild("Limit");
        if (consumsShop[index].limitType != UICache.LimitConsumType.LimitLifeTime)
        {
            limitTran.FindChild("Count").GetComponent<UILabel>().text = consumsShop[index].LimitCount.ToString();
            limitTran.FindChild("unit").GetComponent<UILabel>().text = consumsShop[index].limitUnit;
            limitTran.gameObject.SetActive(true);
        }
        else
        {
            limitTran.gameObject.SetActive(false);
        }
        Transform priceTran = tran.FindChild("Price");
        UILabel Coin = priceTran.FindChild("Coin").GetComponent<UILabel>();
        UILabel Cash = priceTran.FindChild("Cash").GetComponent<UILabel>();
        if (consumsShop[index].GameCoin != 0)
        {
            Coin.gameObject.SetActive(true);
            Coin.text = consumsShop[index].GameCoin.ToString();
        }
        else
        {
            Coin.gameObject.SetActive(false);
        }
        if (consumsShop[index].VirtualCoin != 0)
        {
            Cash.gameObject.SetActive(true);
            Cash.text = consumsShop[index].VirtualCoin.ToString();
        }
        else
        {
            Cash.gameObject.SetActive(false);
        }
        UIGlobal.ToGride(Cash.gameObject);
    }

    //点击到物体
    public void OnClickThings(GameObject Sender)
    {
        // int.Parse throws on a name that does not start with three digits; an index outside
        // consumsShop is ignored.
        int index = int.Parse(Sender.name.Substring(0, 3));
        if (index >= 0 && index < consumsShop.Count)
        {
            selectedConsum = consumsShop[index];
            SetSelePos(Sender.transform.localPosition);
            UpdateThingsDescribe();
        }
    }
    //点击到购买按扭
    public void OnClickBuy()
    {
        // Sends the purchase with the dialog's currency and quantity, then hides the dialog right
        // away; shortfalls come back through OnLackGameCoin or OnLackVirtualCoin.
        UIGlobal.PlaySE(300001);
        if (!isCashBuy)
            HallConsumShopCache.BuyHallConsum(selectedConsum, false, BuyNum);
        else
            HallConsumShopCache.BuyHallConsum(selectedConsum, true, BuyNum);
        BuyPanel.SetActive(false);
    }
    public void OnClickThingsBack()
    {
        UIGlobal.PlaySE(300034);
    }
    /// <summary>
    /// A gold shortfall only shows a notice bar, whereas a cash shortfall (OnLackVirtualCoin) opens
    /// the NoGoldMessage alert.
    /// </summary>
    private void OnLackGameCoin()
    {
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(531), null);
    }

    private void OnLackVirtualCoin()
    {
        NoGoldLabel.text = UIGlobal.GetMessageStr(532);
        NoGoldMessage.OpenMessageWindow();
    }


    //////////////////////////////////////////////////
    ///////////////////////
    //设置 选中的位置
    private void SetSelePos(Vector3 SeleObjSele)
    {
        // Row positions are relative to the grid, so the grid's own local position is added to
        // place the highlight in the same space as the rows.
        Sele.transform.localPosition = SeleObjSele + ThingsGridTran.localPosition;
        if (!Sele.activeSelf)
        {
            Sele.SetActive(true);
        }
    }

    //点击+
    private void OnClickAdd()
    {
        // The + button stops at Max; UpdateThingsBuy also greys it out when that limit is reached.
        UIGlobal.PlaySE(300001);
        if (BuyNum < Max)
        {
            BuyNum++;
            UpdateThingsBuy();
        }
    }
    //点击-
    private void OnClickDec()
    {
        // The - button never goes below 1.
        UIGlobal.PlaySE(300001);
        if (BuyNum > 1)
        {
            BuyNum--;
            UpdateThingsBuy();
        }
    }
    //点击最大
    private void OnClickMax()
    {
        // Jumps straight to Max; nothing is refreshed if the quantity is already there.
        UIGlobal.PlaySE(300001);
        if (BuyNum != Max)
        {
            BuyNum = (Byte)Max;
            UpdateThingsBuy();
        }
    }

    //金币购买 
    private void OnClickCoinBuy()
    {
        // Opening the dialog with either currency resets the quantity to 1 before UpdateThingsBuy
        // clamps it.
        UIGlobal.PlaySE(300001);
        isCashBuy = false;
        BuyNum=1;
        UpdateThingsBuy();
    }
    //钻石购买
    private void OnClickCashBuy()
    {
        UIGlobal.PlaySE(300001);
        isCashBuy = true;
        BuyNum = 1;
        UpdateThingsBuy();
    }
    //根据拥有数量更新最大值
    public void UpdateThingsBuy()
    {
        // Recomputes Max as balance divided by unit price, capped at 255, then clamps BuyNum and
        // refreshes the icons, labels and button states. Example: 1000 gold at 30 each gives Max
        // 33; a BuyNum of 40 is cut to 33 and the total shows 990. With 20 gold, Max is 0 and
        // BuyNum becomes 0.
        HallConsum hc=null;
        int price;
        if (isCashBuy)
        {
            price = selectedConsum.VirtualCoin;
            PerIcon.spriteName = "Things401";
            TotleIcon.spriteName = "Things401";
            Max = UIPlayerGlobal.TheHallPersonalInfo.PlayerCash / price;
        }
        else
        {
            price = selectedConsum.GameCoin;
            PerIcon.spriteName = "Things400";
            TotleIcon.spriteName = "Things400";
            Max = UIPlayerGlobal.TheHallPersonalInfo.PlayerGold / price;
        }
        Max = Max > 255 ? 255 : Max;
        BuyNum = BuyNum > Max ? (Byte)Max : BuyNum;
        if (selectedConsum != null && selectedConsum.Item != null)
            hc = selectedConsum.Item as HallConsum;
        BuyName.text = hc == null ? string.Empty : hc.Name;
        BuyIcon.spriteName = "Things" + hc.IconID;
        BuyPrice.text = price.ToString();
        TotlePriLab.text = (price * BuyNum).ToString();
        BuyNumLab.text = BuyNum + "/" + Max;
        // At the maximum, + and Max are disabled and greyed; - is enabled only when the quantity
        // is above 1.
        if (BuyNum == Max)
        {
            AddBtn.enabled = false;
            AddLab.color = UIColorGlobal.GrayColor;
            MaxBtn.enabled = false;
            MaxLab.color = UIColorGlobal.GrayColor;
        }
        else
        {
            AddBtn.enabled = true;
            MaxBtn.enabled = true;
            MaxLab.color = UIColorGlobal.WhiteColor;
            AddLab.color = UIColorGlobal.WhiteColor;
        }

        if (BuyNum > 1)
        {
            DecBtn.enabled = true;
            DecLab.color = UIColorGlobal.WhiteColor;
        }
        else
        {
            DecBtn.enabled = false;
            DecLab.color = UIColorGlobal.GrayColor;
        }

        // The dialog is shown here, so both currency buttons open it through this method.
        BuyPanel.SetActive(true);
    }
    //点击the shop item close button
    //用于单个购买物品后直接关闭界面
    private void OnClickCloseBuy()
    {
        UIGlobal.PlaySE(300001);
        BuyPanel.SetActive(false);
    }
    //更新物品信息
    public void UpdateThingsDescribe()
    {
        // Fills the detail panel for selectedConsum: name, description, icon, owned count through
        // format message 781, and one buy button for each currency the item accepts. Without a
        // selection, or without an Item, everything is cleared and the owned count shows 0.
        HallConsum hc = null;
        if (selectedConsum != null && selectedConsum.Item != null)
        {
            ThingIcon.enabled = true;
            hc = selectedConsum.Item as HallConsum;
            ThingsName.text = hc == null ? string.Empty : hc.Name;
            ThingsDes.text = hc == null ? string.Empty : hc.Describe;
            ThingIcon.spriteName = "Things" + hc.IconID;
            OwnLab.text = string.Format(UIGlobal.GetMessageStr(781), UIActivityGlobal.GetOwnItemCount(selectedConsum.ID));
            if (selectedConsum.UseGameCoin)
            {
                CoinBtn.SetActive(true);
                CoinBtnLab.text = selectedConsum.GameCoin.ToString();
            }
            else
            {
                CoinBtn.SetActive(false);
            }
            if (selectedConsum.UseVirtualCoin)
            {
                CashBtn.SetActive(true);
                CashBtnLab.text = selectedConsum.VirtualCoin.ToString();
            }
            else
            {
                CashBtn.SetActive(false);
            }
        }
        else
        {
            CoinBtn.SetActive(false);
            CashBtn.SetActive(false);
            ThingsName.text = string.Empty;
            ThingsDes.text = string.Empty;
            ThingIcon.enabled = false;
            OwnLab.text = string.Format(UIGlobal.GetMessageStr(781), 0);
        }

        UIGlobal.ToGride(CoinBtn);
    }
    ///////////////////////
    //---------更换钻石和金币显示
    public void UpdateThingsGem()
    {
    }


    #region 恢复state数据
    void OnDestroy()
    {
        // Clears the global reference that Start set.
        GUIGlobal.UIGlobal.theShopInfoControl = null;
    }
    void OnEnable()
    {
        // Plays a sound every time the object is enabled, not just on first creation.
        UIGlobal.PlaySE(300003);
    }
    #endregion

    #region 扭蛋界面处理
    //初始化扭蛋页面
    private void InitLottery()
    {
        // Runs on the first visit to page 2. It writes the four box prices and shows only the
        // boxes whose cache flags say they are open. The wooden box is free once its countdown has
        // reached zero while its count is non-zero, and its prompt shows only when it is not free
        // and the count is non-zero.
        LotteryButton[0].transform.FindChild("Money").GetComponent<UILabel>().text = LotteryCache.WoodenBoxPrice.ToString();
        LotteryButton[1].transform.FindChild("Money").GetComponent<UILabel>().text = LotteryCache.SilverBoxGameCoinPrice.ToString();
        LotteryButton[2].transform.FindChild("Money").GetComponent<UILabel>().text = LotteryCache.SilverBoxVirtualCoinPrice.ToString();
        LotteryButton[3].transform.FindChild("Money").GetComponent<UILabel>().text = LotteryCache.GoldBoxPrice.ToString();

        bool IsWoodenAct = LotteryCache.WoodenBoxIsOpen;
        LotteryButton[0].SetActive(IsWoodenAct);
        LotteryButton[0].transform.parent.FindChild("Prompt").gameObject.SetActive(IsWoodenAct);
        if (IsWoodenAct)
        {
            LotWoodenFree = LotteryCache.WoodenBoxTimeSpan.TotalSeconds <= 0 && LotteryCache.WoodenBoxCount != 0;
            LotteryButton[0].transform.FindChild("Money").gameObject.SetActive(!LotWoodenFree);
            LotteryButton[0].transform.FindChild("Free").gameObject.SetActive(LotWoodenFree);
            LotteryButton[0].transform.parent.FindChild("Prompt").gameObject.SetActive(!LotWoodenFree && LotteryCache.WoodenBoxCount!=0);
        }
        bool IsGameCoinSilverAct = LotteryCache.GameCoinSilverBoxIsOpen;
        LotteryButton[1].SetActive(IsGameCoinSilverAct);
        bool IsVirtualCoinSilverAct = LotteryCache.VirtualCoinSilverBoxIsOpen;
        LotteryButton[2].SetActive(IsVirtualCoinSilverAct);
        bool IsGoldAct = LotteryCache.GoldBoxIsOpen;
        LotteryButton[3].SetActive(IsGoldAct);
    }
    //更新活动
    private void UpdateLottery()
    {
        // Called once a second by Update while the wooden box is not free. It copies the cache
        // countdown into LotSilverTimeSpan, switches to the free state at zero, and writes the
        // countdown plus message 810 and "(count/limit)", where the limit is 3 when
        // NeedBuyMonthCard is true and 5 otherwise. Example: 00:10:00 remaining, count 2 and a
        // month card needed give "00:10:00…(2/3)". A count of 0 changes nothing.
        if (LotteryCache.WoodenBoxCount > 0)
        {
            LotSilverTimeSpan = LotteryCache.WoodenBoxTimeSpan;
            if (LotSilverTimeSpan.TotalSeconds <= 0)
            {
                LotWoodenFree = true;
                LotteryButton[0].transform.FindChild("Money").gameObject.SetActive(false);
                LotteryButton[0].transform.FindChild("Free").gameObject.SetActive(true);
                LotteryButton[0].transform.parent.FindChild("Prompt").gameObject.SetActive(false);
            }
            string T = LotSilverTimeSpan.ToString();
            int ShoulBuy = LotteryCache.NeedBuyMonthCard ? 3 : 5;
            LotteryButton[0].transform.parent.FindChild("Prompt").GetComponent<UILabel>().text = T + UIGlobal.GetMessageStr(810) + "(" + LotteryCache.WoodenBoxCount.ToString() + "/" + ShoulBuy.ToString() + ")";
        }
    }

    //点击木质箱子扭蛋
    public void OnClickLotteryButton(GameObject Sender)
    {
        // The first character of the button name is LotID, and the cache lottery type is LotID +
        // 1. The round loader shown here is closed by the prize, error or shortfall callbacks.
        UIGlobal.PlaySE(300001);
        UIGlobal.GameShowRoundLoad();
        LotID = int.Parse(Sender.name.Substring(0, 1));
        if (NowCloseLotID == (LotID + 1) / 2 && IsInvoking("CloseOpenEffect"))
            CancelInvoke("CloseOpenEffect");
        LotteryCache.DoLottery((LotteryType)(LotID + 1));
    }
    /// <summary>
    /// Lets other code start a wooden box draw as if button 0 had been clicked.
    /// </summary>
    public void GUIOnClickLotteryButton()
    {
        OnClickLotteryButton(LotteryButton[0]);
    }
    //再次抽取
    public void AgainLottery()
    {
        // Closes the current prize popup, which also collects the prizes and plays the closing
        // frames, then draws the same box again after 0.7 seconds. DoLottery is reached by name
        // through Invoke.
        UIGlobal.PlaySE(300035);
        CloseGetMessage();
        UIGlobal.GameShowRoundLoad();
        Invoke("DoLottery", 0.7f);
    }
    //传入id生产扭蛋
    private void DoLottery()
    {
        LotteryCache.DoLottery((LotteryType)(LotID + 1));
    }
    //获取单个奖励
    public void SingleLotteryResult(HallItem prize)
    {
        // One-prize result. A prize without an Item only logs and closes the loader. For the
        // wooden box (LotID 0), the again button shows the wooden price with sprite Things400, the
        // shop red dot is cleared on the first draw, and a free draw switches the button back to
        // paid. Any other single draw gets an again button with GoldBoxPrice and Things401.
        if (prize.Item == null)
        {
            Debug.LogWarning("Prize is null ID:" + prize.ID);
            UIGlobal.CloseRoundLoad();
            return;
        }
        OpenBox();
        BtnList.Clear();
        if (LotID == 0)
        {
            GetItemBtnType conGetBtn = new GetItemBtnType();
            conGetBtn.LabStr = LotteryCache.WoodenBoxPrice.ToString() + "   " + UIGlobal.GetMessageStr(334);
            conGetBtn.SpName = "Things400";
            conGetBtn.onClick = AgainLottery;
            BtnList.Add(conGetBtn);

            GetItemBtnType cancelGetBtn = new GetItemBtnType();
            cancelGetBtn.LabStr = UIGlobal.GetMessageStr(368);
            cancelGetBtn.SpName = string.Empty;
            cancelGetBtn.onClick = CloseGetMessage;
            BtnList.Add(cancelGetBtn);
            if (UIGlobal.IsCanLottery)
            {
                UIGlobal.IsCanLottery = false;
                LotteryButton[0].transform.FindChild("LotRedPoint").gameObject.SetActive(false);
                LotRedPoint.SetActive(false);
                UIGlobal.theHallControl.CloseShopNotice();
            }
            if (LotWoodenFree)
            {
                LotWoodenFree = false;
                UpdateLottery();
                LotteryButton[0].transform.FindChild("Money").gameObject.SetActive(true);
                LotteryButton[0].transform.FindChild("Free").gameObject.SetActive(false);
                LotteryButton[0].transform.parent.FindChild("Prompt").gameObject.SetActive(true);
            }
        }
        else
        {
            GetItemBtnType conGetBtn = new GetItemBtnType();
            conGetBtn.LabStr = LotteryCache.GoldBoxPrice.ToString() + "   " + UIGlobal.GetMessageStr(334);
            conGetBtn.SpName = "Things401";
            conGetBtn.onClick = AgainLottery;
            BtnList.Add(conGetBtn);

            GetItemBtnType cancelGetBtn = new GetItemBtnType();
            cancelGetBtn.LabStr = UIGlobal.GetMessageStr(368);
            cancelGetBtn.SpName = string.Empty;
            cancelGetBtn.onClick = CloseGetMessage;
            BtnList.Add(cancelGetBtn);
        }

        List<GetItemType> PrizeShow = new List<GetItemType>();
        GetItemType type = new GetItemType();
        type.Item = prize;
        type.count = 1;
        PrizeShow.Add(type);

        UIGlobal.GameShowGetItemsInfo(PrizeShow, BtnList);
    }
    //获取一组奖励
    public void TenLotteryResult(List<HallItem> prizes)
    {
        // Multi-prize result. LotID 1 labels the again button with the gold-coin silver price and
        // any other LotID with the virtual-coin silver price. Prizes without an Item are logged
        // and skipped, so the popup can show fewer entries than were received.
        OpenBox();
        BtnList.Clear();
        if (LotID == 1)
        {
            GetItemBtnType conGetBtn = new GetItemBtnType();
            conGetBtn.LabStr = LotteryCache.SilverBoxGameCoinPrice.ToString() + " " + UIGlobal.GetMessageStr(334);
            conGetBtn.SpName = "Things400";
            conGetBtn.onClick = AgainLottery;
            BtnList.Add(conGetBtn);

            GetItemBtnType cancelGetBtn = new GetItemBtnType();
            cancelGetBtn.LabStr = UIGlobal.GetMessageStr(368);
            cancelGetBtn.SpName = string.Empty;
            cancelGetBtn.onClick = CloseGetMessage;
            BtnList.Add(cancelGetBtn);
        }
        else
        {
            GetItemBtnType conGetBtn = new GetItemBtnType();
            conGetBtn.LabStr = LotteryCache.SilverBoxVirtualCoinPrice.ToString() + "   " + UIGlobal.GetMessageStr(334);
            conGetBtn.SpName = "Things401";
            conGetBtn.onClick = AgainLottery;
            BtnList.Add(conGetBtn);

            GetItemBtnType cancelGetBtn = new GetItemBtnType();
            cancelGetBtn.LabStr = UIGlobal.GetMessageStr(368);
            cancelGetBtn.SpName = string.Empty;
            cancelGetBtn.onClick = CloseGetMessage;
            BtnList.Add(cancelGetBtn);
        }

        List<GetItemType> PrizeShow = new List<GetItemType>();

        for (int i = 0; i < prizes.Count; i++)
        {
            if (prizes[i].Item == null)
            {
                Debug.LogWarning("Prize is null ID:" + prizes[i].ID);
                continue;
            }
            GetItemType type = new GetItemType();
            type.Item = prizes[i];
            type.count = 1;
            PrizeShow.Add(type);
        }
        UIGlobal.GameShowGetItemsInfo(PrizeShow, BtnList);
    }

    //箱子打开逐帧变化Sequence
    private void OpenBox()
    {
        // Example: LotID 2 gives (2 + 1) / 2 = 1, the shared silver box sprite. The coroutine is
        // started by name.
        int Point = (LotID + 1) / 2;
        StartCoroutine("OpenChangeSprite", BoxSpriteArr[Point]);
    }
    //变化
    IEnumerator OpenChangeSprite(UISprite TemSprite)
    {
        //triger effect
        for (int i = 1; i <= 7; i++)
        {
            // Plays frames "01" to "07" on the box sprite with 0.07 seconds between them (six
            // waits, 0.42 seconds in all), attaches the Stars effect to the box and starts it on
            // frame 3, then schedules GoOpenMessage 0.1 seconds after the last frame.
            if (i == 3)
            {
                Stars.transform.parent = TemSprite.transform.parent;
                Stars.transform.localPosition = Vector3.zero;
                Stars.SetActive(true);
                Stars.transform.GetComponent<UIPlayTween>().Play(true);
            }

            TemSprite.spriteName = i.ToString().PadLeft(2, '0');
            if (i != 7)
                yield return new WaitForSeconds(BoxInterval);//变化间隔
        }
        Invoke("GoOpenMessage", 0.1f);
    }

    //更新单个物品信息
    private void UpdateOneReward(Transform TemTrans, HallItem prize)
    {
        // Styles one reward cell. Magic stones get a colour by quality and, for any quality other
        // than 1, a halo in that colour; other items use a "Things" + IconID icon and a white
        // name. Skins also get a fixed gold halo, and heroes and skins restart their flash tween
        // from the beginning.
        string spriteName = string.Empty;
        Color nameColor;
        nameColor = new Color();
        //材料特殊字段处理，弄光圈等
        Transform effectTran = TemTrans.FindChild("Effect");
        effectTran.gameObject.SetActive(false);
        if (prize.UIType == HallItemUIType.MagicStone)
        {
            spriteName = prize.Item.IconID.ToString();
            MagicStone TemSto = MagicStoneCache.FindStone(prize.Item.ID);
            switch(TemSto.Quality)
            {
                case 1:
                    {
                        nameColor = UIColorGlobal.MSWrite;
                        break;
                    }
                case 2:
                    {
                        nameColor = UIColorGlobal.MSBlue;
                        break;
                    }
                case 3:
                    {
                        nameColor = UIColorGlobal.MSPurple;
                        break;
                    }
                case 11:
                    {
                        nameColor = UIColorGlobal.LittleMcS;
                        break;
                    }
                case 12:
                    {
                        nameColor = UIColorGlobal.BigMS;
                        break;
                    }
            }            
            if (TemSto.Quality != 1)
            {
                effectTran.FindChild("Rotate_Top").GetComponent<UISprite>().color = nameColor;
                effectTran.FindChild("Rotate_Bottom").GetComponent<UISprite>().color = nameColor;
                effectTran.gameObject.SetActive(true);
            }
        }
        else
        {
            spriteName = "Things" + prize.Item.IconID.ToString();
            nameColor = Color.white;
        }
        //如果获得物品type为皮肤，有光圈，防止连续触发
        if (prize.UIType == HallItemUIType.HallSkin)
        {
            Color32 a = new Color32(186,123,0,255);
            effectTran.FindChild("Rotate_Top").GetComponent<UISprite>().color = a;
            effectTran.FindChild("Rotate_Bottom").GetComponent<UISprite>().color = a;
            effectTran.gameObject.SetActive(true);
        }

        Transform FlashTran = TemTrans.FindChild("Flash");
        //如果是皮肤和英雄则闪光
        if(prize.UIType==HallItemUIType.HallHero||prize.UIType==HallItemUIType.HallSkin)
        {
            FlashTran.gameObject.SetActive(true);
            FlashTran.GetComponent<TweenAlpha>().ResetToBeginning();
            FlashTran.GetComponent<TweenAlpha>().enabled = true;
        }
        else
        {
            FlashTran.gameObject.SetActive(false);
            FlashTran.GetComponent<TweenAlpha>().enabled = false;
        }

        TemTrans.FindChild("Icon").GetComponent<UISprite>().spriteName = spriteName;
        TemTrans.FindChild("Name").GetComponent<UILabel>().text = prize.Item.Name;
        TemTrans.FindChild("Name").GetComponent<UILabel>().color = nameColor;
    }

    //进入界面缓动过程动画完成打开View
    private void GoOpenMessage()
    {
        // Ends the draw's loading state once the box opening animation has played.
        UIGlobal.CloseRoundLoad();
    }
    //点击打开按钮获取奖励
    private void CloseGetMessage()
    {
        // Collects the prizes from the cache, hides the stars, plays the closing frames, and
        // stores the closed box's sprite index in NowCloseLotID.
        LotteryCache.GetPrizes();
        //根据构成的id得关键点
        int Point = (LotID + 1) / 2;
        Stars.SetActive(false);
        StartCoroutine("CloseChangeSprite", BoxSpriteArr[Point]);
        NowCloseLotID = Point;
    }
    //收回逐帧动画(金)
    IEnumerator CloseChangeSprite(UISprite TemSprite)
    {
        // Closing frames "08" to "12", 0.07 seconds apart, ending on frame 12 without a wait.
        for (int i = 8; i <= 12; i++)
        {
            TemSprite.spriteName = i.ToString().PadLeft(2, '0');
            if (i != 12)
                yield return new WaitForSeconds(BoxInterval);//变化间隔
        }
    }

    //点击获得按钮
    public void OnClickGetReward()
    {
        // Collect button of the prize popup; it runs the same close path as the cancel button.
        UIGlobal.PlaySE(300035);
        CloseGetMessage();
    }

    /// <summary>
    /// Gold shortfall during a draw: closes the loader and shows notice 531.
    /// </summary>
    private void OnLotteryLackGameCoin()
    {
        UIGlobal.PlaySE(300016);
        UIGlobal.CloseRoundLoad();
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(531), null);
    }

    /// <summary>
    /// Virtual coin shortfall during a draw: closes the loader and opens the NoGoldMessage alert
    /// with message 532.
    /// </summary>
    private void OnLotteryLackVirtualCoin()
    {
        UIGlobal.PlaySE(300016);
        UIGlobal.CloseRoundLoad();

        NoGoldLabel.text = UIGlobal.GetMessageStr(532);
        NoGoldMessage.OpenMessageWindow();
    }

    //抽取获得奖品
    private void OnGetPrizes(List<HallItem> prizes)
    {
        // Routes by prize count. Exactly one prize goes to SingleLotteryResult whatever box was
        // drawn, more than one go to TenLotteryResult, and null or empty only closes the loader.
        UIGlobal.PlaySE(300015);
        if (prizes != null && prizes.Count > 0)
        {
            if (prizes.Count == 1)
                SingleLotteryResult(prizes[0]);
            else
                TenLotteryResult(prizes);
        }
        else
        {
            UIGlobal.CloseRoundLoad();
        }
    }

    private void OnLotteryError()
    {
        UIGlobal.CloseRoundLoad();
    }

    //奖品改变（界面提示可以抽取）
    private void OnPrizesChanged(List<HallItem> prizes)
    {
        
    }

    private void OnWoodenBoxFreeCountChanged(ushort WoodenrBoxCount, System.TimeSpan WoodenBoxTimeSpan)
    {
        // Free status is recomputed from the callback's own arguments, while the prompt's
        // visibility reads the count from LotteryCache.
        LotWoodenFree = WoodenBoxTimeSpan.TotalSeconds <= 0 && WoodenrBoxCount!=0;
        LotteryButton[0].transform.FindChild("Money").gameObject.SetActive(!LotWoodenFree);
        LotteryButton[0].transform.FindChild("Free").gameObject.SetActive(LotWoodenFree);
        LotteryButton[0].transform.parent.FindChild("Prompt").gameObject.SetActive(!LotWoodenFree && LotteryCache.WoodenBoxCount != 0);
    }

    private void OnLevelLimitError()
    {
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(811), null);
        UIGlobal.CloseRoundLoad();
    }

    /// <summary>
    /// Each box open or close event shows or hides the LotteryButton entry at the same index
    /// InitLottery uses.
    /// </summary>
    private void OnWoodenBoxOpen(bool IsOpen)
    {
        LotteryButton[0].SetActive(IsOpen);
    }
    private void OnGameCoinSilverBoxOpen(bool IsOpen)
    {
        LotteryButton[1].SetActive(IsOpen);
    }
    private void OnVirtualCoinSilverBoxOpen(bool IsOpen)
    {
        LotteryButton[2].SetActive(IsOpen);
    }
    private void OnGoldBoxOpen(bool IsOpen)
    {
        LotteryButton[3].SetActive(IsOpen);
    }
    //upgrade function 上方飘星
    private void GodBoxStarShoot()
    {
        //产生star位置范围(需要考虑转换过程)
        Vector3 StartPos = new Vector3(UnityEngine.Random.Range(-90, 100), UnityEngine.Random.Range(-70, 50), 0);
        // Random.Range with int arguments excludes the maximum, so the start x is -90 to 99 and
        // the start y is -70 to 49. The end y is a random float between the start y and 100, plus
        // 30, so every star rises at least 30. Example: start y 0 and a roll of 40 give end y 70;
        // at speed 40 the rise takes 70 / 40 = 1.75 seconds and the fade 1.25 seconds.
        Vector3 EndPos = new Vector3(StartPos.x, UnityEngine.Random.Range(StartPos.y, 100f) + 30f, 0);
        // Red is fixed at 1, green comes from 145 to 231 and blue from 72 to 136, each divided by
        // 255.
        Color TemColor = new Color(1f, UnityEngine.Random.Range(145, 232) / 255f, UnityEngine.Random.Range(72, 137) / 255f);
        // Range(0, 10) yields 0 to 9, so the scale runs from 0.5 to 0.95 in steps of 0.05.
        float TemSize = UnityEngine.Random.Range(0, 10) * 0.05f + 0.5f;//[0.5,1]
        //设置速率和周期
        float speedBase = UnityEngine.Random.Range(35, 45);
        float TimeInterval = (EndPos.y - StartPos.y) / speedBase;
        // One roll in three (a result of 0) gives depth 6 and the others depth 8.
        int Depth = UnityEngine.Random.Range(0, 3) == 0 ? 6 : 8;
        GameObject TemStar = Instantiate(StarModel) as GameObject;
        Transform StarTran = TemStar.transform;
        StarTran.parent = StarModel.transform.parent;
        StarTran.name = "GodBoxStar";
        StarTran.localPosition = StartPos;
        StarTran.localScale = Vector3.one  * TemSize;
        StarTran.GetComponent<UISprite>().color = TemColor;
        StarTran.GetComponent<TweenAlpha>().duration = TimeInterval - 0.5f;
        StarTran.GetComponent<UISprite>().depth = Depth;
        TweenPosition tp = StarTran.GetComponent<TweenPosition>();
        tp.from = StartPos;
        tp.to = EndPos;
        tp.duration = TimeInterval;
        TemStar.SetActive(true);
    }

    public void DestroyStar(GameObject Star)
    {
        // Removal hook for the star clones that GodBoxStarShoot creates.
        Destroy(Star);
    }
    #endregion

    #region 充值界面处理
    //充值成功
    public void UpdatePayScene()
    {
        // Rebuilds the recharge page. Month cards are updated first. Pay tiles are cloned for each
        // entry that is not a month card, then filled in four passes by type (sole, recommend,
        // activity, hot), so tiles are grouped by type on screen while can counts the next free
        // tile. UpdateOnePay renames each tile after its PayList index so that OnClickPay can find
        // the entry.
        UpdateMonthCardShop();
        PayCount = GUIGlobal.UIPayGlobal.PayList.Count - UIPayGlobal.MonthCardList.Count;
        if (ThisPayList.Count < PayCount)
        {
            for (int i = ThisPayList.Count; i < UIPayGlobal.PayList.Count; i++)
            {
                if (UIPayGlobal.PayList[i].Type != PayType.Pay_MonthCard)
                {
                    GameObject go = Instantiate(PayModel) as GameObject;
                    go.transform.parent = PayModel.transform.parent;
                    go.transform.localScale = PayModel.transform.localScale;
                    go.name = i.ToString().PadLeft(3, '0') + "Pay";
                    go.SetActive(true);
                    ThisPayList.Add(go);
                }
            }
        }
        int can = 0;
        #region 充值列表类型
        //普通显示
        for (int i = 0; i < ThisPayList.Count; i++)
        {
            if (i < UIPayGlobal.PayList.Count && UIPayGlobal.PayList[i].Type == PayType.Pay_Sole)
            {
                ThisPayList[can].transform.FindChild("TopText").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(544);
                ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().enabled = false;
                UpdateOnePay(can, i);
                can++;
            }
            else
            {
                ThisPayList[i].SetActive(false);
            }
        }
        //推荐
        for (int i = 0; i < ThisPayList.Count; i++)
        {
            if (i < UIPayGlobal.PayList.Count)
            {
                if (UIPayGlobal.PayList[i].Type == PayType.Pay_Recommend)
                {
                    ThisPayList[can].transform.FindChild("TopText").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(543);
                    ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Recommend mark";
                    ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().enabled = true;
                    UpdateOnePay(can, i);
                    can++;
                }
            }
        }
        //活动
        for (int i = 0; i < ThisPayList.Count; i++)
        {
            if (i < UIPayGlobal.PayList.Count)
            {
                if (UIPayGlobal.PayList[i].Type == PayType.Pay_Activity)
                {
                    ThisPayList[can].transform.FindChild("TopText").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(542);
                    ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Activity mark";
                    ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().enabled = true;
                    UpdateOnePay(can, i);
                    can++;
                }
            }
        }
        //热卖
        for (int i = 0; i < ThisPayList.Count; i++)
        {
            if (i < UIPayGlobal.PayList.Count)
            {
                if (UIPayGlobal.PayList[i].Type == PayType.Pay_Hot)
                {
                    ThisPayList[can].transform.FindChild("TopText").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(541);
                    ThisPayList[can].transform.FindChild("Mark").GetComponent<UISprite>().enabled = false;
                    UpdateOnePay(can, i);
                    can++;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Switches the month card area between buy mode and claim mode. If a card must be bought, the
    /// claim button hides and the buy button of each open card shows. Otherwise the buy buttons
    /// hide and the claim button shows message 553 plus the remaining days. The claim button is
    /// clickable at full alpha with the first card's daily amount only when TemMonthCardEnable is
    /// true; otherwise it sits at half alpha with the HaveGet mark.
    /// </summary>
    private void OnMonthCardFlagChange(ushort TemMonthCardDay, bool TemMonthCardEnable)
    {
        if (LotteryCache.NeedBuyMonthCard)
        {
            MonthCardGetButton.SetActive(false);
            for (int i = 0, can = 0; i < UIPayGlobal.MonthCardList.Count; i++)
            {
                if (UIPayGlobal.MonthCardList[i].IsOpen)
                {
                    if (i < ThisMonthCardList.Count)
                    {
                        ThisMonthCardList[can].transform.FindChild("BuyButton").gameObject.SetActive(true);
                        can++;
                    }
                }
            }
        }
        else
        {
            MonthCardGetButton.SetActive(true);
            for (int i = 0, can = 0; i < UIPayGlobal.MonthCardList.Count; i++)
            {
                if (UIPayGlobal.MonthCardList[i].IsOpen)
                {
                    if (i < ThisMonthCardList.Count)
                    {
                        ThisMonthCardList[can].transform.FindChild("BuyButton").gameObject.SetActive(false);
                        can++;
                    }
                }
            }
            MonthCardGetButton.transform.FindChild("SurDayCount").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(553) + TemMonthCardDay;
            if (TemMonthCardEnable)
            {
                MonthCardGetButton.transform.GetComponent<BoxCollider>().enabled = true;
                MonthCardGetButton.transform.GetComponent<UIButton>().enabled = true;
                MonthCardGetButton.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
                MonthCardGetButton.transform.FindChild("Count").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(546) + UIPayGlobal.MonthCardList[0].GetOneDay;
                MonthCardGetButton.transform.FindChild("Count").gameObject.SetActive(true);
                MonthCardGetButton.transform.FindChild("HaveGet").gameObject.SetActive(false);
            }
            else
            {
                MonthCardGetButton.transform.GetComponent<BoxCollider>().enabled = false;
                MonthCardGetButton.transform.GetComponent<UIButton>().enabled = false;
                MonthCardGetButton.transform.FindChild("Background").GetComponent<UISprite>().alpha = 0.5f;
                MonthCardGetButton.transform.FindChild("Count").gameObject.SetActive(false);
                MonthCardGetButton.transform.FindChild("HaveGet").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clones a tile for each open month card up to MonthCardOpenCount, names each one after its
    /// PayList index plus "Card", moves the claim button right by 95 for each card after the first,
    /// then styles every open card by CardID (1, 2 or 3). It returns early when there is no open
    /// card.
    /// </summary>
    private void UpdateMonthCardShop()
    {
        int index = 0;
        for (int i = 0; i < UIPayGlobal.PayList.Count; i++)
        {
            if (UIPayGlobal.PayList[i].Type == PayType.Pay_MonthCard)
            {
                Game.TyMonthCard MTC = Game.MonthCardList.FindMonthCard(UIPayGlobal.PayList[i].OriginalCostorCardID);
                if (MTC.IsOpen)
                {
                    if (ThisMonthCardList.Count < UIPayGlobal.MonthCardOpenCount)
                    {
                        GameObject go = Instantiate(MonthCardModel) as GameObject;
                        go.transform.parent = MonthCardModel.transform.parent;
                        go.transform.localScale = MonthCardModel.transform.localScale;
                        go.SetActive(true);
                        ThisMonthCardList.Add(go);
                    }
                    ThisMonthCardList[index].name = i.ToString().PadLeft(3, '0') + "Card";
                    index++;                   
                }
            }
        }
        if (index == 0)
            return;
        MonthCardGetButton.transform.localPosition += new Vector3((index - 1) * 95, 0, 0);
        for (int i = 0, can = 0; i < UIPayGlobal.MonthCardList.Count; i++)
        {
            if (UIPayGlobal.MonthCardList[i].IsOpen)
            {
                if (i < ThisMonthCardList.Count)
                {
                    Transform tran = ThisMonthCardList[can].transform;
                    tran.FindChild("Background").GetComponent<UISprite>().spriteName = "MonthCard" + i;
                    tran.FindChild("PrescriptionText").GetComponent<UILabel>().text = UIPayGlobal.MonthCardList[i].DayCount + UIGlobal.GetMessageStr(545);
                    tran.FindChild("Description").GetComponent<UILabel>().text = string.Format(UIGlobal.GetMessageStr(547), UIPayGlobal.MonthCardList[i].GetAtOnce, UIPayGlobal.MonthCardList[i].GetOneDay, UIPayGlobal.MonthCardList[i].AllGet, UIPayGlobal.MonthCardList[i].LotCount, UIPayGlobal.MonthCardList[i].Bonus);
                    // Prices are stored in hundredths: 3000 shows as "30" and 2990 as "29.9".
                    tran.FindChild("BuyButton").FindChild("Price").FindChild("Money").GetComponent<UILabel>().text = (UIPayGlobal.MonthCardList[i].Price / 100f).ToString();
                    tran.FindChild("BuyButton").FindChild("Price").FindChild("sign").GetComponent<UILabel>().text = UIGlobal.GetMessageStr(569);
                    UILabel Center = tran.FindChild("Name").GetComponent<UILabel>();
                    UISprite Spread = ThisMonthCardList[can].transform.FindChild("SpreadEff").transform.FindChild("Spread").GetComponent<UISprite>();
                    UISprite bigStarSprite=ThisMonthCardList[can].transform.FindChild("LightPoints").transform.FindChild("LightPointModel").transform.FindChild("OneLightPoint").GetComponent<UISprite>();
                    UISprite TemCircle = ThisMonthCardList[can].transform.FindChild("Circle").GetComponent<UISprite>();
                    UISprite TemCircle1 = ThisMonthCardList[can].transform.FindChild("Circle1").GetComponent<UISprite>();
                    switch (UIPayGlobal.MonthCardList[i].CardID)
                    {
                        //1类型卡-基础月卡
                        case 1:
                            {
                                TemCircle.enabled = false;
                                TemCircle1.enabled = false;
                                bigStarSprite.spriteName = "Point1";
                                Spread.spriteName = "Spread1";
                                Center.text = UIGlobal.GetMessageStr(564);
                                Center.color = new Color(1f,1f,1f);
                                Center.gradientBottom = new Color32(90, 70, 90, 255);
                                break;
                            }
                        //2类型卡-精英月卡
                        case 2:
                            {
                                TemCircle.enabled = false;
                                TemCircle1.enabled = false;       
                                TemCircle1.transform.localPosition = new Vector3(23f, 110f, 0f);
                                TemCircle.transform.localPosition = new Vector3(9f, 103f, 0f);
                                TemCircle.width = 98;
                                TemCircle.height = 98;
                                bigStarSprite.spriteName = "Point2";
                                Spread.spriteName = "Spread2";
                                Center.text = UIGlobal.GetMessageStr(565);
                                Center.color = new Color(1f, 1f, 1f);
                                Center.gradientBottom = new Color32(0, 150, 255, 255);
                                break;
                            }
                        //3类型卡-豪华月卡
                        case 3:
                            {
                                TemCircle.transform.localPosition = new Vector3(-5f, 96f, 0f);
                                TemCircle.width = 80;
                                TemCircle.height = 80;
                                TemCircle.enabled = true;
                                TemCircle.spriteName = "Cricle3";
                                TemCircle1.enabled = false;
                                bigStarSprite.spriteName = "Point3";
                                Spread.spriteName = "Spread3";
                                Center.text = UIGlobal.GetMessageStr(566);
                                Center.color = new Color32(255, 255, 200, 255);
                                Center.gradientBottom = new Color32(200, 150, 0, 255);
                                break;
                            }
                    }

                    //临时方法控制马来卡
                    if (GameMain.gamemain.AreaVersion == VersionsID.Versions_Malaysia && UIPayGlobal.MonthCardList[i].CardID==3)
                    {
                        ThisMonthCardList[can].SetActive(false);
                    }
                    can++;
                }
            }
        }
        if (ThisMonthCardList.Count > 0)
        {
            // Once tiles exist, they are brought into line with the current buy or claim state
            // from LotteryCache.
            OnMonthCardFlagChange(LotteryCache.MonthCardDay, LotteryCache.MonthCardEnable);
        }
    }

    //更改一个充值
    private void UpdateOnePay(int num, int index)
    {
        // Fills tile num from PayList[index]. A subtitle also lifts the coin icon to y 15. A
        // rebate badge moves by 26 minus 6.5 per digit, so a rebate of 100 moves it by 6.5. The
        // price is shown in hundredths, and the coin icon is "ReChar" + max(8 − tile count +
        // index, 1); for example 6 tiles and index 2 give ReChar4.
        Transform TemTran=ThisPayList[num].transform.FindChild("SubText");
        if (!string.IsNullOrEmpty(UIPayGlobal.PayList[index].SubText))
        {
            TemTran.gameObject.SetActive(true);
            TemTran.FindChild("SubLabel").GetComponent<UILabel>().text = UIPayGlobal.PayList[index].SubText;
            ThisPayList[num].transform.FindChild("CoinIcon").localPosition = new Vector3(0, 15, 0);
        }
        Transform TemGive=ThisPayList[num].transform.FindChild("Give");
        if(UIPayGlobal.PayList[index].Rebate==0)
        {
            TemGive.gameObject.SetActive(false);
        }
        else
        {
            string TemText = UIPayGlobal.PayList[index].Rebate.ToString();
            TemGive.FindChild("GiveText").GetComponent<UILabel>().text = TemText;
            TemGive.localPosition += new Vector3(26-TemText.Length*6.5f, 0, 0);
            TemGive.gameObject.SetActive(true);
        }
        ThisPayList[num].transform.FindChild("Count").GetComponent<UILabel>().text = UIPayGlobal.PayList[index].VC.ToString();
        ThisPayList[num].transform.FindChild("BuyButton").FindChild("Money").GetComponent<UILabel>().text = (UIPayGlobal.PayList[index].Price / 100F).ToString();
        ThisPayList[num].transform.FindChild("BuyButton").FindChild("sign").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(569);
        ThisPayList[num].transform.FindChild("CoinIcon").GetComponent<UISprite>().spriteName = "ReChar" + Math.Max((8 - ThisPayList.Count + index), 1);
        ThisPayList[num].name = index.ToString().PadLeft(3, '0') + "Pay";
        ThisPayList[num].SetActive(true);
    }

    //初始化请求结果
    public void OnPurchaseInittilDone(int result, string error)
    {
        // SDK callback that follows InitPurchase. A result of 0 starts the product purchase for
        // PayList[PurchaseIndex]; any other result closes the loader and shows the SDK's error
        // text. In both cases a pending RequestTimeout is cancelled and the loader is closed.
        if (result == 0)
        {
            SDKManager.PurchaseProduct(UIPayGlobal.PayList[PurchaseIndex].Flag, 1, UIPayGlobal.RandomKey,UIPayGlobal.PublickKey , UIPayGlobal.PayList[PurchaseIndex].notifyUrl, UILoginGlobal.GetDecryptTxt(PlayerPrefs.GetString("username")));
        }
        else
        {
            UIGlobal.CloseRoundLoad();
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, error, null);
        }

        if (IsInvoking("RequestTimeout"))
            CancelInvoke("RequestTimeout");
        UIGlobal.CloseRoundLoad();
    }
    //支付完成
    public void OnPurchaseDone(int Result, string PurchaseInfo, string ErrorInfo)
    {
        // A result of 0 forwards the purchase data to the pay layer and leaves the loader open, 2
        // logs and shows the error, and 1 only closes the loader; other values do nothing.
        if (Result == 2)
        {
            UIGlobal.CloseRoundLoad();
            Debug.LogError(ErrorInfo);
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, ErrorInfo, null);
        }
        else if (Result == 0)
            UIPayGlobal.GUIOnSendPurchaseBill(PurchaseInfo);
        else if (Result==1)
            UIGlobal.CloseRoundLoad();
    }
    //点击充值
    public void OnClickPay(GameObject sender)
    {
        // The name prefix is the PayList index that UpdateOnePay wrote. A 15-second RequestTimeout
        // starts before the request is sent; InitPurchase or OnPurchaseInittilDone cancel it.
        UIGlobal.PlaySE(300001);
        if (int.TryParse(sender.name.Substring(0, 3), out PurchaseIndex))
        {
            Debug.Log("now purchase system is out! index is :" + PurchaseIndex);
            //为充值请求添加定时器进行页面关闭
            Invoke("RequestTimeout", TimeOut);
            UIGlobal.GameShowRoundLoad();
            UIPayGlobal.GUIOnSendPurchaseRequest(UIPayGlobal.PayList[PurchaseIndex].Flag);
        }
    }

    public void OnClickMonthCatdGet()
    {
        // The claim request is sent only while the cache says today's reward is available.
        UIGlobal.PlaySE(300001);
        if (LotteryCache.MonthCardEnable)
        {
            LotteryCache.GetMonthCardAward();
        }
            
    }
    //充值请求超时
    private void RequestTimeout()
    {
        // Fires if nothing cancelled the 15-second timer: it closes the loader and shows notice
        // 539.
        UIGlobal.CloseRoundLoad();
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(539), null);
    }
    //初始化purchase
    public void InitPurchase()
    {
        // Cancels the timeout and passes the flag of every pay entry, together with the selected
        // entry's app id and key fields, to the SDK. PurchaseIndex must already have been set by
        // OnClickPay.
        if (IsInvoking("RequestTimeout"))
            CancelInvoke("RequestTimeout");
        string[] FlagList = new string[UIPayGlobal.PayList.Count];
        for (int i = 0; i < UIPayGlobal.PayList.Count; i++)
        {
            FlagList[i] = UIPayGlobal.PayList[i].Flag;
        }
        SDKManager.InitPurchase(FlagList, UIPayGlobal.PublickKey, UIPayGlobal.PayList[PurchaseIndex].appId, UIPayGlobal.PayList[PurchaseIndex].priKey);
    }
    #endregion

    //点击退出按钮
    public void OnClickRecharBack()
    {
        // Back button of the recharge page. After an external open, it leaves the hall scene and
        // clears the flag. Otherwise it returns to the PayAgoPage tab, or to tab 3 when no page
        // was recorded, by passing that tab's name to OnClickHeadLine.
        UIGlobal.PlaySE(300034);
        //分享进来退出回到SinglePanel
        if (UIGlobal.IsExternalOpen)
        {
            UIGlobal.theHallControl.MoveOutScene();
            UIGlobal.IsExternalOpen=false;
        }
        //充值出现返回前界面
        else if(PayAgoPage>-1)
        {
            OnClickHeadLine(HeadLine[PayAgoPage].gameObject.name);
        }
        else//主界面充值返回物品界面
        {
            OnClickHeadLine(HeadLine[3].gameObject.name);
        }
    }

    public void GoRecharge()
    {
        // Opens recharge the same way as clicking the coin tab, so the current page is remembered
        // for the back button.
        OnClickHeadLine("Coin");
    }
    public void CloseNoGoldMessage()
    {
        NoGoldMessage.CloseMessageWindow();
    }
	public bool OnCloseifLoading()
    {
        // Returns true and records a deferred close only while hero loading is running and page 0
        // has been set up; CreateOneHero then calls CloseShopUI once the current atlas finishes.
        // Otherwise it returns false.
        if (NowShopState == HeroShopState.Loading)
        {
            if (IsCreate[0])
            {
                NowShopState = HeroShopState.GoCloseShop;
                return true;
            }
        }
        return false;
    }
    #region message method
    //Goon Loading
    public void OnOpenGoonLoading()
    {
        // Hook for showing the shop again. Unless it was opened externally, a shop left on
        // recharge goes back to the hero page. The hero panel gets a spring nudge, and a loading
        // chain paused in Waiting resumes with the next atlas.
        if (!UIGlobal.IsExternalOpen)
        {
            if (NowState == 5)
            {
                GotoPanel(3, 0);
            }
        }
        MoveForExcursionOne();
        if (NowShopState == HeroShopState.Waiting)
        {
            NowShopState = HeroShopState.Loading;
            LoadOneHero();
        }
    }
    //创建过渡动画
    private void MoveForExcursionOne()
    {
        // Springs the hero panel up 0.2 units, and MoveForExcursionTwo springs it back 0.25
        // seconds later; that method is reached by name through Invoke.
        HeroShop.transform.GetComponent<SpringPanel>().target = HeroShop.transform.localPosition + new Vector3(0f, 0.2f, 0f);
        HeroShop.transform.GetComponent<SpringPanel>().enabled = true;
        Invoke("MoveForExcursionTwo", 0.25f);//该时间正好和tween to move in 出来所需时间相同
    }
    private void MoveForExcursionTwo()
    {
        HeroShop.transform.GetComponent<SpringPanel>().target = HeroShop.transform.localPosition - new Vector3(0f, 0.2f, 0f);
        HeroShop.transform.GetComponent<SpringPanel>().enabled = true;
        // The hero panel is switched off and on again right after the spring target is set back.
        HeroShop.SetActive(false);
        HeroShop.SetActive(true);
    }

    public void CloseShopUI()
    {
        // A close while the loading chain is running is deferred to CreateOneHero; otherwise the
        // hall control moves the shop out at once.
        if (NowShopState == HeroShopState.Loading)
        {
            NowShopState = HeroShopState.GoCloseShop;
        }
        else
        {
            UIGlobal.theHallControl.MoveOutScene();
        }
    }
    #endregion

    public void ShowLotRedPoint()
    {
        // Turns on both lottery red dots, the one on the tab and the one on the wooden box button;
        // the first wooden draw turns them off again.
        LotRedPoint.SetActive(true);
        LotteryButton[0].transform.FindChild("LotRedPoint").gameObject.SetActive(true);
    }

    /// <summary>
    /// Loading means the atlas chain is running. Waiting means it is paused after a deferred
    /// action. GoOpenViewHero and GoCloseShop name the action to run when the current atlas
    /// completes. LoadFinished means every entry has been processed and clicks act at once.
    /// </summary>
    private enum HeroShopState
    {
        Loading = 0,
        Waiting = 1,
        GoOpenViewHero = 2,
        GoCloseShop = 3,
        LoadFinished = 4,
    }
}
