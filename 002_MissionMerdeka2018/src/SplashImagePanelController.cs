/*
 * Plays a series of splash sprites on one Image, fading each in, holding it and fading it out,
 * then loads nextSceneName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

[Serializable]
public class SplashImageInfo
{
    public Sprite sprite;
    public float duration = 1;
}

public class SplashImagePanelController : MonoBehaviour
{
    public Image splashImage;
    public string nextSceneName;
    public float initialDelay = 2;
    public float fadeDuration = 1;
    public SplashImageInfo[] imageInfoList = new SplashImageInfo[0];

    void Start()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        Color imageColor = splashImage.color;
        imageColor.a = 0;
        splashImage.color = imageColor;

        yield return new WaitForSeconds(initialDelay);

        for (int i = 0; i < imageInfoList.Length; i++)
        {
            splashImage.sprite = imageInfoList[i].sprite;

            Tween tween = splashImage.DOFade(1, fadeDuration);
            yield return tween.WaitForCompletion();

            yield return new WaitForSeconds(imageInfoList[i].duration);

            // The last sprite is not faded out, so it stays visible when the scene changes. With
            // the defaults and two images of duration 1, loading starts after 2 + (1+1+1) + (1+1)
            // = 7 s.
            if (i < imageInfoList.Length - 1)
            {
                tween = splashImage.DOFade(0, fadeDuration);
                yield return tween.WaitForCompletion();
            }
        }

        ProceedToNextScene();
    }

    private void ProceedToNextScene()
    {
        // An empty scene name leaves the splash on screen.
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            GameSceneManager.GoToScene(nextSceneName, false);
        }
    }
}
