/*
 * Debug actions. Reset restores the default game data, and Unlock applies the debug data and
 * unlocks every level; both reload the current scene so the change shows.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DebugPanelController : MonoBehaviour 
{	
	public void Reset()
	{
		GameDataManager.ResetGameDataDefault();
		GameSceneManager.ReloadCurrentScene();
	}

	public void Unlock()
	{
		GameDataManager.ResetGameDataDebug();
		GameDataManager.gameData.UnlockAllLevels();
		GameSceneManager.ReloadCurrentScene();
	}
}
