/*
 * Fills the arena's info and ranking panels and switches between the menu's tab views through
 * toggles. Initialize substitutes an empty record when the arena has no saved one. Only on its
 * first call does it turn on the initial toggle and show that toggle's view, so later calls keep
 * the tab the player chose.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaMenuPanelController : MonoBehaviour
{
	public ArenaInfoPanelController arenaInfoPanelController;
	public ArenaRankingPanelController arenaRankingPanelController;

	public UIViewController[] viewControllers;

	public Toggle initialSelectedToggle;

	private bool isInitialized;

	public void Initialize (ArenaInfo arenaInfo)
	{
		ArenaRecord arenaRecord = GameDataManager.gameData.GetArenaRecord (arenaInfo.arenaId);
		if (arenaRecord == null) {
			arenaRecord = new ArenaRecord ();
			arenaRecord.arenaId = arenaInfo.arenaId;
		}

		arenaInfoPanelController.Initialize (arenaRecord);
		arenaRankingPanelController.Initialize (arenaInfo.arenaId);

		if (!isInitialized) {
			initialSelectedToggle.isOn = true;
			OnMenuToggle (initialSelectedToggle);
		}

		isInitialized = true;
	}

	public void Switch (UIViewController targetViewController)
	{
		// Every other view is closed immediately before the target is shown, leaving one tab view
		// visible.
		foreach (var viewController in viewControllers) {
			if (viewController != targetViewController) {
				viewController.CloseImmediately ();
			}
		}

		targetViewController.Show ();
	}

	public void OnMenuToggle (Toggle sender)
	{
		// Only a toggle that is on switches views; calls for a toggle turning off are ignored.
		if (sender.isOn) {
			ArenaMenuToggleTag tag = sender.GetComponent<ArenaMenuToggleTag> ();
			Switch (tag.targetViewController);
		}
	}
}
