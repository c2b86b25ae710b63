/*
 * Connects the game to Facebook and to the game server. Awake keeps one persistent manager and
 * starts Facebook initialisation, and a session that is already logged in gets its user fetched.
 * Login, then GetCurrentUserInfo, fill currentFacebookUser, which the score methods need before
 * they reach the server through coroutines run on the singleton instance. Achievement fetches fill
 * publishedAchievementIds, which the unpublished and completed checks compare against
 * AchievementManager's data. LogOut clears both the user and the ids. Pictures fetched from the
 * Graph API stay in a static cache until DestroyCachedPictureTexture removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using MiniJSON;

/// <summary>
/// Facebook sign-in, achievements and profile pictures through the Graph API; the leaderboards through the
/// game server's routes, under the signed-in Facebook user. Every
/// request answers through its static event (or callback); a failed request answers with false
/// or a null list.
/// </summary>
public class FacebookGameServicesManager : Singleton<FacebookGameServicesManager>
{
    /// <summary>
    /// The user query asks only for id and name, the two fields GetCurrentUserInfo reads.
    /// </summary>
    private const string UserInfoQuery = "/me?fields=id,name";
    private const string UserAchievementsQuery = "/me/achievements";
    /// <summary>
    /// LoadUserPicture puts the user id in place of {0}, so each picture comes back as a 128 by 128
    /// square.
    /// </summary>
    private const string UserPictureQueryFormat = "/{0}/picture?type=square&width=128&height=128";

    /// <summary>
    /// Passed to FB.LogInWithReadPermissions in Login.
    /// </summary>
    private static readonly string[] ReadPermissions = { "public_profile", "user_friends" };

    /// <summary>
    /// The events are static, so a subscriber stays attached across scene loads until it removes
    /// itself. Each Raise helper checks for null, so raising an event with no subscriber does
    /// nothing.
    /// </summary>
    public static event Action<bool> LoginCompletedEvent;
    public static event Action<FacebookUser> UserInfoLoadedEvent;
    public static event Action<bool> PostScoreCompletedEvent;
    public static event Action<List<ScoreInfo>> GetScoresCompletedEvent;
    public static event Action<List<FacebookAchievement>> GetUserAchievementsCompletedEvent;
    public static event Action<bool, string> PostUserAchievementCompletedEvent;

    /// <summary>
    /// Set by GetCurrentUserInfo, even to null after a failed fetch, and cleared by LogOut. The
    /// score methods refuse to run while it is null.
    /// </summary>
    public static FacebookUser currentFacebookUser { get; private set; }

    /// <summary>
    /// Graph ids of the achievements the user has on Facebook; null until they are fetched.
    /// </summary>
    private static List<string> publishedAchievementIds;

    /// <summary>
    /// Keyed by Facebook user id. A second load for the same id overwrites the entry and leaves the
    /// earlier texture to whoever holds it.
    /// </summary>
    private static Dictionary<string, Texture2D> pictureCache = new Dictionary<string, Texture2D>();

    private void Awake()
    {
        // A duplicate manager from a reloaded scene removes itself and keeps the first one.
        if (Singleton<FacebookGameServicesManager>.instance != null && Singleton<FacebookGameServicesManager>.instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Keeping the manager across scene loads keeps the coroutines started by RequestGameServer
        // running.
        DontDestroyOnLoad(gameObject);

        // When a manager starts after Facebook is already initialised, Init is skipped and
        // OnInitCompleted does not run.
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitCompleted);
        }
    }

    private static void OnInitCompleted()
    {
        // A session kept from an earlier run needs its user info again.
        if (FB.IsLoggedIn && currentFacebookUser == null)
        {
            GetCurrentUserInfo();
        }
    }

    #region Login

    /// <summary>
    /// Short-circuit order means FB.IsLoggedIn is read only once initialisation has finished.
    /// </summary>
    public static bool IsLoggedIn()
    {
        return FB.IsInitialized && FB.IsLoggedIn;
    }

    /// <summary>
    /// Falls back to the access token's user id, so an id is available right after login, before
    /// the user info arrives. Returns null when there is neither a loaded user nor a token.
    /// </summary>
    public static string GetUserId()
    {
        if (currentFacebookUser != null)
        {
            return currentFacebookUser.id;
        }

        return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : null;
    }

    /// <summary>
    /// Raises LoginCompletedEvent; on success the user info is fetched next and raises
    /// UserInfoLoadedEvent.
    /// </summary>
    public static void Login()
    {
        FB.LogInWithReadPermissions(ReadPermissions, result =>
        {
            // An errored or cancelled result fails. So does one that leaves no session.
            bool succeeded = IsSucceeded(result) && FB.IsLoggedIn;

            if (LoginCompletedEvent != null)
            {
                LoginCompletedEvent(succeeded);
            }

            if (succeeded)
            {
                // The fetch starts only after the LoginCompletedEvent handlers have run, so those
                // handlers still see the previous currentFacebookUser (null on a first login).
                GetCurrentUserInfo();
            }
        });
    }

    /// <summary>
    /// With the ids cleared, GetUnpublishedUserAchievements returns null until achievements are
    /// fetched again. The picture cache is kept.
    /// </summary>
    public static void LogOut()
    {
        FB.LogOut();
        currentFacebookUser = null;
        publishedAchievementIds = null;
    }

    /// <summary>
    /// UserInfoLoadedEvent carries the user, or null when the request failed.
    /// </summary>
    public static void GetCurrentUserInfo()
    {
        FB.API(UserInfoQuery, HttpMethod.GET, result =>
        {
            FacebookUser user = null;

            if (IsSucceeded(result) && result.ResultDictionary != null)
            {
                user = new FacebookUser();
                // GetString gives null for a missing field, so id or name may be null.
                user.id = GetString(result.ResultDictionary, "id");
                user.name = GetString(result.ResultDictionary, "name");
            }

            // Assigned even on failure, so a failed refresh drops a user loaded earlier.
            currentFacebookUser = user;

            if (UserInfoLoadedEvent != null)
            {
                UserInfoLoadedEvent(user);
            }
        });
    }

    #endregion

    #region Scores

    public static void PostScore(int score, LeaderboardType leaderboardType)
    {
        if (!IsUserInfoLoaded())
        {
            // Fails synchronously, so PostScoreCompletedEvent fires before this method returns.
            RaisePostScoreCompleted(false);
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", currentFacebookUser.id);
        form.AddField("user_name", currentFacebookUser.name);
        form.AddField("score", score.ToString());

        PostScore(GameServerAPI.PostScoreUrl, form);
    }

    public static void PostArenaScore(CharacterId characterId, ArenaId arenaId, int playerLevel, int score)
    {
        if (!IsUserInfoLoaded())
        {
            RaisePostScoreCompleted(false);
            return;
        }

        // Id and name are URL-escaped before they go into the route. The enums and ints use their
        // default ToString. No form is passed.
        PostScore(string.Format(GameServerAPI.PostArenaScoreUrlFormat, WWW.EscapeURL(currentFacebookUser.id), WWW.EscapeURL(currentFacebookUser.name),
            characterId, arenaId, playerLevel, score), null);
    }

    private static void PostScore(string url, WWWForm form)
    {
        // Any answer from the server counts as success; its body is ignored.
        RequestGameServer(url, form, data => RaisePostScoreCompleted(true), () => RaisePostScoreCompleted(false));
    }

    /// <summary>
    /// The signed-in user's friends' scores with the user's own.
    /// </summary>
    public static void GetScores(LeaderboardType leaderboardType)
    {
        if (!IsUserInfoLoaded())
        {
            // Fails synchronously, with a null list.
            RaiseGetScoresCompleted(null);
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", currentFacebookUser.id);

        GetScores(GameServerAPI.GetScoresUrl, form);
    }

    public static void GetArenaScores(ArenaId arenaId)
    {
        if (!IsUserInfoLoaded())
        {
            RaiseGetScoresCompleted(null);
            return;
        }

        GetScores(string.Format(GameServerAPI.GetArenaScoresUrlFormat, WWW.EscapeURL(currentFacebookUser.id), arenaId), null);
    }

    /// <summary>
    /// Scores come back highest first, ranked 1, 2, 3...
    /// </summary>
    private static void GetScores(string url, WWWForm form)
    {
        RequestGameServer(url, form, data =>
        {
            List<ScoreInfo> scoreInfoList = null;
            // MiniJSON returns a List<object> only for a JSON array. Any other JSON, or invalid
            // JSON, leaves the list null, and the event then gets null.
            List<object> entries = Json.Deserialize(data) as List<object>;

            if (entries != null)
            {
                scoreInfoList = new List<ScoreInfo>();

                foreach (object item in entries)
                {
                    // Items that are not JSON objects are skipped, so the list may hold fewer
                    // entries than the array.
                    Dictionary<string, object> entry = item as Dictionary<string, object>;

                    if (entry != null)
                    {
                        ScoreInfo scoreInfo = new ScoreInfo();
                        scoreInfo.userId = GetString(entry, "user_id");
                        scoreInfo.userName = GetString(entry, "user_name");
                        // A missing score becomes 0. Convert.ToInt32 throws on a number outside
                        // the int range or on a non-numeric string.
                        scoreInfo.score = GetInt(entry, "score");
                        scoreInfoList.Add(scoreInfo);
                    }
                }

                // Comparing b to a sorts from highest to lowest. List.Sort is unstable, so equal
                // scores come in any order and still get distinct ranks: 90, 90, 70 rank 1, 2, 3.
                scoreInfoList.Sort((a, b) => b.score.CompareTo(a.score));

                for (int i = 0; i < scoreInfoList.Count; i++)
                {
                    scoreInfoList[i].rank = i + 1;
                }
            }

            RaiseGetScoresCompleted(scoreInfoList);
        }, () => RaiseGetScoresCompleted(null));
    }

    /// <summary>
    /// Uses GetUserId, so it already works from the token's id before user info loads. Returns
    /// false for a null entry or an empty id.
    /// </summary>
    public static bool IsCurrentUserScore(ScoreInfo scoreInfo)
    {
        string userId = GetUserId();
        return scoreInfo != null && !string.IsNullOrEmpty(userId) && scoreInfo.userId == userId;
    }

    private static void RaisePostScoreCompleted(bool result)
    {
        if (PostScoreCompletedEvent != null)
        {
            PostScoreCompletedEvent(result);
        }
    }

    private static void RaiseGetScoresCompleted(List<ScoreInfo> scoreInfoList)
    {
        if (GetScoresCompletedEvent != null)
        {
            GetScoresCompletedEvent(scoreInfoList);
        }
    }

    /// <summary>
    /// Scores go to the game server under the signed-in user's Facebook id and name.
    /// </summary>
    private static bool IsUserInfoLoaded()
    {
        return IsLoggedIn() && currentFacebookUser != null;
    }

    /// <summary>
    /// A game server route (a form post when form is given), run on the manager; succeeded gets the answer's data, failed
    /// runs when the request or the server failed, or no manager is running.
    /// </summary>
    private static void RequestGameServer(string url, WWWForm form, Action<string> succeeded, Action failed)
    {
        if (instance == null)
        {
            // Runs synchronously, before the caller returns.
            failed();
            return;
        }

        WebRequestHandler request = new WebRequestHandler(url, false);
        // The error text is dropped. If the manager's GameObject is destroyed mid-request, the
        // coroutine stops and neither callback runs.
        instance.StartCoroutine(request.Start(form, succeeded, error => failed()));
    }

    #endregion

    #region Achievements

    public static void GetUserAchievements()
    {
        // Each Graph data entry holds an achievement object. Its id is taken, and entries without
        // an id are skipped.
        FB.API(UserAchievementsQuery, HttpMethod.GET, result =>
        {
            List<FacebookAchievement> userAchievements = null;

            if (IsSucceeded(result))
            {
                userAchievements = new List<FacebookAchievement>();
                // Both lists are replaced only on success. A failed fetch keeps the previous ids
                // (or null) and raises the event with null.
                publishedAchievementIds = new List<string>();

                foreach (Dictionary<string, object> entry in GetDataEntries(result))
                {
                    Dictionary<string, object> achievement = GetDictionary(entry, "achievement");
                    string id = achievement != null ? GetString(achievement, "id") : null;

                    if (!string.IsNullOrEmpty(id))
                    {
                        userAchievements.Add(new FacebookAchievement(id));
                        publishedAchievementIds.Add(id);
                    }
                }
            }

            if (GetUserAchievementsCompletedEvent != null)
            {
                GetUserAchievementsCompletedEvent(userAchievements);
            }
        });
    }

    /// <summary>
    /// Achievements completed in the game that the fetched Facebook list does not hold yet; null
    /// before the list is fetched.
    /// </summary>
    public static List<FacebookAchievement> GetUnpublishedUserAchievements()
    {
        if (publishedAchievementIds == null || AchievementManager.achievementDataList == null)
        {
            return null;
        }

        List<FacebookAchievement> unpublished = new List<FacebookAchievement>();

        foreach (AchievementData data in AchievementManager.achievementDataList)
        {
            // Achievements without a Facebook id are never offered, and ids already on the
            // Facebook list are skipped.
            if (string.IsNullOrEmpty(data.facebookId) || publishedAchievementIds.Contains(data.facebookId))
            {
                continue;
            }

            if (AchievementManager.IsAchievementCompleted(data.id))
            {
                unpublished.Add(new FacebookAchievement(data.facebookId));
            }
        }

        return unpublished;
    }

    /// <summary>
    /// Recording an id here stops GetUnpublishedUserAchievements from offering it. Duplicates are
    /// ignored. Creating the list when no fetch has happened makes GetUnpublishedUserAchievements
    /// return a list instead of null.
    /// </summary>
    public static void AddPublishedUserAchievement(string id)
    {
        if (publishedAchievementIds == null)
        {
            publishedAchievementIds = new List<string>();
        }

        if (!publishedAchievementIds.Contains(id))
        {
            publishedAchievementIds.Add(id);
        }
    }

    /// <summary>
    /// PostUserAchievementCompletedEvent answers with the result and the same id.
    /// </summary>
    public static void PostUserAchievement(string id)
    {
        if (string.IsNullOrEmpty(id) || !IsLoggedIn())
        {
            // Fails synchronously. The id is passed back as given, even when it is null or empty.
            RaisePostUserAchievementCompleted(false, id);
            return;
        }

        Dictionary<string, string> formData = new Dictionary<string, string>();
        // Sent as the form field "achievement" in a POST to /me/achievements.
        formData["achievement"] = id;

        FB.API(UserAchievementsQuery, HttpMethod.POST, result =>
        {
            // The lambda captures id, so answers to several posts in flight can be told apart.
            RaisePostUserAchievementCompleted(IsSucceeded(result), id);
        }, formData);
    }

    /// <summary>
    /// Completed in this game, or already recorded on the user's Facebook list.
    /// </summary>
    public static bool IsAchievementCompletedByCurrentUser(AchievementId achievementId)
    {
        if (AchievementManager.IsAchievementCompleted(achievementId))
        {
            return true;
        }

        // Falls back to the Facebook list. Returns false while that list has not been fetched, or
        // when the achievement has no Facebook id.
        AchievementData data = AchievementManager.GetAchievementData(achievementId);

        return data != null && publishedAchievementIds != null
            && !string.IsNullOrEmpty(data.facebookId) && publishedAchievementIds.Contains(data.facebookId);
    }

    private static void RaisePostUserAchievementCompleted(bool result, string id)
    {
        if (PostUserAchievementCompletedEvent != null)
        {
            PostUserAchievementCompletedEvent(result, id);
        }
    }

    #endregion

    #region Pictures

    public static Texture2D GetCachedUserPicture(string userId)
    {
        Texture2D texture = null;

        if (!string.IsNullOrEmpty(userId))
        {
            // A null or empty id, or an id not in the cache, gives null.
            pictureCache.TryGetValue(userId, out texture);
        }

        return texture;
    }

    /// <summary>
    /// The callback runs only when a picture arrived; the picture is cached by user id.
    /// </summary>
    public static void LoadUserPicture(string userId, Action<Texture2D> callback)
    {
        FB.API(string.Format(UserPictureQueryFormat, userId), HttpMethod.GET, result =>
        {
            if (!IsSucceeded(result) || result.Texture == null)
            {
                return;
            }

            // Cached before the callback runs, so GetCachedUserPicture already finds the picture
            // inside the callback.
            pictureCache[userId] = result.Texture;

            if (callback != null)
            {
                callback(result.Texture);
            }
        });
    }

    public static void DestroyCachedPictureTexture(Texture2D texture)
    {
        if (texture == null)
        {
            return;
        }

        // Keys are collected first, because removing from a Dictionary while enumerating it
        // throws. One texture may be cached under several ids, and all of them go. The texture is
        // destroyed even when it is not in the cache.
        List<string> userIds = new List<string>();
        foreach (KeyValuePair<string, Texture2D> pair in pictureCache)
        {
            if (pair.Value == texture)
            {
                userIds.Add(pair.Key);
            }
        }

        foreach (string userId in userIds)
        {
            pictureCache.Remove(userId);
        }

        Destroy(texture);
    }

    #endregion

    #region Graph result helpers

    private static bool IsSucceeded(IResult result)
    {
        // Used for both login and Graph results: a success is a non-null result with no error text
        // that was not cancelled.
        return result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled;
    }

    /// <summary>
    /// A lazy iterator that runs during the caller's foreach. It yields each JSON object in the
    /// "data" array and nothing when "data" is missing or not a list. result itself must be
    /// non-null.
    /// </summary>
    private static IEnumerable<Dictionary<string, object>> GetDataEntries(IResult result)
    {
        object data = null;

        if (result.ResultDictionary != null && result.ResultDictionary.TryGetValue("data", out data))
        {
            List<object> entries = data as List<object>;

            if (entries != null)
            {
                foreach (object entry in entries)
                {
                    Dictionary<string, object> dictionary = entry as Dictionary<string, object>;

                    if (dictionary != null)
                    {
                        yield return dictionary;
                    }
                }
            }
        }
    }

    private static Dictionary<string, object> GetDictionary(IDictionary<string, object> dictionary, string key)
    {
        object value = null;
        dictionary.TryGetValue(key, out value);
        // Null when the key is missing or its value is not a JSON object.
        return value as Dictionary<string, object>;
    }

    private static string GetString(IDictionary<string, object> dictionary, string key)
    {
        object value = null;
        dictionary.TryGetValue(key, out value);
        // ToString turns numeric JSON values into text too.
        return value != null ? value.ToString() : null;
    }

    private static int GetInt(IDictionary<string, object> dictionary, string key)
    {
        object value = null;
        dictionary.TryGetValue(key, out value);
        // A missing key gives 0.
        return value != null ? Convert.ToInt32(value) : 0;
    }

    #endregion
}
