/*
 * Runs a panel where the player picks a hero and binds equipment to its six slots, with a view
 * mode and an edit mode switched by isSeting. Start registers this component with
 * GUIGlobal.UIDefineEquipGlobal, asks for the hero list and for one hero's bindings, and builds
 * the basic equipment row. The public Update methods then redraw the panel from data held in
 * GUIGlobal. Slot edits are written into UIDefineEquipGlobal.NowBagArray, and OnClickOK passes
 * that array to OnSaveEquipChange. Cancel, the default button and hiding the panel during an edit
 * all ask again for the hero's stored bindings. A click on a shop item sets ChooseEquipID, and
 * while editing that shows the put-in buttons on empty slots.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Hall_DefineEquip : MonoBehaviour
{
    public GameObject ChooseForm2;
    /// <summary>
    /// Six slot icons, indexed the same as EquipArray and NowBagArray; a sprite is enabled only
    /// when its slot holds equipment.
    /// </summary>
    public UISprite[] DefineEquips = new UISprite[6];
    /// <summary>
    /// Delete button for each slot; UpdateHeroAndEquips shows it only in edit mode and only on a
    /// filled slot.
    /// </summary>
    public GameObject[] DelArray = new GameObject[6];
    /// <summary>
    /// Put-in button for each slot; it shows only in edit mode, on an empty slot, once a shop item
    /// has been chosen.
    /// </summary>
    public GameObject[] PutinArray = new GameObject[6];
    /// <summary>
    /// One highlight object per hero-type tab; the array index equals the NowHeroType value.
    /// </summary>
    public GameObject[] HeroTypeSele = new GameObject[7];
    public UILabel[] HeroTyLab = new UILabel[7];
    public GameObject BasicEquips;
    public GameObject MiddleEquips;
    public GameObject HighEquips;
    public GameObject AllEquipModel;
    public GameObject EquipDes;
    public UILabel DesName;
    public UILabel DesLab;
    public GameObject OwnEquipChooseForm;
    public UISprite CurrHeroHead;
    public GameObject ConnectLine1;
    public GameObject ConnectLine2;
    public GameObject LevelLine1;
    public GameObject LevelLine2;
    public GameObject OKCancelOff;
    public GameObject ChangeBtn;
    public GameObject HeroModel;
    /// <summary>
    /// Pool of hero head entries. Start adds HeroModel itself as entry 0, UpdateHeroList adds
    /// clones, and entries beyond the current list are hidden rather than removed.
    /// </summary>
    private List<GameObject> HeroObjList = new List<GameObject>();
    public UIToggle IsOwn;
    /// <summary>
    /// ID of the shop item clicked last, or -1 when there is none; OnClickOwnEquip resets it to -1.
    /// </summary>
    private int ChooseEquipID = -1;
    public GameObject HeroSelectPanel;
    public int NowHeroID = 0;
    public UIScrollView HeroView;
    /// <summary>
    /// Tab index from 0 to 6; it is sent with every hero list query together with the IsOwn toggle.
    /// </summary>
    private byte NowHeroType = 0;
    /// <summary>
    /// Middle-tier entry objects, indexed by their position in shopEquipTwoInfo and named "Equip"
    /// plus that index so that click and layout code can find them by name.
    /// </summary>
    private List<GameObject> MiddleEquipObjs = new List<GameObject>();
    /// <summary>
    /// High-tier entry objects, built and named the same way from shopEquipThreeInfo.
    /// </summary>
    private List<GameObject> HighEquipObjs = new List<GameObject>();
    /// <summary>
    /// Number of middle-tier entries with ID &gt; 0, set by UpdateEquipInfo;
    /// ShowPlayerBagEquipComposeLine uses it for centering and line length.
    /// </summary>
    private int EquipTwoCount;
    private int EquipThreeCount;
    public GameObject ChangeHeroBtn;
    /// <summary>
    /// Edit mode flag: true between OnClickChange and OK, Cancel, the default button or OnDisable.
    /// </summary>
    private bool isSeting = false;
    /// <summary>
    /// On the first activation Unity runs OnEnable before Start, so this flag keeps OnEnable off
    /// the external-open path until Start has run.
    /// </summary>
    private bool IsInited = false;

    //最下方装备的位置
    private Vector3 DownPos = new Vector3(0, 33, -1);
    //标准位置
    private Vector3 NormalPos = new Vector3(0, 64, -1);


    // Use this for initialization
    void Start()
     {
      
        //关闭装备绑定表单
        for (int i = 0; i < 6; i++)
        {
            // Slots start hidden until the binding data arrives.
            DefineEquips[i].enabled = false;
            DelArray[i].SetActive(false);
            PutinArray[i].SetActive(false);
        }

        DesName.text = string.Empty;
        DesLab.text = string.Empty;
       
        // The panel opens in view mode, with only ChangeBtn visible.
        OKCancelOff.SetActive(false);
        
        // The template counts as the first pool entry, so hero list index 0 reuses HeroModel
        // instead of a clone.
        HeroObjList.Add(HeroModel);
        // Registers this instance so that code in UIDefineEquipGlobal can reach the panel.
        GUIGlobal.UIDefineEquipGlobal.defineEquip = this;
        //请求英雄列表
        NowHeroType = 0;
        // Starts on tab 0 with the current IsOwn value.
        GUIGlobal.UIDefineEquipGlobal.QueryHeroListByTypeAndIsOwn(NowHeroType, IsOwn.value);

        UpdateNowHeroType();

        GUIGlobal.UIDefineEquipGlobal.OnGUIGotoDefineEquip();
        HeroSelectPanel.SetActive(false);
        OwnEquipChooseForm.SetActive(false);
        AllEquipModel.SetActive(false);
        ChooseForm2.SetActive(false);
        ConnectLine1.SetActive(false);
        ConnectLine2.SetActive(false);
        MiddleEquips.SetActive(false);
        HighEquips.SetActive(false);
      
        // Builds the basic row once; the middle and high rows are built later by UpdateEquipInfo.
        InitAllEquip();
        //如果打开界面是主UI内打开的
        if (GUIGlobal.UIGlobal.IsExOpenAbility && GUIGlobal.UIGlobal.AbilityIndex == 0)
        {
            // In an external open, AbilitySubIndex is used as the hero ID for both the request and
            // the redraw.
            GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)GUIGlobal.UIGlobal.AbilitySubIndex, false);
            OnExOpenDefineEquip(GUIGlobal.UIGlobal.AbilitySubIndex);
        }
        else
        {
            // In a normal open the first hero in NowList is shown, if the list is not empty.
            NormalOpen();
            if (GUIGlobal.UIDefineEquipGlobal.NowList.Count > 0)
            {
                //请求第一个英雄的装备绑定情况
                GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)GUIGlobal.UIDefineEquipGlobal.NowList[0].HeroID, false);
            }
        }
        // Set last, so that later OnEnable calls may take the external-open branch.
        IsInited = true;
      



    }


    void Update()
    {

    }



    /// <summary>
    /// 当主UI重新激活时
    /// </summary>
    void OnEnable()
    {
        //如果打开界面是主UI内打开的
        if (IsInited && GUIGlobal.UIGlobal.IsExOpenAbility && GUIGlobal.UIGlobal.AbilityIndex == 0)
        {
            // When the panel is shown again, the external-open checks are repeated against the
            // current UIGlobal values.
            GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)GUIGlobal.UIGlobal.AbilitySubIndex, false);
            OnExOpenDefineEquip(GUIGlobal.UIGlobal.AbilitySubIndex);
        }
        else
        {
            NormalOpen();
        }
    }

    /// <summary>
    /// Highlights the tab whose index equals NowHeroType, with a white label, and grays the other
    /// six.
    /// </summary>
    private void UpdateNowHeroType()
    {
        for (int i = 0; i < 7; i++)
        {
            if (i == NowHeroType)
            {
                HeroTypeSele[i].SetActive(true);
                HeroTyLab[i].color = GUIGlobal.UIColorGlobal.WhiteColor;
            }
            else
            {
                HeroTypeSele[i].SetActive(false);
                HeroTyLab[i].color = GUIGlobal.UIColorGlobal.GrayColor;
            }
        }
    }

    #region 器材变更确认取消按钮
    /// <summary>
    /// 变更被点击的时候
    /// </summary>
    void OnClickChange()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        ChangeBtn.SetActive(false);
        OKCancelOff.SetActive(true);
        // Turns on edit mode before the redraw, so that UpdateHeroAndEquips shows the delete and
        // put-in buttons.
        isSeting = true;
        //更新装备和英雄的位置
        UpdateHeroAndEquips((ushort)NowHeroID);
    }

    /// <summary>
    /// 确认被点击
    /// </summary>
    void OnClickOK()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Calls GameShowRoundLoad before the save request is sent.
        GUIGlobal.UIGlobal.GameShowRoundLoad();
        ChangeBtn.SetActive(true);
        OKCancelOff.SetActive(false);
        // isSeting is cleared before the redraw below, so that all delete and put-in buttons get
        // hidden.
        isSeting = false;
        //请求保存
        GUIGlobal.UIDefineEquipGlobal.OnSaveEquipChange((ushort)NowHeroID, GUIGlobal.UIDefineEquipGlobal.NowBagArray);
        //还原装备DIS状态
        UpdateHeroAndEquips((ushort)NowHeroID);
    }

    /// <summary>
    /// 取消被点击
    /// </summary>
    void OnClickCancel()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        ChangeBtn.SetActive(true);
        OKCancelOff.SetActive(false);
        isSeting = false;
        // Edits live only in NowBagArray, so asking again for the stored bindings discards them.
        GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)NowHeroID, false);
    }

    /// <summary>
    /// 一键设置被点击
    /// </summary>
    void OnClickSetDefault()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // Leaves edit mode first, so that the OK and Cancel controls do not stay on screen.
        if (isSeting)
        {
            ChangeBtn.SetActive(true);
            OKCancelOff.SetActive(false);
        }
        isSeting = false;
        // Requests the hero's bindings with the flag set to true, then calls SetHeroDefault for
        // the same hero.
        GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)NowHeroID, true);
        GUIGlobal.UIDefineEquipGlobal.SetHeroDefault((ushort)NowHeroID);
    }

    /// <summary>
    /// 建立英雄头像被点击时
    /// </summary>
    /// <param name="obj">头像对象,名称前三位为其在列表中的序号</param>
    void OnClickHeroHead(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int Index;
        if (int.TryParse(obj.name.Substring(0, 3), out Index))
        {
            // The pool can hold more entries than NowList, so the parsed index is checked against
            // the list length before use.
            if (Index >= 0 && Index < GUIGlobal.UIDefineEquipGlobal.NowList.Count)
            {
                NowHeroID = GUIGlobal.UIDefineEquipGlobal.NowList[Index].HeroID;
                //请求英雄装备绑定信息
                GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)NowHeroID, false);
                //返回
                HeroSelectPanel.SetActive(false);
            }
        }



    }
    #endregion

    /// <summary>
    /// 执行打开界面的外部请求
    /// </summary>
    public void OnExOpenDefineEquip(int HeroID)
    {
        // Redraws for the given hero and hides the change-hero button, so the hero cannot be
        // switched in this mode.
        UpdateHeroAndEquips((ushort)HeroID);
        ChangeHeroBtn.SetActive(false);
        // Moves the head icon to DownPos (y 33) in place of NormalPos (y 64).
        CurrHeroHead.transform.localPosition = DownPos;
    }

    /// <summary>
    /// 执行正常打开
    /// </summary>
    public void NormalOpen()
    {
        // Restores the change-hero button and the head icon's normal position that
        // OnExOpenDefineEquip changes.
        ChangeHeroBtn.SetActive(true);
        CurrHeroHead.transform.localPosition = NormalPos;
    }

    #region 我的器材格子被点击时

    public void OnClickOwnEquip(GameObject Sender)
    {
        // Works only in view mode; in edit mode a click on a filled slot does nothing here.
        if (!isSeting)
        {
            ChooseEquipID = -1;
            GUIGlobal.UIGlobal.PlaySE(300001);
            // The parent name carries the slot number, for example "Equip3" gives 3, which indexes
            // SetedBagArray; a name that is not a number makes int.Parse throw.
            int index = int.Parse(Sender.transform.parent.name.Replace("Equip", string.Empty));
            GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIDefineEquipGlobal.SetedBagArray[index], false, true);
            ChooseForm2.SetActive(false);
            // The form is made a child of the clicked slot and placed at its origin to overlay it,
            // and ChooseForm2 is hidden so that only one form shows.
            OwnEquipChooseForm.transform.parent = Sender.transform;
            OwnEquipChooseForm.transform.localPosition = Vector3.zero;
            OwnEquipChooseForm.SetActive(true);
        }
    }
    #endregion



    #region 头像选择界面内部的事件相关

    #region 左侧职业选择按钮按下后
    private void OnClickLeftHeroSele(GameObject Obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // The first character of the tab's name is parsed straight into NowHeroType, for example
        // "3..." gives type 3; the list is queried again only when the parse succeeds.
        if (byte.TryParse(Obj.name.Substring(0, 1), out NowHeroType))
        {

            GUIGlobal.UIDefineEquipGlobal.QueryHeroListByTypeAndIsOwn(NowHeroType, IsOwn.value);
            //请求列表改变

            UpdateNowHeroType();
        }
    }

    #region 仅显示拥有按钮被按下
    /// <summary>
    /// Queries again with the current tab and the toggle's new value.
    /// </summary>
    private void OnClickIsOwn()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        //请求列表
        GUIGlobal.UIDefineEquipGlobal.QueryHeroListByTypeAndIsOwn(NowHeroType, IsOwn.value);
    }

    #endregion

    #region 头像界面叉叉被点击
    private void OnClickCloseHero()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        HeroSelectPanel.SetActive(false);
    }
    #endregion

    #endregion


    #region 有装备删除时
    /// <summary>
    /// 删除位置上的装备
    /// </summary>
    private void OnClickDelEquip(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int Index;
        // Characters from index 5 on follow "Equip", so "Equip4" gives slot 4; only one digit is
        // read, which covers slots 0 to 5.
        if (int.TryParse(obj.transform.parent.name.Substring(5, 1), out Index))
        {
            // Writes 0 into both NowBagArray and the global equip array through
            // ChangeNowEquipArray, and 0 marks the slot as empty.
            GUIGlobal.UIDefineEquipGlobal.NowBagArray[Index] = 0;
            GUIGlobal.UIDefineEquipGlobal.ChangeNowEquipArray(Index, 0);
        }
    }

    #endregion

    #region 器材无装备也无选择装备时
    /// <summary>
    /// 将选中装备填入该位置
    /// </summary>
    private void OnClickPutIn(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int Index;
        if (int.TryParse(obj.transform.parent.name.Substring(5, 1), out Index))
        {
            // The put-in button is shown only when ChooseEquipID is not -1, so the value written
            // here is a chosen shop ID.
            GUIGlobal.UIDefineEquipGlobal.NowBagArray[Index] = (ushort)ChooseEquipID;
            GUIGlobal.UIDefineEquipGlobal.ChangeNowEquipArray(Index, (ushort)ChooseEquipID);
        }
    }
    #endregion

    /// <summary>
    /// 选择头像按钮按下
    /// </summary>
    void OnClickChooseHero()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // The list is refreshed before the panel opens, so it matches the current tab and toggle.
        GUIGlobal.UIDefineEquipGlobal.QueryHeroListByTypeAndIsOwn(NowHeroType, IsOwn.value);
        HeroSelectPanel.SetActive(true);
    }

    #endregion



    /// <summary>
    /// 由QueryHeroEquip调用,更新HeroID
    /// </summary>
    public void UpdateHeroAndEquips(ushort heroID)
    {
        // Keeps NowHeroID in step with the hero being drawn, since later button handlers use it.
        if (NowHeroID != heroID) NowHeroID = heroID;
        // The head sprite is named after the hero ID.
        CurrHeroHead.spriteName = heroID.ToString();

        for (int i = 0; i < 6; i++)
        {
            // Both buttons are cleared on every pass, then shown again by state: a filled slot
            // gets delete while editing, and an empty slot gets put-in while editing with a chosen
            // item.
            PutinArray[i].SetActive(false);
            DelArray[i].SetActive(false);
            if (GUIGlobal.UIDefineEquipGlobal.EquipArray[i] != null)
            {
                DefineEquips[i].enabled = true;
                DefineEquips[i].spriteName = GUIGlobal.UIDefineEquipGlobal.EquipArray[i].IconID.ToString();
                if (isSeting)
                {
                    DelArray[i].SetActive(true);
                }
            }
            else
            {
                DefineEquips[i].enabled = false;
                if (isSeting && ChooseEquipID != -1)
                {
                    PutinArray[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 初始化所有装备的基础界面
    /// </summary>
    private void InitAllEquip()
    {
        // Hides TopConnectLine on the template before cloning so the clones lack it, then restores
        // it for the clones UpdateEquipInfo makes later.
        AllEquipModel.transform.FindChild("TopConnectLine").gameObject.SetActive(false);
        for (int i = 0; i < GUIGlobal.UIGlobal.shopEquipOneInfo.Length; i++)
        {
            // Entries with ID <= 0 are skipped, but clones keep the array index in their name, so
            // gaps give names such as Equip0 and Equip2; GetEquipIndex returns that same array
            // index.
            if (GUIGlobal.UIGlobal.shopEquipOneInfo[i].ID <= 0) { continue; }
            GameObject go = Instantiate(AllEquipModel) as GameObject;
            go.name = "Equip" + i.ToString();
            // Each clone goes under BasicEquips/Equips, and its scale is reset after the
            // reparenting.
            go.transform.parent = BasicEquips.transform.FindChild("Equips");
            go.transform.localScale = Vector3.one;
            go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = GUIGlobal.UIGlobal.shopEquipOneInfo[i].IconID.ToString();
            go.transform.FindChild("Price").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.shopEquipOneInfo[i].Price.ToString();
            go.SetActive(true);
        }
        AllEquipModel.transform.FindChild("TopConnectLine").gameObject.SetActive(true);
    }

    /// <summary>
    /// 得到某装备的列信息数组中的位置
    /// </summary>
    /// <param name="EquipID">装备的ID</param>
    /// <param name="EquipsInfo">对应列的装备数组</param>
    private int GetEquipIndex(int EquipID, GUIGlobal.TyItem[] EquipsInfo)
    {
        // Linear search that returns the first index whose ID matches, or -1 when none does.
        for (int i = 0; i < EquipsInfo.Length; i++)
        {
            if (EquipsInfo[i].ID == EquipID)
            {
                return i;
            }
        }
        return -1;
    }



    /// <summary>
    /// 显示玩家背包内装备的指向线
    /// </summary>
    public void ShowPlayerBagEquipComposeLine(int EquipOneID, int EquipTwoID)
    {
        // Without a first-tier ID, the connector and both upper rows are hidden.
        if (EquipOneID > 0)
        {
            // The middle tier counts as present only when its first entry has ID > 0.
            if (GUIGlobal.UIGlobal.shopEquipTwoInfo[0].ID > 0)
            {
                int IndexOne = GetEquipIndex(EquipOneID, GUIGlobal.UIGlobal.shopEquipOneInfo);
                if (IndexOne < 0) { return; }
                // Starts from the local x of the matching basic item, found by its "Equip" index
                // name.
                float PosX = BasicEquips.transform.FindChild("Equips").FindChild("Equip" + IndexOne.ToString()).localPosition.x;
                ConnectLine1.transform.localPosition = new Vector3(PosX, ConnectLine1.transform.localPosition.y);
                ConnectLine1.SetActive(true);
                ///有偶数的列表看S1鲜花图
                if (EquipTwoCount % 2 == 0)
                {
                    PosX += 40F;
                }
                // Shifts the row right when its left half is wider than the basic slots to the
                // left. Example: count 5 and IndexOne 0 give (5-1)/2-0 = 2, so PosX moves by +160.
                int DisXLeft = (EquipTwoCount - 1) / 2 - IndexOne;
                int DisXRight;
                if (DisXLeft > 0)
                {
                    PosX += 80F * DisXLeft;
                }
                // Shifts the row left by the same rule on the right side. Example: count 4 and
                // IndexOne 6 give 4/2-(7-6) = 1, so PosX moves by -80.
                DisXRight = EquipTwoCount / 2 - (7 - IndexOne);
                if (DisXRight > 0)
                {
                    PosX -= 80 * DisXRight;
                }
                MiddleEquips.transform.FindChild("Equips").transform.localPosition = new Vector3(PosX, MiddleEquips.transform.FindChild("Equips").transform.localPosition.y);
                MiddleEquips.SetActive(true);
                // The level line is stretched to count-1 units wide and centered on the row's
                // container.
                LevelLine1.transform.localScale = new Vector3((EquipTwoCount - 1) * 1F, 1F, 1F);
                LevelLine1.transform.localPosition = new Vector3(MiddleEquips.transform.FindChild("Equips").transform.localPosition.x, LevelLine1.transform.localPosition.y);

                // The high tier is drawn only for a second-tier ID and when its first entry has ID
                // > 0.
                if (EquipTwoID > 0 && GUIGlobal.UIGlobal.shopEquipThreeInfo[0].ID > 0)
                {

                    // When the ID is not found the method returns, and the middle row stays as it
                    // was just set.
                    int IndexTwo = GetEquipIndex(EquipTwoID, GUIGlobal.UIGlobal.shopEquipTwoInfo);
                    if (IndexTwo < 0) { return; }
                    // Adds the container offset to the item's local x, which gives the item's x in
                    // the container's parent space.
                    PosX = MiddleEquips.transform.FindChild("Equips").FindChild("Equip" + IndexTwo.ToString()).localPosition.x + MiddleEquips.transform.FindChild("Equips").localPosition.x;
                    ConnectLine2.transform.localPosition = new Vector3(PosX, ConnectLine2.transform.localPosition.y);
                    ConnectLine2.SetActive(true);
                    ///有偶数的列表看S1鲜花图
                    if (EquipThreeCount % 2 == 0)
                    {
                        PosX += 40F;
                    }
                    // Only a negative leftover from the first tier carries over, and it reduces
                    // the shift this tier would need.
                    DisXLeft = DisXLeft > 0 ? 0 : DisXLeft;
                    DisXLeft = (EquipThreeCount - 1) / 2 - IndexTwo + DisXLeft;
                    if (DisXLeft > 0)
                    {
                        PosX += 80F * DisXLeft;
                    }
                    DisXRight = DisXRight > 0 ? 0 : DisXRight;
                    // Counts the middle items to the right of IndexTwo, minus the carried leftover
                    // from the first tier, against the right half of the high row.
                    DisXRight = EquipThreeCount / 2 - (EquipTwoCount - 1 - IndexTwo) + DisXRight;
                    if (DisXRight > 0)
                    {
                        PosX -= 80 * DisXRight;
                    }
                    HighEquips.transform.FindChild("Equips").transform.localPosition = new Vector3(PosX, HighEquips.transform.FindChild("Equips").transform.localPosition.y);
                    HighEquips.SetActive(true);
                    LevelLine2.transform.localScale = new Vector3((EquipThreeCount - 1) * 1F, 1F, 1F);
                    LevelLine2.transform.localPosition = new Vector3(HighEquips.transform.FindChild("Equips").transform.localPosition.x, LevelLine2.transform.localPosition.y);

                }
                else
                {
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
        else
        {
            ConnectLine1.SetActive(false);
            MiddleEquips.SetActive(false);
            HighEquips.SetActive(false);
        }
    }


    #region 装备商店装备被点击时
    /// <summary>
    /// Works in both modes. In edit mode it arms the put-in buttons; in view mode it only shows the
    /// details.
    /// </summary>
    public void OnClickShopEquip(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // The item's index comes from its name. The grandparent, which is a tier root above
        // "Equips", picks which tier array to read.
        int index = int.Parse(Sender.name.Replace("Equip", string.Empty));
        switch (Sender.transform.parent.parent.name)
        {
            case "BasicEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipOneInfo[index].ID;

                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipOneInfo[index].ID, true, true);
                break;
            case "MiddleEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipTwoInfo[index].ID;

                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipTwoInfo[index].ID, true, true);
                break;
            case "HighEquips":
                ChooseEquipID = GUIGlobal.UIGlobal.shopEquipThreeInfo[index].ID;

                // The high tier passes false as the third argument, where the other two tiers pass
                // true.
                GUIGlobal.UIGlobal.GameRefreshEquipInfo(GUIGlobal.UIGlobal.shopEquipThreeInfo[index].ID, true, false);
                break;
        }
        // Redraws the slots right away, so that put-in buttons appear on empty slots when edit
        // mode is on.
        UpdateHeroAndEquips((ushort)NowHeroID);
        OwnEquipChooseForm.SetActive(false);
        // The choose form is moved onto the clicked item and the own-equip form is hidden, so only
        // one form shows.
        ChooseForm2.transform.parent = Sender.transform;
        ChooseForm2.transform.localPosition = Vector3.zero;
        ChooseForm2.SetActive(true);
    }
    #endregion

    /// <summary>
    /// 更新英雄列表
    /// </summary>
    public void UpdateHeroList(List<GUIGlobal.HeroBriefInfo> hbinfos)
    {
        // The pool only grows; when the list is shorter, the extra entries are hidden in the loop
        // below.
        if (HeroObjList.Count < hbinfos.Count)
        {
            for (int i = HeroObjList.Count; i < hbinfos.Count; i++)
            {
                // Clones are made at the template's position and placed under the same parent with
                // the same scale.
                GameObject hero = (GameObject)GameObject.Instantiate(HeroModel, HeroModel.transform.position, Quaternion.identity);
                hero.transform.parent = HeroModel.transform.parent;
                hero.transform.localScale = HeroModel.transform.localScale;
                hero.name = GUIGlobal.UIGlobal.GetGameObjName("hero", i, i + 1);
                hero.SetActive(true);
                HeroObjList.Add(hero);
            }
        }

        for (int k = 0; k < HeroObjList.Count; k++)
        {

            if (k < hbinfos.Count)
            {

                HeroObjList[k].SetActive(true);
                UISprite TmpLab = HeroObjList[k].transform.FindChild("Icon").GetComponent<UISprite>();
                GameObject SetBG = HeroObjList[k].transform.FindChild("Seted").gameObject;

                if (TmpLab != null) TmpLab.spriteName = hbinfos[k].HeroID.ToString();
                // The "Seted" marker shows whether this hero already has equipment bound to it.
                SetBG.SetActive(GUIGlobal.UIDefineEquipGlobal.IsHeroDefinedEquip((ushort)hbinfos[k].HeroID));
            }
            else
            {
                HeroObjList[k].SetActive(false);
            }
        }

        // Passes HeroModel to ToGride, then scrolls the list back to its start.
        GUIGlobal.UIGlobal.ToGride(HeroModel);
        HeroView.ResetPosition();
    }

    /// <summary>
    /// 更新我的装备简介
    /// </summary>
    public void UpdatePackEquipIntroduce()
    {
        DesName.text = GUIGlobal.UIGlobal.playerEquipInfo.Name;
        // Resets the description scroll before new text goes in.
        EquipDes.transform.FindChild("DesPanel").GetComponent<UIScrollView>().ResetPosition();
        DesLab.text = string.Empty;
        if (GUIGlobal.UIGlobal.playerEquipInfo.Describe != null && GUIGlobal.UIGlobal.playerEquipInfo.Describe.Length > 0)
        {
            // Joins the lines with newlines and skips null lines after the first; an empty or null
            // Describe leaves the text empty.
            DesLab.text = GUIGlobal.UIGlobal.playerEquipInfo.Describe[0];
            for (int i = 1; i < GUIGlobal.UIGlobal.playerEquipInfo.Describe.Length; i++)
            {
                if (GUIGlobal.UIGlobal.playerEquipInfo.Describe[i] != null)
                    DesLab.text = DesLab.text + "\n" + GUIGlobal.UIGlobal.playerEquipInfo.Describe[i];
            }
        }
        // The panel is made visible once the text has been filled in.
        EquipDes.SetActive(true);
    }

    /// <summary>
    /// 更新装备信息
    /// </summary>
    public void UpdateEquipInfo()
    {
        //创建所有列表的对象
        if (GUIGlobal.UIGlobal.shopEquipTwoInfo.Length > MiddleEquipObjs.Count)
        {
            // Grows the pool to the length of the tier array; each slot gets a clone even when
            // that entry's ID is 0.
            for (int i = MiddleEquipObjs.Count; i < GUIGlobal.UIGlobal.shopEquipTwoInfo.Length; i++)
            {
                MiddleEquipObjs.Add((GameObject)GameObject.Instantiate(AllEquipModel, AllEquipModel.transform.position, Quaternion.identity));
                MiddleEquipObjs[i].transform.parent = MiddleEquips.transform.FindChild("Equips");
                MiddleEquipObjs[i].transform.localScale = AllEquipModel.transform.localScale;
                MiddleEquipObjs[i].name = "Equip" + i.ToString(); ;
            }
        }

        if (GUIGlobal.UIGlobal.shopEquipThreeInfo.Length > HighEquipObjs.Count)
        {
            for (int i = HighEquipObjs.Count; i < GUIGlobal.UIGlobal.shopEquipThreeInfo.Length; i++)
            {
                HighEquipObjs.Add((GameObject)GameObject.Instantiate(AllEquipModel, AllEquipModel.transform.position, Quaternion.identity));

                HighEquipObjs[i].transform.parent = HighEquips.transform.FindChild("Equips");
                HighEquipObjs[i].transform.localScale = AllEquipModel.transform.localScale;
                HighEquipObjs[i].name = "Equip" + i.ToString();
            }
        }

        //中级材料

        EquipTwoCount = 0;
        // Shows entries with ID > 0, hides the others, and counts the shown ones.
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
        // When no middle item exists the method returns here. The high row, EquipThreeCount and
        // the positions then stay as an earlier call left them.
        if (EquipTwoCount == 0)
            return;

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

        ///根据实际显示器材的中段线设定器材列表的位置

        int TmpCount = EquipTwoCount;
        // Centers the row at spacing 80, with the first item at -(n-1)*40. Example: n 3 gives -80,
        // 0, 80, and n 4 gives -120, -40, 40, 120.
        Vector3 TmpBasicPos = new Vector3((TmpCount - 1) * -40F, 0);
        for (int i = 0; i < TmpCount; i++)
        {
            MiddleEquipObjs[i].transform.localPosition = TmpBasicPos + new Vector3(80F * i, 0F);
        }

        TmpCount = EquipThreeCount;
        TmpBasicPos = new Vector3((TmpCount - 1) * -40F, 0F);
        for (int i = 0; i < TmpCount; i++)
        {
            HighEquipObjs[i].transform.localPosition = TmpBasicPos + new Vector3(80f * i, 0F);
        }
    }

    /// <summary>
    /// 窗口被隐藏
    /// </summary>
    void OnDisable()
    {
        // Hiding the panel during an edit acts like Cancel: it leaves edit mode and asks again for
        // the stored bindings.
        if(isSeting)
        {
            ChangeBtn.SetActive(true);
            OKCancelOff.SetActive(false);
            isSeting = false;
            GUIGlobal.UIDefineEquipGlobal.GetHeroDefineEquips((ushort)NowHeroID, false);
            Debug.Log("Auto Cancel");
        }
    }
}
