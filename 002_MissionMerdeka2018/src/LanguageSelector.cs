/*
 * Holds the language value applied when this selector is chosen.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
	public string language;
}
