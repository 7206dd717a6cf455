/*
 * Owns a grid of FogCells over the block map, a colour buffer of their alphas, and a VSCompThd
 * worker on its own thread, with ShardManager as the shared instance. InitializeFogOfWar sizes the
 * grid from BlockManager, halving it at Low quality, and then adds this component and the display
 * to a prefab instance. The synchronous UpdateData() marks cells from friendly actors and timed
 * viewers and then hides every cell left unmarked. The block-based UpdateData fills pooled
 * VSSource entries and hands them to the worker. UpdateColorBuffer steps each cell's fade and
 * copies its alpha into the buffer.
 */
using GameEngine;
using UnityEngine;
using System.Threading;
using System.Collections.Generic;
using Game;
using FogOfWarSpace;

//雾
public class FogOfWarManager : MonoBehaviour
{
	/// <summary>
	/// Low halves the grid's width and height in InitializeFogOfWar and halves CoverSpeed in
	/// Initialize.
	/// </summary>
	public enum TFogQualityLevel
	{
		High = 1,//高级，贴图分辨率为512*512
		Low = 0,//低级，贴图分辨率为256*256
	}

	/// <summary>
	/// This singleton is set by InitializeFogOfWar and cleared by Clear and OnDestroy. FogCell
	/// reads CoverColor through it.
	/// </summary>
	public static FogOfWarManager ShardManager = null;
	public static byte NowCamp = ( byte )ECampFlag.CampFlag_Player;
	public  FogCell[] FogArray;

	static DOTACamera MainCamera;
	static bool mActived = false;
	public static TFogQualityLevel FogQualityLevel = TFogQualityLevel.High;

	/// <summary>
	/// These are defaults until InitializeFogOfWar overwrites them. MapSize must stay equal to
	/// Width * Height because FogArray and mColorBuffer are sized from it.
	/// </summary>
	static int Width = 120, Height = 120, MapSize = 14400;

    public Color[] mColorBuffer;

    public Color[] ColorBuffer
    {
        get { return mColorBuffer; }
    }

	static FogOfWarDisplay Displayer;

	public VSCompThd mVSComp;
	Thread mVSThd;
    
	#region public_API
	public static int TerrainHeight = 0;
    public bool Actived
    {
        get { return mActived;}
    }
    //生成雾组件,并初始化
    public static void InitializeFogOfWar(bool Active)
	{
        Width = BlockManager.CellWidth;
        Height = BlockManager.CellHeight;
        if (FogQualityLevel == TFogQualityLevel.Low)
        {
            // For a 240 by 240 block map, Low gives a 120 by 120 grid and MapSize 14400.
            Width /= 2;
            Height /= 2;
        }
        MapSize = Width * Height;
        GameObject prefab = GameEngine.ResourceManager.sharedManager.GetPrefab("FogOfWar");
		if( prefab == null )
			return;
		
		GameObject obj = ( GameObject )Object.Instantiate( prefab );
		obj.name = "FogOfWar";
		MainCamera = Game.GameGloble.mainCamera;
		
		ShardManager = obj.AddComponent<FogOfWarManager>();
		
		ShardManager.Initialize();
		
		Displayer = obj.AddComponent<FogOfWarDisplay>();
		Displayer.Initialize(MainCamera, obj.GetComponent<FogOfWarManager>(), TerrainHeight);

        // Initialize has already started the worker and set mActived, so starting inactive means
        // stopping the thread and hiding the object again.
        if( !Active )
        {
            ChangeActive( Active );
        }
	}
    
    //清除
    public static void Clear()
    {
        MainCamera = null;
        Displayer = null;
      	if (ShardManager != null)
    	{
	    	// Unity destroys the object after the current update loop, and its OnDestroy then
	    	// terminates the worker.
	    	GameObject.Destroy(ShardManager.gameObject);
    	}
        ShardManager = null;
    }

    //改变激活状态
    public static void ChangeActive(bool value)
    {
        if (ShardManager == null)
        {
            return;
        }
        // Acts only on a real change, so repeated calls with the same value do nothing. Each
        // reactivation builds a fresh worker over the same FogArray.
        if (value && !mActived)
        {
            ShardManager.gameObject.SetActive(true);
            ShardManager.StartThread();
            mActived = true;
        }
        else if (!value && mActived)
        {
            ShardManager.StopThread();
            ShardManager.gameObject.SetActive(false);
            mActived = false;
        }
    }

    public void StartThread()
    {
        mVSComp = new VSCompThd(Width, Height, FogArray);

        mVSThd = new Thread(mVSComp.run);
        mVSThd.Start();
    }

    public void StopThread()
    {
        mVSComp.Terminate();
        mVSComp = null;
    }
	#endregion	
	
#region  OTHER

    // Use this for initialization
    public void Initialize()
	{
	    int i, j;
	
	    // Cell (j, i) lives at i * Width + j, so with Width 120, cell (5,2) is index 245.
	    FogArray = new FogCell[MapSize];
        mColorBuffer = new Color[MapSize];
	    for (i = 0;i < Height;i++)
	    {
		    for (j = 0;j < Width ;j++)
		    {
			    FogArray[i*Width+j] = new FogCell(j, i);
			    FogArray[i*Width+j].Initialize(CoverColor);
		    }
	    }

        if (FogQualityLevel == TFogQualityLevel.High)
        {
            CoverSpeed = 1.2f;
        }
        else
        {
            CoverSpeed = 0.6f;
        }
	    // Pre-fills the VSSource pool with 100 entries; the block-based UpdateData grows it when
	    // more sources are needed.
	    for (i = 0; i < 100;++i)
	    {
		    VSPool.Add(new VSSource());
	    }

        mVSComp = new VSCompThd(Width, Height, FogArray);

	    mVSThd = new Thread(mVSComp.run);
	    mVSThd.Start();
        mActived = true;
	    // One synchronous visibility pass and colour fill run here, so the buffer holds alphas
	    // right after setup.
	    UpdateData();
        UpdateColorBuffer();
	}
	
	int SourceX, SourceZ, Index, Range_Sqr;

	int TempX, TempZ;

	List<GameEngine.ActorController> FriendList = new List<GameEngine.ActorController>();								//友方单位列表
	List<Viewer> ViewerList = new List<Viewer>();																		//视野观察者列表
	List<Viewer> ViewerRecoverList = new List<Viewer>();																//已经回收的视野观察者

	public float CoverColor = 0.5f;																						//遮着色
	public float CoverSpeed = 1.2f;																						//覆盖速度

	private List<VSSource> VSPool = new List<VSSource>();                                                              //视野计算池
	private List<VSSource> mFriendSource = new List<VSSource>();
	private List<VSSource> mViewerSource = new List<VSSource>();
	private int PoolIndex;

    public void UpdateData(int StartX, int StartZ, int BlockWidth, int BlockHeight, float Radius, float DeltaTime)
	{
		if (Game.GameGloble.MainActor == null)
			return;
		
		// The whole update is skipped when the worker can't take a batch. Pool entries are reused
		// from index 0 on each accepted call, so VSSource objects from the previous batch are
		// overwritten.
		if (mVSComp.CanPut())
		{
            mFriendSource.Clear();
            mViewerSource.Clear();
            PoolIndex = 0;
            FriendList = GameEngine.ActorManager.GetFriends(NowCamp, MainCamera.viewTarget, Radius);

			for (int i = 0; i < FriendList.Count; i++)
			{
				if( FriendList[i].Deaded == false )
				{
					if (PoolIndex >= VSPool.Count)
					{
						VSPool.Add(new VSSource());
					}
					VSPool[PoolIndex].Position = FriendList[i].transform.position;
					VSPool[PoolIndex].Range = FriendList[i].VisibleRange;
					VSPool[PoolIndex].MinX = StartX;
					VSPool[PoolIndex].MaxX = StartX + BlockWidth;
					VSPool[PoolIndex].MinZ = StartZ;
					VSPool[PoolIndex].MaxZ = StartZ + BlockHeight;
	                mFriendSource.Add(VSPool[PoolIndex]);
					PoolIndex++;
				}
			}
			
			for (int i = 0; i < ViewerList.Count; i++)
			{
				TempViewer = ViewerList[i];
				TempViewer.LifeTime -= DeltaTime;
				// An expired viewer is removed by ViewerHide, so i steps back to visit the viewer
				// that moved into its slot.
				if (TempViewer.LifeTime <= 0)
				{
					ViewerHide(TempViewer.CellX, TempViewer.CellY);
					i--;
				}
				else
				{
					if (PoolIndex >= VSPool.Count)
					{
						VSPool.Add(new VSSource());
					}
					// Viewer sources reuse MinX and MinZ for the viewer's cell and use a fixed
					// range of 4. Their other fields keep whatever an earlier use left in them.
					VSPool[PoolIndex].MinX = TempViewer.CellX;
					VSPool[PoolIndex].MinZ = TempViewer.CellY;
					VSPool[PoolIndex].Range = 4;
	                mViewerSource.Add(VSPool[PoolIndex]);
					PoolIndex++;
				}
			}
            
            mVSComp.PutVSSource(mFriendSource, mViewerSource, FogQualityLevel, StartX, StartZ, BlockWidth, BlockHeight);
		}
	}
    
	private int ColorBufferIndex;
    /// <summary>
    /// Writes the block's alphas packed row by row from the start of mColorBuffer, not at their
    /// grid positions. A 10 by 8 block fills indices 0 to 79, while FogArray is read at i * Width +
    /// j.
    /// </summary>
    public void UpdateColorBuffer(int StartX, int StartZ, int BlockWidth, int BlockHeitgt, int frameCnt, float DeltaTime)
    {
        ColorBufferIndex = 0;
        for (int i = StartZ; i < StartZ + BlockHeitgt; i++)
        {
            for (int j = StartX; j < StartX + BlockWidth; j++)
            {
                Index = i * Width + j;
                FogArray[Index].Update(frameCnt, DeltaTime, CoverSpeed, CoverColor);
                mColorBuffer[ColorBufferIndex++].a = FogArray[Index].Alpha;
            }
        }
    }

	Viewer TempViewer;
	
	/// <summary>
	/// Reuses a recycled viewer when one exists, resetting its cell and its ID with the
	/// constructor's formula. Every call adds a viewer with lifetime 3.0, even for a cell that
	/// already has one.
	/// </summary>
	public void ViewerShow(int x, int y)
	{
		Viewer newViewer;
		if (ViewerRecoverList.Count > 0 )
		{
			newViewer = ViewerRecoverList[0];
			newViewer.CellX = x;
			newViewer.CellY = y;
			newViewer.ID = y * BlockManager.CellWidth + x;
			ViewerRecoverList.RemoveAt(0);
		}
		else
		{
		    newViewer = new Viewer(x, y);
		}
		newViewer.LifeTime = 3.0f;
		
		ViewerList.Add(newViewer);
	}
	
	/// <summary>
	/// Moves only the first viewer with a matching ID to the recycle list; nothing happens when
	/// none matches.
	/// </summary>
	public void ViewerHide(int x, int y)
	{
		int id = y * BlockManager.CellWidth + x;
		for (int i = 0;i<ViewerList.Count;i++)
		{
		   if (ViewerList[i].ID == id)
		   {
				ViewerRecoverList.Add(ViewerList[i]);
				ViewerList.RemoveAt(i);
				break;
		   }
		}
	}
	//更新视野数据
	public void UpdateData()
	{
		if (Game.GameGloble.MainActor == null)
			return;
		
		// Each returned living actor marks cells. The routine is chosen by quality level so that
		// cell coordinates match the grid size.
		FriendList = GameEngine.ActorManager.GetAllFriend(NowCamp);

		for (int i = 0; i < FriendList.Count; i++)
		{
		    if (FriendList[i].Deaded == false)
		    {
		        if (FogQualityLevel == TFogQualityLevel.High)
		        {
		            UpdateVisibleData(FriendList[i].transform.position, FriendList[i].VisibleRange, 0, Width, 0, Height);									
		        }
                else
		        {
		            UpdateVisibleData_Low(FriendList[i].transform.position, FriendList[i].VisibleRange, 0, Width, 0, Height);
		        }
		    }
		}
		
		for (int i = 0; i < ViewerList.Count; i++)
		{
			TempViewer = ViewerList[i];
			// The lifetime drops by a fixed 0.2 per call, so a fresh viewer lasts about 15 passes.
			// This path uses radius 3, where the threaded path uses 4.
			TempViewer.LifeTime -= 0.2f;
			if (TempViewer.LifeTime <= 0)
			{
				ViewerHide(TempViewer.CellX, TempViewer.CellY);
				i--;
			}
			else
			{
			    if (FogQualityLevel == TFogQualityLevel.High)
			    {
					UpdateViewerDate(TempViewer.CellX, TempViewer.CellY, 3);
			    }
			    else
			    {
					UpdateViewerDate_Low(TempViewer.CellX, TempViewer.CellY, 3);
			    }
			}
		}

		// Cells not marked in this pass become hidden, and marked cells lose their mark for the
		// next pass. This loop must therefore come after all marking.
		for (int i = 0;i < FogArray.Length;i++)
		{
			if (FogArray[i].Changed == false)
			{
				FogArray[i].Visible = false;
			}
			else
			{
				FogArray[i].Changed = false;
			}
		}
	}
    
    public void UpdateColorBuffer()
    {
        for (int i = 0; i < FogArray.Length; i++)
        {
            FogArray[i].Update(Time.frameCount, Time.deltaTime, CoverSpeed, CoverColor);
            mColorBuffer[i].a = FogArray[i].Alpha;
        }
    }

    //战争迷雾的遮蔽颜色
    public static void ChangeFogAlpha(float Value)
    {
        if (ShardManager)
        {
            // Maps Value to a cover alpha: 0 gives 0.2, 0.5 gives 0.4 and 1 gives 0.6. Refresh
            // then snaps every cell to it, and Unity's bool test treats a destroyed component as
            // false.
            ShardManager.CoverColor = Value / 2.5f + 0.2f;
            ShardManager.Refresh();
        }
        if (Displayer)
        {
            Displayer.Refresh();
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < FogArray.Length; i++)
        {
            FogArray[i].Refresh();
        }
    }

	//更新视野信息
	void UpdateVisibleData(Vector3 pos, int Range, int minX, int maxX, int minZ, int maxZ)
	{
		// Marks cells whose PosDistance2XZ value from the source is below Range squared and that
		// VisibleDataManager reports as visible. The square is clamped to the bounds, and the
		// index check skips anything outside the array.
		SourceX = BlockManager.WorldToCell(pos.x);
		SourceZ = BlockManager.WorldToCell(pos.z);
		Range_Sqr = Range * Range;
		
		int X1 = SourceX - Range;
		if (X1 < minX) X1 = minX;
		int Z1 = SourceZ - Range;
		if (Z1 < minZ) Z1 = minZ;
		int X2 = SourceX + Range;
		if (X2 > maxX - 1) X2 = maxX - 1;
		int Z2 = SourceZ + Range;
		if (Z2 > maxZ) Z2 = maxZ;

		for (int i = Z1; i <= Z2; i++)
		{
			for (int j = X1; j <= X2; j++)
			{
				Index = i * Width + j;
				
				if (Index < 0 || Index >= MapSize)continue;
				
				if (MyGeometry.PosDistance2XZ(SourceX, SourceZ, j, i) < Range_Sqr && Game.VisibleDataManager.IsVisibleInCell(SourceX, SourceZ, j, i))
				{
					// The first source to reach a cell in this pass sets it; later sources skip
					// that cell.
					if (!FogArray[Index].Changed)
					{
						FogArray[Index].Visible = true;
						FogArray[Index].Changed = true;
					}
				}
			}
		}
	}
	
	void UpdateVisibleData_Low(Vector3 pos, int Range, int minX, int maxX, int minZ, int maxZ)
	{
		SourceX = BlockManager.WorldToCell(pos.x);
		SourceZ = BlockManager.WorldToCell(pos.z);
		TempX = SourceX;
		TempZ = SourceZ;
		
		// The source is snapped down to even coordinates unless that cell is blocked. Bounds are
		// doubled to full-resolution coordinates and the loop steps by 2, so source (7,5) becomes
		// (6,4) and column 6 maps to grid column 3.
		if (TempX % 2 != 0) TempX -= 1;
		if (TempZ % 2 != 0) TempZ -= 1;
		
		if (!BlockManager.IsBlock(TempX, TempZ))
		{
			SourceX = TempX;
			SourceZ = TempZ;
		}
		Range_Sqr = Range * Range;
		minX = minX * 2;
		maxX = maxX * 2;
		minZ = minZ * 2;
		maxZ = maxZ * 2;

		int X1 = SourceX - Range;
		if (X1 < minX) X1 = minX;
		int Z1 = SourceZ - Range;
		if (Z1 < minZ) Z1 = minZ;
		int X2 = SourceX + Range;
		if (X2 > maxX - 1) X2 = maxX - 1;
		int Z2 = SourceZ + Range;
		if (Z2 > maxZ) Z2 = maxZ;

		for (int i = Z1; i <= Z2; i += 2)
		{
			for (int j = X1; j <= X2; j += 2)
			{
				Index = (i / 2) * Width + (j / 2);
				
				if (Index < 0 || Index >= MapSize)continue;
				
				if (MyGeometry.PosDistance2XZ(SourceX, SourceZ, j, i) < Range_Sqr && Game.VisibleDataManager.IsVisibleInCell(SourceX, SourceZ, j, i))
				{
					if (!FogArray[Index].Changed)
					{
						FogArray[Index].Visible = true;
						FogArray[Index].Changed = true;
					}
				}
			}
		}
	}

	void UpdateViewerDate(int X, int Z, int Range)
	{
		Range_Sqr = Range * Range;
		
		for (int i = Z - Range; i <= Z + Range; i++)
		{
			for (int j = X - Range; j <= X + Range; j++)
			{
				Index = i * Width + j;
				
				if (Index < 0 || Index >= MapSize)continue;
				
				// Viewers reveal cells by distance alone, with no line-of-sight test, and they set
				// cells even when another source has already marked them.
				if (MyGeometry.PosDistance2XZ(X, Z, j, i) < Range_Sqr)
				{
				    FogArray[Index].Visible = true;
				    FogArray[Index].Changed = true;
				}
			}
		}
	}

	void UpdateViewerDate_Low(int X, int Z, int Range)
	{
		Range_Sqr = Range * Range;
		
		for (int i = Z - Range; i <= Z + Range; i += 2)
		{
			for (int j = X - Range; j <= X + Range; j += 2)
			{
				Index = (i / 2) * Width + (j / 2);
				
				if (Index < 0 || Index >= MapSize)continue;
				
				if (MyGeometry.PosDistance2XZ(X, Z, j, i) < Range_Sqr)
				{
					FogArray[Index].Visible = true;
                    FogArray[Index].Changed = true;
				}
			}
		}
	}

    void OnDestroy()
    {
		CancelInvoke();
		ShardManager = null;
		FriendList.Clear();

        if (mVSComp != null)
        {
            mVSComp.Terminate();
        }
    }
    public void ViewDistanceChanged(float NowViewDistance)
    {
        if( Displayer )
        {
            Displayer.ViewDistanceChanged( NowViewDistance );
        }
    }
#endregion
}
