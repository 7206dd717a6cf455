// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit keeps the other result interfaces in
// src/Facebook/Unity/IResult.cs. IMobileFacebook names this one.

namespace Facebook.Unity
{
    public interface IAppInviteResult : IResult
    {
    }
}
