/*
 * Runs the closing sequence. It cross-fades to the ending music, shows the ending view and records
 * the win, then waits for the view to be ready and plays the ending dialog. It then shows the win
 * screen until it closes, shows the thanks panel for three seconds and fades in the splash image.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndingEvent : GameEventObject
{
	private const string DialogEnding = "Dialog_EndingDialogue";

	public EndingViewController endingViewController;

	public AudioClip endingMusic;

	public override IEnumerator Play()
	{
		AudioManager.CrossFadeMusic(endingMusic);
		endingViewController.Show();

		GameManager.instance.WinGame(false);

		yield return StartCoroutine(endingViewController.WaitForReady());

		GameUIManager.instance.dialogPanelController.Show(DialogEnding);
		if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
		{
			yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
		}

        GameWinViewController gameWinView = (GameWinViewController)GameUIManager.instance.gameWinView;
        gameWinView.levelResultViewController.closeViewOnContinue = true;
        gameWinView.Show();
        yield return StartCoroutine(gameWinView.WaitForClosed());

		endingViewController.thanksPanel.gameObject.SetActive(true);
		// WaitForSeconds uses scaled time, so this three-second wait changes length with
		// Time.timeScale.
		yield return new WaitForSeconds(3f);
		endingViewController.thanksPanel.gameObject.SetActive(false);

		endingViewController.splashImagePanel.gameObject.SetActive(true);
		// From() tweens the alpha from 0 up to the panel's current alpha over 0.3 s, so the splash
		// fades in.
		endingViewController.splashImagePanel.DOFade(0f, 0.3f).From();
	}
}
