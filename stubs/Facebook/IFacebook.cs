// Stands in for the Facebook SDK for Unity (Facebook.Unity); the first commit keeps some of its interfaces under
// src/Facebook/Unity/ (IMobileFacebook extends this one).
// What FB hands to the platform implementation; here the only implementation is NoFacebook (not logged in).

namespace Facebook.Unity
{
    using System;

    /// <summary>
    /// Declares only a few members; the SDK's IFacebook also covers login, logout, app requests,
    /// Graph API calls and app events.
    /// </summary>
    internal interface IFacebook
    {
        bool Initialized { get; }

        bool LoggedIn { get; }

        void Init(InitDelegate onInitComplete);

        void ActivateApp();

        void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback);

        void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback);

        void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback);
    }
}
