/*
 * Data record for one world's level pass, deserialized from XML.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class LevelPassInfo {
    public int world;

    public int playableLevelCount;

    public string productId;

    public string productBannerImage;
}
