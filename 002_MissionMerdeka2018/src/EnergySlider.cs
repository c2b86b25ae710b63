/*
 * Drives an energy bar and a flashing warning image. SetValue rescales a 0–1 energy fraction onto
 * the slider. DisplayEnergyInsufficientIndicator builds one reusable fade tween on its first call
 * and replays it on later calls. OnDisable kills that tween and hides the image, so the next call
 * after re-enabling builds a new tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnergySlider : MonoBehaviour
{
    public Slider slider;
    public float rangeMin;
    public float rangeMax = 1f;

    public Image energyInsufficientIndicator;
    public float energyInsufficientIndicatorTweenDuration = 0.2f;
    public float energyInsufficientIndicatorTweenAlpha = 0.7f;
    private Tween energyInsufficientIndicatorTween;

    private void OnDisable()
    {
        if (energyInsufficientIndicatorTween != null)
        {
            energyInsufficientIndicatorTween.Kill();
            energyInsufficientIndicatorTween = null;
        }
        energyInsufficientIndicator.gameObject.SetActive(false);
    }

    public void SetValue(float value)
    {
        // Passes the fraction to MathHelper.Map with source range 0 to 1 and target range rangeMin
        // to rangeMax, then writes the result to the slider.
        slider.value = MathHelper.Map(value, 0f, 1f, rangeMin, rangeMax);
    }

    public void DisplayEnergyInsufficientIndicator()
    {
        if (energyInsufficientIndicatorTween == null)
        {
            // SetUpdate(true) runs the tween on unscaled time, so it still plays while the game is
            // paused. SetAutoKill(false) keeps it alive after it completes so Restart below can
            // replay it. Four yoyo loops fade up, down, up and down, ending at alpha 0. OnPlay
            // shows the image at alpha 0 first, and OnComplete hides it again.
            energyInsufficientIndicatorTween = energyInsufficientIndicator.DOFade(energyInsufficientIndicatorTweenAlpha, energyInsufficientIndicatorTweenDuration)
                .SetUpdate(true).SetAutoKill(false).SetEase(Ease.Flash).OnPlay(() =>
                {
                    energyInsufficientIndicator.gameObject.SetActive(true);
                    Color c = energyInsufficientIndicator.color;
                    c.a = 0f;
                    energyInsufficientIndicator.color = c;
                }).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    energyInsufficientIndicator.gameObject.SetActive(false);
                    Color c = energyInsufficientIndicator.color;
                    c.a = 0f;
                    energyInsufficientIndicator.color = c;
                });
        }
        else
        {
            // Replays the same tween from its start, which runs OnPlay again, even if a flash is
            // already in progress.
            energyInsufficientIndicatorTween.Restart();
        }
    }
}
