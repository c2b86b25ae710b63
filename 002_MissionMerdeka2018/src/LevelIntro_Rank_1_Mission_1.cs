/*
 * After the intro dialog finishes, unlocks DashArmor and equips it on Mika. This happens only if
 * the gadget is still locked and Mika's player entity exists.
 */
using UnityEngine;
using System.Collections;

public class LevelIntro_Rank_1_Mission_1 : LevelIntroEvent
{
    void UnlockGadget()
    {
        GadgetId gadgetId = GadgetId.DashArmor;
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId))
        {
            PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Mika);
            // When Mika is absent nothing is unlocked, so the gadget stays locked for a later run
            // of this intro.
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
