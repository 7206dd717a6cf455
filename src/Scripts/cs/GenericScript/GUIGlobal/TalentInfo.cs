/*
 * Models a talent page as three trees, each holding a spent-point count and 13 talent bytes. The
 * page constructor creates all three trees, so Trees[0] through Trees[2] are never null on a new
 * page.
 */
namespace GUIGlobal
{
    using UnityEngine;

    public class TalentTree
    {
        public byte UsePoint;
        public byte[] Talents = new byte[13];
        public TalentTree()
        {
        }
    }

    public class TalentPage
    {
        public byte UsePoint;
        public TalentTree[] Trees = new TalentTree[3];
        public TalentPage()
        {
            for (int i = 0; i < 3; i++)
            {
                this.Trees[i] = new TalentTree();
            }
        }
    }
}
