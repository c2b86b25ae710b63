/*
 * After the base rewiring, binds the assigned weapon to the new model's hitbox binder.
 */
using UnityEngine;

public class PlayerCostumeController_Bakar : PlayerCostumeController
{
    public CombatGlove weapon;

    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        PlayerModel_Bakar playerModel = selectedPlayerModel as PlayerModel_Bakar;

        weapon.SetHitboxBinder(playerModel.hitboxBinder);
    }
}
