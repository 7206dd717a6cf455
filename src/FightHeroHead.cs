/*
 * Drives a battle HUD that shows the player's hero, the currently selected target, the match clock
 * and both team scores. Start registers the component in GUIGlobal.UIGlobal.fightingHero, finds
 * every widget by scene object name, and then draws everything once. Other code reads the global
 * state in GUIGlobal.UIGlobal, and outside callers are expected to call UpdateHeroInfo,
 * UpdateTargetInfo and UpdateGameScore when that state changes. The clock runs locally in Update
 * from Time.deltaTime, seeded by GetGameTime. OnDestroy clears the global reference so it never
 * points at a destroyed HUD.
 */
using UnityEngine;

public class FightingHeroHead : MonoBehaviour {
	
	//Hero
	UILabel HeroMoney,HeroRank;
	UISlider HpItem,MpItem,ExpItem;
	UISprite MyHeroHead;
	
	/// <summary>
	/// Cached copies of the hero's stats, so labels are rewritten only when a value differs. Only
	/// MyMaxExp starts at 1; the others start at 0, so a stat whose first value equals its cached
	/// default leaves its widget untouched on the first update.
	/// </summary>
	int 
		MyMoney,
		MyLevel,
		MyCurrentHp,
		MyMaxHp,
		MyCurrentMp,
		MyMaxMp,
		MyCurrentExp,
		MyMaxExp = 1;
	
	//target
	GameObject FoeGameObj;
	UISlider TargetHp;
	UISlider TargetMp;
	UILabel TargetMpCount;
	UISprite TargetHpSprite;
	UILabel TargetName;
	UILabel TargetLv;
	UISprite TargetLvFm;
	UISprite TargetHeroHead;
	
	int TargetHpCount;
	int TargetMaxHpCount;
	
	bool IsShowFoeInfo;
	
	UILabel MinuteTimeLabel;
	UILabel SecondTimeLabel;
	
	UILabel GameMyScore;
	UILabel GameOtherScore;
	
	int GameMinuteTime;
	float GameSecondTime;
	
	Color32 
		MySideHeroColor = new Color32(0,255,0,255),
		OtherSideHeroColor = new Color32(255,0,0,255);
	
	// Use this for initialization
	void Start () {
		
		// Registered first so other scripts can reach this HUD through the global before the
		// lookups below finish.
		GUIGlobal.UIGlobal.fightingHero = this;
		
		HeroMoney = GameObject.Find("MoneyLabel").GetComponent<UILabel>();
		HeroRank = GameObject.Find("LVlLabel").GetComponent<UILabel>();
		
		HpItem = GameObject.Find("MyHPItem").GetComponent<UISlider>();
		MpItem = GameObject.Find("MyMPItem").GetComponent<UISlider>();
		ExpItem = GameObject.Find("MyExpItem").GetComponent<UISlider>();
		MyHeroHead = GameObject.Find("MyHeroHead").GetComponent<UISprite>();
		
		TargetLv = GameObject.Find("TargetLV").GetComponent<UILabel>();
		TargetName = GameObject.Find("TargetName").GetComponent<UILabel>();
		TargetLvFm = GameObject.Find("TargetLVFm").GetComponent<UISprite>();
		TargetHeroHead = GameObject.Find("TargetHeroHead").GetComponent<UISprite>();
		
		FoeGameObj = GameObject.Find("TargetHead");
		
		TargetHp = GameObject.Find("ChoseMyHeroHP").GetComponent<UISlider>();
		TargetMp = GameObject.Find("TargetMp").GetComponent<UISlider>();
		TargetHpSprite = TargetHp.transform.FindChild("Foreground").GetComponent<UISprite>();
		
		MinuteTimeLabel = GameObject.Find("MinuteTimeLabel").GetComponent<UILabel>();
		SecondTimeLabel = GameObject.Find("SecondTimeLabel").GetComponent<UILabel>();
		
		GameMyScore = GameObject.Find("MyScore").GetComponent<UILabel>();
		GameOtherScore = GameObject.Find("OtherScore").GetComponent<UILabel>();
		
	 	// Text labels for the count readouts are children of the sliders, so they are found
	 	// through each slider's transform rather than by a scene-wide search.
	 	HpCount = HpItem.gameObject.transform.FindChild("Label_HpCount").GetComponent<UILabel>();
		MpCount = MpItem.gameObject.transform.FindChild("Label_MpCount").GetComponent<UILabel>();
		ExpCount = ExpItem.gameObject.transform.FindChild("Label_ExpCount").GetComponent<UILabel>();
		TargetHpCountText = GameObject.Find("Label_TargetHpCount").GetComponent<UILabel>();
		TargetMpCount = TargetMp.transform.FindChild("Label_TargetMpCount").GetComponent<UILabel>();
		
		TargetHpCountText.effectStyle = UILabel.Effect.None;
		
		// The clock must be seeded before the first Update, or it counts up from 0:0.
		GetGameTime();
		
		// The target panel starts hidden; UpdateTargetInfo shows it again only if the current
		// target has HP above 0.
		FoeGameObj.SetActive(false);
		UpdateHeroInfo();
		UpdateTargetInfo();
		UpdateGameScore();
		
		//裁判隐藏界面钱
		if(GUIGlobal.UIGlobal.IsJudge)
			HideUIOnJudge();
	}
	
	void HideUIOnJudge()
	{		
		HeroMoney.enabled = false;
		GameObject.Find("MoneySprite").SetActive(false);
	}
	
	//更新游戏时间
	void Update () 
	{
		// Time advances only while unpaused and while GameTime is non-negative, but the labels
		// below are refreshed every frame either way.
		if(!Game.GameGloble.IsPause && GUIGlobal.UIGlobal.GameTime >= 0)
		{	
			GameSecondTime += Time.deltaTime;
			if(GameSecondTime>=60)
			{
				// Subtracting 60 keeps the fractional overflow. For example, 59.98 + 0.03 gives
				// 0.01 seconds and one more minute, instead of losing the extra time.
				GameSecondTime -= 60;
				GameMinuteTime ++;
			}

		}
		
		MinuteTimeLabel.text = GameMinuteTime.ToString();
		SecondTimeLabel.text = System.Math.Truncate(GameSecondTime).ToString();
	}
	
	public void GetGameTime()
	{		
		// Integer division and remainder split the total. For example, 125 becomes 2 minutes and 5
		// seconds.
		GameMinuteTime = GUIGlobal.UIGlobal.GameTime/60;
		GameSecondTime = GUIGlobal.UIGlobal.GameTime%60;
	}
	
	void UpdateMyHeroHead()
	{
		UIAtlas atlas = GUIGlobal.PublicUI.GetAtlas("Head"+GUIGlobal.UIGlobal.heroProperty.HeroID);
		if(atlas != null)
		{
			MyHeroHead.atlas = atlas;
			MyHeroHead.spriteName = "Hero"+GUIGlobal.UIGlobal.heroProperty.HeroID;
		}
	}
	
	public void UpdateHeroInfo()
	{
		// The portrait is loaded only while it still shows the default "Hero0" sprite. Once it is
		// set to "Hero"+HeroID, later calls skip the atlas lookup, unless HeroID is itself 0.
		if(MyHeroHead.spriteName=="Hero0")
		{
			UpdateMyHeroHead();
		}
		//钱
		if(MyMoney!=GUIGlobal.UIGlobal.heroProperty.Money)
		{
			MyMoney=GUIGlobal.UIGlobal.heroProperty.Money;
			HeroMoney.text = MyMoney.ToString();
		}
		
		//等级
		if(MyLevel!=GUIGlobal.UIGlobal.heroProperty.Level)
		{
			MyLevel = GUIGlobal.UIGlobal.heroProperty.Level;
			HeroRank.text = MyLevel.ToString();
		}
		
		//Hp
		
		if(GUIGlobal.UIGlobal.PlayerIsDie)
		{
			// While the player is dead, the HP slider component is disabled and the count reads 0
			// over the last cached max. The HP cache is not refreshed here.
			HpItem.enabled = false;
			HpCount.text = 0+"/"+MyMaxHp;
		}
		else if(MyCurrentHp!=GUIGlobal.UIGlobal.heroProperty.HP || MyMaxHp!=GUIGlobal.UIGlobal.heroProperty.MaxHP)
		{
			if(MyCurrentHp!=GUIGlobal.UIGlobal.heroProperty.HP)
				MyCurrentHp = GUIGlobal.UIGlobal.heroProperty.HP;
			if(MyMaxHp!=GUIGlobal.UIGlobal.heroProperty.MaxHP)
				MyMaxHp = GUIGlobal.UIGlobal.heroProperty.MaxHP;
			// Current values above max are clamped so the bar never overfills. For example, HP 150
			// with MaxHP 120 gives value 1 and the text "120/120". A current value or max of 0 or
			// less empties the bar.
			if(MyCurrentHp>0 && MyMaxHp>0)
			{
				if(MyCurrentHp>MyMaxHp)
					MyCurrentHp = MyMaxHp;
				HpItem.value = (MyCurrentHp+0f)/(MyMaxHp+0f);
			}
			else{
				HpItem.value = 0;
			}
			HpCount.text = MyCurrentHp+"/"+MyMaxHp;
		}
		
		//Mp
		if(MyCurrentMp!=GUIGlobal.UIGlobal.heroProperty.MP || MyMaxMp!=GUIGlobal.UIGlobal.heroProperty.MaxMP)
		{
			if(MyCurrentMp!=GUIGlobal.UIGlobal.heroProperty.MP)
				MyCurrentMp = GUIGlobal.UIGlobal.heroProperty.MP;
			if(MyMaxMp!=GUIGlobal.UIGlobal.heroProperty.MaxMP)
				MyMaxMp = GUIGlobal.UIGlobal.heroProperty.MaxMP;
			if(MyCurrentMp>0 && MyMaxMp>0)
			{
				if(MyCurrentMp > MyMaxMp)
					MyCurrentMp = MyMaxMp;
				MpItem.value = (MyCurrentMp+0f)/(MyMaxMp+0f);
			}
			else{
				MpItem.value = 0;
			}
			MpCount.text = MyCurrentMp+"/"+MyMaxMp;
		}
		
		//Exp 
		if(MyCurrentExp != GUIGlobal.UIGlobal.heroProperty.Exp || MyMaxExp != GUIGlobal.UIGlobal.heroProperty.MaxExp)
		{
			if(MyCurrentExp != GUIGlobal.UIGlobal.heroProperty.Exp)
				MyCurrentExp = GUIGlobal.UIGlobal.heroProperty.Exp;
			if(MyMaxExp!=GUIGlobal.UIGlobal.heroProperty.MaxExp)
				MyMaxExp = GUIGlobal.UIGlobal.heroProperty.MaxExp;
			if(MyCurrentExp>0 && MyMaxExp>0)
			{
				if(MyCurrentExp > MyMaxExp)
					MyCurrentExp = MyMaxExp;
				ExpItem.value = (MyCurrentExp+0f)/(MyMaxExp+0f);
			}
			else{
				ExpItem.value = 0;
			}
			
			// Exp is also pushed to the health bar manager, if one exists. That bar is emptied at
			// level 18 or higher, or while the player is dead.
			if(GUIGlobal.UIGlobal.healthBarManager != null)
			{
				if(GUIGlobal.UIGlobal.heroProperty.Level >= 18 || GUIGlobal.UIGlobal.PlayerIsDie)
				{
					GUIGlobal.UIGlobal.healthBarManager.UpdateExpSlider(0);
				
				}else{
					 GUIGlobal.UIGlobal.healthBarManager.UpdateExpSlider((MyCurrentExp+0f)/(MyMaxExp+0f));
				}
			}
			ExpCount.text = MyCurrentExp+"/"+MyMaxExp;
		}
	}
	
	void UpdateTargetHeroHead()
	{
		UIAtlas atlas = GUIGlobal.PublicUI.GetAtlas("Head"+GUIGlobal.UIGlobal.targetProperty.HeroID);
		
		if(atlas != null)
		{
			TargetHeroHead.atlas = atlas;
			TargetHeroHead.spriteName = "Hero"+GUIGlobal.UIGlobal.targetProperty.HeroID;
		}
	}
	
	
	
	
	//更新目标信息
	public void UpdateTargetInfo()
	{
		// A target with HP at 0 or below hides the whole panel and skips every other update.
		if(GUIGlobal.UIGlobal.targetProperty.HP<=0)
		{						
			FoeGameObj.SetActive(false);
			return;							
		}
		else
		{						
			TargetMp.value = 1;
			if(!FoeGameObj.activeSelf)						
				FoeGameObj.SetActive(true);						
		}
		
		UpdateTargetHeroHead();
		
		//hp
		
		TargetHp.value = (GUIGlobal.UIGlobal.targetProperty.HP+0f)/(GUIGlobal.UIGlobal.targetProperty.MaxHP+0f);
		TargetHpCountText.text = GUIGlobal.UIGlobal.targetProperty.HP
								+"/"
								+GUIGlobal.UIGlobal.targetProperty.MaxHP;
	
		//mp
					
		TargetMp.value = (GUIGlobal.UIGlobal.targetProperty.MP+0f)/(GUIGlobal.UIGlobal.targetProperty.MaxMP+0f);
		TargetMpCount.text = GUIGlobal.UIGlobal.targetProperty.MP+"/"+GUIGlobal.UIGlobal.targetProperty.MaxMP;
		
		//血条的颜色
		if(GUIGlobal.UIGlobal.targetProperty.IsSameSide)
		{
			TargetHpSprite.spriteName = "ArmyMyHp";
		}
		else if(!GUIGlobal.UIGlobal.targetProperty.IsSameSide)
		{
			TargetHpSprite.spriteName = "ArmyOtherHp";
		}
		
		//名字
		if(GUIGlobal.UIGlobal.targetProperty.Name!=string.Empty)
		{					
			TargetName.enabled=true;
			TargetName.text = GUIGlobal.UIGlobal.targetProperty.Name;
			
			if(GUIGlobal.UIGlobal.targetProperty.IsSameSide)
			{
				TargetHpSprite.spriteName = "ArmyMyHp";
				TargetName.color = MySideHeroColor;
			}
			else if(!GUIGlobal.UIGlobal.targetProperty.IsSameSide)
			{
				TargetHpSprite.spriteName = "ArmyOtherHp";
				TargetName.color = OtherSideHeroColor;
				
			}
		}
		else if(GUIGlobal.UIGlobal.targetProperty.Name==string.Empty)
		{
			TargetName.text = string.Empty;
			TargetName.enabled = false;
			
		}
		
		//等级
		if(GUIGlobal.UIGlobal.targetProperty.Level != 0)
		{					
			TargetLv.enabled = true;
			TargetLvFm.enabled = true;
			
			TargetLv.text = GUIGlobal.UIGlobal.targetProperty.Level.ToString();
		}
		else if(GUIGlobal.UIGlobal.targetProperty.Level == 0)
		{
			TargetLv.text = string.Empty;
			TargetLv.enabled = false;
			TargetLvFm.enabled = false;
		}
	}
	
	public void UpdateGameScore()
	{
		GameMyScore.text = GUIGlobal.UIGlobal.MyScore.ToString();
		GameOtherScore.text = GUIGlobal.UIGlobal.OtherScore.ToString();
	}
	
	/// <summary>
	/// Snapshot of the clock. Minute holds the whole minutes and Second keeps its fraction.
	/// </summary>
	public struct gTime{
		public float Minute;
		public float Second;
	}
	//停止游戏 获得 游戏时间
	public gTime OutGameTime()
	{
		gTime temp = new gTime();
		temp.Minute = GameMinuteTime;
		temp.Second = GameSecondTime;
		if(GameSecondTime>0)
		{
			return temp;
		}
		else
		{
			return temp;
		}
	}
	
	public int OutGameTimeToSecond()
	{
		// Seconds are rounded, not truncated. For example, 2 minutes and 5.6 seconds returns 126,
		// while the on-screen label showed 5.
		int _time =  GameMinuteTime*60 + Mathf.RoundToInt(GameSecondTime);
		return _time;
	}
	
	/// <summary>
	/// 设置游戏时间位置
	/// </summary>
	/// <param name="IsMoveOut">传true 移动到 技能框后面 | 传 false 移回原来位置</param>
	public void SetGameTimeTitlePos(bool IsMoveOut)
	{
		// The clock title is looked up by the name "GaneTime" on every call. It slides over 0.2
		// seconds to x 70 when moved out, or back to x -40, keeping y at 10.
		GameObject _GT = GameObject.Find("GaneTime");
		if(IsMoveOut)
			TweenPosition.Begin(_GT, 0.2f, new Vector3(70f,10f,0));
		else
			TweenPosition.Begin(_GT, 0.2f, new Vector3(-40f,10f,0));
	}
	
	/// <summary>
	/// These count labels are assigned in Start from the slider children and a scene lookup.
	/// </summary>
	private UILabel HpCount;
	private UILabel MpCount;
	private UILabel ExpCount;
	private UILabel TargetHpCountText;
	
	void OnDestroy()
	{
		// Clears the global reference so later global calls don't reach this destroyed HUD.
		GUIGlobal.UIGlobal.fightingHero = null;
	}
}
