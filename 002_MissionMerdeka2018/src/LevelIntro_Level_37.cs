/*
 * When the intro starts, hides the stats panels of the Comot and Bakar characters; other
 * characters' panels are left as they are.
 */
using UnityEngine;

public class LevelIntro_Level_37 : LevelIntroEvent
{
	public override void OnEventStarted()
	{
		base.OnEventStarted();

        PlayerPanelController.instance.TogglePlayerStatsPanel(PlayerCharactersManager.instance.GetSelectablePlayer(CharacterId.Comot), false);
        PlayerPanelController.instance.TogglePlayerStatsPanel(PlayerCharactersManager.instance.GetSelectablePlayer(CharacterId.Bakar), false);
	}
}
