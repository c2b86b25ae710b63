/*
 * After the base rewiring, gives the animator controller the new model's aiming bone; both casts
 * assume the matching model and controller subclasses.
 */
using UnityEngine;

public class PlayerCostumeController_Alicia : PlayerCostumeController
{
    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        PlayerModel_Alicia playerModel = selectedPlayerModel as PlayerModel_Alicia;
        PlayerAnimatorController_Alicia animatorController = playerAnimatorController as PlayerAnimatorController_Alicia;

        animatorController.targetBoneForAimingRotation = playerModel.targetBoneForAimingRotation;
    }
}
