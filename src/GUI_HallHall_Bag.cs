/*
 * Shows the player's bag of consumable items as a grid of cloned cells, tracks which item is
 * selected and drives a small sell panel. Start finds the template cell, registers UpdateOwnThings
 * as the bag cache's change callback and builds the grid once. Clicking a cell sets SeleIndex and
 * selectedConsum, moves the highlight and fills the detail view through UpdateThingInfo. Selling
 * starts at one unit, is adjusted with the add, decrease and max buttons, and after confirmation
 * hands selectedConsum and SellNum to the cache. Using an item also goes through the cache, except
 * for one item ID that opens the chat horn.
 */
using System;
using System.Collections.Generic;
using GUIGlobal;
using UICache;
using UnityEngine;

public class Hall_Bag : MonoBehaviour
{
	private const int ThingsMaxCount = 50;

	/// <summary>
	/// Cell pool: element 0 is the scene template from Start and the rest are clones of it; the
	/// list only grows, and cells not needed are hidden rather than destroyed.
	/// </summary>
	private List<GameObject> ThingsObjList = new List<GameObject>();

	private HallItem selectedConsum;

	private List<HallItem> consumBag;

	public GameObject DesBackbtn;

	private GameObject ThingsModel;

	private GameObject NoThingsNotice;

	public UILabel ThingsName;

	public UILabel ThingsDes;

	public GameObject UseButton;

	public GameObject SellButton;

	public UISprite ThingIcon;

	public UILabel OwnLab;

	public GameObject Sele;

	public Transform GridTran;

	public GameObject SellPanel;

	public UISprite SellIcon;

	public UILabel SellName;

	public UILabel SellPrice;

	public UILabel SellNumLab;

	public UILabel TotlePriLab;

	public UIButton AddBtn;

	public UIButton DecBtn;

	public UIButton MaxBtn;

	public UILabel AddLab;

	public UILabel DecLab;

	public UILabel MaxLab;

	/// <summary>
	/// Units to sell; it is set to 1 when the sell panel opens and kept between 1 and
	/// selectedConsum.Count by the button handlers.
	/// </summary>
	private byte SellNum;

	/// <summary>
	/// Index into consumBag of the highlighted cell; it survives rebuilds and is reset to 0 when
	/// the bag shrinks below it.
	/// </summary>
	private int SeleIndex;

	private void Start()
	{
		NoThingsNotice = GameObject.Find("NoThingsNotice");
		ThingsModel = GameObject.Find("000ThingsShow");
		// The template is hidden after the lookup and only shown again when UpdateOwnThings fills
		// it as cell 0.
		ThingsModel.SetActive(false);
		ThingsObjList.Add(ThingsModel);
		SellPanel.SetActive(false);
		// Assignment replaces any earlier callback, so this bag is the one refreshed when contents
		// change.
		HallConsumBagCache.OnBagConsumesChanged = UpdateOwnThings;
		UIGlobal.HallBag = this;
		// The panel is placed off to the side at x = 1000 before the hall control moves it in.
		base.gameObject.transform.localPosition = new Vector3(1000f, 0f, 0f);
		UIGlobal.theHallControl.SetAllSceneObjValue(11, base.gameObject);
		UIGlobal.theHallControl.SetHallSceneMove(base.gameObject, MoveIn: true);
		UpdateOwnThings();
	}

	private void Update()
	{
	}

	public void UpdateOwnThings()
	{
		consumBag = HallConsumBagCache.HallBagConsums;
		if (consumBag.Count < 1)
		{
			NoThingsNotice.SetActive(true);
		}
		else
		{
			NoThingsNotice.SetActive(false);
		}
		// Grows the pool to the bag size; for example, with 1 cell and 4 items, clones are made
		// for indexes 1 to 3 under the template's parent and at its scale.
		if (ThingsObjList.Count < consumBag.Count)
		{
			for (int i = ThingsObjList.Count; i < consumBag.Count; i++)
			{
				ThingsObjList.Add((GameObject)UnityEngine.Object.Instantiate(ThingsObjList[0], ThingsObjList[0].transform.position, Quaternion.identity));
				ThingsObjList[i].transform.parent = ThingsObjList[0].transform.parent;
				ThingsObjList[i].transform.localScale = ThingsObjList[0].transform.localScale;
				// OnClickThings reads the first three characters of this name back as the index,
				// so the name has to begin with it.
				ThingsObjList[i].name = UIGlobal.GetGameObjName("ThingsShow", i, consumBag.Count);
			}
		}
		for (int j = 0; j < ThingsObjList.Count; j++)
		{
			// Cells past the bag's end, or holding an entry with a null Item, are hidden.
			if (j < consumBag.Count)
			{
				if (consumBag[j].Item != null)
				{
					ThingsObjList[j].SetActive(true);
					UISprite component = ThingsObjList[j].transform.FindChild("ThingsSprite").GetComponent<UISprite>();
					UILabel component2 = ThingsObjList[j].transform.FindChild("ThingName").GetComponent<UILabel>();
					UILabel component3 = ThingsObjList[j].transform.FindChild("Label_ThingsCount").GetComponent<UILabel>();
					UILabel component4 = ThingsObjList[j].transform.FindChild("SellOnlyLabel").GetComponent<UILabel>();
					UILabel component5 = ThingsObjList[j].transform.FindChild("Num").GetComponent<UILabel>();
					UILabel component6 = ThingsObjList[j].transform.FindChild("Day").GetComponent<UILabel>();
					component.spriteName = "Things" + consumBag[j].Item.IconID;
					component2.text = consumBag[j].Item.Name;
					component3.text = consumBag[j].Count.ToString();
					component4.enabled = consumBag[j].CannotUse;
					// The limit number is shown only when it is positive; zero or less leaves the
					// label blank.
					component5.text = ((consumBag[j].LimitCount > 0) ? consumBag[j].LimitCount.ToString() : string.Empty);
					component6.text = consumBag[j].limitUnit;
				}
				else
				{
					ThingsObjList[j].SetActive(false);
				}
			}
			else
			{
				ThingsObjList[j].SetActive(false);
			}
		}
		UIGlobal.ToGride(ThingsObjList[0]);
		if (consumBag.Count > 0)
		{
			Sele.SetActive(true);
			// For example, if SeleIndex is 5 and the bag drops to 3 entries, the selection falls
			// back to the first item.
			if (SeleIndex >= consumBag.Count)
			{
				SeleIndex = 0;
			}
			UpdateThingInfo(consumBag[SeleIndex]);
			selectedConsum = consumBag[SeleIndex];
			SetSelePos(ThingsObjList[SeleIndex].transform.localPosition);
		}
		else
		{
			Sele.SetActive(false);
			UpdateThingInfo(null);
		}
	}

	private void SetSelePos(Vector3 SeleObjSele)
	{
		// Cell positions are local to the grid, so the grid's own offset is added to them.
		Sele.transform.localPosition = SeleObjSele + GridTran.localPosition;
		if (!Sele.activeSelf)
		{
			Sele.SetActive(true);
		}
	}

	private void UpdateThingInfo(HallItem con)
	{
		HallConsum hallConsum = null;
		if (con != null && con.Item != null)
		{
			ThingIcon.enabled = true;
			// Name and description come from the HallConsum cast; any other Item type leaves them
			// empty.
			hallConsum = (con.Item as HallConsum);
			ThingsName.text = ((hallConsum == null) ? string.Empty : hallConsum.Name);
			ThingsDes.text = ((hallConsum == null) ? string.Empty : hallConsum.Describe);
			ThingIcon.spriteName = "Things" + hallConsum.IconID;
			// The owned count is looked up by item ID rather than taken from con.Count.
			OwnLab.text = string.Format(UIGlobal.GetMessageStr(781), UIActivityGlobal.GetOwnItemCount(con.ID));
			if (con.CannotUse)
			{
				UseButton.SetActive(false);
			}
			else
			{
				UseButton.SetActive(true);
			}
			SellButton.SetActive(true);
			return;
		}
		// With no item, both buttons are hidden and the owned count reads 0.
		UseButton.SetActive(false);
		SellButton.SetActive(false);
		ThingsName.text = string.Empty;
		ThingsDes.text = string.Empty;
		ThingIcon.enabled = false;
		OwnLab.text = string.Format(UIGlobal.GetMessageStr(781), 0);
	}

	private void OnClickAdd()
	{
		UIGlobal.PlaySE(300001);
		// The count stops at the stack size; with Count 3 and SellNum 3, nothing changes.
		if (SellNum < selectedConsum.Count)
		{
			SellNum++;
			UpdateThingsSell();
		}
	}

	private void OnClickDec()
	{
		UIGlobal.PlaySE(300001);
		// The count never drops below one unit.
		if (SellNum > 1)
		{
			SellNum--;
			UpdateThingsSell();
		}
	}

	private void OnClickMax()
	{
		UIGlobal.PlaySE(300001);
		if (SellNum != selectedConsum.Count)
		{
			SellNum = (byte)selectedConsum.Count;
			UpdateThingsSell();
		}
	}

	public void UpdateThingsSell()
	{
		HallConsum hallConsum = null;
		if (selectedConsum != null && selectedConsum.Item != null)
		{
			hallConsum = (selectedConsum.Item as HallConsum);
		}
		SellName.text = ((hallConsum == null) ? string.Empty : hallConsum.Name);
		SellIcon.spriteName = "Things" + hallConsum.IconID;
		SellPrice.text = selectedConsum.RecyclingPrice.ToString();
		// The total is the unit price times the count, for example 20 × 3 = 60.
		TotlePriLab.text = (selectedConsum.RecyclingPrice * SellNum).ToString();
		SellNumLab.text = SellNum + "/" + selectedConsum.Count;
		// At the stack size, add and max are disabled and grayed; at one unit, decrease is
		// disabled.
		if (SellNum == selectedConsum.Count)
		{
			AddBtn.enabled = false;
			AddLab.color = UIColorGlobal.GrayColor;
			MaxBtn.enabled = false;
			MaxLab.color = UIColorGlobal.GrayColor;
		}
		else
		{
			AddBtn.enabled = true;
			MaxBtn.enabled = true;
			MaxLab.color = UIColorGlobal.WhiteColor;
			AddLab.color = UIColorGlobal.WhiteColor;
		}
		if (SellNum > 1)
		{
			DecBtn.enabled = true;
			DecLab.color = UIColorGlobal.WhiteColor;
		}
		else
		{
			DecBtn.enabled = false;
			DecLab.color = UIColorGlobal.GrayColor;
		}
		// Each refresh also shows the panel, so this method doubles as the panel's opener.
		SellPanel.SetActive(true);
	}

	private void OnClickCloseSell()
	{
		UIGlobal.PlaySE(300001);
		SellPanel.SetActive(false);
	}

	private void OnClickThings(GameObject sender)
	{
		UIGlobal.PlaySE(300001);
		// For example, a cell named "002ThingsShow" gives index 2; the bounds check then ignores
		// cells beyond the current bag.
		SeleIndex = int.Parse(sender.name.Substring(0, 3));
		if (consumBag != null && consumBag.Count > SeleIndex)
		{
			selectedConsum = consumBag[SeleIndex];
			SetSelePos(ThingsObjList[SeleIndex].transform.localPosition);
			UpdateThingInfo(consumBag[SeleIndex]);
		}
	}

	/// <summary>
	/// This overload always selects the first item and plays a different sound.
	/// </summary>
	public void OnClickThings()
	{
		UIGlobal.PlaySE(300018);
		int num = 0;
		if (consumBag != null && consumBag.Count > num)
		{
			SetSelePos(ThingsObjList[num].transform.localPosition);
			selectedConsum = consumBag[num];
			UpdateThingInfo(consumBag[num]);
		}
	}

	public void OnClickUseCurThings()
	{
		UIGlobal.PlaySE(300001);
		// Items with a GiftKey need a key; with none left, the player is asked and, on yes,
		// IsGotoBuyGiftKey opens the shop.
		if (selectedConsum != null && selectedConsum.GiftKey > 0 && HallConsumBagCache.GetGiftKeyCount <= 0)
		{
			UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(568), IsGotoBuyGiftKey);
		}
		else if (selectedConsum != null)
		{
			UIGlobal.NoticeBuff = true;
			if (selectedConsum.ID == 9911)
			{
				UIGlobal.GUIGotoChatHorn();
			}
			else
			{
				HallConsumBagCache.UseConsum(selectedConsum);
			}
		}
	}

	private void IsGotoBuyGiftKey(bool isbuy)
	{
		if (isbuy)
		{
			UIGlobal.GUIGotoShop(1, 0);
		}
	}

	private void OnClickSellCueThings()
	{
		UIGlobal.PlaySE(300001);
		// Every time the sell panel opens, the count starts again at one unit.
		SellNum = 1;
		UpdateThingsSell();
	}

	private void OnClickSell()
	{
		UIGlobal.PlaySE(300001);
		// The sale goes ahead only through the confirmation callback.
		UIGlobal.GameShowmessageBarInfo(theMessageType.Ask, UIGlobal.GetMessageStr(533), OnConfirmSellThings);
	}

	private void OnConfirmSellThings(bool value)
	{
		if (value)
		{
			SellPanel.SetActive(false);
			HallConsumBagCache.SellConsum(selectedConsum, SellNum);
			// The selection is cleared after the hand-off, and the next cell click or grid rebuild
			// sets it again.
			selectedConsum = null;
		}
	}
}
