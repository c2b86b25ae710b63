/*
 * Scene-wide holder of the game's HUD and view controller references, reached through its
 * singleton instance. At Start it subscribes to the game manager's state changes: the player panel
 * is shown only while the state is Started and hidden for every other state. It also parents
 * panels created at runtime under its canvas. The control settings panel is created from a prefab
 * the first time it is requested and reused after that.
 */
using UnityEngine;

public class GameUIManager : Singleton<GameUIManager> 
{
	public Canvas canvas;
	public CanvasGroup hudCanvasGroup;
	public PlayerCronPanelController playerCronPanel;
	public UIViewController pauseMenu;
	public UIViewController gameReadyView;
	public UIViewController gameWinView;
	public UIViewController gameLoseView;
	public CronPanelController cronPanelController;
	public DialogPanelController dialogPanelController;
	public TutorialPanelController tutorialPanelController;
	public IrisViewController irisViewController;
	public InvisibleViewController invisibleViewController;
	public SniperViewController sniperViewController;
	public GadgetUnlockViewController gadgetUnlockViewController;
	public WarningViewController warningViewController;
	public CountdownTimer countdownTimer;

	public ControlSettingsPanelController controlSettingsPanelControllerPrefab;
	public ItemRewardHUDPanel itemRewardPanel;
	public ObjectivePanelController objectivePanel;
	
	void Start()
	{
		Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
	}

	public void ToggleHUDInteractability(bool interactable)
	{
		hudCanvasGroup.interactable = interactable;
	}

	public void AddToCanvas(Transform panel)
	{
		// If the field was never assigned, the first Canvas among the children is used. If there
		// is none, the panel is left unparented from the canvas.
		if (canvas == null)
		{
			canvas = GetComponentInChildren<Canvas>();
		}

		if (canvas == null)
			return;

		// Passing false keeps the panel's local position, scale and rotation, so its prefab layout
		// is not changed by the new parent.
		panel.SetParent(canvas.transform, false);
	}

	void OnGameStateChanged(GameState gameState)
	{
		if (gameState == GameState.Started)
		{
			Singleton<PlayerPanelController>.instance.ToggleActive(true);
		}
		else
		{
			Singleton<PlayerPanelController>.instance.ToggleActive(false);
		}
	}
	public void ShowControlSettings()
	{
		if (UIViewSingleton<ControlSettingsPanelController>.instance == null)
		{
			// This runs only while UIViewSingleton reports no instance: the prefab is
			// instantiated, placed under the canvas and shown. Once an instance is reported, only
			// Show is called on it.
			var settingsPanel = Instantiate(controlSettingsPanelControllerPrefab);
			AddToCanvas(settingsPanel.transform);
			settingsPanel.Show();
		}
		else
		{
			UIViewSingleton<ControlSettingsPanelController>.instance.Show();
		}
	}
}
