/*
 * Builds and runs a gem screen: Start looks up scene objects by name and clones each list's
 * template row into a set of rows. It then hides the panels and selection frames, and it must do
 * that last because GameObject.Find only returns active objects. Four main panels are switched by
 * index through SetShowPanel, and the click handlers read a leading digit from the clicked
 * object's name to choose a panel or sub-panel. Each frame, Update asks UIFlashManage about every
 * scroll view and copies its top and bottom flags onto paired indicator objects. Hero row icons
 * are filled from UIPlayerGlobal.TheOwnHeroList, and the instance registers itself as
 * UIGlobal.hallGem.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;
public class UIGemControl : MonoBehaviour
{
    GameObject GemEvolvePanel;//宝石进阶页面
    GameObject GemExchangePanel;//宝石兑换页面
    UIScrollView OwnedHeroDragPanel;//拥有的英雄拖拽滚动条
    UIScrollView OwnedGemDragPanel;//拥有的宝石拖拽滚动条
    UIScrollView ExchangeGemDragPanel;//宝石兑换拖拽滚动条
    UIScrollView EvolveGemDragPanel;//宝石进阶拖拽滚动条
    /// <summary>
    /// Indicator objects whose active state Update copies every frame from UIFlashManage for the
    /// matching scroll view: the Up objects follow TopFlash and the Down objects follow
    /// BottomFlash.
    /// </summary>
    GameObject OwnedHeroFlashUp;
    GameObject OwnedHeroFlashDown;
    GameObject OwnedGemFlashUp;
    GameObject OwnedGemFlashDown;
    GameObject EvolveGemFlashUp;
    GameObject EvolveGemFlashDown;
    GameObject ExchangeGemFlashUp;
    GameObject ExchangeGemFlashDown;
    
    /// <summary>
    /// Start fills indices 0 to 3 with GemEnterPanel, HeroGemPanel, EvolveGemPanel and
    /// ComposeGemPanel, and the digit parsed in OnClickEnterButton indexes this array through
    /// SetShowPanel.
    /// </summary>
    GameObject[] PanelArray = new GameObject[4];//四个主页面数组，用于控制主页面显示
    /// <summary>
    /// In each of these lists, element 0 is the template row found in the scene and every later
    /// element is a clone of it, so the cloning code reads position, parent and scale from element
    /// 0.
    /// </summary>
    List<GameObject> OwnedHerosShow = new List<GameObject>();//本页面的已拥有英雄列表
    List<GameObject> OwnedGemList = new List<GameObject>();//拥有的宝石的列表
    List<GameObject> PromoteGemList = new List<GameObject>();//宝石进阶中拥有的宝石的列表
    List<GameObject> ExchangeGemList = new List<GameObject>();//宝石兑换的宝石列表
    /// <summary>
    /// Kept parallel to OwnedHerosShow, so entry i is the OwnedHeroHead sprite of slot i.
    /// UpdateHeroList relies on it being at least as long as the owned hero dictionary.
    /// </summary>
    List<UISprite> HerosIco = new List<UISprite>();//英雄头像
    /// <summary>
    /// Number of hero slots built in Start before the owned heroes are known; UpdateHeroList adds
    /// more only when the dictionary holds more heroes than this.
    /// </summary>
    int HerosCount;
    GameObject OwnedGemSelect;//已拥有宝石的选中框
    GameObject OwnedHeroSelect;//已拥有英雄的选中框
    GameObject EvolveOwnedGemSelect;//宝石进阶中已拥有的宝石选择框
    GameObject ExchangeOwnedGemSelect;//宝石兑换中已拥有的选择框
    void Start ()
    {
        // Every lookup runs before anything is hidden, because GameObject.Find skips inactive
        // objects; moving a SetActive(false) above these lines would leave the matching field
        // null.
        OwnedHeroDragPanel = GameObject.Find("OwnedHeroDragPanel").GetComponent<UIScrollView>();
        OwnedGemDragPanel = GameObject.Find("OwnedGemDragPanel").GetComponent<UIScrollView>();
        ExchangeGemDragPanel = GameObject.Find("ExchangeGemDragPanel").GetComponent<UIScrollView>();
        EvolveGemDragPanel = GameObject.Find("EvolveGemDragPanel").GetComponent<UIScrollView>();

        OwnedHeroFlashUp = GameObject.Find("OwnedHeroUpFlash");
        OwnedHeroFlashDown = GameObject.Find("OwnedHeroDownFlash");
        OwnedGemFlashUp = GameObject.Find("OwnedGemUpFlash");
        OwnedGemFlashDown = GameObject.Find("OwnedGemDownFlash");
        EvolveGemFlashUp = GameObject.Find("EvolveUpFlash");
        EvolveGemFlashDown = GameObject.Find("EvolveDownFlash");
        ExchangeGemFlashUp = GameObject.Find("ExchangeUpFlash");
        ExchangeGemFlashDown = GameObject.Find("ExchangeDownFlash");

        PanelArray[0] = GameObject.Find("GemEnterPanel");
        PanelArray[1] = GameObject.Find("HeroGemPanel");
        PanelArray[2] = GameObject.Find("EvolveGemPanel");
        PanelArray[3] = GameObject.Find("ComposeGemPanel");

        GemExchangePanel = GameObject.Find("GemExchangePanel");
        GemEvolvePanel = GameObject.Find("GemEvolvePanel");

        OwnedHerosShow.Add(GameObject.Find("000OwnedHeroItem"));
        OwnedGemList.Add(GameObject.Find("000OwnedGemItem"));
        PromoteGemList.Add(GameObject.Find("000EvolveOwnedGemItem"));
        ExchangeGemList.Add(GameObject.Find("000ExchangeGemItem"));

        OwnedGemSelect = GameObject.Find("OwnedGemSelect");
        OwnedHeroSelect = GameObject.Find("OwnedHeroSelect");
        EvolveOwnedGemSelect = GameObject.Find("EvolveOwnedGemSelect");
        ExchangeOwnedGemSelect = GameObject.Find("ExchangeOwnedGemSelect");

        // Builds five hero slots. Slot 0 reuses the template, slots 1 to 4 are clones named
        // "001OwnedHeroItem" to "004OwnedHeroItem", and every slot's head sprite starts hidden
        // until UpdateHeroList fills it.
        HerosCount = 5;
        for (int i = 0; i < HerosCount; i++)
        {
            if (i > 0)
            {
                OwnedHerosShow.Add((GameObject)Instantiate(OwnedHerosShow[0], OwnedHerosShow[0].transform.position, Quaternion.identity));
                OwnedHerosShow[i].transform.parent = OwnedHerosShow[0].transform.parent;
                OwnedHerosShow[i].transform.localScale = OwnedHerosShow[0].transform.localScale;
                // Names pad the index to three digits, so i = 7 gives "007OwnedHeroItem" and i =
                // 42 gives "042OwnedHeroItem".
                if (i < 10)
                {
                    OwnedHerosShow[i].name = "00" + i + "OwnedHeroItem";
                }
                else if (i >= 10 && i < 100)
                {
                    OwnedHerosShow[i].name = "0" + i + "OwnedHeroItem";
                }
            }
            HerosIco.Add(OwnedHerosShow[i].transform.FindChild("OwnedHeroHead").GetComponent<UISprite>());
            HerosIco[i].gameObject.SetActive(false);
        }
        GUIGlobal.UIGlobal.hallGem = this;
        UpdateHeroList();
        // Only GemEnterPanel stays active; the clone calls after this still work because their
        // templates were found while they were active.
        SetShowPanel(0);
        // Each count includes the template, so 20 adds 19 owned-gem rows and 50 adds 49 exchange
        // rows and 49 evolve rows.
        InstantiateOwnedGem(20);
        InstantiateExchangeGem(50);
        InstantiatePromoteGem(50);
        // The selection frames and the exchange panel are hidden only here, after all finds and
        // cloning are done.
        OwnedGemSelect.SetActive(false);
        OwnedHeroSelect.SetActive(false);
        EvolveOwnedGemSelect.SetActive(false);
        ExchangeOwnedGemSelect.SetActive(false);
        GemExchangePanel.SetActive(false);
    }
    void Update()
    {
        // GetDragFlash leaves its result in UIFlashManage's shared TopFlash and BottomFlash. Each
        // pair of SetActive calls must therefore read them right after its own GetDragFlash,
        // before the next scroll view overwrites them.
        GUIGlobal.UIFlashManage.GetDragFlash(OwnedGemDragPanel);
        OwnedGemFlashDown.SetActive(GUIGlobal.UIFlashManage.BottomFlash);
        OwnedGemFlashUp.SetActive(GUIGlobal.UIFlashManage.TopFlash);

        GUIGlobal.UIFlashManage.GetDragFlash(OwnedHeroDragPanel);
        OwnedHeroFlashDown.SetActive(GUIGlobal.UIFlashManage.BottomFlash);
        OwnedHeroFlashUp.SetActive(GUIGlobal.UIFlashManage.TopFlash);

        GUIGlobal.UIFlashManage.GetDragFlash(EvolveGemDragPanel);
        EvolveGemFlashDown.SetActive(GUIGlobal.UIFlashManage.BottomFlash);
        EvolveGemFlashUp.SetActive(GUIGlobal.UIFlashManage.TopFlash);

        GUIGlobal.UIFlashManage.GetDragFlash(ExchangeGemDragPanel);
        ExchangeGemFlashDown.SetActive(GUIGlobal.UIFlashManage.BottomFlash);
        ExchangeGemFlashUp.SetActive(GUIGlobal.UIFlashManage.TopFlash);

    }
    //实例化拥有宝石列表
    void InstantiateOwnedGem(int GemCount)
    {
        // Index 0 is the template and is skipped, so a GemCount of 0 or 1 adds nothing. Each clone
        // is read back at index i, which requires the list to hold only the template when the
        // method is called; Start calls each builder once.
        for (int i = 0; i < GemCount; i++)
        {
            if (i > 0)
            {
                OwnedGemList.Add((GameObject)Instantiate(OwnedGemList[0], OwnedGemList[0].transform.position, Quaternion.identity));
                OwnedGemList[i].transform.parent = OwnedGemList[0].transform.parent;
                OwnedGemList[i].transform.localScale = OwnedGemList[0].transform.localScale;
                // Uses the same three-digit naming as the hero slots, so i = 15 gives
                // "015OwnedGemItem".
                if (i < 10)
                {
                    OwnedGemList[i].name = "00" + i + "OwnedGemItem";
                }
                else if (i < 100)
                {
                    OwnedGemList[i].name = "0" + i + "OwnedGemItem";
                }
            }
        }
    }
    //实例化宝石进阶列表
    void InstantiatePromoteGem(int GemCount)
    {
        // Clones rows for the evolve tab in the same way as InstantiateOwnedGem, with names such
        // as "003EvolveOwnedGemItem".
        for (int i = 0; i < GemCount; i++)
        {
            if (i > 0)
            {
                PromoteGemList.Add((GameObject)Instantiate(PromoteGemList[0], PromoteGemList[0].transform.position, Quaternion.identity));
                PromoteGemList[i].transform.parent = PromoteGemList[0].transform.parent;
                PromoteGemList[i].transform.localScale = PromoteGemList[0].transform.localScale;
                if (i < 10)
                {
                    PromoteGemList[i].name = "00" + i + "EvolveOwnedGemItem";
                }
                else if (i < 100)
                {
                    PromoteGemList[i].name = "0" + i + "EvolveOwnedGemItem";
                }
            }
        }
    }
    //实例化宝石兑换列表
    void InstantiateExchangeGem(int GemCount)
    {
        // Clones rows for the exchange tab in the same way, so i = 49 gives "049ExchangeGemItem".
        for (int i = 0; i < GemCount; i++)
        {
            if (i > 0)
            {
                ExchangeGemList.Add((GameObject)Instantiate(ExchangeGemList[0], ExchangeGemList[0].transform.position, Quaternion.identity));
                ExchangeGemList[i].transform.parent = ExchangeGemList[0].transform.parent;
                ExchangeGemList[i].transform.localScale = ExchangeGemList[0].transform.localScale;
                if (i < 10)
                {
                    ExchangeGemList[i].name = "00" + i + "ExchangeGemItem";
                }
                else if (i < 100)
                {
                    ExchangeGemList[i].name = "0" + i + "ExchangeGemItem";
                }
            }
        }
    }
    /// <summary>
    /// Activates exactly the panel at index and deactivates the rest. An index outside 0 to 3, such
    /// as 4 or -1, hides all four.
    /// </summary>
    void SetShowPanel(int index)
    {
        for (int i = 0; i < PanelArray.Length; i++)
        {
            if (i == index)
            {
                PanelArray[i].SetActive(true);
            }
            else
            {
                PanelArray[i].SetActive(false);
            }
        }
    }
    //更新英雄列表
    void UpdateHeroList()
    {
        // Grows the slot list only when the dictionary has more heroes than there are slots. With
        // 5 slots and 8 heroes, it clones indices 5 to 7, adds their sprites to HerosIco and
        // repositions the grid once; no slot is removed here.
        if (OwnedHerosShow.Count < UIPlayerGlobal.TheOwnHeroList.Count)
        {
            for (int i = OwnedHerosShow.Count; i < UIPlayerGlobal.TheOwnHeroList.Count; i++)
            {
                OwnedHerosShow.Add((GameObject)Instantiate(OwnedHerosShow[0], OwnedHerosShow[0].transform.position, Quaternion.identity));
                OwnedHerosShow[i].transform.parent = OwnedHerosShow[0].transform.parent;
                OwnedHerosShow[i].transform.localScale = OwnedHerosShow[0].transform.localScale;
                if (i < 10)
                {
                    OwnedHerosShow[i].name = "00" + i + "OwnedHeroItem";
                }
                else if (i >= 10 && i < 100)
                {
                    OwnedHerosShow[i].name = "0" + i + "OwnedHeroItem";
                }
                else if( i >= 100)
                {
                    OwnedHerosShow[i].name = i + "OwnedHeroItem";
                }
                HerosIco.Add(OwnedHerosShow[i].transform.FindChild("OwnedHeroHead").GetComponent<UISprite>());
                HerosIco[i].gameObject.SetActive(false);
            }
            ToGrid(OwnedHerosShow[0]);
        }
        // Fills icons in the dictionary's enumeration order, not by key. A hero with HeroIco 12
        // gets sprite "Hero12" on slot j, and that slot is shown; slots past the hero count keep
        // their current visibility.
        int j = 0 ;

        foreach (KeyValuePair<int, HeroBriefInfo> kvp in UIPlayerGlobal.TheOwnHeroList)
        {
            HerosIco[j].spriteName = "Hero"+kvp.Value.HeroIco;
            HerosIco[j].gameObject.SetActive(true);
            j++;
        }
    }
    //重绘列表栏
    void ToGrid(GameObject TheGridSon)
    {
        // The item's parent must carry a UIGrid; without one, GetComponent returns null and the
        // Reposition call throws.
        TheGridSon.transform.parent.GetComponent<UIGrid>().Reposition();
    }
    //点击宝石，小、中、大宝石
    void OnClickEnterButton(GameObject ClickObj)
    {
        // The first character of the clicked object's name is read as a digit. A name starting
        // with "2" opens EvolveGemPanel, a non-digit first character does nothing, and an empty
        // name makes Substring throw.
        int TheClickIndex = 0;
        GUIGlobal.UIGlobal.PlaySE(300001);
        if (int.TryParse(ClickObj.name.Substring(0, 1), out TheClickIndex))
        {
            SetShowPanel(TheClickIndex);
        }
    }
    //点击关闭当前的子页面按钮
    void OnClickCloseSubPanel()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Index 0 is GemEnterPanel, so closing any sub-panel returns to the entry panel.
        SetShowPanel(0);
    }

    //点击已拥有宝石
    void OnClickOwnedGem(GameObject ClickObj)
    {
        // Moves the shared selection frame to the clicked row plus a fixed offset, so a row at
        // (100, -50, 0) puts the frame at (-78, 128, -10). The frame is activated on the first
        // click and is not hidden again here.
        OwnedGemSelect.transform.localPosition = ClickObj.transform.localPosition + new Vector3(-178, 178, -10);
        if (!OwnedGemSelect.activeSelf)
        {
            OwnedGemSelect.SetActive(true);
        }
    }
    //点击已拥有的英雄
    void OnClickOwnedHero(GameObject ClickObj)
    {
        // Uses the same scheme as the gem frame, with offset (0, 381, -10).
        OwnedHeroSelect.transform.localPosition = ClickObj.transform.localPosition + new Vector3(0, 381, -10);
        if (!OwnedHeroSelect.activeSelf)
        {
            OwnedHeroSelect.SetActive(true);
        }
    }
    //点击宝石兑换和宝石进阶按钮
    void OnClickExchangeAndEvolve(GameObject ClickObj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int TheClickIndex = 0;
        // Digit 0 shows the evolve panel and hides the exchange panel, and any digit from 1 to 9
        // does the reverse; a non-digit leaves both panels unchanged.
        if (int.TryParse(ClickObj.name.Substring(0, 1), out TheClickIndex))
        {
            if (TheClickIndex == 0)
            {
                GemEvolvePanel.SetActive(true);
                GemExchangePanel.SetActive(false);
            }
            else
            {
                GemEvolvePanel.SetActive(false);
                GemExchangePanel.SetActive(true);
            }
        }
    }
    //点击升阶星点
    void OnClickPromoteStar(GameObject ClickObj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int StarLevel = 0;
        if (int.TryParse(ClickObj.name.Substring(0, 1), out StarLevel))
        {
            // The star digit is parsed like in the other handlers but is only logged.
            Debug.Log("Star level is :" + StarLevel);
        }
    }
    //按下宝石礼包按钮
    void OnClickGemPackage()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Index 1 is HeroGemPanel.
        SetShowPanel(1);
    }
    //点击宝石进阶中已有宝石
    void OnClickPromoteGem(GameObject ClickObj)
    {
        // Uses offset (-276, 221, -10), while the exchange handler below uses (-276, 222, -10).
        EvolveOwnedGemSelect.transform.localPosition = ClickObj.transform.localPosition + new Vector3(-276, 221, -10);
        if (!EvolveOwnedGemSelect.activeSelf)
        {
            EvolveOwnedGemSelect.SetActive(true);
        }
    }
    //点击宝石交易中已用宝石
    void OnClickExchangeGem(GameObject ClickObj)
    {
        ExchangeOwnedGemSelect.transform.localPosition = ClickObj.transform.localPosition + new Vector3(-276, 222, -10);
        if (!ExchangeOwnedGemSelect.activeSelf)
        {
            ExchangeOwnedGemSelect.SetActive(true);
        }
    }
}
