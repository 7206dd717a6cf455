namespace Facebook.Unity
{
    /// <summary>
    /// Enums for specifying HTTP methods.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is 0, so it is the default of an unset HttpMethod.
        /// </summary>
        GET,
        POST,
        DELETE,
    }
}
