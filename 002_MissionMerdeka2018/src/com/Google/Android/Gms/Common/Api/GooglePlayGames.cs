/*
 * Declares interfaces and enums in the namespaces of Google Play Games and its Android services.
 * These cover a result and callback pair, a player stats loader, internal client hooks, and enums
 * for data source, popup gravity, leaderboards and video capture. None of these declarations has a
 * body.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using Com.Google.Android.Gms.Games.Stats;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native.Cwrapper;
using Types = GooglePlayGames.Native.Cwrapper.Types;
using GooglePlayGames.Native;
using GooglePlayGames.Platforms.Native;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    /// <summary>
    /// The constraint limits callbacks to Result types, so onResult always receives an object with
    /// getStatus.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R result);
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    }
}

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        /// <summary>
        /// Stats arrive through the callback together with a CommonStatusCodes value rather than as
        /// a return value.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }

    public enum Gravity
    {
        /// <summary>
        /// Values equal Android's Gravity constants: TOP is 0x30 (48) and BOTTOM is 0x50 (80).
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown is -1, so the default value 0 of this type is File, not Unknown.
        /// VideoCaptureOverlayState has no 0 member, and VideoQualityLevel defaults to SD.
        /// </summary>
        Unknown = -1,
        File = 0,
        Stream = 1
    }

    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
