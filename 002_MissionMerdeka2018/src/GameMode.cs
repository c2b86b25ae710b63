/*
 * Asset data that describes a game mode. Access depends on owning a level pass product, locking
 * depends on completing a target level, and selection opens the mode's view. The three subclasses
 * inherit these rules, and story mode adds a world number.
 */
using UnityEngine;

public class GameModeData : ScriptableObject
{
	public GameMode		gameMode;

	[TextArea]
	public string		lockMessage;

	public GameModeThemeId	themeId;

	public bool		requireLevelPassToAccess;
	public string		levelPassProductId;
	/// <summary>
	/// Zero or less, including the default -1, means the mode is never locked.
	/// </summary>
	public int		targetLevelToUnlock = -1;

	public virtual bool CanAccess()
	{
		if(!requireLevelPassToAccess)
			return true;

		// An empty product id grants access even when a pass is required.
		if(string.IsNullOrEmpty(levelPassProductId))
			return true;

		bool	hasLevelPass = GameDataManager.gameData.HasLevelPass(levelPassProductId);

		return hasLevelPass;
	}

	public virtual bool IsLocked()
	{
		if(targetLevelToUnlock <= 0)
			return false;

		return !GameDataManager.gameData.IsLevelCompleted(targetLevelToUnlock);
	}

	public virtual void OnGameModeSelected()
	{
		GameModesPanelController.instance.ShowGameModeView(this, false);
	}
}

public class GameModeData_ArenaMode : GameModeData
{

}

public class GameModeData_RankedMissionMode : GameModeData
{

}

public class GameModeData_StoryMode : GameModeData
{
	public int	world;
}
