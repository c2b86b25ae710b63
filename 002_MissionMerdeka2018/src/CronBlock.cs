/*
 * A background cron that registers its value with GameManager at Start and reports that value
 * again when collected, on top of the base cron behaviour. Its rotator and effects are tied to
 * renderer visibility reported by a VisibilityEventRelay, so they run only while the block is on
 * screen.
 */
using System.Collections;

/// <summary>
/// A type of Cron block that is part of the background.
/// When collected, the amount is recorded to the main save data.
/// </summary>
public class CronBlock : Cron
{
    public VisibilityEventRelay rendererVisibilityEventRelay;
    public AutoRotate rotator;
    public UnityEngine.GameObject effects;

    protected override void Start()
    {
        base.Start();
        GameManager gameManager = Singleton<GameManager>.instance;
        gameManager.RegisterCronBlock(value);
        rendererVisibilityEventRelay.BecameVisibleEvent += OnRendererVisibilityEventRelay_BecameVisible;
        rendererVisibilityEventRelay.BecameInvisibleEvent += OnRendererVisibilityEventRelay_BecameInvisible;
    }

    protected override void Collect()
    {
        // The base Collect adds the value to the collected cron count and kills the block before
        // the block record is made.
        base.Collect();
        GameManager gameManager = Singleton<GameManager>.instance;
        gameManager.RecordCollectedCronBlock(value);
    }

    private void OnRendererVisibilityEventRelay_BecameVisible(VisibilityEventRelay sender)
    {
        rotator.enabled = true;
        StartCoroutine(DelayToggleEffects(true));
    }

    private void OnRendererVisibilityEventRelay_BecameInvisible(VisibilityEventRelay sender)
    {
        rotator.enabled = false;
        // Unity cannot start a coroutine on an inactive object, so the effects toggle is skipped
        // once the block is inactive.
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
