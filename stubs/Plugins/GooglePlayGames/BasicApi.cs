// Stand-in for the Google Play Games plugin's BasicApi types that the project does not hold (configuration, statuses, saved-game API).
using System;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        readonly bool enableSavedGames;

        PlayGamesClientConfiguration(Builder builder)
        {
            enableSavedGames = builder.savedGamesEnabled;
        }

        public bool EnableSavedGames { get { return enableSavedGames; } }

        /// <summary>
        /// This builder offers only EnableSavedGames; the real one also has options such as
        /// RequestEmail and RequestServerAuthCode.
        /// </summary>
        public class Builder
        {
            internal bool savedGamesEnabled;

            public Builder EnableSavedGames()
            {
                savedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(this);
            }
        }
    }

    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5
    }

    public enum CommonStatusCodes
    {
        Success = 0,
        SignInRequired = 4,
        InternalError = 8
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    /// <summary>
    /// This stub has only one strategy; the real enum also has others, such as UseOriginal and
    /// UseManual.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        readonly string description;
        readonly TimeSpan? playedTime;

        SavedGameMetadataUpdate(Builder builder)
        {
            description = builder.description;
            playedTime = builder.playedTime;
        }

        public bool IsDescriptionUpdated { get { return description != null; } }
        public string UpdatedDescription { get { return description; } }
        public TimeSpan? UpdatedPlayedTime { get { return playedTime; } }

        public struct Builder
        {
            internal string description;
            internal TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(this);
            }
        }
    }

    /// <summary>
    /// This stub has only three calls; the real interface also has calls such as FetchAllSavedGames
    /// and Delete.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
