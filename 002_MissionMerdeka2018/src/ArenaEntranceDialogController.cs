/*
 * Shows an arena's entrance fee and lets the player pay it and load the arena scene with the
 * chosen character. Show stores the arena and character that EnterArena later uses, and enables
 * the start button only when the arena reports it can be entered. The currency panel opens and
 * closes with the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaEntranceDialogController : UIViewController
{
	public PlayerCronPanelController playerCronPanelController;

	public Text textEntranceFee;
	public Button buttonStart;

	private ArenaInfo arenaInfo;
	private CharacterId characterId;

	public void Show (ArenaInfo arenaInfo, CharacterId characterId)
	{
		if (CanShowView()) {
			if (playerCronPanelController != null) {
				playerCronPanelController.Show ();
			}
		}

		this.arenaInfo = arenaInfo;
		this.characterId = characterId;

		textEntranceFee.text = GameData.GetFormattedCurrencyWithUnit (arenaInfo.entranceFee);
		buttonStart.interactable = arenaInfo.CanEnter ();

		Show ();
	}

	public override void Close ()
	{
		if (CanCloseView()) {
			if (playerCronPanelController != null) {
				playerCronPanelController.Close ();
			}
		}

		base.Close ();
	}

	public void EnterArena ()
	{
		GameDataManager.gameData.SubstractCurrency (arenaInfo.entranceFee);

		if (playerCronPanelController != null) {
			// Refreshes the shown currency after the fee is deducted.
			playerCronPanelController.UpdateCronCount ();
		}

		// Arena and character are recorded before the scene change begins.
		ArenaLevelDataManager.SetEntranceInfo (arenaInfo.arenaId, characterId);
		GameSceneManager.GoToScene ("Arena");
	}
}
