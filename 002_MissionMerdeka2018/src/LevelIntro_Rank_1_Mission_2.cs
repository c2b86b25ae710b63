/*
 * After the intro dialog finishes, unlocks the stealth dash boots and equips them on Rudy. This
 * happens only if they are still locked and Rudy's player entity exists.
 */
using UnityEngine;
using System.Collections;

public class LevelIntro_Rank_1_Mission_2 : LevelIntroEvent 
{
    public bool activateOnStart;

    void UnlockGadget() 
    {
        GadgetId gadgetId = GadgetId.DashBootsTypeStealth;
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId)) 
        {
            PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Rudy);
            // When Rudy is absent the unlock is skipped, so the gadget stays locked and a later
            // run of this intro can grant it.
            if (playerEntity != null) 
            {
                GameDataManager.gameData.UnlockGadget(gadgetId);
                playerEntity.playerActionController.EquipGadget(gadgetId);
            }
        }
    }

    protected override IEnumerator PlayOnDialogFinished()
    {
        UnlockGadget();
        yield break;
    }
}
