/*
 * Shows the cheating-detected dialog and waits for it to close. It then sets every player listed
 * by PlayerCharactersManager to die in one hit and, if showGlitchEffect is on, puts a digital
 * glitch effect on the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheatingDetectedEvent : GameEventObject
{
	private const string DialogCheatingDetected = "Dialog_CheatingDetected";

	public bool showGlitchEffect = true;
	public float glitchEffectIntensity = 1f;

	public override IEnumerator Play()
	{
		GameUIManager.instance.dialogPanelController.Show(DialogCheatingDetected);
		// Waits only while the dialog is open; if Show left the panel Stopped, there is nothing to
		// wait for.
		if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Stopped)
		{
			yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
		}

        IList<PlayerEntity> players = PlayerCharactersManager.instance.players;
        foreach (PlayerEntity player in players)
        {
            player.oneHitDeath = true;
        }

        if (showGlitchEffect)
        {
		    Kino.DigitalGlitch glitchEffect = null;
		    glitchEffect = Camera.main.gameObject.GetComponent<Kino.DigitalGlitch>();
		    // Intensity is set only when the component is added here; a glitch component already
		    // on the camera keeps its own intensity.
		    if (glitchEffect == null)
		    {
                glitchEffect = Camera.main.gameObject.AddComponent<Kino.DigitalGlitch>();
                glitchEffect.intensity = glitchEffectIntensity;
            }
        }
	}
}
