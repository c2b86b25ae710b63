/*
 * Static data for one playable character, including its weapon, default costume and upgrade
 * tracks.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PlayerInfo {
    public CharacterId id;

    public string name;

    public string weaponId;

    public string defaultCostumeId;

    public UpgradeInfo hpUpgradeInfo;

    public UpgradeInfo weaponUpgradeInfo;
}
