/*
 * Builds a scrollable ranking list from ScoreInfo entries, keeps a single selected item, and can
 * scroll any entry into view. Initialize truncates the data, rebuilds the items through
 * GenerateListItems and CreateListItem, selects the first item, and resets the scroll to the top
 * one fixed-update step later. The first items fade and slide in through one DOTween sequence.
 * Clicks on items route back through SelectListItem, which raises ListItemSelectedEvent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.UI.Extensions;

public class RankingItemListController : MonoBehaviour
{
    public ScrollRect scroller;
    public Transform itemContainer;
    public RankingListItem listItemPrefab;

    public int maxItemCount = 30;
    public int maxItemCountForTransition = 10;
    public float listItemsTransitionInterval = 0.1f;
    public float listItemsTransitionDuration = 0.2f;
    public float listItemsTransitionSlideOffset = 100;

    public List<RankingListItem> listItems
    {
        get { return _listItems; }
        private set { _listItems = value; }
    }

    public RankingListItem selectedListItem { get; private set; }

    public event System.Action<RankingListItem> ListItemSelectedEvent;

    private List<RankingListItem> _listItems = new List<RankingListItem>();

    private IList<ScoreInfo> scoreInfoList;
    private Sequence listItemsTransitionSequence;
    private UI_ScrollRectOcclusion scrollRectOcclusion;

    /// <summary>
    /// Lists longer than maxItemCount are cut to their first entries in a new list. With the
    /// default of 30, an entry at index 40 gets no item and lookups for it return -1.
    /// </summary>
    public void Initialize(IList<ScoreInfo> scoreInfoList)
    {
        if (scoreInfoList.Count > maxItemCount)
        {
            this.scoreInfoList = scoreInfoList.Take(maxItemCount).ToList();
        }
        else
        {
            this.scoreInfoList = scoreInfoList;
        }

        GenerateListItems();
        SelectListItem(0);

        StartCoroutine(DelayResetScroller());
    }

    public void UpdateList()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].UpdateContent();
        }
    }

    private IEnumerator DelayResetScroller()
    {
        // Deferred one fixed-update step so it applies after the items created in this call are in
        // the content; a value of 1 is the top.
        yield return new WaitForFixedUpdate();
        scroller.verticalNormalizedPosition = 1;
    }

    private void GenerateListItems()
    {
        // Old items are destroyed and the previous sequence is killed, so a rebuild starts from an
        // empty list and no earlier tween keeps running.
        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i].gameObject);
        }
        listItems.Clear();

        for (int i = 0; i < scoreInfoList.Count; i++)
        {
            CreateListItem(scoreInfoList[i]);
        }

        if (listItemsTransitionSequence != null) listItemsTransitionSequence.Kill();
        listItemsTransitionSequence = DOTween.Sequence();
        for (int i = 0; i < listItems.Count; i++)
        {
            // Only the first maxItemCountForTransition items animate; the rest appear at full
            // alpha at once.
            if (i >= maxItemCountForTransition) break;

            RankingListItem item = listItems[i];
            item.canvasGroup.alpha = 0;
            // Item i starts at i times the interval, so with the defaults item 3 begins at 0.3 s
            // and ends at 0.5 s. From() makes the slide start 100 units right of the current x and
            // move back to it.
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, item.canvasGroup.DOFade(1, listItemsTransitionDuration));
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, item.transform.DOLocalMoveX(item.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
        }

        scrollRectOcclusion = GetComponent<UI_ScrollRectOcclusion>();
        if (scrollRectOcclusion != null)
        {
            scrollRectOcclusion.Init();
        }
    }

    private void CreateListItem(ScoreInfo scoreInfo)
    {
        RankingListItem listItem = Instantiate(listItemPrefab);
        listItem.Initialize(scoreInfo);
        listItems.Add(listItem);

        listItem.transform.SetParent(itemContainer, false);

        // The lambda captures this call's listItem, so each listener passes its own item.
        listItem.onClick.AddListener(() => { OnListItemClicked(listItem); });
    }

    public void SelectListItem(ScoreInfo scoreInfo)
    {
        int idx = scoreInfoList.IndexOf(scoreInfo);
        SelectListItem(idx);
    }

    public void SelectListItem(int index)
    {
        // Out-of-range indices are ignored, including -1 from a failed IndexOf. Reselecting the
        // same item still replays its fade and raises the event.
        if (index < 0 || index >= listItems.Count) return;

        selectedListItem = listItems[index];
        selectedListItem.isSelected = true;

        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i] != selectedListItem)
                listItems[i].isSelected = false;
        }

        if (ListItemSelectedEvent != null) ListItemSelectedEvent(selectedListItem);
    }

    public void ScrollToItem(ScoreInfo scoreInfo)
    {
        int idx = scoreInfoList.IndexOf(scoreInfo);
        ScrollToItem(idx);
    }

    public void ScrollToItem(int index)
    {
        if (index < 0 || index >= listItems.Count) return;

        scroller.StopMovement();

        Transform listItemTransform = listItems[index].transform;
        // The difference between the content and item positions, both taken in the scroller's
        // local space, becomes the anchored position, which brings the item to the scroller's
        // origin.
        scroller.content.anchoredPosition = (Vector2)scroller.transform.InverseTransformPoint(scroller.content.position) - (Vector2)scroller.transform.InverseTransformPoint(listItemTransform.position);

        // Clamping to 0..1 pulls the view back when the item is too near an end of the content to
        // reach the origin.
        scroller.verticalNormalizedPosition = Mathf.Clamp01(scroller.verticalNormalizedPosition);
    }

    private void OnListItemClicked(RankingListItem listItem)
    {
        int index = listItems.IndexOf(listItem);
        SelectListItem(index);
    }
}
