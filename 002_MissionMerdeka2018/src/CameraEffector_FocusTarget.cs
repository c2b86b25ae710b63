/*
 * Adds focusTarget to the camera's locked-on targets on apply and removes it on revert, passing
 * null as the second argument in both calls.
 */
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Effector_Focus Target")]
public class CameraEffector_FocusTarget : CameraEffector
{
	public Transform focusTarget;

	public override void ApplyEffect()
	{
		Singleton<MainCameraController>.instance.AddLockedOnTarget(focusTarget, null);
	}

	public override void RevertEffect()
	{
		Singleton<MainCameraController>.instance.RemoveLockedOnTarget(focusTarget, null);
	}
}
