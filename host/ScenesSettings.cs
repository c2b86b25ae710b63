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

    /// <summary>The control settings prefab that GameUIManager instantiates: two toggles in a group and the sensitivity slider.</summary>
    public static ControlSettingsPanelController BuildControlSettingsPrefab()
    {
        return Engine.BuildAsset(() =>
        {
            var panel = Add<ControlSettingsPanelController>("ControlSettingsPanel");
            var group = panel.gameObject.AddComponent<ToggleGroup>();
            panel.toggleDynamicControl = Add<Toggle>("DynamicControlToggle", panel.transform);
            panel.toggleStaticControl = Add<Toggle>("StaticControlToggle", panel.transform);
            panel.sliderSensitivity = Add<Slider>("SensitivitySlider", panel.transform);
            foreach (Toggle toggle in new[] { panel.toggleDynamicControl, panel.toggleStaticControl })
            {
                toggle.group = group;
                Toggle sender = toggle;
                toggle.onValueChanged.AddListener(on => panel.OnToggleValueChanged(sender));
            }
            panel.sliderSensitivity.onValueChanged.AddListener(v => panel.OnSliderSensitivityValueChanged(panel.sliderSensitivity));
            Add<Button>("ResetButton", panel.transform).onClick.AddListener(panel.ResetSettings);
            panel.gameObject.SetActive(false);
            return panel.gameObject;
        }).GetComponent<ControlSettingsPanelController>();
    }
}
