/*
 * Moves a projectile in a set direction at a set speed and bounces it off colliders in the chosen
 * layers, keeping each bounce in the horizontal plane. Each Update first casts a ray along the
 * segment travelled since the last frame, and only then steps forward. After more than
 * maxBounceCount bounces the projectile is killed.
 */
using UnityEngine;

public class BounceBall : Projectile
{
	public Transform bounceEffectPrefab;

	private Vector3 previousPosition;
	private Vector3 movementDirection;
	private int bounceCount = 0;

	public float energyCost = 5;
	public float speed = 10f;
	public LayerMask bounceObjectLayers = -1;
	public int maxBounceCount = 3;

	/// <summary>
	/// Call this before reuse. It clears the bounce count and sets previousPosition; without it,
	/// the first ray starts from whatever position was stored last.
	/// </summary>
	public void Initialize ()
	{
		bounceCount = 0;
		previousPosition = transform.position;
	}

	protected override void Update ()
	{
		base.Update ();
	
		CheckBounce ();

		previousPosition = transform.position;
		velocity = movementDirection * speed;
		transform.position += velocity * deltaTime;
	}

	void CheckBounce ()
	{
		var moveDistance = transform.position - previousPosition;
		RaycastHit hitInfo;
		if (Physics.Raycast (previousPosition, moveDistance, out hitInfo, moveDistance.magnitude, bounceObjectLayers, QueryTriggerInteraction.Ignore)) {
			var normal = hitInfo.normal;
			normal.y = 0; // avoid flying in z or -z direction
			normal.Normalize ();
			var reflectDirection = Vector3.Reflect (moveDistance, normal);
			transform.position = hitInfo.point + reflectDirection * radius; // put itself next to the bounce object so will not miss the position
			previousPosition = transform.position;

			SetMovementDirection (reflectDirection);

			bounceCount++;
			// With maxBounceCount 3, bounces one to three spawn the effect and the fourth bounce
			// kills the ball.
			if (bounceCount > maxBounceCount) {
				Kill ();
			} else if (bounceEffectPrefab != null) {
				ObjectPool.Spawn (bounceEffectPrefab, hitInfo.point);
			}
		}
	}

	public void SetMovementDirection (Vector3 movementDirection)
	{
		this.movementDirection = movementDirection.normalized;
	}

	protected override void OnHitTarget (Entity otherEntity)
	{
		base.OnHitTarget (otherEntity);

		if (otherEntity.isDestroyed) {
			GameDataManager.gameData.gameStatistics.destroyedEnemyCount_YoyoBounce++;
			Messenger.Broadcast ("DestroyedEnemyWithYoyoBounce");
		}
	}
}
