/*
 * Shows or hides one theme's background by fading its CanvasGroup with DOTween and starting or
 * stopping its particle effects. Activate first kills any tween on the CanvasGroup. This stops a
 * pending fade-out, and with it the OnComplete that would switch the object off, before the
 * fade-in begins. Deactivate switches the object off once the fade to zero finishes, or at once
 * when no transition is used.
 */
using UnityEngine;
using DG.Tweening;

public class GameModeBackgroundThemeController : MonoBehaviour
{
    public GameModeThemeId themeId;

    public ParticleSystem effects;

    public CanvasGroup background;

    public float transitionDuration = 0.5f;

    public void Activate(bool useTransition = true)
    {
        effects.Play();

        background.DOKill();

        if (!background.gameObject.activeInHierarchy)
        {
            background.gameObject.SetActive(true);

            // An object left at full alpha is reset to transparent so that it can fade in. A
            // partial alpha left by an interrupted fade is kept, so 0.4 fades on from 0.4.
            if (background.alpha >= 1f)
            {
                background.alpha = 0f;
            }

            if (useTransition)
            {
                background.DOFade(1f, transitionDuration);
            }
            else
            {
                background.alpha = 1f;
            }
        }
        else if (useTransition)
        {
            background.DOFade(1f, transitionDuration);
        }
        else
        {
            background.alpha = 1f;
        }
    }

    public void Deactivate(bool useTransition = true)
    {
        effects.Stop();

        if (background.gameObject.activeInHierarchy)
        {
            if (useTransition)
            {
                // The null check covers the CanvasGroup being destroyed before the fade ends.
                background.DOFade(0f, transitionDuration).OnComplete(() =>
                {
                    if (background != null)
                    {
                        background.gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                background.alpha = 0f;

                background.gameObject.SetActive(false);
            }
        }
    }
}
