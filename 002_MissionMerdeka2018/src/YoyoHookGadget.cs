/*
 * Drives a yoyo hook. Each enabled frame, Update picks the nearest hookable target and shows it on
 * the lock-on marker. The action button throws the hook at that target, or straight ahead, or
 * cancels a hook already out. When the string controller raises TargetHookedEvent, OnTargetHooked
 * may hurt and stun an enemy. It then starts one coroutine that pulls either the player to the
 * target or the target to the player. Each pull ends on arrival or after movement stalls, and
 * OnHookEnded then releases the target. Initialize must run before the button handlers because it
 * wires the controllers and the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class YoyoHookGadgetLevelStats : LevelStats
{
	public bool canStunTarget;
	/// <summary>
	/// Passed to the stun effect only when canStunTarget is set and the enemy has no stun yet.
	/// </summary>
	public float stunDuration = 1.0f;
}

public class YoyoHookGadget : Gadget
{
    public PlayerEntity ownerEntity;
	public PlayerAnimatorController_Ali playerAnimatorController;
	public PlayerCharacterController playerCharacterController;
	public PlayerActionController playerActionController;
    public HookStringController hookStringController;
    public HookableTargetDetector targetDetector;
    public LockOnController lockOnController;

    public Transform fireEffectPrefab;
    public Transform swingEffectPrefab;
    public Vector3 swingEffectOffset;

	public YoyoHookGadgetLevelStats[] statsList;

    /// <summary>
    /// Refreshed by Update each frame while the action controller is enabled; null makes the throw
    /// go along transform.forward.
    /// </summary>
    private Transform nearestTarget;

	/// <summary>
	/// Set on hook and cleared by OnHookEnded; a non-null value is what makes OnHookEnded notify
	/// the target.
	/// </summary>
	private IHookable hookedTarget;
	private Transform hookedTargetTransform;

	/// <summary>
	/// Handle to the single running pull, so a new hook or Cancel can stop it.
	/// </summary>
	private Coroutine movementUpdateCoroutine;

	private Vector3 previousPlayerPosition;
	private Vector3 previousTargetPosition;
    /// <summary>
    /// Shared by both pull coroutines and reset at the start of each.
    /// </summary>
    private float elapsedTimeWhenMovementStopped;

    /// <summary>
    /// Pooled effect parented to the player; recycled one fixed update after the gadget is
    /// re-enabled.
    /// </summary>
    private Transform createdSwingEffect;

    public float pullSpeed = 30.0f;
    public float reachedDestinationDistance = 0.3f;
    public float maxDistanceConsideredAsMovementStopped = 0.2f;
    public float elapsedMovementStoppedTimeToCancelMovement = 0.2f;
    /// <summary>
    /// The destination must sit more than this above the hook origin for the player to jump rather
    /// than dash.
    /// </summary>
    public float hookedTargetHeightOffsetToJump = 1.0f;
    /// <summary>
    /// Extra space left between the owner's radius and the pulled target's bounds radius.
    /// </summary>
    public float pulledTargetDestinationGap = 0.5f;

    private void OnEnable()
    {
        // This is needed because while player's glider is activated, when Yoyo is thrown, the action button up callback is called right when the player
        // gets off glider because it's the end of the gesture. And when action button is up, the swing effect is removed.
        // So this is to wait for next fixed update call to remove the swing effect. Otherwise it will look like the swing effect is disapeared right away.
        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            StartCoroutine(DelayRemoveCreatedSwingEffect());
        }
    }

    protected virtual void OnDisable()
    {
        // Clears the marker so it doesn't stay on a target while the gadget is off.
        if (lockOnController != null) lockOnController.SetTarget(null);
    }

    private void Update()
    {
        // For player
        if (ownerEntity.playerActionController.enabled == false)
        {
            // Only clears a marker that is set; nearestTarget keeps its last value because the
            // search below is skipped.
            if (lockOnController.currentTarget != null) lockOnController.SetTarget(null);
            return;
        }

		nearestTarget = targetDetector.FindNearestTarget();
		lockOnController.SetTarget(nearestTarget);
    }

    private IEnumerator DelayRemoveCreatedSwingEffect()
    {
        // Waits one physics step so the effect is still visible before it goes.
        yield return new WaitForFixedUpdate();
        if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
        {
            ObjectPool.Recycle(createdSwingEffect.gameObject);
            createdSwingEffect = null;
        }
    }

	/// <summary>
	/// Caches the player's controllers, hands the owner to the string controller and detector, and
	/// subscribes OnTargetHooked; a second call would subscribe it twice.
	/// </summary>
	public override void Initialize(GameObject player)
	{
		base.Initialize(player);

        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = ownerEntity.playerCharacterController;
		playerActionController = player.GetComponent<PlayerActionController>();
		playerAnimatorController = ownerEntity.playerAnimatorController as PlayerAnimatorController_Ali;

        hookStringController.owner = player.gameObject;
        hookStringController.yoyoHookGadget = this;

        targetDetector.ownerEntity = ownerEntity;

		// Listen to the events
		hookStringController.TargetHookedEvent += OnTargetHooked;
	}

	public override void OnActionButtonDown()
	{
        // A pending player interaction blocks both throwing and cancelling.
        bool activationConditionSatisfied = true;

        // For player
        if (playerActionController.HasInteraction())
        {
            activationConditionSatisfied = false;
        }

        if (activationConditionSatisfied)
        {
		    if (hookStringController.isHookThrownOut == false)
		    {
                if (nearestTarget != null)
                {
				    // Aims at the position the detector found during the last Update.
				    hookStringController.ThrowHookAt(nearestTarget.position);
                }
                else
                {
				    hookStringController.ThrowHook(transform.forward);
                }

                ObjectPool.Spawn(fireEffectPrefab, transform.position, Quaternion.identity);
                if (swingEffectPrefab != null)
                {
                    // Parenting keeps the effect on the player as it moves; swingEffectOffset is
                    // applied in the player's local space.
                    createdSwingEffect = ObjectPool.Spawn(swingEffectPrefab, ownerEntity.transform.position, Quaternion.identity);
                    createdSwingEffect.SetParent(ownerEntity.transform);
                    createdSwingEffect.localPosition = swingEffectOffset;
                }

                playerAnimatorController.ThrowYoyo();
		    }
		    else
            {
                // A second press while the hook is out pulls it back.
                Cancel();
            }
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
        // The pull is stopped before OnHookEnded because a running pull reads hookedTarget each
        // frame and would hit a null once the target is released.
        hookStringController.CancelHook();
		StopUpdateMovement();
		OnHookEnded();
	}

	private void OnTargetHooked()
	{
		// Copied from the string controller, which found the target.
		hookedTarget = hookStringController.hookedTarget;
		hookedTargetTransform = hookStringController.hookedTargetTransform;

        // A missing or inactive target gets no stun, no OnHookStarted and no movement.
        if (hookedTarget == null || hookedTargetTransform == null || hookedTargetTransform.gameObject.activeInHierarchy == false) return;

		// Picks the stats entry for the gadget's current level.
		YoyoHookGadgetLevelStats levelStats = LevelStatsUtility.GetCurrentStats<YoyoHookGadgetLevelStats>(statsList, level);

		if (levelStats.canStunTarget)
		{
			Enemy enemy = hookedTargetTransform.GetComponent<Enemy>();
			if (enemy != null)
			{
                // Light damage is always dealt when stunning is enabled; the stun is added only if
                // none is active, so a running stun is not given a second one.
                enemy.Hurt(null, enemy.transform.position, EntityDamageType.Light);
                if (enemy.statusEffectController != null && enemy.statusEffectController.HasEffect<StatusEffect_Stun>() == false)
                {
				    enemy.statusEffectController.Add<StatusEffect_Stun>(levelStats.stunDuration);
                }
			}
		}

		// The target is told first, so it is in its hooked state before any MoveTo call.
		hookedTarget.OnHookStarted();
		StartUpdateMovementOnTargetHooked();
	}

	private void OnHookEnded()
	{
		if (hookedTarget != null)
		{
            hookedTarget.OnHookEnded();
            hookedTarget = null;
			hookedTargetTransform = null;
		}
	}

	private void StartUpdateMovementOnTargetHooked()
	{
		// Ensures only one pull coroutine runs even if a new hook lands mid-pull.
		StopUpdateMovement();

        // Any other hook type starts no coroutine, so the target stays hooked until Cancel.
        if (hookedTarget.hookType == HookType.PullOwnerToTarget)
		{
            movementUpdateCoroutine = StartCoroutine(UpdateMovement_PullOwnerToTarget());
        }
		else if (hookedTarget.hookType == HookType.PullTargetToOwner)
		{
            movementUpdateCoroutine = StartCoroutine(UpdateMovement_PullTargetToOwner());
		}
	}

	private void StopUpdateMovement()
	{
		if (movementUpdateCoroutine != null)
		{
			StopCoroutine(movementUpdateCoroutine);
			movementUpdateCoroutine = null;
		}
	}

	private IEnumerator UpdateMovement_PullOwnerToTarget()
	{
        playerCharacterController.ResetDash();

		Transform playerTransform = playerCharacterController.transform;
        elapsedTimeWhenMovementStopped = 0.0f;
        previousPlayerPosition = playerTransform.position;

        // Origin (hook position) is higher than the destination, then move by jumping. Otherwise move by dashing.
        Vector3 hookedTargetDestination = hookedTargetTransform.position + hookedTarget.hookOffset;
        // Example: with the origin at y 1 and the default offset of 1, a destination at y 2.5
        // jumps, while one at y 2 dashes, because the test is strictly greater.
        if (hookedTargetDestination.y > hookStringController.origin.position.y + hookedTargetHeightOffsetToJump)
        {
            playerAnimatorController.Jump();
        }
        else
        {
            playerAnimatorController.StartDash();
        }

        // Faces the destination once at the start, not every frame.
        playerCharacterController.LookAtDirection(hookedTargetDestination - playerTransform.position);

		while (true)
		{
            // Recomputed every frame because the hooked target may itself be moving.
            hookedTargetDestination = hookedTargetTransform.position + hookedTarget.hookOffset;
            Vector3 movementDirection = hookedTargetDestination - playerTransform.position;
            // Step length is pullSpeed times the frame time; for example 30 × 0.02 gives 0.6 units
            // in one frame.
            Vector3 targetPosition = playerTransform.position + movementDirection.normalized * pullSpeed * GameTime.deltaTime;

            // The controller may stop short of the requested position, for example against an
            // obstacle, which the stall check below catches.
            playerCharacterController.MoveTo(targetPosition);

			// Check with sqrt magnitude rather than magnitude because it's cheaper
            if ((hookedTargetDestination - playerTransform.position).sqrMagnitude <= Mathf.Pow(reachedDestinationDistance, 2))
            {
                // Reached destination
                break;
            }

            // Check whether movement stopped
            Vector3 deltaMovement = playerTransform.position - previousPlayerPosition;
            // With the default 0.2, a frame counts as stalled when the player moved less than 0.2
            // (squared 0.04); any larger step resets the timer.
            if (deltaMovement.sqrMagnitude < Mathf.Pow(maxDistanceConsideredAsMovementStopped, 2))
            {
                elapsedTimeWhenMovementStopped += GameTime.deltaTime;
            }
            else
            {
                elapsedTimeWhenMovementStopped = 0.0f;
            }

            // With the defaults, the stall must exceed 0.2 of game time, for example about eleven
            // frames of 0.02.
            if (elapsedTimeWhenMovementStopped > elapsedMovementStoppedTimeToCancelMovement)
            {
                // Actually not destinated yet but the movement is stopped. End the pull and set the movement as such.
                break;
            }

			// Stored after the checks, so the next delta spans exactly one frame.
			previousPlayerPosition = playerTransform.position;
			yield return null;
		}

		// Check whether player has landed
		if (playerCharacterController.isGrounded == false)
		{
            // If player has not landed yet while movement is finished, cancel the current vertical velocity
            // so that it doesn't affect movement after pull.
			playerCharacterController.CancelVerticalVelocity();
		}

        // Called whether the pull began with a jump or a dash.
        playerAnimatorController.EndDash();

        // Releases the target when the pull ends naturally; Cancel does the same when interrupted.
        OnHookEnded();
	}

	private IEnumerator UpdateMovement_PullTargetToOwner()
	{
		elapsedTimeWhenMovementStopped = 0.0f;
		// Stall tracking here follows the target, not the player.
		previousTargetPosition = hookedTargetTransform.position;

		Transform playerTransform = playerCharacterController.transform;

		while (true)
		{
            // If target object has been deactivated => quit movement.
            if (hookedTarget == null || hookedTargetTransform == null || hookedTargetTransform.gameObject.activeInHierarchy == false) break;

            // Example: owner radius 0.5, target bounds 0.5 and the default gap 0.5 make the target
            // stop 1.5 from the player.
            float distanceToOwner = ownerEntity.radius + hookedTarget.boundsRadius + pulledTargetDestinationGap;
            Vector3 directionToOwner = playerTransform.position - (hookedTargetTransform.position + hookedTarget.hookOffset);
            // The destination lies on the line from the player toward the target's hook point,
            // distanceToOwner away from the player.
            Vector3 targetDestination = playerTransform.position + ((-directionToOwner).normalized * distanceToOwner);
            Vector3 movementDirection = targetDestination - hookedTargetTransform.position;
            Vector3 targetPosition = hookedTargetTransform.position + movementDirection.normalized * pullSpeed * GameTime.deltaTime;

            // The target moves itself through its IHookable implementation.
            hookedTarget.MoveTo(targetPosition);

            // Check with sqrt magnitude rather than magnitude because it's cheaper
            if ((targetDestination - hookedTargetTransform.position).sqrMagnitude <= Mathf.Pow(reachedDestinationDistance, 2))
            {
                // Reached destination
                break;
            }

            // Check whether movement stopped
            Vector3 deltaMovement = hookedTargetTransform.position - previousTargetPosition;
            // The same stall rule as the player pull: a move under
            // maxDistanceConsideredAsMovementStopped per frame adds to the timer.
            if (deltaMovement.sqrMagnitude < Mathf.Pow(maxDistanceConsideredAsMovementStopped, 2))
            {
                elapsedTimeWhenMovementStopped += GameTime.deltaTime;
            }
            else
            {
                elapsedTimeWhenMovementStopped = 0.0f;
            }

            if (elapsedTimeWhenMovementStopped > elapsedMovementStoppedTimeToCancelMovement)
            {
                // Actually not destinated yet but the movement is stopped. End the pull and set the movement as such.
                break;
            }

            // Updated last, so the next delta covers one frame.
            previousTargetPosition = hookedTargetTransform.position;
			yield return null;
		}

		// Runs on arrival, on a stall and on a vanished target alike.
		OnHookEnded();
	}
}
