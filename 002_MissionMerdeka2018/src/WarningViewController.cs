/*
 * Warning view whose background pulses while shown: activation starts an endless fade to
 * transparent and back, and deactivation stops it and restores the original color.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WarningViewController : UIViewController
{
	public Image background;
	public float fadeDuration = 0.3f;

	private Tween fadeTween;
	private Color originalBackgroundColor;

	protected override void ActivateView ()
	{
		base.ActivateView ();

		// Saved before the tween starts, so deactivation can restore the color even when stopped
		// mid-fade.
		originalBackgroundColor = background.color;
		fadeTween = background.DOFade (0f, fadeDuration).SetLoops (-1, LoopType.Yoyo);
	}

	protected override void DeactivateView ()
	{
		base.DeactivateView ();

		if (fadeTween != null) {
			fadeTween.Kill ();
			background.color = originalBackgroundColor;
		}
	}
}
