/*
 * Holds a catalog consumable's category bytes and description. CompareTo orders consumables by
 * Class, then Type, then the ID inherited from BaseObject, each ascending.
 */
using UnityEngine;
using System;
using UICache;

namespace UICache
{
    /// <summary>
    /// 商城物品
    /// </summary>
    public class HallConsum : BaseObject, IComparable<HallConsum> 
    {
        public byte Class;
        public byte Type;
        public string Describe;

        public HallConsum() { }

        /// <summary>
        /// A null other makes this instance compare greater, so nulls sort first. Entries equal in
        /// Class, Type and ID compare as 0.
        /// </summary>
        public int CompareTo(HallConsum other)
        {
            if (other == null) {
                return 1;
            }
            if (this.Class > other.Class) {
                return 1;
            }
            else if (this.Class < other.Class) {
                return -1;
            }

            if (this.Type > other.Type) {
                return 1;
            }
            else if (this.Type < other.Type) {
                return -1;
            }

            if (this.ID > other.ID) {
                return 1;
            }
            else if (this.ID < other.ID) {
                return -1;
            }

            return 0;
        }
    }
}
