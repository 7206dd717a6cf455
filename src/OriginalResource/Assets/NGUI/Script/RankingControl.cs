/*
 * Shows six ranking lists in tabbed panels, each drawn from a fixed pool of 20 row objects cloned
 * from a template row in the scene. Start finds the templates, panels, scroll views and tab labels
 * by name, builds the row pools, opens tab 4, stores this instance in UIRankGlobal, requests rank
 * type 5 and then fills every list from the data UIRankGlobal already holds. A tab click switches
 * the visible panel and requests the matching rank type. UpdateRanking refills one list by hiding
 * rows past the data count and writing text, colours and top-three icons into the rest. realIndex
 * records the open panel so OnEnable can re-toggle it after a short delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;
using System.Linq;

public class RankingControl : MonoBehaviour
{
    /// <summary>
    /// Tab index used to build the rank query; after a click it can differ from realIndex, because
    /// tabs 0 and 1 are swapped before querying.
    /// </summary>
    private int CurrBigIndex;
    /// <summary>
    /// Each row list holds the scene template at index 0 followed by 19 clones made in
    /// InstantiateList, giving 20 rows per list.
    /// </summary>
    private List<GameObject> FightingScore_3v3List = new List<GameObject>();
    private List<GameObject> FightingScore_5v5List = new List<GameObject>();
    private List<GameObject> HonerList = new List<GameObject>();
    private List<GameObject> PersonalFightingList = new List<GameObject>();
    private List<GameObject> GuildFightingList = new List<GameObject>();
    private List<GameObject> MvpList = new List<GameObject>();
    /// <summary>
    /// The panel, scroll view and tab arrays are indexed 0 to 5 by the digit that starts each
    /// object's scene name.
    /// </summary>
    private GameObject[] ListPanelArray = new GameObject[6];
    private UIScrollView[] ListDragPanelArr = new UIScrollView[6];
    private GameObject[] CheckBoxArray = new GameObject[6];
    private UIScrollBar CommonScroll;
    /// <summary>
    /// Index of the panel currently shown, set by ChangePanel and read by RefreshThis.
    /// </summary>
    private int realIndex = 0;
    private void Start()
    {
        // Each template is looked up by the same zero-padded name InstantiateList gives row 0, so
        // "000" is the index prefix followed by the row kind.
        FightingScore_3v3List.Add(GameObject.Find("0003V3RankItem"));
        FightingScore_5v5List.Add(GameObject.Find("0005V5RankItem"));
        HonerList.Add(GameObject.Find("000HonerRankItem"));
        PersonalFightingList.Add(GameObject.Find("000PersonalRankItem"));
        GuildFightingList.Add(GameObject.Find("000GuildRankItem"));
        MvpList.Add(GameObject.Find("000MvpItem"));
        for (int i = 0; i < 6; i++)
        {
            ListPanelArray[i] = GameObject.Find(i + "ListPanel");
            // GetComponent is called straight on the Find result, so a missing "iDragPanel" object
            // throws here and the rest of Start does not run.
            ListDragPanelArr[i] = GameObject.Find(i + "DragPanel").GetComponent<UIScrollView>();
            CheckBoxArray[i] = GameObject.Find(i + "Checkbox");
        }
        CommonScroll = GameObject.Find("Rankscrollbar").GetComponent<UIScrollBar>();
        // The row pools must exist before ChangePanel and UpdateRanking, because both read index 0
        // of every list.
        InstantiateList();
        CurrBigIndex = 4;
        // ChangePanel already calls SetTabSelectStat with the same index, so the tab highlight is
        // applied twice at startup.
        ChangePanel(4);
        SetTabSelectStat(4);
        UIRankGlobal.theRankingControl = this;
        // Rank types count from 1 while tab indices count from 0, so tab 4 requests type 5.
        UIRankGlobal.GUIOnQueryTopRank(CurrBigIndex + 1);
        this.gameObject.transform.localPosition = new Vector3(400, 0, 0);
        UIGlobal.theHallControl.SetAllSceneObjValue(4, this.gameObject);
        UIGlobal.theHallControl.SetHallSceneMove(this.gameObject, true);
        // Fills all six lists from whatever UIRankGlobal holds at this point, with types 1 through
        // 6 cast to GUIGlobal.RankType; lists with no data yet have every row hidden.
        for (int i = 1; i < 7;i++)
            UpdateRanking((GUIGlobal.RankType)i);
    }
    /// <summary>
    /// Clones row 0 of each list 19 times, gives each clone the template's parent and local scale,
    /// and names it by index padded to three digits. For example, i = 7 gives "0073V3RankItem" and
    /// i = 12 gives "0123V3RankItem", so comparing names as strings keeps the rows in index order.
    /// </summary>
    void InstantiateList()
    {
        for (int i = 0; i < 20; i++)
        {
            // Row 0 is the scene template itself; it is kept and only prepared by the icon and
            // number branch below.
            if (i > 0)
            {
                // The clone is placed at the template's world position, and reparenting it under
                // the template's parent keeps it in the same container.
                FightingScore_3v3List.Add((GameObject)Instantiate(FightingScore_3v3List[0], FightingScore_3v3List[0].transform.position, Quaternion.identity));
                FightingScore_3v3List[i].transform.parent = FightingScore_3v3List[0].transform.parent;
                // Local scale is copied after reparenting so the clone matches the template's
                // scale within the container.
                FightingScore_3v3List[i].transform.localScale = FightingScore_3v3List[0].transform.localScale;

                FightingScore_5v5List.Add((GameObject)Instantiate(FightingScore_5v5List[0], FightingScore_5v5List[0].transform.position, Quaternion.identity));
                FightingScore_5v5List[i].transform.parent = FightingScore_5v5List[0].transform.parent;
                FightingScore_5v5List[i].transform.localScale = FightingScore_5v5List[0].transform.localScale;

                HonerList.Add((GameObject)Instantiate(HonerList[0], HonerList[0].transform.position, Quaternion.identity));
                HonerList[i].transform.parent = HonerList[0].transform.parent;
                HonerList[i].transform.localScale = HonerList[0].transform.localScale;

                PersonalFightingList.Add((GameObject)Instantiate(PersonalFightingList[0], PersonalFightingList[0].transform.position, Quaternion.identity));
                PersonalFightingList[i].transform.parent = PersonalFightingList[0].transform.parent;
                PersonalFightingList[i].transform.localScale = PersonalFightingList[0].transform.localScale;

                GuildFightingList.Add((GameObject)Instantiate(GuildFightingList[0], GuildFightingList[0].transform.position, Quaternion.identity));
                GuildFightingList[i].transform.parent = GuildFightingList[0].transform.parent;
                GuildFightingList[i].transform.localScale = GuildFightingList[0].transform.localScale;

                MvpList.Add((GameObject)Instantiate(MvpList[0], MvpList[0].transform.position, Quaternion.identity));
                MvpList[i].transform.parent = MvpList[0].transform.parent;
                MvpList[i].transform.localScale = MvpList[0].transform.localScale;
                if (i < 10)
                {
                    FightingScore_3v3List[i].name = "00" + i + "3V3RankItem";
                    FightingScore_5v5List[i].name = "00" + i + "5V5RankItem";
                    HonerList[i].name = "00" + i + "HonerRankItem";
                    PersonalFightingList[i].name = "00" + i + "PersonalRankItem";
                    GuildFightingList[i].name = "00" + i + "GuildRankItem";
                    MvpList[i].name = "00" + i + "MvpItem";
                }
                else if (i < 100)
                {
                    FightingScore_3v3List[i].name = "0" + i + "3V3RankItem";
                    FightingScore_5v5List[i].name = "0" + i + "5V5RankItem";
                    HonerList[i].name = "0" + i + "HonerRankItem";
                    PersonalFightingList[i].name = "0" + i + "PersonalRankItem";
                    GuildFightingList[i].name = "0" + i + "GuildRankItem";
                    MvpList[i].name = "0" + i + "MvpItem";
                }
                else
                {
                    FightingScore_3v3List[i].name = i + "3V3RankItem";
                    FightingScore_5v5List[i].name = i + "5V5RankItem";
                    HonerList[i].name = i + "HonerRankItem";
                    PersonalFightingList[i].name = i + "PersonalRankItem";
                    GuildFightingList[i].name = i + "GuildRankItem";
                    MvpList[i].name = i + "MvpItem";
                }
            }
            // Rows 0 to 2 keep the RankIcon and show no number, while rows 3 and up hide the icon
            // and keep the RankNum label. The update methods follow the same split by row index.
            if (i > 2)
            {
                FightingScore_3v3List[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
                FightingScore_5v5List[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
                HonerList[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
                PersonalFightingList[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
                GuildFightingList[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
                MvpList[i].transform.FindChild("RankIcon").gameObject.SetActive(false);
            }
            else
            {
                FightingScore_3v3List[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
                FightingScore_5v5List[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
                HonerList[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
                PersonalFightingList[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
                GuildFightingList[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
                MvpList[i].transform.FindChild("RankNum").GetComponent<UILabel>().text = string.Empty;
            }
        }
    }
    void Update()
    {

    }
    /// <summary>
    /// Tab click handler. The tab index is the first character of the clicked object's name, so
    /// "3Checkbox" gives 3. A name that does not start with a digit is ignored. The scrollbar is
    /// reset to the top before the panel switch.
    /// </summary>
    void OnClickBigCheck(GameObject Obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300027);
        int index;
        if (int.TryParse(Obj.name.Substring(0, 1), out index))
        {
            CommonScroll.value = 0;
            CurrBigIndex = index;
            // The panel is switched with the unswapped index, so clicking tab 0 shows panel 0.
            ChangePanel(CurrBigIndex);
            // Tabs 0 and 1 are swapped only for the query. Clicking tab 0 requests rank type 2 and
            // tab 1 requests type 1, while tabs 2 to 5 request their index plus one.
            if (CurrBigIndex == 1)
            {
                CurrBigIndex = 0;
            }
            else if (CurrBigIndex == 0)
            {
                CurrBigIndex = 1;
            }
            UIRankGlobal.GUIOnQueryTopRank(CurrBigIndex + 1);
        }
    }
    /// <summary>
    /// Tweens the selected tab over 0.2 seconds to SeleScale with a white label, and every other
    /// tab to UnSeleScale with a gray label. Each checkbox object must carry a UILabel.
    /// </summary>
    void SetTabSelectStat(int index)
    {
        for (int i = 0; i < CheckBoxArray.Length; i++)
        {
            if (i == index)
            {
                TweenScale.Begin(CheckBoxArray[i].gameObject, 0.2f, UIColorGlobal.SeleScale);
                CheckBoxArray[i].GetComponent<UILabel>().color = UIColorGlobal.WhiteColor;
            }
            else
            {
                TweenScale.Begin(CheckBoxArray[i].gameObject, 0.2f, UIColorGlobal.UnSeleScale);
                CheckBoxArray[i].GetComponent<UILabel>().color = UIColorGlobal.GrayColor;
            }
            // TweenScale.Begin attaches the tween component used here, and updateTable is set on
            // it once the tween has started.
            if (CheckBoxArray[i].GetComponent<TweenScale>() != null)
                CheckBoxArray[i].GetComponent<TweenScale>().updateTable = true;
        }
    }
    /// <summary>
    /// Shows only the panel at index and resets its scroll view, which is found as the child named
    /// index plus "DragPanel". It then calls ToGride on the template row of the 3v3, 5v5, honor,
    /// personal and guild lists.
    /// </summary>
    void ChangePanel(int index)
    {
        SetTabSelectStat(index);
        realIndex = index;
        for (int i = 0; i < 6; i++)
        {
            if (i != realIndex)
            {
                ListPanelArray[i].SetActive(false);
            }
            else
            {
                ListPanelArray[i].SetActive(true);
                // The child is looked up by name under the panel rather than taken from
                // ListDragPanelArr, so the panel must contain a direct child with that exact name.
                ListPanelArray[i].transform.FindChild(i + "DragPanel").GetComponent<UIScrollView>().ResetPosition();
            }
        }
        GUIGlobal.UIGlobal.ToGride(FightingScore_3v3List[0]);
        GUIGlobal.UIGlobal.ToGride(FightingScore_5v5List[0]);
        GUIGlobal.UIGlobal.ToGride(HonerList[0]);
        GUIGlobal.UIGlobal.ToGride(PersonalFightingList[0]);
        GUIGlobal.UIGlobal.ToGride(GuildFightingList[0]);

    }
    /// <summary>
    /// Public entry point that refills one list from UIRankGlobal. Rank type values not handled by
    /// the switch do nothing.
    /// </summary>
    public void UpdateRanking(GUIGlobal.RankType rankType)
    {
        
        switch (rankType)
        {
            case GUIGlobal.RankType.FightingScore_3v3:
                Update3V3Ranking();
                break;
            case GUIGlobal.RankType.FightingScore_5v5:
                Update5V5Ranking();
                break;
            case GUIGlobal.RankType.HonerRank:
                UpdateHonerRanking();
                break;
            case GUIGlobal.RankType.Match_Personal:
                UpdatePersonerFighting();
                break;
            case GUIGlobal.RankType.Match_Guild:
                UpdateGuildFighting();
                break;
            case GUIGlobal.RankType.v5MvpRank:
                UpdateMvpList();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each row with data is activated and filled. Rows past TopRanking3v3.Count are deactivated,
    /// so an empty list hides all 20 rows, and ranking data beyond 20 entries is not shown.
    /// </summary>
    void Update3V3Ranking()
    {
        for (int i = 0; i < FightingScore_3v3List.Count; i++)
        {
            if (i < UIRankGlobal.TopRanking3v3.Count)
            {
                FightingScore_3v3List[i].SetActive(true);
                UILabel RankNum = FightingScore_3v3List[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = FightingScore_3v3List[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UILabel Score = FightingScore_3v3List[i].transform.FindChild("Score").GetComponent<UILabel>();
                UILabel AboutGuild = FightingScore_3v3List[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();

                // RankingNum is zero-based, so a stored 0 is shown as "1".
                RankNum.text = (UIRankGlobal.TopRanking3v3[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.TopRanking3v3[i].PlayerName;
                Score.text = UIRankGlobal.TopRanking3v3[i].Capacity.ToString();
                // A null or empty guild name is shown as "--".
                if (string.IsNullOrEmpty(UIRankGlobal.TopRanking3v3[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.TopRanking3v3[i].GuildName;
                // A row whose name equals the local player's nickname is drawn in RankSelfColor.
                // Other rows are set back to white, because the same row objects are reused on
                // each refresh.
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.TopRanking3v3[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    Score.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    Score.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                // The top-three treatment goes by row position, not by RankingNum: rows 0 to 2 get
                // sprites "Top1" to "Top3" and the number text is cleared again after being set
                // above.
                if (i < 3)
                {
                    FightingScore_3v3List[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
                FightingScore_3v3List[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(FightingScore_3v3List[0]);
    }
    /// <summary>
    /// Same procedure as the 3v3 list, applied to the 5v5 rows and TopRanking5v5, with Capacity as
    /// the score.
    /// </summary>
    void Update5V5Ranking()
    {
        for (int i = 0; i < FightingScore_5v5List.Count; i++)
        {
            if (i < UIRankGlobal.TopRanking5v5.Count)
            {
                FightingScore_5v5List[i].SetActive(true);
                UILabel RankNum = FightingScore_5v5List[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = FightingScore_5v5List[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UILabel Score = FightingScore_5v5List[i].transform.FindChild("Score").GetComponent<UILabel>();
                UILabel AboutGuild = FightingScore_5v5List[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();

                RankNum.text = (UIRankGlobal.TopRanking5v5[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.TopRanking5v5[i].PlayerName;
                Score.text = UIRankGlobal.TopRanking5v5[i].Capacity.ToString();
                if (string.IsNullOrEmpty(UIRankGlobal.TopRanking5v5[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.TopRanking5v5[i].GuildName;
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.TopRanking5v5[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    Score.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    Score.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                if (i < 3)
                {
                    FightingScore_5v5List[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
                FightingScore_5v5List[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(FightingScore_5v5List[0]);
    }
    /// <summary>
    /// Same procedure, with HonerPoint written as the score.
    /// </summary>
    void UpdateHonerRanking()
    {
        for (int i = 0; i < HonerList.Count; i++)
        {
           

            if (i < UIRankGlobal.HonerRanking.Count)
            {
                HonerList[i].SetActive(true);
                UILabel RankNum = HonerList[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = HonerList[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UILabel Score = HonerList[i].transform.FindChild("Score").GetComponent<UILabel>();
                UILabel AboutGuild = HonerList[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();

                RankNum.text = (UIRankGlobal.HonerRanking[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.HonerRanking[i].PlayerName;
                Score.text = UIRankGlobal.HonerRanking[i].HonerPoint.ToString();
                if (string.IsNullOrEmpty(UIRankGlobal.HonerRanking[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.HonerRanking[i].GuildName;
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.HonerRanking[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    Score.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    Score.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                if (i < 3)
                {
                    HonerList[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
                HonerList[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(HonerList[0]);
    }
    /// <summary>
    /// Same row procedure, except the score is shown as two sprites, a league badge and a level
    /// badge, instead of a text label.
    /// </summary>
    void UpdatePersonerFighting()
    {
        for (int i = 0; i < PersonalFightingList.Count; i++)
        {
            if (i < UIRankGlobal.PersonalFighting.Count)
            {
                PersonalFightingList[i].SetActive(true);
                UILabel RankNum = PersonalFightingList[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = PersonalFightingList[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UISprite Score = PersonalFightingList[i].transform.FindChild("Score").GetComponent<UISprite>();
                UISprite ScoreNum = PersonalFightingList[i].transform.FindChild("ScoreNum").GetComponent<UISprite>();
                UILabel AboutGuild = PersonalFightingList[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();
                
                RankNum.text = (UIRankGlobal.PersonalFighting[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.PersonalFighting[i].PlayerName;
                // The value is taken as ushort and split into blocks of five. For example, 12
                // gives league 12/5+1 = 3 and level 12%5+1 = 3, so the sprites are "League3" and
                // "Lv3". Values 0 to 24 give leagues 1 to 5, values 25 to 29 give league 6, and 30
                // or more give league 7 or higher.
                int CurLeagueLevel = (ushort)UIRankGlobal.PersonalFighting[i].Capacity / 5 + 1;//CurLeague小于1即没有寇联段位
                int CurLvIndex = (ushort)UIRankGlobal.PersonalFighting[i].Capacity % 5 + 1;
                // Leagues 1 to 5 show both badges, with the level badge coloured by
                // LeagueLvColor[league - 1], so that array needs at least five entries.
                if (1 <= CurLeagueLevel && CurLeagueLevel < 6)
                {
                    Score.enabled = true;
                    ScoreNum.enabled = true;
                    Score.spriteName = "League" + CurLeagueLevel;
                    ScoreNum.spriteName = "Lv" + CurLvIndex;
                    ScoreNum.color = UIColorGlobal.LeagueLvColor[CurLeagueLevel - 1];
                }
                else if (CurLeagueLevel == 6)
                {
                    Score.spriteName = "League" + CurLeagueLevel;
                    ScoreNum.enabled = false;
                }
                else
                {
                    Score.enabled = false;
                    ScoreNum.enabled = false;
                }
    
                if (string.IsNullOrEmpty(UIRankGlobal.PersonalFighting[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.PersonalFighting[i].GuildName;

                // Only the name and guild labels are recoloured here, since the score is sprites
                // rather than text.
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.PersonalFighting[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                if (i < 3)
                {
                    PersonalFightingList[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
                PersonalFightingList[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(PersonalFightingList[0]);
    }
    /// <summary>
    /// Same procedure as the honor list, reading GuildFighting and writing HonerPoint as the score.
    /// </summary>
    void UpdateGuildFighting()
    {
        for (int i = 0; i < GuildFightingList.Count; i++)
        {
            if (i < UIRankGlobal.GuildFighting.Count)
            {
                GuildFightingList[i].SetActive(true);
                UILabel RankNum = GuildFightingList[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = GuildFightingList[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UILabel Score = GuildFightingList[i].transform.FindChild("Score").GetComponent<UILabel>();
                UILabel AboutGuild = GuildFightingList[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();

                RankNum.text = (UIRankGlobal.GuildFighting[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.GuildFighting[i].PlayerName;
                Score.text = UIRankGlobal.GuildFighting[i].HonerPoint.ToString();
                if (string.IsNullOrEmpty(UIRankGlobal.GuildFighting[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.GuildFighting[i].GuildName;
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.GuildFighting[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    Score.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    Score.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                if (i < 3)
                {
                    GuildFightingList[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
               GuildFightingList[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(GuildFightingList[0]);
    }
    /// <summary>
    /// Same procedure, reading MvpRank with HonerPoint as the score.
    /// </summary>
    void UpdateMvpList()
    {
        for (int i = 0; i < MvpList.Count; i++)
        {

            if (i < UIRankGlobal.MvpRank.Count)
            {
                MvpList[i].SetActive(true);
                UILabel RankNum = MvpList[i].transform.FindChild("RankNum").GetComponent<UILabel>();
                UILabel PlayerName = MvpList[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
                UILabel Score = MvpList[i].transform.FindChild("Score").GetComponent<UILabel>();
                UILabel AboutGuild = MvpList[i].transform.FindChild("AboutGuild").GetComponent<UILabel>();

                RankNum.text = (UIRankGlobal.MvpRank[i].RankingNum + 1).ToString();
                PlayerName.text = UIRankGlobal.MvpRank[i].PlayerName;
                Score.text = UIRankGlobal.MvpRank[i].HonerPoint.ToString();
                if (string.IsNullOrEmpty(UIRankGlobal.MvpRank[i].GuildName))
                    AboutGuild.text = "--";
                else
                    AboutGuild.text = UIRankGlobal.MvpRank[i].GuildName;
                if (UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == UIRankGlobal.MvpRank[i].PlayerName)
                {
                    PlayerName.color = UIColorGlobal.RankSelfColor;
                    Score.color = UIColorGlobal.RankSelfColor;
                    AboutGuild.color = UIColorGlobal.RankSelfColor;

                }
                else
                {
                    PlayerName.color = UIColorGlobal.WhiteColor;
                    Score.color = UIColorGlobal.WhiteColor;
                    AboutGuild.color = UIColorGlobal.WhiteColor;
                }
                if (i < 3)
                {
                    MvpList[i].transform.FindChild("RankIcon").GetComponent<UISprite>().spriteName = "Top" + (i + 1);
                    RankNum.text = string.Empty;
                }
            }
            else
                MvpList[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(MvpList[0]);
    }
    void UpdateSelfInfo(int rankType)
    {

    }
    /// <summary>
    /// Plays a sound whenever the screen becomes active, then calls RefreshThis 0.2 seconds later.
    /// Invoke looks the method up by name, so renaming RefreshThis breaks this delayed call without
    /// a compile error.
    /// </summary>
    void OnEnable()
    {
        GUIGlobal.UIGlobal.PlaySE(300006);
        Invoke("RefreshThis", 0.2f);
    }
    /// <summary>
    /// Deactivating and reactivating the open panel runs OnDisable and OnEnable on its components
    /// again. The null check covers the call before Start has filled ListPanelArray, or a panel
    /// that was not found.
    /// </summary>
    void RefreshThis()
    {
        if (ListPanelArray[realIndex] != null)
        {
            ListPanelArray[realIndex].SetActive(false);
            ListPanelArray[realIndex].SetActive(true);
        }
    }
}
