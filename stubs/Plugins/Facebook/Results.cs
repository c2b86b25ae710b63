// Stand-in for the Facebook SDK for Unity result types (IResult, ILoginResult, IGraphResult, ...) and AccessToken.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    // One result class answers every kind of call; RawResult is the JSON text the answer came from.
    internal sealed class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; private set; }
        /// <summary>
        /// Never set, so a result from this stub is never cancelled; the real SDK sets it when the
        /// user closes its dialog.
        /// </summary>
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public IList<object> ResultList { get; private set; }
        /// <summary>
        /// Always null in this stub, unlike the real SDK, which fills it when a Graph call answers
        /// with an image.
        /// </summary>
        public Texture2D Texture { get { return null; } }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }

        public FacebookResult(string rawResult)
        {
            RawResult = rawResult;
            object parsed = MiniJSON.Json.Deserialize(rawResult);
            ResultDictionary = parsed as Dictionary<string, object>;
            ResultList = parsed as List<object>;
        }

        public static FacebookResult Failed(string error)
        {
            var result = new FacebookResult("{\"error\":{\"message\":\"" + error.Replace("\"", "\\\"") + "\"}}");
            result.Error = error;
            return result;
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = new List<string>(permissions);
            LastRefresh = lastRefresh;
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime? LastRefresh { get; private set; }
    }
}
