/*
 * Declares two hero voice enums; Leader aliases MainActor, both 0.
 */
namespace HeroVoiceSpace
{
    public enum HeroVoiceListenerType
    {
        MainActor,
        All,
        Leader = MainActor,
    }

    public enum HeroVoiceRandomType
    {
        All,
        Reject,
    }
}
