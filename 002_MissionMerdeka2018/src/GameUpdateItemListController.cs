/*
 * Builds a scrolling list of update items from bundle infos, animates them in with a staggered
 * fade and slide, and keeps exactly one selected. Initialize replaces any existing items, selects
 * the first one and scrolls to the top. Selection changes go out through ListItemSelectedEvent,
 * and UpdateList refreshes each item's content in place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameUpdateItemListController : MonoBehaviour
{
	public event Action<GameUpdateListItem>		ListItemSelectedEvent;

	public ScrollRect		scroller;
	public Transform		itemContainer;
	public GameUpdateListItem	listItemPrefab;
	public float			listItemsTransitionInterval = 0.1f;
	public float			listItemsTransitionDuration = 0.2f;
	public float			listItemsTransitionSlideOffset = 100f;

	public List<GameUpdateListItem>	listItems { get { return _listItems; } private set { _listItems = value; } }
	public GameUpdateListItem	selectedListItem
	{
		get;
		private set;
	}

	private List<GameUpdateListItem>	_listItems = new List<GameUpdateListItem>();
	private IList<GameBundleInfo>	gameBundleInfoList;
	private Sequence	listItemsTransitionSequence;

	public void Initialize(IList<GameBundleInfo> gameBundleInfoList)
	{
		this.gameBundleInfoList = gameBundleInfoList;

		GenerateListItems();
		SelectListItem(0);

		// A vertical position of 1 is the top of the list; it is applied after a
		// WaitForFixedUpdate rather than in the frame the items are created.
		StartCoroutine(DelayResetScroller());
	}

	public void UpdateList()
	{
		for(int i=0; i<listItems.Count; i++)
		{
			listItems[i].UpdateContent();
		}
	}

	private IEnumerator DelayResetScroller()
	{
		yield return new WaitForFixedUpdate();

		scroller.verticalNormalizedPosition = 1f;
	}

	private void GenerateListItems()
	{
		for(int i=0; i<listItems.Count; i++)
		{
			// Old items are destroyed before new ones are made, so a second Initialize replaces
			// the list instead of adding to it.
			Destroy(listItems[i].gameObject);
		}
		listItems.Clear();

		for(int i=0; i<gameBundleInfoList.Count; i++)
		{
			CreateListItem(gameBundleInfoList[i]);
		}

		// A running entrance sequence is killed without completing, so it stops animating the
		// items that were just destroyed.
		if(listItemsTransitionSequence != null)
			listItemsTransitionSequence.Kill(false);

		listItemsTransitionSequence = DOTween.Sequence();
		for(int i=0; i<listItems.Count; i++)
		{
			GameUpdateListItem	listItem = listItems[i];
			listItem.canvasGroup.alpha = 0f;
			// Item i starts at i times the interval. With the defaults, the third item (i=2)
			// starts fading at 0.2 s and is fully visible at 0.4 s.
			listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.canvasGroup.DOFade(1f, listItemsTransitionDuration));
			// From() places the item listItemsTransitionSlideOffset further along local x and
			// moves it back to its laid-out position.
			listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.transform.DOLocalMoveX(listItem.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
		}
	}

	private void CreateListItem(GameBundleInfo bundleInfo)
	{
		GameUpdateListItem	listItem = Instantiate(listItemPrefab);
		listItem.Initialize(bundleInfo);

		listItems.Add(listItem);

		// worldPositionStays false keeps the prefab's local values under the container.
		listItem.transform.SetParent(itemContainer, false);

		// The lambda captures this item, and its index is looked up only when a click arrives.
		listItem.onClick.AddListener(() => OnListItemClicked(listItem));
	}

	private void SelectListItem(int index)
	{
		// An empty list or an invalid index leaves the selection unchanged and raises no event, as
		// with Initialize on no bundles.
		if(index < 0 || index >= listItems.Count)
			return;

		selectedListItem = listItems[index];
		selectedListItem.isSelected = true;

		for(int i=0; i<listItems.Count; i++)
		{
			if(listItems[i] != selectedListItem)
				listItems[i].isSelected = false;
		}

		if(ListItemSelectedEvent != null)
			ListItemSelectedEvent(selectedListItem);
	}

	private void OnListItemClicked(GameUpdateListItem listItem)
	{
		SelectListItem(listItems.IndexOf(listItem));
	}
}
