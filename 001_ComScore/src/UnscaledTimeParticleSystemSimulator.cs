/*
 * Advances the particle system and its children by unscaled frame time, so they keep running at
 * time scale zero.
 */
using UnityEngine;

public class UnscaledTimeParticleSystemSimulator : MonoBehaviour
{
	public ParticleSystem target;

	private void Update()
	{
		target.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
