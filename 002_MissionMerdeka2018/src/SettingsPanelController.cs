/*
 * Shows music and sound volume sliders, a cloud-sync toggle and a language label. They are loaded
 * from stored settings when the view activates, and each change is saved as it happens. Language
 * selection cycles by index through the localization manager's list, storing the chosen name and
 * switching the active language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelController : UIViewController
{
    public Slider sliderVolumeMusic;
    public Slider sliderVolumeSound;
    public Toggle toggleCloudSync;
    public Text textLanguage;
    /// <summary>
    /// Position in the localization language list, or -1 when no stored language was found.
    /// </summary>
    private int selectedLanguageIndex;

    // Overrides

    protected override void ActivateView()
    {
        base.ActivateView();

        sliderVolumeMusic.value = GameSettingsManager.Get<float>(GameSettings.Field.VolumeMusic);
        sliderVolumeSound.value = GameSettingsManager.Get<float>(GameSettings.Field.VolumeSound);
        toggleCloudSync.isOn = GameSettingsManager.Get<bool>(GameSettings.Field.CloudSyncEnabled);

        string language = GameSettingsManager.Get<string>(GameSettings.Field.Language);

        if (string.IsNullOrEmpty(language))
        {
            selectedLanguageIndex = -1;
        }
        else
        {
            // With an empty list, the index keeps its previous value instead of becoming -1.
            if (LocalizationManager.languages.Count > 0)
                selectedLanguageIndex = LocalizationManager.languages.IndexOf(language);
        }

        // Default language
        if (selectedLanguageIndex == -1)
        {
            // An unset or unknown language falls back to English; if English is also absent, the
            // index stays -1 while the label still reads English.
            language = "English";
            selectedLanguageIndex = LocalizationManager.languages.IndexOf(language);
        }
        else if (selectedLanguageIndex < LocalizationManager.languages.Count)
        {
            language = LocalizationManager.languages[selectedLanguageIndex];
        }

        textLanguage.text = language;
    }

    public void OnVolumeSliderValueChanged(Slider sender)
    {
        if (sender == sliderVolumeMusic)
        {
            GameSettingsManager.Set(GameSettings.Field.VolumeMusic, sender.value);
        }
        else if (sender == sliderVolumeSound)
        {
            GameSettingsManager.Set(GameSettings.Field.VolumeSound, sender.value);
        }
    }

    public void OnToggleCloudSyncValueChanged()
    {
        GameSettingsManager.Set(GameSettings.Field.CloudSyncEnabled, toggleCloudSync.isOn);

        // When sync is on and both a sync controller and game data exist, the game is saved at
        // once.
        if (GameDataCloudSyncManager.enableCloudSync)
        {
            if (GameDataCloudSyncManager.controller != null && GameDataManager.gameData != null)
                GameDataManager.Save();
        }
    }

    public void ChangePreviousLanguage()
    {
        if (LocalizationManager.languages.Count <= 1)
            return;

        // Adding Count before the modulo keeps the result non-negative: with 3 languages, index 0
        // gives (0-1+3)%3 = 2, the last one.
        int languageIndex = (selectedLanguageIndex - 1 + LocalizationManager.languages.Count) % LocalizationManager.languages.Count;
        ChangeLanguage(languageIndex);
    }

    public void ChangeNextLanguage()
    {
        if (LocalizationManager.languages.Count <= 1)
            return;

        // Wraps past the end: index 2 of 3 gives (2+1)%3 = 0, and index -1 gives 0 too.
        int languageIndex = (selectedLanguageIndex + 1) % LocalizationManager.languages.Count;
        ChangeLanguage(languageIndex);
    }

    public void ChangeLanguage(int languageIndex)
    {
        // Out-of-range indexes are ignored, leaving the label and the stored setting unchanged.
        if (languageIndex < 0 || languageIndex >= LocalizationManager.languages.Count)
            return;

        selectedLanguageIndex = languageIndex;
        string language = LocalizationManager.languages[selectedLanguageIndex];
        textLanguage.text = language;
        GameSettingsManager.Set(GameSettings.Field.Language, language);
        LocalizationManager.ChangeLanguage(language);
    }
}
