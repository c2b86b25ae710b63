/*
 * Lets the player step through the characters an arena offers, showing each one's selection image.
 * Initialize must run first: it loads the list, hides both arrow buttons when there is at most one
 * choice, and selects index 0. The next and previous methods then wrap around that list and go
 * through SelectCharacter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaCharacterSelectionPanelController : MonoBehaviour
{
	public ArenaInfo arenaInfo { get; private set; }

	public Image imageSelection;

	public Button buttonPrevious;
	public Button buttonNext;

	private int selectedIndex;
	private List<CharacterId> selectableCharacterIds;

	public CharacterId selectedCharacterId {
		get {
			return selectableCharacterIds [selectedIndex];
		}
	}

	public void Initialize (ArenaInfo arenaInfo)
	{
		this.arenaInfo = arenaInfo;

		selectableCharacterIds = arenaInfo.GetSelectableAndAvailableCharacterIds ();
		if (selectableCharacterIds.Count <= 1) {
			buttonPrevious.gameObject.SetActive (false);
			buttonNext.gameObject.SetActive (false);
		} else {
			buttonPrevious.gameObject.SetActive (true);
			buttonNext.gameObject.SetActive (true);
		}
				
		SelectCharacter (0);
	}

	public void SelectNextCharacter ()
	{
		// Wraps forward: with 3 characters, index 2 gives (2 + 1) % 3 = 0.
		int index = (selectedIndex + 1) % selectableCharacterIds.Count;
		SelectCharacter (index);
	}

	public void SelectPreviousCharacter ()
	{
		// Count is added before the modulo so the result stays non-negative: index 0 of 3 gives (0
		// - 1 + 3) % 3 = 2.
		int index = (selectedIndex - 1 + selectableCharacterIds.Count) % selectableCharacterIds.Count;
		SelectCharacter (index);
	}

	public void SelectCharacter (int index)
	{
		selectedIndex = index;

		CharacterId characterId = selectableCharacterIds [selectedIndex];
		imageSelection.sprite = ArenaInfoManager.LoadCharacterSelectionImage (characterId);
	}
}
