/*
 * Runs the arena mode screen. On Start it selects the first arena in the list and initializes the
 * menu, selection and character panels with it. PromptEnterArena then opens the entrance dialog
 * for that arena, passing the currently selected character.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaModePanelController : GameModeViewController
{
	public ArenaInfo arenaInfo { get; private set; }

	public ArenaMenuPanelController arenaMenuPanelController;
	public ArenaSelectionPanelController arenaSelectionPanelController;
	public ArenaCharacterSelectionPanelController arenaCharacterSelectionPanelController;
	public ArenaEntranceDialogController arenaEntranceDialogController;

	public void Start ()
	{
		SelectArena (ArenaInfoManager.arenaInfoList [0]);
	}

	private void SelectArena (ArenaInfo arenaInfo)
	{
		this.arenaInfo = arenaInfo;

		arenaMenuPanelController.Initialize (arenaInfo);
		arenaSelectionPanelController.Initialize (arenaInfo);
		arenaCharacterSelectionPanelController.Initialize (arenaInfo);
	}

	public void PromptEnterArena ()
	{
		arenaEntranceDialogController.Show (arenaInfo, arenaCharacterSelectionPanelController.selectedCharacterId);
	}
}
