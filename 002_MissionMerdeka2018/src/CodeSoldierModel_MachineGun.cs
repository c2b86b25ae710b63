/*
 * Holds one soldier model's machine-gun transforms and aim line, which controllers and weapons
 * copy when the model binder selects it.
 */
using UnityEngine;

public class CodeSoldierModel_MachineGun : EntityModel
{
	public Transform machineGunAimBone;
	public Transform machineGunFiringPoint;
	public AimLine aimLine;
}
