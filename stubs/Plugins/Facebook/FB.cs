// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): one stand-in user, Graph answers from a local table, no network; answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public static class FB
    {
        // The stand-in user every login signs in as.
        public static string UserId = "100000000000001";
        public static string UserTokenString = "stand-in-access-token";

        // Graph API answers: query (as passed to API) -> JSON result text. Unknown queries answer with an error.
        public static readonly Dictionary<string, string> GraphResults = new Dictionary<string, string>();

        // What the game sent.
        public static readonly List<GraphCall> GraphCalls = new List<GraphCall>();
        public static readonly List<Uri> SharedLinks = new List<Uri>();
        public static readonly List<string> FeedCaptions = new List<string>();
        public static readonly List<string> AppRequestMessages = new List<string>();
        public static int AppActivations;

        static int nextId = 1;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// In this stub onInitComplete runs inside this call, and onHideUnity and authResponse are
        /// ignored; the real SDK calls onInitComplete once its platform init has finished, and
        /// calls onHideUnity when its own screens cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            if (IsInitialized) AppActivations++;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            GraphCalls.Add(new GraphCall(query, method, formData));
            FacebookResult result;
            string json;
            if (!IsInitialized) result = FacebookResult.Failed(NotInitialized);
            else if (!GraphResults.TryGetValue(query, out json)) result = FacebookResult.Failed("Unknown Graph query: " + query);
            else result = new FacebookResult(json);
            if (callback != null) Answer(() => callback(result));
        }

        /// <summary>
        /// Title, description and photo are ignored and no dialog shows, so once initialized every
        /// share succeeds with a post id; the real SDK opens a share dialog that the user can
        /// cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Share(contentURL, callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            if (IsInitialized) FeedCaptions.Add(linkCaption);
            Share(link, callback);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            FacebookResult result;
            if (!IsInitialized) result = FacebookResult.Failed(NotInitialized);
            else
            {
                AppRequestMessages.Add(message);
                string requestId = (nextId++).ToString();
                result = new FacebookResult("{\"request\":\"" + requestId + "\"}");
                result.RequestID = requestId;
                result.To = to != null ? new List<string>(to) : new List<string>();
            }
            if (callback != null) Answer(() => callback(result));
        }

        static FacebookAnswers answers;

        // A fresh engine (Engine.Reset) drops the hidden object and the answers still queued on it.
        static void Answer(Action answer)
        {
            if (answers == null)
            {
                GameObject go = new GameObject("UnityFacebookSDKPlugin");
                UnityEngine.Object.DontDestroyOnLoad(go);
                answers = go.AddComponent<FacebookAnswers>();
            }
            answers.queued.Add(answer);
        }

        const string NotInitialized = "FB.Init() has not been called.";

        /// <summary>
        /// No login dialog opens and, once initialized, login never fails or cancels: every
        /// requested permission is granted and merged with those of any current token, while the
        /// real SDK lets the user decline permissions or cancel.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Answer(() => LoggedIn(permissions, callback));
        }

        static void LoggedIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FacebookResult result;
            if (!IsInitialized) result = FacebookResult.Failed(NotInitialized);
            else
            {
                var granted = new List<string>();
                if (AccessToken.CurrentAccessToken != null) granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
                if (permissions != null)
                    foreach (string p in permissions)
                        if (!granted.Contains(p)) granted.Add(p);
                AccessToken.CurrentAccessToken = new AccessToken(UserTokenString, UserId, DateTime.Now.AddDays(60), granted, DateTime.Now);
                result = new FacebookResult("{\"user_id\":\"" + UserId + "\",\"access_token\":\"" + UserTokenString + "\"}");
                result.AccessToken = AccessToken.CurrentAccessToken;
            }
            if (callback != null) callback(result);
        }

        static void Share(Uri link, FacebookDelegate<IShareResult> callback)
        {
            FacebookResult result;
            if (!IsInitialized) result = FacebookResult.Failed(NotInitialized);
            else
            {
                SharedLinks.Add(link);
                string postId = UserId + "_" + (nextId++);
                result = new FacebookResult("{\"id\":\"" + postId + "\"}");
                result.PostId = postId;
            }
            if (callback != null) Answer(() => callback(result));
        }
    }

    /// <summary>The SDK's hidden object: runs the answers queued by FB on the next engine frame.</summary>
    public class FacebookAnswers : MonoBehaviour
    {
        internal readonly List<Action> queued = new List<Action>();

        void Update()
        {
            Action[] due = queued.ToArray();
            queued.Clear();
            foreach (Action answer in due) answer();
        }
    }

    public sealed class GraphCall
    {
        public readonly string Query;
        public readonly HttpMethod Method;
        public readonly IDictionary<string, string> FormData;

        public GraphCall(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            Query = query;
            Method = method;
            FormData = formData;
        }
    }
}

namespace Facebook.Unity.Settings
{
    public static class FacebookSettings
    {
        public static string AppId { get; set; } = "0";
    }
}
