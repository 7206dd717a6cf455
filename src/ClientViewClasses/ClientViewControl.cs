/*
 * Enum of view control states: none, begin, pause or end.
 */
namespace ClientViewClasses
{
    public enum ViewControlMode
    {
        None = 0,
        Begin = 1,
        Pause = 2,
        End = 3,
    }
}
