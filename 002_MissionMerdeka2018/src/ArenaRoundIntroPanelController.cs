/*
 * Shows the round intro with a one-based round number; with the default format, index 0 displays
 * as "Round 1". The text is set before the view is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArenaRoundIntroPanelController : UIViewController 
{
	public Text textRound;
	public string textRoundFormat = "Round {0}";

	public override void Show()
	{
		int currentRound = ArenaLevelManager.instance.currentRoundIndex + 1;
		textRound.text = string.Format(textRoundFormat, currentRound);
		base.Show();
	}
}
