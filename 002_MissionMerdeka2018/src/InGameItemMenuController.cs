/*
 * Singleton item menu that pauses the game while its view is active and resumes it on
 * deactivation. Clicking an entry uses one of that item. ShouldRegenerateListItems makes the list
 * rebuild the next time it is enabled.
 */
using UnityEngine;

public class InGameItemMenuController : UIViewSingleton<InGameItemMenuController> 
{
	public InGameItemMenuListController itemListController;

	private void Start()
	{
		itemListController.ListItemClickEvent += OnListItemClick;
	}

	public void ShouldRegenerateListItems()
	{
		itemListController.shouldRegenerateListItems = true;
	}

	protected override void ActivateView()
	{
		base.ActivateView();
		Singleton<GameManager>.instance.PauseGame();
	}

	protected override void DeactivateView()
	{
		base.DeactivateView();
		Singleton<GameManager>.instance.ResumeGame();
	}

	void OnListItemClick(InGameItemMenuListItem listItem)
	{
		listItem.Use();
	}
}
