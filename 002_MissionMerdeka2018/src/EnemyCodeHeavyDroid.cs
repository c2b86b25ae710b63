/*
 * A heavier droid with two attacks chosen by its attack-decision state: a close heavy punch and a
 * longer-range rocket punch. Animation events reach this class through its animation controller.
 * The heavy punch opens and closes a hit box window, and the rocket punch launches a RocketPunch
 * projectile that later reports back through RetractFinishedEvent. The Cancel methods reset the
 * animation, hit box and projectile when the droid is immobilized mid-attack, and OnHurt keeps an
 * attack running if the droid is hurt during it.
 */
using UnityEngine;

public class EnemyCodeHeavyDroid : EnemyCodeDroid {
	//Rocket punch attack fields
	public RocketPunch rocketPunch;

	public Transform rocketPunchHolder;

	public Renderer rocketPunchHandRenderer;

	public Transform rocketPunchConnectionPoint;

	public Transform rocketPunchLaunchEffectPrefab;

	public Transform rocketPunchRetractedEffectPrefab;

	//Heavy punch attack fields
	public HitBox heavyPunchHitBox;

	public Transform heavyPunchUnleashEffectPrefab;

	public Vector3 heavyPunchUnleashEffectOffset;

	public Transform heavyPunchHitEffectPrefab;

	public float heavyPunchAttackRange = 3f;

	public float rocketPunchAttackRange = 7f;

	public float heavyPunchPushForce = 10f;

	/// <summary>
	/// Set when the hit window opens and cleared on each new punch or cancel. The HeavyPunch state
	/// stops turning toward the target once it is true.
	/// </summary>
	public bool alreadyEnteredHeavyPunchWindow { get; private set; }

	protected override void Awake() {
		base.Awake();

		// Subscribed once in Awake. Retract completion restores the hand, and hit box hits apply
		// punch damage.
		rocketPunch.RetractFinishedEvent += OnRetractRocketPunchFinished;

		heavyPunchHitBox.HitTargetEvent += OnHitBoxHitTarget;
	}

	protected override void InitializeStateMachine() {
		// Override default enemy logic with attack behaviour
		stateMachine = new Prime31.StateKit.SKStateMachine<EnemyCodeDroid>(this, new EnemyCodeDroid_Standby());
		stateMachine.addState(new EnemyCodeDroid_Idle());
		stateMachine.addState(new EnemyCodeDroid_Patrol());
		stateMachine.addState(new EnemyCodeDroid_Alert());
		stateMachine.addState(new EnemyCodeDroid_Seek());
		stateMachine.addState(new EnemyCodeHeavyDroid_AttackDecision());
		stateMachine.addState(new EnemyCodeHeavyDroid_FireRocketPunch());
		stateMachine.addState(new EnemyCodeHeavyDroid_HeavyPunch());

		stateMachine.onStateChanged += OnStateChanged;
	}

	#region Heavy punch
	public void UnleashHeavyPunch() {
		// Cleared before the punch plays so the HeavyPunch state keeps aiming until the new window
		// opens.
		alreadyEnteredHeavyPunchWindow = false;
		((EnemyCodeHeavyDroidAnimationController)animationController).UnleashHeavyPunch();
	}

	public bool IsUnleashingHeavyPunch() {
		return ((EnemyCodeHeavyDroidAnimationController)animationController).IsUnleashingHeavyPunch();
	}

	public void ToggleHeavyPunchHitBox(bool active) {
		heavyPunchHitBox.gameObject.SetActive(active);
	}

	public void CancelHeavyPunch() {
		((EnemyCodeHeavyDroidAnimationController)animationController).CancelHeavyPunch();
		ToggleHeavyPunchHitBox(false);
		alreadyEnteredHeavyPunchWindow = false;
	}

	/// <summary>
	/// Called when heavy punch hit window opens, by animation events
	/// </summary>
	public void OnHeavyPunchHitWindow_Begin() {
		alreadyEnteredHeavyPunchWindow = true;
		if(heavyPunchUnleashEffectPrefab != null) {
			// The offset is rotated by the droid's rotation, so it is local: an offset of (0,0,1)
			// spawns the effect 1 unit ahead of the droid whatever way it faces.
			Vector3 effectPosition = transform.position + transform.rotation * heavyPunchUnleashEffectOffset;
			ObjectPool.Spawn(heavyPunchUnleashEffectPrefab, effectPosition, transform.rotation);
		}

		AddForce(transform.forward * heavyPunchPushForce, ForceMode.Force);

		ToggleHeavyPunchHitBox(true);
	}

	/// <summary>
	/// Called when heavy punch hit window closes, by animation events
	/// </summary>
	public void OnHeavyPunchHitWindow_End() {
		ToggleHeavyPunchHitBox(false);
	}

	private void OnHitBoxHitTarget(HitBox hitbox, Entity target) {
		// Damage is scaled by attackMultiplier and rounded to nearest: a hit box damage of 3 at
		// multiplier 1.25 gives 3.75, which becomes 4.
		int finalDamage = Mathf.RoundToInt(hitbox.damage * attackMultiplier);
		Vector3 force = hitbox.GetHitForce();
		target.ApplyDamage(finalDamage, target.transform.position, this, hitbox.breakDefense, hitbox.hurtDuration, EntityDamageType.Heavy, force, ForceMode.Impulse);

		if(heavyPunchHitEffectPrefab != null) {
			ObjectPool.Spawn(heavyPunchHitEffectPrefab, target.transform.position, Quaternion.identity);
		}
	}
	#endregion

	#region Rocket punch
	public void ToggleRocketPunchHand(bool visible) {
		rocketPunchHandRenderer.enabled = visible;
	}

	public void FireRocketPunch() {
		((EnemyCodeHeavyDroidAnimationController)animationController).FireRocketPunch();
	}

	public bool IsFiringRocketPunch() {
		return ((EnemyCodeHeavyDroidAnimationController)animationController).IsFiringRocketPunch();
	}

	public void CancelRocketPunch() {
		((EnemyCodeHeavyDroidAnimationController)animationController).CancelRocketPunch();

		// The projectile is deactivated only if it is out, but the hand renderer is restored
		// either way.
		if(rocketPunch.isActivated) {
			rocketPunch.Deactivate();
		}

		ToggleRocketPunchHand(true);
	}

	/// <summary>
	/// Called when rocket punch hand is blown, by animation events
	/// </summary>
	public void OnReadyToActivateRocketPunch() {
		// The projectile is handed its holder to return to and placed at the holder's pose before
		// Activate, so it launches from the arm.
		rocketPunch.holder = rocketPunchHolder;
		rocketPunch.transform.position = rocketPunchHolder.position;
		rocketPunch.transform.rotation = rocketPunchHolder.rotation;

		// With no current target, rocketPunch.target keeps whatever it held before.
		if(currentTarget != null) {
			rocketPunch.target = currentTarget.transform;
		}

		rocketPunch.Activate();

		ToggleRocketPunchHand(false);

		if(rocketPunchLaunchEffectPrefab != null) {
			ObjectPool.Spawn(rocketPunchLaunchEffectPrefab, rocketPunchConnectionPoint.position, rocketPunchConnectionPoint.rotation);
		}
	}

	/// <summary>
	/// Runs when the projectile reports it has reached its holder. It plays the retract animation
	/// and shows the hand again.
	/// </summary>
	private void OnRetractRocketPunchFinished() {
		((EnemyCodeHeavyDroidAnimationController)animationController).RetractRocketPunch();
		rocketPunch.Deactivate();
		ToggleRocketPunchHand(true);

		if(rocketPunchRetractedEffectPrefab != null) {
			ObjectPool.Spawn(rocketPunchRetractedEffectPrefab, rocketPunchConnectionPoint.position, rocketPunchConnectionPoint.rotation);
		}
	}
	#endregion

	public override float GetAttackRange() {
		// Reports the longer reach, 7 with defaults, so callers see the rocket punch range.
		return Mathf.Max(heavyPunchAttackRange, rocketPunchAttackRange);
	}

	protected override void OnKilled(Entity attacker) {
		base.OnKilled(attacker);

		if(rocketPunch.isActivated) {
			// Takes down a projectile that is still out when the droid dies.
			rocketPunch.Kill(attacker, true);
		}
	}

	public override void OnHurt(Entity attacker, bool shouldCancelAction) {
		// Both checks read the base layer's current state, by tag and by short name, so this holds
		// only while those animations are actually playing.
		if(IsFiringRocketPunch() || IsUnleashingHeavyPunch()) {
			// Do not cancel attack if hurt in the middle of attack
			shouldCancelAction = false;
		}

		base.OnHurt(attacker, shouldCancelAction);
	}

	protected override void OnStatusEffectAdded(StatusEffect effect) {
		base.OnStatusEffectAdded(effect);

		if(isImmobilize) {
			// Only the attack matching the current state is cancelled.
			if(stateMachine.currentState is EnemyCodeHeavyDroid_FireRocketPunch) {
				CancelRocketPunch();
			}
			if(stateMachine.currentState is EnemyCodeHeavyDroid_HeavyPunch) {
				CancelHeavyPunch();
			}
		}
	}
}
