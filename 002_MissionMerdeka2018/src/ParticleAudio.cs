/*
 * Compares the particle count with last frame's: a drop plays the death clip and a rise plays the
 * birth clip. Only one sound plays per frame however large the change, so a jump from 3 to 7 plays
 * one birth sound, and equal births and deaths play nothing.
 */
using UnityEngine;

/// <summary>
/// Plays a sound whenever the particle system spawns or loses particles.
/// </summary>
public class ParticleAudio : MonoBehaviour
{
	public ParticleSystem particles;
	public AudioClip birthSound;
	public AudioClip deathSound;
	private int _numberOfParticles;
	public bool is3DSound = true;

	void Update()
	{
		if (particles == null)
		{
			return;
		}

		if (!birthSound && !deathSound)
		{
			return;
		}

		int _currentCount = particles.particleCount;
		if (_currentCount < _numberOfParticles)
		{
			PlaySound(deathSound);
		}
		else if (_currentCount > _numberOfParticles)
		{
			PlaySound(birthSound);
		}
		_numberOfParticles = _currentCount;
	}

	void PlaySound(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}

		// 3D clips play at this object's position; others play as a one-shot.
		if (is3DSound)
		{
			AudioManager.PlaySoundAtPoint(clip, transform.position);
		}
		else
		{
			AudioManager.PlaySoundOneShot(clip);
		}
	}
}
