/*
 * Shows a row of weapons, each drawn live by its own camera into a RenderTexture on a 2D plane,
 * and handles buying from a popup. Start caches the UI and registers this component in
 * UIWeaponGlobal. A caller then passes a weapon list to LoadWeaponResourecs, which only records
 * distinct resource names and raises a flag. Update waits until the resource manager is idle and
 * requests the load with ShowWeapon as the callback, which rebuilds cameras, planes, instances and
 * textures. A click parses a slot index from the clicked object's name and either equips an owned
 * weapon or opens the buy popup.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;
using GameEngine;

public class UIWeaponShow : MonoBehaviour
{
    /// <summary>
    /// 枪的摄像头
    /// </summary>
    public GameObject CameraModel;
    /// <summary>
    /// 武器展示的2D平面
    /// </summary>
    public GameObject WeaponTextureModel;
    /// <summary>
    /// 枪的灯光
    /// </summary>
    public GameObject ChooseWeaponLight;

    /// <summary>
    /// 最关键的购买变量，当这个货物的ID,发送给服务器才能留得住。
    /// </summary>
    private ushort ChooseWeaponID;

    /// <summary>
    /// Slot index of the weapon whose buy popup was opened last. SetBuyWeaponPanel writes it and
    /// OnClickBuyWeapon reads it, so a purchase refers to the most recent popup. As a byte it holds
    /// the values 0 to 255.
    /// </summary>
    private byte WeaponIndex;

    //枪的拖动面板
    private UIScrollView WeaponDrag;
    //枪的拖动面板的位置
    private Vector3 DragPos;
    //裁剪区域的偏移
    private Vector2 DragPanelOffSet;
    //购买武器面板
    private CommonAlert BuyWeaponPanel;
    //购买武器面板上的X款枪展示的贴图
    private UITexture BuyWeaponTexture;
    //购买武器面板的武器名字
    private UILabel BuyWeaponName;
    //购买武器面板上武器的描述
    private UILabel BuyWeaponDes;
    //购买武器面板上武器的价格
    private UILabel BuyWeaponPrice;

	/// <summary>
	/// Weapons currently shown, in slot order. LoadWeaponResourecs assigns the caller's list object
	/// itself, not a copy, so later changes the caller makes to that list are seen here.
	/// </summary>
	private List<GUIGlobal.UIWeaponGlobal.WeaponType> ShowWeaponList = new List<GUIGlobal.UIWeaponGlobal.WeaponType>();
    /// <summary>
    /// 枪资源的名字
    /// </summary>
    private List<string> WeaponResourcesNameList = new List<string>();

    /// <summary>
    /// 所有枪的摄像头
    /// </summary>
    private List<GameObject> WeaponCameraList = new List<GameObject>();
    /// <summary>
    /// 所有枪的展示的平面
    /// </summary>
    private List<GameObject> WeaponTextureList = new List<GameObject>();
    /// <summary>
    /// 在这个平面上展示的枪的实例化出来的对象
    /// </summary>
    private List<GameObject> AllInsWeaponObjList = new List<GameObject>();
    /// <summary>
    /// 为每把枪创建的渲染贴图
    /// </summary>
    private List<RenderTexture> WeaponRenderTextureList = new List<RenderTexture>();

    
    /// <summary>
    /// The popup lookups have to run before InsWeapon, because InsWeapon deactivates
    /// BuyWeaponPanel's game object.
    /// </summary>
    void Start()
    {
        
        WeaponDrag = transform.FindChild("WeaponDrag").GetComponent<UIScrollView>();
        // Fixed scroll position and clip offset. ShowWeapon restores them in the room state, so
        // each rebuilt row starts scrolled to the same place.
        DragPos = new Vector3(-225, 120, 0);
        DragPanelOffSet = new Vector2(-10, 0);

        // In the room the popup is a child of this object; in other states it is found two levels
        // up, under BuyWeaponMessage.
        if (Game.GameGloble.gameState == Game.GameState.GAME_ROOM)
        {
            BuyWeaponPanel = transform.FindChild("BuyWeaponPanel").GetComponent<CommonAlert>();
        }
        else
        {
            BuyWeaponPanel = transform.parent.parent.FindChild("BuyWeaponMessage").FindChild("BuyWeaponPanel").GetComponent<CommonAlert>();
        }

        BuyWeaponTexture = BuyWeaponPanel.transform.FindChild("WeaponTexturePanel").FindChild("WeaponTexture").GetComponent<UITexture>();
        BuyWeaponName = BuyWeaponPanel.transform.FindChild("WeanponName").GetComponent<UILabel>();
        BuyWeaponDes = BuyWeaponPanel.transform.FindChild("WeaponDes").GetComponent<UILabel>();
        BuyWeaponPrice = BuyWeaponPanel.transform.FindChild("WeaponPrice").GetComponent<UILabel>();


        InsWeapon();

        if (Game.GameGloble.gameState == Game.GameState.GAME_HALL)
        {
            UIGlobal.theHeroInfoViewControl.ViewTheHeroOfID(UIGlobal.HallChooseHeroID);
        }
    }

    
    private bool StartLoading;
    void Update()
    {
        // Loading waits for the first frame in which the resource manager reports no load in
        // progress. Clearing the flag first means each LoadWeaponResourecs call leads to one load
        // request.
        if (StartLoading && !GameEngine.ResourceManager.sharedManager.IsLoading)
        {
            StartLoading = false;
            StartLoadWeapon();
        }
    }

    /// <summary>
    /// 将目标对象放入到表格中。
    /// </summary>
    private void InsWeapon()
    {
        //将本来就自带的摄像头放到对应的列表中
        WeaponCameraList.Add(CameraModel);
        //将本来就自带的展示平面放到对应的列表中
        WeaponTextureList.Add(WeaponTextureModel);

        //将本UI(脚本)文件的信息放到一个全局的脚本，方便调用
        UIWeaponGlobal.weapon = this;
        // The row starts hidden; LoadWeaponResourecs shows it again only for a non-empty list.
        gameObject.SetActive(false);
        BuyWeaponPanel.gameObject.SetActive(false);

        //如果房间界面存在，更新枪的列表
        if (UIRoomGlobal.theGameRoom != null)
        {
            UIRoomGlobal.theGameRoom.UpdateWeaponList();
        }
    }

    /// <summary>
    /// 加载枪的资源
    /// </summary>
    /// <param name="resourcesList">匹配英雄之后所有的武器</param>
    public void LoadWeaponResourecs(List<UIWeaponGlobal.WeaponType> resourcesList)
    {
        //如果动态加载列表里面没有枪，保护性代码
        if (resourcesList.Count < 1)
        {
            // An empty list only hides the row and returns, leaving the name list, the flag and
            // ShowWeaponList as they were.
            gameObject.SetActive(false);
            return;
        }
        WeaponResourcesNameList.Clear();
        StartLoading = true;
        gameObject.SetActive(true);
        // The flag set above is read in the next Update, so the name list filled below is complete
        // before the load starts.
        ShowWeaponList = resourcesList;

        ///自动获取对应枪的resources下目录资源名字的字符串的名字，加载资源的时候是给一个文件路径，而不是路径下Prefab之类的名字
        foreach (UIWeaponGlobal.WeaponType weaponType in resourcesList)
        {
            // Empty names are skipped and duplicates are kept once, in the order they first
            // appear. For names "A", "", "A", "B" the load list becomes "A", "B".
            string resourcesName = weaponType.ResourcesName;
            if (!string.IsNullOrEmpty(resourcesName))
            {
                if (!WeaponResourcesNameList.Contains(resourcesName))
                {
                    WeaponResourcesNameList.Add(resourcesName);
                }
            }
        }
    }

    private void StartLoadWeapon()
    {
        // ShowWeapon is the completion callback, so all instancing happens after the named
        // resources have loaded.
        PublicUI.LoadMoreWeaponResources(WeaponResourcesNameList, ShowWeapon);
    }

    /// <summary>
    /// 展示武器
    /// </summary>
    private void ShowWeapon()
    {
        //重置枪的高亮位置
        ResetWeaponLihtPos(0);

        //先将所有加载出来的枪，销毁
        for (int i = 0; i < AllInsWeaponObjList.Count; ++i)
        {
            // The light was reset just before this teardown, so it lands on the first instance of
            // the previous list; if there was none, it stays where it was. Passing true lets
            // DestroyImmediate also destroy assets.
            DestroyImmediate(AllInsWeaponObjList[i], true);
        }
        AllInsWeaponObjList.Clear();
        for (int i = 0; i < WeaponRenderTextureList.Count; ++i)
        {
            // Each texture is released and then destroyed, because every rebuild creates a fresh
            // 512 by 512 texture per slot.
            WeaponRenderTextureList[i].Release();
            Destroy(WeaponRenderTextureList[i]);
        }
        WeaponRenderTextureList.Clear();


        //数量不对等的时候，
        if (WeaponCameraList.Count > ShowWeaponList.Count)
        {
            // Surplus slots are hidden, not destroyed, so a later, longer list can reuse them.
            // With 5 cameras and 3 weapons, slots 3 and 4 are hidden.
            for (int i = ShowWeaponList.Count; i < WeaponCameraList.Count; ++i)
            {
                //将摄像头关闭
                WeaponCameraList[i].SetActive(false);
                //将枪的屏幕关闭
                WeaponTextureList[i].SetActive(false);
            }
        }
        else //将显示用的摄像头和2d平面数量补齐。
        {
            // Otherwise both lists and the needed count go to PublicUI.InitializeObj. The loop
            // below indexes both lists up to ShowWeaponList.Count minus one.
            PublicUI.InitializeObj(WeaponCameraList, ShowWeaponList.Count);
            PublicUI.InitializeObj(WeaponTextureList, ShowWeaponList.Count);
        }


        for (int i = 0; i < ShowWeaponList.Count; ++i)
        {
            //每当遍历一次的时候就看看拥有的枪是多于显示的枪还少于显示的枪。
            if (i > WeaponCameraList.Count)
            {
                return;
            }
            if (i > WeaponTextureList.Count)
            {
                return;
            }

            /*
             * 开始显示每把枪，
             * 当遍历到的时候显示和摄像头和枪的2d平面
             */
            WeaponCameraList[i].SetActive(true);
            WeaponTextureList[i].SetActive(true);

            //从资源中获取到枪的资源名字然后开始实例化枪
            GameObject Weapon = ResourceManager.sharedManager.GetPrefab(ShowWeaponList[i].ResourcesName);
            // A missing prefab leaves that slot's camera and plane active but adds no instance or
            // texture. After such a skip, AllInsWeaponObjList indices no longer line up with slot
            // indices.
            if (Weapon == null)
            {
                continue;
            }
            // The model is parented under its slot's camera, so the position below is relative to
            // that camera.
            Weapon = (GameObject)Instantiate(Weapon);
            Weapon.transform.parent = WeaponCameraList[i].transform;
            Weapon.transform.localPosition = new Vector3(0, 6, 2016);
            AllInsWeaponObjList.Add(Weapon);
            
            //做一些记录，将当前的枪的摄像头的输出的那块屏幕大小的贴图记录出来。
            RenderTexture renderTexture = new RenderTexture(512, 512, 24);
            WeaponRenderTextureList.Add(renderTexture);
            UITexture t = WeaponTextureList[i].transform.FindChild("WeaponTexture").GetComponent<UITexture>();
            // One chained assignment makes the camera render into the new texture and the plane
            // display that same texture.
            t.mainTexture = WeaponCameraList[i].GetComponent<Camera>().targetTexture = renderTexture;

            //如果没有拥有某把枪，这个选项应该是货币图标
            UISprite MoneySprite = WeaponTextureList[i].transform.FindChild("MoneyIcon").GetComponent<UISprite>();
            // The price icon and price label appear only for an unowned weapon while OwnSkin is
            // true. Own appears only for an owned weapon under the same flag.
            MoneySprite.enabled = (!ShowWeaponList[i].IsHave && UIWeaponGlobal.OwnSkin); 
            
            
            GameObject Own = WeaponTextureList[i].transform.FindChild("Own").gameObject;
            Own.SetActive(ShowWeaponList[i].IsHave && UIWeaponGlobal.OwnSkin);
            if (UIGlobal.theHeroInfoViewControl != null)
            {
                // NotOwn is updated only when a hero info view exists; it shows whenever OwnSkin
                // is false.
                GameObject NotOwn = WeaponTextureList[i].transform.FindChild("NotOwn").gameObject;
                NotOwn.SetActive(!UIWeaponGlobal.OwnSkin);
            }

            UILabel MoneyNumber = WeaponTextureList[i].transform.FindChild("Money").GetComponent<UILabel>();
            MoneyNumber.text = ShowWeaponList[i].CashPrice.ToString();
            MoneyNumber.enabled = (!ShowWeaponList[i].IsHave && UIWeaponGlobal.OwnSkin);

            UILabel WeaponName = WeaponTextureList[i].transform.FindChild("Name").GetComponent<UILabel>();
            WeaponName.text = ShowWeaponList[i].Name;
        }

        //开始调整一些表格之类的
        if (Game.GameGloble.gameState == Game.GameState.GAME_ROOM)
        {
            //拖动装备栏，枪框框的变量
            WeaponDrag.transform.localPosition = DragPos;
            WeaponDrag.panel.clipOffset = DragPanelOffSet;
        }

        // Element 0 is the template camera and plane pair added in InsWeapon; both go to
        // UIGlobal.ToGride once every slot is set.
        UIGlobal.ToGride(WeaponCameraList[0]);
        UIGlobal.ToGride(WeaponTextureList[0]);
    }

    public void OnClickWeapon(GameObject Sender)
    {
        // The first three characters of the clicked object's name must be digits; for example,
        // "002Weapon" gives slot 2, and a shorter or non-numeric name makes int.Parse throw. The
        // index is used against UIWeaponGlobal.HeroWeapons, not ShowWeaponList, so slot names and
        // that list must share one order.
        int index = int.Parse(Sender.name.Substring(0, 3));


        //切换灯光到点击的枪
        WeaponLight(Sender.transform.localPosition);

        //记录当前选的枪的id用于发送消息(如果已经拥有或者购买它)
        ChooseWeaponID = UIWeaponGlobal.HeroWeapons[index].ID;

        //拥有这把枪时，将它设定为当前使用的枪
        if (UIWeaponGlobal.HeroWeapons[index].IsHave)
        {
            // An owned weapon is equipped by its Number; the ID stored just above is used only by
            // a later purchase.
            UIWeaponGlobal.GUIOnChooseUseWeapon(UIWeaponGlobal.HeroWeapons[index].Number);
        }
        else //如果没有拥有这把枪，则弹出价格提示，是否购买？
        {
            SetBuyWeaponPanel(true, index);
        }
    }

    //设置是否打开购买面板
    private void SetBuyWeaponPanel(bool active, int index)
    {
        if (active)
        {
            // The popup shows the weapon's name and price with an empty description. Its picture
            // is the same RenderTexture the slot camera draws into, so it mirrors the live model
            // rather than a still image.
            BuyWeaponPanel.OpenMessageWindow();

            BuyWeaponName.text = UIWeaponGlobal.HeroWeapons[index].Name;
            BuyWeaponDes.text = string.Empty;
            BuyWeaponPrice.text = UIWeaponGlobal.HeroWeapons[index].CashPrice.ToString();
            BuyWeaponTexture.mainTexture = WeaponCameraList[index].GetComponent<Camera>().targetTexture;
            // ChooseWeaponID and this index are both set by the same click, so the confirm button
            // below checks the price and sends the ID of one weapon.
            WeaponIndex = (byte)index;

        }
        else
        {
            CloseBuyWeaponPanel();
        }
    }
    private void CloseBuyWeaponPanel()
    {
        BuyWeaponPanel.CloseMessageWindow();
    }

    //购买枪的按钮
    public void OnClickBuyWeapon()
    {
        // If the player's cash is below the price, a notice is shown and nothing is sent;
        // otherwise the stored ID goes out as a purchase request.
        if (UIPlayerGlobal.TheHallPersonalInfo.PlayerCash < UIWeaponGlobal.HeroWeapons[WeaponIndex].CashPrice)
        {
            UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, UIGlobal.GetMessageStr(532), null);
        }
        else
        {
            UIWeaponGlobal.GUIOnBuyWeapon(ChooseWeaponID);
        }

        // The popup closes in both cases.
        SetBuyWeaponPanel(false, 0);
    }
    public void OnClickCancelBuyWeapon()
    {
        SetBuyWeaponPanel(false, 0);
    }

    /// <summary>
    /// 枪的聚光灯特效
    /// </summary>
    private void WeaponLight(Vector3 pos)
    {
        //刷新一个灯光的位置
        ChooseWeaponLight.transform.localPosition = pos + WeaponTextureModel.transform.parent.localPosition;
    }
    /// <summary>
    /// Out-of-range indices are ignored. The index points into AllInsWeaponObjList. Zeroing z keeps
    /// only the model's x and y within its camera; for example, (0, 6, 2016) becomes (0, 6, 0)
    /// before the offset is added.
    /// </summary>
    public void ResetWeaponLihtPos(byte index)
    {
        if (index >= AllInsWeaponObjList.Count)
        {
            return;
        }
        Vector3 stlp = AllInsWeaponObjList[index].transform.localPosition;
        stlp.z = 0;
        WeaponLight(stlp);
    }

}
