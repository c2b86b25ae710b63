using UnityEngine;

/// <summary>
/// Cron is the currency in the game.
/// <para>When it is collected, its value is added to the collected cron count.</para>
/// <para>When auto destroy is on, it shrinks and disappears at the end of its life.</para>
/// </summary>
public class Cron : Collectible
{
    public int value = 1;
    public bool autoDestroy = true;
    public float life = 1f;
    public float shrinkDuration = 0.5f;

    protected float elapsedTime;
    protected Vector3 originalScale;

    protected virtual void Start()
    {
        originalScale = transform.localScale;
    }

    protected virtual void Update()
    {
        elapsedTime += Time.deltaTime;

        if (!autoDestroy)
        {
            return;
        }

        // On timeout the cron is killed without the destruction effect and without being counted
        // as collected.
        if (elapsedTime >= life)
        {
            Kill(null, false);
        }
        else
        {
            // The cron shrinks linearly over the last shrinkDuration seconds. Example: with life 1
            // and shrink 0.5, at 0.75 s it is at half scale.
            float remainingToLifeTime = life - elapsedTime;
            if (remainingToLifeTime < shrinkDuration)
            {
                float ratio = remainingToLifeTime / shrinkDuration;
                Vector3 newScale = Vector3.Lerp(Vector3.zero, originalScale, ratio);
                transform.localScale = newScale;
            }
        }
    }

    /// <summary>
    /// The timer and scale are reset after the kill so that a pooled cron starts fresh when it is
    /// reused.
    /// </summary>
    public override void Kill(Entity attacker, bool showDestructionEffect = true)
    {
        base.Kill(attacker, showDestructionEffect);

        elapsedTime = 0f;
        if (transform != null)
        {
            transform.localScale = originalScale;
        }
    }

    protected override void Collect()
    {
        GameManager gameManager = Singleton<GameManager>.instance;
        gameManager.collectedCronCount += value;
        base.Collect();
    }
}
