// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit keeps the other result interfaces in
// src/SpellMaster-Android_/Assets/Scripts/Facebook/FacebookUnity/IResult.cs. IMobileFacebook names this one.

namespace Facebook.Unity
{
    public interface IAppInviteResult : IResult
    {
    }
}
