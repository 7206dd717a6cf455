/*
 * Runs the hall's activity screen: reward tabs for new-player days, daily login, level, sign-in,
 * first and cumulative pay, gift codes and the exchange tabs built from HolyDayList, each drawn
 * from UICache.DayAwardCache and GUIActivityGlobal. Start wires the widgets, publishes this
 * component through GUIActivityGlobal.hall_Activity, subscribes to the award cache's change
 * callbacks and renders every section once before hiding the object; later callbacks and tab
 * clicks re-run the matching Update method. Each row list is a pool whose first element is a
 * template from the scene, cloned on demand and hidden when surplus, and click handlers find their
 * data by parsing digits from GameObject names. Pressing an item fills a shared tooltip that
 * Update shows after a short hold and hides when the touch ends.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;
using System;
using GUIActivityGlobal = GUIGlobal.UIActivityGlobal;
using GUIColorGlobal = GUIGlobal.UIColorGlobal;
using GUIPlayerGlobal = GUIGlobal.UIPlayerGlobal;

/// <summary>
/// Start stores this instance in the static GUIActivityGlobal.hall_Activity and OnDestroy sets it
/// back to null, so other code reaches the panel through that field only while the component
/// exists.
/// </summary>
public class Hall_Activity : MonoBehaviour {

    // 活动介绍UI
    public GameObject FirstPay;
    public GameObject NewObj;
    public GameObject LoginObj;
    public GameObject LvObj;
    public GameObject LvTip;
    public GameObject LoginModel;
    public GameObject LoginCheck;
    public GameObject LvModel;
    public GameObject NewModel;
    public GameObject NewTip;
    public GameObject LoginTip;
    public GameObject FirstTip;
    public GameObject TotalTip;
    public GameObject SignTip;
    public GameObject SignModel;
    /// <summary>
    /// Found by the name "Input_Gift" in Start; OnClickSendGiftNum reads its value and clears it
    /// after each request.
    /// </summary>
    UIInput GiftInput;

    // 首次领奖按钮Label
    UILabel OnceLabel;
    // 累计领奖按钮Label
    UILabel TotalLabel;

    /// <summary>
    /// CheckObjArray, TabLabelArray and TopScene are parallel arrays read with the same index in
    /// SetTabSelectStat, so the other two need at least as many entries as CheckObjArray.
    /// </summary>
    public GameObject[] CheckObjArray = new GameObject[1];
    public UILabel[] TabLabelArray = new UILabel[1];
    public GameObject[] TopScene = new GameObject[1];

    /// <summary>
    /// Row pools for the login and level lists; Start adds the scene template as element 0 and the
    /// Update methods append clones, so a pool only grows and surplus rows are hidden instead of
    /// destroyed.
    /// </summary>
    List<GameObject> LoginObjList = new List<GameObject>();
    List<GameObject> LvObjList = new List<GameObject>();
    /// <summary>
    /// These three arrays are indexed by activity number, the same two-digit number parsed from tab
    /// names in OnClickActivities; slots 8 and 9 are filled at runtime by UpdateHolyItem and slot
    /// 10 belongs to the sign-in section.
    /// </summary>
    public GameObject[] AllActivityScene = new GameObject[11];
    public UISprite[] ActivitybgSp = new UISprite[11];
    public GameObject[] ActivityBox = new GameObject[11];
    /// <summary>
    /// Row of today's login reward, recorded by UpdateLoginReward and used by SetAllActivityActive
    /// to scroll the login list to it.
    /// </summary>
    int LoginIndex = 0;
    /// <summary>
    /// Pools for the new-player rows and the sign-in rows; as with the other pools, element 0 is
    /// the template added in Start.
    /// </summary>
    List<GameObject> NewRewardObjList = new List<GameObject>();
    List<GameObject> SignRewardObjList = new List<GameObject>();

    /// <summary>
    /// Tab label colours applied by SetTabSelectStat: grey for unselected tabs, white for the
    /// selected one.
    /// </summary>
    Color UnCheckedColor = new Color32(144, 144, 144, 255);
    Color CheckedColor = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Set by OnClickActivities from the third character of an exchange tab's name;
    /// UpdateOneHolyExchange casts it to byte for the data lookups and also reads
    /// HolyDayList[holydayID - 1], so it relies on list position i holding the entry whose ID is i
    /// + 1.
    /// </summary>
    int holydayID = 0;
    /// <summary>
    /// HolyObjList pools the exchange rows (template HolyModel), HolySeleList holds one cloned tab
    /// per HolyDayList entry (template SeleModel).
    /// </summary>
    List<GameObject> HolyObjList = new List<GameObject>();
    List<GameObject> HolySeleList = new List<GameObject>();
    List<GameObject> HolyPanelList = new List<GameObject>();
    public GameObject HolyModel;
    public GameObject SeleModel;
    public GameObject PanelModel;
    public UIScrollView ExchangePanel;

    /// <summary>
    /// Rows and header data of the exchange tab currently shown; row i of HolyObjList displays
    /// NowHolyList[i], and OnclickGetHolyAward and OnPressExchangeItem index this list with the row
    /// number taken from the row's name.
    /// </summary>
    List<HolyExchangeItem> NowHolyList = new List<HolyExchangeItem>();
    HolyDayItem NowDayItem;
    /// <summary>
    /// Hold-to-show state for item tooltips: a press handler sets Ispress, Update counts
    /// PressTalentTime down while it stays set, and a touch ending clears it.
    /// </summary>
    bool Ispress = false;
    float PressTalentTime = 0.2f;

    /// <summary>
    /// Two layouts for an exchange row: the Left set is used when the row has no second required
    /// item, the Right set when it has one, so the equals sign and both reward icons with their
    /// counts move as a group.
    /// </summary>
    Vector3 EqlLeft = new Vector3(-140, -70, 0);
    Vector3 EqlRight = new Vector3(-22, -70, 0);
    Vector3 R1Left = new Vector3(-48, -67, 0);
    Vector3 R1Right = new Vector3(76, -67, 0);
    Vector3 C1Left = new Vector3(-10, -100, 1);
    Vector3 C1Right = new Vector3(114, -100, 1);
    Vector3 R2Left = new Vector3(70, -67, 0);
    Vector3 R2Right = new Vector3(194, -67, 0);
    Vector3 C2Left = new Vector3(106, -100, 1);
    Vector3 C2Right = new Vector3(230, -100, 1);

    /// <summary>
    /// Tooltip currently owned by the press handlers; SetItemInfo assigns it and Update shows or
    /// hides it.
    /// </summary>
    GameObject NowGameDesObj;
    /// <summary>
    /// Highlight effects next to the first-pay and cumulative-pay buttons; UpdatePayButtonActive
    /// turns each off once its award is Got.
    /// </summary>
    public GameObject OncePurchaseEffect;
    public GameObject TotalPurchaseEffect;

    /// <summary>
    /// Gift-code box found by name in Start; it may be absent, so it is null-checked before use.
    /// </summary>
    GameObject GetGiftObj;

    public GameObject NewbeDesObj;
    public GameObject LoginDesObj;
    public GameObject LvDesObj;

    /// <summary>
    /// Polls only the first touch each frame; with no touches nothing is reset, so the hold timer
    /// keeps running until a touch-ended event arrives.
    /// </summary>
    void Update()
    {
        // A finished touch ends the press and hides any shown tooltip, whichever press handler
        // opened it.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            Ispress = false;

            if (NowGameDesObj != null)
            {
                if (NowGameDesObj.activeSelf)
                    NowGameDesObj.SetActive(false);
            }
        }

        if (NowGameDesObj != null && Ispress)
        {
            // Counts down from the PressTalentTime value; once it reaches zero the tooltip is
            // activated on this and every later frame while the press lasts.
            PressTalentTime -= Time.deltaTime;
            if (PressTalentTime <= 0.0f)
            {
                NowGameDesObj.SetActive(true);
            }   
        }
    }

    /// <summary>
    /// One-time setup: looks up widgets by name, registers globally, chooses the initial section,
    /// hooks cache callbacks and renders every list once; the gameObject is deactivated near the
    /// end, so the first visible frame comes from a later activation that runs OnEnable.
    /// </summary>
    void Start()
    {
        // Looked up by its GameObject name; when nothing by that name is active in the scene the
        // result is null and the visibility branch below is skipped.
        GetGiftObj = GameObject.Find("06box_Gift");
        SeleModel.SetActive(false);
        PanelModel.SetActive(false);
        HolyObjList.Add(HolyModel);
        NewRewardObjList.Add(NewModel);
        LoginObjList.Add(LoginModel);
        LvObjList.Add(LvModel);
        
        if(GetGiftObj != null)
        {
            // On the VN channel the gift-code box is shown only while
            // GameMain.gamemain.VietnamThirdPayIsOpen is true; every other channel always shows
            // it.
            if (SDKManager.IsVNChannel() && !GameMain.gamemain.VietnamThirdPayIsOpen)
            {
                GetGiftObj.SetActive(false);
            }
            else 
                GetGiftObj.SetActive(true);
        }
       

        // Name lookups like this one and the two below need the named objects to be active in the
        // scene at Start, because GameObject.Find does not return inactive objects.
        GiftInput = GameObject.Find("Input_Gift").GetComponent<UIInput>();
        
        OnceLabel = GameObject.Find("GetOncebtn").transform.FindChild("Label").GetComponent<UILabel>();
        TotalLabel = GameObject.Find("GetTotlebtn").transform.FindChild("Label").GetComponent<UILabel>();
        // The first-pay block stays visible for CanGet and CanNotGet and is hidden only once the
        // award is Got.
        if (UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.Got)
        {
            FirstPay.SetActive(false);
        }
        else
        {
            FirstPay.SetActive(true);
        }

        // Published before SetAllActivityActive runs, so code reached from there can already use
        // GUIActivityGlobal.hall_Activity.
        GUIGlobal.UIActivityGlobal.hall_Activity = this;
        // Another screen can request a specific section by setting IsExternalOpenActivity and
        // ActivityIndex; the flag is cleared so the request is honoured once, otherwise section 7
        // opens, which the switch in SetAllActivityActive shows without refreshing any list.
        if(GUIGlobal.UIGlobal.IsExternalOpenActivity)
        {
            SetAllActivityActive(GUIGlobal.UIGlobal.ActivityIndex);
            GUIGlobal.UIGlobal.IsExternalOpenActivity = false;
        }
        else
        {
            SetAllActivityActive(7);
        }
        // Added after the section selection above; SetAllActivityActive only reaches
        // UpdateSignReward for index 10, so the template is in the sign pool before that list is
        // rendered.
        SignRewardObjList.Add(SignModel);
        // The three tooltips start hidden; they appear only through a hold in Update.
        NewbeDesObj.SetActive(false);
        LoginDesObj.SetActive(false);
        LvDesObj.SetActive(false);
        // isFliterWords is turned off on the gift-code input, so typed codes reach
        // GetGiftBySerialNumber as entered.
        GiftInput.isFliterWords = false;
        // Requests the exchange data; the exchange tabs are built later through UpdateHolyItem
        // rather than here.
        GUIActivityGlobal.UIGetHolyDayData();

        // Parks the panel off to the side at x = 1000 and registers it as hall scene 6;
        // SetHallSceneMove gets false when the hall's ClickID is 0 and true otherwise.
        gameObject.transform.localPosition = new Vector3(1000, 0, 0);
        GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue(6, gameObject);
        if (GUIGlobal.UIGlobal.theHallControl.ClickID == 0)
        {
            GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject, false);
        }
        else
        {
            GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
        } 

      
        // The sign-in tab (slot 10) is shown only when the player has AwardMonthsRepairNum above
        // zero.
        ActivityBox[10].SetActive(Game.GameGloble.PlayerInfo.AwardMonthsRepairNum > 0);
        // Plain assignments, so these replace whatever handlers were on the cache before; the
        // newest panel instance receives all award change events.
        UICache.DayAwardCache.OnDayAwardFlagChanged = OnDayAwardFlagChanged;
        UICache.DayAwardCache.OnDayAwardsChanged = OnDayAwardsChanged;
        UICache.DayAwardCache.OnGiftSerialNumberError = OnGiftSerialNumberError;
        UICache.DayAwardCache.OnLoginAwardFlagChanged = OnLoginAwardFlagChanged;
        UICache.DayAwardCache.OnPayAwardFlagChanged = OnPayAwardFlagChanged;
        UICache.DayAwardCache.OnSignAwardFlagChanged = OnSignAwardFlagChanged;

        // Renders every section once so each one already has content when its tab is first opened.
        UpdateNewReward();
        UpdatePayReward();
        UpdateLoginReward();
        UpdateLevelReward();
        SetActivityScene();
        UpdateSignReward();
        SetTabSelectStat(0);

        // Deactivated here after all rows are built; the tip objects set below are still updated,
        // since SetActive works on children of an inactive parent.
        gameObject.SetActive(false);

        // 新手奖励提示
        NewTip.SetActive(UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.CanGet);
        // 登陆奖励提示
        LoginTip.SetActive(GUIActivityGlobal.isShowLoginRewardTip);
        // 首次领奖提示
        FirstTip.SetActive(UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.CanGet);
        // 累计领奖提示
        TotalTip.SetActive(UICache.DayAwardCache.AccumulationPayAwardFlag == UICache.AwardFlag.CanGet);
        // Red-dot tips follow the same flags that the Update methods test, so the tabs show a tip
        // when an award is claimable.
        LvTip.SetActive(GUIActivityGlobal.isLvTip);

        // The login tab check object is shown only when the login reward list has entries.
        if (GUIActivityGlobal.LoginRewardList.Count == 0)
        {
            LoginCheck.SetActive(false);
        }
        else
        {
            LoginCheck.SetActive(true);
        }

        // Lets the hall show or hide its own reward notice from the cache's combined
        // IsShowActivtyTip flag.
        if(GUIGlobal.UIGlobal.theHallControl != null)
            GUIGlobal.UIGlobal.theHallControl.SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);
    }

    /// <summary>
    /// Claim button of an exchange row; the row's name must start with three digits giving the row
    /// index, e.g. a row named "002..." claims NowHolyList[2].
    /// </summary>
    void OnclickGetHolyAward(GameObject obj)
    {
        int index;
       
        // Substring(0, 3) needs the parent name to have at least three characters; a non-numeric
        // prefix makes TryParse fail and the click is ignored with no sound.
        if(int.TryParse(obj.transform.parent.name.Substring(0, 3), out index))
        {
            GUIGlobal.UIGlobal.PlaySE(300035);
            // Row indexes at or beyond the current list count are dropped, which covers rows left
            // over from a longer earlier list.
            if (index < NowHolyList.Count)
            {
                GUIGlobal.UIActivityGlobal.UIGetHolyAward(NowHolyList[index].ID);
            }
        }
    }

    /// <summary>
    /// Press on a new-player reward icon: marks the press so the hold timer starts, then fills the
    /// new-player tooltip from the award at the row index parsed from the parent's name.
    /// </summary>
    void OnPressNewItem(GameObject obj)
    {
        Ispress = true;
        int index;

        if (int.TryParse(obj.transform.parent.name.Substring(0, 3), out index))
        {

            // A missing or null award leaves the tooltip unfilled, but Ispress is already set, so
            // a hold can still show the tooltip left from an earlier press.
            if(UICache.DayAwardCache.NewPlayerAwards.Count > index && UICache.DayAwardCache.NewPlayerAwards[index] != null)
            {
                SetItemInfo(NewbeDesObj, obj, UICache.DayAwardCache.NewPlayerAwards[index].Consum);
            }
        }
    }

    void OnPressLoginItem(GameObject obj)
    {
        Ispress = true;
        int index;

        if (int.TryParse(obj.transform.parent.name.Substring(0, 3), out index))
        {
            if (GUIActivityGlobal.LoginRewardList.Count > index && GUIActivityGlobal.LoginRewardList[index] != null)
            {
                // Login rewards hold only an ItemID, so the item is resolved through
                // HallItemsCache using the ID cast to ushort before filling the tooltip.
                SetItemInfo(LoginDesObj, obj, UICache.HallItemsCache.FindHallItem((ushort)GUIActivityGlobal.LoginRewardList[index].ItemID));
            }
        }
    }

    /// <summary>
    /// Same pattern as OnPressNewItem, reading from the level award list and filling the level
    /// tooltip.
    /// </summary>
    void OnPressLvItem(GameObject obj)
    {
        Ispress = true;
        int index;

        if (int.TryParse(obj.transform.parent.name.Substring(0, 3), out index))
        {

            if (UICache.DayAwardCache.LvAwards.Count > index && UICache.DayAwardCache.LvAwards[index] != null)
            {
                SetItemInfo(LvDesObj, obj, UICache.DayAwardCache.LvAwards[index].Consum);
            }
        }

    }

    /// <summary>
    /// Exchange icons are named with a leading slot digit ("0Ned1", "1Ned2", "2Rewd1", "3Rewd2" in
    /// UpdateOneHolyExchange): 0 and 1 are the two required items, 2 and 3 the two rewards; the row
    /// index comes from the first three characters of the parent row's name.
    /// </summary>
    void OnPressExchangeItem(GameObject Obj)
    {
        Ispress = true;
        int index, index2;
        if(int.TryParse(Obj.name.Substring(0,1),out index))
        {
            if (int.TryParse(Obj.transform.parent.name.Substring(0, 3), out index2))
            {
                // Each branch checks that its slot holds an item before filling the shared
                // "ThingsInfoOff" tooltip found three levels above the icon, the same object
                // UpdateOneHolyExchange hides on refresh.
                if (index == 0)
                {
                    if (NowHolyList[index2].needItem1 != null)
                    {
                        SetItemInfo(Obj.transform.parent.transform.parent.transform.parent.FindChild("ThingsInfoOff").gameObject, Obj, NowHolyList[index2].needItem1);
                    }
                }
                else if (index == 1)
                {
                    if (NowHolyList[index2].needItem2 != null)
                    {
                        SetItemInfo(Obj.transform.parent.transform.parent.transform.parent.FindChild("ThingsInfoOff").gameObject, Obj, NowHolyList[index2].needItem2);
                    }
                }
                else if (index == 2)
                {
                    if (NowHolyList[index2].giftItem1 != null)
                    {
                        SetItemInfo(Obj.transform.parent.transform.parent.transform.parent.FindChild("ThingsInfoOff").gameObject, Obj, NowHolyList[index2].giftItem1);
                    }
                }
                else if (index == 3)
                {
                    if (NowHolyList[index2].giftItem2 != null)
                    {
                        SetItemInfo(Obj.transform.parent.transform.parent.transform.parent.FindChild("ThingsInfoOff").gameObject, Obj, NowHolyList[index2].giftItem2);
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Fills a tooltip for one item and records it as NowGameDesObj so Update controls its
    /// visibility; callers pass a non-null item, since con.Item and con.ID are read without checks.
    /// </summary>
    public void SetItemInfo(GameObject desobj, GameObject Target, UICache.HallItem con)
    {
        NowGameDesObj = desobj;
        // Placed under the pressed icon: x comes from the icon itself and y from its parent row,
        // so the tooltip lines up with the row inside the list.
        desobj.transform.localPosition = new Vector3(Target.transform.localPosition.x, Target.transform.parent.transform.localPosition.y, 0);
        UILabel NameLab = desobj.transform.FindChild("Name").GetComponent<UILabel>(); //name
        UISprite icon = desobj.transform.FindChild("LittleIcon").GetComponent<UISprite>(); // icon
        UILabel DescLab = desobj.transform.FindChild("Des").GetComponent<UILabel>(); //describe

        UILabel HaveLab = desobj.transform.FindChild("Have").GetComponent<UILabel>(); //owned count
        // The name, owned-count and description labels are optional on the tooltip, while the
        // LittleIcon sprite is used without a null check.
        if (NameLab != null)
            NameLab.text = con.Item.Name;

        if (HaveLab != null)
        {
            // Message string 781 is a format with one placeholder filled with the player's current
            // count of this item.
            HaveLab.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(781), GUIActivityGlobal.GetOwnItemCount(con.ID));
        }

        // Magic stones use the bare IconID as the sprite name at 0.7 scale and show AttributeText;
        // every other item uses "Things" + IconID at full scale and shows HallConsum.Describe,
        // e.g. IconID 12 gives the sprite "Things12". The same rule is repeated in each list
        // renderer below.
        if (con.UIType == UICache.HallItemUIType.MagicStone)
        {
            icon.spriteName = con.Item.IconID.ToString();
            icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            UICache.MagicStone magicSton = con.Item as UICache.MagicStone;
            if (magicSton != null && DescLab != null)
            {
                DescLab.text = magicSton.AttributeText;
            }
        }
        else
        {
            icon.spriteName = "Things" + con.Item.IconID;
            icon.transform.localScale = new Vector3(1, 1, 1);
            UICache.HallConsum consum = con.Item as UICache.HallConsum;
            if (consum != null && DescLab != null)
                DescLab.text = consum.Describe;
        }


    }

    /// <summary>
    /// Rebuilds the exchange panel for holydayID: reloads its rows and header, grows or hides the
    /// row pool, then sets each row's counts, icons, layout and claim button before re-laying out
    /// the grid and resetting the scroll position.
    /// </summary>
    public void UpdateOneHolyExchange()
    {
        NowHolyList = GUIActivityGlobal.GetItemsByActivityID((byte)holydayID);
        NowDayItem = GUIActivityGlobal.GetDayItem((byte)holydayID);

        // The time and description labels sit under PanelModel/HoliGridDrag/RewardInfo and show
        // empty text when no day item exists for the ID.
        UILabel timelab = PanelModel.transform.FindChild("HoliGridDrag").transform.FindChild("RewardInfo").transform.FindChild("ActivityTimeInfoLab").GetComponent<UILabel>();
        UILabel desLab = PanelModel.transform.FindChild("HoliGridDrag").transform.FindChild("RewardInfo").transform.FindChild("ActivityInfoLab").GetComponent<UILabel>();

        //获得itemdes的隐藏
        var NowGameDesObj = HolyModel.transform.parent.transform.parent.FindChild("ThingsInfoOff").gameObject;
        if (NowGameDesObj != null)
        {
            NowGameDesObj.SetActive(false);
        }
        if (timelab != null)
            timelab.text = NowDayItem != null ? NowDayItem.Time : string.Empty;

        if (desLab != null)
            desLab.text = NowDayItem != null ? NowDayItem.Des : string.Empty;

        // Pool sizing: surplus rows are hidden; when rows are missing, clones of HolyModel are
        // added under the same parent with the template's scale and named by GetGameObjName, and
        // equal counts do nothing.
        if (HolyObjList.Count > NowHolyList.Count)
        {
            for (int i = NowHolyList.Count; i < HolyObjList.Count; i++)
            {
                HolyObjList[i].SetActive(false);
            }
        }
        else
        {
            for (int i = HolyObjList.Count; i < NowHolyList.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(HolyModel, HolyModel.transform.position, Quaternion.identity);

                g.transform.parent = HolyModel.transform.parent;

                g.transform.localScale = HolyModel.transform.localScale;

                g.name = GUIGlobal.UIGlobal.GetGameObjName("Reward", i, i + 1);

                g.SetActive(true);
                HolyObjList.Add(g);
            }
        }
        // Each visible row is re-read from NowHolyList; child objects are found by fixed names, so
        // renaming a child in the template breaks the row.
        for (int i = 0; i < NowHolyList.Count; i++) //总共有几行就循环几次
        {
            HolyObjList[i].SetActive(true);

            UILabel NedCount1Lab = HolyObjList[i].transform.FindChild("NedCount1").GetComponent<UILabel>();
            UILabel NedCount2Lab = HolyObjList[i].transform.FindChild("NedCount2").GetComponent<UILabel>();

            UILabel rewardCount1Lab = HolyObjList[i].transform.FindChild("Count1").GetComponent<UILabel>();
            UILabel rewardCount2Lab = HolyObjList[i].transform.FindChild("Count2").GetComponent<UILabel>();

            UILabel DayLab = HolyObjList[i].transform.FindChild("DayNum").GetComponent<UILabel>();
            UILabel TotleLab = HolyObjList[i].transform.FindChild("TotleGetNum").GetComponent<UILabel>();

            UILabel getlab = HolyObjList[i].transform.FindChild("GetReward").transform.FindChild("Label_Get").GetComponent<UILabel>();
            UISprite bg = HolyObjList[i].transform.FindChild("GetReward").transform.FindChild("Background").GetComponent<UISprite>();
            UISprite gotsprite = HolyObjList[i].transform.FindChild("GetReward").transform.FindChild("Got").GetComponent<UISprite>();
            BoxCollider c = HolyObjList[i].transform.FindChild("GetReward").GetComponent<BoxCollider>();

            GameObject icon1 = HolyObjList[i].transform.FindChild("0Ned1").gameObject;
            GameObject icon2 = HolyObjList[i].transform.FindChild("1Ned2").gameObject;

            GameObject icon3 = HolyObjList[i].transform.FindChild("2Rewd1").gameObject;
            GameObject icon4 = HolyObjList[i].transform.FindChild("3Rewd2").gameObject;

            GameObject equla = HolyObjList[i].transform.FindChild("equl").gameObject;

            GameObject getButton = HolyObjList[i]. transform.FindChild("GetReward").gameObject;

            // Button text comes from the current day item, read as HolyDayList[holydayID - 1].
            getlab.text = GUIActivityGlobal.HolyDayList[holydayID-1].GetStr;

            //倒计时间
            if(DayLab != null)
            {
                // The daily counter is shown only when there is a daily cap; the count is white
                // while below the cap and grey once reached, using NGUI colour tags where "[-]"
                // closes the previous colour.
                if(NowHolyList[i].MaxNumOfDay > 0)
                {
                    DayLab.text = "[666666]" + string.Format(GUIActivityGlobal.HolyDayList[holydayID - 1].GetNoticeStr, ((NowHolyList[i].NumOfDay < NowHolyList[i].MaxNumOfDay ? "[FFFFFF]" : "[666666]") + NowHolyList[i].NumOfDay + "[-]") , NowHolyList[i].MaxNumOfDay) + "[-]";
                }
                else
                {
                    DayLab.text = string.Empty;
                }
            }
            // A row is claimable only if all four hold, and a zero requirement or cap counts as
            // met: each required item is owned in at least its needed count, and the daily and
            // total claim counts are below their caps. Example: needItem1Count 5 with 3 owned
            // keeps the button grey and disables its collider.
            if((NowHolyList[i].needItem2Count == 0 || GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem2.ID) >= NowHolyList[i].needItem2Count) && //item2够数量
                (NowHolyList[i].needItem1Count == 0 || GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem1.ID) >= NowHolyList[i].needItem1Count) && //item1够数量
                (NowHolyList[i].MaxNumOfDay == 0 || NowHolyList[i].NumOfDay < NowHolyList[i].MaxNumOfDay) && //每天领取次数少
                (NowHolyList[i].MaxNumOfTotal == 0 || NowHolyList[i].NumOfTotal < NowHolyList[i].MaxNumOfTotal)) //总共领取次数少
            {
                getlab.color = GUIColorGlobal.WhiteColor;
                bg.spriteName = "ButtonDown";
                bg.color = GUIColorGlobal.WhiteColor;
                c.enabled = true;
                gotsprite.enabled = false;
            }
            else
            {
                getlab.color = GUIColorGlobal.GrayColor;
                bg.color = GUIColorGlobal.GrayColor;
                bg.spriteName = "Button";
                c.enabled = false;
            }

            // The got mark replaces the button background only when a non-zero daily or total cap
            // has been reached; missing items alone leave the grey button visible.
            if(((NowHolyList[i].MaxNumOfDay != 0) && (NowHolyList[i].NumOfDay >= NowHolyList[i].MaxNumOfDay)) || //每天领取超出
                    ((NowHolyList[i].MaxNumOfTotal != 0) &&(NowHolyList[i].NumOfTotal >= NowHolyList[i].MaxNumOfTotal))) //总计领取超出
            {
                gotsprite.enabled = true;
                bg.enabled = false;
            }
            else
            {
                gotsprite.enabled = false;
                bg.enabled = true;
            }

            if(TotleLab != null)
            {
                if (NowHolyList[i].MaxNumOfTotal > 0)
                {
                    // Same layout as the daily counter, using the format from message string 780
                    // and the total cap; rows without a total cap leave the label empty.
                    TotleLab.text = "[666666]" + string.Format(GUIGlobal.UIGlobal.GetMessageStr(780), ((NowHolyList[i].NumOfTotal < NowHolyList[i].MaxNumOfTotal ? "[FFFFFF]" : "[666666]") + NowHolyList[i].NumOfTotal + "[-]") , NowHolyList[i].MaxNumOfTotal) + "[-]";
                }
                else
                {
                    TotleLab.text = string.Empty;
                }
            }
            


            // A row without a first required item hides its icon and count; otherwise the count
            // reads owned/needed, with the "/needed" part greyed while the player has too few.
            if (NowHolyList[i].needItem1 == null)
            {
                if(NedCount1Lab != null)
                    NedCount1Lab.text = string.Empty;
                if(icon1 != null)
                    icon1.SetActive(false);
            }
            else
            {
                if (NedCount1Lab != null)
                {
                    if (GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem1.ID) >= NowHolyList[i].needItem1Count)
                    {
                        NedCount1Lab.text = GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem1.ID) + "/" + NowHolyList[i].needItem1Count;
                    }
                    else
                    {
                        NedCount1Lab.text = GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem1.ID) + "[666666]/" + NowHolyList[i].needItem1Count + "[-]";
                    }
                       
                }

                if (icon1 != null)
                {
                    icon1.SetActive(true);
                    icon1.GetComponent<UISprite>().spriteName = "Things" + NowHolyList[i].needItem1.Item.IconID;
                }
                    
            }

            // Switches the row between the Left and Right positions depending on whether a second
            // required item exists, then fills or clears that item's count and icon.
            if (NowHolyList[i].needItem2 == null)
            {
                equla.transform.localPosition = EqlLeft;

                icon3.transform.localPosition = R1Left;
                icon4.transform.localPosition = R2Left;

                rewardCount1Lab.transform.localPosition = C1Left;
                rewardCount2Lab.transform.localPosition = C2Left;

                if (NedCount2Lab != null)
                    NedCount2Lab.text = string.Empty;
                if (icon2 != null)
                    icon2.SetActive(false);

            }
            else
            {
                equla.transform.localPosition = EqlRight;

                icon3.transform.localPosition = R1Right;
                icon4.transform.localPosition = R2Right;

                rewardCount1Lab.transform.localPosition = C1Right;
                rewardCount2Lab.transform.localPosition = C2Right;

                if (NedCount2Lab != null)
                {
                    if (GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem2.ID) >= NowHolyList[i].needItem2Count)
                    {
                        NedCount2Lab.text = GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem2.ID) + "/" + NowHolyList[i].needItem2Count;
                    }
                    else
                    {
                        NedCount2Lab.text = GUIActivityGlobal.GetOwnItemCount(NowHolyList[i].needItem2.ID) + "[666666]/" + NowHolyList[i].needItem2Count + "[-]";
                    }
                }

                if (icon2 != null)
                {
                    icon2.SetActive(true);
                    icon2.GetComponent<UISprite>().spriteName = "Things" + NowHolyList[i].needItem2.Item.IconID;
                }
            }

            // The two reward slots follow the magic-stone versus "Things" icon rule from
            // SetItemInfo; an empty slot hides its icon and clears its count label.
            if(NowHolyList[i].giftItem1 == null)
            {
                if (icon3 != null)
                    icon3.SetActive(false);
                if (rewardCount1Lab != null)
                    rewardCount1Lab.text = string.Empty;

            }
            else
            {
                if(icon3 != null)
                {
                    icon3.SetActive(true);
                    if (NowHolyList[i].giftItem1.UIType == UICache.HallItemUIType.MagicStone)
                     {
                        icon3.GetComponent<UISprite>().spriteName = NowHolyList[i].giftItem1.Item.IconID.ToString();
                        icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else
                    {
                        icon3.GetComponent<UISprite>().spriteName = "Things" + NowHolyList[i].giftItem1.Item.IconID;
                        icon3.transform.localScale = new Vector3(1, 1, 1);
                    } 

                }
                    
                if (rewardCount1Lab != null)
                    rewardCount1Lab.text = NowHolyList[i].giftItem1Count.ToString();
            }

            if (NowHolyList[i].giftItem2 == null)
            {
                if (rewardCount2Lab != null)
                    rewardCount2Lab.text = string.Empty;

                if (icon4 != null)
                    icon4.SetActive(false);

            }
            else
            {
                if (rewardCount2Lab != null)
                    rewardCount2Lab.text = NowHolyList[i].giftItem2Count.ToString();

                if (icon4 != null)
                {
                    icon4.SetActive(true);
                    if (NowHolyList[i].giftItem2.UIType == UICache.HallItemUIType.MagicStone)
                    {
                        icon4.GetComponent<UISprite>().spriteName = NowHolyList[i].giftItem2.Item.IconID.ToString();
                        icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else
                    {
                        icon4.GetComponent<UISprite>().spriteName = "Things" + NowHolyList[i].giftItem2.Item.IconID;
                        icon4.transform.localScale = new Vector3(1, 1, 1);
                    }

                }
            }
        }

        // ToGride receives the first pooled row, and the scroll view is reset so a newly chosen
        // tab opens at the start of its list.
        GUIGlobal.UIGlobal.ToGride(HolyObjList[0]);
        ExchangePanel.ResetPosition();
    }

    /// <summary>
    /// A change to the award list is handled the same way as a flag change.
    /// </summary>
    void OnDayAwardsChanged()
    {
        OnDayAwardFlagChanged();
    }
    /// <summary>
    /// Refreshes the pay buttons and the new-player list; registered as a DayAwardCache callback in
    /// Start.
    /// </summary>
    void OnDayAwardFlagChanged()
    {
        UpdatePayReward();
        UpdateNewReward();

    }
    void OnPayAwardFlagChanged()
    {
        UpdatePayReward();
    }
    /// <summary>
    /// A login award flag change re-renders the new-player section, not the login list drawn by
    /// UpdateLoginReward.
    /// </summary>
    void OnLoginAwardFlagChanged()
    {
        UpdateNewReward();
    }
    void OnSignAwardFlagChanged()
    {
        UpdateSignReward();
    }
    /// <summary>
    /// Reports gift-code results: None shows message 598, Used shows message 599, and any other
    /// value shows nothing.
    /// </summary>
    void OnGiftSerialNumberError(UICache.GiftSerialNumberError error)
    {
        if (error == UICache.GiftSerialNumberError.None)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(598), null);
        }
        else if (error == UICache.GiftSerialNumberError.Used)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(599), null);
        }

    }

    /// <summary>
    /// Sizes the sign-in row pool to SignAwards the same way the exchange pool is sized, then asks
    /// the template parent's UIGrid to reposition its children.
    /// </summary>
    void initSignObj()
    {
        List<UICache.DayAward> list = UICache.DayAwardCache.SignAwards;

        if (SignRewardObjList.Count > list.Count)
        {
            for (int i = list.Count; i < SignRewardObjList.Count; i++)
            {
                SignRewardObjList[i].SetActive(false);
            }
        }
        else
        {
            for (int i = SignRewardObjList.Count; i < list.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(SignModel, SignModel.transform.position, Quaternion.identity);

                g.transform.parent = SignModel.transform.parent;

                g.transform.localScale = SignModel.transform.localScale;
                // Clones are named with GetGameObjName from the index and the list count.
                g.name = GUIGlobal.UIGlobal.GetGameObjName("SignReward", i, list.Count);
                g.SetActive(true);
                SignRewardObjList.Add(g);
            }
        }

        SignModel.transform.parent.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// 开服活动等级奖励
    /// </summary>
    public void UpdateLevelReward()
    {
        //开服活动等级提示
        LvTip.SetActive(GUIActivityGlobal.isLvTip);

        // Stay false and 0 when nothing is claimable, so the list then scrolls to the top.
        bool isLvCanGet = false;
        int lvCanGetIndex = 0;
        List<UICache.DayAward> list = UICache.DayAwardCache.LvAwards;
        if(GUIGlobal.UIGlobal.theHallControl != null)
            GUIGlobal.UIGlobal.theHallControl.SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);

        // The level pool only grows; rows beyond the current list count are hidden in the loop
        // below.
        if (list.Count > LvObjList.Count)
        {
            for (int i = LvObjList.Count; i < list.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(LvModel, LvModel.transform.position, Quaternion.identity);

                g.transform.parent = LvModel.transform.parent;

                g.transform.localScale = LvModel.transform.localScale;

                g.name = GUIGlobal.UIGlobal.GetGameObjName("LvReward", i, (i + 1));

                g.SetActive(true);
                LvObjList.Add(g);
            }
        }

        for (int i = 0; i < LvObjList.Count; i++)
        {
            if (i < list.Count)
            {
                LvObjList[i].SetActive(true);

                GameObject GetNewRewardObj = LvObjList[i].transform.FindChild("GetNewReward").gameObject;

                UISprite icon = LvObjList[i].transform.FindChild("RewardIcon").GetComponent<UISprite>();
                UILabel Day = LvObjList[i].transform.FindChild("Lv").GetComponent<UILabel>();
                UILabel getlab = GetNewRewardObj.transform.FindChild("Label_Get").GetComponent<UILabel>();
                UISprite bg = GetNewRewardObj.transform.FindChild("Background").GetComponent<UISprite>();
                BoxCollider c = GetNewRewardObj.GetComponent<BoxCollider>();
                UILabel Count = LvObjList[i].transform.FindChild("Count").GetComponent<UILabel>();
                UISprite gotsprite = GetNewRewardObj.transform.FindChild("Got").GetComponent<UISprite>();

                if (list[i].Consum != null)
                {
                    icon.enabled = true;
                    Count.text = string.Empty + list[i].Count;
                    if (list[i].Consum.UIType == UICache.HallItemUIType.MagicStone)
                    {
                        icon.spriteName = list[i].Consum.Item.IconID.ToString();
                        icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else
                    {
                        icon.transform.localScale = new Vector3(1, 1, 1);
                        icon.spriteName = "Things" + list[i].Consum.Item.IconID;
                    }

                }
                else
                {
                    Count.text = string.Empty;
                    icon.enabled = false;
                }

                // The row caption is message 1076 formatted with the award's Position, which the
                // claim check below compares with the player's level.
                Day.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(1076), list[i].Position.ToString());


                // LVRewardGotArray is read with the row index, so it needs at least as many
                // entries as LvAwards; claimed rows are greyed with the got mark and a disabled
                // collider.
                if (GUIActivityGlobal.LVRewardGotArray[i])
                {

                    icon.color = GUIColorGlobal.GrayColor;
                    Day.color = GUIColorGlobal.GrayColor;
                    Count.color = GUIColorGlobal.GrayColor;
                    getlab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                    getlab.color = (GUIColorGlobal.GrayColor);
                    bg.enabled = false;
                    gotsprite.enabled = true;
                    c.enabled = false;
                }
                else
                {
                    bg.enabled = true;
                    gotsprite.enabled = false;
                    getlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                    // Unclaimed rows become clickable once PlayerLevel is at least Position.
                    // Example: at level 20 with positions 10, 20 and 30, rows 0 and 1 are white
                    // and clickable, row 2 stays grey, and lvCanGetIndex stays 0, the first such
                    // row.
                    if (GUIPlayerGlobal.TheHallPersonalInfo.PlayerLevel >= list[i].Position)
                    {
                        c.enabled = true;
                        icon.color = (GUIColorGlobal.WhiteColor);
                        Day.color = (GUIColorGlobal.WhiteColor);
                        Count.color = (GUIColorGlobal.WhiteColor);
                        getlab.color = GUIColorGlobal.WhiteColor;
                        bg.color = GUIColorGlobal.WhiteColor;
                        bg.spriteName = "ButtonDown";
                        if (!isLvCanGet)
                        {
                            lvCanGetIndex = i;
                            isLvCanGet = true;
                        }
                    }
                    else
                    {
                        c.enabled = false;
                        icon.color = GUIColorGlobal.GrayColor;
                        Day.color = GUIColorGlobal.GrayColor;
                        Count.color = GUIColorGlobal.GrayColor;
                        getlab.color = GUIColorGlobal.GrayColor;
                        bg.color = GUIColorGlobal.GrayColor;
                        bg.spriteName = "Button";
                    }
                }
            }
            else
            {
                LvObjList[i].SetActive(false);
            }
            // Runs on every pass of the loop, each time with the claimable index found so far; the
            // call from the final pass carries the first claimable row of the whole list.
            MakePanelCenterPos(LvObj, lvCanGetIndex, list.Count);
        }

    }

    /// <summary>
    /// Claim button of a level row; the row index comes from three digits at the start of the
    /// parent's name, e.g. "004..." gives 4, and anything over 255 fails byte parsing and is
    /// ignored.
    /// </summary>
    void OnClickGetLvAward(GameObject obj)
    {
        byte index = 0;
        

        if (byte.TryParse(obj.transform.parent.name.Substring(0, 3), out index))
        {
            GUIGlobal.UIGlobal.PlaySE(300035);
            // The local got flag is set before the request is sent, and the request uses a
            // one-based number, so row 4 sends 5.
            GUIActivityGlobal.LVRewardGotArray[index] = true;
            GUIGlobal.UIActivityGlobal.UIOnGetLvAward((byte)(index + 1));
        }
    }

    /// <summary>
    /// 节日活动表
    /// </summary>
    public void UpdateHolyItem()
    {
        if (HolySeleList.Count < GUIActivityGlobal.HolyDayList.Count)
        {
            for (int i = HolySeleList.Count; i < GUIActivityGlobal.HolyDayList.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(SeleModel, SeleModel.transform.position, Quaternion.identity);

                g.transform.parent = SeleModel.transform.parent;

                g.transform.localScale = SeleModel.transform.localScale;
                // The tab name starts with the two-digit activity number 8 + i, then the entry's
                // ID, then "box_DayExchange"; e.g. i = 0 with ID 3 gives "083box_DayExchange",
                // which OnClickActivities reads as activity 8 with holydayID 3.
                if(i + 8 >= 10)
                {
                    g.name = (8 + i) + GUIActivityGlobal.HolyDayList[i].ID.ToString() + "box_DayExchange";
                }
                else
                {
                    g.name = "0" + (8 + i) + GUIActivityGlobal.HolyDayList[i].ID.ToString() + "box_DayExchange";
                }
                
                g.SetActive(true);
                HolySeleList.Add(g);
                // Sibling indexes start at 5, so the tabs sit in a fixed place among the template
                // parent's children.
                HolySeleList[i].transform.SetSiblingIndex(5 + i);
                ActivityBox[8 + i] = g;
                ActivitybgSp[8 + i] = g.transform.FindChild("bg").GetComponent<UISprite>();
                // Every exchange tab shares PanelModel as its scene, which is why
                // SetAllActivityActive never deactivates slots 8 and 9 when they are not the
                // selected index.
                AllActivityScene[8 + i] = PanelModel;
            }
        }

        // ToGride is called with the tab template so the new tabs are laid out with it.
        GUIGlobal.UIGlobal.ToGride(SeleModel);

        for(int i = 0; i < GUIActivityGlobal.HolyDayList.Count; i++)
        {
            UILabel label = HolySeleList[i].GetComponent<UILabel>();
            if(label != null)
            {
                label.text = GUIActivityGlobal.HolyDayList[i].Title;
            }

            // OPenArray is read with the same index as HolyDayList, so it needs at least as many
            // entries; a false entry hides that tab.
            if(GUIActivityGlobal.OPenArray[i] == false)
            {
                HolySeleList[i].SetActive(false);
            }
            else
            {
                HolySeleList[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 填充登陆奖励
    /// </summary>
    public void UpdateLoginReward()
    {
        //登陆活动提示
        LoginTip.SetActive(GUIActivityGlobal.isShowLoginRewardTip);

        if(GUIGlobal.UIGlobal.theHallControl != null)
            GUIGlobal.UIGlobal.theHallControl.SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);
        if (GUIActivityGlobal.LoginRewardList.Count > LoginObjList.Count)
        {
            for (int i = LoginObjList.Count; i < GUIActivityGlobal.LoginRewardList.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(LoginModel, LoginModel.transform.position, Quaternion.identity);

                g.transform.parent = LoginModel.transform.parent;

                g.transform.localScale = LoginModel.transform.localScale;

                g.name = GUIGlobal.UIGlobal.GetGameObjName("LoginReward", i, (i + 1));

                g.SetActive(true);
                LoginObjList.Add(g);
            }
        }

        //奖励的日期字符串
        string todayStr = DateTime.Today.ToString("MM-dd");
        for (int i = 0; i < LoginObjList.Count; i++)
        {
            if (i < GUIActivityGlobal.LoginRewardList.Count)
            {
                LoginObjList[i].SetActive(true);

                GameObject GetNewRewardObj = LoginObjList[i].transform.FindChild("GetNewReward").gameObject;

                UISprite icon = LoginObjList[i].transform.FindChild("RewardIcon").GetComponent<UISprite>();
                UILabel Day = LoginObjList[i].transform.FindChild("Day").GetComponent<UILabel>();
                UILabel getlab = GetNewRewardObj.transform.FindChild("Label_Get").GetComponent<UILabel>();
                UISprite bg = GetNewRewardObj.transform.FindChild("Background").GetComponent<UISprite>();
                BoxCollider c = GetNewRewardObj.GetComponent<BoxCollider>();
                UILabel Count = LoginObjList[i].transform.FindChild("Count").GetComponent<UILabel>();
                UISprite gotsprite = GetNewRewardObj.transform.FindChild("Got").GetComponent<UISprite>();

                // Positive means a later day, negative an earlier day, zero today; the three
                // branches below use exactly this.
                int distance = string.Compare(GUIActivityGlobal.LoginRewardList[i].DateStr, todayStr);

                if (Day != null)
                    Day.text = GUIActivityGlobal.LoginRewardList[i].DateStr;
                if (Count != null)
                    Count.text = string.Empty + GUIActivityGlobal.LoginRewardList[i].count;
                // The icon is set only when the item is found in HallItemsCache; otherwise the row
                // keeps the sprite it had before.
                var hallitem = UICache.HallItemsCache.FindHallItem((ushort)GUIActivityGlobal.LoginRewardList[i].ItemID);
                if (hallitem != null)
                {
                    if (hallitem.UIType == UICache.HallItemUIType.MagicStone)
                    {
                        icon.spriteName = hallitem.Item.IconID.ToString();
                        icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else
                    {
                        icon.spriteName = "Things" + hallitem.Item.IconID;
                        icon.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                // Future days are greyed with message 775, keep the button background and cannot
                // be clicked.
                if (distance > 0)
                {
                    gotsprite.enabled = false;
                    bg.enabled = true;
                    gotsprite.enabled = false;
                    icon.color = GUIColorGlobal.GrayColor;
                    Day.color = GUIColorGlobal.GrayColor;
                    Count.color = GUIColorGlobal.GrayColor;
                    if (getlab != null)
                    {
                        getlab.color = GUIColorGlobal.GrayColor;
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(775);
                    }
                    if (bg != null)
                        bg.color = GUIColorGlobal.GrayColor;
                    bg.spriteName = "Button";
                    c.enabled = false;
                }
                else if (distance < 0)
                {
                    icon.color = GUIColorGlobal.GrayColor;
                    Day.color = GUIColorGlobal.GrayColor;
                    Count.color = GUIColorGlobal.GrayColor;
                    if (getlab != null)
                    {
                        getlab.color = GUIColorGlobal.GrayColor;
                    }
                    if (GUIActivityGlobal.LoginRewardGotArray.Length > i && GUIActivityGlobal.LoginRewardGotArray[i] == true)
                    {
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                        gotsprite.enabled = true;
                        bg.enabled = false;
                    
                    }
                    else
                    {
                        gotsprite.enabled = false;
                        bg.enabled = true;
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(774);
                    }
                    if (bg != null)
                        bg.color = GUIColorGlobal.GrayColor;
                    bg.spriteName = "Button";
                    c.enabled = false;
                }
                else if (distance == 0)
                {
                    // Today's row is remembered for scrolling; it is white and clickable only
                    // while LoginRewardGotArray does not mark it claimed.
                    LoginIndex = i;
                    icon.color = GUIColorGlobal.WhiteColor;
                    Day.color = GUIColorGlobal.WhiteColor;
                    Count.color = GUIColorGlobal.WhiteColor;
                    if(GUIActivityGlobal.LoginRewardGotArray.Length > i && GUIActivityGlobal.LoginRewardGotArray[i] == true)
                    {
                        if (getlab != null)
                        {
                            getlab.color = GUIColorGlobal.GrayColor;
                            getlab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                        }
                      
                        if (bg != null)
                            bg.color = GUIColorGlobal.GrayColor;
                        bg.spriteName = "Button";
                        c.enabled = false;
                       
                        bg.enabled = false;
                        gotsprite.enabled = true;
                    }
                    else
                    {
                        if (getlab != null)
                        {
                            getlab.color = GUIColorGlobal.WhiteColor;
                            getlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                        }
                        if (bg != null)
                            bg.color = GUIColorGlobal.WhiteColor;
                        bg.enabled = true;
                        bg.spriteName = "ButtonDown";
                        c.enabled = true;

                        gotsprite.enabled = false;
                    }
                }
            }
            else
            {
                LoginObjList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 领取每日登陆奖励
    /// </summary>
    void OnClickGetLoginReward()
    {
        GUIGlobal.UIGlobal.PlaySE(300035);
        GUIGlobal.UIActivityGlobal.UIOnGetLoginReward();
    }
    /// <summary>
    /// Renders the sign-in rows: SignAwardGotDays rows are already claimed, and the row at that
    /// index is the next one, claimable only while SignAwardFlag is CanGet.
    /// </summary>
    public void UpdateSignReward()
    {
        List<UICache.DayAward> list = UICache.DayAwardCache.SignAwards;
        // Resizes the pool first, so the loop below covers exactly the pooled rows and hides those
        // beyond SignAwards.Count.
        initSignObj();
        //新手奖励提示
        NewTip.SetActive(UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.CanGet);
        //签到奖励提示
        SignTip.SetActive(UICache.DayAwardCache.SignAwardFlag == UICache.AwardFlag.CanGet);
        if(GUIGlobal.UIGlobal.theHallControl != null)
            GUIGlobal.UIGlobal.theHallControl.SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);
        for (int i = 0; i < SignRewardObjList.Count; i++)
        {
            if (i < list.Count)
            {
                SignRewardObjList[i].SetActive(true);

                GameObject GetNewRewardObj = SignRewardObjList[i].transform.FindChild("GetNewReward").gameObject;

                UISprite icon = SignRewardObjList[i].transform.FindChild("RewardIcon").GetComponent<UISprite>();
                UILabel Day = SignRewardObjList[i].transform.FindChild("Day").GetComponent<UILabel>();
                UILabel getlab = GetNewRewardObj.transform.FindChild("Label_Get").GetComponent<UILabel>();
                UISprite bg = GetNewRewardObj.transform.FindChild("Background").GetComponent<UISprite>();
                BoxCollider c = GetNewRewardObj.GetComponent<BoxCollider>();
                UILabel Count = SignRewardObjList[i].transform.FindChild("Count").GetComponent<UILabel>();
                GameObject gotsprite = GetNewRewardObj.transform.FindChild("Got").gameObject;

                if (list[i].Consum != null)
                {
                    icon.enabled = true;
                    // Sign-in rows show the item name and count together as "name×count" in one
                    // label.
                    Count.text = list[i].Consum.Item.Name + "×" + list[i].Count;
                    if (list[i].Consum.UIType == UICache.HallItemUIType.MagicStone)
                    {
                        icon.spriteName = list[i].Consum.Item.IconID.ToString();
                        icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else
                    {
                        icon.transform.localScale = new Vector3(1, 1, 1);
                        icon.spriteName = "Things" + list[i].Consum.Item.IconID;
                    }
                }
                else
                {
                    icon.enabled = false;
                    Count.text = string.Empty;
                }
                // The caption is message 1034 formatted with the one-based day number, e.g. row 0
                // shows day 1.
                Day.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(1034), (i+1).ToString());
               

                // Every row other than the next one is disabled; earlier rows read message 776 and
                // later rows message 368.
                if (i != UICache.DayAwardCache.SignAwardGotDays)
                {
                    
                    icon.color = GUIColorGlobal.GrayColor;
                    Day.color = GUIColorGlobal.GrayColor;
                    Count.color = GUIColorGlobal.GrayColor;
                    getlab.color = GUIColorGlobal.GrayColor;
                    if (bg != null)
                        bg.color = GUIColorGlobal.GrayColor;
                    bg.spriteName = "Button";
                    c.enabled = false;
                    if (i < UICache.DayAwardCache.SignAwardGotDays)
                    {
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                    }
                    else
                    {
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                    }

                    // After today's claim the flag is Got and the next index has moved on, so the
                    // last claimed row (SignAwardGotDays - 1) is drawn white to mark today.
                    // Example: with 3 days claimed and the flag Got, rows 0 to 2 carry the got
                    // mark and row 2 is white.
                    if (UICache.DayAwardCache.SignAwardFlag == UICache.AwardFlag.Got && i == UICache.DayAwardCache.SignAwardGotDays - 1)
                    {
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                        icon.color = GUIColorGlobal.WhiteColor;
                        Day.color = GUIColorGlobal.WhiteColor;
                        Count.color = GUIColorGlobal.WhiteColor;
                        if (bg != null)
                            bg.color = GUIColorGlobal.WhiteColor;
                    }
                    
                }
                else
                {
                    // The next row is clickable only while the flag is CanGet; any other state
                    // leaves it grey with message 368.
                    if (UICache.DayAwardCache.SignAwardFlag == UICache.AwardFlag.CanGet)
                    {
                        icon.color = GUIColorGlobal.WhiteColor;
                        Day.color = GUIColorGlobal.WhiteColor;
                        Count.color = GUIColorGlobal.WhiteColor;
                        bg.spriteName = "ButtonDown";
                        getlab.color = GUIColorGlobal.WhiteColor;
                        if (bg != null)
                            bg.color = GUIColorGlobal.WhiteColor;
                        c.enabled = true;
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                    }
                    else
                    {                       
                        icon.color = GUIColorGlobal.GrayColor;
                        Day.color = GUIColorGlobal.GrayColor;
                        Count.color = GUIColorGlobal.GrayColor;
                        bg.spriteName = "Button";
                        getlab.color = GUIColorGlobal.GrayColor;
                        if (bg != null)
                            bg.color = GUIColorGlobal.GrayColor;
                        c.enabled = false;
                        getlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                    } 
                }


                // The got object is shown for every row below the claimed-day count, independent
                // of the colouring above.
                if (i < UICache.DayAwardCache.SignAwardGotDays)
                {
                    gotsprite.SetActive(true);
                }
                else
                {
                    gotsprite.SetActive(false);
                }
            }
            else
            {
                SignRewardObjList[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Sizes the new-player row pool to DayAwardCache.NewPlayerAwards, using the same grow-or-hide
    /// pattern, then re-lays out the grid from the NewModel template.
    /// </summary>
    void initLoginObj()
    {
        List<UICache.DayAward> list = UICache.DayAwardCache.NewPlayerAwards;

        if (NewRewardObjList.Count > list.Count)
        {
            for (int i = list.Count; i < NewRewardObjList.Count; i++)
            {
                NewRewardObjList[i].SetActive(false);
            }
        }
        else
        {
            for (int i = NewRewardObjList.Count; i < list.Count; i++)
            {
                GameObject g = (GameObject)Instantiate(NewModel, NewModel.transform.position, Quaternion.identity);

                g.transform.parent = NewModel.transform.parent;

                g.transform.localScale = NewModel.transform.localScale;

                g.name = GUIGlobal.UIGlobal.GetGameObjName("NewReward", i, list.Count);

                g.SetActive(true);
                NewRewardObjList.Add(g);
            }
        }

        GUIGlobal.UIGlobal.ToGride(NewModel);

    }

    /// <summary>
    /// Top tab click: the first character of the object's name must be a digit giving the tab index
    /// passed to SetTabSelectStat.
    /// </summary>
    void OnClikActivityCheck(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300027);
        int index;

        if(int.TryParse(obj.name.Substring(0,1),out index))
        {
            if(index >= 0 && index <= CheckObjArray.Length)
                SetTabSelectStat(index);
        }
    }

    /// <summary>
    /// Scrolls obj with an NGUI SpringPanel to keep row now in view, moving 125 units per row; near
    /// the end it stops at a fixed bottom offset instead. Example: max 7 and now 5 gives 5 &gt;= 4,
    /// so y = 7*125 + 24 - 261 = 638; now 2 gives y = 250.
    /// </summary>
    void MakePanelCenterPos(GameObject obj, int now, int max)
    {
        if (now >= max - 3)
        {
            SpringPanel p = SpringPanel.Begin(obj.gameObject, new Vector3(0, max * 125 + 24 - 261f, 0), 13f);
            p.strength = 8f;
        }
        else
        {
            SpringPanel p = SpringPanel.Begin(obj.gameObject, new Vector3(0, 125 * now, 0), 13f);
            p.strength = 8f;
        }
    }

    /// <summary>
    /// Scales up the selected tab, turns its label white and shows its scene; every other tab is
    /// scaled down, greyed and hidden. Each TweenScale gets updateTable set after its tween is
    /// started.
    /// </summary>
    public void SetTabSelectStat(int index)
    {
        for (int i = 0; i < CheckObjArray.Length; i++)
        {
            if (i == index)
            {
                TweenScale.Begin(CheckObjArray[i].gameObject, 0.2f, GUIColorGlobal.SeleScale);
                TabLabelArray[i].color = CheckedColor;
                TopScene[i].SetActive(true);
            }
            else
            {
                TweenScale.Begin(CheckObjArray[i].gameObject, 0.2f, GUIColorGlobal.UnSeleScale);
                TabLabelArray[i].color = UnCheckedColor;
                TopScene[i].SetActive(false);
            }

            if(CheckObjArray[i].GetComponent<TweenScale>() != null)
                CheckObjArray[i].GetComponent<TweenScale>().updateTable = true;
        }
    }

    /// <summary>
    /// Section tab click: the first two characters of the name give the activity index, e.g.
    /// "06box_Gift" is 6; for indexes 8 and 9 the third character is also read as holydayID before
    /// the section is shown.
    /// </summary>
    void OnClickActivities(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int index;

        if (int.TryParse(obj.name.Substring(0, 2), out index))
        {
            if(index >= 0 && index < AllActivityScene.Length)
            {
                if(index > 7 && index < 10)
                {
                    // int.Parse, unlike the TryParse above, throws if the third character is not a
                    // digit; the names built in UpdateHolyItem put the entry's ID there.
                    holydayID = int.Parse(obj.name.Substring(2, 1));
                }

                SetAllActivityActive(index);
            }
                
        }
    }

    /// <summary>
    /// Opens the sign-in section (slot 10) directly.
    /// </summary>
    public void OnClickSignReward()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        SetAllActivityActive(10);
    }

    /// <summary>
    /// 新手奖励
    /// </summary>
    public void UpdateNewReward()
    {
        //新手奖励提示
        NewTip.SetActive(UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.CanGet);
        if (GUIGlobal.UIGlobal.theHallControl != null)
            GUIGlobal.UIGlobal.theHallControl.SetRewardMessageActive(UICache.DayAwardCache.IsShowActivtyTip);

        // Returns before the pool is touched, so rows from an earlier render stay as they were
        // while the section is hidden.
        if (UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.CanNotGet)
        {
            ActivityBox[1].SetActive(false);
            return;
        }

        ActivityBox[1].SetActive(true);
        initLoginObj();

        List<UICache.DayAward> awards = UICache.DayAwardCache.NewPlayerAwards;
        // gotDays counts claimed new-player days; row gotDays is the next one to claim.
        int gotDays = UICache.DayAwardCache.NewPlayerAwardDays;
        for (int n = 0; n < awards.Count; n++)
        {
            // Rows are reached with the award index, which stays in range because initLoginObj has
            // just grown the pool to at least awards.Count.
            Transform row = NewRewardObjList[n].transform;
            GameObject rewardBtn = row.FindChild("GetNewReward").gameObject;

            UISprite rewardIcon = row.FindChild("RewardIcon").GetComponent<UISprite>();
            UILabel dayLab = row.FindChild("Day").GetComponent<UILabel>();
            UILabel btnLab = rewardBtn.transform.FindChild("Label_Get").GetComponent<UILabel>();
            UISprite btnBg = rewardBtn.transform.FindChild("Background").GetComponent<UISprite>();
            BoxCollider btnCollider = rewardBtn.GetComponent<BoxCollider>();
            UILabel countLab = row.FindChild("Count").GetComponent<UILabel>();
            UISprite gotMark = rewardBtn.transform.FindChild("Got").GetComponent<UISprite>();

            if (awards[n].Consum != null)
            {
                rewardIcon.enabled = true;
                countLab.text = string.Empty + awards[n].Count;
                if (awards[n].Consum.UIType == UICache.HallItemUIType.MagicStone)
                {
                    rewardIcon.spriteName = awards[n].Consum.Item.IconID.ToString();
                    rewardIcon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    rewardIcon.transform.localScale = new Vector3(1, 1, 1);
                    rewardIcon.spriteName = "Things" + awards[n].Consum.Item.IconID;
                }
            }
            else
            {
                rewardIcon.enabled = false;
                countLab.text = string.Empty;
            }
            dayLab.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(1034), (n + 1).ToString());

            if (n != gotDays)
            {
                btnBg.enabled = true;
                gotMark.enabled = false;
                btnBg.spriteName = "Button";
                rewardIcon.color = GUIColorGlobal.GrayColor;
                dayLab.color = GUIColorGlobal.GrayColor;
                countLab.color = GUIColorGlobal.GrayColor;
                btnLab.color = GUIColorGlobal.GrayColor;
                if (btnBg != null)
                    btnBg.color = GUIColorGlobal.GrayColor;
                btnCollider.enabled = false;
                // Rows before gotDays read message 776 and later rows message 368, all disabled.
                btnLab.text = GUIGlobal.UIGlobal.GetMessageStr((ushort)(n < gotDays ? 776 : 368));

                // 最近一次已领取
                if (UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.Got && n == gotDays - 1)
                {
                    btnLab.text = GUIGlobal.UIGlobal.GetMessageStr(776);
                    rewardIcon.color = GUIColorGlobal.WhiteColor;
                    dayLab.color = GUIColorGlobal.WhiteColor;
                    countLab.color = GUIColorGlobal.WhiteColor;
                    if (btnBg != null)
                        btnBg.color = GUIColorGlobal.WhiteColor;
                    btnBg.enabled = false;
                    gotMark.enabled = true;
                }
            }
            else if (UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.CanGet)
            {
                rewardIcon.color = GUIColorGlobal.WhiteColor;
                dayLab.color = GUIColorGlobal.WhiteColor;
                countLab.color = GUIColorGlobal.WhiteColor;
                btnLab.color = GUIColorGlobal.WhiteColor;
                if (btnBg != null)
                    btnBg.color = GUIColorGlobal.WhiteColor;
                btnBg.spriteName = "ButtonDown";
                btnCollider.enabled = true;
                btnLab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                gotMark.enabled = false;
                btnBg.enabled = true;
            }
            else
            {
                gotMark.enabled = false;
                btnBg.enabled = true;
                rewardIcon.color = GUIColorGlobal.GrayColor;
                dayLab.color = GUIColorGlobal.GrayColor;
                countLab.color = GUIColorGlobal.GrayColor;
                btnBg.spriteName = "Button";
                btnLab.color = GUIColorGlobal.GrayColor;
                if (btnBg != null)
                    btnBg.color = GUIColorGlobal.GrayColor;
                btnCollider.enabled = false;
                btnLab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
            }
        }
    }

    void SetActivityScene()
    {
    }

    /// <summary>
    /// Refreshes the data behind some sections, then shows the chosen section and greys the rest;
    /// indexes 8 and 9 finish by rebuilding the exchange panel for the current holydayID.
    /// </summary>
    public void SetAllActivityActive(int Index)
    {
        switch (Index)
        {
            case 1:
                UpdateNewReward();
                // Scrolls to the last claimed day when today's award is already Got, otherwise to
                // the next day. Example: 3 days claimed and Got centres row 2.
                MakePanelCenterPos(NewObj, UICache.DayAwardCache.NewPlayerAwardFlag == UICache.AwardFlag.Got ? UICache.DayAwardCache.NewPlayerAwardDays - 1 : UICache.DayAwardCache.NewPlayerAwardDays, UICache.DayAwardCache.NewPlayerAwards.Count);
                break;
            case 2:
                UpdateLoginReward();
                // Uses the LoginIndex just written by UpdateLoginReward, so the refresh has to
                // come first.
                MakePanelCenterPos(LoginObj, LoginIndex, GUIActivityGlobal.LoginRewardList.Count);
                break;
            case 5:
                UpdateLevelReward();
                break;
            case 7:
                break;
            case 10:
                UpdateSignReward();

                break;
            default:
         
                break;
        }

        // Walks every slot; missing tab labels, backgrounds or scenes are skipped with null
        // checks.
        for (int i = 0; i < AllActivityScene.Length; i++)
        {
            if (i == Index)
            {
                if (ActivityBox[i] != null && ActivityBox[i].GetComponent<UILabel>() != null)
                    ActivityBox[i].GetComponent<UILabel>().color = GUIColorGlobal.WhiteColor;
                if (ActivitybgSp[i] != null)
                    ActivitybgSp[i].enabled = true;
                if (AllActivityScene[i] != null)
                    AllActivityScene[i].SetActive(true);
            }
            else
            {
                if (ActivityBox[i] != null && ActivityBox[i].GetComponent<UILabel>() != null)
                    ActivityBox[i].GetComponent<UILabel>().color = GUIColorGlobal.GrayColor;
                if (ActivitybgSp[i] != null)
                    ActivitybgSp[i].enabled = false;
                if (AllActivityScene[i] != null)
                {
                    // Only slots up to 7 and slot 10 are hidden here: slots 8 and 9 share
                    // PanelModel, so hiding slot 9 while slot 8 is chosen would turn off the panel
                    // just shown.
                    if (i <= 7 || i == 10)
                    {
                        AllActivityScene[i].SetActive(false);
                    }
                }
            }
        }

        if (Index > 7 && Index < 10)
        {
            UpdateOneHolyExchange();
        }
    }

    /// <summary>
    /// Claim button of a new-player row; ignored unless the award is CanGet, and it sets
    /// GetRewardSource before calling GetLoginAward so the reward can be attributed to this source.
    /// </summary>
    public void OnClickDayReward(GameObject Sender)
    {
        if (UICache.DayAwardCache.NewPlayerAwardFlag != UICache.AwardFlag.CanGet)
        {
            return;
        }

        GUIGlobal.UIGlobal.PlaySE(300035);

        GUIGlobal.UIGlobal.GetRewardSource = RewardSource.REWARD_DAYREWARD;
        UICache.DayAwardCache.GetLoginAward();
    }

    /// <summary>
    /// Sign-in button: claims when CanGet; otherwise, when a repair is offered, checks the player's
    /// cash against RepairSignPrice, showing message 532 if it is short, and asks for confirmation
    /// with message 771 formatted with the price.
    /// </summary>
    public void OnClickSign()
    {
        if (UICache.DayAwardCache.SignAwardFlag == UICache.AwardFlag.CanGet)
        {
            GUIGlobal.UIGlobal.PlaySE(300035);

            GUIGlobal.UIGlobal.GetRewardSource = RewardSource.REWARD_MONTHSEWAARD;
            UICache.DayAwardCache.GetSignAward();
        }
        else if (UICache.DayAwardCache.CanRepairSign == true)
        {
            if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerCash < UICache.DayAwardCache.RepairSignPrice)
            {
                GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(532), null);
                return;
            }

            GUIGlobal.UIGlobal.ShowMessageBarInfo(theMessageType.Ask,
                string.Format(GUIGlobal.UIGlobal.GetMessageStr(771),UICache.DayAwardCache.RepairSignPrice),
                IsRepairSign);
        }
    }
    /// <summary>
    /// Answer callback of the confirmation dialog; a repair is requested only on a positive answer,
    /// with the same reward source as a normal sign-in.
    /// </summary>
    void IsRepairSign(bool isRepair)
    {
        if (isRepair)
        {
            GUIGlobal.UIGlobal.PlaySE(300035);
            GUIGlobal.UIGlobal.GetRewardSource = RewardSource.REWARD_MONTHSEWAARD;
            UICache.DayAwardCache.RepairSign();
        }
    }

    /// <summary>
    /// Sends the typed gift code; an empty input shows message 597 and sends nothing, and the input
    /// is cleared right after the request is handed to the cache.
    /// </summary>
    public void OnClickSendGiftNum()
    {
        GUIGlobal.UIGlobal.PlaySE(300035);
        if (GiftInput.value == string.Empty)
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, GUIGlobal.UIGlobal.GetMessageStr(597), null);
            return;
        }

        
        
        GUIGlobal.UIGlobal.GetRewardSource = RewardSource.REWARD_GIFT;

        UICache.DayAwardCache.GetGiftBySerialNumber(GiftInput.value);
        GiftInput.value = string.Empty;
    }
    public void UpdatePayReward()
    {
        UpdatePayButtonActive();
    }
    /// <summary>
    /// Sets both pay buttons from their flags: CanGet uses message 767, CanNotGet message 769, Got
    /// message 768, and each effect stays on unless its award is Got.
    /// </summary>
    public void UpdatePayButtonActive()
    {
        //首次奖励提示
        FirstTip.SetActive(UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.CanGet);
        //累计奖励提示
        TotalTip.SetActive(UICache.DayAwardCache.AccumulationPayAwardFlag == UICache.AwardFlag.CanGet);

        switch (UICache.DayAwardCache.FirstPayAwardFlag)
        {
            case UICache.AwardFlag.CanGet:
                OnceLabel.text = GUIGlobal.UIGlobal.GetMessageStr(767);
                OncePurchaseEffect.SetActive(true);

                break;
            case UICache.AwardFlag.CanNotGet:
                OnceLabel.text = GUIGlobal.UIGlobal.GetMessageStr(769);
                OncePurchaseEffect.SetActive(true);
                break;
            case UICache.AwardFlag.Got:
                OnceLabel.text = GUIGlobal.UIGlobal.GetMessageStr(768);
                OncePurchaseEffect.SetActive(false);
                break;
        }
        switch (UICache.DayAwardCache.AccumulationPayAwardFlag)
        {
            case UICache.AwardFlag.CanGet:
                TotalLabel.text = GUIGlobal.UIGlobal.GetMessageStr(767);
                TotalPurchaseEffect.SetActive(true);

                break;
            case UICache.AwardFlag.CanNotGet:
                TotalLabel.text = GUIGlobal.UIGlobal.GetMessageStr(769);
                TotalPurchaseEffect.SetActive(true);
                break;
            case UICache.AwardFlag.Got:
                TotalLabel.text = GUIGlobal.UIGlobal.GetMessageStr(768);
                TotalPurchaseEffect.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// First-pay button: claims when CanGet, opens shop page 5 when CanNotGet, and does nothing
    /// once Got.
    /// </summary>
    void OnClickFirstPayGetRewardButton()
    {
        if (UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.CanGet)
        {
            UICache.DayAwardCache.GetFirtPayAward();
            GUIGlobal.UIGlobal.PlaySE(300035);
        }
        else if (UICache.DayAwardCache.FirstPayAwardFlag == UICache.AwardFlag.CanNotGet)
        {
            GUIGlobal.UIGlobal.PlaySE(300001);
            GUIGlobal.UIGlobal.GUIGotoShop(5, 0);
        }
    }
    /// <summary>
    /// Same three-way handling as the first-pay button, using the cumulative pay flag.
    /// </summary>
    void OnClickTotalPayGetRewardButton()
    {
        if (UICache.DayAwardCache.AccumulationPayAwardFlag == UICache.AwardFlag.CanGet)
        {
            UICache.DayAwardCache.GetAccumulationAward();
            GUIGlobal.UIGlobal.PlaySE(300035);
        }
        else if (UICache.DayAwardCache.AccumulationPayAwardFlag == UICache.AwardFlag.CanNotGet)
        {
            GUIGlobal.UIGlobal.GUIGotoShop(5, 0);
            GUIGlobal.UIGlobal.PlaySE(300001);
        }
    }
    void OnClickPayButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        GUIGlobal.UIGlobal.GUIGotoShop(5, 0);
    }

    /// <summary>
    /// Plays the open sound and schedules the scene refresh 0.2 seconds later through Invoke, which
    /// looks the method up by name.
    /// </summary>
    void OnEnable()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        this.Invoke("RefreshAwardPanel", 0.2f);
    }

    /// <summary>
    /// Turning an active scene off and on again makes Unity run OnDisable and OnEnable on it and
    /// its children, so slots 0 and 1 redo their enable-time setup each time the panel opens.
    /// </summary>
    private void RefreshAwardPanel()
    {
        if (AllActivityScene[0] != null && AllActivityScene[0].activeSelf == true)
        {
            AllActivityScene[0].SetActive(false);
            AllActivityScene[0].SetActive(true);
        }
        if (AllActivityScene[1] != null && AllActivityScene[1].activeSelf == true)
        {
            AllActivityScene[1].SetActive(false);
            AllActivityScene[1].SetActive(true);
        }
    }
 
    /// <summary>
    /// Clears the global reference set in Start so nothing reaches this panel after it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        GUIActivityGlobal.hall_Activity = null;
    }
}
