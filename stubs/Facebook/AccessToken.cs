// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit keeps some of its interfaces under
// src/Facebook/Unity/, and ILoginResult names this type.
// This build has no Facebook sign-in, so no token is ever made; nothing reads its members.

namespace Facebook.Unity
{
    /// <summary>
    /// Empty in this stub, unlike the SDK's AccessToken, which carries the token data.
    /// </summary>
    public class AccessToken
    {
    }
}
