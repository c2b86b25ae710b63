/*
 * Pans the camera to a point, runs an optional routine while the game is paused and the HUD is
 * locked, then pans back to what the camera followed before and restores play. The point comes
 * from focusTarget at play time, or from an earlier SetFocusPosition call when focusTarget is
 * null. The routine comes from a non-empty eventSequence, which replaces any routine given through
 * SetRoutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CameraFocusEvent : GameEventObject
{
	public Transform focusTarget;

	public UnityEventSequence eventSequence;

    public float focusDuration = 1f;

    public Vector3 focusPosition { get; set; }

    public IEnumerator routine { get; set; }

    public override IEnumerator Play()
	{
        if (focusTarget != null)
        {
            SetFocusPosition(focusTarget);
        }

        if (eventSequence != null && !eventSequence.IsEmpty())
        {
            routine = eventSequence.Routine();
        }

        GameManager.instance.PauseGame();

        GameUIManager.instance.ToggleHUDInteractability(false);

        // The current follow target is saved and then cleared while the camera focuses; the camera
        // returns to it and follows it again at the end.
        Transform cameraTarget = MainCameraController.instance.target;
        MainCameraController.instance.SetTarget(null);

        yield return StartCoroutine(MainCameraController.instance.Focus(focusPosition, focusDuration, true));

        if (routine != null)
        {
            yield return StartCoroutine(routine);
        }

        yield return StartCoroutine(MainCameraController.instance.Focus(cameraTarget.transform.position, focusDuration, true));

        MainCameraController.instance.SetTarget(cameraTarget);

        GameUIManager.instance.ToggleHUDInteractability(true);

        GameManager.instance.ResumeGame();
    }

    public void SetFocusPosition(Transform target)
    {
        SetFocusPosition(target.position);
    }

    public void SetFocusPosition(Vector3 position)
    {
        focusPosition = position;
    }

    public void SetRoutine(IEnumerator routine)
    {
        this.routine = routine;
    }
}
