/*
 * Shows the title, description and what's-new text of the bundle behind the selected update list
 * item, with all three fields blank at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUpdateItemDetailsPanelController : MonoBehaviour
{
	public Text	textTitle;
	public Text	textDescription;
	public Text	textWhatsNew;

	public GameUpdateListItem	selectedGameUpdateListItem
	{
		get;
		private set;
	}

	private void Start()
	{
		textTitle.text		= string.Empty;
		textDescription.text	= string.Empty;
		textWhatsNew.text	= string.Empty;
	}

	public void UpdateDetails(GameUpdateListItem listItem)
	{
		// The item is kept so other code can read the current selection; GameUpdatePanelController
		// reads it to download that bundle.
		selectedGameUpdateListItem = listItem;

		GameBundleInfo	gameBundleInfo	= selectedGameUpdateListItem.gameBundleInfo;

		textTitle.text		= gameBundleInfo.title;
		textDescription.text	= gameBundleInfo.description;
		textWhatsNew.text	= gameBundleInfo.whats_new;
	}
}
