/*
 * Shows the player's owned titles as a list and lets the player pick one and make it the title in
 * use. Start finds the template row, the highlight and the two detail labels, then InsTitle
 * selects the row of UIAchievementGlobal.CurUseTitle, fills the details, builds the rows and moves
 * the highlight. Clicking a row stores its ID in ChooseTitleID and updates the details and the
 * highlight. OnClickUseTitle sends that ID through GUIOnUseTitle only when it differs from the
 * current title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeldeTo;
using GUIGlobal;

public class Hall_Title : MonoBehaviour
{
    GameObject TitleModel, ChooseLight;
    /// <summary>
    /// Row objects; element 0 is the "000Title" template, which InsTitle hides and UpdateTitleList
    /// shows again as the first row when at least one title is owned.
    /// </summary>
    List<GameObject> Titlelist = new List<GameObject>();
    List<UILabel> TitleNameList = new List<UILabel>();
    UILabel AchievementName, AchievementMinute;
    /// <summary>
    /// Stored as a byte; OnClickTitle casts the owned title's ID down to fit.
    /// </summary>
    byte ChooseTitleID;
    int ChooseIndex;
    List<GameObject> TitleFmList= new List<GameObject>();

    void Start()
    {
        TitleModel = GameObject.Find("000Title");
        ChooseLight = GameObject.Find("ChooseLight");
        AchievementName = GameObject.Find("Label_Achievement").GetComponent<UILabel>();
        AchievementMinute = GameObject.Find("Label_AchievementMinute").GetComponent<UILabel>();
        InsTitle();
    }

    void Update()
    {

    }

    void InsTitle()
    {
        ChooseTitleID = UIAchievementGlobal.CurUseTitle;
        TitleModel.SetActive(false);
        Titlelist.Add(TitleModel);
        GetTitleIndexByValue();
        UpdateTitleMinute(ChooseIndex);
        UpdateTitleList();
        SetLightPos(ChooseIndex);
    }

    void GetTitleIndexByValue()
    {
        // Linear search by ID; the index stays 0 when the current title is not owned or the list
        // is empty.
        ChooseIndex = 0;
        for (int i = 0; i < UIAchievementGlobal.PlayerOwnTitle.Count; i++)
        {
            if (UIAchievementGlobal.PlayerOwnTitle[i].ID == UIAchievementGlobal.CurUseTitle)
            {
                ChooseIndex = i;
                break;
            }
        }
    }

    public void UpdateTitleList()
    {
        List<GameObject> TemTitleList = new List<GameObject>();
        // Asks PublicUI.InitializeObj for enough rows to cover every owned title; the template
        // counts as the first row.
        TemTitleList = PublicUI.InitializeObj(Titlelist.Count, UIAchievementGlobal.PlayerOwnTitle.Count, TitleModel);
        if (TemTitleList != null)
        {
            for (int i = 0; i < TemTitleList.Count; i++)
            {
                Titlelist.Add(TemTitleList[i]);
            }
        }
        // Each owned title fills its row's name label and shows its "DivFm" child when
        // PublicUI.GetCountEven(i) is true; label and child references are appended to
        // TitleNameList and TitleFmList.
        for (int i = 0; i < UIAchievementGlobal.PlayerOwnTitle.Count; i++)
        {
            UILabel TitleName = Titlelist[i].transform.FindChild("Label_Name").GetComponent<UILabel>();
            TitleNameList.Add(TitleName);

            GameObject Fm = Titlelist[i].transform.FindChild("DivFm").gameObject;
            TitleFmList.Add(Fm);

            TitleNameList[i].text = UIAchievementGlobal.PlayerOwnTitle[i].TitleName;
            TitleFmList[i].SetActive(PublicUI.GetCountEven(i));
            Titlelist[i].SetActive(true);
        }
    }

    void OnClickTitle(GameObject Sender)
    {
        // The first three characters of the clicked row's name give the index, e.g. "003Title"
        // gives 3.
        int index = int.Parse(Sender.name.Substring(0, 3));
        ChooseTitleID = (byte)UIAchievementGlobal.PlayerOwnTitle[index].ID;
        UpdateTitleMinute(index);
        SetLightPos(index);
    }

    void SetLightPos(int Index)
    {
        // With no owned titles the highlight is hidden and the method returns before it reads
        // Titlelist.
        if (UIAchievementGlobal.PlayerOwnTitle.Count > 0)
        {
            ChooseLight.SetActive(true);
        }
        else
        {
            ChooseLight.SetActive(false);
            return;
        }
        Vector3 Pos = Titlelist[Index].transform.localPosition;
        // The highlight sits at the row's local position, 200 units higher on y.
        Pos.y += 200;
        ChooseLight.transform.localPosition = Pos;
    }

    void UpdateTitleMinute(int Index)
    {
        // With no owned titles both detail labels are cleared instead of indexing an empty list.
        if (UIAchievementGlobal.PlayerOwnTitle.Count > 0)
        {
            AchievementName.text = UIAchievementGlobal.PlayerOwnTitle[Index].AchievementName;
            AchievementMinute.text = UIAchievementGlobal.PlayerOwnTitle[Index].AchievementMinute;
        }
        else
        {
            AchievementName.text = string.Empty;
            AchievementMinute.text = string.Empty;
        }
    }

    void OnClickUseTitle()
    {
        // Nothing is sent when the selection is already the title in use.
        if (ChooseTitleID == UIAchievementGlobal.CurUseTitle)
        {
            return;
        }
        UIAchievementGlobal.GUIOnUseTitle(ChooseTitleID);
    }
}
