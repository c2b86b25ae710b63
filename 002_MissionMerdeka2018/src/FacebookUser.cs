/*
 * Serializable record of a user's id and name; the picture texture is excluded from serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class FacebookUser
{
    public string id;
    public string name;
    [NonSerialized]
    public Texture pictureTexture;
}
