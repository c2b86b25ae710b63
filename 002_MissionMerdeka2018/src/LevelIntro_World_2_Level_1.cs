/*
 * After the intro dialog of world 2 level 1, unlocks DashBootsTypeII and equips it in Alicia's
 * slot 0. This happens only if the gadget is not already unlocked and GetPlayer returns Alicia.
 */
using System.Collections;

public class LevelIntro_World_2_Level_1 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        GadgetId gadgetId = GadgetId.DashBootsTypeII;

        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId))
        {
            PlayerEntity playerAlicia = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Alicia);

            if (playerAlicia != null)
            {
                GameDataManager.gameData.UnlockGadget(gadgetId);

                playerAlicia.playerActionController.EquipGadget(gadgetId, 0);
            }
        }

        yield break;
    }
}
