/*
 * Tutorial: pauses the game and the HUD, shows the tutorial panel for tutorialName and waits for
 * it to close. It then runs an optional subclass step and restores the HUD and the game.
 */
using System.Collections;
using UnityEngine;

public class TutorialEvent : GameEventObject
{
    public string tutorialName;

    public override IEnumerator Play()
    {
        Singleton<GameManager>.instance.PauseGame();
        Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

        Singleton<GameUIManager>.instance.tutorialPanelController.Show(tutorialName);
        if (Singleton<GameUIManager>.instance.tutorialPanelController.viewState != ViewState.Hidden)
        {
            yield return StartCoroutine(Singleton<GameUIManager>.instance.tutorialPanelController.WaitForClosed());
        }

        var coroutineOnTutorialFinished = PlayOnTutorialFinished();
        // As in LevelIntroEvent, the base hook's null skips this step; an override written with
        // yield is called twice, and the second enumerator runs.
        if (coroutineOnTutorialFinished != null) yield return StartCoroutine(PlayOnTutorialFinished());

        Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
        Singleton<GameManager>.instance.ResumeGame();
    }

    protected virtual IEnumerator PlayOnTutorialFinished()
    {
        return null;
    }
}
