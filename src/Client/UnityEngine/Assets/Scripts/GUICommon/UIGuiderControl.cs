/*
 * Shows at most one of three guider step objects (hall, room, fight) according to
 * UIGuiderGlobal.Progress. Awake finds those objects and a shared UnClickBox by name, hides the
 * box, registers this instance in UIGuiderGlobal.guiderControl, and then applies the current
 * progress. Update watches the static IsUseSkill flag. Once the first skill's cooldown is running,
 * it notifies the fight guider a single time. SetUnClickActive is static but relies on Awake
 * having already stored UnClickBox.
 */
using UnityEngine;
using BeldeTo;
using GUIGlobal;

public class UIGuiderControl : MonoBehaviour
{
    private GameObject GuiderStep_Hall;
    private GameObject GuiderStep_Room;
    /// <summary>
    /// Slot 0 is hall, 1 is room and 2 is fight, so the case numbers in GuiderControl must match
    /// the order Awake fills this array in.
    /// </summary>
    private GameObject[] AllGuiderStep = new GameObject[3];
    public static bool IsGetHp = false;
    public static bool IsUseSkill = false;
    /// <summary>
    /// Static so SetUnClickActive can reach it without an instance; it stays null until Awake runs.
    /// </summary>
    private static GameObject UnClickBox;

    void Awake()
    {
        AllGuiderStep[0] = GameObject.Find("GuiderHall");
        AllGuiderStep[1] = GameObject.Find("Guider_Room");
        AllGuiderStep[2] = GameObject.Find("Guider_Fight");
        UnClickBox = GameObject.Find("UnClickBox");
        UnClickBox.SetActive(false);
        UIGuiderGlobal.guiderControl = this;
        GuiderControl();

    }

    public static bool IsPublicClick = true;
    void Update()
    {
        // A positive CurrCDTime on the first skill means the skill has just gone on cooldown;
        // clearing the flag makes this fire once per time it is set.
        if (IsUseSkill && UIGlobal.UISkills[0].CD.CurrCDTime > 0)
        {
            UIGuiderGlobal.guiderFight.OnClickPublicMessage();
            IsUseSkill = false;
        }
    }

    public void GuiderControl()
    {
        // Progress values with no case leave every step object in its current state.
        switch (UIGuiderGlobal.Progress)
        {
            case GuiderProgress.GUIDER_NONE:
                // -1 matches no slot, so all three step objects are hidden.
                SetGuiderActive(-1);
                break;
            case GuiderProgress.GUIDER_FORCEN_ROOM:
                SetGuiderActive(1);
                break;
            case GuiderProgress.GUIDER_FORCE_HALL:
                SetGuiderActive(0);
                break;
            case GuiderProgress.GUIDER_PRIMARY_FIGHT:
                SetGuiderActive(2);
                // Loads one of two guider resource names, depending on the SDK channel check.
                if (!SDKManager.IsXiaomiChannel())
                {
                    PublicUI.LoadMoreResources("NewPlayerGuider", null);
                }
                else
                {
                    PublicUI.LoadMoreResources("MiNewPlayerGuider", null);
                }
                break;
            case GuiderProgress.GUIDER_MIDDLE_FIGHT:
                SetGuiderActive(2);
                break;
            case GuiderProgress.GUIDER_ADVANCED_FIGHT:
                SetGuiderActive(2);
                break;
        }
    }

    public void SetGuiderActive(int index)
    {
        // Every slot except the matching one is deactivated, so at most one step object is active
        // afterwards.
        for (int i = 0; i < AllGuiderStep.Length; i++)
        {
            if (i == index)
            {
                AllGuiderStep[i].SetActive(true);
            }
            else
            {
                AllGuiderStep[i].SetActive(false);
            }
        }
    }

    public static void SetUnClickActive(bool active)
    {
        // SetActive is only called when the requested state differs from the current one.
        if (UnClickBox.activeSelf != active)
        {
            UnClickBox.SetActive(active);
        }

    }

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }

}
