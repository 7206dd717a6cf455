/*
 * Builds and refreshes the hall's achievement panel. Start locates the total-score label and the
 * template row, then InsAchievement registers the panel globally, pushes several live counts into
 * the achievement data and calls UpdateAchievement. UpdateAchievement clones the template until
 * there is one row per achievement and fills each row. The click handlers turn a row's three-digit
 * name prefix into ChooseID, which UpdateMinuteInfo later uses to fill that row's detail block.
 * AchievementsList and TypeList are parallel: row i shows the achievement stored under
 * TypeList[i].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hall_Achievement : MonoBehaviour
{
    UILabel TotleScore;
    /// <summary>
    /// Rows of the panel; index 0 is the template itself, and clones follow in the order
    /// InitializeObj returns them.
    /// </summary>
    List<GameObject> AchievementsList = new List<GameObject>();
    GameObject AchievementModel;
    /// <summary>
    /// Achievement keys in display order, so TypeList[i] is the key shown by AchievementsList[i].
    /// </summary>
    List<byte> TypeList = new List<byte>();
    /// <summary>
    /// Index of the selected row; -1 until a click handler sets it.
    /// </summary>
    int ChooseID = -1;

    UILabel SingleScore;
    GameObject MinuteInfo;
    UILabel GoodsTitle;
    UILabel Goods;
    UILabel NameTitle;
    UILabel NameReward;
    UILabel FinishedTime;
    UISprite GoodsIcon;
    UISprite TitleFm;
    UISprite MinuteFm;

    /// <summary>
    /// Gray for unfinished entries and white for finished ones, applied to names, conditions and
    /// reward titles.
    /// </summary>
    Color UnFinishedColor = new Color32(144, 144, 144, 255);
    Color FinishedColor = new Color32(255, 255, 255, 255);

    void Start()
    {
        TotleScore = GameObject.Find("Label_TotleScore").GetComponent<UILabel>();
        AchievementModel = GameObject.Find("000Achievement");
        InsAchievement();
    }

    void Update()
    {
    }

    void InsAchievement()
    {
        GUIGlobal.UIAchievementGlobal.hall_Achievement = this;
        // Places the panel 1000 units along x before it is handed to the hall control's scene
        // movement.
        this.gameObject.transform.localPosition = new Vector3(1000, 0);
        GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue(14, this.gameObject);
        GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(this.gameObject, true);

        // These progress counts are written before any row is filled, so UpdateAchievement and
        // later detail views read current values.
        GUIGlobal.UIAchievementGlobal.SetAchievementListPregressCount(4, GUIGlobal.UIFriendGlobal.Friends.Count);
        GUIGlobal.UIAchievementGlobal.SetAchievementListPregressCount(18, GUIGlobal.UIPlayerGlobal.TheOwnHeroList.Count);//已解锁的英雄数量
        GUIGlobal.UIAchievementGlobal.SetAchievementListPregressCount(19, GUIGlobal.UIPlayerGlobal.TheOwnHeroSkin);//已解锁的皮肤数量
        GUIGlobal.UIAchievementGlobal.SetAchievementListPregressCount(11, (int)GUIGlobal.UIGuildGlobal.TheFactionInfo.TheFactionData.FactionContribute);//公会贡献值
        // The template becomes row 0, so InitializeObj starts from an existing count of 1 and only
        // supplies the extra rows.
        AchievementsList.Add(AchievementModel);
        UpdateAchievement();
    }

    public void UpdateAchievement()
    {
        TotleScore.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerAchievementScore.ToString();

        List<GameObject> copyobj = new List<GameObject>();
        // Asks for enough copies of the template to reach one row per achievement, given how many
        // rows already exist; a null result adds nothing.
        copyobj = GUIGlobal.PublicUI.InitializeObj(AchievementsList.Count, GUIGlobal.UIAchievementGlobal.AchievementList.Count, AchievementModel);
        if (copyobj != null)
        {
            for (int i = 0; i < copyobj.Count; i++)
            {
                AchievementsList.Add(copyobj[i]);
            }
        }

        // Only positive keys are recorded, in the dictionary's enumeration order, which fixes each
        // achievement's row position.
        foreach (var index in GUIGlobal.UIAchievementGlobal.AchievementList.Keys)
        {
            if (index > 0) TypeList.Add(index);
        }

        for (int i = 0; i < GUIGlobal.UIAchievementGlobal.AchievementList.Count; i++)
        {
            GUIGlobal.AchievementType achievement = new GUIGlobal.AchievementType();
            // The key at position i picks the achievement, so row i and TypeList[i] always
            // describe the same entry.
            if (GUIGlobal.UIAchievementGlobal.AchievementList.TryGetValue(TypeList[i], out achievement))
            {
                UISprite IconID = AchievementsList[i].transform.FindChild("IconID").GetComponent<UISprite>();
                GameObject processOffset = AchievementsList[i].transform.FindChild("processOffset").gameObject;
                // The icon sprite name is built from the achievement's IconID, e.g. IconID 7 gives
                // "Ach7".
                IconID.spriteName = "Ach" + achievement.IconID;
                UILabel Label_AchName = AchievementsList[i].transform.FindChild("Label_AchName").GetComponent<UILabel>();
                Label_AchName.text = achievement.Name;
                // Finished entries show their icon, unfinished ones show a progress sprite
                // instead; only one of the two is active at a time.
                if (achievement.IsFinished)
                {
                    Label_AchName.color = FinishedColor;
                    IconID.gameObject.SetActive(true);
                    processOffset.SetActive(false);
                }
                else
                {
                    IconID.gameObject.SetActive(false);
                    processOffset.SetActive(true);

                    UISprite ProcessIcon = processOffset.transform.FindChild("processIcon").GetComponent<UISprite>();
                    // Achievement types are 1-based, so type 1 reads AchivementFlags[0]; that flag
                    // value then picks the "achieve" sprite.
                    int iconIndex = Game.GameGloble.PlayerInfo.AchivementFlags[achievement.Type - 1];
                    ProcessIcon.spriteName = "achieve" + iconIndex;
                    Label_AchName.color = UnFinishedColor;
                }
                UILabel factorLabel = AchievementsList[i].transform.FindChild("Label_AchievementCount").GetComponent<UILabel>();
                factorLabel.text = achievement.SingleScore.ToString();
                // Every row starts with its detail block collapsed until it is selected.
                AchievementsList[i].transform.FindChild("MinuteInfo").gameObject.SetActive(false);
                // The table is repositioned after each row changes, so the layout reflects the
                // visibility changes made above.
                AchievementsList[0].transform.parent.GetComponent<UITable>().Reposition();
            }
        }
    }

    /// <summary>
    /// Requires ChooseID to have been set by a click; it indexes both AchievementsList and
    /// TypeList.
    /// </summary>
    public void UpdateMinuteInfo()
    {
        GameObject MinuteInfo = AchievementsList[ChooseID].transform.FindChild("MinuteInfo").gameObject;
        GameObject AwardOffSet = MinuteInfo.transform.FindChild("AwardOffSet").gameObject;

        UILabel Condition = MinuteInfo.transform.FindChild("Condition").GetComponent<UILabel>();
        UILabel processLabel = MinuteInfo.transform.FindChild("processLabel").GetComponent<UILabel>();
        GameObject ProcessBar = MinuteInfo.transform.FindChild("ProcessBar").gameObject;
        FinishedTime = MinuteInfo.transform.FindChild("Label_FinishedTime").GetComponent<UILabel>();

        GUIGlobal.AchievementType achievement = new GUIGlobal.AchievementType();
        if (GUIGlobal.UIAchievementGlobal.AchievementList.TryGetValue(TypeList[ChooseID], out achievement))
        {
            // Clamps the tier index to the last entry once every tier is reached: with three
            // factors, Progress 1 gives index 1 and Progress 3 gives index 2.
            int ProIndex = achievement.Progress < achievement.FactorList.Count ? achievement.Progress : achievement.Progress - 1;
            Condition.text = achievement.FactorList[ProIndex];
            if (achievement.IsFinished)
            {
                processLabel.text = achievement.PregressCount + "/" + achievement.FactorNumList[ProIndex];
                Condition.color = FinishedColor;
            }
            else
            {
                // Unfinished entries put the target after an NGUI color tag, so "3/10" shows its
                // target in gray.
                processLabel.text = achievement.PregressCount + "/[909090]" + achievement.FactorNumList[ProIndex];
                Condition.color = UnFinishedColor;
            }
            // The bar's x scale is progress over target, capped at 1: 7 of 10 gives 0.7, while 15
            // of 10 gives 1.
            ProcessBar.transform.localScale =
                    new Vector3((float)achievement.PregressCount /
                    (float)achievement.FactorNumList[ProIndex] > 1f ? 1f : (float)achievement.PregressCount / (float)achievement.FactorNumList[ProIndex], 1f, 1f);

            GoodsTitle = AwardOffSet.transform.FindChild("Label_GoodsAwardType").GetComponent<UILabel>();
            Goods = AwardOffSet.transform.FindChild("Label_GoodsAward").GetComponent<UILabel>();
            NameTitle = AwardOffSet.transform.FindChild("Label_NameAwardType").GetComponent<UILabel>();
            NameReward = AwardOffSet.transform.FindChild("Label_NameAward").GetComponent<UILabel>();
            GoodsIcon = AwardOffSet.transform.FindChild("GoodsIcon").GetComponent<UISprite>();
            TitleFm = AwardOffSet.transform.FindChild("TitleFM").GetComponent<UISprite>();

            if (achievement.IsFinished)
            {
                GoodsTitle.color = FinishedColor;
                NameTitle.color = FinishedColor;
                FinishedTime.enabled = true;
                FinishedTime.text = achievement.FinishedTime;
            }
            else
            {
                GoodsTitle.color = UnFinishedColor;
                NameTitle.color = UnFinishedColor;
                FinishedTime.enabled = false;
            }

            // Types 1 to 5 show the goods reward with a title taken from the message table, and
            // types 1 and 3 share the same title. Type 0 hides the goods reward, and any other
            // value leaves the previous state.
            switch (achievement.AwardType)
            {
                case 0:
                    GoodsTitle.enabled = false;
                    Goods.enabled = false;
                    GoodsIcon.gameObject.SetActive(false);
                    break;
                case 1:
                    GoodsTitle.enabled = true;
                    Goods.enabled = true;
                    GoodsTitle.text = GUIGlobal.UIGlobal.GetMessageStr(586);
                    GoodsIcon.gameObject.SetActive(true);
                    break;
                case 2:
                    GoodsTitle.enabled = true;
                    Goods.enabled = true;
                    GoodsTitle.text = GUIGlobal.UIGlobal.GetMessageStr(590);
                    GoodsIcon.gameObject.SetActive(true);
                    break;
                case 3:
                    GoodsTitle.enabled = true;
                    Goods.enabled = true;
                    GoodsTitle.text = GUIGlobal.UIGlobal.GetMessageStr(586);
                    GoodsIcon.gameObject.SetActive(true);
                    break;
                case 4:
                    GoodsTitle.enabled = true;
                    Goods.enabled = true;
                    GoodsTitle.text = GUIGlobal.UIGlobal.GetMessageStr(588);
                    GoodsIcon.gameObject.SetActive(true);
                    break;
                case 5:
                    GoodsTitle.enabled = true;
                    Goods.enabled = true;
                    GoodsTitle.text = GUIGlobal.UIGlobal.GetMessageStr(589);
                    GoodsIcon.gameObject.SetActive(true);
                    break;
            }
            // The goods amount is written for every award type, using the same tier index as the
            // condition.
            Goods.text = achievement.GoodsValue[ProIndex].ToString();
            // An empty Title means the achievement grants no name reward, so that part of the
            // detail block is hidden.
            if (achievement.Title == string.Empty)
            {
                NameTitle.enabled = false;
                NameReward.enabled = false;
                TitleFm.gameObject.SetActive(false);
            }
            else
            {
                NameTitle.enabled = true;
                NameReward.enabled = true;
                NameReward.text = achievement.Title;
                // The title frame is grayed until the achievement is finished.
                TitleFm.IsGray = !achievement.IsFinished;
            }
        }
    }

    #region 按钮事件

    void OnClickAchievement(GameObject Sender)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        // The sender's name must begin with three digits giving its row index, as "000Achievement"
        // does for row 0; otherwise int.Parse throws.
        int index = int.Parse(Sender.name.Substring(0, 3));
        ChooseID = index;
        byte key = TypeList[index];
        GUIGlobal.UIAchievementGlobal.GUIOnClickAchievement(index, key);
    }

    /// <summary>
    /// Does the same as OnClickAchievement, but reads the index from the parent object's name and
    /// does nothing if the prefix is not numeric.
    /// </summary>
    void OnClickItemBg(GameObject Obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int index = 0;
        if (int.TryParse(Obj.transform.parent.name.Substring(0, 3), out index))
        {
            ChooseID = index;
            byte key = TypeList[index];
            GUIGlobal.UIAchievementGlobal.GUIOnClickAchievement(index, key);
        }
    }
    #endregion

    void OnDestroy()
    {
        // Clears the global reference so other code stops reaching this component once it is
        // destroyed.
        GUIGlobal.UIAchievementGlobal.hall_Achievement = null;
    }
}
