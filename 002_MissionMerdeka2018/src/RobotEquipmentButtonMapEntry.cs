/*
 * Inspector entry pairing an equipment GameObject with its button icon. The IRobotEquipment
 * component is looked up on first access and cached, and the lookup repeats while none is found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RobotEquipmentButtonMapEntry
{
    public GameObject equipmentObject;
    public Sprite buttonIconSprite;

    IRobotEquipment _equipment;
    public IRobotEquipment equipment
    {
        get
        {
            if (_equipment == null && equipmentObject != null)
            {
                _equipment = equipmentObject.GetComponent<IRobotEquipment>();
            }
            return _equipment;
        }
    }
}
