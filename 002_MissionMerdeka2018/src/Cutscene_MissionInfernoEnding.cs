/*
 * Provides cutscene hooks that play a sound, crossfade to new music, and show or close dialogs on
 * the shared dialog panel. Showing a dialog pauses the animator, so the cutscene timeline holds
 * until the panel reports the dialog finished; it then resumes at normal speed. Start hides the
 * panel's skip button and backdrop.
 */
using UnityEngine;
using System.Collections;

public class Cutscene_MissionInfernoEnding : ViewController
{
    public Animator animator;

    private void Start()
    {
        Singleton<GameUIManager>.instance.dialogPanelController.ToggleButtonSkip(false);
        Singleton<GameUIManager>.instance.dialogPanelController.ToggleBackdrop(false);
    }

    public void PlaySound(AudioClip sound)
    {
        AudioManager.PlaySound(sound);
    }

    public void PlayMusic(AudioClip music)
    {
        // The clip is stored on the background music controller as well as being crossfaded to.
        Singleton<BackgroundMusicController>.instance.musicClip = music;
        AudioManager.CrossFadeMusic(music, 1);
    }

    public void ShowDialog_CloseOnFinished(string dialog)
    {
        // The flag is set before ShowDialog, so it is already in place when the panel shows this
        // dialog.
        Singleton<GameUIManager>.instance.dialogPanelController.closeOnDialogFinished = true;
        ShowDialog(dialog);
    }

    public void ShowDialog_DontCloseOnFinished(string dialog)
    {
        Singleton<GameUIManager>.instance.dialogPanelController.closeOnDialogFinished = false;
        ShowDialog(dialog);
    }

    public void ShowDialog(string dialog)
    {
        StartCoroutine(PlayDialog(dialog));
    }

    IEnumerator PlayDialog(string dialog)
    {
        // Speed 0 freezes the animation. It is set back to 1 at the end even when the panel stayed
        // hidden and nothing was awaited.
        animator.speed = 0;
        Singleton<GameUIManager>.instance.dialogPanelController.Show(dialog);
        // Waits for the dialog to finish, whether it is still showing or already showed; a missing
        // dialog stays hidden and the animation resumes at once.
        if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
        {
            while (!Singleton<GameUIManager>.instance.dialogPanelController.isFinished)
            {
                yield return null;
            }
        }
        animator.speed = 1;
    }

    public void CloseDialog()
    {
        Singleton<GameUIManager>.instance.dialogPanelController.Close();
    }
}
