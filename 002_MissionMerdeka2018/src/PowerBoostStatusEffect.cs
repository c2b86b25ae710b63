using UnityEngine;

/// <summary>
/// A beneficial status effect given by a power boost item.
/// </summary>
public class PowerBoostStatusEffect : StatusEffect
{
}
