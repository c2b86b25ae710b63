using UnityEngine;
using UnityEngine.UI;

/// <summary>The settings panels, built as the title and pause menus hold them (closed until shown).</summary>
public static partial class Scenes
{
    /// <summary>The settings panel: music and sound sliders, the cloud sync toggle and the language switch.</summary>
    public static SettingsPanelController AddSettingsPanel()
    {
        var panel = Add<SettingsPanelController>("SettingsPanel");
        panel.sliderVolumeMusic = Add<Slider>("MusicSlider", panel.transform);
        panel.sliderVolumeSound = Add<Slider>("SoundSlider", panel.transform);
        panel.toggleCloudSync = Add<Toggle>("CloudSyncToggle", panel.transform);
        panel.textLanguage = Add<Text>("LanguageText", panel.transform);
        panel.sliderVolumeMusic.onValueChanged.AddListener(v => panel.OnVolumeSliderValueChanged(panel.sliderVolumeMusic));
        panel.sliderVolumeSound.onValueChanged.AddListener(v => panel.OnVolumeSliderValueChanged(panel.sliderVolumeSound));
        panel.toggleCloudSync.onValueChanged.AddListener(on => panel.OnToggleCloudSyncValueChanged());
        Add<Button>("PreviousLanguageButton", panel.transform).onClick.AddListener(panel.ChangePreviousLanguage);
        Add<Button>("NextLanguageButton", panel.transform).onClick.AddListener(panel.ChangeNextLanguage);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>The control settings prefab that the level's GameUIManager instantiates: two toggles in a group and the
    /// sensitivity slider.</summary>
    public static ControlSettingsPanelController BuildControlSettingsPrefab()
    {
        return Engine.BuildAsset(() =>
        {
            var panel = Add<ControlSettingsPanelController>("ControlSettingsPanel");
            var group = panel.gameObject.AddComponent<ToggleGroup>();
            panel.toggleDynamicControl = Add<Toggle>("DynamicControlToggle", panel.transform);
            panel.toggleStaticControl = Add<Toggle>("StaticControlToggle", panel.transform);
            panel.toggleDynamicControl.group = group;
            panel.toggleStaticControl.group = group;
            panel.sliderSensitivity = Add<Slider>("SensitivitySlider", panel.transform);
            panel.gameObject.SetActive(false);
            return panel.gameObject;
        }).GetComponent<ControlSettingsPanelController>();
    }

    /// <summary>The prefab's event calls, each passing its sender as the inspector sets them (an instance gets them
    /// here, since the engine stand-in copies only calls without an argument).</summary>
    public static void WireControlSettings(ControlSettingsPanelController panel)
    {
        panel.toggleDynamicControl.onValueChanged.AddListener(on => panel.OnToggleValueChanged(panel.toggleDynamicControl));
        panel.toggleStaticControl.onValueChanged.AddListener(on => panel.OnToggleValueChanged(panel.toggleStaticControl));
        panel.sliderSensitivity.onValueChanged.AddListener(v => panel.OnSliderSensitivityValueChanged(panel.sliderSensitivity));
    }

    /// <summary>The pause menu's control settings button and the panel prefab it opens, in the current level.</summary>
    public static void AddControlSettingsToPauseMenu()
    {
        GameUIManager ui = GameUIManager.instance;
        ui.controlSettingsPanelControllerPrefab = BuildControlSettingsPrefab();
        var pauseMenu = (PauseMenuController)ui.pauseMenu;
        Add<Button>("ControlSettingsButton", pauseMenu.transform).onClick.AddListener(pauseMenu.ShowControlSettings);
    }
}
