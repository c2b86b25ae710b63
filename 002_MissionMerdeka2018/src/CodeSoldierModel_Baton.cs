/*
 * Model variant exposing the hitbox binder that the baton weapon installs when this model is set.
 */
using UnityEngine;

public class CodeSoldierModel_Baton : EntityModel
{
    public EntityHitboxBinder hitboxBinder;
}
