using UnityEngine;

/// <summary>
/// Picks the attack by horizontal distance: closer than heavyPunchAttackRange punches, anything
/// else fires the rocket fist.
/// </summary>
public class EnemyCodeHeavyDroid_AttackDecision : EnemyCodeDroid_AttackDecision {
	public override void update(float deltaTime) {
		var target = _context.currentTarget;
		// Losing the target or its line of sight sends the droid back to seeking before any
		// distance check.
		if(target == null || !_context.IsTargetInLineOfSight(target.transform)) {
			// Target lost or out of sight, go back to seeking
			_context.stateMachine.changeState<EnemyCodeDroid_Seek>();
			return;
		}

		EnemyCodeHeavyDroid heavyContext = (EnemyCodeHeavyDroid)_context;
		Vector3 distanceVector = target.transform.position - _context.transform.position;
		distanceVector.y = 0f;
		float distanceSquared = distanceVector.sqrMagnitude;
		// With the default range of 3, a target about 2.9 units away is punched and one at 3 gets
		// the rocket.
		if(distanceSquared < Mathf.Pow(heavyContext.heavyPunchAttackRange, 2f)) {
			// Started heavy punch
			_context.stateMachine.changeState<EnemyCodeHeavyDroid_HeavyPunch>();
		}
		else  {
			// Fire rocket punch
			_context.stateMachine.changeState<EnemyCodeHeavyDroid_FireRocketPunch>();
		}
	}
}

/// <summary>
/// Runs the rocket-fist animation, aiming until launch, then returns to seeking once the animation
/// is no longer tagged RocketPunch.
/// </summary>
public class EnemyCodeHeavyDroid_FireRocketPunch : Prime31.StateKit.SKState<EnemyCodeDroid> {
	private float elapsedTime;

	/// <summary>
	/// Deley time before checking if animation completed
	/// </summary>
	private float animationCheckDelay = 0.3f;

	public override void begin() {
		base.begin();

		_context.movementSpeed = 0f;

		elapsedTime = 0f;

		((EnemyCodeHeavyDroid)_context).FireRocketPunch();
	}

	/// <summary>
	/// Called from animation event to exit current attack state
	/// </summary>
	public void ExitState() {
		_context.stateMachine.changeState<EnemyCodeDroid_Seek>();
	}

	public override void update(float deltaTime) {
		EnemyCodeHeavyDroid context = (EnemyCodeHeavyDroid)_context;

		if(context.currentTarget != null) {
			// Turning stops once the fist launches, so the droid stays facing the direction it
			// fired.
			if(!context.rocketPunch.isActivated) {
				// Keep aiming at the target when firing rocket punch if the rocket punch is not yet launched
				context.LookAt(context.currentTarget.transform.position, true);
			}
		}

		elapsedTime += deltaTime;
		// The 0.3 s wait gives Play time to take effect; before that the animator may still report
		// the previous state and end the attack at once.
		if(elapsedTime > animationCheckDelay && !((EnemyCodeHeavyDroid)_context).IsFiringRocketPunch()) {
			ExitState();
		}
	}
}

/// <summary>
/// Runs the heavy punch animation, aiming until the hit window opens, then goes back to seeking
/// when the animation ends.
/// </summary>
public class EnemyCodeHeavyDroid_HeavyPunch : Prime31.StateKit.SKState<EnemyCodeDroid> {
	private float elapsedTime;

	/// <summary>
	/// Deley time before checking if animation has completed
	/// </summary>
	private float animationCheckDelay = 0.3f;

	public override void begin() {
		base.begin();

		// Holds the droid in place for the whole punch.
		_context.movementSpeed = 0f;

		elapsedTime = 0f;

		((EnemyCodeHeavyDroid)_context).UnleashHeavyPunch();
	}

	/// <summary>
	/// Called from animation event to exit current attack state
	/// </summary>
	public void ExitState() {
		((EnemyCodeHeavyDroid)_context).ToggleHeavyPunchHitBox(false);
		_context.stateMachine.changeState<EnemyCodeDroid_Seek>();
	}

	public override void update(float deltaTime) {
		EnemyCodeHeavyDroid context = (EnemyCodeHeavyDroid)_context;

		if(context.currentTarget != null) {
			if(!context.alreadyEnteredHeavyPunchWindow) {
				// Keep aiming at the target if not yet entered punch hit window
				context.LookAt(context.currentTarget.transform.position, true);
			}
		}

		elapsedTime += deltaTime;
		// Waits 0.3 s for the same reason as the rocket punch: the new state must be reported
		// before its end is checked.
		if(elapsedTime > animationCheckDelay && !((EnemyCodeHeavyDroid)_context).IsUnleashingHeavyPunch()) {
			ExitState();
		}
	}
}
