/*
 * Shows a door opening or closing as a paused cutscene: the camera pans to the door, the door's
 * isOpened is set, and the camera pans back before the HUD and game are restored. Doors with an
 * animator play their animation in unscaled time for doorAnimationDuration. Doors without one
 * change state between two realtime waits.
 */
using System.Collections;
using UnityEngine;

public class GenericDoorOpenEvent : GameEventObject
{
	public GenericDoor target;

    public float cameraFocusDuration = 1f;

    public float doorAnimationDuration = 1f;

    public float doorOpenDelayWithoutAnimation = 0.5f;

    public float doorOpenDurationWithoutAnimation = 0.5f;

    public bool isOpened = true;

	public override IEnumerator Play()
	{
        GameManager.instance.PauseGame();

        GameUIManager.instance.ToggleHUDInteractability(false);

        Transform cameraTarget = MainCameraController.instance.target;
        MainCameraController.instance.SetTarget(null);
        yield return StartCoroutine(MainCameraController.instance.Focus(target.transform.position, cameraFocusDuration, true));

        if (target.animator != null)
        {
            // The door's open and close event flags are saved and cleared, then restored
            // afterwards, so both are off at the moment isOpened is set here.
            bool shoudlPlayDoorOpenEvent = target.playDoorOpenEvent;
            bool shouldPlayDoorCloseEvent = target.playDoorCloseEvent;
            target.playDoorOpenEvent = false;
            target.playDoorCloseEvent = false;

            target.isOpened = this.isOpened;
            // One frame passes after isOpened is set before the animator switches to unscaled
            // time; Normal mode returns after the realtime wait.
            yield return null;

            // Unscaled time lets the animation advance independently of Time.timeScale, matching
            // the realtime wait that follows.
            target.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            yield return new WaitForSecondsRealtime(doorAnimationDuration);
            target.animator.updateMode = AnimatorUpdateMode.Normal;

            target.playDoorOpenEvent = shoudlPlayDoorOpenEvent;
            target.playDoorCloseEvent = shouldPlayDoorCloseEvent;
        }
        else
        {
            bool shoudlPlayDoorOpenEvent = target.playDoorOpenEvent;
            bool shouldPlayDoorCloseEvent = target.playDoorCloseEvent;
            target.playDoorOpenEvent = false;
            target.playDoorCloseEvent = false;

		    // With the defaults, the door changes state 0.5 s after the camera arrives, and the
		    // camera waits another 0.5 s before panning back.
		    yield return new WaitForSecondsRealtime(doorOpenDelayWithoutAnimation);
		    target.isOpened = this.isOpened;

            target.playDoorOpenEvent = shoudlPlayDoorOpenEvent;
            target.playDoorCloseEvent = shouldPlayDoorCloseEvent;

            yield return new WaitForSecondsRealtime(doorOpenDurationWithoutAnimation);
        }

        // If there was no earlier follow target, or the camera has none now, the camera returns to
        // the currently selected player instead.
        if (MainCameraController.instance.target == null || cameraTarget == null)
        {
            cameraTarget = PlayerCharactersManager.instance.selectedPlayer.transform;
        }
        yield return StartCoroutine(MainCameraController.instance.Focus(cameraTarget.transform.position, cameraFocusDuration, true));
        MainCameraController.instance.SetTarget(cameraTarget);

        GameUIManager.instance.ToggleHUDInteractability(true);
    
        GameManager.instance.ResumeGame();
	}
}
