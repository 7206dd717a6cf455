/*
 * The component registers itself in UIGlobal.fightingShop on Awake, clears that only if it is
 * still the registered instance, and shows or hides RecommendEquip on request.
 */
using UnityEngine;
using GUIGlobal;

/// <summary>
/// 战斗商店: 技能栏上凸出的推荐装备
/// </summary>
public class FightingShop : MonoBehaviour
{
    public GameObject RecommendEquip;   //推荐装备凸出界面

    void Awake()
    {
        UIGlobal.fightingShop = this;
    }

    void OnDestroy()
    {
        if (UIGlobal.fightingShop == this)
        {
            UIGlobal.fightingShop = null;
        }
    }

    /// <summary>
    /// 打开/收起推荐装备
    /// </summary>
    public void OnOffRecommend(bool onOff)
    {
        RecommendEquip.SetActive(onOff);
    }
}
