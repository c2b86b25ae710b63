/*
 * After the base rewiring, binds the assigned fist weapon to the new model's hitbox binder.
 */
using UnityEngine;

public class PlayerCostumeController_Rudy : PlayerCostumeController
{
    public CombatFist weapon;

    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        PlayerModel_Rudy playerModel = selectedPlayerModel as PlayerModel_Rudy;

        weapon.SetHitboxBinder(playerModel.hitboxBinder);
    }
}
