/*
 * Drives the hall's hero detail panel. It takes a hero or skin ID, makes sure that hero's data is
 * cached, then fills a strip of skin tiles, a cross-faded large picture, skill icons, a stat panel
 * and price labels. ViewTheHeroOfID is the entry point. It either goes straight to
 * HeroInfoUpdateComplete or sends a request and arms a five-second RequestTimeout, which
 * UpdateShowInfo cancels once data is shown. Skin clicks, drag snaps and story or skill clicks all
 * set ChooseSkinID and ChooseSkillID, which later steps index with. Buying takes two calls:
 * OnBuyHeroWithMoney or OnBuyHeroWithTicket picks the currency and price, then SureBuyHeroOrSkin
 * sends the request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;
using GUIGlobal;
using Game;

/// <summary>
/// Registers itself in UIGlobal.theHeroInfoViewControl from Start until OnDestroy, so other UI code
/// reaches it through that global rather than a scene reference.
/// </summary>
public class HeroInfoViewControl : MonoBehaviour
{
    /// <summary>
    /// Seconds between sending a hero info request in ViewTheHeroOfID and RequestTimeout hiding the
    /// panel if nothing has cancelled it.
    /// </summary>
    private const float TimeOutTime = 5f;
    /// <summary>
    /// Number of stat rows built from HeroBaseModel; UpdateHeroBaseInfo writes rows 0 to 9 by
    /// index, so this must stay at least ten.
    /// </summary>
    private const int HeroBaseCount = 10;

    /// <summary>
    /// The child transform of skin.
    /// </summary>
    public Transform Skin;
    /// <summary>
    /// The big pitture one and two. 
    /// </summary>
    public UISprite BigPitureOne;
    /// <summary>
    /// The two big picture sprites take turns: OnClickSkin swaps which one is NowBigPicture so one
    /// fades in while the other fades out.
    /// </summary>
    public UISprite BigPitureTwo;
    public GameObject HeroName;
    public UILabel SkinName;
    public UIPlayTween PlayTween;
    public GameObject BuyMessage;
    public GameObject OriginalSkin;
    public GameObject ChooseSkinForm;
    public GameObject HeroAndSkillDes;
    public GameObject HeroDes;
    public GameObject SkillDes;
    public GameObject SkillForwardground;
    public GameObject SkillDataModel;
    public CommonAlert Message;

    /// <summary>
    /// Always the sprite UpdateShowInfo writes the current hero or skin image into; starts as
    /// BigPitureOne and is swapped with AnotherBigPiture on each new skin choice.
    /// </summary>
    private UISprite NowBigPicture;
    private UISprite AnotherBigPiture;
    /// <summary>
    /// Index i holds the tile for TheHeroInfo.HeroSkin[i]; every entry is a clone of OriginalSkin,
    /// which itself stays hidden, and tile 0 stands for the hero's own look rather than a bought
    /// skin.
    /// </summary>
    private List<GameObject> SkinList = new List<GameObject>();//used for save the skins' gameobject
    /// <summary>
    /// Index into both TheHeroInfo.HeroSkin and SkinList, where 0 means the hero itself; parsed
    /// from tile names or from a packed ID in ViewTheHeroOfID.
    /// </summary>
    private int ChooseSkinID;                        // the select IDname's post
    /// <summary>
    /// Reset to -2 by CloseHeroDes and OnDisable, so the next story or skill click opens its panel
    /// instead of toggling it shut.
    /// </summary>
    private int ChooseSkillID = -2;                   //{-2：hero sence -1：hero des skill:0 1 2 3 }
    private GUIGlobal.HeroInfo TheHeroInfo;			//Define the transfer HeroInfo
    /// <summary>
    /// Written by OnBuyHeroWithMoney or OnBuyHeroWithTicket and read later by SureBuyHeroOrSkin, so
    /// those two calls must happen in that order.
    /// </summary>
    private bool BuyUseCoin;						//true = gold; false = vc	
    public UILabel PlayerGold;						// player money of gold
    public UILabel PlayerVC;                        //player money of vc

    public UILabel HeroGold;                           // Consumption of gold;
    public UILabel HeroVC;                             //Consumption of vc;

    /// <summary>
    /// The skill check sprite.
    /// </summary>                          
    public UISprite[] SkillCheckSprite = new UISprite[4];   //this array save four image which is skill icon 
    public UILabel SkillNameLabel;                          // Skill name of label;
    public UILabel HeroNameLabel;                           // Hero name of label;

    /// <summary>
    /// Seeded with SkillDataModel in Start so that InitializeObj has a row to copy when
    /// UpdateSkillDes needs more rows.
    /// </summary>
    private List<GameObject> SkillDataList = new List<GameObject>();//data of skill
    /// <summary>
    /// True when the bottom buy bar's tween may next be played forward; BottomTweenPlay flips it on
    /// each actual play so repeated requests in the same direction do nothing.
    /// </summary>
    private bool TweenisForward = true;
    /// <summary>
    /// Set after the story or skill panel opens so Update repositions the HeroDes table on the next
    /// frame and then clears it.
    /// </summary>
    private bool ifUpdateTabel = false;

    //Hero Type
    private GameObject HeroBaseInfoScene;
    private GameObject HeroBaseModel;
    /// <summary>
    /// Starts with HeroBaseModel as the template row; InsHallSeeHero grows it to HeroBaseCount
    /// rows.
    /// </summary>
    private List<GameObject> HeroBaseInfoList = new List<GameObject>();
    private GameObject HeroPost; //the part of system grade of the hero
    private UILabel post;
    private UISlider LifetPost;
    private UISlider MagPost;
    private UISlider PhyPost;
    private UISlider HardPost;
    private UIScrollView SkinDrag;//there are some skins
    /// <summary>
    /// Its CurIndex is read in DragSkinFinished as a 1-based tile position.
    /// </summary>
    private UICenterOnChild skinchild;
    private UIScrollView WeaponView;
    public UIWeaponShow Weapon;

    /// <summary>
    /// On the first activation OnEnable runs before this method, which is why OnEnable guards
    /// SkinDrag against null.
    /// </summary>
    private void Start()
    {


        NowBigPicture = BigPitureOne;
        AnotherBigPiture = BigPitureTwo;
        // Scene objects are found by name, so renaming any of these objects in the scene makes the
        // matching field null and the FindChild and GetComponent chains below throw.
        HeroBaseInfoScene = GameObject.Find("HeroBaseInfoScene");
        HeroBaseModel = GameObject.Find("000HeroBase");
        HeroPost = GameObject.Find("HeroPost");
        post = HeroPost.transform.FindChild("Post").GetComponent<UILabel>();
        LifetPost = HeroPost.transform.FindChild("LifeBar").GetComponent<UISlider>();
        MagPost = HeroPost.transform.FindChild("MagBar").GetComponent<UISlider>();
        PhyPost = HeroPost.transform.FindChild("PhyBar").GetComponent<UISlider>();
        HardPost = HeroPost.transform.FindChild("HardBar").GetComponent<UISlider>();
        SkinDrag = GameObject.Find("SkinScroll").GetComponent<UIScrollView>();
        skinchild = SkinDrag.transform.FindChild("SkinGrid").GetComponent<UICenterOnChild>();
        WeaponView = GameObject.Find("WeaponDrag").GetComponent<UIScrollView>();
        // Lets a drag that snaps onto a tile select that skin just as a click would.
        SkinDrag.onDragFinished += DragSkinFinished;
        InsHallSeeHero();
        // Published after InsHallSeeHero has run, so the global only points at this instance once
        // its rows and hall registration exist.
        GUIGlobal.UIGlobal.theHeroInfoViewControl = this;
        SelfPos();

        // Added after InsHallSeeHero, so the skill data list holds the model as its first row
        // before any skill description is built.
        SkillDataList.Add(SkillDataModel);


    }
    /// <summary>
    /// Ins the hall see hero.
    /// </summary>
    public void InsHallSeeHero()
    {
        // Placed at x 400 before handing itself to the hall control, which then manages its scene
        // movement.
        gameObject.transform.localPosition = new Vector3(400, 0, 0);
        GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue((int)GUIGlobal.EtheHallSceneTwoPosType.SeeHeroInfo, gameObject);
        GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);

        // The model must be in the list before InsHeroBaseInfo, since it is the object copied to
        // reach HeroBaseCount rows.
        HeroBaseInfoList.Add(HeroBaseModel);
        InsHeroBaseInfo();
        // The stat panel starts hidden and only opens through OnClickHeroTypeButton.
        HeroBaseInfoScene.SetActive(false);
    }
    //恢复武器界面的位置
    private void ResetWeaponPos()
    {
        // Same reset that UpdateShowInfo performs inline: the weapon scroll goes back to its start
        // offset with no clipping shift.
        WeaponView.transform.localPosition = new Vector3(115f, 75f, 0f);
        WeaponView.panel.clipOffset = Vector2.zero;
    }
    /// <summary>
    /// Selfs the position.
    /// </summary>
    private void SelfPos()
    {
        GUIGlobal.PublicUI.SelfPos(Skin, false);
        GUIGlobal.PublicUI.SelfPos(BuyMessage.transform.parent, false);
    }
    /// <summary>
    /// Inits the object.
    /// </summary>
    private void InitObj()
    {
        // Resets the panel to its bare state before HeroInfoUpdateComplete rebuilds it: no open
        // notice, no second picture, no template tile, no skill highlight, description or weapon
        // view.
        Message.transform.FindChild("NoticeMessage").gameObject.SetActive(false);
        AnotherBigPiture.enabled = false;
        OriginalSkin.SetActive(false);
        SkillForwardground.SetActive(false);
        HeroAndSkillDes.SetActive(false);
        Weapon.gameObject.SetActive(false);
    }
    public static int RequestHeroID = 0;//Request the hero ID transfer on the other control hero skin
    /// <summary>
    /// Views the hero of identifier.
    /// </summary>
    /// <param name="TheHeroID">The hero identifier.</param>
    public void ViewTheHeroOfID(int TheHeroID)
    {
        // IDs above 10000 pack a hero and a skin: for 10523 the offset is 523, so RequestHeroID is
        // 523 / 100 = 5 and ChooseSkinID is 523 % 10 - 1 = 2; the tens digit is ignored.
        if (TheHeroID > 10000)
        {
            RequestHeroID = (TheHeroID - 10000) / 100;
            ChooseSkinID = (TheHeroID - 10000) % 10 - 1;
        }
        else
        {
            // A plain hero ID always opens on the hero's own look, tile 0.
            RequestHeroID = TheHeroID;
            ChooseSkinID = 0;
        }
        // The raw ID as passed in is looked up in both caches; on a hit everything is built at
        // once, otherwise a request goes out and RequestTimeout closes the panel after TimeOutTime
        // seconds unless UpdateShowInfo cancels it first.
        if ((GUIGlobal.UIGlobal.AllTYHeroInfo.ContainsKey(TheHeroID)) || (GUIGlobal.UIGlobal.AllTYHeroSkins.ContainsKey(TheHeroID)))
        {
            HeroInfoUpdateComplete();
        }
        else
        {
            GUIGlobal.UIGlobal.GUIOnRequestHeroInfo(TheHeroID);
            Invoke("RequestTimeout", TimeOutTime);
        }
    }
    /// <summary>
    /// Updates the hero skill.
    /// </summary>
    private void UpdateHeroSkill()
    {
        // Fills exactly four skill icons from TheHeroInfo.TheSkills[0..3], so that list must hold
        // at least four entries whenever the hero's skill atlas is found; without the atlas the
        // icons keep their old images.
        for (int i = 0; i < 4; i++)
        {
            if (GUIGlobal.PublicUI.GetAtlas("Skill_Hero" + RequestHeroID) != null)
            {
                UIAtlas atlas = GUIGlobal.PublicUI.GetAtlas("Skill_Hero" + RequestHeroID);
                SkillCheckSprite[i].atlas = GUIGlobal.PublicUI.GetAtlas("Skill_Hero" + RequestHeroID);
                SkillCheckSprite[i].spriteName = TheHeroInfo.TheSkills[i].SkillIcoID + "";
                // Called once per icon, so the parent toggle can be queued up to four times; each
                // call runs 0.2 seconds later.
                Invoke("SetSkillSpriteActive", 0.2f);
            }
        }
    }
    /// <summary>
    ///先关闭技能图标所在的窗口.再打开.
    /// </summary>
    private void SetSkillSpriteActive()
    {
        // Turning the shared parent off and on makes every child icon pass through its disable and
        // enable handlers with the new atlas and sprite name.
        SkillCheckSprite[0].transform.parent.gameObject.SetActive(false);
        SkillCheckSprite[0].transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// Buys the hero result.
    /// </summary>
    public void BuyHeroResult()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_001);
        // Uses the current ChooseSkinID to mark that tile owned, so the selection must not change
        // between the buy request and this result.
        Transform tempT = SkinList[ChooseSkinID].transform;
        tempT.FindChild("Own").gameObject.SetActive(true);
        tempT.FindChild("NotOwn").gameObject.SetActive(false);
        // The weapon tile named 000Weapon is also marked owned.
        tempT = Weapon.transform.FindChild("WeaponDrag").FindChild("WeaponGrid").FindChild("000Weapon");
        tempT.FindChild("Own").gameObject.SetActive(true);
        tempT.FindChild("NotOwn").gameObject.SetActive(false);
        // Hides the bottom buy bar now that the item is owned.
        BottomTweenPlay(false);
    }
    /// <summary>
    /// Callbacks when the create hero information inventory update complete
    /// </summary>
    public void HeroInfoUpdateComplete()
    {
        // Reads the cache by RequestHeroID, which ViewTheHeroOfID set; a miss, a null entry or a
        // skin index past the hero's skin count leaves the panel untouched.
        if (!GUIGlobal.UIGlobal.AllTYHeroInfo.TryGetValue(RequestHeroID, out TheHeroInfo))
        {
            return;
        }
        if (TheHeroInfo == null)
        {
            return;
        }
        if (ChooseSkinID >= TheHeroInfo.HeroSkin.Count)
        {
            return;
        }
        // The buy panel stays closed only for an owned hero or skin whose BuyHerosLife or
        // UsefulDay value is exactly 255; a skin missing from the skin cache keeps the panel open.
        bool ifOpeonShopPanel = true;
        if (ChooseSkinID == 0)
        {
            if (TheHeroInfo.IfHave && GUIGlobal.UIRoomGlobal.BuyHerosLife[RequestHeroID] == 255)
            {
                ifOpeonShopPanel = false;
            }
            else
            {
                ifOpeonShopPanel = true;
            }
        }
        else
        {
            HeroSkinInfo TheSkin;
            if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                if (TheSkin.IsOwn && TheSkin.UsefulDay == 255)
                {
                    ifOpeonShopPanel = false;
                }
                else
                {
                    ifOpeonShopPanel = true;
                }
            }
        }
        if (ifOpeonShopPanel)
        {
            UpdateBuyMessage();
            BuyMessage.transform.GetComponent<TweenScale>().PlayForward();
            // Records that the bar is already out, so a later BottomTweenPlay(true) does not play
            // it again while BottomTweenPlay(false) can retract it.
            TweenisForward = false;
        }
        else
        {
            BuyMessage.transform.GetComponent<TweenScale>().PlayReverse();
            TweenisForward = true;
        }
        // Order matters: CreateSkin must make enough tiles before UpdateAll indexes SkinList, and
        // UpdateAll ends in UpdateShowInfo, which places the selection frame on a tile.
        InitObj();
        CreateSkin();
        UpdateAll();
        UpdateHeroPost();
        GUIGlobal.UIGlobal.CloseRoundLoad();
    }
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        // The grid repositions 0.2 seconds after enabling, once tiles made active have taken their
        // sizes.
        Invoke("MoveReturn", 0.2f);
        // SkinDrag is still null on the very first enable because Start has not run yet.
        if (SkinDrag != null)
        {
            SkinDrag.ResetPosition();
        }
    }
    /// <summary>
    /// Moves the return.
    /// </summary>
    private void MoveReturn()
    {
        OriginalSkin.transform.parent.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Creates the skin.
    /// </summary>
    private void CreateSkin()
    {
        // Tiles are never destroyed: the list only grows when a hero has more skins than tiles,
        // and surplus tiles are just hidden.
        int tempCount = TheHeroInfo.HeroSkin.Count;
        //skin obj number is less than the hero info skin number
        if (SkinList.Count < tempCount)
        {
            for (int i = SkinList.Count; i < tempCount; i++)
            {
                CreateOneSkin(i);
            }
        }
        else
        {
            // This only hides tiles past the skin count; UpdateAll decides afterwards which of the
            // remaining tiles are shown.
            for (int i = tempCount; i < SkinList.Count; i++)
            {
                SkinList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Creates the weapon.
    /// </summary>
    public void CreateWeapon()
    {
        // Casts narrow the IDs to ushort and byte before asking for the hero's weapons for the
        // selected skin, then loads those weapons' resources.
        UIWeaponGlobal.GetHeroAllWeapons((ushort)RequestHeroID, (byte)ChooseSkinID);
        UIWeaponGlobal.weapon.LoadWeaponResourecs(UIWeaponGlobal.HeroWeapons);
    }
    /// <summary>
    /// Raises the click shop weapon event.
    /// </summary>
    /// <param name="Sender">Sender.</param>
    public void OnClickShopWeapon(GameObject Sender)
    {
        HeroSkinInfo TheSkin;
        // Weapon clicks pass through only when the entry at the selected index exists in the skin
        // cache and is owned; otherwise the click does nothing.
        if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
        {
            if (TheSkin.IsOwn)
            {
                Weapon.OnClickWeapon(Sender);
            }
        }

    }
    /// <summary>
    /// Updates all.
    /// </summary>
    private void UpdateAll()
    {
        // Refreshes skill icons first, then each tile: an entry of 0 in HeroSkin hides its tile,
        // any other value is filled and shown.
        UpdateHeroSkill();
        for (int i = 0; i < TheHeroInfo.HeroSkin.Count; i++)
        {
            if (TheHeroInfo.HeroSkin[i] != 0)
            {
                UpdateOneSkin(i);
                SkinList[i].SetActive(true);
            }
            else
            {
                SkinList[i].SetActive(false);
            }
        }
        // Regridding after visibility changes closes gaps left by hidden tiles.
        OriginalSkin.transform.parent.GetComponent<UIGrid>().Reposition();
        UpdateShowInfo();
    }

    /// <summary>
    /// Callbacks when the request timeout
    /// </summary>
    private void RequestTimeout()
    {
        // Zeroing the shared ID makes a later UpdateShowInfo return at once, so a reply after the
        // timeout does not redraw a hidden panel.
        RequestHeroID = 0;
        gameObject.SetActive(false);
        GUIGlobal.UIGlobal.GameLoadEnd();
    }
    /// <summary>
    /// Creates the one skin.
    /// </summary>
    /// <param name="index">Index.</param>
    private void CreateOneSkin(int index)
    {
        // Clones share the template's parent and scale so the grid lays them out alike.
        GameObject tempobj = Instantiate(OriginalSkin) as GameObject;
        tempobj.transform.parent = OriginalSkin.transform.parent;
        tempobj.transform.localScale = OriginalSkin.transform.localScale;
        // The name matters: OnClickSkin parses the first three characters of a tile's name as its
        // index.
        tempobj.name = GUIGlobal.UIGlobal.GetGameObjName("Hero", index, TheHeroInfo.HeroSkin.Count);
        tempobj.SetActive(true);
        SkinList.Add(tempobj);
    }
    /// <summary>
    /// Updates the one skin.
    /// </summary>
    /// <param name="index">Index.</param>
    private void UpdateOneSkin(int index)
    {
        // Tile 0 draws from the hero record and BuyHerosLife; other tiles draw from the skin cache
        // and return early when the skin is not cached.
        if (index == 0)
        {
            if (GUIBase.GUIConsole.GetUIPrefab("CutHero" + RequestHeroID.ToString()) != null)
            {
                SkinList[index].transform.FindChild("SkinPanel").FindChild("SkinIcon").GetComponent<UISprite>().atlas = GUIBase.GUIConsole.GetUIPrefab("CutHero" + RequestHeroID.ToString()).GetComponent<UIAtlas>();
                SkinList[index].transform.FindChild("SkinPanel").FindChild("SkinIcon").GetComponent<UISprite>().spriteName = "Hero" + RequestHeroID.ToString();
            }

            // Own and NotOwn show the ownership state, but an owned item whose value is not 255
            // replaces both with the ExperienceDay label reading that value followed by message
            // 545.
            SkinList[index].transform.FindChild("Own").gameObject.SetActive(TheHeroInfo.IfHave);
            SkinList[index].transform.FindChild("NotOwn").gameObject.SetActive(!TheHeroInfo.IfHave);
            if (TheHeroInfo.IfHave && GUIGlobal.UIRoomGlobal.BuyHerosLife[TheHeroInfo.HeroID] != 255)
            {
                SkinList[index].transform.FindChild("ExperienceDay").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.BuyHerosLife[TheHeroInfo.HeroID].ToString() + GUIGlobal.UIGlobal.GetMessageStr(545);
                SkinList[index].transform.FindChild("ExperienceDay").gameObject.SetActive(true);
                SkinList[index].transform.FindChild("NotOwn").gameObject.SetActive(false);
                SkinList[index].transform.FindChild("Own").gameObject.SetActive(false);
            }
            else
            {
                SkinList[index].transform.FindChild("ExperienceDay").gameObject.SetActive(false);
            }
            SkinList[index].transform.FindChild("New").gameObject.SetActive(TheHeroInfo.IsNew);
        }
        else
        {
            HeroSkinInfo TheSkin;
            if (!GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[index], out TheSkin))
            {
                return;
            }
            // The atlas is checked under the HeroSkin entry, while the sprite and atlas assigned
            // below are taken under TheSkin.SkinID.
            UIAtlas Temp = GUIGlobal.PublicUI.GetAtlas("CutHero" + TheHeroInfo.HeroSkin[index]);
            if (Temp != null)
            {
                SkinList[index].transform.FindChild("SkinPanel").FindChild("SkinIcon").GetComponent<UISprite>().atlas = GUIBase.GUIConsole.GetUIPrefab("CutHero" + TheSkin.SkinID.ToString()).GetComponent<UIAtlas>();
                SkinList[index].transform.FindChild("SkinPanel").FindChild("SkinIcon").GetComponent<UISprite>().spriteName = "Hero" + TheSkin.SkinID.ToString();
            }
            SkinList[index].transform.FindChild("Own").gameObject.SetActive(TheSkin.IsOwn);
            SkinList[index].transform.FindChild("NotOwn").gameObject.SetActive(!TheSkin.IsOwn);
            if (TheSkin.IsOwn && TheSkin.UsefulDay != 255)
            {
                SkinList[index].transform.FindChild("ExperienceDay").GetComponent<UILabel>().text = TheSkin.UsefulDay.ToString() + GUIGlobal.UIGlobal.GetMessageStr(545);
                SkinList[index].transform.FindChild("ExperienceDay").gameObject.SetActive(true);
                SkinList[index].transform.FindChild("NotOwn").gameObject.SetActive(false);
                SkinList[index].transform.FindChild("Own").gameObject.SetActive(false);
            }
            else
            {
                SkinList[index].transform.FindChild("ExperienceDay").gameObject.SetActive(false);
            }
            SkinList[index].transform.FindChild("New").gameObject.SetActive(TheSkin.IsNew);
        }
    }
    /// <summary>
    /// Updates the show info.
    /// </summary>
    private void UpdateShowInfo()
    {
        // RequestHeroID is 0 after RequestTimeout, so nothing is drawn for an abandoned request.
        if (RequestHeroID == 0)
            return;
        // Reaching this point means data arrived, so a pending timeout is cancelled and the
        // loading state ended.
        if (IsInvoking("RequestTimeout"))
        {
            CancelInvoke("RequestTimeout");
            GUIGlobal.UIGlobal.GameLoadEnd();
        }
        WeaponView.transform.localPosition = new Vector3(115f, 75f, 0f);
        WeaponView.panel.clipOffset = Vector2.zero;
        // Zero or a negative index shows the hero's own picture; a positive index shows the chosen
        // skin's picture and name.
        if (ChooseSkinID <= 0)  //original picture
        {
            UIAtlas Temp = GUIGlobal.PublicUI.GetAtlas("Hero" + TheHeroInfo.HeroID);
            if (Temp != null)
            {
                NowBigPicture.atlas = Temp;
                NowBigPicture.spriteName = "Hero" + TheHeroInfo.HeroID;
            }
            else
            {
                // When the atlas is not loaded yet, this method is passed as the callback and
                // stops, so the name labels, frame and weapons are only updated on a later call
                // once the atlas is found.
                GUIGlobal.PublicUI.LoadMoreResources("Hero" + TheHeroInfo.HeroID, UpdateShowInfo);
                return;
            }
            HeroName.GetComponent<UILabel>().text = TheHeroInfo.HeroName;
            SkinName.text = string.Empty;
        }
        else									//skins' picture
        {
            HeroSkinInfo TheSkin;
            if (!GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                return;
            }
            UIAtlas Temp = GUIGlobal.PublicUI.GetAtlas("Hero" + TheSkin.SkinID);
            if (Temp != null)
            {
                NowBigPicture.atlas = Temp;
                NowBigPicture.spriteName = "Hero" + TheSkin.SkinID;
            }
            else
            {
                GUIGlobal.PublicUI.LoadMoreResources("Hero" + TheSkin.SkinID, UpdateShowInfo);
                return;
            }
            HeroName.GetComponent<UILabel>().text = TheSkin.HeroName;
            SkinName.text = TheSkin.SkinName;
        }
        // Moves the selection frame onto the chosen tile and lets the drag panel scroll it into
        // view with a 130-unit step from a base offset of 10, 110.
        ChooseSkinForm.transform.localPosition = SkinList[ChooseSkinID].transform.localPosition;
        GUIGlobal.PublicUI.SetDragPanelMoveOnTouch(SkinList, new Vector3(10f, 110f, 0f), SkinDrag.panel, ChooseSkinID, 130);
        // Weapons are rebuilt last, for the hero and skin now selected.
        CreateWeapon();
    }
    /// <summary>
    /// Raises the click skin event.
    /// </summary>
    /// <param name="Sender">Sender.</param>
    public void OnClickSkin(GameObject Sender)
    {

        // Tile names must start with three digits; a name beginning 002 selects index 2. A name
        // without them makes int.Parse throw.
        string ObjName = Sender.transform.name;
        int TempID = int.Parse(ObjName.Substring(0, 3));
        // Clicking the already selected tile does nothing, so the cross-fade does not replay.
        if (ChooseSkinID == TempID)
        {
            return;
        }
        ChooseSkinID = TempID;
        if (ChooseSkinID == 0)
        {
            // Same rule as HeroInfoUpdateComplete: the buy bar is hidden only for an owned item
            // whose value is 255, and prices are refreshed whenever it is shown.
            if (TheHeroInfo.IfHave && GUIGlobal.UIRoomGlobal.BuyHerosLife[RequestHeroID] == 255)
            {
                BottomTweenPlay(false);
            }
            else
            {
                BottomTweenPlay(true);
            }
            if (!TheHeroInfo.IfHave || GUIGlobal.UIRoomGlobal.BuyHerosLife[RequestHeroID] != 255)
            {
                UpdateBuyMessage();
            }
        }
        else
        {
            HeroSkinInfo TheSkin;
            // An index whose skin is not cached returns before the picture swap, leaving
            // ChooseSkinID already changed.
            if (!GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                return;
            }

            if (TheSkin.IsOwn && TheSkin.UsefulDay == 255)
            {
                BottomTweenPlay(false);
            }
            else
            {
                BottomTweenPlay(true);
            }
            if (!TheSkin.IsOwn || TheSkin.UsefulDay != 255)
            {
                UpdateBuyMessage();
            }
        }
        // Swaps the roles of the two big pictures: the new NowBigPicture fades 0 to 1 while the
        // old one fades 1 to 0, then UpdateShowInfo draws the new image into the one fading in.
        AnotherBigPiture.enabled = true;
        UISprite TempPic = AnotherBigPiture;
        AnotherBigPiture = NowBigPicture;
        NowBigPicture = TempPic;
        NowBigPicture.transform.GetComponent<TweenAlpha>().from = 0;
        NowBigPicture.transform.GetComponent<TweenAlpha>().to = 1;
        NowBigPicture.transform.GetComponent<TweenAlpha>().ResetToBeginning();
        NowBigPicture.transform.GetComponent<TweenAlpha>().enabled = true;
        AnotherBigPiture.transform.GetComponent<TweenAlpha>().from = 1;
        AnotherBigPiture.transform.GetComponent<TweenAlpha>().to = 0;
        AnotherBigPiture.transform.GetComponent<TweenAlpha>().ResetToBeginning();
        AnotherBigPiture.transform.GetComponent<TweenAlpha>().enabled = true;
        UpdateShowInfo();
    }
    /// <summary>
    /// Updates the buy message.
    /// </summary>
    private void UpdateBuyMessage()
    {
        // A price of 0 hides that currency's whole row, so an item sold for only one currency
        // shows one button.
        if (ChooseSkinID == 0)
        {
            if (TheHeroInfo.HeroPriceOfMoney == 0)
            {
                HeroGold.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                HeroGold.transform.parent.gameObject.SetActive(true);
                HeroGold.text = TheHeroInfo.HeroPriceOfMoney.ToString();
            }
            if (TheHeroInfo.HeroPriceOfTicket == 0)
            {
                HeroVC.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                HeroVC.transform.parent.gameObject.SetActive(true);
                HeroVC.text = TheHeroInfo.HeroPriceOfTicket.ToString();
            }
        }
        else
        {
            HeroSkinInfo TheSkin;
            if (!GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                return;
            }
            if (TheSkin.SkinGold == 0)
            {
                HeroGold.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                HeroGold.transform.parent.gameObject.SetActive(true);
                HeroGold.text = TheSkin.SkinGold.ToString();
            }
            if (TheSkin.SkinCash == 0)
            {
                HeroVC.transform.parent.gameObject.SetActive(false);
                HeroVC.text = string.Empty;
            }
            else
            {
                HeroVC.transform.parent.gameObject.SetActive(true);
                HeroVC.text = TheSkin.SkinCash.ToString();
            }
        }
    }
    /// <summary>
    /// Raises the click head or skill event.
    /// </summary>
    public void OnClickHeadOrSkill(string ObjName)
    {
        // The story button toggles: a second click while the story is open closes it; any other
        // state switches to the story view.
        if (ObjName == "Button_Story")                              //if onclick hero story button
        {
            if (ChooseSkillID == -1)
            {
                CloseHeroDes();
                return;
            }
            ChooseSkillID = -1;
            SkillForwardground.SetActive(true);
            UpdateHeroDes();
            HeroDes.transform.parent.parent.gameObject.SetActive(true);
            SkillDes.SetActive(false);
            //the hero des panel return the zero pos
            HeroDes.transform.parent.localPosition = Vector3.zero;
            HeroDes.transform.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            SpringPanel spp;
            if (spp = HeroDes.transform.parent.GetComponent<SpringPanel>())
            {
                spp.enabled = false;
            }
        }
        else                                                        // if onclick hero skill button
        {
            // The sixth character of the button name is the skill slot digit, so a name whose
            // index-5 character is 2 selects slot 2; a second click on the same slot closes the
            // panel.
            int SkillID = int.Parse(ObjName.Substring(5, 1));
            if (ChooseSkillID == SkillID)
            {
                CloseHeroDes();
                return;
            }
            SkillForwardground.SetActive(true);
            SkillForwardground.transform.localPosition = SkillCheckSprite[SkillID].transform.localPosition;
            ChooseSkillID = SkillID;
            // The skill key is built as text: hero 5, slot 2 gives "5" + "3" + "1" = 531 before
            // parsing.
            GUIGlobal.UIRoomGlobal.GetRoomSkillID((int.Parse(TheHeroInfo.HeroID.ToString() + (SkillID + 1).ToString() + 1.ToString())), 0);

            HeroDes.transform.parent.parent.gameObject.SetActive(false);
            SkillDes.SetActive(true);
            //the skill des panel return the zero pos
            SkillDes.transform.FindChild("SkillDesPanel").localPosition = Vector3.zero;
            SkillDes.transform.FindChild("SkillDesPanel").GetComponent<UIPanel>().clipOffset = Vector2.zero;
            SpringPanel spp2;
            spp2 = SkillDes.transform.FindChild("SkillDesPanel").GetComponent<SpringPanel>();
            if (spp2 != null)
            {
                spp2.enabled = false;
            }
            if (spp2 = SkillDes.transform.FindChild("SkillDesPanel").GetComponent<SpringPanel>())
            {
                spp2.enabled = false;
            }
        }
        // Opening either description hides the buy bar and queues a table reposition for Update.
        BottomTweenPlay(false);
        HeroAndSkillDes.SetActive(true);
        ifUpdateTabel = true;
    }
    /// <summary>
    /// Updates the hero des.
    /// </summary>
    private void UpdateHeroDes()
    {
        HeroNameLabel.enabled = true;
        HeroNameLabel.text = TheHeroInfo.HeroName;
        SkillNameLabel.enabled = false;
        string HeroDiff = string.Empty;
        // HandleNum 1 to 5 picks message 1038 to 1042; any other value leaves the difficulty text
        // empty.
        switch (TheHeroInfo.HandleNum)
        {
            case 1:
                HeroDiff = GUIGlobal.UIGlobal.GetMessageStr(1038);
                break;
            case 2:
                HeroDiff = GUIGlobal.UIGlobal.GetMessageStr(1039);
                break;
            case 3:
                HeroDiff = GUIGlobal.UIGlobal.GetMessageStr(1040);
                break;
            case 4:
                HeroDiff = GUIGlobal.UIGlobal.GetMessageStr(1041);
                break;
            case 5:
                HeroDiff = GUIGlobal.UIGlobal.GetMessageStr(1042);
                break;
        }
        HeroDes.transform.FindChild("DiffAndRole").FindChild("DiffText").GetComponent<UILabel>().text = HeroDiff;
        HeroDes.transform.FindChild("DiffAndRole").FindChild("RoleText").GetComponent<UILabel>().text = TheHeroInfo.HeroPost;
        HeroDes.transform.FindChild("HeroStroyText").GetComponent<UILabel>().text = TheHeroInfo.Story;
        HeroDes.transform.FindChild("TrickText").GetComponent<UILabel>().text = TheHeroInfo.Trick;
        HeroDes.transform.FindChild("CopeText").GetComponent<UILabel>().text = TheHeroInfo.Cope;
        // Scroll resets after the texts change so the new story starts at the top.
        HeroDes.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
    /// <summary>
    /// Updates the skill of des.
    /// </summary>
    public void UpdateSkillDes()
    {
        // Reads TheSkills[ChooseSkillID], so ChooseSkillID must be 0 to 3 when this runs, and
        // takes the table rows from UIRoomGlobal.skillType.
        SkillNameLabel.enabled = true;
        HeroNameLabel.enabled = false;
        SkillNameLabel.text = TheHeroInfo.TheSkills[ChooseSkillID].SkillName;
        SkillDes.transform.FindChild("SkillDesPanel").FindChild("SkillDesAchor").FindChild("SkillText").GetComponent<UILabel>().text = TheHeroInfo.TheSkills[ChooseSkillID].SkillText;

        Transform SkillDataModel = SkillDes.transform.FindChild("SkillDesPanel").FindChild("SkillDesAchor").FindChild("SkillDate").FindChild("SkillDateTitle");
        // The level 4 and level 5 columns appear in the header and in each row only when those
        // level lists are non-empty.
        SkillDataModel.FindChild("Date4").gameObject.SetActive(GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data.Count > 0);
        SkillDataModel.FindChild("Date5").gameObject.SetActive(GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data.Count > 0);

        // Rows are added when the skill has more entries than rows exist, otherwise surplus rows
        // are hidden; the header is hidden when there are none.
        if (GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount > SkillDataList.Count)
        {
            GUIGlobal.PublicUI.InitializeObj(SkillDataList, (int)GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount);
        }
        else
        {
            for (int i = (int)GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount; i < SkillDataList.Count; i++)
            {
                SkillDataList[i].SetActive(false);
            }
        }
        if (GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount == 0)
        {
            SkillDataModel.gameObject.SetActive(false);
        }
        else
        {
            SkillDataModel.gameObject.SetActive(true);
        }

        for (int i = 0; i < GUIGlobal.UIRoomGlobal.skillType.SkillAllDataCount; i++)
        {
            SkillDataList[i].transform.FindChild("Name").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillDataName[i];

            SkillDataList[i].transform.FindChild("Date1").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillLv1Data[i];
            SkillDataList[i].transform.FindChild("Date2").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillLv2Data[i];
            SkillDataList[i].transform.FindChild("Date3").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillLv3Data[i];
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data.Count > 0)
            {
                SkillDataList[i].transform.FindChild("Date4").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillLv4Data[i];
                SkillDataList[i].transform.FindChild("Date4").gameObject.SetActive(true);
            }
            else
            {
                SkillDataList[i].transform.FindChild("Date4").gameObject.SetActive(false);
            }
            if (GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data.Count > 0)
            {
                SkillDataList[i].transform.FindChild("Date5").GetComponent<UILabel>().text = GUIGlobal.UIRoomGlobal.skillType.SkillLv5Data[i];
                SkillDataList[i].transform.FindChild("Date5").gameObject.SetActive(true);
            }
            else
            {
                SkillDataList[i].transform.FindChild("Date5").gameObject.SetActive(false);
            }

            SkillDataList[i].SetActive(true);

        }

        // Lays out the rows from the first one after all texts are set.
        GUIGlobal.UIGlobal.ToGride(SkillDataList[0]);
    }
    /// <summary>
    /// Raises the buy hero with money event.
    /// </summary>
    public void OnBuyHeroWithMoney()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID3_001);
        BuyUseCoin = true;
        int Goldnum;
        string NotEnoughtips;
        string Enoughtips;
        // Zero or below prices the hero itself; a skin can only be bought once the hero is owned,
        // else notice 529 appears and nothing more happens.
        if (ChooseSkinID <= 0)
        {
            Goldnum = TheHeroInfo.HeroPriceOfMoney;
            Enoughtips = GUIGlobal.UIGlobal.GetMessageStr(523);
            NotEnoughtips = GUIGlobal.UIGlobal.GetMessageStr(521);
        }
        else
        {
            if (!TheHeroInfo.IfHave)
            {
                string tips = GUIGlobal.UIGlobal.GetMessageStr(529);
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, tips, null);
                return;
            }
            HeroSkinInfo TheSkin;
            if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                Goldnum = TheSkin.SkinGold;
                Enoughtips = GUIGlobal.UIGlobal.GetMessageStr(526);
                NotEnoughtips = GUIGlobal.UIGlobal.GetMessageStr(524);
            }
            else
            {
                return;
            }
        }
        // Enough gold opens the confirm window; too little only shows a message bar, unlike the
        // ticket path which opens the window with its not-enough buttons.
        if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerGold >= Goldnum)
        {
            OpenNoticeMessage(Enoughtips, true);
        }
        else
        {
            GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, NotEnoughtips, null);
        }
    }
    /// <summary>
    /// Raises the buy hero with ticket event.
    /// </summary>
    public void OnBuyHeroWithTicket()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID3_001);
        BuyUseCoin = false;
        int Vcnum;
        string NotEnoughtips;
        string Enoughtips;
        if (ChooseSkinID <= 0)
        {
            Vcnum = TheHeroInfo.HeroPriceOfTicket;
            Enoughtips = GUIGlobal.UIGlobal.GetMessageStr(523);
            NotEnoughtips = GUIGlobal.UIGlobal.GetMessageStr(522);
        }
        else
        {
            if (!TheHeroInfo.IfHave)
            {
                string tips = GUIGlobal.UIGlobal.GetMessageStr(529);
                GUIGlobal.UIGlobal.GameShowmessageBarInfo(GUIGlobal.theMessageType.Notice, tips, null);
                return;
            }
            HeroSkinInfo TheSkin;
            if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                Vcnum = TheSkin.SkinCash;
                Enoughtips = GUIGlobal.UIGlobal.GetMessageStr(526);
                NotEnoughtips = GUIGlobal.UIGlobal.GetMessageStr(525);
            }
            else
            {
                return;
            }
        }
        // With too few tickets the window still opens, showing the NotEnough buttons instead of
        // the confirm buttons.
        if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerCash >= Vcnum)
        {
            OpenNoticeMessage(Enoughtips, true);
        }
        else
        {
            OpenNoticeMessage(NotEnoughtips, false);
        }
    }
    /// <summary>
    /// Raises the sure buy hero event.
    /// </summary>
    public void SureBuyHeroOrSkin()
    {
        // Lets an active hall guide advance before the purchase is sent.
        if (GUIGlobal.UIGuiderGlobal.guiderHall != null)
        {
            GUIGlobal.UIGuiderGlobal.guiderHall.OnClickGuiderHall();
        }
        int ID;
        // The purchase target is the hero's ID for index 0 or below, otherwise the skin ID stored
        // at the selected index.
        if (ChooseSkinID <= 0)
        {
            ID = TheHeroInfo.HeroID;
        }
        else
        {
            ID = TheHeroInfo.HeroSkin[ChooseSkinID];
        }
        if (BuyUseCoin)
        {
            GUIGlobal.UIGlobal.GUIOnBuyHeroByMoney(ID);
        }
        else
        {
            GUIGlobal.UIGlobal.GUIOnBuyHeroByTicket(ID);
        }
    }
    /// <summary>
    /// Opens the notice message.
    /// </summary>
    /// <param name="NoticeStr">Notice string.</param>
    private void OpenNoticeMessage(string NoticeStr, bool Enough)
    {
        Message.transform.FindChild("NoticeMessage").FindChild("NoticeContent").GetComponent<UILabel>().text = NoticeStr;
        // Enough and NotEnough are mutually exclusive button sets on the same window.
        Message.transform.FindChild("NoticeMessage").FindChild("Enough").gameObject.SetActive(Enough);
        Message.transform.FindChild("NoticeMessage").FindChild("NotEnough").gameObject.SetActive(!Enough);
        Message.OpenMessageWindow();
    }
    /// <summary>
    /// Closes the message.
    /// </summary>
    public void CloseMessage()
    {
        Message.CloseMessageWindow();
    }
    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Applied a frame after OnClickHeadOrSkill sets the flag, once the new description texts
        // are in place.
        if (ifUpdateTabel)
        {
            HeroDes.transform.GetComponent<UITable>().Reposition();
            ifUpdateTabel = false;
        }
        // Money labels refresh only while the buy bar is active and only when the shown text
        // differs from the player's current gold or cash.
        if (BuyMessage.activeSelf)
        {
            if (PlayerGold.text != GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerGold.ToString())
            {
                PlayerGold.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerGold.ToString();
            }
            if (PlayerVC.text != GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerCash.ToString())
            {
                PlayerVC.text = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerCash.ToString();
            }
        }
    }
    /// <summary>
    /// Raises the click hero back event.
    /// </summary>
    public void OnClickHeroBack()
    {
        // Back first closes an open description; only when none is open does the whole panel leave
        // the hall scene.
        if (HeroAndSkillDes.activeSelf)
        {
            CloseHeroDes();
        }
        else
        {
            GUIGlobal.UIGlobal.theHallControl.MoveOutScene();
        }
    }
    /// <summary>
    /// Closes the hero des.
    /// </summary>
    public void CloseHeroDes()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_010);
        // The bottom bar comes back only for an item not owned; an owned item with a limited value
        // keeps the bar hidden after closing.
        if (ChooseSkinID >= TheHeroInfo.HeroSkin.Count)
        {
            return;
        }
        if (ChooseSkinID == 0)
        {
            if (!TheHeroInfo.IfHave)
            {
                BottomTweenPlay(true);
            }
        }
        else
        {
            HeroSkinInfo TheSkin;
            if (!GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(TheHeroInfo.HeroSkin[ChooseSkinID], out TheSkin))
            {
                return;
            }
            if (!TheSkin.IsOwn)
            {
                BottomTweenPlay(true);
            }
        }
        ChooseSkillID = -2;
        HeroAndSkillDes.SetActive(false);
        SkillForwardground.SetActive(false);
    }
    /// <summary>
    /// Bottoms the tween play.
    /// </summary>
    /// <param name="Direction">If set to <c>true</c> direction.</param>
    public void BottomTweenPlay(bool Direction)
    {
        // Only plays when the requested direction differs from the bar's current state, so
        // repeated calls are no-ops.
        if (Direction && TweenisForward)
        {
            PlayTween.transform.GetComponent<UIPlayTween>().Play(true);
            TweenisForward = false;
        }
        else if (!Direction && !TweenisForward)
        {
            PlayTween.transform.GetComponent<UIPlayTween>().Play(false);
            TweenisForward = true;
        }
    }
    /// <summary>
    /// Goes the recharge.
    /// </summary>
    public void GoRecharge()
    {
        GUIGlobal.UIGlobal.GUIGotoShop((int)GUIGlobal.theShopTabType.DIAMOND, 0);
    }
    /// <summary>
    /// Raises the enabel event.
    /// </summary>
    private void OnEnabel()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_004);
    }
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        ChooseSkillID = -2;
    }

    #region Hero Type
    private void InsHeroBaseInfo()
    {
        // Grows the row list from its single model to HeroBaseCount rows.
        GUIGlobal.PublicUI.InitializeObj(HeroBaseInfoList, HeroBaseCount);
    }

    public void OnClickHeroTypeButton()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_001);
        // Fills the rows for the hero currently shown and opens the stat panel.
        UpdateHeroBaseInfo((ushort)RequestHeroID);
    }
    public void OnClickCloseHeroType()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_001);
        HeroBaseInfoScene.SetActive(false);
    }
    private void UpdateHeroBaseInfo(ushort ID)
    {

        // The panel opens even when no stat record is found, leaving the rows from the previous
        // hero.
        HeroBaseInfoScene.SetActive(true);
        TyHeroBaseInfo MyHeroBaseInfo = null;
        MyHeroBaseInfo = GUIGlobal.UIHallHeroGlobal.GetHeroBaseInfo(ID);
        if (MyHeroBaseInfo != null)
        {
            HeroBaseInfoList[0].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.LifeType.TypeNameNum);
            HeroBaseInfoList[0].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.LifeType.BaseCount.ToString();
            HeroBaseInfoList[0].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.LifeType.GrowUp.ToString();

            HeroBaseInfoList[1].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.MagType.TypeNameNum);
            HeroBaseInfoList[1].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.MagType.BaseCount.ToString();
            HeroBaseInfoList[1].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.MagType.GrowUp.ToString();

            HeroBaseInfoList[2].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.PhyDefType.TypeNameNum);
            HeroBaseInfoList[2].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.PhyDefType.BaseCount.ToString();
            HeroBaseInfoList[2].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.PhyDefType.GrowUp.ToString();

            HeroBaseInfoList[3].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.MagDefType.TypeNameNum);
            HeroBaseInfoList[3].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.MagDefType.BaseCount.ToString();
            HeroBaseInfoList[3].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.MagDefType.GrowUp.ToString();

            HeroBaseInfoList[4].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.PhyAttackType.TypeNameNum);
            HeroBaseInfoList[4].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.PhyAttackType.BaseCount.ToString();
            HeroBaseInfoList[4].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.PhyAttackType.GrowUp.ToString();

            HeroBaseInfoList[5].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.AttackSpeedType.TypeNameNum);
            HeroBaseInfoList[5].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.AttackSpeedType.BaseCount.ToString();
            // Attack speed is the only row whose growth value is shown with a percent sign.
            HeroBaseInfoList[5].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.AttackSpeedType.GrowUp.ToString() + "%";

            HeroBaseInfoList[6].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.LifeRecoverType.TypeNameNum);
            HeroBaseInfoList[6].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.LifeRecoverType.BaseCount.ToString();
            HeroBaseInfoList[6].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.LifeRecoverType.GrowUp.ToString();

            HeroBaseInfoList[7].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.MagRecoverType.TypeNameNum);
            HeroBaseInfoList[7].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.MagRecoverType.BaseCount.ToString();
            HeroBaseInfoList[7].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.MagRecoverType.GrowUp.ToString();

            HeroBaseInfoList[8].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.MoveSpeedType.TypeNameNum);
            HeroBaseInfoList[8].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.MoveSpeedType.BaseCount.ToString();
            HeroBaseInfoList[8].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.MoveSpeedType.GrowUp.ToString();

            HeroBaseInfoList[9].transform.FindChild("Type").GetComponent<UILabel>().text = GUIGlobal.UIHallHeroGlobal.GetHeroTypeName(MyHeroBaseInfo.AttackRangeType.TypeNameNum);
            HeroBaseInfoList[9].transform.FindChild("Base").GetComponent<UILabel>().text = MyHeroBaseInfo.AttackRangeType.BaseCount.ToString();
            HeroBaseInfoList[9].transform.FindChild("GrowUp").GetComponent<UILabel>().text = MyHeroBaseInfo.AttackRangeType.GrowUp.ToString();
        }
        GUIGlobal.UIGlobal.ToGride(HeroBaseInfoList[0]);
    }

    public void OnClcikEquip()
    {
        GUIGlobal.UIGlobal.PlaySE((int)GameSEIDType.GameSEID2_001);
        // The flag tells the ability screen it was entered from this view before switching to it
        // with the current hero.
        GUIGlobal.UIGlobal.IsFormHeroViewGotAbility = true;
        GUIGlobal.UIGlobal.GuiGotoAbility((int)GUIGlobal.theAbilityEnterType.FromHeroView, RequestHeroID);
    }



    private void UpdateHeroPost()
    {
        TyHeroBaseInfo MyHeroBaseInfo = null;
        MyHeroBaseInfo = GUIGlobal.UIHallHeroGlobal.GetHeroBaseInfo((ushort)RequestHeroID);
        if (MyHeroBaseInfo != null)
        {
            // Stored ratios are read on a scale of ten: a ratio of 7 fills its slider to 0.7.
            LifetPost.value = (float)MyHeroBaseInfo.LifeRatio / 10.0f;
            MagPost.value = (float)MyHeroBaseInfo.MagRatio / 10.0f;
            PhyPost.value = (float)MyHeroBaseInfo.PhyRatio / 10.0f;
            HardPost.value = (float)MyHeroBaseInfo.Hard / 10.0f;
            post.text = GUIGlobal.UIHallHeroGlobal.GetHeroPost((ushort)RequestHeroID);
        }
    }

    #endregion

    #region DragFinished
    public void DragSkinFinished()
    {
        // CurIndex is 1-based here: a value of 3 selects SkinList[2], and values below 1 or past
        // the list are ignored.
        if (skinchild.CurIndex - 1 < SkinList.Count && skinchild.CurIndex >= 1)
        {
            OnClickSkin(SkinList[skinchild.CurIndex - 1]);
        }
    }

    #endregion

    private void OnDestroy()
    {
        // Clears the global so nothing reaches this destroyed instance through it.
        GUIGlobal.UIGlobal.theHeroInfoViewControl = null;
    }
}
