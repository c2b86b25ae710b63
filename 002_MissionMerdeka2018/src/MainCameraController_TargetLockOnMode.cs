/*
 * Frames the player against one primary lock-on target. It falls back to the base controller when
 * enableLockOnMode is off and does nothing while either transform is missing.
 */
using UnityEngine;

/// <summary>
/// Main camera controller_ locked on mode.
/// </summary>
[System.Obsolete("No Longer in used. Please use MainCameraController_OrbitMode instead!")]
public class MainCameraController_TargetLockOnMode : MainCameraController
{
	public Transform primaryLockedOnTarget;

	public bool enableLockOnMode = true;
	public float rotateSpeed = 20f;

	protected override void LateUpdate()
	{
		if (!enableLockOnMode)
		{
			base.LateUpdate();
			return;
		}

		if (target == null || primaryLockedOnTarget == null)
		{
			return;
		}

		Vector3 targetPos = target.position + target.rotation * offset;
		Vector3 targetOffsetPos = primaryLockedOnTarget.position + primaryLockedOnTarget.rotation * targetOffset;

		Vector3 _currentDirection = targetOffsetPos - targetPos;
		Quaternion _destinationRotation = Quaternion.LookRotation(_currentDirection);

		// The rotation's forward points from the player to the target, so distance moves the
		// camera along that line: with the player at the origin, the target at (0,0,10) and a
		// distance of -5, the camera goes to (0,0,-5), behind the player.
		Vector3 _originPosition = targetPos + _destinationRotation * (Vector3.forward * distance);

		transform.position = Vector3.Lerp(transform.position, _originPosition, followSpeed * _timeScaleController.deltaTime);
		transform.rotation = Quaternion.Lerp(transform.rotation, _destinationRotation, rotateSpeed * _timeScaleController.deltaTime);
	}
}
