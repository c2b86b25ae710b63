/*
 * After the base rewiring, hands the new model's aiming bone to the animator controller; both
 * casts expect the matching subclasses.
 */
using UnityEngine;

public class PlayerCostumeController_Roza : PlayerCostumeController
{
    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        PlayerModel_Roza playerModel = selectedPlayerModel as PlayerModel_Roza;
        PlayerAnimatorController_Roza animatorController = playerAnimatorController as PlayerAnimatorController_Roza;

        animatorController.targetBoneForAimingRotation = playerModel.targetBoneForAimingRotation;
    }
}
