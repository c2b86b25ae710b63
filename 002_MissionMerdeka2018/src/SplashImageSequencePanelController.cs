/*
 * Fades in several Images one after another, leaving each visible, then waits and loads
 * nextSceneName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class SplashImageSequencePanelController : MonoBehaviour
{
    public Image[] images;
    public string nextSceneName;
    public float initialDelay = 1;
    public float fadeDuration = 0.5f;
    public float nextSceneDelay = 1;

    void Start()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        // All images start fully transparent before the initial delay.
        for (int i = 0; i < images.Length; i++)
        {
            Image image = images[i];
            Color imageColor = image.color;
            imageColor.a = 0;

            image.color = imageColor;
        }

        yield return new WaitForSeconds(initialDelay);

        for (int i = 0; i < images.Length; i++)
        {
            Image image = images[i];
            Tween tween = image.DOFade(1, fadeDuration);
            yield return tween.WaitForCompletion();
        }

        // With the defaults and three images, there is a 1 s delay, three 0.5 s fades and then 1 s
        // more, so loading starts after 3.5 s.
        yield return new WaitForSeconds(nextSceneDelay);

        ProceedToNextScene();
    }

    private void ProceedToNextScene()
    {
        // With no scene name, the images simply stay on screen.
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            GameSceneManager.GoToScene(nextSceneName, false);
        }
    }
}
