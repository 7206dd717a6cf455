/*
 * Runs a dice-lottery board: eighteen prize slots are filled from the gold or silver item list in
 * GUIGlobal.UILotteryGlobal, and a frame walks around them to the winning slot before a
 * chest-opening sequence shows the prize. A draw starts in GolddrawFunction or SliverdrawFunction,
 * which sets isStartG or isStartS, checks the dice count in CheckTheDrawCondition and starts the
 * rolling-die animation. When GetDrawResult is called, it works out how many slots to step; after
 * two seconds EndDrawingFlash shows the die face and lets Update move the frame one slot per tick
 * until it reaches the target. If the winning slot holds an item, OpenChest and the Step methods
 * run as a timed Invoke chain, and EndOpenChest clears the draw flags. While either draw flag is
 * set, exiting, switching dice and changing panels are refused.
 */
using UnityEngine;

public class LotteryControl : MonoBehaviour
{
    /// <summary>
    /// Sizes the slot arrays, bounds the setup loop in Start and is the wrap length when counting
    /// steps in GetDrawResult.
    /// </summary>
    private const int PresentGirdCount = 18;
    private GameObject LotterySysPanel;
    private GameObject IntegralShopPanel;
    private GameObject MainPanel;
    private GameObject OpenChestScene;
    private GameObject GoldIngot;
    private GameObject ChestStuckPanel;
    private GameObject ThingsOffset;
    private GameObject BgLight1;
    private GameObject BgLight2;
    private UILabel desItemname;
    private UILabel DesItemList;
    private GameObject DesObj;
    private UILabel GiftName;
    private UILabel GiftDes;
    private GameObject GoldBottomLight;
    private GameObject SliverBottomLight;
    private GameObject CircleLight;
    private UILabel SwitchLabel;
    private GameObject GoldDice;
    private GameObject SliverDice;
    private GameObject LotteryExitButton;
    private GameObject selected;
    private UISprite ThingsShine;
    /// <summary>
    /// Slot objects indexed by board position, found as PrizeList children named "0" to "17";
    /// OnPressGift parses those names back into indices.
    /// </summary>
    private GameObject[] PresentArray = new GameObject[PresentGirdCount];
    private UISprite[] GiftSpArray = new UISprite[PresentGirdCount];
    private GameObject[] GoldPointArray = new GameObject[12];
    private GameObject[] StarLight = new GameObject[14];
    /// <summary>
    /// Start calls ShowShineStarProcess for all six stars before Update reads this, so these
    /// starting values are replaced by random durations of 0.5 to 2 seconds.
    /// </summary>
    private float[] ShineDuration = new float[] { 3f, 2f, 4f, 2.5f, 3.5f, 4f };
    /// <summary>
    /// Time each shine star last restarted its fade; Update compares elapsed time against twice its
    /// duration.
    /// </summary>
    private float[] ShineTimeArr = new float[6];
    private float[] GoldPointTimer = new float[12];
    private float[] GoldPointDuration = new float[12];
    /// <summary>
    /// Slot where the moving frame stops; set to the result slot by GetDrawResult or to the current
    /// slot by OutOfService.
    /// </summary>
    private int TargetIndex = 1;
    /// <summary>
    /// Next slot the frame will be drawn on; Update wraps it to 0 once it reaches the slot count.
    /// </summary>
    private int moveIndex = 1;
    private GameObject[] ShineStarArray = new GameObject[6];
    /// <summary>
    /// Chooses which board, item list and dice count are shown; isStartG and isStartS instead
    /// record which kind of draw is running and act as the busy lock.
    /// </summary>
    private bool isGoldDraw = true;
    private bool isStartG = false;
    private bool isStartS = false;
    /// <summary>
    /// While true, Update steps the frame every moveSpeed seconds; EndDrawingFlash sets it only
    /// once a result has arrived.
    /// </summary>
    private bool DoMoveSelect = false;
    /// <summary>
    /// Time of the last frame step. It is only written while stepping, so the first step of a new
    /// run happens as soon as moveSpeed has passed since the last step of the previous run.
    /// </summary>
    private float startTime;
    private float moveSpeed;
    private UILabel DiceNumber;
    /// <summary>
    /// Slot index of the dice on the active board; after GetDrawResult it already holds the winning
    /// slot, which Update and Step7 use to look up the prize.
    /// </summary>
    private byte nowPosition;
    private UISprite goldDiceP;
    private UISprite sliverDiceP;
    private UILabel Integeration;
    private UISprite GetGift;
    /// <summary>
    /// Number of slots the frame must travel, also used as the die-face sprite suffix; OutOfService
    /// forces it to 1.
    /// </summary>
    private byte DrawResoultPoint;
    private UISprite DiceIcon;
    private GameObject GoldContain;
    private GameObject SliverContain;
    /// <summary>
    /// Set when GetDrawResult arrives for the current draw and cleared when a draw starts, so
    /// OutOfService and EndDrawingFlash can tell a timed-out draw from a finished one.
    /// </summary>
    private bool IsGetResoult = false;
    /// <summary>
    /// Pauses the decorative star and gold-point updates while the panel is slid out.
    /// </summary>
    private bool IsClosed = false;
    private bool IsPress = false;
    /// <summary>
    /// Countdown until the item description appears; OnPressGift sets it to 0, so the panel opens
    /// on the next Update.
    /// </summary>
    private float PressTime;
    // Use this for initialization
    void Start()
    {
        // Looks up every widget by scene name, so the named objects must exist and be active when
        // this runs. It then slides the panel in from x = -1900, fills the slot arrays, registers
        // this instance in the global lottery state and draws the board for the current dice type.
        SwitchLabel = GameObject.Find("SwitchDiceButton").transform.FindChild("Label").GetComponent<UILabel>();
        desItemname = GameObject.Find("desItemname").GetComponent<UILabel>();
        DesItemList = GameObject.Find("DesItemList").GetComponent<UILabel>();
        DesObj = GameObject.Find("AwardDesPanel");

        GiftName = GameObject.Find("GiftThingsName").GetComponent<UILabel>();
        GiftDes = GameObject.Find("GiftThingsDes").GetComponent<UILabel>();
        GoldBottomLight = GameObject.Find("GoldBottomLight");
        SliverBottomLight = GameObject.Find("SliverBottomLight");
        DiceIcon = GameObject.Find("DiceIcon").GetComponent<UISprite>();
        GoldContain = GameObject.Find("GoldContain");
        SliverContain = GameObject.Find("SliverContain");
        DiceNumber = GameObject.Find("DiceNumber").GetComponent<UILabel>();
        Integeration = GameObject.Find("ScoreCount").GetComponent<UILabel>();
        GetGift = GameObject.Find("GiftThings").GetComponent<UISprite>();
        LotteryExitButton = GameObject.Find("LotteryExitButton");
        ThingsShine = GameObject.Find("ThingsShine").GetComponent<UISprite>();
        ThingsOffset = GameObject.Find("ThingsOffset");
        BgLight1 = GameObject.Find("BgLight1");
        BgLight2 = GameObject.Find("BgLight2");
        ChestStuckPanel = GameObject.Find("ChestStuckPanel");
        OpenChestScene = GameObject.Find("OpenChestScene");
        GoldIngot = GameObject.Find("GoldIngot");
        GoldDice = GameObject.Find("GoldDice");
        SliverDice = GameObject.Find("SliverDice");
        goldDiceP = GoldDice.GetComponent<UISprite>();
        sliverDiceP = SliverDice.GetComponent<UISprite>();
        LotterySysPanel = GameObject.Find("LotteryScene");
        IntegralShopPanel = GameObject.Find("IntegralShopScene");
        MainPanel = GameObject.Find("LotteryPanel");
        selected = GameObject.Find("selectedFm");
        MainPanel.transform.localPosition = new Vector3(-1900f, 0f, -200f);
        TweenPosition.Begin(MainPanel, 0.2f, new Vector3(0f, 0f, -200f));
        CircleLight = GameObject.Find("CircleLight");

        // One loop of 18 fills all arrays; the guards keep the shorter arrays (6 stars, 14 star
        // lights, 12 gold points) within their lengths, and each star or point is found before its
        // animation is started.
        for (int i = 0; i < PresentGirdCount; i++)
        {
            if (i < ShineStarArray.Length)
            {
                ShineStarArray[i] = GameObject.Find("ShineStar" + i);
                ShowShineStarProcess(i);
                ShineTimeArr[i] = Time.time;
            }
            if (i < StarLight.Length)
            {
                StarLight[i] = GameObject.Find("StarL" + i);
            }
            if (i < GoldPointArray.Length)
            {
                GoldPointArray[i] = GameObject.Find("goldPoint" + i);
                GoldPointAnimation((byte)i);
            }
            PresentArray[i] = GameObject.Find("PrizeList").transform.FindChild(i.ToString()).gameObject;
            GiftSpArray[i] = PresentArray[i].GetComponent<UISprite>();
        }
        GUIGlobal.UILotteryGlobal.theLotteryControl = this;
        moveSpeed = 0.2f;
        DoMoveSelect = false;
        LotterySysPanel.SetActive(true);
        MainPanel.SetActive(true);
        OpenChestScene.SetActive(false);
        IntegralShopPanel.SetActive(false);
        // UpdateDrawdata runs before SetDiceType; both read the same globals, but only SetDiceType
        // loads the slot icons and hides empty slots.
        KeepRolling();
        UpdateDrawdata();
        SetDiceType();
        IsClosed = false;
        GUIGlobal.UIGlobal.GetRewardSource = GUIGlobal.RewardSource.REWARD_LOTTERY;
        DesObj.SetActive(false);
    }

    /// <summary>
    /// Snaps the circle light back to 0 degrees and tweens it to 180 over 8 seconds, then schedules
    /// itself again after 8 seconds, so the light keeps turning in half-turn cycles with no end
    /// condition.
    /// </summary>
    void KeepRolling()
    {
        CircleLight.transform.localRotation = Quaternion.Euler(0, 0, 0);
        TweenRotation.Begin(CircleLight, 8f, Quaternion.Euler(0, 0, 180f));
        Invoke("KeepRolling", 8f);
    }

    /// <summary>
    /// Redraws the board for the selected dice type: container visibility, the formatted dice
    /// count, the icon, the switch button text and the prize icons. Slots past the end of the item
    /// list or with ItemID 0 are hidden. The frame is moved to the dice location only when that
    /// index is below 18.
    /// </summary>
    void SetDiceType()
    {
        if (isGoldDraw)
        {
            GoldContain.SetActive(true);
            SliverContain.SetActive(false);
            DiceNumber.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(808), GUIGlobal.UILotteryGlobal.GoldCount);
            DiceIcon.spriteName = "GoldPoint1";
            SwitchLabel.text = GUIGlobal.UIGlobal.GetMessageStr(806);
            nowPosition = GUIGlobal.UILotteryGlobal.GoldDiceLocation;
            for (int i = 0; i < PresentArray.Length; i++)
            {
                if (GUIGlobal.UILotteryGlobal.GoldLotteryItem.Length > i)
                {
                    if (GUIGlobal.UILotteryGlobal.GoldLotteryItem[i].ItemID != 0)
                    {
                        if (GUIGlobal.UILotteryGlobal.GoldLotteryItem[i].ItemClass == 253)    //是武将
                        {
                            GiftSpArray[i].atlas = GUIBase.GUIConsole.GetUIPrefab("HeroHead").GetComponent<UIAtlas>();
                            GiftSpArray[i].spriteName = "Hero" + GUIGlobal.UILotteryGlobal.GoldLotteryItem[i].IconID;
                        }
                        else
                        {
                            GiftSpArray[i].atlas = GUIBase.GUIConsole.GetUIPrefab("ThingsUI").GetComponent<UIAtlas>();
                            GiftSpArray[i].spriteName = "Things" + GUIGlobal.UILotteryGlobal.GoldLotteryItem[i].IconID;
                        }
                        PresentArray[i].SetActive(true);
                    }
                    else
                    {
                        PresentArray[i].SetActive(false);
                    }
                }
                else
                {
                    PresentArray[i].SetActive(false);
                }
            }
        }
        else
        {
            SliverContain.SetActive(true);
            GoldContain.SetActive(false);
            DiceNumber.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(808), GUIGlobal.UILotteryGlobal.SilverCount);
            DiceIcon.spriteName = "SliverPoint1";
            SwitchLabel.text = GUIGlobal.UIGlobal.GetMessageStr(807);
            nowPosition = GUIGlobal.UILotteryGlobal.NormalDiceLocation;
            for (int i = 0; i < PresentArray.Length; i++)
            {
                if (GUIGlobal.UILotteryGlobal.NormalLotteryItem.Length > i)
                {
                    if (GUIGlobal.UILotteryGlobal.NormalLotteryItem[i].ItemID != 0)
                    {
                        if (GUIGlobal.UILotteryGlobal.NormalLotteryItem[i].ItemClass == 253)    //是武将
                        {
                            GiftSpArray[i].atlas = GUIBase.GUIConsole.GetUIPrefab("HeroHead").GetComponent<UIAtlas>();
                            GiftSpArray[i].spriteName = "Hero" + GUIGlobal.UILotteryGlobal.NormalLotteryItem[i].IconID;
                        }
                        else
                        {
                            GiftSpArray[i].atlas = GUIBase.GUIConsole.GetUIPrefab("ThingsUI").GetComponent<UIAtlas>();
                            GiftSpArray[i].spriteName = "Things" + GUIGlobal.UILotteryGlobal.NormalLotteryItem[i].IconID;
                        }
                        PresentArray[i].SetActive(true);
                    }
                    else
                    {
                        PresentArray[i].SetActive(false);
                    }
                }
                else
                {
                    PresentArray[i].SetActive(false);
                }
            }
        }
        moveIndex = nowPosition;
        if (nowPosition < PresentGirdCount)
        {
            // The frame sits at a fixed offset of (-133, -2.5, -20) from its slot; the same offset
            // is used wherever the frame is placed.
            selected.transform.localPosition = PresentArray[nowPosition].transform.localPosition + new Vector3(-133f, -2.5f, -20f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsClosed)
        {
            for (int i = 0; i < ShineStarArray.Length; i++)
            {
                // A star restarts only when elapsed time is within 0.1 s of two durations (one
                // full fade in and out) and it is nearly invisible. For example, with a duration
                // of 1.5 it restarts between 2.9 and 3.1 seconds if its alpha is below 0.2.
                if (Time.time - ShineTimeArr[i] >= 2 * ShineDuration[i] - 0.1f && Time.time - ShineTimeArr[i] <= 2 * ShineDuration[i] + 0.1f && ShineStarArray[i].GetComponent<UISprite>().alpha < 0.2f)
                {
                    ShowShineStarProcess(i);
                }
            }
            for (byte i = 0; i < GoldPointArray.Length; i++)
            {
                // Each gold point is restarted once its random 4 to 7 second rise-and-fade tween
                // has run its full time.
                if (Time.time - GoldPointTimer[i] >= GoldPointDuration[i])
                {
                    GoldPointAnimation(i);
                }
            }
        }

        if (DoMoveSelect)
        {
            // Steps once per moveSpeed (0.2 s). For example, going from slot 16 to slot 2, the
            // frame is drawn on 16, 17, 0 and 1, then stops on 2, which it still draws before
            // stopping.
            if (Time.time - startTime >= moveSpeed)
            {
                startTime = Time.time;
                if (moveIndex >= PresentArray.Length)
                {
                    moveIndex = 0;
                }
                if (moveIndex == TargetIndex)
                {
                    DoMoveSelect = false;
                    // The prize is read from the list matching the draw that is running, not the
                    // board shown. An empty slot ends the draw without the chest sequence;
                    // otherwise the chest opens 0.8 s after the frame stops.
                    if ((isStartG && GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].ItemID != 0) || (isStartS && GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].ItemID != 0))
                    {
                        Invoke("OpenChest", 0.8f);
                    }
                    else
                    {
                        isStartG = false;
                        isStartS = false;
                        UpdateDrawdata();
                    }
                }
                selected.transform.localPosition = PresentArray[moveIndex].transform.localPosition + new Vector3(-133f, -2.5f, -20f);
                moveIndex += 1;
            }
        }

        if (Input.touches.Length > 0)
        {
            // Lifting the first touch ends a long press and hides any open item description.
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                IsPress = false;
                if (DesObj.activeSelf)
                {
                    DesObj.SetActive(false);
                }
            }
        }

        if (IsPress)
        {
            PressTime -= Time.deltaTime;
            if (PressTime <= 0)
            {
                if (!DesObj.activeSelf)
                {
                    DesObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Puts a shine star at a random spot (x 200 to 599, y -400 to 299) with a random size of 45 to
    /// 99 and an angle of 0 to 89, then fades it up over a random 0.5 to 2 seconds. PingPong style
    /// makes the fade go back down, so one full cycle takes twice the stored duration, which is
    /// what Update waits for.
    /// </summary>
    void ShowShineStarProcess(int index)
    {
        int r = Random.Range(45, 100);
        int angle = Random.Range(0, 90);
        ShineStarArray[index].GetComponent<UISprite>().alpha = 0f;
        ShineStarArray[index].transform.localPosition = new Vector3(Random.Range(200, 600), Random.Range(-400, 300), -50f);
        ShineStarArray[index].transform.localScale = new Vector3(r, r, 1f);
        ShineStarArray[index].transform.localRotation = Quaternion.Euler(0, 0, angle);
        ShineDuration[index] = Random.Range(0.5f, 2.0f);
        Destroy(ShineStarArray[index].GetComponent<TweenAlpha>());
        TweenAlpha.Begin(ShineStarArray[index], ShineDuration[index], 1f);
        ShineStarArray[index].GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
        ShineTimeArr[index] = Time.time;
    }

    /// <summary>
    /// Starts a gold point at a random spot in a small area near the bottom left and a random size
    /// of 10 to 39. It then tweens the point upward to a random target while fading it out. The
    /// integer Random.Range(4, 8) gives a whole-second duration from 4 to 7, which Update compares
    /// against the stored start time.
    /// </summary>
    void GoldPointAnimation(byte index)
    {
        int r = Random.Range(10, 40);
        GoldPointArray[index].transform.localPosition = new Vector3(Random.Range(-305, -200), Random.Range(-122, -90), -20f);
        GoldPointArray[index].transform.localScale = new Vector3(r, r, 1f);
        GoldPointArray[index].GetComponent<UISprite>().alpha = 1f;
        GoldPointDuration[index] = Random.Range(4, 8);
        TweenPosition.Begin(GoldPointArray[index], GoldPointDuration[index], new Vector3(Random.Range(-420, -100), Random.Range(170, 260), -20f));
        TweenAlpha.Begin(GoldPointArray[index], GoldPointDuration[index], 0f);
        GoldPointTimer[index] = Time.time;
    }

    /// <summary>
    /// Callers set isStartG or isStartS before calling, because this reads those flags. With no
    /// dice left it asks about buying through message 809, clears the flag and returns false.
    /// Otherwise it sends type 1 for gold or 0 for silver to LotteryOnStartDraw and restarts a
    /// 10-second OutOfService timeout.
    /// </summary>
    bool CheckTheDrawCondition()
    {
        int lotteryType = 0;
        if (isStartG)
        {
            lotteryType = 1;
            if (GUIGlobal.UILotteryGlobal.GoldCount <= 0)
            {
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(809), IsBuyDice);
                isStartG = false;
                return false;
            }
        }
        if (isStartS)
        {
            if (GUIGlobal.UILotteryGlobal.SilverCount <= 0)
            {
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.GetMessageStr(809), IsBuyDice);
                isStartS = false;
                return false;
            }
        }
        CancelInvoke("OutOfService");
        GUIGlobal.UILotteryGlobal.LotteryOnStartDraw(lotteryType);
        Invoke("OutOfService", 10f);
        return true;
    }

    /// <summary>
    /// Answer to the buy-dice question: on yes, slides the panel out, hides the exit button and
    /// opens the shop with arguments 5 and 0.
    /// </summary>
    void IsBuyDice(bool isbuy)
    {
        if(isbuy)
        {
            TweenPosition.Begin(MainPanel, 0.2f, new Vector3(-1900f, 0f, -200f));
            LotteryExitButton.SetActive(false);
            GUIGlobal.UIGlobal.GUIGotoShop(5, 0);
        }
    }

    /// <summary>
    /// Timeout for a draw with no result: it does nothing if GetDrawResult already came. Otherwise
    /// it shows die face 1, pins the frame's current and target slots to the present position, and
    /// lets EndDrawingFlash clear the draw flag without moving.
    /// </summary>
    void OutOfService()
    {
        if (IsGetResoult)
        {
            return;
        }
        DrawResoultPoint = 1;
        moveIndex = nowPosition;
        TargetIndex = nowPosition;
        EndDrawingFlash();
        moveIndex = nowPosition;
    }

    /// <summary>
    /// Reloads the dice location, score and dice count from the global state and puts the frame on
    /// the current slot. Unlike SetDiceType, it leaves the slot icons as they are.
    /// </summary>
    public void UpdateDrawdata()
    {
        if (isGoldDraw)
        {
            nowPosition = GUIGlobal.UILotteryGlobal.GoldDiceLocation;
        }
        else
        {
            nowPosition = GUIGlobal.UILotteryGlobal.NormalDiceLocation;
        }
        moveIndex = nowPosition;
        Integeration.text = GUIGlobal.UILotteryGlobal.LotteryIntegeration.ToString();
        if (isGoldDraw)
        {
            DiceNumber.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(808), GUIGlobal.UILotteryGlobal.GoldCount);
        }
        else
        {
            DiceNumber.text = string.Format(GUIGlobal.UIGlobal.GetMessageStr(808), GUIGlobal.UILotteryGlobal.SilverCount);
        }
        if (nowPosition < PresentArray.Length)
        {
            selected.transform.localPosition = PresentArray[nowPosition].transform.localPosition + new Vector3(-133f, -2.5f, -20f);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Reads the new dice location for the running draw and counts slots forward around the 18-slot
    /// ring. For example, moving from 15 to 3 gives 18 - 15 + 3 = 6, and moving from 2 to 7 gives
    /// 5. The old position becomes the frame's start and the new one its target, and the rolling
    /// animation runs 2 more seconds before EndDrawingFlash.
    /// </summary>
    public void GetDrawResult()
    {
        IsGetResoult = true;
        byte resoultPoint = 0;
        if (isStartG)
        {
            resoultPoint = GUIGlobal.UILotteryGlobal.GoldDiceLocation;
        }
        else
        {
            resoultPoint = GUIGlobal.UILotteryGlobal.NormalDiceLocation;
        }
        if (nowPosition > resoultPoint)
        {
            DrawResoultPoint = (byte)(PresentGirdCount - nowPosition + resoultPoint);
        }
        else
        {
            DrawResoultPoint = (byte)(resoultPoint - nowPosition);
        }
        moveIndex = nowPosition;
        nowPosition = resoultPoint;
        TargetIndex = nowPosition;
        Invoke("EndDrawingFlash", 2f);
    }

    /// <summary>
    /// Stops the rolling die by putting back the LotteryUI atlas with the face for DrawResoultPoint
    /// and destroying the UISpriteAnimation components added when the draw started. If a result has
    /// arrived it starts the frame moving; otherwise it ends the draw.
    /// </summary>
    void EndDrawingFlash()
    {
        if (isStartG)
        {
            goldDiceP.atlas = GUIBase.GUIConsole.GetUIPrefab("LotteryUI").GetComponent<UIAtlas>();
            goldDiceP.spriteName = "GoldPoint" + DrawResoultPoint;
            Destroy(GoldDice.GetComponent<UISpriteAnimation>());
            Destroy(GoldBottomLight.GetComponent<UISpriteAnimation>());
            if (!IsGetResoult)
            {
                isStartG = false;
                DoMoveSelect = false;
            }
            else
            {
                DoMoveSelect = true;
            }
        }
        if (isStartS)
        {
            sliverDiceP.atlas = GUIBase.GUIConsole.GetUIPrefab("LotteryUI").GetComponent<UIAtlas>();
            sliverDiceP.spriteName = "SliverPoint" + DrawResoultPoint;
            Destroy(SliverDice.GetComponent<UISpriteAnimation>());
            Destroy(SliverBottomLight.GetComponent<UISpriteAnimation>());
            if (!IsGetResoult)
            {
                isStartS = false;
                DoMoveSelect = false;
            }
            else
            {
                DoMoveSelect = true;
            }
        }
    }

    /// <summary>
    /// Reverses OnClickExit: slides the panel back in, turns the circle light tween back on and
    /// restarts every star and gold point, since their updates were paused while closed.
    /// </summary>
    public void restart()
    {
        IsClosed = false;
        TweenPosition.Begin(MainPanel, 0.2f, new Vector3(0f, 0f, -200f));
        CircleLight.GetComponent<TweenRotation>().enabled = true;
        LotteryExitButton.SetActive(true);
        for (int i = 0; i < ShineStarArray.Length; i++)
        {
            ShowShineStarProcess(i);
        }
        for (byte i = 0; i < GoldPointArray.Length; i++)
        {
            GoldPointAnimation(i);
        }
        GUIGlobal.UIGlobal.GetRewardSource = GUIGlobal.RewardSource.REWARD_LOTTERY;
    }

    /// <summary>
    /// Refused while a draw runs; otherwise slides the panel off to x = -1900, pauses the
    /// decorative updates and resets the reward source.
    /// </summary>
    void OnClickExit()
    {
        if (isStartS || isStartG)
        {
            return;
        }
        IsClosed = true;
        TweenPosition.Begin(MainPanel, 0.2f, new Vector3(-1900f, 0f, -200f));
        LotteryExitButton.SetActive(false);
        GUIGlobal.UIGlobal.GetRewardSource = GUIGlobal.RewardSource.REWARD_UNKNOWN;
    }

    /// <summary>
    /// The pressed slot's object name is parsed as its index, and objects with non-numeric names
    /// are ignored. The description comes from the list for the board shown, not the running draw.
    /// </summary>
    void OnPressGift(GameObject obj)
    {
        GUIGlobal.UIGlobal.PlaySE(300001);
        int index;
        if (int.TryParse(obj.name, out index))
        {
            IsPress = true;
            PressTime = 0;
            if (isGoldDraw)
            {
                desItemname.text = GUIGlobal.UILotteryGlobal.GoldLotteryItem[index].Itemname + " * " + GUIGlobal.UILotteryGlobal.GoldLotteryItem[index].ItemCount;
                DesItemList.text = GUIGlobal.UILotteryGlobal.GoldLotteryItem[index].ItemDes;
            }
            else
            {
                desItemname.text = GUIGlobal.UILotteryGlobal.NormalLotteryItem[index].Itemname + " * " + GUIGlobal.UILotteryGlobal.NormalLotteryItem[index].ItemCount;
                DesItemList.text = GUIGlobal.UILotteryGlobal.NormalLotteryItem[index].ItemDes;
            }
        }
    }
    /// <summary>
    /// Returns from the integral shop to the lottery scene, refused while a draw runs.
    /// </summary>
    void OnclickBack()
    {
        if (isStartS || isStartG)
        {
            return;
        }
        LotterySysPanel.SetActive(true);
        IntegralShopPanel.SetActive(false);
    }
    /// <summary>
    /// Swaps the lottery scene for the integral shop, refused while a draw runs.
    /// </summary>
    void OnClickIntegralShop()
    {
        if (isStartS || isStartG)
        {
            return;
        }
        LotterySysPanel.SetActive(false);
        IntegralShopPanel.SetActive(true);
    }

    /// <summary>
    /// Refused while a draw runs, so the shown board can't change under an active draw.
    /// </summary>
    void OnClickSwitchDice()
    {
        if (isStartS || isStartG)
        {
            return;
        }
        isGoldDraw = !isGoldDraw;
        SetDiceType();
    }

    /// <summary>
    /// Skips the rest of the chest sequence by cancelling any pending Step2 to Step12,
    /// HideStarLight and EndOpenChest, then finishing at once.
    /// </summary>
    void OnClickEndAnimation()
    {
        for (int i = 2; i < 13; i++)
        {
            if (IsInvoking("Step" + i))
            {
                CancelInvoke("Step" + i);
            }
        }
        if (IsInvoking("HideStarLight"))
        {
            CancelInvoke("HideStarLight");
        }
        if (IsInvoking("EndOpenChest"))
        {
            CancelInvoke("EndOpenChest");
        }
        EndOpenChest();
    }

    /// <summary>
    /// Resets the chest scene: it hides the star lights and snaps the background light to alpha 0
    /// with a zero-length tween before fading it in over 1.3 s. It also flies the ingot in from
    /// (500, -300) at scale 600 to the centre at scale 300 in 0.3 s.
    /// </summary>
    void OpenChest()
    {
        GoldIngot.GetComponent<UISprite>().spriteName = "Ingot";
        for (int i = 0; i < StarLight.Length; i++)
        {
            StarLight[i].SetActive(false);
        }
        BgLight1.SetActive(true);
        TweenAlpha.Begin(BgLight1.gameObject, 0f, 0f);
        TweenAlpha.Begin(BgLight1.gameObject, 1.3f, 1f);
        BgLight2.SetActive(false);
        GoldIngot.SetActive(true);
        ChestStuckPanel.SetActive(false);
        OpenChestScene.SetActive(true);
        GoldIngot.transform.localPosition = new Vector3(500f, -300f, 0f);
        GoldIngot.transform.localScale = new Vector3(600f, 600f, 1f);
        TweenScale.Begin(GoldIngot, 0.3f, new Vector3(300f, 300f, 1f));
        TweenPosition.Begin(GoldIngot, 0.3f, new Vector3(0f, 0f, -40f));
    }

    /// <summary>
    /// Starts the timed chain. Counting from here, Step2 runs at 0.1 s, Step3 at 0.2, Step4 at 0.4,
    /// Step5 at 0.7, Step6 at 0.9, Step7 at 1.1, Step8 to Step11 from 1.4 to 1.7, Step12 at 1.8 and
    /// EndOpenChest at 6.3 s.
    /// </summary>
    void Step1(UITweener tw)
    {
        GoldIngot.GetComponent<UISprite>().spriteName = "IngotFm";
        Invoke("Step2", 0.1f);
    }

    void Step2()
    {
        GoldIngot.transform.localScale = new Vector3(400f, 400f, 1f);
        GoldIngot.GetComponent<UISprite>().spriteName = "CircleLight1";
        Invoke("Step3", 0.1f);
    }

    /// <summary>
    /// Swells the light to scale 2000 over 0.5 s; Step4 is scheduled 0.2 s in, while the swell is
    /// still running.
    /// </summary>
    void Step3()
    {
        GoldIngot.GetComponent<UISprite>().spriteName = "CircleLight2";
        TweenScale.Begin(GoldIngot, 0.5f, new Vector3(2000f, 2000f, 1f));
        Invoke("Step4", 0.2f);
    }

    /// <summary>
    /// Hides the prize display and shows the closed chest without its shine, then schedules the
    /// ingot removal and the chest opening 0.2 s apart.
    /// </summary>
    void Step4()
    {
        ThingsOffset.SetActive(false);
        ChestStuckPanel.transform.FindChild("OpenOrClose").GetComponent<UISprite>().spriteName = "ChestClose";
        ChestStuckPanel.transform.FindChild("OpeningShine").GetComponent<UISprite>().enabled = false;
        ChestStuckPanel.SetActive(true);
        Invoke("Step5", 0.3f);
        Invoke("Step6", 0.5f);
    }

    void Step5()
    {
        GoldIngot.SetActive(false);
        BgLight1.SetActive(true);
        BgLight2.SetActive(true);
    }

    /// <summary>
    /// Opens the chest and turns on its shine together with a burst of star lights.
    /// </summary>
    void Step6()
    {
        Starlightshow();
        ChestStuckPanel.transform.FindChild("OpenOrClose").GetComponent<UISprite>().spriteName = "ChestOpen";
        ChestStuckPanel.transform.FindChild("OpeningShine").GetComponent<UISprite>().enabled = true;
        Invoke("Step7", 0.2f);
    }

    /// <summary>
    /// Places each of the 14 star lights at a random spot over the chest and floats it up 150 units
    /// in 0.5 s; HideStarLight hides them all when the float ends.
    /// </summary>
    void Starlightshow()
    {
        for (int i = 0; i < StarLight.Length; i++)
        {
            StarLight[i].transform.localPosition = new Vector3(Random.Range(-140, 250), Random.Range(-30, 50), -40f);
            StarLight[i].SetActive(true);
            TweenPosition.Begin(StarLight[i], 0.5f, StarLight[i].transform.localPosition + new Vector3(0, 150f, 0));
        }
        Invoke("HideStarLight", 0.5f);
    }

    void HideStarLight()
    {
        for (int i = 0; i < StarLight.Length; i++)
        {
            StarLight[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the won prize from the running draw's list at nowPosition, which GetDrawResult already
    /// set to the result slot. Type 253 uses the hero head atlas, as on the board.
    /// </summary>
    void Step7()
    {
        if (isStartG)
        {
            if (GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].ItemClass == 253)    //是武将
            {
                GetGift.atlas = GUIBase.GUIConsole.GetUIPrefab("HeroHead").GetComponent<UIAtlas>();
                GetGift.spriteName = "Hero" + GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].IconID;
            }
            else
            {
                GetGift.atlas = GUIBase.GUIConsole.GetUIPrefab("ThingsUI").GetComponent<UIAtlas>();
                GetGift.spriteName = "Things" + GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].IconID;
            }
            GiftName.text = GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].Itemname + " * " + GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].ItemCount;
            GiftDes.text = GUIGlobal.UILotteryGlobal.GoldLotteryItem[nowPosition].ItemDes;
        }
        else
        {
            if (GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].ItemClass == 253)    //是武将
            {
                GetGift.atlas = GUIBase.GUIConsole.GetUIPrefab("HeroHead").GetComponent<UIAtlas>();
                GetGift.spriteName = "Hero" + GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].IconID;
            }
            else
            {
                GetGift.atlas = GUIBase.GUIConsole.GetUIPrefab("ThingsUI").GetComponent<UIAtlas>();
                GetGift.spriteName = "Things" + GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].IconID;
            }
            GiftName.text = GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].Itemname + " * " + GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].ItemCount;
            GiftDes.text = GUIGlobal.UILotteryGlobal.NormalLotteryItem[nowPosition].ItemDes;
        }
        ThingsOffset.SetActive(true);
        TweenAlpha.Begin(ThingsOffset, 0.3f, 255f);
        ThingsShine.enabled = false;
        Invoke("Step8", 0.3f);
    }

    /// <summary>
    /// Step8 to Step11 play the four shine frames 0.1 s apart.
    /// </summary>
    void Step8()
    {
        ThingsShine.spriteName = "Shine1";
        ThingsShine.enabled = true;
        Invoke("Step9", 0.1f);
    }

    void Step9()
    {
        ThingsShine.spriteName = "Shine2";
        Invoke("Step10", 0.1f);
    }

    void Step10()
    {
        ThingsShine.spriteName = "Shine3";
        Invoke("Step11", 0.1f);
    }

    void Step11()
    {
        ThingsShine.spriteName = "Shine4";
        Invoke("Step12", 0.1f);
    }

    /// <summary>
    /// Hides the shine and leaves the prize on screen for 4.5 s before the scene closes.
    /// </summary>
    void Step12()
    {
        ThingsShine.enabled = false;
        Invoke("EndOpenChest", 4.5f);
    }

    /// <summary>
    /// Ends the draw by clearing both start flags, which unlocks exit, switching and panel changes.
    /// It then hides the chest scene and refreshes the board data.
    /// </summary>
    void EndOpenChest()
    {
        BgLight1.SetActive(false);
        BgLight2.SetActive(false);
        isStartG = false;
        isStartS = false;
        OpenChestScene.SetActive(false);
        UpdateDrawdata();
    }

    /// <summary>
    /// The flag is set before CheckTheDrawCondition because that method reads it. On success the
    /// die shows the random-point atlas, and sprite animations at 15 fps are added to the die and
    /// its light; EndDrawingFlash destroys them to stop the roll.
    /// </summary>
    void GolddrawFunction()
    {
        if (isStartS || isStartG)
        {
            return;
        }
        isStartG = true;
        if (CheckTheDrawCondition())
        {
            IsGetResoult = false;
            goldDiceP.atlas = GUIBase.GUIConsole.GetUIPrefab("GoldRandomPoint").GetComponent<UIAtlas>();
            goldDiceP.spriteName = "GoldRandompoint1";
            GoldDice.AddComponent<UISpriteAnimation>();
            GoldDice.GetComponent<UISpriteAnimation>().framesPerSecond = 15;
            GoldBottomLight.AddComponent<UISpriteAnimation>();
            GoldBottomLight.GetComponent<UISpriteAnimation>().framesPerSecond = 15;
        }
    }

    /// <summary>
    /// Silver counterpart of GolddrawFunction, with the same order: set the flag, check, then start
    /// the rolling animations that EndDrawingFlash removes.
    /// </summary>
    void SliverdrawFunction()
    {
        if (isStartG || isStartS)
        {
            return;
        }
        isStartS = true;
        if (CheckTheDrawCondition())
        {
            IsGetResoult = false;
            sliverDiceP.atlas = GUIBase.GUIConsole.GetUIPrefab("SliverRandomPoint").GetComponent<UIAtlas>();
            sliverDiceP.spriteName = "SliverRandom1";
            SliverDice.AddComponent<UISpriteAnimation>();
            SliverDice.GetComponent<UISpriteAnimation>().framesPerSecond = 15;
            SliverBottomLight.AddComponent<UISpriteAnimation>();
            SliverBottomLight.GetComponent<UISpriteAnimation>().framesPerSecond = 15;
        }
    }
}
