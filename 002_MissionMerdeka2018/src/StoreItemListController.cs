/*
 * Builds the store item list for the selected character, with subclasses supplying the items
 * through GenerateListItems. On a character change, the old items are destroyed and rebuilt. The
 * new items fade and slide in one after another, the first chosen item is selected, and the scroll
 * view returns to the top. Selection stays single: selecting one item clears the flag on the
 * others and raises ListItemSelectedEvent for listeners such as a details panel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StoreItemListController<T> : MonoBehaviour where T : class
{
    public Transform itemContainer;
    public GameObject listItemPrefab;
    public ScrollRect scroller;
    public float listItemsTransitionInterval = 0.1f;
    public float listItemsTransitionDuration = 0.2f;
    /// <summary>
    /// Items start this far right of their resting x and slide back to it.
    /// </summary>
    public float listItemsTransitionSlideOffset = 100;

    public StoreListItem<T> selectedListItem
    {
        get;
        protected set;
    }

    protected CharacterId selectedPlayerId;
    protected List<StoreListItem<T>> listItems = new List<StoreListItem<T>>();
    private Sequence listItemsTransitionSequence;

    public event Action<StoreListItem<T>> ListItemSelectedEvent;

    protected virtual void OnListItemSelected()
    {
        if (ListItemSelectedEvent != null)
            ListItemSelectedEvent(selectedListItem);
    }

    public void AddListItemSelectedEventHandler(Action<StoreListItem<T>> handler)
    {
        ListItemSelectedEvent += handler;
    }

    public void RemoveListItemSelectedEventHandler(Action<StoreListItem<T>> handler)
    {
        ListItemSelectedEvent -= handler;
    }

    public void UpdateListItemsContent()
    {
        if (listItems != null)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].UpdateContent();
            }
        }
    }

    public virtual void UpdateList(CharacterId playerId)
    {
        // Reselecting the same character does nothing, and Undefined is never stored, so the list
        // keeps its last content.
        if (selectedPlayerId == playerId)
            return;

        if (playerId == CharacterId.Undefined)
            return;

        selectedPlayerId = playerId;

        // An empty list is always rebuilt; otherwise a subclass can skip the rebuild through
        // ShouldUpdateListItemsWhenCharacterChanged.
        if (listItems == null || listItems.Count == 0 || ShouldUpdateListItemsWhenCharacterChanged())
        {
            ClearListItems();
            GenerateListItems();
            TransitionListItems();
            SelectListItem(GetFirstSelectedItemIndex());
            ResetScroller();

            // A second reset runs after the next fixed update; coroutines cannot start on an
            // inactive object, so that reset is skipped when this one is inactive.
            if (gameObject.activeInHierarchy)
                StartCoroutine(DelayResetScroller());
        }
    }

    protected virtual int GetFirstSelectedItemIndex()
    {
        return 0;
    }

    protected virtual bool ShouldUpdateListItemsWhenCharacterChanged()
    {
        return true;
    }

    protected virtual void GenerateListItems()
    {
    }

    protected void ClearListItems()
    {
        if (listItems == null)
            return;

        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i].gameObject);
        }

        listItems.Clear();
    }

    protected IEnumerator DelayResetScroller()
    {
        yield return new WaitForFixedUpdate();
        ResetScroller();
    }

    protected void ResetScroller()
    {
        // A value of 1 is the top of a vertical ScrollRect.
        scroller.verticalNormalizedPosition = 1;
    }

    protected void OnListItemClicked(StoreListItem<T> listItem)
    {
        // IndexOf returns -1 for an item not in the list, and SelectListItem ignores it.
        SelectListItem(listItems.IndexOf(listItem));
    }

    protected void SelectListItem(int index)
    {
        // An invalid index, including any index into an empty list, keeps the previous selection
        // and raises no event.
        if (index < 0 || index >= listItems.Count)
            return;

        selectedListItem = listItems[index];
        selectedListItem.isSelected = true;

        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i] != selectedListItem)
                listItems[i].isSelected = false;
        }

        OnListItemSelected();
    }

    protected virtual void CreateListItem(T data)
    {
        GameObject clone = Instantiate(listItemPrefab);
        StoreListItem<T> listItem = clone.GetComponent<StoreListItem<T>>();
        listItem.Initialize(data);
        listItems.Add(listItem);

        listItem.transform.SetParent(itemContainer, false);
        // The lambda captures this item, so each click selects its own entry.
        listItem.onClick.AddListener(() => OnListItemClicked(listItem));
    }

    protected void TransitionListItems()
    {
        // A running transition is killed first, so two transitions never overlap.
        if (listItemsTransitionSequence != null)
            listItemsTransitionSequence.Kill();

        listItemsTransitionSequence = DOTween.Sequence();

        // Register tweening
        for (int i = 0; i < listItems.Count; i++)
        {
            StoreListItem<T> listItem = listItems[i];
            listItem.canvasGroup.alpha = 0;
            // Item i starts at i times the interval: with a 0.1 s interval and a 0.2 s duration,
            // item 3 fades in from 0.3 s to 0.5 s.
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.canvasGroup.DOFade(1, listItemsTransitionDuration));
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.transform.DOLocalMoveX(listItem.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
        }
    }
}
