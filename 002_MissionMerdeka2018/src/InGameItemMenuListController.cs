/*
 * Builds the scrolling list of consumable items the player owns. Each time the object is enabled,
 * it removes entries whose quantity has dropped to zero. It rebuilds the whole list on first use
 * or when flagged, then scrolls to the top twice: at once and again after the next physics step.
 * Clicks on entries are passed on through ListItemClickEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InGameItemMenuListController : MonoBehaviour 
{
	public Transform itemContainer;
	public InGameItemMenuListItem listItemPrefab;
	public ScrollRect scroller;
	List<InGameItemMenuListItem> listItems;

	public bool shouldRegenerateListItems { get; set; }

	public event Action<InGameItemMenuListItem> ListItemClickEvent;

	void OnEnable()
	{
		Initialize();
	}

	void Initialize()
	{
		if (listItems != null)
		{
			// After RemoveAt, the next entry moves into slot i, so i is stepped back to avoid
			// skipping it.
			for (int i = 0; i < listItems.Count; i++)
			{
				if (listItems[i].data.quantity <= 0)
				{
					Destroy(listItems[i].gameObject);
					listItems.RemoveAt(i);
					i--;
				}
			}
		}
			
		// listItems stays null while no generation has produced entries, so a player with no
		// consumables is rescanned on every enable.
		if (listItems == null || shouldRegenerateListItems)
		{
			shouldRegenerateListItems = false;
			GenerateListItems();
		}

		ResetScroller();
		StartCoroutine(DelayResetScroller());
	}

	void GenerateListItems()
	{
		if (listItems != null)
		{
			for (int i = 0; i < listItems.Count; i++)
			{
				if (listItems[i] != null)
				{
					Destroy(listItems[i].gameObject);
				}
			}
		}
			
		List<InventoryEntry> inventory = GameDataManager.gameData.playerInventory.entries;
		if (inventory == null)
			return;
	
		List<InventoryEntry> ownedItems = new List<InventoryEntry>();
		for (int i = 0; i < inventory.Count; i++)
		{
			// Filter items based on item category (consumables only) and if is owned
			if (inventory[i].quantity > 0)
			{
				ItemDefinition itemDefinition = ItemDataManager.LoadItemDefinition(inventory[i].itemId);
				if (itemDefinition.itemType != ItemType.Consumable)
					continue;
				
				ownedItems.Add(inventory[i]);
			}
		}

		if (ownedItems.Count <= 0)
			return;
			
		listItems = new List<InGameItemMenuListItem>();
		for (int i = 0; i < ownedItems.Count; i++)
		{
			InGameItemMenuListItem listItem = Instantiate(listItemPrefab);
			listItem.Initialize(ownedItems[i]);
			listItems.Add(listItem);
			listItem.transform.SetParent(itemContainer, false);
			// listItem is a new local on each pass of the loop, so each button's lambda reports
			// its own entry.
			listItem.onClick.AddListener(()=> { OnListItemClicked(listItem); } );
		}

		// Sorted by store sort order, with purchase price breaking ties. Sibling indices are then
		// set to match, so the screen shows the same order. Example: two items with sort order 1
		// priced 50 and 20 appear with the 20 one first.
		listItems = listItems.OrderBy(i => i.itemDefinition.storeSortOrder).ThenBy(i=>i.itemDefinition.purchasePrice).ToList();
		for (int i = 0; i < listItems.Count; i++)
		{
			listItems[i].transform.SetSiblingIndex(i);
		}
	}

	IEnumerator DelayResetScroller()
	{
		// The same reset runs once more after the next physics step, so a layout change after the
		// first reset still leaves the list at the top.
		yield return new WaitForFixedUpdate();
		ResetScroller();
	}

	void ResetScroller()
	{
		// 1 is the top end of a vertical ScrollRect's normalized range.
		scroller.verticalNormalizedPosition = 1;
	}

	void OnListItemClicked(InGameItemMenuListItem listItem)
	{
		if (ListItemClickEvent != null)
		{
			ListItemClickEvent(listItem);
		}
	}
}
