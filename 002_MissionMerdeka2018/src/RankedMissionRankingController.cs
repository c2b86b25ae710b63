/*
 * Lets the player step through the unlocked ranks, numbered from 1 to the count of unlocked rank
 * groups. selectedIndex holds the 1-based rank on show. Initialize loads the unlocked groups and
 * selects rank 1, and each selection updates the label and raises RankSelectedEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class RankedMissionRankingController : MonoBehaviour
{
    public Button previousButton;
    public Button nextButton;
    public Text rankLabelText;

    private RankedMissionLevelInfo levelInfo;
    private List<RankedMissionsByRanking> rankedMissionsByRankingInfo;
    private int selectedIndex;
    private int startingRank = 1;
    public event Action<int> RankSelectedEvent;
    private const string RankPrefix = "RANK ";

    public void Initialize(RankedMissionLevelInfo levelInfo)
    {
        this.levelInfo = levelInfo;
        rankedMissionsByRankingInfo = new List<RankedMissionsByRanking>();
        rankedMissionsByRankingInfo = this.levelInfo.GetAllMissionsUnlocked();
        this.previousButton.gameObject.SetActive(true);
        this.nextButton.gameObject.SetActive(true);
        SelectRank(startingRank);
    }

    public void SelectNextRank()
    {
        // Wraps forward and skips 0. For example, with 3 ranks, 3 goes to (4 % 4) = 0, which
        // becomes 1, and 1 goes to 2.
        int nextIndex = ((selectedIndex + 1) % (rankedMissionsByRankingInfo.Count + 1));
        if (nextIndex == 0)
        {
            nextIndex = 1;
        }
        SelectRank(nextIndex);
    }

    public void SelectPreviousRank()
    {
        // Wraps backward. For example, with 3 ranks, 1 goes to (0 + 3) % 3 = 0, which becomes 3,
        // and 3 goes to 2.
        int nextIndex = ((selectedIndex - 1 + rankedMissionsByRankingInfo.Count) % rankedMissionsByRankingInfo.Count);
        if (nextIndex == 0)
        {
            nextIndex = rankedMissionsByRankingInfo.Count;
        }
        SelectRank(nextIndex);
    }

    /// <summary>
    /// Shows "RANK " plus the number, such as "RANK 2", then notifies the listeners.
    /// </summary>
    private void SelectRank(int selectedRank)
    {
        selectedIndex = selectedRank;
        this.rankLabelText.text = RankPrefix + selectedIndex;
        if (this.RankSelectedEvent != null)
        {
            this.RankSelectedEvent(selectedIndex);
        }
    }
}
