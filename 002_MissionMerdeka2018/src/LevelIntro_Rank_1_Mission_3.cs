/*
 * After the intro dialog finishes, unlocks DashBootsTypeIII and equips them on Roza. This happens
 * only if they are still locked and Roza's player entity exists.
 */
using System.Collections;

public class LevelIntro_Rank_1_Mission_3 : LevelIntroEvent 
{
    public bool activateOnStart;

    void UnlockGadget() 
    {
        GadgetId gadgetId = GadgetId.DashBootsTypeIII;
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId)) 
        {
            PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Roza);
            // When Roza is absent the unlock is skipped, so the gadget stays locked and a later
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
