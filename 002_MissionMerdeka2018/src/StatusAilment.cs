using UnityEngine;

/// <summary>
/// A harmful status effect, such as a stun or paralysis.
/// </summary>
public class StatusAilment : StatusEffect
{
}
