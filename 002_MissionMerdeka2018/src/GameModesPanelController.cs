/*
 * Switches between the game mode list and one view per mode. ShowGameModeView records the chosen
 * mode, opens the first matching view and closes the list. It then switches to the mode's theme
 * immediately. ReturnToGameModesSelection reverses this and fades back to the Default theme. The
 * chosen mode is kept in a static field, so it survives a scene reload, and Start reopens that
 * mode's view instantly. The cron panel opens and closes together with the list.
 */
using UnityEngine;

public class GameModesPanelController : UIViewController
{
    private static GameModesPanelController _instance = null;

    public static GameModesPanelController instance
    {
        get
        {
            return _instance;
        }

        private set
        {
            _instance = value;
        }
    }

    public PlayerCronPanelController cronPanelController;

    public GameModeViewController[] gameModeViews;

    /// <summary>
    /// Static so the choice outlives this object, unlike the view reference below it.
    /// </summary>
    private static GameModeData selectedGameModeData;
    private GameModeViewController selectedGameModeViewController;

    protected override void Awake()
    {
        base.Awake();
    
        // Set on every Awake and never cleared, so the most recently awoken panel is the instance.
        instance = this;
    }

    private void Start()
    {
        if (selectedGameModeData != null)
        {
            ShowGameModeView(selectedGameModeData, true);
        }
        else
        {
            cronPanelController.Show();
        }
    }

    public override void Show()
    {
        // The cron panel follows the list only when CanShowView or CanCloseView allows it.
        if (CanShowView())
        {
            cronPanelController.Show();
        }

        base.Show();
    }

    public override void Close()
    {
        if (CanCloseView())
        {
            cronPanelController.Close();
        }

        base.Close();
    }

    public void ShowGameModeView(GameModeData gameModeData, bool showImmediately)
    {
        selectedGameModeData = gameModeData;

        for (int i = 0; i < gameModeViews.Length; i++)
        {
            GameModeViewController gameModeView = gameModeViews[i];

            // A shared view matches on its GameMode and takes the chosen data in the next line. A
            // dedicated view needs this exact GameModeData.
            if ((gameModeView.isSharedGameModeView && gameModeView.gameMode == gameModeData.gameMode) || gameModeView.gameModeData == gameModeData)
            {
                selectedGameModeViewController = gameModeView;
                selectedGameModeViewController.gameModeData = gameModeData;

                if (showImmediately)
                {
                    gameModeView.ShowImmediately();
                    CloseImmediately();
                }
                else
                {
                    gameModeView.Show();
                    Close();
                }

                // The first matching view wins, and later entries are not checked.
                break;
            }
        }

        // The theme changes even when no view matched.
        GameModeThemeManager.instance.ChangeTheme(gameModeData.themeId, true);
    }

    public void ReturnToGameModesSelection()
    {
        if (selectedGameModeViewController == null)
        {
            return;
        }

        // A view that refuses to close keeps the player in the mode view, and nothing here is
        // reset.
        if (!selectedGameModeViewController.CanCloseView())
        {
            return;
        }

        selectedGameModeViewController.Close();
        selectedGameModeViewController = null;
        selectedGameModeData = null;

        Show();

        // updateImmediately is left at its default of false, so the theme change fades.
        GameModeThemeManager.instance.ChangeTheme(GameModeThemeId.Default);
    }

    public void Exit()
    {
        // Game data is saved before leaving for the Title scene.
        GameDataManager.Save();

        GameSceneManager.GoToScene("Title", false);
    }
}
