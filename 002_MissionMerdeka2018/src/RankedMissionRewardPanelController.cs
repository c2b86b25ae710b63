/*
 * Fills textRewards from the given mission and sets it to empty when the mission or its rewards
 * are null, so reusing the panel never shows names left from an earlier mission.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the rewards of the selected ranked mission, one name per line.
/// </summary>
public class RankedMissionRewardPanelController : MonoBehaviour
{
    public Text textRewards;

    public RankedMissionInfo rankedMissionInfo { get; private set; }

    public void Initialize(RankedMissionInfo rankedMissionInfo)
    {
        this.rankedMissionInfo = rankedMissionInfo;

        string text = string.Empty;

        if (rankedMissionInfo != null && rankedMissionInfo.rewards != null)
        {
            for (int i = 0; i < rankedMissionInfo.rewards.Count; i++)
            {
                // The separator goes before every entry but the first, so no line break trails.
                if (i > 0)
                {
                    text += "\n";
                }
                text += RewardManager.GetRewardName(rankedMissionInfo.rewards[i]);
            }
        }

        textRewards.text = text;
    }
}
