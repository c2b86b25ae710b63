/*
 * Plays the movement tutorial event when the intro starts. After the intro dialog, it hides the
 * primary action, gadget, gadget menu and item menu buttons on the virtual pad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelIntro_Level_1 : LevelIntroEvent
{
	public override void OnEventStarted()
	{
		base.OnEventStarted();

		GenericGameEventPlayer.PlayTutorialEvent("Tutorial_Movement");
	}

	protected override IEnumerator PlayOnDialogFinished()
	{
		VirtualPadController.instance.TogglePrimaryActionButton(false);
		VirtualPadController.instance.ToggleGadgetButtons(false);
		VirtualPadController.instance.ToggleGadgetMenuButton(false);
		VirtualPadController.instance.ToggleItemMenuButton(false);
		yield break;
	}
}
