/*
 * Holds one precomputed visibility mask for a single source cell. The mask is a square grid of
 * bits with side CellVisibleDataSideLength, centred on that cell and stored row by row, and
 * IsVisible queries it by relative offset.
 */
using System.Collections;
using BeldeTo;
using System;

namespace FogOfWarSpace
{
    //小物件可见信息
    public class CellVisibleData
    {
        System.Collections.BitArray VisibleDataArray;
        public int DataLength
        {
            get { return VisibleDataArray.Length; }
        }

        int TempIndex;

        public CellVisibleData(System.Collections.BitArray DataArray)
        {
            // The BitArray copy constructor copies the bits, so the caller can keep reusing its
            // own buffer.
            VisibleDataArray = new System.Collections.BitArray(DataArray);
        }

        /// <summary>
        /// 相对偏移(PosX, PosY)处的格子是否可见。
        /// </summary>
        public bool IsVisible(int PosX, int PosY)
        {
            // Offsets are shifted so the source sits at the centre. With MaxVisibleDistance 10 the
            // side is 21, offset (0,0) maps to 10*21+10 = 220, and (-10,-10) maps to 0.
            int Column = PosX + Game.VisibleDataManager.MaxVisibleDistance;
            int Row = PosY + Game.VisibleDataManager.MaxVisibleDistance;
            if (Column < 0 || Column >= Game.VisibleDataManager.CellVisibleDataSideLength || Row < 0 || Row >= Game.VisibleDataManager.CellVisibleDataSideLength)
            {
                return false;
            }
            TempIndex = Row * Game.VisibleDataManager.CellVisibleDataSideLength + Column;
            return IsVisible(TempIndex);
        }

        public bool IsVisible(int Index)
        {
            if (Index >= 0 && Index < DataLength)
            {
                return VisibleDataArray[Index];
            }
            return false;
        }
    }
}
