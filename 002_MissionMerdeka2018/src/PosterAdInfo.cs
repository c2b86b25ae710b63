/*
 * Serializable record pairing a level number with a poster image location.
 */
using UnityEngine;
using System;

[Serializable]
public class PosterAdInfo
{
    public int level;
    public string image_path;
}
