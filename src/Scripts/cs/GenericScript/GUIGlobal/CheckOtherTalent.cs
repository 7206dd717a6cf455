/*
 * Orders talents by TalentIndex, so sorting a List of TalentBase arranges talents by ascending
 * index, with equal indexes treated as equal.
 */
namespace GUIGlobal
{
    using System;
    using UnityEngine;

    public class TalentBase : IComparable<TalentBase>
    {
        public int TalentID;
        public int TalentIconID;
        public int CurLearnTalentCount;
        public int TotalNeedTalentCount;
        public bool CurTalentState;
        public int PreIndex;
        public byte PreLevel;
        public byte PrePoints;
        public TalentType Type;
        public byte TalentIndex;
        public TalentBase()
        {
        }

        /// <summary>
        /// Gives 1, -1 or 0 from the TalentIndex comparison alone; the other fields play no part,
        /// and a null other throws.
        /// </summary>
        public int CompareTo(TalentBase other)
        {
            if (this.TalentIndex > other.TalentIndex)
            {
                return 1;
            }
            if (this.TalentIndex < other.TalentIndex)
            {
                return -1;
            }
            return 0;
        }
    }
}
