/*
 * Keeps the camera at defaultPosition's horizontal spot, follows the aim point's height and turns
 * toward the aim point. With orbit mode off, the base controller's LateUpdate runs instead.
 */
using UnityEngine;

public class MainCameraController_OrbitMode : MainCameraController
{
	public float rotateSpeed = 0.2f;
	public bool enableOrbitMode = true;
	
	protected override void LateUpdate()
	{
		if (!enableOrbitMode)
		{
			base.LateUpdate();
			return;
		}

		if (target == null)
		{
			return;
		}

		Vector3 targetOffsetPos = target.position + target.rotation * targetOffset;

		Vector3 averageLockOnPos = GetAverageLockedOnTargetPosition();

		if (lockedOnTargets.Count > 0)
		{
			// When there are lock-on targets, the aim point becomes the midpoint between the
			// player's offset point and the targets' average position.
			targetOffsetPos = (targetOffsetPos + averageLockOnPos) / 2f;
		}

		Vector3 _targetDirection = targetOffsetPos - transform.position;
		Quaternion _targetRotation = Quaternion.LookRotation(_targetDirection);

		Vector3 _originPosition = defaultPosition;
		// Height follows the aim point: an aim y of 2 with an offset.y of 3 gives a camera y of 5.
		_originPosition.y = targetOffsetPos.y + offset.y;

		transform.position = Vector3.Lerp(transform.position, _originPosition, followSpeed * _timeScaleController.deltaTime);
		transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, rotateSpeed * _timeScaleController.deltaTime);
	}
}
