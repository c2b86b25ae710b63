/*
 * Final ending of level 25. It wins the game and waits for the win view to close, then hands out
 * the completion reward only when the inventory lacks it. After that it shows the ending view: a
 * thanks panel for three seconds, then a splash image that fades in.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Event_World_2_Level_25_Ending : GameEventObject
{
    public EndingViewController endingViewController;
    public Reward completionReward;


    public override IEnumerator Play()
    {
        var gameWinView = (GameWinViewController)Singleton<GameUIManager>.instance.gameWinView;

        // Set before WinGame shows the result view, so that continuing closes the view and lets
        // WaitForClosed below return.
        gameWinView.levelResultViewController.closeViewOnContinue = true;

        Singleton<GameManager>.instance.WinGame(true);


        yield return StartCoroutine(gameWinView.WaitForClosed());

        yield return StartCoroutine(ProvideReward());


        endingViewController.Show();

        endingViewController.thanksPanel.gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);

        endingViewController.thanksPanel.gameObject.SetActive(false);

        endingViewController.splashImagePanel.gameObject.SetActive(true);

        // From() plays the fade in reverse: the panel starts at alpha 0 and fades up to its
        // current alpha over 0.3 seconds.
        endingViewController.splashImagePanel.DOFade(0f, 0.3f).From();
    }

    private IEnumerator ProvideReward()
    {
        // The inventory check stops the reward being granted twice, so replaying the level goes
        // straight on to the ending view.
        if (!GameDataManager.gameData.playerInventory.ContainsItem(completionReward.id))
        {
            RewardManager.GiveReward(completionReward);

            RewardPanelController.instance.Show(completionReward);

            while (RewardPanelController.instance.viewState != ViewState.Closed)
                yield return null;
        }
    }
}
