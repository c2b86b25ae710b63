/*
 * Button for one day of the daily reward calendar, showing the reward name (or a placeholder when
 * hidden), the day label, a collected marker and a selection highlight. Setting isCollected or
 * isSelected updates the visuals and recalculates interactivity. As a result, only a selected day
 * that is not yet collected can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardListItem : Button
{
    public Text textReward;
    public Text textDay;
    public GameObject iconCollected;
    public GameObject selectionHighlight;
    public CanvasGroup canvasGroup;
    public string hiddenRewardText = "?";
    public string stringDayFormat = "Day {0}";
    public float inactiveCanvasAlpha = 0.7f;

    private bool _isCollected;
    public bool isCollected
    {
        get { return _isCollected; }
        set
        {
            _isCollected = value;
            iconCollected.SetActive(_isCollected);
            ToggleInteractivity();
        }
    }

    private bool _isSelected;
    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            selectionHighlight.SetActive(_isSelected);
            // Unselected days are dimmed to inactiveCanvasAlpha, which is 0.7 by default.
            canvasGroup.alpha = _isSelected ? 1f : inactiveCanvasAlpha;
            ToggleInteractivity();
        }
    }

    public Reward reward { get; private set; }

    public void Initialize(Reward reward, bool isSelected, bool isCollected, bool hidden, int dayNumber, int todayNumber)
    {
        this.reward = reward;
        // Both setters call ToggleInteractivity, so after these two lines interactivity reflects
        // both flags.
        this.isSelected = isSelected;
        this.isCollected = isCollected;

        textReward.text = hidden ? hiddenRewardText : RewardManager.GetRewardName(reward);
        // With the default format, dayNumber 3 gives "Day 3".
        string dayText = string.Format(stringDayFormat, dayNumber);
        textDay.text = dayText;
    }

    public void ToggleInteractivity()
    {
        // For example, a selected day that is already collected is not interactable, while a
        // selected day that is not yet collected is.
        if (isCollected || !isSelected)
        {
            canvasGroup.interactable = false;
        }
        else
        {
            canvasGroup.interactable = true;
        }
    }

    public void OnCollected()
    {
        isCollected = true;
    }
}
