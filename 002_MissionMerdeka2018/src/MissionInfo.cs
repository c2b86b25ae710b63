/*
 * Serializable base definition of a mission, with the two concrete subclasses registered for XML
 * serialization so lists typed as the base class can round-trip. Subclasses supply the
 * availability rule and may override the formatted text, the icon loading and the runtime mission
 * type name.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlInclude(typeof(MissionInfo_DestroyEnemy))]
[XmlInclude(typeof(MissionInfo_CompleteLevelInTime))]
public abstract class MissionInfo
{
    public string id;
    public string title;
    // Use format style string
    // Ex: "Destroy {0} enemies"
    public string description;
    public string descriptionKey;

    public string icon;

    public float targetProgress;
    public bool hasCountableProgress = true;

    public Reward reward;

    public int difficultyLevel = 1;
    public float probability = 1f;

    public bool isAvailableInitially;

    public virtual string formattedDescription
    {
        get { return string.Format(description, targetProgress); }
    }

    public virtual string formattedTitle
    {
        get { return title; }
    }

    public virtual string missionObjectTypeName
    {
        // The base returns its own type name; subclasses return the name of their matching runtime
        // mission class.
        get { return typeof(MissionInfo).Name; }
    }

    public abstract bool IsMissionAvailable();

    public virtual Sprite LoadIcon()
    {
        return MissionManager.LoadMissionIcon(this);
    }
}
