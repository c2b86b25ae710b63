/*
 * Model variant exposing the aim line that the blaster controller adopts when this model is set.
 */
using UnityEngine;

public class CodeSoldierModel_Blaster : EntityModel
{
    public AimLine aimLine;
}
