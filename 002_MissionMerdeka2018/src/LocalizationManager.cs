using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language and the localized strings. Resources/LocalizationData is a tab-separated
/// table: a header row "Key", then one column per language; each further row is a key and its
/// text in each language.
/// </summary>
public static class LocalizationManager
{
    private const string LocalizationDataInResources = "LocalizationData";
    private const string DefaultLanguage = "English";

    private static List<string> _languages;
    private static Dictionary<string, string[]> textsByKey;
    private static string _currentLanguage;

    public static List<string> languages
    {
        get
        {
            Load();
            return _languages;
        }
    }

    /// <summary>
    /// The language chosen in the settings, or English when none was chosen.
    /// </summary>
    public static string currentLanguage
    {
        get
        {
            if (string.IsNullOrEmpty(_currentLanguage))
            {
                string language = GameSettingsManager.Get<string>(GameSettings.Field.Language);
                _currentLanguage = string.IsNullOrEmpty(language) ? DefaultLanguage : language;
            }
            return _currentLanguage;
        }
    }

    public static void ChangeLanguage(string language)
    {
        _currentLanguage = language;
    }

    /// <summary>
    /// The key's text in the current language, else in English, else the key itself.
    /// </summary>
    public static string Localize(string key)
    {
        Load();

        string[] texts;
        if (!textsByKey.TryGetValue(key, out texts))
        {
            return key;
        }

        string text = GetText(texts, _languages.IndexOf(currentLanguage));
        if (string.IsNullOrEmpty(text))
        {
            text = GetText(texts, _languages.IndexOf(DefaultLanguage));
        }
        return string.IsNullOrEmpty(text) ? key : text;
    }

    private static string GetText(string[] texts, int languageIndex)
    {
        return languageIndex >= 0 && languageIndex < texts.Length ? texts[languageIndex] : null;
    }

    private static void Load()
    {
        if (_languages != null)
        {
            return;
        }

        _languages = new List<string>();
        textsByKey = new Dictionary<string, string[]>();

        TextAsset data = Resources.Load<TextAsset>(LocalizationDataInResources);
        if (data == null)
        {
            Debug.LogError("Localization data not found: Resources/" + LocalizationDataInResources);
            return;
        }

        bool isHeader = true;
        foreach (string line in data.text.Split('\n'))
        {
            string row = line.TrimEnd('\r');
            if (row.Length == 0)
            {
                continue;
            }

            string[] cells = row.Split('\t');
            string[] values = new string[cells.Length - 1];
            System.Array.Copy(cells, 1, values, 0, values.Length);

            if (isHeader)
            {
                _languages.AddRange(values);
                isHeader = false;
            }
            else
            {
                textsByKey[cells[0]] = values;
            }
        }
    }
}
