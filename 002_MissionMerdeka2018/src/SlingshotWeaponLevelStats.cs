/*
 * Per-level stats: normal and charged projectile prefabs, optional fire effects, and charged
 * projectile count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SlingshotWeaponLevelStats:LevelStats
{
	public Projectile normalProjectilePrefab;
	public Transform normalProjectileFireEffectPrefab;
	public Projectile chargeProjectilePrefab;
	public Transform chargeProjectileFireEffectPrefab;
	public int chargeProjectileCount = 2;
}
