/*
 * Declares the result interfaces passed to Facebook SDK callbacks. IResult carries the error, the
 * raw text, a parsed dictionary and a cancelled flag. Each derived interface adds the fields of
 * one kind of call, such as login, share, app request, graph, group creation or app link.
 * FacebookDelegate<T> is constrained to IResult, so every callback can read those common members,
 * and IInternalResult adds a callback id visible only inside the assembly.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Delegate for callbacks that consume <see cref="Facebook.Unity.IResult"/>
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }

        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    /// <summary>
    /// Result interface for login. Used in login callback. <see cref="Facebook.Unity.FacebookDelegate"/>
    /// </summary>
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
