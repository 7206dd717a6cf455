/*
 * Finds grid paths over a byte map with an A*-style search that scores the eight neighbours of
 * each node. IsCanGoto treats any nonzero cell as blocked, while Find's goal check and CanPass
 * test only for 1. Find clears the open, closed and move lists, searches, walks parent links back
 * from the reached goal into moveList, and then drops intermediate waypoints where a straight-line
 * check says the way is clear. Nodes are recycled through a singly linked pool threaded through
 * their Paraent field. A replacement map given to NewMap is copied in only at the start or end of
 * Find.
 */
namespace AStarSpace
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Grid indexed as MapData[x, y]. Width and Height must match the array's dimensions, because
    /// IsCanGoto bounds-checks against them and UpDateMap copies by them.
    /// </summary>
    [Serializable]
    public class Map
    {
        public int Width;
        public int Height;
        public byte[,] MapData;

        public Map()
        {

        }

        
    }

    public class AStar
    {
        /// <summary>
        /// UpDateMap writes the replacement into this object's fields, so the Map passed to the
        /// constructor is changed in place.
        /// </summary>
        Map map = null;
        Map Tempmap = null;

        bool NeedUpDateMap = false;
        Node startNode = null;
        Node endNode = null;
        /// <summary>
        /// lastNode is the goal node once StartFind reaches it, and stays null when the open list
        /// empties first; nodePool is the head of the recycled-node chain.
        /// </summary>
        Node lastNode = null;
        Node nodePool = null;
        /// <summary>
        /// 待测阶段
        /// </summary>
        List<Node> openList = null;
        /// <summary>
        /// 一定到得了的点阶段
        /// </summary>
        List<Node> closeList = null;
        /// <summary>
        /// 移动列表
        /// </summary>
        List<Node> moveList = null;
        //阻挡直线公式的K和B值
        private double lineK;
        /// <summary>
        /// SetLineKB stores the line as y = K·x + B when it is wider than tall, and as x = K·y + B
        /// otherwise; GetLineYOrX evaluates whichever form was stored.
        /// </summary>
        private double lineB;

        public AStar(Map map)
        {
            this.map = map;
            Initialize();
        }

        //初始化曾用参数
        public void Initialize()
        {

             // Starts with an empty pool and new lists; nodes held in the old lists are not
             // returned to the pool.
             nodePool= null;
             openList = new List<Node>();
             closeList = new List<Node>();
             moveList = new List<Node>();
        }

        /// <summary>
        /// Pops the pool head and cuts its link. A reused node keeps its old X, Y, G, H and F, so
        /// callers set every field they rely on.
        /// </summary>
        public Node GetNodeFromPool()
        {
            if (nodePool == null)
                return new Node();

            Node newNode = nodePool;
            newNode.Paraent = null;
            nodePool = nodePool.Paraent;

            return newNode;
        }

        /// <summary>
        /// Pushes the node by storing the old head in its Paraent, so the pool is a stack linked
        /// through that field.
        /// </summary>
        public void PutNodeToPool(Node aNode)
        {
            if (aNode == null)
            {
                return;
            }
            aNode.Paraent = null;
            aNode.Paraent = nodePool;
            nodePool = aNode;
        }

        /// <summary>
        /// 清除一个列表里的所有Node信息
        /// </summary>
        /// <param name="aList">要清除的列表</param>
        public void ClearList(List<Node> aList)
        {
            // Every node in the list goes back to the pool before the list is emptied.
            if (aList == null)
            {
                return;
            }
            if (aList.Count > 0)
            {
                for (int i = 0; i < aList.Count; i++)
                {
                    PutNodeToPool(aList[i]);
                }
                aList.Clear();
            }

        }

        /// <summary>
        /// 得到移动的列表
        /// </summary>
        public List<Node> MoveList
        {
            get { return moveList; }
            set { moveList = value; }
        }
        /// <summary>
        /// 关闭列表
        /// </summary>
        public List<Node> CloseList
        {
            get { return closeList; }
            set { closeList = value; }
        }

        /// <summary>
        /// With no route found, lastNode stays null and moveList ends up empty; it is also left
        /// empty when the goal cell is exactly 1.
        /// </summary>
        public void Find(Node start, Node end)
        {
            if (NeedUpDateMap)
                UpDateMap();
            startNode = start;
            endNode = end;

            //初始化，清除原有数据
            ClearList(openList);
            ClearList(closeList);
            ClearList(moveList);

            // The goal coordinates are used as array indices without a bounds check.
            if (map.MapData[(int)end.X, (int)end.Y] == 1)
            {
                return;
            }
            // The start has taken no steps (H = 0), so its F is just its Manhattan distance to the
            // goal.
            startNode.H = 0;
            SetFG(ref startNode);
            openList.Add(startNode);

            startNode.Paraent = null;
            lastNode = null;
            StartFind();

            GetMoveList();

            // A map queued by NewMap during the call is applied here instead of waiting for the
            // next Find.
            if (NeedUpDateMap)
                UpDateMap();
        }

        /// <summary>
        /// Only queues the new map; the search keeps using the current grid until Find copies the
        /// new one in.
        /// </summary>
        public void NewMap(Map Newmap)
        {
            Tempmap = Newmap;
            NeedUpDateMap = true;
        }

        /// <summary>
        /// Copies cell by cell into a freshly allocated array, so later edits to the queued map's
        /// array do not reach the search.
        /// </summary>
        private void UpDateMap()
        {
            map.Width = Tempmap.Width;
            map.Height = Tempmap.Height;
            map.MapData = new byte[map.Width, map.Height];
            for (int i = 0; i < map.Width; i++ )
            {
                for (int j = 0; j < map.Height; j++)
                {
                    map.MapData[i, j] = Tempmap.MapData[i, j];
                }
            }
            NeedUpDateMap = false;
        }

        /// <summary>
        /// 最后得到的参数用来生成Move列表
        /// </summary>
        private void GetMoveList()
        {
            // Follows parent links from the goal and inserts each node at the front, so the list
            // runs from start to goal; the start itself, which has a null parent, is left out.
            // Path nodes are taken off closeList, so clearing both lists does not pool the same
            // node twice.
            while (lastNode != null && lastNode.Paraent != null)
            {
                moveList.Insert(0, lastNode);
                closeList.Remove(lastNode);
                lastNode = lastNode.Paraent;
            }
            OptimizePath();
        }

        /// <summary>
        /// 根据节点和重点计算G
        /// </summary>
        /// <param name="node">开始点</param>

        private void SetFG(ref Node node)
        {
            // G is the Manhattan distance to the goal, H is the step count from the start (each
            // straight or diagonal move adds 1), and F = G + H. For a node three steps from the
            // start at (4,6) with the goal at (7,2): G = 3 + 4 = 7 and F = 10.
            node.G = (UInt16)(Math.Abs(endNode.X - node.X) + Math.Abs(endNode.Y - node.Y));
            node.F = (UInt16)(node.G + node.H);
        }

        /// <summary>
        /// 判断两点之间的格子是否可到达
        /// </summary>
        /// <param name="StartNode">起始点</param>
        /// <param name="EndNode">结束点</param>
        private bool IsCanGoto(Node StartNode, Node EndNode)
        {
            // Rejects cells that are off the grid or nonzero.
            if (EndNode.X < 0 || EndNode.X >= map.Width)
            {
                return false;
            }
            if (EndNode.Y < 0 || EndNode.Y >= map.Height)
            {
                return false;
            }

            if (map.MapData[EndNode.X, EndNode.Y] != 0)
            {
                return false;
            }

            // A straight move needs only the target cell to be free.
            if (StartNode.X == EndNode.X || StartNode.Y == EndNode.Y)
                return true;

            // A diagonal move also needs both orthogonally adjacent cells free, so the path cannot
            // cut a blocked corner; from (2,2) to (3,3), cells (3,2) and (2,3) must both be 0.
            if (map.MapData[EndNode.X, StartNode.Y] == 0 && map.MapData[StartNode.X, EndNode.Y] == 0)
                return true;

            return false;
        }


        /// <summary>
        /// 比较器（Sort函数用到）
        /// </summary>
        public static int Compare(Node Param1, Node Param2)
        {
            // Orders nodes by F only; ties have no fixed order because List.Sort is not stable.
            if (Param1.F > Param2.F)
            {
                return 1;
            }
            else if (Param1.F < Param2.F)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 开始搜索
        /// </summary>
        private void StartFind()
        {
            // Each pass sorts the open list, takes the lowest-F node, and stops if that node is
            // the goal. Otherwise it scores the node's eight neighbours and moves the node to the
            // closed list.
            while (openList.Count > 0)
            {
                //排序保证列表第一条数据为目前最优搜素点
                openList.Sort(Compare);
                Node currentNode = openList[0];
                //如果当前节点为目标节点，直接返回
                if (currentNode.X == endNode.X && currentNode.Y == endNode.Y)
                {
                    lastNode = currentNode;
                    break;
                }

                //将当前节点周围的所有节点放入数组
                Node[] allNode = new Node[8];

                #region 获得可以行走节点
                // Neighbours come in this order: up, left, down, right, then the four diagonals.
                // Each one costs one step more than currentNode, whether the move is straight or
                // diagonal.
                allNode[0] = GetNodeFromPool();
                allNode[0].X = currentNode.X;
                allNode[0].Y = (short)(currentNode.Y - 1);
                allNode[0].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[0]);

                allNode[1] = GetNodeFromPool();
                allNode[1].X = (short)(currentNode.X - 1);
                allNode[1].Y = currentNode.Y;
                allNode[1].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[1]);

                allNode[2] = GetNodeFromPool();
                allNode[2].X = currentNode.X;
                allNode[2].Y = (short)(currentNode.Y + 1);
                allNode[2].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[2]);

                allNode[3] = GetNodeFromPool();
                allNode[3].X = (short)(currentNode.X + 1);
                allNode[3].Y = currentNode.Y;
                allNode[3].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[3]);

                allNode[4] = GetNodeFromPool();
                allNode[4].X = (short)(currentNode.X - 1);
                allNode[4].Y = (short)(currentNode.Y - 1);
                allNode[4].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[4]);

                allNode[5] = GetNodeFromPool();
                allNode[5].X = (short)(currentNode.X - 1);
                allNode[5].Y = (short)(currentNode.Y + 1);
                allNode[5].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[5]);

                allNode[6] = GetNodeFromPool();
                allNode[6].X = (short)(currentNode.X + 1);
                allNode[6].Y = (short)(currentNode.Y - 1);
                allNode[6].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[6]);

                allNode[7] = GetNodeFromPool();
                allNode[7].X = (short)(currentNode.X + 1);
                allNode[7].Y = (short)(currentNode.Y + 1);
                allNode[7].H = (UInt16)(currentNode.H + 1);
                SetFG(ref allNode[7]);
                #endregion

                // Marks neighbours already handled by a match in the open or closed list, so they
                // are not added to the open list again.
                bool[] isDeleteNode = new bool[8];

                // A neighbour that cannot be reached is returned to the pool at once.
                for (int i = 0; i < 8; i++)
                {
                    //判断当前节点能否走通
                    if (IsCanGoto(currentNode, allNode[i]))
                    {
                        //在待测阶段
                        for (int j = 0; j < openList.Count; j++)
                        {
                            if (allNode[i].X == openList[j].X && allNode[i].Y == openList[j].Y)
                            {
                                // When a neighbour matches a position already open, it replaces
                                // the open node only if its F is lower; otherwise the new node is
                                // returned to the pool.
                                if (allNode[i].F < openList[j].F)
                                {
                                    PutNodeToPool(openList[j]);
                                    //数据重置
                                    openList[j] = allNode[i];
                                }
                                else
                                {
                                    PutNodeToPool(allNode[i]);
                                }
                                isDeleteNode[i] = true;
                            }
                        }

                        //不在等待阶段

                        if (isDeleteNode[i] == false)
                        {
                            //在关闭阶段
                            for (int j = 0; j < closeList.Count; j++)
                            {
                                if (allNode[i].X == closeList[j].X && allNode[i].Y == closeList[j].Y)
                                {
                                    // A cheaper path to a closed position reopens it with the new
                                    // node; a costlier one is returned to the pool.
                                    if (allNode[i].F < closeList[j].F)
                                    {
                                        closeList.Remove(closeList[j]);
                                        openList.Add(allNode[i]);
                                    }
                                    else
                                    {
                                        PutNodeToPool(allNode[i]);
                                    }
                                    isDeleteNode[i] = true;

                                }

                            }
                        }
                        
                        // Links the neighbour to currentNode so GetMoveList can walk back from the
                        // goal.
                        allNode[i].Paraent = currentNode;
                        if (isDeleteNode[i] == false)
                            openList.Add(allNode[i]);
                    }
                    else
                    {
                        PutNodeToPool(allNode[i]);
                    }
                }

                //分配已结束计算节点
                openList.Remove(currentNode);
                closeList.Add(currentNode);

            }

        }



        //得到直线的K与B值
        private void SetLineKB(Int16 x1, Int16 y1, Int16 x2, Int16 y2)
        {
            // Treats the axis with the larger span as the independent one, so the slope's
            // magnitude is at most 1 and the other coordinate changes by at most one cell per
            // step. For (0,0) to (4,2): K = 2/4 = 0.5 and B = 0, giving y = 0.5x.
            if (Math.Abs(x1 - x2) >= Math.Abs(y1 - y2))
            {
                lineK = (float)(y2 - y1) / (float)(x2 - x1);
                lineB = y2 - lineK * x2;
            }
            else
            {
                lineK = (float)(x2 - x1) / (float)(y2 - y1);
                lineB = (x2 - lineK * y2);
            }
        }

        //根据当前直线的k和b值及一个已知的int值得到另一个int值
        private Int16 GetLineYOrX(Int16 xOrY)
        {
            // The cast truncates toward zero: with K = 0.5 and B = 0, an input of 3 gives 1.5,
            // which is returned as 1.
            return (Int16)(lineK * xOrY + lineB);
        }

        //直线法判断两点之间是否可通过
        public bool CanPass(Int16 x1, Int16 y1, Int16 x2, Int16 y2)
        {
            // Only cells equal to 1 block here. Vertical and horizontal lines check every cell
            // between the ends, both ends included.
            bool isCanPass = true;
            if (x1 == x2)
            {
                Int16 minY = Math.Min(y1, y2);
                Int16 maxY = Math.Max(y1, y2);
                for (Int16 i = minY; i <= maxY; i++)
                {
                    if (map.MapData[x1,i] == 1)

                    {
                        isCanPass = false;
                        break;
                    }
                }
            }

            else if (y1 == y2)
            {
                Int16 minX = Math.Min(x1, x2);
                Int16 maxX = Math.Max(x1, x2);
                for (Int16 i = minX; i <= maxX; i++)
                {
                    if (map.MapData[i,y1] == 1)
                    {
                        isCanPass = false;
                        break;
                    }
                }
            }

            else
            {
                // Sloped line: walks the longer axis one cell at a time and computes the matching
                // coordinate on the line.
                SetLineKB(x1, y1, x2, y2);

                if (Math.Abs(x1 - x2) >= Math.Abs(y1 - y2))
                {
                    Int16 minX = Math.Min(x1, x2);
                    Int16 maxX = Math.Max(x1, x2);
                    for (Int16 i = minX; i <= maxX; i++)
                    {
                        Int16 tempY = GetLineYOrX(i);

                        // Also tests the cells on either side of the line across the shorter axis,
                        // so a line passing next to a wall counts as blocked; only those side
                        // cells are bounds-checked.
                        if (map.MapData[i,tempY] == 1 || (tempY > 0 && map.MapData[i,tempY - 1] == 1) || (tempY + 1 < map.Height && map.MapData[i,tempY + 1] == 1))
                        {
                            isCanPass = false;
                            break;
                        }
                    }
                }

                else
                {
                    Int16 minY = Math.Min(y1, y2);
                    Int16 maxY = Math.Max(y1, y2);
                    for (Int16 i = minY; i <= maxY; i++)
                    {
                        Int16 tempX = GetLineYOrX(i);

                        if (map.MapData[tempX,i] == 1 || (tempX + 1 < map.Width && map.MapData[tempX + 1,i] == 1) || (tempX > 0 && map.MapData[tempX - 1,i] == 1))
                        {
                            isCanPass = false;
                            break;
                        }
                    }
                }
            }

            return isCanPass;
        }


        //找到从后往前最后可以直接走到的那个点，并把中间的点去掉
        private void OptimizePath()
        {
            // The start is placed in front for the duration, so shortcuts can begin at it, and it
            // is removed again at the end.
            moveList.Insert(0, startNode);
            if (moveList.Count > 2)
            {
                // Working back from waypoint i, finds the earliest j at least two places before it
                // with a clear line, pools and removes everything between them, and continues from
                // just before j. For the path S,a,b,c with a clear line from S to c: j = 0, a and
                // b are removed, and after S is dropped only c remains.
                for (int i = moveList.Count - 1; i >= 2; i--)
                {
                    
                    for (int j = 0; j <= i - 2; j++)
                    {
                        if (CanPass(moveList[i].X, moveList[i].Y, moveList[j].X, moveList[j].Y))
                        {
                            for (int k = i - j; k > 1; k--)
                            {
                                PutNodeToPool(moveList[j + 1]);

                                moveList.RemoveAt(j + 1);
                            }
                            i = j;
                            break;
                        }
                    }
                }
            }
            moveList.RemoveAt(0);
        }

        private void NewOptimizePath()
        {
            // Forward variant: for each waypoint i, searches from the far end for the first j with
            // a clear line and removes the nodes in between.
            moveList.Insert(0, startNode);
            if (moveList.Count > 2)
            {
                for (int i = 0; i < moveList.Count - 2; i++)
                {

                    for (int j = moveList.Count - 1; j > 1; j--)
                    {
                        // Each point is passed to CanPass as (Y, X).
                        if (CanPass(moveList[i].Y, moveList[i].X, moveList[j].Y, moveList[j].X))
                        {
                            for (int k = i + 1; k < j; k++)
                            {
                                PutNodeToPool(moveList[i + 1]);

                                moveList.RemoveAt(i + 1);
                            }
                            i = j;
                            break;
                        }
                    }
                }
            }
            moveList.RemoveAt(0);
        }
    }
}
