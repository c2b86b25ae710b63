/*
 * Serializable entry that pairs a disguise id with a PlayerEntity prefab.
 */
using UnityEngine;

[System.Serializable]
public class DisguisableEntityInfo
{
	public DisguisableEntityId id;
	public PlayerEntity entityPrefab;
}
