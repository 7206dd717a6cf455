/*
 * Drives the three-tab ability panel. Start finds each tab toggle and page by the child names
 * "i_HeadLine" and "i_Page", registers the panel in AbilityGlobal.Hallability, and opens either
 * the page saved in UIGlobal or page 0. Every tab change goes through SetTabSelectStat, which
 * saves the indices, shows exactly one page, and refreshes the tip marks. Talent refreshes are
 * passed to the Talent component on page 1.
 */
using UnityEngine;
using GUIGlobal;

/// <summary>
/// 大厅能力界面: 0 自定义装备(Hall_DefineEquip), 1 天赋(Talent), 2 守护石(魔法石)
/// 页签名为 "0_HeadLine".."2_HeadLine", 页面为 "0_Page".."2_Page"
/// </summary>
public class Hall_Ability : MonoBehaviour
{
    const int PageCount = 3;

    /// <summary>
    /// Indexed by page number: 0 custom equipment, 1 talent, 2 guardian stone.
    /// </summary>
    UIToggle[] HeadLine = new UIToggle[PageCount];      //页签
    GameObject[] Pages = new GameObject[PageCount];     //页面
    Talent TalentControl;                               //天赋页
    GameObject TalentClassScene;                        //天赋页中打开的天赋树(物理/法术/辅助)
    GameObject TalentTip;                               //天赋页签上的提示(有可用天赋点)
    GameObject GemTip;                                  //守护石页签上的提示(有可镶嵌的守护石)

    void Start()
    {
        AbilityGlobal.Hallability = this;
        for (int i = 0; i < PageCount; i++)
        {
            HeadLine[i] = transform.FindChild(i + "_HeadLine").GetComponent<UIToggle>();
            Pages[i] = transform.FindChild(i + "_Page").gameObject;
        }
        TalentControl = Pages[1].GetComponent<Talent>();
        TalentClassScene = GameObject.Find("taneltSceneTwo");
        TalentTip = HeadLine[1].transform.FindChild("Tip").gameObject;
        GemTip = HeadLine[2].transform.FindChild("Tip").gameObject;

        UIGlobal.theHallControl.SetAllSceneObjValue(3, gameObject);
        UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
        // When the panel is reopened from elsewhere with IsExOpenAbility set, it shows the page
        // and sub-page saved by the last SetTabSelectStat.
        if (UIGlobal.IsExOpenAbility)
        {
            SetTabSelectStat(UIGlobal.AbilityIndex, UIGlobal.AbilitySubIndex);
        }
        else
        {
            SetTabSelectStat(0, 0);
        }
    }

    void OnDestroy()
    {
        // Cleared only if this panel is still the registered one, so a newer panel's registration
        // survives this one being destroyed.
        if (AbilityGlobal.Hallability == this)
        {
            AbilityGlobal.Hallability = null;
        }
    }

    /// <summary>
    /// 打开某一页; 子页: 自定义装备页为英雄ID, 其它页为 GUIAbilityTypeIdx
    /// </summary>
    public void SetTabSelectStat(int index, int subindex)
    {
        UIGlobal.AbilityIndex = index;
        UIGlobal.AbilitySubIndex = subindex;
        for (int i = 0; i < PageCount; i++)
        {
            // Sets the toggle state and page visibility together, so only the tab at index stays
            // selected and visible.
            HeadLine[i].value = (i == index);
            Pages[i].SetActive(i == index);
        }
        UpdateTalentAddable();
    }

    void OnClickHeadLine(GameObject sender)
    {
        UIGlobal.PlaySE(UIGlobal.SEID_ClickTitle);
        // A tab click ends the reopen mode, so the next Start opens page 0.
        UIGlobal.IsExOpenAbility = false;
        // The page number is taken from the first character of the object name, so "2_HeadLine"
        // gives 2. This only works for single-digit indices.
        SetTabSelectStat(int.Parse(sender.name.Substring(0, 1)), 0);
    }

    /// <summary>
    /// 打开守护石页
    /// </summary>
    public void OnClickMag()
    {
        UIGlobal.PlaySE(UIGlobal.SEID_GemBGM);
        SetTabSelectStat(2, (int)GUIAbilityTypeIdx.Skill);
    }

    /// <summary>
    /// 天赋页数变了(买了新的天赋页): 正在显示的天赋页重新列出天赋页的选项
    /// (没有显示时, 天赋页再次打开时自己刷新)
    /// </summary>
    public void SetTalentPage()
    {
        // A hidden page is skipped here and lists its options again when it is next opened.
        if (Pages[1].activeInHierarchy)
        {
            TalentControl.Instistince();
        }
    }

    /// <summary>
    /// 天赋数据到达: 刷新各系的点数, 打开了天赋树时刷新天赋树
    /// </summary>
    public void UpdateTalent()
    {
        TalentControl.UpdateCountAssign();
        // The talent tree is only refreshed while it is open. The per-tree point counts are
        // refreshed every time.
        if (TalentClassScene.activeSelf)
        {
            TalentControl.UpdateTalent();
        }
    }

    /// <summary>
    /// 是否有可用的天赋点/可镶嵌的守护石
    /// </summary>
    public void UpdateTalentAddable()
    {
        // Called after every tab change, so both tip marks follow the current AbilityGlobal flags.
        TalentTip.SetActive(AbilityGlobal.IsTalentTip);
        GemTip.SetActive(AbilityGlobal.GemCheckTip);
    }

    public void UpdateTalentDescribe(string talentName, string talentDes, string unLockDes)
    {
        TalentControl.UpdateTalentDescribe(talentName, talentDes, unLockDes);
    }
}
