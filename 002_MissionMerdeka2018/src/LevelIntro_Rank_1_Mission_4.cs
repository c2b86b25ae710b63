/*
 * After the intro dialog finishes, unlocks DashBootsTypeIV and equips them on Khai. This happens
 * only if they are still locked and Khai's player entity exists.
 */
using System.Collections;

public class LevelIntro_Rank_1_Mission_4 : LevelIntroEvent 
{
    public bool activateOnStart;

    void UnlockGadget() 
    {
        GadgetId gadgetId = GadgetId.DashBootsTypeIV;
        if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetId)) 
        {
            PlayerEntity playerEntity = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Khai);
            // When Khai is absent the unlock is skipped, so the gadget stays locked and a later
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
