// Stand-in for the Google Play Games plugin's PlayGamesPlatform: one stand-in player signs in; saved games live in files under Application.persistentDataPath/cloud_saves.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;

        /// <summary>
        /// This stub stores the value but never reads it, while the real plugin writes debug logs
        /// when it is set.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly LocalSavedGameClient savedGameClient = new LocalSavedGameClient();

        public ILocalUser localUser { get { return user; } }

        // Null unless saved games were enabled in the configuration given to InitializeInstance.
        public ISavedGameClient SavedGame { get { return configuration.EnableSavedGames ? savedGameClient : null; } }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated() { return user.authenticated; }

        public void SignOut() { user.SignOut(); }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        // The stand-in player every sign-in signs in as.
        public static string PlayerId = "g00000000000000000001";
        public static string PlayerName = "Player";

        public bool authenticated { get; private set; }
        public string id { get { return authenticated ? PlayerId : string.Empty; } }
        public string userName { get { return authenticated ? PlayerName : string.Empty; } }

        /// <summary>
        /// Sign-in always succeeds inside this call; the real plugin signs in asynchronously and
        /// can report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }

        internal void SignOut() { authenticated = false; }
    }

    // Saved games kept as <name>.bin (data) and <name>.meta (description, played time ticks, last modified ticks) under cloud_saves.
    public class LocalSavedGameClient : ISavedGameClient
    {
        public static string Folder { get { return Path.Combine(Application.persistentDataPath, "cloud_saves"); } }

        sealed class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }
        }

        /// <summary>
        /// The data source and resolution strategy are ignored: with a single local copy, there is
        /// never a conflict to resolve.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var metadata = new Metadata { Filename = filename, IsOpen = true, Description = string.Empty };
            string metaPath = MetaPath(filename);
            if (File.Exists(metaPath))
            {
                string[] lines = File.ReadAllLines(metaPath);
                metadata.Description = lines[0];
                metadata.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[1]));
                metadata.LastModifiedTimestamp = new DateTime(long.Parse(lines[2]));
            }
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            string dataPath = DataPath(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(dataPath) ? File.ReadAllBytes(dataPath) : new byte[0]);
        }

        // Writes the data and metadata; the metadata passed in is closed, as the one handed back is.
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            var open = metadata as Metadata;
            if (open == null || !open.IsOpen || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            open.IsOpen = false;
            var written = new Metadata
            {
                Filename = open.Filename,
                Description = updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : open.Description,
                TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? open.TotalTimePlayed,
                LastModifiedTimestamp = DateTime.Now
            };
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(DataPath(written.Filename), updatedBinaryData);
            // Newlines in the description become spaces so that the .meta file keeps one value per
            // line; the real service stores the description as given.
            File.WriteAllLines(MetaPath(written.Filename), new[]
            {
                written.Description.Replace("\n", " "),
                written.TotalTimePlayed.Ticks.ToString(),
                written.LastModifiedTimestamp.Ticks.ToString()
            });
            callback(SavedGameRequestStatus.Success, written);
        }

        static string DataPath(string filename) { return Path.Combine(Folder, filename + ".bin"); }
        static string MetaPath(string filename) { return Path.Combine(Folder, filename + ".meta"); }
    }
}
