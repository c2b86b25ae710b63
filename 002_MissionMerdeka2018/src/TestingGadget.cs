/*
 * At Start, temporarily unlocks one gadget, equips it on the selected player in the given slot,
 * and initializes it at level 1 with shouldApplySavedStats turned off.
 */
using UnityEngine;

public class TestingGadget : MonoBehaviour
{
    public GadgetId gadgetId;
    public int gadgetSlot;

    private PlayerEntity player;

    private void Start()
    {
        InitializePlayer();
    }

    private void InitializePlayer()
    {
        player = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

        GadgetMenuController.AddTemporaryUnlockedGadget(gadgetId);

        var playerActionController = player.playerActionController;
        playerActionController.EquipGadget(gadgetId, gadgetSlot);
        var gadget = playerActionController.GetEquippedGadget(gadgetSlot);
        // Both fields are set before Initialize, which is called last with the player's game
        // object.
        gadget.shouldApplySavedStats = false;
        gadget.level = 1;
        gadget.Initialize(player.gameObject);
    }
}
