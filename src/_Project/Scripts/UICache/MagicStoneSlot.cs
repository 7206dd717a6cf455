/*
 * Holds one formula slot: its stone, its index and whether it is open. The slot opens when
 * OpenSlot gets a level at or above the level limit. The two description texts are static, so
 * every slot shares them.
 */
using UnityEngine;

namespace UICache
{
    /// <summary>
    /// 魔法石槽位信息。
    /// </summary>
    public class MagicStoneSlot
    {
        private bool mIsOpen;
        /// <summary>
        /// Minimum level set from the slot data file; until then it is 0, so OpenSlot opens the
        /// slot at any level.
        /// </summary>
        private byte mLevelLimit;
        private MagicStone mStone;
        private byte mSlotIndex;

        /// <summary>
        /// Shared by all slots and set by LoadStonesDescribeFromString; both stay null until that
        /// runs.
        /// </summary>
        private static string mOpenDescribe;
        private static string mCloseDescribe;

        public MagicStoneSlot()
        {
        }

        /// <summary>
        /// 获取当前槽位是否开启。
        /// </summary>
        public bool IsOpen
        {
            get { return mIsOpen; }
        }

        /// <summary>
        /// 获取或设定当前槽位所镶嵌魔法石。
        /// </summary>
        public MagicStone Stone
        {
            get { return mStone; }
            set
            {
                if (mStone != value)
                {
                    mStone = value;
                }
            }
        }

        /// <summary>
        /// 获取或设定槽位索引。
        /// </summary>
        public byte SlotIndex
        {
            get { return mSlotIndex; }
            set
            {
                if (mSlotIndex != value)
                {
                    mSlotIndex = value;
                }
            }
        }

        /// <summary>
        /// 获取开启或关闭的信息。
        /// </summary>
        public string OpenInfoDescribe
        {
            get
            {
                // The closed text is a format string whose {0} is replaced by the level limit.
                // Example: a limit of 15 puts 15 in place of {0}.
                if (mIsOpen)
                    return mOpenDescribe;
                else
                    return string.Format(mCloseDescribe, mLevelLimit);
            }
        }

        /// <summary>
        /// 设定槽位开启描述。
        /// </summary>
        /// <param name="describe">描述。</param>
        public static void SetOpenDescribe(string describe)
        {
            mOpenDescribe = describe;
        }

        /// <summary>
        /// 设定槽位关闭描述。
        /// </summary>
        /// <param name="describe">描述。</param>
        public static void SetCloseDescribe(string describe)
        {
            mCloseDescribe = describe;
        }

        /// <summary>
        /// 设定槽位开启条件。
        /// </summary>
        /// <param name="levelLimit">开启条件（英雄最低等级）。</param>
        public void SetLevelLimit(byte levelLimit)
        {
            mLevelLimit = levelLimit;
        }

        /// <summary>
        /// 开启或设定当前槽位的开启状态。
        /// </summary>
        /// <param name="levelLimit">当前玩家（或英雄）的等级。</param>
        public void OpenSlot(byte levelLimit)
        {
            // Recomputes the state on every call, so a lower level closes the slot again. Example:
            // limit 10 opens at level 10 and closes at level 9.
            if (mLevelLimit <= levelLimit)
            {
                mIsOpen = true;
            }
            else
                mIsOpen = false;
        }
    }
}
