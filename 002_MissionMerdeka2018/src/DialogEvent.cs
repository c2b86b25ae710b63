/*
 * Pauses the game and locks the HUD, then shows the dialog named by dialogInfoName and waits for
 * it to close. It runs the PlayOnDialogFinished hook if that returns a routine, then restores the
 * HUD and resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogEvent : GameEventObject
{
    public string dialogInfoName;

    public override IEnumerator Play()
	{
        GameManager.instance.PauseGame();

        GameUIManager.instance.ToggleHUDInteractability(false);

		GameUIManager.instance.dialogPanelController.Show(dialogInfoName);
		if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
		{
			yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
		}

        // A null from the hook means there is no follow-up; otherwise the hook is called again and
        // its routine runs to completion before play resumes.
        var coroutines = PlayOnDialogFinished();
        if (coroutines != null)
        {
		    yield return StartCoroutine(PlayOnDialogFinished());
        }

        GameUIManager.instance.ToggleHUDInteractability(true);
    
        GameManager.instance.ResumeGame();
    }

    /// <summary>
    /// Subclasses override this to return a coroutine that runs after the dialog closes, while the
    /// game is still paused.
    /// </summary>
    protected virtual IEnumerator PlayOnDialogFinished()
    {
        return null;
    }
}
