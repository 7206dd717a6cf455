/*
 * Tracks dynamic movement barriers in a static list and tests whether a move between two points is
 * blocked. Barriers are added and removed by integer ID, and a move is allowed only when every
 * barrier allows it. Shape 0 is a circle that can be left but not entered; shape 1 blocks crossing
 * its boundary in either direction; any other shape never blocks. Distances are full 3D, height
 * included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine
{
    /// <summary> 动态障碍管理器 </summary>
    public static class DynamicBarrierManager
    {
        /// <summary> 动态障碍点列表 </summary>
        private static List<DynamicBarrierPoint> DynamicBarrierList = new List<DynamicBarrierPoint>();
        /// <summary> 动态障碍物类 </summary>
        private struct DynamicBarrierPoint
        {
            /// <summary> 动态障碍点ID </summary>
            public int ID;
            /// <summary> 动态障碍点位置 </summary>
            public Vector3 Position;
            /// <summary> 动态障碍形状 </summary>
            public byte BarrierShape;
            /// <summary> 动态障碍范围 </summary>
            public float Range;

        }

        /// <summary> 添加障碍点 </summary>
        public static void AddBarrierPoint(int ID, Vector3 Position, byte BarrierShape, float Range)
        {
            DynamicBarrierPoint newBarrierPoint;
            newBarrierPoint = new DynamicBarrierPoint();
            newBarrierPoint.ID = ID;
            newBarrierPoint.Position = Position;
            newBarrierPoint.BarrierShape = BarrierShape;
            newBarrierPoint.Range = Range;
            // IDs are not checked, so adding an existing ID stores a second point.
            DynamicBarrierList.Add(newBarrierPoint);
        }
        /// <summary> 移除障碍点 </summary> 
        public static void RemoveBarrierPoint(int ID)
        {
            // Only the first point with a matching ID is removed; an unknown ID does nothing.
            for (int i = 0; i < DynamicBarrierList.Count; i++)
            {
                if (DynamicBarrierList[i].ID == ID)
                {
                    DynamicBarrierList.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary> 判断是否可以移动 </summary>
        /// <param name="FormPos">起点位置</param>
        /// <param name="ToPos">终点位置</param>
        public static bool CanMove(Vector3 FormPos, Vector3 ToPos)
        {
            for (int i = 0; i < DynamicBarrierList.Count; i++)
            {
                // Stops at the first blocking barrier. An empty list allows every move.
                if (!CanMoveByThisBarrierPoint(DynamicBarrierList[i], FormPos, ToPos))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> 指定障碍物来判断是否可以移动 </summary>
        /// <param name="ThisPoint">障碍物</param>
        /// <param name="FormPos">起点位置</param>
        /// <param name="ToPos">终点位置</param>
        private static bool CanMoveByThisBarrierPoint(DynamicBarrierPoint ThisPoint, Vector3 FormPos, Vector3 ToPos)
        {
            // Only the two endpoints are tested, so a move that passes through a circle without
            // ending inside it is allowed.
            float fromDistance = Vector3.Distance(ThisPoint.Position, FormPos);
            float toDistance = Vector3.Distance(ThisPoint.Position, ToPos);

            switch (ThisPoint.BarrierShape)
            {
                case 0: //圆形障碍
                    // Example: with range 5, starting 7 away and ending 4 away enters the circle
                    // and is blocked. Starting 3 away and ending 6 away leaves it and is allowed.
                    if (fromDistance > ThisPoint.Range && toDistance <= ThisPoint.Range)
                        return false;
                    break;
                case 1: //环形障碍
                    // Here that 3-to-6 move is blocked too, as is any move with exactly one
                    // endpoint inside the range. Moves wholly inside or wholly outside pass.
                    if (fromDistance <= ThisPoint.Range && toDistance > ThisPoint.Range || fromDistance > ThisPoint.Range && toDistance <= ThisPoint.Range)
                        return false;
                    break;
            }
            return true;
        }
    }
}
