/*
 * Runs an auto-advancing news carousel with one page per entry in UINewsGlobal.theNews, laid out
 * NewWidth apart. A matching row of toggle indicators marks the current page, and a fill bar shows
 * the time left before the next one. Update advances a page every NewsChangeTime seconds through
 * ScrollNewsIcon, which springs the panel to the next offset. Dragging pauses this and keeps
 * NewsIndex in step with the centered child, and lifting the touch restarts the timer.
 * UpdateNewsIconInfo rebuilds pages and indicators from the news list, and a click on a page
 * dispatches by news type to a screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsControl : MonoBehaviour
{
    public GameObject NewsModel;
    public GameObject CheckModel;
    public GameObject NewsPanel;
    int NewsIndex = 0;
    /// <summary>
    /// Horizontal spacing of pages: page n sits at x offset n * 850.
    /// </summary>
    const float NewWidth = 850f;
    float StartTime;
    public UICenterOnChild CenterChild;
    List<GameObject> NewsList = new List<GameObject>();
    List<GameObject> CheckList = new List<GameObject>();
    /// <summary>
    /// Seconds each page stays before the carousel auto-advances.
    /// </summary>
    float NewsChangeTime = 3f;

    bool IsDraging = false;
    public UISprite Changebarfg;

    int n;
    // Use this for initialization
    void Start()
    {
        Changebarfg.fillAmount = 0;
        InsNews();
    }

    // Update is called once per frame
    void Update()
    {
        // Auto-advances only when not dragging and after the current page has shown for
        // NewsChangeTime seconds.
        if (this.gameObject.activeSelf && (!IsDraging) && (Time.time - StartTime >= NewsChangeTime))
        {
            ScrollNewsIcon();
        }
        if (IsDraging)
        {
            NewsIndex = CenterChild.CurIndex;
            SetCheckboxChecked(NewsIndex);
            Changebarfg.fillAmount = 0;
        }
        else
        {
            // The fill bar shows the elapsed share of the interval; for example, 1.5 s of 3 s
            // gives 0.5.
            Changebarfg.fillAmount = (Time.time - StartTime) / NewsChangeTime;
        }
        // Releasing the touch resumes auto-scroll from the page now centered and restarts the
        // timer.
        if (Input.touches.Length > 0 && (Input.touches[0].phase == TouchPhase.Ended))
        {
            NewsIndex = CenterChild.CurIndex;
            StartTime = Time.time;
            IsDraging = false;
            SetCheckboxChecked(NewsIndex);
        }
    }
    void OnEnable()
    {
        // Restarts the timer so a page does not advance at once after the panel is shown again.
        StartTime = Time.time;
    }
    void InsNews()
    {
        StartTime = Time.time;
        GUIGlobal.UINewsGlobal.theNewsControl = this;
        // The template objects themselves count as the first page and the first indicator.
        NewsList.Add(NewsModel);
        CheckList.Add(CheckModel);
        UpdateNewsIconInfo();
        GUIGlobal.UIGlobal.IsGetMatchMessage = false;
    }

    void ScrollNewsIcon()
    {
        // A single entry never scrolls.
        if (GUIGlobal.UINewsGlobal.theNews.Count == 1)
            return;
        // Snaps the panel to the current page before springing, so each step starts from an exact
        // offset. The spring lasts 80% of the interval, which is 2.4 s of 3 s.
        NewsPanel.GetComponent<UIPanel>().clipOffset = new Vector2(NewsIndex * NewWidth, 0);
        NewsPanel.transform.localPosition = new Vector3(-NewsIndex * NewWidth, 0, 1);
        NewsIndex++;
        StartTime = Time.time;
        SpringPanel.Begin(NewsPanel, new Vector3(-NewsIndex * NewWidth, 0, 0), 0.8f * NewsChangeTime);
        NewsPanel.GetComponent<SpringPanel>().onFinished += NewsOrginalPos;
        SetCheckboxChecked(NewsIndex);
    }
    void NewsOrginalPos()
    {
        // Once the index passes the entry count by one, the panel and the index snap back to the
        // first page.
        if (NewsIndex == GUIGlobal.UINewsGlobal.theNews.Count + 1)
        {
            NewsPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            NewsPanel.transform.localPosition = new Vector3(0, 0, 1);
            NewsIndex = 0;
        }
    }

    void OnClickHotSellHero(GameObject send)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGlobal.GUIGotoShop(0, 0);
    }

    void OnClickNotice(GameObject Sender)
    {
        // Page names are expected to begin with a three-digit index; for example, a name starting
        // with 002 maps to entry 2. Indices past the end of the list are ignored.
        int index = int.Parse(Sender.name.Substring(0, 3));
        if (index >= GUIGlobal.UINewsGlobal.theNews.Count)
            return;
        switch (GUIGlobal.UINewsGlobal.theNews[index].Type)
        {
            case GUIGlobal.NewsType.News_Unknow:
                break;
            case GUIGlobal.NewsType.News_Hero:
            case GUIGlobal.NewsType.News_Skin:
                // Hero and skin entries open the hero info only when they carry a positive hero
                // ID.
                if (GUIGlobal.UINewsGlobal.theNews[index].HeroID > 0)
                {
                    GUIGlobal.UIGlobal.HallChooseHeroID = GUIGlobal.UINewsGlobal.theNews[index].HeroID;
                    GUIGlobal.UIGlobal.GUIOnViewHeroInfo();
                }
                break;
            case GUIGlobal.NewsType.News_Things:
                GUIGlobal.UIGlobal.GUIGotoShop(1, 0);
                break;
            case GUIGlobal.NewsType.News_PurchasePriceCut:
                GUIGlobal.UIGlobal.GUIGotoShop(5, 0);
                break;
            case GUIGlobal.NewsType.News_WebOpened:
                if (GUIGlobal.UINewsGlobal.theNews[index].URL != string.Empty)
                {
                    GUIGlobal.UIGlobal.GUIOnOpenURL(GUIGlobal.UINewsGlobal.theNews[index].URL);
                }
                break;
            case GUIGlobal.NewsType.News_GameType:
                GUIGlobal.UIGlobal.GUIOnGotoStartGame(6);
                break;
            case GUIGlobal.NewsType.News_Lottery:
                GUIGlobal.UIGlobal.GUIGotoShop(2, 0);
                break;
            case GUIGlobal.NewsType.News_Promo:
                GUIGlobal.UIGlobal.GUIGotoShop(3, 0);
                break;
            default:
                Debug.LogWarning("Unknow new type! :" + GUIGlobal.UINewsGlobal.theNews[index].Type);
                break;
        }
    }
    public void UpdateNewsIconInfo()
    {
        List<GameObject> TempNewsList = new List<GameObject>();
        List<GameObject> TempCheckList = new List<GameObject>();
        // Asks PublicUI for objects beyond those already present. Any returned pages are placed
        // after the existing ones in sibling order, and both lists grow.
        TempNewsList = GUIGlobal.PublicUI.InitializeObj(NewsList.Count, GUIGlobal.UINewsGlobal.theNews.Count,
            NewsModel);
        TempCheckList = GUIGlobal.PublicUI.InitializeObj(CheckList.Count, GUIGlobal.UINewsGlobal.theNews.Count,
            CheckModel);
        if (TempNewsList != null)
        {
            for (int i = 0; i < TempNewsList.Count; i++)
            {
                TempNewsList[i].transform.SetSiblingIndex(NewsList.Count);
                NewsList.Add(TempNewsList[i]);
            }
        }
        if (TempCheckList != null)
        {
            for (int i = 0; i < TempCheckList.Count; i++)
            {
                CheckList.Add(TempCheckList[i]);
            }
        }
        // Shows and skins one page per news entry. Surplus pages are destroyed and removed, and i
        // is stepped back so the element that shifts into slot i is not skipped.
        for (int i = 0; i < NewsList.Count; i++)
        {
            if (i < GUIGlobal.UINewsGlobal.theNews.Count)
            {
                NewsList[i].SetActive(true);
                UIAtlas atlas = GUIGlobal.PublicUI.GetAtlas(GUIGlobal.UINewsGlobal.theNews[i].AtlasName);
                if (atlas != null)
                {
                    UISprite sp = NewsList[i].GetComponent<UISprite>();
                    sp.atlas = atlas;
                    sp.spriteName = GUIGlobal.UINewsGlobal.theNews[i].SpriteName;
                }
            }
            else
            {
                DestroyImmediate(NewsList[i]);
                NewsList.RemoveAt(i);
                i--;
            }
        }
        // Returns to the first page and restarts the timer after the rebuild.
        GUIGlobal.UIGlobal.ToGride(CheckList[0]);
        SetCheckboxChecked(0);
        NewsIndex = 0;
        StartTime = Time.time;
    }

    void SetCheckboxChecked(int Index)
    {
        for (int i = 0; i < CheckList.Count; i++)
        {
            // The index is taken modulo the indicator count, so with 3 indicators an index of 3
            // checks the first one.
            if (i == Index % CheckList.Count)
            {
                CheckList[i].GetComponent<UIToggle>().value = true;
            }
            else
            {
                CheckList[i].GetComponent<UIToggle>().value = false;
            }
        }
    }
    /// <summary>
    /// On Drag News panel
    /// </summary>
    void OnDragNews()
    {
        IsDraging = true;
    }

    void OnDestroy()
    {
        GUIGlobal.UINewsGlobal.theNewsControl = null;
    }
}
