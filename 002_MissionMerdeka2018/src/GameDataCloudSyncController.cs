/*
 * Base class for cloud save back-ends. Subclasses do the platform work for Init, Login,
 * LoadGameData and SaveGameData, then report through OnGameDataLoaded or OnGameDataSaved, which
 * log the result and raise the matching event.
 */
using System;
using UnityEngine;

public abstract class GameDataCloudSyncController
{
	public event Action<bool, IGameData> GameDataLoadedEvent;

	public event Action<bool> GameDataSavedEvent;

	public IGameData loadedGameData { get; protected set; }

	public abstract void Init();

	public abstract void Login(Action<bool> callback = null);

	public abstract void LoadGameData();

	public abstract void SaveGameData(IGameData gameData);

	protected virtual void OnGameDataLoaded(bool result, IGameData gameData)
	{
		Debug.Log("Cloud game data loaded: " + result);
		// Stored before the event fires, so handlers can also read loadedGameData.
		loadedGameData = gameData;
		if (this.GameDataLoadedEvent != null)
		{
			this.GameDataLoadedEvent(result, loadedGameData);
		}
	}

	protected virtual void OnGameDataSaved(bool result)
	{
		Debug.Log("Cloud game data saved: " + result);
		if (this.GameDataSavedEvent != null)
		{
			this.GameDataSavedEvent(result);
		}
	}
}
