/*
 * Sends the game to the scene named in sceneName when this game mode is chosen.
 */
using UnityEngine;

public class GameModeData_HariRayaSpecial : GameModeData
{
    public string sceneName = "HariRayaLevel";

    public override void OnGameModeSelected()
    {
        GameSceneManager.GoToScene(sceneName, false);
    }
}
