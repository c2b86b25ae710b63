/*
 * Player weapon that throws a yoyo ball on button down toward the nearest target or a point
 * throwDistance ahead. Throws are rate-limited by throwInterval in unscaled time. Each throw also
 * spawns fire and optional swing effects, plays the throw animation, counts the use and broadcasts
 * UseWeapon; the other button callbacks do nothing.
 */
using System.Collections;
using UnityEngine;

public class YoyoWeapon:PlayerWeapon
{
	public PlayerAnimatorController_Ali playerAnimatorController;

	public float throwInterval = 0.2f;
	public float throwDistance = 5;
	public float randomRotationOffset = 20;
	public YoyoWeaponLevelStats[] statsList;
	public Transform fireEffectPrefab;
	public Transform swingEffectPrefab;
	public Vector3 swingEffectOffset;

	private float lastThrownTime;
	private Transform createdSwingEffect;

	void OnEnable ()
	{
		// A swing effect still active when the weapon is re-enabled is recycled after the next
		// fixed update.
		if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
			StartCoroutine (DelayRemoveCreatedSwingEffect ());
	}

	public override void Initialize (GameObject ownerEntityObject)
	{
		base.Initialize (ownerEntityObject);
		if (ownerEntity != null && ownerEntity is PlayerEntity)
			playerAnimatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Ali;
	}

	IEnumerator DelayRemoveCreatedSwingEffect ()
	{
		yield return new WaitForFixedUpdate ();
		if (createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf) {
			ObjectPool.Recycle (createdSwingEffect.gameObject);
			createdSwingEffect = null;
		}
	}

	public override void OnActionButtonDown ()
	{
		// With interval 0.2 and a throw at 5.0, a press at 5.15 is ignored and one at 5.25 throws.
		if (Time.unscaledTime - lastThrownTime > throwInterval)
			Throw (nearestTarget);
	}

	public override void OnActionButtonPressed ()
	{
	}

	public override void OnActionButtonUp ()
	{
	}

	public override void Cancel ()
	{
	}

	public void Throw (Transform target)
	{
		lastThrownTime = Time.unscaledTime;
		Vector3 targetPosition = new Vector3 ();
		if (target != null) {
			targetPosition = target.position;
		} else
			targetPosition = transform.position + transform.forward * throwDistance;
		YoyoWeaponLevelStats stats = LevelStatsUtility.GetCurrentStats (statsList, level);
		YoyoBall yoyoBall = ObjectPool.Spawn (stats.yoyoBallPrefab, transform.position, Quaternion.identity);
		yoyoBall.Initialize (ownerEntity, this, targetPosition);
		yoyoBall.transform.LookAt (targetPosition);
		bool right = Random.value > 0.5f;
		// Turns the ball by randomRotationOffset to the left or right about its own up axis, with
		// roughly even odds for each side.
		yoyoBall.transform.Rotate (Vector3.up, right ? randomRotationOffset : -randomRotationOffset);
		ObjectPool.Spawn (fireEffectPrefab, transform.position, Quaternion.identity);
		if (swingEffectPrefab != null) {
			createdSwingEffect = ObjectPool.Spawn (swingEffectPrefab, ownerEntity.transform.position, Quaternion.identity);
			// Parented to the owner so the swing effect follows it at swingEffectOffset; the
			// reference is kept so OnEnable can recycle it.
			createdSwingEffect.SetParent (ownerEntity.transform);
			createdSwingEffect.localPosition = swingEffectOffset;
		}
		playerAnimatorController.ThrowYoyo ();
		GameDataManager.gameData.gameStatistics.usageCount_YoyoBlast++;
		Messenger.Broadcast ("UseWeapon", ownerEntity);
	}
}
