/*
 * Keeps a walkable/blocked grid for the map and answers movement questions against it.
 * PrepareLoadFromRaw starts an asynchronous file load, and OnLoadFinish stores the bytes in
 * DataArray and builds the 0/1 Map that the AStar search uses. IsBlock reads DataArray directly,
 * while CanPassLine and FindWay go through PathFinder. Until the load has finished, nothing counts
 * as blocked and FindWay returns a direct one-point path. FindWay writes its result into the
 * shared MoveList, so callers must read it before the next search.
 */
using System.Collections.Generic;
using UnityEngine;
using AStarSpace;
using BeldeTo;

/// <summary>
/// 地图的阻挡格管理: 读入地图格子数据(每格一字节, 255为阻挡), 判断阻挡, 用A*寻路
/// </summary>
public static class BlockManager
{
    public static int CellWidth = 200;      //格子列数
    public static int CellHeight = 200;     //格子行数
    public static int WorldWidth = 1000;    //世界宽度
    public static int WorldHeight = 1000;   //世界高度
    /// <summary>
    /// Cell index is the world coordinate times this scale. With the defaults, 1000 * 0.2 = 200
    /// cells across, matching CellWidth and CellHeight.
    /// </summary>
    public static float WorldScale = 0.2f;  //世界坐标到格子的比例

    public const byte BlockValue = 255;     //阻挡格的值

    /// <summary>格子数据 (行优先: Z * CellWidth + X)</summary>
    public static byte[] DataArray = null;

    /// <summary>最近一次寻路得到的路径点 (世界坐标)</summary>
    public static List<Vector3> MoveList = new List<Vector3>();

    private static AStar PathFinder = null;
    private static Map BlockMap = null;

    public static void PrepareLoadFromRaw(string FileName)
    {
        // Blocking only takes effect once OnLoadFinish runs with the loaded bytes.
        FileLoader.PrepareLoadFile("SceneResource/SceneFile/" + FileName, OnLoadFinish);
    }

    static void OnLoadFinish(byte[] Bytes)
    {
        DataArray = Bytes;

        BlockMap = new Map();
        BlockMap.Width = CellWidth;
        BlockMap.Height = CellHeight;
        BlockMap.MapData = new byte[CellWidth, CellHeight];
        for (int z = 0; z < CellHeight; z++)
        {
            for (int x = 0; x < CellWidth; x++)
            {
                int Index = z * CellWidth + x;
                // DataArray is row-major but MapData is indexed [x, z]. Cells past the end of a
                // short file become blocked (1), the same way IsBlock treats them.
                BlockMap.MapData[x, z] = (byte)((Index >= DataArray.Length || DataArray[Index] == BlockValue) ? 1 : 0);
            }
        }
        PathFinder = new AStar(BlockMap);
    }

    /// <summary>世界坐标到格子坐标</summary>
    public static int WorldToCell(float Value)
    {
        // Floor rather than truncation, so -1 becomes -0.2 and then -1, a cell outside the map
        // that IsBlock reports as blocked. For example, 537.5 becomes 107.5 and then cell 107.
        return Mathf.FloorToInt(Value * WorldScale);
    }

    /// <summary>格子中心的世界坐标</summary>
    static float CellToWorld(int Cell)
    {
        // Returns the centre of the cell. For example, cell 107 becomes 107.5 / 0.2 = 537.5.
        return (Cell + 0.5f) / WorldScale;
    }

    /// <summary>格子是否阻挡 (地图外为阻挡)</summary>
    public static bool IsBlock(int X, int Z)
    {
        // No map loaded yet, so every cell counts as open.
        if (DataArray == null)
        {
            return false;
        }
        if (X < 0 || Z < 0 || X >= CellWidth || Z >= CellHeight)
        {
            return true;
        }
        int Index = Z * CellWidth + X;
        // Indices past the end of a file shorter than the grid count as blocked.
        return Index >= DataArray.Length || DataArray[Index] == BlockValue;
    }

    public static bool IsBlock(Vector3 Pos)
    {
        return IsBlock(WorldToCell(Pos.x), WorldToCell(Pos.z));
    }

    /// <summary>把阻挡中的点修正到最近的空格</summary>
    public static Vector3 CorrectPosition(Vector3 Pos)
    {
        int X = WorldToCell(Pos.x);
        int Z = WorldToCell(Pos.z);
        if (!IsBlock(X, Z))
        {
            return Pos;
        }
        // Searches square rings of growing radius, up to one less than the larger grid side. If
        // every ring is fully blocked, Pos comes back unchanged.
        int MaxRing = Mathf.Max(CellWidth, CellHeight);
        for (int Ring = 1; Ring < MaxRing; Ring++)
        {
            float BestDistance = float.MaxValue;
            Vector3 Best = Pos;
            for (int i = -Ring; i <= Ring; i++)
            {
                for (int j = -Ring; j <= Ring; j++)
                {
                    // Keeps only cells on the ring's border, where |i| or |j| equals Ring. Ring 1
                    // therefore checks 8 cells and ring 2 checks 16.
                    if (Mathf.Abs(i) != Ring && Mathf.Abs(j) != Ring)
                    {
                        continue;
                    }
                    if (IsBlock(X + i, Z + j))
                    {
                        continue;
                    }
                    Vector3 Point = new Vector3(CellToWorld(X + i), Pos.y, CellToWorld(Z + j));
                    float Distance = MyGeometry.PosDistance2XZ(Pos, Point);
                    if (Distance < BestDistance)
                    {
                        BestDistance = Distance;
                        Best = Point;
                    }
                }
            }
            // The nearest open cell centre on the first ring that has any open cell wins. Cells on
            // later rings are never compared.
            if (BestDistance < float.MaxValue)
            {
                return Best;
            }
        }
        return Pos;
    }

    /// <summary>从Target向Source方向找到离Target最近的空点</summary>
    public static Vector3 FindNeareatEmptyPoint(Vector3 Source, Vector3 Target)
    {
        if (!IsBlock(Target))
        {
            return Target;
        }
        float Distance = MyGeometry.PosDistanceXZ(Source, Target);
        // Steps half a cell at a time, 0.5 / 0.2 = 2.5 world units, from Target back toward
        // Source.
        float Step = 0.5f / WorldScale;
        for (float Moved = Step; Moved < Distance; Moved += Step)
        {
            Vector3 Point = Vector3.MoveTowards(Target, Source, Moved);
            if (!IsBlock(Point))
            {
                return Point;
            }
        }
        // Every sampled point up to Source was blocked, so Source is returned whether or not it is
        // blocked itself.
        return Source;
    }

    /// <summary>两格之间是否直线可通过</summary>
    static bool CanPassLine(int X1, int Z1, int X2, int Z2)
    {
        if (PathFinder == null)
        {
            return true;
        }
        // Any cell in the outermost row or column, or outside the grid, fails before reaching the
        // A* check.
        if (X1 < 1 || Z1 < 1 || X2 < 1 || Z2 < 1 || X1 > CellWidth - 2 || X2 > CellWidth - 2 || Z1 > CellHeight - 2 || Z2 > CellHeight - 2)
        {
            return false;
        }
        return PathFinder.CanPass((short)X1, (short)Z1, (short)X2, (short)Z2);
    }

    /// <summary>向某方向的下一次单次移动是否可行</summary>
    public static bool CanPassToNext(Vector3 Pos, Vector3 Dir)
    {
        // Looks Dir times 15 ahead. With a unit Dir that is 15 world units, or three cells.
        Vector3 Next = Pos + Dir * 15;
        if (IsBlock(Next))
        {
            return false;
        }
        return CanPassLine(WorldToCell(Pos.x), WorldToCell(Pos.z), WorldToCell(Next.x), WorldToCell(Next.z));
    }

    /// <summary>某方向被挡住时 找一个偏转后可走的点</summary>
    public static Vector3 AvoidBlock(Vector3 Pos, Vector3 Dir)
    {
        // Tries left then right at 15, 30, and so on up to 90 degrees, returning the first turn
        // that can move. If all twelve turns fail, it stays at Pos.
        for (int Angle = 15; Angle <= 90; Angle += 15)
        {
            Vector3 Left = Quaternion.Euler(0, -Angle, 0) * Dir;
            if (CanPassToNext(Pos, Left))
            {
                return Pos + Left * 15;
            }
            Vector3 Right = Quaternion.Euler(0, Angle, 0) * Dir;
            if (CanPassToNext(Pos, Right))
            {
                return Pos + Right * 15;
            }
        }
        return Pos;
    }

    /// <summary>寻路 成功后路径在MoveList中</summary>
    public static bool FindWay(Vector3 Start, Vector3 End)
    {
        // Cleared first, so a failed search leaves MoveList empty.
        MoveList.Clear();
        if (IsBlock(End))
        {
            return false;
        }
        int StartX = WorldToCell(Start.x);
        int StartZ = WorldToCell(Start.z);
        int EndX = WorldToCell(End.x);
        int EndZ = WorldToCell(End.z);

        // Three cases use End as the only waypoint: no map loaded, start and end in the same cell,
        // or a straight line that can be passed.
        if (PathFinder == null || (StartX == EndX && StartZ == EndZ) || CanPassLine(StartX, StartZ, EndX, EndZ))
        {
            MoveList.Add(End);
            return true;
        }

        Node StartNode = PathFinder.GetNodeFromPool();
        StartNode.X = (short)StartX;
        StartNode.Y = (short)StartZ;
        Node EndNode = PathFinder.GetNodeFromPool();
        EndNode.X = (short)EndX;
        EndNode.Y = (short)EndZ;
        PathFinder.Find(StartNode, EndNode);

        List<Node> Path = PathFinder.MoveList;
        if (Path.Count <= 0)
        {
            return false;
        }
        // Each path node except the last becomes its cell centre at End's height. End itself is
        // then added as the exact final point.
        for (int i = 0; i < Path.Count - 1; i++)
        {
            MoveList.Add(new Vector3(CellToWorld(Path[i].X), End.y, CellToWorld(Path[i].Y)));
        }
        MoveList.Add(End);
        return true;
    }
}
