/*
 * After the base rewiring, binds the assigned armor weapon to the new model's hitbox binder.
 */
using UnityEngine;

public class PlayerCostumeController_Mika : PlayerCostumeController
{
    public CombatArmor weapon;

    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        PlayerModel_Mika playerModel = selectedPlayerModel as PlayerModel_Mika;

        weapon.SetHitboxBinder(playerModel.hitboxBinder);
    }
}
