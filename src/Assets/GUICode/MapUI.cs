/*
 * Maintains a minimap of tracked scene objects and turns touches on it into map commands. AddObj
 * and RemoveObj only queue requests, and ChangeMiniMap, run every mDeltaTime seconds from Start,
 * applies them. It takes a marker from RecoverList or clones the MapPoint template, styles it
 * through GetMinMapColour, then projects each tracked Transform's world x/z into map units. Update
 * animates the target pulse, follows the camera's view target, turns presses on the enlarged map
 * into 0..1 coordinates and runs the gather and warn cooldowns. OnClickGather and OnClickWarn arm
 * LabType, which the next OnClickMap or OnClickSceneOnTab uses up. SetMapScale switches between
 * the small and enlarged layouts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GUIGlobal;

public class MapUI : MonoBehaviour
{
	public const byte CAMP_MainActor = 0;//0级别：玩家自己 
	public const byte CAMP_Neutral = 1;//1级别：中立生物 
	public const byte CAMP_Friend = 2;//2级别：蓝军英雄 
	public const byte CAMP_Enemy = 3;//3级别：红军英雄
	
	public const byte TYPE_Soldier = 0;//小兵 
	
	public const byte TYPE_BlueBarracksOne = 3;//蓝军兵营1				
	public const byte TYPE_BlueBarracksTwo = 4;//蓝军兵营2				
	public const byte TYPE_BlueDefense = 5;//蓝军防御塔				
	public const byte TYPE_BlueBase = 6;//蓝军基地	
	
	public const byte TYPE_RedDefenseOne = 7;//红军防御塔1				
	public const byte TYPE_RedDefenseTwo = 8;//红军防御塔2				
	public const byte TYPE_RedDefense = 9;//红军防御塔				
	public const byte TYPE_RedBase = 10;//红军基地
	
	public const byte TYPE_MyCampEye = 15;//自己阵营的眼睛
	public const byte TYPE_OtherCampEye = 16;//其他阵营的眼睛
	
	public const byte TYPE_Hero = 2;//英雄 	
	
	/// <summary>
	/// Tints the player's marker and its head frame in GetMinMapColour; friendly and enemy hero
	/// frames use the two private colours below.
	/// </summary>
	public Color32 MainActorColor = new Color32(255,255,255,255);				
	private Color32 FriendHeroColor = new Color32(0,255,0,255);
	private Color32 EnemyHeroColor = new Color32(255,0,0,255);
	
	/// <summary>
	/// Marker scales are chosen by object Type in GetMinMapColour; a Type it does not list leaves
	/// whatever scale the marker already had, including one left over from a recycled marker.
	/// </summary>
	private Vector3 HeroScale = new Vector3(11.0f,11.0f,0);
	private Vector3 SoldierScale = new Vector3(15.0f,15.0f,0);
	private Vector3 BuildingScale = new Vector3(12.0f,12.0f,0);
	private Vector3 BuildingBase = new Vector3(15.0f,15.0f,0);
	
	/// <summary>
	/// Template for every marker; Start hides it, and clones are parented to its parent so they
	/// share its coordinate space.
	/// </summary>
	private GameObject MapPoint;
	private GameObject CloseMapButton;
	/// <summary>
	/// MapObjDict (by ObjID) and MapObjList hold the same live markers: the dictionary serves
	/// lookups and duplicate checks, and the list serves the per-tick position loop.
	/// </summary>
	private Dictionary<int,MiniMapObj> MapObjDict = new Dictionary<int, MiniMapObj>();
	private List<MiniMapObj> MapObjList = new List<MiniMapObj>();
	/// <summary>
	/// Hidden markers kept for reuse; ChangeMiniMap takes from index 0, and removal with Recover
	/// set, or DestoryAllMapList, appends here.
	/// </summary>
	private List<MiniMapObj> RecoverList = new List<MiniMapObj>();
	/// <summary>
	/// Queues filled between ticks and emptied by the next ChangeMiniMap, so a request becomes
	/// visible up to one mDeltaTime later.
	/// </summary>
	private List<ObjToAdd> AddList = new List<ObjToAdd>();
	private List<int> RemoveList = new List<int>();
	
	/// <summary>
	/// Held around the position loop in ChangeMiniMap and the teardown in OnDestroy.
	/// </summary>
	private object LockObject = new object();
	
	private SpriteRenderer TargetPoint;
	/// <summary>
	/// Current pulse scale; Update shrinks x and y by 10 per second and snaps back to 10 when
	/// either goes below 5, so one pulse lasts 0.5 s.
	/// </summary>
	private Vector3 TargetBigPoint = new Vector3(10,10,-10);
	private bool PointIsShow = false;
	
	/// <summary>
	/// Period of ChangeMiniMap, so marker positions refresh ten times a second rather than every
	/// frame.
	/// </summary>
	private float mDeltaTime = 0.1f;	
	private float EffectTime = 0;
	
	private UISprite mapSprite;
	private bool Pressed = false;
	private GameObject DragViewFm;
	private GameObject rayObj;
	
	private Vector3 RockerOffSet_3v3 = new Vector3(-160,-230,0);
	
	//关联的标签
	private GameObject MapHeroHeadFm;
	private UISprite AllMapLab;
	
	private Vector3 MapLabPos = new Vector3(0,0,0);
	
	private UISlider GatherSlider = null;
	private UISlider WarnSlider = null;
	
	private UILabel GatherCountDown; 
	private UILabel WarnCountDown;
	
	/// <summary>
	/// Both cooldowns start at 5, so the gather and warn buttons stay locked for the first five
	/// seconds; OnClickGather and OnClickWarn refuse while the slider value is above 0.
	/// </summary>
	private float GatherCountDownTime = 5.0f;
	private float WarnCountDownTime = 5.0f;
	
	/// <summary>
	/// Seconds a placed label stays visible; UpdateMapLab resets it to 8.
	/// </summary>
	private float LabShowTime = 8.0f;
	
	private UISprite GatherFm;
	private UISprite WarnFm;
	
	private int LabType = 0; //1 集合 2 预警
	/// <summary>
	/// 地图标签类型(mlabType 的值)
	/// </summary>
	public static class TabLabType
	{
		/// <summary>
		/// Same value as the idle LabType that OnClickMap checks for.
		/// </summary>
		public const int Normal = 0;
	}
	/// <summary>
	/// Exposes LabType with no range check; any value other than 0 counts as armed in OnClickMap.
	/// </summary>
	public int mlabType
	{
		get{ return LabType; }
		set{ LabType = value; }
	}
	/// <summary>
	/// Label kind sent with the placement; it is set together with LabType and reset to MapLab_None
	/// once used.
	/// </summary>
	private MapLab mapLab = MapLab.MapLab_None;
	
	private GameObject MapMove;
	private GameObject MapOffSet;
	/// <summary>
	/// The values from here down are applied by SetMapScale(true); SetMapScale(false) restores the
	/// small layout.
	/// </summary>
	private Vector3 Map3V3ToBigScale = new Vector3(4,4,1);
	private Vector3 MapBigPos = new Vector3(185,395,0);
	/// <summary>
	/// Set when a touch starts on the small map; Update then tells a drag from a tap by whether the
	/// touch moves 50 pixels from TouchMapBegin.
	/// </summary>
	private bool FirstTouch = false;
	private Vector3 TabToBig = new Vector3(2,2,1);
	private Vector3 TabSamll3V3GatherPos = new Vector3(-200,-160,0);
	private Vector3 TabSamll3V3WarnPos = new Vector3(-200,-210,0);
	private Vector3 TabBiG3V3GatherPos = new Vector3(-530,-260,0);
	private Vector3 TabBig3V3WarnPos = new Vector3(-530,-360,0);
	private GameObject CloseMapButton2;
	private Vector3 Close3V3MapPos = new Vector3(5,95,0);
	private bool IsSmallMap = true;
	
	public Sprite BlueBuild;
	public Sprite BlueBase;
	public Sprite BlueSolider;
	public Sprite RedBuild;
	public Sprite RedBase;
	public Sprite RedSolider;
	public Sprite Base;
	public Sprite Close;
	public Sprite Drag;
	public Sprite HeroBG;
	public Sprite Naturel;
	public Sprite Solider;
	
	private Vector2 TouchMapBegin;
	private Vector2 TouchMapEnd;
	private Vector3 mPos;
	/// <summary>
	/// Offset of MapMove while hidden; MoveMap tweens between this and zero.
	/// </summary>
	private Vector3 MapOutPos = new Vector3(500,0,0);
	
	private GameObject TabObj;
	
	/// <summary>
	/// Reused by every marker in the position loop to avoid a new vector per marker.
	/// </summary>
	private Vector3 TempPos = new Vector3();
	/// <summary>
	/// Scratch marker shared by both loops of ChangeMiniMap.
	/// </summary>
	private MiniMapObj obj;
	/// <summary>
	/// Finger taken from the pressed button in OnClickMap; Update passes it to TouchManager to read
	/// the position and detect release.
	/// </summary>
	private int FingerID;
	
	/// <summary>
	/// Finds its objects by global scene name; GameObject.Find returns null for a missing name, so
	/// every object here except SlicedSprite_MapLab must exist or the calls that follow throw.
	/// </summary>
	void Start () 
	{
		MapMove = transform.FindChild("MapMove").gameObject;
		// The whole map starts off-screen until MoveMap(false) is called.
		MapMove.transform.localPosition = MapOutPos;
		
		MapPoint = GameObject.Find("Point");
		
		MapHeroHeadFm = GameObject.Find("PointOutFm");
		MapHeroHeadFm.SetActive(false);
		
		CloseMapButton = GameObject.Find("CloseMapButton");
		CloseMapButton2 = GameObject.Find("CloseMapButton2");
		// CloseMapButton stays inactive, but its position is the far corner for the InverseLerp in
		// Update.
		CloseMapButton.transform.localPosition = new Vector3(100,100,0);
		CloseMapButton.SetActive(false);
		
		TargetPoint = GameObject.Find("Sprite_TargetPoint").GetComponent<SpriteRenderer>();
		TargetPoint.enabled = false;
		mapSprite = GameObject.Find("Sprite_RGBMap").GetComponent<UISprite>();
		mapSprite.atlas = GUIBase.GUIConsole.GetAtlas((GUIGlobal.UIGlobal.MiniMapName));
		mapSprite.spriteName = "SmallMap";
		
		DragViewFm = GameObject.Find("ViewDrag");
		rayObj = UICamera.hoveredObject;
		GameObject MapLabTemp = GameObject.Find("SlicedSprite_MapLab");
		if ( MapLabTemp != null )
		{
			AllMapLab = MapLabTemp.GetComponent<UISprite>();
		}
		GatherSlider = GameObject.Find("Gather").GetComponent<UISlider>();
		WarnSlider = GameObject.Find("Warn").GetComponent<UISlider>();
		
		GatherCountDown = GatherSlider.transform.FindChild("CounDown").GetComponent<UILabel>();
		WarnCountDown = WarnSlider.transform.FindChild("CounDown").GetComponent<UILabel>();
		
		GatherFm = GatherSlider.transform.FindChild("Sprite").GetComponent<UISprite>();
		WarnFm = WarnSlider.transform.FindChild("Sprite").GetComponent<UISprite>();
		
		MapOffSet = MapMove.transform.FindChild("MapOffSet").gameObject;
		TabObj = MapMove.transform.FindChild("TabDrag").gameObject;
		
		GatherCountDown.enabled = false;
		WarnCountDown.enabled = false;
		CloseMapButton2.SetActive(false);
		// Hiding the template also makes its clones start inactive, which is why ChangeMiniMap
		// activates each marker explicitly.
		MapPoint.SetActive(false);
		if ( AllMapLab != null )
		{
			AllMapLab.gameObject.SetActive(false);
		}
		
		// Registered before the IsJudge check below, which calls back through this reference.
		UIGlobal.mapUI = this;
		
		//3v3
		MapPoint.transform.parent.transform.localPosition = RockerOffSet_3v3;
		
		// A first tick at delay 0 applies any adds queued before Start.
		InvokeRepeating("ChangeMiniMap",0,mDeltaTime);
		//3v3
		if ( UIGlobal.IsJudge && UIGlobal.mapUI != null )
		{
			UIGlobal.mapUI.SetMapTabActive(false);
		}
	}
	
	//地图移动
	public void MoveMap( bool IsOut )
	{
		if ( IsOut )
		{
			TweenPosition.Begin(MapMove,0.2f,MapOutPos);
		}
		else
		{
			TweenPosition.Begin(MapMove,0.2f,UIGlobal.VectorZero);
		}
	}
	
	/// <summary>
	/// Holds the arguments of one AddObj call until the next tick.
	/// </summary>
	private struct ObjToAdd
	{
		public int ObjID;//这个物体的ID
		public byte Type;//这个物体的类型
		public byte Camp;//这个物体的阵营
		public Transform TargetTrans;
		public ushort HeroID;
	}
	
	/// <summary>
	/// Adds are applied before removes, so an ID added and removed with Recover within one tick is
	/// shown and then recycled in the same call.
	/// </summary>
	private void ChangeMiniMap()
	{
		for ( int i = 0 ; i < AddList.Count ; i++ )
		{
			// Filters duplicates queued in the same tick. For example, AddObj(7) called twice
			// before a tick queues both, because 7 is not yet in MapObjDict; the second one is
			// skipped here.
			if ( MapObjDict.ContainsKey(AddList[i].ObjID) )
			{
				continue;
			}
			
			// A recycled marker keeps any head frame it already has, so a new frame is cloned only
			// when mapHeroHeadFm is null.
			if ( RecoverList.Count > 0 && RecoverList[0] != null )
			{
				obj = RecoverList[0];
				RecoverList.Remove(obj);
			}
			else
			{
				obj = new MiniMapObj();
				obj.mapSpriteobj = Instantiate(MapPoint) as GameObject;
				obj.mapSpriteobj.transform.parent = MapPoint.transform.parent;
				obj.mapSpriteobj.transform.localScale = MapPoint.transform.localScale;
			}
			
			// Only the player and heroes get a head frame; a reused marker of another kind hides
			// the frame it inherited.
			if(AddList[i].Camp == CAMP_MainActor ||AddList[i].Type == TYPE_Hero )
			{
				if( obj.mapHeroHeadFm == null )
				{
					obj.mapHeroHeadFm = Instantiate(MapHeroHeadFm) as GameObject;
					obj.mapHeroHeadFm.transform.parent = MapHeroHeadFm.transform.parent;
					obj.mapHeroHeadFm.transform.localScale = MapHeroHeadFm.transform.localScale;
				}
			}
			else
			{
				if ( obj.mapHeroHeadFm != null )
				{
					obj.mapHeroHeadFm.SetActive(false);
				}
			}
			
			obj.objID = AddList[i].ObjID;
			// Runs after the frame is created above, because GetMinMapColour tints mapHeroHeadFm
			// when it exists.
			GetMinMapColour(obj,AddList[i].Type,AddList[i].Camp,AddList[i].HeroID);
			obj.TargetTrans = AddList[i].TargetTrans;
			// Raw local position as a placeholder; the projection loop at the end of this call
			// overwrites it.
			obj.mapSpriteobj.transform.localPosition = AddList[i].TargetTrans.localPosition;
			if(AddList[i].Camp == CAMP_MainActor ||AddList[i].Type == TYPE_Hero )
			{
				if( obj.mapHeroHeadFm != null )
				{
					obj.mapHeroHeadFm.SetActive(true);
					obj.mapHeroHeadFm.transform.localPosition = AddList[i].TargetTrans.localPosition;
				}
			}
			
			obj.mapSpriteobj.SetActive(true);
			MapObjDict.Add(obj.objID,obj);
			MapObjList.Add(obj);
		}
		
		if ( AddList.Count > 0 )
		{
			AddList.Clear();
		}
		
		for ( int i = 0 ; i < RemoveList.Count ; i++ )
		{
			// IDs that are not live are ignored; removed markers are hidden and pooled rather than
			// destroyed.
			if ( MapObjDict.TryGetValue(RemoveList[i],out obj) )
			{
				if ( obj == null )
				{
					continue;
				}
				
				if ( !RecoverList.Contains(obj) )
				{
					RecoverList.Add(obj);
				}
				
				obj.mapSpriteobj.SetActive(false);
				if ( obj.mapHeroHeadFm != null )
				{
					obj.mapHeroHeadFm.SetActive(false);
				}
				
				MapObjDict.Remove(RemoveList[i]);
				MapObjList.Remove(obj);
			}
		}
		if ( RemoveList.Count > 0 )
		{
			RemoveList.Clear();
		}
		
		// World x and z are scaled by 100/MapWidth and 100/MapHeight, and world z becomes map y;
		// OnClickSceneOnTab and UpdateMapLab use the same scaling forwards and in reverse. A
		// marker whose target has been destroyed compares equal to null, so it is skipped and
		// keeps its last position.
		lock(LockObject)
		{
			MiniMapObj temp = null;
			for ( int i = 0 ; i < MapObjList.Count ; i++ )
			{
				temp = MapObjList[i];
				if ( temp == null || temp.TargetTrans == null )
				{
					continue;
				}
				
				TempPos.x = temp.TargetTrans.localPosition.x * (100/UIGlobal.MapWidth);
				TempPos.y = temp.TargetTrans.localPosition.z * (100/UIGlobal.MapHeight);
				TempPos.z = 0;
				
				temp.mapSpriteobj.transform.localPosition = TempPos;
				if ( temp.mapHeroHeadFm != null )
				{
					temp.mapHeroHeadFm.transform.localPosition = TempPos;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the drag or tap check, the pulse, the view frame, the enlarged-map press and then the
	/// timers; the early return while a finger is off the map skips the label and cooldown timers
	/// for that frame.
	/// </summary>
	void Update () 
	{
		if ( FirstTouch )
		{
			// Runs on every frame while the touch is beyond 50 pixels, not only once.
			if ( Input.touchCount > 0 && Vector2.Distance(TouchMapBegin,GetNowPressPosition()) > 50 )
			{
				SetMapScale(true);
			}
			
			if ( Input.touchCount == 0 )
			{
				FirstTouch = false;
			}
			else if ( Input.touches[0].phase == TouchPhase.Ended )
			{
				TouchMapEnd.y = Input.touches[0].position.y;
				FirstTouch = false;
				// A release within 50 pixels of the start counts as a tap and is passed on as a
				// plain release of FingerID.
				if ( Vector2.Distance(TouchMapBegin,GetNowPressPosition()) < 50 )
				{
					GUIGlobal.UIGlobal.OnRelease(FingerID);
				}
			}
		}
		if ( PointIsShow )
		{
			TargetBigPoint.x -= 10 * Time.deltaTime;
			TargetBigPoint.y -= 10 * Time.deltaTime;
			TargetPoint.transform.localScale = TargetBigPoint;
			
			if ( TargetBigPoint.x < 5 || TargetBigPoint.y < 5 )
			{
				TargetBigPoint.x = 10;
				TargetBigPoint.y = 10;
			}
		}
		
		// The camera's view frame uses the same projection as the markers.
		Vector3 viewTaregt;
		viewTaregt.x = Game.GameGloble.mainCamera.viewTarget.x * (100/UIGlobal.MapWidth);
		viewTaregt.y = Game.GameGloble.mainCamera.viewTarget.z * (100/UIGlobal.MapHeight);
		viewTaregt.z = 0;
		DragViewFm.transform.localPosition = viewTaregt;
		
		
		// Pressed is set only on the enlarged map. If the finger leaves the map sprite, the code
		// waits for the release and then sends the last position that was on the map.
		if ( Pressed )
		{
			rayObj = UICamera.hoveredObject;
			if ( rayObj == null || rayObj.name != mapSprite.gameObject.name )
			{
				if ( TouchManager.Release(FingerID) )
				{
					GUIGlobal.UIGlobal.GUIOnReleaseMiniMap(mPos.x, mPos.y);
					Pressed = false;
				}
				return;
			}
			//2.根据手指位置.得出点击位置
			mPos = GUIBase.GUIConsole.uicamera.camera.ScreenToWorldPoint(TouchManager.TouchPos(FingerID));
			
			// InverseLerp between the TargetPoint parent's corner and CloseMapButton is clamped to
			// 0..1. For example, corners at x 0 and 2 with a touch at 0.5 give 0.25, and a touch
			// past 2 gives 1.
			mPos.x = Mathf.InverseLerp(TargetPoint.transform.parent.position.x,CloseMapButton.transform.position.x,mPos.x);
			mPos.y = Mathf.InverseLerp(TargetPoint.transform.parent.position.y,CloseMapButton.transform.position.y,mPos.y);
			GUIGlobal.UIGlobal.GUIOnPressMiniMap(mPos.x,mPos.y);
			
			if(TouchManager.Release(FingerID))
			{
				GUIGlobal.UIGlobal.GUIOnReleaseMiniMap(mPos.x, mPos.y);
				Pressed = false;
			}
			
		}
		
		if ( AllMapLab != null )
		{
			if ( AllMapLab.gameObject.activeSelf )
			{
				LabShowTime -= Time.deltaTime;
				if ( LabShowTime < 0 )
				{
					AllMapLab.gameObject.SetActive(false);
				}
			}
		}
		// The slider drains from 1 to 0 over five seconds. For example, 2.4 s left gives a slider
		// value of 0.48 and the label "2".
		if ( GatherCountDownTime >= 0 )
		{
			GatherCountDownTime -= Time.deltaTime;
			GatherSlider.value = GatherCountDownTime/5;
			GatherCountDown.text = GatherCountDownTime.ToString("F0");
			if ( GatherCountDownTime <= 0 )
			{
				GatherCountDown.enabled = false;
			}
		}
		
		if ( WarnCountDownTime >= 0 )
		{
			WarnCountDownTime -= Time.deltaTime;
			WarnSlider.value = WarnCountDownTime/5;
			WarnCountDown.text = WarnCountDownTime.ToString("F0");
			if ( WarnCountDownTime <= 0 )
			{
				WarnCountDown.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Checks only markers already applied; duplicates still in the queue are filtered at the tick.
	/// TargetTrans must be non-null because the tick reads its localPosition.
	/// </summary>
	public void AddObj( int ObjID, byte Type, byte Camp, Transform TargetTrans,ushort HeroID)
	{
		if ( MapObjDict.ContainsKey(ObjID) )
		{
			return;
		}
		
		ObjToAdd temp = new ObjToAdd();
		temp.ObjID = ObjID;
		temp.Type = Type;
		temp.Camp = Camp;
		temp.TargetTrans = TargetTrans;
		temp.HeroID = HeroID;
		
		AddList.Add(temp);
		
	}
	
	/// <summary>
	/// Recover defers the removal to the tick and pools the marker. Otherwise the marker is
	/// destroyed at once, and an add for the same ID that is still queued is applied at the next
	/// tick anyway.
	/// </summary>
	public void RemoveObj(int ObjID,bool Recover)
	{
		if ( Recover )
		{
			RemoveList.Add(ObjID);
		}
		else
		{
			MiniMapObj temp = null;
			if ( MapObjDict.TryGetValue(ObjID,out temp) )
			{
				MapObjDict.Remove(ObjID);
				if ( temp != null )
				{
					MapObjList.Remove(temp);
					Destroy(temp.mapSpriteobj);
					if ( temp.mapHeroHeadFm != null )
					{
						Destroy(temp.mapHeroHeadFm);
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Works in two passes: Camp sets the base sprite and tint, then Type sets the scale and may
	/// replace the sprite. A friendly base first gets BlueSolider from Camp, then BlueBase and
	/// BuildingBase from Type; a neutral soldier keeps Naturel at SoldierScale.
	/// </summary>
	private void GetMinMapColour( MiniMapObj obj,byte Type,byte Camp,ushort HeroID )
	{
		
		switch ( Camp )
		{
		case CAMP_MainActor:
			SpriteRenderer TempMainActor = obj.mapSpriteobj.GetComponent<SpriteRenderer>();
			TempMainActor.color = MainActorColor;
			// Takes the 128x128 region at the atlas texture's origin with a centred pivot; with no
			// atlas for this HeroID the marker keeps its previous sprite.
			UIAtlas TempAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + HeroID);
			if ( TempAtlas != null )
			{
				Texture2D TempTex2d = TempAtlas.texture as Texture2D;
				Sprite TempSubImage = Sprite.Create(TempTex2d,new Rect(0,0,128,128),new Vector2(0.5f,0.5f));
				TempMainActor.sprite = TempSubImage;
			}
			if ( obj.mapHeroHeadFm != null )
			{
				obj.mapHeroHeadFm.GetComponent<SpriteRenderer>().color = MainActorColor;
			}
			break;
		case CAMP_Neutral:
			obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = Naturel;
			break;
		case CAMP_Friend:
			obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueSolider;
			break;
		case CAMP_Enemy:
			SpriteRenderer TempSpriteRenderer = obj.mapSpriteobj.GetComponent<SpriteRenderer>();
			TempSpriteRenderer.sprite = RedSolider;
			// The Type switch below replaces this scale for every listed type.
			obj.mapSpriteobj.transform.localScale = SoldierScale;
			break;
		default:
			break;
		}
		
		switch ( Type )
		{
		case TYPE_Soldier:
		case TYPE_MyCampEye:
		case TYPE_OtherCampEye:
			obj.mapSpriteobj.transform.localScale = SoldierScale;
			break;
		case TYPE_Hero:
			obj.mapSpriteobj.transform.localScale = HeroScale;
			SpriteRenderer TempHero = obj.mapSpriteobj.GetComponent<SpriteRenderer>();
			
			UIAtlas TempHeroAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + HeroID);
			if ( TempHeroAtlas != null )
			{
				Texture2D TempTex2d = TempHeroAtlas.texture as Texture2D;
				Sprite TempSubImage = Sprite.Create(TempTex2d,new Rect(0,0,128,128),new Vector2(0.5f,0.5f));
				TempHero.sprite = TempSubImage;
			}
			
			if ( obj.mapHeroHeadFm != null )
			{
				// Only friendly and enemy heroes tint their frame here; a neutral hero's frame
				// keeps the colour it had before.
				if ( Camp == CAMP_Friend )
				{
					obj.mapHeroHeadFm.GetComponent<SpriteRenderer>().color = FriendHeroColor;
				}
				else if ( Camp == CAMP_Enemy )
				{
					obj.mapHeroHeadFm.GetComponent<SpriteRenderer>().color = EnemyHeroColor;
				}
			}
			break;
		// For the TYPE_Blue entries, any camp other than Friend gets the red sprite; for the
		// TYPE_Red entries, any camp other than Enemy gets the blue one.
		case TYPE_BlueBarracksOne:
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Friend )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			break;
		case TYPE_BlueBarracksTwo:
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Friend )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			break;
		case TYPE_BlueDefense:
			
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Friend )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			break;
			
		case TYPE_BlueBase:
			obj.mapSpriteobj.transform.localScale = BuildingBase;
			if ( Camp == CAMP_Friend )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBase;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBase;
			}
			break;
			
		case TYPE_RedDefenseOne:
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Enemy )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			break;
			
		case TYPE_RedDefenseTwo:
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Enemy )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			break;
			
		case TYPE_RedDefense:
			obj.mapSpriteobj.transform.localScale = BuildingScale;
			if ( Camp == CAMP_Enemy )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBuild;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBuild;
			}
			break;
		case TYPE_RedBase:
			obj.mapSpriteobj.transform.localScale = BuildingBase;
			if ( Camp == CAMP_Enemy )
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = RedBase;
			}
			else
			{
				obj.mapSpriteobj.GetComponent<SpriteRenderer>().sprite = BlueBase;
			}
			break;
		}
	}
	
	/// <summary>
	/// Needs at least one active touch; with none, indexing the empty Input.touches array throws.
	/// </summary>
	private Vector2 GetNowPressPosition()
	{
		return Input.touches[0].position;
	}
	
	/// <summary>
	/// Acts on LabType and IsSmallMap. Idle on the small map starts the drag-or-tap check, and idle
	/// on the enlarged map starts a press. An armed label on the small map is cancelled. An armed
	/// label on the enlarged map starts its cooldown, then places and sends the label.
	/// </summary>
	public void OnClickMap(GameObject Sender)
	{
		if(Sender != null)
		{
			UIButtonMessage tempButton = Sender.GetComponent<UIButtonMessage>();
			if(tempButton != null)
			{
				FingerID = tempButton.FingerID;
			}
		}
		if ( LabType == 0 )
		{
			if ( IsSmallMap )
			{
				FirstTouch = true;
				TouchMapBegin = GetNowPressPosition();
				Pressed = false;
			}
			else
			{
				Pressed = true;
			}
		}
		else
		{
			if ( IsSmallMap )
			{
				LabType = 0;
				FirstTouch = false;
				TouchMapBegin = GetNowPressPosition();
				Pressed = false;
				GatherFm.spriteName = "SkillFm2";
				WarnFm.spriteName = "SkillFm2";
				return;
			}
			//不是小地图
			if ( LabType == 1 )
			{
				GatherCountDown.enabled = true;
				GatherCountDownTime = 5;
			}
			else if ( LabType == 2 )
			{
				WarnCountDown.enabled = true;
				WarnCountDownTime = 5;
			}
			
			if ( AllMapLab != null )
			{
				// Sends AllMapLab's local position after stick.GetMouseWorldPos has been applied
				// to it; without AllMapLab the previous MapLabPos is sent again.
				GUIGlobal.UIGlobal.stick.GetMouseWorldPos(AllMapLab.gameObject,FingerID);
				MapLabPos = AllMapLab.gameObject.transform.localPosition;
			}
			
			GUIGlobal.UIGlobal.GUIOnClickMapLabButton(mapLab,MapLabPos);
			
			LabType = 0;
			mapLab = MapLab.MapLab_None;
		}
	}
	
	/// <summary>
	/// Places the armed label where the touch meets the terrain. For example, world x 50 on a
	/// MapWidth of 200 becomes map x 25.
	/// </summary>
	public void OnClickSceneOnTab(int FingerID)
	{
		if ( LabType == 1 )
		{
			GatherCountDown.enabled = true;
			GatherCountDownTime = 5;
		}
		else if ( LabType == 2 )
		{
			WarnCountDown.enabled = true;
			WarnCountDownTime = 5;
		}
		
		Vector2 dPos;
		dPos = TouchManager.TouchPos(FingerID);
		
		Vector3 WorldPos = GameMain.shared.ScreenPosToTerrianPos(dPos);
		Vector3 Pos = new Vector3(WorldPos.x,WorldPos.z,0);
		
		Pos.x = Pos.x/UIGlobal.MapWidth*100;
		Pos.y = Pos.y/UIGlobal.MapHeight*100;
		
		GUIGlobal.UIGlobal.GUIOnClickMapLabButton(mapLab,Pos);
		
		LabType = 0;
		mapLab = MapLab.MapLab_None;
		Pressed = false;
	}
	
	public void OnClickCloseMap()
	{
		SetMapScale(false);
	}
	
	/// <summary>
	/// Scales the incoming position by 180 into the map's local space, so 0.5 becomes 90, and
	/// restarts the pulse at full size.
	/// </summary>
	public void TargetPointEffect(Vector3 TargetPos,bool IsShow)
	{
		TargetPoint.enabled = IsShow;
		if ( IsShow )
		{
			TargetPos.x = TargetPos.x * 180;
			TargetPos.y = TargetPos.y * 180;
			TargetPoint.transform.localPosition = TargetPos;
			TargetBigPoint.x = 10;
			TargetBigPoint.y = 10;
		}
		PointIsShow = IsShow;
	}
	
	/// <summary>
	/// Shows the label for another 8 s and converts map units back to world x/z for GetMapLab. For
	/// example, pos (25, 40) with width 200 and height 100 gives world (50, 0, 40).
	/// </summary>
	public void UpdateMapLab(MapLab type, Vector3 pos)
	{
		if ( AllMapLab == null )
		{
			return;
		}
		switch ( type )
		{
		case MapLab.MapLab_None:
			AllMapLab.spriteName = "MapLabelOne";
			break;
		case MapLab.MapLab_Gather:
			UIGlobal.PlaySE(300036);
			AllMapLab.spriteName = "Gather";
			GatherFm.spriteName = "SkillFm2";
			break;
		case MapLab.MapLab_Go:
			AllMapLab.spriteName = "MapLabelTwo";
			break;
		case MapLab.MapLab_Dangerous:
			UIGlobal.PlaySE(300037);
			AllMapLab.spriteName = "Warn";
			WarnFm.spriteName = "SkillFm2";
			break;
		}
		
		AllMapLab.gameObject.SetActive(true);
		LabShowTime = 8.0f;
		AllMapLab.transform.localPosition = pos;
		Vector3 temp = new Vector3(pos.x,0,pos.y);
		
		temp.x = temp.x/100 * UIGlobal.MapWidth;
		temp.z = temp.z/100 * UIGlobal.MapHeight;
		
		GUIGlobal.UIGlobal.GetMapLab(type,temp);		
	}
	
	/// <summary>
	/// Pools every live marker but leaves AddList and RemoveList alone, so adds still queued appear
	/// at the next tick.
	/// </summary>
	public void DestoryAllMapList()
	{
		MiniMapObj TempObj = null;
		for ( int i = 0 ; i < MapObjList.Count ; i++)
		{
			TempObj = MapObjList[i];
			if(TempObj != null && !RecoverList.Contains(TempObj))
			{
				RecoverList.Add(TempObj);
				if(TempObj.mapHeroHeadFm != null && TempObj.mapHeroHeadFm.activeSelf)
				{
					TempObj.mapHeroHeadFm.SetActive(false);
				}
				
				if(TempObj.mapSpriteobj.activeSelf)
				{
					TempObj.mapSpriteobj.SetActive(false);
				}
			}
		}
		
		MapObjDict.Clear();
		MapObjList.Clear();
	}
	
	/// <summary>
	/// Ignored while the gather cooldown runs; otherwise it toggles gather mode and always clears
	/// the warn button's highlight.
	/// </summary>
	public void OnClickGather( GameObject Sender )
	{
		if ( GatherSlider.value > 0 )
		{
			return;
		}
		
		if ( LabType != 1)
		{
			LabType = 1;
			mapLab = MapLab.MapLab_Gather;
			GatherFm.spriteName = "SkillFm3";
		}
		else
		{
			LabType = 0;
			mapLab = MapLab.MapLab_None;
			GatherFm.spriteName = "SkillFm2";
		}
		
		WarnFm.spriteName = "SkillFm2";
	}
	
	/// <summary>
	/// Mirrors OnClickGather for the warn label: ignored during its own cooldown, toggles LabType 2
	/// and clears the gather highlight.
	/// </summary>
	public void OnClickWarn( GameObject Sender )
	{
		if ( WarnSlider.value > 0 )
		{
			return;
		}
		
		if ( LabType != 2)
		{
			LabType = 2;
			mapLab = MapLab.MapLab_Dangerous;
			WarnFm.spriteName = "SkillFm3";
		}
		else
		{
			LabType = 0;
			mapLab = MapLab.MapLab_None;
			WarnFm.spriteName = "SkillFm2";
		}
		
		GatherFm.spriteName = "SkillFm2";
	}
	
	public void SetMapTabActive(bool active)
	{
		TabObj.SetActive(active);
	}
	
	/// <summary>
	/// Enlarging scales MapOffSet by 4 and moves the tabs and the close button; shrinking restores
	/// unit scale and zero offsets.
	/// </summary>
	private void SetMapScale( bool IsToBig )
	{
		if ( IsToBig )
		{
			if(UIGuiderGlobal.Progress == GuiderProgress.GUIDER_MIDDLE_FIGHT)
			{
				if(UIGuiderGlobal.guiderFight.Guider_Fight_Middle_Step == 8)
				{
					UIGuiderGlobal.guiderFight.OnClickPublicMessage();
				}
			}
			
			mapSprite.spriteName = "RGBMap";
			MapOffSet.transform.localScale = Map3V3ToBigScale;
			MapOffSet.transform.localPosition = MapBigPos;
			
			CloseMapButton2.transform.localPosition = Close3V3MapPos;
			GatherSlider.transform.localPosition = TabBiG3V3GatherPos;
			WarnSlider.transform.localPosition = TabBig3V3WarnPos;
			GatherSlider.transform.localScale = TabToBig;
			WarnSlider.transform.localScale = TabToBig;
			if ( AllMapLab != null )
			{
				AllMapLab.width = 15;
				AllMapLab.height = 15;
			}
			CloseMapButton2.SetActive(true);
			IsSmallMap = false;
		}
		else
		{
			mapSprite.spriteName = "SmallMap";
			GatherSlider.transform.localPosition = TabSamll3V3GatherPos;
			WarnSlider.transform.localPosition = TabSamll3V3WarnPos;
			GatherSlider.transform.localScale = UIGlobal.VectorOne;
			WarnSlider.transform.localScale = UIGlobal.VectorOne;
			MapOffSet.transform.localScale = UIGlobal.VectorOne;
			MapOffSet.transform.localPosition = UIGlobal.VectorZero;
			TabObj.transform.localPosition = UIGlobal.VectorZero;
			if ( AllMapLab != null )
			{
				AllMapLab.width = 25;
				AllMapLab.height = 25;
			}
			CloseMapButton2.SetActive(false);
			// Clears any gesture in progress so it does not carry over onto the small map.
			FirstTouch = false;
			IsSmallMap = true;
			Pressed = false;
		}
		
		//3v3
		if( UIGlobal.IsJudge && UIGlobal.mapUI != null )
		{
			UIGlobal.mapUI.SetMapTabActive(false);
		}
		
	}
	
	/// <summary>
	/// CancelInvoke comes first so no tick runs during teardown. IDs are copied before
	/// RemoveObj(false) is called, because removing keys from MapObjDict while enumerating it
	/// throws InvalidOperationException.
	/// </summary>
	void OnDestroy()
	{
		CancelInvoke();
		lock (LockObject)
		{
			List<int> objIdInRemoveList = new List<int>();
			foreach(int i in MapObjDict.Keys)
			{
				objIdInRemoveList.Add(i);
			}
			
			foreach(int i in objIdInRemoveList)
			{
				RemoveObj(i,false);
			}
			objIdInRemoveList.Clear();
		}
		foreach(MiniMapObj obj in RecoverList)
		{
			if(obj != null)
			{
				Destroy(obj.mapSpriteobj);
			}
			if(obj.mapHeroHeadFm != null)
			{
				Destroy(obj.mapHeroHeadFm);
			}
		}
		
		RecoverList.Clear();
		GUIGlobal.UIGlobal.mapUI = null;
	}
}
