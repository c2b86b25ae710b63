/*
 * Fills the banner's texts and icon from the achievement's data, falling back to the id's name
 * when no data is found, then shows the banner. Once the view is ready, a coroutine waits
 * displayDuration seconds and closes it. isOpen stays true from Show(id) until the view is
 * deactivated, so a caller can yield on WaitForClosed before showing the next banner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Banner that announces a completed achievement and closes itself after displayDuration seconds.
/// </summary>
public class AchievementBannerController : UIViewController
{
    public Text textName;
    public Text textDescription;
    public Image imageIcon;

    public float displayDuration = 3f;

    public AchievementId achievementId { get; private set; }

    private bool isOpen;

    public void Show(AchievementId id)
    {
        achievementId = id;

        AchievementData data = AchievementManager.GetAchievementData(id);
        textName.text = data != null ? data.name : id.ToString();
        textDescription.text = data != null ? data.formattedDescription : string.Empty;

        if (imageIcon != null)
        {
            imageIcon.sprite = AchievementManager.LoadAchievementIcon(id);
        }

        isOpen = true;
        Show();
    }

    protected override void OnViewReady()
    {
        base.OnViewReady();

        StartCoroutine(CloseAfterDisplayDuration());
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        isOpen = false;
    }

    private IEnumerator CloseAfterDisplayDuration()
    {
        // Real time is used, so the banner still closes while Time.timeScale is 0, as in a paused
        // game.
        yield return new WaitForSecondsRealtime(displayDuration);

        Close();
    }

    /// <summary>
    /// Ends once the banner shown last has closed.
    /// </summary>
    public IEnumerator WaitForClosed()
    {
        while (isOpen)
        {
            yield return null;
        }
    }
}
