using System;

/// <summary>
/// Reads and writes the settings in PlayerPrefs and tells listeners which setting changed.
/// </summary>
public static class GameSettingsManager
{
    private const string KeyPrefix = "GameSettings.";

    public static event Action<GameSettings.Field> SettingsFieldUpdatedEvent;

    /// <summary>
    /// T must be the setting's type (see GameSettings.defaultValues).
    /// </summary>
    public static T Get<T>(GameSettings.Field field)
    {
        return PlayerPrefsExtensions.Get(GetKey(field), (T)GameSettings.defaultValues[field]);
    }

    public static void Set<T>(GameSettings.Field field, T value)
    {
        PlayerPrefsExtensions.Set(GetKey(field), value);

        if (SettingsFieldUpdatedEvent != null)
        {
            SettingsFieldUpdatedEvent(field);
        }
    }

    private static string GetKey(GameSettings.Field field)
    {
        // By number, since a setting has more than one name.
        return KeyPrefix + (int)field;
    }
}
