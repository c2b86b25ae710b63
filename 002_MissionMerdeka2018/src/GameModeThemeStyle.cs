/*
 * Serializable style entry that pairs an id with a color; theme binders ask a theme for a style by
 * that id.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameModeThemeStyle
{
    public string id;
    public Color color;
}

[System.Serializable]
public class GameModeThemeStyle_Image : GameModeThemeStyle
{

}
