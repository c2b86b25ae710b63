/*
 * A physics grenade whose countdown starts on enable or on collision. While the countdown runs it
 * flashes and glows faster and faster; when it ends the grenade is killed, and OnKilled makes it
 * explode. The explosion damages every other Entity in range and pushes it sideways. OnEnable and
 * OnDisable reset the timer, the flash and the scales, so a reused grenade starts from its
 * inactive state.
 */
using UnityEngine;
using DG.Tweening;

public class Grenade : Entity {
	public Renderer flashRenderer;
	public Transform glow;

	public float gravity = -9.81f;
	public LayerMask explosionTargetLayers = -1;
	public float explosionDelay = 3;
	public float explosionRadius = 3;
	public int explosionDamage = 3;
	public float explosionForce = 500;
	public float flashRateMin = 1;
	public float flashRateMax = 5;
	public float glowScaleMin = 1f;
	public float glowScaleMax = 1.5f;
	public float velocityReductionMultiplierOnCollide = 0.5f;
	public float inactiveScale = 0.4f;
	public float activeScale = 1f;
	public bool countdownOnEnable;
	public bool countdownOnCollide = true;

	public Entity ownerEntity;

	protected float _flashAmount = 0;
	protected float explosionCountdown = 0;
	protected float flashTime = 0;

	/// <summary>
	/// Writes the value into the alpha of the material's _FlashColor. Renderer.material gives this
	/// renderer its own copy of the material.
	/// </summary>
	public float flashAmount {
		get {
			return _flashAmount;
		}
		protected set {
			_flashAmount = value;
			var color = flashRenderer.material.GetColor ("_FlashColor");
			color.a = _flashAmount;
			flashRenderer.material.SetColor ("_FlashColor", color);
		}
	}

	/// <summary>
	/// Example: explosionDamage 3 with its own multiplier 1.2 and no owner gives RoundToInt(3.6) =
	/// 4.
	/// </summary>
	protected int finalExplosionDamage {
		get {
			float ownerMultiplier = 1;
			if (ownerEntity != null) {
				ownerMultiplier = ownerEntity.attackMultiplier;
			}
			return Mathf.RoundToInt (explosionDamage * attackMultiplier * ownerMultiplier);
		}
	}

	protected virtual void OnEnable ()
	{
		explosionCountdown = 0;
		flashTime = 0;
		flashAmount = 0;
		transform.localScale = Vector3.one * inactiveScale;
		if (countdownOnEnable) {
			StartExplosionCountdown ();
		}
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
	
		// reset variables
		explosionCountdown = 0;
		flashTime = 0;
		flashAmount = 0;
		transform.localScale = Vector3.one;
		glow.localScale = Vector3.one;
		ResetStats ();
	}

	/// <summary>
	/// Kill runs only on the frame the countdown crosses zero. The flash updates only while time
	/// remains.
	/// </summary>
	protected virtual void Update ()
	{
		// perform a countdown timer and explode when is 0
		if (explosionCountdown > 0) {
			explosionCountdown -= Time.deltaTime;
			if (explosionCountdown <= 0) {
				Kill ();
			} else {
				UpdateFlash ();
			}
		}
	}

	protected void UpdateFlash ()
	{
		// flashRate goes from 0 to 1 as the countdown falls. With delay 3, a countdown of 1.5
		// gives 0.5 and a speed of Lerp(1,5,0.5) = 3, so flashAmount ping-pongs 0 to 1 to 0 every
		// two thirds of a second, and the glow scale follows it between 1 and 1.5.
		var flashRate = Mathf.InverseLerp (explosionDelay, 0, explosionCountdown);
		var flashLerpSpeed = Mathf.Lerp (flashRateMin, flashRateMax, flashRate);
		flashTime += flashLerpSpeed * Time.deltaTime;
		flashAmount = Mathf.PingPong (flashTime, 1f);
		var glowScale = Mathf.Lerp (glowScaleMin, glowScaleMax, flashAmount);
		glow.localScale = Vector3.one * glowScale;
	}

	protected override void OnKilled (Entity attacker)
	{
		base.OnKilled (attacker);

		// explode destroy other Entities in the horizontal plane
		Explode ();
	}

	public void SetVelocity (Vector3 velocity)
	{
		_rigidbody.velocity = velocity;
	}

	public void StartExplosionCountdown ()
	{
		// A countdown that is already running is not restarted, so repeated collisions keep the
		// first timer.
		if (explosionCountdown > 0) {
			return;
		}

		explosionCountdown = explosionDelay;

		// reset flash
		flashTime = 0;

		transform.DOScale (Vector3.one * activeScale, 0.2f);
	}

	public void Explode ()
	{
		Collider[] colliders = Physics.OverlapSphere (transform.position, explosionRadius, explosionTargetLayers, QueryTriggerInteraction.Ignore);
		if ((colliders != null) && (colliders.Length > 0)) {
			for (int i = 0; i < colliders.Length; i++) {
				var entity = colliders [i].GetComponent<Entity> ();
				if (entity == null || entity == this)
					continue;
				var direction = entity.transform.position - transform.position;
				// y is zeroed so the push is horizontal. An entity straight above or below gets no
				// push, because a zero vector normalizes to zero.
				direction.y = 0;
				entity.ApplyDamage (finalExplosionDamage, entity.transform.position, this);
				entity.AddForce (direction.normalized * explosionForce, ForceMode.Force);
			}
		}
	}

	/// <summary>
	/// Turning collision off also makes the rigidbody kinematic, so physics stops moving it.
	/// </summary>
	public void ToggleCollision (bool enableCollision)
	{
		mainCollider.enabled = enableCollision;
		_rigidbody.isKinematic = !enableCollision;
	}

	/// <summary>
	/// Starts the countdown if countdownOnCollide is set, then scales the velocity by the
	/// multiplier on every collision: at 0.5, a speed of 10 becomes 5, then 2.5.
	/// </summary>
	protected virtual void OnCollisionEnter (Collision collision)
	{
		if (countdownOnCollide) {
			StartExplosionCountdown ();
		}

		// reduce velocity
		_rigidbody.velocity *= velocityReductionMultiplierOnCollide;
	}
}
