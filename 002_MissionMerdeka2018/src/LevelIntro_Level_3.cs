/*
 * After the intro dialog, hides the gadget buttons and the gadget menu button on the virtual pad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelIntro_Level_3 : LevelIntroEvent
{
	protected override IEnumerator PlayOnDialogFinished()
	{
		VirtualPadController.instance.ToggleGadgetButtons(false);
		VirtualPadController.instance.ToggleGadgetMenuButton(false);
		yield break;
	}
}
