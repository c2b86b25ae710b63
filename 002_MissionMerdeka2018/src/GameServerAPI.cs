using UnityEngine;

/// <summary>
/// Game server API.
/// </summary>
public static class GameServerAPI
{
	/// <summary>
	/// Plain HTTP base for every game API route; bundle routes use it too unless TestBundleHost is
	/// set. A run may point it (and PopUpMessageHost) at another server.
	/// </summary>
	public static string Host = "http://game-api.example";
	public static string PopUpMessageHost = "https://content.example";
	private const string BundleHost_Testing = "http://bundles-test.example/test_bundles";
	public static readonly bool TestBundleHost = false;
	private static string BundleHost
	{
		get { return TestBundleHost ? BundleHost_Testing : Host; }
	}

	/// <summary>
	/// TickCount changes every millisecond, so each URL differs and caches between client and
	/// server cannot answer with a stale copy.
	/// </summary>
	public static string DummyUrlParam 
	{
		get { return "?p=" + System.Environment.TickCount; }
	}

	public static string GameBundleDatasetUrl
	{
		get { return BundleHost + "/cache/" + ApplicationInfo.CurrentPlatform + "?p=" + System.Environment.TickCount; } // the ?p=xxx is to avoid cache (timestamp changes will always force request new http-header from server)
	}

	/// <summary>
	/// No cache-busting parameter here, unlike the dataset URL, so a bundle id maps to one stable
	/// URL.
	/// </summary>
	public static string GetAssetBunldeDownloadUrl(int bundleId)
	{
		return BundleHost + "/cache/bundle/" + bundleId;
	}

	public static string GetPosterAdInfoListUrl()
	{
		return Host + "/ads_list" + DummyUrlParam;
	}

	public static string GetPopUpMessageInfoUrl()
	{
		return PopUpMessageHost + "/notifications/notification" + DummyUrlParam;
	}

	/// <summary>
	/// Url to post player puzzle scores.
	/// </summary>
	/// <value>The post scores URL.</value>
	public static string PostScoreUrl
	{
		get { return Host + "/api/1.0/leaderboard/postScores"; }
	}

    /// <summary>
    /// Url to get scores.
    /// </summary>
    public static string GetScoresUrl
    {
        get { return Host + "/api/1.0/leaderboard/getScoresFriends"; }
    }

	/// <summary>
	/// Format string for string.Format: {0} user id, {1} arena id.
	/// </summary>
	public static string GetArenaScoresUrlFormat
	{
		get { return Host + "/api/1.0/arena/getTopScores?user_id={0}&arena_id={1}"; }
	}

	/// <summary>
	/// Arguments in order: user id, user name, character id, arena id, player level, score; values
	/// are inserted unescaped.
	/// </summary>
	public static string PostArenaScoreUrlFormat
	{
		get { return Host + "/api/1.0/arena/postScores?user_id={0}&user_name={1}&character_id={2}&arena_id={3}&player_level={4}&score={5}"; }
	}
}
