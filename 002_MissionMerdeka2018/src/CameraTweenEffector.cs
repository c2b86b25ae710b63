/*
 * Duration and ease settings that subclass effectors pass to their camera tweens.
 */
using DG.Tweening;

public abstract class CameraTweenEffector : CameraEffector
{
	public float transitionDuration = 1f;
	public Ease easeTypeWhenApply = Ease.OutQuad;
	public Ease easeTypeWhenRevert = Ease.OutQuad;
}
