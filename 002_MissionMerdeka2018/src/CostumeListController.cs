/*
 * Builds the costume list for the character selected in the player selection panel, sorted for
 * store display. It picks as the first selection the costume that character has equipped.
 */
using System.Collections.Generic;

public class CostumeListController : StoreItemListController<ItemDefinition>
{
    protected override void GenerateListItems()
    {
        CharacterId currentPlayerId = StorePlayerSelectionPanelController.instance.selectedPlayerId;
        List<EquipmentDefinition> itemDefinitions = ItemDataManager.LoadEquipmentDefinitions(EquipmentType.Costume, currentPlayerId);
        List<EquipmentDefinition> sortedItemDefinitions = ItemDataManager.SortItemDefinitionsForStoreDisplay<EquipmentDefinition>(itemDefinitions);

        for (int d = 0; d < sortedItemDefinitions.Count; d++)
        {
            CreateListItem(sortedItemDefinitions[d]);
        }
    }

    /// <summary>
    /// Returns the index of the first equipped costume, or 0 when none is equipped or the list is
    /// not built yet. For example, if the equipped costume is third in sorted order, it returns 2.
    /// </summary>
    protected override int GetFirstSelectedItemIndex()
    {
        if (listItems != null)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                if (((CostumeListItem)listItems[i]).isEquipped)
                {
                    return i;
                }
            }
        }

        return 0;
    }
}
