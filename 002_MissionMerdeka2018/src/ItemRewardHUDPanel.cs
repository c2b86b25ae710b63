/*
 * HUD panel that shows a reward's name. If the object is disabled while the view isn't hidden, it
 * closes immediately, so its view state goes back to hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRewardHUDPanel : UIViewController 
{
	public Text textReward;

	public void Show(Reward reward)
	{
		textReward.text = RewardManager.GetRewardName(reward);
		Show();
	}

	void OnDisable()
	{
		if (viewState != ViewState.Hidden)
		{
			CloseImmediately();
		}
	}
}
