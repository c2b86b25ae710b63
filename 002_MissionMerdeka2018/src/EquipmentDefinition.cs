/*
 * Serializable definition of an equipment item; the XmlInclude attribute lets XML serialization
 * read and write WeaponDefinition instances wherever an EquipmentDefinition is expected.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using DigitalOpus.MB.Core;

/// <summary>
/// Definition of equipment item.
/// </summary>
[Serializable]
[XmlInclude(typeof(WeaponDefinition))]
public class EquipmentDefinition : ItemDefinition
{
    public EquipmentType equipmentType;

    public EquipmentTarget equipmentTarget;

    /// <summary>
    /// When false, EquipmentSet.Equip first removes any already equipped item with the same
    /// equipmentType.
    /// </summary>
    public bool canEquipMultipleOfSameType = false;

    public List<CharacterId> compatibleCharacters = new List<CharacterId>();

    public EquipmentDefinition() {

    }

    public EquipmentDefinition(string id, EquipmentType equipmentType) {
        this.id = id;
        this.equipmentType = equipmentType;
        this.itemType = ItemType.Equipment;
    }

    public bool IsCompatible(CharacterId characterId) {
        // A null list means no character is compatible, instead of throwing.
        if (compatibleCharacters == null) {
            return false;
        }

        return compatibleCharacters.Contains(characterId);
    }
}
