/*
 * On apply, turns orbit mode off and tweens the offset to targetOffset; on revert, turns orbit
 * mode back on and tweens the offset to defaultOffset. Orbit mode is only touched on an orbit
 * camera, but the offset tween runs on any controller.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Orbit_Effector_Offset")]
public class OrbitCameraEffector_Offset : CameraTweenEffector
{
	public Vector3 targetOffset;

	public override void ApplyEffect()
	{
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = false;
		}

		Singleton<MainCameraController>.instance.ChangeOffset(targetOffset, transitionDuration, easeTypeWhenApply);
	}

	public override void RevertEffect()
	{
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = true;
		}

		Singleton<MainCameraController>.instance.ChangeOffset(Singleton<MainCameraController>.instance.defaultOffset, transitionDuration, easeTypeWhenRevert);
	}
}
