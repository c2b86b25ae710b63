using UnityEngine;
using UnityEngine.UI;

/// <summary>The settings panels, built as level selection and the levels' pause menus hold them (closed until shown).</summary>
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
        Add<Button>("ButtonCloseSettings", panel.transform).onClick.AddListener(panel.Close);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>The control settings prefab that the level's GameUIManager instantiates: two toggles in a group and the
    /// sensitivity slider, whose events pass their sender as the inspector sets them, and the close button.</summary>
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
            panel.toggleDynamicControl.onValueChanged.AddPersistentListener(panel, "OnToggleValueChanged", panel.toggleDynamicControl);
            panel.toggleStaticControl.onValueChanged.AddPersistentListener(panel, "OnToggleValueChanged", panel.toggleStaticControl);
            panel.sliderSensitivity.onValueChanged.AddPersistentListener(panel, "OnSliderSensitivityValueChanged", panel.sliderSensitivity);
            Add<Button>("ButtonCloseControlSettings", panel.transform).onClick.AddPersistentListener(panel, "Close");
            panel.gameObject.SetActive(false);
            return panel.gameObject;
        }).GetComponent<ControlSettingsPanelController>();
    }
}
