/*
 * Adds one timed power boost status effect to a status effect controller, with the effect type
 * chosen by the powerBoost enum. Apply can run from OnEnable, from Start, or from an outside call.
 * When no controller is assigned, Apply uses the selected player's controller. It then runs five
 * helpers, and each helper tests powerBoost against its own enum values, so at most one of them
 * adds an effect. Finally it sets removeOnHurt to false on a PowerBoostStatusEffect found under
 * the controller.
 */
using UnityEngine;

public class ApplyPowerBoost : MonoBehaviour
{
    public StatusEffectController statusEffectController;
    public PowerBoostType powerBoost;
    public float duration;

    /// <summary>
    /// With both flags set, Apply runs twice on the first activation, because Unity calls OnEnable
    /// before Start.
    /// </summary>
    public bool activateOnStart;
    public bool activateOnEnable;

    private void OnEnable()
    {
        if (activateOnEnable)
        {
            Apply();
        }
    }

    private void Start()
    {
        if (activateOnStart)
        {
            Apply();
        }
    }

    public void Apply()
    {
        if (statusEffectController == null)
        {
            // The found controller is stored in the field, so this lookup repeats on later calls
            // only while the field is still null.
            statusEffectController = Singleton<PlayerCharactersManager>.instance.selectedPlayer.statusEffectController;
        }

        if (statusEffectController != null)
        {
            // The order of these calls does not matter, because the enum values the helpers test
            // do not overlap. A value that no helper lists adds nothing.
            AttackBoost();
            DefenseBoost();
            SpeedBoost();
            CompoundBoost();
            EnergyBoost();

            // This runs even when no helper added an effect. GetComponentInChildren returns the
            // first match on the controller or its children, so if several boosts are present,
            // only that first one is changed.
            statusEffectController.GetComponentInChildren<PowerBoostStatusEffect>().removeOnHurt = false;
        }
    }

    private void AttackBoost()
    {
        if (powerBoost == PowerBoostType.AttackBoost)
        {
            statusEffectController.Add<StatusEffect_AttackBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.AttackBoostL)
        {
            statusEffectController.Add<StatusEffect_AttackBoostL>(duration);
        }
    }

    private void DefenseBoost()
    {
        if (powerBoost == PowerBoostType.DefenseBoost)
        {
            statusEffectController.Add<StatusEffect_DefenseBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.DefenseBoostL)
        {
            statusEffectController.Add<StatusEffect_DefenseBoostL>(duration);
        }
    }

    private void SpeedBoost()
    {
        if (powerBoost == PowerBoostType.SpeedBoost)
        {
            statusEffectController.Add<StatusEffect_SpeedBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.SpeedBoostL)
        {
            statusEffectController.Add<StatusEffect_SpeedBoostL>(duration);
        }
    }

    /// <summary>
    /// Handles the four combined boosts.
    /// </summary>
    private void CompoundBoost()
    {
        if (powerBoost == PowerBoostType.AttackSpeedBoost)
        {
            statusEffectController.Add<StatusEffect_AttackSpeedBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.AttackDefenseBoost)
        {
            statusEffectController.Add<StatusEffect_AttackDefenseBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.DefenseSpeedBoost)
        {
            statusEffectController.Add<StatusEffect_DefenseSpeedBoost>(duration);
        }
        else if (powerBoost == PowerBoostType.TrinityBoost)
        {
            statusEffectController.Add<StatusEffect_TrinityBoost>(duration);
        }
    }

    private void EnergyBoost()
    {
        if (powerBoost == PowerBoostType.EnergySaver)
        {
            statusEffectController.Add<StatusEffect_EnergySaver>(duration);
        }
        else if (powerBoost == PowerBoostType.EnergyUltraSaver)
        {
            statusEffectController.Add<StatusEffect_EnergyUltraSaver>(duration);
        }
    }
}
