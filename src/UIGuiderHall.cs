/*
 * Drives the forced hall walkthrough of the tutorial as a click-driven state machine. Start finds
 * the message box, hint and label under GuiderHall, then registers the component in
 * UIGuiderGlobal.guiderHall, where ForceHallGuider calls OnClickGuiderHall to begin. Each
 * OnClickGuiderHall call performs the current step's action on hall screens through UIGlobal and
 * its controllers. It also shows one highlight object, sets the message text and position, may
 * play a sound, advances Force_Hall_Step and copies it into UIGuiderGlobal.AllGuiderStep. Three
 * steps advance through helper methods, two of them after a timer. Update keeps UIGuiderControl's
 * click blocking in line with the typewriter effect on the message label.
 */
using UnityEngine;
using GUIBase;
using GUIGlobal;

public class UIGuiderHall : MonoBehaviour
{
    #region ields
    /// <summary>
    /// Size of the highlight array. Steps use indices 0 to 23, and -1 hides them all.
    /// </summary>
    const byte Guider_Force_Hall_count = 24;
    /// <summary>
    /// Every element must be assigned, because SetGuiderHallActive calls SetActive on each one.
    /// </summary>
    public GameObject[] Guider_Force_Hall_Array = new GameObject[Guider_Force_Hall_count];
    /// <summary>
    /// Message box positions: MessagePos1 sits lower and MessagePos2 in the centre. Step 35 uses a
    /// third, higher position, and step 36 restores MessagePos1.
    /// </summary>
    private Vector3 MessagePos1 = new Vector3(-50f, -190f, 0f);
    private Vector3 MessagePos2 = new Vector3(-50f, 0f, 0f);


    /// <summary>
    /// Current walkthrough step. Only OnClickGuiderHall and the three Invok helpers change it, and
    /// it stops at 39, where the default case no longer adds to it, so the byte never wraps.
    /// </summary>
    byte Force_Hall_Step = 0;
    GameObject HallMessage;
    GameObject Hint;
    UILabel Message;
    /// <summary>
    /// Refreshed every frame in Update. SetHallGuiderMessage reads it so that a second
    /// TypewriterEffect is not added while one was seen attached.
    /// </summary>
    TypewriterEffect HallEffect = null;
    #endregion

    void Start()
    {
        // Child lookups by name. A missing child throws here before the registration below runs,
        // so ForceHallGuider then finds no hall component and skips the first step.
        HallMessage = transform.FindChild("GuiderHall").gameObject.transform.FindChild("HallMessageOffSet").gameObject;
        Hint = HallMessage.transform.FindChild("Hint").gameObject;
        Message = HallMessage.transform.FindChild("Message").GetComponent<UILabel>();
        UIGuiderGlobal.guiderHall = this;
    }

    void Update()
    {
        // Click blocking stays on while the label carries a TypewriterEffect and off otherwise. It
        // is always off while the message box is hidden, because that check runs last and
        // overrides the first.
        HallEffect = Message.gameObject.GetComponent<TypewriterEffect>();
        if (HallEffect != null)
            UIGuiderControl.SetUnClickActive(true);
        else
            UIGuiderControl.SetUnClickActive(false);
        if (!HallMessage.activeSelf)
            UIGuiderControl.SetUnClickActive(false);
    }

    void SetGuiderHallActive(int Index)
    {
        // Example: Index 3 activates element 3 and deactivates the other 23, while any index
        // outside the array, such as -1, deactivates all of them.
        for (int i = 0; i < Guider_Force_Hall_Array.Length; i++)
        {
            if (i == Index)
                Guider_Force_Hall_Array[i].SetActive(true);
            else
                Guider_Force_Hall_Array[i].SetActive(false);
        }
    }

    void SetHallGuiderMessage(bool active, bool hintActive, string str)
    {
        HallMessage.SetActive(active);
        Hint.SetActive(hintActive);
        Message.text = str;
        // The text is set before the effect is added, so a newly added TypewriterEffect starts on
        // the new text.
        if (active && HallEffect == null)
            Message.gameObject.AddComponent<TypewriterEffect>();
    }
    
    public void OnClickGuiderHall()
    {
        // Each case handles one step. Unless stated otherwise, it moves the step on by one, and
        // the next call, whether from a message click or a direct call, handles the next step.
        switch (Force_Hall_Step)
        {
            // Step 0 is run by ForceHallGuider and clears all highlights and the message box.
            case 0:
                SetGuiderHallActive(-1);
                SetHallGuiderMessage(false, false, string.Empty);
                Force_Hall_Step++;
                break;
            case 1:
                // Adds 2, so the walkthrough goes from step 1 straight to step 3.
                Force_Hall_Step += 2;
                // With the hint shown, a click on the message box through OnClickPublicHallMessage
                // can advance this step. Steps shown without the hint need a direct
                // OnClickGuiderHall call.
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4155));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider3);
                break;
            case 2:
                Force_Hall_Step++;
                SetGuiderHallActive(0);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4156));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider4);
                break;
            case 3:
                HallMessage.transform.localPosition = MessagePos2;
                Force_Hall_Step++;
                SetGuiderHallActive(1);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4157));
                break;
            case 4:
                UIGlobal.theHallSports.OnClickGulder(null);
                // A later DestroyGuider that ends a guide fight will now also set
                // MiddleGuiderFightEnd.
                UIGuiderGlobal.IsNeedMiddleGuiderEnd = true;
                HallMessage.transform.localPosition = MessagePos1;
                Force_Hall_Step++;
                SetGuiderHallActive(2);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4158));
                break;
            case 5:
                // Keeps the guider scene while the middle mode opens. This step changes no
                // highlight or message.
                GUIConsole.ChangeSceneKeeping("UIGuiderScene", true);
                UIGlobal.theHallSports.OnClickMiddle();
                Force_Hall_Step++;
                break;
            case 6:
                SetGuiderHallActive(-1);
                SetHallGuiderMessage(false, false, string.Empty);
                Force_Hall_Step++;
                break;
            case 7:
                SetGuiderHallActive(3);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4159));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider6);
                Force_Hall_Step++;
                break;
            case 8:
                SetGuiderHallActive(-1);
                // Steps 8 to 13 open the shop and switch its headlines by label name, alternating
                // a hinted message with a highlighted control.
                UIGlobal.theHallControl.OnClickShopButton();
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4160));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider7);
                Force_Hall_Step++;
                break;
            case 9:
                SetGuiderHallActive(4);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4161));
                Force_Hall_Step++;
                break;
            case 10:
                SetGuiderHallActive(-1);
                UIGlobal.theShopInfoControl.OnClickHeadLine("1_Label");
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4162));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider8);
                Force_Hall_Step++;
                break;
            case 11:
                SetGuiderHallActive(5);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4163));
                Force_Hall_Step++;
                break;
            case 12:
                SetGuiderHallActive(-1);
                UIGlobal.theShopInfoControl.OnClickHeadLine("2_Label");
                HallMessage.transform.localPosition = MessagePos2;
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4164));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider9);
                Force_Hall_Step++;
                break;
            case 13:
                SetGuiderHallActive(6);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4165));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider23);
                Force_Hall_Step++;
                break;
            case 14:
                // A click while the timer is pending is ignored, so repeated clicks cannot call
                // the lottery button twice. The step stays at 14 until InvokGetLotteryReward moves
                // it to 15 after 1.2 seconds.
                if (IsInvoking("InvokGetLotteryReward"))
                    break;
                UIGlobal.theShopInfoControl.GUIOnClickLotteryButton();
                HallMessage.transform.localPosition = MessagePos1;
                Invoke("InvokGetLotteryReward", 1.2f);
                break;
            case 15:
                // Closes the get-item popup before hiding the message and showing highlight 17.
                UIGlobal.theMessageBarControl.OnCloseGetItem();
                SetHallGuiderMessage(false, false, string.Empty);
                SetGuiderHallActive(17);
                Force_Hall_Step++;
                break;
            case 16:
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                SetGuiderHallActive(18);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4178));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider10);
                Force_Hall_Step++;
                break;
            case 17:
                // Same pattern as step 14: clicks before the timer fires are ignored, and
                // InvokTalent moves the step from 17 to 18 after 1.2 seconds.
                if (IsInvoking("InvokTalent"))
                    break;
                UIGlobal.GuiGotoAbility(1, 0);
                Invoke("InvokTalent", 1.2f);
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider11);
                break;
            case 18:
                SetGuiderHallActive(20);
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4180));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider12);
                Force_Hall_Step++;
                break;
            case 19:
                SetGuiderHallActive(21);
                HallMessage.transform.localPosition = MessagePos2;
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4181));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider13);
                Force_Hall_Step++;
                break;
            case 20:
                SetGuiderHallActive(22);
                HallMessage.transform.localPosition = MessagePos1;
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4182));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider25);
                Force_Hall_Step++;
                break;
            case 21:
                SetGuiderHallActive(-1);
                AbilityGlobal.Hallability.OnClickMag();
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4183));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider14);
                Force_Hall_Step++;
                break;
            case 22:
                HallMessage.transform.localPosition = MessagePos2;
                SetGuiderHallActive(23);
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4184));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider15);
                Force_Hall_Step++;
                break;
            case 23:
                HallMessage.transform.localPosition = MessagePos1;
                SetGuiderHallActive(-1);
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4185));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider16);
                Force_Hall_Step++;
                break;
            case 24:
                // Hides the message box and shows highlight 17 without advancing any screen.
                SetHallGuiderMessage(false, false, string.Empty);
                SetGuiderHallActive(17);
                HallMessage.transform.localPosition = MessagePos1;
                SetHallGuiderMessage(false, false, string.Empty);
                Force_Hall_Step++;
                break;
            case 25:
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                SetGuiderHallActive(15);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4175));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider17);
                Force_Hall_Step++;
                break;
            case 26:
                SetGuiderHallActive(16);
                UIGlobal.GUIGotoActivity(1);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4176));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider26);
                HallMessage.transform.localPosition = MessagePos1;
                Force_Hall_Step++;
                break;
            case 27:
                SetGuiderHallActive(17);
                UIActivityGlobal.hall_Activity.OnClickDayReward(null);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4177));
                HallMessage.transform.localPosition = MessagePos1;
                // Adds 2, so step 27 leads straight to step 29.
                Force_Hall_Step += 2;
                break;
            case 28:
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                SetGuiderHallActive(8);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4167));
                Force_Hall_Step++;
                break;
            case 29:
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                UIGlobal.theMessageBarControl.OnCloseGetItem();
                SetGuiderHallActive(9);
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider18);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4168));
                Force_Hall_Step++;
                break;
            case 30:
                SetGuiderHallActive(10);
                UIGlobal.theHallControl.OnClickBag();
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4169));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider19);
                Force_Hall_Step++;
                break;
            case 31:
                UIGlobal.HallBag.OnClickThings();
                // Advances through InvokUseThings at once, with no timer, unlike steps 14 and 17.
                InvokUseThings();
                break;
            case 32:
                SetGuiderHallActive(-1);
                UIGlobal.HallBag.OnClickUseCurThings();
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4171));
                Force_Hall_Step++;
                break;
            case 33:
                SetGuiderHallActive(17);
                SetHallGuiderMessage(false, false, string.Empty);
                Force_Hall_Step++;
                break;
            case 34:
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                SetGuiderHallActive(12);
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider28);
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4172));
                Force_Hall_Step++;
                break;
            case 35:
                SetGuiderHallActive(13);
                UIGlobal.theHallControl.OnClickPersonal();
                SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4173));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider20);
                // Raises the message box above both standard positions; step 36 moves it back to
                // MessagePos1.
                HallMessage.transform.localPosition = new Vector3(-50f, 150f, 0f);
                Force_Hall_Step++;
                break;
            case 36:
                SetGuiderHallActive(17);
                HallMessage.transform.localPosition = MessagePos1;
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4174));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider21);
                Force_Hall_Step++;
                break;
            case 37:
                SetGuiderHallActive(14);
                UIGlobal.theHallControl.OnClickHallBackButton(null);
                UIGlobal.theHallSports.SetSportTween();
                SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4186));
                UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider22);
                Force_Hall_Step++;
                break;
            case 38:
                // Final step: opens 3v3 PVE, hides the guide and clears the three fight flags, so
                // a later DestroyGuider takes its teardown branch unless the forced flag is set
                // again. Calls after this hit the default case.
                SetGuiderHallActive(-1);
                UIGlobal.theHallSports.OnClick3V3PVEButton();
                SetHallGuiderMessage(false, false, string.Empty);
                UIGuiderGlobal.IsEndNewGuiderFight = false;
                UIGuiderGlobal.IsNeedMiddleGuiderEnd = false;
                UIGuiderGlobal.MiddleGuiderFightEnd = false;
                Force_Hall_Step++;
                break;
            default:
                break;

        }
        // Runs on every call, including ignored clicks and the default case, so AllGuiderStep
        // always equals the current step.
        UIGuiderGlobal.AllGuiderStep = Force_Hall_Step;
    }

    /// <summary>
    /// Timer target scheduled at step 14. It shows highlight 7 with its message and moves the step
    /// to 15.
    /// </summary>
    void InvokGetLotteryReward()
    {
        SetGuiderHallActive(7);
        SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4166));
        UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider24);
        Force_Hall_Step++;
    }

    /// <summary>
    /// Called directly from step 31. It shows highlight 11 with its message and moves the step to
    /// 32.
    /// </summary>
    void InvokUseThings()
    {
        SetGuiderHallActive(11);
        SetHallGuiderMessage(true, false, UIGlobal.GetMessageStr((int)TextForMatID.ID_4170));
        UIGlobal.PlayUniqueSE(UIGuiderGlobal.SEID_HallGuider27);
        Force_Hall_Step++;
    }

    /// <summary>
    /// Timer target scheduled at step 17. It shows highlight 19 with the hint and moves the step to
    /// 18.
    /// </summary>
    void InvokTalent()
    {
        SetGuiderHallActive(19);
        SetHallGuiderMessage(true, true, UIGlobal.GetMessageStr((int)TextForMatID.ID_4179));
        Force_Hall_Step++;
    }

    public void OnClickPublicHallMessage()
    {
        // Message-box clicks advance the walkthrough only on steps that called
        // SetHallGuiderMessage with hintActive true. Other steps must be advanced by a direct
        // OnClickGuiderHall call.
        if (!Hint.activeSelf)
            return;
        OnClickGuiderHall();
    }
}
