using UnityEngine;

/// <summary>
/// Turns the owner to the player's side for its duration.
/// </summary>
public class StatusEffect_BecomePlayer : StatusAilment
{
    private EntityTag originalEntityTag;

    public override void OnAdded()
    {
        base.OnAdded();

        originalEntityTag = effectController.owner.entityTag;
        effectController.owner.entityTag = EntityTag.Player;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        effectController.owner.entityTag = originalEntityTag;
    }
}
