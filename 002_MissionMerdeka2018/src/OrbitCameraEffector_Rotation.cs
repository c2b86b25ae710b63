/*
 * On apply, turns orbit mode off and tweens the rotation to targetRotation, when the camera is an
 * orbit camera.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Orbit_Effector_Rotation")]
public class OrbitCameraEffector_Rotation : CameraTweenEffector
{
	public Vector3 targetRotation;

	public override void ApplyEffect()
	{
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = false;
		}

		Singleton<MainCameraController>.instance.ChangeRotation(targetRotation, transitionDuration, easeTypeWhenApply);
	}

	public override void RevertEffect()
	{
		// There is no rotation tween back: once orbit mode is on again, its LateUpdate eases the
		// rotation toward the aim point every frame.
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = true;
		}
	}
}
