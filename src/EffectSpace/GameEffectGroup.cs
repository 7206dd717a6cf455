/*
 * Holds one effect group: an integer ID and an ordered list of integer effect entries.
 */
using System.Collections.Generic;

namespace EffectSpace
{
    /// <summary>效果组</summary>
    public class TEffectGroup
    {
        public int ID;
        public List<int> Effects = new List<int>();
    }
}
