/*
 * Builds the consumable store list. It loads every consumable item definition, sorts them for
 * store display and creates one list item per definition in that order. The list is not rebuilt
 * when the selected character changes.
 */
using System.Collections.Generic;

public class ConsumableItemListController : StoreItemListController<ItemDefinition>
{
    protected override bool ShouldUpdateListItemsWhenCharacterChanged()
    {
        return false;
    }

    protected override void GenerateListItems()
    {
        List<ItemDefinition> itemDefinitions = ItemDataManager.LoadItemDefinitions(ItemType.Consumable);
        List<ItemDefinition> sortedItemDefinitions = ItemDataManager.SortItemDefinitionsForStoreDisplay<ItemDefinition>(itemDefinitions);

        for (int d = 0; d < sortedItemDefinitions.Count; d++)
        {
            CreateListItem(sortedItemDefinitions[d]);
        }
    }
}
