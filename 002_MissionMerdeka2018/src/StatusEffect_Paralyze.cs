using UnityEngine;

/// <summary>
/// Immobilizes the owner for its duration.
/// </summary>
public class StatusEffect_Paralyze : StatusAilment
{
    public override bool isImmobilizing
    {
        get { return true; }
    }
}
