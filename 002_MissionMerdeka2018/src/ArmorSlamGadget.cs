/*
 * Lets a player spend a fixed amount of energy to start an armour slam animation, but only when
 * grounded and not interacting. Initialize caches the player's components. OnActionButtonDown
 * locks movement and rotation, then checks the conditions in order, and either takes the energy
 * and starts the slam or unlocks movement again. Cancel unlocks movement.
 */
using UnityEngine;

public class ArmorSlamGadget : Gadget
{
    public PlayerEntity ownerEntity;
    public PlayerCharacterController playerCharacterController;
    public PlayerAnimatorController_Mika playerAnimatorController;
    public PlayerActionController playerActionController;
    public FlyingShieldGadgetLevelStats[] statsList;
    /// <summary>
    /// Energy taken per slam; a press is refused while the entity's energy is below this value, so
    /// exactly 5 is enough.
    /// </summary>
    private float energyCost = 5;

    public override void Initialize(GameObject player)
    {
        base.Initialize(player);

        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
        playerActionController = player.GetComponent<PlayerActionController>();
        playerAnimatorController = ownerEntity.playerAnimatorController as PlayerAnimatorController_Mika;
    }

    public override void OnActionButtonDown()
    {
        // A press during an ongoing slam is ignored, so energy is not taken twice.
        if (playerAnimatorController.isSlamming)
            return;

        bool fire = true;
        // Movement is locked before the checks run. On success it stays locked after this method
        // returns, and Cancel unlocks it.
        playerCharacterController.canMove = false;
        playerCharacterController.canRotate = false;
        // Minimum energy?
        if (ownerEntity.energy < energyCost)
        {
            Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
            fire = false;
        }
        // Grounded?
        else if (!playerCharacterController.isGrounded)
        {
            fire = false;
        }
        // Has any interaction?
        else if (playerActionController.HasInteraction())
        {
            fire = false;
        }

        if (fire)
        {
            ownerEntity.energy -= energyCost;
            playerAnimatorController.ExecuteArmorSlam();
        }
        else
        {
            playerCharacterController.canMove = true;
            playerCharacterController.canRotate = true;
        }
    }

    public override void OnActionButtonPressed()
    {

    }

    public override void OnActionButtonUp()
    {

    }

    public override void Cancel()
    {
        playerCharacterController.canMove = true;
        playerCharacterController.canRotate = true;
    }
}
