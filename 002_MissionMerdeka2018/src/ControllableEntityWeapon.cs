/*
 * Base for weapons held by a controllable entity. It declares button down, held and up hooks and
 * Cancel, and links a target detector to the owner in Initialize. While autoLockOn is on, it
 * refreshes nearestTarget from the detector each frame and feeds it to the owner's lock-on
 * controller. The lock-on target is cleared whenever the action controller isn't processing input,
 * and again on disable.
 */
using UnityEngine;

public abstract class ControllableEntityWeapon : MonoBehaviour
{
    public string weaponId;

    public PlayerTargetDetector targetDetector;

    public Entity ownerEntity;

    /// <summary>
    /// Written in Update from the detector when autoLockOn is on; CombatSuit and ROWeapon aim with
    /// it.
    /// </summary>
    public Transform nearestTarget { get; set; }

    /// <summary>
    /// Weapon level; CombatSuit uses it to pick per-level stats.
    /// </summary>
    public int level = 1;

    public bool autoLockOn = true;

    protected virtual void OnDisable()
    {
        ControllableEntity ownerControllableEntity = ownerEntity as ControllableEntity;

        if (ownerControllableEntity == null)
        {
            return;
        }

        LockOnController lockOnController = ownerControllableEntity.actionController.lockOnController;
        if (lockOnController != null)
        {
            lockOnController.SetTarget(null);
        }
    }

    public abstract void OnActionButtonDown();

    public abstract void OnActionButtonPressed();

    public abstract void OnActionButtonUp();

    /// <summary>
    /// With autoLockOn on, the owner must be a ControllableEntity, because the direct cast here
    /// throws otherwise. Without a detector, nearestTarget keeps its last value.
    /// </summary>
    protected virtual void Update()
    {
        if (autoLockOn)
        {
            EntityActionController actionController = ((ControllableEntity) ownerEntity).actionController;

            if (targetDetector != null)
            {
                nearestTarget = targetDetector.FindNearestTarget();
            }

            LockOnController lockOnController = actionController.lockOnController;

            if (lockOnController != null)
            {
                if (actionController.shouldProcessInput)
                {
                    lockOnController.SetTarget(nearestTarget);
                }
                else
                {
                    lockOnController.SetTarget(null);
                }
            }
        }
    }

    /// <summary>
    /// ownerEntity is set only when an object is given. If that object has no Entity component,
    /// ownerEntity becomes null and the detector stays unlinked.
    /// </summary>
    public virtual void Initialize(GameObject ownerEntityObject)
    {
        if (ownerEntityObject != null)
        {
            ownerEntity = ownerEntityObject.GetComponent<Entity>();

            if (ownerEntity != null)
            {
                if (targetDetector != null)
                {
                    targetDetector.ownerEntity = ownerEntity;
                }
            }
        }
    }

    public abstract void Cancel();
}
