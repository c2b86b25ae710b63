/*
 * Turns orbit mode off on apply and back on on revert, so the orbit camera falls back to its base
 * behaviour inside the volume; with any other camera controller both calls do nothing.
 */
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Effector_Toggle Orbit Mode")]
public class CameraEffector_ToggleOrbitMode : CameraEffector
{
	public override void ApplyEffect()
	{
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = false;
		}
	}

	public override void RevertEffect()
	{
		MainCameraController_OrbitMode _orbitController = Singleton<MainCameraController>.instance as MainCameraController_OrbitMode;
		if (_orbitController != null)
		{
			_orbitController.enableOrbitMode = true;
		}
	}
}
