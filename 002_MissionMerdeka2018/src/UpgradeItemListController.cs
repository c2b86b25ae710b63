/*
 * Fills the upgrade list for the selected character with the HP upgrade, the weapon upgrade if the
 * character has a weapon, and one entry per unlocked gadget.
 */
using System.Collections.Generic;

public class UpgradeItemListController : StoreItemListController<UpgradeItem>
{
    protected override void GenerateListItems()
    {
        UpgradeItem upgradeItem = null;

        // HP
        upgradeItem = UpgradeItemInfoManager.LoadUpgradeItem_HP();
        CreateListItem(upgradeItem);

        // Weapon
        PlayerInfo playerInfo = PlayerInfoManager.GetPlayerInfo(selectedPlayerId);
        if (!string.IsNullOrEmpty(playerInfo.weaponId))
        {
            upgradeItem = UpgradeItemInfoManager.LoadUpgradeItem_Weapon(playerInfo.weaponId);
            CreateListItem(upgradeItem);
        }

        // Gadgets
        List<GadgetInfo> gadgetInfoList = GadgetInfoManager.GetPlayerGadgetInfo(selectedPlayerId);
        for (int i = 0; i < gadgetInfoList.Count; i++)
        {
            if (!GameDataManager.gameData.IsGadgetUnlocked(gadgetInfoList[i].id))
                continue;

            upgradeItem = UpgradeItemInfoManager.LoadUpgradeItem_Gadget(gadgetInfoList[i].id);
            CreateListItem(upgradeItem);
        }
    }

    protected override void CreateListItem(UpgradeItem data)
    {
        // The player id is set on every item, even those skipped below.
        data.playerId = selectedPlayerId;

        // Items with a level limit of 1 or less have nothing to upgrade and get no list entry.
        if (data.levelLimit <= 1)
            return;

        base.CreateListItem(data);
    }
}
