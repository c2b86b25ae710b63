// Stand-in for the Google Play Games plugin's Java-wrapper and native names that the project's GooglePlayGames.cs refers to (types only, no native library).
using GooglePlayGames.BasicApi;

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
        readonly int statusCode;

        public Status(int statusCode) { this.statusCode = statusCode; }

        public int getStatusCode() { return statusCode; }
        public bool isSuccess() { return statusCode <= 0; }
    }

    public class GoogleApiClient
    {
    }

    // Holds a result and hands it to the callback that is set.
    public class PendingResult<R> where R : Result
    {
        readonly R result;

        public PendingResult(R result) { this.result = result; }

        public void setResultCallback(ResultCallback<R> callback) { callback.onResult(result); }
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        readonly Com.Google.Android.Gms.Common.Api.Status status;
        readonly PlayerStats playerStats;

        public Stats_LoadPlayerStatsResultObject(Com.Google.Android.Gms.Common.Api.Status status, PlayerStats playerStats)
        {
            this.status = status;
            this.playerStats = playerStats;
        }

        public Com.Google.Android.Gms.Common.Api.Status getStatus() { return status; }
        public PlayerStats getPlayerStats() { return playerStats; }
    }
}

namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal sealed class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class Types
    {
    }
}

namespace GooglePlayGames.Platforms.Native
{
}
