/*
 * Models one page of magic stones as an 18-entry array of placed stones, where indices 0 to 14 are
 * base slots and 15 to 17 are a second group. Every page shares one static set of slot objects.
 * Reading MagicStoneSlots copies the page's stones into those shared slots only when a different
 * page object or index read them last. The shared slots therefore act as an editing view, and
 * SlotsChanged compares them back against the page. OpenSlots acts on the shared slots for all
 * pages, and the attribute text and byte export read through them.
 */
using System.Collections.Generic;

namespace UICache
{
    public class MagicStonesPage
    {
        /// <summary>
        /// Total slots per page; indices from baseStonesCount up to this value form the second
        /// group, 18 - 15 = 3 slots.
        /// </summary>
        const byte maxStonesCount = 18;
        const byte baseStonesCount = 15;

        private byte pageIndex;
        private string pageCaption;
        private MagicStone[] usedStones;
        /// <summary>
        /// One array for all pages, built in the static constructor with SlotIndex values 0 to 17.
        /// </summary>
        private static MagicStoneSlot[] magicStoneSlots;

        /// <summary>
        /// Together with lastPageOwner, records which page last filled magicStoneSlots. The owner
        /// starts as null, so the first read of MagicStoneSlots always copies.
        /// </summary>
        private static byte lastPage = 0;
        private static MagicStonesPage lastPageOwner = null;

        /// <summary>
        /// Set only through SetDefaultPageCaption and shared by every page without its own caption.
        /// </summary>
        private static string defaultPageName;

        public MagicStonesPage()
        {
            // Each entry starts null, which every member here treats as an empty slot.
            usedStones = new MagicStone[maxStonesCount];
        }

        static MagicStonesPage()
        {
            magicStoneSlots = new MagicStoneSlot[maxStonesCount];
            MagicStoneSlot slot = null;
            for (int i = 0; i < maxStonesCount; i++)
            {
                slot = new MagicStoneSlot();
                slot.SlotIndex = (byte)i;
                magicStoneSlots[i] = slot;
            }

            lastPage = 0;
        }

        public byte PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }

        public string PageCaption
        {
            get
            {
                // Builds the caption from the default name and a one-based index; with
                // defaultPageName "Page" and pageIndex 2 it returns "Page_3".
                if (string.IsNullOrEmpty( pageCaption))
                {
                    return string.Format("{0}_{1}", defaultPageName, (pageIndex+1).ToString());
                }
                return pageCaption;
            }
            set { pageCaption = value; }
        }


        /// <summary>
        /// True only when an open empty slot can take a stone from the bag: a base slot needs
        /// quality below 10 and a second-group slot needs quality above 10. Quality exactly 10
        /// counts for neither. It reads the shared slots' IsOpen together with this page's own
        /// stones.
        /// </summary>
        public bool IsHaveEmpty
        {
            get
            {
                if (MagicStoneCache.BagStones.Count <= 0)
                {
                    return false;
                }
                bool haveBaseSlot = false;
                bool haveUpSlot = false;

                bool haveBaseAttrStone = false;
                bool haveUpAttrStone = false;

                for (int i = 0; i < MagicStoneCache.BagStones.Count; i++)
                {
                    // This scan stops as soon as both kinds of stone have been seen.
                    if (!haveBaseAttrStone && MagicStoneCache.BagStones[i].Stone.Quality < 10)
                    {
                        haveBaseAttrStone = true;
                        if (haveUpAttrStone)
                        {
                            break;
                        }
                    }

                    if (!haveUpAttrStone && MagicStoneCache.BagStones[i].Stone.Quality > 10)
                    {
                        haveUpAttrStone = true;
                        if (haveBaseAttrStone)
                        {
                            break;
                        }
                    }
                }

                for (int i = 0; i < baseStonesCount; i++)
                {
                    if (magicStoneSlots[i].IsOpen && usedStones[i] == null)
                    {
                        haveBaseSlot = true;
                        break;
                    }
                }

                for (int i = baseStonesCount; i < maxStonesCount; i++)
                {
                    if (magicStoneSlots[i].IsOpen && usedStones[i] == null)
                    {
                        haveUpSlot = true;
                        break;
                    }
                }

                // Example: the bag holds only quality-12 stones, every base slot is filled and
                // slot 16 is open and empty, so (false && false) || (true && true) gives true.
                return (haveBaseSlot && haveBaseAttrStone) || (haveUpSlot && haveUpAttrStone);
            }
        }

        /// <summary>
        /// Returns the page's own array, so writes through it change the page directly.
        /// </summary>
        public MagicStone[] UsedStones
        {
            get { return usedStones; }
        }

        /// <summary>
        /// Lists placed stones in slot order with gaps dropped; stones in slots 0, 3 and 16 give a
        /// three-item list in that order.
        /// </summary>
        public List<MagicStone> UsedSerialStones
        {
            get
            {
                List<MagicStone> result = new List<MagicStone>(maxStonesCount);
                for (int i = 0; i < usedStones.Length; i++)
                {
                    if (usedStones[i] != null)
                    {
                        result.Add(usedStones[i]);
                    }
                }
                return result;
            }
        }

        public int UsedCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < usedStones.Length; i++)
                {
                    if (usedStones[i] != null)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public MagicStoneSlot[] MagicStoneSlots
        {
            get 
            {
                // Recopies only when another page object, or this page under a new index, read
                // last. Repeated reads by the same page keep edits made in the shared slots.
                if (lastPageOwner != this || lastPage != pageIndex)
                {
                    for (int i = 0; i < maxStonesCount; i++)
                    {
                        magicStoneSlots[i].Stone = usedStones[i];
                    }
                    lastPage = pageIndex;
                    lastPageOwner = this;
                }
               
                return magicStoneSlots;
            }
        }
        /// <summary>
        /// Compares the shared slots with != as they stand, without the recopy MagicStoneSlots
        /// performs, so the answer concerns this page only when it was the last to read
        /// MagicStoneSlots.
        /// </summary>
        public bool SlotsChanged
        {
            get
            {
                for (int i = 0; i < maxStonesCount; i++)
                {
                    if (magicStoneSlots[i].Stone != usedStones[i])
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        internal int MaxSlotsCount
        {
            get
            {
                return maxStonesCount;
            }
        }

        internal int BaseSlotsCount
        {
            get
            {
                return baseStonesCount;
            }
        }

        /// <summary>
        /// Sums NumericValue per AttributeType into fresh MagicStone copies and returns one text
        /// per distinct attribute. Two stones of one type with values 5 and 7 give a single entry
        /// built from 12.
        /// </summary>
        public List<string> PageAttributeText
        {
            get
            {

                Dictionary<byte, MagicStone> slotAttribute = new Dictionary<byte, MagicStone>();
                MagicStone newValue = null;
                foreach (MagicStoneSlot item in MagicStoneSlots)
                {
                    if (item == null || item.Stone == null)
                    {
                        continue;
                    }
                    if (slotAttribute.TryGetValue(item.Stone.AttributeType, out newValue))
                    {
                        // Only the copy is incremented; the stone in the slot keeps its own value.
                        newValue.NumericValue += item.Stone.NumericValue;
                    }
                    else
                    {
                        newValue = new MagicStone();
                        newValue.AttributeCacheText = item.Stone.AttributeCacheText;
                        newValue.AttributeType = item.Stone.AttributeType;
                        newValue.NumericValue = item.Stone.NumericValue;
                        slotAttribute.Add(newValue.AttributeType, newValue);
                    }
                }
                List<string> result = new List<string>(maxStonesCount);

                foreach (MagicStone item in slotAttribute.Values)
                {
                    result.Add(item.AttributeText);
                }

                return result;
            }
        }
        /// <summary>
        /// Exports 18 bytes in slot order from the shared slots, reading through MagicStoneSlots so
        /// this page's stones are copied in first if another page read last.
        /// </summary>
        public byte[] GetStones()
        {
            byte[] usedStone = new byte[maxStonesCount];
            for (int i = 0; i < maxStonesCount; i++)
            {
                if (MagicStoneSlots[i].Stone == null)
                {
                    usedStone[i] = 0;
                }
                else
                {
                    // The cast keeps the low 8 bits of the ID; an ID of 300 becomes 300 - 256 =
                    // 44.
                    usedStone[i] = (byte)MagicStoneSlots[i].Stone.ID;
                }
            }

            return usedStone;
        }

        /// <summary>
        /// Static, so it changes the shared slots seen by every page.
        /// </summary>
        public static void OpenSlots(byte limit)
        {
            for (int i = 0; i < magicStoneSlots.Length; i++)
            {
                magicStoneSlots[i].OpenSlot(limit);
            }
        }

        /// <summary>
        /// Static, so every page without its own caption uses this name in PageCaption.
        /// </summary>
        public static void SetDefaultPageCaption(string caption)
        {
            defaultPageName = caption;
        }
    }
}
