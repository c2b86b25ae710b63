/*
 * Per-level yoyo stats: the yoyo ball prefab that Throw spawns.
 */
using System;
using UnityEngine;

[Serializable]
public class YoyoWeaponLevelStats:LevelStats
{
	public YoyoBall yoyoBallPrefab;
}
