/*
 * Level intro: pauses the game and the HUD, shows the dialog named after the active scene unless
 * skipIntroDialog is set, runs an optional subclass step, then restores the HUD and the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelIntroEvent : GameEventObject
{
    private const string PrefixDialogInfoName = "Dialog_";

    public bool skipIntroDialog = false;

    public override IEnumerator Play()
    {
        Singleton<GameManager>.instance.PauseGame();
        Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

        if (!skipIntroDialog)
        {
            // Uses the name of the active scene, for example "Dialog_Level_5" in scene Level_5,
            // not the sceneName given to GenericGameEventPlayer.
            string dialogInfoName = PrefixDialogInfoName + SceneManager.GetActiveScene().name;
            Singleton<GameUIManager>.instance.dialogPanelController.Show(dialogInfoName);
            if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
            {
                yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
            }
        }

        var coroutineOnDialogFinished = PlayOnDialogFinished();
        // The base hook returns null, so the step is skipped; an override written with yield
        // always returns an enumerator, and the one that runs comes from a second call.
        if (coroutineOnDialogFinished != null) yield return StartCoroutine(PlayOnDialogFinished());

        Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
        Singleton<GameManager>.instance.ResumeGame();
    }

    protected virtual IEnumerator PlayOnDialogFinished()
    {
        return null;
    }
}
