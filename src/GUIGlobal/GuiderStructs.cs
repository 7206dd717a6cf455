/*
 * Enum of guider hint kinds: None, ClickFm or ClickScreen, valued 0 to 2.
 */
namespace GUIGlobal
{
    public enum GuiderHintType
    {
        None = 0,
        ClickFm = 1,
        ClickScreen = 2,
    }
}
