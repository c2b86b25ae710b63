/*
 * Adds a timed stun, paralyze or become-player ailment to the assigned status effect controller,
 * either at Start when activateOnStart is set or whenever Apply is called. It then clears
 * removeOnHurt on the first StatusAilment found under the controller.
 */
using UnityEngine;

public class ApplyStatusEffect : MonoBehaviour
{
    public StatusEffectController statusEffectController;
    public StatusAilmentType statusAilment;
    public float duration;

    public bool activateOnStart;

    private void Start()
    {
        if (activateOnStart)
        {
            Apply();
        }
    }

    public void Apply()
    {
        // Without an assigned controller Apply does nothing, because it has no fallback lookup.
        if (statusEffectController != null)
        {
            if (statusAilment == StatusAilmentType.Stun)
            {
                statusEffectController.Add<StatusEffect_Stun>(duration);
            }
            else if (statusAilment == StatusAilmentType.Paralyze)
            {
                statusEffectController.Add<StatusEffect_Paralyze>(duration);
            }
            else if (statusAilment == StatusAilmentType.BecomePlayer)
            {
                statusEffectController.Add<StatusEffect_BecomePlayer>(duration);
            }

            // This runs even when statusAilment matched none of the three types.
            statusEffectController.GetComponentInChildren<StatusAilment>().removeOnHurt = false;
        }
    }
}
