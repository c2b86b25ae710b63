/*
 * Serializable starting data: default inventory entries plus default player equipment.
 */
using System.Collections.Generic;

[System.Serializable]
public class DefaultInventoryInfo
{
    public List<InventoryEntry> defaultInventoryEntries;

    public PlayerEquipments defaultPlayerEquipments;
}
