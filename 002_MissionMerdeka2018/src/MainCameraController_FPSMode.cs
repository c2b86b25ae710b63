/*
 * Places the camera at distance along the target's forward, shifted by offset, and turns it toward
 * the target's offset point. Both moves are eased by speed times scaled delta time.
 */
using UnityEngine;

/// <summary>
/// Main camera controller_ FPS mode.
/// </summary>
public class MainCameraController_FPSMode : MainCameraController
{
	public float rotateSpeed = 0.2f;

	protected override void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		Vector3 _currentDirection = target.forward;
		Quaternion _fixedRotation = Quaternion.LookRotation(_currentDirection);
		Vector3 _originPosition = target.position + (_currentDirection * distance) + (_fixedRotation * offset);

		_currentDirection = target.position + target.rotation * targetOffset - _originPosition;
		Quaternion _targetRotation = Quaternion.LookRotation(_currentDirection);

		// The lerp factor is followSpeed times delta time; with 5 and 0.02 the camera covers 10%
		// of the remaining gap this frame.
		transform.position = Vector3.Lerp(transform.position, _originPosition, followSpeed * _timeScaleController.deltaTime);
		// The rotation holds still while the target is inactive.
		if (target.gameObject.activeInHierarchy)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, rotateSpeed * _timeScaleController.deltaTime);
		}
	}
}
