namespace Facebook.Unity
{
    /// <summary>
    /// Delegate to handle the initialization response.
    /// <see cref="Facebook.Unity.FB.Init"/> for usage.
    /// </summary>
    public delegate void InitDelegate();
}
