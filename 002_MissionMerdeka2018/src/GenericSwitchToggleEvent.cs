/*
 * Pans the camera to a switchable object, sets its isOn to the configured value, and pans back,
 * with the game paused and the HUD locked throughout. If target has no ISwitchable component, the
 * event ends at once without pausing or moving the camera.
 */
using System.Collections;
using UnityEngine;

public class GenericSwitchToggleEvent : GameEventObject
{
	public GameObject target;

    public bool isOn;

    private ISwitchable switchableTarget;

    public float cameraFocusDuration = 1f;

    public float switchToggleDelay = 0.5f;

    public float switchToggleDuration = 0.5f;

	public override IEnumerator Play()
	{
        switchableTarget = target.GetComponent<ISwitchable>();
        if (switchableTarget == null)
        {
            yield break;
        }

        GameManager.instance.PauseGame();

        GameUIManager.instance.ToggleHUDInteractability(false);

        Transform cameraTarget = MainCameraController.instance.target;
        MainCameraController.instance.SetTarget(null);
        yield return StartCoroutine(MainCameraController.instance.Focus(target.transform.position, cameraFocusDuration, true));

		// With defaults there is a 0.5 s realtime delay, then the switch changes, then another 0.5
		// s passes before the camera returns.
		yield return new WaitForSecondsRealtime(switchToggleDelay);
		switchableTarget.isOn = this.isOn;

		yield return new WaitForSecondsRealtime(switchToggleDuration);

        yield return StartCoroutine(MainCameraController.instance.Focus(cameraTarget.transform.position, cameraFocusDuration, true));
        MainCameraController.instance.SetTarget(cameraTarget);

        GameUIManager.instance.ToggleHUDInteractability(true);
    
        GameManager.instance.ResumeGame();
	}
}
