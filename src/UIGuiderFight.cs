/*
 * Runs the in-battle tutorial as three staged scripts (primary, middle and advanced), each driven
 * by its own step counter that moves forward one case per call. Awake finds every tutorial object
 * by name, hides it, and registers this instance in UIGuiderGlobal.guiderFight. GetFightScene then
 * reads UIGuiderGlobal.Progress, shows that stage's root and runs its first step. Later calls to
 * OnClickPublicMessage, direct or through Invoke, route to PrimaryFightGuider, OnClickMiddleGuider
 * or Guider_Advance, which change the HUD, send GuiderMessage values and increment their counter.
 * Update steers a ground arrow toward a target actor during the primary stage and toggles
 * UIGuiderControl.SetUnClickActive while a typewriter message is still on the label.
 */
using System;

using UnityEngine;
using GameEngine;
using GUIBase;
using Game;

using GUIGlobal;

/// <summary>
/// Every object looked up in Awake is dereferenced without a null check, so the scene must contain
/// all of them under these exact names, active when Awake runs.
/// </summary>
public class UIGuiderFight : MonoBehaviour
{
    /// <summary>
    /// Size of Guider_Fight_Parmary_Array, so valid highlight slots are 0 to 9.
    /// SetFightParmaryActive treats any other index, such as -1, as "hide all".
    /// </summary>
    private const byte Guider_Fight_Parmary_Count = 10;
    private const byte Guider_Fight_Middle_Count = 9;

    /// <summary>
    /// Root of the message box. Besides SetPublicMessage, Update checks its activeSelf so that a
    /// hidden box releases the click blocker.
    /// </summary>
    private  GameObject PublicMessage = null;
    private  UILabel PublicMessageLabel = null;
    private  GameObject PublicPanel = null;
    /// <summary>
    /// The two optional icons beside the message. Only the sprite overloads of SetPublicMessage
    /// show them; the plain overload hides their whole panel.
    /// </summary>
    private  UISprite[] PublicSprite = new UISprite[2];
    /// <summary>
    /// Stage roots indexed 0 primary, 1 middle, 2 advanced, matching the index that GetFightScene
    /// passes to SetGuildActive.
    /// </summary>
    private  GameObject[] GuiderArray = new GameObject[3];
    /// <summary>
    /// Per-step highlights of the primary stage, filled in a fixed order in Awake.
    /// PrimaryFightGuider and its helpers refer to them by slot number, so reordering the Awake
    /// lookups changes which highlight each step shows.
    /// </summary>
    private  GameObject[] Guider_Fight_Parmary_Array = new GameObject[Guider_Fight_Parmary_Count];
  
    /// <summary>
    /// A counter holds the number of the next case to run, not the one on screen. Each handler
    /// switches on it and then increments it, so after case 0 runs the value is 1.
    /// </summary>
    private  byte mGuider_Fight_Parmary_Step = 0;
    private  byte mGuider_Fight_Middle_Step = 0;
    private  byte mGuider_Fight_Advance_Step = 0;

    private GameObject FightFmBox = null;
    private UISprite FightPublicBox = null;
    /// <summary>
    /// Refreshed every frame in Update from the message label. The plain and two-icon
    /// SetPublicMessage overloads add a new TypewriterEffect only while this is null.
    /// </summary>
    private TypewriterEffect effect = null;
    private GameObject NewPlayerPicture = null;
    private UILabel GuiderStrNotice = null;
    private GameObject GuiderStrNotice2 = null;
    private GameObject LearnSkill = null;
    private GameObject LeftMenuBox = null;
    private GameObject MiddlePlayerpicture = null;
    private GameObject DragMap = null;
    private GameObject CloseMap = null;
    private GameObject AdvanceTask = null;
    private GameObject TaskOffSet = null;
    private UILabel Task = null;
    private UILabel TaskProgress = null;
    private UILabel TaskReward = null;
    private GameObject HandleTitle = null;
    private GameObject HandleNotice = null;
    private GameObject ChooseIcon = null;
    private GameObject StickButton = null;
    private GameObject TouchButton = null;
    private GameObject StickModel = null;
    private GameObject ClickModel = null;
    private GameObject StickLabel = null;
    private GameObject TouchLabel = null;
    private GameObject AgainGuildMessage = null;
    private CommonAlert AgainGuildAlert = null;
    private GameObject GuiderDoSkillUseJoyStick = null;
    private GameObject SimpleDoSkill = null;
    /// <summary>
    /// Guards the two confirm handlers. It is cleared when a mode is confirmed and set again in
    /// ChooseHandleFinished once the stick preview tween has ended, so a second confirm during the
    /// tween is ignored.
    /// </summary>
    private bool IsChooseMoveFinished = true;

    /// <summary>
    /// The setter writes the value as given with no range check. A caller can therefore move the
    /// stage to any step, and the next PrimaryFightGuider call runs that case, or the empty default
    /// case above 37.
    /// </summary>
    public byte Guider_Fight_Parmary_Step
    {
        get
        {
            return mGuider_Fight_Parmary_Step;
        }
        set
        {
            mGuider_Fight_Parmary_Step = value;
        }
    }

    /// <summary>
    /// The same pattern as the primary property. Values 9 to 13 have no case in OnClickMiddleGuider
    /// and fall to its default.
    /// </summary>
    public byte Guider_Fight_Middle_Step
    {
        get
        {
            return mGuider_Fight_Middle_Step;
        }
        set
        {
            mGuider_Fight_Middle_Step = value;
        }
    }

    /// <summary>
    /// Read by Guider_Advance to decide whether to show the green "done" colour first; only steps 0
    /// to 5 have cases in AdvanceTaskNext.
    /// </summary>
    public byte Guider_Fight_Advance_Step
    {
        get
        {
            return mGuider_Fight_Advance_Step;
        }
        set
        {
            mGuider_Fight_Advance_Step = value;
        }
    }
    /// <summary>
    /// GameObject.Find returns only active objects. Each object is therefore looked up before
    /// anything below hides it, and the SetActive(false) calls come after the matching lookups.
    /// </summary>
    private void Awake()
    {
        PublicMessage = GameObject.Find("Guider_Fight_Message");
        PublicMessageLabel = GameObject.Find("Messag_Label_Message").GetComponent<UILabel>();

        PublicPanel = GameObject.Find("SpritePanel");
        PublicSprite[0] = PublicPanel.transform.FindChild("Sprite1").GetComponent<UISprite>();
        PublicSprite[1] = PublicPanel.transform.FindChild("Sprite2").GetComponent<UISprite>();

        GuiderArray[0] = GameObject.Find("Guider_Fight_Parmary");
        GuiderArray[1] = GameObject.Find("Guider_Fight_Middle");
        GuiderArray[2] = GameObject.Find("Guider_Fight_Advance");


        FightFmBox = GameObject.Find("GuiderFmBox");
        FightPublicBox = GameObject.Find("PublicBox").GetComponent<UISprite>();
        NewPlayerPicture = GameObject.Find("GuiderPicture");
        GuiderStrNotice = GameObject.Find("GuiderStrNotice").GetComponent<UILabel>();
        GuiderStrNotice2 = GameObject.Find("GuiderStrNotice2");

        LearnSkill = GameObject.Find("Guider_Fight_ClickSkill");

        MiddlePlayerpicture = GameObject.Find("GuiderMiddlePicture");

        LeftMenuBox = GameObject.Find("MenuBox");
        // Starts hidden. During the middle stage, SetPublicTopLeftMenu shows it and slides it
        // between its three positions.
        LeftMenuBox.SetActive(false);

        // SecondSkill is declared near the end of the class. Its field initializer runs before
        // Awake, so the three-slot array already exists here.
        SecondSkill[0] = GameObject.Find("Guider_Fight_ShowManSkill");
        SecondSkill[1] = GameObject.Find("Guider_Fight_ShowConsume");
        SecondSkill[2] = GameObject.Find("Guider_Fight_ShowEye");

        Guider_Fight_Parmary_Array[0] = GameObject.Find("Guider_Fight_AttackButton");
        Guider_Fight_Parmary_Array[1] = GameObject.Find("Guider_Fight_ChangeTarget");
        Guider_Fight_Parmary_Array[2] = GameObject.Find("Guider_Fight_ClickScene");
        Guider_Fight_Parmary_Array[3] = GameObject.Find("Guider_Fight_LearnSkillOne");
        Guider_Fight_Parmary_Array[4] = GameObject.Find("Guider_Fight_UseSkillOne");
        Guider_Fight_Parmary_Array[5] = GameObject.Find("Guider_Fight_BackHome");
        Guider_Fight_Parmary_Array[6] = GameObject.Find("Guider_Fight_ClickFightShop");
        Guider_Fight_Parmary_Array[7] = GameObject.Find("Guider_Fight_BuyRecEquip");
        Guider_Fight_Parmary_Array[8] = GameObject.Find("Guider_ChooseHandle");

        // Children of the control-mode chooser in slot 8, used by the choose and confirm handlers
        // at the end of the class.
        HandleTitle = Guider_Fight_Parmary_Array[8].transform.FindChild("HandleTitle").gameObject;
        HandleNotice = Guider_Fight_Parmary_Array[8].transform.FindChild("HandleNotice").gameObject;
        ChooseIcon = Guider_Fight_Parmary_Array[8].transform.FindChild("ChooseIcon").gameObject;

        StickModel = Guider_Fight_Parmary_Array[8].transform.FindChild("HandleStick").gameObject;
        ClickModel = Guider_Fight_Parmary_Array[8].transform.FindChild("HandleClick").gameObject;
        StickButton = Guider_Fight_Parmary_Array[8].transform.FindChild("Button_Stick").gameObject;
        TouchButton = Guider_Fight_Parmary_Array[8].transform.FindChild("Button_Touch").gameObject;
        StickLabel = StickModel.transform.FindChild("Label").gameObject;
        TouchLabel = ClickModel.transform.FindChild("Label").gameObject;

        Guider_Fight_Parmary_Array[9] = GameObject.Find("Guider_Fight_UseStick");


     
        // Looked up by the same name as GuiderDoSkillUseJoyStick further down, so both fields
        // refer to one object. UseSkillOne shows it, Update blinks it and primary case 19 hides
        // it.
        SimpleDoSkill = GameObject.Find("Guider_Fight_DoSkillOneByJoytick");

        DragMap = GameObject.Find("Guider_Fight_DragMap");
        DragMap.SetActive(false);

        CloseMap = GameObject.Find("Guider_Fight_CloseMap");
        CloseMap.SetActive(false);

        // Found by the same name as GuiderArray[2], so SetGuildActive(2) and AdvanceTaskNext both
        // toggle this one stage root.
        AdvanceTask = GameObject.Find("Guider_Fight_Advance");

        TaskOffSet = AdvanceTask.transform.FindChild("GuiderTaskOffSet").gameObject;

        Task = TaskOffSet.transform.FindChild("Task").GetComponent<UILabel>();
        TaskProgress = TaskOffSet.transform.FindChild("Progress").GetComponent<UILabel>();
        TaskReward = TaskOffSet.transform.FindChild("Reward").GetComponent<UILabel>();

        AgainGuildMessage = GameObject.Find("AgainMessage");
        GuiderDoSkillUseJoyStick = GameObject.Find("Guider_Fight_DoSkillOneByJoytick");

        AgainGuildAlert = AgainGuildMessage.GetComponent<CommonAlert>();

        // Index -1 matches no entry, so this call, like SetGuildActive(-1) below, deactivates
        // every entry.
        SetSceondSkillActive(-1);
        LearnSkill.SetActive(false);

        GuiderStrNotice2.SetActive(false);

        GuiderStrNotice.gameObject.SetActive(false);
        
        NewPlayerPicture.SetActive(false);
        MiddlePlayerpicture.SetActive(false);
        
        // Besides hiding the message, this call also turns FightFmBox on, because every
        // SetPublicMessage overload activates it.
        SetPublicMessage(false, string.Empty);
        ChooseIcon.SetActive(false);
        StickButton.SetActive(false);
        TouchButton.SetActive(false);
        GuiderDoSkillUseJoyStick.SetActive(false);

        AgainGuildMessage.SetActive(false);

        // Registers this instance so other classes can reach it through
        // UIGuiderGlobal.guiderFight, for example to call the public step methods.
        GUIGlobal.UIGuiderGlobal.guiderFight = this;

        SetGuildActive(-1);
    }

    /// <summary>
    /// Shows only the root at index and hides the other two. Any index outside 0 to 2 hides all
    /// three.
    /// </summary>
    private void SetGuildActive(int index)
    {
        for (int i = 0; i < GuiderArray.Length; i++)
        {
            if (i == index)
            {
                GuiderArray[i].SetActive(true);
            }
            else
            {
                GuiderArray[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Entry point for a stage. It sets up the stage named by UIGuiderGlobal.Progress and runs its
    /// first step. Progress values not listed here do nothing.
    /// </summary>
    public void GetFightScene()
    {
        switch (UIGuiderGlobal.Progress)
        {
            // Shares the primary setup. OnClickPublicMessage has no case for this value, however,
            // so no primary step runs from that call.
            case GuiderProgress.GUIDER_FORCEN_ROOM:     //强制进入非强引导房间
            case GuiderProgress.GUIDER_PRIMARY_FIGHT:
                Guider_Fight_Parmary(-1);
                FightPublicBox.enabled = false;
                SetGuildActive(0);
                OnClickPublicMessage();
                            
                break;
            case GuiderProgress.GUIDER_MIDDLE_FIGHT:
                SetGuildActive(1);
                FightPublicBox.enabled = false;

                OnClickMiddleGuider();
                break;

            case GuiderProgress.GUIDER_ADVANCED_FIGHT:
                SetGuildActive(2);
                FightPublicBox.enabled = false;

                OnClickPublicMessage();
                break;
        }
    }

    /// <summary>
    /// Clone created by SetWayPoint at primary step 0 and destroyed in OnDestroy. Update moves it
    /// only while the arrow flag is on and TargetActor is set.
    /// </summary>
    private GameObject Arrow = null;
    /// <summary>
    /// x is the arrow's width and z its full length. Update compares the distance to the target
    /// against this z (50) to pick a shortened length.
    /// </summary>
    private Vector3 DefaultArrowScale = new Vector3(45.0f, 0.0f, 50.0f);
    private bool mIsShowArrow = false;
    private bool IsShowArrow
    {
        get
        {
            return mIsShowArrow;
        }
        set
        {
            mIsShowArrow = value;
        }
    }

    /// <summary>
    /// Shows only the highlight at Index and hides the other nine. Passing -1 hides all of them.
    /// </summary>
    private void SetFightParmaryActive(int Index)
    {
        for (int i = 0; i < Guider_Fight_Parmary_Array.Length; i++)
        {
            if (i == Index)
            {
                Guider_Fight_Parmary_Array[i].SetActive(true);
            }
            else
            {
                Guider_Fight_Parmary_Array[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Moves the battle HUD out of the way for the primary stage, then shows message 4100. In the
    /// loop, i runs 0 to 5: the i&lt;2 branch moves both man-skill slots, i&lt;4 moves four skill
    /// slots, and i&lt;6 holds for every i, so six menu entries move.
    /// </summary>
    public void HideParmaryUI()
    {
        // Only fightingscene is null-checked. When it is null the HUD is left where it is, but the
        // message and highlight reset below still run.
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveAttackButton(true);
            GUIGlobal.UIGlobal.fightingscene.MoveConsume(true);
            GUIGlobal.UIGlobal.fightingscene.MoveMap(true);
            GUIGlobal.UIGlobal.fightingscene.MoveSetViewButton(false);
            GUIGlobal.UIGlobal.fightingscene.SetVolume(false);
            GUIGlobal.UIGlobal.mapUI.SetMapTabActive(false);
            GUIGlobal.UIGlobal.fightingHero.SetGameTimeTitlePos(true);
            for (int i = 0; i < 6; i++)
            {
                if (i < 2)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveManSkill(true, i);
                }
                if (i < 4)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveSkill(true, i);
                }
                if (i < 6)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(true, i);
                }
            }
        }
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4100));
        Guider_Fight_Parmary(-1);
    }
    public void ShowDestroyBase()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4101));
        Guider_Fight_Parmary(-1);
    }

    /// <summary>
    /// Called from primary case 4 after the control mode has been saved. Joystick mode highlights
    /// slot 9 and sets stick show way 1. Touch mode highlights slot 2. Each branch shows a
    /// different top notice and voice clip.
    /// </summary>
    public void ShowStepMove()
    {
        if (PlayerConfig.IsJotStick)
        {
            Guider_Fight_Parmary(9);

            SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4122));
            //设置物理摇杆
            GUIGlobal.UIGlobal.SetStickShowWay(1);

            GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider22);
        }
        else
        {
            SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4101));
            Guider_Fight_Parmary(2);

            GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider3);
        }
        
    }

    /// <summary>
    /// Runs 2 s after primary case 5 through Invoke("MoveMyBuildOne"). Invoke finds methods by
    /// string, so renaming this without updating the string stops the call.
    /// </summary>
    private void MoveMyBuildOne()
    {
        Guider_Fight_Parmary(-1);
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4116));

        GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider4);
    }

    public void KillFirstTarget()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4103));
        Guider_Fight_Parmary(-1);
    }
    
    /// <summary>
    /// Passes false, the opposite of the value HideParmaryUI uses for the same button, to undo that
    /// move.
    /// </summary>
    public void ShowAttackButton()
    {
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveAttackButton(false);
        }        
    }

    /// <summary>
    /// Invoked by name 0.5 s after primary case 10, so the change-target highlight in slot 1
    /// appears after the attack button has moved.
    /// </summary>
    public void GuiderChooseTarget()
    {
        Guider_Fight_Parmary(1);
    }

    /// <summary>
    /// Called by case 11 once auto-targeting has run. It replaces slot 1 with the attack-button
    /// highlight in slot 0.
    /// </summary>
    public void GuiderAttackTarget()
    {
        Guider_Fight_Parmary(0);
    }

    public void GuiderMoveFront()
    {
        Guider_Fight_Parmary(-1);
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4105));
    }

    public void KillMoreUseSkill()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4106));
    }

    /// <summary>
    /// Invoked by name 0.3 s after primary case 17, and only in touch mode. It moves skill slot 0
    /// back with false.
    /// </summary>
    public void LearnSkillOne()
    {
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveSkill(false, 0);
        }
    }

    /// <summary>
    /// Touch mode replaces the current highlight with slot 4. Joystick mode instead shows the
    /// joystick skill hint and hides only slot 3, which case 17 had shown, leaving the other slots
    /// untouched.
    /// </summary>
    public void UseSkillOne()
    {
        if (!PlayerConfig.IsJotStick)
        {
            Guider_Fight_Parmary(4);
        }
        else
        {
            GuiderDoSkillUseJoyStick.SetActive(true);
            Guider_Fight_Parmary_Array[3].SetActive(false);
           
        }
    }

    public void MoveTwoFront()
    {
        Guider_Fight_Parmary(-1);
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4107));
    }

    public void ShowOtherDefenTower()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4108));
    }

    public void PlayerBack()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4109));
    }

    public void AttackBackSolider()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4110));
    }

    public void DesOneTower()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4111));
    }

    public void GuiderPlayerBackHome()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4112));
    }
    /// <summary>
    /// Invoked 0.3 s after primary case 28. It moves menu entry 5 and waits another 0.7 s before
    /// InvokBackHome shows slot 5, so the highlight appears about 1 s after case 28.
    /// </summary>
    public void GuiderClickBackHome()
    {
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(false, 5);
        }        
        Invoke("InvokBackHome", 0.7f);
        FightFmBox.SetActive(true);
    }
    /// <summary>
    /// Target of Invoke("InvokBackHome"). The string must match the method name.
    /// </summary>
    private void InvokBackHome()
    {
        Guider_Fight_Parmary(5);
    }

    public void GuiderPlayerBuy()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4114));
    }
    /// <summary>
    /// Same timing as GuiderClickBackHome, but for menu entry 2 and highlight slot 6.
    /// </summary>
    public void GuiderClickShopButton()
    {
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(false, 2);
        }
        
        Invoke("InvokBuyEquip", 0.7f);
        FightFmBox.SetActive(true);
    }
    private void InvokBuyEquip()
    {
        Guider_Fight_Parmary(6);
    }

    /// <summary>
    /// Called by primary case 31 to highlight slot 7.
    /// </summary>
    public void GuiderClickRecEquip()
    {
        Guider_Fight_Parmary(7);
    }

    public void GuiderDesMainBase()
    {
        Guider_Fight_Parmary(-1);
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4115));
    }

    /// <summary>
    /// A top notice line separate from the message box. Callers clear it by passing false with an
    /// empty string.
    /// </summary>
    public void SetPublicStrNotice(bool active, string str)
    {
        GuiderStrNotice.gameObject.SetActive(active);
        GuiderStrNotice.text = str;
    }

    /// <summary>
    /// Both calls restart the object's one TweenAlpha. The zero-duration call sets alpha to 1 at
    /// once, and the second fades it from 1 to 0 over one second while the new text is shown.
    /// </summary>
    public void SetPublickStrNotice2(bool active, string str)
    {
        TweenAlpha.Begin(GuiderStrNotice2, 0, 1);
        UILabel temp = GuiderStrNotice2.GetComponent<UILabel>();

        TweenAlpha.Begin(GuiderStrNotice2, 1, 0);
        temp.text = str;
        GuiderStrNotice2.SetActive(active);
    }
    /// <summary>
    /// Places the learn-skill pointer on one of four upgrade positions. Index 1 snaps there; 2 to 4
    /// tween there in 0.1 s from the previous spot. Any other index, or active false, only sets
    /// visibility. Touch layout keeps x at -120 and steps y down by 70 from 350 to 140. Joystick
    /// layout follows a curve from (-315,100) to (-90,320).
    /// </summary>
    private void LearnAllSkill(bool active, int index)
    {
        LearnSkill.SetActive(active);

        if (!PlayerConfig.IsJotStick)
        {
            if (active)
            {
                switch (index)
                {
                    case 1:
                        LearnSkill.transform.localPosition = new Vector3(-120, 350, 0);

                        break;
                    case 2:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-120, 280, 0));
                        break;

                    case 3:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-120, 210, 0));
                        break;
                    case 4:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-120, 140, 0));
                        break;
                    default:
                        break;

                }
            }
        }
        else
        {
            if (active)
            {
                switch (index)
                {
                    case 1:
                        LearnSkill.transform.localPosition = new Vector3(-315, 100, 0);

                        break;
                    case 2:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-270, 200, 0));
                        break;

                    case 3:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-190, 270, 0));
                        break;
                    case 4:
                        TweenPosition.Begin(LearnSkill, 0.1f, new Vector3(-90, 320, 0));
                        break;
                    default:
                        break;

                }
            }
        }
        
    }
    /// <summary>
    /// Sets the text, shows or hides the box and turns FightFmBox on every time. A caller that
    /// wants the box off must call FightFmBox.SetActive(false) after this, as several steps do. A
    /// TypewriterEffect is added only when showing while the cached effect is null, and the icon
    /// panel is hidden.
    /// </summary>
    public void SetPublicMessage(bool active, string message)
    {
        PublicMessageLabel.text = message;
        PublicMessage.SetActive(active);
        FightFmBox.SetActive(true);
        if (active && effect == null)
        {
            PublicMessageLabel.gameObject.AddComponent < TypewriterEffect>();
        }

        PublicPanel.SetActive(false);
    }
    /// <summary>
    /// Unlike the other overloads, this one checks the label for a TypewriterEffect directly
    /// instead of using the cached field. It shows icon 0 with the given sprite and position and
    /// turns icon 1 off.
    /// </summary>
    public void SetPublicMessage(bool active, string message, bool sprite, string name, Vector3 pos)
    {
        TypewriterEffect temp = PublicMessageLabel.gameObject.GetComponent<TypewriterEffect>();

        PublicMessageLabel.text = message;
        PublicMessage.SetActive(active);
        FightFmBox.SetActive(true);
        if (active && temp == null)
        {
            PublicMessageLabel.gameObject.AddComponent<TypewriterEffect>();
        }
        PublicPanel.SetActive(true);

        PublicSprite[0].enabled = sprite;
        PublicSprite[0].spriteName = name;
        PublicSprite[0].transform.localPosition = pos;

        PublicSprite[1].enabled = false;
    }

    /// <summary>
    /// Two-icon form used by primary case 9 and GuiderConsume. Each icon gets its own enable flag,
    /// sprite name and local position.
    /// </summary>
    public void SetPublicMessage(bool active, string message, bool sprite1, bool sprite2, string sprite1Name, string sprite2Name, Vector3 Sprite1Pos, Vector3 Sprite2Pos)
    {
        PublicMessageLabel.text = message;
        PublicMessage.SetActive(active);
        FightFmBox.SetActive(true);
        if (active && effect == null)
        {
            PublicMessageLabel.gameObject.AddComponent<TypewriterEffect>();
        }
        PublicPanel.SetActive(true);

        PublicSprite[0].enabled = sprite1;
        PublicSprite[0].spriteName = sprite1Name;
        PublicSprite[0].transform.localPosition = Sprite1Pos;

        PublicSprite[1].enabled = sprite2;
        PublicSprite[1].spriteName = sprite2Name;
        PublicSprite[1].transform.localPosition = Sprite2Pos;
    }
    /// <summary>
    /// Public so it can be wired to a click handler. In this class it is also called by
    /// GetFightScene and, 1.5 s after a control mode is confirmed, through Invoke in
    /// ChooseHandleFinished.
    /// </summary>
    public void OnClickPublicMessage()
    {
        switch (UIGuiderGlobal.Progress)
        {
            case GuiderProgress.GUIDER_PRIMARY_FIGHT:
                PrimaryFightGuider();
                break;
            case GuiderProgress.GUIDER_MIDDLE_FIGHT:

                OnClickMiddleGuider();

                break;

            case GuiderProgress.GUIDER_ADVANCED_FIGHT:


                Guider_Advance();
                break;
        }
    }

    #region 
    
    

    /// <summary>
    /// Runs one primary step per call. Before the switch it picks the intro picture atlas and the
    /// stick and touch preview sprites from the channel check. If GetAtlas returns null the picture
    /// keeps its current atlas, though the preview sprite names still change. Each case does its UI
    /// work and increments the counter, so steps advance strictly one call at a time except at case
    /// 8.
    /// </summary>
    public void PrimaryFightGuider()
    {
        UISprite IntroSprite = NewPlayerPicture.GetComponent<UISprite>();
        UISprite TempSpriteStick = StickModel.transform.FindChild("Sprite").GetComponent<UISprite>();
        UISprite TempSpriteTouch = ClickModel.transform.FindChild("Sprite").GetComponent<UISprite>();

        if (SDKManager.IsXiaomiChannel())
        {
            UIAtlas TempIntroAtlas = GUIGlobal.PublicUI.GetAtlas("MiNewPlayerGuider");
            if (TempIntroAtlas != null)
            {
                IntroSprite.atlas = TempIntroAtlas;
                IntroSprite.spriteName = "NewGuider";
            }

            TempSpriteStick.spriteName = "MiStick";
            TempSpriteTouch.spriteName = "MiClick";
        }
        else
        {
            UIAtlas TempIntroAtlas = GUIGlobal.PublicUI.GetAtlas("NewPlayerGuider");
            if (TempIntroAtlas != null)
            {
                IntroSprite.atlas = TempIntroAtlas;
                IntroSprite.spriteName = "NewGuider";
            }

            TempSpriteStick.spriteName = "Stick";
            TempSpriteTouch.spriteName = "Click";
        }       

        // Clears the message before each step, so a step that shows no message leaves the box
        // hidden. FightFmBox is still switched on by this call.
        SetPublicMessage(false, string.Empty);
        switch (mGuider_Fight_Parmary_Step)
        {
            // First step: moves the HUD away, clears UIGuiderGlobal.BuyEquip, detaches the main
            // actor's no-action handler (added back in case 25) and creates the arrow clone.
            case 0:
                HideParmaryUI();
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGuiderGlobal.BuyEquip = false;
                // fightingscene is used here without the null check that the helper methods apply.
                GUIGlobal.UIGlobal.fightingscene.GuideSetShortcut();
                GameGloble.MainActor.onNoneAction -= GameGloble.OnMainActorNoneAction;
                SetWayPoint();

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider1);

               
                break;

            // Shows message 4102 and calls SetView(false) before the intro picture in case 2.
            case 1:
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4102));

                GUIGlobal.UIGlobal.fightingscene.SetView(false);
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider2);
                break;

            case 2:
                NewPlayerPicture.SetActive(true);
                FightFmBox.SetActive(true);
                mGuider_Fight_Parmary_Step++;
                IsShowArrow = false;
                break;

            // Shows the control-mode chooser in slot 8. The confirm buttons at the end of the
            // class trigger the next call, which runs case 4 once ChooseHandleFinished fires.
            case 3:
                SetFightParmaryActive(8);
                FightFmBox.SetActive(true);
                mGuider_Fight_Parmary_Step++;
                NewPlayerPicture.SetActive(false);
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider21);
                break;

            // Runs after the player confirms a mode. It copies the joystick choice into
            // IsUseSimpleAttackHandle, saves the config, aims the arrow at role 36 with no offset
            // and starts the move step.
            case 4:
                //UI数据修改
                if (PlayerConfig.IsJotStick)
                {
                    PlayerConfig.IsUseSimpleAttackHandle = true;
                }
                else
                {
                    PlayerConfig.IsUseSimpleAttackHandle = false;
                }
                PlayerConfig.SaveConfig();




                TargetActor = FindTargetActor(36);
                TargetOffst = new Vector3(0.0f, 0.0f, 0.0f);
                IsShowArrow = true;
                FightFmBox.SetActive(false);
                ShowStepMove();                
                SetPublicMessage(false, string.Empty);
                mGuider_Fight_Parmary_Step++;
                // Needed again because the SetPublicMessage call two lines up turned FightFmBox
                // back on.
                FightFmBox.SetActive(false);
                break;
            case 5:
                // Clears the move notice and shows the next message 2 s later through
                // MoveMyBuildOne.
                SetPublicStrNotice(false, string.Empty);
                Invoke("MoveMyBuildOne", 2.0f);
                mGuider_Fight_Parmary_Step++;
                break;

            case 6:
                TargetActor = FindTargetActor(36);
                // Offsets the aim point by 50 on each axis. Update overwrites the y of the end
                // point with the arrow's height, so only the x and z offsets move the aim.
                TargetOffst = new Vector3(50.0f, 50.0f, 50.0f);
                IsShowArrow = true;
                FightFmBox.SetActive(false);
                mGuider_Fight_Parmary_Step++;

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_MOVEPOSONE);

                
                break;

            // Clears the arrow target and offset, so Update hides the arrow from the next frame.
            case 7:
                TargetActor = null;
                IsShowArrow = false;
                TargetOffst = new Vector3(0.0f, 0.0f, 0.0f);
                KillFirstTarget();
                mGuider_Fight_Parmary_Step++;

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider5);
                break;

            // Targets role 3 without turning the arrow flag on. In joystick mode the counter is
            // incremented twice, so the next call skips case 9, the two-icon attack message, and
            // goes straight to case 10.
            case 8:
                TargetActor = FindTargetActor(3);
                mGuider_Fight_Parmary_Step++;
                

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_SHOWONESOLIDER);

                if (PlayerConfig.IsJotStick)
                {
                    mGuider_Fight_Parmary_Step++;
                }
                break;

            case 9:
                GameGloble.MainActor.CancelActionAndSendCancelAction(false);

                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4104), true, true, "AttackDown", "AttackHeroDown", new Vector3(-73.0f, 100.0f, 0.0f), new Vector3(-73.0f, 50.0f, 0.0f));
                mGuider_Fight_Parmary_Step++;
                break;

            // Places the change-target highlight for the current layout, brings in the attack
            // button (a second variant in joystick mode) and shows the slot 1 highlight 0.5 s
            // later.
            case 10:
                if (!PlayerConfig.IsJotStick)
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4147));
                    Guider_Fight_Parmary_Array[1].transform.localPosition = new Vector3(-518, 155, 0);
                }
                else
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4213));
                    Guider_Fight_Parmary_Array[1].transform.localPosition = new Vector3(-550, 120, 0);
                }
                
              
                if (!PlayerConfig.IsJotStick)
                {
                    ShowAttackButton();
                }
                else
                {
                    if (GUIGlobal.UIGlobal.fightingscene != null)
                    {
                        GUIGlobal.UIGlobal.fightingscene.MoveAttackButtonTwo(false);
                    }
                }
              


                mGuider_Fight_Parmary_Step++;
                Invoke("GuiderChooseTarget", 0.5f);

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider6);

                break;

            // Cancels the current action and lets auto-targeting choose a target before the attack
            // highlight is placed, so the highlight points at an attack that will use that target.
            case 11:
                if (!PlayerConfig.IsJotStick)
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4148));
                    Guider_Fight_Parmary_Array[0].transform.localPosition = new Vector3(-628, 215, 0);
                    
                }
                else
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4214));
                    Guider_Fight_Parmary_Array[0].transform.localPosition = new Vector3(-540, 210, 0);
                }

               

                GameGloble.MainActor.CancelActionAndSendCancelAction(false);
                GUIGlobal.UIGlobal.GUIAutoFindTarget();

                GuiderAttackTarget();
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider7);
                break;

            // Starts the attack on the chosen target, clears every highlight and sends the
            // kill-target message.
            case 12:
                SetPublicStrNotice(false, string.Empty);
                GUIGlobal.UIGlobal.GUIAttackTarget();
                Guider_Fight_Parmary(-1);
                mGuider_Fight_Parmary_Step++;

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_KILLTARGETONE);
                
                break;

            case 13:
                FightFmBox.SetActive(false);
                GuiderMoveFront();
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider8);
                break;

            // Aims the arrow at role 39. The offset is left as case 7 set it, which is zero.
            case 14:
                FightFmBox.SetActive(false);
                TargetActor = FindTargetActor(39);
                IsShowArrow = true;
                Guider_Fight_Parmary(-1);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_MOVEPOSTWO);
                mGuider_Fight_Parmary_Step++;
                break;

            case 15:
                FightFmBox.SetActive(false);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_SHOWFOURSOLIDER);
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider9);
                break;

            // Clears the arrow and shows the next message 0.2 s later through KillMoreUseSkill.
            case 16:
                TargetActor = null;
                IsShowArrow = false;
             
                Invoke("KillMoreUseSkill", 0.2f);
                mGuider_Fight_Parmary_Step++;
                GameGloble.MainActor.CancelActionAndSendCancelAction(true);

               
                break;

            // Touch mode slides skill slot 0 in after 0.3 s. Joystick mode refreshes the skill
            // positions and info instead. Both then place the learn highlight in slot 3 for the
            // layout and show it.
            case 17:
                SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4149));
                if (!PlayerConfig.IsJotStick)
                {
                    Invoke("LearnSkillOne", 0.3f);

                    Guider_Fight_Parmary_Array[3].transform.localPosition = new Vector3(-520, 450, 0);
                    
                }
                else
                {
                    GUIGlobal.UIGlobal.fightingSkill.InsSkillPos();
                    GUIGlobal.UIGlobal.fightingSkill.UpdateSkillInfo();
                    
                    Guider_Fight_Parmary_Array[3].transform.localPosition = new Vector3(-715, 200, 0);

                   
                }
                
                 Guider_Fight_Parmary(3);

               
                mGuider_Fight_Parmary_Step++;
                GameGloble.MainActor.CancelActionAndSendCancelAction(true);

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider10);
                break;

            // Learns skill 0 through GUIOnLearnSkill and shows the use-skill hint for the current
            // mode. It also sets UIGuiderControl.IsUseSkill.
            case 18:
                if (!PlayerConfig.IsJotStick)
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4150));
                }
                else
                {
                    SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4215));
                }
                FightFmBox.SetActive(false);
                GUIGlobal.UIGlobal.GUIOnLearnSkill(0);
                UseSkillOne();
                mGuider_Fight_Parmary_Step++;
                UIGuiderControl.IsUseSkill = true;
              
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider11);
                break;

            // Ends the use-skill step. It hides the joystick hint that Update was blinking while
            // the counter read 19, then sends the second kill message.
            case 19:
                SetPublicStrNotice(false, string.Empty);
                FightFmBox.SetActive(false);
                GuiderDoSkillUseJoyStick.SetActive(false);
                Guider_Fight_Parmary(-1);
                mGuider_Fight_Parmary_Step++;

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_KILLTARGETTWO);
                
                break;

            // In touch mode all four skill slots move with false. The learn pointer then starts at
            // upgrade position 1.
            case 20:
                SetPublicMessage(false, string.Empty);
                FightFmBox.SetActive(true);
                if (!PlayerConfig.IsJotStick) 
                {
                    if (GUIGlobal.UIGlobal.fightingscene != null)
                    {
                        GUIGlobal.UIGlobal.fightingscene.MoveSkill(false, 0);
                        GUIGlobal.UIGlobal.fightingscene.MoveSkill(false, 1);
                        GUIGlobal.UIGlobal.fightingscene.MoveSkill(false, 2);
                        GUIGlobal.UIGlobal.fightingscene.MoveSkill(false, 3);
                    }                
                }
                
                SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4151));
                LearnAllSkill(true, 1);
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider12);
                break;

            // Cases 21 to 24 each learn one skill index and move the pointer on: 21 learns 0 and
            // moves to position 2, 22 learns 1 and moves to 3, 23 learns 2 and moves to 4. Case 24
            // learns 3 and hides the pointer.
            case 21:
                SetPublicMessage(false, string.Empty);
                GUIGlobal.UIGlobal.GUIOnLearnSkill(0);
                LearnAllSkill(true, 2);
                mGuider_Fight_Parmary_Step++;
                break;
            case 22:
                GUIGlobal.UIGlobal.GUIOnLearnSkill(1);
                LearnAllSkill(true, 3);
                mGuider_Fight_Parmary_Step++;
                break;
            case 23:
                GUIGlobal.UIGlobal.GUIOnLearnSkill(2);
                LearnAllSkill(true, 4);
                mGuider_Fight_Parmary_Step++;
                break;
            case 24:
                LearnAllSkill(false, 0);
                GUIGlobal.UIGlobal.GUIOnLearnSkill(3);
                SetPublicStrNotice(false, string.Empty);


                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4152));

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider13);

                mGuider_Fight_Parmary_Step++;
                break;

            case 25:
                SetPublicMessage(false, string.Empty);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_SHOWFOURTEAMSOLIDER);

                mGuider_Fight_Parmary_Step++;

                // Adds back the no-action handler removed in case 0.
                GameGloble.MainActor.onNoneAction += GameGloble.OnMainActorNoneAction;            

                break;

            case 26:
                FightFmBox.SetActive(false);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_KILLFOURTEAMSOLIDER);

                mGuider_Fight_Parmary_Step++;
                break;

            case 27:
              
                GuiderPlayerBackHome();
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider14);

                break;

            // Starts the chain GuiderClickBackHome (0.3 s), then InvokBackHome (0.7 s later),
            // ending with highlight slot 5.
            case 28:
                Invoke("GuiderClickBackHome", 0.3f);
                mGuider_Fight_Parmary_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider15);
                break;

            // Triggers the return home directly and sends MESSAGE_BACKHOME. fightingscene is not
            // null-checked here.
            case 29:
                GUIGlobal.UIGlobal.fightingscene.OnClickGoBackHome();
                Guider_Fight_Parmary(-1);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_BACKHOME);

                mGuider_Fight_Parmary_Step ++;
               
                
                
                break;

            case 30:
                GuiderPlayerBuy();
                if (GUIGlobal.UIGlobal.fightingscene != null)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(false, 2);
                }             
                FightFmBox.SetActive(true);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_BUYEQUIP);

                mGuider_Fight_Parmary_Step++;

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider16);
                break;

            // Sets UIGuiderGlobal.BuyEquip back to true after case 0 cleared it, and highlights
            // the recommended-equipment button in slot 7.
            case 31:
                mGuider_Fight_Parmary_Step++;
                GuiderClickRecEquip();

                GUIGlobal.UIGuiderGlobal.BuyEquip = true;
                FightFmBox.SetActive(true);
                SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4117));

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider17);
                break;

            case 32:
                SetPublicStrNotice(false, string.Empty);
                GuiderDesMainBase();
                GUIGlobal.UIGlobal.fightingscene.OnClickRecommendEquipButton();
                
               
              
                mGuider_Fight_Parmary_Step++;

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider18);
                break;

            // Moves the camera to role 39 if it exists and shows the next message after 1.2 s. The
            // arrow flag is still off from case 16, so no arrow shows during this camera move.
            case 33:
                Guider_Fight_Parmary(-1);
                mGuider_Fight_Parmary_Step++;
                TargetActor = FindTargetActor(39);
                if (TargetActor != null)
                {
                    Game.GameGloble.mainCamera.MoveToTargetAndKeep(TargetActor.transform.position);
                }
                Invoke("ShowOtherDefenTower", 1.2f);
                Game.TowerAttackHintManager.FindAllTower();

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider19);
                break;

            // Cancels the camera move started in case 33, aims the arrow at role 39 again and sets
            // UIGuiderControl.IsGetHp.
            case 34:
                TargetActor = FindTargetActor(39);
                IsShowArrow = true;
                Game.GameGloble.mainCamera.CancelMoveTo();
                mGuider_Fight_Parmary_Step++;
                FightFmBox.SetActive(false);
                UIGuiderControl.IsGetHp = true;

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_MOVEBASEPOS);

                break;

            case 35:
                TargetActor = FindTargetActor(38);
                IsShowArrow = true;
                AttackBackSolider();
                Game.TowerAttackHintManager.FindAllTower();
                mGuider_Fight_Parmary_Step++;


                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_NewGuider20);
                break;

            case 36:
                SetPublicMessage(false, string.Empty);
                FightFmBox.SetActive(false);
                Guider_Fight_Parmary(-1);
                TargetActor = FindTargetActor(39);
                IsShowArrow = true;
                mGuider_Fight_Parmary_Step++;
                break;

            // The last step has no increment, so every further call repeats it and AllGuiderStep
            // stays at 237.
            case 37:
                Guider_Fight_Parmary(-1);
                break;

            default:

                break;
        }
        // Progress value for the primary stage: 200 plus the next step. With the shown cases it
        // runs from 201 to 237, for example 206 after case 5 runs.
        UIGuiderGlobal.AllGuiderStep = 200 + mGuider_Fight_Parmary_Step;
    }

    #endregion

    #region 
    /// <summary>
    /// Index 1 snaps the box to VectorZero, and 2 and 3 tween it to x 60 and 120 in 0.1 s. Any
    /// other index, such as the 0 used when hiding, leaves the position alone.
    /// </summary>
    private void SetPublicTopLeftMenu(bool active, int index)
    {
        LeftMenuBox.SetActive(active);
        switch (index)
        {
            case 1:
                LeftMenuBox.transform.localPosition = GUIGlobal.UIGlobal.VectorZero;
                break;
            case 2:
                TweenPosition.Begin(LeftMenuBox, 0.1f, new Vector3(60, 0, 0));
                break;
            case 3:
                TweenPosition.Begin(LeftMenuBox, 0.1f, new Vector3(120, 0, 0));
                break;
        }
    }
    /// <summary>
    /// Menu entries 2 and 5 move with false and the other four with true. The second loop runs i
    /// from 0 to 4, but only i 0 and 1 pass the check, so it moves just the two man-skill slots.
    /// </summary>
    private void HideMiddleUI()
    {
        if (GUIGlobal.UIGlobal.fightingscene != null)
        {
            GUIGlobal.UIGlobal.fightingscene.MoveConsume(true);
            GUIGlobal.UIGlobal.fightingscene.MoveMap(true);
            GUIGlobal.UIGlobal.fightingscene.MoveTab(true);
            GUIGlobal.UIGlobal.fightingscene.MoveSetViewButton(false);
            for (int i = 0; i < 6; i++)
            {
                if (i == 2 || i == 5)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(false, i);
                }
                else
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(true, i);
                }
            }
            for (int i = 0; i < 5; i++)
            {
                if (i < 2)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveManSkill(true, i);
                }
            }
        }
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4130));
    }
    
    /// <summary>
    /// Shows only the highlight at index; -1 hides all three.
    /// </summary>
    private void SetSceondSkillActive(int index)
    {
        for (int i = 0; i < SecondSkill.Length; i++)
        {
            if (i == index)
            {
                SecondSkill[i].SetActive(true);
            }
            else
            {
                SecondSkill[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Invoked by name 0.5 s after middle case 4, once the top-left menu has been shown.
    /// </summary>
    private void GuiderMenu()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4131), true, "Chat_ChatButton", new Vector3(-120, 100, 0));
    }
    /// <summary>
    /// Runs one middle step per call, following the same pattern as the primary stage, and sets
    /// AllGuiderStep to 300 plus the next step. Case 8 adds 6 instead of 1, and case 17 does not
    /// increment at all, so the step after 17 is chosen by IsGuiderAgain.
    /// </summary>
    private void OnClickMiddleGuider()
    {
        SetPublicMessage(false, string.Empty);
        switch (mGuider_Fight_Middle_Step)
        {
            case 0:
                FightFmBox.SetActive(false);
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4025));
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider1);
                break;
            case 1:
                FightFmBox.SetActive(false);
                mGuider_Fight_Middle_Step++;
                break;
            // Clears IsSecondSkillMove until case 16 sets it again. It also requests the channel's
            // middle-stage resources, whose atlas case 3 reads.
            case 2:
                GUIGlobal.UIGuiderGlobal.IsSecondSkillMove = false;
                HideMiddleUI();
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider2);
                if (!SDKManager.IsXiaomiChannel())
                {
                    GUIGlobal.PublicUI.LoadMoreResources("MiddleGuider", null);
                }
                else
                {
                    GUIGlobal.PublicUI.LoadMoreResources("MiMiddleGuider", null);
                }
               
                break;
            // If GetAtlas returns null because the resources are not there yet, the picture is
            // still shown with its current atlas.
            case 3:
                MiddlePlayerpicture.SetActive(true);

                UISprite MiddleSprite = MiddlePlayerpicture.GetComponent<UISprite>();

                if (SDKManager.IsXiaomiChannel())
                {
                    UIAtlas TempMiddleAtlas = GUIGlobal.PublicUI.GetAtlas("MiMiddleGuider");

                    if (TempMiddleAtlas != null)
                    {
                        MiddleSprite.atlas = TempMiddleAtlas;
                        MiddleSprite.spriteName = "MiddleGuiderSprite";
                    }
                }
                else
                {
                    UIAtlas TempMiddleAtlas = GUIGlobal.PublicUI.GetAtlas("MiddleGuider");

                    if (TempMiddleAtlas != null)
                    {
                        MiddleSprite.atlas = TempMiddleAtlas;
                        MiddleSprite.spriteName = "MiddleGuiderSprite";
                    }
                }                
                mGuider_Fight_Middle_Step++;
                break;
            // Moves every menu entry with false and snaps the left menu box to its first position.
            // The chat-button message follows after 0.5 s.
            case 4:
                MiddlePlayerpicture.SetActive(false);
                if (GUIGlobal.UIGlobal.fightingscene != null)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        GUIGlobal.UIGlobal.fightingscene.MoveMenuUI(false, i);
                    }
                }               
                SetPublicTopLeftMenu(true, 1);
                Invoke("GuiderMenu", 0.5f);
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider3);
                break;
            case 5:
                SetPublicTopLeftMenu(true, 2);
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4141), true, "FightingShop", new Vector3(-120, 100, 0));
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider4);
                break;
            // Hides the left menu box, moves the map with false and shows the drag-map highlight
            // 0.5 s later through GuiderMap.
            case 6:
                FightFmBox.SetActive(false);
                SetPublicTopLeftMenu(false, 0);
                SetPublicMessage(false, string.Empty);
                if (GUIGlobal.UIGlobal.fightingscene != null)
                {
                    GUIGlobal.UIGlobal.fightingscene.MoveMap(false);
                }
                Invoke("GuiderMap", 0.5f);
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider5);
                break;
            case 7:
                SetPublicMessage(false, string.Empty);
                mGuider_Fight_Middle_Step++;
                FightFmBox.SetActive(false);
                break;
            case 8:
                SetPublicStrNotice(true, GUIGlobal.UIGlobal.GetMessageStr(4143));
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider12);
                CloseMap.SetActive(true);
                DragMap.SetActive(false);
                // Jumps from 8 to 14, so the next call runs case 14 and AllGuiderStep reads 314.
                mGuider_Fight_Middle_Step += 6;
                break;
            // Closes the map, moves both man-skill slots with false, shows second-skill highlight
            // 0 and its message after 0.5 s.
            case 14:
                GUIGlobal.UIGlobal.mapUI.OnClickCloseMap();
                CloseMap.SetActive(false);
                GUIGlobal.UIGlobal.fightingscene.MoveManSkill(false, 0);
                GUIGlobal.UIGlobal.fightingscene.MoveManSkill(false, 1);
                SetPublicTopLeftMenu(false, 0);
                SetPublicStrNotice(false, string.Empty);
                SetSceondSkillActive(0);
                Invoke("GuiderManSkill", 0.5f);
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider6);
                break;
            case 15:
                SetSceondSkillActive(1);
                GUIGlobal.UIGlobal.fightingscene.MoveConsume(false);
                Invoke("GuiderConsume", 0.5f);
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider7);
                break;
            case 16:
                SetSceondSkillActive(2);
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4137), true, "30101", new Vector3(-120, 110, 0));
                mGuider_Fight_Middle_Step++;
                UIGuiderGlobal.IsSecondSkillMove = true;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider8);
                break;
            // Opens the again/next alert and leaves the counter at 17. IsGuiderAgain then picks
            // the next step.
            case 17:
                SetSceondSkillActive(-1);
                FightFmBox.SetActive(false);
                Guider_MiddleAgain();
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider9);
                break;

            case 18:
                FightFmBox.SetActive(false);
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4138));
                mGuider_Fight_Middle_Step++;
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider10);
                break;
          
            case 19:
                FightFmBox.SetActive(false);
               
                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_MOVEOUTMYBASE);

                mGuider_Fight_Middle_Step++;
                break;
            // Sends two messages in this one step, so both events are registered before the next
            // message is shown.
            case 20:
                FightFmBox.SetActive(false);

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_STARTFIGHT);
                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_ONETOWERDES);

                mGuider_Fight_Middle_Step++;
                break;
            case 21:
                FightFmBox.SetActive(false);
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4139));
                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider13);
                mGuider_Fight_Middle_Step++;
                break;

            case 22:
                FightFmBox.SetActive(false);
                
                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_MAINBASEDES);

                mGuider_Fight_Middle_Step++;
                break;

            case 23:
                SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4140));
                mGuider_Fight_Middle_Step++;

                GUIGlobal.UIGlobal.PlayUniqueSE(GUIGlobal.UIGuiderGlobal.SEID_MiddleGuider11);
                break;

            case 24:
                FightFmBox.SetActive(false);
                mGuider_Fight_Middle_Step++;
                break;
            default:



                break;
        }

        // With the shown cases this runs from 301 to 325, except while the alert holds it at 317.
        UIGuiderGlobal.AllGuiderStep = 300 + mGuider_Fight_Middle_Step;
    }

    private void Guider_MiddleAgain()
    {
        AgainGuildAlert.OpenMessageWindow();
    }

    public void OnClickMiddleGuiderNext()
    {
        IsGuiderAgain(false);
    }

    public void OnClickMiddleGuiderAgain()
    {
        IsGuiderAgain(true);
    }

    /// <summary>
    /// Again resets the counter to 2, so the stage replays from HideMiddleUI. Next moves it from 17
    /// to 18. Either way the alert closes and the chosen step runs at once.
    /// </summary>
    private void IsGuiderAgain(bool Again)
    {
        if (Again)
        {
            mGuider_Fight_Middle_Step = 2;
        }
        else
        {
            mGuider_Fight_Middle_Step++;
        }
        AgainGuildAlert.CloseMessageWindow();
        OnClickMiddleGuider();
    }
    /// <summary>
    /// Invoked by name 0.5 s after middle case 6. Case 8 later swaps the drag highlight for the
    /// close-map highlight.
    /// </summary>
    private void GuiderMap()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4132));
        DragMap.SetActive(true);
    }
    private void GuiderSkill()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4133));
    }
    private void GuiderManSkill()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4135));
    }
    #endregion



    /// <summary>
    /// For steps 0 and 1 the next task loads at once. From step 2 on, the finished task turns green
    /// and the next loads 2 s later. Example: at step 2 the first task turns green, and 2 s later
    /// AdvanceTaskNext resets the colour and loads task 1.
    /// </summary>
    public void Guider_Advance()
    {
        SetPublicMessage(false, string.Empty);
        FightFmBox.SetActive(false);
        if (mGuider_Fight_Advance_Step > 1)
        {
            ChangeTaskColor(1);
            Invoke("AdvanceTaskNext", 2.0f);
        }
        else
        {
            AdvanceTaskNext();
        }
        // Set on every advance call, so IsSecondSkillMove stays true for the whole advanced stage.
        UIGuiderGlobal.IsSecondSkillMove = true;
    }
    /// <summary>
    /// Case 0 hides the stage root that GetFightScene just showed. Cases 1 to 5 show it and load
    /// task index step minus 1, and index 4 hides it again. Steps above 5 only reset the colour.
    /// </summary>
    private void AdvanceTaskNext()
    {
        ChangeTaskColor(0);
        switch (mGuider_Fight_Advance_Step)
        {
            case 0:
                mGuider_Fight_Advance_Step++;
                AdvanceTask.SetActive(false);

                break;
            case 1:
                AdvanceTask.SetActive(true);
                UpdateAdvanceTask(0);
                mGuider_Fight_Advance_Step++;

                break;
            case 2:
                AdvanceTask.SetActive(true);
                UpdateAdvanceTask(1);
                mGuider_Fight_Advance_Step++;

                break;
            case 3:
                AdvanceTask.SetActive(true);
                UpdateAdvanceTask(2);
                mGuider_Fight_Advance_Step++;

                break;
            case 4:
                AdvanceTask.SetActive(true);
                UpdateAdvanceTask(3);
                mGuider_Fight_Advance_Step++;
               
                break;
            case 5:
                AdvanceTask.SetActive(true);
                UpdateAdvanceTask(4);
                mGuider_Fight_Advance_Step++;

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the labels with a task text, a fixed starting progress and a reward, then sends the
    /// GuiderMessage for that task. UpdateTaskProgress later replaces the progress text. Index 4
    /// hides the panel.
    /// </summary>
    private void UpdateAdvanceTask(int Index)
    {
        switch (Index)
        {
            case 0:
                Task.text = GUIGlobal.UIGlobal.GetMessageStr(4187);
                TaskProgress.text = "0/15";
                TaskReward.text = "500";

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_TASK_KILLSOLIDER);

                break;
            case 1:
                Task.text = GUIGlobal.UIGlobal.GetMessageStr(4188);
                TaskProgress.text = "0/15";
                TaskReward.text = "1000";

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_TASK_KILLNATURE);

                break;
            case 2:
                Task.text = GUIGlobal.UIGlobal.GetMessageStr(4189);
                TaskProgress.text = "0/2";
                TaskReward.text = "1500";

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_TASK_GETBUFF);

                break;
            case 3:
                Task.text = GUIGlobal.UIGlobal.GetMessageStr(4190);
                TaskProgress.text = "0/3";
                TaskReward.text = "2000";

                UIGuiderGlobal.FightMessage(GuiderMessage.MESSAGE_TASK_DESBUILD);

                break;
            case 4:
                AdvanceTask.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the progress text as given, so the caller formats the value, like the "0/15" start
    /// values.
    /// </summary>
    public void UpdateTaskProgress(string progress)
    {
        TaskProgress.text = progress;
    }
    /// <summary>
    /// 0 sets all three labels white and 1 sets them green. Other values change nothing.
    /// </summary>
    private void ChangeTaskColor(int index)
    {
        switch (index)
        {
            case 0:
                Task.color = Color.white;
                TaskProgress.color = Color.white;
                TaskReward.color = Color.white;
                break;
            case 1:
                Task.color = Color.green;
                TaskProgress.color = Color.green;
                TaskReward.color = Color.green;
                break;
        }
    }
    /// <summary>
    /// Invoked by name 0.5 s after middle case 15. It places two icons 90 units apart at x 95 and
    /// 185.
    /// </summary>
    private void GuiderConsume()
    {
        SetPublicMessage(true, GUIGlobal.UIGlobal.GetMessageStr(4136), true, true, "21101", "22101", new Vector3(95, 100, 0), new Vector3(185, 100, 0));
    }

    /// <summary>
    /// Loads the arrow prefab, then reuses the same variable for the instantiated clone. Every call
    /// creates another clone, and Arrow keeps only the latest one.
    /// </summary>
    private void SetWayPoint()
    {
        Arrow = GUIConsole.GetUIPrefab("UIGuiderArrow");
        Arrow = (GameObject)Instantiate(Arrow);
        Arrow.name = "UIGuiderArrow";
        Arrow.transform.localScale = DefaultArrowScale;
    }
    /// <summary>
    /// Returns the actor with this role id, or null. When the actor exists, the lookup runs twice.
    /// </summary>
    private GameEngine.ActorController FindTargetActor(int ID)
    {
        if (ActorManager.FindActorByRoleID(ID) != null)
        {
            return ActorManager.FindActorByRoleID(ID);
        }
        else
        {
            return null;
        }

    }
    /// <summary>
    /// The actor the arrow points at. While it is null, Update hides the arrow.
    /// </summary>
    private GameEngine.ActorController TargetActor = null;
    /// <summary>
    /// Added to the target's position to get the aim point. Its y has no effect, because Update
    /// replaces the end point's height.
    /// </summary>
    private Vector3 TargetOffst = Vector3.zero;
    /// <summary>
    /// Countdown used to blink the joystick skill hint. It restarts at 1 s on each cycle.
    /// </summary>
    private float SimpleDoSKillTime = 1.0f;

    /// <summary>
    /// The arrow logic runs only in the primary stage. The click blocker and the skill-hint blink
    /// below run every frame.
    /// </summary>
    private void Update()
    {
        if (UIGuiderGlobal.Progress == GuiderProgress.GUIDER_PRIMARY_FIGHT)
        {

            if (mIsShowArrow && TargetActor != null && Game.GameGloble.MainActor != null)
            {

                Arrow.SetActive(true);

                // The arrow starts 10 units back on x and z and 1.5 units above the main actor.
                Vector3 StartPos = new Vector3(-10.0f, 1.5f, -10.0f) + Game.GameGloble.MainActor.transform.position;
                Vector3 EndPos = TargetActor.transform.position + TargetOffst;

                Arrow.transform.position = StartPos;
                // Flattens the end point to the arrow's height, so LookAt turns the arrow only
                // horizontally.
                EndPos.y = Arrow.transform.position.y;
                Arrow.transform.LookAt(EndPos);


                // The z length shrinks with distance, and the texture y scale shrinks with it.
                // Example with z 50: at distance 20 (at most 30) the length is 15 and the scale
                // 0.3; at 40 (at most 50) it is 32.5 and 0.65; beyond 50 the full length and scale
                // are used.
                float distance = Vector3.Distance(EndPos, StartPos);
                Vector3 D_Scale = DefaultArrowScale;
                if (distance <= DefaultArrowScale.z * 0.6f)
                {
                    D_Scale.z *= 0.3f;
                    Arrow.transform.localScale = D_Scale;

                    Arrow.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(1.0f, 0.3f);
                }
                else if (distance <= DefaultArrowScale.z)
                {
                    D_Scale.z *= 0.65f;
                    Arrow.transform.localScale = D_Scale;
                    Arrow.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(1.0f, 0.65f);
                }
                else
                {
                    Arrow.transform.localScale = DefaultArrowScale;
                    Arrow.transform.GetChild(0).renderer.material.mainTextureScale = new Vector2(1.0f, 1.0f);
                }
            }
            else if (Arrow != null)
            {
                Arrow.SetActive(false);
            }
        }

        effect = PublicMessageLabel.gameObject.GetComponent<TypewriterEffect>();    //判断对白是否结束 是返回空对象
        if (effect != null)
        {
            UIGuiderControl.SetUnClickActive(true);
        }
        else
        {
            UIGuiderControl.SetUnClickActive(false);
        }

        // A hidden message box overrides the result above, so a typewriter left on a hidden label
        // does not keep clicks blocked.
        if (!PublicMessage.activeSelf)
        {
            UIGuiderControl.SetUnClickActive(false);
        }

        // Active only while the primary counter reads 19 (case 18 has run, case 19 not yet) in
        // joystick mode. The hint stays up for 1 s, hides once the timer passes 0, and reappears
        // with the timer reset to 1 when it drops below -2, giving about 1 s on and 2 s off per
        // cycle.
        if (PlayerConfig.IsJotStick && mGuider_Fight_Parmary_Step == 19)
        {
            SimpleDoSKillTime -= Time.deltaTime;

            if (SimpleDoSKillTime < 0.0f && SimpleDoSkill != null)
            {
                SimpleDoSkill.SetActive(false);
            }

            if (SimpleDoSKillTime < -2.0f && !SimpleDoSkill.activeSelf)
            {
                SimpleDoSkill.SetActive(true);
                SimpleDoSKillTime = 1.0f;
            }
        }
    }

    /// <summary>
    /// Resets all three counters and destroys the arrow clone created by SetWayPoint.
    /// </summary>
    public void OnDestroy()
    {
        mGuider_Fight_Parmary_Step = 0;
        mGuider_Fight_Middle_Step = 0;

        mGuider_Fight_Advance_Step = 0;

        Destroy(Arrow);
        Arrow = null;
    }

    /// <summary>
    /// Thin wrapper used by every step. -1 hides all primary highlights.
    /// </summary>
    private void Guider_Fight_Parmary(int Index)
    {
        SetFightParmaryActive(Index);
    }

    /// <summary>
    /// Set once a mode is confirmed. From then on both choose handlers return at once, and nothing
    /// in this class clears it.
    /// </summary>
    private bool IsConfirmModel = false;

    /// <summary>
    /// Only previews the choice: shows the stick button, hides its label and shows the touch label.
    /// Nothing is saved until a confirm handler runs.
    /// </summary>
    public void OnClickChooseStick()
    {
        if (IsConfirmModel)
        {
            return;
        }

        StickButton.SetActive(true);
        TouchButton.SetActive(false);

        StickLabel.SetActive(false);
        TouchLabel.SetActive(true);

       
    }

    /// <summary>
    /// Mirror of OnClickChooseStick for the touch option.
    /// </summary>
    public void OnClickChooseTouch()
    {
        if (IsConfirmModel)
        {
            return;
        }

        StickButton.SetActive(false);
        TouchButton.SetActive(true);

        StickLabel.SetActive(true);
        TouchLabel.SetActive(false);

       
    }
   
    //摇杆
    public void OnClickConfirmStickModel()
    {
        // Ignored while the previous confirm tween is still running.
        if (!IsChooseMoveFinished)
        {
            return;
        }
        ChooseHandlEffect(0);        
        IsChooseMoveFinished = false;

       
    }
    //点击
    public void OnClickConfirmTouchModel()
    {
        // Same guard as the stick confirm.
        if (!IsChooseMoveFinished)
        {
            return;
        }
        ChooseHandlEffect(1);
        IsChooseMoveFinished = false;

       
    }

    /// <summary>
    /// Three middle-stage highlights filled in Awake and shown one at a time by
    /// SetSceondSkillActive in middle cases 14 to 16.
    /// </summary>
    private GameObject[] SecondSkill = new GameObject[3];

    /// <summary>
    /// Locks the chooser, tweens both previews to the centre over 1 s and fades out the one not
    /// chosen. Index 0 saves joystick mode with the fixed stick display; any other index saves
    /// touch mode. Primary case 4 later reads this saved mode.
    /// </summary>
    private void ChooseHandlEffect(int index)
    {
        IsConfirmModel = true;
        HandleTitle.SetActive(false);
        HandleNotice.SetActive(false);

        StickButton.SetActive(false);
        TouchButton.SetActive(false);

        StickLabel.SetActive(true);
        TouchLabel.SetActive(true);

        if (index == 0)
        {
            TweenPosition.Begin(StickModel, 1.0f, GUIGlobal.UIGlobal.VectorZero);
            TweenPosition.Begin(ClickModel, 1.0f, GUIGlobal.UIGlobal.VectorZero);
            TweenAlpha.Begin(ClickModel, 1.0f, 0.0f);
           
            PlayerConfig.IsJotStick = true;
            PlayerConfig.StickWay = PlayerConfig.StickShowWay.StickShowWay_Fixed;
            PlayerConfig.SaveConfig();

        }
        else
        {
            TweenPosition.Begin(StickModel, 1.0f, GUIGlobal.UIGlobal.VectorZero);
            TweenPosition.Begin(ClickModel, 1.0f, GUIGlobal.UIGlobal.VectorZero);
            TweenAlpha.Begin(StickModel, 1.0f, 0.0f);

            PlayerConfig.IsJotStick = false;
            PlayerConfig.SaveConfig();
        }
        // Both branches start a TweenPosition on StickModel above, so this component exists. Its
        // finish event drives the next step.
        UITweener TempTween = StickModel.GetComponent<TweenPosition>();
        EventDelegate.Add(TempTween.onFinished, ChooseHandleFinished);
    }

    /// <summary>
    /// Runs when the stick preview tween ends. It shows the chosen icon, and 1.5 s later
    /// OnClickPublicMessage runs primary case 4, which reads the mode just saved. It then
    /// re-enables the confirm handlers.
    /// </summary>
    private void ChooseHandleFinished()
    {
        ChooseIcon.SetActive(true);

        Invoke("OnClickPublicMessage", 1.5f);

       
        IsChooseMoveFinished = true;
    }
}
