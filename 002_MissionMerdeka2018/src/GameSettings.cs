using System.Collections.Generic;

/// <summary>
/// The player's settings (not part of the save file), each with its default value and type.
/// </summary>
public static class GameSettings
{
    public enum Field
    {
        Language,
        VolumeMusic,
        VolumeSound,
        CloudSyncEnabled,
        VirtualJoystickDynamicControl,
        VirtualJoystickSensitivity,

        // Other names the callers use for the same settings.
        EnableCloudSync = CloudSyncEnabled,
        IsDynamicControlEnabled = VirtualJoystickDynamicControl,
        ControlSensitivity = VirtualJoystickSensitivity,
    }

    /// <summary>
    /// An empty language means none was chosen yet, which shows English.
    /// </summary>
    public static readonly Dictionary<Field, object> defaultValues = new Dictionary<Field, object>
    {
        { Field.Language, "" },
        { Field.VolumeMusic, 1f },
        { Field.VolumeSound, 1f },
        { Field.CloudSyncEnabled, false },
        { Field.VirtualJoystickDynamicControl, true },
        { Field.VirtualJoystickSensitivity, 0.5f },
    };
}
