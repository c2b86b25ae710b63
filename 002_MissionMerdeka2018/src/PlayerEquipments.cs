/*
 * A saved record of what is equipped: one equipment set per character plus one shared set. Both
 * properties rebuild an empty container if null was stored, so their getters never return null.
 * Lookup by character creates and stores a new set on first request. The equip checks search the
 * per-character sets before the shared one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class PlayerEquipments
{
    private List<CharacterEquipmentSet> _characterEquipmentSets = new List<CharacterEquipmentSet>();
    private EquipmentSet _sharedEquipmentSets = new EquipmentSet();

    public List<CharacterEquipmentSet> characterEquipmentSets
    {
        get
        {
            if (_characterEquipmentSets == null)
            {
                _characterEquipmentSets = new List<CharacterEquipmentSet>();
            }
            return _characterEquipmentSets;
        }
        set
        {
            _characterEquipmentSets = value;
        }
    }

    public EquipmentSet sharedEquipmentSets
    {
        get
        {
            if (_sharedEquipmentSets == null)
            {
                _sharedEquipmentSets = new EquipmentSet();
            }
            return _sharedEquipmentSets;
        }
        set
        {
            _sharedEquipmentSets = value;
        }
    }

    /// <summary>
    /// Linear search by character id. On a miss it appends a fresh set with that id, so it changes
    /// the list and never returns null.
    /// </summary>
    public CharacterEquipmentSet GetCharacterEquipmentSet(CharacterId characterId)
    {
        CharacterEquipmentSet characterEquipmentSet = null;
        for (int i = 0; i < characterEquipmentSets.Count; i++)
        {
            if (characterEquipmentSets[i].characterId == characterId)
            {
                characterEquipmentSet = characterEquipmentSets[i];
                break;
            }
        }
        if (characterEquipmentSet == null)
        {
            characterEquipmentSet = new CharacterEquipmentSet();
            characterEquipmentSet.characterId = characterId;
            characterEquipmentSets.Add(characterEquipmentSet);
        }
        return characterEquipmentSet;
    }

    public bool IsEquip(CharacterId characterId, string equipmentId)
    {
        // Looking up an unknown character adds an empty set for it as a side effect.
        CharacterEquipmentSet characterEquipmentSet = GetCharacterEquipmentSet(characterId);
        if (characterEquipmentSet != null)
        {
            return characterEquipmentSet.IsEquip(equipmentId);
        }
        return false;
    }

    /// <summary>
    /// True if the id is equipped by any character or sits in the shared set.
    /// </summary>
    public bool IsEquip(string equipmentId)
    {
        for (int i = 0; i < characterEquipmentSets.Count; i++)
        {
            if (characterEquipmentSets[i].IsEquip(equipmentId))
            {
                return true;
            }
        }
        if (sharedEquipmentSets.IsEquip(equipmentId))
        {
            return true;
        }
        return false;
    }
}
