/*
 * A dash gadget that counts its uses and makes the player illusionary for a level-defined time
 * after each dash start. It also briefly slows time whenever damage passes by the owner. Cancel
 * ends both the dash and the illusionary state.
 */
using System.Collections;
using UnityEngine;

public class DashSuitGadget : DashGadget
{
    protected const float SlowDownTimeScale = 0.1f;
    protected const float StandardSlowDownTimeDuration = 0.02f;

    IllusionaryEntityController illusionaryEntityController;
    Coroutine turnIllusionaryCoroutine;

    public override void Initialize(GameObject player)
    {
        base.Initialize(player);

        illusionaryEntityController = player.GetComponent<IllusionaryEntityController>();

        // Removing the handler before adding it keeps a repeated Initialize from subscribing it
        // twice.
        ownerEntity.DamagePassedByEvent -= OnDamagePassedBy;
        ownerEntity.DamagePassedByEvent += OnDamagePassedBy;
    }

    protected override void OnDashStarted()
    {
        GameDataManager.gameData.gameStatistics.usageCount_DashSuit++;
        
        base.OnDashStarted();
        if(illusionaryEntityController != null)
        {
            DashGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<DashGadgetLevelStats>(statsList, level);
            // A duration of zero or less skips the illusionary phase. A phase that is already
            // running is stopped first, so a new dash restarts the full timer.
            if(stats.illusionaryDuration > 0)
            {
                if(turnIllusionaryCoroutine != null)
                {
                    StopCoroutine(turnIllusionaryCoroutine);
                }

                turnIllusionaryCoroutine = StartCoroutine(TurnIllusionary(stats.illusionaryDuration));
            }
        }
    }
    
    public override void Cancel()
    {
        base.Cancel();

        if(turnIllusionaryCoroutine != null)
        {
            StopCoroutine(turnIllusionaryCoroutine);
        }

        if (illusionaryEntityController != null)
        {
            illusionaryEntityController.CancelIllusionary();
        }
    }

    IEnumerator TurnIllusionary(float duration)
    {
        illusionaryEntityController.TurnIllusionary();
        yield return new WaitForSeconds(duration);
        illusionaryEntityController.CancelIllusionary();
    }

    private void OnDamagePassedBy(Entity entity, Entity attacker)
    {
        StartCoroutine(SlowDownTime(StandardSlowDownTimeDuration));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so at the 0.1 time scale the default 0.02 seconds lasts
    /// 0.2 real seconds before GameManager resets the scale.
    /// </summary>
    protected IEnumerator SlowDownTime(float duration = StandardSlowDownTimeDuration)
    {
        Time.timeScale = SlowDownTimeScale;

        yield return new WaitForSeconds(duration);

        GameManager.instance.ResetTimeScale();
    }
}
