/*
 * Plain holder pairing a MagicStone with a count and a new flag.
 */
namespace UICache
{
    public class CountMagicStone
    {
        public MagicStone Stone;
        public int Count;
        public bool IsNew;
    }
}
