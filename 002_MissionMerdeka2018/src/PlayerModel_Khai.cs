/*
 * When a companion decoy starts, shows the watch screen and pops it: scale up to screenTweenScale,
 * hold one second, scale to zero, then hide. With the defaults this lasts 0.1 + 1 + 0.1 = 1.2
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerModel_Khai : PlayerModel
{
	public Transform watchScreen;

	public float screenTweenScale = 1f;

	public float screenTweenDuration = 0.1f;

	private void Start()
	{
		ROCompanionBehaviour.RODecoyStarted += OnDecoyStarted;
		watchScreen.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		// The event is static, so unsubscribing stops it from calling into a destroyed model.
		ROCompanionBehaviour.RODecoyStarted -= OnDecoyStarted;
	}

	private void OnDecoyStarted()
	{
		watchScreen.gameObject.SetActive(true);
		ScreenSequence();
	}

	private void ScreenSequence()
	{
		Sequence sequence = DOTween.Sequence();
		Tween t = watchScreen.DOScale(screenTweenScale, screenTweenDuration);
		sequence.Append(t);
		sequence.AppendInterval(1f);
		Tween t2 = watchScreen.DOScale(0f, screenTweenDuration);
		sequence.Append(t2);
		sequence.OnComplete(delegate
		{
			watchScreen.gameObject.SetActive(false);
		});
	}
}
