/*
 * An equipment definition that adds upgrade info and is carried through XML like other items.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class WeaponDefinition : EquipmentDefinition
{
    public UpgradeInfo upgradeInfo;
}
