/*
 * Chooses whether a guild search matches by name (1) or by leader (2).
 */
namespace GUIGlobal
{
    public enum SearchFactionState
    {
        Search_FactionName = 1,
        Search_Leader = 2,
    }
}
