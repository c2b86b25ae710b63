/*
 * Shows a count in a text field and plays a scale punch on the text each time the count is set. It
 * reuses one DOTween tween for every punch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CronPanelController : MonoBehaviour
{
	public Text				textCronCount;
	public float			textCronCountTweenDuration = 0.3f;
	public float			textCronCountTweenScale = 1.2f;
	public AnimationCurve	textCronCountTweenCurve;

	public int cronCount
	{
		get { return _cronCount; }
		set
		{
			_cronCount = value;
			textCronCount.text = _cronCount.ToString();

			if(textCronCountTween != null)
			{
				textCronCountTween.Complete();
				textCronCountTween.Restart();
			}
			else
			{
				textCronCount.transform.localScale = Vector3.one;
				// The first set creates the tween with auto-kill off, so it survives completion
				// and later sets can Complete and Restart it. SetUpdate(true) runs it independent
				// of timeScale, so it also plays while the game is paused.
				textCronCountTween = textCronCount.transform.DOScale(textCronCountTweenScale, textCronCountTweenDuration)
										.SetEase(textCronCountTweenCurve)
										.SetAutoKill(false)
										.SetUpdate(true);
			}
		}
	}

	private Tween	textCronCountTween;
	private int		_cronCount;

	private void OnDestroy()
	{
		if(textCronCountTween != null)
		{
			// Auto-kill is off, so the tween must be killed here when the object is destroyed.
			textCronCountTween.Kill(false);
		}
	}
}
