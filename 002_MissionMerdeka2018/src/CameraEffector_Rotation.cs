/*
 * Tweens the camera rotation to the Euler angles in targetRotation; revert tweens it back to the
 * controller's default rotation.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("Camera Controller/Camera Effector/Effector_Rotation")]
public class CameraEffector_Rotation : CameraTweenEffector
{
	public Vector3 targetRotation;
	/// <summary>
	/// When set, apply also makes targetRotation the new default and revert does nothing, so the
	/// camera keeps this angle and later reverts by other effectors return to it.
	/// </summary>
	public bool overwriteDefaultRotation = false;

	public override void ApplyEffect()
	{
		Singleton<MainCameraController>.instance.ChangeRotation(targetRotation, transitionDuration, easeTypeWhenApply);

		if (overwriteDefaultRotation)
		{
			Singleton<MainCameraController>.instance.defaultRotation = Quaternion.Euler(targetRotation);
		}
	}

	public override void RevertEffect()
	{
		if (overwriteDefaultRotation)
		{
			return;
		}

		Singleton<MainCameraController>.instance.ChangeRotation(Singleton<MainCameraController>.instance.defaultRotation.eulerAngles, transitionDuration, easeTypeWhenRevert);
	}
}
