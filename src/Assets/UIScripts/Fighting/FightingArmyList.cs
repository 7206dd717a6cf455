/*
 * Keeps a two-sided roster panel of hero rows in step with the shared army lists on
 * GUIGlobal.UIGlobal, pairing row i of each private list with entry i of MyArmyList or
 * OtherArmyList. Start hides a row template and clones one row per shared entry.
 * UpdateArmyHeroStaticDate then sets portraits, levels and bar sprites, and
 * UpdateArmyHeroDynamicDate refreshes HP, death, view and online state. While the panel is open,
 * Update animates respawn countdowns each frame and slides the other side's grid. Clicking a row
 * reports the hero's ObjID through GUIGlobal.UIGlobal and moves a highlight ring onto that row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Fighting army list.
/// </summary>
public class FightingArmyList : MonoBehaviour
{
    /// <summary>
    /// UI element
    /// </summary>
    private GameObject OpenArmyListButton;									  //open army list button
    /// <summary>
    /// Root of the whole panel; its active state is the open or closed flag read by the open button
    /// handler and by Update.
    /// </summary>
    private GameObject ArmyListObj;											          //获取AllArmyInfoOffSet
    private GameObject MyArmyListParent;										      //my army list parent
    private GameObject OtherArmyListParent;										  //other army list parent
    /// <summary>
    /// Row template, hidden in Start and cloned by InstantiateAllArmyObj for every row.
    /// </summary>
    private GameObject HeroInfoModel;											        //hero info model
    private GameObject ChooseMyLight;											        //my army hilight
    private GameObject ChooseOtherLight;										      //other army hilight
    /// <summary>
    /// Row widgets for our side, where entry i belongs to GUIGlobal.UIGlobal.MyArmyList[i]. Rows
    /// are only ever appended, so this list may be longer than the shared one but must not be
    /// shorter when the update methods index it.
    /// </summary>
    private List<ArmyHeroInfo> AllMyArmyList = new List<ArmyHeroInfo>();		//my army list
    private List<ArmyHeroInfo> AllOtherArmyList = new List<ArmyHeroInfo>();		//other army list

    /// <summary>
    /// Dynamic data
    /// </summary>
    private bool RightTeamMove;                                                 //right team move

    void Start()
    {
        //相关物体的初始化
        ArmyListObj = GameObject.Find("AllArmyInfoOffSet");
        // GameObject.Find only returns active objects, so every lookup runs before anything below
        // is deactivated; moving a SetActive(false) above them would leave these fields null.
        OpenArmyListButton = GameObject.Find("LookArmyButton");
        MyArmyListParent = GameObject.Find("MyArmyListToGride");
        OtherArmyListParent = GameObject.Find("OtherArmyListGride");
        HeroInfoModel = GameObject.Find("PlayerModel");
        ChooseMyLight = GameObject.Find("MyArmyChooseLight");
        ChooseOtherLight = GameObject.Find("OtherArmyChooseLight");

        //初始化不显示
        ChooseMyLight.SetActive(false);                                                 //关闭我方选择光圈
        ChooseOtherLight.SetActive(false);                                              //关闭敌方选择光圈
        // The template is hidden before cloning, so each clone starts inactive and
        // InstantiateAllArmyObj switches it on explicitly.
        HeroInfoModel.SetActive(false);                                                 // 关闭英雄模型

        // Registers this instance globally; OnDestroy clears the reference again.
        GUIGlobal.UIGlobal.fightingArmyList = this;
        //Instantize army hero info, update army hero static data and dynamic data
        UpdateArmyHeroStaticDate();
        // Static setup must run first because it creates the rows that the dynamic update indexes.
        UpdateArmyHeroDynamicDate();

        // The panel starts closed, and it is hidden only after the rows have been built under it.
        ArmyListObj.SetActive(false);
    }

    ///<summary>
    ///on click open army list button
    ///</summary>
    private void OnClickOpenArmyListButton()
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        ChooseMyLight.SetActive(false);
        ChooseOtherLight.SetActive(false);

        // With both shared lists empty, the click only plays the sound and hides the highlights.
        if (GUIGlobal.UIGlobal.MyArmyList.Count > 0 || GUIGlobal.UIGlobal.OtherArmyList.Count > 0)
        {
            if (!ArmyListObj.activeSelf)
            {
                // Opening flips the arrow button 180 degrees, notifies the global UI and refreshes
                // row state that Update does not keep while closed, then hands the first row of
                // each side to ToGride.
                ArmyListObj.SetActive(true);
                TweenRotation.Begin(OpenArmyListButton, 0.2f, Quaternion.Euler(0, 0, 180));
                GUIGlobal.UIGlobal.GUIOnClickOpenArmyListButton();
                UpdateArmyHeroDynamicDate();
                // Index 0 is read only when the shared list has an entry, which relies on static
                // setup having created that row.
                if (GUIGlobal.UIGlobal.MyArmyList.Count > 0)
                {
                    GUIGlobal.UIGlobal.ToGride(AllMyArmyList[0].InsObj);
                }
                if (GUIGlobal.UIGlobal.OtherArmyList.Count > 0)
                {
                    GUIGlobal.UIGlobal.ToGride(AllOtherArmyList[0].InsObj);
                }
            }
            else
            {
                // Closing rotates the button back to 0 degrees, and Update stops refreshing rows
                // from the next frame.
                ArmyListObj.SetActive(false);
                TweenRotation.Begin(OpenArmyListButton, 0.2f, Quaternion.Euler(0, 0, 0));
            }
        }
    }


    /// <summary>
    /// 我方部队列表实例化
    /// </summary>
    private void InstantiateMyArmyList()
    {
        // Returns early when enough rows already exist. Rows are never removed, so a shrinking
        // shared list leaves the extra rows in place.
        if (AllMyArmyList.Count >= GUIGlobal.UIGlobal.MyArmyList.Count)
            return;

        InstantiateAllArmyObj(AllMyArmyList, MyArmyListParent, GUIGlobal.UIGlobal.MyArmyList.Count, "MyArmy");
    }

    /// <summary>
    /// 敌方部队列表实例化
    /// </summary>
    private void InstantiateOtherArmyList()
    {
        if (AllOtherArmyList.Count >= GUIGlobal.UIGlobal.OtherArmyList.Count)
            return;

        InstantiateAllArmyObj(AllOtherArmyList, OtherArmyListParent, GUIGlobal.UIGlobal.OtherArmyList.Count, "OtherArmy");
    }

    ///<summary>
    ///update army hero static data.
    ///</summary>
    public void UpdateArmyHeroStaticDate()
    {
        // Missing rows are created first so the loops below can index both row lists by the shared
        // list index.
        InstantiateMyArmyList();
        InstantiateOtherArmyList();

        UIAtlas NewAtlas;
        for (int i = 0; i < GUIGlobal.UIGlobal.MyArmyList.Count; i++)
        {
            // Atlas and sprite names are built from the hero ID, so HeroID 12 looks up atlas
            // Head12 and sprite Hero12. If no atlas is found, the row keeps its previous portrait.
            NewAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + GUIGlobal.UIGlobal.MyArmyList[i].HeroID);
            if (NewAtlas != null)
            {
                AllMyArmyList[i].HeroHead.atlas = NewAtlas;
                AllMyArmyList[i].HeroHead.spriteName = ("Hero" + GUIGlobal.UIGlobal.MyArmyList[i].HeroID);
            }
            AllMyArmyList[i].HeroLv.text = GUIGlobal.UIGlobal.MyArmyList[i].Level.ToString();
            // The HP bar's Foreground child gets a side-specific sprite: ArmyMyHp here and
            // ArmyOtherHp in the loop below.
            AllMyArmyList[i].HeroHp.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "ArmyMyHp";
        }

        for (int i = 0; i < GUIGlobal.UIGlobal.OtherArmyList.Count; i++)
        {
            NewAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + GUIGlobal.UIGlobal.OtherArmyList[i].HeroID);
            if (NewAtlas != null)
            {
                AllOtherArmyList[i].HeroHead.atlas = NewAtlas;
                AllOtherArmyList[i].HeroHead.spriteName = ("Hero" + GUIGlobal.UIGlobal.OtherArmyList[i].HeroID);
            }
            AllOtherArmyList[i].HeroLv.text = GUIGlobal.UIGlobal.OtherArmyList[i].Level.ToString();
            AllOtherArmyList[i].HeroHp.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "ArmyOtherHp";
        }
    }

    ///<summary>
    ///update army hero dynamic data.Hp, Line, InView, Die
    ///</summary>
    public void UpdateArmyHeroDynamicDate()
    {
        for (int i = 0; i < GUIGlobal.UIGlobal.MyArmyList.Count; i++)
        {
            // Level is refreshed here as well, since it can change after static setup.
            AllMyArmyList[i].HeroLv.text = GUIGlobal.UIGlobal.MyArmyList[i].Level.ToString();

            // An HP above MaxHP is written back into the shared entry, so this method also clamps
            // the data model. For example, HP 30 with MaxHP 120 gives a bar of 0.25, HP 150
            // becomes 120 and a full bar, and zero or negative HP gives an empty bar.
            if (GUIGlobal.UIGlobal.MyArmyList[i].HP > 0)
            {
                if(GUIGlobal.UIGlobal.MyArmyList[i].HP > GUIGlobal.UIGlobal.MyArmyList[i].MaxHP)
                {
                    GUIGlobal.UIGlobal.MyArmyList[i].HP = GUIGlobal.UIGlobal.MyArmyList[i].MaxHP;
                }
                AllMyArmyList[i].HeroHp.value = (float)GUIGlobal.UIGlobal.MyArmyList[i].HP / (float)GUIGlobal.UIGlobal.MyArmyList[i].MaxHP;
            }
            if (GUIGlobal.UIGlobal.MyArmyList[i].HP <= 0)
            {
                AllMyArmyList[i].HeroHp.value = 0;
            }

            // The countdown label shows only while the hero is dead; Update writes its text.
            if (GUIGlobal.UIGlobal.MyArmyList[i].IsDie)
            {
                AllMyArmyList[i].HeroDieCountDown.enabled = true;
            }
            else
            {
                AllMyArmyList[i].HeroDieCountDown.enabled = false;
            }

            // The dark overlay slider covers the row unless the hero is both in view and alive.
            if (GUIGlobal.UIGlobal.MyArmyList[i].IsInView && !GUIGlobal.UIGlobal.MyArmyList[i].IsDie)
            {
                AllMyArmyList[i].HeroDieEffect.gameObject.SetActive(false);
            }
            else
            {
                AllMyArmyList[i].HeroDieEffect.gameObject.SetActive(true);
            }

            if (GUIGlobal.UIGlobal.MyArmyList[i].IsOnLine)
            {
                AllMyArmyList[i].HeroUnLine.enabled = false;
            }
            else
            {
                AllMyArmyList[i].HeroUnLine.enabled = true;
            }
        }

        // Applies the same rules as the loop above to the other side's rows.
        for (int i = 0; i < GUIGlobal.UIGlobal.OtherArmyList.Count; i++)
        {
            AllOtherArmyList[i].HeroLv.text = GUIGlobal.UIGlobal.OtherArmyList[i].Level.ToString();

            if (GUIGlobal.UIGlobal.OtherArmyList[i].HP > 0)
            {
                if (GUIGlobal.UIGlobal.OtherArmyList[i].HP > GUIGlobal.UIGlobal.OtherArmyList[i].MaxHP)
                {
                    GUIGlobal.UIGlobal.OtherArmyList[i].HP = GUIGlobal.UIGlobal.OtherArmyList[i].MaxHP;
                }
                AllOtherArmyList[i].HeroHp.value = (float)GUIGlobal.UIGlobal.OtherArmyList[i].HP / (float)GUIGlobal.UIGlobal.OtherArmyList[i].MaxHP;
            }
            if (GUIGlobal.UIGlobal.OtherArmyList[i].HP <= 0)
            {
                AllOtherArmyList[i].HeroHp.value = 0;
            }

            if (GUIGlobal.UIGlobal.OtherArmyList[i].IsDie)
            {
                AllOtherArmyList[i].HeroDieCountDown.enabled = true;
            }
            else
            {
                AllOtherArmyList[i].HeroDieCountDown.enabled = false;
            }

            if (GUIGlobal.UIGlobal.OtherArmyList[i].IsInView && !GUIGlobal.UIGlobal.OtherArmyList[i].IsDie)
            {
                AllOtherArmyList[i].HeroDieEffect.gameObject.SetActive(false);
            }
            else
            {
                AllOtherArmyList[i].HeroDieEffect.gameObject.SetActive(true);
            }

            if (GUIGlobal.UIGlobal.OtherArmyList[i].IsOnLine)
            {
                AllOtherArmyList[i].HeroUnLine.enabled = false;
            }
            else
            {
                AllOtherArmyList[i].HeroUnLine.enabled = true;
            }
        }
    }

    /// <summary>
    /// 部队列表实例化
    /// </summary>
    private void InstantiateAllArmyObj(List<ArmyHeroInfo> Army, GameObject Parent, int Length, string objName)
    {
        // The loop starts at the current row count, so only missing rows are built. With 3 rows
        // and Length 5, only indices 3 and 4 are created.
        for (int i = Army.Count; i < Length; i++)
        {
            ArmyHeroInfo NewArmyHeroInfo = new ArmyHeroInfo();
            GameObject NewPlayerModel = (GameObject)Instantiate(HeroInfoModel, HeroInfoModel.transform.position, Quaternion.identity);
            // Assigning transform.parent keeps world scale, so the template's local scale is
            // copied back after the row is attached to the grid.
            NewPlayerModel.transform.parent = Parent.transform;
            NewPlayerModel.transform.localScale = HeroInfoModel.transform.localScale;
            // The click handlers below parse the first three characters of this name back into the
            // row index.
            NewPlayerModel.name = GUIGlobal.UIGlobal.GetGameObjName(objName, i, Length);
            if (Parent == MyArmyListParent)
            {
                // UIButtonMessage calls its target by method name, so these strings must match the
                // handler names below.
                NewPlayerModel.GetComponent<UIButtonMessage>().functionName = "OnClickMyArmyListHero";
            }
            if (Parent == OtherArmyListParent)
            {
                NewPlayerModel.GetComponent<UIButtonMessage>().functionName = "OnClickOtherArmyListHero";
            }
            NewArmyHeroInfo.InsObj = NewPlayerModel;
            // Each lookup uses a fixed child name in the template; if a child is renamed,
            // FindChild returns null and GetComponent throws.
            NewArmyHeroInfo.HeroHead = NewPlayerModel.transform.FindChild("ArmyHero").GetComponent<UISprite>();
            NewArmyHeroInfo.HeroLv = NewPlayerModel.transform.FindChild("ArmyHeroLv").GetComponent<UILabel>();
            NewArmyHeroInfo.HeroHp = NewPlayerModel.transform.FindChild("Slider_Hp").GetComponent<UISlider>();
            NewArmyHeroInfo.HeroDieEffect = NewPlayerModel.transform.FindChild("Slider_HeroDrak").GetComponent<UISlider>();
            NewArmyHeroInfo.HeroDieCountDown = NewPlayerModel.transform.FindChild("HeroDieCountDown").GetComponent<UILabel>();
            NewArmyHeroInfo.HeroUnLine = NewPlayerModel.transform.FindChild("PlayerUnLine").GetComponent<UISprite>();
            NewArmyHeroInfo.InsObj.SetActive(true);

            // Appending keeps row i aligned with shared entry i.
            Army.Add(NewArmyHeroInfo);
        }
    }
    private void OnClickMyArmyListHero(GameObject send)
    {
        // The row index comes from the first three characters of the clicked object's name and
        // selects the hero whose ObjID is reported.
        GUIGlobal.UIGlobal.GUIOnClickArmyHero(GUIGlobal.UIGlobal.MyArmyList[int.Parse(send.name.Substring(0, 3))].ObjID);
        Vector3 PlayerInfoLocation = send.transform.localPosition;
        // Only one highlight shows at a time: picking our side shows ChooseMyLight, hides
        // ChooseOtherLight and moves the ring onto the clicked row.
        if (!ChooseMyLight.activeSelf)
        {
            ChooseMyLight.SetActive(true);
        }
        if (ChooseOtherLight.activeSelf)
        {
            ChooseOtherLight.SetActive(false);
        }
        ChooseMyLight.transform.localPosition = PlayerInfoLocation;
    }
    private void OnClickOtherArmyListHero(GameObject send)
    {
        // Mirrors the handler above for the other side, with the highlights swapped.
        GUIGlobal.UIGlobal.GUIOnClickArmyHero(GUIGlobal.UIGlobal.OtherArmyList[int.Parse(send.name.Substring(0, 3))].ObjID);
        Vector3 PlayerInfoLocation = send.transform.localPosition;
        if (ChooseMyLight.activeSelf)
        {
            ChooseMyLight.SetActive(false);
        }
        if (!ChooseOtherLight.activeSelf)
            ChooseOtherLight.SetActive(true);
        ChooseOtherLight.transform.localPosition = PlayerInfoLocation;
    }

    ///<summary>
    ///Update
    ///</summary>
    private void Update()
    {
        // Per-frame work runs only while the panel is open.
        if (!ArmyListObj.activeSelf)
        {
            return;
        }

        for (int i = 0; i < GUIGlobal.UIGlobal.MyArmyList.Count; i++)
        {
            // While the respawn cooldown runs, the label shows it with no decimal places and the
            // overlay shrinks in proportion, so 6 seconds left of 10 gives 0.6.
            if (GUIGlobal.UIGlobal.MyArmyList[i].DieTime.CurrCDTime > 0)
            {
                AllMyArmyList[i].HeroDieCountDown.text = GUIGlobal.UIGlobal.MyArmyList[i].DieTime.CurrCDTime.ToString("0");
                AllMyArmyList[i].HeroDieEffect.value = (GUIGlobal.UIGlobal.MyArmyList[i].DieTime.CurrCDTime / GUIGlobal.UIGlobal.MyArmyList[i].DieTime.MaxCDTime);
            }
            else
            {
                // When the cooldown reaches zero, the shared IsDie flag is cleared here, so this
                // loop also ends the death state in the data model.
                if (GUIGlobal.UIGlobal.MyArmyList[i].IsDie)
                {
                    GUIGlobal.UIGlobal.MyArmyList[i].IsDie = false;
                }
                if (AllMyArmyList[i].HeroDieCountDown.enabled)
                {
                    AllMyArmyList[i].HeroDieCountDown.enabled = false;
                }
                // After the cooldown, the overlay is hidden only if the hero is online and in
                // view; otherwise it is filled completely.
                if (GUIGlobal.UIGlobal.MyArmyList[i].IsOnLine && GUIGlobal.UIGlobal.MyArmyList[i].IsInView)
                {
                    if (AllMyArmyList[i].HeroDieEffect.gameObject.activeSelf)
                    {
                        AllMyArmyList[i].HeroDieEffect.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (AllMyArmyList[i].HeroDieEffect.value != 1)
                    {
                        AllMyArmyList[i].HeroDieEffect.value = 1;
                    }
                }
            }
        }

        // Applies the same countdown handling to the other side.
        for (int i = 0; i < GUIGlobal.UIGlobal.OtherArmyList.Count; i++)
        {
            if (GUIGlobal.UIGlobal.OtherArmyList[i].DieTime.CurrCDTime > 0)
            {
                AllOtherArmyList[i].HeroDieCountDown.text = GUIGlobal.UIGlobal.OtherArmyList[i].DieTime.CurrCDTime.ToString("0");
                AllOtherArmyList[i].HeroDieEffect.value = (GUIGlobal.UIGlobal.OtherArmyList[i].DieTime.CurrCDTime / GUIGlobal.UIGlobal.OtherArmyList[i].DieTime.MaxCDTime);
            }
            else
            {
                if (GUIGlobal.UIGlobal.OtherArmyList[i].IsDie)
                    GUIGlobal.UIGlobal.OtherArmyList[i].IsDie = false;
                if (AllOtherArmyList[i].HeroDieCountDown.enabled)
                    AllOtherArmyList[i].HeroDieCountDown.enabled = false;
                if (GUIGlobal.UIGlobal.OtherArmyList[i].IsOnLine && GUIGlobal.UIGlobal.OtherArmyList[i].IsInView)
                {
                    if (AllOtherArmyList[i].HeroDieEffect.gameObject.activeSelf)
                        AllOtherArmyList[i].HeroDieEffect.gameObject.SetActive(false);
                }
                else
                {
                    if (AllOtherArmyList[i].HeroDieEffect.value != 1)
                        AllOtherArmyList[i].HeroDieEffect.value = 1;
                }
            }
        }

        // RightTeamMove records where the other side's grid was last sent, so a tween starts once
        // per change in RecommendEquipobj's visibility instead of every frame. A visible object
        // sends the grid to y -290 and sets the flag false; a hidden one sends it to -240 and sets
        // it true. Because the flag starts false, the first open frame with the object hidden
        // moves the grid to -240.
        if (RightTeamMove == true && GUIGlobal.UIGlobal.fightingscene.RecommendEquipobj.activeSelf)
        {
            TweenPosition.Begin(OtherArmyListParent, 0.2f, new Vector3(110f, -290f, 0f));
            RightTeamMove = false;
        }
        if (RightTeamMove == false && !GUIGlobal.UIGlobal.fightingscene.RecommendEquipobj.activeSelf)
        {
            TweenPosition.Begin(OtherArmyListParent, 0.2f, new Vector3(110f, -240f, 0f));
            RightTeamMove = true;
        }
    }
    /// <summary>
    /// Clears the global reference set in Start.
    /// </summary>
    void OnDestroy()
    {
        GUIGlobal.UIGlobal.fightingArmyList = null;
    }
}
