/*
 * Player model variant that holds the bone used for aiming rotation.
 */
using UnityEngine;

public class PlayerModel_Roza : PlayerModel
{
	public Transform targetBoneForAimingRotation;
}
