/*
 * Adds nothing beyond the base model-set behaviour.
 */
using UnityEngine;

public class PlayerCostumeController_Khai : PlayerCostumeController
{
    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();
    }
}
