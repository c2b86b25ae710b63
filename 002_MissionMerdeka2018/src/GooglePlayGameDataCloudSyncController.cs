/*
 * Implements cloud save with Google Play Games saved games, using a single file named GameData.
 * Loading signs in if needed, opens the file, reads its bytes, deserialises them and reports
 * through OnGameDataLoaded. Saving serialises the data and commits it to the open file. If no file
 * is open yet, it opens one first and resumes the commit from gameDataToSave and
 * gameDataBytesToSave. The opened metadata is cached in savedGameMetadata, and later saves reuse
 * it while it stays open.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGameDataCloudSyncController : GameDataCloudSyncController
{
	private const string SavedGameFilename = "GameData";

	private ISavedGameMetadata savedGameMetadata;

	private IGameData gameDataToSave;

	private byte[] gameDataBytesToSave;

	public override void Init()
	{
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		Debug.Log("Initialized Google Play Games.");
		// Init signs in straight away, and the result is only logged.
		Login(delegate(bool result)
		{
			Debug.Log("Login: " + result);
		});
	}

	public override void LoadGameData()
	{
		// After a successful login, LoadGameDataOnLoginCompleted calls this method again, and it
		// then takes the open branch.
		if (!IsLoggedIn())
		{
			Login(LoadGameDataOnLoginCompleted);
		}
		else
		{
			OpenSavedGame("GameData", OnSavedGameOpenedForRead);
		}
	}

	public bool IsLoggedIn()
	{
		return Social.localUser.authenticated;
	}

	public override void Login(Action<bool> callback = null)
	{
		// The callback runs only when authentication is attempted. If the user is already signed
		// in, it is never invoked.
		if (!IsLoggedIn())
		{
			Social.localUser.Authenticate(callback);
		}
	}

	public void Logout()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	private void LoadGameDataOnLoginCompleted(bool result)
	{
		Debug.Log("Login : " + result);
		if (result)
		{
			LoadGameData();
		}
		else
		{
			OnGameDataLoaded(result: false, null);
		}
	}

	private void SaveGameDataOnLoginCompleted(bool result)
	{
		Debug.Log("Login : " + result);
		if (result)
		{
			SaveGameData(gameDataToSave);
		}
		else
		{
			OnGameDataSaved(result: false);
		}
	}

	private void OpenSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
	{
		Debug.Log("Open saved game.");
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		if (savedGame != null)
		{
			// The plugin resolves conflicting copies itself and keeps the one with the longest
			// play time.
			savedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
		}
	}

	private void OnSavedGameOpenedForRead(SavedGameRequestStatus status, ISavedGameMetadata savedGameMetadata)
	{
		Debug.Log("Open saved game: " + status);
		if (status == SavedGameRequestStatus.Success && savedGameMetadata != null)
		{
			this.savedGameMetadata = savedGameMetadata;
			ReadSavedGameData(savedGameMetadata);
			Debug.Log("Open - Total time played: " + savedGameMetadata.TotalTimePlayed.TotalSeconds);
		}
		else
		{
			Debug.LogWarning("Failed to load saved game metadata.");
			OnGameDataLoaded(result: false, null);
		}
	}

	private void OnSavedGameOpenedForWrite(SavedGameRequestStatus status, ISavedGameMetadata savedGameMetadata)
	{
		Debug.Log("Open saved game: " + status);
		if (status == SavedGameRequestStatus.Success && savedGameMetadata != null)
		{
			this.savedGameMetadata = savedGameMetadata;
			CommitSavedGame(savedGameMetadata, gameDataBytesToSave, gameDataToSave.totalPlayTime);
		}
		else
		{
			Debug.LogWarning("Failed to load saved game metadata.");
			OnGameDataSaved(result: false);
		}
	}

	private void ReadSavedGameData(ISavedGameMetadata savedGameData)
	{
		Debug.Log("Read Saved GameData.");
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		savedGame.ReadBinaryData(savedGameData, OnSavedGameDataRead);
	}

	private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		Debug.Log("Saved GameData Read: " + status);
		bool result = false;
		IGameData gameData = null;
		// Result is true whenever the read succeeds, even when data is null or fails to
		// deserialise. Listeners must check gameData for null rather than rely on result alone.
		if (status == SavedGameRequestStatus.Success)
		{
			result = true;
			if (data != null)
			{
				try
				{
					gameData = (DataSerializer.DeserializeBinaryData(data) as IGameData);
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}
			}
		}
		else
		{
			Debug.LogWarning("Failed to read saved GameData.");
		}
		OnGameDataLoaded(result, gameData);
	}

	public override void SaveGameData(IGameData gameData)
	{
		// Kept before the login check so that the reopen path in OnSavedGameOpenedForWrite can
		// read its totalPlayTime.
		gameDataToSave = gameData;
		if (!IsLoggedIn())
		{
			// No login is attempted here. When signed out, the save is reported as failed at once.
			OnGameDataSaved(result: false);
			return;
		}
		byte[] array = null;
		try
		{
			array = DataSerializer.SerializeBinaryData(gameData);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
		if (array != null)
		{
			gameDataBytesToSave = array;
			CommitSavedGame(savedGameMetadata, array, gameDataToSave.totalPlayTime);
		}
		else
		{
			Debug.LogWarning("Failed to save game. Game data invalid or not exist.");
			OnGameDataSaved(result: false);
		}
	}

	private void CommitSavedGame(ISavedGameMetadata savedGameMetadata, byte[] savedData, float totalPlayTime)
	{
		// Play time in seconds becomes a TimeSpan, e.g. 90.5 gives 1 minute 30.5 seconds.
		CommitSavedGame(savedGameMetadata, savedData, TimeSpan.FromSeconds(totalPlayTime));
	}

	private void CommitSavedGame(ISavedGameMetadata savedGameMetadata, byte[] savedData, TimeSpan totalPlayTime)
	{
		// Without open metadata, the file is opened first. OnSavedGameOpenedForWrite then
		// re-enters here with the cached bytes and play time.
		if (savedGameMetadata == null || !savedGameMetadata.IsOpen)
		{
			OpenSavedGame("GameData", OnSavedGameOpenedForWrite);
			return;
		}
		// Refuses to overwrite a cloud copy that has more play time. For example, local 120 s
		// against a stored 300 s reports failure and writes nothing.
		if (totalPlayTime < savedGameMetadata.TotalTimePlayed)
		{
			OnGameDataSaved(result: false);
			return;
		}
		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		builder = builder.WithUpdatedPlayedTime(totalPlayTime).WithUpdatedDescription("Saved game at " + DateTime.Now);
		SavedGameMetadataUpdate updateForMetadata = builder.Build();
		savedGame.CommitUpdate(savedGameMetadata, updateForMetadata, savedData, OnSavedGameWritten);
		Debug.Log("Commit - Total time played: " + totalPlayTime.TotalSeconds);
	}

	private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("Saved game written: " + status);
		if (status == SavedGameRequestStatus.Success)
		{
			OnGameDataSaved(result: true);
		}
		else
		{
			OnGameDataSaved(result: false);
		}
	}
}
