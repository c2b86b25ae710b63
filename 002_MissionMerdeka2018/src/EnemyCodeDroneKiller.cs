/*
 * A drone that charges its target and self-destructs. Within selfDestructDistance horizontally,
 * UpdateAction latches readyToSelfDestruct, holds velocity at zero and starts the SelfDestruct
 * coroutine. That coroutine grows warning circles, waits selfDestructDelay, damages and pushes
 * nearby entities, spawns an explosion and kills the drone. A defense-breaking hit or an
 * immobilizing effect calls CancelSelfDestruct, which stops the coroutine by name and returns to
 * Idle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyCodeDroneKiller : EnemyCodeDrone {
	public LayerMask explosionTargetLayers = -1;

	public float selfDestructDistance = 1f;

	public float selfDestructDelay = 1f;

	public float explosionRadius = 3f;

	public int explosionDamage = 3;

	public float explosionForce = 500f;

	public Transform explosionEffectPrefab;

	public Transform warningCircles;

	private bool readyToSelfDestruct;

	private Vector3 originalWarningCirclesScale;

	private readonly int AnimState_Idle = Animator.StringToHash("Idle");

	private readonly int AnimState_Suicide = Animator.StringToHash("Suicide");

	protected override void Start() {
		base.Start();

		// Cached once so each SelfDestruct can restore the full scale before tweening, even if an
		// earlier run was cut short.
		originalWarningCirclesScale = warningCircles.localScale;
	}

	public override void ResetStats() {
		base.ResetStats();

		readyToSelfDestruct = false;
		warningCircles.gameObject.SetActive(false);
	}

	protected override void UpdateAction() {
		base.UpdateAction();

		if(readyToSelfDestruct) {
			// Overrides whatever the base action set this frame, so the drone stands still during
			// the countdown.
			velocity = Vector3.zero;
		}
		else {
			if(currentTarget != null) {
				Vector3 direction = currentTarget.transform.position - transform.position;
				direction.y = 0f;
				if(direction.sqrMagnitude <= selfDestructDistance * selfDestructDistance) {
					// Reached destination, initiate self destruct
					readyToSelfDestruct = true;
					// Started by name so CancelSelfDestruct can stop it with the same string.
					StartCoroutine("SelfDestruct");
				}
			}
		}
	}

	public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode) {
		base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);

		if(!isDestroyed && breakDefense) {
			CancelSelfDestruct();
		}
	}

	protected override void OnStatusEffectAdded(StatusEffect effect) {
		base.OnStatusEffectAdded(effect);

		if(isImmobilize) {
			CancelSelfDestruct();
		}
	}

	private void CancelSelfDestruct() {
		if(readyToSelfDestruct) {
			readyToSelfDestruct = false;
			StopCoroutine("SelfDestruct");
			warningCircles.gameObject.SetActive(false);
			animator.Play(AnimState_Idle);
		}
	}

	IEnumerator SelfDestruct() {
		warningCircles.gameObject.SetActive(true);

		// Completes any leftover tween on the circles and resets their scale. From() then grows
		// them from zero to full size over the delay.
		DOTween.Complete(warningCircles);
		warningCircles.localScale = originalWarningCirclesScale;
		warningCircles.DOScale(Vector3.zero, selfDestructDelay).From();

		animator.Play(AnimState_Suicide);

		yield return new WaitForSeconds(selfDestructDelay);

		Collider[] targets = Physics.OverlapSphere(transform.position, explosionRadius, explosionTargetLayers, QueryTriggerInteraction.Ignore);
		if(targets != null && targets.Length > 0) {
			for(int i = 0; i < targets.Length; i++) {
				Entity target = targets[i].GetComponent<Entity>();
				// Skips colliders without an Entity, and the drone itself.
				if(target == null || target == this) {
					continue;
				}

				Vector3 direction = target.transform.position - transform.position;
				// Flattened so the push is horizontal. A target directly above gives a zero
				// vector, and normalized returns zero, so it gets no push.
				direction.y = 0f;
				target.ApplyDamage(explosionDamage, target.transform.position, this);
				target.AddForce(direction.normalized * explosionForce, ForceMode.Force);
			}
		}

		warningCircles.gameObject.SetActive(false);

		ObjectPool.Spawn(explosionEffectPrefab, transform.position);

		Kill(null, false);
	}
}
