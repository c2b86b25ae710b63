/*
 * Tweens the camera offset to targetOffset on apply and back to the controller's defaultOffset on
 * revert, not to the offset in force before apply.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Effector_Offset")]
public class CameraEffector_Offset : CameraTweenEffector
{
	public Vector3 targetOffset;

	public override void ApplyEffect()
	{
		Singleton<MainCameraController>.instance.ChangeOffset(targetOffset, transitionDuration, easeTypeWhenApply);
	}

	public override void RevertEffect()
	{
		Singleton<MainCameraController>.instance.ChangeOffset(Singleton<MainCameraController>.instance.defaultOffset, transitionDuration, easeTypeWhenRevert);
	}
}
