/*
 * Drives the in-battle skill bar HUD. Start finds the four skill groups, their learn-up arrows,
 * cooldown sliders and labels, the two call-hero slots, the back-home slot and the three
 * consumable slots by scene object name, then registers this component on
 * GUIGlobal.UIGlobal.fightingSkill. Each frame Update reads cooldowns, skill states and item
 * counts from GUIGlobal.UIGlobal and mirrors them into slider values, countdown text, alphas and
 * slide tweens. Click handlers only record a press (finger, slot indices, hold timer). Update then
 * turns that press into a press call each frame, a release call on a short tap, or a description
 * popup after a long hold. The layout depends on PlayerConfig.IsUseSimpleAttackHandle, which
 * InsSkillPos applies and later calls read.
 */
using System;
using UnityEngine;
using GameUI;
using GameEngine;

public class FightingSkill : MonoBehaviour
{

	/// <summary>
	/// Seconds a press must be held before the description popup takes over from casting. Every
	/// press handler resets PressTime to this value.
	/// </summary>
	private const float SavedPressTime = 1.0f;

	//SkillUpButton
	private GameObject Skill1Up;
	private GameObject Skill2Up;
	private GameObject Skill3Up;
	private GameObject Skill4Up;
	private GameObject[] SkillUpArray;
	/// <summary>
	/// Per-slot tweens taken in Start from each up button and its "Sprite" child. SetSkillUpMove
	/// always plays or rewinds all three for a slot together.
	/// </summary>
	private TweenPosition[] SkillUpPosMove = new TweenPosition[4];
	private TweenScale[] SkillUpTailMove = new TweenScale[4];
	private TweenAlpha[] SkillUpTailAlpha = new TweenAlpha[4];
	
	private GameObject Skill1;
	private GameObject Skill2;
	private GameObject Skill3;
	private GameObject Skill4;
	/// <summary>
	/// Indexed by slot 0..3, in the same order as AllSkillArray and AllSkillObj, so one index
	/// addresses one skill's cooldown widgets.
	/// </summary>
	private UILabel[] CountDownArray;
	private UILabel OneCountDown;
	private UILabel TwoCountDown;
	private UILabel ThreeCountDown;
	private UILabel FourCountDown;
	private UISlider[] AllSkillArray;
	private GameObject[] AllSkillObj;
	private UILabel[] AllSkillLv = new UILabel[4];

	/// <summary>
	/// Filled by GetSkillSprite. Start calls it before the loop that reads these sprites, so that
	/// order must be kept.
	/// </summary>
	UISprite[] SkillBackground =  new UISprite[4];
	/// <summary>
	/// Overlay drawn over a skill icon while the skill can't be used. SkillCanDo toggles it and
	/// records the flag in IsCanDoSkill.
	/// </summary>
	UISprite[] SkillMpEnough = new UISprite[4];
	bool[] IsCanDoSkill = new bool[4];
	public UIAtlas HeroSkillAtlas;
	/// <summary>
	/// Tints for the SkillMpEnough overlay: red for any State other than 0, near-black when State
	/// is 0.
	/// </summary>
	private Color32 MpNotEnoughColor = new Color32(255, 0, 0, 150);
	private Color32 NotLearnSkillColor = new Color32(1, 1, 1, 150);

	/// <summary>
	/// Highlight objects that Update spins while the matching IsActive flag is set.
	/// </summary>
	GameObject[] ActiveSkillObj = new GameObject[4];
	bool[] IsActive = new bool[4];
		
	//SkillDescribe
	public GameObject SkillDescribeOffSet;
	public GameObject DesSkillFm;
	public UILabel DesSkillName;
	public UILabel DesSkillLv;
	public UILabel DesSkillConsume;
	public UILabel DesSkillRange;
	public UILabel DesSkillCoolTime;
	public UILabel DesSkillDescribe;
	
	/// <summary>
	/// isPress lasts from a press handler until release, or until the finger leaves the button.
	/// FirstPress stays set until Update sees the finger lift.
	/// </summary>
	private bool isPress = false;
	private bool FirstPress = false;
	public bool SetFristPressValue
	{
		set
		{
			FirstPress = value;
		}
	}
	
	/// <summary>
	/// Index sent to GUIOnDoSkillPress/Release and used to pick a SkillStick. It equals
	/// localPressSkillIndex except for consumables, where it is the item's own Index.
	/// </summary>
	private int PressSkillIndex = 0;
	public int SetPressSkillIndex
	{
		set
		{
			PressSkillIndex = value;
		}
	}
	
	/// <summary>
	/// Index used to read UISkills and PlayerAllSkill for the hit test and for placing the
	/// description.
	/// </summary>
	private int localPressSkillIndex = 0;
	
	public int SetlocalPressSkillIndex
	{
		set
		{
			localPressSkillIndex = value;
		}
	}
	
	/// <summary>
	/// Slots 0-3 are the skill cooling objects, 4-5 the call-hero slots, 6 back home, 7-9 the
	/// consumables. Their names are compared with the object under the finger.
	/// </summary>
	GameObject[] PlayerAllSkill = new GameObject[10];
	
	/// <summary>
	/// Home positions of Skill1..Skill4, captured in Start. The slide tweens in PassivitySkillOut
	/// and MoveInAllSkill move the groups back to them.
	/// </summary>
	Vector3[] PlayerAllSkillPos = new Vector3[4];
	
	private GameObject rayObj = null;
	
	public bool SkillOut = true;
	
	/// <summary>
	/// Counts down by Time.deltaTime while isPress is set. At zero or below, the press counts as a
	/// hold rather than a tap.
	/// </summary>
	private float PressTime = SavedPressTime;
	
	/// <summary>
	/// Ensures the description request is sent only once per hold.
	/// </summary>
	private bool IsGetSkillDescribe = false;
	
	private int FingerID = 0;
	public int UISkillFingerID
	{
		get
		{
			return FingerID;
		}
	}

	//Dynamic Handle Skill Position
	GameObject[] AllSkillTrans = new GameObject[4];
	GameObject OpenDynamicSkill;//Trigger this button will make dynamic skill handle move up or move down
	public GameObject DynamicSkillTrigger
	{
		get
		{
			return OpenDynamicSkill;
		}
	}

	GameObject Attack1Handle;
	GameObject Attack2Handle;

	private Transform mTrans;

//skill_change
	struct GameobjValue
	{
		public GameObject Obj;
		public UILabel  Count;
		public UILabel CountDown;
		public UISlider ObjSlider;
		public UISprite ObjSprite;
		public GameObject CanBuyIcon;
		public GameObject ObjCool;
	}
	/// <summary>
	/// Index 0-2 maps to 1/2/3ConsumeOffSet and to CallHeroSkillOne, CallHeroSkillTwo,
	/// BackHomeOffSet. The MoveOut flags record whether a slot is currently tweened down, so each
	/// tween starts once per change.
	/// </summary>
	GameobjValue[] AllConsumebles = new GameobjValue[3];
	GameobjValue[] AllCallHeroSkill = new GameobjValue[3];
	bool[] AllConsumebleMoveOut = new bool[3];
	bool[] AllCallHeroSkillMoveOut = new bool[3];
		
	
	/// <summary>
	/// Fixed parent positions of the four skill groups in the normal layout: x -45, with y falling
	/// in steps of 80.
	/// </summary>
	Vector3 OneSkll1Pos = new Vector3(-45f, 395f, 0);
	Vector3 OneSkill2Pos = new Vector3(-45f, 315f, 0);
	Vector3 OneSkill3Pos = new Vector3(-45f, 235f, 0);
	Vector3 OneSkill4Pos = new Vector3(-45f, 155f, 0);
	/// <summary>
	/// Tween endpoints for the up buttons, computed by InsSkillPos in the simple layout and applied
	/// by SetSkillUpMove.
	/// </summary>
	Vector3[] SkillUpMoveFormPos = new Vector3[4];
	Vector3[] SkillUpMoveToPos = new Vector3[4];
	
	GameObject[] SkillEffectOffSet = new GameObject[4];
	
	/// <summary>
	/// Slots 0-3 belong to the skill groups, 4-5 to the call-hero slots, and 6 to the first
	/// consumable slot.
	/// </summary>
	SkillStick[] AllSkillStick = new SkillStick[7];

	GameObject CancelSkillObj;

	/// <summary>
	/// Cleared while the finger is over the cancel view. MouseOutCancelSkillView decides whether it
	/// comes back.
	/// </summary>
	private bool mIsDoSkill = true;
	public bool IsDoSkill
	{
		get
		{
			return mIsDoSkill;
		}
		set
		{
			mIsDoSkill = value;
		}
	}
	void Start()
	{
		// Other code reaches this HUD through this global. OnDestroy clears it.
		GUIGlobal.UIGlobal.fightingSkill = this;
		Skill1Up = GameObject.Find("Skill1UpButton");
		Skill2Up = GameObject.Find("Skill2UpButton");
		Skill3Up = GameObject.Find("Skill3UpButton");
		Skill4Up = GameObject.Find("Skill4UpButton");
		SkillUpArray = new GameObject[]{ Skill1Up, Skill2Up, Skill3Up, Skill4Up};
		Skill1 = GameObject.Find("Slider1");
		Skill2 = GameObject.Find("Slider2");
		Skill3 = GameObject.Find("Slider3");
		Skill4 = GameObject.Find("Slider4");
		AllSkillObj = new GameObject[] {Skill1, Skill2, Skill3, Skill4};
		AllSkillArray = new UISlider[] {
			Skill1.GetComponent<UISlider>(), 
			Skill2.GetComponent<UISlider>(),
			Skill3.GetComponent<UISlider>(),
			Skill4.GetComponent<UISlider>()};

		OneCountDown = GameObject.Find("OneCountDown").GetComponent<UILabel>();
		TwoCountDown = GameObject.Find("TwoCountDown").GetComponent<UILabel>();
		ThreeCountDown = GameObject.Find("ThreeCountDown").GetComponent<UILabel>();
		FourCountDown = GameObject.Find("FourCountDown").GetComponent<UILabel>();
		CountDownArray = new UILabel[] { OneCountDown, TwoCountDown, ThreeCountDown, FourCountDown };
		
		// Each group's effect anchor, stick and tweens are found relative to its up button's
		// parent. SetSkillUpMove at the end of each iteration relies on the tweens filled just
		// above.
		for (int i = 0; i < 4; i++)
		{
			SkillEffectOffSet[i] = SkillUpArray[i].transform.parent.FindChild("SkillEffect").gameObject;
			AllSkillStick[i] = SkillUpArray[i].transform.parent.FindChild("SkillJoyStick").GetComponent<SkillStick>();
			SkillUpPosMove[i] = SkillUpArray[i].GetComponent<TweenPosition>();
			SkillUpTailMove[i] = SkillUpArray[i].transform.FindChild("Sprite").GetComponent<TweenScale>();
			SkillUpTailAlpha[i] = SkillUpArray[i].transform.FindChild("Sprite").GetComponent<TweenAlpha>();
			AllSkillTrans[i] = GameObject.Find("Skill" + (i + 1) );
			PlayerAllSkill[i] = GameObject.Find("SkillCooling" + (i + 1) );
			PlayerAllSkillPos[i] = AllSkillTrans[i].transform.localPosition;
			SkillMpEnough[i] = GameObject.Find("SlicedSprite_MpEnough" + (i + 1) ).GetComponent<UISprite>();
			AllSkillLv[i] = GameObject.Find("SkillLv" + (i + 1) ).GetComponent<UILabel>();
			SetSkillUpMove(i, GUIGlobal.UIGlobal.UISkills[i].CanLearn);
			CountDownArray[i].enabled = false;
		}
		// Must run before the next loop, which reads SkillBackground.
		GetSkillSprite();
		PlayerAllSkill[4] = GameObject.Find("CallHeroSkillOne");
		PlayerAllSkill[5] = GameObject.Find("CallHeroSkillTwo");
		PlayerAllSkill[6] = GameObject.Find("BackHomeOffSet");
		PlayerAllSkill[7] = GameObject.Find("1ConsumeOffSet");
		PlayerAllSkill[8] = GameObject.Find("2ConsumeOffSet");
		PlayerAllSkill[9] = GameObject.Find("3ConsumeOffSet");
		AllSkillStick[4] = PlayerAllSkill[4].transform.FindChild("SkillJoyStick").GetComponent<SkillStick>();
		AllSkillStick[5] = PlayerAllSkill[5].transform.FindChild("SkillJoyStick").GetComponent<SkillStick>();
		// Stick 6 comes from PlayerAllSkill[7], the first consumable. The back-home slot at index
		// 6 gets no stick.
		AllSkillStick[6] = PlayerAllSkill[7].transform.FindChild("SkillJoyStick").GetComponent<SkillStick>();

		for (int i = 0; i < 4; i++)
		{
			// Switching to OnPress makes the click handlers fire on touch down, so the hold timer
			// starts when the finger lands.
			SkillBackground[i].GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
			IsActive[i] = false;
			ActiveSkillObj[i] = GameObject.Find("SlicedSprite_SkillActive" + i);
			ActiveSkillObj[i].SetActive(false);
			AllSkillObj[i].SetActive(false);
			// Starts each skill as usable, which hides its MP overlay.
			SkillCanDo(i, true);
		}
		SetSkillDescribeActive(false);
		
			//skill_change
		AllConsumebles[0].Obj = GameObject.Find("1ConsumeOffSet");
		AllConsumebles[1].Obj = GameObject.Find("2ConsumeOffSet");
		AllConsumebles[2].Obj = GameObject.Find("3ConsumeOffSet");
		AllCallHeroSkill[0].Obj = GameObject.Find("CallHeroSkillOne");
		AllCallHeroSkill[1].Obj = GameObject.Find("CallHeroSkillTwo");
		AllCallHeroSkill[2].Obj = GameObject.Find("BackHomeOffSet");
		Attack2Handle  = GameObject.Find("SelfAttack2");
		Attack1Handle = GameObject.Find("SelfAttackOffSet");
		
		
        AllConsumebles[0].ObjCool = AllConsumebles[0].Obj.transform.FindChild("1ConsumeButton").gameObject;
        AllConsumebles[1].ObjCool = AllConsumebles[1].Obj.transform.FindChild("2ConsumeButton").gameObject;
        AllConsumebles[2].ObjCool = AllConsumebles[2].Obj.transform.FindChild("3ConsumeButton").gameObject;

        AllCallHeroSkill[0].ObjCool = AllCallHeroSkill[0].Obj.transform.FindChild("CallHeroSkillOneButton").gameObject;
        AllCallHeroSkill[1].ObjCool = AllCallHeroSkill[1].Obj.transform.FindChild("CallHeroSkillTwoButton").gameObject;
        AllCallHeroSkill[2].ObjCool = AllCallHeroSkill[2].Obj.transform.FindChild("BackHome").gameObject;

		// Call-hero cooldown widgets stay hidden until Update sees a cooldown running.
		AllCallHeroSkill[0].ObjCool.SetActive(false);
		AllCallHeroSkill[1].ObjCool.SetActive(false);
					
        AllConsumebles[0].ObjSprite = GameObject.Find("SlicedSprite_1ConsumeSprite").GetComponent<UISprite>();
        AllConsumebles[1].ObjSprite = GameObject.Find("SlicedSprite_2ConsumeSprite").GetComponent<UISprite>();
        AllConsumebles[2].ObjSprite = GameObject.Find("SlicedSprite_3ConsumeSprite").GetComponent<UISprite>();

        AllCallHeroSkill[0].ObjSprite = GameObject.Find("SlicedSprite_CallHeroSkillOneSprite").GetComponent<UISprite>();
        AllCallHeroSkill[1].ObjSprite = GameObject.Find("SlicedSprite_CallHeroSkillTwoSprite").GetComponent<UISprite>();
        AllCallHeroSkill[2].ObjSprite = GameObject.Find("SlicedSprite_BackHome").GetComponent<UISprite>();

        AllConsumebles[0].Count = AllConsumebles[0].Obj.transform.FindChild("Label_1ConsumeCount").GetComponent<UILabel>();
        AllConsumebles[1].Count = AllConsumebles[1].Obj.transform.FindChild("Label_2ConsumeCount").GetComponent<UILabel>();
        AllConsumebles[2].Count = AllConsumebles[2].Obj.transform.FindChild("Label_3ConsumeCount").GetComponent<UILabel>();
		
        AllConsumebles[0].CanBuyIcon = AllConsumebles[0].Obj.transform.FindChild("CanBuyIcon").gameObject;	
        AllConsumebles[1].CanBuyIcon = AllConsumebles[1].Obj.transform.FindChild("CanBuyIcon").gameObject;	
        AllConsumebles[2].CanBuyIcon = AllConsumebles[2].Obj.transform.FindChild("CanBuyIcon").gameObject;	
		
		AllConsumebles[0].CountDown = AllConsumebles[0].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();
        AllConsumebles[1].CountDown = AllConsumebles[1].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();
        AllConsumebles[2].CountDown = AllConsumebles[2].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();

        AllCallHeroSkill[0].CountDown = AllCallHeroSkill[0].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();
        AllCallHeroSkill[1].CountDown = AllCallHeroSkill[1].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();
        AllCallHeroSkill[2].CountDown = AllCallHeroSkill[2].Obj.transform.FindChild("CountDown").GetComponent<UILabel>();

		CancelSkillObj = GameObject.Find("CancelSkillView");


		for (int i = 0; i < 3; i++)
		{
			AllConsumebles[i].ObjSlider = AllConsumebles[i].ObjCool.GetComponent<UISlider>();
			AllCallHeroSkill[i].ObjSlider = AllCallHeroSkill[i].ObjCool.GetComponent<UISlider>();
			AllConsumebleMoveOut[i] = false;
			AllCallHeroSkillMoveOut[i] = false;					
		}
		

		PlayerConfig.SaveConfig();
		OpenDynamicSkill = GameObject.Find("OpenDynamciSkill");
		// Fills consumable icons and counts before the first frame.
		UpdatePlayerConsumebles();
		if ( PlayerConfig.IsSkillMove && !PlayerConfig.IsUseSimpleAttackHandle)
		{
			PassivitySkillOut();
		}
		
		//Simple or Normal Attack insplay
		InsSkillPos();
		SetCancelSkillActive(false);
	}
	
    void Update()
    {
		// Only the two call-hero entries are refreshed. Entry 2 is the back-home slot and is left
		// as set in Start.
		for (int i = 0; i < GUIGlobal.UIGlobal.CallHeroSkill.Count; i++)
        {
			if (i == 2)//because i set the back home set in the third
			{
				break;
			}
			if (GUIGlobal.UIGlobal.CallHeroSkill[i].CD.CurrCDTime > 0 )
            {
				if (AllCallHeroSkill[i].ObjSprite.alpha != 0)
				{
					AllCallHeroSkill[i].ObjSprite.alpha  = 0;					
				}
				if (!AllCallHeroSkill[i].ObjCool.activeSelf)
				{
					AllCallHeroSkill[i].ObjCool.SetActive(true);
				}
				
				// Remaining over maximum cooldown; for example, 30 of 60 seconds gives 0.5, so the
				// slider empties as the cooldown ends.
				AllCallHeroSkill[i].ObjSlider.value = GUIGlobal.UIGlobal.CallHeroSkill[i].CD.CurrCDTime / GUIGlobal.UIGlobal.CallHeroSkill[i].CD.MaxCDTime;
				// Seconds are shown only under 10. "F0" rounds, so 9.6 is shown as "10".
				if (GUIGlobal.UIGlobal.CallHeroSkill[i].CD.CurrCDTime < 10)
				{
					AllCallHeroSkill[i].CountDown.text = GUIGlobal.UIGlobal.CallHeroSkill[i].CD.CurrCDTime.ToString("F0");
					AllCallHeroSkill[i].CountDown.enabled = true;
				}
				else 
				{
					if (AllCallHeroSkill[i].CountDown.enabled)
					{
						AllCallHeroSkill[i].CountDown.enabled = false;
					}
				}
				SetCallHeroMove(true, i);
            }
            else
            {
				AllCallHeroSkill[i].CountDown.text = string.Empty;
				AllCallHeroSkill[i].CountDown.enabled = false;
				// Off cooldown, the icon is made visible again and the cooling overlay is hidden.
				AllCallHeroSkill[i].ObjSprite.alpha = 255;
				{
					if (AllCallHeroSkill[i].ObjCool.activeSelf)
					{
						AllCallHeroSkill[i].ObjCool.SetActive(false);
					}
				}
								
				SetCallHeroMove(false, i);
			}
        }
		
		for (int i = 0; i < GUIGlobal.UIGlobal.Consumebles.Count; i++)
		{
			// While CanBuyEquipment is true, the cooldown overlay is suppressed so the slot shows
			// as a buy button.
			if (GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime > 0 && (!GUIGlobal.UIGlobal.CanBuyEquipment ) )
            {
				AllConsumebles[i].ObjSprite.alpha = 0;
				if (!AllConsumebles[i].ObjCool.activeSelf)
				{
					AllConsumebles[i].ObjCool.SetActive(true);				
				}

				AllConsumebles[i].ObjSlider.value = GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime / GUIGlobal.UIGlobal.Consumebles[i].CD.MaxCDTime;
				SetConsumerbleMove(true, i);
            }
            else
            {
				AllConsumebles[i].CountDown.text = string.Empty;
				AllConsumebles[i].CountDown.enabled = false;
				{
					if (AllConsumebles[i].ObjCool.activeSelf)
					{
						AllConsumebles[i].ObjCool.SetActive(false);				
					}
				}
				SetConsumerbleMove(false, i);
			}
			// Countdown text is set separately for any cooldown between 0 and 10 seconds, whatever
			// the shop state.
			if (GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime <10 && GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime > 0)
			{
				AllConsumebles[i].CountDown.text = GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime.ToString("F0");
				AllConsumebles[i].CountDown.enabled = true;
			}
		}
        for (int i = 0; i < 4; i++)
        {
            // States 1 and 2 both draw the cooldown. State 1 hides AllSkillObj once the cooldown
            // ends, while state 2 keeps it active.
            if (GUIGlobal.UIGlobal.UISkills[i].State == (0x01))
            {
                if (GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime > 0)
                {
					if (SkillBackground[i].alpha != 0)
					{
						SkillBackground[i].alpha = 0;
					}
					if (!AllSkillObj[i].activeSelf)
					{
						AllSkillObj[i].SetActive(true);
					}
					if (!CountDownArray[i].enabled)
					{
						CountDownArray[i].enabled = true;
					}
						
					
                    AllSkillArray[i].value = GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime / GUIGlobal.UIGlobal.UISkills[i].CD.MaxCDTime;
                    // The "0" format rounds to whole seconds, for example 4.5 to "5" and 4.4 to
                    // "4".
                    CountDownArray[i].text = GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime.ToString("0");
                }
                else
                {
					if (SkillBackground[i].alpha != 255)
					{
						SkillBackground[i].alpha = 255;
					}
					if (AllSkillArray[i].value != 0)
					{
						AllSkillArray[i].value = 0;
					}
					if (CountDownArray[i].enabled)
					{
						CountDownArray[i].enabled = false;
					}
						
					if (AllSkillObj[i].activeSelf)
					{
						AllSkillObj[i].SetActive(false);
					}
                }
            }
            else if (GUIGlobal.UIGlobal.UISkills[i].State == (0x02) )
            {
				if (!AllSkillObj[i].activeSelf)
				{
					AllSkillObj[i].SetActive(true);
				}
                if (GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime > 0)
                {
					if (SkillBackground[i].alpha != 0)
					{
						SkillBackground[i].alpha = 0;
					}
					if (!CountDownArray[i].enabled)
					{
						CountDownArray[i].enabled = true;
					}
                    CountDownArray[i].text = GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime.ToString("0");
                    AllSkillArray[i].value = GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime / (GUIGlobal.UIGlobal.UISkills[i].CD.MaxCDTime);
                }
                else
                {
					if (SkillBackground[i].alpha != 255)
					{
						SkillBackground[i].alpha = 255;
					}
					if (AllSkillArray[i].value != 0)
					{
						AllSkillArray[i].value = 0;
					}
					if (CountDownArray[i].enabled)
					{
						CountDownArray[i].enabled = false;
					}
						

                }
            }
			// State 0 forces the overlay on with the near-black tint. Other states use red and
			// leave visibility to SkillCanDo, except that state 1 hides the overlay when
			// IsCanDoSkill is set.
			if (GUIGlobal.UIGlobal.UISkills[i].State == 0)
			{
				if (!SkillMpEnough[i].enabled)
				{
					SkillMpEnough[i].enabled = true;
				}
				SkillMpEnough[i].color = NotLearnSkillColor;
			}
			else
			{
				SkillMpEnough[i].color = MpNotEnoughColor;
			}
			
			if (GUIGlobal.UIGlobal.UISkills[i].State == 1)
			{
				if (IsCanDoSkill[i])
				{
					if (SkillMpEnough[i].enabled)
					{
						SkillMpEnough[i].enabled = false;
					}
				}
			}
        }
		
		//是否显示激活技能特效
		for (int i = 0; i < 4; i++)
		{
			if (IsActive[i])
			{
				// Spins each active highlight at 200 degrees per second.
				ActiveSkillObj[i].transform.Rotate(0, 0, 200 * Time.deltaTime);
			}
		}
		
		InsSkillStickActive();

		//按下手指松开

		if (FirstPress && TouchManager.Release(FingerID))//手指松开
		{
			FirstPress = false;	
			IsGetSkillDescribe = false;
			if (PressTime > 0)
			{
				if (isPress && GUIGlobal.UIGlobal.UISkills[localPressSkillIndex].State == 1 && GUIGlobal.UIGlobal.UISkills[localPressSkillIndex].CD.CurrCDTime <= 0 )
				{
					GUIGlobal.UIGlobal.GUIOnDoSkillRelease(PressSkillIndex, FingerID);
				}
			}
			else
			{
				SetSkillDescribeActive(false);
				Game.GameGloble.EndSkillRange();
			}
			isPress = false;
			SetCancelSkillActive(false);
		}		
		
	    //按着手指
        if (isPress)
        {
            // Held-press branch, which runs each frame until release or until the finger slides
            // off.
            PressTime -= Time.deltaTime;
			
            rayObj = UICamera.GetExistTouchCurrent(FingerID);

            if (rayObj == null)
            {
               // With nothing under the finger, Update returns here, so the consumable refresh
               // below is skipped for this frame.
               return;
            }
            
			if (GUIGlobal.UIGlobal.UISkills[localPressSkillIndex].State == 1 && GUIGlobal.UIGlobal.UISkills[localPressSkillIndex].CD.CurrCDTime <= 0)
			{
				// While held on a ready State 1 skill, the press call repeats every frame.
				GUIGlobal.UIGlobal.GUIOnDoSkillPress(PressSkillIndex, FingerID);
			}
			if (PressTime <= 0)
			{
				if (!IsGetSkillDescribe)
				{
					// After the hold time, the description data for the pressed skill's icon is
					// requested once.
					if (localPressSkillIndex < 7)//Skill Index < 7, It is a real Skill !
					{
						GUIGlobal.UIRoomGlobal.GetRoomSkillID(GUIGlobal.UIGlobal.UISkills[localPressSkillIndex].IconID, 0);
						IsGetSkillDescribe = true;
					}
				}
				
				// The popup stays only while the finger remains on the same slot. Sliding off ends
				// the press, so no cast follows on release.
				if (rayObj.name == PlayerAllSkill[localPressSkillIndex].name && localPressSkillIndex < 7)//Skill Index < 7, It is a real Skill !
				{
					SetSkillDescribeActive(true);						
				}
				else
				{
					SetSkillDescribeActive(false);
					IsGetSkillDescribe = false;	
					isPress = false;
				}
			}
			else if (rayObj != null && rayObj.name != PlayerAllSkill[localPressSkillIndex].name)
			{
				isPress = false;
				IsGetSkillDescribe = false;
			}
        }
		
		//skill_change
		if (GUIGlobal.UIGlobal.Consumebles.Count > 0)
		{
			for (int i = 0; i < GUIGlobal.UIGlobal.Consumebles.Count; i ++)

			{
				//消耗品 可购买icon
				if (GUIGlobal.UIGlobal.CanBuyEquipment && (GUIGlobal.UIGlobal.Consumebles[i].Count < 5) )
				{
					if (!AllConsumebles[i].CanBuyIcon.activeSelf)
					{
						AllConsumebles[i].CanBuyIcon.SetActive(true);
					}
				}
				else 
				{				
					if (AllConsumebles[i].CanBuyIcon.activeSelf)
					{
						AllConsumebles[i].CanBuyIcon.SetActive(false);
					}				
				}
						
				if ( GUIGlobal.UIGlobal.CanBuyEquipment ||(GUIGlobal.UIGlobal.Consumebles[i].Count >0 ) )//store hide
				{
					if (!AllConsumebles[i].Obj.activeSelf)
					{
						AllConsumebles[i].Obj.SetActive(true);				
					}				
				}
				
					
				// With no stock, no shop and no cooldown, the icon fades to transparent over 0.2
				// seconds. Because Update repeats, the slot is deactivated on a later frame, once
				// alpha falls below 0.2.
				if (!GUIGlobal.UIGlobal.CanBuyEquipment && GUIGlobal.UIGlobal.Consumebles[i].Count < 1 && GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime <= 0)
				{
					
					TweenColor.Begin(AllConsumebles[i].ObjSprite.gameObject, 0.2f , new Color32(255, 255, 255, 0));

					if ( AllConsumebles[i].ObjSprite.alpha < 0.2f)
					{
						AllConsumebles[i].Obj.SetActive(false);
					}

				}
				
				// && binds tighter than ||, so the icon is restored when (stock > 0 and off
				// cooldown) or when the shop is available.
				if ( GUIGlobal.UIGlobal.Consumebles[i].Count > 0 && GUIGlobal.UIGlobal.Consumebles[i].CD.CurrCDTime <= 0 || GUIGlobal.UIGlobal.CanBuyEquipment)
				{
					AllConsumebles[i].ObjSprite.alpha = 255;
				}
			}
		}
    }

	//Click Event
	void OnClickSkill1Up()
	{
		GUIGlobal.UIGlobal.GUIOnLearnSkill(0);
		InsSkillUpEffect(0, "uieffect_30");
	}
	void OnClickSkill2Up()
	{
		GUIGlobal.UIGlobal.GUIOnLearnSkill(1);	
		InsSkillUpEffect(1, "uieffect_30");
	}
	void OnClickSkill3Up()
	{
		GUIGlobal.UIGlobal.GUIOnLearnSkill(2);	
		InsSkillUpEffect(2, "uieffect_30");
	}
	void OnClickSkill4Up()
	{
		GUIGlobal.UIGlobal.GUIOnLearnSkill(3);	
		InsSkillUpEffect(3, "uieffect_30");
	}
	/// <summary>
	/// A new press is ignored while another is held. Otherwise it restarts the hold timer and
	/// records which slot and finger own the press.
	/// </summary>
	void OnClickSkillOne(GameObject Sender)//SkillEvent
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.SkillOne;
		localPressSkillIndex = (int)GUIEnum.PressIndex.SkillOne;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	
	void OnClickSkillTwo(GameObject Sender)
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.SkillTwo;
		localPressSkillIndex = (int)GUIEnum.PressIndex.SkillTwo;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	
	void OnClickSkillThree(GameObject Sender)
	{
		
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.SkillThree;
		localPressSkillIndex = (int)GUIEnum.PressIndex.SkillThree;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	
	void OnClickSkillFour(GameObject Sender)
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.SkillFour;
		localPressSkillIndex = (int)GUIEnum.PressIndex.SkillFour;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}

	/// <summary>
	/// Every iteration loads the same atlas prefab, because the name depends only on HeroID. If it
	/// is null, the method returns and leaves the remaining slots and HeroSkillAtlas unchanged.
	/// </summary>
	public void LoadSkillPrefab(int HeroID)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject obj = ResourceManager.sharedManager.GetPrefab(Game.RoleList.GetSkillPrefabName(Game.HeroList.GetRoleID((ushort)HeroID)));
			if (obj == null)
			{
				return;
			}
			SkillBackground[i].atlas = obj.GetComponent<UIAtlas>();
			SkillBackground[i].spriteName = GUIGlobal.UIGlobal.UISkills[i].IconID.ToString();
			SetSkillSprite(i);
		}
		HeroSkillAtlas = SkillBackground[0].atlas;
	}

	/// <summary>
	/// Fills SkillBackground from SlicedSprite_Skill1..4.
	/// </summary>
	public void GetSkillSprite() {
		for (int i = 0; i < 4; i++)
		{
			SkillBackground[i] = GameObject.Find("SlicedSprite_Skill" + (i + 1) ).GetComponent<UISprite>();
		}
	}
	
	/// <summary>
	/// Returns the range type chosen by the last SetSkillSprite(int, int) call whose index was
	/// below 4.
	/// </summary>
	public byte GetRangeTypeDymation
	{
		get
		{
			return rangeType;
		}
	}
	private byte rangeType = 0;
	private Vector3 pos;
	/// <summary>
	/// Sets the icon and maps three specific icon IDs to fixed range types, with 0 for all others.
	/// An index of 4 or more changes neither the sprite nor rangeType.
	/// </summary>
	public void SetSkillSprite(int Index, int IconID)
	{
		if (Index < 4)
		{
			SkillBackground[Index].spriteName = IconID.ToString();
			if (IconID == 5311)
			{
				rangeType = 5;
			}
			else if (IconID == 5321)
			{
				rangeType = 1;
			}
			else if (IconID == 5331)
			{
				rangeType = 4;
			}
			else
			{
				rangeType = 0;
			}
		}
	}

	private void SetSkillSprite(int Index)
	{
		if (Index < 4)
		{
			SkillBackground[Index].spriteName = GUIGlobal.UIGlobal.UISkills[Index].IconID.ToString();
		}
	}
	

	/// <summary>
	/// Re-syncs the up buttons. A skill in State 0 shows a full slider with its label enabled. A
	/// cooldown of exactly 0 clears both. Any other cooldown is left to Update. The skill groups
	/// are then re-laid out if skill moving is enabled.
	/// </summary>
	public void UpdateSkillInfo()
	{
		for (int i = 0; i < 4; i ++)
		{
			SetSkillUpMove(i, GUIGlobal.UIGlobal.UISkills[i].CanLearn);
			if (GUIGlobal.UIGlobal.UISkills[i].State == 0)
			{
				AllSkillArray[i].value = 1;
				CountDownArray[i].enabled = true;
			}
			else if (GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime == 0)
			{
				AllSkillArray[i].value = 0;
				CountDownArray[i].enabled = false;
			}
		}
		if ( PlayerConfig.IsSkillMove && !PlayerConfig.IsUseSimpleAttackHandle)
		{
			PassivitySkillOut();
		}
	}	

	/// <summary>
	/// Writes one level label per slot and expects UISkills to hold at least as many entries as
	/// AllSkillLv.
	/// </summary>
	public void UpdateSkillLv()
	{
		for (int i = 0; i < AllSkillLv.Length; i++)
		{
			AllSkillLv[i].text = GUIGlobal.UIGlobal.UISkills[i].SkillLv.ToString();
		}
	}
	
	/// <summary>
	/// Lights the first lv sprites; for example, lv 2 with five sprites gives Yes, Yes, No, No, No.
	/// </summary>
	private void SetSkillLvLight(byte lv, UISprite[] skillSprite)
	{
		for (int i = 0; i < skillSprite.Length; i ++)
		{
			if (i < lv)
			{
				skillSprite[i].spriteName = "SkillLvYes";
			}
			else
			{
				skillSprite[i].spriteName = "SkillLvNo";
			}
		}
	}

	/// <summary>
	/// 设置当前技能是否可以释放
	/// </summary>
	/// <param name='Enable'>
	/// Is a enable.
	/// </param>
	public void SkillCanDo(int SkillIndex, bool Enable)
	{
		IsCanDoSkill[SkillIndex] = Enable;
		SkillMpEnough[SkillIndex].enabled = !Enable;
	}

	/// <summary>
	/// Actives the skill show.技能图标活动区域
	/// </summary>
	/// <param name='SkillIndex'>
	/// Skill index.
	/// </param>
	/// <param name='isShow'>
	/// If set to <c>true</c> is show.
	/// </param>
	/// <param name='isActive'>
	/// If set to <c>true</c> is active.
	/// </param>
	public void ActiveSkillShow(int SkillIndex, bool isShow, bool isActive)
	{
		if (isShow)
		{
			ActiveSkillObj[SkillIndex].SetActive(isShow);
			IsActive[SkillIndex] = isActive;
		}
		else
		{
			ActiveSkillObj[SkillIndex].SetActive(false);
			IsActive[SkillIndex] = false;
		}
	}
	
	/// <summary>
	/// Acts only when not judging, when the guide progress is FirstPlayGame and when the player is
	/// alive. Skills 1 and 2 slide to fixed spots when they can move out. Skills 0 and 3 then take
	/// the vacated home position if CanSkillMoveUpDown allows; otherwise they go to fixed spots at
	/// x 350. For example, if skill 1 moves out and skill 0 can move, skill 1 goes to (350,280) and
	/// skill 0 goes to skill 1's home.
	/// </summary>
	public void PassivitySkillOut()
	{
		if (GUIGlobal.UIGlobal.IsJudge)
		{
			return;
		}
		if ( GUIGlobal.UIGuiderGlobal.Progress != GUIGuideStaus.FirstPlayGame)
		{
			return;
		}
		if (GUIGlobal.UIGlobal.PlayerIsDie)
		{
			return;
		}
		
		if (!GUIGlobal.UIGlobal.PlayerIsDie)
		{
			if (GUIGlobal.UIGlobal.UISkills[1].CanSkillMoveOut())
			{
				TweenPosition.Begin(AllSkillTrans[1], 0.5f, new Vector3(350, 280, 0));
				if(GUIGlobal.UIGlobal.UISkills[0].CanSkillMoveUpDown())

				{
					TweenPosition.Begin(AllSkillTrans[0], 0.5f, PlayerAllSkillPos[1]);	
				}
				else
				{
					TweenPosition.Begin(AllSkillTrans[0], 0.5f, new Vector3(350, 350, 0));
				}
			}
			else
			{
				if(GUIGlobal.UIGlobal.UISkills[0].CanSkillMoveUpDown())

				{
					TweenPosition.Begin(AllSkillTrans[0], 0.5f, PlayerAllSkillPos[0]);	
				}
				else
				{
					TweenPosition.Begin(AllSkillTrans[0], 0.5f, new Vector3(350, 350, 0));
				}
				TweenPosition.Begin(AllSkillTrans[1], 0.5f, PlayerAllSkillPos[1]);
			}

			if (GUIGlobal.UIGlobal.UISkills[2].CanSkillMoveOut())
			{
				TweenPosition.Begin(AllSkillTrans[2], 0.5f, new Vector3(350, 210, 0));
				if(GUIGlobal.UIGlobal.UISkills[3].CanSkillMoveUpDown())
				{
					TweenPosition.Begin(AllSkillTrans[3], 0.5f, PlayerAllSkillPos[2]);
				}
				else
				{
					TweenPosition.Begin(AllSkillTrans[3], 0.5f, new Vector3(350, 130, 0));
				}
			}
			else
			{
				if(GUIGlobal.UIGlobal.UISkills[3].CanSkillMoveUpDown())
				{
					TweenPosition.Begin(AllSkillTrans[3], 0.5f, PlayerAllSkillPos[3]);
				}
				else
				{
					TweenPosition.Begin(AllSkillTrans[3], 0.5f, new Vector3(350, 130, 0));
				}
				TweenPosition.Begin(AllSkillTrans[2], 0.5f, PlayerAllSkillPos[2]);
			}
		}
	}
	
	/// <summary>
	/// Tweens all four groups back to the homes recorded in Start.
	/// </summary>
	public void MoveInAllSkill()
	{
		TweenPosition.Begin(AllSkillTrans[0], 0.5f, PlayerAllSkillPos[0]);
		TweenPosition.Begin(AllSkillTrans[1], 0.5f, PlayerAllSkillPos[1]);	
		TweenPosition.Begin(AllSkillTrans[2], 0.5f, PlayerAllSkillPos[2]);
		TweenPosition.Begin(AllSkillTrans[3], 0.5f, PlayerAllSkillPos[3]);	
	}

	void OnDestroy()
	{
		GUIGlobal.UIGlobal.fightingSkill = null;
	}
	
	/// <summary>
	/// Index is a ushort, so only the upper bound needs checking.
	/// </summary>
	public void SetSkillUpButtonActive(ushort Index, bool Active)
	{
		if (Index >3 )
		{
			Debug.LogError("Hero Only Have 4 Skill");
			return;
		}
		
		SetSkillUpMove(Index, Active);
		
		if ( PlayerConfig.IsSkillMove && !PlayerConfig.IsUseSimpleAttackHandle)
		{
			PassivitySkillOut();
		}
	}
	
	/// <summary>
	/// Skill slots place the panel 200 to the left, then 20 up in the simple layout or 50 down in
	/// the normal one. For example, a skill at (350,280) in the normal layout gives (150,230).
	/// Other slots place it 210 above. The text comes from GUIGlobal.UIRoomGlobal.skillType.
	/// </summary>
	public void ShowSkillDescribe()
	{
		DesSkillDescribe.text = string.Empty;
		
		if (localPressSkillIndex < 4)//skill one~four
		{
			pos = AllSkillTrans[localPressSkillIndex].transform.localPosition;
			pos.x -= 200;
			if (PlayerConfig.IsUseSimpleAttackHandle)
			{
				pos.y += 20;
			}
			else
			{
				pos.y -= 50;
			}
		}
		else//call hero, go home, consume
		{
			pos = PlayerAllSkill[localPressSkillIndex].transform.localPosition;
			pos.y += 210;
		}
		SkillDescribeOffSet.transform.localPosition = pos;
		DesSkillName.text = GUIGlobal.UIRoomGlobal.skillType.SKillName;
		DesSkillLv.text = GUIGlobal.UIRoomGlobal.skillType.SkillLevel.ToString();
		DesSkillConsume.text = GUIGlobal.UIRoomGlobal.skillType.ExpendInfo.ExpendValue1.ToString() + "MP";
		DesSkillRange.text = GUIGlobal.UIRoomGlobal.skillType.SkillRange.ToString() + "m";
		DesSkillCoolTime.text = GUIGlobal.UIRoomGlobal.skillType.SkillCoolTime.ToString() + "s";
		DesSkillDescribe.text = GUIGlobal.UIRoomGlobal.skillType.SkillDescribe;
	}

	/// <summary>
	/// Changes the active state only when it differs.
	/// </summary>
	public void SetSkillDescribeActive(bool active)
	{
		if (SkillDescribeOffSet.activeSelf != active)
		{
			SkillDescribeOffSet.SetActive(active);
		}
	}
	
	//skill_change
	public void UpdatePlayerConsumebles()
	{
		for (int i = 0; i < GUIGlobal.UIGlobal.Consumebles.Count; i++)
		{
			AllConsumebles[i].ObjSprite.spriteName = GUIGlobal.UIGlobal.Consumebles[i].IconID.ToString();
			AllConsumebles[i].Count.text = GUIGlobal.UIGlobal.Consumebles[i].Count.ToString();
		}
	}

	/// <summary>
	/// With the shop open, a tap buys the item for the pressed slot, matched by object identity.
	/// Otherwise the leading digit of the sender's name (1..3) picks the consumable; for example,
	/// "2ConsumeOffSet" selects Consumebles[1] and the press index goHome + 2. The finger is
	/// recorded in both cases.
	/// </summary>
	void OnClickConsumeButton(GameObject Sender)
	{
		if (isPress)
			return;
		if (GUIGlobal.UIGlobal.CanBuyEquipment)
		{
			GUIGlobal.UIGlobal.PlaySE(300001);	
			if (Sender == AllConsumebles[0].Obj)
			{
				GUIGlobal.UIGlobal.GUIOnClickBuyConsume(30101);// 回血水
			}
			else if (Sender == AllConsumebles[1].Obj)
			{
				GUIGlobal.UIGlobal.GUIOnClickBuyConsume(21101);// 加速加攻
			}
			else if (Sender == AllConsumebles[2].Obj)
			{
				GUIGlobal.UIGlobal.GUIOnClickBuyConsume(22101);// 减速减攻
			}
			
						
		}
		else
		{
			int PressIndex = GUIGlobal.UIGlobal.Consumebles[int.Parse(Sender.name.Substring(0, 1)) - 1].Index;
			// Consumables whose Index falls outside UISkills start no press.
			if (PressIndex >= GUIGlobal.UIGlobal.UISkills.Length)
			{
				return;
			}
		
			PressTime = SavedPressTime;
			isPress = true;
			FirstPress = true;
			localPressSkillIndex = (int)GUIEnum.PressIndex.goHome + int.Parse(Sender.name.Substring(0, 1));
			PressSkillIndex = PressIndex;
		}

		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}

	/// <summary>
	/// Up to two call-hero icons are shown, named "SummonSkill" plus the icon ID.
	/// </summary>
	public void UpdateCallHeroSkill()
	{
		for (int i = 0; i < 2; i ++)
		{
			if (GUIGlobal.UIGlobal.CallHeroSkill.Count <= i)
			{
				break;
			}
			AllCallHeroSkill[i].ObjSprite.spriteName = "SummonSkill" + GUIGlobal.UIGlobal.CallHeroSkill[i].IconID.ToString();
		}
	}

	void OnClickCallHeroSkillOne(GameObject Sender)
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.CallHeroOne;
		localPressSkillIndex = (int)GUIEnum.PressIndex.CallHeroOne;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	
	void OnClickCallHeroSkillTwo(GameObject Sender)
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.CallHeroTwo;
		localPressSkillIndex = (int)GUIEnum.PressIndex.CallHeroTwo;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	public void OnClickGoHome(GameObject Sender)
	{
		if (isPress)
			return;
		
		PressTime = SavedPressTime;
		isPress = true;
		FirstPress = true;
		PressSkillIndex = (int)GUIEnum.PressIndex.goHome;
		localPressSkillIndex = (int)GUIEnum.PressIndex.goHome;
		FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
	}
	
	void SetConsumebleMove()
	{
	}
	
	/// <summary>
	/// Runs only during the FirstPlayGame guide step or when IsSecondSkillMove is set. It keeps x
	/// and tweens y to -40 when moving in and back to 40 when moving out. The flag prevents the
	/// per-frame calls from restarting the tween.
	/// </summary>
	void SetConsumerbleMove(bool moveIn, int ID)
	{
		if (GUIGlobal.UIGuiderGlobal.Progress != GUIGuideStaus.FirstPlayGame
		    && !GUIGlobal.UIGuiderGlobal.IsSecondSkillMove)
		{
			return;
		}
		
		if (moveIn)
		{
			if (!AllConsumebleMoveOut[ID])
			{
				TweenPosition.Begin(AllConsumebles[ID].Obj, 0.2f, new Vector3( AllConsumebles[ID].Obj.transform.localPosition.x, -40, 0) );
				AllConsumebleMoveOut[ID] = true;
			}
		}
		else if(AllConsumebleMoveOut[ID])//!moveIn
		{
			TweenPosition.Begin(AllConsumebles[ID].Obj, 0.2f, new Vector3( AllConsumebles[ID].Obj.transform.localPosition.x, 40, 0) );
			AllConsumebleMoveOut[ID] = false;
		}
	}
	
	/// <summary>
	/// Same as SetConsumerbleMove, except that the simple layout moves the slot further, to y -60.
	/// </summary>
	void SetCallHeroMove(bool moveIn, int ID)
	{
				if (GUIGlobal.UIGuiderGlobal.Progress != GUIGuideStaus.FirstPlayGame
		    		&& !GUIGlobal.UIGuiderGlobal.IsSecondSkillMove)
				{
					return;
				}
		
		if (moveIn)
		{
			if (!AllCallHeroSkillMoveOut[ID])
			{
				if (!PlayerConfig.IsUseSimpleAttackHandle)
				{
					TweenPosition.Begin(AllCallHeroSkill[ID].Obj, 0.2f, new Vector3( AllCallHeroSkill[ID].Obj.transform.localPosition.x, -40, 0) );
				}
				else
				{
					TweenPosition.Begin(AllCallHeroSkill[ID].Obj, 0.2f, new Vector3( AllCallHeroSkill[ID].Obj.transform.localPosition.x, -60, 0) );
				}
				AllCallHeroSkillMoveOut[ID] = true;
			}
		}
		else if(AllCallHeroSkillMoveOut[ID])
		{
			TweenPosition.Begin(AllCallHeroSkill[ID].Obj, 0.2f, new Vector3( AllCallHeroSkill[ID].Obj.transform.localPosition.x, 40, 0) );
			AllCallHeroSkillMoveOut[ID] = false;
		}
	}
	
	/// <summary>
	/// Spawns the named effect under the group's effect anchor in the simple layout, or under the
	/// up button's parent otherwise. It then sets a fixed local offset, scale and rotation. A
	/// missing prefab is only logged.
	/// </summary>
	void InsSkillUpEffect(int skillIndex, string name)
	{
		GameObject Prefab = null ;
		GameObject Obj = null;
		
		Prefab = GUIGlobal.PublicUI.GetPrefab(name);
		if (Prefab != null)
		{
			Obj =  Instantiate(Prefab) as GameObject;
		}
		if (Obj != null)
		{
			if (PlayerConfig.IsUseSimpleAttackHandle)
			{
				Obj.transform.parent = SkillEffectOffSet[skillIndex].transform;
			}
			else
			{
				Obj.transform.parent = SkillUpArray[skillIndex].transform.parent;
			}
			Obj.transform.localPosition = new Vector3(-50, 0, 0);
			Obj.transform.localScale = new Vector3(40, 0, 40);
			Obj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
			
		}
		else
		{
			Debug.Log("SkillUp Effect is Null");
		}
	}

	/// <summary>
	/// In the simple layout, from/to come from InsSkillPos. In the normal layout only 'to' is set,
	/// to (-100,0,0). Showing plays the tweens forward. Hiding rewinds them so the next show starts
	/// from the beginning.
	/// </summary>
	void SetSkillUpMove(int index, bool active)
	{
		UISprite sprite = SkillUpArray[index].transform.FindChild("Sprite").GetComponent<UISprite>();
		for (int i = 0; i < SkillUpArray.Length; i ++)
		{
			if (PlayerConfig.IsUseSimpleAttackHandle)
			{
				SkillUpPosMove[index].from = SkillUpMoveFormPos[index];
				SkillUpPosMove[index].to = SkillUpMoveToPos[index];	
			}
			else
			{
				SkillUpPosMove[index].to = new Vector3(-100, 0, 0);
			}
		}
		
		if (active)
		{
			SkillUpArray[index].SetActive(true);
			SkillUpPosMove[index].PlayForward();
			SkillUpTailMove[index].PlayForward();
			SkillUpTailAlpha[index].PlayForward();
		}
		else
		{
			SkillUpArray[index].SetActive(false);
			SkillUpPosMove[index].ResetToBeginning();
			SkillUpTailMove[index].ResetToBeginning();
			SkillUpTailAlpha[index].ResetToBeginning();
		}
	}
	
	/// <summary>
	/// Simple layout: each group is placed at (-260,80) and rotated about the origin by -19·i
	/// degrees, so group 0 stays at (-260,80). Its up button tweens from the origin to (-100,0)
	/// rotated by -18·(i+1) degrees; for i = 0 that is about (-95.1, 30.9). The layout also picks
	/// which attack handle is active.
	/// </summary>
	public void InsSkillPos()
	{
		if (PlayerConfig.IsUseSimpleAttackHandle)
		{
			for (int i =  0; i < AllSkillObj.Length; i++)
			{
				SkillUpArray[i].transform.parent.gameObject.transform.localPosition = new Vector3(-260, 80, 0);

				Matrix4x4 old_Matrix;
				old_Matrix = new Matrix4x4();
				old_Matrix.SetTRS(GUIGlobal.UIGlobal.VectorZero, Quaternion.Euler(0, 0, -19 * i), GUIGlobal.UIGlobal.VectorOne);		
				Matrix4x4 New_Matrix;
				New_Matrix = new Matrix4x4();
				New_Matrix.SetTRS(GUIGlobal.UIGlobal.VectorZero, Quaternion.Euler(0, 0, -18 * (i + 1) ), GUIGlobal.UIGlobal.VectorOne);				
				
				Vector3 oldAfterTr = old_Matrix.MultiplyPoint( SkillUpArray[i].transform.parent.gameObject.transform.localPosition );
				Vector3 NewBeforeTr = New_Matrix.MultiplyPoint(GUIGlobal.UIGlobal.VectorZero);
				Vector3 NewAfterTr = GUIGlobal.UIGlobal.VectorZero;
				NewAfterTr.x -= 100;
				Vector3 NewToPos = New_Matrix.MultiplyPoint(NewAfterTr);
				SkillUpArray[i].transform.parent.gameObject.transform.localPosition = oldAfterTr;
				
				SkillUpMoveFormPos[i] = NewBeforeTr;
				SkillUpMoveToPos[i] = NewToPos;
			}
			Attack2Handle.SetActive(true);
			Attack1Handle.SetActive(false);
		}
				
		else
		{
			// Normal layout: fixed column positions and the other attack handle.
			SkillUpArray[0].transform.parent.gameObject.transform.localPosition = OneSkll1Pos;
			SkillUpArray[1].transform.parent.gameObject.transform.localPosition = OneSkill2Pos;
			SkillUpArray[2].transform.parent.gameObject.transform.localPosition = OneSkill3Pos;
			SkillUpArray[3].transform.parent.gameObject.transform.localPosition = OneSkill4Pos;
			Attack2Handle.SetActive(false);
			Attack1Handle.SetActive(true);
		}
	}

	public void SetCancelSkillActive(bool active)
	{
		CancelSkillObj.SetActive(active);
	}
	
	/// <summary>
	/// Dims the cast: clears mIsDoSkill and colors the range. Press indices below 6 use the stick
	/// of the same index, and higher ones use the stick one below, so 7 maps to stick 6.
	/// </summary>
	public void MouseOverCancelSkillView()
	{
		mIsDoSkill = false;
		Game.GameGloble.UpdateSkillRangeColor(true);
		if (PressSkillIndex < 6)
		{
			AllSkillStick[PressSkillIndex].SetSkillOutRangColor(true);
		}
		else if (PressSkillIndex - 1 < AllSkillStick.Length)
		{
			AllSkillStick[PressSkillIndex - 1].SetSkillOutRangColor(true);
		}
	}
	
	/// <summary>
	/// Press index 7 maps to stick 6, and indices above 7 return early. mIsDoSkill stays false only
	/// if that stick's finger was released while it was already false. Lifting over the cancel view
	/// therefore keeps the cast cancelled, while sliding off restores it.
	/// </summary>
	public void MouseOutCancelSkillView()
	{
		int index = PressSkillIndex;
		if (index == 7)
		{
			index = 6;
		}
		if (index > 7)
		{
			return;
		}
		if(TouchManager.Release(AllSkillStick[index].StickFingerID) && !mIsDoSkill)
		{
			mIsDoSkill = false;
		}
		else
		{
			mIsDoSkill = true;
		}
		Game.GameGloble.UpdateSkillRangeColor(false);
		if (PressSkillIndex < 6)
		{
			AllSkillStick[PressSkillIndex].SetSkillOutRangColor(false);
		}
		else
		{
			AllSkillStick[PressSkillIndex - 1].SetSkillOutRangColor(false);
		}
	}

	/// <summary>
	/// 简易模式下技能的引导
	/// </summary>
	public void OnClickSimpleAttack()
	{
		UIEvent.OnAttackNowTarget();
	}
	/// <summary>
	/// 智能查找英雄
	/// </summary>
	public void OnClickSimpleAttackHero()
	{
		// Any other HeroHandle setting selects nothing.
		if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleHero)
		{
			SmartSelectTarget.OnSelectWeakestEnemyHero();
		}
		else if (PlayerConfig.HeroHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearHero)
		{
			SmartSelectTarget.OnSelectNearestEnemyHero();
		}
	}
	/// <summary>
	/// 智能查找小兵
	/// </summary>
	public void OnClickSimpleAttackSolider()
	{
		// Any setting other than these two selects nothing.
		if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeBloodLittleSolider)
		{
			SmartSelectTarget.OnSelectWeakestEnemySoldier();
		}
		if (PlayerConfig.SoliderHandle == PlayerConfig.ShortcuntView.Shortcut_ChangeNearSolider)
		{
			SmartSelectTarget.OnSelectNearestEnemySoldier();
		}
	}
	
	//Insplay Press field of skill sticks
	public void InsSkillStickActive()
	{
		// Called every frame from Update, so all seven sticks must be found in Start.
		for (int i = 0; i < AllSkillStick.Length; i++)
		{
			AllSkillStick[i].SetSkillStickActive();
		}
	}
}
