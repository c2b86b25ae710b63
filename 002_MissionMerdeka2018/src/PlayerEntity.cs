/*
 * Player-specific entity that exposes its controllers as player types and can load saved stats for
 * its character id on Awake. When game data holds stats for this character, max HP is set, current
 * HP is refilled to it, and the weapon level goes to the action controller. Missing game data or
 * stats leave the inspector values unchanged.
 */
using UnityEngine;

/// <summary>
/// 한 캐릭터에 해당하는 Entity
/// </summary>
public class PlayerEntity : ControllableEntity
{
    public CharacterId characterId;
    public PlayerCostumeController playerCostumeController;
    public bool useCustomCharacterIcon;
    public Sprite customCharacterIconSprite;
    public bool shouldApplySavedStatsOnAwake = true;

    /// <summary>
    /// Each cast property returns null when the base controller is not the player type.
    /// </summary>
    public PlayerCharacterController playerCharacterController
    {
        get
        {
            return this.characterController as PlayerCharacterController;
        }
    }

    public PlayerActionController playerActionController
    {
        get
        {
            return this.actionController as PlayerActionController;
        }
    }

    public PlayerAnimatorController playerAnimatorController
    {
        get
        {
            return this.animatorController as PlayerAnimatorController;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (shouldApplySavedStatsOnAwake)
        {
            this.ApplySavedStats();
        }
    }

    private void ApplySavedStats()
    {
        var gameData = GameDataManager.gameData;

        if (gameData == null)
        {
            return;
        }

        PlayerStatsData playerStatsData = GameDataManager.gameData.GetPlayerStatsData(this.characterId);

        if (playerStatsData != null)
        {
            this.hpMax = playerStatsData.hpMax;
            // Current HP is refilled to the saved maximum, discarding any earlier hp value.
            this.hp = this.hpMax;

            PlayerActionController actionController = this.playerActionController;

            if (actionController != null)
            {
                actionController.SetWeaponLevel(playerStatsData.weaponLevel);
            }
        }
    }
}
