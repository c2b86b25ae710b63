/*
 * Turns a laser on after an optional charge-up effect and sound, and turns it off again. Activate
 * starts a coroutine that marks the weapon active at once, plays the charge for chargeDuration and
 * then shows the laser. Deactivate stops that coroutine wherever it is and hides everything.
 */
using UnityEngine;
using System.Collections;

public class LaserWeapon : MonoBehaviour {
	public Entity ownerEntity;

	public Laser laser;
	public ParticleSystem chargeEffect;

	public float chargeDuration;

	public bool isActivated {
		get;
		private set;
	}

	public float lastActivationTime {
		get;
		private set;
	}

	Coroutine activationCoroutine;
	AudioSource chargeEffectSound;

	void Start ()
	{
		if (chargeEffect != null) {
			chargeEffectSound = chargeEffect.GetComponent<AudioSource> ();
		}
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield straight away, so isActivated is already true
	/// when Activate returns. Without a chargeEffect, the laser appears within that same call.
	/// </summary>
	IEnumerator Activating ()
	{
		isActivated = true;
		lastActivationTime = Time.time;

		if (chargeEffect != null) {
			chargeEffect.Play ();
			if (chargeEffectSound != null) {
				chargeEffectSound.Play ();
			}
			yield return new WaitForSeconds (chargeDuration);
			chargeEffect.Stop ();

			if (chargeEffectSound != null) {
				chargeEffectSound.Stop ();
			}
		}

		laser.gameObject.SetActive (true);
		laser.UpdateLaser ();
	}

	public void Activate ()
	{
		if (isActivated) {
			return;
		}

		if (ownerEntity != null) {
			laser.ownerEntity = ownerEntity;
		}

		activationCoroutine = StartCoroutine (Activating ());
	}

	public void Deactivate ()
	{
		if (!isActivated) {
			return;
		}

		isActivated = false;

		if (activationCoroutine != null) {
			StopCoroutine (activationCoroutine);
			activationCoroutine = null;
		}

		laser.gameObject.SetActive (false);

		if (chargeEffect != null) {
			chargeEffect.Stop ();
		}

		if (chargeEffectSound != null) {
			chargeEffectSound.Stop ();
		}
	}
}
