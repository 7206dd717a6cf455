/*
 * Tallies surrender votes, and each byte count can only range from 0 to 255.
 */
namespace GUIGlobal
{
    public struct SurrenderInfo
    {
        public byte AgreeCount;
        public byte RefuseCount;
    }
}
