/*
 * Keeps the background effects in step with the game mode theme. Awake indexes the inspector
 * controllers by themeId, subscribes to GameModeThemeManager's change event and fades in the
 * default theme's controller. On each change the old controller is deactivated and the new one
 * activated, with fades unless the change asks to update immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeBackgroundManager : MonoBehaviour
{
    public GameModeBackgroundThemeController[] backgroundThemeControllers;

    private Dictionary<GameModeThemeId, GameModeBackgroundThemeController> backgroundThemeControllerLookup;

    private GameModeBackgroundThemeController currentBackgroundThemeController;

    private void Awake()
    {
        backgroundThemeControllerLookup = new Dictionary<GameModeThemeId, GameModeBackgroundThemeController>();

        for (int i = 0; i < backgroundThemeControllers.Length; i++)
        {
            // The indexer overwrites, so when two controllers share a themeId the later one in the
            // array wins.
            backgroundThemeControllerLookup[backgroundThemeControllers[i].themeId] = backgroundThemeControllers[i];
        }

        GameModeThemeManager.instance.ThemeChangedEvent += OnGameModeThemeChanged;

        currentBackgroundThemeController = GetBackgroundThemeController(GameModeThemeManager.instance.defaultThemeId);
        currentBackgroundThemeController.Activate(true);
    }

    private void OnDestroy()
    {
        // The manager is checked for null because it may already be gone when this object is
        // destroyed.
        if (GameModeThemeManager.instance != null)
        {
            GameModeThemeManager.instance.ThemeChangedEvent -= OnGameModeThemeChanged;
        }
    }

    private void OnGameModeThemeChanged(GameModeTheme theme, bool updateImmediately)
    {
        if (currentBackgroundThemeController != null)
        {
            // useTransition is the inverse of updateImmediately, so an immediate change swaps the
            // backgrounds with no fades.
            currentBackgroundThemeController.Deactivate(!updateImmediately);
        }

        currentBackgroundThemeController = GetBackgroundThemeController(theme.id);
        currentBackgroundThemeController.Activate(!updateImmediately);
    }

    private GameModeBackgroundThemeController GetBackgroundThemeController(GameModeThemeId themeId)
    {
        GameModeBackgroundThemeController themeController = null;

        // An id with no controller leaves themeController null.
        backgroundThemeControllerLookup.TryGetValue(themeId, out themeController);

        return themeController;
    }
}
