namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Abstraction for extended functionality on iOS and Android.
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        /// <summary>
        /// Indicates how the Share Dialog should be shown.
        /// </summary>
        ShareDialogMode ShareDialogMode
        {
            // Both accessors are required, so an implementation cannot expose the mode as
            // read-only.
            get;
            set;
        }

        /// <summary>
        /// Calls the native dialog to show an app invite ad with an optional deferred deep link.
        /// </summary>
        /// <param name="appLinkUrl">The url that the newly installed app will use as its deep link.</param>
        /// <param name="previewImageUrl">The optional preview image that will be shown in the dialog.</param>
        /// <param name="callback">Callback invoked with the result of the dialog.</param>
        void AppInvite(System.Uri appLinkUrl, System.Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback);

        /// <summary>
        /// Gets the deferred application link data from server.
        /// </summary>
        /// <param name="callback">The callback to be invoked once the data has been fetched and stored in the Dictionary.</param>
        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
