/*
 * Holds the game mode themes and the current one. Awake indexes the themes by id, with a later
 * duplicate id overwriting an earlier one, and makes the default theme current without raising an
 * event. ChangeTheme ignores a request for the current id. For any other id it swaps the theme and
 * raises ThemeChangedEvent, whose bool tells listeners to skip transitions.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeThemeManager : Singleton<GameModeThemeManager>
{
    public GameModeThemeId defaultThemeId;

    public GameModeTheme[] themes;
    private Dictionary<GameModeThemeId, GameModeTheme> themeLookup;

    public GameModeTheme currentTheme { get; private set; }

    public event System.Action<GameModeTheme, bool> ThemeChangedEvent;

    private void Awake()
    {
        themeLookup = new Dictionary<GameModeThemeId, GameModeTheme>();

        for (int i = 0; i < themes.Length; i++)
        {
            themeLookup[themes[i].id] = themes[i];
        }

        currentTheme = GetTheme(defaultThemeId);
    }

    public void ChangeTheme(GameModeThemeId themeId, bool updateImmediately = false)
    {
        if (currentTheme.id == themeId)
        {
            return;
        }

        currentTheme = GetTheme(themeId);

        if (ThemeChangedEvent != null)
        {
            ThemeChangedEvent(currentTheme, updateImmediately);
        }
    }

    private GameModeTheme GetTheme(GameModeThemeId themeId)
    {
        GameModeTheme theme = null;

        // An unknown id leaves theme null, and that null becomes currentTheme.
        themeLookup.TryGetValue(themeId, out theme);

        return theme;
    }
}
