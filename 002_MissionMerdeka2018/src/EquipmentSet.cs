/*
 * Keeps a list of equipped item ids and allows one item per equipment type unless the definition
 * permits several. Type-based removal and lookup resolve each id through
 * ItemDataManager.LoadItemDefinition, so ids with no equipment definition are skipped there but
 * still count for IsEquip.
 */
using DigitalOpus.MB.Core;
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Set of equipments.
/// </summary>
[Serializable]
public class EquipmentSet
{
	/// <summary>
	/// List of equipment ids.
	/// </summary>
	protected List<string> _equipments;

	public List<string> equipments {
		get {
			// Created on first read, so the getter never returns null, even after null is assigned
			// through the protected setter.
			if (_equipments == null) {
				_equipments = new List<string>();
			}
			return _equipments;
		}
		protected set {
			_equipments = value;
		}
	}

	public void Equip(EquipmentDefinition equipmentDefinition)
    {
        // Equipping an id that is already present does nothing, so this method never adds
        // duplicates.
        if (this.IsEquip(equipmentDefinition.id)) {
            // Already equipped
            return;
        }

        // Example: with item A of some type equipped, equipping item B of the same type removes A
        // first, leaving only B.
        if (!equipmentDefinition.canEquipMultipleOfSameType) {
            Unequip(equipmentDefinition.equipmentType);
        }
        equipments.Add(equipmentDefinition.id);
    }

	public void Unequip(EquipmentType equipmentType)
    {
		// Ids are collected first and removed in a second pass, because removing inside the index
		// loop would skip the element after each removal.
		List<string> equipmentIdsToRemove = new List<string>();
		for (int i = 0; i < equipments.Count; i++) {
			string equipmentId = equipments[i];
			EquipmentDefinition equipmentDefinition = ItemDataManager.LoadItemDefinition(equipmentId) as EquipmentDefinition;
			if (equipmentDefinition != null && equipmentDefinition.equipmentType == equipmentType) {
				equipmentIdsToRemove.Add(equipmentId);
            }
        }

		for (int i = 0; i < equipmentIdsToRemove.Count; i++) {
			Unequip(equipmentIdsToRemove[i]);
        }
    }

	public void Unequip(string equipmentId)
    {
        equipments.Remove(equipmentId);
    }

	public bool IsEquip(string equipmentId) {
        if (string.IsNullOrEmpty(equipmentId)) {
            return false;
        }

        return equipments.Contains(equipmentId);
    }

    public string GetEquipment(EquipmentType equipmentType) {
        if (equipments == null) {
            return null;
        }

        for (int i = 0; i < equipments.Count; i++)
        {
            EquipmentDefinition equipmentDefinition = ItemDataManager.LoadItemDefinition(equipments[i]) as EquipmentDefinition;
            if (equipmentDefinition != null && equipmentDefinition.equipmentType == equipmentType)
            {
                return equipments[i];
            }
        }
        return null;
    }
}
