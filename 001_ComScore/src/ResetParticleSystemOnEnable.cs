/*
 * Each time it is enabled, rewinds the particle system and its children to time zero and replays
 * them.
 */
using UnityEngine;

public class ResetParticleSystemOnEnable : MonoBehaviour
{
	public ParticleSystem target;

	void OnEnable ()
	{
		target.Simulate(0, true, true);
		target.Play(true);
	}
}
