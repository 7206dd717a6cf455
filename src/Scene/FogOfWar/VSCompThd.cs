/*
 * Computes fog-of-war visibility on a worker thread. The main thread hands over friendly vision
 * sources and viewer cells through PutVSSource, and run polls for that job and calls Compute.
 * Compute marks cells within range that also pass VisibleDataManager's line-of-sight test, then
 * marks cells around the viewers, and finally sweeps the block rectangle. The sweep hides every
 * cell that was not marked during the pass. The FogCell array passed to the constructor is written
 * in place. The mHasJob flag is the only handshake: while it is set, the main thread must not put
 * a new job.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Game;

namespace FogOfWarSpace
{
    /// <summary>
    /// 一个视野源: 友方单位 (位置+视野格数+所在计算块) 或 观察者 (MinX/MinZ为其格子)
    /// </summary>
    public class VSSource
    {
        public Vector3 Position;
        public int Range;
        /// <summary>
        /// For friendly sources, MinX through MaxZ bound the block the search may cover. For
        /// viewers, only MinX and MinZ are read, as the viewer's own cell.
        /// </summary>
        public int MinX;
        public int MaxX;
        public int MinZ;
        public int MaxZ;

        /// <summary>
        /// Copies every field, so PutVSSource can keep its own instances while the caller reuses
        /// its lists.
        /// </summary>
        public void CopyFrom(VSSource Other)
        {
            Position = Other.Position;
            Range = Other.Range;
            MinX = Other.MinX;
            MaxX = Other.MaxX;
            MinZ = Other.MinZ;
            MaxZ = Other.MaxZ;
        }
    }

    /// <summary>
    /// 视野计算线程: 主线程放入视野源 (PutVSSource), 线程按可见数据(VisibleDataManager)算出迷雾格的可见性
    /// </summary>
    public class VSCompThd
    {
        private int Width;
        private int Height;
        private int MapSize;
        private FogCell[] FogArray;

        /// <summary>
        /// Both flags are volatile because the main thread and the worker thread each read and
        /// write them.
        /// </summary>
        private volatile bool mTerminated = false;
        private volatile bool mHasJob = false;

        /// <summary>
        /// These pools only grow and are reused between jobs. FriendCount and ViewerCount mark how
        /// many leading entries belong to the current job.
        /// </summary>
        private List<VSSource> FriendSource = new List<VSSource>();
        private List<VSSource> ViewerSource = new List<VSSource>();
        private int FriendCount;
        private int ViewerCount;
        private FogOfWarManager.TFogQualityLevel QualityLevel;
        private int StartX, StartZ, BlockWidth, BlockHeight;

        public VSCompThd(int ThisWidth, int ThisHeight, FogCell[] ThisFogArray)
        {
            Width = ThisWidth;
            Height = ThisHeight;
            MapSize = Width * Height;
            FogArray = ThisFogArray;
        }

        /// <summary>上一次放入的视野源是否已算完</summary>
        public bool CanPut()
        {
            // True once the worker has cleared mHasJob after finishing Compute.
            return !mHasJob;
        }

        /// <summary>放入一次计算 (源会被复制 调用者可重用)</summary>
        public void PutVSSource(List<VSSource> Friends, List<VSSource> Viewers, FogOfWarManager.TFogQualityLevel Level,
            int ThisStartX, int ThisStartZ, int ThisBlockWidth, int ThisBlockHeight)
        {
            // A call made while a job is still running is dropped, not queued.
            if (mHasJob)
            {
                return;
            }
            FriendCount = CopySources(Friends, FriendSource);
            ViewerCount = CopySources(Viewers, ViewerSource);
            QualityLevel = Level;
            StartX = ThisStartX;
            StartZ = ThisStartZ;
            BlockWidth = ThisBlockWidth;
            BlockHeight = ThisBlockHeight;
            // Set last, so the worker only picks up the job after every field above has been
            // written.
            mHasJob = true;
        }

        /// <summary>
        /// Adds a new VSSource only when the pool is shorter than the input. Extra old entries stay
        /// but are ignored, because the returned count limits the loops in Compute.
        /// </summary>
        private static int CopySources(List<VSSource> From, List<VSSource> To)
        {
            for (int i = 0; i < From.Count; i++)
            {
                if (i >= To.Count)
                {
                    To.Add(new VSSource());
                }
                To[i].CopyFrom(From[i]);
            }
            return From.Count;
        }

        public void Terminate()
        {
            mTerminated = true;
        }

        /// <summary>线程入口</summary>
        public void run()
        {
            // A background thread does not keep the process alive, so a worker that is never
            // terminated will not block exit.
            Thread.CurrentThread.IsBackground = true;   //计算线程不阻止程序退出
            while (!mTerminated)
            {
                if (mHasJob)
                {
                    Compute();
                    // Cleared only after Compute returns, so CanPut stays false for the whole
                    // computation.
                    mHasJob = false;
                }
                else
                {
                    // Polls every 10 ms while idle instead of blocking on a wait handle.
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Friends are handled before viewers. Viewers set cells directly, so they can turn cells
        /// visible that the friend pass left alone.
        /// </summary>
        private void Compute()
        {
            for (int i = 0; i < FriendCount; i++)
            {
                VSSource Source = FriendSource[i];
                if (QualityLevel == FogOfWarManager.TFogQualityLevel.High)
                {
                    UpdateVisibleData(Source.Position, Source.Range, Source.MinX, Source.MaxX, Source.MinZ, Source.MaxZ);
                }
                else
                {
                    UpdateVisibleData_Low(Source.Position, Source.Range, Source.MinX, Source.MaxX, Source.MinZ, Source.MaxZ);
                }
            }

            for (int i = 0; i < ViewerCount; i++)
            {
                VSSource Source = ViewerSource[i];
                if (QualityLevel == FogOfWarManager.TFogQualityLevel.High)
                {
                    UpdateViewerData(Source.MinX, Source.MinZ, Source.Range, 1);
                }
                else
                {
                    UpdateViewerData(Source.MinX, Source.MinZ, Source.Range, 2);
                }
            }

            // Changed means "marked in this pass". Unmarked cells in the block go dark, and marked
            // ones have their flag reset so the next pass starts clean.
            for (int z = StartZ; z < StartZ + BlockHeight; z++)
            {
                for (int x = StartX; x < StartX + BlockWidth; x++)
                {
                    int Index = z * Width + x;
                    // Skips cells outside the map, because the block rectangle may extend past its
                    // edges.
                    if (x < 0 || x >= Width || Index < 0 || Index >= MapSize)
                    {
                        continue;
                    }
                    if (FogArray[Index].Changed == false)
                    {
                        FogArray[Index].Visible = false;
                    }
                    else
                    {
                        FogArray[Index].Changed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first mark in a pass writes the cell; later sources that reach the same cell
        /// change nothing.
        /// </summary>
        private void MarkVisible(int Index)
        {
            if (!FogArray[Index].Changed)
            {
                FogArray[Index].Visible = true;
                FogArray[Index].Changed = true;
            }
        }

        /// <summary>
        /// Converts the source to a cell, clamps the square around it to the block bounds, then
        /// keeps cells whose distance measure is below Range squared and which VisibleDataManager
        /// reports as visible from the source cell.
        /// </summary>
        private void UpdateVisibleData(Vector3 Pos, int Range, int MinX, int MaxX, int MinZ, int MaxZ)
        {
            int SourceX = BlockManager.WorldToCell(Pos.x);
            int SourceZ = BlockManager.WorldToCell(Pos.z);
            int Range_Sqr = Range * Range;

            int X1 = Mathf.Max(SourceX - Range, MinX);
            int Z1 = Mathf.Max(SourceZ - Range, MinZ);
            int X2 = Mathf.Min(SourceX + Range, MaxX - 1);
            int Z2 = Mathf.Min(SourceZ + Range, MaxZ);

            for (int i = Z1; i <= Z2; i++)
            {
                for (int j = X1; j <= X2; j++)
                {
                    int Index = i * Width + j;
                    // Guards the array when the clamped rectangle still reaches outside the map.
                    if (Index < 0 || Index >= MapSize) continue;
                    if (MyGeometry.PosDistance2XZ(SourceX, SourceZ, j, i) < Range_Sqr && VisibleDataManager.IsVisibleInCell(SourceX, SourceZ, j, i))
                    {
                        MarkVisible(Index);
                    }
                }
            }
        }

        /// <summary>
        /// The low-quality path works in source cells at twice the fog resolution. It stays on even
        /// cells and steps by 2, so each fog cell is tested once.
        /// </summary>
        private void UpdateVisibleData_Low(Vector3 Pos, int Range, int MinX, int MaxX, int MinZ, int MaxZ)
        {
            int SourceX = BlockManager.WorldToCell(Pos.x);
            int SourceZ = BlockManager.WorldToCell(Pos.z);
            // Snaps the source to the even cell below it, for example cell 7 becomes 6. The snap
            // is kept only when BlockManager.IsBlock reports that cell as not blocked.
            int TempX = SourceX - SourceX % 2;
            int TempZ = SourceZ - SourceZ % 2;
            if (!BlockManager.IsBlock(TempX, TempZ))
            {
                SourceX = TempX;
                SourceZ = TempZ;
            }
            int Range_Sqr = Range * Range;

            // Block bounds are in fog cells, so they are doubled to match the source-cell
            // coordinates.
            int X1 = Mathf.Max(SourceX - Range, MinX * 2);
            int Z1 = Mathf.Max(SourceZ - Range, MinZ * 2);
            int X2 = Mathf.Min(SourceX + Range, MaxX * 2 - 1);
            int Z2 = Mathf.Min(SourceZ + Range, MaxZ * 2);

            for (int i = Z1; i <= Z2; i += 2)
            {
                for (int j = X1; j <= X2; j += 2)
                {
                    // Halves back to fog cells, for example source cell (6,10) becomes fog cell
                    // (3,5).
                    int Index = (i / 2) * Width + (j / 2);
                    if (Index < 0 || Index >= MapSize) continue;
                    if (MyGeometry.PosDistance2XZ(SourceX, SourceZ, j, i) < Range_Sqr && VisibleDataManager.IsVisibleInCell(SourceX, SourceZ, j, i))
                    {
                        MarkVisible(Index);
                    }
                }
            }
        }

        /// <summary>观察者周围的格子可见 Scale:格子到迷雾格的比例 (低质量为2)</summary>
        private void UpdateViewerData(int X, int Z, int Range, int Scale)
        {
            // Marks a disc of cells around a viewer without any line-of-sight test and without the
            // first-mark rule of MarkVisible. Scale 1 is used for high quality and 2 for low
            // quality, where coordinates are halved when indexing.
            int Range_Sqr = Range * Range;
            for (int i = Z - Range; i <= Z + Range; i += Scale)
            {
                for (int j = X - Range; j <= X + Range; j += Scale)
                {
                    int Index = (i / Scale) * Width + (j / Scale);
                    // Rejects columns off the left or right edge so they do not wrap into the
                    // neighbouring row.
                    if (j < 0 || j / Scale >= Width || Index < 0 || Index >= MapSize) continue;
                    if (MyGeometry.PosDistance2XZ(X, Z, j, i) < Range_Sqr)
                    {
                        FogArray[Index].Visible = true;
                        FogArray[Index].Changed = true;
                    }
                }
            }
        }
    }
}
