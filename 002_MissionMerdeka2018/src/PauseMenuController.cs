/*
 * Pause overlay: activating it pauses the game, shows the currency panel, fills in the level play
 * time and shows the retry button only when canRetry is set; deactivating it resumes the game.
 * Close hides the currency panel only when the base view reports it can close, so the two panels
 * close together.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuController : UIViewController
{
    public Text textLevelPlayTime;
    public Button buttonRetry;

    public bool canRetry = true;

    #region UIViewController
    protected override void ActivateView()
    {
        base.ActivateView();

        GameManager.instance.PauseGame();

        GameUIManager.instance.playerCronPanel.Show();

        UpdatePlayTime();

        buttonRetry.gameObject.SetActive(canRetry);
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        GameManager.instance.ResumeGame();
    }

    public override void Close()
    {
        if (CanCloseView())
        {
            GameUIManager.instance.playerCronPanel.Close();
        }

        base.Close();
    }
    #endregion

    #region listeners
    public void Continue()
    {
        Close();
    }
    
    public void Retry()
    {
        GameManager.instance.Replay();
    }

    /// <summary>
    /// Sends the quit analytics before quitting, with time in level measured in unscaled seconds
    /// since level start, so paused time counts too.
    /// </summary>
    public void Quit()
    {
        CustomAnalyticsManager.SendLevelQuitEvent(LevelInfoManager.GetCurrentLevel(), Time.unscaledTime - GameManager.instance.levelStartTime, GameManager.instance.revivalCount);

        GameManager.instance.Quit();
    }

    public void ShowControlSettings()
    {
        GameUIManager.instance.ShowControlSettings();
    }
    #endregion

    #region internal methods
    private void UpdatePlayTime()
    {
        // levelPlayTime is read as seconds; for example 75 becomes a span of 1 minute 15 seconds
        // before formatting.
        TimeSpan timeSpan = TimeSpan.FromSeconds(GameManager.instance.levelPlayTime);
        textLevelPlayTime.text = UIUtility.GetTimerString(timeSpan);
    }
    #endregion
}
