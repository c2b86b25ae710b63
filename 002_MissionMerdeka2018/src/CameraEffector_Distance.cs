/*
 * Tweens the camera distance to targetDistance on apply and back to the controller's
 * defaultDistance on revert, so revert restores the default, not the distance in force before
 * apply.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Effector_Distance")]
public class CameraEffector_Distance : CameraTweenEffector
{
	public float targetDistance;

	public override void ApplyEffect()
	{
		Singleton<MainCameraController>.instance.ChangeDistance(targetDistance, transitionDuration, easeTypeWhenApply);
	}

	public override void RevertEffect()
	{
		Singleton<MainCameraController>.instance.ChangeDistance(Singleton<MainCameraController>.instance.defaultDistance, transitionDuration, easeTypeWhenRevert);
	}
}
