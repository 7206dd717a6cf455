// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit's IMobileFacebookCallbackHandler
// (src/Facebook/Unity/Mobile/) extends it. Nothing calls its members.

namespace Facebook.Unity
{
    /// <summary>
    /// Empty in this stub; the SDK's version declares callbacks such as OnInitComplete and
    /// OnLoginComplete.
    /// </summary>
    internal interface IFacebookCallbackHandler
    {
    }
}
