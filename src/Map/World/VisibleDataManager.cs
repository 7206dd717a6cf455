/*
 * Loads a packed visibility file and answers whether one map cell can see another. The file's
 * first byte is the maximum visible distance, and the remaining bytes hold one bit per mask entry.
 * PrepareLoadBitFromRaw starts the load, and OnBitLoadFinish unpacks the bits and sets Ready.
 * AssignData must run after that: it walks a per-cell byte map and gives each cell not marked 255
 * its own consecutive slice of bits. IsVisible and IsVisibleInCell then find the source cell's
 * mask and test the target's offset in it.
 */
using UnityEngine;
using System.Collections;
using BeldeTo;

namespace Game
{
    public static class VisibleDataManager
    {
        static float WorldScale = 0.2f;//世界到CellArray的换算比例
        static int CellWidth = 200;

        static FogOfWarSpace.CellVisibleData[] CellArray;
        static System.Collections.BitArray VisibleDataArray;

        static int mMaxVisibleDistance;
        public static int MaxVisibleDistance
        {
            get { return mMaxVisibleDistance; }
        }

        static int mCellVisibleDataSideLength;
        public static int CellVisibleDataSideLength
        {
            get { return mCellVisibleDataSideLength; }
        }

        static bool mReady = false;
        public static bool Ready
        {
            get { return mReady; }
        }

        public static void PrepareLoadBitFromRaw(string FileName)
        {
            mReady = false;
            // Ready stays false until the loader calls OnBitLoadFinish, so queries made in between
            // return false.
            FileLoader.PrepareLoadFile("SceneResource/SceneFile/" + FileName, OnBitLoadFinish);
        }

        static void OnBitLoadFinish(byte[] Bytes)
        {
            // For a first byte of 10 the mask side is 21, so each cell uses 441 bits.
            mMaxVisibleDistance = Bytes[0];
            mCellVisibleDataSideLength = mMaxVisibleDistance * 2 + 1;

            VisibleDataArray = new System.Collections.BitArray((Bytes.Length - 1) * 8);
            int CurrentBit = 0;

            for (int j = 1; j < Bytes.Length; j++)
            {
                byte BitFlag = 0x01;

                for (int i = 0; i < 8; i++)
                {
                    // Bits are read least significant first and are inverted, so a set bit means
                    // not visible. A byte 0x05 gives false, true, false, then five trues.
                    if ((Bytes[j] & BitFlag) > 0)
                    {
                        VisibleDataArray[CurrentBit] = false;
                    }
                    else
                    {
                        VisibleDataArray[CurrentBit] = true;
                    }
                    CurrentBit++;
                    BitFlag = (byte)(BitFlag << 1);
                }
            }

            mReady = true;
        }

        public static bool AssignData(byte[] DataArray, float ThisWorldScale, int ThisCellWidth, int ThisCellHeight)
        {
            if (!Ready || VisibleDataArray.Length <= 0)
            {
                Debug.LogWarning("Can't Assign Visible Data now, not Ready!");
                return false;
            }

            CellWidth = ThisCellWidth;
            WorldScale = ThisWorldScale;

            // There is one slot per map byte. Cells marked 255 keep a null slot, which
            // IsVisibleInCell reports as not visible. Masks are taken from the bit stream in cell
            // order, so the map must list cells in the same order as the file.
            CellArray = new FogOfWarSpace.CellVisibleData[DataArray.Length];

            int VisibleDataLength = (mMaxVisibleDistance * 2 + 1) * (mMaxVisibleDistance * 2 + 1);
            // One scratch array is refilled for every cell; this works because CellVisibleData
            // copies it.
            System.Collections.BitArray TempArray = new System.Collections.BitArray(VisibleDataLength);

            int CurrentIndex = 0;
            for (int i = 0; i < DataArray.Length; i++)
            {
                if (DataArray[i] != 255)//255为空障碍格
                {
                    for (int j = 0; j < VisibleDataLength; j++)
                    {
                        // Running out of bits aborts the assignment and clears Ready, leaving
                        // CellArray partly filled.
                        if (CurrentIndex >= VisibleDataArray.Length)
                        {
                            Debug.LogWarning("Index is Out of Range!");
                            mReady = false;
                            return false;
                        }
                        TempArray[j] = VisibleDataArray[CurrentIndex++];
                    }
                    CellArray[i] = new FogOfWarSpace.CellVisibleData(TempArray);
                }
            }
            return true;
        }
        public static void CalculateVisibleData(int MaxVisibleDistance)
        {

        }

        public static void Clear()
        {
            CellArray = null;
            VisibleDataArray = null;
            mReady = false;
        }
        public static bool IsVisible(Vector3 Source, Vector3 Target)
        {
            // World x and y are scaled and then truncated toward zero. With WorldScale 0.2, x =
            // 12.7 becomes cell 2.
            Source *= WorldScale;
            Target *= WorldScale;
            return IsVisibleInCell((int)(Source.x), (int)(Source.y), (int)(Target.x), (int)(Target.y));
        }
        public static bool IsVisibleInCell(int SourceX, int SourceY, int TargetX, int TargetY)
        {
            if (!mReady)
            {
                return false;
            }

            // The index is row-major using the CellWidth set by AssignData, so with width 200,
            // cell (3,2) is 403. Only the combined index is range-checked.
            int SourceIndex = SourceY * CellWidth + SourceX;
            if (SourceIndex < 0 || SourceIndex >= CellArray.Length)
            {
                Debug.LogWarning("Index is out of Range!");
                return false;
            }

            FogOfWarSpace.CellVisibleData TempVisibleData = CellArray[SourceIndex];
            if( TempVisibleData == null )
            {
                return false;
            }
            return TempVisibleData.IsVisible(TargetX - SourceX, TargetY - SourceY);
        }
    }
}
