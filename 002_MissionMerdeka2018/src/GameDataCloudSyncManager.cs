/*
 * Keeps one persistent manager that pushes game data to the cloud each time GameDataManager
 * reports a local save, as long as the EnableCloudSync setting is on. The static controller is
 * created on first access as the Google Play implementation and is initialised once in Awake.
 */
using UnityEngine;

public class GameDataCloudSyncManager : Singleton<GameDataCloudSyncManager>
{
	private static GameDataCloudSyncController _controller;

	public static GameDataCloudSyncController controller
	{
		get
		{
			if (_controller == null)
			{
				_controller = new GooglePlayGameDataCloudSyncController();
			}
			return _controller;
		}
	}

	public static bool enableCloudSync => GameSettingsManager.Get<bool>(GameSettings.Field.EnableCloudSync);

	private void Awake()
	{
		if (Singleton<GameDataCloudSyncManager>.instance != null && Singleton<GameDataCloudSyncManager>.instance != this)
		{
			// A duplicate removes itself. Its OnDestroy then unsubscribes a handler it never
			// added, which C# treats as a no-op.
			Object.Destroy(base.gameObject);
			return;
		}
		Object.DontDestroyOnLoad(base.gameObject);
		GameDataManager.GameDataSavedEvent += OnGameDataSaved;
		if (controller != null)
		{
			controller.Init();
		}
	}

	private void OnDestroy()
	{
		GameDataManager.GameDataSavedEvent -= OnGameDataSaved;
	}

	private void OnGameDataSaved()
	{
		if (enableCloudSync && controller != null)
		{
			GameData gameData = GameDataManager.gameData;
			if (gameData != null)
			{
				Debug.Log("Save game data to cloud.");
				controller.SaveGameData(gameData);
			}
		}
	}
}
