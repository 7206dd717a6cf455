namespace Facebook.Unity.Mobile.Android
{
    using UnityEngine;

    /// <summary>
    /// Abstraction of AndroidJavaClass to help with unit testing.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// The generic overload takes no arguments; arguments go only through the void overload.
        /// </summary>
        T CallStatic<T>(string methodName);
        void CallStatic(string methodName, params object[] args);
    }
}
