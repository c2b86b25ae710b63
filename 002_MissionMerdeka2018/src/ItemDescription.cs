/*
 * Localized name and description text for one item, read from XML.
 */
using System;

[Serializable]
public class ItemDescription
{
    public string name;
    public string description;
}
