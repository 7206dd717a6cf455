/*
 * Team member data, where MatchingType is a raw byte, not the MatchingType enum.
 */
using Game;
namespace GUIGlobal
{
    public struct TeamMember
    {
        public string PlayerName;
        public ushort FaceID;
        public byte Level;
        public ushort WinCount;
        public byte MatchingType;
    }
}
