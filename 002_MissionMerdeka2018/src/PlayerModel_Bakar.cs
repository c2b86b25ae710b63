/*
 * Model variant holding a hitbox binder and left and right shield anchors.
 */
using UnityEngine;

public class PlayerModel_Bakar : PlayerModel
{
    public EntityHitboxBinder hitboxBinder;
    public Transform plasmaShieldPlaceholder_L;
    public Transform plasmaShieldPlaceholder_R;
}
