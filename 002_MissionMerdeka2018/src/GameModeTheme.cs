/// <summary>
/// A set of colour styles for one game mode, each picked by style id.
/// </summary>
[System.Serializable]
public class GameModeTheme
{
    public GameModeThemeId id;
    public GameModeThemeStyle[] styles;

    /// <summary>
    /// Null when the theme has no style with this id.
    /// </summary>
    public GameModeThemeStyle GetStyle(string styleId)
    {
        if (styles == null)
        {
            return null;
        }

        for (int i = 0; i < styles.Length; i++)
        {
            if (styles[i] != null && styles[i].id == styleId)
            {
                return styles[i];
            }
        }

        return null;
    }
}
