/*
 * Fires every weapon in weapons fireCount times, one volley each fireInterval seconds. Each weapon
 * in a volley waits its own delay from randomDelay. A delay longer than fireInterval runs into the
 * next volley.
 */
using System.Collections;
using UnityEngine;

public class FireworksCannonGroup : MonoBehaviour
{
	public FloatRange randomDelay;
	public ProjectileWeapon[] weapons;
	public int fireCount = 2;
	public int fireInterval = 2;

	private void Start ()
	{
		StartCoroutine(Fire());
	}

	private IEnumerator Fire ()
	{
		for (int i = 0; i < fireCount; i++)
		{
			for (int j = 0; j < weapons.Length; j++)
			{
				StartCoroutine(DelayFire(weapons[j]));
			}

			yield return new WaitForSeconds(fireInterval);
		}
	}

	private IEnumerator DelayFire (ProjectileWeapon weapon)
	{
		// The delay comes from the explicit float conversion of randomDelay, evaluated once per
		// weapon per volley.
		yield return new WaitForSeconds((float)randomDelay);
		weapon.Fire();
	}

	[ContextMenu("Find weapon")]
	public void FindWeapons ()
	{
		weapons = GetComponentsInChildren<ProjectileWeapon>();
	}
}
