/*
 * Lists recorded match videos in two groups, the temporary ones in UIVideoGlobal.TemVideoList and
 * the local ones in LocalVideoList, each in its own UITable, and handles the play, save, upload
 * and delete buttons. Start hides the template, registers the component as UIGlobal.HallVideo and
 * calls UpdateVideo. UpdateVideo switches the empty-state panels, finds hero atlases that are not
 * loaded yet and opens a loader. UpdateAllVideo then runs, at once or after
 * PublicUI.LoadMoreResources, to resize and fill both row lists and close the loader.
 * OnClickHandleVideo stores the clicked row and group in ChooseVideoID and VideoCurrentPanel,
 * which the later SetSaveVideo and DeleteVideo callbacks read. NowShowVideo tracks the row whose
 * details are expanded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeldeTo;
using GUIGlobal;

public class Hall_Video : MonoBehaviour
{
    /// <summary>
    /// Template row; Start deactivates it and its "Detail" child before any copies are made, so
    /// every clone starts inactive with details collapsed.
    /// </summary>
    public GameObject VideoModel;
    /// <summary>
    /// Parent tables for cloned rows; OnClickHandleVideo tells the groups apart by checking a row's
    /// parent name against "TemVideoTable".
    /// </summary>
    public Transform TemVoiceTable;
    public Transform LocalVoiceTable;
    /// <summary>
    /// Row objects kept index-aligned with TemVideoList and LocalVideoList by UpdateOneVideo.
    /// </summary>
    List<GameObject> AllTemVideoList = new List<GameObject>();
    List<GameObject> AllLocalVideoList = new List<GameObject>();
    /// <summary>
    /// Row whose details are open; null when none is open.
    /// </summary>
    GameObject NowShowVideo;
    int ChooseVideoID;
    /// <summary>
    /// 1 for the temporary group and 2 for the local group, set on each button click.
    /// </summary>
    byte VideoCurrentPanel;
    bool isCreate;
    void Start()
    {
        VideoModel.transform.FindChild("Detail").gameObject.SetActive(false);
        VideoModel.SetActive(false);
        UIGlobal.HallVideo = this;
        UpdateVideo();
    }

    void Update()
    {

    }

    public void UpdateVideo()
    {
        // When both lists are empty only the "NoHaveVideo" panel shows; otherwise both group
        // panels show, each with its own empty hint turned on when its list is empty.
        if (UIVideoGlobal.TemVideoList.Count == 0 && UIVideoGlobal.LocalVideoList.Count == 0)
        {
            transform.FindChild("TemVideo").gameObject.SetActive(false);
            transform.FindChild("LocalVideo").gameObject.SetActive(false);
            transform.FindChild("NoHaveVideo").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("TemVideo").gameObject.SetActive(true);
            transform.FindChild("LocalVideo").gameObject.SetActive(true);
            transform.FindChild("NoHaveVideo").gameObject.SetActive(false);
            if (UIVideoGlobal.TemVideoList.Count != 0)
            {
                transform.FindChild("TemVideo").FindChild("NoHaveTemVideo").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("TemVideo").FindChild("NoHaveTemVideo").gameObject.SetActive(true);
            }
            if (UIVideoGlobal.LocalVideoList.Count != 0)
            {
                transform.FindChild("LocalVideo").FindChild("NoHaveLocalVideo").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("LocalVideo").FindChild("NoHaveLocalVideo").gameObject.SetActive(true);
            }
        }

        // Collects each "Hero<id>" atlas name that PublicUI.GetAtlas returns null for, each name
        // once; e.g. unloaded heroes 3, 3 and 7 give ["Hero3", "Hero7"].
        List<string> No = new List<string>();

        string HeroIndex;
        UIAtlas atlas;
        for (int i = 0; i < UIVideoGlobal.TemVideoList.Count; i++)
        {
            HeroIndex = UIVideoGlobal.TemVideoList[i].VideoInfo.HeroID.ToString();
            atlas = PublicUI.GetAtlas("Hero" + HeroIndex);
            if (atlas == null)
            {
                int t = 0;
                // Linear duplicate check: t reaches No.Count only when the name is not already in
                // the list.
                for (t = 0; t < No.Count; t++)
                {
                    if (No[t] == "Hero" + HeroIndex)
                    {
                        break;
                    }
                }
                if (t == No.Count)
                {
                    No.Add("Hero" + HeroIndex);
                }
            }
        }
        // Same check for the local videos, adding to the same list so a hero shared by both groups
        // is loaded once.
        for (int i = 0; i < UIVideoGlobal.LocalVideoList.Count; i++)
        {
            HeroIndex = UIVideoGlobal.LocalVideoList[i].VideoInfo.HeroID.ToString();
            atlas = PublicUI.GetAtlas("Hero" + HeroIndex);
            if (atlas == null)
            {
                int t = 0;
                for (t = 0; t < No.Count; t++)
                {
                    if (No[t] == "Hero" + HeroIndex)
                    {
                        break;
                    }
                }
                if (t == No.Count)
                {
                    No.Add("Hero" + HeroIndex);
                }
            }
        }
        // The loader opened here is closed at the end of UpdateAllVideo, whether that runs now or
        // as the LoadMoreResources callback.
        UIGlobal.GameShowRoundLoad();
        if (No.Count == 0)
        {
            UpdateAllVideo();
        }
        else
        {
            PublicUI.LoadMoreResources(No, UpdateAllVideo);
        }
    }

    private void UpdateAllVideo()
    {
        UpdateOneVideo(0, UIVideoGlobal.TemVideoList);
        UpdateOneVideo(1, UIVideoGlobal.LocalVideoList);
        UIGlobal.CloseRoundLoad();
    }

    void UpdateOneVideo(int Type, List<VideotapeBase> Video)
    {
        // Type 0 selects the temporary row list and table, and any other value the local ones.
        List<GameObject> VideoList = Type == 0 ? AllTemVideoList : AllLocalVideoList;
        if (VideoList.Count < Video.Count)
        {
            Transform tablePos = Type == 0 ? TemVoiceTable : LocalVoiceTable;
            // Missing rows are cloned from the template, named from their index and the total, and
            // placed 130 units lower per index, e.g. i = 2 sits 260 below the template.
            for (int i = VideoList.Count; i < Video.Count; i++)
            {
                GameObject obj = (GameObject)Instantiate(VideoModel);
                obj.name = UIGlobal.GetGameObjName("Video", i, Video.Count);
                obj.transform.parent = tablePos;
                obj.transform.localScale = VideoModel.transform.localScale;
                obj.transform.localPosition = VideoModel.transform.localPosition - new Vector3(0, 130 * i, 0);
                VideoList.Add(obj);
            }
        }
        else
        {
            // Surplus rows are destroyed and removed from the list, so the row count equals
            // Video.Count before filling.
            for (int i = Video.Count; i < VideoList.Count; i++)
            {
                Destroy(VideoList[i]);
            }
            VideoList.RemoveRange(Video.Count, VideoList.Count - Video.Count);
        }
        UpdateVideoInfo(Type, Video, VideoList);
        if (Type == 0)
        {
            // The table is repositioned after filling so rows added or removed above are laid out
            // again.
            TemVoiceTable.GetComponent<UITable>().Reposition();
        }
        else if (Type == 1)
        {
            LocalVoiceTable.GetComponent<UITable>().Reposition();
        }
    }

    void UpdateVideoInfo(int Type, List<VideotapeBase> Video, List<GameObject> VideoList)
    {
        for (int i = 0; i < Video.Count; i++)
        {
            VideoList[i].transform.FindChild("Name").GetComponent<UILabel>().text = Video[i].VideoName;
            VideoList[i].transform.FindChild("GameType").GetComponent<UILabel>().text = Video[i].VideoInfo.MapName;
            VideoList[i].transform.FindChild("Time").GetComponent<UILabel>().text = Video[i].VideoTime;
            string HeroIndex = Video[i].VideoInfo.HeroID.ToString();
            UIAtlas atlas = PublicUI.GetAtlas("Hero" + HeroIndex);
            // The icon is set only when the hero atlas is loaded; otherwise the row keeps its
            // previous sprite.
            if (atlas != null)
            {
                VideoList[i].transform.FindChild("IconPanel").FindChild("Icon").GetComponent<UISprite>().atlas = GUIBase.GUIConsole.GetUIPrefab("Hero" + HeroIndex).GetComponent<UIAtlas>();
                VideoList[i].transform.FindChild("IconPanel").FindChild("Icon").GetComponent<UISprite>().spriteName = "Hero" + HeroIndex;
            }
            // The upload button is hidden on every row; the save button is hidden only in the
            // local group.
            VideoList[i].transform.FindChild("UpLoadButton").gameObject.SetActive(false);
            if (Type != 0)
            {
                VideoList[i].transform.FindChild("SaveButton").gameObject.SetActive(false);
            }
            Transform Detail = VideoList[i].transform.FindChild("Detail");
            Detail.FindChild("KillHeroCount").GetComponent<UILabel>().text = Video[i].VideoInfo.KillNum.ToString();
            Detail.FindChild("DieCount").GetComponent<UILabel>().text = Video[i].VideoInfo.DieNum.ToString();
            Detail.FindChild("HelpKillCount").GetComponent<UILabel>().text = Video[i].VideoInfo.HelpAttack.ToString();
            UISprite Equip;
            for (int j = 0; j < Video[i].VideoInfo.Equips.Length; j++) //装备加载
            {
                Equip = Detail.FindChild("EquipGrid").FindChild("Equip" + j.ToString()).GetComponent<UISprite>();
                if (j < Video[i].VideoInfo.Equips.Length)
                {
                    Equip.spriteName = Video[i].VideoInfo.Equips[j].ToString();
                }
                else
                {
                    Equip.enabled = false;
                }
            }
            // Only rows 0 to 4 are activated here; new clones start inactive, so newly created
            // rows past the fifth stay hidden.
            if (i < 5)
            {
                VideoList[i].SetActive(true);
            }
        }
    }

    //播放详细信息界面
    public void OnClickVideo(GameObject Sender)
    {
        // Clicking a different row collapses the open one with UIPlayTween.Play(false) and records
        // the new one; clicking the open row again just clears the record.
        if (NowShowVideo != Sender)
        {
            UIGlobal.PlaySE(300001);
            if (NowShowVideo != null)
            {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
            }
            NowShowVideo = Sender;
        }
        else
        {
            UIGlobal.PlaySE(300034);
            NowShowVideo = null;
        }
    }

    //视频操作
    public void OnClickHandleVideo(GameObject Sender)
    {
        UIGlobal.PlaySE(300001);
        // The row index comes from the first three characters of the button's parent name, e.g.
        // "001Video" gives 1, and the group from the grandparent's name.
        ChooseVideoID = int.Parse(Sender.transform.parent.gameObject.name.Substring(0, 3));
        if (Sender.transform.parent.parent.name == "TemVideoTable")
        {
            VideoCurrentPanel = 1;
        }
        else
        {
            VideoCurrentPanel = 2;
        }
        // Dispatches on the button's object name; upload always reads from LocalVideoList.
        switch (Sender.name)
        {
            case "PlayButton":
                if (VideoCurrentPanel == 1)
                {
                    UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
                }
                else
                {
                    UIVideoGlobal.GUIOnPlayVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                }
                break;
            case "SaveButton":
                if (VideoCurrentPanel == 1)
                {
                    UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(704), UIVideoGlobal.TemVideoList[ChooseVideoID].VideoName, SetSaveVideo);
                }
                else
                {
                    UIGlobal.GameShowCommonInputWindow(UIGlobal.GetMessageStr(704), UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoName, SetSaveVideo);
                }
                break;
            case "UpLoadButton":
                UIVideoGlobal.GUIOnUpLoadVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                break;
            case "DeleteButton":
                UIGlobal.PlaySE(300018);
                UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(702), DeleteVideo);
                break;
        }
    }
    void SetSaveVideo(string name)
    {
        // A name longer than 20 characters is refused with a notice; otherwise the open row is
        // collapsed and the save request is sent with the new name.
        if (name.Length > 20)
        {
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(705), null);
        }
        else
        {
            if (NowShowVideo != null)
            {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
                NowShowVideo = null;
            }
            UIVideoGlobal.GUIOnSaveVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID, name);
        }
        // Both scroll views are reset whether the name was accepted or not.
        TemVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
        LocalVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    void DeleteVideo(bool ok)
    {
        // A declined confirmation does nothing; an accepted one collapses the open row before the
        // delete request.
        if (ok)
        {
            if (NowShowVideo != null)
            {
                NowShowVideo.GetComponent<UIPlayTween>().Play(false);
                NowShowVideo = null;
            }
            if (VideoCurrentPanel == 1)
            {
                UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, UIVideoGlobal.TemVideoList[ChooseVideoID].VideoID);
                // After the request, the scroll view is reset when the list holds fewer than three
                // entries.
                if (UIVideoGlobal.TemVideoList.Count < 3)
                {
                    TemVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
                }
            }
            else if (VideoCurrentPanel == 2)
            {
                UIVideoGlobal.GUIOnDeleteVideo(VideoCurrentPanel, UIVideoGlobal.LocalVideoList[ChooseVideoID].VideoID);
                if (UIVideoGlobal.LocalVideoList.Count < 3)
                {
                    LocalVoiceTable.parent.GetComponent<UIScrollView>().ResetPosition();
                }
            }
        }
    }
}
