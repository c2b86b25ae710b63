/*
 * One player's stats panel: Initialize binds it to an entity, sizes the HP meter and picks the
 * icon, either the entity's custom sprite or one loaded by character id. Once an entity is set,
 * Update copies HP and the energy fraction to the meter and slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsPanelController : MonoBehaviour
{
    #region editor properties
    public PlayerEntity playerEntity;
    public Button button;
    public Image iconPlayer;
    public ValueMeter hpMeter;
    public EnergySlider sliderEnergy;
    #endregion

    #region public methods
    public void Initialize(PlayerEntity playerEntity)
    {
        this.playerEntity = playerEntity;

        // The meter has one slot per hp point.
        hpMeter.maxValue = playerEntity.hpMax;
        hpMeter.value = playerEntity.hp;

        Sprite characterIconSprite = null;
        if (playerEntity.useCustomCharacterIcon)
        {
            characterIconSprite = playerEntity.customCharacterIconSprite;
        }
        else
        {
            characterIconSprite = PlayerInfoManager.LoadPlayerIcon(playerEntity.characterId);
        }

        // A missing sprite leaves the icon showing whatever sprite it already had.
        if (characterIconSprite != null)
        {
            iconPlayer.sprite = characterIconSprite;
        }
    }
    #endregion

    #region MonoBehaviour methods
    private void Update()
    {
        if (playerEntity == null)
        {
            return;
        }

        hpMeter.value = playerEntity.hp;

        // Energy is passed to the slider as a fraction of energyMax.
        float energyPercentage = playerEntity.energy / playerEntity.energyMax;
        sliderEnergy.SetValue(energyPercentage);
    }
    #endregion
}
