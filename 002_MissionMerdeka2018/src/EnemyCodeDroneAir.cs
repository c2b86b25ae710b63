/*
 * Adds hovering and aimed shots to the drone. After the base action, vertical velocity is pulled
 * toward hoverHeight above the last ground hit, or to hoverHeight itself when nothing was hit.
 * Shots aim from the firing point straight at the target, height included.
 */
using UnityEngine;

public class EnemyCodeDroneAir : EnemyCodeDrone {
	public float hoverHeight = 3f;

	public float damping = 1f;

	protected override void UpdateAction() {
		base.UpdateAction();
		UpdateHovering();
	}

	private void UpdateHovering() {
		float targetHeight = hoverHeight;
		if(hitGround) {
			targetHeight = groundHit.point.y + hoverHeight;
		}

		float verticalVelocity = velocity.y;
		verticalVelocity += (targetHeight - transform.position.y) * damping * GameTime.deltaTime;

		velocity = new Vector3(velocity.x, verticalVelocity, velocity.z);
	}

	protected override Vector3 GetFiringDirection() {
		if(currentTarget != null) {
			return (currentTarget.transform.position - weapon.firingPoint.position).normalized;
		}

		return base.GetFiringDirection();
	}
}
