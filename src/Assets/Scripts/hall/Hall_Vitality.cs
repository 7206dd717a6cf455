/*
 * Drives the hall's vitality panel: a row of reward boxes unlocked by accumulated vitality, and a
 * scrolling list of missions. Both are rebuilt from data held in GUIGlobal.UIPlayerGlobal. Start
 * publishes the component there and requests vitality info. UpdateBoxes and UpdateMissions then
 * grow pools of cloned rows, bind each row to its data and hide surplus rows. Row names carry an
 * index in their first three characters, which the press, click and claim handlers parse back to
 * find the data entry. Box and mission claims both go through UIOnGetBoxOrMissonAward, and Update
 * shows or hides the long-press popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Hall_Vitality : MonoBehaviour {
	public UILabel vitalLab;
   
	public GameObject BoxModel;//箱子模板
	/// <summary>
	/// Pool of box rows. Entry 0 is the scene template itself, so clones start at index 1 and each
	/// list position matches its box data index.
	/// </summary>
	private List<GameObject> BoxObjList=new List<GameObject>();//箱子
    
	public GameObject MissionModel;//任务模板
	/// <summary>
	/// Same pooling scheme for mission rows, with the template as entry 0.
	/// </summary>
	private List<GameObject> MissionObjList=new List<GameObject>();//任务
    
	public UISprite DesIcon;//详细产品图片
	public UILabel DesName;//产品名称
	public UILabel Desdes;//详细介绍
    public GameObject BoxDesObj;//长按显示描述
    
    public GameObject MissionObj;//任务滑动控件
    
    public GameObject VitalityTip;//体力领取提示符

    /// <summary>
    /// Set by OnPressBox and cleared by Update when the touch ends; while it is set, the popup
    /// appears once PressShowT seconds have passed since PressTime.
    /// </summary>
    private bool Ispress=false;//现在是否长按
    /// <summary>
    /// Shared by OnPressBox and OnClickBox as the out target of the name parse, so it holds the
    /// index of the last box parsed.
    /// </summary>
    private int PressIndex=0;//长按哪个箱子
    private float PressTime;//长按时间
    /// <summary>
    /// Seconds, compared against the difference between Time.time and PressTime in Update.
    /// </summary>
    private float PressShowT=0.2f;//长按多久显示tips

	// Use this for initialization
	void Start () {
        // Publishes this instance on the global player UI holder.
        GUIGlobal.UIPlayerGlobal.hallVitality= this;
        BoxDesObj.SetActive(false);
        // The templates become pool entry 0, so the update methods clone only for indices from the
        // current pool size upward and reuse each template for the first data entry.
        BoxObjList.Add(BoxModel);//基础物体加入
        MissionObjList.Add(MissionModel);
        GUIGlobal.UIPlayerGlobal.GetPlayerVitalityInfo();
        vitalLab.text = GUIGlobal.UIPlayerGlobal.PlayerVitality.ToString();
        VitalityTip.SetActive(GUIGlobal.UIPlayerGlobal.IsTipVitality);
	}
    private void OnPressBox(GameObject Obj)//长按箱子
    {
        // The first three characters of the name are parsed as the box index; a non-numeric
        // prefix, or an index beyond the box data, leaves the press ignored.
        if (int.TryParse(Obj.name.Substring(0, 3), out PressIndex) && PressIndex < GUIGlobal.UIPlayerGlobal.AllPlayerBox.Count)
        {
            GUIGlobal.UIGlobal.PlaySE((int)SoundID.BtnClick);
            Ispress = true;
            // The popup is not shown here; Update turns it on once the hold has lasted PressShowT.
            PressTime = Time.time;
            DesName.text = GUIGlobal.UIPlayerGlobal.AllPlayerBox[PressIndex].BoxName;
            Desdes.text = GUIGlobal.UIPlayerGlobal.AllPlayerBox[PressIndex].Des;
            DesIcon.spriteName = "Things" + GUIGlobal.UIPlayerGlobal.AllPlayerBox[PressIndex].IconID;
            // Offset from the pressed box's local position so the popup follows that box; for
            // example, a box at (200,0,0) puts the popup at (-111,180,-4).
            BoxDesObj.transform.localPosition = new Vector3(-311,180,-4) + Obj.transform.localPosition;//动态设置显示说明位置
        }
    }

    private void OnClickBox(GameObject Obj)//点击箱子
    {
        if (int.TryParse(Obj.name.Substring(0, 3), out PressIndex))
        {
            GUIGlobal.UIGlobal.PlaySE((int)SoundID.BtnClick);
            // A claim is sent only when vitality reaches the box's Need and the box's got flag
            // exists and is false; otherwise the click only plays the sound.
            if (GUIGlobal.UIPlayerGlobal.PlayerVitality >= GUIGlobal.UIPlayerGlobal.AllPlayerBox[PressIndex].Need && PressIndex < GUIGlobal.UIPlayerGlobal.IsVitalityGot.Length && !GUIGlobal.UIPlayerGlobal.IsVitalityGot[PressIndex])
            {
                // Box awards are numbered from 101, so index 0 sends 101 and index 2 sends 103,
                // while ClickGetMissionBtn sends mission IDs unchanged.
                GUIGlobal.UIPlayerGlobal.UIOnGetBoxOrMissonAward((byte)(PressIndex + 101));
            }
        }
    }
    /// <summary>
    /// Can be called repeatedly: the pool only grows, and rows past the data count are hidden
    /// rather than destroyed, so later refreshes reuse them.
    /// </summary>
    public void UpdateBoxes()//更新箱子
    {
        VitalityTip.SetActive(GUIGlobal.UIPlayerGlobal.IsTipVitality);
        if(GUIGlobal.UIGlobal.theHallControl != null)
        {
            // The hall's player-info notice stays lit while either vitality rewards or invites are
            // pending.
            GUIGlobal.UIGlobal.theHallControl.SetPlayerInfoNoticeActive = GUIGlobal.UIPlayerGlobal.IsTipVitality || GUIGlobal.UIPlayerGlobal.IsCanGetInvite;
        }
        vitalLab.text = GUIGlobal.UIPlayerGlobal.PlayerVitality.ToString();
        if (BoxObjList.Count < GUIGlobal.UIPlayerGlobal.AllPlayerBox.Count)//物体补正
        {
            // Cloning starts at the current pool size, so only missing rows are created; each copy
            // takes the template's parent and scale.
            for (int i = BoxObjList.Count; i < GUIGlobal.UIPlayerGlobal.AllPlayerBox.Count; i++)
            {
                GameObject tempGameobject = (GameObject)Instantiate(BoxModel, BoxModel.transform.position, Quaternion.identity);
                tempGameobject.transform.parent = BoxModel.transform.parent;
                tempGameobject.transform.localScale = BoxModel.transform.localScale;
                // The name must begin with three characters that parse to i, because OnPressBox
                // and OnClickBox read the index back from it.
                tempGameobject.name = GUIGlobal.UIGlobal.GetGameObjName("Box", i, i + 1);
                tempGameobject.SetActive(true);
                BoxObjList.Add(tempGameobject);
            }
        }
        // Rows beyond the box data count are deactivated in the else branch instead of being
        // destroyed.
        for (int i = 0; i < BoxObjList.Count; i++)//物体与数据对应显示
        {
            if (i < GUIGlobal.UIPlayerGlobal.AllPlayerBox.Count)
            {
                BoxObjList[i].SetActive(true);
                UILabel need = BoxObjList[i].transform.FindChild("Vital").GetComponent<UILabel>();
                UISprite icon = BoxObjList[i].transform.FindChild("Icon").GetComponent<UISprite>();
                UISprite val = BoxObjList[i].transform.FindChild("Val").GetComponent<UISprite>();
                GameObject Eff = BoxObjList[i].transform.FindChild("Eff").gameObject;
                GameObject Get = BoxObjList[i].transform.FindChild("Get").gameObject; 
                ScalePromptBehaviour sp=icon.GetComponent<ScalePromptBehaviour>();
                // There are three states. A claimed box shows the Get mark. A reachable but
                // unclaimed box shows Eff and enables its ScalePromptBehaviour. A locked box turns
                // both off.
                if (i < GUIGlobal.UIPlayerGlobal.IsVitalityGot.Length && GUIGlobal.UIPlayerGlobal.IsVitalityGot[i])
                {
                    Get.SetActive(true);
                    if (sp != null)
                        sp.enabled = false;
                    Eff.SetActive(false);
                }
                else
                {
                    Get.SetActive(false);
                    if (GUIGlobal.UIPlayerGlobal.PlayerVitality >= GUIGlobal.UIPlayerGlobal.AllPlayerBox[i].Need)
                    {
                        Eff.SetActive(true);
                        if (sp != null)//可领取激活按钮
                            sp.enabled = true;
                    }
                    else
                    {
                        Eff.SetActive(false);
                        if (sp != null)
                            sp.enabled = false;
                    }
                }
                if (need != null)
                    need.text = GUIGlobal.UIPlayerGlobal.AllPlayerBox[i].Need.ToString();
                if (icon != null)
                    icon.spriteName = "Things" + GUIGlobal.UIPlayerGlobal.AllPlayerBox[i].IconID;
                if (val != null)
                {
                    // Width 0 to 100 covers only the segment from the previous box's Need to this
                    // box's Need. For example, with Needs 30 and 60 and vitality 45, box 1 gets
                    // (45-30)*100/(60-30)=50; box 0 has no predecessor, so vitality 15 against
                    // Need 30 also gives 50. The last branch runs only when the previous Need is
                    // below vitality and vitality is below this Need, so for i of 1 or more the
                    // divisor is positive; integer division truncates.
                    if (GUIGlobal.UIPlayerGlobal.PlayerVitality >= GUIGlobal.UIPlayerGlobal.AllPlayerBox[i].Need)
                        val.width = 100;
                    else if (i - 1 >= 0 && GUIGlobal.UIPlayerGlobal.PlayerVitality <= GUIGlobal.UIPlayerGlobal.AllPlayerBox[i - 1].Need)
                        val.width = 0;
                    else
                        val.width = (GUIGlobal.UIPlayerGlobal.PlayerVitality - ((i - 1 >= 0) ? (GUIGlobal.UIPlayerGlobal.AllPlayerBox[i - 1].Need) : 0)) * 100 / (GUIGlobal.UIPlayerGlobal.AllPlayerBox[i].Need - ((i - 1 >= 0) ? (GUIGlobal.UIPlayerGlobal.AllPlayerBox[i - 1].Need) : 0));
                }
            }
            else
                BoxObjList[i].SetActive(false);
        }
        GUIGlobal.UIGlobal.ToGride(BoxModel);
    }
    public void UpdateMissions()//更新任务
    {
        VitalityTip.SetActive(GUIGlobal.UIPlayerGlobal.IsTipVitality);
        if (GUIGlobal.UIGlobal.theHallControl != null)
        {
            GUIGlobal.UIGlobal.theHallControl.SetPlayerInfoNoticeActive = GUIGlobal.UIPlayerGlobal.IsTipVitality || GUIGlobal.UIPlayerGlobal.IsCanGetInvite;
        }
        vitalLab.text = GUIGlobal.UIPlayerGlobal.PlayerVitality.ToString();
        // Row index of the first completed but unclaimed mission after sorting; it stays 0 if
        // there is none, which scrolls the list to the top.
        int MissionCantGetTopIndex = 0;
        bool CantGetTopHasGot = false;
        if (MissionObjList.Count < GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count)//物体补正
        {
            for (int i = MissionObjList.Count; i < GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count; i++)
            {
                GameObject tempGameobject = (GameObject)Instantiate(MissionModel, MissionModel.transform.position, Quaternion.identity);
                tempGameobject.transform.parent = MissionModel.transform.parent;
                tempGameobject.transform.localScale = MissionModel.transform.localScale;
                // The name prefix encodes i for ClickGetMissionBtn's parse. Rows keep their names
                // while the data list is reordered, so a row's index always refers to its current
                // sorted position.
                tempGameobject.name = GUIGlobal.UIGlobal.GetGameObjName("misson", i, GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count);
                tempGameobject.SetActive(true);
                MissionObjList.Add(tempGameobject);
            }
        }
        // A progress value of 255 marks a claimed mission and sends it to the end, and progress at
        // or above Times moves it to the front. Because n counts down once per original entry,
        // entries moved to the end are not revisited. For example, [A running, B done, C claimed,
        // D done] becomes [D, B, A, C], with completed entries in reverse order of discovery.
        for (int i = 0, n = GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count; n > 0; i++, n--)//排序：任务达成的提前，已领取的丢最后
        {
            GUIGlobal.PlayerVitalityMission theMission = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i];
            // VitalityProgress is indexed by mission ID minus one, so mission IDs start at 1.
            if( GUIGlobal.UIPlayerGlobal.VitalityProgress[theMission.ID - 1] == 255)
            {
                GUIGlobal.UIPlayerGlobal.AllPlayerMission.RemoveAt(i);
                GUIGlobal.UIPlayerGlobal.AllPlayerMission.Add(theMission);
                // RemoveAt shifted the next entry into slot i, so i steps back to examine it. The
                // front insert needs no adjustment, because the entry now at slot i was already
                // seen.
                i--;
            }
            else if(GUIGlobal.UIPlayerGlobal.VitalityProgress[theMission.ID-1]>=theMission.Times)
            {
                GUIGlobal.UIPlayerGlobal.AllPlayerMission.RemoveAt(i);
                GUIGlobal.UIPlayerGlobal.AllPlayerMission.Insert(0,theMission);
            }
               
        }
        for (int i = 0; i < MissionObjList.Count; i++)//列表对应
        {
            if (i < GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count)
            {
                GUIGlobal.PlayerVitalityMission theMission = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i];
                MissionObjList[i].SetActive(true);
                GameObject GetBtnObj = MissionObjList[i].transform.FindChild("GetBtn").gameObject;
                UISprite btnback = GetBtnObj.transform.FindChild("Background").GetComponent<UISprite>();
                UILabel btnlab = GetBtnObj.transform.FindChild("Label").GetComponent<UILabel>();
                UILabel name = MissionObjList[i].transform.FindChild("Name").GetComponent<UILabel>();
                UISprite icon = MissionObjList[i].transform.FindChild("Icon").GetComponent<UISprite>();
                UILabel des = MissionObjList[i].transform.FindChild("des").GetComponent<UILabel>();
                UILabel expLab = MissionObjList[i].transform.FindChild("expLab").GetComponent<UILabel>();
                UILabel coinLab = MissionObjList[i].transform.FindChild("coinLab").GetComponent<UILabel>();
                UILabel VitalityLab = MissionObjList[i].transform.FindChild("vitalLab").GetComponent<UILabel>();
                UILabel ProLab = MissionObjList[i].transform.FindChild("ProLab").GetComponent<UILabel>();
                if (name != null)
                    name.text = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].MissionName;
                if (des != null)
                    des.text = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].Des;
                if (expLab != null)
                    expLab.text = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].GetExp.ToString();
                if (coinLab != null)
                    coinLab.text = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].GetGold.ToString();
                if (VitalityLab != null)
                    VitalityLab.text = GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].GetVitality.ToString();
                 // Mission icons use the raw IconID string, while box icons add the "Things"
                 // prefix.
                 if (icon != null)
                    icon.spriteName =  GUIGlobal.UIPlayerGlobal.AllPlayerMission[i].IconID.ToString();   
                if (GUIGlobal.UIPlayerGlobal.VitalityProgress[theMission.ID - 1] != 255)
                {
                    if (ProLab != null && i < GUIGlobal.UIPlayerGlobal.VitalityProgress.Length && i < GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count)//更新任务进度
                        ProLab.text = GUIGlobal.UIPlayerGlobal.VitalityProgress[theMission.ID - 1] + "/" + theMission.Times;
                    if (GUIGlobal.UIPlayerGlobal.VitalityProgress[theMission.ID - 1] >= theMission.Times)//任务完成，开启领取按键
                    {
                        btnlab.text = GUIGlobal.UIGlobal.GetMessageStr(368);
                        btnlab.color = GUIGlobal.UIColorGlobal.WhiteColor;
                        btnback.color = GUIGlobal.UIColorGlobal.WhiteColor;//按钮变色
                        // Completed but unclaimed rows get the ButtonDown sprite and the text of
                        // message 368, and the first such row becomes the scroll target.
                        btnback.spriteName = "ButtonDown";//领取按钮立体的不立体了
                        if(!CantGetTopHasGot)
                        {
                            CantGetTopHasGot = true;
                            MissionCantGetTopIndex = i;//标记下已经找到的最上面一个未领取的任务
                        }
                    }
                    else
                    {
                        btnlab.text = GUIGlobal.UIGlobal.GetMessageStr(914);
                        btnlab.color = GUIGlobal.UIColorGlobal.WhiteColor;
                        btnback.color = GUIGlobal.UIColorGlobal.WhiteColor;//按钮变色
                        btnback.spriteName = "Button";
                    }
                }
                else//已经领取
                {
                    // Claimed rows show Times/Times because their stored progress is the 255
                    // marker, not a count.
                    if (ProLab != null && i < GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count)//更新任务进度
                        ProLab.text = theMission.Times + "/" + theMission.Times;
                    btnlab.text = GUIGlobal.UIGlobal.GetMessageStr(370);
                    btnlab.color = GUIGlobal.UIColorGlobal.GrayColor;
                    btnback.color = GUIGlobal.UIColorGlobal.GrayColor;//按钮变色
                    btnback.spriteName = "Button"; 
                }
            }
            else
                MissionObjList[i].SetActive(false);
        }
        // Scrolls the list toward the first claimable mission found above.
        MakePanelCenterPos(MissionObj, MissionCantGetTopIndex, GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count);
    }
    private void OnEnable()
    {
    }
    /// <summary>
    /// Springs the list panel to an offset of 100 units per row. When the target is within the last
    /// three rows, the offset becomes max*100-350 instead; for example, with 10 rows a target of 8
    /// gives 650 and a target of 2 gives 200. The 13 passed to Begin is overridden by setting
    /// strength 8 on the returned SpringPanel.
    /// </summary>
    private void MakePanelCenterPos(GameObject obj,int now,int max)//以listpanel形式，把obj移动到能领取的第一个
    {
        if (now >= max - 3)
            SpringPanel.Begin(obj.gameObject, new Vector3(0, (float)max * 100 - 350, 0), 13f).strength = 8f;
        else
            SpringPanel.Begin(obj.gameObject, new Vector3(0, 100 * now, 0), 13f).strength = 8f;
    }

    private void ClickGetMissionBtn(GameObject obj)//点击领取按钮或者立即完成按钮
    {
        int GetIndex;
        // The row index comes from the button's parent name and is bounded by the current, already
        // sorted mission list.
        if (int.TryParse(obj.transform.parent.name.Substring(0, 3), out GetIndex) && GetIndex >=0 && GetIndex< GUIGlobal.UIPlayerGlobal.AllPlayerMission.Count)
        {
            // Missions whose progress is the 255 claimed marker fall through with no action.
            if (GUIGlobal.UIPlayerGlobal.VitalityProgress[GUIGlobal.UIPlayerGlobal.AllPlayerMission[GetIndex].ID - 1] != 255)
            {
                // Unfinished missions navigate via GotoID to where progress can be made; finished
                // ones send the claim using the mission ID itself.
                if (GUIGlobal.UIPlayerGlobal.VitalityProgress[GUIGlobal.UIPlayerGlobal.AllPlayerMission[GetIndex].ID - 1] < GUIGlobal.UIPlayerGlobal.AllPlayerMission[GetIndex].Times)
                {
                    GUIGlobal.UIGlobal.PlaySE((int)SoundID.BtnClick);
                    GotoFinish(GUIGlobal.UIPlayerGlobal.AllPlayerMission[GetIndex].GotoID);//跳转领取
                }
                else
                {
                    GUIGlobal.UIPlayerGlobal.UIOnGetBoxOrMissonAward((byte)GUIGlobal.UIPlayerGlobal.AllPlayerMission[GetIndex].ID);
                    GUIGlobal.UIGlobal.PlaySE((int)SoundID.BtnClick); 
                }

            }
        }
    }
    private void GotoFinish(int Type)//任务跳转
    {
        // A GotoID of 0, or any value not listed, does nothing.
        switch (Type)
        {
            case 0:
                break;
            case 1:
                GUIGlobal.UIGlobal.GuiGotoSport();//关卡界面
                break;
            case 2:
                GUIGlobal.UIGlobal.GuiGotoAbility(2, (int)GUIAbilityTypeIdx.Skill);//技能强化界面
                break;
            case 3:
                GUIGlobal.UIGlobal.GUIGotoShop(2,0);//头像/头衔
                break;
            case 4:
                GUIGlobal.UIGlobal.GUIGotoBag();//背包
                break;
            case 5:
                GUIGlobal.UIGlobal.GUIGotoShop(0,0);//金币商店
                break;
            case 6:
                GUIGlobal.UIGlobal.GUIGotoShop(5, 0);//钻石商店
                break;
            case 7:
                GUIGlobal.UIGlobal.GUIGotoShop(5,1);//电池
                break;
            default:
                break;
        }
    }
    // Update is called once per frame
    private void Update () {
        // Only the first touch is checked; when it ends, the hold is cancelled and the popup
        // hidden whichever box was pressed.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)//取消长按
        {
            Ispress = false;
            BoxDesObj.SetActive(false);
        }
        // Once the hold delay passes, this re-activates the popup every frame until the touch-end
        // check above clears Ispress.
        if (Ispress && Time.time - PressTime >= PressShowT)
        {
            BoxDesObj.SetActive(true);
        }
	}
}
