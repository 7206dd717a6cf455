// Stands in for the Facebook SDK for Unity (Facebook.Unity): the FB entry point that FaceBookSDK.cs calls.
// A sign-in service with no Facebook behind it: Init completes (IsInitialized true, its callback is called),
// nobody is ever logged in, and every share or app invite dialog ends cancelled through the callback the caller passes.

namespace Facebook.Unity
{
    using System;
    using System.Collections.Generic;

    public static class FB
    {
        private static IFacebook facebook = new NoFacebook();

        public static bool IsInitialized
        {
            get { return facebook.Initialized; }
        }

        public static bool IsLoggedIn
        {
            get { return facebook.LoggedIn; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            facebook.Init(onInitComplete);
        }

        public static void ActivateApp()
        {
            facebook.ActivateApp();
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            facebook.ShareLink(contentURL, contentTitle, contentDescription, photoURL, callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            facebook.FeedShare(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, callback);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                facebook.AppInvite(appLinkUrl, previewImageUrl, callback);
            }
        }
    }

    /// <summary>
    /// The Facebook of this build: initialises, never logs anyone in, and cancels every dialog.
    /// </summary>
    internal class NoFacebook : IFacebook
    {
        private bool initialized;

        public bool Initialized
        {
            get { return initialized; }
        }

        public bool LoggedIn
        {
            get { return false; }
        }

        public void Init(InitDelegate onInitComplete)
        {
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public void ActivateApp()
        {
        }

        public void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (callback != null)
            {
                callback(new CancelledResult());
            }
        }

        public void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            if (callback != null)
            {
                callback(new CancelledResult());
            }
        }

        public void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
        {
            if (callback != null)
            {
                callback(new CancelledResult());
            }
        }
    }

    /// <summary>
    /// The answer to a share or app invite dialog when nobody is logged in: cancelled, with no post.
    /// </summary>
    internal class CancelledResult : IShareResult, IAppInviteResult
    {
        public string PostId => null;                                // IShareResult's, IResult's: nobody reads them
        public IDictionary<string, object> ResultDictionary => null;

        public string Error
        {
            get { return null; }
        }

        public string RawResult
        {
            get { return "{\"cancelled\":true}"; }
        }

        public bool Cancelled
        {
            get { return true; }
        }
    }
}
