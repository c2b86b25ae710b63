/*
 * Loads and caches item data from Resources. The static constructor indexes every text asset under
 * the definition folder by asset name, which serves as the item id. Definitions are parsed from
 * XML on request and cached. Each successful definition load also caches that item's description
 * for the current language. Icons, costume previews, prefabs and the default inventory are loaded
 * straight from Resources without caching. The filter helpers walk every known definition on each
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class ItemDataManager
{
    private const string DefaultInventoryInfoInResources = "Items/Data/DefaultInventoryInfo";
    private const string ItemDefinitionDirectoryInResources = "Items/Data/ItemDefinitions";
    private const string ItemDescriptionDirectoryInResources = "Items/Data/ItemDescriptions";
    private const string ItemDescriptionPrefix = "Description_";
    private const string ItemIconDirectoryInResources = "Items/Images/Icons";
    private const string ItemObjectDirectoryInResources = "Items/Objects";
    private const string CostumePreviewImageDirectoryInResources = "Items/Images/Costumes";

    /// <summary>
    /// A dictionary that contains TextAsset. Key = TextAsset name = item id.
    /// </summary>
    private static Dictionary<string, TextAsset> itemDefinitionTextsLookup;

    /// <summary>
    /// Parsed definitions keyed by item id; only successful parses are stored, so a failing id is
    /// retried on each request.
    /// </summary>
    private static Dictionary<string, ItemDefinition> itemDefinitionsLookup;
    /// <summary>
    /// Descriptions keyed first by language, then by item id, so switching language loads a fresh
    /// set and keeps the old one.
    /// </summary>
    private static Dictionary<string, Dictionary<string, ItemDescription>> itemDescriptionsLookup;

    /// <summary>
    /// Runs before the first use of any member, so the text index is in place for the first lookup.
    /// </summary>
    static ItemDataManager()
    {
        itemDefinitionsLookup = new Dictionary<string, ItemDefinition>();
        itemDescriptionsLookup = new Dictionary<string, Dictionary<string, ItemDescription>>();
        Initialize();
    }

    /// <summary>
    /// Rebuilds only the text index; parsed definitions and descriptions already cached are kept,
    /// so calling this again does not refresh them.
    /// </summary>
    public static void Initialize()
    {
        // First load the "text" of all item definitions.
        itemDefinitionTextsLookup = new Dictionary<string, TextAsset>();
        TextAsset[] itemDefinitionTexts = Resources.LoadAll<TextAsset>(ItemDefinitionDirectoryInResources);
        foreach (TextAsset itemDefinitionText in itemDefinitionTexts)
        {
            // Two assets with the same name make Add throw, since asset names double as item ids.
            itemDefinitionTextsLookup.Add(itemDefinitionText.name, itemDefinitionText);
        }
    }

    /// <summary>
    /// Loads all item definitions at Resources\Items\Data\ItemDefinitions.
    /// </summary>
    public static List<ItemDefinition> LoadAllItemDefinitions()
    {
        List<ItemDefinition> result = new List<ItemDefinition>();

        // Iterate through item defintion texts. Then load the item definition based on item id.
        // Note that "itemDefinitionText.name" is "item id".

        foreach (var kvp in itemDefinitionTextsLookup)
        {
            // An id whose XML fails to parse adds a null entry to the result.
            result.Add(LoadItemDefinition(kvp.Key));
        }

        return result;
    }

    /// <summary>
    /// Returns item definitions where the given value is equal.
    /// <para>Note: This is an inefficient way to filter the item definitions, so only call this method infrequently.</para>
    /// </summary>
    public static List<ItemDefinition> LoadItemDefinitions(ItemType itemType)
    {
        List<ItemDefinition> result = new List<ItemDefinition>();
        // Fetches or parses every definition on each call, then filters by type.
        List<ItemDefinition> itemDefinitions = LoadAllItemDefinitions();
        foreach (ItemDefinition itemDefinition in itemDefinitions)
        {
            if (itemDefinition.itemType == itemType)
            {
                result.Add(itemDefinition);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns equipment definitions where the given value is equal.
    /// <para>Note: This is an inefficient way to filter the item definitions, so only call this method infrequently.</para>
    /// </summary>
    public static List<EquipmentDefinition> LoadEquipmentDefinitions(EquipmentType equipmentType, CharacterId characterId)
    {
        List<ItemDefinition> itemDefinitions = LoadItemDefinitions(ItemType.Equipment);
        List<EquipmentDefinition> result = new List<EquipmentDefinition>();
        // The foreach casts each equipment-type definition to EquipmentDefinition and keeps those
        // in the given slot that the character can use.
        foreach (EquipmentDefinition itemDefinition in itemDefinitions)
        {
            if (itemDefinition.equipmentType == equipmentType && itemDefinition.IsCompatible(characterId))
            {
                result.Add(itemDefinition);
            }
        }
        return result;
    }

    public static ItemDefinition LoadItemDefinition(string itemDefinitionId)
    {
        ItemDefinition itemDefinition = null;
        if (!itemDefinitionsLookup.TryGetValue(itemDefinitionId, out itemDefinition))
        {
            TextAsset itemDefinitionText = null;

            itemDefinitionTextsLookup.TryGetValue(itemDefinitionId, out itemDefinitionText);

            if (itemDefinitionText != null)
            {
                // Trimming first keeps leading or trailing whitespace in the asset away from the
                // XML parser.
                itemDefinition = DataSerializer.DeserializeXml<ItemDefinition>(itemDefinitionText.text.Trim());

                if (itemDefinition != null)
                {
                    // The asset name overrides any id read from the XML, which keeps the cache key
                    // and the id equal.
                    itemDefinition.id = itemDefinitionId;
                    itemDefinitionsLookup.Add(itemDefinitionId, itemDefinition);
                }
            }
        }
        if (itemDefinition == null)
        {
            Debug.LogError("Failed to load item definition with id " + itemDefinitionId);
        }

        // Also load item description.
        if (itemDefinition != null)
        {
            // Warms the description cache for the current language as a side effect; the result is
            // discarded.
            LoadItemDescription(itemDefinitionId);
        }

        return itemDefinition;
    }

    public static ItemDescription LoadItemDescription(string itemId)
    {
        ItemDescription itemDescription = null;

        string currentLanguage = LocalizationManager.currentLanguage;
        // Creates an empty bucket the first time a language is seen.
        if (!itemDescriptionsLookup.ContainsKey(currentLanguage))
        {
            itemDescriptionsLookup.Add(currentLanguage, new Dictionary<string, ItemDescription>());
        }

        if (!itemDescriptionsLookup[currentLanguage].TryGetValue(itemId, out itemDescription))
        {
            // Example: language "en" and id "sword" resolve to
            // Items/Data/ItemDescriptions/en/Description_sword, stored under ["en"]["sword"].
            string itemDescriptionPathInResources = string.Format("{0}/{1}/{2}{3}", ItemDescriptionDirectoryInResources, currentLanguage, ItemDescriptionPrefix, itemId);
            itemDescription = DataSerializer.DeserializeXmlInResources<ItemDescription>(itemDescriptionPathInResources);
            // Failed loads are not cached, so they are retried and logged again on later calls.
            if (itemDescription != null)
            {
                itemDescriptionsLookup[currentLanguage].Add(itemId, itemDescription);
            }
        }

        if (itemDescription == null)
        {
            Debug.LogError("Failed to load item description with id " + itemId);
        }

        return itemDescription;
    }

    /// <summary>
    /// Loads the default inventory info.
    /// </summary>
    public static DefaultInventoryInfo LoadDefaultInventoryInfo()
    {
        // Read fresh from Resources on each call, without caching.
        DefaultInventoryInfo defaultInventoryInfo = DataSerializer.DeserializeXmlInResources<DefaultInventoryInfo>(DefaultInventoryInfoInResources);
        return defaultInventoryInfo;
    }


    public static Sprite LoadItemIcon(ItemDefinition itemDefinition)
    {
        // The icon path is the icon folder plus the definition id, so id "sword" gives
        // Items/Images/Icons/sword. A missing sprite is logged and null is returned.
        string itemIconPathInResources = "Items/Images/Icons/" + itemDefinition.id;
        Sprite itemIcon = Resources.Load<Sprite>(itemIconPathInResources);
        if (itemIcon == null)
        {
            Debug.LogError("Failed to load item icon at Resources/" + itemIconPathInResources);
        }
        return itemIcon;
    }

    public static Sprite LoadCostumePreviewImage(string itemId)
    {
        // A missing preview sprite is logged and returned as null.
        string costumePreviewImagePathInResources = string.Format("{0}/{1}", CostumePreviewImageDirectoryInResources, itemId);
        Sprite costumePreviewImage = Resources.Load<Sprite>(costumePreviewImagePathInResources);
        if (costumePreviewImage == null)
        {
            Debug.LogError("Failed to load costume preview image at Resources/" + costumePreviewImagePathInResources);
        }
        return costumePreviewImage;
    }

    /// <summary>
    /// Loads item object. >> Returns null if error occurs.
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="itemId">Item identifier.</param>
    public static InGameItemObject LoadItemObject(string itemId)
    {
        string itemObjectPathInResources = "Items/Objects/" + itemId;
        GameObject itemObjectPrefab = Resources.Load<GameObject>(itemObjectPathInResources);
        if (itemObjectPrefab == null)
        {
            Debug.LogError("Failed to load item object at Resources/" + itemObjectPathInResources);
            return null;
        }
        // Returns null without logging when the prefab exists but has no InGameItemObject.
        return itemObjectPrefab.GetComponent<InGameItemObject>();
    }

    public static List<ItemDefinition> LoadPurchasableItems()
    {
        List<ItemDefinition> itemDefinitions = LoadAllItemDefinitions();
        // isPurchasable consults the player's saved inventory, so the result changes as the
        // inventory fills or gains items.
        return itemDefinitions.Where(i => i.isPurchasable).ToList();
    }

    /// <summary>
    /// Returns "Item_Type/Equipment_Type" where "Item_Type" = "Equipment"
    /// or "Item_Type" where "Item_Type" != "Equipment".
    /// </summary>
    public static string GetItemAssetSubDirectory(ItemDefinition itemDefinition)
    {
        // Example: a non-equipment item gives just its item type name, while an equipment item in
        // slot X gives "Equipment/X".
        string assetSubDirectory = itemDefinition.itemType.ToString();
        if (itemDefinition.isEquipable)
        {
            assetSubDirectory += "/" + ((EquipmentDefinition)itemDefinition).equipmentType.ToString();
        }
        return assetSubDirectory;
    }

    public static string GetItemAssetPath(ItemDefinition itemDefinition)
    {
        // Appends the id, for example "Equipment/X/sword".
        return string.Format("{0}/{1}", GetItemAssetSubDirectory(itemDefinition), itemDefinition.id);
    }

    public static List<T> SortItemDefinitionsForStoreDisplay<T>(List<T> itemDefinitions) where T : ItemDefinition
    {
        // Sorts ascending by store sort order, with ties broken by lower purchase price first.
        // OrderBy is stable, so items equal on both keys keep their input order.
        return itemDefinitions.OrderBy(i => i.storeSortOrder).ThenBy(i => i.purchasePrice).ToList();
    }
}
