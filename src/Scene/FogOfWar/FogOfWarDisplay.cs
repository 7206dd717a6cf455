/*
 * Viewer records a temporary reveal point: a cell position, an ID made from that position, and a
 * lifetime that the manager counts down. FogCell holds one fog cell's alpha and eases it toward 0
 * when visible or toward the manager's CoverColor when hidden. Setting Visible picks the new
 * target and flags the cell, and Update moves the alpha on each call until it arrives. Changed is
 * a per-pass mark that the manager sets and reads, and Update clears it.
 */
using UnityEngine;


namespace FogOfWarSpace
{
    //迷雾视野观察者
    public class Viewer
    {
        public int ID;
        public int CellX;
        public int CellY;
        public float LifeTime;

        public Viewer(int x, int y)
        {
            CellX = x;
            CellY = y;
            // The ID is row-major using BlockManager.CellWidth, so with width 120, cell (5,2) gets
            // 245. ViewerHide finds viewers with the same formula.
            ID = CellY * BlockManager.CellWidth + CellX;
        }
    }

    public class FogCell
    {
        public bool Changed;

        private bool NeedUpdate = true;
        private bool mVisible = true;
        Vector2 mPosition;
        public float mAlpha;
        float mTargetAlpha;

        int LastUpdateFrame = 0;

        public FogCell(int x, int z)
        {
            mPosition = new Vector2(x, z);
        }

        public bool Visible
        {
            set
            {
                // Only a real change resets the target. The hidden target reads CoverColor from
                // the shared manager at that moment, so ShardManager must be set.
                if (mVisible != value)
                {
                    if (value)
                    {
                        mTargetAlpha = 0;
                    }
                    else
                    {
                        mTargetAlpha = FogOfWarManager.ShardManager.CoverColor;
                    }
                    mVisible = value;
                    NeedUpdate = true;
                }
            }
            get
            {
                return mVisible;
            }
        }

        public Vector2 Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;
            }
        }

        public float Alpha
        {
            get
            {
                return mAlpha;
            }
        }

        public float TargetAlpha
        {
            get
            {
                return mTargetAlpha;
            }
        }

        public void Initialize(float DefaultAlpha)
        {
            mAlpha = DefaultAlpha;
            NeedUpdate = true;
            mVisible = false;
        }

        /// <summary>
        /// Snaps both alpha and target to the end value for the current state, so a new CoverColor
        /// shows at once without a fade.
        /// </summary>
        public void Refresh()
        {
            if (mVisible)
            {
                mAlpha = 0.0f;
                mTargetAlpha = 0f;
            }
            else
            {
                mAlpha = FogOfWarManager.ShardManager.CoverColor;
                mTargetAlpha = FogOfWarManager.ShardManager.CoverColor;
            }
            NeedUpdate = true;
        }
        public void Update(int frameCnt, float DeltaTime, float CoverSpeed, float CoverColor)
        {
            Changed = false;
            if (NeedUpdate)
            {
                // When the previous frame had no Update call, the alpha jumps straight to the
                // target. For example, after a call on frame 10, a call on frame 12 snaps while a
                // call on frame 11 fades.
                if (frameCnt - LastUpdateFrame > 1)
                {
                    mAlpha = mTargetAlpha;
                    NeedUpdate = false;
                }
                else
                {
                    if (mVisible)
                    {
                        // With CoverSpeed 1.2 and a 0.05 s frame, the alpha moves 0.06 per call,
                        // so a fade from 0.5 to 0 takes 9 calls.
                        mAlpha -= CoverSpeed * DeltaTime;
                        if (mAlpha <= 0.0f)
                        {
                            mAlpha = 0.0f;
                            NeedUpdate = false;
                        }
                    }
                    else
                    {
                        mAlpha += CoverSpeed * DeltaTime;
                        if (mAlpha >= CoverColor)
                        {
                            mAlpha = CoverColor;
                            NeedUpdate = false;
                        }
                    }
                }
            }
            LastUpdateFrame = frameCnt;
        }
    }
}
