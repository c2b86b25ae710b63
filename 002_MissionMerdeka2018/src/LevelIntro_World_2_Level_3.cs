/*
 * After the intro dialog of level 3, four gadgets are unlocked and equipped. DashGear and
 * ForceBarrier go to Bakar in slots 0 and 1, and DashPaws and InvisibleFur go to Comot in slots 0
 * and 1.
 */
using System.Collections;

public class LevelIntro_World_2_Level_3 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        GadgetId gadgetId_1 = GadgetId.DashGear;

        // Each block is independent: an already unlocked gadget is skipped without affecting the
        // others. A gadget stays locked if its owner is not found; for example, with Comot absent
        // only Bakar's two are unlocked.
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId_1))
        {
            PlayerEntity playerBakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);

            if (playerBakar != null)
            {
                // Unlocking happens only inside the null check, so the unlock and the equip either
                // both happen or neither does.
                GameDataManager.gameData.UnlockGadget(gadgetId_1);

                playerBakar.playerActionController.EquipGadget(gadgetId_1, 0);
            }
        }


        GadgetId gadgetId_2 = GadgetId.ForceBarrier;

        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId_2))
        {
            PlayerEntity playerBakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);

            if (playerBakar != null)
            {
                GameDataManager.gameData.UnlockGadget(gadgetId_2);

                playerBakar.playerActionController.EquipGadget(gadgetId_2, 1);
            }
        }


        GadgetId gadgetId_3 = GadgetId.DashPaws;

        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId_3))
        {
            PlayerEntity playerComot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);

            if (playerComot != null)
            {
                GameDataManager.gameData.UnlockGadget(gadgetId_3);

                playerComot.playerActionController.EquipGadget(gadgetId_3, 0);
            }
        }


        GadgetId gadgetId_4 = GadgetId.InvisibleFur;

        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId_4))
        {
            PlayerEntity playerComot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);

            if (playerComot != null)
            {
                GameDataManager.gameData.UnlockGadget(gadgetId_4);

                playerComot.playerActionController.EquipGadget(gadgetId_4, 1);
            }
        }

        yield break;
    }
}
