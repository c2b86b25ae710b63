/*
 * A list-row button for one achievement. A revealed achievement shows its name, its description,
 * and then either a claimed icon, a completed icon or a progress percentage; an unrevealed one
 * shows only the hidden content. Completion and reveal state are read once in Initialize, while
 * claim status and progress are read again on each UpdateContent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementListItem : Button 
{	
	public Text textName;
	public Text textDescription;
	public Text textProgress;
	public Image selectionHighlight;
	public GameObject iconCompleted;
	public GameObject iconClaimed;
	public GameObject normalContent;
	public GameObject hiddenContent;
	public CanvasGroup canvasGroup;

	public AchievementData achievementData { get; private set; }

	public bool isCompleted { get; private set; }
	public bool isRevealed { get; private set; }

	public bool isSelected
	{
		get { return _isSelected; }
		set
		{
			_isSelected = value;
			selectionHighlight.gameObject.SetActive(_isSelected);

			if (_isSelected)
			{
				// Alpha is zeroed before the fade, so the highlight fades in from transparent on
				// every selection.
				Color startColor = selectionHighlight.color;
				startColor.a = 0f;
				selectionHighlight.color = startColor;
				
				selectionHighlight.DOFade(1f, 0.3f);
			}
		}
	}
	private bool _isSelected;   

	public void Initialize(AchievementData achievementData)
	{
		this.achievementData = achievementData;
		isCompleted = FacebookGameServicesManager.IsAchievementCompletedByCurrentUser(achievementData.id);
		isRevealed = AchievementManager.IsAchievementRevealed(achievementData.id);
		UpdateContent();
	}

	public void UpdateContent()
	{
		normalContent.SetActive(isRevealed);
		hiddenContent.SetActive(!isRevealed);

		if (isRevealed)
		{
			textName.text = achievementData.name;
			textDescription.text = achievementData.formattedDescription;
			
			bool isClaimed = GameDataManager.gameData.IsAchievementRewardClaimed(achievementData.id);
			// Claimed is checked before completed, so a claimed achievement shows only the claimed
			// icon.
			if (isClaimed)
			{
				iconClaimed.SetActive(true);
				iconCompleted.SetActive(false);
				textProgress.gameObject.SetActive(false);
			}
			else if (isCompleted)
			{
				iconClaimed.SetActive(false);
				iconCompleted.SetActive(true);
				textProgress.gameObject.SetActive(false);
			}
			else
			{
				iconClaimed.SetActive(false);
				iconCompleted.SetActive(false);
				textProgress.gameObject.SetActive(true);
				AchievementObject achievementObject = AchievementManager.GetAchievementObject(achievementData.id);
				// A missing achievement object counts as 0 progress. The int cast truncates, so
				// 0.756 displays as "75%".
				float progress = achievementObject != null ? achievementObject.GetCurrentProgressPercent() : 0f;
				textProgress.text = string.Format("{0}%", (int)(progress * 100f));
			}
		}
	}
}
