/*
 * Multiplies a player's energy refill rate while the player is inside this trigger, and restores
 * the saved rate on exit.
 */
using UnityEngine;

public class EnergyRecovery : MonoBehaviour
{
	private float oriRefillRate;
	public float multiplier = 4f;

	private void OnTriggerEnter(Collider otherCollider)
	{
		PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

		if (player != null) {
			// Only one rate is stored, so it holds the value seen by the latest player to enter.
			oriRefillRate = player.energyRefillRate;

			player.energyRefillRate *= multiplier;
		}
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

		if (player != null) {
			player.energyRefillRate = oriRefillRate;
		}
	}
}
