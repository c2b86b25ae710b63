/*
 * Robot player entity. After base Awake, it fills any unassigned action, character or animator
 * controller from its children, inactive ones included. When hurt processing ends, it re-enables
 * the player action controller.
 */
using UnityEngine;

public class RobotPlayerEntity : PlayerEntity
{
    #region Overrides
    protected override void Awake()
    {
        base.Awake();

        if (actionController == null)
        {
            actionController = GetComponentInChildren<EntityActionController>(true);
        }

        if (characterController == null)
        {
            characterController = GetComponentInChildren<EntityCharacterController>(true);
        }

        if (animatorController == null)
        {
            animatorController = GetComponentInChildren<EntityAnimatorController>(true);
        }
    }

    protected override void EndProcessingHurt()
    {
        base.EndProcessingHurt();
        
        if(playerActionController != null)
        playerActionController.enabled = true;
    }
    #endregion
}
