// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit's IMobileFacebookCallbackHandler
// (src/SpellMaster-Android_/Assets/Scripts/Facebook/FacebookUnity/Mobile/) extends it. Nothing calls its members.

namespace Facebook.Unity
{
    internal interface IFacebookCallbackHandler
    {
    }
}
