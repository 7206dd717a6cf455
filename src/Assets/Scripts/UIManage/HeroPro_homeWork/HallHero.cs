/*
 * Builds and drives the hall's hero-selection grid. Start registers this object with the hall
 * control, then InsHero and LoadAllHeroPic take the sorted hero ids, lay out one button per id
 * from the "000Hero" template, and start filling them. LoadHero and UpdateHero work as a chain
 * driven by the shared NowHeroCount cursor: each step makes sure the hero's atlas exists (loading
 * it with UpdateHero as the callback if needed), fills one button, advances, and closes the round
 * loading indicator after the last one. Clicks are ignored until that chain finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeTo;

public class HallHero : MonoBehaviour
{
	#region Member data

	/// <summary>
	/// Template button, also kept as HeroList[0]; its "000" name prefix parses to index 0 in the
	/// click handlers.
	/// </summary>
	private GameObject Model;			//模板实例
	/// <summary>
	/// Index of the button being filled; shared by LoadHero and UpdateHero and reset to 0 before
	/// each refresh chain.
	/// </summary>
	private int NowHeroCount;			//当前已完成加载英雄个数
	private UIScrollView HeroDrag;			//英雄区域滑动组件

	/// <summary>
	/// 英雄初始化进度是否完成
	/// </summary>
	private bool IsUpdateFinishedHero;

	//得到全部英雄信息
	private List<GameObject> HeroList = new List<GameObject>();		//英雄列表
	/// <summary>
	/// Parallel to HeroList: index i of one matches index i of the other.
	/// </summary>
	private List<int> HeroIDList = new List<int>();					//英雄id列表
	private List<string> HeroNameList = new List<string>();				//英雄名称列表
	//------------------------------------------------------------
	#endregion
	#region Function
	
	/// <summary>
	/// 初始化脚本
	/// </summary>
	void Start()
	{
		gameObject.transform.localPosition = new Vector3(400, 0, 0);
		// Registers this object as the hero-menu sub-scene with the hall control.
		GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue((int)GUIGlobal.HallOptMotion.OptSubScene_HallHeroMenu, gameObject);
		GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
		Model = GameObject.Find("000Hero");
		HeroDrag = GameObject.Find("HeroDrag").GetComponent<UIScrollView>();
		InsHero();
	}

	/// <summary>
	/// 初始化英雄界面
	/// </summary>
	void InsHero()
	{
		NowHeroCount = 0;

		//加载克隆首英雄基图片
		HeroList.Add(Model);	//将模板英雄加入英雄列表

		LoadAllHeroPic();
	}

	/// <summary>
	/// 加载所有英雄头像
	/// </summary>
	void LoadAllHeroPic()
	{
		//获得按类别划分后的所有英雄列表名称
		GUIGlobal.UIHallHeroGlobal.SetHeroListBySort();

		HeroIDList.Clear();
		for (int i = 0; i < GUIGlobal.UIHallHeroGlobal.HeroListBySort.Count; i++)
		{
			int TmpID = GUIGlobal.UIHallHeroGlobal.HeroListBySort[i].HeroID;
			HeroIDList.Add(TmpID);
		}

		//设置单体英雄按钮	
		GUIGlobal.PublicUI.InitializeObj(HeroList, HeroIDList.Count);
		if (HeroList.Count > 0)
		{
			GUIGlobal.UIGlobal.ToGride(HeroList[0]);
		}

		LoadHero();
	}

	/// <summary>
	/// 加载英雄头像
	/// </summary>
	private void LoadHero()
	{
		// Reads HeroIDList at the cursor, so it expects at least one id.
		UIAtlas Atlas = GUIGlobal.PublicUI.GetAtlas("Hero" + HeroIDList[NowHeroCount]);

		if (Atlas == null)
		{
			string RESName = "Hero" + HeroIDList[NowHeroCount];
			// UpdateHero runs as the completion callback, so the chain resumes once the resource
			// is in.
			GUIGlobal.PublicUI.LoadMoreResources(RESName, UpdateHero);
		}
		else
		{
			UpdateHero();
		}
	}
	
	/// <summary>
	/// 加载完毕初始化
	/// </summary>
	private void UpdateHero()
	{
		// With an empty id list, the call from OnClickHeroTitle ends here and just marks loading
		// done.
		if (NowHeroCount >= HeroIDList.Count)
		{
			IsUpdateFinishedHero = true;					//加载完毕

			GUIGlobal.UIGlobal.CloseRoundLoad();

			return;
		}

		GUIGlobal.HeroBriefInfo TmpHeroInfo = GUIGlobal.UIPlayerGlobal.AllTYHeroList[HeroIDList[NowHeroCount]];

		UISprite Icon = HeroList[NowHeroCount].transform.FindChild("Panel").FindChild("Sprite").GetComponent<UISprite>();
		UILabel Name = HeroList[NowHeroCount].transform.FindChild("Name").GetComponent<UILabel>();
		GameObject Free = HeroList[NowHeroCount].transform.FindChild("Free").gameObject;

		UIAtlas Atlas = GUIGlobal.PublicUI.GetAtlas("Hero" + HeroIDList[NowHeroCount]);
		// If the atlas is still missing, the icon keeps the template's sprite.
		if (Atlas != null)
		{
			Icon.atlas = Atlas;
			Icon.spriteName = "Hero" + HeroIDList[NowHeroCount];
		}

		// With no hero info, name, free marker and colour keep their previous values.
		if (TmpHeroInfo != null)
		{
			Free.SetActive((TmpHeroInfo.ISFree));
			Name.text = TmpHeroInfo.HeroName;

			//判断是否拥有
			if (TmpHeroInfo.IsOwn)
			{
				Icon.color = Color.white;
			}
			else
			{
				// Heroes the player doesn't own show greyed.
				Icon.color = Color.grey;
			}
		}

		GUIGlobal.UIGlobal.ToGride(HeroList[0]);
		NowHeroCount++;

		if (NowHeroCount < HeroIDList.Count)
		{
			LoadHero();
		}
		else
		{
			IsUpdateFinishedHero = true;					//加载完毕

			GUIGlobal.UIGlobal.CloseRoundLoad();
		}
	}

	/// <summary>
	/// 单击英雄调用函数
	/// </summary>
	/// <param name="sender">发送者</param>
	public void OnClickHero(GameObject sender)
	{
		//如果还未完成英雄总体界面初始化完成则按扭无效
		if (!IsUpdateFinishedHero)
		{
			return;
		}

		//不能使用sender.GetComponentInChildren<GUITextureTouchScript>()因为Model找不到GUITextureTouchScript组件
		int ID = int.Parse(sender.name.Substring(0, 3));
		// The name prefix is a list index, e.g. "005..." gives 5 and opens HeroIDList[5].
		int HeroID = HeroIDList[ID];

		GUIGlobal.UIGlobal.GUIGotoShowHero(HeroID);
	}

	public void OnClickHeroTitle(GameObject Sender)
	{
		byte Title = byte.Parse(Sender.name.Substring(0, 3));//按钮名称前三位是类型的表达方法
		// Resets the cursor so the UpdateHero call below refreshes every button from the first.
		NowHeroCount = 0;

		if (Title != (int)GUIDefine.HeroSort.MyHero)
		{
			//转化为0001 0000 0000 0000这类的二进制数
			byte Value = (byte)((Title > 0) ? (1 << (Title - 1)) : 0);

			for (int i = 0; i < HeroIDList.Count; ++i)
			{
				GUIGlobal.HeroBriefInfo TmpHero = GUIGlobal.UIPlayerGlobal.AllTYHeroList[HeroIDList[i]];
				//当按钮类型不全部，且指定英雄类型与按钮类型匹配（位运算）
				if ((Value > 0 && (Value & TmpHero.HeroType) > 0) || Value == 0)
				{
					HeroList[i].SetActive(true);
				}
				else
				{
					HeroList[i].SetActive(false);
				}
			}
		}
		else
		{
			// The "my heroes" tab filters on ownership instead of type bits.
			for (int i = 0; i < HeroIDList.Count; i++)
			{
				GUIGlobal.HeroBriefInfo TmpHero = GUIGlobal.UIPlayerGlobal.AllTYHeroList[HeroIDList[i]];
				if (TmpHero.IsOwn)
				{
					HeroList[i].SetActive(true);
				}
				else
				{
					HeroList[i].SetActive(false);
				}
			}
		}
		UpdateHero();
		// Scrolls the view back to its start after the visible set changes.
		HeroDrag.ResetPosition();
	}

	#endregion
}
