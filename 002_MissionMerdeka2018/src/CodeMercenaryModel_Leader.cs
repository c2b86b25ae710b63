/*
 * Holds the leader model's weapon objects, hitbox binder and crossbow aim references for binder
 * listeners to copy.
 */
using UnityEngine;

public class CodeMercenaryModel_Leader : EntityModel
{
    public GameObject meleeWeapon;
    public GameObject rangeWeapon;

    public EntityHitboxBinder hitboxBinder;

    public Transform crossbowAimBone;
    public Transform crossbowFiringPoint;
    public AimLine aimLine;
}
