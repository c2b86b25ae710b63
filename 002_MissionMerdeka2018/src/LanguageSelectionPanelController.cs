/*
 * Applies the player's language choice and saves it along with a persisted flag marking that a
 * language has been picked, then loads the title scene. IsLanguageSelected reads that flag and
 * defaults to false.
 */
using UnityEngine;
using DG.Tweening;

public class LanguageSelectionPanelController : MonoBehaviour
{
	private const string KeyIsLanguageSelected = "IsLanguageSelected";

	private bool isSelected;

	public void SelectLangauge (LanguageSelector selector)
	{
		if (isSelected)	//to avoid double press
			return;

		isSelected = true;

		GameSettingsManager.Set (GameSettings.Field.Language, selector.language);
		LocalizationManager.ChangeLanguage (selector.language);

		PlayerPrefsExtensions.Set (KeyIsLanguageSelected, true);

		GameSceneManager.GoToScene ("Title");
	}

	public static bool IsLanguageSelected ()
	{
		return PlayerPrefsExtensions.Get (KeyIsLanguageSelected, false);
	}
}
