/*
 * Player weapon that commands an ROCompanion robot. A button press sends the robot toward the
 * nearest target, or throwDistance ahead when there is none. The same press plays fire and swing
 * effects and the animator's command motion, and sends a UseWeapon broadcast. The companion is
 * activated and given the owner on Initialize and on each enable, but only while it reports
 * shouldSpawnNew. A swing effect still active when the weapon is re-enabled is returned to the
 * pool one fixed step later, and a disable during game over notifies the companion.
 */
using System.Collections;
using UnityEngine;

public class ROWeapon : PlayerWeapon
{
    public PlayerAnimatorController_Khai playerAnimatorController;

    public PlayerModel_Khai model_Khai;

    public Transform fireEffectPrefab;

    public Transform swingEffectPrefab;
    public Vector3 swingEffectOffset;

    public Transform commandEffectPrefab;
    public Transform commandEffectSpawnPoint;

    public Transform target;

    /// <summary>
    /// Last swing effect spawned by SendRO, parented to the owner; cleared when recycled.
    /// </summary>
    private Transform createdSwingEffect;

    public float throwInterval = 0.5f;
    public float throwDistance = 5f;
    public float randomRotationOffset = 20f;

    public GameObject ROPrefab;

    public ROCompanionBehaviour ROCompanion;

    /// <summary>
    /// A swing effect still active from an earlier use is recycled through a coroutine, and then
    /// the companion is activated if needed.
    /// </summary>
    private void OnEnable()
    {
        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            StartCoroutine(DelayRemoveCreatedSwingEffect());
        }

        ActivateRO();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Returns early when no GameManager instance is available.
        if (!Singleton<GameManager>.instance)
        {
            return;
        }

        if (Singleton<GameManager>.instance.gameState == GameState.GameOver)
        {
            ROCompanion.OnGameOverEvent();
        }
    }

    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntity != null && ownerEntity is PlayerEntity)
        {
            playerAnimatorController =
                ((PlayerEntity) ownerEntity).playerAnimatorController as PlayerAnimatorController_Khai;
        }

        ActivateRO();
    }

    /// <summary>
    /// Activates the companion and hands it the owner only when it reports shouldSpawnNew; a null
    /// companion is skipped.
    /// </summary>
    public virtual void ActivateRO()
    {
        if (ROCompanion != null)
        {
            if (ROCompanion.shouldSpawnNew)
            {
                ROCompanion.Activate();
                ROCompanion.Initialize(ownerEntity);
            }
        }
    }

    /// <summary>
    /// Waits one fixed update, then recycles the swing effect to the pool if it is still set and
    /// active.
    /// </summary>
    private IEnumerator DelayRemoveCreatedSwingEffect()
    {
        yield return new WaitForFixedUpdate();

        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            ObjectPool.Recycle(createdSwingEffect.gameObject);
            createdSwingEffect = null;
        }
    }

    /// <summary>
    /// Ignored while the companion's decoy is active or its object is inactive. Otherwise the robot
    /// is sent to nearestTarget, which may be null.
    /// </summary>
    public override void OnActionButtonDown()
    {
        if (ROCompanion.isDecoyActive || !ROCompanion.gameObject.activeSelf)
        {
            return;
        }

        SendRO(nearestTarget);
    }

    public override void OnActionButtonPressed()
    {
    }

    public override void OnActionButtonUp()
    {
    }

    public override void Cancel()
    {
        if (!Singleton<GameManager>.instance)
        {
            return;
        }
    }

    /// <summary>
    /// Switches the robot to attack mode before initializing it with the owner, this weapon and the
    /// destination. Without a target, the destination is throwDistance along the weapon's forward,
    /// 5 units ahead by default. The swing effect is parented to the owner at swingEffectOffset so
    /// that it follows the player.
    /// </summary>
    public void SendRO(Transform target)
    {
        ROCompanion.SwitchRobotAttackMode();

        Vector3 targetLocation;

        if (target != null)
        {
            targetLocation = target.position;
        }
        else
        {
            targetLocation = transform.position + transform.forward * throwDistance;
        }

        ROCompanion.robot.Initialize(ownerEntity, this, targetLocation);

        ObjectPool.Spawn(fireEffectPrefab, transform.position, Quaternion.identity);

        if (swingEffectPrefab != null)
        {
            createdSwingEffect = ObjectPool.Spawn(swingEffectPrefab, ownerEntity.transform.position, Quaternion.identity);
            createdSwingEffect.SetParent(ownerEntity.transform);
            createdSwingEffect.localPosition = swingEffectOffset;
        }

        playerAnimatorController.CommandRO();

        Messenger.Broadcast<Entity>("UseWeapon", ownerEntity);
    }

    /// <summary>
    /// Spawns the command effect at the spawn point's position and rotation and parents it there;
    /// both the prefab and the spawn point are required.
    /// </summary>
    public void ActivateCommandEffect()
    {
        if (commandEffectPrefab != null && commandEffectSpawnPoint != null)
        {
            Transform commandEffect =
                ObjectPool.Spawn(commandEffectPrefab, commandEffectSpawnPoint.position, commandEffectSpawnPoint.rotation);
            commandEffect.SetParent(commandEffectSpawnPoint);
        }
    }
}
