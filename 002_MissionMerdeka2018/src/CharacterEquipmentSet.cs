using System;

using UnityEngine;

/// <summary>
/// Set of equipments with compatible character id.
/// </summary>
[Serializable]
public class CharacterEquipmentSet : EquipmentSet
{
    /// <summary>
    /// Identifies the character this set belongs to.
    /// </summary>
    public CharacterId characterId;
}
