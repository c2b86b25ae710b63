/*
 * Model variant that exposes the bone the shooting animator controller rotates.
 */
using UnityEngine;

public class PlayerModel_Alicia : PlayerModel
{
    public Transform targetBoneForAimingRotation;
}
