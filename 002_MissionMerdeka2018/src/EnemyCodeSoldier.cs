/*
 * Base class for an enemy soldier whose behaviour runs in a state machine that uses this component
 * as the shared context. Each frame the active state writes movementSpeed, accel and velocity.
 * Update then either bleeds velocity off with drag or caps it, and calls UpdateMovement and the
 * animator. Detection events push the machine into Alert or Inspect: bumping into the player, a
 * sensor trigger, or being hit. Start must build the machine before it calls OnTargetDetected,
 * because that handler changes state.
 */
using UnityEngine;
using DG;
using Prime31.StateKit;

public abstract class EnemyCodeSoldier : GenericEnemy
{
	public AnimatorController_CodeSoldier animationController;

	public WaypointMover patrolMover;
	public AstarPathMover pathfinderMover;

	public bool shouldStayGrounded = true;

	/// <summary>
	/// Speed cap written by the active state: zero makes Update slow the soldier with drag, and a
	/// positive value caps the velocity's magnitude.
	/// </summary>
	public float movementSpeed { get; set; }
	public float accel = 10;
	public float drag = 10;

	/// <summary>
	/// When true, acceleration points straight at the target on the horizontal plane; otherwise it
	/// follows the facing that LookAt has just set.
	/// </summary>
	public bool velocityFollowTarget;

	public float walkAccel = 20;
	public float walkSpeed = 5;

	public float runAccel = 40;
	public float runSpeed = 10;

	public bool shouldStopSeekingForAWhile;

	[Space]
	public float standbyPositionArrivedDistance = 1;
	public float standbyRotationTweenDuration = 1;
	public bool shouldUpdateWhenHurt;

	[Space] public bool shouldMoveToInspectPositionOnAlert = true;
	public bool shouldMoveToSeekPosition = true;
	public float seekPathInterval = 0.5f;
	public float seekTargetLostIdleDuration = 1.5f;
	public float seekPositionRandomOffset = 1;

	[Space] public float inspectPositionArrivedDistance = 1.5f;
	public float inspectMovementDurationMax = 10;
	public float inspectSuspicionDuration = 1;
	public float inspectObservationDuration = 4;


	public Vector3? inspectPosition { get; set; }

	[Space] public bool hasAttackDecision = true;

	public SKStateMachine<EnemyCodeSoldier> stateMachine { get; protected set; }

	public abstract float GetAttackRange();

	protected override void Start()
	{
		base.Start();

		InitializeStateMachine();
		UpdateAnimator();

		if(currentTarget != null)
		{
			OnTargetDetected();
		}
	}

	protected override void Update()
	{
		// The early exits also skip base.Update, so a soldier that is hurt (unless allowed),
		// immobilized or outside a started game does no work this frame.
		if(isHurt && !shouldUpdateWhenHurt)
		{
			return;
		}

		if(isImmobilize)
		{
			return;
		}

		if(Singleton<GameManager>.instance.gameState != GameState.Started)
		{
			return;
		}

		base.Update();

		if(!shouldRunUpdateInThisFrame)
		{
			return;
		}

		stateMachine.update(GameTime.deltaTime);

		// A soldier that must stay grounded gets no drive while airborne, so it only coasts down
		// through the drag branch.
		if(shouldStayGrounded && !isGrounded)
		{
			movementSpeed = 0;
		}

		if(movementSpeed <= 0)
		{
			// Drag step example: speed 4, drag 10 and deltaTime 0.02 give a step of 0.8, leaving
			// 3.2; with deltaTime 0.2 the step of 8 exceeds 4, so velocity snaps to zero instead
			// of reversing.
			Vector3 finalVelocity = velocity * drag * GameTime.deltaTime;

			if(finalVelocity.sqrMagnitude > velocity.sqrMagnitude)
			{
				velocity = Vector3.zero;
			}
			else
			{
				velocity -= finalVelocity;
			}
		}
		else
		{
			// This caps the speed rather than setting it: a speed of 7 with movementSpeed 5 is
			// rescaled to 5 in the same direction, and slower velocities keep growing through
			// accel.
			if(velocity.sqrMagnitude > movementSpeed * movementSpeed)
			{
				velocity = velocity.normalized * movementSpeed;
			}
		}

		UpdateMovement();

		UpdateAnimator();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if(stateMachine != null)
		{
			stateMachine.changeState<EnemyCodeSoldierState_Standby>();
		}

		StopVelocity();
		UpdateAnimator();
	}

	public override void StopVelocity()
	{
		base.StopVelocity();

		movementSpeed = 0;
		velocity = Vector3.zero;
		UpdateAnimator();
	}

	protected virtual void UpdateAnimator()
	{
		if(animationController != null && animationController.isActiveAndEnabled)
		{
			animationController.UpdateGrounded(isGrounded);
			animationController.UpdatePlanarSpeed(movementSpeed);
			animationController.UpdateSpeed(velocity);
			animationController.UpdateFalling(IsFalling());
		}
	}

	protected virtual void InitializeStateMachine()
	{
		stateMachine = new SKStateMachine<EnemyCodeSoldier>(this, new EnemyCodeSoldierState_Standby());
		stateMachine.addState(new EnemyCodeSoldierState_Idle());
		stateMachine.addState(new EnemyCodeSoldierState_Patrol());
		stateMachine.addState(new EnemyCodeSoldierState_Alert());
		stateMachine.addState(new EnemyCodeSoldierState_Inspect());
		stateMachine.addState(new EnemyCodeSoldierState_Seek());
		stateMachine.onStateChanged += OnStateChanged;
	}

	/// <summary>
	/// Each call adds accel × deltaTime along the chosen direction, and Update caps the result. For
	/// example, accel 20 at deltaTime 0.05 adds 1 per frame and reaches a speed of 5 after five
	/// frames. The arguments overwrite the component's own accel and movementSpeed.
	/// </summary>
	public void UpdateVelocityTowards(Vector3 targetPosition, float accel, float movementSpeed)
	{
		LookAt(targetPosition, true);

		this.movementSpeed = movementSpeed;
		this.accel = accel;

		Vector3 direction = new Vector3();

		if(velocityFollowTarget)
		{
			direction = targetPosition - transform.position;
			direction.y = 0;
			direction.Normalize();
		}
		else
		{
			direction = transform.forward;
		}

		velocity += direction * accel * GameTime.deltaTime;		
	}

	/// <summary>
	/// An inspection starts only from Idle or Patrol, with no target held and while not hurt or
	/// destroyed. The position is stored before the state changes because Inspect.begin reads it
	/// and leaves when it is null.
	/// </summary>
	public void TryInspect(Vector3 position)
	{
		if(isHurt || isDestroyed)
		{
			return;
		}

		if(currentTarget != null)
		{
			return;
		}

		if(stateMachine.currentState is EnemyCodeSoldierState_Inspect)
		{
			return;
		}

		if(!(stateMachine.currentState is EnemyCodeSoldierState_Idle)
			&& !(stateMachine.currentState is EnemyCodeSoldierState_Patrol))
		{
			return;
		}

		this.inspectPosition = position;
		stateMachine.changeState<EnemyCodeSoldierState_Inspect>();
	}

	public void CancelInspect()
	{
		this.inspectPosition = null;
	}


	/// <summary>
	/// The soldier counts as falling when it is airborne and either the rigidbody's y velocity or
	/// its own is negative.
	/// </summary>
	protected bool IsFalling()
	{
		if(isGrounded)
		{
			return false;
		}

		if(_rigidbody != null)
		{
			if(_rigidbody.velocity.y < 0)
			{
				return true;
			}
		}

		if(velocity.y < 0)
		{
			return true;
		}

		return false;
	}

	public override void ResetStats()
	{
		base.ResetStats();

		LostCurrentTarget();

		if(stateMachine != null)
		{
			stateMachine.changeState<EnemyCodeSoldierState_Standby>();
		}
	}
		
	protected override void OnVisible(VisibilityEventRelay sender)
	{
		base.OnVisible(sender);

		if(animationController != null)
		{
			animationController.animator.enabled = true;
		}
	}

	protected override void OnInvisible(VisibilityEventRelay sender)
	{
		base.OnInvisible(sender);

		if(animationController != null)
		{
			animationController.animator.enabled = false;
		}
	}
		
	public override void OnHurt(Entity attacker, bool shouldCancelAction)
	{
		base.OnHurt(attacker, shouldCancelAction);

		if(animationController != null && shouldCancelAction && hurtDuration > 0)
		{
			animationController.StartHurt();
		}

		// A hit during Alert re-aims the search at where the target stands now; begin resets the
		// path flag and the idle timer, so a fresh path is requested on the next update.
		if(stateMachine != null && stateMachine.currentState is EnemyCodeSoldierState_Alert && currentTarget != null)
		{
			var alertState = (EnemyCodeSoldierState_Alert)stateMachine.currentState;
			alertState.inspectPosition = currentTarget.transform.position;
			alertState.begin();
		}
	}
		
	protected override void OnTargetDetected()
	{
		base.OnTargetDetected();

		if(currentTarget == null)
		{
			return;
		}

		// Seek keeps running on detection. Any other state is replaced by Alert aimed at the
		// target, and begin is called again after the position is set.
		if(stateMachine != null && !(stateMachine.currentState is EnemyCodeSoldierState_Seek))
		{
			var alertState = stateMachine.changeState<EnemyCodeSoldierState_Alert>();
			alertState.inspectPosition = currentTarget.transform.position;
			alertState.begin();
		}
	}


	protected override void OnCollidedWithEntity(Entity entity, Vector3 contactPoint)
	{
		if(isHurt)
		{
			return;
		}

		if(entity.invisible)
		{
			return;
		}

		base.OnCollidedWithEntity(entity, contactPoint);

		// Bumping into a visible player while unhurt makes it the target, but only when no target
		// is held.
		if(currentTarget == null && entity is PlayerEntity)
		{
			currentTarget = entity;
			OnTargetDetected();
		}
	}

	protected override void OnGameCompletedOrGameOver()
	{
		base.OnGameCompletedOrGameOver();

		stateMachine.changeState<EnemyCodeSoldierState_Standby>();
	}

	protected override void OnStatusEffectAdded(StatusEffect effect)
	{
		base.OnStatusEffectAdded(effect);

		// Update skips all movement while the soldier is immobilized, so velocity has to be
		// cleared here directly.
		if(isImmobilize)
		{
			StopVelocity();
		}
	}

	protected virtual void OnStateChanged()
	{
		// do nothing
	}

	protected override void OnSensorDetected(EntitySenseTrigger senseTrigger)
	{
		base.OnSensorDetected(senseTrigger);

		Vector3 senseDirection = senseTrigger.source.position - transform.position;
		senseDirection.y = 0;

		// The inspect point is pulled back from the source toward the soldier by sourceRadius
		// along the flattened direction. For example, a source at (10,0,0), the soldier at the
		// origin and radius 3 give (7,0,0); a soldier directly above the source gets the source
		// point itself.
		Vector3 inspectPosition = senseTrigger.source.position - senseDirection.normalized * senseTrigger.sourceRadius;
		TryInspect(inspectPosition);

		Debug.Log("Sensor detected");
	}
}
