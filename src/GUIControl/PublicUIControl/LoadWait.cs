/*
 * Runs a pre-battle loading screen with one entry per member of UIGlobal.MyBattleArray on the left
 * and UIGlobal.OtherBattleArray on the right, each entry showing a head slider and a percentage
 * label. Start looks up the scene objects, then InsLoadWait builds the entries, gathers their
 * sliders and labels by battle-array index, requests any missing hero atlases, lays out both rows,
 * fills in the player details and shows the next tip. While it is alive the instance is stored in
 * UIGlobal.onLoadBattleArray. The public load-rate methods set per-member targets and speeds, and
 * Update moves the sliders toward those targets every frame. UpdateTeamHead reports the panel as
 * finished, and OnDestroy releases the requested atlases and clears the stored instance.
 */
#region
using UnityEngine;
using System.Collections.Generic;
using GUIBase;
using BeldeTo;
using GUIGlobal;
using Game;
#endregion

public class LoadWait : MonoBehaviour
{
    /// <summary>
    /// Row containers that SetTeamPos positions or hides based on team size.
    /// </summary>
    GameObject LeftTeamGrid;
    GameObject RightTeamGrid;
    /// <summary>
    /// Template entries found by name; InsLoadWait puts each one first in its team list.
    /// </summary>
    GameObject LeftModel;
    GameObject RightModel;
    /// <summary>
    /// The loops index these lists by battle-array position, so they must hold at least as many
    /// entries as their battle array after PublicUI.InitializeObj.
    /// </summary>
    List<GameObject> LeftTeamList = new List<GameObject>();
    List<GameObject> RightTeamList = new List<GameObject>();

    //Slider
    List<UISlider> LeftSlider = new List<UISlider>();
    /// <summary>
    /// Index i in each slider and label list matches position i in the corresponding battle array.
    /// </summary>
    List<UISlider> RightSlider = new List<UISlider>();
    List<UILabel> LeftProgress = new List<UILabel>();
    List<UILabel> RightProgress = new List<UILabel>();
    /// <summary>
    /// Target load percentages per member, 0 to 100, compared against slider value times 100 in
    /// Update.
    /// </summary>
    int[] MyLoadRate;
    int[] OtherLoadRate;
    /// <summary>
    /// Slider increase per second for each member; sized for five, the largest team size SetTeamPos
    /// lays out.
    /// </summary>
    float[] MyBattleArrayAddSpeed = new float[5];
    float[] OtherBattleArrayAddSpeed = new float[5];
    /// <summary>
    /// Atlas names requested by this screen, released again in OnDestroy.
    /// </summary>
    List<string> AllHeroResourcesList = new List<string>();

    //tip
    UISprite VSSprite;
    /// <summary>
    /// Starts with an x scale of 0 and is grown by TweenVSFmScale.
    /// </summary>
    GameObject VSFm;
    UILabel Notice;

    /// <summary>
    /// The references must be looked up before InsLoadWait, which uses all of them.
    /// </summary>
    void Start()
    {
        LeftTeamGrid = GameObject.Find("LeftTeamGrid");
        RightTeamGrid = GameObject.Find("RightTeamGrid");
        LeftModel = GameObject.Find("000LeftTeam");
        RightModel = GameObject.Find("000RightTeam");
        VSSprite = transform.FindChild("VS").GetComponent<UISprite>();
        VSFm = transform.FindChild("VSFm").gameObject;
        Notice = transform.FindChild("Label_Notice").GetComponent<UILabel>();

        InsLoadWait();
    }

    void Update()
    {
        UIGlobal.LoadProgress();
        for (int i = 0; i < UIGlobal.MyBattleArray.Count; i++)
        {
            // A slider only moves while it is below its target. For example, a target of 60 with
            // the slider at 0.2 gives a speed of 0.4, so it reaches the target in about a second.
            // The increase isn't clamped, so the final frame can overshoot slightly.
            if (LeftSlider[i].value * 100 < MyLoadRate[i])
            {
                LeftSlider[i].value += MyBattleArrayAddSpeed[i] * Time.deltaTime;
                LeftProgress[i].text = (LeftSlider[i].value * 100).ToString("0") + "%";

            }
        }
        for (int i = 0; i < UIGlobal.OtherBattleArray.Count; i++)
        {
            if (RightSlider[i].value * 100 < OtherLoadRate[i])
            {
                RightSlider[i].value += OtherBattleArrayAddSpeed[i] * Time.deltaTime;
                RightProgress[i].text = (RightSlider[i].value * 100).ToString("0") + "%";

            }
        }
    }

    void InsLoadWait()
    {
        UIGlobal.changeScene.SetCameraType(false);
        // The template goes in as entry 0 before InitializeObj is called with the full count.
        LeftTeamList.Add(LeftModel);
        RightTeamList.Add(RightModel);
        VSSprite.alpha = 0;
        VSFm.transform.localScale = new Vector3(0, 1, 1);
        MyLoadRate = new int[UIGlobal.MyBattleArray.Count];
        OtherLoadRate = new int[UIGlobal.OtherBattleArray.Count];

        PublicUI.InitializeObj(LeftTeamList, UIGlobal.MyBattleArray.Count);
        PublicUI.InitializeObj(RightTeamList, UIGlobal.OtherBattleArray.Count);
        // Collects the atlas names not loaded yet; the Contains check means two members with the
        // same FaceID request the atlas only once.
        List<string> UI_CutName_List = new List<string>();
        for (int i = 0; i < UIGlobal.MyBattleArray.Count; i++)
        {
            SetTeamListChildPos(LeftTeamList[i], i);

            UIAtlas atlas = PublicUI.GetAtlas("CutHero" + UIGlobal.MyBattleArray[i].FaceID);

            if (atlas == null && !UI_CutName_List.Contains("CutHero" + UIGlobal.MyBattleArray[i].FaceID))
            {
                UI_CutName_List.Add("CutHero" + UIGlobal.MyBattleArray[i].FaceID);
            }

            // The slider sits under the HeadClip child, while the progress label is a direct child
            // of the entry.
            GameObject headObj = LeftTeamList[i].transform.FindChild("HeadClip").gameObject;
            UISlider slider = headObj.transform.FindChild("Slider").GetComponent<UISlider>();
            if (slider != null)
            {
                LeftSlider.Add(slider);
            }
            UILabel pro = LeftTeamList[i].transform.FindChild("Progress").GetComponent<UILabel>();
            if (pro != null)
            {
                LeftProgress.Add(pro);
            }
        }

        for (int i = 0; i < UIGlobal.OtherBattleArray.Count; i++)
        {
            SetTeamListChildPos(RightTeamList[i], i);
            UIAtlas atlas = PublicUI.GetAtlas("CutHero" + UIGlobal.OtherBattleArray[i].FaceID);

            if (atlas == null && !UI_CutName_List.Contains("CutHero" + UIGlobal.OtherBattleArray[i].FaceID))
            {
                UI_CutName_List.Add("CutHero" + UIGlobal.OtherBattleArray[i].FaceID);
            }
            GameObject headObj = RightTeamList[i].transform.FindChild("HeadClip").gameObject;
            UISlider slider = headObj.transform.FindChild("Slider").GetComponent<UISlider>();
            if (slider != null)
            {
                RightSlider.Add(slider);
            }
            UILabel pro = RightTeamList[i].transform.FindChild("Progress").GetComponent<UILabel>();
            if (pro != null)
            {
                RightProgress.Add(pro);
            }
        }

        // While registered, this instance is reachable through UIGlobal until OnDestroy sets the
        // field back to null.
        UIGlobal.onLoadBattleArray = this;
        // When every atlas is already present, the heads are set right away; otherwise
        // UpdateTeamHead runs as the callback once loading is done.
        if (UI_CutName_List.Count > 0)
        {
            PublicUI.LoadMoreResources(UI_CutName_List, UpdateTeamHead);
        }
        else
        {
            UpdateTeamHead();
        }

        // Only atlases requested here are kept for release; atlases that were already loaded are
        // left alone.
        AllHeroResourcesList = UI_CutName_List;

        SetTeamPos();
        // These calls also reset every member's speed to 0, so sliders stay still until a load
        // rate arrives.
        UpdateMyBattleArray();
        UpdateOtherBattleArray();
        UpdateNotice();
    }
    /// <summary>
    /// Entries are placed 150 units apart along x, so index 3 lands at x = 450.
    /// </summary>
    void SetTeamListChildPos(GameObject team, int index)
    {
        Vector3 pos = new Vector3(0, 0, 0);
        pos.x = 150 * index;
        team.transform.localPosition = pos;
    }

    /// <summary>
    /// Each extra member moves the grid's x about 75 units left (155, 85, 10, -65, -140), half the
    /// 150-unit entry spacing, so the row stays roughly centred. The left row sits at y 210 and the
    /// right row at y -60. A count of 0 hides the grid, and counts above 5 leave its position
    /// unchanged.
    /// </summary>
    void SetTeamPos()
    {
        // Both grids are switched back on first, so a row hidden earlier is shown again when its
        // team is no longer empty.
        LeftTeamGrid.SetActive(true);
        RightTeamGrid.SetActive(true);

        switch (UIGlobal.MyBattleArray.Count)
        {
            case 0:
                LeftTeamGrid.SetActive(false);
                break;
            case 1:
                LeftTeamGrid.transform.localPosition = new Vector3(155, 210, 0);
                break;
            case 2:
                LeftTeamGrid.transform.localPosition = new Vector3(85, 210, 0);
                break;
            case 3:
                LeftTeamGrid.transform.localPosition = new Vector3(10, 210, 0);
                break;
            case 4:
                LeftTeamGrid.transform.localPosition = new Vector3(-65, 210, 0);
                break;
            case 5:
                LeftTeamGrid.transform.localPosition = new Vector3(-140, 210, 0);
                break;
        }
        switch (UIGlobal.OtherBattleArray.Count)
        {
            case 0:
                RightTeamGrid.SetActive(false);
                break;
            case 1:
                RightTeamGrid.transform.localPosition = new Vector3(155, -60, 0);
                break;
            case 2:
                RightTeamGrid.transform.localPosition = new Vector3(85, -60, 0);
                break;
            case 3:
                RightTeamGrid.transform.localPosition = new Vector3(10, -60, 0);
                break;
            case 4:
                RightTeamGrid.transform.localPosition = new Vector3(-65, -60, 0);
                break;
            case 5:
                RightTeamGrid.transform.localPosition = new Vector3(-140, -60, 0);
                break;
        }
    }
    /// <summary>
    /// Gives each slider's background and foreground the sprite "Hero"+FaceID from atlas
    /// "CutHero"+FaceID. When the atlas is still missing, the existing sprites stay. The finish
    /// call at the end runs either way.
    /// </summary>
    void UpdateTeamHead()
    {
        //双方阵容头像
        for (int i = 0; i < UIGlobal.MyBattleArray.Count; i++)
        {  
            UISprite cutbg = LeftSlider[i].transform.FindChild("Background").GetComponent<UISprite>();
            UISprite cutfg = LeftSlider[i].transform.FindChild("Foreground").GetComponent<UISprite>();
            UIAtlas atlas = PublicUI.GetAtlas("CutHero" + UIGlobal.MyBattleArray[i].FaceID);
            if (atlas != null)
            {
                cutbg.atlas = atlas;
                cutbg.spriteName = "Hero" + UIGlobal.MyBattleArray[i].FaceID;
                cutfg.atlas = atlas;
                cutfg.spriteName = "Hero" + UIGlobal.MyBattleArray[i].FaceID;
            }

        }
        for (int i = 0; i < UIGlobal.OtherBattleArray.Count; i++)
        {
            UISprite cutbg = RightSlider[i].transform.FindChild("Background").GetComponent<UISprite>();
            UISprite cutfg = RightSlider[i].transform.FindChild("Foreground").GetComponent<UISprite>();
            UIAtlas atlas = PublicUI.GetAtlas("CutHero" + UIGlobal.OtherBattleArray[i].FaceID);
            if (atlas != null)
            {
                cutbg.atlas = atlas;
                cutbg.spriteName = "Hero" + UIGlobal.OtherBattleArray[i].FaceID;
                cutfg.atlas = atlas;
                cutfg.spriteName = "Hero" + UIGlobal.OtherBattleArray[i].FaceID;
            }
        }
        SpriteVSMoveFinished();
    }
    /// <summary>
    /// Fills each left entry's name, hero, two skill icons and title. The local player's name turns
    /// green when it matches the hall nickname, and the title is hidden when TitleID is 0 or below.
    /// </summary>
    public void UpdateMyBattleArray()
    {
        for (int i = 0; i < UIGlobal.MyBattleArray.Count; i++)
        {
            UILabel playerName = LeftTeamList[i].transform.FindChild("Name").GetComponent<UILabel>();
            UILabel titleName = LeftTeamList[i].transform.FindChild("Title").GetComponent<UILabel>();
            UILabel heroName = LeftTeamList[i].transform.FindChild("HeroName").GetComponent<UILabel>();
            UISprite secondSkill_1 = LeftTeamList[i].transform.FindChild("SecondSkill1").GetComponent<UISprite>();
            UISprite secondSkill_2 = LeftTeamList[i].transform.FindChild("SecondSkill2").GetComponent<UISprite>();

            // Only the label is set from LoadPoint; the slider value is not changed here.
            LeftProgress[i].text = UIGlobal.MyBattleArray[i].LoadPoint.ToString() + "%";
            playerName.text = UIGlobal.MyBattleArray[i].PlayerName;
            heroName.text = UIGlobal.MyBattleArray[i].HeroName;
            secondSkill_1.spriteName = "SummonSkill" + UIGlobal.MyBattleArray[i].SecondSkill1.ToString();
            secondSkill_2.spriteName = "SummonSkill" + UIGlobal.MyBattleArray[i].SecondSkill2.ToString();
            if (UIGlobal.MyBattleArray[i].PlayerName == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName)
            {
                playerName.color = Color.green;
            }
            else
            {
                playerName.color = Color.white;
            }
            if (UIGlobal.MyBattleArray[i].TitleID > 0)
            {
                titleName.enabled = true;
                titleName.text = DBATitle.FindItem(UIGlobal.MyBattleArray[i].TitleID).Title;
            }
            else
            {
                titleName.text = string.Empty;
                titleName.enabled = false;
            }
            // A speed of zero stops Update from moving this slider until a new rate sets a speed
            // again.
            MyBattleArrayAddSpeed[i] = 0;
        }
    }
    public void UpdateOtherBattleArray()
    {
        for (int i = 0; i < UIGlobal.OtherBattleArray.Count; i++)
        {
            UILabel playerName = RightTeamList[i].transform.FindChild("Name").GetComponent<UILabel>();
            UILabel titleName = RightTeamList[i].transform.FindChild("Title").GetComponent<UILabel>();
            UILabel heroName = RightTeamList[i].transform.FindChild("HeroName").GetComponent<UILabel>();
            UISprite secondSkill_1 = RightTeamList[i].transform.FindChild("SecondSkill1").GetComponent<UISprite>();
            UISprite secondSkill_2 = RightTeamList[i].transform.FindChild("SecondSkill2").GetComponent<UISprite>();

            RightProgress[i].text = UIGlobal.OtherBattleArray[i].LoadPoint.ToString() + "%";
            playerName.text = UIGlobal.OtherBattleArray[i].PlayerName;
            heroName.text = UIGlobal.OtherBattleArray[i].HeroName;
            secondSkill_1.spriteName = "SummonSkill" + UIGlobal.OtherBattleArray[i].SecondSkill1.ToString();
            secondSkill_2.spriteName = "SummonSkill" + UIGlobal.OtherBattleArray[i].SecondSkill2.ToString();
            if (UIGlobal.OtherBattleArray[i].PlayerName == UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName)
            {
                playerName.color = Color.green;
            }
            else
            {
                playerName.color = Color.white;
            }
            if (UIGlobal.OtherBattleArray[i].TitleID > 0)
            {
                titleName.enabled = true;
                titleName.text = DBATitle.FindItem(UIGlobal.OtherBattleArray[i].TitleID).Title;
            }
            else
            {
                titleName.text = string.Empty;
                titleName.enabled = false;
            }
            OtherBattleArrayAddSpeed[i] = 0;
        }
    }
    /// <summary>
    /// A rate of 100 or more jumps the slider straight to its value. Below that, the speed becomes
    /// the remaining distance in slider units per second. For example, rate 40 with the slider at
    /// 0.1 gives a speed of 0.3, so the gap closes in about one second whatever its size.
    /// </summary>
    public void UpdateMyBattleArrayLoadRate(int ID, byte rate)
    {
        if (rate >= 100)
        {
            UpdateMyLoadRateImmediately(ID, rate);
        }
        else
        {
            MyLoadRate[ID] = rate;
            MyBattleArrayAddSpeed[ID] = (MyLoadRate[ID] / 100.0f - LeftSlider[ID].value);
        }
    }
    /// <summary>
    /// Once the value equals the target, the below-target check in Update stops further movement.
    /// </summary>
    public void UpdateMyLoadRateImmediately(int ID, byte rate)
    {
        LeftSlider[ID].value = rate / 100.0f;
        MyLoadRate[ID] = rate;
        LeftProgress[ID].text = (LeftSlider[ID].value * 100).ToString("0") + "%";
    }
    /// <summary>
    /// Mirrors UpdateMyBattleArrayLoadRate for the right team, using RightSlider and OtherLoadRate.
    /// </summary>
    public void UpdateOtherBattleArrayLoadRate(int ID, byte rate)
    {
        if (rate >= 100)
        {
            UpdateOtherLoadRateImmediately(ID, rate);
        }
        else
        {
            OtherLoadRate[ID] = rate;
            OtherBattleArrayAddSpeed[ID] = (rate / 100.0f - RightSlider[ID].value);
        }
    }
    public void UpdateOtherLoadRateImmediately(int ID, byte rate)
    {
        RightSlider[ID].value = rate / 100.0f;
        OtherLoadRate[ID] = rate;
        RightProgress[ID].text = (RightSlider[ID].value * 100).ToString("0") + "%";
    }
    /// <summary>
    /// Scales the VS frame to UIGlobal.VectorOne over 0.2 seconds, then its onFinished callback
    /// fades the VS sprite in over 0.4 seconds.
    /// </summary>
    public void TweenVSFmScale()
    {
        TweenScale.Begin(VSFm.gameObject, 0.2f, UIGlobal.VectorOne);
        EventDelegate.Add(VSFm.GetComponent<TweenScale>().onFinished, TweenVSAlpha);
    }
    void TweenVSAlpha()
    {
        TweenAlpha.Begin(VSSprite.gameObject, 0.4f, 1);
    }

    /// <summary>
    /// Moves to the next tip index after PlayerConfig.Tips and wraps to 1 after the last one. For
    /// example, with 10 tips and a stored 10, it shows tip 1. The index is saved even when no tip
    /// is found.
    /// </summary>
    void UpdateNotice()
    {
        int maxLength = DBATips.GetTipsLength();
        int tip = PlayerConfig.Tips;
        tip++;
        if (tip > maxLength)
        {
            tip = 1;
        }
        TyTips tipC = DBATips.FindItem((ushort)tip);
        if (tipC != null)
        {
            // The tip text follows message 1058 from UIGlobal.
            Notice.text = UIGlobal.GetMessageStr(1058) + tipC.Info;
        }
        PlayerConfig.Tips = tip;
        PlayerConfig.SaveConfig();
    }

    /// <summary>
    /// Runs at the end of UpdateTeamHead, so the finish is reported once the heads are set or left
    /// as they were.
    /// </summary>
    void SpriteVSMoveFinished()
    {
        UIGlobal.LoadWaitPanelFinish();
    }
    /// <summary>
    /// Releases each atlas this screen requested and clears the UIGlobal reference, so no destroyed
    /// instance stays registered.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < AllHeroResourcesList.Count; i++)
        {
            GUIConsole.EnforceDestroyResource(AllHeroResourcesList[i]);
        }
        UIGlobal.onLoadBattleArray = null;
    }
}
