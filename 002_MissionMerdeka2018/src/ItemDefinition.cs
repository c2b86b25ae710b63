/*
 * A serializable item record read from XML: identity, type, store pricing and flags, plus derived
 * checks for equipping, purchase, sale and lock state. XmlInclude lets XmlSerializer produce
 * EquipmentDefinition and WeaponDefinition instances through this root type. isPurchasable reads
 * the player's saved inventory, so its answer depends on current game data.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlInclude(typeof(EquipmentDefinition))]
[XmlInclude(typeof(WeaponDefinition))]
public class ItemDefinition : ICloneable
{
    public string id;
    public ItemType itemType;

    public bool isLockedInitially;

    public int storeSortOrder;

    /// <summary>
    /// Player spends gold to purchase item.
    /// </summary>
    public int purchasePrice = 100;

    /// <summary>
    /// Player gets gold when selling the item.
    /// </summary>
    public int sellPrice = 50;

    /// <summary>
    /// Can player purchase more than 1?
    /// </summary>
    public bool canPurchaseMultiple = true;

    /// <summary>
    /// Can player delete this item?
    /// </summary>
    public bool isDeletable = true;

    /// <summary>
    /// XmlSerializer needs a parameterless constructor to create instances.
    /// </summary>
    public ItemDefinition()
    {
    }

    public ItemDefinition(string id, ItemType itemType)
    {
        this.id = id;
        this.itemType = itemType;
    }

    public bool isEquipable
    {
        get
        {
            return (itemType == ItemType.Equipment);
        }
    }

    public bool isPurchasable
    {
        get
        {
            // Example: an item already held without canPurchaseMultiple returns false even at
            // quantity 1, and one held at 99 returns false because its stack is full.
            if (isLocked)
            {
                return false;
            }
            if (GameDataManager.gameData.playerInventory.IsFull(id))
            {
                return false;
            }
            if (!canPurchaseMultiple && GameDataManager.gameData.playerInventory.ContainsItem(id))
            {
                return false;
            }
            return true;
        }
    }

    public bool isSaleable
    {
        get
        {
            if (!isDeletable)
            {
                return false;
            }
            return true;
        }
    }

    public bool isLocked
    {
        get
        {
            return isLockedInitially;
        }
    }

    public object Clone()
    {
        // Shallow copy: fields are copied as they stand, so any reference-typed field in a
        // subclass ends up shared between the original and the clone.
        var clone = (ItemDefinition)MemberwiseClone();
        return clone;
    }
}
