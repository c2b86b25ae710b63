/*
 * Throws one reusable FlyingShield per gadget. Initialize instantiates the level's shield prefab
 * under the gadget, wires it to the owner and firingPoint, and deactivates it. Before a throw,
 * OnActionButtonDown checks that the shield is home, energy suffices, the player is grounded and
 * no interaction is pending. It then charges energy, turns toward the nearest target and activates
 * the shield with its effects and the throw animation. Pressing and releasing the button do
 * nothing, and Cancel deactivates the shield at once.
 */
using System.Collections;
using UnityEngine;

public class FlyingShieldGadget : Gadget
{
    public Transform firingPoint;
    public PlayerEntity ownerEntity;
    public PlayerCharacterController playerCharacterController;
    public PlayerAnimatorController_Bakar playerAnimatorController;
    public PlayerActionController playerActionController;

    public FlyingShieldGadgetLevelStats[] statsList;

    public Transform shootEffectPrefab;
    public Vector3 shootEffectOffset;
    public Transform swingEffectPrefab;
    public Vector3 swingEffectOffset;

    FlyingShield flyingShield;
    /// <summary>
    /// The swing effect spawned on the last throw, parented to the owner, is kept here so it can be
    /// recycled later.
    /// </summary>
    Transform createdSwingEffect;

    private void OnEnable()
    {
        // When the gadget is re-enabled with a swing effect still showing, the effect is recycled
        // one physics step later.
        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            StartCoroutine(DelayRemoveCreatedSwingEffect());
        }
    }

    IEnumerator DelayRemoveCreatedSwingEffect()
    {
        // Wait for current animations to be updated.
        yield return new WaitForFixedUpdate();

        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            ObjectPool.Recycle(createdSwingEffect.gameObject);
            createdSwingEffect = null;
        }
    }


    public override void Initialize(GameObject player)
    {
        base.Initialize(player);

        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
        playerActionController = player.GetComponent<PlayerActionController>();
        playerAnimatorController = ownerEntity.playerAnimatorController as PlayerAnimatorController_Bakar;

        FlyingShieldGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<FlyingShieldGadgetLevelStats>(statsList, level);
        // The shield is created once per Initialize and reused for every throw, rather than
        // spawned from the pool.
        flyingShield = Instantiate(stats.flyingShieldPrefab);
        flyingShield.transform.SetParent(transform);
        flyingShield.ownerEntity = ownerEntity;
        flyingShield.firingPoint = firingPoint;
        // Parenting happens before this call, so the first Activate records the gadget as the
        // parent to return to.
        flyingShield.Deactivate();
    }

    public override void OnActionButtonDown()
    {
        bool shouldFire = true;
        FlyingShieldGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<FlyingShieldGadgetLevelStats>(statsList, level);
        // Only one shield can be out at a time; a press while it flies does nothing and costs
        // nothing.
        if (flyingShield.isActivated)
        {
            shouldFire = false;
        }
        else if (ownerEntity.energy < stats.energyCost)
        {
            PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
            shouldFire = false;
        }
        else if(playerCharacterController.isGrounded == false)
        {
            shouldFire = false;
        }
        else if(playerActionController.HasInteraction())
        {
            shouldFire = false;
        }

        if (shouldFire == true)
        {
            ownerEntity.energy -= stats.energyCost;

            if (playerActionController.equippedWeapon.nearestTarget != null)
            {
                Vector3 toNearestTarget = playerActionController.equippedWeapon.nearestTarget.position - playerCharacterController.transform.position;
                // Zeroing y keeps the turn horizontal, so the player only changes heading.
                toNearestTarget.y = 0;
                playerCharacterController.LookAtDirection(toNearestTarget);
                // Without a nearest target, aimTarget stays null, as the shield's Deactivate left it,
                // and the shield flies along firingPoint's forward.
                flyingShield.aimTarget = playerActionController.equippedWeapon.nearestTarget;
            }

            flyingShield.Activate();

            if (shootEffectPrefab != null)
            {
                var effect = ObjectPool.Spawn(shootEffectPrefab, firingPoint.position, Quaternion.identity);
                effect.rotation = firingPoint.rotation;
                // The offset is rotated by firingPoint so it stays relative to the throw
                // direction.
                effect.position = effect.position + (firingPoint.rotation * shootEffectOffset);
            }

            if (swingEffectPrefab != null)
            {
                createdSwingEffect = ObjectPool.Spawn(swingEffectPrefab, ownerEntity.transform.position, Quaternion.identity);
                createdSwingEffect.SetParent(ownerEntity.transform);
                createdSwingEffect.localPosition = swingEffectOffset;
                createdSwingEffect.localRotation = Quaternion.identity;
            }
            
            playerAnimatorController.ThrowShield();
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
        // Deactivate hides the shield immediately wherever it is, without the retract flight.
        flyingShield.Deactivate();
    }
}
