/*
 * Drives a hall screen that lists recorded matches from three lists in UIVideoGlobal (temporary,
 * local and ranked), chosen by VideoCurrentPanel values 1, 2 and 3. Start caches scene objects by
 * name, hides the side panels and the template row, registers itself in
 * UIVideoGlobal.hall_Videotap and fills the list. Rows are clones of the template, kept in
 * AllVideoList and reused across panel switches, with surplus rows hidden. Clicking a row or one
 * of its buttons parses the row name's three-digit prefix into ChooseVideoID, which indexes the
 * current list for the detail labels and for the play, save, upload, download and delete calls
 * passed to UIVideoGlobal.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

public class Hall_Videotape : MonoBehaviour {

    /// <summary>
    /// Selects which global list is shown: 1 temporary, 2 local, 3 ranked. It starts at 1, so Start
    /// shows the temporary list, and only OnClickVideoCheckBox changes it.
    /// </summary>
    private byte VideoCurrentPanel = 1;

    private GameObject VideoModel;

    private UIScrollView VideoDrag;

    private GameObject VideoTopFlash;

    private GameObject VideoBottomFlash;

    private GameObject VideoChooseLight;

    private GameObject EquipPanel;

    private GameObject FightInfoPanel;

    private GameObject FightInfoButton;

    private GameObject NoticeSaveVideoPanel;

    private UIInput InputVideoName;

    public byte mVideoCurrentPanel
    {
        get
        {
            return VideoCurrentPanel;
        }
    }

    /// <summary>
    /// Pool of row clones. It only grows, and entry i always displays item i of the current list.
    /// </summary>
    List<VideoMember> AllVideoList = new List<VideoMember>();

    /// <summary>
    /// Widget handles of one row, looked up once when the row is cloned so refreshes need no
    /// further searches.
    /// </summary>
    private class VideoMember
    {
        public GameObject VideoObj;
        public UILabel VideoName;
        public UILabel VideoTime;
        public GameObject VideoPlay;
        public GameObject VideoUpLoad;
        public GameObject VideoDownLoad;
        public GameObject VideoSave;
        public UILabel VideoLoadState;
        public GameObject VideoDelete;
        public UILabel VideoDownLoadCount;
        public GameObject VideoDivLight;
    };

    /// <summary>
    /// Index of the chosen row in the current list. -1 means nothing is chosen, and the equip and
    /// fight info buttons do nothing while it is negative.
    /// </summary>
    private int ChooseVideoID = -1;

    private VideoDateInfo VideoDate = new VideoDateInfo();

    /// <summary>
    /// Labels and equipment sprites of the detail area that shows one video's match data.
    /// </summary>
    private class VideoDateInfo
    {
        public UILabel MapName;
        public UILabel HeroName;
        public UILabel PlayerID;
        public UILabel KillNum;
        public UILabel HelpKillNum;
        public UILabel DieNum;
        public UILabel Money;
        public UILabel IsWin;
        /// <summary>
        /// Six equipment slots, bound to the scene objects "0Equip" to "5Equip" in GetVideoDateObj.
        /// </summary>
        public UISprite[] EquipInfo = new UISprite[6];
    };

    /// <summary>
    /// All lookups run before anything is deactivated, because GameObject.Find does not return
    /// inactive objects. The input field is fetched before its notice panel is hidden, and the
    /// detail labels before their panels are hidden.
    /// </summary>
    void Start()
    {
        VideoModel = GameObject.Find("000Videotap");
        VideoDrag = GameObject.Find("VideoDragVideoPanel").GetComponent<UIScrollView>();

        VideoTopFlash = GameObject.Find("VideoTopDragFlash");
        VideoBottomFlash = GameObject.Find("VideoBottomDragFlash");

        VideoChooseLight = GameObject.Find("VideoChooseLight");

        EquipPanel = GameObject.Find("EquipInfo");

        FightInfoPanel = GameObject.Find("FightingInfo");

        FightInfoButton = GameObject.Find("Button_Info");

        NoticeSaveVideoPanel = GameObject.Find("SaveVideoNotice");
		
        InputVideoName = GameObject.Find("Input_VideoName").GetComponent<UIInput>();

        NoticeSaveVideoPanel.SetActive(false);

        GetVideoDateObj();

        FightInfoPanel.SetActive(false);

        EquipPanel.SetActive(false);

        VideoChooseLight.SetActive(false);

        // The template row stays hidden. Each clone is activated on its own when it is created.
        VideoModel.SetActive(false);
		
        // Lets global video code reach this component, for example to call UpdateVideo after a
        // list changes. OnDestroy clears it again.
        GUIGlobal.UIVideoGlobal.hall_Videotap=this;
		
        UpdateVideo();
    }

    /// <summary>
    /// Any other sender name keeps the current panel but still refreshes it. The highlight is
    /// hidden because the chosen row belonged to the previous list.
    /// </summary>
    void OnClickVideoCheckBox(GameObject Send)
    {
        UIGlobal.PlaySE(300001);

        switch (Send.name)
        { 
            case "000Checkbox":
                VideoCurrentPanel = 1;
                break;
            case "001Checkbox":
                VideoCurrentPanel = 2;
                break;
            case "002Checkbox":
                VideoCurrentPanel = 3;
                break;
        }
        VideoChooseLight.SetActive(false);
        VideoDrag.ResetPosition();
        UpdateVideo();
    }

    /// <summary>
    /// Creates rows for indices HaveObjCount to VideoListCount - 1. With 3 rows and 5 videos, it
    /// clones rows 3 and 4 and leaves existing rows alone.
    /// </summary>
    void InstantiateVideo(int HaveObjCount, int VideoListCount, string ObjName)
    {
        if (HaveObjCount >= VideoListCount)
            return;
        for (int i = HaveObjCount; i < VideoListCount; i++)
        {
            VideoMember AddVideo = new VideoMember();
            AddVideo.VideoObj = (GameObject)Instantiate(VideoModel, VideoModel.transform.position, Quaternion.identity);
            // Reparenting keeps world scale, so the template's local scale is copied back to make
            // clones match it.
            AddVideo.VideoObj.transform.parent = VideoModel.transform.parent;
            AddVideo.VideoObj.transform.localScale = VideoModel.transform.localScale;
            // The name must start with the three-digit index that OnClickChooseVideo and
            // OnClickHandleVideo parse back.
            AddVideo.VideoObj.name = UIGlobal.GetGameObjName(ObjName, i, VideoListCount);
            AddVideo.VideoName = AddVideo.VideoObj.transform.FindChild("Label_VideoName").GetComponent<UILabel>();
            AddVideo.VideoTime = AddVideo.VideoObj.transform.FindChild("Label_VideoTime").GetComponent<UILabel>();
            AddVideo.VideoPlay = AddVideo.VideoObj.transform.FindChild("Checkbox_Play").gameObject;
            AddVideo.VideoDownLoad = AddVideo.VideoObj.transform.FindChild("Button_DownLoding").gameObject;
            AddVideo.VideoUpLoad = AddVideo.VideoObj.transform.FindChild("Button_UpLoding").gameObject;
            AddVideo.VideoDownLoadCount = AddVideo.VideoObj.transform.FindChild("Label_DownLoadCount").GetComponent<UILabel>();
            AddVideo.VideoLoadState = AddVideo.VideoObj.transform.FindChild("Label_LoadState").GetComponent<UILabel>();
            AddVideo.VideoSave = AddVideo.VideoObj.transform.FindChild("Button_Save").gameObject;
            AddVideo.VideoDelete = AddVideo.VideoObj.transform.FindChild("Button_Delete").gameObject;
            AddVideo.VideoDivLight = AddVideo.VideoObj.transform.FindChild("VideoDivLight").gameObject;
            AddVideo.VideoObj.SetActive(true);
            AllVideoList.Add(AddVideo);
        }
    }

    /// <summary>
    /// Public refresh entry that maps the current panel to its global list. Every panel uses the
    /// same row name prefix.
    /// </summary>
    public void UpdateVideo()
    {
        switch (VideoCurrentPanel)
        { 
            case 1:
                UpdateTempVideo(1,UIVideoGlobal.TemVideoList, "Videotap");
                break;
            case 2:
                UpdateTempVideo(2, UIVideoGlobal.LocalVideoList, "Videotap");
                break;
            case 3:
                UpdateTempVideo(3, UIVideoGlobal.VideoRankList, "Videotap");
                break;
        }
    }

    /// <summary>
    /// Sizes the pool to the list, then fills the rows. With 5 rows and 3 videos, rows 0 to 2 are
    /// shown and 3 to 4 hidden. With 2 rows and 4 videos, two rows are cloned and all four are
    /// shown. Name is used only when clones are needed.
    /// </summary>
    public void UpdateTempVideo(byte type,List<VideotapeBase> Video,string Name)
    {
        if (AllVideoList.Count >= Video.Count)
        {
            for (int i = 0; i < AllVideoList.Count; i++)
            {
                if (i < Video.Count)
                {
                    AllVideoList[i].VideoObj.SetActive(true);
                }
                else
                {
                    AllVideoList[i].VideoObj.SetActive(false);
                }
            }
        }
        else
        {
            InstantiateVideo(AllVideoList.Count, Video.Count, Name);
            for (int i = 0; i < Video.Count; i++)
            {
                AllVideoList[i].VideoObj.SetActive(true);
            }   
        }

        for (int i = 0; i < Video.Count; i++)
        {
            AllVideoList[i].VideoName.text = Video[i].VideoName;
            AllVideoList[i].VideoTime.text = Video[i].VideoTime;
            // The divider light is toggled by PublicUI.GetCountEven on the row index.
            AllVideoList[i].VideoDivLight.SetActive(PublicUI.GetCountEven(i));
            // Type sets the buttons on each row. Type 1 shows play, save and delete. Type 2 shows
            // play and delete. Type 3 shows only download plus the download count.
            switch (type)
            { 
                case 1:
                    AllVideoList[i].VideoPlay.SetActive(true);
                    AllVideoList[i].VideoSave.SetActive(true);
                    AllVideoList[i].VideoDelete.SetActive(true);
                    AllVideoList[i].VideoUpLoad.SetActive(false);
                    AllVideoList[i].VideoDownLoad.SetActive(false);
                    AllVideoList[i].VideoLoadState.enabled = false;
                    AllVideoList[i].VideoDownLoadCount.enabled = false;
                    break;
                case 2:
                    AllVideoList[i].VideoPlay.SetActive(true);
                    AllVideoList[i].VideoSave.SetActive(false);
                    AllVideoList[i].VideoDelete.SetActive(true);
                    AllVideoList[i].VideoUpLoad.SetActive(false);
                    AllVideoList[i].VideoDownLoad.SetActive(false);
                    AllVideoList[i].VideoLoadState.enabled = false;
                    AllVideoList[i].VideoDownLoadCount.enabled = false;
                    break;
                case 3:
                    AllVideoList[i].VideoPlay.SetActive(false);
                    AllVideoList[i].VideoSave.SetActive(false);
                    AllVideoList[i].VideoDelete.SetActive(false);
                    AllVideoList[i].VideoUpLoad.SetActive(false);
                    AllVideoList[i].VideoDownLoad.SetActive(true);
                    AllVideoList[i].VideoLoadState.enabled = false;
                    AllVideoList[i].VideoDownLoadCount.enabled = true;
                    AllVideoList[i].VideoDownLoadCount.text = Video[i].DownLoadCount.ToString();
                    break;
            }
        }
        // The guard is needed because index 0 is read. It passes even when the current list is
        // empty but hidden rows exist.
        if (AllVideoList.Count > 0)
        { 
          UIGlobal.ToGride(AllVideoList[0].VideoObj);  
        }
    }

    /// <summary>
    /// A row named "002..." gives index 2 into the current panel's list. int.Parse throws if the
    /// prefix is not numeric.
    /// </summary>
    void OnClickChooseVideo(GameObject Send)
    {
        ChooseVideoID = int.Parse(Send.name.Substring(0, 3));
        ShowVideoChooseLight(Send.transform.localPosition);
        UpdateVideoDateInfo(VideoCurrentPanel,ChooseVideoID);
    }

    /// <summary>
    /// The highlight keeps the row's local y plus 130 and uses a fixed x. A row at y = -50 gives a
    /// highlight at (10, 80).
    /// </summary>
    void ShowVideoChooseLight(Vector3 pos)
    {
        VideoChooseLight.SetActive(true);
        pos.y += 130;
        pos.x = 10;
        VideoChooseLight.transform.localPosition = pos;
    }

    /// <summary>
    /// Uses the same panel-to-list mapping as UpdateVideo. Index must lie within the chosen list.
    /// </summary>
    public void UpdateVideoDateInfo(byte Type,int Index)
    {
        switch (Type)
        { 
            case 1:
                GetVideoDate(UIVideoGlobal.TemVideoList, Index);
                break;
            case 2:
                GetVideoDate(UIVideoGlobal.LocalVideoList, Index);
                break;
            case 3:
                GetVideoDate(UIVideoGlobal.VideoRankList, Index);
                break;
        }
    }

    /// <summary>
    /// Equipment IDs above zero show a sprite whose name is the ID's digits, and other slots are
    /// hidden. Equips must hold at least six entries.
    /// </summary>
    void GetVideoDate(List<VideotapeBase> Video, int Index)
    {
        for (int i = 0; i < VideoDate.EquipInfo.Length; i++)
        {
            if (Video[Index].VideoInfo.Equips[i] > 0)
            {
                VideoDate.EquipInfo[i].enabled = true;
                VideoDate.EquipInfo[i].spriteName = Video[Index].VideoInfo.Equips[i].ToString();
            }
            else 
            {
                VideoDate.EquipInfo[i].enabled = false;
            }
             VideoDate.MapName.text = Video[Index].VideoInfo.MapName;
             VideoDate.HeroName.text = UIGlobal.GetHeroNameByHeroID(Video[Index].VideoInfo.HeroID);
             VideoDate.PlayerID.text = Video[Index].VideoInfo.HeroName;
             VideoDate.KillNum.text = Video[Index].VideoInfo.KillNum.ToString();
             VideoDate.HelpKillNum.text = Video[Index].VideoInfo.HelpAttack.ToString();
             VideoDate.DieNum.text = Video[Index].VideoInfo.DieNum.ToString();
             VideoDate.Money.text = Video[Index].VideoInfo.Money.ToString();
             // The win or loss text comes from the message table rather than a literal string.
             if (Video[Index].VideoInfo.IsWin)
             { 
                 VideoDate.IsWin.text = UIGlobal.GetMessageStr(2301);
             }
             else
             {
                 VideoDate.IsWin.text = UIGlobal.GetMessageStr(2302);
             }
        }
    }

    //找到显示梁的对象

    void GetVideoDateObj()
    {
        // Binds the slots by name and starts them hidden, so no equipment shows before a video is
        // chosen.
        for (int i = 0; i < VideoDate.EquipInfo.Length; i++)
        {
            VideoDate.EquipInfo[i] = GameObject.Find(i + "Equip").GetComponent<UISprite>();
            VideoDate.EquipInfo[i].enabled = false;
        }

           VideoDate.MapName = GameObject.Find("06Label_MapName").GetComponent<UILabel>();
           VideoDate.HeroName = GameObject.Find("07Label_HeroName").GetComponent<UILabel>();
           VideoDate.PlayerID = GameObject.Find("08Label_MainViewID").GetComponent<UILabel>();
           VideoDate.KillNum = GameObject.Find("Label_KillNum").GetComponent<UILabel>();
           VideoDate.HelpKillNum = GameObject.Find("Label_HelpKill").GetComponent<UILabel>();
           VideoDate.DieNum = GameObject.Find("Label_DieNum").GetComponent<UILabel>();
           VideoDate.Money = GameObject.Find("Label_Money").GetComponent<UILabel>();
           VideoDate.IsWin = GameObject.Find("Label_Win").GetComponent<UILabel>();
           // Labels start blank until a row is chosen.
           VideoDate.MapName.text = string.Empty;
           VideoDate.HeroName.text = string.Empty;
           VideoDate.PlayerID.text = string.Empty;
           VideoDate.KillNum.text = string.Empty;
           VideoDate.HelpKillNum.text = string.Empty;
           VideoDate.DieNum.text = string.Empty;
           VideoDate.Money.text = string.Empty;
           VideoDate.IsWin.text = string.Empty;
    }

    /// <summary>
    /// Toggles between the two detail panels. When the equipment panel is hidden, fight info is
    /// hidden and the button slides down to (500, -310) over 0.2 s, after which FightMoveFinished
    /// shows the equipment panel. Otherwise the button slides back to (500, 100) and fight info
    /// reappears on finish.
    /// </summary>
    void OnClickEquipInfoButton()
    {
        if (ChooseVideoID < 0)
            return;
        if (!EquipPanel.activeSelf)
        {
            FightInfoPanel.SetActive(false);
            TweenPosition.Begin(FightInfoButton, 0.2f, new Vector3(500, -310, 0));
            // EventDelegate.Set replaces earlier finish callbacks, so only the handler for the
            // latest slide runs.
            EventDelegate.Set(FightInfoButton.GetComponent<TweenPosition>().onFinished, FightMoveFinished);
        }
        else
        { 
            EquipPanel.SetActive(false);
            TweenPosition.Begin(FightInfoButton, 0.2f, new Vector3(500, 100, 0));
            EventDelegate.Set(FightInfoButton.GetComponent<TweenPosition>().onFinished, FightingInfoFinshed);
        }
    }

    /// <summary>
    /// Does nothing if fight info is already open. Otherwise it closes the equipment panel and
    /// slides the button back before reopening fight info.
    /// </summary>
    void OnClickFightInfoButton()
    {
        if (ChooseVideoID < 0)
            return;
        if (FightInfoPanel.activeSelf)
            return;
        EquipPanel.SetActive(false);
        TweenPosition.Begin(FightInfoButton, 0.2f, new Vector3(500, 100, 0));
        EventDelegate.Set(FightInfoButton.GetComponent<TweenPosition>().onFinished, FightingInfoFinshed);
    }

    void FightMoveFinished()
    {
        EquipPanel.SetActive(true);
    }

    /// <summary>
    /// Runs when the slide ends. The scroll view is reset so the info opens at its start.
    /// </summary>
    void FightingInfoFinshed()
    {
        FightInfoPanel.SetActive(true);
        UIScrollView VideoInfoDragPanel = GameObject.Find("VideoInfoDragPanel").GetComponent<UIScrollView>();
        VideoInfoDragPanel.ResetPosition();
    }

    /// <summary>
    /// Buttons are direct children of a row, so the parent's name prefix gives the index.
    /// Overwriting ChooseVideoID here lets the later SaveVideo and DeleteVideo callbacks act on
    /// this row.
    /// </summary>
    void OnClickHandleVideo(GameObject Send)
    {
        ChooseVideoID = int.Parse(Send.transform.parent.gameObject.name.Substring(0, 3));
        switch (Send.name)
        { 
            // Play is passed on only for panels 1 and 2. Panel 3 rows hide this checkbox.
            case "Checkbox_Play":
                if (VideoCurrentPanel == 1)
                    UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
                else if (VideoCurrentPanel == 2)
                    UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                break;
            case "Button_Save":
                // Only opens the name dialog, filled with the current name. The save itself waits
                // for SaveVideo.
                SetSaveVideoPanel(true, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoName);
                break;
            case "Button_UpLoding":
                UIVideoGlobal.GUIOnUpLoadVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                break;
            case "Button_DownLoding":
                UIVideoGlobal.GUIOnDownVideo(VideoCurrentPanel, UIVideoGlobal.VideoRankList[ChooseVideoID].VideoID);
                break;
            case "Button_Delete":
                // Deletion is deferred until the player answers the Ask dialog, which calls
                // DeleteVideo.
                UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(702), DeleteVideo);
                break;
 
        }
    }

    /// <summary>
    /// An empty name shows message 12. A name that fails CheckString.CheckStringLength(2, 24) shows
    /// message 13 and leaves the dialog open. Otherwise it saves the chosen temporary video under
    /// the typed name and closes the dialog.
    /// </summary>
    void SaveVideo()
    {
        if (InputVideoName.value == string.Empty)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(12), null);
            return;
        }
        if (!CheckString.CheckStringLength(2, 24, InputVideoName.value))
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(13), null);
            return;
        }
        UIVideoGlobal.GUIOnSaveVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID,InputVideoName.value);
        SetSaveVideoPanel(false, string.Empty);
    }

    /// <summary>
    /// Closes the dialog and blanks the input so the next open starts fresh.
    /// </summary>
    void CancleSaveVideo()
    {
        SetSaveVideoPanel(false, string.Empty);
    }

    /// <summary>
    /// Declining does nothing. After a delete, the details are cleared because they may describe
    /// the removed video.
    /// </summary>
    void DeleteVideo(bool ok)
    {
        if (ok)
        {
            if (VideoCurrentPanel == 1)
                UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
            else if (VideoCurrentPanel == 2)
                UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
            ClearVideoDateInfo();
        }
    }

    void ClearVideoDateInfo()
    {
        // Six matches the length of EquipInfo. Only visible slots are switched off.
        for (int i = 0; i < 6; i++)
        {
            if (VideoDate.EquipInfo[i].enabled)
                VideoDate.EquipInfo[i].enabled = false;
        }

        VideoDate.MapName.text = string.Empty;
        VideoDate.HeroName.text = string.Empty;
        VideoDate.PlayerID.text = string.Empty;
        VideoDate.KillNum.text = string.Empty;
        VideoDate.HelpKillNum.text = string.Empty;
        VideoDate.DieNum.text = string.Empty;
        VideoDate.Money.text = string.Empty;
        VideoDate.IsWin.text = string.Empty;
    }

    /// <summary>
    /// Each frame asks UIFlashManage for the list's drag state and shows the top and bottom drag
    /// indicators from its flags.
    /// </summary>
    void Update()
    { 
      UIFlashManage.GetDragFlash(VideoDrag);
      VideoTopFlash.SetActive(UIFlashManage.TopFlash);
      VideoBottomFlash.SetActive(UIFlashManage.BottomFlash);
    }

    /// <summary>
    /// One call both opens the dialog with a name and closes it with an empty one.
    /// </summary>
    void SetSaveVideoPanel(bool show,string name)
    {
        NoticeSaveVideoPanel.SetActive(show);
        InputVideoName.value = name;
    }
	
	/// <summary>
	/// Drops the global reference so nothing calls into a destroyed component.
	/// </summary>
	void OnDestroy()
	{       
		GUIGlobal.UIVideoGlobal.hall_Videotap=null;
	}
}
