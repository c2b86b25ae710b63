using System.Collections;
using UnityEngine;

/// <summary>
/// A collectible badge placed in a simulation level.
/// When collected, the collected badge count of the level increases.
/// </summary>
public class MATABadge : Collectible
{
    public VisibilityEventRelay rendererVisibilityEventRelay;
    public AutoRotate rotator;
    public UnityEngine.GameObject effects;

    /// <summary>
    /// Every badge raises the level total on Start, so badges spawned later still count toward the
    /// total.
    /// </summary>
    private void Start()
    {
        SimulationLevelManager levelManager = Singleton<SimulationLevelManager>.instance;
        ++levelManager.totalMATABadgeCount;
        rendererVisibilityEventRelay.BecameVisibleEvent += OnRendererVisibilityEventRelay_BecameVisible;
        rendererVisibilityEventRelay.BecameInvisibleEvent += OnRendererVisibilityEventRelay_BecameInvisible;
    }

    protected override void Collect()
    {
        base.Collect();
        SimulationLevelManager levelManager = Singleton<SimulationLevelManager>.instance;
        ++levelManager.collectedMATABadgeCount;
    }

    private void OnRendererVisibilityEventRelay_BecameVisible(VisibilityEventRelay sender)
    {
        rotator.enabled = true;
        StartCoroutine(DelayToggleEffects(true));
    }

    private void OnRendererVisibilityEventRelay_BecameInvisible(VisibilityEventRelay sender)
    {
        rotator.enabled = false;
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayToggleEffects(false));
        }
    }

    private IEnumerator DelayToggleEffects(bool active)
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        effects.SetActive(active);
    }
}
