/*
 * A plain data holder with short X and Y, ushort H, G and F, and a Paraent reference that chains
 * nodes together.
 */
namespace AStarSpace
{
    public class Node
    {
        public short X;
        public short Y;
        public ushort H;
        public ushort G;
        public ushort F;
        public Node Paraent;
    }
}
