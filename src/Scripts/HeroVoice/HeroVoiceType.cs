namespace HeroVoiceSpace
{
    public enum HeroVoiceListenerType
    {
        MainActor,
        All,
    }

    public enum HeroVoiceRandomType
    {
        All,
        Reject,
    }
}
