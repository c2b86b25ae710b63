/*
 * Plays the final exit sequence. Input is locked, the player gets infinite HP, the exit is
 * revealed and the camera focuses on it. After a real-time delay the game slows to 0.2 speed while
 * the music fades out and the ending fader shows. Once the fader is ready, the level and player
 * are hidden, normal time is restored, an optional ending cutscene is shown and waited on until it
 * is Ready, and the ending event is played.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_25_Exit : GameEventObject
{
    public GameObject exit;
    public Transform exitFocusPoint;
    public UIViewController endingFader;
    public ViewController endingCutscene;
    public GameEventObject endingEventObject;
    public GameObject levelObject;

    public float exitFocusDuration = 1f;
    public float endingFadeDelay = 3f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);

        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        exit.SetActive(true);
        yield return StartCoroutine(GameEventUtil.CameraFocusAt(exitFocusPoint, exitFocusDuration));
        // Measured in unscaled seconds, so endingFadeDelay holds regardless of timeScale.
        yield return new WaitForSecondsRealtime(endingFadeDelay);

        Time.timeScale = 0.2f;

        AudioManager.CrossFadeMusic(null, 1f);
        endingFader.Show();

        GameEventUtil.ToggleControlUI(false);

        yield return StartCoroutine(endingFader.WaitForReady());

        // Close warning UI immediately
        Singleton<GameUIManager>.instance.warningViewController.Close();

        // Remove the level
        levelObject.SetActive(false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);
        // Restored before the 2-second wait below, which uses scaled time; at 0.2 that wait would
        // last 10 real seconds.
        Time.timeScale = 1f;

        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(2f);

        if (endingCutscene != null)
        {
            endingCutscene.Show();

            while (endingCutscene.viewState != ViewState.Ready)
            {
                yield return null;
            }
        }

        endingEventObject.PlayEvent();
    }
}
