/*
 * A platform that flashes and vanishes when a player enters its trigger, then returns after
 * reactivateDuration by fading back in. isDeactivating blocks new triggers from the first flash
 * until the fade-in completes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FloatingPlatform : MonoBehaviour
{
    public GameObject platform;
    public Renderer platformRenderer;
    public float deactivateDuration = 1f;
    public int rendererFlashLoops = 6;
    public float reactivateDuration = 2.0f;
    public float reactivateFadeDuration = 0.3f;

    private bool isDeactivating = false;

    private System.Collections.IEnumerator StartDeactivating()
    {
        isDeactivating = true;
        // Yoyo loops alternate fading out and in, each lasting deactivateDuration. For example, 6
        // loops of 1 s flash for 6 s and end back at the starting alpha. An odd count ends faded
        // out, which the reactivation fade to 1 then restores.
        Tweener tween = platformRenderer.material.DOFade(0, deactivateDuration).SetLoops(rendererFlashLoops, LoopType.Yoyo).SetEase(Ease.Linear);
        yield return tween.WaitForCompletion();
        platform.gameObject.SetActive(false);
        StartCoroutine(StartReactivating());
    }

    private System.Collections.IEnumerator StartReactivating()
    {
        yield return new WaitForSeconds(reactivateDuration);
        platform.gameObject.SetActive(true);
        Tweener tween = platformRenderer.material.DOFade(1, reactivateFadeDuration);
        yield return tween.WaitForCompletion();
        isDeactivating = false;
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (isDeactivating)
        {
            return;
        }

        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            StartCoroutine(StartDeactivating());
        }
    }
}
