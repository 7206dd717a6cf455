/*
 * Handles one on-screen skill button that can also act as an aiming joystick. A press on the range
 * area records the finger and its start position, then sends the skill press, or buys a consumable
 * for slot 7. While that finger stays down, Update tracks it each frame: moving more than 15 units
 * from the start shows the joystick and sends a direction and strength, while holding still for
 * one second shows the skill description. On release the skill is either ended or released, and
 * the stick is reset. SetSkillStickActive decides from skill data and settings whether the button
 * is shown at all.
 */
using UnityEngine;
using BeldeTo;
using Game;
using GUIGlobal;

public class SkillStick : MonoBehaviour
{

    public GameObject JoyStickpos;
    public GameObject JoyStickIn;
    public GameObject JoyStickOut;
    public GameObject JoyStickRange;
    private int FingerID;
    public GameObject MouseTrans;
    public byte SkillIndex;
    private Camera MainCamera;
    public float radius;
    /// <summary>
    /// Local position of the outer ring at press time; drag offsets and the radius limit are
    /// measured from this centre.
    /// </summary>
    private Vector3 FirstClickPos = new Vector3(0, 0, 0);
    private Vector2 FirstMoveVec2 = new Vector2(0, 0);
    /// <summary>
    /// Squared distance of the finger from the centre, compared with radius squared so that no
    /// square root is needed.
    /// </summary>
    private float Length;

    private float SkillStickMovelength;
    /// <summary>
    /// Screen position of the finger at press time, used for the 15-unit threshold that turns the
    /// joystick on.
    /// </summary>
    private Vector3 FirstClickSkillPos = new Vector3(0, 0, 0);

    private bool IsPressStick = false;
    public int StickFingerID
    {
        get { return FingerID; }
    }
    private int StickShowWay;
    public int mStickShowWay
    {
        get { return StickShowWay; }
        set { StickShowWay = value; }
    }
    private bool SkillStickIsShow = false;
    private GameObject rayObj;

    /// <summary>
    /// Hold timer in seconds, reset to 1 on each press; reaching 0 while the joystick is still
    /// hidden triggers the description.
    /// </summary>
    private float PressTime = 1.0f;
    private bool IsGetSkillDescribe = false;//是否获取技能描述 1.5秒内进行了点击

    /// <summary>
    /// Two touch samples that GetOutStickPosition fills on alternate frames.
    /// </summary>
    private Vector2[] MovePos = new Vector2[2];
    private int i = -1;
    private void Start()
    {
        // Makes the range button send its message on press rather than on click.
        JoyStickRange.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;

        MainCamera = GUIBase.GUIConsole.uicamera.GetComponent<Camera>();

        MouseTrans.SetActive(false);
        JoyStickpos.SetActive(false);

        GUIGlobal.UIGlobal.skillStick = this;
    }

    //按下技能范围
    public void OnClickStickRange(GameObject Sender)
    {
        FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
        JoyStickpos.SetActive(false);
        GetMouseWorldPos(JoyStickIn, FingerID);
        // The outer ring's position becomes the stick centre for this press.
        FirstClickPos = JoyStickOut.transform.localPosition;
        FirstClickSkillPos = TouchManager.TouchPos(FingerID);
        // IsPressStick is set before the slot-7 purchase returns, so Update still tracks and
        // releases that finger.
        IsPressStick = true;
        PressTime = 1.0f;
        if (GUIGlobal.UIGlobal.fightingSkill != null)
        {
            GUIGlobal.UIGlobal.fightingSkill.SetPressSkillIndex = SkillIndex;
            GUIGlobal.UIGlobal.fightingSkill.SetlocalPressSkillIndex = SkillIndex;
        }
        // Slot 7 buys consumable 30101 when equipment can be bought, and then sends no skill
        // press.
        if (SkillIndex == 7 && GUIGlobal.UIGlobal.CanBuyEquipment)
        {
            GUIGlobal.UIGlobal.GUIOnClickBuyConsume(30101);
            return;
        }
        GUIGlobal.UIGlobal.GUIOnDoSkillPress(SkillIndex, FingerID);
    }

    private void Update()
    {
        if (JoyStickRange.activeSelf)
        {
            JoyStickRange.SetActive(true);
        }
        if (IsPressStick && TouchManager.Pressed(FingerID))
        {
            //按下摇杆
            CountMouseMovePos();
            GetMouseWorldPos(MouseTrans, FingerID); // 鼠标位置
            GetPointLength();                       // 鼠标移动长度
            GetOutStickPosition(JoyStickIn);        // 摇杆返回坐标

            PressTime -= Time.deltaTime;
            // After one second held with the joystick still hidden, the description is requested
            // once per hold, and only for slots below 7; IsGetSkillDescribe stops the request from
            // repeating every frame.
            if (PressTime <= 0.0f && !JoyStickpos.activeSelf)
            {
                if (!IsGetSkillDescribe)
                {
                    if (SkillIndex < 7)
                    {
                        GUIGlobal.UIRoomGlobal.GetRoomSkillID(UIGlobal.UISkills[SkillIndex].IconID, 0);//发送激活技能说明的协议
                        IsGetSkillDescribe = true;
                        if (GUIGlobal.UIGlobal.fightingSkill != null)
                        {
                            GUIGlobal.UIGlobal.fightingSkill.SetSkillDescribeActive(true);
                        }
                    }
                }
            }
            else
            {
                // Any frame before the second has passed, or while the joystick is shown, clears
                // the flag and hides the description.
                IsGetSkillDescribe = false;
                if (GUIGlobal.UIGlobal.fightingSkill != null)
                {
                    GUIGlobal.UIGlobal.fightingSkill.SetSkillDescribeActive(false);
                }
            }
        }

        if (IsPressStick && TouchManager.Release(FingerID))
        {
            //松开手指

            if (PressTime < 0.0f && !JoyStickpos.activeSelf)//按下的技能说明
            {
                GameGloble.EndSkillRange();
            }
            else
            {
                UIGlobal.GUIOnDoSkillRelease(SkillIndex, FingerID);
            }

            JoyStickpos.SetActive(false);
            if (GUIGlobal.UIGlobal.fightingSkill != null)
            {
                GUIGlobal.UIGlobal.fightingSkill.SetCancelSkillActive(false);
            }
            // Snaps the inner knob back to the ring centre.
            JoyStickIn.transform.localPosition = JoyStickOut.transform.localPosition;   // 摇杆回去
            IsPressStick = false;
            SkillStickMovelength = 0.0f;

            if (GUIGlobal.UIGlobal.fightingSkill != null)
            {
                // If no skill ended up running, the range display is ended as well.
                if (!GUIGlobal.UIGlobal.fightingSkill.IsDoSkill)
                {
                    GameGloble.EndSkillRange();
                }
            }
            if (GUIGlobal.UIGlobal.fightingSkill != null)
            {
                GUIGlobal.UIGlobal.fightingSkill.SetSkillDescribeActive(false);
            }
        }
    }

    //获取摇杆在框内的坐标点
    private void GetOutStickPosition(GameObject obj)
    {
        FirstMoveVec2.x = MouseTrans.transform.localPosition.x - FirstClickPos.x;
        FirstMoveVec2.y = MouseTrans.transform.localPosition.y - FirstClickPos.y;

        // For example, radius 100 and an offset of (120, 160) give a magnitude of 200, so t = 200
        // / 100 = 2, which is capped to 1.
        float t = FirstMoveVec2.magnitude / radius;//算出移动程度0%-100%
        if (t > 1.0f)//保证100%不再递增
        {
            t = 1.0f;
        }
        Vector2 Pos = FirstMoveVec2;
        Pos.Normalize();

        // Beyond the radius the knob is pinned to the ring edge along the drag direction. The same
        // offset normalizes to (0.6, 0.8), which places the knob at centre + (60, 80). Inside the
        // radius the knob simply follows the finger.
        if (Length > (radius * radius))
        {
            Vector2 Pos2 = new Vector2(FirstClickPos.x + radius * Pos.x, FirstClickPos.y + radius * Pos.y);
            Vector3 Pos3 = new Vector3(Pos2.x, Pos2.y, 0.0f);
            obj.transform.localPosition = Pos3;
        }
        else
        {
            GetMouseWorldPos(obj, FingerID);
        }

        // i cycles through 0, 1 and back to -1, storing the touch into MovePos[0] and MovePos[1]
        // on alternate frames.
        i++;
        if (i == 0)
        {
            MovePos[0] = TouchManager.TouchPos(FingerID);
        }
        if (i == 1)
        {
            i = -1;
            MovePos[1] = TouchManager.TouchPos(FingerID);
        }
        // Direction and strength are sent only while the joystick is shown. Screen y becomes world
        // z on the ground plane, so (0.6, 0.8) is sent as (0.6, 0, 0.8).
        if (JoyStickpos.activeSelf)
        {
            if (Mathf.Abs(MovePos[1].x - MovePos[0].x) < 1f &&
                Mathf.Abs(MovePos[1].y - MovePos[0].y) < 1f)
            {
            }

            Vector3 thePosition3;
            thePosition3.x = Pos.x;
            thePosition3.y = 0.0f;
            thePosition3.z = Pos.y;
            GUIGlobal.UIGlobal.GUIOnGetSkillStickEvent(thePosition3, t);
        }
    }

    //得到鼠标移动长度
    private void GetPointLength()
    {
        // Reads MouseTrans, so it must run after MouseTrans has been moved to the finger in the
        // same frame.
        float x = MouseTrans.transform.localPosition.x - FirstClickPos.x;
        float y = MouseTrans.transform.localPosition.y - FirstClickPos.y;
        Length = x * x + y * y;
    }

    //获得鼠标位置
    public void GetMouseWorldPos(GameObject obj, int fightID)
    {
        Vector2 PressPos = TouchManager.TouchPos(fightID);

        // 刷新手指的位置
        PressPos.x = Mathf.Clamp01(PressPos.x / (float)Screen.width);
        PressPos.y = Mathf.Clamp01(PressPos.y / (float)Screen.height);
        Vector3 clickPos = new Vector3(PressPos.x, PressPos.y, 1.0f);

        // Converts through the UI camera at depth 1.
        Vector3 WorldPos = MainCamera.ViewportToWorldPoint(clickPos);

        obj.transform.position = WorldPos;
        //粒子点击位置
        if (MainCamera.isOrthoGraphic)
        {
            WorldPos = NGUIMath.ApplyHalfPixelOffset(obj.transform.localPosition, obj.transform.localScale);
            obj.transform.localPosition = new Vector3(WorldPos.x, WorldPos.y, 0.0f);
        }
    }

    //设置
    private void SetSkillIsShow()
    {
        // If the skill is not found, SkillStickIsShow keeps its previous value.
        TySkill theSkill = Game.SkillList.FindSkill(GameUI.UIGloble.heroSkills[SkillIndex]);
        if (theSkill != null)
        {
            // For slot 3, a positive dynamic range type from fightingSkill overrides the skill's
            // RangeType before the check below.
            if (GUIGlobal.UIGlobal.fightingSkill != null && SkillIndex == 3 && GUIGlobal.UIGlobal.fightingSkill.GetRangeTypeDymation > 0)
            {
                theSkill.RangeType = GUIGlobal.UIGlobal.fightingSkill.GetRangeTypeDymation;
            }
            //瞬发开始计算摇杆的位置
            if (theSkill.RangeType == 4
            || theSkill.RangeType == 5
            || theSkill.RangeType == 6
            || theSkill.RangeType == 7
            )
            {
                SkillStickIsShow = true;

            }
            else
            {
                SkillStickIsShow = false;
            }
        }
    }

    //计算手指的距离
    private void CountMouseMovePos()
    {
        if (IsPressStick == false)
        {
            return;
        }
        float theDis = Vector2.Distance(TouchManager.TouchPos(FingerID), FirstClickSkillPos);
        SkillStickMovelength = theDis;
        // Moving more than 15 screen units from the press point switches into joystick mode, shows
        // the cancel control and hides the description.
        if (theDis > 15)
        {
            JoyStickpos.SetActive(true);
            if (GUIGlobal.UIGlobal.fightingSkill != null)
            {
                GUIGlobal.UIGlobal.fightingSkill.SetCancelSkillActive(true);
                GUIGlobal.UIGlobal.fightingSkill.SetSkillDescribeActive(false);
            }
        }
    }


    //设置技能摇杆出现
    public void SetSkillStickActive()
    {
        //做判断

        SetSkillIsShow();
        // Slots 0-3 are shown only with the simple attack handle setting, skill state 1 and an
        // aiming range type. Slot 7 is always hidden, and slots 4 and 5 are hidden while summon
        // skills exist. Other cases leave the active state unchanged.
        if (SkillIndex < 4)
        {
            if (PlayerConfig.IsUseSimpleAttackHandle && UIGlobal.UISkills[SkillIndex].State == 1 && SkillStickIsShow)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (SkillIndex == 7)
        {
            //因为非该技能
            gameObject.SetActive(false);
        }
        if (UIGlobal.CallHeroSkill.Count > 0)      // 控制技能按钮的情况下召唤物技能，取消技能摇杆
        {
            if (SkillIndex == 4 || SkillIndex == 5)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void SetSkillOutRangColor(bool cancel)
    {
        if (cancel)
        {
            JoyStickOut.GetComponent<UISprite>().spriteName = "CancelSkillStick";
        }
        else
        {
            this.JoyStickOut.GetComponent<UISprite>().spriteName = "SkillStickOut";
        }
    }
}
