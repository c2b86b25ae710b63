using System;
using DigitalOpus.MB.Core;

/// <summary>
/// Slot for a <see cref="EquipmentDefinition"/>.
/// </summary>
[Serializable]
public class EquipmentSlot
{
    /// <summary>
    /// Id of the equipment currently in this slot.
    /// </summary>
    public string equipmentId;

    public bool isEmpty {
        get {
            // Null and empty string both mean no equipment.
            return string.IsNullOrEmpty(equipmentId);
        }
    }
}
