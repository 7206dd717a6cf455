/*
 * Drives a social panel with three collapsible sections (friends, recent strangers and incoming
 * requests), a chat view for the chosen friend and an invite-reward popup. Start looks up every
 * widget by name, turns each scene template row into element 0 of a pool, registers itself in
 * UIFriendGlobal.theFriendsControl and fills the views. After that, the public Update/Friend_
 * methods redraw from UIFriendGlobal's lists. The friend section reuses a pool of 30 row objects.
 * It shows a window of UIFriendGlobal.Friends that starts at TopIndex, ShowList holds the matching
 * records, and drag callbacks rotate rows and shift the window. Selection is kept as both
 * ChooseFriendID and ChooseFriendName and is re-found by name when the friend list is redrawn.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

public class FriendsControl : MonoBehaviour {
    /// <summary>
    /// Local positions for laying out one chat row. Mine* values put the own avatar and arrow at
    /// the right edge, Friend* values at the left.
    /// </summary>
    Vector3 MineHeadPos = new Vector3(520, 0, 0);
    Vector3 FriendPos = new Vector3(0, 0, 0);

    Vector3 MineArrow = new Vector3(495, 0, 0);
    Vector3 FriendArrow = new Vector3(25, 0, 0);

    Vector3 MineNorTextPos = new Vector3(483, 10, 0);
    Vector3 MineLinesTextPos = new Vector3(33, 10, 0);
    Vector3 FriendTextPos = new Vector3(32, 10, 0);

    /// <summary>
    /// Bubble frame anchors. MineFmPos pairs with a TopRight pivot for one-line own messages,
    /// MineLinesFmPos with TopLeft for multi-line ones, and FiendFmPos with the friend side.
    /// </summary>
    Vector3 MineFmPos = new Vector3(492, 17, 0);
    Vector3 MineLinesFmPos = new Vector3(23 - 1, 17, 0);
    Vector3 FiendFmPos = new Vector3(27, 17, 0);
    //聊天气泡最大宽度.
    int FmMaxWidth = 470; 

    //好友聊天列表
    //好友显示列表内容

    GameObject FriendDetailPanel;
    GameObject ChatPanel;
    GameObject DetailInfoPanel;
    GameObject AllListPanel;
    GameObject FriendModel;
    UILabel FriendCount;
    GameObject NofriendNote;
    GameObject StrangeModel;
    UILabel UnFamilyCount;
    GameObject ApllyModel;
    UILabel Applycount;
    /// <summary>
    /// Name of the player last chosen. The delete and add-stranger confirmations also read it as
    /// their target, so any later selection replaces a pending target.
    /// </summary>
    string ChooseFriendName;
    /// <summary>
    /// Section last clicked (0 friends, 1 strangers, 2 requests). It indexes CheckState and picks
    /// the branch in the selection and info methods.
    /// </summary>
    int NowType;
    //聊天信息界面

    UILabel PlaySumName;
    UISprite PlaySumHead;
    GameObject PlaySumHeadSele;
    UILabel PlayDeName;
    UISprite PlayDeHead;
    /// <summary>
    /// Toggled by onCheckHeadForDetail to swap between the chat sub-panel and the detail sub-panel.
    /// </summary>
    bool IsDetailOpened;
    GameObject ChatModel;
    UIInput ChatInput;
    /// <summary>
    /// Only Friend_UpdateChatInfo sets this, copying UIFriendGlobal.ChatFriend. OnClickSendChatInfo
    /// refuses to send while it is still null.
    /// </summary>
    SocietyRelation currChatFriend;
    UIScrollView ChatScrollPanel;
    /// <summary>
    /// Name typed in the search window, kept for IsAddFriend once the confirmation returns.
    /// </summary>
    string AddFriendName;
    UIButton SendButton;
    bool chatEnable;

    void Start()
    {
        // Outside the Versions_Malaysia area version, the invite icon is hidden if the scene has
        // one.
        if (GameMain.shared.AreaVersion != VersionsID.Versions_Malaysia)
        {
            InviteIcon = GameObject.Find("InviteIcon");
            if (InviteIcon != null)
            {
                InviteIcon.SetActive(false);
            }
        }

        //邀请针对台湾新CP一起活动增加的图标提示
        MissionModel = GameObject.Find("000misson");
        // The scene's mission row becomes element 0 of MissionObjList, and UpdateMissions clones
        // it for further rewards.
        MissionObjList.Add(MissionModel);
        InviteScene = GameObject.Find("InviteScene");

        //找到游戏物体
        FriendScroll.onDragBottomFinished += OnDragBottom;
        // Drag callbacks drive the 30-row window. OnDragFinshed decides whether a finished drag
        // should shift it.
        FriendScroll.onDragTopFinished += OnDragTop;
        FriendScroll.onDragFinished += OnDragFinshed;

        // Sections 0..2 are found by the numbered names 000ListPanel..002ListPanel and
        // Triangle0..Triangle2, so array index equals section index.
        for (int i = 0; i < 3; i++)
        {
            ListArray[i] = GameObject.Find("00" + i + "ListPanel");
            TriangleArray[i] = GameObject.Find("Triangle" + i);
        }

        FriendPanel = FriendScroll.GetComponent<UIPanel>();

        // The three-digit prefixes of these header names are what OnClickFriendType parses into
        // NowType.
        ButtonArray[0] = GameObject.Find("000Button_MyFriend");
        ButtonArray[1] = GameObject.Find("001Button_Strange");
        ButtonArray[2] = GameObject.Find("002Button_Request");

        NofriendNote = GameObject.Find("NofriendNote");

        FriendDetailPanel = GameObject.Find("FriendDetailPanel");
        ChatPanel = GameObject.Find("PlayerTalkPanel");
        DetailInfoPanel = GameObject.Find("PlayerDetailPanel");
        ChatScrollPanel = GameObject.Find("TalkRecordPanel").GetComponent<UIScrollView>();

        FriendModel = GameObject.Find("000Friend");
        StrangeModel = GameObject.Find("000Stranger");
        ApllyModel = GameObject.Find("000Request");

        FriendCount = GameObject.Find("FriendCount").GetComponent<UILabel>();
        UnFamilyCount = GameObject.Find("StrangerCount").GetComponent<UILabel>();
        Applycount = GameObject.Find("RequestCount").GetComponent<UILabel>();

        PlaySumName = GameObject.Find("DePlayerName").GetComponent<UILabel>();
        PlaySumHead = GameObject.Find("DePlayerHead").GetComponent<UISprite>();
        PlaySumHeadSele = GameObject.Find("DePlayerHeadSele");

        PlayDeName = GameObject.Find("InfoPlayerName").GetComponent<UILabel>();
        PlayDeHead = GameObject.Find("InfoPlayerHead").GetComponent<UISprite>();

        ChatModel = GameObject.Find("000FriendChat");
        ChatInput = GameObject.Find("TalkInput").GetComponent<UIInput>();
        SendButton = GameObject.Find("SendChatButton").GetComponent<UIButton>();

        // Each template becomes element 0 of its pool, and the pools grow only by cloning that
        // element.
        ChatList.Add(ChatModel);

        FriendsList.Add(FriendModel);
        StrangeList.Add(StrangeModel);
        ApllyList.Add(ApllyModel);

        // ShowList must be filled before Friend_UpdateFriendList, which reads it row by row.
        GetShowList();

        // The chat pool is filled to 30 rows, matching the fixed 30 iterations of
        // Friend_UpdateChatInfo.
        for (int i = ChatList.Count; i < 30; i++)
        {
            GameObject obj = (GameObject)Instantiate(ChatModel, ChatModel.transform.position, Quaternion.identity);
            obj.transform.parent = ChatModel.transform.parent;
            obj.transform.localScale = ChatModel.transform.localScale;
            obj.name = UIGlobal.GetGameObjName("FriendChat", i, 30);
            ChatList.Add(obj);
        }

        // The friend pool is also fixed at 30 rows. The drag, selection and highlight code all
        // assume this window size.
        InstantiateFriend(30);

        IsDetailOpened = false;

        // Registering here lets UIFriendGlobal reach this panel. OnDestroy clears the reference.
        UIFriendGlobal.theFriendsControl = this;
        UIFriendGlobal.GUIOnClickFriendRecordList();

        // Moves the panel to x = 400 and hands it to the hall control as scene object 10 before
        // the first redraw.
        gameObject.transform.localPosition = new Vector3(400, 0, 0);
        UIGlobal.theHallControl.SetAllSceneObjValue(10, gameObject);

        UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
        Friend_UpdateFriendList();
        UpdateApplyList();

        Friend_UpdateFriendRecord();
        FriendDetailPanel.SetActive(false);

        // The panel opens with the friends section expanded (CheckState[0] starts true), no
        // section switch pending, and the invite popup hidden.
        NowType = 0;
        SetListState();
        InviteScene.SetActive(false);
    }
    //获取当前显示列表内容
    public void GetShowList()
    {
        // Copies up to 30 records of Friends, starting at TopIndex, into ShowList. For example,
        // TopIndex 10 with 25 friends gives records 10..24 (15 entries).
        ShowList.Clear();
        for (int i = TopIndex; i < TopIndex + 30; i++)
        {
            if (i < UIFriendGlobal.Friends.Count)
            {
                ShowList.Add(UIFriendGlobal.Friends[i]);
            }
            else
            {
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    //处理请求列表接受或拒绝
    void OnClickAgreeOrRefuse(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
        int i = -1;
        // The row index is taken from the first three characters of the button's parent name, so a
        // parent named 003Request gives 3. A non-numeric prefix makes the click do nothing beyond
        // the sound.
        if (int.TryParse(obj.transform.parent.name.Substring(0, 3), out i))
        {
            // The button's own name picks the answer: DelFriend refuses, AddFriend accepts, and
            // any other name sends nothing.
            if (obj.name == "DelFriend")
            {
                UIFriendGlobal.GUIOnResponseFriendApply(i, false);
            }
            else if (obj.name == "AddFriend")
            {
                UIFriendGlobal.GUIOnResponseFriendApply(i, true);
            }
            // The request list is redrawn here only while it still holds more than i entries.
            if (UIFriendGlobal.ApplyfriendList.Count > i)
            {
                UpdateApplyList();
            }
        }
    }

    /// <summary>
    /// True only while the detail panel and its chat sub-panel are both active.
    /// </summary>
    public bool ChatEnable()
    {
        return ChatPanel.activeSelf && FriendDetailPanel.activeSelf;
    }

    //设置列表状态
    void OnClickFriendType(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
        ToGride(FriendModel);
        ToGride(StrangeModel);
        ToGride(ApllyModel);
        int Index = -1;
        // The section index is the three-digit prefix of the clicked header's name, 000..002.
        if (int.TryParse(obj.name.Substring(0, 3), out Index))
        {
            // Switching to another section collapses the previous one and closes the detail panel.
            // Clicking the open section's header just toggles it.
            if (NowType != Index)
            {
                CheckState[NowType] = false;
                FriendDetailPanel.SetActive(false);
            }
            NowType = Index;
            CheckState[NowType] = !CheckState[NowType];

            // Opening the request section clears the pending-request flag and its tip. It then
            // reports 1 or 0 to GameRefreshSocietyEvent, depending on whether unread chat remains.
            if (NowType == 2 && CheckState[2])
            {
                UIFriendGlobal.IsHavApply = false;
                ApplyTips.SetActive(false);
                if (!UIFriendGlobal.IsHaveMessage)
                {
                    UIGlobal.GameRefreshSocietyEvent(0);
                }
                else
                {
                    UIGlobal.GameRefreshSocietyEvent(1);
                }
            }

            SetListState();

        }
    }
    //向下拉
    void OnDragBottom()
    {
        // Acts only when more friends exist beyond the end of the 30-row window.
        if (TopIndex + 30 < UIFriendGlobal.Friends.Count && UIFriendGlobal.Friends.Count > 30)
        {
            // Caps MoveNum so the window stops at the list end. With 50 friends, TopIndex 15 and
            // MoveNum 10: 15+29+10 = 54 ≥ 50, so MoveNum becomes 50−15−30 = 5.
            if (TopIndex + 29 + MoveNum >= UIFriendGlobal.Friends.Count)
            {
                MoveNum = UIFriendGlobal.Friends.Count - TopIndex - 30;
            }
            // Each step appends the next record and drops the first. It also moves the first row
            // object to the end of the pool and of the grid's sibling order, so row i keeps
            // showing ShowList[i].
            for (int i = 0; i < MoveNum; i++)
            {
                ShowList.Add(UIFriendGlobal.Friends[TopIndex + 30]);
                TopIndex++;

                GameObject obj = FriendsList[0];
                FriendsList.RemoveAt(0);
                FriendsList.Add(obj);
                FriendsList[29].transform.SetSiblingIndex(29);
                ToGride(FriendsList[0]);
                ShowList.RemoveAt(0);
            }

            // Offsets the content from PosY by 50 units per moved row and derives clipOffset from
            // the new y. This keeps the panel's clip consistent with the content while the row
            // data shifts.
            FriendScroll.transform.localPosition = new Vector3(-255, PosY - 50 * MoveNum, 3);
            FriendPanel.clipOffset = new Vector2(0, -(FriendScroll.transform.localPosition.y - 30));


            // Rows are refilled from the shifted ShowList. The name highlight is recomputed
            // against the new TopIndex only if a friend is chosen.
            Friend_UpdateFriendList();
            if (!string.IsNullOrEmpty(ChooseFriendName))
            {
                SetFriendSeleState();
            }
        }
    }

    /// <summary>
    /// Only for lists over 30. It compares the content y at drag end with the last accepted PosY. A
    /// move of at least 50 records the new y, and past 700 (upward) or at most 500 (downward) it
    /// shifts the window by 10 rows.
    /// </summary>
    void OnDragFinshed()
    {
        if (UIFriendGlobal.Friends.Count > 30)
        {
            float FinishPosY = FriendScroll.transform.localPosition.y;
            //向上
            if (FinishPosY - PosY >= 50)
            {
                PosY = FinishPosY;
                // Example: PosY 30 and a drag ending at 720 give a difference of 690 ≥ 50. PosY
                // becomes 720, and since 720 ≥ 700 the window moves 10 rows further down the list.
                if (FinishPosY >= 700)
                {
                    MoveNum = 10;
                    OnDragBottom();
                }
            }//向下
            else if (PosY - FinishPosY >= 50)
            {
                PosY = FinishPosY;
                if (FinishPosY <= 500)
                {
                    MoveNum = 10;
                    OnDragTop();
                }
            }
        }
    }
    //向上拉
    void OnDragTop()
    {
        // Acts only when the window is not at the start. MoveNum is capped at TopIndex, so
        // TopIndex 4 with MoveNum 10 moves 4 rows.
        if (TopIndex > 0)
        {
            if (TopIndex - MoveNum < 0)
            {
                MoveNum = TopIndex;
            }
            // Mirror of OnDragBottom. It prepends the previous record, drops the last, and moves
            // the last row object to the front of the pool and sibling order.
            for (int i = 0; i < MoveNum; i++)
            {
                ShowList.Insert(0, UIFriendGlobal.Friends[TopIndex - 1]);
                TopIndex--;

                GameObject obj = FriendsList[29];
                FriendsList.RemoveAt(29);
                FriendsList.Insert(0, obj);
                FriendsList[0].transform.SetSiblingIndex(0);
                ToGride(FriendsList[0]);
                ShowList.RemoveAt(ShowList.Count - 1);
            }

            // The content is offset the other way, by +50 per moved row from PosY, with clipOffset
            // derived the same way.
            FriendScroll.transform.localPosition = new Vector3(-255, PosY + 50 * MoveNum, 3);
            FriendPanel.clipOffset = new Vector2(0, -(FriendScroll.transform.localPosition.y - 30));
            Friend_UpdateFriendList();
            if (!string.IsNullOrEmpty(ChooseFriendName))
            {
                SetFriendSeleState();
            }
        }
    }
    //设置点击状态
    void SetListState()
    {
        // Expanded sections show their list, set the triangle to 0° and re-run the grids.
        // Collapsed ones hide the list and turn the triangle to 90°.
        for (int i = 0; i < 3; i++)
        {
            if (CheckState[i])
            {
                TriangleArray[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
                ListArray[i].SetActive(true);
                ToGride(ApllyList[0]);
                ToGride(StrangeList[0]);
                ToGride(FriendsList[0]);
            }
            else
            {
                ListArray[i].SetActive(false);
                TriangleArray[i].transform.localRotation = Quaternion.Euler(0, 0, 90);
            }
            // Headers up to and including NowType stay at their closed positions. Headers below it
            // drop to OpenPosArray only while NowType is expanded, making room for its list.
            if (i <= NowType)
            {
                ButtonArray[i].transform.localPosition = ClosePosArray[i];
            }
            else
            {
                if (CheckState[NowType])
                {
                    ButtonArray[i].transform.localPosition = OpenPosArray[i];
                }
                else
                {
                    ButtonArray[i].transform.localPosition = ClosePosArray[i];
                }
            }
        }
    }

    //刷新好友申请列表
    public void UpdateApplyList()
    {
        // With no requests, the request header and list are hidden and nothing else changes,
        // including IsHavApply and ApplyTips.
        if (UIFriendGlobal.ApplyfriendList.Count <= 0)
        {
            ButtonArray[2].SetActive(false);
            ListArray[2].SetActive(false);
            return;
        }
        // Any pending request sets IsHavApply and shows the request tip.
        ButtonArray[2].SetActive(true);
        UIFriendGlobal.IsHavApply = true;
        ApplyTips.SetActive(true);

        //当列表需要增加的时候.
        if (ApllyList.Count < UIFriendGlobal.ApplyfriendList.Count)
        {
            for (int i = ApllyList.Count; i < UIFriendGlobal.ApplyfriendList.Count; i++)
            {
                ApllyList.Add((GameObject)Instantiate(ApllyList[0], ApllyList[0].transform.position, Quaternion.identity));
                ApllyList[i].transform.parent = ApllyList[0].transform.parent;
                ApllyList[i].transform.localScale = ApllyList[0].transform.localScale;
                ApllyList[i].name = UIGlobal.GetGameObjName("Request", i, UIFriendGlobal.ApplyfriendList.Count);
            }
        }

        for (int i = 0; i < ApllyList.Count; i++)
        {
            if (i < UIFriendGlobal.ApplyfriendList.Count)
            {
                ApllyList[i].transform.FindChild("Name").GetComponent<UILabel>().text =
                    UIFriendGlobal.ApplyfriendList[i].PlayerName;

                ApllyList[i].SetActive(true);
            }
            else
            {
                ApllyList[i].SetActive(false);
            }
        }

        Applycount.text = UIFriendGlobal.ApplyfriendList.Count.ToString();
        ToGride(ApllyList[0]);
    }

    //刷新自己的好友列表
    public void Friend_UpdateFriendList()
    {
        // OnLineCount is rebuilt across all friends, while only the first ShowList.Count rows are
        // drawn.
        OnLineCount = 0;

        // An empty friend list hides the template row and shows the no-friend note instead.
        if (UIFriendGlobal.Friends.Count < 1)
        {
            FriendModel.SetActive(false);
            NofriendNote.SetActive(true);
        }
        else
        {
            FriendModel.SetActive(true);
            NofriendNote.SetActive(false);
        }

        for (int i = 0; i < UIFriendGlobal.Friends.Count; i++)
        {

            // Row i shows ShowList[i]. The 30-row pool covers the at most 30 entries GetShowList
            // puts in ShowList.
            if (i < ShowList.Count)
            {
                if (!FriendsList[i].activeSelf)
                {
                    FriendsList[i].SetActive(true);
                }
                UISprite Head = FriendsList[i].transform.FindChild("Head").GetComponent<UISprite>();
                UISprite FriendStyle = FriendsList[i].transform.FindChild("FriendStyle").GetComponent<UISprite>();
                UILabel Name = FriendsList[i].transform.FindChild("Name").GetComponent<UILabel>();

                // Online friends get their own head and a status icon chosen by State: 1 gives
                // OnLine (InviteFriend when there is no hall control), 5 gives RoomStyle, 2 gives
                // FriendFighting. Other states keep the previous sprite. Offline friends get head
                // 0 and no icon.
                if (ShowList[i].IsOnLine)
                {
                    Head.spriteName = ("PlayerHead_" + ShowList[i].HeadID);
                    FriendStyle.enabled = true;
                    if (ShowList[i].State == 1)
                    {
                        if (UIGlobal.theHallControl != null)
                        {
                            FriendStyle.spriteName = "OnLine";
                        }
                        else if (UIGlobal.theHallControl == null)
                        {
                            FriendStyle.spriteName = "InviteFriend";
                        }
                    }
                    else if (ShowList[i].State == 5)
                    {
                        FriendStyle.spriteName = "RoomStyle";
                    }
                    else if (ShowList[i].State == 2)
                    {
                        FriendStyle.spriteName = "FriendFighting";
                    }
                }
                else
                {
                    Head.spriteName = ("PlayerHead_" + 0);
                    FriendStyle.enabled = false;
                }
                Name.text = ShowList[i].PlayerName;
            }

            // Online counting uses the whole Friends list, not just the window, so the label reads
            // e.g. 3/42.
            if (UIFriendGlobal.Friends[i].IsOnLine)
            {
                OnLineCount++;
            }
        }
        //刷新新消息
        UpdateNewMessage();
        //处理GameObj的层级顺序
        if (FriendsList.Count - ShowList.Count > 0)
        {
            for (int i = ShowList.Count; i < FriendsList.Count; i++)
            {
                FriendsList[i].SetActive(false);
            }
        }
        ToGride(FriendsList[0]);
        FriendCount.text = OnLineCount + "/" + UIFriendGlobal.Friends.Count;
        // When the remembered index no longer holds the remembered name, the name is searched
        // again. For example, ID 5 but the name now at 3 gives ChooseFriendID 3.
        if (ChooseFriendID >= 0 && (ChooseFriendID >= UIFriendGlobal.Friends.Count ||
           UIFriendGlobal.Friends[ChooseFriendID].PlayerName != ChooseFriendName))
        {
            ChooseFriendID = -1;
            for (int i = 0; i < UIFriendGlobal.Friends.Count; i++)
            {
                if (UIFriendGlobal.Friends[i].PlayerName == ChooseFriendName)
                {
                    ChooseFriendID = i;
                    break;
                }
            }
            // The chosen friend is gone, so detail and chat close and the name is cleared.
            if (ChooseFriendID == -1)
            {
                FriendDetailPanel.SetActive(false);
                ChatPanel.SetActive(false);
                ChooseFriendName = string.Empty;
            }
            else {
                // Found again: the chat input and send button follow the friend's online state,
                // and the summary and highlight are redrawn.
                if (UIFriendGlobal.Friends[ChooseFriendID].IsOnLine)
                {
                    ChatInput.enabled = true;
                    SendButton.isEnabled = true;
                    ChatInput.defaultText = UIGlobal.GetMessageStr(1036);
                }
                else
                {
                    SendButton.isEnabled = false;
                    ChatInput.defaultText = UIGlobal.GetMessageStr(1037);
                    ChatInput.enabled = false;
                }
                ShowPlayerSumInfo();
                SetFriendSeleState();
            }
        }
    }

    //刷新最近陌生人列表
    public void Friend_UpdateFriendRecord()
    {
        // The stranger pool grows by cloning element 0 and never shrinks. Extra rows are hidden
        // below.
        if (StrangeList.Count < UIFriendGlobal.UnfamiliarPerson.Count)
        {
            for (int i = StrangeList.Count; i < UIFriendGlobal.UnfamiliarPerson.Count; i++)
            {
                StrangeList.Add((GameObject)Instantiate(StrangeList[0], StrangeList[0].transform.position, Quaternion.identity));
                StrangeList[i].transform.parent = StrangeModel.transform.parent;
                StrangeList[i].transform.localScale = StrangeModel.transform.localScale;
                StrangeList[i].name = UIGlobal.GetGameObjName("Stranger", i, UIFriendGlobal.UnfamiliarPerson.Count);

            }
        }
        for (int i = 0; i < StrangeList.Count; i++)
        {
            if (i < UIFriendGlobal.UnfamiliarPerson.Count)
            {
                // Head and Name are null-checked, so a row missing either child is still shown and
                // partly filled.
                UISprite Head = StrangeList[i].transform.FindChild("Head").GetComponent<UISprite>();
                UILabel Name = StrangeList[i].transform.FindChild("Name").GetComponent<UILabel>();

                if (!StrangeList[i].activeSelf)
                {
                    StrangeList[i].SetActive(true);
                }
                if (Head != null)
                {
                    Head.spriteName = ("PlayerHead_" + UIFriendGlobal.UnfamiliarPerson[i].HeadID);
                }
                if (Name != null)
                {
                    Name.text = UIFriendGlobal.UnfamiliarPerson[i].PlayerName;
                }
            }
            else
            {
                StrangeList[i].SetActive(false);
            }

        }

        ToGride(StrangeList[0]);
        UnFamilyCount.text = UIFriendGlobal.UnfamiliarPerson.Count.ToString();
    }
    //更新聊天记录信息
    public void Friend_UpdateChatInfo()
    {
        // This local PosY hides the drag field of the same name and is a running y offset. Each
        // row sits at −PosY−4, and PosY then grows by 25 plus the label height.
        float PosY = 0;
        currChatFriend = UIFriendGlobal.ChatFriend;

        // Shows at most 30 messages, the size of ChatList. Entries of FriendChat from index 30 on
        // are not drawn.
        for (int i = 0; i < 30; i++)
        {
            if (i < UIFriendGlobal.FriendChat.Count)
            {
                ChatList[i].SetActive(true);
                UILabel Text = ChatList[i].transform.FindChild("ChatLabel").GetComponent<UILabel>();
                UISprite PHead = ChatList[i].transform.FindChild("Head").GetComponent<UISprite>();
                UISprite Arrow = ChatList[i].transform.FindChild("Arrow").GetComponent<UISprite>();
                UISprite BackGround = ChatList[i].transform.FindChild("TalkFm").GetComponent<UISprite>();
                UIWidget BackPanel = BackGround.GetComponent<UIWidget>();
                //尖角、头像、聊天背景放置，
                UIWidget BackWidget = Text.GetComponent<UIWidget>();

                // Below, a label height (BackWidget.localSize.y) equal to fontSize counts as one
                // line. Any other height counts as two or more lines.
                Text.text = UIFriendGlobal.FriendChat[i].ChatText;
                //两行及以上设置对应的背景宽度.
                if (UIFriendGlobal.FriendChat[i].isMine)
                {
                    //自己发出的

                    if (BackWidget.localSize.y == Text.fontSize)
                    {
                        //只有一行
                        BackWidget.pivot = UIWidget.Pivot.TopRight;
                        
                        // A TopRight pivot lets a short own bubble and its text extend leftward
                        // from the avatar side at the right.
                        BackPanel.pivot = UIWidget.Pivot.TopRight;
                        
                        Text.transform.localPosition = MineNorTextPos;
                        
                        BackGround.transform.localPosition = MineFmPos;
                    }
                    else
                    {
                        //含有两行及两行以上
                        BackPanel.pivot = UIWidget.Pivot.TopLeft;
                        
                        BackWidget.pivot = UIWidget.Pivot.TopLeft;
                        
                        // Multi-line own messages switch to TopLeft at the left margin, because
                        // their bubble takes the full FmMaxWidth.
                        Text.transform.localPosition = MineLinesTextPos;
                        
                        BackGround.transform.localPosition = MineLinesFmPos;
                    }

                    Arrow.transform.localPosition = MineArrow;
                    // The own arrow keeps 0° rotation and the own head uses the player's face ID.
                    Arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    PHead.transform.localPosition = MineHeadPos;
                    PHead.spriteName = ("PlayerHead_" + UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID);

                }
                else
                {
                    Arrow.transform.localPosition = FriendArrow;
                    // Friend messages mirror the arrow by 180° and always use TopLeft pivots on
                    // the left side.
                    Arrow.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    BackWidget.pivot = UIWidget.Pivot.TopLeft;

                    BackPanel.pivot = UIWidget.Pivot.TopLeft;

                    Text.transform.localPosition = FriendTextPos;
                    PHead.transform.localPosition = FriendPos;
                    BackPanel.transform.localPosition = FiendFmPos;

                    // The friend's head is shown only while the friend is online. Otherwise head 0
                    // is used.
                    if (currChatFriend.IsOnLine)
                    {
                        PHead.spriteName = ("PlayerHead_" + currChatFriend.HeadID);
                    }
                    else
                    {
                        PHead.spriteName = ("PlayerHead_" + 0);
                    }
                }
                //只有一行，背景直接加宽度
                if (BackWidget.localSize.y == Text.fontSize)
                {
                    // One line: the bubble width is the printed text width plus 14, so 200 printed
                    // gives 214. Multi-line bubbles use the fixed 470.
                    BackGround.width = (int)Text.printedSize.x + 14;
                }
                else
                {
                    BackGround.width = FmMaxWidth;
                }

                // The bubble height is the label height plus 14 of padding.
                BackGround.height = (int)(BackWidget.localSize.y + 14);
                ChatList[i].transform.localPosition = new Vector3(0, -PosY - 4, 0);
                PosY += (25 + BackWidget.localSize.y);
            }
            else
            {
                ChatList[i].SetActive(false);
            }
        }

        UpdateNewMessage();
        // After layout the scroll view is reset. If the content is taller than the view, it is
        // dragged to the bottom so the newest message shows.
        ChatScrollPanel.ResetPosition();
        if (ChatScrollPanel.shouldMoveVertically)
        {
            ChatScrollPanel.SetDragAmount(1, 1, false);
        }
        ShowPlayerSumInfo();
    }
    //显示新消息
    public void UpdateNewMessage()
    {
        // IsHaveMessage is rebuilt only from the rows in ShowList. A row gets the badge and count
        // when its record is talking and has more than 0 new chats.
        UIFriendGlobal.IsHaveMessage = false;
        for (int i = 0; i < ShowList.Count; i++)
        {
            UISprite NewMessageText = FriendsList[i].transform.FindChild("NewMessageSprite").GetComponent<UISprite>();
            UILabel MessageCount = FriendsList[i].transform.FindChild("MessageCount").GetComponent<UILabel>();

            if (ShowList[i].IsTalking && ShowList[i].NewChatCount > 0)
            {
                UIFriendGlobal.IsHaveMessage = true;
                NewMessageText.enabled = true;
                MessageCount.enabled = true;
                MessageCount.text = ShowList[i].NewChatCount.ToString();
            }
            else
            {
                MessageCount.enabled = false;
                NewMessageText.enabled = false;
            }
        }

        // With no unread messages the friends tip hides. GameRefreshSocietyEvent(0) is sent only
        // if no friend request is pending either.
        if (UIFriendGlobal.IsHaveMessage)
        {
            FriendsTip.SetActive(true);
        }
        else
        {
            FriendsTip.SetActive(false);
            if (!UIFriendGlobal.IsHavApply)
            {
                UIGlobal.GameRefreshSocietyEvent(0);
            }
        }
    }
    //发送聊天信息
    void OnClickSendChatInfo()
    {
        UIGlobal.PlaySE(300001);
        // Without a chat target set by Friend_UpdateChatInfo, a notice is shown instead of
        // sending.
        if (currChatFriend == null)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(318), null);
            return;
        }

        if (ChatInput.value == string.Empty)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1001), null);
            return;
        }

        // The text is handed to UIFriendGlobal and the input cleared. The chat rows are redrawn
        // only when Friend_UpdateChatInfo is next called.
        UIFriendGlobal.GUISendTalkMessage(currChatFriend.PlayerName, ChatInput.value);
        ChatInput.value = string.Empty;
    }

    //实例化好友
    void InstantiateFriend(int listCount)
    {

        // Clones element 0 until the pool holds listCount rows. With listCount 30 and one
        // template, 29 clones are added.
        for (int i = FriendsList.Count; i < listCount; i++)
        {
            FriendsList.Add((GameObject)Instantiate(FriendsList[0], FriendsList[0].transform.position, Quaternion.identity));
            FriendsList[i].transform.parent = FriendModel.transform.parent;
            FriendsList[i].transform.localScale = FriendModel.transform.localScale;
            FriendsList[i].name = UIGlobal.GetGameObjName("Friend", i, listCount);

        }
        ToGride(FriendsList[0]);
    }
    //点击好友列表
    void OnClickFriend(GameObject send)
    {
        UIGlobal.PlaySE(300001);
        // The data index is the row's pool position plus TopIndex, so row 4 with TopIndex 20
        // selects Friends[24].
        ChooseFriendID = FriendsList.IndexOf(send) + TopIndex;
        // Forces NowType to 0 so the summary and highlight take the friends branch.
        NowType = 0;
        ChooseFriendName = UIFriendGlobal.Friends[ChooseFriendID].PlayerName;
        UIFriendGlobal.GUIOnClickFriend(ChooseFriendName);

        if (UIFriendGlobal.Friends[ChooseFriendID].IsOnLine)
        {
            ChatInput.enabled = true;
            SendButton.isEnabled = true;
            ChatInput.defaultText = UIGlobal.GetMessageStr(1036);
        }
        else
        {
            SendButton.isEnabled = false;
            ChatInput.defaultText = UIGlobal.GetMessageStr(1037);
            ChatInput.enabled = false;
        }
        ShowPlayerSumInfo();
        // Opens the detail panel on its chat sub-panel with the info sub-panel hidden.
        FriendDetailPanel.SetActive(true);
        ChatPanel.SetActive(true);
        DetailInfoPanel.SetActive(false);
        SetFriendSeleState();
    }
    //点击陌生人列表
    void OnClickStrange(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
    }
    //点击申请列表
    void OnClickApply(GameObject obj)
    {
        UIGlobal.PlaySE(300001);
    }
    //控制玩家选择的状态
    void SetFriendSeleState()
    {
        UILabel Name = null;
        switch (NowType)
        {
            //我的好友点击后
            case 0:
                // Walks all 30 pooled rows. Only the row whose absolute index TopIndex + i equals
                // ChooseFriendID turns white; the rest turn gray.
                for (int i = 0; i < 30; i++)
                {
                    Name = FriendsList[i].transform.FindChild("Name").GetComponent<UILabel>();
                    if (TopIndex + i != ChooseFriendID)
                    {
                        Name.color = UIColorGlobal.GrayColor;
                    }
                    else
                    {
                        Name.color = UIColorGlobal.WhiteColor;
                    }
                }
                break;
            //陌生人点击后
            case 1:
                break;
            //请求列表点击后
            case 2:
                break;
            default:
                break;
        }
    }

    //显示玩家的简要信息
    void ShowPlayerSumInfo()
    {
        // Hides the head selection frame. Only NowType 0 fills the name and head; other types show
        // an empty name and head 0.
        PlaySumHeadSele.SetActive(false);
        string Name = string.Empty;
        int HeadID = 0;
        switch (NowType)
        {
            //我的好友点击后
            case 0:
                // Requires ChooseFriendID to be a valid index into Friends when NowType is 0.
                Name = UIFriendGlobal.Friends[ChooseFriendID].PlayerName;
                if (UIFriendGlobal.Friends[ChooseFriendID].IsOnLine)
                {
                    HeadID = UIFriendGlobal.Friends[ChooseFriendID].HeadID;
                }
                else
                {
                    HeadID = 0;
                }

                break;
            //陌生人点击后
            case 1:
                break;
            //请求列表点击后
            case 2:
                break;
            default:
                break;
        }
        PlaySumName.text = Name;
        PlaySumHead.spriteName = "PlayerHead_" + HeadID;
    }

    //显示玩家的详细信息
    void showPlayerDetailInfo()
    {
        string Name = string.Empty;
        int HeadID = 0;
        switch (NowType)
        {
            //我的好友点击后
            case 0:
                Name = UIFriendGlobal.Friends[ChooseFriendID].PlayerName;
                if (UIFriendGlobal.Friends[ChooseFriendID].IsOnLine)
                {
                    HeadID = UIFriendGlobal.Friends[ChooseFriendID].HeadID;
                }
                else
                {
                    HeadID = 0;
                }
                break;
            //陌生人点击后
            case 1:
                // For type 1, ChooseFriendID is used as an index into UnfamiliarPerson.
                Name = UIFriendGlobal.UnfamiliarPerson[ChooseFriendID].PlayerName;
                HeadID = UIFriendGlobal.UnfamiliarPerson[ChooseFriendID].HeadID;
                break;
            //请求列表点击后
            case 2:
                break;
            default:
                break;
        }
        PlayDeName.text = Name;
        PlayDeHead.spriteName = "PlayerHead_" + HeadID;

    }

    //刷新邀请任务
    public void UpdateMissions()
    {
        // MinMissionIndex records the first reward index that is reached and not yet claimed, and
        // IsFind stops later matches from replacing it.
        int MinMissionIndex = 0;
        bool IsFind=false;
        // Mission rows are cloned from MissionModel until there is one per FBInviteAwards entry.
        // Rows beyond that are hidden below.
        if (MissionObjList.Count < UICache.DayAwardCache.FBInviteAwards.Count)
        {
            for (int i = MissionObjList.Count; i < UICache.DayAwardCache.FBInviteAwards.Count; i++)
            {
                GameObject mission = (GameObject)Instantiate(MissionModel, MissionModel.transform.position, Quaternion.identity);

                mission.transform.parent = MissionModel.transform.parent;
                mission.transform.localScale = MissionModel.transform.localScale;
                mission.name = UIGlobal.GetGameObjName("misson", i, UICache.DayAwardCache.FBInviteAwards.Count);
                mission.SetActive(true);
                MissionObjList.Add(mission);

            }
        }
        for (int i = 0; i < MissionObjList.Count; i++)
        {
            if (i < UICache.DayAwardCache.FBInviteAwards.Count)
            {
                MissionObjList[i].SetActive(true);
                GameObject Btn = MissionObjList[i].transform.FindChild("GetBtn").gameObject;
                UISprite Fm = Btn.transform.FindChild("Background").GetComponent<UISprite>();
                UILabel Text = Btn.transform.FindChild("Label").GetComponent<UILabel>();
                UISprite Icon = MissionObjList[i].transform.FindChild("Item").GetComponent<UISprite>();
                UILabel Des = MissionObjList[i].transform.FindChild("des").GetComponent<UILabel>();
                UILabel ItemName = MissionObjList[i].transform.FindChild("Itemdes").GetComponent<UILabel>();
                UILabel ProLab = MissionObjList[i].transform.FindChild("ProLab").GetComponent<UILabel>();

                if (Des != null)
                {
                    Des.text = string.Format(UIGlobal.GetMessageStr(1083), UICache.DayAwardCache.FBInviteAwards[i].Position);
                }
                if (Icon != null)
                {
                    if (UICache.DayAwardCache.FBInviteAwards[i].Consum != null)
                    {
                        Icon.enabled = true;
                        ItemName.text = UICache.DayAwardCache.FBInviteAwards[i].Consum.Item.Name
                            + "×" + UICache.DayAwardCache.FBInviteAwards[i].Count;
                        // MagicStone items use the raw icon ID as the sprite name at 0.7 scale.
                        // Other items use "Things" + icon ID at full scale.
                        if (UICache.DayAwardCache.FBInviteAwards[i].Consum.UIType == UICache.HallItemUIType.MagicStone)
                        {
                            Icon.spriteName = UICache.DayAwardCache.FBInviteAwards[i].Consum.Item.IconID.ToString();
                            Icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        }
                        else
                        {
                            Icon.transform.localScale = new Vector3(1, 1, 1);
                            Icon.spriteName = "Things" + UICache.DayAwardCache.FBInviteAwards[i].Consum.Item.IconID;
                        }
                    }
                    else
                    {
                        ItemName.text = string.Empty;
                        Icon.enabled = false;
                    }
                }
                if (ProLab != null)
                {
                    // Progress shows min(ShareFriendNum, Position)/Position, so 3 shared against 5
                    // gives 3/5 and 7 against 5 gives 5/5.
                    ProLab.text = ((UIFriendGlobal.ShareFriendNum >= UICache.DayAwardCache.FBInviteAwards[i].Position) ? UICache.DayAwardCache.FBInviteAwards[i].Position : UIFriendGlobal.ShareFriendNum)
                        + "/" + UICache.DayAwardCache.FBInviteAwards[i].Position;
                }
                // Three button states: claimed (gray, text 370), reached but unclaimed
                // (ButtonDown, text 368), and not reached (Button, text 914).
                if (!UIFriendGlobal.FbAwardFlag[i])
                {
                    if (UIFriendGlobal.ShareFriendNum >= UICache.DayAwardCache.FBInviteAwards[i].Position)
                    {
                        Text.text = UIGlobal.GetMessageStr(368);
                        Text.color = UIColorGlobal.WhiteColor;
                        Fm.color = UIColorGlobal.WhiteColor;
                        Fm.spriteName = "ButtonDown";
                        if (!IsFind)
                        {
                            IsFind = true;
                            MinMissionIndex = i;
                        }
                    }
                    else
                    {
                        Text.text = UIGlobal.GetMessageStr(914);
                        Text.color = UIColorGlobal.WhiteColor;
                        Fm.color = UIColorGlobal.WhiteColor;
                        Fm.spriteName = "Button";

                    }
                }
                else
                {
                    Text.text = UIGlobal.GetMessageStr(370);
                    Text.color = UIColorGlobal.GrayColor;
                    Fm.color = UIColorGlobal.GrayColor;
                    Fm.spriteName = "Button";
                }

            }
            else
            {
                MissionObjList[i].SetActive(false);
            }
        }
    }
    //点击玩家详细信息响应
    void onCheckHeadForDetail()
    {
        // Each call flips between the detail sub-panel (with its head frame) and the chat
        // sub-panel.
        if (!IsDetailOpened)
        {
            PlaySumHeadSele.SetActive(true);
            ChatPanel.SetActive(false);
            showPlayerDetailInfo();
            DetailInfoPanel.SetActive(true);
        }
        else
        {
            PlaySumHeadSele.SetActive(false);
            ChatPanel.SetActive(true);
            DetailInfoPanel.SetActive(false);
        }
        IsDetailOpened = !IsDetailOpened;
    }

    //要添加陌生人为好友
    void OnClickAddStrange(GameObject Obj)
    {
        UIGlobal.PlaySE(300001);
        int Num = -1;
        // Same three-digit parent-name prefix as the other row handlers. The name is stored so
        // IsAddRecordFriend can read it after the confirmation.
        if (int.TryParse(Obj.transform.parent.name.Substring(0, 3), out Num))
        {
            if (Num < 0)
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(318), null);
                return;
            }
            string message = UIGlobal.GetMessageStr(304);
            ChooseFriendName = UIFriendGlobal.UnfamiliarPerson[Num].PlayerName;
            message = string.Format(message, ChooseFriendName);
            UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, message, IsAddRecordFriend);
        }
    }
    //是否添加为好友
    void IsAddRecordFriend(bool IsAdd)
    {
        if (IsAdd)
        {
            UIFriendGlobal.GUIOnClickAddFriend(ChooseFriendName);
        }
    }
    //邀请好友
    void OnClickFaceIcon()
    {
        // Missions are refreshed just before the popup shows, so progress reflects the current
        // ShareFriendNum.
        UIGlobal.PlaySE(300001);
        UpdateMissions();
        InviteScene.SetActive(true);
    }
    /// <summary>
    /// The index comes from the parent name prefix and is ignored unless it fits both the award
    /// list and FbAwardFlag. A reached, unclaimed reward is claimed with its ID minus 300 as a byte
    /// (ID 302 sends 2). Otherwise SDKManager.AppInvite is called.
    /// </summary>
    void OnClickInviteFb(GameObject sender)
    {
         UIGlobal.PlaySE(300001);
        int Num = -1;
        if (int.TryParse(sender.transform.parent.name.Substring(0, 3), out Num))
        {
            if (Num < UICache.DayAwardCache.FBInviteAwards.Count && Num<UIFriendGlobal.FbAwardFlag.Length)
            {
                if (UICache.DayAwardCache.FBInviteAwards[Num].Position <= UIFriendGlobal.ShareFriendNum && !UIFriendGlobal.FbAwardFlag[Num])
                {
                    UIGlobal.GetInviteFbFriendAward((byte)(UICache.DayAwardCache.FBInviteAwards[Num].ID - 300));
                }
                else
                {
                    SDKManager.AppInvite();
                }

            }

        }
    }

    public void OnClickCloseInvite()
    {
        UIGlobal.PlaySE(300034);
        InviteScene.SetActive(false);
    }

    void OnClickInviteFBFriend()
    {
        UIGlobal.PlaySE(300001);
    }

    //删除好友
    void OnClickDeleteFriendButton(GameObject Obj)
    {
        // The pool index is used directly on ShowList, which is window-relative, so the name comes
        // from the record visible in that row.
        int Index = FriendsList.IndexOf(Obj.transform.parent.gameObject);
        if (Index < 0)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(318), null);
            return;
        }
        this.ChooseFriendName = ShowList[Index].PlayerName;
        string message = UIGlobal.GetMessageStr(309);
        message = string.Format(message, ChooseFriendName);
        UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, message, IsDeleteFriend);

    }
    //点击观战按钮
    void OnClickLookChatMessage(GameObject sender)
    {
        UIGlobal.PlaySE(300001);
        // Acts only while the main player is Leisure. A friend in State 5 gets an ask to join
        // their room, State 2 an ask to watch the battle, and other states do nothing.
        int Index = this.FriendsList.IndexOf(sender.transform.parent.gameObject);
        if (Index == -1)
        {
            return;
        }
        friendName = UIFriendGlobal.Friends[Index + TopIndex].PlayerName;
        string talk = string.Empty;

        if (UIPlayerGlobal.MainPlayerState == PlayerState.Leisure)
        {
            if (UIFriendGlobal.Friends[Index + TopIndex].State == 5)
            {
                talk = string.Format(UIGlobal.GetMessageStr(320), friendName);
                UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, talk, IsEnterFriendRoom);
            }
            else if (UIFriendGlobal.Friends[Index + TopIndex].State == 2)
            {
                talk = string.Format(UIGlobal.GetMessageStr(323), friendName);
                UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, talk, IsEnterFriendBattle);
            }
        }
    }
    void IsEnterFriendRoom(bool enter)
    {
        if (enter)
        {
            UIFriendGlobal.GUIOnEnterFriendRoom(friendName);
        }
    }
    void IsEnterFriendBattle(bool enter)
    {
        if (enter)
        {

           // JudgMode is set before the watch request is sent.
           Game.GameGloble.JudgMode = true;
            UIFriendGlobal.GUIOnClickWatchBattle(friendName);


        }
    }
    void IsInviteFriend(bool invite)
    {
        if (invite)
        {
            UIFriendGlobal.GUIOnInviteFriendEnterRoom(friendName);
        }
    }
    void IsDeleteFriend(bool isDelete)
    {
        if (isDelete)
        {
            UIFriendGlobal.GUIOnDeleteFriend(ChooseFriendName);
        }
    }

    /// <summary>
    /// Public entry that runs the same delete path with the current ChooseFriendName.
    /// </summary>
    public void WithOutIsDeleteFriend(bool isDelete)
    {
        IsDeleteFriend(isDelete);
    }
    //添加好友
    void OnClickAddFriend()
    {
        UIGlobal.PlaySE(300001);
        AddFriendName = string.Empty;
        UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(1035), null, OnClickOkSearchFriend);

    }
    /// <summary>
    /// An empty entry shows a notice. Otherwise AddFriendName is stored and the answer goes to
    /// UIFriendGlobal.GUIOnIsAddFriend. WithOutAddFriend leads to IsAddFriend, which reads
    /// AddFriendName.
    /// </summary>
    void OnClickOkSearchFriend(string Text)
    {
        if (Text == string.Empty)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1001), null);
            return;
        }
        string message = UIGlobal.GetMessageStr(304);
        message = string.Format(message, Text);
        AddFriendName = Text;
        UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, message, UIFriendGlobal.GUIOnIsAddFriend);

    }
    void IsAddFriend(bool isAdd)
    {
        if (isAdd)
        {
            UIFriendGlobal.GUIOnClickAddFriend(AddFriendName);
        }
    }
    public void WithOutAddFriend(bool isAdd)
    {
        IsAddFriend(isAdd);
    }

    //整理物体摆放的顺序
    void ToGride(GameObject send)
    {
        // Re-lays out the UIGrid on the given row's parent, so any row of a pool works. The parent
        // must carry a UIGrid.
        send.transform.parent.GetComponent<UIGrid>().Reposition();
    }
    //将新信息的图片隐藏
    void SetMessageSpriteActive(bool active, int count)
    {
        for (int i = 0; i < count; i++)
        {
        }
    }

    void OnEnable()
    {
        // Schedules RefreshThis 0.2 seconds after each enable.
        Invoke("RefreshThis", 0.2f);
    }

    void RefreshThis()
    {
    }

    //获取玩家的名称
    public string GetChoosePlayerName()
    {
        return ChooseFriendName;
    }

    private GameObject[] ListArray = new GameObject[3];
    private GameObject[] ButtonArray = new GameObject[3];
    //用于指示是否打开
    private GameObject[] TriangleArray = new GameObject[3];

    /// <summary>
    /// Header positions 40 units apart. Closed ones move up by half of PublicUI.OffsetHeight and
    /// open ones move down by the same amount.
    /// </summary>
    private Vector3[] ClosePosArray = new Vector3[]{
        new Vector3(-465, 222 + PublicUI.OffsetHeight / 2, 0),
        new Vector3(-465, 182 + PublicUI.OffsetHeight / 2, 0),
        new Vector3(-465, 142 + PublicUI.OffsetHeight / 2, 0)
        };
    private Vector3[] OpenPosArray = new Vector3[]{
        new Vector3(-465, 86 - PublicUI.OffsetHeight / 2, 0),
        new Vector3(-465, -130 - PublicUI.OffsetHeight / 2, 0),
        new Vector3(-465, -170 - PublicUI.OffsetHeight / 2, 0)
        };

    /// <summary>
    /// Expanded state per section, indexed like ListArray and ButtonArray.
    /// </summary>
    private bool[] CheckState = new bool[] { true, false, false };
    private List<GameObject> FriendsList = new List<GameObject>();
    private List<GameObject> StrangeList = new List<GameObject>();
    private List<GameObject> ApllyList = new List<GameObject>();
    /// <summary>
    /// −1 means no friend is chosen. Otherwise it is an absolute index into Friends.
    /// </summary>
    private int ChooseFriendID = -1;
    private List<GameObject> ChatList = new List<GameObject>();
    //处理来自UI的数据
    string friendName = string.Empty;
    //在线数
    int OnLineCount = 0;
    //处理好友拖动方面
    float PosY = 30.0f;
    /// <summary>
    /// TopIndex is the absolute index in Friends of the record shown in pooled row 0. PosY above
    /// holds the content y recorded after the last accepted drag.
    /// </summary>
    int TopIndex = 0;
    /// <summary>
    /// Rows to shift per window move. It is set to 10 by OnDragFinshed and may be lowered by the
    /// clamping in OnDragBottom/OnDragTop.
    /// </summary>
    int MoveNum = 0;
    /// <summary>
    /// 为了方便筛选应该保存一个新的List,能根据条件增加显示数目
    /// </summary>
    private List<SocietyRelation> ShowList = new List<SocietyRelation>();
    #region 找到对应游戏物体
    /// <summary>
    /// Must be set before Start, which subscribes to its drag events and reads its UIPanel.
    /// </summary>
    public UIScrollView FriendScroll;
    public GameObject FriendsTip;
    public GameObject ApplyTips;
    private UIPanel FriendPanel;
    //邀请界面
    GameObject InviteIcon;
    GameObject InviteScene;
    /// <summary>
    /// Start replaces this with the scene object named 000misson.
    /// </summary>
    public GameObject MissionModel;
    List<GameObject> MissionObjList = new List<GameObject>();
    #endregion

    /// <summary>
    /// Clears the static reference that Start set.
    /// </summary>
    private void OnDestroy()
    {
        UIFriendGlobal.theFriendsControl = null;
    }


}
