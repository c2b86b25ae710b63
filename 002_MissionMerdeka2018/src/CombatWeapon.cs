/*
 * Base for melee player weapons. It binds the weapon to a hitbox binder's pre-hit and post-hit
 * events, turns the owner toward targets, and dashes the owner toward a target with a DOTween
 * sequence. Pursuit writes go through properties that move and rotate the owner entity on every
 * tween step. Each started pursuit reports its end through OnPursueTargetEnded, either from
 * OnComplete or from CancelPursueTarget. Hits flagged for hit pause slow time through a coroutine,
 * and Cancel restores the time scale and stops any pursuit.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public abstract class CombatWeapon : PlayerWeapon
{
    /// <summary>
    /// Found on the owner in Initialize; the hit-pause check null-checks it.
    /// </summary>
    public PlayerCharacterController playerCharacterController;

    public EntityHitboxBinder hitboxBinder;

    public float targetLockOnRotationSpeed = 20f;

    /// <summary>
    /// When true, hit pauses happen only while the player can control the character.
    /// </summary>
    public bool applyHitPauseWhenControllableOnly = true;

    protected const float HitPauseTimeScale = 0.001f;

    /// <summary>
    /// Extra gap kept between the owner's and the target's radii when pursuing.
    /// </summary>
    public float minSpacingToPursuingTarget = 0.3f;

    public float pursueTargetDuration = 0.2f;
    public Ease pursueTargetEaseType = Ease.OutQuad;

    private Sequence targetPursueSequence;
    protected Transform currentPursueTarget;

    protected bool isPursuingTarget;

    private Vector3 _pursuePosition;

    /// <summary>
    /// The setter moves the owner entity, so the DOTween that drives this property moves the owner
    /// on every step.
    /// </summary>
    private Vector3 pursuePosition
    {
        get => _pursuePosition;
        set
        {
            _pursuePosition = value;

            ownerEntity.SetPosition(_pursuePosition);
        }
    }

    private Vector3 _pursueRotationAngles;

    /// <summary>
    /// The setter rotates the owner from these Euler angles, so the rotation tween turns the owner
    /// on every step.
    /// </summary>
    private Vector3 pursueRotationAngles
    {
        get => _pursueRotationAngles;
        set
        {
            _pursueRotationAngles = value;

            ownerEntity.SetRotation(Quaternion.Euler(_pursueRotationAngles));
        }
    }

    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntityObject != null)
        {
            playerCharacterController = ownerEntityObject.GetComponent<PlayerCharacterController>();
        }
    }

    /// <summary>
    /// Unsubscribing before subscribing keeps a single handler per event when the same binder is
    /// set more than once. The binder is initialized with the owner that Initialize set.
    /// </summary>
    public virtual void SetHitboxBinder(EntityHitboxBinder entityHitboxBinder)
    {
        hitboxBinder = entityHitboxBinder;
        hitboxBinder.Initialize(ownerEntity);

        hitboxBinder.PreHitTargetEvent -= OnPreHitBoxHitTarget;
        hitboxBinder.PreHitTargetEvent += OnPreHitBoxHitTarget;

        hitboxBinder.PostHitTargetEvent -= OnPostHitBoxHitTarget;
        hitboxBinder.PostHitTargetEvent += OnPostHitBoxHitTarget;
    }

    /// <summary>
    /// Switches the binder's hitbox groups off when the weapon is disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        if (hitboxBinder != null)
        {
            hitboxBinder.ToggleHitBoxGroups(false);
        }
    }

    public abstract void StartAttack();

    public abstract void ContinueNextHit();

    public abstract void CancelNextHit();

    /// <summary>
    /// Restores the normal time scale in case a hit pause is running, then stops any pursuit.
    /// </summary>
    public override void Cancel()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.ResetTimeScale();
        }

        CancelPursueTarget();
    }

    /// <summary>
    /// The direction is flattened to the horizontal plane, so only yaw changes. t is the lerp
    /// factor, and 1 snaps straight to the target.
    /// </summary>
    protected void LockOnTarget(Transform target, float t)
    {
        Vector3 targetDirection = target.transform.position - ownerEntity.transform.position;
        targetDirection.y = 0;

        ownerEntity.transform.rotation = Quaternion.Lerp(ownerEntity.transform.rotation, Quaternion.LookRotation(
            targetDirection, ownerEntity.transform.up), t);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so once timeScale is HitPauseTimeScale the pause lasts
    /// duration divided by 0.001 in real seconds; a duration of 0.0001 lasts 0.1 s. The delay runs
    /// at the time scale current when it starts.
    /// </summary>
    protected IEnumerator HitPause(float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        Time.timeScale = HitPauseTimeScale;

        yield return new WaitForSeconds(duration);

        GameManager.instance.ResetTimeScale();
    }

    #region PURSUE TARGET

    /// <summary>
    /// Any pursuit under way is cancelled first. Required spacing is the owner radius plus
    /// minSpacingToPursuingTarget, plus the target Entity's radius if there is one. For example,
    /// 0.5 + 0.3 + 0.7 = 1.5, so a target 1.2 away is not pursued.
    /// </summary>
    public void StartPursueTarget(Transform target)
    {
        CancelPursueTarget();

        currentPursueTarget = target;

        Transform ownerEntityTransform = ownerEntity.transform;
        float spacing = ownerEntity.radius + minSpacingToPursuingTarget;

        Entity attackTarget = target.GetComponent<Entity>();
        if (attackTarget != null)
        {
            spacing += attackTarget.radius;
        }

        // Distance is measured from the weapon's own transform, while the dash starts from the
        // owner's position.
        Vector3 offset = target.position - transform.position;
        if (offset.sqrMagnitude < Mathf.Pow(spacing, 2f))
        {
            return;
        }

        //목표물과 좁은 간격을 유지하기 위해 y축은 제거
        Vector3 directionToTarget_noVerticalVector = offset;
        directionToTarget_noVerticalVector.y = 0;

        // Keeps the target's height. With the target at (4,1,0), a horizontal direction along +x
        // and spacing 1.5, the destination is (2.5,1,0).
        Vector3 targetPursuePosition = target.position - directionToTarget_noVerticalVector.normalized * spacing;

        // A grounded owner never dashes downward; the destination is raised to its current height.
        if (ownerEntity.isGrounded)
        {
            if (targetPursuePosition.y < ownerEntityTransform.position.y)
            {
                targetPursuePosition.y = ownerEntityTransform.position.y;
            }
        }

        // Seeding the backing values from the owner makes the tweens start from its actual pose.
        pursuePosition = ownerEntityTransform.position;
        pursueRotationAngles = ownerEntityTransform.eulerAngles;

        targetPursueSequence = DOTween.Sequence();

        Tweener tweenerPosition =
            DOTween.To(() => pursuePosition, x => pursuePosition = x, targetPursuePosition, pursueTargetDuration)
                .SetEase(pursueTargetEaseType);
        targetPursueSequence.Insert(0f, tweenerPosition);

        Quaternion targetPursueRotation = Quaternion.LookRotation(directionToTarget_noVerticalVector);
        Tweener tweenerRotation = DOTween.To(() => pursueRotationAngles, x => pursueRotationAngles = x,
                targetPursueRotation.eulerAngles, pursueTargetDuration)
            .SetEase(pursueTargetEaseType);
        // Both tweens are inserted at time 0, so moving and turning run in parallel over
        // pursueTargetDuration.
        targetPursueSequence.Insert(0f, tweenerRotation);

        // Every sequence update cancels the pursuit if the target object has been destroyed.
        targetPursueSequence.OnUpdate(UpdatingPursueTarget);
        // Natural completion clears the pursuit state and raises the end hook; a killed sequence
        // does not reach this.
        targetPursueSequence.OnComplete(() =>
        {
            isPursuingTarget = false;
            currentPursueTarget = null;
            OnPursueTargetEnded();
        });

        // The flag is set only after the sequence exists, so CancelPursueTarget can kill it.
        isPursuingTarget = true;

        OnPursueTargetStarted();
    }

    private void UpdatingPursueTarget()
    {
        if (currentPursueTarget == null)
        {
            CancelPursueTarget();
        }
    }

    /// <summary>
    /// The isPursuingTarget guard makes repeat calls harmless. Kill(false) skips OnComplete, so the
    /// end hook is raised here instead.
    /// </summary>
    public void CancelPursueTarget()
    {
        if (!isPursuingTarget)
        {
            return;
        }

        isPursuingTarget = false;

        if (targetPursueSequence != null)
        {
            targetPursueSequence.Kill(false);
        }

        currentPursueTarget = null;

        OnPursueTargetEnded();
    }

    protected virtual void OnPursueTargetStarted()
    {
    }

    protected virtual void OnPursueTargetEnded()
    {
    }

    #endregion

    #region HITBOX CALLBACKS

    protected virtual void OnPreHitBoxHitTarget(HitBox hitbox, Entity target)
    {
    }

    /// <summary>
    /// Starts a hit pause only when three conditions hold. The hitbox must be flagged for it. The
    /// player must be controllable, unless applyHitPauseWhenControllableOnly is off. The object
    /// must be active, because a coroutine cannot start on an inactive one.
    /// </summary>
    protected virtual void OnPostHitBoxHitTarget(HitBox hitbox, Entity target)
    {
        if (hitbox.applyHitPause)
        {
            bool isPlayerControllable = playerCharacterController != null && playerCharacterController.canControl;

            if (!applyHitPauseWhenControllableOnly || isPlayerControllable)
            {
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(HitPause(hitbox.hitPauseDuration, hitbox.hitPauseDelay));
                }
            }
        }
    }

    #endregion
}
