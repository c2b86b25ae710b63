/*
 * Binds the equipped CombatSuit to the current model, both when a model is set and when the weapon
 * initializes. Whichever happens second does the binding; the first returns quietly if the other
 * is missing.
 */
using UnityEngine;

public class PlayerCostumeController_Lanbetec : PlayerCostumeController
{
    void Awake()
    {
        // Subscribes in Awake, so the weapon-initialized event is caught even if it fires before
        // Start.
        playerEntity.actionController.EquippedWeaponInitializedEvent += OnPlayerWeaponInitialized;
    }

    protected override void OnPlayerModelSet()
    {
        base.OnPlayerModelSet();

        SetUpWeaponBinding();
    }

    void OnPlayerWeaponInitialized()
    {
        SetUpWeaponBinding();
    }

    void SetUpWeaponBinding()
    {
        PlayerModel_Lanbetec playerModel = selectedPlayerModel as PlayerModel_Lanbetec;
        if (playerModel == null)
            return;

        CombatSuit combatSuit = playerEntity.actionController.equippedWeapon as CombatSuit;
        if (combatSuit == null)
            return;


        // Effects come from the suit's current level stats; a fresh instance is spawned and bound
        // to the model on each call.
        Transform attackEffectPrefab = combatSuit.GetCurrentLevelStats().attackEffectsGroupPrefab;
        if (attackEffectPrefab != null)
        {
            Transform attackEffectObject = Instantiate(attackEffectPrefab);
            playerModel.RebindAttackEffects(attackEffectObject);
        }


        combatSuit.SetHitboxBinder(playerModel.hitboxBinder);
    }
}
