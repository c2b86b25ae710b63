/*
 * Plays the portal's unlock effect and shows the gadget unlock view while the game is paused and
 * the HUD is locked. After the view closes, it saves the gadget as unlocked, deactivates the
 * portal, opens the exit door if one is set, and runs the optional PlayOnGadgetUnlockViewClosed
 * hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GadgetUnlockEvent : GameEventObject
{
    public GadgetId gadgetId;

    public GadgetPortal gadgetPortal;

	public override IEnumerator Play()
	{
        GameManager.instance.PauseGame();

        GameUIManager.instance.ToggleHUDInteractability(false);

		gadgetPortal.TriggerUnlockEffect();
		// A realtime wait, so this half-second pause after the effect does not depend on
		// Time.timeScale.
		yield return new WaitForSecondsRealtime(0.5f);
		
		GameUIManager.instance.gadgetUnlockViewController.Show(gadgetId);
		yield return StartCoroutine(GameUIManager.instance.gadgetUnlockViewController.WaitForClosed());

        GameDataManager.gameData.UnlockGadget(gadgetId);
        gadgetPortal.ToggleActiveState(false);

        if (gadgetPortal.doorExit != null)
        {
			gadgetPortal.doorExit.isOpened = true;
        }

        var coroutines = PlayOnGadgetUnlockViewClosed();
        if (coroutines != null)
        {
		    yield return StartCoroutine(PlayOnGadgetUnlockViewClosed());
        }

        GameUIManager.instance.ToggleHUDInteractability(true);
    
        GameManager.instance.ResumeGame();
    }

    /// <summary>
    /// Returning null skips the follow-up; subclasses return a coroutine that runs before the game
    /// resumes.
    /// </summary>
    protected virtual IEnumerator PlayOnGadgetUnlockViewClosed()
    {
        return null;
    }
}
