/*
 * Drives the online room-list panel. It lists rooms from UIGlobal.roomList as rows cloned from the
 * 000Room template, lets the player pick a row, create a room or join the picked one, and keeps
 * asking for a fresh list. Awake finds the widgets and runs InsSelfGame, which wires the buttons
 * and drag events, registers the instance in UIMatchGlobal and fills the list once. Update
 * requests the list every five seconds and re-enables the refresh button after its two-second
 * cooldown. Dragging past the top or bottom requests the previous or next ten rooms, and each
 * rebuild makes row i show roomList[i].
 */
using Game;
using GUIGlobal;
using System.Collections.Generic;
using UnityEngine;


// 在线游戏
public class SelfGame : MonoBehaviour
{
    private GameObject RoomModel;
    private UIInput IDInput;	// 输入id的地方(房间名)
    private UIInput PWDInput;	// 输入密码的地方
    private UIToggle Toggle3V3;  // 3V3选择
    private UIToggle MatchToggle;
    /// <summary>
    /// Seconds since the last list request; Update sends a new request once it passes 5, and
    /// choosing a row, pressing refresh or rebuilding the list resets it so the auto refresh waits
    /// another full 5 seconds.
    /// </summary>
    private float UpdateTime = 0;   //刷新时间
    private ushort RoomID;  // 房间的ID，用于进入
    private bool RoomIsLock;    // 房间是否有密码
    /// <summary>
    /// Index into UIGlobal.roomList of the chosen row, taken from the row's name; -1 means nothing
    /// is chosen and makes OnClickEnterRoom do nothing.
    /// </summary>
    private int RoomIndex = -1; // 选中的房间对象Index
    private UIButton RefreshButton; // 刷新锁
    private UILabel RefreshLabel;
    private UIScrollView RoomListDrag;// 游戏列表拖拉
    /// <summary>
    /// Cooldown of the refresh button in seconds; OnClickRefreshButton sets it to 2 and disables
    /// the button, and Update re-enables the button once the value reaches 0.
    /// </summary>
    private float RefreshTime = 2.0f;
    /// <summary>
    /// First room index of the page requested when the list is dragged; pages are ten rooms wide.
    /// </summary>
    private ushort RoomStartIndex; // 开始的Index

    /// <summary>
    /// Cached widgets of one list row, filled by GetObjChild so a row's children are not searched
    /// again on every refresh.
    /// </summary>
    private class RoomInfo
    {
        public GameObject Obj;
        public GameObject Lock; // 显示小锁
        public UILabel RoomName;   // 房间名
        public UILabel RoomMap;    // 地图名
        public UILabel BuildName;  // 建筑名
        public UILabel RoomType;   // 房间类型
        public GameObject Flag;    // 锦标赛图标
    }
    /// <summary>
    /// Row caches in creation order; entry 0 is the 000Room template itself, so the list is never
    /// empty once Awake has run.
    /// </summary>
    private List<RoomInfo> RoomList = new List<RoomInfo>();

    public bool GetSelfGameActive
    {
        get { return gameObject.activeSelf; }
    }

    //---------------------------------------------------------
    // 1.Awake
    //---------------------------------------------------------
    private void Awake()
    {
        // GameObject.Find only returns active objects, so all of these must exist and be active
        // when Awake runs, or the GetComponent calls throw.
        IDInput = GameObject.Find("Input_ID").GetComponent<UIInput>();
        PWDInput = GameObject.Find("Input_PWD").GetComponent<UIInput>();
        Toggle3V3 = GameObject.Find("Toggle3V3").GetComponent<UIToggle>();
        MatchToggle = GameObject.Find("MatchToggle").GetComponent<UIToggle>();
        RoomModel = GameObject.Find("000Room");
        RefreshButton = GameObject.Find("Button_Refresh").GetComponent<UIButton>();
        RefreshLabel = RefreshButton.transform.FindChild("Label").GetComponent<UILabel>();
        RoomListDrag = GameObject.Find("RoomDrag").GetComponent<UIScrollView>();
        InsSelfGame();
    }

    //---------------------------------------------------------
    // 2.更新,包括自动刷新
    //---------------------------------------------------------
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            UpdateTime += Time.deltaTime;   //每次走多少时间
            if (UpdateTime > 5)    //五秒刷新
            {
                // The automatic request uses UIMatchGlobal.RoomListIndex, not RoomStartIndex, so
                // it asks again for the page the global index points at.
                GUIGlobal.UIGlobal.GUIOnUpdateRoomList(GUIGlobal.UIMatchGlobal.RoomListIndex);
                UpdateTime = 0;
            }
            if (RefreshTime >= 0)
            {
                RefreshTime -= Time.deltaTime;
            }
            // Checked separately from the countdown, so once the value is 0 or below the button is
            // re-enabled every frame until the next refresh click.
            if (RefreshTime <= 0)
            {
                RefreshButton.isEnabled = true;
                RefreshLabel.color = new Color32(255, 255, 255, 255);
            }
        }
    }

    //---------------------------------------------------------
    // 3.初始化,设置EventListener
    //---------------------------------------------------------
    private void SetEventListener()
    {
        UIEventListener.Get(GameObject.Find("Button_Create")).onClick = OnClickCreateRoom;
        UIEventListener.Get(GameObject.Find("Button_Enter")).onClick = OnClickEnterRoom;
    }

    //---------------------------------------------------------
    // 4.初始化房间
    //---------------------------------------------------------
    private void InsSelfGame()
    {
        // Order matters: the template row has to be cached by GetObjChild before
        // UpdateHallRoomListInfo, which reads RoomList[0] and clones rows from RoomModel.
        SetEventListener();
        GetObjChild(RoomModel);
        IDInput.value = UILoginGlobal.DefRoomName;
        UIMatchGlobal.theSelfGame = this;
        RoomListDrag.onDragTopFinished += DragRoomListUp;
        RoomListDrag.onDragBottomFinished += DragRoomListDown;
        // Paging starts from the global list index, so drags continue from the page that is
        // already shown.
        RoomStartIndex = UIMatchGlobal.RoomListIndex;
        UpdateHallRoomListInfo();
        MatchToggle.value = false;
        MatchToggle.gameObject.SetActive(UIGlobal.IsOpenMatch);
    }

    //---------------------------------------------------------
    // 5.房间列表拖拉(上)
    //---------------------------------------------------------
    private void DragRoomListUp()
    {
        //10张房间列表
        if (RoomStartIndex >= 10)
        {
            // Steps back one page of ten, or goes to 0 when below 10; for example, 25 becomes 15
            // and 7 becomes 0.
            RoomStartIndex -= 10;
        }
        else
        {
            RoomStartIndex = 0;
        }

        // With ten rooms or fewer there is only one page, so the request always starts at 0.
        if (UIMatchGlobal.RoomTotalCount <= 10)
        {
            RoomStartIndex = 0;
        }

        if (RoomStartIndex < 0)
        {
            RoomStartIndex = 0;
        }
        GUIGlobal.UIGlobal.GUIOnUpdateRoomList(RoomStartIndex);
    }

    //---------------------------------------------------------
    // 6.房间列表拖拉(下)
    //---------------------------------------------------------
    private void DragRoomListDown()
    {
        // Steps forward ten rooms. If that reaches or passes RoomTotalCount, the start is pulled
        // back to the last full page. For example, start 15 with 22 rooms gives 25, which becomes
        // 22 - 10 = 12; with 8 rooms it becomes 0.
        RoomStartIndex += 10;
        if (RoomStartIndex >= UIMatchGlobal.RoomTotalCount)
        {
            RoomStartIndex = UIMatchGlobal.RoomTotalCount > 10 ? (ushort)(UIMatchGlobal.RoomTotalCount - 10) : (ushort)0;
        }

        if (RoomStartIndex < 0)
        {
            RoomStartIndex = 0;
        }
        GUIGlobal.UIGlobal.GUIOnUpdateRoomList(RoomStartIndex);
    }

    //----------------------------------------------
    // 7.登录服的消息中，得到房间信息
    //----------------------------------------------
    public void UpdateHallRoomListInfo()
    {
        // Each rebuild re-syncs the page start with UIMatchGlobal.RoomListIndex before the rows
        // are filled.
        RoomStartIndex = UIMatchGlobal.RoomListIndex;
        // 少就删除
        if (RoomList.Count > UIGlobal.roomList.Count)
        {
            // Surplus rows are only hidden, not destroyed, so a later and longer list can reuse
            // them.
            for (int i = UIGlobal.roomList.Count; i < RoomList.Count; i++)
            {
                RoomList[i].Obj.SetActive(false);
            }
        }
        else // 不够  就和服务器要  生服务器传过来的多少个 new多少个
        {
            List<GameObject> NewRoomList = new List<GameObject>();
            // New rows come from PublicUI.InitializeObj, given the current row count and 10. Each
            // returned object is cached by GetObjChild, which appends to RoomList in the same
            // order. The fill loop below indexes RoomList up to roomList.Count, so enough rows
            // must exist by then.
            NewRoomList = PublicUI.InitializeObj(RoomList.Count, 10, RoomModel);

            if (NewRoomList != null)
            {
                for (int i = 0; i < NewRoomList.Count; i++)
                {
                    GetObjChild(NewRoomList[i]);
                }
            }
        }

        //用服务器传过来的数据 刷新
        for (int i = 0; i < UIGlobal.roomList.Count; i++)
        {
            // Row i shows roomList[i], and rows hidden by an earlier, shorter list are turned back
            // on here.
            RoomList[i].Obj.SetActive(true);
            RoomList[i].Lock.SetActive(UIGlobal.roomList[i].IsLock);
            // Each rebuild resets every row to gray, so the highlight is lost even though
            // RoomIndex keeps its value.
            SetRoomLabelColor(false, i);
            RoomList[i].RoomName.text = UIGlobal.roomList[i].RoomName;
            RoomList[i].RoomMap.text = UIGlobal.roomList[i].Map;
            RoomList[i].BuildName.text = UIGlobal.roomList[i].Owner;
            // Player count is shown as current/max, for example 3/6.
            RoomList[i].RoomType.text = UIGlobal.roomList[i].PlayerCount + "/" + UIGlobal.roomList[i].PlayerMaxCount;
            RoomList[i].Flag.SetActive(UIGlobal.roomList[i].IsCompetition);
            // 点击
            UIEventListener.Get(RoomList[i].Obj).onClick = OnClickChooseRoom;
        }

        // 初始化只显示两个
        UIGlobal.ToGride(RoomList[0].Obj);
        UpdateTime = 0.0f;
        // Scrolls the list back to its start after every rebuild.
        RoomListDrag.ResetPosition();
    }

    //---------------------------------------------------------
    // 8.获得房间子对象
    //---------------------------------------------------------
    private void GetObjChild(GameObject Model)
    {
        // Builds the cache from fixed child names: Type feeds RoomMap, Creater feeds BuildName and
        // State feeds RoomType. If a child is missing, FindChild returns null and the access
        // throws.
        RoomInfo Info = new RoomInfo();
        Info.Obj = Model;
        Info.Lock = Model.transform.FindChild("Lock").gameObject;
        Info.RoomName = Model.transform.FindChild("RoomName").GetComponent<UILabel>();
        Info.RoomMap = Model.transform.FindChild("Type").GetComponent<UILabel>();
        Info.BuildName = Model.transform.FindChild("Creater").GetComponent<UILabel>();
        Info.RoomType = Model.transform.FindChild("State").GetComponent<UILabel>();
        Info.Flag = Model.transform.FindChild("FlagIcon").gameObject;
        RoomList.Add(Info);
    }

    //---------------------------------------------------------
    // 9.房间列表选择,明亮,暗
    //---------------------------------------------------------
    private void SetRoomLabelColor(bool light, int index)
    {
        // Only the four text labels change colour; the lock and flag icons keep theirs.
        if (light)
        {
            RoomList[index].RoomName.color = UIColorGlobal.WhiteColor;
            RoomList[index].RoomMap.color = UIColorGlobal.WhiteColor;
            RoomList[index].BuildName.color = UIColorGlobal.WhiteColor;
            RoomList[index].RoomType.color = UIColorGlobal.WhiteColor;
        }
        else
        {
            RoomList[index].RoomName.color = UIColorGlobal.GrayColor;
            RoomList[index].RoomMap.color = UIColorGlobal.GrayColor;
            RoomList[index].BuildName.color = UIColorGlobal.GrayColor;
            RoomList[index].RoomType.color = UIColorGlobal.GrayColor;
        }
    }

    //---------------------------------------------------------
    // 10.点击房间,列表变亮
    //---------------------------------------------------------
    private void OnClickChooseRoom(GameObject Sender)
    {
        // The row index is read from the first three characters of the object name, so rows must
        // be named with a zero-padded number. For example, 000Room gives 0 and 012Room gives 12; a
        // name without three leading digits makes int.Parse throw.
        RoomIndex = int.Parse(Sender.name.Substring(0, 3));
        // RoomID and RoomIsLock are stored now, so entering later uses the values from when the
        // row was chosen, even if the list has been refreshed since.
        RoomID = UIGlobal.roomList[RoomIndex].RoomID;
        RoomIsLock = UIGlobal.roomList[RoomIndex].IsLock;
        UpdateTime = 0.0f;
        // 点中了  变亮
        for (int i = 0; i < UIGlobal.roomList.Count; i++)
        {
            if (i == RoomIndex)
            {
                SetRoomLabelColor(true, i);
            }
            else
            {
                SetRoomLabelColor(false, i);
            }
        }
    }

    //----------------------------------------------
    // 11.创建房间
    //----------------------------------------------
    private void OnClickCreateRoom(GameObject Sender)
    {
        // 播放按键音效
        UIGlobal.PlaySE(300001);
        // 3v3
        int id = 2;
        // The room mode id is 2 when the 3V3 toggle is on and 1 otherwise.
        if (Toggle3V3.value)
        {
            id = 2;
        }
        else
        {
            id = 1;
        }

        // The tournament flag is sent as a byte: 1 when the match toggle is on, else 0.
        byte competition = MatchToggle.value ? (byte)1 : (byte)0;
        // 发送消息
        if (!string.IsNullOrEmpty(IDInput.value))
        {
            // Only sent with a non-empty room name, and an empty name shows no message; the
            // password may be empty.
            GUIGlobal.UIGlobal.GUIOnCreateRoom(IDInput.value, PWDInput.value, id, competition);
        }
    }

    //----------------------------------------------
    // 12.进入选择中的房间
    //----------------------------------------------
    private void OnClickEnterRoom(GameObject Sender)
    {
        UIGlobal.PlaySE(300001);
        // Both bounds are checked because the list may have shrunk since the row was chosen.
        if (RoomIndex < 0)
        {
            return;
        }
        if (RoomIndex >= UIGlobal.roomList.Count)
        {
            return;
        }

        // Tournament rooms need at least 16 entries in UIRoomGlobal.AllHeroList. Otherwise a
        // notice is shown and the selection is cleared, so the player must choose a room again.
        if (UIGlobal.roomList[RoomIndex].IsCompetition && UIRoomGlobal.AllHeroList.Count < 16)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(130), null);
            RoomIndex = -1;
            return;
        }

        // Locked rooms ask for a password and are entered from the SendRoomPWD callback; open
        // rooms are entered with an empty password.
        if (RoomIsLock)
        {
            UIGlobal.ShowInputWindow(UIGlobal.GetMessageStr(4), string.Empty, SendRoomPWD);
        }
        else
        {
            UIGlobal.GUIOnEnterRoom(RoomID, string.Empty);
        }
    }

    private void SendRoomPWD(string pwd)
    {
        // An empty password only shows a notice, and no enter request is sent.
        if (string.IsNullOrEmpty(pwd))
        {
            UIGlobal.ShowMessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1001), null);
            return;
        }
        UIGlobal.GUIOnEnterRoom(RoomID, pwd);
    }

    //----------------------------------------------
    // 13.设置自己是否激活
    //----------------------------------------------
    public void SetSelfGameActive(bool active)
    {
        gameObject.SetActive(active);
    }

    //----------------------------------------------
    // 14.返回键
    //----------------------------------------------
    public void OnClickBackButton()
    {
        // Hides this panel, then restores the hall's head and hides its back button, which returns
        // control to the hall view.
        UIGlobal.PlaySE(300001);
        SetSelfGameActive(false);
        UIGlobal.theHallSports.GroundAnimation(false);
        UIGlobal.theHallControl.SetHeadActive(true);
        UIGlobal.theHallControl.SetBackButtonActive(false);
    }

    //----------------------------------------------
    // 15.刷新
    //----------------------------------------------
    public void OnClickRefreshButton()
    {
        // 发送刷新的协议
        UIGlobal.GUIOnUpdateRoomList(UIMatchGlobal.RoomListIndex);
        // A manual request also restarts the five-second auto timer and starts a two-second
        // cooldown, during which the button is disabled and its label grayed.
        UpdateTime = 0.0f;
        RefreshTime = 2.0f;
        RefreshButton.isEnabled = false;
        RefreshLabel.color = new Color32(90, 90, 90, 255);
    }

    //----------------------------------------------
    // 16.对象被激活之后调用
    //----------------------------------------------
    private void OnEnable()
    {
        if (RoomListDrag != null)
        {
            // Scrolls back to the start of the list each time the panel is shown.
            RoomListDrag.ResetPosition();
        }
    }

    private void OnDestroy()
    {
        // Clears the global reference set in InsSelfGame, so no caller reaches the destroyed panel
        // through it.
        UIMatchGlobal.theSelfGame = null;
    }
}
