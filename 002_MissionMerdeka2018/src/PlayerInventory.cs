/*
 * Holds the player's items as a serializable list of entries, each with a quantity capped at 99,
 * plus a dictionary by item id built from that list on first lookup. After that, the private add
 * and remove helpers update the list and the dictionary together, so every change must go through
 * them. Adding stacks onto an existing entry. Removing by quantity drops the entry once it reaches
 * zero. The deletable count holds back one unit while the item is equipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Contains the info of the items that player has.
/// </summary>
[Serializable]
public class PlayerInventory
{
    public const int MaxItemQuantity = 99;

    /// <summary>
    /// Index over entries, filled on first access; assigning entries afterwards leaves the index as
    /// it was built.
    /// </summary>
    private Dictionary<string, InventoryEntry> _entryLookup;
    private List<InventoryEntry> _entries = new List<InventoryEntry>();
    private List<ItemDefinition> entryDefintions = new List<ItemDefinition>();

    public List<InventoryEntry> entries
    {
        get { return _entries; }
        set
        {
            _entries = value;
        }
    }

    private Dictionary<string, InventoryEntry> entryLookup
    {
        get
        {
            if (_entryLookup == null)
            {
                _entryLookup = new Dictionary<string, InventoryEntry>();
                if (entries != null)
                {
                    foreach (var entry in entries)
                    {
                        // A repeated itemId in entries makes this Add throw.
                        _entryLookup.Add(entry.itemId, entry);
                    }
                }
            }
            return _entryLookup;
        }
    }

    private void AddInventoryEntry(InventoryEntry entry)
    {
        entries.Add(entry);
        entryLookup.Add(entry.itemId, entry);
    }
    private void RemoveInventoryEntry(InventoryEntry entry)
    {
        entries.Remove(entry);
        entryLookup.Remove(entry.itemId);
    }

    /// <summary>
    /// Returns true if the entry exists.
    /// </summary>
    /// <returns><c>true</c> if this instance contains item the specified itemId; otherwise, <c>false</c>.</returns>
    public bool ContainsItem(string itemId)
    {
        return (entryLookup.ContainsKey(itemId));
    }

    /// <summary>
    /// Returns the specified entry if it exists.
    /// </summary>
    public InventoryEntry GetItem(string itemId)
    {
        InventoryEntry entry = null;
        entryLookup.TryGetValue(itemId, out entry);
        return entry;
    }

    /// <summary>
    /// Adds the item.
    /// </summary>
    public void AddItem(string itemId, int quantity = 1)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return;
        }

        if (quantity <= 0)
        {
            Debug.LogError("Invalid quantity: " + quantity);
            return;
        }

        InventoryEntry entry = GetItem(itemId);

        if (entry != null)
        {
            // Example: 95 held plus 10 gives 105, which the clamp below cuts to 99; the excess is
            // dropped.
            entry.quantity += quantity;
        }
        else
        {
            entry = new InventoryEntry(itemId, quantity);
            AddInventoryEntry(entry);
        }

        entry.quantity = Mathf.Min(entry.quantity, MaxItemQuantity);
    }

    public void RemoveItem(string itemId)
    {
        InventoryEntry entry = GetItem(itemId);
        if (entry != null)
        {
            RemoveInventoryEntry(entry);
        }
    }

    public void RemoveItem(string itemId, int quantity)
    {
        if (quantity <= 0)
        {
            Debug.LogError("Invalid quantity: " + quantity);
            return;
        }

        InventoryEntry entry = GetItem(itemId);
        if (entry != null)
        {
            // Example: 3 held minus 5 gives -2, which is reset to 0 and the entry removed; the
            // shortfall is not reported.
            entry.quantity -= quantity;
            if (entry.quantity <= 0)
            {
                entry.quantity = 0;
                RemoveInventoryEntry(entry); //Remove if the quantity reaches 0.
            }
        }
    }

    public int GetDeletableQuantity(string itemId)
    {
        InventoryEntry entry = GetItem(itemId);

        if (entry == null)
        {
            return 0;
        }

        ItemDefinition itemDefinition = ItemDataManager.LoadItemDefinition(itemId);

        // Items whose definition marks them non-deletable report zero.
        if (!itemDefinition.isDeletable)
        {
            return 0;
        }

        // An equipped item holds back exactly one unit, so 3 held and equipped gives 2 deletable.
        int equipedQuantity = 0;
        if (GameDataManager.gameData.playerEquipments.IsEquip(itemId))
        {
            equipedQuantity = 1;
        }

        return (entry.quantity - equipedQuantity);
    }

    public bool IsFull(string itemId)
    {
        return IsFull(GetItem(itemId));
    }

    public bool IsFull(InventoryEntry entry)
    {
        // An item not held at all is not full.
        if (entry == null)
        {
            return false;
        }
        return (entry.quantity >= MaxItemQuantity);
    }

    public List<ItemDefinition> GetEntryDefinitions()
    {
        // Clears and refills the same list on each call, so a list returned earlier changes with
        // the next call.
        entryDefintions.Clear();
        foreach (var entry in entries)
        {
            // Order follows entries; an id whose definition fails to load adds null.
            entryDefintions.Add(ItemDataManager.LoadItemDefinition(entry.itemId));
        }
        return entryDefintions;
    }
}
