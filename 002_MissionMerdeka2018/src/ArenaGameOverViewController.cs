/*
 * When the view becomes ready with the revival view already closed, or when the player declines
 * revival, this opens the arena result view and closes itself.
 */
using UnityEngine;
using DG.Tweening;

public class ArenaGameOverViewController : GameOverViewController 
{
	public UIViewController resultViewController;

	protected override void OnViewReady()
	{
		base.OnViewReady();

		if (revivalViewController.viewState == ViewState.Closed)
		{
			ShowResult();
		}
	}

	protected override void OnRevivalViewClosed()
	{
		base.OnRevivalViewClosed();

		if (!revivalViewController.decision)
		{
			ShowResult();
		}
	}

	private void ShowResult()
	{
		resultViewController.Show();
		Close();
	}
}
