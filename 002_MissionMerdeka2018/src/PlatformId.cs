/*
 * Pairs a platform name with an integer id, both serialized as XML attributes.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Platform info.
/// </summary>
[Serializable]
public class PlatformId
{
    [XmlAttribute]
    public string platform;
    [XmlAttribute]
    public int id;
}
