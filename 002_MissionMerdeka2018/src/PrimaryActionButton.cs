/*
 * Action button that shows the selected player's equipped weapon icon, or an interaction icon in
 * its place. Start waits one fixed update before the first refresh. Once a custom icon is set
 * through SetCustomIconImage, later refreshes leave the icon alone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PrimaryActionButton : VirtualButton
{
    #region public editor properties
    public Image imageIcon;
    public Image interactionIcon;
    #endregion

    #region internal properties
    public bool useCustomIconImage { get; set; }
    #endregion

    #region Unity methods
    IEnumerator Start()
    {
        yield return new WaitForFixedUpdate();
        
        UpdateImageIcon();
    }
    #endregion

    #region public methods
    public void UpdateImageIcon()
    {
        if (useCustomIconImage)
        {
            return;
        }
        
        // Hides the icon when no player is selected or the player has no weapon equipped.
        PlayerEntity playerEntity = PlayerCharactersManager.instance.selectedPlayer;
        if (playerEntity == null || !playerEntity.actionController.HasEquippedWeapon())
        {
            imageIcon.gameObject.SetActive(false);
            return;
        }
        else
        {
            imageIcon.gameObject.SetActive(true);
        }

        Sprite sprite = null;

        ControllableEntityWeapon weapon = playerEntity.actionController.equippedWeapon;
        if (weapon != null)
        {
            sprite = PlayerInfoManager.LoadPlayerWeaponIcon(weapon.weaponId);
        }

        // If no icon loads, the previous sprite stays.
        if (sprite != null)
        {
            imageIcon.sprite = sprite;
        }
    }

    public void ToggleInteractionIcon(bool hasInteraction, bool hasEquippedWeapon)
    {
        interactionIcon.gameObject.SetActive(hasInteraction);
        // The weapon icon shows only when there is no interaction and a weapon is equipped.
        imageIcon.gameObject.SetActive(!hasInteraction && hasEquippedWeapon);
    }

    public void SetCustomIconImage(Sprite sprite)
    {
        useCustomIconImage = true;

        imageIcon.sprite = sprite;
        imageIcon.gameObject.SetActive(true);
    }
    #endregion
}
