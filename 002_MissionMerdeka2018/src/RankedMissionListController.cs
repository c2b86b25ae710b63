/*
 * Rebuilds one rank's rows from listItemPrefab under listItemContainer on every GenerateLevelList
 * call. Each row's click runs OnListItemClick, which ignores unavailable rows, marks only the
 * clicked row as selected and raises LevelSelectedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one row per mission of a rank and reports the row the player picks.
/// </summary>
public class RankedMissionListController : MonoBehaviour
{
    public RankedMissionListItem listItemPrefab;

    public Transform listItemContainer;

    private List<RankedMissionListItem> listItems = new List<RankedMissionListItem>();

    /// <summary>
    /// Raised with the level inside the rank (1-based) and the rank.
    /// </summary>
    public event Action<int, int> LevelSelectedEvent;

    public void GenerateLevelList(RankedMissionsByRanking missionsByRanking)
    {
        // The old rows are destroyed first, so a call for another rank leaves none of the previous
        // rank's rows, and a null ranking leaves the list empty.
        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i].gameObject);
        }
        listItems.Clear();

        if (missionsByRanking == null)
        {
            return;
        }

        for (int i = 0; i < missionsByRanking.missions.Count; i++)
        {
            RankedMissionListItem listItem = Instantiate<RankedMissionListItem>(listItemPrefab);
            // Passing false keeps the prefab's local layout instead of its world position.
            listItem.transform.SetParent(listItemContainer, false);
            listItems.Add(listItem);

            // i + 1 makes levels 1-based, as missions[0] is level 1.
            listItem.Initialize(missionsByRanking.missions[i], i + 1, missionsByRanking.missionRank);
            listItem.isSelected = false;

            // listItem is declared inside the loop, so each lambda captures and reports its own
            // row.
            listItem.onClick.AddListener(() =>
            {
                OnListItemClick(listItem);
            });
        }
    }

    private void OnListItemClick(RankedMissionListItem selectedItem)
    {
        // An unavailable row changes no selection and raises no event.
        if (selectedItem.currentState == RankedMissionListItem.State.NotAvailable)
        {
            return;
        }

        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].isSelected = listItems[i] == selectedItem;
        }

        if (LevelSelectedEvent != null)
        {
            LevelSelectedEvent(selectedItem.level, selectedItem.missionRank);
        }
    }
}
