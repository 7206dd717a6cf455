namespace Facebook.Unity
{
    /// <summary>
    /// Delegate to handle the hide unity responses
    /// <see cref="Facebook.Unity.FB.SetHideUnityDelegate"/>
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
