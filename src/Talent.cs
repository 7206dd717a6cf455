/*
 * Runs a talent-point panel. Scene one picks a talent class and scene two shows 13 slots for that
 * class, with buttons to add or remove points. Start wires up scene objects by name and builds the
 * slot list, then asks GUIGlobal.AbilityGlobal for the current page. The public methods
 * UpdateTalent, UpdateCountAssign, UpdateTalentDescribe and BackFromTalentClass are how results
 * come back into the panel. Point edits keep four counters in step: per-slot TalentInsCount,
 * TalentCountInClass, TalentCountInPage and TalentUsableCount. After each edit, CheckTalents
 * recomputes which slots are unlocked, and the edits reach AbilityGlobal only through SaveTalents.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

public class Talent : MonoBehaviour 
{
	#region public property
	
	/// <summary>
	/// Returns to the class-choice scene when both scenes were found, then rebuilds the page
	/// toggles.
	/// </summary>
	public void Instistince()
	{
		if(TalentSceneOne != null && TalentSceneTwo != null)
		{
			TalentSceneOne.SetActive(true);
			TalentSceneTwo.SetActive(false);
		}
        InitiPageCheck();
    }
	#endregion

	#region private methods

	void Start () 
	{
        
        // GameObject.Find returns only active objects, so each of these must be active when Start
        // runs.
        TalentSceneOne = GameObject.Find("talentSceneOne");
		TalentSceneTwo = GameObject.Find("taneltSceneTwo");
		TalentCount = GameObject.Find("Label_talentCount").GetComponent<UILabel>();
        PageCheckModel = GameObject.Find("000Pag");
        // The template toggle itself counts as page one in the toggle list.
        LocalPageCheckList.Add(PageCheckModel);

        // Slot objects are named with two-digit prefixes, "00talent" to "12talent", which
        // OnClickAddTalentButton parses back into an index.
        for (int i = 0; i < 13; i++)
        {
			TalentChild child1 = new TalentChild();
			if(i < 10)
			{
				child1.Obj = GameObject.Find("0" + i +"talent");
			}
			else
			{
				child1.Obj = GameObject.Find(i +"talent");
			}
			child1.TalentSprite = child1.Obj.transform.FindChild("talent_Icon").GetComponent<UISprite>();
			child1.CurTalentCount = child1.Obj.transform.FindChild("Label_NowTalentCount").GetComponent<UILabel>();
			child1.CountAdd = child1.Obj.transform.FindChild("CountAdd").GetComponent<UISprite>();
			child1.CountCut = child1.Obj.transform.FindChild("CountCut").GetComponent<UISprite>();
			child1.NeedCondition = child1.Obj.transform.FindChild("YesFull").GetComponent<UISprite>();
			// Add/remove buttons and the prerequisite marker stay hidden until a slot is chosen or
			// data arrives.
			child1.CountAdd.gameObject.SetActive(false);
			child1.CountCut.gameObject.SetActive(false);
			child1.NeedCondition.enabled = false;
			AllTalentObj.Add(child1);
        }

        // Indices 0, 1 and 2 hold the PHY, MAG and DEF totals written by UpdateCountAssign.
        AssignCountLabel[0] = GameObject.Find("Label_PHYCount").GetComponent<UILabel>();
        AssignCountLabel[1] = GameObject.Find("Label_MAGCount").GetComponent<UILabel>();
        AssignCountLabel[2] = GameObject.Find("Label_DEFCount").GetComponent<UILabel>();
        TalentLight = GameObject.Find("talentLight");
        // The highlight is found before it is hidden, because Find would not see it afterwards.
        TalentLight.SetActive(false);
        TalentDesPanel = GameObject.Find("TalentDes");
        TalentName = GameObject.Find("Label_TalentName").GetComponent<UILabel>();
        TalentDesList = GameObject.Find("DesTextList").GetComponent<UITextList>();
        UnLockDesList = GameObject.Find("UnLockTextList").GetComponent<UITextList>();
		TalentDesPanel.SetActive(false);

		Instistince();
        GUIGlobal.AbilityGlobal.GUIOnClickTalentPage(currPage);
	}

	void Update()
	{
		// The end of the first touch closes the long-press description and moves the add/remove
		// buttons to the chosen slot.
		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
		{
            Ispress = false;
            if (TalentDesPanel.activeSelf)
            {
                TalentDesPanel.SetActive(false);
            }
			for (int i = 0; i < AllTalentObj.Count; i++)
            {
                if (i == ChooseTalentID)
                {
                    if (!IsTalentLight[i])
                    {
                        // If the chosen slot is locked, the method returns at once, so slots after
                        // it are not visited on this touch.
                        return;
                    }
                    if (!AllTalentObj[ChooseTalentID].CountAdd.gameObject.activeSelf)
                    {
						AllTalentObj[ChooseTalentID].CountAdd.gameObject.SetActive(true);
						AllTalentObj[ChooseTalentID].CountCut.gameObject.SetActive(true);
                    }
                    continue;
                }
                if (AllTalentObj[i].CountAdd.gameObject.activeSelf)
                {
                    AllTalentObj[i].CountAdd.gameObject.SetActive(false);
                    AllTalentObj[i].CountCut.gameObject.SetActive(false);
                }
			}
		}

        // Long press: OnClickAddTalentButton sets Ispress and 0.2 s; holding past that shows the
        // description, and touch end clears Ispress.
        if (Ispress)
        {
            PressTalentTime -= Time.deltaTime;
            if (PressTalentTime <= 0.0f)
            {
                TalentDesPanel.SetActive(true);
            }
        }
	}

	private void OnClickOnePageChooseTalent(GameObject sender)
	{
		TalentSceneOne.SetActive(false);
		TalentSceneTwo.SetActive(true);
		// An unmatched sender name leaves the previous class list and type in place.
		switch (sender.name)
		{
			case "Button_Phytalent":
				currTalentClass = GUIGlobal.AbilityGlobal.HallPHYTalentList;
				talentType = TalentType.Talent_PHY;
				break;
			case "Button_Magtalent":
				currTalentClass = GUIGlobal.AbilityGlobal.HallMAGTalentList;
				talentType = TalentType.Talent_MAG;
				break;
			case "Button_Deftalent":
				currTalentClass = GUIGlobal.AbilityGlobal.HallDEFTalentList;
				talentType = TalentType.Talent_DEF;
				break;
		}
		// TalentInsCount is passed along with the request for the chosen class.
		GUIGlobal.AbilityGlobal.GUIOnRequestTalent(currPage, talentType, TalentInsCount);
	}



    void InitiPageCheck()
    {
        List<GameObject> list = new List<GameObject>();
        // InitializeObj receives the existing count and the wanted PlayerTalentPageCount; any
        // objects it returns are appended.
        list = GUIGlobal.PublicUI.InitializeObj(LocalPageCheckList.Count, (int)GUIGlobal.AbilityGlobal.PlayerTalentPageCount, PageCheckModel);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                LocalPageCheckList.Add(list[i]);
            }
        }

        AllPageCheck.Clear();
        for (int j = 0; j < LocalPageCheckList.Count; j++)
        {
            // Labels are one-based, so page index 0 shows message 904 followed by 1.
            LocalPageCheckList[j].transform.FindChild("Label").GetComponent<UILabel>().text = GUIGlobal.UIGlobal.GetMessageStr(904) + (j + 1);
            AllPageCheck.Add(LocalPageCheckList[j].GetComponent<UIToggle>());
        }
        GUIGlobal.UIGlobal.ToGride(LocalPageCheckList[0]);
        SetPagCheckActive(currPage);
    }

    /// <summary>
    /// Turns on only the toggle at index; an out-of-range index leaves all of them off.
    /// </summary>
    void SetPagCheckActive(int index)
    {
        for (int i = 0; i < AllPageCheck.Count; i++)
        {
            if (i == index)
            {
                AllPageCheck[i].value = true;
                continue;
            }
            AllPageCheck[i].value = false;
        }
    }

    private void SaveTalents()
    {
        // Nothing is sent unless an edit set TalentChanged.
        if (GUIGlobal.AbilityGlobal.TalentChanged)
        {
            GUIGlobal.AbilityGlobal.ClientSaveSetTalents(currPage, (int)talentType, TalentCountInClass, TalentCountInPage, TalentInsCount);
            GUIGlobal.AbilityGlobal.GUIOnClickSaveTalent(currPage, (int)talentType, TalentInsCount);
        }
    }

	private void OnClickSaveTalentButton()
	{
		SaveTalents();
	}
	
	private void OnClickResetTalentButton()
	{
		// Refunds the whole class; e.g. class 5, page 12, usable 3 becomes class 0, page 7, usable
		// 8.
		TalentCountInPage -= TalentCountInClass;
		TalentUsableCount += TalentCountInClass;
		TalentCountInClass = 0;
		System.Array.Clear(TalentInsCount, 0, TalentInsCount.Length);
		for (int i = 0; i < TalentInsCount.Length; i++)
        {
			UpdateTalentAndTotalTalentCount(i, 0, TalentUsableCount);
		}
		CheckTalents();
		// Marked changed even when no points were spent, so leaving will prompt to save.
		GUIGlobal.AbilityGlobal.TalentChanged = true;
	}

	private void BackToPage()
	{
		TalentSceneOne.SetActive(true);
		TalentSceneTwo.SetActive(false);
		GUIGlobal.AbilityGlobal.GUIOnClickTalentPage(currPage);
	}

	/// <summary>
	/// Callback from the ask dialog. Yes saves and sets backFromTalentClass so BackFromTalentClass
	/// can return to scene one later; no discards the edits and goes back now.
	/// </summary>
	private void QuestSaveTalents(bool save)
	{
		if (save)
		{
			backFromTalentClass = true;
            SaveTalents();
		}
		else
		{
			GUIGlobal.AbilityGlobal.TalentChanged = false;
			BackToPage();
		}
	}
	
	private void OnClickBackButton()
	{
		if (GUIGlobal.AbilityGlobal.TalentChanged)
        {
            GUIGlobal.UIGlobal.ShowMessageBarInfo(GUIGlobal.theMessageType.Ask, GUIGlobal.UIGlobal.OnGetTxt(903), QuestSaveTalents);
        }
		else
        {
			BackToPage();
		}
	}

	public void BackFromTalentClass()
	{
		if (backFromTalentClass)
		{
			backFromTalentClass = false;
			BackToPage();
		}
	}

	private void OnClickAddTalentButton(GameObject sender)
    {
        Ispress = true;
        PressTalentTime = 0.2f;
		// The first two characters of the button name are the slot index, e.g. "07..." gives 7;
		// non-digits make int.Parse throw.
		ChooseTalentID = int.Parse(sender.name.Substring(0,2));
		TalentLight.SetActive(true);	
		TalentLight.transform.localPosition = AllTalentObj[ChooseTalentID].Obj.transform.localPosition;
	
		currTalentBase = currTalentClass[ChooseTalentID];
		int talentID = currTalentBase.TalentID; 
		// The request carries the slot's current points, and the reply lands in
		// UpdateTalentDescribe.
		GUIGlobal.AbilityGlobal.GUIOnRequestGetTalentDescribe(talentID, TalentInsCount[ChooseTalentID]);
	}

	private void CheckTalents()
	{
		for (int i = 0; i < TalentInsCount.Length; i++)
        {
            // A slot is lit if it already has points, or if points remain, the class total reaches
            // PrePoints and any prerequisite (PreIndex ≥ 0) has reached PreLevel.
            if (TalentInsCount[i] > 0 || (TalentUsableCount > 0 && TalentCountInClass >= currTalentClass[i].PrePoints
            && (currTalentClass[i].PreIndex < 0 || TalentInsCount[currTalentClass[i].PreIndex] >= currTalentClass[i].PreLevel)))
            {
                IsTalentLight[i] = true;
            }
            else
            {
                IsTalentLight[i] = false;
            }
        }
    }

	private void OnClickAddTalentCount()
	{
		if (TalentUsableCount <= 0)
        {
			return;
		}
		// Adding needs a free point, enough class points, the slot below TotalNeedTalentCount, and
		// a satisfied prerequisite.
		if (TalentCountInClass >= currTalentBase.PrePoints && TalentInsCount[ChooseTalentID] < currTalentBase.TotalNeedTalentCount)
        {
			if (currTalentBase.PreIndex > -1 && TalentInsCount[currTalentBase.PreIndex] < currTalentBase.PreLevel)
            {
                return;
            }
			TalentInsCount[ChooseTalentID]++;
			TalentCountInClass++;
			TalentCountInPage++;
			TalentUsableCount--;
			if (!GUIGlobal.AbilityGlobal.TalentChanged)
            {
				GUIGlobal.AbilityGlobal.TalentChanged = true;
			}
			UpdateTalentAndTotalTalentCount(ChooseTalentID, TalentInsCount[ChooseTalentID], TalentUsableCount);
			CheckTalents();
		}
	}
	
	private void OnClickCutTalentCount()
	{
		if (TalentInsCount[ChooseTalentID] <= 0)
        {
			return;
		}
		TalentInsCount[ChooseTalentID]--;
		TalentUsableCount++;
		TalentCountInPage--;
		TalentCountInClass--;
		if (!GUIGlobal.AbilityGlobal.TalentChanged)
        {
			GUIGlobal.AbilityGlobal.TalentChanged = true;
		}
		UpdateTalentAndTotalTalentCount(ChooseTalentID, TalentInsCount[ChooseTalentID], TalentUsableCount);

		// Slots form rows of three, and slot 12 has no later rows. Removing a point can break
		// requirements of later rows, so those slots are checked and refunded.
		if (ChooseTalentID < 12)
		{
			// This is the first slot of the next row, e.g. ChooseTalentID 4 gives 3·1+3 = 6.
			int startIndex = 3 * (ChooseTalentID / 3) + 3;
			int SumOfPointsInPreRows = 0;
			for (int i = startIndex; i < TalentInsCount.Length; i++ )
			{
				// This is the sum of slots 0 to i-1. It is recomputed on each pass, so a refund
				// made earlier in the loop can cascade to later slots.
				SumOfPointsInPreRows = SumTalentPoints(0, i);
				if (currTalentClass[i].PrePoints > SumOfPointsInPreRows)
				{
					if (TalentInsCount[i] > 0)
					{
						TalentUsableCount += TalentInsCount[i];
						TalentCountInPage -= TalentInsCount[i];
						TalentCountInClass -= TalentInsCount[i];
						TalentInsCount[i] -= TalentInsCount[i];
						UpdateTalentAndTotalTalentCount(i, TalentInsCount[i], TalentUsableCount);
					}
				}
				else if (currTalentClass[i].PreIndex > -1 && currTalentClass[i].PreLevel > TalentInsCount[currTalentClass[i].PreIndex])
				{
					TalentUsableCount += TalentInsCount[i];
					TalentCountInPage -= TalentInsCount[i];
					TalentCountInClass -= TalentInsCount[i];
					TalentInsCount[i] -= TalentInsCount[i];
					UpdateTalentAndTotalTalentCount(i, TalentInsCount[i], TalentUsableCount);
				}
			}
		}
		CheckTalents();
	}

	/// <summary>
	/// count is an exclusive end index, not a length: SumTalentPoints(0, 3) adds slots 0, 1 and 2.
	/// </summary>
	private int SumTalentPoints(int startIndex, int count)
	{
		int sum = 0;
		for (int i = startIndex; i < count; i++)
		{
			sum += TalentInsCount[i];
		}
		return sum;
	}
	
	/// <summary>
	/// The class type decides the sprite-name prefix for the icons.
	/// </summary>
	public void UpdateTalent()
	{
		switch (talentType)
		{
			case TalentType.Talent_PHY:
				SetAllTalentValue("PHY", currTalentClass);
				break;
			case TalentType.Talent_MAG:
				SetAllTalentValue("MAG", currTalentClass);
				break;
			case TalentType.Talent_DEF:
				SetAllTalentValue("DEF", currTalentClass);
				break;
		}
	}

	private void SetAllTalentValue(string name, List<TalentBase> talentList)
    {
		// The counters are replaced with AbilityGlobal's values, the change flag is cleared and
		// the selection is reset, discarding any unsaved local edits.
		TalentCountInPage = GUIGlobal.AbilityGlobal.TalentCountInPage;
		TalentCountInClass = GUIGlobal.AbilityGlobal.TalentCountInClass;
		TotalTalentCount = GUIGlobal.AbilityGlobal.TotalTalentCount;
		TalentUsableCount = GUIGlobal.AbilityGlobal.TalentUsableCount;
		GUIGlobal.AbilityGlobal.TalentChanged = false;
        if (TalentLight.activeSelf)
        {
			TalentLight.SetActive(false);            
        }
        ChooseTalentID = -1;

        // AllTalentObj has 13 entries, so talentList must not be longer.
        for (int i = 0; i < talentList.Count; i++)
        {
            if(AllTalentObj[i].Obj != null)
            {
				// The sprite name is the prefix plus the icon id, e.g. "PHY" and 3 give "PHY3".
				AllTalentObj[i].TalentSprite.spriteName = name + talentList[i].TalentIconID;
				AllTalentObj[i].CurTalentCount.text = TalentInsCount[i] + "/" + talentList[i].TotalNeedTalentCount;
				if (AllTalentObj[i].NeedCondition.enabled)
				{
					AllTalentObj[i].NeedCondition.enabled = false;
				}
                // Each slot clears its own marker on its pass, and the slot it names as PreIndex
                // gets its marker turned on.
                if (talentList[i].PreIndex > -1)
                {
					AllTalentObj[talentList[i].PreIndex].NeedCondition.enabled = true;
				}				
            }
        }
		CheckTalents();
		TalentCount.text = TalentUsableCount + "/" + TotalTalentCount;
	}

	/// <summary>
	/// Shows "points/max" for one slot and "usable/total" overall.
	/// </summary>
	private void UpdateTalentAndTotalTalentCount(int index, int EachTalentCount, int talentUsableCount)
    {
		AllTalentObj[index].CurTalentCount.text = EachTalentCount + "/" + currTalentClass[index].TotalNeedTalentCount;
		TalentCount.text = talentUsableCount + "/" + TotalTalentCount;
	}

	
	#endregion
	
	#region public methods

	private void OnClickTalentPage(GameObject sender)
	{
		// The page number is taken from the first three characters, so the template "000Pag"
		// selects page 0.
		int Page = int.Parse(sender.name.Substring(0, 3));
		currPage = Page;
		GUIGlobal.AbilityGlobal.GUIOnClickTalentPage(currPage);
	}
	
	public void UpdateCountAssign()
	{
		for (int i = 0; i < GUIGlobal.AbilityGlobal.TalentCountAssign.Length; i++)
        {
			AssignCountLabel[i].text = GUIGlobal.AbilityGlobal.TalentCountAssign[i].ToString();
		}
	}

	public void UpdateTalentDescribe(string talentName, string talentDes, string UnLockDes)
	{
		TalentDesList.Clear();
		UnLockDesList.Clear();
		TalentName.text = string.Empty;
		TalentName.text = talentName;
		TalentDesList.Add(talentDes);
		UnLockDesList.Add(UnLockDes);
        // The unlock text is green when the chosen slot is lit and red otherwise.
        if (IsTalentLight[ChooseTalentID])
        {
			UnLockDesList.textLabel.color = Color.green;
        }
        else
        {
			UnLockDesList.textLabel.color = Color.red;
        }
        Vector3 talentObjVec3 = AllTalentObj[ChooseTalentID].Obj.transform.localPosition;
		// The panel sits 240 units right of slots 0–5 and left of later ones, e.g. a slot at x =
		// 100 with index 3 puts it at 340.
		if (ChooseTalentID <= 5)
		{
			talentObjVec3.x += 240.0f;
		}
		else
		{
			talentObjVec3.x -= 240.0f;
		}
		talentObjVec3.z = -50;
		TalentDesPanel.transform.localPosition = talentObjVec3;
	}
	
	private void OnDestroy()
	{
		
	}

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, when PageCheckModel is still null, so
        // toggles are rebuilt here only on later re-enables.
        if (PageCheckModel != null)
        {
            InitiPageCheck();
        }

        // Total talent points follow the player level, e.g. level 20 gives a total of 20.
        if (GUIGlobal.AbilityGlobal.TotalTalentCount != GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel)
        {
            GUIGlobal.AbilityGlobal.TotalTalentCount = GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel;
            TotalTalentCount = GUIGlobal.AbilityGlobal.TotalTalentCount;
            if (TalentCount != null)
            {
                TalentCount.text = TalentUsableCount + "/" + TotalTalentCount;
            }
        }
    }
	#endregion
	#region private property
	private GameObject TalentSceneOne;
	private GameObject TalentSceneTwo;
	private UILabel TalentCount;
	private class TalentChild
	{
		public GameObject Obj;
		public UISprite TalentSprite;
		public UILabel CurTalentCount;
		public UISprite CountAdd;
		public UISprite CountCut;
		public UISprite NeedCondition;
	}
	private List<TalentChild> AllTalentObj = new List<TalentChild>();
	private UILabel[] AssignCountLabel = new UILabel[3];
    private TalentType talentType;
    private int TalentUsableCount;
    private int TotalTalentCount;
    /// <summary>
    /// Per-slot points, indexed by slot number; each element is a byte.
    /// </summary>
    byte[] TalentInsCount = new byte[13];
    private int TalentCountInPage;
    private int TalentCountInClass;
    /// <summary>
    /// -1 means no slot is selected.
    /// </summary>
    private int ChooseTalentID = -1;
    private TalentBase currTalentBase;
    private List<TalentBase> currTalentClass;
    /// <summary>
    /// Set when the save choice is made on leaving scene two, and consumed by BackFromTalentClass.
    /// </summary>
    private bool backFromTalentClass;
	private GameObject TalentLight;
    private GameObject TalentDesPanel;
    private UILabel TalentName;
    private UITextList TalentDesList;
    private UITextList UnLockDesList;
    float PressTalentTime = 0.2f;
    bool Ispress;
    /// <summary>
    /// Unlock state per slot, refreshed by CheckTalents and read by Update and
    /// UpdateTalentDescribe.
    /// </summary>
    bool[] IsTalentLight = new bool[13];
    List<GameObject> LocalPageCheckList = new List<GameObject>();
    List<UIToggle> AllPageCheck = new List<UIToggle>();
    int currPage;
    GameObject PageCheckModel;
    static Dictionary<string, int> hd;
    #endregion
}
