/*
 * Builds a scrolling list of achievement rows from a data list, animates them in with a staggered
 * fade and slide, and keeps one row selected. Initialize stores the data, destroys and rebuilds
 * the rows, selects the first row and, after one fixed update, scrolls to the top. Clicking a row
 * looks up its index and goes through SelectListItem, which clears every other row's selection and
 * raises ListItemSelectedEvent. UpdateList refreshes the existing rows without rebuilding them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementItemListController : MonoBehaviour 
{	
	public event Action<AchievementListItem> ListItemSelectedEvent;
	
	public ScrollRect scroller;
	public Transform itemContainer;
	public AchievementListItem listItemPrefab;

	public List<AchievementListItem> listItems
	{
		get { return _listItems; }
		private set { _listItems = value; }
	}
	private List<AchievementListItem> _listItems = new List<AchievementListItem>();	

	public AchievementListItem selectedListItem { get; private set; }

	private IList<AchievementData> achievementDataList;

	private Sequence listItemsTransitionSequence;
	public float listItemsTransitionInterval = 0.1f;
	public float listItemsTransitionDuration = 0.2f;
	public float listItemsTransitionSlideOffset = 100f;

	public void Initialize(IList<AchievementData> achievementDataList)
	{
		this.achievementDataList = achievementDataList;
		GenerateListItems();

		SelectListItem(0);
		StartCoroutine(DelayResetScroller());
	}

	// Optimization: Update only the content without reinitializing
	public void UpdateList()
	{
		for (int i = 0; i < listItems.Count; ++i)
		{
			listItems[i].UpdateContent();
		}
	}

	private IEnumerator DelayResetScroller()
	{
		yield return new WaitForFixedUpdate();
		// A vertical normalized position of 1 is the top of the scroll view.
		scroller.verticalNormalizedPosition = 1f;
	}

	private void GenerateListItems()
	{
		for (int i = 0; i < listItems.Count; ++i)
		{
			Destroy(listItems[i].gameObject);
		}
		listItems.Clear();

		for (int i = 0; i < achievementDataList.Count; ++i)
		{
			CreateListItem(achievementDataList[i]);
		}

		// Killing the previous sequence keeps only one staggered entrance animation running at a
		// time.
		if (listItemsTransitionSequence != null)
		{
			listItemsTransitionSequence.Kill();
		}
		listItemsTransitionSequence = DOTween.Sequence();
		for (int i = 0; i < listItems.Count; ++i)
		{
			AchievementListItem listItem = listItems[i];
			listItem.canvasGroup.alpha = 0f;
			// Each row starts i * interval seconds in; with the defaults 0.1 and 0.2, row 3 starts
			// at 0.3 s and is fully visible at 0.5 s.
			listItemsTransitionSequence.Insert(
				i * listItemsTransitionInterval, 
				listItem.canvasGroup.DOFade(1f, listItemsTransitionDuration)
			);
			// From() places the row the slide offset to the right of its laid-out X and moves it
			// back into place.
			listItemsTransitionSequence.Insert(
				i * listItemsTransitionInterval, 
				listItem.transform.DOLocalMoveX(listItem.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From()
			);	
		}
	}

	private void CreateListItem(AchievementData achievementData)
	{
		AchievementListItem listItem = Instantiate<AchievementListItem>(listItemPrefab);
		listItem.Initialize(achievementData);
		listItems.Add(listItem);

		listItem.transform.SetParent(itemContainer, false);		

		listItem.onClick.AddListener(() =>
		{
			OnListItemClicked(listItem);
		});	
	}

	private void SelectListItem(int index)
	{
		// An out-of-range index leaves the selection unchanged and raises no event. This covers
		// index 0 on an empty list and -1 from IndexOf.
		if (index < 0 || index >= listItems.Count)
		{
			return;
		}

		selectedListItem = listItems[index];
		// Selecting the row that is already selected still runs the setter, so its highlight fade
		// plays again.
		selectedListItem.isSelected = true;

		for (int i = 0; i < listItems.Count; ++i)
		{
			if (listItems[i] != selectedListItem)
			{
				listItems[i].isSelected = false;
			}
		}  

		if (ListItemSelectedEvent != null)
		{
			ListItemSelectedEvent(selectedListItem);
		}
	}

	private void OnListItemClicked(AchievementListItem listItem)
	{
		SelectListItem(listItems.IndexOf(listItem));
	}
}
