/*
 * Fills the details panel from an AchievementListItem and hides the name, description and reward
 * while the item is not revealed. The claim button is enabled only for a completed achievement
 * whose reward has not been claimed. ClaimReward checks both conditions again, records the claim
 * in the game data, saves, and then refreshes the list item and this panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Details of the achievement picked in the list, with a button to claim its reward once it is
/// completed.
/// </summary>
public class AchievementDetailsPanelController : MonoBehaviour
{
    public Text textName;
    public Text textDescription;
    public Text textReward;
    public Image imageIcon;
    public Button buttonClaim;

    public AchievementListItem listItem { get; private set; }

    public void UpdateDetails(AchievementListItem listItem)
    {
        this.listItem = listItem;

        AchievementData data = listItem.achievementData;

        if (!listItem.isRevealed)
        {
            textName.text = "???";
            textDescription.text = string.Empty;
            textReward.text = string.Empty;
            buttonClaim.interactable = false;
            return;
        }

        textName.text = data.name;
        textDescription.text = data.formattedDescription;
        textReward.text = data.reward != null ? RewardManager.GetRewardName(data.reward) : string.Empty;

        if (imageIcon != null)
        {
            imageIcon.sprite = AchievementManager.LoadAchievementIcon(data.id);
        }

        // Both conditions are required: a completed achievement whose reward is already claimed
        // keeps the button off, so the panel cannot claim the same reward twice.
        buttonClaim.interactable = listItem.isCompleted && !GameDataManager.gameData.IsAchievementRewardClaimed(data.id);
    }

    public void ClaimReward()
    {
        if (listItem == null || !listItem.isCompleted)
        {
            return;
        }

        AchievementId id = listItem.achievementData.id;

        if (GameDataManager.gameData.IsAchievementRewardClaimed(id))
        {
            return;
        }

        // The game is saved right after the claim, so the claim is stored before the list item and
        // panel are refreshed.
        GameDataManager.gameData.ClaimAchievementReward(id);
        GameDataManager.Save();

        listItem.UpdateContent();
        UpdateDetails(listItem);
    }
}
