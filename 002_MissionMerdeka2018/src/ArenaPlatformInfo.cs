using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Level data scripting objects to be serialized as files, seperated from ArenaObject logic.
/// </summary>
[Serializable]
public class ArenaPlatformInfo
{
    /* Constants */
    /* Types */
    /* Fields */
    public ArenaPlatformType platformType;

    /* Properties */
    /* Methods */
    public ArenaPlatformInfo()
    {
    }
}
