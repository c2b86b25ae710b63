/*
 * Transition out of level 25. The game slows to a fifth of normal speed and the music fades out
 * while a fader covers the screen. Once the fader is ready, the level and player are hidden and
 * normal speed is restored. When the cutscene closes, another event is started.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_25_Exit : GameEventObject
{
    public UIViewController endingFader;
    public ViewController endingCutscene;
    public GameEventObject endingEventObject;
    public GameObject levelObject;

    public override IEnumerator Play()
    {
        Time.timeScale = 0.2f;

        AudioManager.CrossFadeMusic(null, 1f);

        endingFader.Show();

        GameEventUtil.ToggleControlUI(false);

        yield return StartCoroutine(endingFader.WaitForReady());

        Singleton<GameUIManager>.instance.warningViewController.Close();
        levelObject.SetActive(false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);

        // Restored before the two-second wait, because WaitForSeconds runs on scaled time and
        // would take ten real seconds at 0.2.
        Time.timeScale = 1f;

        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(2f);

        endingCutscene.Show();

        while (endingCutscene.viewState != ViewState.Closed)
        {
            yield return null;
        }

        endingEventObject.PlayEvent();
    }
}
