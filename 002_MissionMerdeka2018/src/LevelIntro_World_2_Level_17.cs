/*
 * After the intro dialog of level 17, the gadget buttons and the gadget and item menu buttons are
 * hidden. Saved stats are switched off for the selected player, who then loses the weapon and all
 * equipped gadgets.
 */
using System.Collections;

public class LevelIntro_World_2_Level_17 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
        Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);
        Singleton<VirtualPadController>.instance.ToggleItemMenuButton(false);

        PlayerActionController playerActionController = Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController;

        playerActionController.shouldApplySavedStats = false;

        playerActionController.UnequipWeapon();
        playerActionController.RemoveAllEquippedGadgets();

        yield break;
    }
}
